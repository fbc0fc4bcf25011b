using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;         
using System.Web.UI.HtmlControls;
using System.Security.Principal;


using Obrefen.MivaLix.PluginApp.BrowseLogic;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.ConfigurationLogic;

namespace Obrefen.MivaLix.PluginApp.Web.App
{
	/// <summary>
	/// TestLargePreview - Test page that starts a scan application and
	/// transfers to the HTML scan page.
	/// </summary>
	public class TestLargePreview : BrowseBasePage
	{
		/// <summary>
		/// Each request logs with the session ID, which makes it easy to tell first loads from
		/// postbacks in the log.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (IsPostBack)
			{
				Logger.LogInfo(this.ToString(), "---------------- Post Back (session.id={0})", new String[] { Session.SessionID });
			}
			else
			{
				// Five separator lines make a new first visit easy to find in the log.
				for (int i = 0; i < 5; ++i)
				{
					Logger.LogInfo(this.ToString(), "============================== (session.id={0})", new String[] { Session.SessionID });
				}
			}

			// Set the application type
			InitializeApplication(new ScanApplication());

			// Launch the selected page
			Server.Transfer(browseApplication.GetPage(BrowsePageID.Preview));
		}
	

		/// <summary>
		/// GetSnippets - Create snippet list using local list
		/// </summary>
		private void GetSnippets()
		{
			// define a local list
			ArrayList SmipList = new ArrayList();
			SmipList.Add("http://localhost/MivaLixEIPData/Thumbnails/Page1Snippets/DOC-1-01.jpg");
			SmipList.Add("http://localhost/MivaLixEIPData/Thumbnails/Page1Snippets/DOC-1-02.jpg");
			SmipList.Add("http://localhost/MivaLixEIPData/Thumbnails/Page1Snippets/DOC-1-03.jpg");
			// Replaces the snippet list with three fixed local thumbnails for testing. Page_Load
			// does not call it.
			browseApplication.SnippetList = new ImageList((string[])SmipList.ToArray(typeof(string)));
		}


		override protected void OnInit(EventArgs e)	
		{
			//
			// CODEGEN: This call is required by the ASP.NET FORM designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Required method for designer support 
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Error += new System.EventHandler(this.Page_Error);
		}
		#endregion
	}
}
