// Stand-in for the DSP back-end server: its sign-in. A request with HTTP Basic credentials runs as
// that account of users.txt, and wrong credentials are answered 401. A request without credentials
// runs as the host account (as the application's own calls with its default credentials do),
// except the calls that act for a user, which are answered 401 with a Basic challenge so that the
// client sends its credentials.
using System;
using System.Security.Principal;
using System.Text;
using System.Web;

namespace MivaLix.DspStandIn
{
	public class BasicAuthModule : IHttpModule
	{
		/// <summary>
		/// SOAP actions that need a signed-in user.
		/// </summary>
		private static readonly string[] UserActions = new string[]
		{
			"GetSoapHeader", "ExpandServiceNode", "SaveCredentials"
		};

		public void Init(HttpApplication application)
		{
			application.AuthenticateRequest += new EventHandler(OnAuthenticateRequest);
		}

		public void Dispose()
		{
		}

		private void OnAuthenticateRequest(object sender, EventArgs e)
		{
			HttpApplication application = (HttpApplication)sender;
			HttpContext context = application.Context;
			string header = context.Request.Headers["Authorization"];
			if (header != null && header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
			{
				string login = null;
				string password = null;
				try
				{
					string pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
					int colon = pair.IndexOf(':');
					login = pair.Substring(0, colon);
					password = pair.Substring(colon + 1);
				}
				catch (Exception)
				{
				}
				string account = DspState.CheckUser(login, password);
				if (account == null)
				{
					DspState.Log("sign-in refused for '{0}'", login);
					Challenge(application);
					return;
				}
				context.User = new GenericPrincipal(new GenericIdentity(account, "Basic"), new string[0]);
				return;
			}
			string action = context.Request.Headers["SOAPAction"];
			action = (action == null) ? "" : action.Trim('"');
			if (Array.IndexOf(UserActions, action.Substring(action.LastIndexOf('/') + 1)) >= 0)
				Challenge(application);
		}

		private static void Challenge(HttpApplication application)
		{
			HttpResponse response = application.Context.Response;
			response.StatusCode = 401;
			response.StatusDescription = "Unauthorized";
			response.AddHeader("WWW-Authenticate", "Basic realm=\"MivaLix\"");
			application.CompleteRequest();
		}

		/// <summary>
		/// The account a request runs as: the signed-in user, else the host account.
		/// </summary>
		internal static string Account(HttpContext context)
		{
			if (context != null && context.User != null && context.User.Identity.IsAuthenticated)
				return context.User.Identity.Name;
			return Environment.UserName;
		}
	}
}
