using System;
using System.Resources;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.ConfigurationLogic;
using Obrefen.MivaLix.PluginApp.PluginAppResources;

namespace Obrefen.MivaLix.PluginApp.Web
{
    /// <summary>
    ///  Header of the plugin application UI.
    ///  Performs the following functions:
    ///  - Shows the MivaLix Application images and product icons.
    ///  - Sets up in the UI Top Screen buttons.
    ///  - Sets up, in the UI Layout and Theme agreement, areas of the user page that can be used for  error/info 
    ///    messages, button toolbars, etc.
    ///  - Sets the initial fault and messages (such as licensing warnings) messages appearing to the user.
    ///  - Enabling and disabling back and go buttons that appear in the UI Top Screen
    /// </summary>
    public class PageHeader : System.Web.UI.UserControl
    {
        protected System.Web.UI.WebControls.Button backPluginButton;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.Button goButton;
        protected System.Web.UI.WebControls.Image logo;
        protected System.Web.UI.WebControls.Button optionsButton;
        protected System.Web.UI.WebControls.Button hiddenButton;

        /// -----------------------------------------------------------------------------------------
        /// Constructor/destructor/member variables
        /// -----------------------------------------------------------------------------------------
        #region Constructor/destructor/member variables

        // Widget server control resource manager.
        private ResourceManager rm = ClassFactory.CreateResourceManager();

        // Web form area for global product status information.
        public string srStatus = String.Empty;

        // Web form area for fault condition and scanner status information.
        public string srFault = String.Empty;

        // Web form area for setting scanner status information reference items.
        public string srInfo = String.Empty;

        // Web form area for tool bar informational messages.
        public string tbInfo = String.Empty;

        // Web form area for tool bar fault condition messages.
        public string tbFault = String.Empty;

        // Messages and text translations.
        public string exitAppText = String.Empty;
	    
        //The Back button page to load
        protected String backButtonPage = String.Empty;

        //The Back button callback
        protected IHeaderButtons backButtonCallback = null;

        //The Go button callback
        protected IHeaderButtons goButtonCallback = null;

        //The Go button text
        protected string goButtonText = "xxxxStart";

        //The options button callback
        protected IHeaderButtons optionsButtonCallback = null;
	    
        //The options button text
        protected string optionsButtonText = "xxxxOptions";

        #endregion

        /// <summary>
        ///  Programmatic call to enable the back button with the specific callback
        ///  upon clicking Back
        /// </summary>
        /// <param name="backButtonCallback">IHeaderButtons object</param>
        public void EnableBackButton(IHeaderButtons backButtonCallback)
        {
            // Clearing the page path makes the callback the only Back target. The BackButtonPage
            // setter also nulls the callback, so it runs before the callback is stored.
            this.BackButtonPage = String.Empty;
            this.backButtonCallback = backButtonCallback;
            this.backPluginButton.Enabled = this.backButtonCallback != null;
        }

        public void EnableGoButton(String goButtonText, IHeaderButtons goButtonCallback)
        {
            this.goButtonCallback = goButtonCallback;
            this.goButtonText = goButtonText;
            // Only the enabled state changes here. Visibility stays as Page_Load left it, and the
            // new text is applied only if Page_Load has not already run on the first request.
            this.goButton.Enabled = this.goButtonCallback != null;
        }

        /// <summary>
        ///  Programmatic call to enable the options button with the specific callback
        ///  upon clicking Options.
        /// </summary>
        /// <param name="buttonCallback">IHeaderButtons object</param>
        public void EnableOptionsButton(String buttonText, IHeaderButtons buttonCallback)
        {
            this.optionsButtonCallback = buttonCallback;
            this.optionsButtonText = buttonText;
            this.optionsButton.Enabled = (this.optionsButtonCallback != null);
            // Unlike Back and Go, Options is also shown or hidden right away, so a null callback
            // hides it.
            optionsButton.Visible = optionsButton.Enabled;
        }

        /// <summary>
        ///  Programmatic server-side call to return to an application page upon
        ///  clicking Back.  Page should be relative to the web/pages folder
        ///  and should not contain the page extension (e.g. BrowsePage).
        /// Note that the back button must be on the same aspx page - it cannot be uplevel.
        /// </summary>
        public String BackButtonPage
        {
            get
            {
                return this.backButtonPage;
            }
            set
            {
                // A page path and a callback are mutually exclusive. Setting either clears the
                // other, so Back never has two targets.
                this.backButtonCallback = null;
                this.backButtonPage = value;
                // Assigning an empty string disables Back, while null counts as non-empty here and
                // leaves it enabled.
                this.backPluginButton.Enabled = this.backButtonPage != String.Empty;
            }
        }
        /// <summary>
        ///  Programmatic server-side call to set global information text.
        /// </summary>
        public String PluginOverallStatus
        {
            set { srStatus = value; }
        }

