namespace Obrefen.MivaLix.PluginApp.Web
{
	using System;
	using System.Data;
	using System.Resources;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Text;

	using Obrefen.MivaLix.PluginApp;
	using Obrefen.MivaLix.PluginApp.BrowseLogic;
	using Obrefen.MivaLix.PluginApp.Common;
	using PluginAppResources;

	/// <summary>
	/// Page for selecting a file or folder to scan to or print from.
	/// </summary>
	public class SelectItem : Obrefen.MivaLix.PluginApp.Web.BrowseBasePage
	{
		#region Constants
		/// <summary>Indicates the maximum size of the list box.</summary>
		public const int sizeOfListBox = 5;
		#endregion

		#region Javascript Parameters

		/// <summary>Holds the scan template name.</summary>
		public string js_templateName = string.Empty;

		/// <summary>Holds the device URL parameter.</summary>
		public string js_deviceURL = string.Empty;

		/// <summary>Holds the type of browsing single file vs folder.</summary>
		public string js_browseType = "\"" + string.Empty + "\"";

		/// <summary>Holds the type of application being launched, Scan or Print.</summary>
		public string js_appType = string.Empty;

		/// <summary>Holds an array of all folders in current view.</summary>
		public string js_selectedNames = "\"\"";

		#endregion

		#region Localization Attributes

		/// <summary>Expand button text for local conversion.</summary>
		public string att_expandButtonText = string.Empty;

		/// <summary>The application name (Scan/Print) for local conversion.</summary>
		public string att_scanButtonText = string.Empty;

		/// <summary>Up folder text.</summary>
		public string att_upFolderButtonText = string.Empty;

		/// <summary>Header instructions when a file is selected.</summary>
		public string att_fileHeaderInstr = string.Empty;

		/// <summary>Header instructions when a folder is selected.</summary>
		public string att_folderHeaderInstr = string.Empty;

		/// <summary>Service Path for current path information.</summary>
		public string att_currLocationPath = string.Empty;

		/// <summary>Loading text.</summary>
		public string att_loading = string.Empty;

		#endregion

		#region Controls

		/// <summary>The folder selection listbox.</summary>
		protected System.Web.UI.WebControls.ListBox SelectFolderList;

		/// <summary>The Next (Scan or Print) button.</summary>
		protected System.Web.UI.WebControls.Button NextButton;

		/// <summary>The up button.</summary>
		protected System.Web.UI.WebControls.Button upFolderButton;

		/// <summary>The page up button.</summary>
		protected System.Web.UI.WebControls.ImageButton pageUpButton;

		/// <summary>The page down button.</summary>
		protected System.Web.UI.WebControls.ImageButton pageDownButton;

		/// <summary>The current page label.</summary>
		protected System.Web.UI.WebControls.Label pageCountLabel;

		/// <summary>The cleanup button.  Must also enable in the HTML source to work.</summary>
		protected System.Web.UI.WebControls.Button cleanupJobButton;
		/// <summary>The debug output window.  Must also enable in the HTML source to work.</summary>
		protected System.Web.UI.WebControls.TextBox debugTextBox;
		/// <summary>The displays the jobID for debug.</summary>
		protected System.Web.UI.WebControls.TextBox jobIDTextBox;

		/// <summary>The expand button Control.</summary>
		protected System.Web.UI.WebControls.Button ExpandButton;

		#endregion

		#region Strings

		/// <summary>
		/// Resource manager.
		/// </summary>
		private ResourceManager rm = Obrefen.MivaLix.PluginApp.PluginAppResources.ClassFactory.CreateResourceManager();
		#endregion

		#region Page Events

		/// <summary>
		/// Performs page initialization.
		/// </summary>
		/// <param name="sender">caller</param>
		/// <param name="e">arguments</param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Rebuilds the browse application state for this page before anything else reads
			// browseApplication, so every later step in Page_Load depends on it.
			ReinstateApplication(BrowsePageID.SelectLocation, BrowsePageID.None);

				// This code is meant to prevent users from mis-using the Back button when navigating.

