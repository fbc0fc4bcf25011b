using System;
using System.IO;
using System.Net;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using Obrefen.MivaLix.PluginApp.PluginAppResources;
using Xunit;

namespace MivaLix.Tests
{
	/// <summary>
	/// Drives the admin pages of the started web app over HTTP (`./mivalix start`). The app is at
	/// MIVALIX_URL (default http://localhost/MivaLixEXT/); the admin login is the host account
	/// with the sign-in password of the web root's Web.config. The database is not set up.
	/// </summary>
	public class AdminPageTests
	{
		private static readonly ResourceManager rm = ClassFactory.CreateResourceManager();
		private readonly CookieContainer cookies = new CookieContainer();

		[Fact]
		public void StatusShowsTheDatabaseNotInitializedWithItsInitializeButton()
		{
			string html = Get("Admin/Status.aspx", true);
			Assert.Contains(rm.GetString("RES_DB_STATUS_NOT_INIT"), html);
			Assert.Matches("id=\"initDBButton_C\"[^>]*>" + rm.GetString("RES_INSTALL_INITIALIZE_BUTTON") + "<", html);
			Assert.DoesNotContain("id=\"repairDBButton", html);
			// the install status box is opened by the page script
			Assert.Contains("BoundBox.Act('statusBoundbox','open'", html);
		}

		[Theory]
		[InlineData("Devices.aspx")]
		[InlineData("Destinations.aspx")]
		public void DatabasePagesShowTheDatabaseNotAvailableMessage(string page)
		{
			Assert.Contains(rm.GetString("RES_DATABASE_IS_NOT_AVAILABLE"), Get(page, true));
		}

		[Fact]
		public void SettingsShowsItsFormWithTheDefaultsOfNoDatabase()
		{
			string html = Get("Settings.aspx", true);
			Assert.Contains(">" + rm.GetString("RES_MANAGE_SETTINGS") + "<", html);
			Assert.Contains("<option selected=\"selected\" value=\"AdobePDFwithimageontext\">", html);
			// the MivaLix URL of the session or the default one
			Assert.Matches("value=\"http[^\"]+\" name=\"urlMivaLix\"", html);
			Assert.Contains("id=\"securityApplyButton\"", html);
		}

		[Fact]
		public void AboutShowsProductVersionAndBuild()
		{
			string html = Get("About.aspx", false);
			Assert.Contains("id=\"productLbl\">" + rm.GetString("BRANDING_WEB_APP_NAME_LONG") + "<", html);
			Assert.Matches("id=\"versionLbl\">[0-9]+(\\.[0-9]+)+<", html);
			Assert.Matches("id=\"revisionLbl\">[0-9]+(\\.[0-9]+)+<", html);
			Assert.Contains(rm.GetString("ABOUT_TRADEMARK_OBREFEN"), html);
		}

		[Fact]
		public void ManageDBAndServicesShowTheDatabaseNotConfigured()
		{
			Assert.Matches("id=\"statusDB\">Not Configured<", Get("Manage_DB.aspx", true));
			string html = Get("Services.aspx", true);
			Assert.Contains("id=\"pageLayout_Body\"", html);
			Assert.DoesNotContain("id=\"serviceGrid\"", html);
		}

		[Fact]
		public void AnonymousRequestsAreDenied()
		{
			string denied = rm.GetString("RES_INSUFFICIENT_PRIVILEGES_DESCRIPTION");
			foreach (string page in new string[] { "Admin/Status.aspx", "Devices.aspx", "Destinations.aspx", "Settings.aspx" })
			{
				string html = Get(page, false);
				Assert.Contains(denied, html);
				Assert.DoesNotContain("id=\"pageLayout\"", html);
			}
			// the pages without a check of their own are closed by Web.config
			HttpWebResponse response = Send("Manage_DB.aspx", false, null);
			Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
			response.Close();
		}

		[Fact]
		public void MaintenanceButtonsPostBackToTheirHandlers()
		{
			string html = Get("Admin/Status.aspx", true);
			html = PostBack("Admin/Status.aspx", html, "startMaintButton");
			Assert.Contains("id=\"startMaintButton_C\" class=\"CmdCDisabled\"", html);
			Assert.Contains("id=\"stopMaintButton_C\" class=\"CmdCEnabled\"", html);
			html = PostBack("Admin/Status.aspx", html, "stopMaintButton");
			Assert.Contains("id=\"startMaintButton_C\" class=\"CmdCEnabled\"", html);
			Assert.Contains("id=\"stopMaintButton_C\" class=\"CmdCDisabled\"", html);
		}

		#region HTTP

		private static string BaseUrl
		{
			get
			{
				string url = Environment.GetEnvironmentVariable("MIVALIX_URL");
				return (url == null || url.Length == 0) ? "http://localhost/MivaLixEXT/" : url;
			}
		}

		/// <summary>
		/// The sign-in password from the web root's Web.config (appSetting WindowsSignIn.Password),
		/// found upwards from the test assembly.
		/// </summary>
		private static string SignInPassword()
		{
			DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (!File.Exists(Path.Combine(dir.FullName, "014_ObrefenMivaLixPluginAppWeb/src/Web.config")))
			{
				dir = dir.Parent;
			}
			XmlDocument config = new XmlDocument();
			config.Load(Path.Combine(dir.FullName, "014_ObrefenMivaLixPluginAppWeb/src/Web.config"));
			return config.SelectSingleNode("/configuration/appSettings/add[@key='WindowsSignIn.Password']/@value").Value;
		}

		private HttpWebResponse Send(string page, bool signedIn, string form)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(BaseUrl + page);
			// the first request of a page compiles it
			request.Timeout = 180000;
			request.CookieContainer = cookies;
			if (signedIn)
			{
				string login = Environment.UserName + ":" + SignInPassword();
				request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(login));
			}
			if (form != null)
			{
				byte[] body = Encoding.UTF8.GetBytes(form);
				request.Method = "POST";
				request.ContentType = "application/x-www-form-urlencoded";
				request.ContentLength = body.Length;
				using (Stream stream = request.GetRequestStream())
				{
					stream.Write(body, 0, body.Length);
				}
			}
			try
			{
				return (HttpWebResponse)request.GetResponse();
			}
			catch (WebException e)
			{
				if (e.Response == null)
					throw;
				return (HttpWebResponse)e.Response;
			}
		}

		private string Read(string page, bool signedIn, string form)
		{
			using (HttpWebResponse response = Send(page, signedIn, form))
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				Assert.Equal(HttpStatusCode.OK, response.StatusCode);
				return reader.ReadToEnd();
			}
		}

		private string Get(string page, bool signedIn)
		{
			return Read(page, signedIn, null);
		}

		/// <summary>
		/// Posts the page's hidden fields back with the given control as event target, as the
		/// __doPostBack of a StyledButton click does.
		/// </summary>
		private string PostBack(string page, string html, string target)
		{
			StringBuilder form = new StringBuilder();
			form.Append("__EVENTTARGET=").Append(HttpUtility.UrlEncode(target)).Append("&__EVENTARGUMENT=");
			foreach (Match hidden in Regex.Matches(html, "<input type=\"hidden\" name=\"(__VIEWSTATE[A-Z]*|__EVENTVALIDATION)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
			{
				form.Append('&').Append(hidden.Groups[1].Value).Append('=').Append(HttpUtility.UrlEncode(HttpUtility.HtmlDecode(hidden.Groups[2].Value)));
			}
			return Read(page, true, form.ToString());
		}

		#endregion
	}
}
