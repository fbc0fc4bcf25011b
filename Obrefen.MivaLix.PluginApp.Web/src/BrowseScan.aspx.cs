using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Obrefen.MivaLix.PluginApp.BrowseLogic;
using Obrefen.MivaLix.PluginApp.Common;
using System.Threading;

namespace Obrefen.MivaLix.PluginApp.Web
{
	/// <summary>
	/// Summary description for BrowseScan.
	/// </summary>
	public class BrowseScan : BrowseBasePage
	{
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (IsPostBack)
            {
                Logger.LogInfo(this.ToString(), "---------------- Post Back (session.id={0})", Session.SessionID);
            }
            else
            {
                // Repeated separator lines mark the start of a new scan session in the log.
                for (int i = 0; i < 3; i++)
                    Logger.LogInfo(this.ToString(), "============================== (session.id={0})", Session.SessionID);
            }

            // attach page to application
            //
            string newPage = InitializeApplication(new ScanApplication());

            //THREAD MODEL1: Spawned at BrowseScan.aspx b/c here you automatically have session, etc.
            //Have a background thread TemplateService ping. THREAD 1
            if (this.BrowseApplication.IsDeviceVirtual == false)
            {
                try
                {
                    // The ping runs on a separate thread, so the transfer is not delayed. The
                    // thread reads BrowseApplication from this page object after the request has
                    // moved on.
                    System.Threading.Thread ptsThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.PingTemplateService));
                    ptsThread.Start();
                }
                catch (System.Exception e2)
                {
                    // Log the exception thrown while spawning the ping thread
                    Logger.LogException("ScanAplication.Page_Load", e2, "Spawn ping thread");
                }
             }

            // proceed to the next page
            //
            Logger.LogInfo("ScanAplication.Page_Load", "Transfer to {0}", newPage);
            // The transfer ends the request by throwing ThreadAbortException, which is caught by
            // the framework.
            Server.Transfer(newPage);
        }

        /// <summary>
        /// Pings the template service of the scan application.
        /// </summary>
        public void PingTemplateService()
        {
            ScanApplication scanApp;
            // The cast holds because Page_Load attached a ScanApplication before starting this
            // thread.
            scanApp = (ScanApplication)BrowseApplication;
            scanApp.PingTemplateSvc();
        }
        
        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }
		
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.Error += new System.EventHandler(this.Page_Error);
        }
        #endregion
    }
}