			if (!this.IsPostBack)
			{
				// A first load that did not come straight back from the credential page is treated
				// as a fresh visit, so the job is reset; this keeps a Back-button return from
				// reusing a half-built job.
				if (this.Request.UrlReferrer != null)
				{
					string login = this.Request.UrlReferrer.ToString();
					// A plain substring test, so any referrer URL that contains the credential
					// page path counts as a return from it.
					int pos = login.IndexOf(browseApplication.GetPage(BrowsePageID.GetLocationCredentials));
					if (pos == -1)
					{
						browseApplication.ResetJob();
					}
				}
				else
				{
					// No referrer at all (typed URL, some browsers) also resets the job.
					browseApplication.ResetJob();
				}
			}
				// These next three lines disable caching in browsers.
				// The next line sets the cache characteristics
			Response.Cache.SetCacheability(HttpCacheability.ServerAndNoCache);
				// The next line indicates whether browser should cache in it's history.
			Response.Cache.SetAllowResponseInBrowserHistory(false);
				// Indicates whether browser should store cache on disk.
			Response.Cache.SetNoStore();

				//  Perform local manipulations on a successful javascript pop-up
				// to just launch job since we already have the credentials.
			if (((BrowseApplicationData)browseApplication).GettingBrowseCredentials)
			{
				((BrowseApplicationData)browseApplication).GettingBrowseCredentials = false;
				// Both flags are cleared before acting on them, so a refresh after the credential
				// round-trip cannot launch the job a second time.
				bool success = ((BrowseApplicationData)browseApplication).BrowseCredentialsCorrect;
				((BrowseApplicationData)browseApplication).BrowseCredentialsCorrect = false;
				if (success)
				{
					((BrowseApplicationData)browseApplication).SelectedLocation = ((BrowseApplicationData)browseApplication).CurrentLocation;
					((BrowseApplicationData)browseApplication).CurrentLocation = ((BrowseApplicationData)browseApplication).CurrentLocation.Parent;
					// Runs after CurrentLocation has been moved up to its parent, so the location
					// that was being expanded becomes the selection and the listing shows its
					// siblings.
					LaunchJobOrPreviewImages();
				}
			}

			// Quoted here because the value is written straight into page script as a string
			// literal.
			if (browseApplication.BrowseType == BrowseTypeID.BrowseFiles)
			{
				js_browseType = "\"file\"";
			}
			else
			{
				js_browseType = "\"folder\"";
			}

			if (browseApplication is ScanApplication)
			{
				js_appType = "scan";
			}
			else if (browseApplication is PrintApplication)
			{
				js_appType = "print";
			}
			else
			{
				js_appType = string.Empty;
			}


			// Localize the User Interface items.
			LoadStrings();
			
			// Expansion and the button script run only on first load; on postbacks the list comes
			// back from view state and the event handlers change it.
			if (!this.IsPostBack)
			{
				// Expand the initial location.  Which is the parent of the defined home folder.
				ExpandLocation(((BrowseApplicationData)browseApplication).CurrentLocation);

				// Provide some status information on the next button.
				string callNextText = string.Empty;

				if (browseApplication is ScanApplication)
				{
					// The scan status text is put into a single-quoted script string, so a
					// localized text holding an apostrophe would end that string early.
					callNextText = string.Format("window.document.getElementById('talriraSR1Text').innerHTML = '{0}'; setTimeout('SubDisableButtons()', 1);",
						rm.GetString("RES_INITIATING_SCAN"));
				}
				else if (browseApplication is PrintApplication)
				{
					// For print the status text is only set while NextButton is not disabled, so
					// clicks on a disabled button leave the status alone.
					callNextText = string.Format(
						"var print = window.document.getElementById('NextButton'); if (print.getAttribute('disabled') != 'disabled') window.document.getElementById('talriraSR1Text').innerHTML = '{0}';", 
						rm.GetString("RES_INITIATING_PRINT"));
				}
				
				this.NextButton.Attributes.Add("onClick", callNextText);
			}

				// Prepare for the scan operation.
			this.js_templateName = browseApplication.PrepareForScan();
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Sets up the page before the user has chosen any locations.
		/// </summary>
		private void SetupPage()
		{
			// Because we start with the home directory, and don't know if there are parents, we need
			// to disable the up folder button.

				// Set the up folder button.
			upFolderButton.Enabled = browseApplication.IsCurrentParentValid;
			// Only a valid parent makes the up button usable, and the CSS class follows, so the
			// disabled look matches the Enabled state.
			if (browseApplication.IsCurrentParentValid)
			{
				upFolderButton.CssClass = "actionButton";
			}
			else
			{
				upFolderButton.CssClass = "disabledButton";
			}
		}

