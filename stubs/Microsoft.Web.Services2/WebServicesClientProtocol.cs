// Stand-in for Microsoft.Web.Services2.WebServicesClientProtocol (WSE 2.0, not served by any
// package registry): a SoapHttpClientProtocol that writes the WS-Security header described by
// RequestSoapContext into every request it sends.
using System;
using System.Web.Services.Protocols;
using System.Xml;

namespace Microsoft.Web.Services2
{
	/// <summary>
	/// Client proxy base class that adds a wsse:Security header, built from RequestSoapContext,
	/// to the SOAP envelope of each call.
	/// </summary>
	public class WebServicesClientProtocol : SoapHttpClientProtocol
	{
		private const string Soap11EnvelopeNs = "http://schemas.xmlsoap.org/soap/envelope/";
		private const string Soap12EnvelopeNs = "http://www.w3.org/2003/05/soap-envelope";

		private SoapContext requestSoapContext = new SoapContext();

		/// <summary>
		/// Context whose security settings go out with every request of this proxy.
		/// </summary>
		public SoapContext RequestSoapContext
		{
			get { return requestSoapContext; }
		}

		/// <summary>
		/// Called once per message before the envelope is written, after the message headers
		/// are collected: the security header (fresh nonce and times) joins them, so the
		/// framework writes it inside soap:Header.
		/// </summary>
		protected override XmlWriter GetWriterForMessage(SoapClientMessage message, int bufferSize)
		{
			string envelopeNs = (message.SoapVersion == SoapProtocolVersion.Soap12) ? Soap12EnvelopeNs : Soap11EnvelopeNs;
			XmlElement security = requestSoapContext.Security.GetXml(new XmlDocument(), envelopeNs);
			if (security != null)
			{
				SoapUnknownHeader header = new SoapUnknownHeader();
				header.Element = security;
				message.Headers.Add(header);
			}
			return base.GetWriterForMessage(message, bufferSize);
		}
	}
}
