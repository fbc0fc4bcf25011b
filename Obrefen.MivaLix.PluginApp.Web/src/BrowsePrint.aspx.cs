using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Obrefen.MivaLix.PluginApp.BrowseLogic;
using Obrefen.MivaLix.PluginApp.Common;

namespace Obrefen.MivaLix.PluginApp.Web
{
	/// <summary>
	/// Summary description for BrowsePrint.
	/// </summary>
	public class BrowsePrint : BrowseBasePage
	{
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (IsPostBack)
            {
                Logger.LogInfo(this.ToString(), "---------------- Post Back (session.id={0})", Session.SessionID);
            }
            else
            {
                // Repeated separator lines mark the start of a new print session in the log.
                for(int i = 0; i < 5; i++)
                    Logger.LogInfo(this.ToString(), "============================== (session.id={0})", Session.SessionID);
            }

            // attach page to application
            //
            string newPage = InitializeApplication(new PrintApplication());

            // proceed to the next page
            //
            Server.Transfer(newPage);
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
