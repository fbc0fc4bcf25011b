using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace MivaLix.Tests
{
	/// <summary>
	/// The widgets (WidgetsServerControls) at run time, through the started web app (`./mivalix start`) at MIVALIX_URL
	/// (default http://localhost/MivaLixEXT/): a widget page renders with its skin, and the asset
	/// loader assets/all/ld.aspx serves the widgets assembly's resources and nothing else.
	/// </summary>
	public class WidgetAssetTests
	{
		private readonly AdminSite site = new AdminSite();

		private string Read(string page, string contentType)
		{
			using (HttpWebResponse response = site.Send(page, false, null))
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
			string html = Read("App/New_Widget_Test.aspx", "text/html");
			Assert.Contains("onclick=\"BoundBox.Act('testBoundbox','toggle'", html);
			string css = Regex.Match(html, "href=\"([^\"]*\\.stylesheets\\.gardetra_style\\.css)\"").Groups[1].Value;
			string js = Regex.Match(html, "src=\"([^\"]*\\.scripts\\.gardetra_ui_behavior\\.js)\"").Groups[1].Value;
			Assert.Equal("../assets/all/ld.aspx?x=skin_obrefen1.stylesheets.gardetra_style.css", css);
			Assert.Contains(".BndBoxCollTitle", Read("App/" + css, "text/css"));
			Assert.Contains("var WidgetsJsFile", Read("App/" + js, "application/x-javascript"));
		}

		[Fact]
		public void LoaderServesOnlyTheWidgetsResources()
		{
			foreach (string name in new string[] { "../Web.config", "skin_obrefen1.images.NoSuchImage.gif", "" })
			{
				using (HttpWebResponse response = site.Send("assets/all/ld.aspx?x=" + name, false, null))
				{
					Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
				}
			}
		}
	}
}