		/// <summary>
		/// Loads all strings and localizes Javascript properties.
		/// </summary>
		private void LoadStrings()
		{
			// Scan uses one instruction for files and folders; print has separate ones that
			// SelectFolderList_SelectedIndexChanged picks from by item type.
			if (browseApplication is ScanApplication)
			{
				headerPage.PluginOverallStatus = rm.GetString("RES_SELECT_SCAN_INSTR");
				this.att_fileHeaderInstr = rm.GetString("RES_SELECT_SCAN_INSTR");
				this.att_folderHeaderInstr = rm.GetString("RES_SELECT_SCAN_INSTR");
			}
			else if (browseApplication is PrintApplication)
			{
				headerPage.PluginOverallStatus = rm.GetString("RES_SELECT_PRINT_GENERIC_INSTR");
				this.att_fileHeaderInstr = rm.GetString("RES_SELECT_PRINT_FILE_INSTR");
				this.att_folderHeaderInstr = rm.GetString("RES_SELECT_PRINT_FOLDER_INSTR");
			}

			// Clears header text from any earlier request; later steps may fill these again.
			headerPage.PluginInfo = string.Empty;
			headerPage.PluginFault = string.Empty;
			headerPage.ToolBarInfo = string.Empty;
			headerPage.ToolBarFault = string.Empty;

			NextButton.Text = ((BrowseApplicationData)browseApplication).SelectText.ToString();

			upFolderButton.Text = rm.GetString("RES_UP");
			ExpandButton.Text = rm.GetString("RES_EXPAND");


			this.att_loading = rm.GetString("SDE_PLEASE_WAIT"); 
		}
		
