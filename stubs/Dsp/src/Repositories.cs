// Stand-in for the DSP back-end server: the repositories behind its services are folders on disk.
// The URL of a node maps to repositories/<service id>/<host>/<path segments> in the state folder:
// \\fileserver\share\scans (NetworkFolder) to repositories/NetworkFolder/fileserver/share/scans,
// http://dms.example/docushare/dsweb/View/Collection-33 to
// repositories/DocuShare/dms.example/docushare/dsweb/View/Collection-33.
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Xml;

namespace MivaLix.DspStandIn
{
	internal sealed class Repositories
	{
		internal const string ApiDataNs = "http://www.obrefen.com/office/dsp/api-data";
		private const string XsiNs = "http://www.w3.org/2001/XMLSchema-instance";

		private Repositories()
		{
		}

		/// <summary>
		/// The folder or file a URL of a service names, or null when the URL names none.
		/// </summary>
		internal static string PathOf(string serviceID, string url)
		{
			if (url == null || serviceID == null || serviceID.Length == 0 || serviceID.IndexOfAny(new char[] { '/', '\\', '.' }) >= 0)
				return null;
			ArrayList segments = new ArrayList();
			if (url.StartsWith("\\\\"))
			{
				segments.AddRange(url.Substring(2).Split('\\', '/'));
			}
			else
			{
				Uri uri;
				if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
					return null;
				segments.Add(uri.Host);
				foreach (string segment in uri.AbsolutePath.Split('/'))
					segments.Add(Uri.UnescapeDataString(segment));
			}
			string path = Path.Combine(Path.Combine(DspState.Root, "repositories"), serviceID);
			foreach (string segment in segments)
			{
				if (segment.Length == 0)
					continue;
				if (segment == "." || segment == ".." || segment.IndexOfAny(new char[] { '/', '\\' }) >= 0)
					return null;
				path = Path.Combine(path, segment);
			}
			return path;
		}

		/// <summary>
		/// The URL of a child of a node.
		/// </summary>
		internal static string ChildUrl(string url, string name)
		{
			if (url.StartsWith("\\\\"))
				return url.TrimEnd('\\', '/') + "\\" + name;
			return url.TrimEnd('/') + "/" + Uri.EscapeDataString(name);
		}

		/// <summary>
		/// The URL a node handle holds, or null.
		/// </summary>
		internal static string UrlOf(XmlElement handle)
		{
			if (handle == null)
				return null;
			XmlNamespaceManager nsMgr = new XmlNamespaceManager(handle.OwnerDocument.NameTable);
			nsMgr.AddNamespace("dspdata", ApiDataNs);
			XmlNode url = handle.SelectSingleNode("descendant-or-self::dspdata:url", nsMgr);
			return (url == null) ? null : url.InnerText.Trim();
		}

		/// <summary>
		/// A URL node handle, as the application writes them.
		/// </summary>
		internal static XmlElement Handle(string url)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement handle = doc.CreateElement("dspdata", "Handle", ApiDataNs);
			XmlAttribute type = doc.CreateAttribute("xsi", "type", XsiNs);
			type.Value = "dspdata:URLHandle";
			handle.Attributes.Append(type);
			handle.AppendChild(doc.CreateElement("dspdata", "url", ApiDataNs)).InnerText = url;
			doc.AppendChild(handle);
			return handle;
		}

		/// <summary>
		/// The bytes a document URL names: a file: URL, an http(s) URL, or a repository URL of the
		/// service.
		/// </summary>
		internal static byte[] Fetch(string serviceID, string url, out string name)
		{
			if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
			{
				// file:///var/x and file:////var/x both name /var/x
				string path = "/" + Uri.UnescapeDataString(url.Substring(5)).TrimStart('/', '\\');
				name = Path.GetFileName(path);
				return File.ReadAllBytes(path);
			}
			string repoPath = PathOf(serviceID, url);
			if (repoPath != null && File.Exists(repoPath))
			{
				name = Path.GetFileName(repoPath);
				return File.ReadAllBytes(repoPath);
			}
			if (url.StartsWith("http:", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https:", StringComparison.OrdinalIgnoreCase))
			{
				name = Uri.UnescapeDataString(new Uri(url).Segments[new Uri(url).Segments.Length - 1]);
				using (WebClient client = new WebClient())
					return client.DownloadData(url);
			}
			throw new FileNotFoundException("No document at '" + url + "'");
		}
	}
}
