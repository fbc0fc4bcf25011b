/*
 * Drives the admin pages of the running web app through AdminSite, with one xUnit test per admin
 * job: database repair and update, settings, destinations, service listings, workflows and device
 * registration. xUnit builds a new instance for each test, so each test gets its own AdminSite and
 * cookie session, and the constructor first brings the database to an OK install. Names the tests
 * create carry a random id, so Mine can pick their rows out of grids that also hold other data.
 * Tests that add lines to the DSP devices file remove them in finally blocks, and the settings
 * test posts back the values it read first. Expected texts come from the shared ResourceManager,
 * so assertions follow the app's localized messages.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Resources;
using System.Web;
using Obrefen.MivaLix.PluginApp.Common;
using Xunit;

namespace MivaLix.Tests
{
	/// <summary>
	/// The admin jobs through the pages of the started web app (see AdminSite), each on an
	/// installed database, against the DSP and device stand-ins it is set up with.
	/// </summary>
	public class AdminJobTests
	{
		/// <summary>
		/// Shared with AdminSite, so expected messages come from the same resources the pages
		/// render.
		/// </summary>
		private static readonly ResourceManager rm = AdminSite.rm;
		/// <summary>
		/// The cookie container inside keeps one session across the Get and PostBack calls of a
		/// single test.
		/// </summary>
		private readonly AdminSite site = new AdminSite();
		/// <summary>
		/// The first 8 hex digits of a new Guid ("N" format has no dashes). They go into every name
		/// a test creates, so its rows differ from other data and from other runs.
		/// </summary>
		private readonly string id = Guid.NewGuid().ToString("N").Substring(0, 8);

		public AdminJobTests()
		{
			// Clicks Initialize, Repair or Update on Status as offered and asserts the status ends
			// OK. A failing install therefore fails every test in the class before its body runs.
			site.EnsureInitialized();
		}

		/// <summary>
		/// Returns the environment variable when it is set and non-empty, otherwise the folder
		/// under the default state root. For example, with MIVALIX_DSP_STATE unset and folder
		/// "dsp", it returns the root plus "dsp".
		/// </summary>
		private static string State(string variable, string folder)
		{
			string value = Environment.GetEnvironmentVariable(variable);
			return (value == null || value.Length == 0) ? "/var/lib/mivalix/" + folder : value;
		}

		/// <summary>
		/// The rows of a grid that hold this test's id.
		/// </summary>
		private string[] Mine(string html, string grid)
		{
			// Matches by substring, so any cell holding the id selects the row. The grid's display
			// order is kept, and several asserts depend on that order.
			return Array.FindAll(AdminSite.Grid(html, grid), delegate(string row) { return row.Contains(id); });
		}

		/// <summary>
		/// Sorts in place and returns the same array. Ordinal order lets expected arrays be written
		/// once, whatever the culture or the grid's own order.
		/// </summary>
		private static string[] Sorted(string[] rows)
		{
			Array.Sort(rows, StringComparer.Ordinal);
			return rows;
		}

		/// <summary>
		/// The device names of this test's registrations, in the order shown.
		/// </summary>
		private string[] Devices(string html)
		{
			// Keeps each row's text up to its first '|', which is the first cell, the device name.
			return Array.ConvertAll(Mine(html, "registrationsGrid"), delegate(string row) { return row.Substring(0, row.IndexOf('|')); });
		}

		[Fact]
		public void StatusRepairsALostDatabaseLoginAndUpdatesAnOlderDatabase()
		{
			// the app's database login stops working: the restarted app's connections fail
			string html = site.PostBack(AdminSite.StatusPage, site.Get(AdminSite.StatusPage), "startMaintButton");
			// Changing the password through the master connection leaves the app's stored
			// connection with the old one. The id makes the new password differ on every run.
			AdminSite.AdminSql(false, "ALTER LOGIN PluginUser WITH PASSWORD = N'lost-" + id + "'");
			// Restart posts the Restart button from html, so html must be the page returned by the
			// startMaint postback, in maintenance mode.
			site.Restart(html);
			site.WaitForApp();
			html = site.Get(AdminSite.StatusPage);
			// The restarted app can no longer sign in to its database, so Status reports NOT_READY
			// rather than OK.
			Assert.Equal(rm.GetString("RES_DB_STATUS_NOT_READY"), AdminSite.InstallStatus(html));
			html = site.PostBack(AdminSite.StatusPage, html, "repairDBButton");
			Assert.Equal(rm.GetString("RES_DB_STATUS_OK"), AdminSite.InstallStatus(html));
			// Leaves maintenance mode so later tests see the normal Status page.
			site.PostBack(AdminSite.StatusPage, site.Get(AdminSite.StatusPage), "stopMaintButton");

			// procedures of the version before
			AdminSite.AdminSql(true, "ALTER FUNCTION dbo.DbProcVersion() RETURNS nvarchar(16) AS BEGIN RETURN N'1.2' END");
			// The version function now returns an older value than the app expects, which Status
			// reports as NOT_UPDATED.
			html = site.Get(AdminSite.StatusPage);
			Assert.Equal(rm.GetString("RES_DB_STATUS_NOT_UPDATED"), AdminSite.InstallStatus(html));
			html = site.PostBack(AdminSite.StatusPage, html, "updateButton");
			Assert.Equal(rm.GetString("RES_DB_STATUS_OK"), AdminSite.InstallStatus(html));
			// Once the database is current, the Update button is no longer rendered.
			Assert.DoesNotContain("id=\"updateButton_C\"", html);
		}

		[Fact]
		public void SettingsSavesAndShowsAgainWhatWasEntered()
		{
			const string page = "Settings.aspx";
			string user = "user-" + id;
			string html = site.Get(page);
			// The shown values are taken before any change, so the finally block can post them
			// back.
			NameValueCollection before = AdminSite.Form(html);
			try
			{
				// The bare "loggingEnabledChk" removes that field from the form, which unticks the
				// box, while the URL and log days are typed in.
				html = site.PostBack(page, html, "advApplyButton", "urlMivaLix=http://localhost:80/MivaLix", "loggingEnabledChk", "txtLogFileDays=9");
				html = site.PostBack(page, html, "prefApplyButton", "maxPreviewsTextbox=7", "defaultFileFormatListBox=AdobePDFwithimagesubstitutes");
				// a count that is not a number, or none, keeps the stored one
				html = site.PostBack(page, html, "advApplyButton", "txtLogFileDays=x");
				html = site.PostBack(page, html, "prefApplyButton", "maxPreviewsTextbox=");
				// The check box is the postback target and is ticked, as a browser posts it when
				// the box changes.
				html = site.PostBack(page, html, "defaultUserCheckBox", "defaultUserCheckBox=on");
				// a password that is not confirmed saves nothing
				site.PostBack(page, html, "securityApplyButton", "usernameTextBox=" + user, "passwordTextBox=pw-" + id, "comfirmTextBox=other");
				// A fresh Get must not show the user name. The next post reuses the html from
				// before the refused attempt.
				Assert.DoesNotContain("value=\"" + user + "\"", site.Get(page));
				// The bare "securityCertificateCACheckBox" unticks that box. The confirm field
				// name is used exactly as the page spells it.
				site.PostBack(page, html, "securityApplyButton", "usernameTextBox=" + user, "domainTextBox=LAB",
					"passwordTextBox=pw-" + id, "comfirmTextBox=pw-" + id, "securityCertificateCACheckBox");

				// Read from a new Get, so what is checked is what was stored, not what the last
				// post echoed.
				NameValueCollection shown = AdminSite.Form(site.Get(page));
				Assert.Equal("http://localhost:80/MivaLix", shown["urlMivaLix"]);
				// Null because Form skips unticked check boxes.
				Assert.Null(shown["loggingEnabledChk"]);
				Assert.Equal("9", shown["txtLogFileDays"]);
				Assert.Equal("7", shown["maxPreviewsTextbox"]);
				Assert.Equal("AdobePDFwithimagesubstitutes", shown["defaultFileFormatListBox"]);
				Assert.Equal("on", shown["defaultUserCheckBox"]);
				Assert.Equal(user, shown["usernameTextBox"]);
				Assert.Equal("LAB", shown["domainTextBox"]);
				Assert.Equal("", shown["passwordTextBox"]);
				// Only the CA box was unticked in the post; the other two keep "on".
				Assert.Equal(new string[] { "on", null, "on" }, new string[] { shown["securityCertificateExpirationCheckBox"],
					shown["securityCertificateCACheckBox"], shown["securityCertificateCNCheckBox"] });
				// the password is kept encrypted
				string stored = (string)AdminSite.AdminSql(true, "SELECT SettingValue FROM Settings WHERE SettingID = 'UserPasswordDefault'");
				Assert.DoesNotContain("pw-" + id, stored);
				Assert.Equal("pw-" + id, new CryptoHelper().DesDecryptToString((byte[])SerializeHelper.DeserializeObject(stored, typeof(byte[]))));
			}
			finally
			{
				// back as it was
				html = site.Get(page);
				// Logging is ticked on here rather than copied from before, and the check after
				// the block expects "on".
				html = site.PostBack(page, html, "advApplyButton", "urlMivaLix=" + before["urlMivaLix"], "loggingEnabledChk=on", "txtLogFileDays=" + before["txtLogFileDays"]);
				html = site.PostBack(page, html, "prefApplyButton", "maxPreviewsTextbox=" + before["maxPreviewsTextbox"], "defaultFileFormatListBox=" + before["defaultFileFormatListBox"]);
				site.PostBack(page, html, "securityApplyButton", "defaultUserCheckBox", "securityCertificateCACheckBox=on");
			}
			// Runs only when the try block passed. It checks that the restore posts took effect.
			NameValueCollection restored = AdminSite.Form(site.Get(page));
			Assert.Equal(new string[] { before["urlMivaLix"], "on", null, "on" }, new string[] { restored["urlMivaLix"],
				restored["loggingEnabledChk"], restored["defaultUserCheckBox"], restored["securityCertificateCACheckBox"] });
		}

		[Fact]
		public void DestinationsAreAddedListedSortedEditedAndDeletedAndAnEmptyOrInvalidOneIsRefused()
		{
			const string page = "Destinations.aspx";
			const string grid = "namedLocationGrid";
			string a = "dest a " + id, b = "dest b " + id;
			string html = site.Get(page);
			// The name is a single blank, which counts as no name.
			html = site.PostBack(page, html, "addButton", "displayNameTextBox= ", "destinationTextbox=http://docs.example/x");
			Assert.Contains(rm.GetString("RES_NO_DESTINATION_NAME"), AdminSite.Errors(html));
			html = site.PostBack(page, html, "addButton", "displayNameTextBox=" + b, "destinationTextbox=");
			Assert.Contains(rm.GetString("RES_VALIDATION_NO_DESTINATION"), AdminSite.Errors(html));
			html = site.PostBack(page, html, "addButton", "displayNameTextBox=" + b, "destinationTextbox=no url");
			Assert.Contains(rm.GetString("RES_VALIDATION_INVALID_URI"), AdminSite.Errors(html));
			// None of the three refused adds left a row.
			Assert.Empty(Mine(html, grid));

			// Without the drop-downs, the destination gets "All Custom Services" and the type
			// shown in rowB.
			html = site.PostBack(page, html, "addButton", "displayNameTextBox=" + b, "destinationTextbox=http://docs.example/dsweb/View/Collection-1");
			html = site.PostBack(page, html, "addButton", "displayNameTextBox=" + a, @"destinationTextbox=\\files.example\scans",
				"servicesDropDown=Network Folder", "applicationDropDownList$serviceDropdownList=Scan");
			string rowA = a + @"|Scan|Network Folder|\\files.example\scans|No|Edit|Delete";
			string rowB = b + "|All Custom Services|DocuShare|http://docs.example/dsweb/View/Collection-1|No|Edit|Delete";
			// The grid lists a before b, although b was added first.
			Assert.Equal(new string[] { rowA, rowB }, Mine(html, grid));
			// by name, ascending first
			html = site.PostBack(page, html, grid + "$ctl00$ctl00");
			Assert.Equal(new string[] { rowB, rowA }, Mine(html, grid));

			// RowControl counts the header as row 00. Here b's row (row 1 after the sort) gives
			// namedLocationGrid$ctl01$ctl00, which opens the row for editing. In edit mode, ctl01
			// saves the row and ctl00 names the address box.
			html = site.PostBack(page, html, AdminSite.RowControl(html, grid, b, "ctl00"));
			// A bad address is refused when the edited row is saved.
			html = site.PostBack(page, html, AdminSite.RowControl(html, grid, b, "ctl01"), AdminSite.RowControl(html, grid, b, "ctl00") + "=no url");
			Assert.Contains(rm.GetString("RES_VALIDATION_INVALID_URI"), AdminSite.Errors(html));
			html = site.PostBack(page, html, AdminSite.RowControl(html, grid, b, "ctl01"), AdminSite.RowControl(html, grid, b, "ctl00") + "=http://docs.example/dsweb/View/Collection-2",
				AdminSite.RowControl(html, grid, b, "gridServiceDropdownList$serviceDropdownList") + "=Print");
			html = site.PostBack(page, html, AdminSite.RowControl(html, grid, a, "DeleteButtonId"));
			// Read from a fresh Get: a is gone, and b shows its new address and the Print service.
			Assert.Equal(new string[] { b + "|Print|DocuShare|http://docs.example/dsweb/View/Collection-2|No|Edit|Delete" }, Mine(site.Get(page), grid));
			// Removes the last destination this test created.
			site.PostBack(page, html, AdminSite.RowControl(html, grid, b, "DeleteButtonId"));

			// a quote in the name stays inside the delete confirmation's script string; an address with a query is kept
			string c = "dest \"c\" " + id;
			// The address has a query with '&', which must be kept whole.
			html = site.PostBack(page, site.Get(page), "addButton", "displayNameTextBox=" + c, "destinationTextbox=http://docs.example/dsweb/View/Collection-3?sort=name&view=list");
			Assert.Equal(new string[] { c + "|All Custom Services|DocuShare|http://docs.example/dsweb/View/Collection-3?sort=name&view=list|No|Edit|Delete" }, Mine(html, grid));
			// The expected call is built from the formatted confirm message through
			// JavaScriptStringEncode, so the quotes in the name appear escaped. The page is
			// HtmlDecoded first because the script sits in an HTML-encoded attribute.
			Assert.Contains("getdeleteconfirm(\"" + HttpUtility.JavaScriptStringEncode(String.Format(rm.GetString("RES_DELETE_DESTINATION_CONFIRM"), c)) + "\")", HttpUtility.HtmlDecode(html));
			site.PostBack(page, html, AdminSite.RowControl(html, grid, c, "DeleteButtonId"));
		}

		[Fact]
		public void ManageDBAndServicesListWhatIsStored()
		{
			const string page = "Manage_DB.aspx";
			string[] services = { "DocuShare|DocuShare|True|Edit|Select", "NetworkFolder|Network Folder|True|Edit|Select",
				"SharePoint|SharePoint Portal Server 2001|True|Edit|Select", "SharePoint2003|SharePoint Portal Server 2003|True|Edit|Select" };
			// Only rows ending in "|Select" are service rows; the header and any other rows are
			// dropped.
			Assert.Equal(services, Array.FindAll(AdminSite.Grid(site.Get("Services.aspx"), "serviceGrid"), delegate(string r) { return r.EndsWith("|Select"); }));

			string html = site.Get(page);
			Assert.Contains("id=\"statusDB\">Configured<", html);
			Assert.Equal(services, Array.FindAll(AdminSite.Grid(html, "serviceGrid"), delegate(string r) { return r.EndsWith("|Select"); }));
			// job expiration times: with one left empty neither is saved
			NameValueCollection expiration = AdminSite.Form(html);
			// A null target sends the submit button as a name=value field, as a browser sends a
			// clicked submit. A "1" is appended to the cleanup frequency so a save would show,
			// while the minutes box is left empty.
			site.PostBack(page, html, null, "JobExpirMinsBox=", "JobCleanupFreqBox=" + expiration["JobCleanupFreqBox"] + "1", "ApplyJobExpirSettingsButton=Apply");
			NameValueCollection shown = AdminSite.Form(site.Get(page));
			// Both values are unchanged, so neither was saved.
			Assert.Equal(new string[] { expiration["JobExpirMinsBox"], expiration["JobCleanupFreqBox"] }, new string[] { shown["JobExpirMinsBox"], shown["JobCleanupFreqBox"] });
			// a service's destinations
			html = site.PostBack(page, html, AdminSite.RowControl(html, "serviceGrid", "NetworkFolder|", "ctl01"));
			html = site.PostBack(page, html, null, "addNameTextbox=mdb " + id, @"addLocationTextbox=\\files.example\mdb", "addNamedLocationButton=Add");
			Assert.Equal(new string[] { "mdb " + id + @"|\\files.example\mdb|False|Delete" }, Mine(html, "namedLocationGrid"));
			// ctl00 in a destination row is its Delete control here.
			html = site.PostBack(page, html, AdminSite.RowControl(html, "namedLocationGrid", id, "ctl00"));
			Assert.Empty(Mine(html, "namedLocationGrid"));
		}

		[Fact]
		public void WorkflowsAreCheckedDeletedAndRepaired()
		{
			// The order matters: delete, then check reports BAD, then repair, and a second check
			// must come back clean.
			string html = site.PostBack(AdminSite.StatusPage, site.Get(AdminSite.StatusPage), "wfDeleteButton");
			Assert.Equal("", AdminSite.Errors(html));
			html = site.PostBack(AdminSite.StatusPage, html, "wfCheckButton");
			Assert.Contains(rm.GetString("RES_WORKFLOWS_CHECK_BAD"), AdminSite.Errors(html));
			html = site.PostBack(AdminSite.StatusPage, html, "wfRepairButton");
			Assert.Equal("", AdminSite.Errors(html));
			Assert.Equal("", AdminSite.Errors(site.PostBack(AdminSite.StatusPage, html, "wfCheckButton")));
		}

		[Fact]
		public void DevicesListsTheDspDevicesAndRegistersShowsSearchesSortsAndDeletes()
		{
			const string page = "Devices.aspx";
			const string reg = "registrationsGrid";
			string a = "adm-a-" + id, b = "adm-b-" + id;
			// Tab-separated address, name and model. b is written before a, so file order differs
			// from name order.
			string[] lines = { "127.0.0.22\t" + b + "\tTest MFD", "127.0.0.21\t" + a + "\tTest MFD" };
			string devices = Path.Combine(State("MIVALIX_DSP_STATE", "dsp"), "devices.txt");
			foreach (string line in lines)
				DspFixture.AddLine(devices, line);
			try
			{
				// the DSP server's devices, searched by name
				string html = site.PostBack(page, site.Get(page), "deviceInputTypeButton");
				string[] listed = AdminSite.Grid(html, "devicesDatagrid");
				// A device already in the file; the first cell is empty because it holds the row's
				// check box.
				Assert.Contains("|mfd-2|127.0.0.2", listed);
				Assert.Equal(new string[] { "|" + a + "|127.0.0.21", "|" + b + "|127.0.0.22" }, Mine(html, "devicesDatagrid"));
				html = site.PostBack(page, html, "devicesDatagrid$ctl00$ctl00");
				Assert.Equal(new string[] { "|" + b + "|127.0.0.22", "|" + a + "|127.0.0.21" }, Mine(html, "devicesDatagrid"));
				html = site.PostBack(page, html, "searchDevicesButton", "searchDeviceFilterTextbox=" + a);
				// The header row plus the single match.
				Assert.Equal(new string[] { "|Device Name|IP Address", "|" + a + "|127.0.0.21" }, AdminSite.Grid(html, "devicesDatagrid"));
				html = site.PostBack(page, html, "cancelDeviceSearchButton");

				// both applications on a device from the list, then on one by its address
				html = site.PostBack(page, html, "addButton", AdminSite.RowControl(html, "devicesDatagrid", a, "deviceCheck") + "=on", "adminPasswordTextBox=1111");
				// Switches back to typing an address.
				html = site.PostBack(page, html, "deviceInputTypeButton");
				html = site.PostBack(page, html, "addButton", "deviceInputTextBox=127.0.0.22");
				Assert.Equal("", AdminSite.Errors(html));
				string[] rows = { a + "|127.0.0.21|Print|Enabled|Register|Delete", a + "|127.0.0.21|Scan|Enabled|Register|Delete",
					b + "|127.0.0.22|Print|Enabled|Register|Delete", b + "|127.0.0.22|Scan|Enabled|Register|Delete" };
				// Each device gets one row for Print and one for Scan. The order within a device
				// is not asserted, so the rows are compared after Sorted.
				Assert.Equal(new string[] { a, a, b, b }, Devices(html));
				Assert.Equal(rows, Sorted(Mine(html, reg)));

				html = site.PostBack(page, html, "searchButton", "deviceFilterTextbox=" + b);
				// Three rows: the header plus b's two rows.
				Assert.Equal(3, AdminSite.Grid(html, reg).Length);
				Assert.Equal(new string[] { rows[2], rows[3] }, Sorted(Mine(html, reg)));
				// The id matches both devices, and the Print filter keeps one row for each.
				html = site.PostBack(page, html, "searchButton", "deviceFilterTextbox=" + id, "searchDropDownList$serviceDropdownList=Print");
				Assert.Equal(new string[] { rows[0], rows[2] }, Mine(html, reg));
				html = site.PostBack(page, html, "cancelSearchButton");
				// by address, ascending first
				html = site.PostBack(page, site.PostBack(page, html, reg + "$ctl00$ctl01"), reg + "$ctl00$ctl01");
				Assert.Equal(new string[] { b, b, a, a }, Devices(html));

				// rows[1] is a's Scan registration.
				html = site.PostBack(page, html, AdminSite.RowControl(html, reg, rows[1], "DeleteButtonId"));
				Assert.Equal(new string[] { rows[0], rows[2], rows[3] }, Sorted(Mine(html, reg)));
			}
			finally
			{
				// Taking the lines out even on failure leaves the shared devices file as it was.
				foreach (string line in lines)
					DspFixture.RemoveLine(devices, line);
			}
		}

		[Fact]
		public void ADeviceThatRefusesIsReportedWithTheCodesMessage()
		{
			const string page = "Devices.aspx";
			string name = "adm-full-" + id;
			string line = "127.0.0.23\t" + name + "\tTest MFD";
			string devices = Path.Combine(State("MIVALIX_DSP_STATE", "dsp"), "devices.txt");
			// a device whose registry holds one application
			string device = Path.Combine(State("MIVALIX_DEVICE_STATE", "devices"), "127.0.0.23");
			// Cleared, so no registration stored before counts against the limit.
			if (Directory.Exists(device))
				Directory.Delete(device, true);
			Directory.CreateDirectory(device);
			File.WriteAllText(Path.Combine(device, "settings"), "MaxRegistrations=1\n");
			DspFixture.AddLine(devices, line);
			try
			{
				string all = rm.GetString("RES_ALL_CUSTOM_SERVICES");
				// the list of the DSP server's devices is read again when it is shown
				string html = site.PostBack(page, site.PostBack(page, site.Get(page), "deviceInputTypeButton"), "deviceInputTypeButton");
				// No admin password is given, which is refused with INVALID_PASSWORD.
				html = site.PostBack(page, html, "addButton", "deviceInputTextBox=127.0.0.23");
				Assert.Contains(rm.GetString("ERROR_INVALID_PASSWORD"), AdminSite.Errors(html));
				// A wrong password is reported for All Custom Services with the
				// incorrect-credentials text.
				html = site.PostBack(page, html, "addButton", "deviceInputTextBox=127.0.0.23", "adminPasswordTextBox=wrong");
				Assert.Contains(string.Format(rm.GetString("ERROR_APP_REGISTRATION_ADD"), all, name) + " " + rm.GetString("ERROR_INCORRECT_CREDENTIALS"), AdminSite.Errors(html));
				html = site.PostBack(page, html, "addButton", "deviceInputTextBox=127.0.0.24", "adminPasswordTextBox=1111");
				Assert.Contains(string.Format(rm.GetString("ERROR_DEVICE_NOT_CONFIGURED"), rm.GetString("RES_MIVALIX")), AdminSite.Errors(html));

				html = site.PostBack(page, html, "addButton", "deviceInputTextBox=127.0.0.23");
				// With room for only one application, Scan is registered and Print is refused with
				// the generic contact-device text.
				Assert.Contains(string.Format(rm.GetString("ERROR_APP_REGISTRATION_ADD"), "Print", name) + " " + rm.GetString("ERROR_GENERIC_CONTACT_DEVICE"), AdminSite.Errors(html));
				Assert.Equal(new string[] { name + "|127.0.0.23|Scan|Enabled|Register|Delete" }, Mine(html, "registrationsGrid"));
			}
			finally
			{
				DspFixture.RemoveLine(devices, line);
			}
		}
	}
}
