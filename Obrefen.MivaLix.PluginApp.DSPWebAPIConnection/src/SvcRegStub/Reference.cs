/*
 * Reads the service registry over SOAP. ListAllServices and its Begin/End pair send a request with
 * no arguments, carrying DSPSoapHeaderValue as an in/out header, and get back ServiceUserData
 * entries. ServiceRegistryReader sets no Url itself, so Url must be set before a call, as the
 * DSPWebAPIConnection constructor does for a stub it receives. This DSPSoapHeader lives in the
 * registry's own namespace and is a separate type from the publication manager's header. An entry
 * whose authentication type is None leaves that attribute out of the XML, and a missing attribute
 * reads back as None.
 */
namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.SvcRegStub {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ServiceRegistryReaderSoap", Namespace="http://www.obrefen.com/webservices/office/dsp/serviceRegistryRdr")]
    public class ServiceRegistryReader : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public DSPSoapHeader DSPSoapHeaderValue;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ListAllServices", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/serviceRegistryRdr")]
        [return: System.Xml.Serialization.XmlArrayAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/serviceRegistryRdr")]
        public ServiceUserData[] ListAllServices() {
            // The argument array is empty because the operation takes no parameters, but Invoke
            // still needs the method name to match this method.
            object[] results = this.Invoke("ListAllServices", new object[0]);
            // The service list is the only value in the reply, so it is taken from the first slot.
            return ((ServiceUserData[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListAllServices(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ListAllServices", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceUserData[] EndListAllServices(System.IAsyncResult asyncResult) {
            // Any error from the request begun in BeginListAllServices is rethrown here.
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceUserData[])(results[0]));
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public class ServiceUserData {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("serviceType")]
        public ServiceActions[] serviceType;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string serviceID;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(AuthType.None)]
        public AuthType authenticationType = AuthType.None;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/serviceRegistryRdr", IsNullable=false)]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/serviceRegistryRdr")]
    public class DSPSoapHeader : System.Web.Services.Protocols.SoapHeader {
        
        /// <remarks/>
        public decimal APIVersion;
    }
}
