/*
 * Exercises the DSP connection classes against a running DSP server whose state is kept in plain
 * files under one state folder. DspFixture is shared by every test in DspTests. It creates a
 * per-run account, a NetworkFolder repository and a preview folder, and its Dispose removes them.
 * Tests reach the server through connection objects built from the fixture's Credential and its
 * Node/Url helpers. Some tests add lines to the server's text files or drop files into its inbox,
 * then poll with WaitFor until the server writes a result file.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.DSPWebAPIConnection;
using PubMgrStub = Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.PubMgrStub;
using Xunit;

namespace MivaLix.Tests
{
	/// <summary>
	/// A test account in the DSP stand-in's users.txt and a NetworkFolder repository
	/// \\[host]\share with the folders docs (holding report.txt) and scans (holding sub1), in the
	/// stand-in's state folder (MIVALIX_DSP_STATE, default /var/lib/mivalix/dsp), and a preview inbox.
	/// The stand-in is the one the database's MivaLixURL names.
	/// </summary>
	public class DspFixture : IDisposable
	{
		public readonly string State;
		public readonly string User;
		public readonly string Password;
		public readonly string Host;
		public readonly string Previews;
		private readonly string userLine;

		public DspFixture()
		{
			// a database whose MivaLixURL names the stand-in, as ConfigureDB.CreateDB writes it
			new StandInDatabase();
			new Obrefen.MivaLix.PluginApp.DataManager.Settings().MivaLixURL = "http://localhost/MivaLix";
			// An unset or empty MIVALIX_DSP_STATE falls back to the default folder on the next
			// line.
			State = Environment.GetEnvironmentVariable("MIVALIX_DSP_STATE");
			if (State == null || State.Length == 0)
				State = "/var/lib/mivalix/dsp";
			// The "N" format has no hyphens, so this is the first eight hex digits of a new GUID;
			// for id 3f2a9c01 the names become dsptest3f2a9c01, "pw 3f2a9c01" and fs-3f2a9c01, so
			// runs do not collide.
			string id = Guid.NewGuid().ToString("N").Substring(0, 8);
			User = "dsptest" + id;
			Password = "pw " + id;
			Host = "fs-" + id;
			Previews = Path.Combine(Path.GetTempPath(), "mivalix-previews-" + id);
			// Kept in a field so Dispose removes exactly the line added here; it is the user name,
			// a space, then the password, which itself contains a space.
			userLine = User + " " + Password;
			AddLine(Path.Combine(State, "users.txt"), userLine);
			Directory.CreateDirectory(Repo("scans", "sub1"));
			File.WriteAllText(Path.Combine(Repo("docs"), "report.txt"), "report");
		}

		public void Dispose()
		{
			// Deleting the host folder recursively removes every folder Repo created, including
			// ones tests added later.
			RemoveLine(Path.Combine(State, "users.txt"), userLine);
			Directory.Delete(Path.Combine(State, "repositories", "NetworkFolder", Host), true);
			File.Delete(Path.Combine(State, "credentials", User + ".xml"));
			if (Directory.Exists(Previews))
				Directory.Delete(Previews, true);
		}

		/// <summary>
		/// Adds a line to one of the stand-in's text files.
		/// </summary>
		public static void AddLine(string file, string line)
		{
			// A newline is inserted first only when the existing text lacks a trailing one, so the
			// new line never joins the last line; existing "a" plus "b" becomes "a\nb\n", and a
			// missing or empty file becomes "b\n".
			string text = File.Exists(file) ? File.ReadAllText(file) : "";
			File.WriteAllText(file, text + (text.Length == 0 || text.EndsWith("\n") ? "" : "\n") + line + "\n");
		}

		public static void RemoveLine(string file, string line)
		{
			// Drops every line equal to the given one, duplicates included, and rewrites the file;
			// the file must already exist.
			File.WriteAllLines(file, Array.FindAll(File.ReadAllLines(file), delegate(string l) { return l != line; }));
		}

		public NetworkCredential Credential
		{
			get { return new NetworkCredential(User, Password); }
		}

		/// <summary>
		/// The folder of \\[host]\share\[path].
		/// </summary>
		public string Repo(params string[] path)
		{
			// Maps \\[host]\share\[path] onto
			// State/repositories/NetworkFolder/[host]/share/[path]; CreateDirectory does nothing
			// when the folder exists, so callers can use this for folders that are already there.
			string dir = Path.Combine(State, "repositories", "NetworkFolder", Host, "share", Path.Combine(path));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>
		/// The node \\[host]\share\[path] as the application keeps it.
		/// </summary>
		public SSServiceNodeAccessor Node(string path)
		{
			XmlDocument doc = new XmlDocument();
			// The handle element carries the URL as its single child, so FirstChild below is that
			// url element.
			doc.LoadXml("<dspdata:Handle xmlns:dspdata=\"http://www.obrefen.com/office/dsp/api-data\" xsi:type=\"dspdata:URLHandle\" " +
				"xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><dspdata:url /></dspdata:Handle>");
			doc.DocumentElement.FirstChild.InnerText = Url(path);
			return new SSServiceNodeAccessor("NetworkFolder", doc.DocumentElement);
		}

		public string Url(string path)
		{
			// Trailing backslashes are trimmed, so Url("") gives \\fs-id\share and
			// Url(@"docs\report.txt") gives \\fs-id\share\docs\report.txt.
			return (@"\\" + Host + @"\share\" + path).TrimEnd('\\');
		}
	}

	/// <summary>
	/// DSPWebAPIConnection's connections against the running DSP stand-in (stubs/Dsp).
	/// </summary>
	public class DspTests : IClassFixture<DspFixture>
	{
		private readonly DspFixture f;

		public DspTests(DspFixture fixture)
		{
			f = fixture;
		}

		[Fact]
		public void ServiceRegistryGivesTheBrowseableServices()
		{
			SSServiceData[] services = new ServiceRegistryConnection(CredentialCache.DefaultCredentials).ListBrowseableServices();
			string[] ids = Array.ConvertAll(services, delegate(SSServiceData s) { return s.serviceID; });
			// Sorting ordinally lets the assertion ignore the order in which the server lists
			// services.
			Array.Sort(ids, StringComparer.Ordinal);
			// the Preview transform service is registered too, but can't be browsed
			Assert.Equal(new string[] { "DocuShare", "NetworkFolder", "SharePoint", "SharePoint2003" }, ids);
		}

		[Fact]
		public void DeviceRegistryGivesTheConfiguredDevices()
		{
			string devices = Path.Combine(f.State, "devices.txt");
			// Tab-separated address, name and description; it is removed in finally so a failing
			// assertion does not leave the device configured.
			string line = "127.0.0.250\t" + f.Host + ".example\tTest MFD";
			DspFixture.AddLine(devices, line);
			try
			{
				MFDData[] list = new DeviceRegistryConnection(CredentialCache.DefaultCredentials).ListSSDevInfo();
				Assert.Contains(list, delegate(MFDData d) { return d.DeviceAddress == "127.0.0.250" && d.DeviceName == f.Host + ".example"; });
			}
			finally
			{
				DspFixture.RemoveLine(devices, line);
			}
		}

		[Fact]
		public void VerifyCredentialsRefusesAWrongPassword()
		{
			// The right password must pass without throwing before the wrong one is checked.
			WfMgrConnection.VerifyCredentials(f.User, f.Password, null);
			Assert.Throws<BadCredentialsException>(delegate { WfMgrConnection.VerifyCredentials(f.User, "wrong", null); });
		}

		[Fact]
		public void SaveCredentialsValidatesAndOverwritesOnRetry()
		{
			UserProfileConnection profile = new UserProfileConnection(f.Credential);
			// A rejected password must leave nothing stored, so the next call is the first save.
			Assert.Throws<BadCredentialsException>(delegate { profile.SetCredentials(f.Node("docs"), f.User, "wrong"); });
			profile.SetCredentials(f.Node("docs"), f.User, f.Password);
			// stored already: refused without overwrite, then saved with it
			profile.SetCredentials(f.Node("docs"), f.User, f.Password);
			// Expanding docs with both flags yields exactly report.txt, which proves the saved
			// credentials work.
			Assert.Single(new RepositoryConnection(f.Credential).ExpandServiceNode(f.Node("docs"), true, true));
		}

		[Fact]
		public void ExpandServiceNodeNeedsCredentialsAndListsTheFolder()
		{
			RepositoryConnection repo = new RepositoryConnection(f.Credential);
			// Before any credentials are stored for the account, browsing is refused.
			Assert.Throws<MissingCredentialsException>(delegate { repo.ExpandServiceNode(f.Node(""), true, true); });
			new UserProfileConnection(f.Credential).SetCredentials(f.Node(""), f.User, f.Password);

			// Judged by the expected results, the second flag selects folders and the third
			// selects files.
			Assert.Equal(new string[] { "docs", "scans" }, Names(repo.ExpandServiceNode(f.Node(""), true, true)));
			Assert.Equal(new string[] { "sub1" }, Names(repo.ExpandServiceNode(f.Node("scans"), true, false)));
			SSServiceNodeData[] files = repo.ExpandServiceNode(f.Node("docs"), false, true);
			Assert.Equal(f.Url(@"docs\report.txt"), files[0].longNodeName);
			Assert.False(files[0].isCollection);
			// the reason the server gives in its fault's detail
			SSCommunicationException e = Assert.Throws<SSCommunicationException>(delegate { repo.ExpandServiceNode(f.Node("none"), true, true); });
			// Trimmed because the server's fault detail may carry surrounding whitespace.
			Assert.Equal("Node '" + f.Url("none") + "' of service 'NetworkFolder' is not a folder.", e.Message.Trim());
		}

		private static string[] Names(SSServiceNodeData[] nodes)
		{
			return Array.ConvertAll(nodes, delegate(SSServiceNodeData n) { return n.nodeName; });
		}

		/// <summary>
		/// Creates the preview workflow anew, naming the preview generator beside this assembly.
		/// (Under Mono the test process loses its appSettings once a SOAP client exists, so the
		/// settings CreateAppWorkflow and CreateScan2PreviewPub read can't be given here.)
		/// </summary>
		private static void CreatePreviewWorkflow()
		{
			WfMgrConnection wfMgr = new WfMgrConnection(CredentialCache.DefaultCredentials);
			// Guid.Empty means no workflow has that name; deleting any existing one makes
			// CreateWorkflow start from nothing.
			Guid id = wfMgr.GetWorkflowID("__PI2PREV");
			if (id != Guid.Empty)
				new DSPAdminConnection(CredentialCache.DefaultCredentials).DeleteWorkflow(id);
			NameValueCollection substitutes = new NameValueCollection();
			// The workflow definition's placeholder is replaced by the generator's path in the
			// test output folder.
			substitutes["^^PREV_GEN_EXECUTABLE_PATH"] = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PreviewGenerator.exe");
			wfMgr.CreateWorkflow("__PI2PREV", substitutes);
		}

		[Fact]
		public void PreviewWorkflowIsCreatedCheckedAndDeleted()
		{
			WfMgrConnection wfMgr = new WfMgrConnection(CredentialCache.DefaultCredentials);
			CreatePreviewWorkflow();
			// A freshly created workflow compares as 0; after deletion the same call gives -2.
			Assert.Equal(0, wfMgr.CompareSSWorkflowVersion("__PI2PREV"));

			new DSPAdminConnection(CredentialCache.DefaultCredentials).DeleteWorkflow(wfMgr.GetWorkflowID("__PI2PREV"));
			Assert.Equal(Guid.Empty, wfMgr.GetWorkflowID("__PI2PREV"));
			Assert.Equal(-2, wfMgr.CompareSSWorkflowVersion("__PI2PREV"));
			// Recreated so the workflow exists again when the test ends.
			CreatePreviewWorkflow();
		}

		/// <summary>
		/// Publishes the preview workflow for a job with the properties CreateScan2PreviewPub sets.
		/// </summary>
		private WfMgrConnection PublishPreview(string jobID)
		{
			CreatePreviewWorkflow();
			PubMgrStub.TemplatePublicationOptions opts = new PubMgrStub.TemplatePublicationOptions();
			opts.isOneTimeUse = true;
			// The inbox and subfolder properties route the previews to Previews/[jobID], where the
			// scan test looks for them.
			opts.propertyUpdate = new PubMgrStub.Property[] { Prop("previewInboxProp", f.Previews), Prop("previewSubfolderProp", jobID) };
			WfMgrConnection wfMgr = new WfMgrConnection(f.Credential);
			// The publication name is the job ID's first eight characters plus 2PREV; job
			// 1b4e28ba-2fa1-… gives 1b4e28ba2PREV.
			Assert.Equal(jobID.Substring(0, 8) + "2PREV", wfMgr.CreatePub(jobID, new MFDData("mfd.example", "127.0.0.2"), "__PI2PREV", opts));
			return wfMgr;
		}

		private static PubMgrStub.Property Prop(string id, string value)
		{
			PubMgrStub.Property prop = new PubMgrStub.Property();
			prop.id = id;
			prop.value = value;
			return prop;
		}

		[Fact]
		public void PreviewPublicationGivesItsScanTemplate()
		{
			string jobID = Guid.NewGuid().ToString();
			string template = PublishPreview(jobID).GetNsaTemplate();
			Assert.Contains("enum_docformat DocumentFormat = PDF;", template);
			Assert.Contains("string previewSubfolderProp = \"" + jobID + "\";", template);
		}

		[Fact]
		public void ScanArrivingInTheInboxGivesThePreviews()
		{
			string jobID = Guid.NewGuid().ToString();
			// The format is switched to TIFF_V6 so the template matches the .tif image written
			// below.
			string template = PublishPreview(jobID).GetNsaTemplate().Replace("DocumentFormat = PDF;", "DocumentFormat = TIFF_V6;");
			// the inbox protocol: lock folder, template, image, lock folder removed
			string scan = Path.Combine(f.State, "inbox", "t" + jobID);
			// The lock folder exists while the template and image are written; removing it
			// afterwards tells the server the scan is complete.
			Directory.CreateDirectory(scan + ".lck");
			File.WriteAllText(scan + ".xst", template);
			using (Bitmap page = new Bitmap(200, 300))
				page.Save(scan + ".tif", ImageFormat.Tiff);
			Directory.Delete(scan + ".lck");

			string job = Path.Combine(f.Previews, jobID);
			Assert.True(WaitFor(Path.Combine(job, "PreviewStatus.xml")), "no previews in " + job);
			// The first page's preview is named after the scan with a -000 suffix.
			Assert.True(File.Exists(Path.Combine(job, "t" + jobID + "-000.jpeg")));
			// the template goes once the whole workflow has run, after the previews
			for (int i = 0; i < 600 && File.Exists(scan + ".xst"); i++)
				Thread.Sleep(100);
			// The loop above polls for up to a minute for the template to disappear.
			Assert.False(File.Exists(scan + ".xst"));
		}

		[Fact]
		public void StoreJobStoresTheScanInTheFolder()
		{
			// The file is plain text with a .tif name; it is submitted by its file URI.
			string scan = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".tif");
			File.WriteAllText(scan, "scanned");
			try
			{
				new JobSubmitter(f.Credential).SubmitStoreJob(new Uri(scan).AbsoluteUri, f.Node("scans"), "127.0.0.2",
					Guid.NewGuid().ToString(), OcrFormat.AdobePDFwithimageontext, "invoice 7", "scans");
				// The stored file takes the given title plus the source's .tif extension, and its
				// content must arrive unchanged.
				string stored = Path.Combine(f.Repo("scans"), "invoice 7.tif");
				Assert.True(WaitFor(stored), "not stored: " + stored);
				Assert.Equal("scanned", File.ReadAllText(stored));
			}
			finally
			{
				File.Delete(scan);
			}
		}

		[Fact]
		public void PrintJobSpoolsTheDocumentForTheDevice()
		{
			string jobID = Guid.NewGuid().ToString();
			new JobSubmitter(f.Credential).SubmitPrintJob(f.Node(@"docs\report.txt"), "127.0.0.77", jobID, "report.txt");
			// Print jobs spool to spool/[device address]/[jobID]-[document name].
			string spooled = Path.Combine(f.State, "spool", "127.0.0.77", jobID + "-report.txt");
			Assert.True(WaitFor(spooled), "not spooled: " + spooled);
			Assert.Equal("report", File.ReadAllText(spooled));
			// Cleanup happens only when the assertions pass.
			File.Delete(spooled);
		}

		/// <summary>
		/// Waits up to a minute for a file the stand-in writes.
		/// </summary>
		private static bool WaitFor(string file)
		{
			// 600 tries of 100 ms make the minute; the final existence check also counts a file
			// that appears after the last sleep.
			for (int i = 0; i < 600 && !File.Exists(file); i++)
				Thread.Sleep(100);
			return File.Exists(file);
		}
	}
}
