using System;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Xml;
using Microsoft.Win32;
using Obrefen.MivaLix.PluginApp.PluginAppResources;
using Xunit;

namespace MivaLix.Tests
{
	/// <summary>
	/// The started web app (`./mivalix start`) as a signed-in admin uses it: pages over HTTP with
	/// their forms posted back as a browser posts them, and the state the admin jobs rest on. The
	/// app is at MIVALIX_URL (default http://localhost/MivaLixEXT/); its settings are read from the
	/// web root's Web.config; the product database is reached with the SQL Server stand-in's admin
	/// login (MIVALIX_SQL_USER, default sa / MIVALIX_SQL_PASSWORD).
	/// </summary>
	public class AdminSite
	{
		public static readonly ResourceManager rm = ClassFactory.CreateResourceManager();
		public const string StatusPage = "Admin/Status.aspx";
		private readonly CookieContainer cookies = new CookieContainer();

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
		/// An appSetting of the web root's Web.config, found upwards from the test assembly.
		/// </summary>
		public static string WebSetting(string key)
		{
			DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (!File.Exists(Path.Combine(dir.FullName, "Obrefen.MivaLix.PluginApp.Web/src/Web.config")))
			{
				dir = dir.Parent;
			}
			XmlDocument config = new XmlDocument();
			config.Load(Path.Combine(dir.FullName, "Obrefen.MivaLix.PluginApp.Web/src/Web.config"));
			return config.SelectSingleNode("/configuration/appSettings/add[@key='" + key + "']/@value").Value;
		}

		public HttpWebResponse Send(string page, bool signedIn, string form)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(BaseUrl + page);
			// the first request of a page compiles it
			request.Timeout = 180000;
			request.CookieContainer = cookies;
			if (signedIn)
			{
				string login = Environment.UserName + ":" + WebSetting("WindowsSignIn.Password");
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

		public string Get(string page, bool signedIn)
		{
			return Read(page, signedIn, null);
		}

		public string Get(string page)
		{
			return Read(page, true, null);
		}

		private static string Attribute(string tag, string name)
		{
			Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
			return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Value) : null;
		}

