using System;
using System.IO;
using System.Net;
using System.Resources;
using Xunit;

namespace MivaLix.Tests
{
	/// <summary>
	/// The admin pages of the started web app over HTTP (see AdminSite): what they show on a new
	/// install, Initialize, and what needs no database.
	/// </summary>
	public class AdminPageTests
	{
		private static readonly ResourceManager rm = AdminSite.rm;
		private readonly AdminSite site = new AdminSite();

		[Fact]
		public void ANewInstallShowsItsStatesUntilInitializeCreatesTheDatabase()
		{
			DateTime start = DateTime.UtcNow.AddSeconds(-1);
			site.NewInstall();
			string html = site.Get(AdminSite.StatusPage);
			Assert.Equal(rm.GetString("RES_DB_STATUS_NOT_INIT"), AdminSite.InstallStatus(html));
			Assert.Matches("id=\"initDBButton_C\"[^>]*>" + rm.GetString("RES_INSTALL_INITIALIZE_BUTTON") + "<", html);
			Assert.DoesNotContain("id=\"repairDBButton", html);
			// the install status box is opened by the page script
			Assert.Contains("BoundBox.Act('statusBoundbox','open'", html);

			Assert.Contains(rm.GetString("RES_DATABASE_IS_NOT_AVAILABLE"), site.Get("Devices.aspx"));
			Assert.Contains(rm.GetString("RES_DATABASE_IS_NOT_AVAILABLE"), site.Get("Destinations.aspx"));
			string settings = site.Get("Settings.aspx");
			Assert.Contains("<option selected=\"selected\" value=\"AdobePDFwithimageontext\">", settings);
			Assert.Matches("value=\"http[^\"]+\" name=\"urlMivaLix\"", settings);
			Assert.Contains("id=\"statusDB\">Not Configured<", site.Get("Manage_DB.aspx"));
			Assert.DoesNotContain("id=\"serviceGrid\"", site.Get("Services.aspx"));

			html = site.PostBack(AdminSite.StatusPage, html, "initDBButton");
			Assert.Equal(rm.GetString("RES_DB_STATUS_OK"), AdminSite.InstallStatus(html));
			Assert.DoesNotContain("id=\"initDBButton", html);
			string[] apps = AdminSite.Grid(html, "pluginGrid");
			Assert.Equal(new string[] { "Enabled|Scan|Scan|Edit", "Enabled|Print|Print|Edit" }, new string[] { apps[1], apps[2] });
			// the services with their node accessors from the DSP server, and its preview workflow
			Assert.Equal(4, Convert.ToInt32(AdminSite.AdminSql(true, "SELECT COUNT(*) FROM Services WHERE ServiceXML LIKE '%serviceID=%'")));
			Assert.Equal("", AdminSite.Errors(site.PostBack(AdminSite.StatusPage, html, "wfCheckButton")));
			// nothing stored yet: the default format is one the Settings page offers
			Assert.Contains("<option selected=\"selected\" value=\"AdobePDFwithimageontext\">", site.Get("Settings.aspx"));
			// the app logs under Log.Path from its start
			string[] logs = Array.FindAll(Directory.GetFiles(AdminSite.WebSetting("Obrefen.EIP.MivaLix.Log.Path"), "*-Ext-Web-*.log"),
				delegate(string log) { return File.GetLastWriteTimeUtc(log) >= start; });
			Assert.NotEmpty(logs);
			// with the database login's password masked where it checks the database
			Assert.Contains("Password=****;", Array.FindLast(File.ReadAllLines(logs[logs.Length - 1]),
				delegate(string line) { return line.Contains("\tInstalledDB\t") && line.Contains("Check "); }));
		}

		[Fact]
		public void AboutShowsProductVersionAndBuild()
		{
			string html = site.Get("About.aspx", false);
			Assert.Contains("id=\"productLbl\">" + rm.GetString("BRANDING_WEB_APP_NAME_LONG") + "<", html);
			Assert.Matches("id=\"versionLbl\">[0-9]+(\\.[0-9]+)+<", html);
			Assert.Matches("id=\"revisionLbl\">[0-9]+(\\.[0-9]+)+<", html);
			Assert.Contains(rm.GetString("ABOUT_TRADEMARK_OBREFEN"), html);
		}

		[Fact]
		public void AnonymousRequestsAreDenied()
		{
			string denied = rm.GetString("RES_INSUFFICIENT_PRIVILEGES_DESCRIPTION");
			foreach (string page in new string[] { AdminSite.StatusPage, "Devices.aspx", "Destinations.aspx", "Settings.aspx" })
			{
				string html = site.Get(page, false);
				Assert.Contains(denied, html);
				Assert.DoesNotContain("id=\"pageLayout\"", html);
			}
			// the pages without a check of their own are closed by Web.config
			HttpWebResponse response = site.Send("Manage_DB.aspx", false, null);
			Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
			response.Close();
		}

		[Fact]
		public void MaintenanceButtonsPostBackToTheirHandlers()
		{
			string html = site.Get(AdminSite.StatusPage);
			html = site.PostBack(AdminSite.StatusPage, html, "startMaintButton");
			Assert.Contains("id=\"startMaintButton_C\" class=\"CmdCDisabled\"", html);
			Assert.Contains("id=\"stopMaintButton_C\" class=\"CmdCEnabled\"", html);
			html = site.PostBack(AdminSite.StatusPage, html, "stopMaintButton");
			Assert.Contains("id=\"startMaintButton_C\" class=\"CmdCEnabled\"", html);
			Assert.Contains("id=\"stopMaintButton_C\" class=\"CmdCDisabled\"", html);
		}
	}
}
