using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Resources;
using Obrefen.MivaLix.PluginApp.BrowseLogic;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.ConfigurationLogic;
using Obrefen.MivaLix.PluginApp.PluginAppResources;

namespace Obrefen.MivaLix.PluginApp.Web
{
	/// <summary>
	/// Summary description for BrowseBasePage.
	/// </summary>
	public class BrowseBasePage : System.Web.UI.Page, IHeaderButtons
	{
        /// <summary>
        /// This is attached from the session by ReinstateApplication or InitializeApplication. It
        /// is null until one of them runs.
        /// </summary>
        protected Obrefen.MivaLix.PluginApp.BrowseLogic.BrowseApplication browseApplication;
        /// <summary>
        /// Derived pages set this before calling ReinstateApplication. Otherwise the back-button
        /// target is never set.
        /// </summary>
        protected PageHeader headerPage = null;
        
        /// <summary>
        /// Returns the BrowseApplication for this web browser session, which must be running a Plugin session.
        /// </summary>
        /// <value>BrowseApplication object</value>
        public BrowseApplication BrowseApplication
        {
            get { return browseApplication; }
        }

        virtual public void GreenButton_Click(object sender, System.EventArgs e)
        {
            // The flag makes the green button generate previews only once per application, even if
            // it is clicked repeatedly.
            if (browseApplication.greenButtonPressed == false)
            {
                browseApplication.greenButtonPressed = true;
                // The base URL is built from the current request and the application's virtual
                // path, so the preview links point back to this site.
                string newBase = BrowseApplication.ConstructWebsiteUrl(Request.Url, HttpRuntime.AppDomainAppVirtualPath);
                OpResult result = browseApplication.GeneratePreviewImages(newBase);
                if(!result.OpStatus.Equals(OpStatus.Succeeded))
                {
                    Logger.LogError("BrowseBasePage.GreenButton_Click", "GeneratePreviewImages returned exception " + result.InternalException, new string[0]);
                }
            }
        }

        //
        // General
        //
        /// <summary>
        /// When a post back occurs, this reinstates the application into the page.
        /// </summary>
        /// <param name="pageID">The ID of the current page.</param>
        /// <param name="prevPageID">The ID of the page that the user came from.</param>
        protected void ReinstateApplication(BrowsePageID pageID, BrowsePageID prevPageID)
        {
            // Only the log marker differs between a postback and a first load. The actual
            // branching comes after the session lookup.
            if (IsPostBack)
            {
                Logger.LogInfo(this.ToString(), "---------------- Post Back (session.id={0})", Session.SessionID);
            }
            else
            {
                Logger.LogInfo(this.ToString(), "============================== (session.id={0})", Session.SessionID);
            }
            
            // check for existing app object
            object temp = Session["BrowseApplication"];
            if (temp != null)
            {
                browseApplication = (BrowseApplication)temp;

                // A postback must carry the sequence ID issued on the previous render. A first
                // load issues a new one and records the page position.
                if (IsPostBack)
                {
                    CheckSequenceID();
                }
                else
                {
                    NewSequenceID();
                    browseApplication.PageID = pageID;
                    browseApplication.PreviousPageID = prevPageID;

                    // This is checked only on first loads. A failure sends the user to AppInfoPage
                    // with the localized error and an instruction.
                    OpResult appPageReadyResult = WebAppUtils.CheckAppPageReady(this.Application, browseApplication.ApplicationID);
                    if (appPageReadyResult.Succeeded() == false)
                    {
                        // If can't find an available action page due to a pre-existing user session busy, 
                        // then show the error passed via the status field to the gui so it can be displayed.
                        // Otherwise, show the error page indicating there are no actions available.
                        try
                        {
                            ResourceManager rm = ClassFactory.CreateResourceManager();
                            string lineInstructionKey = "RES_SEE_ADMIN";
                            // UnavailException means another session is busy, so the user is told
                            // to try later instead of seeing the admin instruction.
                            if (appPageReadyResult.InternalException is UnavailException)
                            {
                                lineInstructionKey = "RES_TRY_LATER";
                            }
                            // Passing false to Server.Transfer discards the query and form of the
                            // current request. The transfer ends this request by throwing
                            // ThreadAbortException.
                            Page.Server.Transfer("AppInfoPage.aspx" +
                                "?Error=" + appPageReadyResult.LocalizedErrorMessage +
                                "&Instruct=" + rm.GetString(lineInstructionKey), false);
                        }
                        catch (System.Threading.ThreadAbortException)
                        {
                            ; // do nothing, exception is expected to happen
                        }
                    }
                }

                // This runs after the page IDs are set, so GetPreviousPage reflects the current
                // navigation.
                if (headerPage != null)
                {
                    headerPage.BackButtonPage = browseApplication.GetPreviousPage();
                }

                string actionName = "null";
                if ((browseApplication != null) && (browseApplication.CurrentLocation != null))
                {
                    actionName = browseApplication.CurrentLocation.DisplayFullName;
                }
                Logger.LogInfo("ReinstateApplication", "Page={0},Previous={1},Current={2}", pageID.ToString(), prevPageID.ToString(), actionName);
                browseApplication.LogInfo("ReinstateApplication");
            }
            else 
            {
                Logger.LogWarning("ReinstateApplication", "this.Session[\"BrowseApplication\"] is null (ReinstateApplication)");
                // With no application in the session, for example after a timeout or when the user
                // arrives directly, the user goes back to plugin selection. Response.Redirect ends
                // the request here.
                Response.Redirect("SelectPluginApp.aspx");
            }
        }