		/// <summary>
		/// Add the appropriate quotes to the path string.  Note that this
		/// method assumes all necessary characters have been quoted and just
		/// doubles all back-slashes.
		/// </summary>
		/// <param name="path">Path to quote.</param>
		/// <returns>The newly constructed quoted path.</returns>
		private string QuotePath(string path)
		{
			// Only backslashes are doubled, so a quote character in the path would still end the
			// script string; for example C:\a becomes "C:\\a".
			string quotedPath = "\"" + path.Replace(@"\", @"\\") + "\"";
			return quotedPath;
		}

		/// <summary>
		/// Sets up the listbox based on the specified locations and page.
		/// </summary>
		/// <param name="allLocations">The ILocation[] array to use for the listbox.</param>
		/// <param name="page">The desired display of the list box.</param>
		private void SetupListView(ILocation[] allLocations, int page)
		{
			// Pages are 1-based; page 2 with five rows starts at index 5.
			int firstFolder = (page - 1) * sizeOfListBox;
			// Goes to zero or below when page is past the end, and the loop below then adds
			// nothing.
			int numberOfFolders = allLocations.Length - firstFolder;
			if (numberOfFolders > sizeOfListBox)
			{
				numberOfFolders = sizeOfListBox;
			}

			// Rounds up: 11 items give 3 pages, 0 items give 0 pages.
			int numberOfPages = (allLocations.Length + (sizeOfListBox - 1)) / sizeOfListBox;

			// Paging buttons are disabled only for exactly one page; zero pages leaves them
			// enabled.
			if (numberOfPages == 1)
			{
				pageUpButton.Enabled = false;
				pageUpButton.ImageUrl = @"http://localhost/talrira_widgets/gifs/scrl_u_n.gif";
				pageDownButton.Enabled = false;
				pageDownButton.ImageUrl = @"http://localhost/talrira_widgets/gifs/scrl_d_n.gif";
			}
			else
			{
				pageUpButton.Enabled = true;
				pageUpButton.ImageUrl = @"http://localhost/talrira_widgets/gifs/scrl_u_s.gif";
				pageDownButton.Enabled = true;
				pageDownButton.ImageUrl = @"http://localhost/talrira_widgets/gifs/scrl_d_s.gif";
			}

			this.SelectFolderList.Items.Clear();

			this.js_selectedNames = "[";

			for (int i = 0; i < numberOfFolders; i++)
			{
				// Each item value is the location prefix plus its row index on this page, not its
				// index in the whole array.
				this.SelectFolderList.Items.Add(new ListItem(allLocations[firstFolder + i].DisplayName, allLocations[firstFolder + i].ValuePrefix + i.ToString()));
				if (i != 0)
				{
					this.js_selectedNames += ",";
				}
				// js_selectedNames becomes a script array literal in list order, for example
				// ["a","b"].
				this.js_selectedNames += QuotePath(allLocations[firstFolder + i].DisplayFullName);
					
			}
			this.js_selectedNames += "]";

			// Selects the first row even on an empty list; the handler below checks the index for
			// being negative.
			this.SelectFolderList.SelectedIndex = 0;
			this.SelectFolderList.Rows = sizeOfListBox;
			this.SelectFolderList.DataBind();
			
			// Page, NofPages and First are read back on postbacks by the selection, expand, next
			// and paging handlers, which cast them to int and so need them set first.
			this.ViewState["Page"] = page;
			this.ViewState["NofPages"] = numberOfPages;
			this.ViewState["First"] = firstFolder;

			// Force a button redraw so the proper folder name is displayed.
			this.SelectFolderList_SelectedIndexChanged(null, null);

			// An empty folder shows as page 0 of 0 instead of page 1 of 0.
			if (numberOfPages == 0)
			{
				page = 0;
			}
			this.pageCountLabel.Text = string.Format(rm.GetString("RES_PAGING_LIST_LABEL"), page.ToString(), numberOfPages.ToString());

		}

		/// <summary>
		/// Expands the child directories for the specified parent directory.
		/// </summary>
		/// <param name="location">The Location structure containing the directory information.
		/// In all other respects this parameter acts as an out parameter.</param>
		/// <returns>A boolean indicating the success or failure of the operation.</returns>
		private bool ExpandLocation(ILocation location)
		{
			bool isSuccess = false;

			OpResult result = browseApplication.ExpandLocation(location);

			// On success the view always restarts at page 1 of the new location.
			if (result.OpStatus.Equals(OpStatus.Succeeded))
			{
				// Get an array of directories from the current location.

				ILocation[] ary = ((BrowseApplicationData)browseApplication).ExpandedLocations;

				// Setup the appropriate paging pointers.

				SetupListView(ary, 1);

				SetupPage();

				isSuccess = true;
			}
			else
			{
				if (result.InternalException is MissingCredentialsException)
				{
					// Missing credentials sends the user to the credential page with this location
					// selected; Redirect ends the response, so isSuccess is never returned from
					// here.
					Logger.LogException("SelectItem.ExpandLocation", result.InternalException, "Failure for location '{0}'", location.DisplayFullName);
					((BrowseApplicationData)browseApplication).SelectedLocation = location;
					Response.Redirect(browseApplication.GetPage(BrowsePageID.GetLocationCredentials));
				}
				else
				{
					Logger.LogException("SelectItem.ExpandLocation", result.InternalException, "Failure for location '{0}'", location.DisplayFullName);
					headerPage.PluginFault = result.LocalizedErrorMessage;
				}
			}
			return isSuccess;
		}

		/// <summary>
		/// Placeholder; performs no action.
		/// </summary>
		private void ExpandSelectedFolder()
		{
		}

		/// <summary>
		/// Stub for unneeded scan handler.
		/// </summary>
		/// <param name="sender">The sender type.</param>
		/// <param name="e">The event arguments.</param>
		public void StartScanHandler(object sender, ScanEventArgs e)
		{
		}
		/// <summary>
		/// Launches the job, or generates preview images in a preview session.
		/// Also called again once credential verification has succeeded.
		/// </summary>
		private void LaunchJobOrPreviewImages()
		{
			// The flag is only ever set here and never cleared.
			if (!((BrowseApplicationData)browseApplication).greenButtonPressed)
			{
				((BrowseApplicationData)browseApplication).greenButtonPressed = true;
			}

			if (((BrowseApplicationData)browseApplication).IsPreviewSession)
			{
				// Preview redirects on success; on failure the fault stays on this page.
				string websiteUrl = BrowseApplication.ConstructWebsiteUrl(Request.Url);

				OpResult result = browseApplication.GeneratePreviewImages(websiteUrl);
				if (result.OpStatus.Equals(OpStatus.Succeeded))
				{
					Response.Redirect(browseApplication.GetPage(BrowsePageID.Preview));
				}
				else
				{
					headerPage.PluginFault = result.LocalizedErrorMessage;
				}
			}
			else
			{
				// Launch the job

				OpResult result = browseApplication.LaunchJob();
				if (!result.OpStatus.Equals(OpStatus.Succeeded))
				{
					headerPage.PluginFault = result.LocalizedErrorMessage;
					// On launch failure the list is left as it was and the fault is shown.
					return;
				}

				// Re-set the page after the scan has been started.
				int firstSelectedIndex = this.SelectFolderList.SelectedIndex;
				ILocation[] ary = ((BrowseApplicationData)browseApplication).ExpandedLocations;
				int page = 1;
				// Goes back to the page the user was on; falls back to page 1 if view state has no
				// page yet.
				object objPage = this.ViewState["Page"];
				if (objPage != null)
				{
					page = (int)objPage;
				}
				SetupListView(ary, page);
			
				// The selection is put back after SetupListView reset it to the first row; the
				// saved index is kept only if that row still exists on the redrawn page.
				if (firstSelectedIndex == -1)
				{
					firstSelectedIndex = 0;
				}
				this.SelectFolderList.SelectedIndex = firstSelectedIndex;
			}
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// The <b>OnInit</b> override is executed when the page is initialized.
		/// Hook up all the event handlers here.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// Handlers are wired before the base class raises Init so Load and Error reach them.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Provides code for designer.
		/// </summary>
		private void InitializeComponent()
		{    
			this.SelectFolderList.SelectedIndexChanged += new System.EventHandler(this.SelectFolderList_SelectedIndexChanged);
			this.pageUpButton.Click += new System.Web.UI.ImageClickEventHandler(this.pageUpButton_Click);
			this.pageDownButton.Click += new System.Web.UI.ImageClickEventHandler(this.pageDownButton_Click);
			this.NextButton.Click += new System.EventHandler(this.NextButton_Click);
			this.ExpandButton.Click += new System.EventHandler(this.ExpandButton_Click);
			this.upFolderButton.Click += new System.EventHandler(this.upFolderButton_Click);
			this.cleanupJobButton.Click += new System.EventHandler(this.cleanupJobButton_Click);
			this.Error += new System.EventHandler(this.Page_Error);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		
		/// <summary>
		/// Event handler to handle a selection change.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event arguments.</param>
		private void SelectFolderList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Logger.LogInfo("SelectItem", "SelectFolderList_SelectedIndexChanged");
			
			// The ListBox SelectedIndex begins with 0, but we account for that in all processing.

			int selectedIndex = SelectFolderList.SelectedIndex;
			
			// No selection falls back to showing the current folder's path.
			if (selectedIndex < 0)
			{
				headerPage.ToolBarFault = string.Empty;
				headerPage.PluginInfo = ((BrowseApplicationData)browseApplication).CurrentLocation.DisplayFullName;
				return;
			}

			// Turns the row index into an array index: row 2 with First 5 gives
			// ExpandedLocations[7].
			int firstIndex = (int)ViewState["First"];

			ILocation location = ((BrowseApplicationData)browseApplication).ExpandedLocations[firstIndex + selectedIndex];
			
			headerPage.ToolBarFault = string.Empty;
			headerPage.PluginInfo = location.DisplayFullName;

			if (location.IsFile)
			{
				headerPage.PluginOverallStatus = this.att_fileHeaderInstr;
			}
			else
			{
				headerPage.PluginOverallStatus = this.att_folderHeaderInstr;
			}
		}

		/// <summary>
		/// Event handler to handle selecting the next button.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event arguments.</param>
		private void NextButton_Click(object sender, System.EventArgs e)
		{
			Logger.LogInfo("SelectItem", "NextButton_Click");

			try
			{
				int selectedIndex = SelectFolderList.SelectedIndex;
				// With nothing selected the current folder becomes the target, but no job is
				// started.
				if (selectedIndex < 0)
				{
					((BrowseApplicationData)browseApplication).SelectedLocation = ((BrowseApplicationData)browseApplication).CurrentLocation;
					return;
				}

				int firstIndex = (int)ViewState["First"];

				((BrowseApplicationData)browseApplication).SelectedLocation = ((BrowseApplicationData)browseApplication).ExpandedLocations[firstIndex + selectedIndex];

					// This is a bit of a work-around since otherwise we'd have to constantly check that the passwords were valid
					// for every single page.  This way we can verify that the credentials are valid and then perform the job.

				if (!browseApplication.CheckCredentials(((BrowseApplicationData)browseApplication).SelectedLocation))
				{
					((BrowseApplicationData)browseApplication).GettingBrowseCredentials = true;
					// Redirect ends the request here; the job is then launched from Page_Load once
					// GettingBrowseCredentials comes back set.
					Response.Redirect(browseApplication.GetPage(BrowsePageID.GetLocationCredentials));
				}

				LaunchJobOrPreviewImages();
			}
			catch (Exception ex)
			{
				// Any failure, including a bad view state cast, is shown in the header instead of
				// the error page.
				headerPage.PluginFault = ex.Message;
			}
		}

		/// <summary>
		/// Expands the child directories for the currently selected directory.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event arguments.</param>
		private void ExpandButton_Click(object sender, System.EventArgs e)
		{
			// Get the index of the currently selected item in the list.

			// The ListBox SelectedIndex begins with 0, but we account for that in all processing.

			Logger.LogInfo("SelectItem", "ExpandButton_Click, SelectedIndex={0}", SelectFolderList.SelectedIndex.ToString());
			Logger.LogInfo("SelectItem", "ExpandButton_Click, CurrentDisplayName={0}", ((BrowseApplicationData)browseApplication).CurrentLocation.DisplayFullName);

			int selectedIndex = SelectFolderList.SelectedIndex;
			if (selectedIndex < 0)
			{
				// This text is not localized.
				headerPage.PluginFault = "Please select folder";
				return;
			}

			int firstIndex = (int)ViewState["First"];

			ExpandLocation(((BrowseApplicationData)browseApplication).ExpandedLocations[firstIndex + selectedIndex]);
		}

		/// <summary>
		/// Event handler for selecting the up one level button.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event arguments.</param>
		private void upFolderButton_Click(object sender, System.EventArgs e)
		{
			Logger.LogInfo("SelectItem", "upFolderButton_Click");

			// ExpandLocation runs only when moving to the parent worked.
			if (browseApplication.GotoCurrentParent())
				ExpandLocation(((BrowseApplicationData)browseApplication).CurrentLocation);
		}

		/// <summary>
		/// Reuse the code from the Next Button.
		/// </summary>
		/// <param name="sender">server</param>
		/// <param name="e">arguments</param>
		public override void GoButtonClick(object sender, System.EventArgs e)
		{
			// The device's go button behaves exactly like NextButton.
			this.NextButton_Click(sender, e);
		}
		/// <summary>
		/// Method to handle the page up button click event.
		/// </summary>
		/// <param name="sender">The sender type.</param>
		/// <param name="e">The event arguments.</param>
		private void pageUpButton_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			Logger.LogInfo("SelectItem", "pageUpButton_Click");

			// Perform the appropriate paging logic, and set the type.

			int numberOfPages = (int)ViewState["NofPages"];
			if (numberOfPages > 1)
			{
				int currPage = (int)ViewState["Page"];
				int firstIndex = (int)ViewState["First"];

				// Paging wraps: up from page 1 goes to the last page.
				int newPage = currPage == 1 ? numberOfPages : currPage - 1;
				
				SetupListView(((BrowseApplicationData)browseApplication).ExpandedLocations, newPage);
				SetupPage();
			}
		}
		
		/// <summary>
		/// Method to handle the page down button click event.
		/// </summary>
		/// <param name="sender">The sender type.</param>
		/// <param name="e">The event arguments.</param>
		private void pageDownButton_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			Logger.LogInfo("SelectItem", "pageDownButton_Click");

			// Perform the appropriate paging logic, and set the type.

			int numberOfPages = (int)ViewState["NofPages"];
			if (numberOfPages > 1)
			{
				int currPage = (int)ViewState["Page"];
				int firstIndex = (int)ViewState["First"];

				// Down from the last page wraps to page 1.
				int newPage = currPage == numberOfPages ? 1 : currPage + 1;
				
				SetupListView(((BrowseApplicationData)browseApplication).ExpandedLocations, newPage);
				SetupPage();
			}
		}

		/// <summary>
		/// The event handler for the cleanup job button.
		/// </summary>
		/// <param name="sender">The sender of this event.</param>
		/// <param name="e">The event parameters.</param>
		private void cleanupJobButton_Click(object sender, System.EventArgs e)
		{
			string jobID = this.jobIDTextBox.Text;
			if ((jobID != null) && (jobID != string.Empty))
			{
				Logger.LogInfo("SelectItem:cleanupJobButton_Click", "The jobID for this scan job is: {0}", jobID);
			}
			else
			{
				Logger.LogInfo("SelectItem:cleanupJobButton_Click", "The jobID for this scan job could not be retrieved.");
			}
			OpResult result = browseApplication.CleanupJob();
			// Only a failed cleanup changes the header.
			if (!result.Succeeded())
			{
				this.headerPage.PluginFault = result.LocalizedErrorMessage;
			}
		}
		#endregion

	}
}
