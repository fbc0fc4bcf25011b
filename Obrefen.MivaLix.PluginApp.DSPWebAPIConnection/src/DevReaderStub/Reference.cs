/*
 * Client proxy for the device-reader SOAP service, plus the data types its reply is read into.
 * ManagedDeviceReader gets its HTTP and SOAP handling from SoapHttpClientProtocol. Its constructor
 * sets no Url, so the caller must assign one before any call. Its one operation,
 * ListConfiguredDeviceUserData, takes no arguments and can be called either blocking or through
 * the Begin/End pair. It returns DeviceUserData records, each naming a device by DNS name and IP
 * address through DeviceIdentifier, together with a description and a location.
 */
namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.DevReaderStub {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System;
    using System.Xml.Serialization;
    using System.Web.Services.Protocols;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ManagedDeviceReaderSoap", Namespace="http://www.obrefen.com/webservices/office/dsp/deviceRdr")]
    public partial class ManagedDeviceReader : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Header object attached to every ListConfiguredDeviceUserData request; because the
        /// direction is InOut, the header that comes back with the response is written into this
        /// same field, so its APIVersion can differ after a call.
        /// </summary>
        public DSPSoapHeader DSPSoapHeaderValue;
        
        /// <remarks/>
        public ManagedDeviceReader() {
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("DSPSoapHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ListConfiguredDeviceUserData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/deviceRdr")]
        [return: System.Xml.Serialization.XmlArrayAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/deviceRdr")]
        public DeviceUserData[] ListConfiguredDeviceUserData() {
            // Invoke posts a request with an empty argument list and returns the deserialized
            // reply parts; slot 0 holds the operation's return value.
            object[] results = this.Invoke("ListConfiguredDeviceUserData", new object[0]);
            // A null array in slot 0 passes through this cast unchanged, which is why
            // ListSSDevInfo checks for null.
            return ((DeviceUserData[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginListConfiguredDeviceUserData(System.AsyncCallback callback, object asyncState) {
            // Starts the same request without blocking; the IAsyncResult returned here, or handed
            // to the callback, must be passed to EndListConfiguredDeviceUserData to get the
            // result.
            return this.BeginInvoke("ListConfiguredDeviceUserData", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public DeviceUserData[] EndListConfiguredDeviceUserData(System.IAsyncResult asyncResult) {
            // EndInvoke waits for the call started by the Begin method to finish and rethrows any
            // failure from it.
            object[] results = this.EndInvoke(asyncResult);
            return ((DeviceUserData[])(results[0]));
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/deviceRdr")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.obrefen.com/webservices/office/dsp/deviceRdr", IsNullable=false)]
    public partial class DSPSoapHeader : System.Web.Services.Protocols.SoapHeader {
        
        /// <remarks/>
        public decimal APIVersion;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public partial class DeviceIdentifier {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DNSname;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IPaddress;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.obrefen.com/office/dsp/api-data")]
    public partial class DeviceUserData {
        
        /// <remarks/>
        public DeviceIdentifier deviceID;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string deviceDescription;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string location;
    }
}