        /// <summary>
        /// This method attaches an existing browse application to the session. It is assumed that
        /// no credentials are required for this application. This is called when the user selects
        /// a plugin application on the Start Page.
        /// </summary>
        /// <param name="app">Browse application that is the one that the user has just selected.</param>
        /// <returns>The page to transfer to next.</returns>
        protected string InitializeApplication(BrowseApplication app)
        {
            // No default credentials were provided, proceed with blank
            // defaults.
            return InitializeApplication(app, String.Empty, String.Empty, String.Empty);
        }

        /// <summary>
        /// This method attaches an existing browse application to the session.
        /// </summary>
		/// <param name="app">Browse application that is the one that the user has just selected.</param>
        /// <param name="username">Default username or null</param>
        /// <param name="password">Default password or null</param>
        /// <param name="domain">Default domain or null</param>
        /// <returns>The page to transfer to next.</returns>
		protected string InitializeApplication(BrowseApplication app, string username, string password, string domain)
		{
            // make sure there is not already a session for this user
            ClearSession(this);

            // The previous session application is cleared first, so one user never has two
            // applications attached.
            browseApplication = app;
            this.Session["BrowseApplication"] = browseApplication;
            // Device data comes from the requesting client's host name and address, meaning the
            // device that hosts the browser.
            browseApplication.initMfdData(Request.UserHostName, Request.UserHostAddress);
            // The device's browser reports its screen in a request header; colour previews follow it.
            browseApplication.SetDeviceUIColorSupport(Request.Headers);

            // The title page and the select page both map to the application's own SelectPage.
            app.BindPage(BrowsePageID.Startup, app.SelectPage);
            app.BindPage(BrowsePageID.Login, "Credentials.aspx");
            app.BindPage(BrowsePageID.SelectLocation, app.SelectPage);
            app.BindPage(BrowsePageID.Preview, "Preview.aspx");
            app.BindPage(BrowsePageID.Options, "Options.aspx");
            app.BindPage(BrowsePageID.LargePreview, "LargePreview.aspx");
            app.BindPage(BrowsePageID.GetLocationCredentials, "GetLocationCredentials.aspx");
            // n.b. the following may call the set credentials page

            string newPage = app.GetPage(BrowsePageID.Login);
            // The credentials page is skipped only when usable defaults were applied. Otherwise
            // the user must enter credentials first.
            if (app.SetDefaultOrProvidedCredentials(username,password,domain))
            {
                newPage = app.GetPage(BrowsePageID.SelectLocation);  // at least username and password are set
            }

            return newPage;
		}


