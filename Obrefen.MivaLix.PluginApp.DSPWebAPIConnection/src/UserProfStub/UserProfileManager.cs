/*
 * A SOAP client proxy for a web service that saves, lists and deletes named credentials. Each
 * operation has a blocking method and a Begin/End pair. All of them pass the operation name and an
 * argument array to the SoapHttpClientProtocol Invoke, BeginInvoke or EndInvoke methods. The
 * blocking methods declare the public DSPSoapHeaderValue field as an in/out SOAP header: its
 * APIVersion goes out with each request, and a header in the reply is written back into the same
 * field. CredentialInputData extends CredentialUserData with username and password, all sent as
 * XML attributes. The XmlInclude attribute lets the serializer write that subclass wherever the
 * base type is declared.
 */
namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.UserProfStub {
    using System.Xml.Serialization;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="UserProfileManagerSoap", Namespace="http://www.obrefen.com/webservices/office/dsp/userprofileMgr")]
    public partial class UserProfileManager : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public DSPSoapHeader DSPSoapHeaderValue;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("SaveCredentials", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public void SaveCredentials([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")] CredentialInputData credentialInputData, [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/userprofileMgr")] bool overwrite) {
            // The argument order here must match the method's parameter order, because Invoke maps
            // array positions to parameters. With the bare parameter style, each argument becomes
            // its own element directly in the SOAP body.
            this.Invoke("SaveCredentials", new object[] {
                        credentialInputData,
                        overwrite});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSaveCredentials(CredentialInputData credentialInputData, bool overwrite, System.AsyncCallback callback, object asyncState) {
            // Starts the same SaveCredentials exchange without blocking. The string must match the
            // blocking method's name, because the protocol looks up that method's binding and
            // header attributes by name. The callback runs when the reply arrives and receives
            // asyncState back.
            return this.BeginInvoke("SaveCredentials", new object[] {
                        credentialInputData,
                        overwrite}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndSaveCredentials(System.IAsyncResult asyncResult) {
            // Waits for the exchange started by BeginSaveCredentials to finish. EndInvoke rethrows
            // any SOAP fault or transport exception raised by that call.
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ListCredentials", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/userprofileMgr")]
        [return: System.Xml.Serialization.XmlArrayAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/userprofileMgr")]
        public CredentialUserData[] ListCredentials() {
            // ListCredentials takes no parameters, so an empty array is sent. The reply's return
            // value arrives as element 0 of the results array.
            object[] results = this.Invoke("ListCredentials", new object[0]);
            // The return value is deserialized as an array, with the namespaces named in the
            // XmlArray and XmlArrayItem attributes above.
            return ((CredentialUserData[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListCredentials(System.AsyncCallback callback, object asyncState) {
            // Asynchronous form of ListCredentials. Completion must be collected with
            // EndListCredentials to obtain the array.
            return this.BeginInvoke("ListCredentials", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public CredentialUserData[] EndListCredentials(System.IAsyncResult asyncResult) {
            // This blocks until the asynchronous call completes, and it throws if the call failed.
            object[] results = this.EndInvoke(asyncResult);
            // Same cast as the blocking form. The credential array is element 0 of the results.
            return ((CredentialUserData[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("DeleteCredentials", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public void DeleteCredentials([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/userprofileMgr")] string credentialName) {
            // Sends one string naming the credential entry to remove. No value is returned.
            this.Invoke("DeleteCredentials", new object[] {
                        credentialName});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDeleteCredentials(string credentialName, System.AsyncCallback callback, object asyncState) {
            // Asynchronous form of DeleteCredentials. The single-element argument array mirrors
            // the blocking call.
            return this.BeginInvoke("DeleteCredentials", new object[] {
                        credentialName}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndDeleteCredentials(System.IAsyncResult asyncResult) {
            // EndInvoke surfaces any failure of the delete request as an exception here.
            this.EndInvoke(asyncResult);
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/userprofileMgr")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/userprofileMgr", IsNullable=false)]
    public partial class DSPSoapHeader : System.Web.Services.Protocols.SoapHeader {
        
        /// <remarks/>
        public decimal APIVersion;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CredentialInputData))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public partial class CredentialUserData {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string serviceNodeXml;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string serviceID;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string owner;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public partial class CredentialInputData : CredentialUserData {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string username;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string password;
    }
}
