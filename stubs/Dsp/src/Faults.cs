// Stand-in for the DSP back-end server: the SOAP faults it answers with. A failed operation
// carries the reason as a nested SOAP Fault in its detail, as the server reports the faults of
// the components behind it.
using System;
using System.Web.Services.Protocols;
using System.Xml;

namespace MivaLix.DspStandIn
{
	internal sealed class Faults
	{
		private const string SoapEnvNs = "http://schemas.xmlsoap.org/soap/envelope/";

		private Faults()
		{
		}

		/// <summary>
		/// "[operation] failed." with the reason in the detail.
		/// </summary>
		internal static SoapException Failed(string operation, string reasonFormat, params object[] args)
		{
			string reason = String.Format(reasonFormat, args);
			DspState.Log("{0} failed: {1}", operation, reason);
			XmlDocument doc = new XmlDocument();
			XmlElement detail = doc.CreateElement(SoapException.DetailElementName.Name, SoapException.DetailElementName.Namespace);
			XmlElement fault = doc.CreateElement("soap", "Fault", SoapEnvNs);
			detail.AppendChild(fault);
			fault.AppendChild(doc.CreateElement("faultcode")).InnerText = "soap:Server";
			fault.AppendChild(doc.CreateElement("faultstring")).InnerText = reason;
			return new SoapException(operation + " failed.", SoapException.ServerFaultCode, "", detail);
		}

		/// <summary>
		/// A client fault whose code is Client.[kind] and whose text starts with the kind.
		/// </summary>
		internal static SoapException Client(string kind, string messageFormat, params object[] args)
		{
			string message = kind + ": " + String.Format(messageFormat, args);
			DspState.Log("client fault {0}", message);
			return new SoapException(message, new XmlQualifiedName("Client." + kind, SoapEnvNs));
		}
	}
}
