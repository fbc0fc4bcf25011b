/*
 * A SOAP client proxy for a service-registry API, together with the types it serializes.
 * RegisteredServiceAPI has one operation, ExpandServiceNode, in synchronous and Begin/End forms.
 * It sends a service ID, an XML handle for a node and a ServiceNodeExpansionFilter, and it returns
 * an array of ServiceNode. Each call carries the DSPSoapHeader held in the DSPSoapHeaderValue
 * field, and the header that comes back in the response updates that field. The filter chooses the
 * list kind and paging, and it also carries an Options object and any extra XML elements. The
 * constructor assigns no Url, so callers must set one before calling.
 */
namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.RegServiceStub {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Xml;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="RegisteredServiceAPISoap", Namespace="http://www.obrefen.com/webservices/office/dsp/registerdSvcAPI")]
    public class RegisteredServiceAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Assign this before calling ExpandServiceNode. Because the header is InOut, the header
        /// from the response is written back into this field after the call.
        /// </summary>
        public DSPSoapHeader DSPSoapHeaderValue;
        
        /// <summary>
        /// No endpoint is assigned here, so Url must be set before any call.
        /// </summary>
        public RegisteredServiceAPI() {
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ExpandServiceNode", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/registerdSvcAPI")]
        [return: System.Xml.Serialization.XmlArrayAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/registerdSvcAPI")]
        public ServiceNode[] ExpandServiceNode([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/registerdSvcAPI")] string serviceID, [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/registerdSvcAPI")] System.Xml.XmlElement serviceNodeHandleXml, [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")] ServiceNodeExpansionFilter serviceNodeExpansionFilter) {
            object[] results = this.Invoke("ExpandServiceNode", new object[] {
                        serviceID,
                        serviceNodeHandleXml,
                        serviceNodeExpansionFilter});
            // Index 0 holds the deserialized array, read with the namespace given in the XmlArray
            // attributes on the return value.
            return ((ServiceNode[])(results[0]));
        }
        
        public System.IAsyncResult BeginExpandServiceNode(string serviceID, System.Xml.XmlElement serviceNodeHandleXml, ServiceNodeExpansionFilter serviceNodeExpansionFilter, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ExpandServiceNode", new object[] {
                        serviceID,
                        serviceNodeHandleXml,
                        serviceNodeExpansionFilter}, callback, asyncState);
        }
        
        public ServiceNode[] EndExpandServiceNode(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Same cast as the synchronous form, so the IAsyncResult must come from
            // BeginExpandServiceNode.
            return ((ServiceNode[])(results[0]));
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/registerdSvcAPI")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/registerdSvcAPI", IsNullable=false)]
    public class DSPSoapHeader : System.Web.Services.Protocols.SoapHeader {
        
        /// <summary>
        /// Sent as the only element of the header.
        /// </summary>
        public decimal APIVersion;
        
        public DSPSoapHeader() {
        }
    }
    
    /// <summary>
    /// The class is abstract and has no members, so only an instance of a derived type, or null,
    /// can be placed in ServiceNodeExpansionFilter.options.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/dsp/2002/services")]
    public abstract class Options {
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class ServiceNodeExpansionFilter {
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/dsp/2002/services")]
        public Options options;
        
        /// <summary>
        /// Holds elements not matched by the other fields, both when the filter is written and when
        /// it is read.
        /// </summary>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Namespace="http://www.obrefen.com/dsp/2002/services")]
        [System.ComponentModel.DefaultValueAttribute(ListType.DocumentsAndCollections)]
        public ListType listType = ListType.DocumentsAndCollections;

        /// <summary>
        /// XmlSerializer treats this as the flag for listType. While it is false, which is its
        /// default, listType is not written at all, so set it to true whenever listType has to be
        /// sent.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool listTypeSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(-1)]
        public int nodeCount = -1;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(1)]
        public int startIx = 1;
    }
}