        /// <summary>
        ///  Programmatic server-side call to set desired fault condition string.
        /// </summary>
        public String PluginFault
        {
            set { srFault = value; }
        }

        /// <summary>
        ///  Programmatic server-side call to set desired information text.
        /// </summary>
        public String PluginInfo
        {
            set { srInfo = value; }
        }

        /// <summary>
        ///  Programmatic server-side call to set tool bar informational messages.
        /// </summary>
        public String ToolBarInfo
        {
            set { tbInfo = value; }
        }

        /// <summary>
        ///  Programmatic server-side call to set tool bar fault messages.
        /// </summary>
        public String ToolBarFault
        {
            set { tbFault = value; }
        }

        /// <summary>
        /// Load localized strings into the local string variables.
        /// </summary>
        private void LoadStrings()
        {
            // Get strings.
            optionsButton.Text = " " + rm.GetString("RES_OPTIONS");
            this.backPluginButton.Text = " " + rm.GetString("RES_BACK_BUTTON");
            exitAppText = " " + rm.GetString("RES_ALL_SERVICES_BUTTON");
        }

        /// <summary>
        ///  Page_Load method created for this UserControl.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The first request decides Back from both sources: a page path or a callback set
                // before load enables it, and the button is hidden when neither is set.
                this.backPluginButton.Enabled = (this.backButtonPage != String.Empty) || (this.backButtonCallback != null);
                backPluginButton.Visible = this.backPluginButton.Enabled;
                this.goButton.Text = goButtonText;
                this.goButton.Enabled = (this.goButtonText != String.Empty) && (this.goButtonCallback != null);
                // Go is always hidden on the first request, even when a callback and text make it
                // enabled. No Click handler is wired for it in InitializeComponent, so
                // goButton_Click runs only if the markup wires it.
                this.goButton.Visible = false;
                this.optionsButton.Text = optionsButtonText;
                // Options is enabled only with both non-empty text and a callback. An empty text
                // hides the button even when a callback exists.
                this.optionsButton.Enabled = (this.optionsButtonText != String.Empty) && (this.optionsButtonCallback != null);
                optionsButton.Visible = optionsButton.Enabled;
                
                //Set Logo
                ConfigInfo ci = new ConfigInfo();
                // The logo URL is set only on the first request. Later postbacks keep it through
                // view state.
                logo.ImageUrl = ci.CustomLogo.ToString();
            }
            // This runs on every request, after the first-request block, so the localized Options
            // and Back texts overwrite any text assigned above. Each text gets a leading space.
            LoadStrings();
        }

        #region Web Form Designer generated code

        #region EventHandlers
        /// <summary>
        /// Register the OnInit event
        /// </summary>
        protected override void OnInit(System.EventArgs e)
        {
            // The handlers must be wired before base.OnInit so that Load and the click events are
            // attached before the control's events fire.
            InitializeComponent();
            base.OnInit(e);
        }

        #endregion

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.optionsButton.Click += new System.EventHandler(this.optionsButton_Click);
            this.optionsButton.Attributes.Add("onclick", "showWait();");
            this.backPluginButton.Click += new System.EventHandler(this.backPluginButton_Click);
            this.backPluginButton.Attributes.Add("onclick", "showWait();");
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        /// <summary>
        /// User clicked back to s/w services button.
        /// Clears the browse session.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void backToDeviceButton_Click(object sender, System.EventArgs e)
        {
            Logger.LogInfo("PageHeader.backToDeviceButton_Click", "calling ClearSession");
            BrowseBasePage.ClearSession(this.Page);
        }

        private void backPluginButton_Click(object sender, System.EventArgs e)
        {
            Logger.LogInfo("backPluginButton_Click", "backButtonPage={0}", backButtonPage);
            // The page path wins over the callback. Response.Redirect ends the request, so nothing
            // after it runs.
            if (this.backButtonPage != String.Empty)
            {
                Response.Redirect(this.backButtonPage);
            }
            else if (this.backButtonCallback != null)
            {
                this.backButtonCallback.BackButtonClick(sender, e);
            }
        }

        /// <summary>
        /// Clicks with no callback are ignored rather than failing.
        /// </summary>
        private void goButton_Click(object sender, System.EventArgs e)
        {
            if (this.goButtonCallback != null)
            {
                this.goButtonCallback.GoButtonClick(sender, e);
            }
        }

        /// <summary>
        /// Clicks with no callback are ignored rather than failing.
        /// </summary>
        private void optionsButton_Click(object sender, System.EventArgs e)
        {
            if (this.optionsButtonCallback != null)
            {
                this.optionsButtonCallback.OptionsButtonClick(sender, e);
            }
        }

    }//endof PageHeader class.
}//endof namespace
