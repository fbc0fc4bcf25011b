/*
 * Calls the publication manager web service over SOAP. PublicationManager sends each operation
 * through SoapHttpClientProtocol.Invoke, or through BeginInvoke and EndInvoke, and the
 * XmlSerializer turns the arguments and the data classes below into the request body and back
 * again. Every operation carries DSPSoapHeaderValue as an in/out SOAP header, so that field is
 * read for each request and can be replaced from the reply. Bare parameter style writes each
 * argument as its own element in the body. Option objects use the api-data namespace, which
 * matches CONSTANTS.DspDataNamespaceUri, while plain arguments use the publication manager
 * namespace. XmlInclude on the client and on Options lets a derived type such as ScanInputOptions
 * be written where a base type is declared.
 */
namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.PubMgrStub {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="PublicationManagerSoap", Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SelectionList))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Options))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Assignment))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FileNamePolicy))]
    public class PublicationManager : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public DSPSoapHeader DSPSoapHeaderValue;
        
        /// <remarks/>
        public PublicationManager() {
              // This default is a fixed address. The DSPWebAPIConnection constructor overwrites
              // Url with the configured root plus the endpoint path whenever it receives this
              // stub, so the default only matters for an instance used on its own.
              this.Url = "http://localhost/ApolloDSP/Gemini/WorkflowManagementWebServices/PublicationManager.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("PublishNsaTemplateByWFName", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr")]
        public string PublishNsaTemplateByWFName([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr")] string workflowName, [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr")] string publicationName, [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr")] [System.Xml.Serialization.XmlArrayAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr")] DeviceIdentifier[] deviceIds, [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")] TemplatePublicationOptions templatePublicationOptions) {
            // Invoke finds this method by the name given and reads its SOAP and XML attributes. It
            // then writes the array items in the order of the method's parameters, so the array
            // must list them in exactly that order. A SOAP fault comes back as a SoapException and
            // a transport failure as a WebException, which are the kinds
            // DSPWebAPIConnection.ProcessException sorts into application exceptions.
            object[] results = this.Invoke("PublishNsaTemplateByWFName", new object[] {
                        workflowName,
                        publicationName,
                        deviceIds,
                        templatePublicationOptions});
            // Invoke puts the reply's return value in the first slot of the results. There are no
            // out parameters after it, so nothing else in the array is read.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPublishNsaTemplateByWFName(string workflowName, string publicationName, DeviceIdentifier[] deviceIds, TemplatePublicationOptions templatePublicationOptions, System.AsyncCallback callback, object asyncState) {
            // Starts the same request without blocking. The operation name and the argument order
            // must match the synchronous method, because BeginInvoke reads that method's
            // attributes. The callback runs when the reply arrives, and asyncState comes back on
            // the returned IAsyncResult.
            return this.BeginInvoke("PublishNsaTemplateByWFName", new object[] {
                        workflowName,
                        publicationName,
                        deviceIds,
                        templatePublicationOptions}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndPublishNsaTemplateByWFName(System.IAsyncResult asyncResult) {
            // EndInvoke waits for the request if it has not finished, and rethrows here any fault
            // or transport error it met. Errors therefore surface on End rather than on Begin. The
            // asyncResult must be the one returned by BeginPublishNsaTemplateByWFName.
            object[] results = this.EndInvoke(asyncResult);
            // The same first-slot cast as the synchronous call, so both paths return the same
            // string.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("PublishNsaTemplateByWFGuid", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr")]
        public string PublishNsaTemplateByWFGuid([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr")] System.Guid workflowId, [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr")] string publicationName, [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr")] [System.Xml.Serialization.XmlArrayAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr")] DeviceIdentifier[] deviceIds, [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")] TemplatePublicationOptions templatePublicationOptions) {
            // This is the same request shape as the name-based template publish, but the workflow
            // is chosen by its Guid instead of its name. The argument order is workflowId,
            // publicationName, deviceIds and then the options, and it must stay in step with the
            // signature.
            object[] results = this.Invoke("PublishNsaTemplateByWFGuid", new object[] {
                        workflowId,
                        publicationName,
                        deviceIds,
                        templatePublicationOptions});
            // The return value is read from the first slot, as in every call in this class that
            // returns a value.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPublishNsaTemplateByWFGuid(System.Guid workflowId, string publicationName, DeviceIdentifier[] deviceIds, TemplatePublicationOptions templatePublicationOptions, System.AsyncCallback callback, object asyncState) {
            // The asynchronous form of the Guid-based template publish. It takes the same four
            // arguments in the same order, followed by the callback and the state object.
            return this.BeginInvoke("PublishNsaTemplateByWFGuid", new object[] {
                        workflowId,
                        publicationName,
                        deviceIds,
                        templatePublicationOptions}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndPublishNsaTemplateByWFGuid(System.IAsyncResult asyncResult) {
            // Any error raised by the request started in BeginPublishNsaTemplateByWFGuid is
            // rethrown at this point.
            object[] results = this.EndInvoke(asyncResult);
            // Gives the same string that the synchronous PublishNsaTemplateByWFGuid would have
            // returned.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("PublishPaperwareByWFName", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("publishPaperwareResult", Namespace="http://www.obrefen.com/office/dsp/api-data")]
        public PublishPaperwareResult PublishPaperwareByWFName([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr")] string workflowName, [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr")] string publicationName, [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")] FormPublicationOptions formPublicationOptions) {
            // Only three arguments are sent: paperware publishing takes no device list, unlike the
            // template publish calls. FormPublicationOptions goes out in the api-data namespace.
            object[] results = this.Invoke("PublishPaperwareByWFName", new object[] {
                        workflowName,
                        publicationName,
                        formPublicationOptions});
            // The reply element is publishPaperwareResult in the api-data namespace, as the return
            // attribute declares. The serializer builds it into a PublishPaperwareResult that
            // holds the publication id and the form bytes, already decoded from base64.
            return ((PublishPaperwareResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPublishPaperwareByWFName(string workflowName, string publicationName, FormPublicationOptions formPublicationOptions, System.AsyncCallback callback, object asyncState) {
            // The asynchronous form of the name-based paperware publish. Its argument order has to
            // match PublishPaperwareByWFName.
            return this.BeginInvoke("PublishPaperwareByWFName", new object[] {
                        workflowName,
                        publicationName,
                        formPublicationOptions}, callback, asyncState);
        }
        
        /// <remarks/>
        public PublishPaperwareResult EndPublishPaperwareByWFName(System.IAsyncResult asyncResult) {
            // Errors from the request begun in BeginPublishPaperwareByWFName are rethrown here
            // instead of being returned.
            object[] results = this.EndInvoke(asyncResult);
            // Yields the same PublishPaperwareResult object that the synchronous call returns.
            return ((PublishPaperwareResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("PublishPaperwareByWFGuid", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("publishPaperwareResult", Namespace="http://www.obrefen.com/office/dsp/api-data")]
        public PublishPaperwareResult PublishPaperwareByWFGuid([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr")] System.Guid workflowId, [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr")] string publicationName, [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")] FormPublicationOptions formPublicationOptions) {
            // This is the same as the name-based paperware publish, except that the workflow is
            // picked by its Guid.
            object[] results = this.Invoke("PublishPaperwareByWFGuid", new object[] {
                        workflowId,
                        publicationName,
                        formPublicationOptions});
            // The reply is deserialized into a PublishPaperwareResult, in the same way as for the
            // name-based call.
            return ((PublishPaperwareResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPublishPaperwareByWFGuid(System.Guid workflowId, string publicationName, FormPublicationOptions formPublicationOptions, System.AsyncCallback callback, object asyncState) {
            // The asynchronous form of the Guid-based paperware publish. The argument order
            // matches PublishPaperwareByWFGuid.
            return this.BeginInvoke("PublishPaperwareByWFGuid", new object[] {
                        workflowId,
                        publicationName,
                        formPublicationOptions}, callback, asyncState);
        }
        
        /// <remarks/>
        public PublishPaperwareResult EndPublishPaperwareByWFGuid(System.IAsyncResult asyncResult) {
            // Rethrows any failure from the request started by BeginPublishPaperwareByWFGuid.
            object[] results = this.EndInvoke(asyncResult);
            // Casts the first slot to PublishPaperwareResult, as the synchronous method does.
            return ((PublishPaperwareResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("DeletePublication", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public void DeletePublication([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr")] System.Guid workflowId, [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr")] string publicationId) {
            // The results of Invoke are discarded because the operation returns nothing. Success
            // is shown only by the call returning without an exception.
            this.Invoke("DeletePublication", new object[] {
                        workflowId,
                        publicationId});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDeletePublication(System.Guid workflowId, string publicationId, System.AsyncCallback callback, object asyncState) {
            // The asynchronous delete sends the workflow id and then the publication id, in the
            // same order as DeletePublication.
            return this.BeginInvoke("DeletePublication", new object[] {
                        workflowId,
                        publicationId}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndDeletePublication(System.IAsyncResult asyncResult) {
            // Even with no result to read, EndDeletePublication must still be called to learn
            // whether the delete failed, because EndInvoke rethrows the error here.
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ListPublications", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr")]
        [return: System.Xml.Serialization.XmlArrayAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr")]
        public PublicationData[] ListPublications([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr")] System.Guid workflowId) {
            // Only the workflow id is sent. The publications come back as an array wrapped in a
            // single element in the publication manager namespace.
            object[] results = this.Invoke("ListPublications", new object[] {
                        workflowId});
            // Each PublicationData entry carries its devices as repeated device elements. All of
            // its other fields, including the times and flags, are read from XML attributes.
            return ((PublicationData[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListPublications(System.Guid workflowId, System.AsyncCallback callback, object asyncState) {
            // The asynchronous list request, which has just one argument besides the callback and
            // the state object.
            return this.BeginInvoke("ListPublications", new object[] {
                        workflowId}, callback, asyncState);
        }
        
        /// <remarks/>
        public PublicationData[] EndListPublications(System.IAsyncResult asyncResult) {
            // Any fault or transport error from BeginListPublications is rethrown here.
            object[] results = this.EndInvoke(asyncResult);
            // The first slot holds the PublicationData array, in the same way as in
            // ListPublications.
            return ((PublicationData[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("GetNsaTemplate", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr")]
        public byte[] GetNsaTemplate([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr")] System.Guid workflowId, [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr")] string publicationId, [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")] DeviceIdentifier deviceIdentifier) {
            // The device identifier is sent as one object in the api-data namespace, with the DNS
            // name and the IP address written as attributes. The workflow id and the publication
            // id pick the template.
            object[] results = this.Invoke("GetNsaTemplate", new object[] {
                        workflowId,
                        publicationId,
                        deviceIdentifier});
            // The serializer decodes the base64Binary text of the reply into raw bytes. Callers
            // therefore receive the template content itself and not its encoded form.
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetNsaTemplate(System.Guid workflowId, string publicationId, DeviceIdentifier deviceIdentifier, System.AsyncCallback callback, object asyncState) {
            // The asynchronous template fetch. Its arguments are the workflow id, the publication
            // id and the device, in the same order as GetNsaTemplate.
            return this.BeginInvoke("GetNsaTemplate", new object[] {
                        workflowId,
                        publicationId,
                        deviceIdentifier}, callback, asyncState);
        }
        
        /// <remarks/>
        public byte[] EndGetNsaTemplate(System.IAsyncResult asyncResult) {
            // Errors from the fetch begun in BeginGetNsaTemplate are rethrown here.
            object[] results = this.EndInvoke(asyncResult);
            // Returns the decoded template bytes from the first slot.
            return ((byte[])(results[0]));
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/publicationMgr", IsNullable=false)]
    public class DSPSoapHeader : System.Web.Services.Protocols.SoapHeader {
        
        /// <remarks/>
        public decimal APIVersion;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ScanInputOptions))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/dsp/2002/services")]
    public abstract class Options {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/dsp/2002/services/repositories/scaninput")]
    public class ScanInputOptions : Options {
        
        /// <remarks/>
        public OutputColor outputcolor;
        
        /// <remarks/>
        public OriginalType originaltype;
        
        /// <remarks/>
        public Contrast contrast;
        
        /// <remarks/>
        public Darkness darkness;
        
        /// <remarks/>
        public Sharpness sharpness;

        /// <remarks/>
        public float edgeerasetop;
        
        /// <remarks/>
        public float edgeeraseleft;
        
        /// <remarks/>
        public float edgeerasebottom;
        
        /// <remarks/>
        public float edgeeraseright;
        
        /// <remarks/>
        public MediaSize mediasize;
        
        /// <remarks/>
        public Resolution resolution;
        
        /// <remarks/>
        public Sides sides;
        
        /// <remarks/>
        public AutoExposure autoexposure;
        
        /// <remarks/>
        public EdgeEraseMetrics edgeerasemetrics;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class PublicationData {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("device")]
        public DeviceIdentifier[] device;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string publicationID;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string publicationName;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Guid workflowID;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string workflowName;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string publicationOwner;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public PublicationType publicationType;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ExpirationPeriod expirationPeriod;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime timeCreated;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime timeLastUsed;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime timeExpires;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isOneTimeUse;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool workflowDirtyBit;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class DeviceIdentifier {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DNSname;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IPaddress;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class PublishPaperwareResult {
        
        /// <remarks/>
        public string publicationID;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] formBytes;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class SelectionList {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("choice")]
        public Property[] choice;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int selectedIx;
    }
}
