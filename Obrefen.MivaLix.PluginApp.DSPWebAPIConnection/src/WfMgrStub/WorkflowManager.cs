/*
 * Client-side SOAP proxy for a workflow management web service, together with the XML-serializable
 * types its messages carry. WorkflowManager turns each operation into a document/literal request
 * through SoapHttpClientProtocol. Each operation has a blocking method and a Begin/End pair, and
 * every method shares the DSPSoapHeaderValue field as its SOAP header. GetSoapHeader only receives
 * that header, while every other operation sends the current header and stores the one returned,
 * so a header obtained once travels with later calls on the same instance. The remaining classes
 * map workflow, orchestration step, document and property XML onto public fields that
 * XmlSerializer reads and writes.
 */
namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.WfMgrStub {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    using System.Xml;
    
    
    /// <summary>
    /// The binding name and namespace tie this proxy to the WorkflowManagerSoap binding. The
    /// XmlInclude entries make SelectionList, FileNamePolicy and the Assignment hierarchy known to
    /// the serializer built for this proxy. They can then be written and read with xsi:type where
    /// the schema type is only object, as in Property.value. One instance holds one header value,
    /// so concurrent calls on a shared instance also share and overwrite that header.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WorkflowManagerSoap", Namespace="http://www.obrefen.com/webservices/office/dsp/workflowMgr")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SelectionList))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FileNamePolicy))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Assignment))]
    public class WorkflowManager : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <summary>
        /// SOAP header sent with and refreshed by the operations below. It must stay a public
        /// field, because each SoapHeaderAttribute names it by this exact string. Renaming it
        /// without changing those strings breaks every call.
        /// </summary>
        public DSPSoapHeader DSPSoapHeaderValue;
        
        /// <summary>
        /// Sets no Url, so the caller assigns Url, and any credentials, before the first call.
        /// </summary>
        public WorkflowManager() {
        }
        
        /// <summary>
        /// Out direction: nothing from DSPSoapHeaderValue is sent, and the header in the reply is
        /// deserialized into that field, replacing its value. Calling this first yields a header,
        /// including APIVersion, that the InOut operations then send back. Bare style with no
        /// parameters leaves the request body without child elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.Out)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("GetSoapHeader", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public void GetSoapHeader() {
            // The empty argument array matches the parameterless signature. Invoke raises a
            // SoapException when the service answers with a fault.
            this.Invoke("GetSoapHeader", new object[0]);
        }
        
        /// <summary>
        /// Starts the same request without blocking. The callback runs on completion, and
        /// asyncState comes back through the IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginGetSoapHeader(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSoapHeader", new object[0], callback, asyncState);
        }
        
        /// <summary>
        /// Takes the IAsyncResult from BeginGetSoapHeader, waits for the reply and rethrows any
        /// fault raised by the call.
        /// </summary>
        public void EndGetSoapHeader(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// InOut: the current DSPSoapHeaderValue goes out with the request, and the reply header
        /// overwrites it. The return attributes expect a wrapper element whose children are
        /// WorkflowData items in the workflowMgr namespace.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ListWorkflows", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/workflowMgr")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/workflowMgr")]
        public WorkflowData[] ListWorkflows() {
            // results holds the deserialized reply values in order. With no ref or out parameters,
            // index 0 is the return value.
            object[] results = this.Invoke("ListWorkflows", new object[0]);
            return ((WorkflowData[])(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form of ListWorkflows. The array is only available from EndListWorkflows.
        /// </summary>
        public System.IAsyncResult BeginListWorkflows(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ListWorkflows", new object[0], callback, asyncState);
        }
        
        /// <summary>
        /// Same cast as the blocking version; a null result passes through the cast unchanged.
        /// </summary>
        public WorkflowData[] EndListWorkflows(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WorkflowData[])(results[0]));
        }
        
        /// <summary>
        /// Sends workflowName as a bare element in the workflowMgr namespace and returns the Guid
        /// the service gives for it.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("GetWorkflowID", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/workflowMgr")]
        public System.Guid GetWorkflowID([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/workflowMgr")] string workflowName) {
            object[] results = this.Invoke("GetWorkflowID", new object[] {
                        workflowName});
            // Unboxing to Guid means a null result throws NullReferenceException rather than
            // returning a default Guid.
            return ((System.Guid)(results[0]));
        }
        
        /// <summary>
        /// The argument array carries workflowName in the same position as in the blocking call.
        /// </summary>
        public System.IAsyncResult BeginGetWorkflowID(string workflowName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetWorkflowID", new object[] {
                        workflowName}, callback, asyncState);
        }
        
        /// <summary>
        /// Same unboxing as GetWorkflowID, so a null result throws here too.
        /// </summary>
        public System.Guid EndGetWorkflowID(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Guid)(results[0]));
        }
        
        /// <summary>
        /// Takes a workflow Guid, for example one returned by GetWorkflowID, and returns a
        /// DestinationData array read from a wrapper element in the workflowMgr namespace.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ListWorkflowDestinations", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/workflowMgr")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/workflowMgr")]
        public DestinationData[] ListWorkflowDestinations([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/workflowMgr")] System.Guid workflowID) {
            // The Guid is boxed into the argument array and serialized in its standard string
            // form.
            object[] results = this.Invoke("ListWorkflowDestinations", new object[] {
                        workflowID});
            return ((DestinationData[])(results[0]));
        }
        
        public System.IAsyncResult BeginListWorkflowDestinations(System.Guid workflowID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ListWorkflowDestinations", new object[] {
                        workflowID}, callback, asyncState);
        }
        
        public DestinationData[] EndListWorkflowDestinations(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DestinationData[])(results[0]));
        }
        
        /// <summary>
        /// The argument is written in the api-data namespace, not workflowMgr. IsNullable=true
        /// means a null workflow is sent as an element marked xsi:nil rather than left out.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("SaveWorkflow", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public void SaveWorkflow([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data", IsNullable=true)] Workflow workflow) {
            this.Invoke("SaveWorkflow", new object[] {
                        workflow});
        }
        
        public System.IAsyncResult BeginSaveWorkflow(Workflow workflow, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveWorkflow", new object[] {
                        workflow}, callback, asyncState);
        }
        
        public void EndSaveWorkflow(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Same message shape and Workflow type as SaveWorkflow; only the operation name, which is
        /// also the SOAP action, differs.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("SaveDistributionWorkflow", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public void SaveDistributionWorkflow([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data", IsNullable=true)] Workflow workflow) {
            this.Invoke("SaveDistributionWorkflow", new object[] {
                        workflow});
        }
        
        public System.IAsyncResult BeginSaveDistributionWorkflow(Workflow workflow, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveDistributionWorkflow", new object[] {
                        workflow}, callback, asyncState);
        }
        
        public void EndSaveDistributionWorkflow(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// The reply element is named workflow in the api-data namespace; an xsi:nil reply comes
        /// back as null.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("GetWorkflow", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("workflow", Namespace="http://www.obrefen.com/office/dsp/api-data", IsNullable=true)]
        public Workflow GetWorkflow([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/workflowMgr")] System.Guid workflowId) {
            object[] results = this.Invoke("GetWorkflow", new object[] {
                        workflowId});
            return ((Workflow)(results[0]));
        }
        
        public System.IAsyncResult BeginGetWorkflow(System.Guid workflowId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetWorkflow", new object[] {
                        workflowId}, callback, asyncState);
        }
        
        public Workflow EndGetWorkflow(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Workflow)(results[0]));
        }
        
        /// <summary>
        /// Both arguments travel as sibling bare elements. The object array order must match the
        /// parameter order, because Invoke maps values to parameters by position.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("DeleteWorkflow", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public void DeleteWorkflow([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/workflowMgr")] System.Guid workflowId, [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/workflowMgr")] bool deletePublications) {
            // workflowId first, then deletePublications, matching the signature above.
            this.Invoke("DeleteWorkflow", new object[] {
                        workflowId,
                        deletePublications});
        }
        
        public System.IAsyncResult BeginDeleteWorkflow(System.Guid workflowId, bool deletePublications, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteWorkflow", new object[] {
                        workflowId,
                        deletePublications}, callback, asyncState);
        }
        
        public void EndDeleteWorkflow(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
    }
    
    /// <summary>
    /// Header element in the workflowMgr namespace. APIVersion is a decimal, so a value such as 1.5
    /// keeps its decimal digits exactly when written as xs:decimal.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/workflowMgr")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/workflowMgr", IsNullable=false)]
    public class DSPSoapHeader : System.Web.Services.Protocols.SoapHeader {
        
        public decimal APIVersion;
        
        public DSPSoapHeader() {
        }
    }
    
    /// <summary>
    /// Each outputDocument element maps to one Document, repeated directly under the parent with no
    /// wrapper. Any other child elements are kept in Any, so they survive a read-then-write cycle
    /// such as GetWorkflow followed by SaveWorkflow.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class ServiceOutputType {
        
        [System.Xml.Serialization.XmlElementAttribute("outputDocument")]
        public Document[] outputDocument;
        
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class Document {
        
        /// <summary>
        /// The element name follows the runtime type: a URLHandle is written as urlHandle and a
        /// plain DataHandle as customHandle. On reading, the element name picks the type to create.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("customHandle", typeof(DataHandle))]
        [System.Xml.Serialization.XmlElementAttribute("urlHandle", typeof(URLHandle))]
        public DataHandle Item;
        
        public MetadataList metadataList;
        
        /// <summary>
        /// Repeated documentRelationship elements with no wrapper; a null array writes none.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("documentRelationship")]
        public DocumentRelationship[] documentRelationship;
        
        /// <summary>
        /// String attribute; a null role is left out of the XML.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string role;
    }
    
    /// <summary>
    /// Content is fully open: every child element lands in Any. The XmlInclude lets URLHandle be
    /// written with xsi:type where a DataHandle is expected.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(URLHandle))]
    public class DataHandle {
        
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class URLHandle : DataHandle {
        
        /// <summary>
        /// anyURI sets the schema type of the element while the value stays a plain string.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="anyURI")]
        public string url;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class MetadataList {
        
        [System.Xml.Serialization.XmlElementAttribute("dataItem")]
        public Property[] dataItem;
        
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any;
    }
    
    /// <summary>
    /// Base of the property types. The XmlInclude entries let any Property field or array hold
    /// these subclasses, written with their own xsi:type.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ImageFormatProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SelectionListProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ExtraTypes))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ContentFileNameProperty))]
    public class Property {
        
        public Presentation presentation;
        
        /// <summary>
        /// Typed object, so the serializer writes xsi:type for it and can only handle types it
        /// knows, such as primitives or the types registered on the proxy.
        /// </summary>
        public object value;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id;
        
        /// <summary>
        /// The default matches the initializer, so false is not written and a missing attribute
        /// reads back as false. Only true appears in the XML.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool valueRequired = false;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FFSSPropertyPresentation))]
    public class Presentation {
        
        public string label;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class FFSSPropertyPresentation : Presentation {
        
        /// <summary>
        /// Default true: the attribute appears only when false, and an absent attribute reads back
        /// as editable.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool isEditable = true;
        
        /// <summary>
        /// Written only when true; absent reads as false.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool isValueMasked = false;
    }
    
    /// <summary>
    /// Adds no members, so it differs from Property only in the xsi:type name it produces.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class SelectionListProperty : Property {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class ImageFormatProperty : Property {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class ContentFileNameProperty : Property {
    }
    
    /// <summary>
    /// Three content-type selectors, each defaulting to None. Each is written as an element only
    /// when set to another member.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class ExtraTypes : Property {
        
        [System.ComponentModel.DefaultValueAttribute(ImageContentType.None)]
        public ImageContentType imgType = ImageContentType.None;
        
        [System.ComponentModel.DefaultValueAttribute(TextContentType.None)]
        public TextContentType textType = TextContentType.None;
        
        [System.ComponentModel.DefaultValueAttribute(ImageOnTextContentType.None)]
        public ImageOnTextContentType imgOnTextType = ImageOnTextContentType.None;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class DocumentRelationship {
        
        public DocumentRef relatedDocumentRef;
        
        /// <summary>
        /// No DefaultValue, so it is always written; an unset field holds zero and is written as
        /// the name of that enum member.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DocumentRelationshipType relationshipType;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class DocumentRef {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string role;
        
        /// <summary>
        /// Guid attribute always written, even when never set.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Guid stepId;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class ServiceInputType {
        
        [System.Xml.Serialization.XmlElementAttribute("inputDocument")]
        public Document[] inputDocument;
        
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any;
    }
    
    /// <summary>
    /// Abstract, so it never appears on its own; concrete instances are DocDependency or
    /// RuntimePropAssignment, both registered here.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RuntimePropAssignment))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DocDependency))]
    public abstract class Assignment {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class DocDependency : Assignment {
        
        /// <summary>
        /// Points at a document by role and step Guid, through the same DocumentRef shape used in
        /// DocumentRelationship.
        /// </summary>
        public DocumentRef srcDocRef;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string destDocRole;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class RuntimePropAssignment : Assignment {
        
        public string toElement;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string propID;
        
        /// <summary>
        /// Captures the xmlns declarations found on the element when it is read and writes them
        /// back on output, so prefix bindings round-trip with it.
        /// </summary>
        [System.Xml.Serialization.XmlNamespaceDeclarationsAttribute()]
        public System.Xml.Serialization.XmlSerializerNamespaces Namespaces;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class OrchestrationStep {
        
        /// <summary>
        /// A wrapper element named assignments holding docDependency and runtimePropBinding
        /// children. Each child is named by the runtime type of its entry.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("docDependency", typeof(DocDependency), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("runtimePropBinding", typeof(RuntimePropAssignment), IsNullable=false)]
        public Assignment[] assignments;
        
        public ServiceInputType serviceInput;
        
        public ServiceOutputType serviceOutput;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string label;
        
        /// <summary>
        /// Guid attribute always written, even when never set.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Guid stepID;
        
        /// <summary>
        /// No DefaultValue, so the action attribute is always written, as the zero member when
        /// unset.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ServiceActions action;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string serviceID;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class ConfirmationInfo {
        
        /// <summary>
        /// None is the default, so it is omitted from the XML and a missing attribute reads back as
        /// None.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(ConfirmationMethods.None)]
        public ConfirmationMethods method = ConfirmationMethods.None;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string address;
        
        /// <summary>
        /// Default true: written only when false.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool generateConfOnSuccess = true;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class Orchestration {
        
        public ConfirmationInfo confirmationInfo;
        
        /// <summary>
        /// Steps are repeated step elements kept in array order on both write and read.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("step")]
        public OrchestrationStep[] step;
        
        /// <summary>
        /// The initializer and DefaultValue agree, so this mode is not written and is also the
        /// value assumed when the attribute is absent.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(ImpersonationMode.ApplicationWithOwnerCredentials)]
        public ImpersonationMode impersonationMode = ImpersonationMode.ApplicationWithOwnerCredentials;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class SelectionList {
        
        [System.Xml.Serialization.XmlElementAttribute("choice")]
        public Property[] choice;
        
        /// <summary>
        /// -1 is the default and is left out of the XML; any other value, including 0, is written.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(-1)]
        public int selectedIx = -1;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class FileNamePolicy {
        
        /// <summary>
        /// Written only when not None.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(DocumentNameAppendMode.None)]
        public DocumentNameAppendMode appendMode = DocumentNameAppendMode.None;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string baseName;
        
        /// <summary>
        /// Both flags default to false and appear in the XML only when true.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool truncateTo8 = false;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool useScanSrc = false;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class AccessInfo {
        
        /// <summary>
        /// No DefaultValue, so it is always written, as the zero member when unset.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AccessType accessType;
    }
}
