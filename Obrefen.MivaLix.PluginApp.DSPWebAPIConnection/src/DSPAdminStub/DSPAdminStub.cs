/*
 * Client proxy for an administrative SOAP service. Each remote operation has a blocking method and
 * a Begin/End pair. Each passes an operation name and a positional argument array to the inherited
 * SoapHttpClientProtocol, which writes the request, posts it and reads the reply. Every operation
 * sends the DSPSoapHeader held in DSPSoapHeaderValue and takes a header back, so that field is
 * state shared by all calls on one proxy. The enums and data classes after the proxy set how
 * arguments and results map to XML elements and attributes across two namespaces.
 */
namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.DSPAdminStub {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="DSPAdminSoap", Namespace="http://www.obrefen.com/webservices/office/dsp/dspAdmin")]
    public partial class DSPAdmin : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Serialized into the SOAP header of every call, and because the direction is InOut the
        /// header in the reply may replace it. It is null until the caller assigns it, and
        /// concurrent calls on one proxy read and write this same field.
        /// </summary>
        public DSPSoapHeader DSPSoapHeaderValue;
        
        /// <summary>
        /// Nothing is configured here, so the inherited Url and any credentials must be set before
        /// the first call.
        /// </summary>
        public DSPAdmin() {
        }
        
        /// <summary>
        /// Invoke looks up this method's SOAP metadata by the name string, so the string must equal
        /// the C# method name. Renaming one without the other fails at call time. Arguments are
        /// matched by position, so the array must follow the parameter order: workflowId, then
        /// currentOwner, then newOwner.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("UpdateWorkflowOwner", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateWorkflowOwner([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/dspAdmin")] System.Guid workflowId, [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/dspAdmin")] string currentOwner, [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/dspAdmin")] string newOwner) {
            this.Invoke("UpdateWorkflowOwner", new object[] {
                        workflowId,
                        currentOwner,
                        newOwner});
        }
        
        /// <summary>
        /// The Begin/End pair names the blocking method, so it reuses that method's header and
        /// namespace attributes rather than carrying its own. The library calls callback when the
        /// call completes and exposes asyncState through the returned IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginUpdateWorkflowOwner(System.Guid workflowId, string currentOwner, string newOwner, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateWorkflowOwner", new object[] {
                        workflowId,
                        currentOwner,
                        newOwner}, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult from the matching Begin call. A SOAP fault or transport
        /// error from the call is thrown here, even though there is no result to return.
        /// </summary>
        public void EndUpdateWorkflowOwner(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// The reply is a wrapped array whose container and items both sit in the admin namespace,
        /// and each item maps onto one WorkflowData.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ListWorkflows", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/dspAdmin")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/dspAdmin")]
        public WorkflowData[] ListWorkflows() {
            // No arguments, so an empty array is sent. The return value comes back in the first
            // slot of the object array.
            object[] results = this.Invoke("ListWorkflows", new object[0]);
            // Casting a null first slot yields null rather than an exception, so callers may see a
            // null array instead of an empty one.
            return ((WorkflowData[])(results[0]));
        }
        
        public System.IAsyncResult BeginListWorkflows(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ListWorkflows", new object[0], callback, asyncState);
        }
        
        public WorkflowData[] EndListWorkflows(System.IAsyncResult asyncResult) {
            // Same unpacking as ListWorkflows, applied to the completed asynchronous call.
            object[] results = this.EndInvoke(asyncResult);
            return ((WorkflowData[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("DeleteWorkflow", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteWorkflow([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/dspAdmin")] System.Guid workflowId, [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/dspAdmin")] bool deletePublications) {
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
        
        /// <summary>
        /// Unlike the other operations' arguments, this parameter element sits in the data-type
        /// namespace, matching the class's own XML type. The object goes out with username,
        /// credentialType and password as attributes.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("SaveMasterCredentials", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SaveMasterCredentials([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")] MasterCredentialsInputData MasterCredentialsInputData) {
            this.Invoke("SaveMasterCredentials", new object[] {
                        MasterCredentialsInputData});
        }
        
        public System.IAsyncResult BeginSaveMasterCredentials(MasterCredentialsInputData MasterCredentialsInputData, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveMasterCredentials", new object[] {
                        MasterCredentialsInputData}, callback, asyncState);
        }
        
        public void EndSaveMasterCredentials(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// The argument is written in the admin namespace, while the returned element is named
        /// MasterCredentialsUserData in the data-type namespace.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("GetMasterCredentials", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("MasterCredentialsUserData", Namespace="http://www.obrefen.com/office/dsp/api-data")]
        public MasterCredentialsUserData GetMasterCredentials([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/dspAdmin")] MasterCredentialsType masterCredentialsType) {
            object[] results = this.Invoke("GetMasterCredentials", new object[] {
                        masterCredentialsType});
            // The declared type holds only username and credentialType. The reply carries no
            // password in this object unless it is typed as the derived input class, which the
            // XmlInclude on the base class allows the serializer to read.
            return ((MasterCredentialsUserData)(results[0]));
        }
        
        public System.IAsyncResult BeginGetMasterCredentials(MasterCredentialsType masterCredentialsType, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetMasterCredentials", new object[] {
                        masterCredentialsType}, callback, asyncState);
        }
        
        public MasterCredentialsUserData EndGetMasterCredentials(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((MasterCredentialsUserData)(results[0]));
        }
        
        /// <summary>
        /// Only the credential kind is sent and nothing is returned. A SOAP fault from the service
        /// surfaces as an exception from Invoke.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ClearMasterCredentials", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ClearMasterCredentials([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/dspAdmin")] MasterCredentialsType masterCredentialsType) {
            this.Invoke("ClearMasterCredentials", new object[] {
                        masterCredentialsType});
        }
        
        public System.IAsyncResult BeginClearMasterCredentials(MasterCredentialsType masterCredentialsType, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ClearMasterCredentials", new object[] {
                        masterCredentialsType}, callback, asyncState);
        }
        
        public void EndClearMasterCredentials(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
    }
    
    /// <summary>
    /// Members travel as their own names in XML. Renaming one changes the wire value, while
    /// reordering only changes the numeric values. default(WorkflowType) is the first member,
    /// OBREFEN_MIVALIX_DISTRIBUTION.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public enum WorkflowType {
        
        OBREFEN_MIVALIX_DISTRIBUTION,
        
        OBREFEN_MIVALIX_SEARCH,
        
        OBREFEN_MIVALIX_PROGRAMMATIC,
        
        OBREFEN_MIVALIX_S2H,
    }
    
    /// <summary>
    /// Public is value 0, so a WorkflowData whose accessType is never set sends Public.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public enum AccessType {
        
        Public,
        
        OwnerOnly,
    }
    
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/dspAdmin", IsNullable=false)]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/dspAdmin")]
    public partial class DSPSoapHeader : System.Web.Services.Protocols.SoapHeader {
        
        /// <summary>
        /// Serialized as a child element of the header. A new DSPSoapHeader holds 0 here until set.
        /// </summary>
        public decimal APIVersion;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MasterCredentialsInputData))]
    public partial class MasterCredentialsUserData {
        
        /// <summary>
        /// Fields of these data classes are written as XML attributes, not elements, and a null
        /// string leaves its attribute out. The XmlInclude on this class lets the serializer write
        /// or read a MasterCredentialsInputData wherever this base type is declared, marking it
        /// with xsi:type.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string username;
        
        /// <summary>
        /// An unset value is the first enum member, FtpMasterCredentials.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public MasterCredentialsType credentialType;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public partial class MasterCredentialsInputData : MasterCredentialsUserData {
        
        /// <summary>
        /// Only the input subclass declares a password, so it goes out with SaveMasterCredentials
        /// but is not part of the base type that GetMasterCredentials returns.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string password;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public partial class WorkflowData {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Guid workflowID;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string workflowName;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string workflowDescription;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ownerName;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AccessType accessType;
        
        /// <summary>
        /// DateTime attributes use the xs:dateTime text form, and an unset value is
        /// DateTime.MinValue.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime timeLastUsed;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime timeLastEdited;
        
        /// <summary>
        /// The three counts are sent and read independently, and nothing in this class keeps
        /// allPublicationCount equal to the sum of the other two.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int templatePublicationCount;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int formPublicationCount;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int allPublicationCount;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public WorkflowType workflowType;
    }
    
    /// <summary>
    /// Used both as the argument of GetMasterCredentials and ClearMasterCredentials and as the
    /// credentialType attribute. Its default is FtpMasterCredentials.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public enum MasterCredentialsType {
        
        FtpMasterCredentials,
        
        NetworkMasterCredentials,
        
        DocushareMasterCredentials,
        
        Sharepoint2001MasterCredentials,
        
        Sharepoint2003MasterCredentials,
        
        NetwareFolderMasterCredentials,
    }
}
