using System;
using System.Resources;
using System.Web.UI.WebControls;
using Obrefen.MivaLix.PluginApp.BrowseLogic;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.PluginAppResources;

namespace Obrefen.MivaLix.PluginApp.Web
{
	/// <summary>
	/// Preview page of the scan application (BrowsePageID.Preview). It hands the device the name of
	/// the scan template pushed for this job, waits (App/AjaxPreviewUpdate.aspx) for the thumbnails
	/// of the scanned pages, and offers the zoom of a page, the options and the store.
	/// </summary>
	public class Preview : BrowseBasePage
	{
		/// <summary>Width in pixels of the zoomed page, cut into strips of this height.</summary>
		private const int c_snippetWidth = 600;
		private const int c_snippetHeight = 200;

		/// <summary>The template the device scans with; empty once handed out.</summary>
		public string js_templateName = string.Empty;

		protected System.Web.UI.WebControls.Button previousPageButton;
		protected System.Web.UI.WebControls.Label pageCountLabel;
		protected System.Web.UI.WebControls.Button nextPageButton;
		protected System.Web.UI.WebControls.Button zoomButton;
		protected System.Web.UI.WebControls.Button storeButton;

		private ResourceManager rm = ClassFactory.CreateResourceManager();

		private void Page_Load(object sender, System.EventArgs e)
		{
			ReinstateApplication(BrowsePageID.Preview, BrowsePageID.SelectLocation);
			headerPage.EnableOptionsButton(rm.GetString("RES_OPTIONS"), this);

			js_templateName = browseApplication.PrepareForScan();
			if (browseApplication.SelectedLocation != null)
			{
				headerPage.PluginInfo = browseApplication.SelectedLocation.DisplayFullName;
			}
			if (browseApplication.ThumbnailList.NumberOfImages == 0)
			{
				headerPage.PluginOverallStatus = rm.GetString("RES_LOADING_IMAGES");
			}
			SetPagingText();
		}

		/// <summary>
		/// The page of the scan shown, one-based, of the pages that have thumbnails.
		/// </summary>
		private void SetPagingText()
		{
			ThumbnailList thumbnails = browseApplication.ThumbnailList;
			bool hasImages = thumbnails.NumberOfImages > 0;
			pageCountLabel.Text = String.Format(rm.GetString("RES_PAGING_LIST_LABEL"),
				hasImages ? (thumbnails.CurrentImageNumber + 1).ToString() : "0", thumbnails.NumberOfImages.ToString());
			previousPageButton.Enabled = hasImages;
			nextPageButton.Enabled = hasImages;
			zoomButton.Enabled = hasImages;
			storeButton.Enabled = hasImages;
		}

		/// <summary>
		/// The thumbnail of the page shown, or an empty string while there is none.
		/// </summary>
		public string CurrentThumbnail
		{
			get
			{
				ThumbnailList thumbnails = browseApplication.ThumbnailList;
				return (thumbnails.NumberOfImages > 0) ? thumbnails.GetImage(thumbnails.CurrentImageNumber) : string.Empty;
			}
		}

		private void previousPageButton_Click(object sender, System.EventArgs e)
		{
			string image = browseApplication.ThumbnailList.GetPreviousImage;
			SetPagingText();
		}

		private void nextPageButton_Click(object sender, System.EventArgs e)
		{
			string image = browseApplication.ThumbnailList.GetNextImage;
			SetPagingText();
		}

		/// <summary>
		/// Cuts the page shown into strips (CreateSnippets), which the zoom page shows.
		/// </summary>
		private void zoomButton_Click(object sender, System.EventArgs e)
		{
			if (browseApplication.CreateSnippets(c_snippetWidth, c_snippetHeight))
			{
				Response.Redirect(browseApplication.GetPage(BrowsePageID.LargePreview));
			}
			else
			{
				headerPage.PluginFault = rm.GetString("ERROR_UNKOWN_APP_ERROR");
			}
		}

		/// <summary>
		/// Stores the scanned document in the selected location (LaunchJob), under the name and in
		/// the format of the options.
		/// </summary>
		private void storeButton_Click(object sender, System.EventArgs e)
		{
			OpResult result = browseApplication.LaunchJob();
			if (result.Succeeded())
			{
				Response.Redirect(browseApplication.GetNextPage());
			}
			else
			{
				headerPage.PluginFault = result.LocalizedErrorMessage;
			}
		}

		public override void OptionsButtonClick(object sender, System.EventArgs e)
		{
			Response.Redirect(browseApplication.GetPage(BrowsePageID.Options));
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
			this.previousPageButton.Click += new System.EventHandler(this.previousPageButton_Click);
			this.nextPageButton.Click += new System.EventHandler(this.nextPageButton_Click);
			this.zoomButton.Click += new System.EventHandler(this.zoomButton_Click);
			this.storeButton.Click += new System.EventHandler(this.storeButton_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Error += new System.EventHandler(this.Page_Error);
		}
		#endregion
	}
}
