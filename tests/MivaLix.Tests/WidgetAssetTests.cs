using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace MivaLix.Tests
{
	/// <summary>
	/// The widgets (006) at run time, through the started web app (`./mivalix start`) at MIVALIX_URL
	/// (default http://localhost/MivaLixEXT/): a widget page renders with its skin, and the asset
	/// loader assets/all/ld.aspx serves the widgets assembly's resources and nothing else.
	/// </summary>
	public class WidgetAssetTests
	{
		private static Uri BaseUrl
		{
			get
			{
				string url = Environment.GetEnvironmentVariable("MIVALIX_URL");
				return new Uri((url == null || url.Length == 0) ? "http://localhost/MivaLixEXT/" : url);
			}
		}

		private static HttpWebResponse Get(Uri url)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			// the first request of a page compiles it
			request.Timeout = 180000;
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

		private static string Read(Uri url, string contentType)
		{
			using (HttpWebResponse response = Get(url))
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				Assert.Equal(HttpStatusCode.OK, response.StatusCode);
				Assert.StartsWith(contentType, response.ContentType);
				return reader.ReadToEnd();
			}
		}

		[Fact]
		public void WidgetPageRendersWithTheSkinStylesheetAndBehaviorScript()
		{
			Uri page = new Uri(BaseUrl, "App/New_Widget_Test.aspx");
			string html = Read(page, "text/html");
			Assert.Contains("onclick=\"BoundBox.Act('testBoundbox','toggle'", html);
			string css = Regex.Match(html, "href=\"([^\"]*\\.stylesheets\\.gardetra_style\\.css)\"").Groups[1].Value;
			string js = Regex.Match(html, "src=\"([^\"]*\\.scripts\\.gardetra_ui_behavior\\.js)\"").Groups[1].Value;
			Assert.Equal("../assets/all/ld.aspx?x=skin_obrefen1.stylesheets.gardetra_style.css", css);
			Assert.Contains(".BndBoxCollTitle", Read(new Uri(page, css), "text/css"));
			Assert.Contains("var WidgetsJsFile", Read(new Uri(page, js), "application/x-javascript"));
		}

		[Fact]
		public void LoaderServesOnlyTheWidgetsResources()
		{
			foreach (string name in new string[] { "../Web.config", "skin_obrefen1.images.NoSuchImage.gif", "" })
			{
				using (HttpWebResponse response = Get(new Uri(BaseUrl, "assets/all/ld.aspx?x=" + name)))
				{
					Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
				}
			}
		}
	}
}
