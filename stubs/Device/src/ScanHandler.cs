// Device stand-in (stubs/Device): the scan button. POST https://<device>/scan?template=<name>&image=<file>
// with the page image as the request body scans that page with the device's pooled template
// <name>: the image goes with the template to the DSP server's inbox (appSetting DspInboxFolder, or
// the environment variable MIVALIX_DSP_INBOX when set)
// the way VirtualScan (BrowseLogic's ScanApplication.cs) drops a scan there: a <base>.lck folder first,
// then <base>.xst (the template, naming the document) and <base>.<image extension>, then the
// .lck folder is removed. <base> is the image file's name without its extension.
using System;
using System.Configuration;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;

namespace DeviceStandIn
{
	/// <summary>
	/// Scans a page on the stand-in device the request was sent to.
	/// </summary>
	public class ScanHandler : IHttpHandler
	{
		// The line the document name follows; VirtualScan inserts it after "TIFF_V6;" the same way.
		private static readonly Regex DocumentFormat = new Regex(@"DocumentFormat\s*=\s*\w+;");

		public bool IsReusable
		{
			get { return true; }
		}

		public void ProcessRequest(HttpContext context)
		{
			context.Response.ContentType = "text/plain";
			string templateName = context.Request.QueryString["template"];
			string imageName = Path.GetFileName(context.Request.QueryString["image"] == null ? "" : context.Request.QueryString["image"]);
			string baseName = Path.GetFileNameWithoutExtension(imageName);
			if (context.Request.HttpMethod != "POST" || templateName == null || baseName.Length == 0 || context.Request.ContentLength == 0)
			{
				context.Response.StatusCode = 400;
				context.Response.Write("usage: POST /scan?template=<pooled template name>&image=<image file name>, the image as the body\n");
				return;
			}
			string inbox = Environment.GetEnvironmentVariable("MIVALIX_DSP_INBOX");
			if (inbox == null || inbox.Length == 0)
				inbox = ConfigurationManager.AppSettings["DspInboxFolder"];
			if (inbox == null || inbox.Length == 0)
			{
				context.Response.StatusCode = 500;
				context.Response.Write("appSetting DspInboxFolder is not set\n");
				return;
			}

			string template;
			lock (DeviceState.Lock)
			{
				template = TemplateManagementHandler.ReadTemplate(new DeviceState(SoapHandler.DeviceAddress(context)), templateName);
			}
			if (template == null)
			{
				context.Response.StatusCode = 404;
				context.Response.Write("no template " + templateName + " in this device's pool\n");
				return;
			}
			Match format = DocumentFormat.Match(template);
			if (format.Success)
			{
				template = template.Insert(format.Index + format.Length, String.Format("\n     string DocumentObjectName = \"{0}\";", baseName));
			}

			Directory.CreateDirectory(inbox);
			string lockDir = Path.Combine(inbox, baseName + ".lck");
			Directory.CreateDirectory(lockDir);
			File.WriteAllText(Path.Combine(inbox, baseName + ".xst"), template);
			using (FileStream image = File.Create(Path.Combine(inbox, baseName + Path.GetExtension(imageName))))
			{
				context.Request.InputStream.CopyTo(image);
			}
			Directory.Delete(lockDir);
			context.Response.Write("scanned " + imageName + " with template " + templateName + " into " + inbox + "\n");
		}
	}
}
