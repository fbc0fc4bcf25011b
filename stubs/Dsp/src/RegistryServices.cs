// Stand-in for the DSP back-end server: ServiceRegistryReader.asmx (the services it offers) and
// ManagedDeviceReader.asmx (the devices configured on it), read from services.xml and devices.txt.
using System;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

using SvcRegStub = Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.SvcRegStub;
using DevReaderStub = Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.DevReaderStub;

namespace MivaLix.DspStandIn
{
	[WebService(Namespace = ServiceRegistryReaderService.Ns)]
	public class ServiceRegistryReaderService : WebService
	{
		internal const string Ns = "http://www.obrefen.com/webservices/office/dsp/serviceRegistryRdr";

		public SvcRegStub.DSPSoapHeader DSPSoapHeaderValue;

		[WebMethod]
		[SoapHeader("DSPSoapHeaderValue", Direction = SoapHeaderDirection.Out)]
		[SoapDocumentMethod("ListAllServices", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
		[return: XmlArrayItem(Namespace = Ns)]
		[return: XmlArray(Namespace = Ns)]
		public SvcRegStub.ServiceUserData[] ListAllServices()
		{
			DSPSoapHeaderValue = new SvcRegStub.DSPSoapHeader();
			DSPSoapHeaderValue.APIVersion = 1.1M;
			return DspState.Services();
		}
	}

	[WebService(Namespace = ManagedDeviceReaderService.Ns)]
	public class ManagedDeviceReaderService : WebService
	{
		internal const string Ns = "http://www.obrefen.com/webservices/office/dsp/deviceRdr";

		public DevReaderStub.DSPSoapHeader DSPSoapHeaderValue;

		[WebMethod]
		[SoapHeader("DSPSoapHeaderValue", Direction = SoapHeaderDirection.Out)]
		[SoapDocumentMethod("ListConfiguredDeviceUserData", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		[return: XmlArrayItem(Namespace = Ns)]
		[return: XmlArray(Namespace = Ns)]
		public DevReaderStub.DeviceUserData[] ListConfiguredDeviceUserData()
		{
			DSPSoapHeaderValue = new DevReaderStub.DSPSoapHeader();
			DSPSoapHeaderValue.APIVersion = 1.1M;
			return DspState.Devices();
		}
	}
}
