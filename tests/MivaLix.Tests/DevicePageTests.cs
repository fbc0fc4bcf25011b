using System;
using System.IO;
using System.Net;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Obrefen.MivaLix.PluginApp.PluginAppResources;
using Xunit;

namespace MivaLix.Tests
{
	/// <summary>
	/// A browser on the started web app (MIVALIX_URL, default http://localhost/MivaLixEXT/): keeps its
	/// cookies, follows redirects, and posts forms back. A device's browser sends from the device's
	/// address (MIVALIX_TEST_SCAN_DEVICE, default 127.0.0.2), which the app takes as the device.
	/// </summary>
	public class Browser
	{
		public static readonly string BaseUrl = Env("MIVALIX_URL", "http://localhost/MivaLixEXT/");
		private readonly CookieContainer cookies = new CookieContainer();
		private readonly string login;
		private readonly IPAddress from;
		public Uri Url;

		public Browser(string login, string from)
		{
			this.login = login;
			this.from = (from == null) ? null : IPAddress.Parse(from);
		}

		public static string Env(string name, string fallback)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return (value == null || value.Length == 0) ? fallback : value;
		}

		public string Get(string page)
		{
			return Send(new Uri(new Uri(BaseUrl), page), null);
		}

		/// <summary>
		/// Posts the page's form back with its view state and the given fields ("name", "value", ...).
		/// </summary>
		public string Submit(string html, params string[] fields)
		{
			StringBuilder form = new StringBuilder();
			foreach (Match hidden in Regex.Matches(html, "<input type=\"hidden\" name=\"(__VIEWSTATE[A-Z]*|__EVENTVALIDATION)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
				form.Append(hidden.Groups[1].Value).Append('=').Append(HttpUtility.UrlEncode(HttpUtility.HtmlDecode(hidden.Groups[2].Value))).Append('&');
			for (int i = 0; i < fields.Length; i += 2)
				form.Append(HttpUtility.UrlEncode(fields[i])).Append('=').Append(HttpUtility.UrlEncode(fields[i + 1])).Append('&');
			string action = HttpUtility.HtmlDecode(Regex.Match(html, "<form [^>]*action=\"([^\"]*)\"").Groups[1].Value);
			return Send(new Uri(Url, action), form.ToString());
		}

		private string Send(Uri url, string form)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			// the first request of a page compiles it
			request.Timeout = 180000;
			request.CookieContainer = cookies;
			if (Url != null)
				request.Referer = Url.AbsoluteUri;
			if (login != null)
				request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(login));
			if (from != null)
			{
				// a connection of its own, from the device's address
				request.ConnectionGroupName = from.ToString();
				request.ServicePoint.BindIPEndPointDelegate = delegate { return new IPEndPoint(from, 0); };
			}
			if (form != null)
			{
				byte[] body = Encoding.UTF8.GetBytes(form);
				request.Method = "POST";
				request.ContentType = "application/x-www-form-urlencoded";
				using (Stream stream = request.GetRequestStream())
					stream.Write(body, 0, body.Length);
			}
			using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				Url = response.ResponseUri;
				return reader.ReadToEnd();
			}
		}

		/// <summary>
		/// The value of the option of a select list whose text is given.
		/// </summary>
		public static string Option(string html, string text)
		{
			Match option = Regex.Match(html, "<option [^>]*value=\"([^\"]*)\">" + Regex.Escape(HttpUtility.HtmlEncode(text)) + "</option>");
			Assert.True(option.Success, "no option " + text);
			return option.Groups[1].Value;
		}
	}

	/// <summary>
	/// The state the device pages need, made through the admin pages: the database installed and
	/// current, the device stand-in registered, and a destination on the DSP stand-in's seeded
	/// repository folder.
	/// </summary>
	public class DeviceSetup
	{
		public const string DestinationUrl = @"\\fileserver\scans";
		public readonly string DspState = Browser.Env("MIVALIX_DSP_STATE", "/var/lib/mivalix/dsp");
		public readonly string Device = Browser.Env("MIVALIX_TEST_SCAN_DEVICE", "127.0.0.2");
		public readonly ResourceManager Rm = ClassFactory.CreateResourceManager();
		private readonly Browser admin = new Browser(Environment.UserName + ":" + AdminSite.WebSetting("WindowsSignIn.Password"), null);

		public DeviceSetup()
		{
			new AdminSite().EnsureInitialized();
			string html = admin.Get("Devices.aspx");
			admin.Submit(html, "__EVENTTARGET", "addButton", "deviceInputTextBox", Device, "adminUsernameTextbox", "admin", "adminPasswordTextBox", "1111");
		}

		public string RepositoryFolder
		{
			get { return Path.Combine(DspState, "repositories/NetworkFolder/fileserver/scans"); }
		}

		public void AddDestination()
		{
			string html = admin.Get("Destinations.aspx");
			if (!html.Contains(HttpUtility.HtmlEncode(DestinationUrl)))
				admin.Submit(html, "__EVENTTARGET", "addButton", "displayNameTextBox", "Scans", "destinationTextbox", DestinationUrl, "servicesDropDown", "Network Folder");
		}

		public void DeleteDestinations()
		{
			string html = admin.Get("Destinations.aspx");
			Match delete;
			for (int i = 0; i < 10 && (delete = Regex.Match(html, "__doPostBack\\(&#39;(namedLocationGrid[^&]*DeleteButtonId)&#39;")).Success; i++)
				html = admin.Submit(html, "__EVENTTARGET", delete.Groups[1].Value);
		}
	}

	/// <summary>
	/// The scan and print applications through the started app, with a browser acting as the device
	/// and the device and DSP stand-ins doing the scanning, storing and printing.
	/// </summary>
	public class DevicePageTests : IClassFixture<DeviceSetup>
	{
		private const string User = "scanuser";
		private const string Password = "MivaLix.User1";
		private readonly DeviceSetup setup;
		private readonly Browser device;

		public DevicePageTests(DeviceSetup setup)
		{
			this.setup = setup;
			device = new Browser(null, setup.Device);
		}

		/// <summary>
		/// Starts an application and logs in; gives the select page.
		/// </summary>
		private string Start(string startPage)
		{
			string html = device.Submit(device.Get(startPage), "userNameTextBox", User, "passwordTextBox", Password, "domainTextBox", "", "loginButton", "OK");
			Assert.EndsWith("/selectItem.aspx", device.Url.AbsolutePath);
			return html;
		}

		/// <summary>
		/// Gives the DSP stand-in the login of the destination folder when the app asks for it.
		/// </summary>
		private string LocationLogin(string html)
		{
			if (device.Url.AbsolutePath.EndsWith("/GetLocationCredentials.aspx"))
				html = device.Submit(html, "userNameTextBox", User, "passwordTextBox", Password, "domainTextBox", "", "okButton", "OK");
			return html;
		}

		private static string ImageType(string url)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			using (WebResponse response = request.GetResponse())
				return response.ContentType;
		}

		[Fact]
		public void ScanPreviewZoomAndStore()
		{
			setup.AddDestination();
			string html = Start("BrowseScan.aspx");
			html = LocationLogin(device.Submit(html, "SelectFolderList", Browser.Option(html, "Scans"), "NextButton", "Scan"));
			Assert.EndsWith("/Preview.aspx", device.Url.AbsolutePath);

			// the device scans three pages with the template pushed to it
			string template = Regex.Match(html, "<div id=\"scanTemplate\">([^<]+)</div>").Groups[1].Value;
			string tiff = Path.Combine(Path.GetTempPath(), "mivalix-scan-" + Guid.NewGuid().ToString("N") + ".tif");
			ImageToolTests.WriteBilevelTiff(tiff, 3, 600, 800);
			using (WebClient scanButton = new WebClient())
				scanButton.UploadData("https://" + setup.Device + "/scan?template=" + template + "&image=page.tif", File.ReadAllBytes(tiff));
			File.Delete(tiff);

			string preview = string.Empty;
			for (int i = 0; i < 60 && !preview.Contains("firstPageUri"); i++, Thread.Sleep(1000))
				preview = device.Get("App/AjaxPreviewUpdate.aspx");
			Assert.Contains("pageCount=\"3\"", preview);
			html = device.Get("Preview.aspx");
			MatchCollection thumbnails = Regex.Matches(html, "<img class=\"thumbnail\" src=\"([^\"]+)\"");
			Assert.Equal(3, thumbnails.Count);
			Assert.Equal("image/jpeg", ImageType(thumbnails[2].Groups[1].Value));

			// the zoom: strips 600 wide and 200 high of page 1
			html = device.Submit(html, "zoomButton", "Zoom");
			Assert.EndsWith("/LargePreview.aspx", device.Url.AbsolutePath);
			Assert.Contains(">1 of 4<", html);
			string strip = Regex.Match(html, "id=\"largePreviewImage\" src=\"([^\"]+)\"").Groups[1].Value;
			Assert.Contains("/Page1Snippets/", strip);
			Assert.Equal("image/jpeg", ImageType(strip));
			html = device.Submit(html, "closeHiddenButton", "x");

			string name = "scan-" + Guid.NewGuid().ToString("N").Substring(0, 8);
			html = device.Submit(device.Submit(html, "headerPage$optionsButton", "Options"), "fileNameTextBox", name, "okButton", "OK");
			Assert.EndsWith("/Preview.aspx", device.Url.AbsolutePath);
			device.Submit(html, "storeButton", "Store");
			Assert.EndsWith("/SelectPluginApp.aspx", device.Url.AbsolutePath);
			string stored = Path.Combine(setup.RepositoryFolder, name + ".tif");
			Assert.True(File.Exists(stored), stored + " not stored");
			File.Delete(stored);
		}

		[Fact]
		public void PrintAFileOfTheDestination()
		{
			setup.AddDestination();
			string file = "0-print-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".pdf";
			string upper = Path.ChangeExtension(file, ".PDF");
			File.WriteAllText(Path.Combine(setup.RepositoryFolder, file), "%PDF-1.4\n");
			File.WriteAllText(Path.Combine(setup.RepositoryFolder, upper), "%PDF-1.4\n");
			try
			{
				string html = Start("BrowsePrint.aspx");
				html = LocationLogin(device.Submit(html, "SelectFolderList", Browser.Option(html, "Scans"), "ExpandButton", "Open"));
				// an extension in capitals is printable too
				Browser.Option(html, upper);
				device.Submit(html, "SelectFolderList", Browser.Option(html, file), "NextButton", "Print");
				string spool = Path.Combine(setup.DspState, "spool", setup.Device);
				Assert.Single(Directory.GetFiles(spool, "*-" + file));
			}
			finally
			{
				File.Delete(Path.Combine(setup.RepositoryFolder, file));
				File.Delete(Path.Combine(setup.RepositoryFolder, upper));
			}
		}

		[Fact]
		public void TheTestPagesStartAScanOnThePreviewAndAfterTheirLogin()
		{
			setup.AddDestination();
			Assert.Contains("<div id=\"scanTemplate\">", device.Get("TestLargePreview.aspx"));
			string html = device.Get("BrowseScanLogin.aspx");
			// a login with its domain goes past the login page to the one the application chose
			html = device.Submit(html, "userNameTextBox", User, "passwordTextBox", Password, "domainTextBox", "LAB", "loginInfoButton", "OK");
			Assert.Contains("<form method=\"post\" action=\"selectItem.aspx\"", html);
		}

		[Fact]
		public void TheRepositoryURLTestPageCutsTheLastSegments()
		{
			string html = device.Get("App/TestRegEx.aspx");
			html = device.Submit(html, "docuShareURLTextBox", "http://docs.example/dsweb/Get/Document-9/x.pdf", "getURLButton", "Get URL");
			Assert.Contains("<span id=\"strManipGenLabel\">http://docs.example/dsweb/Get/Document-9</span>", html);
			// text with no slash is left whole
			html = device.Submit(html, "docuShareURLTextBox", "x.pdf", "getURLButton", "Get URL");
			Assert.Contains("<span id=\"strManipGenLabel\">x.pdf</span>", html);
		}

		[Fact]
		public void WithoutASessionADevicePageLandsOnTheApplications()
		{
			string html = device.Get("selectItem.aspx");
			Assert.EndsWith("/SelectPluginApp.aspx", device.Url.AbsolutePath);
			Assert.Contains("<a href=\"BrowseScan.aspx\">Scan</a>", html);
			Assert.Contains("<a href=\"BrowsePrint.aspx\">Print</a>", html);
			// the preview poll answers that there is nothing yet
			Assert.Contains("pageCount=\"0\"", device.Get("App/AjaxPreviewUpdate.aspx"));
		}

		[Fact]
		public void WithoutDestinationsTheApplicationSaysSo()
		{
			setup.DeleteDestinations();
			try
			{
				Assert.Contains(setup.Rm.GetString("ERROR_NO_DESTINATIONS_AT_DEVICEUI"), device.Get("BrowseScan.aspx"));
			}
			finally
			{
				setup.AddDestination();
			}
		}

		[Fact]
		public void AWrongPasswordShowsTheMessage()
		{
			setup.AddDestination();
			string html = device.Submit(device.Get("BrowseScan.aspx"), "userNameTextBox", User, "passwordTextBox", Password + "x", "domainTextBox", "", "loginButton", "OK");
			Assert.EndsWith("/Credentials.aspx", device.Url.AbsolutePath);
			Assert.Contains(setup.Rm.GetString("ERROR_INCORRECT_CREDENTIALS"), html);
		}
	}
}
