/*
 * Builds the localized texts for an About page and writes a block of trademark notices into the
 * response. The constructor calls LoadStrings, which fills the public string fields from the
 * resource manager before any page event runs. The version comes from ConfigInfo and the build
 * number from the running assembly's version. Each of these three values (product name, version,
 * build) is read inside a try, and a failed or null read falls back to a "not available" resource
 * text. AddTrademarkDetails is separate and emits raw HTML wherever in the output it is called.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Resources;
using System.Reflection;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.ConfigurationLogic;
using Obrefen.MivaLix.PluginApp.PluginAppResources;

namespace Obrefen.MivaLix.PluginApp.Web
{
    /// <summary>
    /// Summary description for About.
    /// </summary>
    public class About : System.Web.UI.Page
    {
        /// <summary>
        /// Filled by LoadStrings from the constructor, so they already hold their texts when
        /// Page_Load and rendering run.
        /// </summary>
        public string pageTitle;
        public string versionInfoLbl;
        public string versionLbl;
        public string revisionInfoLbl;
        public string productInfoLbl;
        public string productLbl;
        public string revisionLbl;
        public string productIdInfoLbl;
        public string productIdLbl;
        public string trademarkTextBox;
        public string closeWindow;
        public string obrefenLogo;
        public string prodGraphic;
        public string addProdLabel;
        public string addProdTextBox;
        
        protected void Page_Load(object sender, System.EventArgs e)
        {

        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
            // The Error handler is attached after base.OnInit; since Page_Error does not call
            // Server.ClearError, ASP.NET's normal error handling still follows it.
            this.Error += new System.EventHandler(this.Page_Error);
        }
		
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        /// <summary>
        /// Field initializers run before the constructor body, so rMgr is already set when the
        /// constructor calls LoadStrings.
        /// </summary>
        private ResourceManager rMgr = ClassFactory.CreateResourceManager();
        public About()
        {
            LoadStrings();
        }

        public void LoadStrings()
        {
            ConfigInfo config = new ConfigInfo();
            // The RES_PAGE_TITLE text is used as a format string: {0} receives the long
            // application name and {1} the About title; String.Format ignores arguments the format
            // does not reference.
            pageTitle = string.Format( rMgr.GetString("RES_PAGE_TITLE"),
                rMgr.GetString("BRANDING_WEB_APP_NAME_LONG"),
                rMgr.GetString("ABOUT_PAGE_TITLE") );
            prodGraphic = rMgr.GetString("BRANDING_WEB_APP_NAME_LONG");
            obrefenLogo = rMgr.GetString("BRANDING_PRODUCT_COMPANY_SHORT");
            closeWindow = rMgr.GetString("ABOUT_CLOSE_WINDOW");

            productInfoLbl = rMgr.GetString("ABOUT_PRODUCT");                                         
            // ResourceManager.GetString returns null for a missing key, so the null check below
            // covers both a missing entry and a thrown exception.
            object obj_PL = null;
            try
            {
                obj_PL = (object) rMgr.GetString("BRANDING_WEB_APP_NAME_LONG");
            }
            catch (Exception ex1)
            {
                string str = ex1.Message;
                obj_PL = null;
            }
            
            if (obj_PL != null) { productLbl = (String) obj_PL.ToString(); } else { productLbl = rMgr.GetString("RES_ABOUT_NOT_AVAILABLE"); }

            versionInfoLbl= rMgr.GetString("ABOUT_VERSION");

            object obj_VL = null;
            try
            {
                // Any exception from reading the configured version is swallowed here, and the
                // label then shows the not-available text instead.
                obj_VL = (object)config.VersionNumber;
            }
            catch (Exception ex1)
            {
                string str = ex1.Message;
                obj_VL = null;
            }
            if (obj_VL != null) { versionLbl = (string)obj_VL.ToString(); } else { versionLbl = rMgr.GetString("ABOUT_NOT_AVAILABLE"); }

            revisionInfoLbl = rMgr.GetString("ABOUT_BUILD_NUMBER");
            object obj_RL = null;
            try
            {
                obj_RL = Assembly.GetExecutingAssembly().GetName().Version;
            }
            catch (Exception ex3)
            {
                string str = ex3.Message;
                obj_RL = null;
            }

            if (obj_RL != null) { revisionLbl = (string)obj_RL.ToString(); } else { revisionLbl = rMgr.GetString("ABOUT_NOT_AVAILABLE"); }
        }

        /// <summary>
        /// The three writes open a table row, a scrolling div and an inner table, then fill one
        /// cell, then close all three; they must stay in this order and together or the page markup
        /// is left unbalanced.
        /// </summary>
        public void AddTrademarkDetails()
        {
            string hStr = String.Empty;
            string strFormat = "<tr><td colspan=\"2\"><p class=\"aboutlabel\">{0}</p>" +
            "<div style=\" background-color: #5A6482; border:#000033 1px solid;overflow:scroll;position:relative;width:435px;height:{1}px;\">" +
            "<table style=\"border:1px solid #5A6482;\" width=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">";
            // Fills the {1} slot of the div style, giving a fixed 210px scroll box whatever the
            // length of the notices.
            int height = 210;
            hStr = String.Format(strFormat, rMgr.GetString("ABOUT_COPYRIGHTS_TRADEMARKS"), height);
            Response.Write(hStr);
            // All six notices go into one cell spanning three columns, separated by two line
            // breaks each, so the list scrolls inside the box rather than growing the page.
            hStr = String.Format("<tr><td class=\"aboutcopy\" colspan=\"3\">{0}<br><br>{1}<br><br>{2}<br><br>{3}<br><br>{4}<br><br>{5}</td></tr>",
            rMgr.GetString("ABOUT_TRADEMARK_OBREFEN"),
            rMgr.GetString("ABOUT_TRADEMARK_ADOBE"),
            rMgr.GetString("ABOUT_TRADEMARK_MACROMEDIA"),
            rMgr.GetString("ABOUT_TRADEMARK_MICROSOFT"),
            rMgr.GetString("ABOUT_TRADEMARK_NETSCAPE"),
            rMgr.GetString("ABOUT_TRADEMARK_COREL"));
            Response.Write(hStr);
            hStr = "</table></div><br></td></tr>";
            Response.Write(hStr);
        }

        private void Page_Error(Object sender, EventArgs e)
        {
        }
    }
}
