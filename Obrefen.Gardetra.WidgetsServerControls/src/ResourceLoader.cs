using System;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.UI;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// Code of the asset loader page, assets/all/ld.aspx. The widgets link their resource-form
	/// assets as "ld.aspx?x=" plus a dotted name, such as "all.images.spacer.gif" or
	/// "skin_obrefen1.stylesheets.gardetra_style.css". The page answers with the embedded resource
	/// of this assembly named ResourcePrefix plus that name, with the content type of its
	/// extension, and 404 for any other name. Nothing outside this assembly's resources is served.
	/// </summary>
	public class ResourceLoader : System.Web.UI.Page
	{
		/// <summary>
		/// Manifest name prefix of the assets embedded in this assembly (the project's assets folder).
		/// </summary>
		public const string ResourcePrefix = "WidgetsServerControls.assets.";

		/// <summary>
		/// Content type for a resource name by its extension; null for a kind the loader does not
		/// serve.
		/// </summary>
		public static string ContentType(string name)
		{
			switch (Path.GetExtension(name).ToLower())
			{
				case ".gif":	return "image/gif";
				case ".png":	return "image/png";
				case ".jpg":	return "image/jpeg";
				case ".css":	return "text/css";
				case ".js":		return "application/x-javascript";
				case ".htc":	return "text/x-component";
				case ".xml":	return "text/xml";
			}
			return null;
		}

		override protected void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			string name = Request.QueryString["x"];
			Stream stream = null;
			if (name != null && name.Length != 0 && ContentType(name) != null)
				stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourcePrefix + name);
			if (stream == null)
			{
				Response.StatusCode = 404;
				return;
			}
			byte[] data = new byte[stream.Length];
			int read = 0;
			while (read < data.Length)
				read += stream.Read(data, read, data.Length - read);
			stream.Close();
			Response.ContentType = ContentType(name);
			Response.Cache.SetCacheability(HttpCacheability.Public);
			Response.Cache.SetExpires(DateTime.Now.AddDays(1));
			Response.BinaryWrite(data);
		}

		/// <summary>
		/// The page writes no markup of its own: the answer is the resource alone.
		/// </summary>
		override protected void Render(HtmlTextWriter writer)
		{
		}
	}
}
