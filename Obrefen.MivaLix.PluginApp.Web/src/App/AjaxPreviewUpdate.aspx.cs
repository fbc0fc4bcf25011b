using System;
using System.Web;
using System.Web.UI;
using System.ComponentModel;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Threading;
using Obrefen.MivaLix.PluginApp.BrowseLogic;
using Obrefen.MivaLix.PluginApp.Common;
using System.Xml.Serialization;
using System.Xml;
using System.IO;

namespace Obrefen.MivaLix.PluginApp.Web.App
{
    /// <summary>
    /// Summary description for AjaxPreviewUpdate.
    /// </summary>
    public class AjaxPreviewUpdate : System.Web.UI.Page
    {
        /// <summary>
        /// The wait between checks for thumbnails.
        /// </summary>
        static private int s_pollingPeriod = 500;  // in ms
        /// <summary>
        /// With zero minutes the timeout passes after the first unsuccessful check, so Render
        /// returns empty data almost at once.
        /// </summary>
        static private int s_maxPollMinutes = 0;

        private BrowseApplication _browseApp = null;

        private void Page_Load(object sender, System.EventArgs e)
        {
            object temp = Session["BrowseApplication"];
            if (temp != null)
            {
                // _browseApp stays null without a session application, and Render then returns
                // empty data.
                _browseApp = (BrowseApplication)temp;
            }
            // NOTE: Do NOT call the ReinstateApplication() method because that
            // adds file locks, logging, and/or advances the application state.
            // This page uses its own state independent of the web app.

            // Disable caching of this ajax xml request
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            // The no-cache settings make every poll reach the server instead of reusing an old XML
            // answer.
            Response.Cache.SetAllowResponseInBrowserHistory(false);
            Response.Cache.SetNoStore();
        }

        /// <summary>
        /// Render is overridden so that only the XML is sent. This request thread blocks until
        /// thumbnails appear or the timeout passes.
        /// </summary>
        protected override void Render(HtmlTextWriter htmlWriter)
        {
            string thisPage = "AjaxPreviewUpdate.Render";
            Response.ContentType = "text/xml";

            PreviewInitData aData = new PreviewInitData();
            // The loop start time is the base for the timeout.
            DateTime timeoutDate = DateTime.Now;

            Logger.LogInfo(thisPage, "-------------Begin AjaxPreviewUpdate.Render ----------------------");
            Logger.LogInfo(thisPage, "Starting poll for thumbnails");
            while (_browseApp != null)
            {
                Logger.LogVerbose(thisPage, "Looking for thumbnails for job '{0}'", _browseApp.JobID);
                if ((_browseApp.ThumbnailList != null) && (_browseApp.ThumbnailList.NumberOfImages > 0))
                {
                    Logger.LogInfo(thisPage, "Found thumbnails for job '{0}'", _browseApp.JobID);
                    aData.FirstPageUri = _browseApp.ThumbnailList.GetImage(0);
                    aData.PageCount = _browseApp.ThumbnailList.SourceImagePageCount;
                    // The flag records that the preview was delivered.
                    _browseApp.ThumbnailsDisplayed = true;
                    break;
                }
                // The check runs after each thumbnail test, so at least one test is always made.
                if (timeoutDate.AddMinutes((double)s_maxPollMinutes).CompareTo(DateTime.Now) < 0)
                {
                    Logger.LogInfo(thisPage,
                                    "Failed to find thumbnails in {0} minutes for job '{1}'.  Returning empty data.",
                                    s_maxPollMinutes.ToString(), _browseApp.JobID);
                    break;  // don't send back thumbnails if we waited too long
                }
                Thread.Sleep(s_pollingPeriod);
            }

            //Serialize the object, and give it back
            XmlSerializer serializer = new XmlSerializer(typeof(PreviewInitData));
            
            //Get its string representation
            StringWriter sw = new StringWriter();
            serializer.Serialize(sw, aData);
            sw.Close();
            
            //Output string to XML doc
            XmlDocument retXMLInfo = new XmlDocument();
            // The serialized text is parsed back into a document so its element can be moved under
            // a new root.
            retXMLInfo.LoadXml(sw.ToString());

            //Make a root element for the doc 
            XmlDocument finalDoc = new XmlDocument();
            // The output is shaped as <root><PreviewInitData>…</PreviewInitData></root>, which is
            // what the client expects.
            finalDoc.AppendChild(finalDoc.CreateElement("root"));
            
            //Copy node renamed root into new root
            finalDoc.DocumentElement.AppendChild(finalDoc.ImportNode(retXMLInfo.DocumentElement, true));

            Logger.LogInfo(thisPage, "returning xml: {0}", finalDoc.OuterXml);
            htmlWriter.Write(finalDoc.OuterXml);
            Logger.LogInfo(thisPage, "-------------End AjaxPreviewUpdate.Render ----------------------");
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
        }
        #endregion
    }

    
}
