// Stand-in for Microsoft.Web.Services2.SoapContext (WSE 2.0, not served by any package
// registry): holds the security settings of the messages a proxy sends.
using System;

namespace Microsoft.Web.Services2
{
	/// <summary>
	/// Per-proxy message context; only its security part is used.
	/// </summary>
	public class SoapContext
	{
		private global::Microsoft.Web.Services2.Security.Security security = new global::Microsoft.Web.Services2.Security.Security();

		/// <summary>
		/// The WS-Security header settings (tokens, timestamp, mustUnderstand).
		/// </summary>
		public global::Microsoft.Web.Services2.Security.Security Security
		{
			get { return security; }
		}
	}
}
