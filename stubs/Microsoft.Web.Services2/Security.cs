// Stand-in for Microsoft.Web.Services2.Security.Security (WSE 2.0, not served by any package
// registry): the wsse:Security header, written anew for each outgoing message.
using System;
using System.Xml;
using Microsoft.Web.Services2.Security.Tokens;
using Microsoft.Web.Services2.Security.Utility;

namespace Microsoft.Web.Services2.Security
{
	/// <summary>
	/// WS-Security header: a timestamp and the security tokens of the message.
	/// </summary>
	public class Security
	{
		internal const string WsseNs = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
		internal const string WsuNs = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
		internal const string WsseUtcFormat = "yyyy-MM-dd'T'HH:mm:ss'Z'";

		private bool mustUnderstand = true;
		private SecurityTokenCollection tokens = new SecurityTokenCollection();
		private Timestamp timestamp = new Timestamp();

		/// <summary>
		/// Whether the receiver must process the header (soap:mustUnderstand="1").
		/// </summary>
		public bool MustUnderstand
		{
			get { return mustUnderstand; }
			set { mustUnderstand = value; }
		}

		/// <summary>
		/// Tokens written into the header.
		/// </summary>
		public SecurityTokenCollection Tokens
		{
			get { return tokens; }
		}

		/// <summary>
		/// Timestamp written into the header.
		/// </summary>
		public Timestamp Timestamp
		{
			get { return timestamp; }
		}

		/// <summary>
		/// Builds the wsse:Security element for one message sent now.
		/// </summary>
		internal XmlElement GetXml(XmlDocument doc, string envelopeNs)
		{
			DateTime now = DateTime.UtcNow;
			XmlElement security = doc.CreateElement("wsse", "Security", WsseNs);
			security.SetAttribute("xmlns:wsu", WsuNs);
			if (mustUnderstand)
			{
				XmlAttribute attr = doc.CreateAttribute("soap", "mustUnderstand", envelopeNs);
				attr.Value = "1";
				security.SetAttributeNode(attr);
			}
			security.AppendChild(timestamp.GetXml(doc, now));
			foreach (UsernameToken token in tokens)
			{
				security.AppendChild(token.GetXml(doc, now));
			}
			return security;
		}
	}
}