		/// <summary>
		/// The fields of the page's form as a browser sends them: enabled text, password and
		/// hidden fields, ticked check boxes and selected options.
		/// </summary>
		public static NameValueCollection Form(string html)
		{
			NameValueCollection form = new NameValueCollection();
			foreach (Match input in Regex.Matches(html, "<input[^>]*>"))
			{
				string type = Attribute(input.Value, "type");
				string name = Attribute(input.Value, "name");
				string value = Attribute(input.Value, "value");
				if (name == null || input.Value.Contains("disabled=\"disabled\"") || (type == "checkbox" && !input.Value.Contains("checked=\"checked\"")))
					continue;
				if (type == "text" || type == "password" || type == "hidden" || type == "checkbox")
					form[name] = (value == null) ? (type == "checkbox" ? "on" : "") : value;
			}
			foreach (Match select in Regex.Matches(html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
			{
				Match option = Regex.Match(select.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
				if (!option.Success)
					option = Regex.Match(select.Groups[2].Value, "<option[^>]* value=\"([^\"]*)\"");
				if (option.Success)
					form[select.Groups[1].Value] = HttpUtility.HtmlDecode(option.Groups[1].Value);
			}
			return form;
		}

		/// <summary>
		/// Posts the page's form back as a browser does when the control <paramref name="target"/>
		/// calls __doPostBack (null: a submit button named in <paramref name="fields"/>), with
		/// <paramref name="fields"/> ("name=value"; a bare "name" unticks) typed in.
		/// </summary>
		public string PostBack(string page, string html, string target, params string[] fields)
		{
			NameValueCollection form = Form(html);
			form["__EVENTTARGET"] = target == null ? "" : target;
			form["__EVENTARGUMENT"] = "";
			foreach (string field in fields)
			{
				int eq = field.IndexOf('=');
				if (eq < 0)
					form.Remove(field);
				else
					form[field.Substring(0, eq)] = field.Substring(eq + 1);
			}
			StringBuilder body = new StringBuilder();
			foreach (string name in form.AllKeys)
			{
				body.Append(body.Length == 0 ? "" : "&").Append(HttpUtility.UrlEncode(name)).Append('=').Append(HttpUtility.UrlEncode(form[name]));
			}
			return Read(page, true, body.ToString());
		}

		/// <summary>
		/// The text of the page's validation summary, white space as single blanks (empty when
		/// there is none).
		/// </summary>
		public static string Errors(string html)
		{
			Match m = Regex.Match(html, "<div id=\"validationSummary\"[^>]*>(.*?)</div>", RegexOptions.Singleline);
			return m.Success ? HttpUtility.HtmlDecode(Regex.Replace(Regex.Replace(m.Groups[1].Value, "<[^>]*>", " "), "\\s+", " ")).Trim() : "";
		}

		/// <summary>
		/// The rows of a data grid, each row its cells' text joined by '|'.
		/// </summary>
		public static string[] Grid(string html, string id)
		{
			Match table = Regex.Match(html, "<table[^>]*id=\"" + id + "\".*?</table>", RegexOptions.Singleline);
			MatchCollection rows = Regex.Matches(table.Value, "<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline);
			string[] result = new string[rows.Count];
			for (int i = 0; i < rows.Count; i++)
			{
				string row = Regex.Replace(rows[i].Groups[1].Value, "<option.*?</option>", "", RegexOptions.Singleline);
				row = Regex.Replace(Regex.Replace(row, "</td>\\s*<td[^>]*>", "|"), "<[^>]*>", "");
				result[i] = Regex.Replace(HttpUtility.HtmlDecode(Regex.Replace(row, "\\s+", " ")), " ?\\| ?", "|").Trim();
			}
			return result;
		}

		/// <summary>
		/// The postback name of a grid row's control: the row whose text holds <paramref name="rowText"/>.
		/// </summary>
		public static string RowControl(string html, string grid, string rowText, string control)
		{
			string[] rows = Grid(html, grid);
			int row = Array.FindIndex(rows, delegate(string r) { return r.Contains(rowText); });
			Assert.True(row > 0, rowText + " is not in " + grid);
			return string.Format("{0}$ctl{1:00}${2}", grid, row, control);
		}

		#endregion

		#region The product database

		public static string InstallStatus(string html)
		{
			return Regex.Match(html, "id=\"installStatusLabel\"[^>]*>([^<]*)<").Groups[1].Value;
		}

		/// <summary>
		/// Runs T-SQL on the database server with the admin login (the database Master, or the
		/// product's).
		/// </summary>
		public static object AdminSql(bool productDatabase, string sql)
		{
			string user = Environment.GetEnvironmentVariable("MIVALIX_SQL_USER");
			string connection = string.Format("database={0};server={1};User ID={2};Password={3};Pooling=false",
				productDatabase ? WebSetting("Obrefen.EIP.MivaLix.DB.Name") : "Master", WebSetting("Obrefen.EIP.MivaLix.DB.Server"),
				(user == null || user.Length == 0) ? "sa" : user, Environment.GetEnvironmentVariable("MIVALIX_SQL_PASSWORD"));
			using (SqlConnection conn = new SqlConnection(connection))
			using (SqlCommand command = new SqlCommand(sql, conn))
			{
				conn.Open();
				return command.ExecuteScalar();
			}
		}

		public static void DropDatabase()
		{
			AdminSql(false, string.Format("IF DB_ID(N'{0}') IS NOT NULL BEGIN ALTER DATABASE [{0}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE; DROP DATABASE [{0}]; END",
				WebSetting("Obrefen.EIP.MivaLix.DB.Name")));
		}

		/// <summary>
		/// Restarts the app from the Status page <paramref name="html"/> (in maintenance mode), as
		/// its Restart button does.
		/// </summary>
		public void Restart(string html)
		{
			PostBack(StatusPage, html, "resetAppButton");
			// a request while the old application is unloading is lost (Mono's fastcgi host), and
			// what it still had to write to the registry is written by then
			Thread.Sleep(2000);
		}

		/// <summary>
		/// Waits until the restarted app serves its pages again.
		/// </summary>
		public void WaitForApp()
		{
			for (int i = 0; i < 60; i++)
			{
				using (HttpWebResponse response = Send("About.aspx", false, null))
				{
					if (response.StatusCode == HttpStatusCode.OK)
						return;
				}
				Thread.Sleep(1000);
			}
		}

		/// <summary>
		/// Brings the app to a new install: no database and no stored connection to it (the app's
		/// registry value, read again when the app restarts through the Status page).
		/// </summary>
		public void NewInstall()
		{
			string html = PostBack(StatusPage, Get(StatusPage), "startMaintButton");
			DropDatabase();
			Restart(html);
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(WebSetting("Obrefen.EIP.MivaLix.RegistryRoot") + "\\dbConnection", true))
			{
				if (key != null)
				{
					key.DeleteValue("dbConnect", false);
					key.Flush();
				}
			}
			WaitForApp();
		}

		/// <summary>
		/// Makes sure the database is installed and current, clicking what Status offers for it.
		/// </summary>
		public void EnsureInitialized()
		{
			string ok = rm.GetString("RES_DB_STATUS_OK");
			string html = Get(StatusPage);
			foreach (string button in new string[] { "initDBButton", "repairDBButton", "updateButton" })
			{
				if (html.Contains("id=\"" + button + "_C\""))
					html = PostBack(StatusPage, html, button);
			}
			Assert.Equal(ok, InstallStatus(html));
		}

		#endregion
	}
}
