namespace Obrefen.MivaLix.PluginApp.Web.App
{
    using System;
    using System.Data;
    using System.Text;
    using System.Resources;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Obrefen.MivaLix.PluginApp.BrowseLogic;
    using Obrefen.MivaLix.PluginApp.ConfigurationLogic;
    using Obrefen.MivaLix.PluginApp.Common;
    using Obrefen.MivaLix.PluginApp.PluginAppResources;
    using Obrefen.MivaLix.PluginApp.LogCoordinator;

    /// <summary>
    /// Controller for the PPS Plugin Application Zoom Image page.
    /// </summary>
    public class LargePreview : BrowseBasePage
    {
        # region Declarations
        /// <summary>
        /// Public so the page markup can read these strings; they stay empty until LoadStrings runs
        /// on each request.
        /// </summary>
        public string att_close = string.Empty;
        public string att_loading = string.Empty;

        ResourceManager rm = ClassFactory.CreateResourceManager();

        protected System.Web.UI.WebControls.Button closeHiddenButton;

        protected System.Web.UI.WebControls.ImageButton pageUpButton;
        protected System.Web.UI.WebControls.Label pageCountLabel;
        protected System.Web.UI.WebControls.ImageButton pageDownButton;
        protected System.Web.UI.WebControls.Image largePreviewImage;
        #endregion

        # region Event handlers
        /// <summary>
        /// Page_Load override. Reinstates application data and handles any necessary page initialization.
        /// Restricts access if the browse operation has not been properly initialized.
        /// </summary>
        /// <param name="sender">Object reference.</param>
        /// <param name="e">EventArg object reference.</param>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Runs before the strings and image are set, since both read browseApplication, which
            // this call restores for the page.
            ReinstateApplication(BrowsePageID.LargePreview, BrowsePageID.Preview);
            LoadStrings();
            InitializeZoomImageUI();
        }

        private void LoadStrings()
        {
            att_close = rm.GetString("RES_CLOSE");
            att_loading = rm.GetString("SDE_PLEASE_WAIT");
            // Set here and again when there are no images, so the alternate text is in place
            // whichever branch runs.
            largePreviewImage.AlternateText = rm.GetString("RES_LOADING_IMAGES");
        }

        /// <summary>
        /// Method sets paging label based on current image number.
        /// </summary>
        /// <param name="currentImageNum">current image number</param>
        private void SetPagingText(int currentImageNum)
        {
            SetPagingText(currentImageNum, ((BrowseApplicationData)browseApplication).SnippetList.NumberOfImages);
        }

        /// <summary>
        /// Method sets paging label based on current and total image numbers.
        /// </summary>
        /// <param name="currentImageNum">current image number</param>
        /// <param name="totalImageNum">total number of images</param>
        private void SetPagingText(int currentImageNum, int totalImageNum)
        {
            // The resource string must hold two format placeholders, filled with the current
            // number then the total; a missing resource makes String.Format throw.
            string pagingText = String.Format(rm.GetString("RES_PAGING_LIST_LABEL"), (String)Convert.ToString((currentImageNum)), (String)Convert.ToString(totalImageNum));
            pageCountLabel.Text = pagingText;
        }

        /// <summary>
        /// Sets the "large" preview user interface from the preview data.
        /// </summary>
        private void InitializeZoomImageUI()
        {
            // The image URL and label come only from the snippet list; with no list or zero images
            // the page shows the loading text and "0 of 0" instead of calling GetImage.
            if (((BrowseApplicationData)browseApplication).SnippetList != null && ((BrowseApplicationData)browseApplication).SnippetList.NumberOfImages > 0)
            {
                largePreviewImage.ImageUrl = ((BrowseApplicationData)browseApplication).SnippetList.GetImage(0);
                // The label is one-based while GetImage takes a zero-based index, so image 0 is
                // shown as page 1.
                SetPagingText(1);
            }
            else
            {
                largePreviewImage.AlternateText = rm.GetString("RES_LOADING_IMAGES");
                SetPagingText(0, 0);
            }
        }

        /// <summary>
        /// Overriden OnInit which initializes the page
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnInit(System.EventArgs e)
        {
            // Handlers are wired before base.OnInit so the Load and Error subscriptions exist
            // before those events fire.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            pageUpButton.Click += new System.Web.UI.ImageClickEventHandler(this.pageUpButton_Click);
            pageDownButton.Click += new System.Web.UI.ImageClickEventHandler(this.pageDownButton_Click);
            this.closeHiddenButton.Click += new System.EventHandler(this.closeHiddenButton_Click);
            this.Load += new System.EventHandler(this.Page_Load);
            this.Error += new System.EventHandler(this.Page_Error);
         }

        /// <summary>
        /// Browser postback event when close button is clicked.
        /// Returns back to the previous Scan Preview page.
        /// </summary>
        /// <param name="sender">Object reference.</param>
        /// <param name="e">EventArgs object reference.</param>
        private void closeHiddenButton_Click(object sender, System.EventArgs e)
        {
            // need to go back to preview page
            Response.Redirect(browseApplication.GetPage(BrowsePageID.Preview));
        }

        /// <summary>
        /// Uses the snippet list's previous method to show the prev image.
        /// </summary>
        /// <param name="sender">Object reference.</param>
        /// <param name="e">ImageClickEventArgs object reference.</param>
        private void pageUpButton_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            largePreviewImage.ImageUrl = ((BrowseApplicationData)browseApplication).SnippetList.GetPreviousImage;
            // CurrentImageNumber is zero-based, so one is added for the label; with index 2 the
            // label reads page 3. The label is read after GetPreviousImage so it matches the image
            // just shown.
            SetPagingText(((BrowseApplicationData)browseApplication).SnippetList.CurrentImageNumber+1);
        }

        /// <summary>
        /// Uses the snippet list's next method to show the next image.
        /// </summary>
        /// <param name="sender">Object reference.</param>
        /// <param name="e">ImageClickEventArgs object reference.</param>
        private void pageDownButton_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            largePreviewImage.ImageUrl = ((BrowseApplicationData)browseApplication).SnippetList.GetNextImage;
            // Read after GetNextImage so the number matches the new image; the plus one converts
            // the zero-based index to the page shown to the user.
            SetPagingText(((BrowseApplicationData) browseApplication).SnippetList.CurrentImageNumber + 1);
        }

        #endregion

    }
}
