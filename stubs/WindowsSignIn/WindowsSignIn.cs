// Stand-in for IIS Windows authentication, which Mono's System.Web does not have (with
// mode="Windows" it gives an empty GenericPrincipal). After an HTTP (Basic) login with the host
// account's name and the password set in Web.config (appSetting WindowsSignIn.Password), the
// request runs as the host account: a WindowsPrincipal over WindowsIdentity.GetCurrent().
// Requests without that login stay anonymous. GET <app>/signin asks the browser for the login,
// keeps it in a cookie for the life of the app and sends the browser on to ReturnUrl (or the admin
// Status page); a 401 from the URL authorization of Web.config asks for it too.
using System;
using System.Configuration;
using System.Security.Principal;
using System.Text;
using System.Web;

namespace WindowsSignIn
{
	public class SignInModule : IHttpModule
	{
		const string Realm = "MivaLix";
		const string CookieName = "WindowsSignIn";
		static readonly string ticket = Guid.NewGuid().ToString("N");

		public void Init(HttpApplication application)
		{
			application.AuthenticateRequest += new EventHandler(OnAuthenticateRequest);
			application.EndRequest += new EventHandler(OnEndRequest);
		}

		public void Dispose()
		{
		}

		static bool IsSignedIn(HttpRequest request)
		{
			HttpCookie cookie = request.Cookies[CookieName];
			if (cookie != null && cookie.Value == ticket)
				return true;
			string header = request.Headers["Authorization"];
			if (header == null || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
				return false;
			string login;
			try
			{
				login = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
			}
			catch (FormatException)
			{
				return false;
			}
			int colon = login.IndexOf(':');
			string password = ConfigurationManager.AppSettings["WindowsSignIn.Password"];
			if (colon < 0 || password == null || password.Length == 0)
				return false;
			string user = login.Substring(0, colon);
			int slash = user.LastIndexOf('\\');
			if (slash >= 0)
				user = user.Substring(slash + 1);
			return String.Compare(user, Environment.UserName, true) == 0 && login.Substring(colon + 1) == password;
		}

		void OnAuthenticateRequest(object sender, EventArgs e)
		{
			HttpContext context = ((HttpApplication)sender).Context;
			bool signedIn = IsSignedIn(context.Request);
			if (signedIn)
				context.User = new WindowsPrincipal(WindowsIdentity.GetCurrent());
			if (String.Compare(context.Request.AppRelativeCurrentExecutionFilePath, "~/signin", true) == 0)
			{
				if (signedIn)
				{
					HttpCookie cookie = new HttpCookie(CookieName, ticket);
					cookie.Path = context.Request.ApplicationPath;
					cookie.HttpOnly = true;
					context.Response.Cookies.Add(cookie);
					string returnUrl = context.Request.QueryString["ReturnUrl"];
					context.Response.Redirect((returnUrl != null && returnUrl.StartsWith("/")) ? returnUrl : VirtualPathUtility.ToAbsolute("~/Admin/Status.aspx"), false);
				}
				else
				{
					context.Response.StatusCode = 401;
				}
				((HttpApplication)sender).CompleteRequest();
			}
		}

		void OnEndRequest(object sender, EventArgs e)
		{
			HttpResponse response = ((HttpApplication)sender).Context.Response;
			if (response.StatusCode == 401)
				response.AppendHeader("WWW-Authenticate", "Basic realm=\"" + Realm + "\"");
		}
	}
}
