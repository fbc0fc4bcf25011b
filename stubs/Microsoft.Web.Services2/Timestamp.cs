// Stand-in for Microsoft.Web.Services2.Security.Utility.Timestamp (WSE 2.0, not served by any
// package registry): the wsu:Timestamp of the WS-Security header.
using System;
using System.Globalization;
using System.Xml;

namespace Microsoft.Web.Services2.Security.Utility
{
	/// <summary>
	/// Creation and expiry times of a message.
	/// </summary>
	public class Timestamp
	{
		private long ttlInSeconds = 300;

		/// <summary>
		/// Seconds from creation until the message expires; 0 or less writes no Expires.
		/// </summary>
		public long TtlInSeconds
		{
			get { return ttlInSeconds; }
			set { ttlInSeconds = value; }
		}

		/// <summary>
		/// Builds the wsu:Timestamp element for a message created at <paramref name="created"/> (UTC).
		/// </summary>
		internal XmlElement GetXml(XmlDocument doc, DateTime created)
		{
			string wsuNs = global::Microsoft.Web.Services2.Security.Security.WsuNs;
			string format = global::Microsoft.Web.Services2.Security.Security.WsseUtcFormat;
			XmlElement timestamp = doc.CreateElement("wsu", "Timestamp", wsuNs);
			XmlElement createdElem = doc.CreateElement("wsu", "Created", wsuNs);
			createdElem.InnerText = created.ToString(format, CultureInfo.InvariantCulture);
			timestamp.AppendChild(createdElem);
			if (ttlInSeconds > 0)
			{
				XmlElement expires = doc.CreateElement("wsu", "Expires", wsuNs);
				expires.InnerText = created.AddSeconds(ttlInSeconds).ToString(format, CultureInfo.InvariantCulture);
				timestamp.AppendChild(expires);
			}
			return timestamp;
		}
	}
}