        //
        // Sequence ID Manipulation
        //
        protected void NewSequenceID()
        {
            BrowseApplication ba = browseApplication;
            string nid = ba.NextSequenceID;
            // The ID is stored in view state, so the next postback from this render can prove it
            // came from the latest page.
            this.ViewState["SequenceID"] = nid;
        }
        

        protected void CheckSequenceID()
        {
            object seqID = null;
            bool badSequence = true;
            BrowsePageID tempPageID; 
            // The lock serializes the compare-and-advance across concurrent requests sharing this
            // session's application.
            lock (browseApplication)
            {
                seqID = ViewState["SequenceID"];
                // A missing or stale ID means the postback came from an older page, for example
                // after browser back or a second window.
                if ((seqID == null) || ((string)seqID != browseApplication.SequenceID))
                {
                    badSequence = true;
                }
                else
                {
                    badSequence = false;
                }
                // The next ID is issued even when the check fails, so every render gets a fresh
                // ID.
                ViewState["SequenceID"] = browseApplication.NextSequenceID;
            }
            
            if (badSequence)
            {
                // detected a switch-back
                tempPageID = browseApplication.PageID;
                Logger.LogWarning("CheckSequenceID", "seqID={0}, SequenceID={1}, page={2}", (string)seqID, (string)browseApplication.SequenceID, tempPageID.ToString());
                System.Threading.Thread.Sleep(500); // Address timing problem with AJAX page and error popup the first time the user stops screen preview
                // The user is sent back to the page the application believes is current.
                // Server.Transfer ends the request, so the log line after it does not run.
                Server.Transfer(browseApplication.GetPage(browseApplication.PageID));
                Logger.LogInfo("CheckSequenceID", "Should not get here");
            }
        }

        //
        // Event Handlers
        public static void ClearSession(Page page)
        {
            object temp = page.Session["BrowseApplication"];
            if (temp != null)
            {
                BrowseApplication appBeingCleared = (BrowseApplication)temp;
                Logger.LogInfo("ClearSession", "MyCount={0}, JobId={1}, sessionId={2}", appBeingCleared.MyCount.ToString(), appBeingCleared.JobID, page.Session.SessionID);
            }
            else
            {
                Logger.LogInfo("ClearSession", "Session was null");
            }
            // Only the session slot is cleared. The old application object itself is not shut down
            // here.
            page.Session["BrowseApplication"] = null;
        }

        /// <summary>
        /// Error handler for failures in the handling of any containing page.
        /// </summary>
        /// <param name="sender">The Page object.</param>
        /// <param name="e">Standard event argument information (System.EventArgs).</param>
        protected void Page_Error(Object sender, EventArgs e)
        {
            try
            {
                // ThreadAbortException is the normal result of Server.Transfer. Any other failure
                // is only logged, so the original error page is not shown.
                this.Page.Server.Transfer("AppInfoPage.aspx", false);
            }
            catch (System.Threading.ThreadAbortException)
            {
                ; // do nothing, exception is expected to happen
            }
            catch (System.Exception exc)
            {
                Logger.LogWarning("BrowseBasePage - OnError", "Error: {0}", exc.Message);
            }
        }
        
        /// <summary>
        /// Button Event.
        ///   Triggered from child pages. The next() step should be called if allowed.
        /// </summary>
        /// <param name="sender">The Page object.</param>
        /// <param name="e">Standard event argument information (System.EventArgs).</param>
        public virtual void GoButtonClick(Object sender, EventArgs e)
        {
            //Not Implemented. Should never be called.
        }
        /// <summary>
        /// Button Event.
        ///   Triggered from child pages. The back() step should be called if allowed.
        /// </summary>
        /// <param name="sender">The Page object.</param>
        /// <param name="e">Standard event argument information (System.EventArgs).</param>
        public virtual void BackButtonClick(Object sender, EventArgs e)
        {
            //Not Implemented. Should never be called.
        }
        /// <summary>
        /// Button Event.
        ///   Triggered from child pages. The options-page step should be called if allowed.
        /// </summary>
        /// <param name="sender">The Page object.</param>
        /// <param name="e">Standard event argument information (System.EventArgs).</param>
        public virtual void OptionsButtonClick(Object sender, EventArgs e)
        {
            //Not Implemented. Should never be called.
        }
    }
}
