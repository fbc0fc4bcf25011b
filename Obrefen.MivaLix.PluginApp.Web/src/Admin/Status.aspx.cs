/*
 * Shows the install state of the application database and lets an administrator initialize, repair
 * or update it, edit plug-in applications in a data grid, switch maintenance mode on or off,
 * restart the app domain, and check, repair or delete workflows. Page_Load first checks access and
 * reads two debug flags. On the first request only, it loads localized text and button states and
 * calls SetupPage. SetupPage picks a status message and the visible install buttons from
 * configDB's installed, available and connect-string state; when the database is available, it
 * also reloads the application list into view state and binds the grid. Each action handler does
 * its work, several while impersonating the request's Windows identity, and then calls SetupPage
 * again so the display shows the new state.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Resources;
using System.Security;
using System.Security.Principal;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Obrefen.Gardetra.WidgetsServerControls;
using Obrefen.MivaLix.PluginApp.ConfigurationLogic;
using Obrefen.MivaLix.PluginApp.Common;

namespace Obrefen.MivaLix.PluginApp.Web.Admin
{
    /// <summary>
	/// Summary description for Status.
	/// </summary>
    public class Status : Obrefen.MivaLix.PluginApp.Web.AdminBasePage
    {
        #region Page Controls

        /// <summary>
        /// These protected fields match control IDs in the page markup, and ASP.NET assigns them
        /// when it builds the control tree; renaming a field without renaming its markup ID leaves
        /// the field null.
        /// </summary>
        protected StyledLabel installStatusLabel;
        protected StyledLabel descriptionLabel;
        protected StyledLabel titleLabel;
        protected Spacer Spacer1;
        protected Spacer Spacer2;
        protected Seperator Seperator2;
        protected Spacer Spacer3;
        protected Spacer Spacer10;
        protected Spacer Spacer4;
        protected Spacer Spacer5;
        protected Spacer Spacer6;
        protected Spacer Spacer7;
        protected Spacer Spacer8;
        protected Spacer Spacer9;
        protected Spacer Spacer11;
        protected Spacer Spacer18;
        protected Spacer Spacer15;
        protected Spacer Spacer12;
        protected Spacer Spacer14;
        protected Spacer Spacer13;
        protected StyledButton initDBButton;
        protected StyledButton repairDBButton;
        protected StyledButton updateButton;
        protected PageLayout_Body pageLayout_Body;
        protected PageLayout_Foot pageLayout_Foot;
        protected PageLayout pageLayout;
        protected PageLayout_Head pageLayout_Head;
        protected BoundBox_Body bodyScrollInner;
        protected BoundBox bodyScroll;
        protected BoundBox statusBoundbox;
        protected BoundBox_Head statusBoundboxHeader;
        protected BoundBox_Body statusBoundboxBody;
        protected StyledLabel statusInstrLabel;
        protected BoundBox appControlBoundbox;
        protected BoundBox_Body appControlBoundboxBody;
        protected BoundBox_Head appControlBoundboxHeader;
        protected StyledLabel appControlInstrLabel;
        protected BoundBox advMaintBoundbox;
        protected BoundBox_Body advMaintBoundboxBody;
        protected BoundBox_Head advMaintBoundboxHeader;
        protected StyledButton resetAppButton;
        protected StyledButton startMaintButton;
        protected StyledButton stopMaintButton;
        protected BoundBox wfBoundbox;
        protected BoundBox_Head wfBoundboxHeader;
        protected BoundBox_Body wfBoundboxBody;
        protected StyledLabel wfInstrLabel;
        protected StyledButton wfCheckButton;
        protected StyledButton wfRepairButton;
        protected StyledButton wfDeleteButton;
        protected System.Web.UI.WebControls.CustomValidator wfValidator;
        protected BoundBox pluginBoundbox;
        protected BoundBox_Head pluginBoundboxHeader;
        protected BoundBox_Body pluginBoundboxBody;
        protected StyledLabel pluginInstrLabel;
        protected BoundBox importExportBoundbox;
        protected BoundBox_Head importExportBoundboxHeader;
        protected BoundBox_Body importExportBoundboxBody;
        protected StyledLabel importExportInstrLabel;
        protected StyledButton importButton;
        protected StyledButton exportButton;
        protected System.Web.UI.WebControls.CheckBox generalCheckBox;
        protected System.Web.UI.WebControls.CheckBox shortcutsCheckBox;
        protected System.Web.UI.WebControls.CheckBox registrationsCheckBox;
        protected StyledLabel exportFilenameLabel;
        protected System.Web.UI.WebControls.TextBox exportFilenameTextBox;
        protected StyledButton browseButton;
        protected StyledHyperLink readmeLink2;
        protected System.Web.UI.WebControls.ValidationSummary validationSummary;
        protected System.Web.UI.WebControls.CustomValidator gridValidator;
        protected System.Web.UI.WebControls.DataGrid pluginGrid;
        protected System.Web.UI.WebControls.DropDownList enabledDropdownList;
        protected ButtonContainer wfButtonContainer;
        protected Portal_Header adminHeader;
        /// <summary>
        /// Set only inside LoadStrings, which runs on the first request, so on postbacks this stays
        /// null unless something else assigns it.
        /// </summary>
        protected string dlgTitle;
        protected ButtonContainer installButtonContainer;
        protected ButtonContainer importButtonContainer;
        protected ButtonContainer maintButtonContainer;
        protected ButtonContainer importExportButtonContainer2;

        #endregion

        /// <summary>
        /// A new page instance is built for every request, so these helpers are recreated each time
        /// and keep no state between postbacks.
        /// </summary>
        private ConfigureApplications configApps = new ConfigureApplications();
        private ConfigInfo configInfo = new ConfigInfo();

        /// <summary>
        /// These hold resource keys, not display text; SetupPage passes them to rm.GetString to get
        /// the localized status message.
        /// </summary>
        private static string dbOkay = "RES_DB_STATUS_OK";
        private static string dbNotInit = "RES_DB_STATUS_NOT_INIT";
        private static string dbNotReady = "RES_DB_STATUS_NOT_READY";
        private static string dbNotUpdated = "RES_DB_STATUS_NOT_UPDATED";

        /// <summary>
        /// The two hidden-field flags are re-read from debug settings in Page_Load on every request
        /// and are ORed into each button's state by ShowHideButton. openInstallStatus starts false
        /// and is switched on by SetupPage branches that need the administrator's attention.
        /// </summary>
        private bool showHiddenFields = false;
        private bool enableHiddenFields = false;
        private bool openInstallStatus = false;

        /// <summary>
        /// Filled by SetupPage with the script that opens or closes the install status box, for the
        /// markup to emit.
        /// </summary>
        protected string js_data = string.Empty;

        /// <summary>
        /// Rebuilt in Page_Load on every request, postbacks included, because plain fields do not
        /// survive a round trip.
        /// </summary>
        public string js_strDeleteConfirm = string.Empty;
        public string js_strMaintenanceConfirm = string.Empty;
        public string js_strRestartConfirm = string.Empty;

        #region Protected Members

        /// <summary>
        /// Stored in view state and read back with a cast; it returns null until something assigns
        /// it.
        /// </summary>
        protected PluginData[] PluginApps
        {
            get { return (PluginData[])ViewState["PluginApps"]; }
            set { ViewState["PluginApps"] = value; }
        }

        /// <summary>
        /// Assigned by UpdateApplicationsGrid and kept in view state so that postback handlers can
        /// reach the bound rows. GridUpdateCommand and UpdateGridEnabledColumn index this array by
        /// grid row index, so its order must match the rows the grid was last bound with.
        /// </summary>
        protected ApplicationDisplayData[] Applications
        {
            get { return (ApplicationDisplayData[])ViewState["Applications"]; }
            set { ViewState["Applications"] = value; }
        }

        /// <summary>
        /// Positions in IsEnabledAnswerList: item 0 is the enabled text and item 1 is the disabled
        /// text. GridUpdateCommand treats a dropdown selection of 0 as enabled.
        /// </summary>
        private static readonly int ENABLED_INDEX = 0;
        private static readonly int DISABLED_INDEX = 1;

        /// <summary>
        /// Cell positions in pluginGrid rows. They must agree with the column order LoadStrings
        /// casts: 0 template status, 1 default service name, 2 display name, 3 edit command.
        /// </summary>
        private static readonly int ACTIVE_INDEX = 0;
        private static readonly int DEFAULT_CUSTOM_SERVICE_NAME_INDEX = 1;
        private static readonly int DISPLAYNAME_INDEX = 2;
        private static readonly int EDIT_INDEX = 3;

        protected string[] IsEnabledAnswerList
        {
            get 
            {
                // Built lazily on the first read and stored in view state. Later postbacks reuse
                // the strings from that first build rather than looking them up again.
                if (ViewState["IsEnabledAnswerList"] == null)
                {
                    string[] list = new string[] { rm.GetString("RES_ENABLED"), rm.GetString("RES_DISABLED") };
                    ViewState.Add("IsEnabledAnswerList", list);
                }
                return (string[])ViewState["IsEnabledAnswerList"];
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initialize display text for all controls.
        /// </summary>
        private void LoadStrings()
        {
            // Called only on the first request. The title label is set before dlgTitle because its
            // text is the second argument of the page title format.
            titleLabel.Text = this.rm.GetString("RES_SHOW_STATUS");
            dlgTitle = String.Format(rm.GetString("RES_PAGE_TITLE"), rm.GetString("BRANDING_WEB_APP_NAME_LONG"), titleLabel.Text);
            descriptionLabel.Text = String.Format(rm.GetString("RES_STATUS_DESC"), rm.GetString("BRANDING_WEB_APP_NAME_SHORT_ALT_NOTM"), 
                rm.GetString("BRANDING_MIVALIX_SHORT_NO_TM"), rm.GetString("BRANDING_WEB_APP_NAME_SHORT"));
            statusInstrLabel.Text = String.Format(rm.GetString("RES_STATUS_DESC_INSTR"), rm.GetString("BRANDING_WEB_APP_NAME_HEADER"));

            // Add help icons
            readmeLink2.Text = rm.GetString("RES_VIEW_README");
            // The readme file name comes from resources, so each language can point at its own
            // file under ../Docs/.
            readmeLink2.NavigateUrl = "../Docs/" + rm.GetString("RES_README_FILE");
            pageLayout_Foot.Text = rm.GetString("RES_COPYRIGHT");

            // Install Status controls
            statusBoundboxHeader.Text = rm.GetString("RES_INSTALL_STATUS");
            // Cleared here; SetupPage later replaces this tooltip with the install status text.
            statusBoundboxHeader.ToolTip = string.Empty;
            initDBButton.Text = rm.GetString("RES_INSTALL_INITIALIZE_BUTTON");
            repairDBButton.Text = rm.GetString("RES_INSTALL_REPAIR_BUTTON");
            updateButton.Text = rm.GetString("RES_INSTALL_UPDATE_BUTTON");

            // Plug-ins controls
            pluginBoundboxHeader.Text = rm.GetString("RES_PLUGIN_SECTION_HEADER");
            pluginBoundboxHeader.ToolTip = rm.GetString("RES_PLUGIN_SECTION_TOOLTIP");
            pluginInstrLabel.Text = String.Format(rm.GetString("RES_PLUGIN_SECTION_INSTRUCTIONS"), rm.GetString("BRANDING_WEB_APP_NAME_SHORT_ALT_NOTM"));

            // Plugin applications datagrid controls
            TemplateColumn serviceStatusColumn = (TemplateColumn)pluginGrid.Columns[0];
            // Each column is cast to the type it must have in the markup at that position.
            // Reordering or changing grid columns in the markup makes these casts throw
            // InvalidCastException.
            serviceStatusColumn.HeaderText = rm.GetString("RES_CUSTOM_SERVICE_STATUS");

            BoundColumn defaultServiceNameColumn = (BoundColumn)pluginGrid.Columns[1];
            defaultServiceNameColumn.HeaderText = rm.GetString("RES_CUSTOM_SERVICE");

            BoundColumn displayNameColumn = (BoundColumn)pluginGrid.Columns[2];
            displayNameColumn.HeaderText = rm.GetString("RES_CUSTOM_SERVICE_DISPLAYNAME");

            // This column renders the Edit, Update and Cancel links that raise the grid's
            // EditCommand, UpdateCommand and CancelCommand, which are wired in OnInit.
            EditCommandColumn aEditColumn = (EditCommandColumn)pluginGrid.Columns[3];
            aEditColumn.CancelText = rm.GetString("RES_CANCEL");
            aEditColumn.EditText = rm.GetString("RES_EDIT");
            aEditColumn.UpdateText = rm.GetString("RES_UPDATE");

            // Advanced Maintenance controls
            advMaintBoundboxHeader.Text = rm.GetString("RES_ADV_MAINTENANCE_SECTION_HEADER");
            advMaintBoundboxHeader.ToolTip = rm.GetString("RES_ADV_MAINTENANCE_SECTION_TOOLTIP1");
            wfBoundboxHeader.Text = rm.GetString("RES_CHECK_WORKFLOWS_SECTION_HEADER");
            wfBoundboxHeader.ToolTip = rm.GetString("RES_CHECK_WORKFLOWS_SECTION_TOOLTIP");
            wfInstrLabel.Text = String.Format(rm.GetString("RES_CHECK_WORKFLOWS_SECTION_INSTRUCTIONS"), rm.GetString("BRANDING_MIVALIX_SHORT_NO_TM"));
            wfCheckButton.Text = rm.GetString("RES_WORKFLOW_CHECK_BUTTON");
            wfRepairButton.Text = rm.GetString("RES_WORKFLOW_REPAIR_BUTTON");
            wfDeleteButton.Text = rm.GetString("RES_WORKFLOW_DELETE_BUTTON");

            // App Control controls
            appControlBoundboxHeader.Text = rm.GetString("RES_APP_CONTROL_SECTION_HEADER");
            appControlInstrLabel.Text = String.Format(rm.GetString("RES_APP_CONTROL_SECTION_INSTRUCTIONS"), rm.GetString("BRANDING_WEB_APP_NAME_SHORT"), rm.GetString("BRANDING_WEB_APP_NAME_SHORT"));
            resetAppButton.Text = String.Format(rm.GetString("RES_RESTART_BUTTON"), rm.GetString("BRANDING_WEB_APP_NAME_SHORT"));
            startMaintButton.Text = rm.GetString("RES_MAINTENANCE_ON_BUTTON");
            stopMaintButton.Text = rm.GetString("RES_MAINTENANCE_OFF_BUTTON");

            // Import Export controls
            importExportBoundbox.Visible = false;
            // The section itself is hidden just above, but its texts are still assigned.
            importExportBoundboxHeader.Text = rm.GetString("RES_IMPORT_EXPORT_SECTION_HEADER");
            importExportInstrLabel.Text = rm.GetString("RES_IMPORT_EXPORT_SECTION_INSTRUCTIONS");
            importButton.Text = rm.GetString("RES_IMPORT_BUTTON");
            exportButton.Text = rm.GetString("RES_EXPORT_BUTTON");
            generalCheckBox.Text = rm.GetString("RES_IMPORT_EXPORT_GENERAL_SETTINGS_CHECKBOX");
            shortcutsCheckBox.Text = rm.GetString("RES_IMPORT_EXPORT_SHORTCUTS_CHECKBOX");
            registrationsCheckBox.Text = rm.GetString("RES_IMPORT_EXPORT_REGISTRATIONS_CHECKBOX");
            exportFilenameLabel.Text = rm.GetString("RES_IMPORT_EXPORT_FILENAME_LABEL");
            browseButton.Text = rm.GetString("RES_IMPORT_EXPORT_BROWSE_BUTTON");
        }

        /// <summary>
        /// The order of steps matters: the access check comes first, so a denied user gets an
        /// exception before any page state is touched. The flags and confirmation strings are set
        /// on every request. SetupPage runs here only on the first request, because postback
        /// handlers call it themselves after making their changes.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Only an access-denied failure stops the page here. Any other failed result falls
            // through and, on the first request, is handed to SetupPage, where a
            // ConfigurationException switches the status to not ready.
            OpResult configResult = WebAppUtils.CheckConfigPageReady(User, true, Application);
            if (!configResult.Succeeded() && configResult.InternalException is AccessDeniedException)
            {
                // User doesn't have permission to access the config site.  Bounce the user back to
                // the browser and present the user an error in the place of the login control.
                throw new ConfigurationException(configResult.LocalizedErrorMessage);
            }

            // enable UI editing of hidden properties
            showHiddenFields = configDB.GetDebugBool("ShowHiddenFields", false);
            // Both settings default to false, so buttons follow their normal show and enable rules
            // unless debug settings turn this on.
            enableHiddenFields = configDB.GetDebugBool("EnableHiddenFields", false);

            // Set javascript confirmation messages
            SetupJavaScriptConfirmMsgs();

            // In the ASP.NET lifecycle, Load runs before postback control events. On postbacks,
            // the page state is therefore built by each handler's own SetupPage call after its
            // action has finished.
            if (!IsPostBack)
            {
                // Apply language-specific strings to page and controls
                LoadStrings();    
                // Handle button state
                SetMaintenanceButtons(configInfo.MaintenanceMode);
                // Handle header button state
                adminHeader.DisplayMainButtonSelected();

                // Reuses the result of the access check above instead of running the readiness
                // check a second time.
                SetupPage(configResult);
            }
        }

        /// <summary>
        /// Sets up display of install state and any misconfigured/invalid applications.
        /// </summary>
        private void SetupPage()
        {
			// Runs the readiness check again, so a handler that has just changed configuration
			// gets a status that reflects that change.
			OpResult configResult = WebAppUtils.CheckConfigPageReady(User, true, Application);

            SetupPage(configResult);
        }

		/// <summary>
		/// Sets up display of install state and any misconfigured/invalid applications.
		/// </summary>
		private void SetupPage(OpResult appServerStatus)
		{
			// The outcome depends on three facts. Installed means configDB reports the database
			// installed. Available is probed only when installed. Configured is true when
			// available, and otherwise depends on whether a connection string exists.
			bool dbAvailable = false;
			bool dbInstalled = false;
			bool dbConfigured = false;
				
			Logger.LogVerbose("Status.SetupPage", "SetupPage {0}", "Start");

			//Impersonate
			WindowsIdentity newId = (WindowsIdentity) this.Context.User.Identity;
			// The cast requires the request's identity to be a WindowsIdentity, as under Windows
			// authentication; any other identity type throws InvalidCastException. Impersonation
			// covers only the InstalledDB read and is undone right after it.
			WindowsImpersonationContext impersonatedUser = newId.Impersonate();

			dbInstalled = configDB.InstalledDB;
			impersonatedUser.Undo();

			if (dbInstalled)
			{
				// Availability is probed only for an installed database; otherwise dbAvailable
				// stays false.
				dbAvailable = configDB.IsDatabaseAvailable;
			}

			// Example: installed but unreachable with a connection string gives installed=true,
			// available=false, configured=true; this lands in the final else branch, showing not
			// ready with only Repair. Not installed without a connection string gives the
			// not-initialized branch, with only Initialize.
			if (!dbAvailable)
			{
				dbConfigured = configDB.HasConnectStringDB;
			}
			else
			{
				dbConfigured = true;
			}

			Logger.LogInfo("Status.SetupPage", "dbInstalled={0}, dbAvailable={1}, dbHasConnectionString={2}", dbInstalled.ToString(), dbAvailable.ToString(),dbConfigured.ToString());

			// Step 1: setup database status display
			if ((!dbInstalled)&&(dbConfigured))
			{
				// We are not connected to the database, but have a database connection string...
				installStatusLabel.Text = rm.GetString(dbNotReady );
				
				// add info to install status boundboxs
				openInstallStatus = true;
				// Not installed but a connection string exists: Repair is offered instead of
				// Initialize, and Update stays hidden.
				ShowHideButton(initDBButton, false);
				ShowHideButton(repairDBButton, true);
				ShowHideButton(updateButton, false);
			}
			else if (!dbInstalled)
			{
				// We are not connected to the database, and don't have a database connection string...
				installStatusLabel.Text = rm.GetString(dbNotInit);

				// add info to install status boundboxs
                openInstallStatus = true;
				// Nothing installed and nothing configured: Initialize is the only action button
				// offered.
				ShowHideButton(initDBButton, true);
				ShowHideButton(repairDBButton, false);
				ShowHideButton(updateButton, false);
			}
			else if (dbAvailable)
			{
				// Check application server (i.e. ASP.NET) configuration
				if (appServerStatus != null
					&& !appServerStatus.Succeeded()
					&& appServerStatus.InternalException is ConfigurationException)
				{
					// A ConfigurationException in the server readiness result marks the install as
					// not ready even though the database answers, and offers Repair.
					installStatusLabel.Text = rm.GetString(dbNotReady );
					
					// add info to install status boundboxs
                    openInstallStatus = true;
					ShowHideButton(initDBButton, false);
					ShowHideButton(repairDBButton, true);
				}
				else
				{
					// ASP.NET is properly configured - this isn't really possible since "db installed" == false
					// when the server isn't configured, so just hide the buttons.
					ShowHideButton(initDBButton, false);
					// Hiding both buttons here also leaves repairDBButton disabled, unless
					// enableHiddenFields is on; the checks below rely on that state.
					ShowHideButton(repairDBButton, false);
				}

				// Both the schema and the procedures must report updated for the install to count
				// as current.
				if (configDB.IsDatabaseUpdated && configDB.IsDatabaseProcUpdated)
				{
					// repairDBButton.Enabled here is the value ShowHideButton just set. With
					// enableHiddenFields on it is always true, so this block is skipped and the
					// status label is not set to OK.
					if (!repairDBButton.Enabled)
					{
						// Install is OK, but we're in maintenance mode now - many buttons are disabled
						if (configInfo.MaintenanceMode)
						{
                            // Maintenance mode keeps the status box open, so the administrator
                            // sees that many actions are off.
                            openInstallStatus = true;
							installStatusLabel.Text = rm.GetString("RES_DB_STATUS_OK_IN_MAINTENANCE");
						}
						else
						{
							// Install is OK
							installStatusLabel.Text = rm.GetString(dbOkay);
						}
					}
					
					// Update is hidden whenever both update checks pass, whatever the repair
					// state.
					ShowHideButton(updateButton, false);
				}
				else
				{
					// Done by the same rule as above, but this case is even more disabled.
					if (!repairDBButton.Enabled)
					{
						// Specify install is not updated
						installStatusLabel.Text = rm.GetString(dbNotUpdated);
						
						// add info to install status boundboxs
                        openInstallStatus = true;
						// Update is offered only when repair is not enabled. With
						// enableHiddenFields on, this whole block is skipped and Update keeps its
						// earlier state.
						ShowHideButton(updateButton, true);
					}
				}

                // The grid is refreshed only in the available branch. In the other branches,
                // Applications keeps whatever value view state restored.
                UpdateApplicationsGrid();
			}
			else
			{
				// Database is not available.
				installStatusLabel.Text = rm.GetString(dbNotReady );
				
				// add info to install status boundboxs
                openInstallStatus = true;
				// Installed but unreachable: the same not-ready display as the connection-string
				// case above.
				ShowHideButton(initDBButton, false);
				ShowHideButton(repairDBButton, true);
				ShowHideButton(updateButton, false);
			}

			// Set outside box text
			statusBoundboxHeader.ToolTip = installStatusLabel.Text;

			// set boundbox state
			if (openInstallStatus)
				js_data = statusBoundbox.JavaScript_openBox();
			else
				js_data = statusBoundbox.JavaScript_closeBox();


			// From here the status box's tooltip and open/close script follow the final label text
			// and openInstallStatus.
			Logger.LogVerbose("Status.aspx", "SetupPage {0}", "Done");
		}


        /// <summary>
        /// Setup javascript confirmation prompt messages.
        /// </summary>
        private void SetupJavaScriptConfirmMsgs()
        {
            // Each warning format takes the short application name as its argument. The results
            // are exposed through public fields so the markup can use them in confirm prompts.
            string strDeleteConfirm = String.Format(rm.GetString("RES_DELETE_WORKFLOWS_WARNING"), rm.GetString("BRANDING_WEB_APP_NAME_SHORT"));
            this.js_strDeleteConfirm = strDeleteConfirm;

            string strMaintenanceConfirm = String.Format(rm.GetString("RES_MAINTENANCE_WARNING"), rm.GetString("BRANDING_WEB_APP_NAME_SHORT"));
            this.js_strMaintenanceConfirm = strMaintenanceConfirm;

            string strRestartConfirm = String.Format(rm.GetString("RES_RESTART_WARNING"), rm.GetString("BRANDING_WEB_APP_NAME_SHORT"));
            this.js_strRestartConfirm = strRestartConfirm;
        }

        #endregion

        #region Web Form Designer generated code

        /// <summary>
        /// OnInit
        /// </summary>
        /// <param name="e"></param>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // Handlers are attached in OnInit on every request, before view state and postback
            // events are processed, so the events raised later in the lifecycle find them.
            base.Error += new EventHandler(this.Page_Error);
            initDBButton.Click += new EventHandler(this.initDBButton_Click);
            repairDBButton.Click += new EventHandler(this.repairDBButton_Click);
            updateButton.Click += new EventHandler(this.updateButton_Click);

            // The grid's edit, cancel and update commands come from the EditCommandColumn.
            // PreRender and ItemDataBound keep the status column's label and dropdown in step with
            // the edit row.
            pluginGrid.CancelCommand +=new DataGridCommandEventHandler(this.GridCancelCommand);
            pluginGrid.PreRender +=new EventHandler(this.GridPreRender);
            pluginGrid.EditCommand +=new DataGridCommandEventHandler(this.GridEditCommand);
            pluginGrid.UpdateCommand +=new DataGridCommandEventHandler(this.GridUpdateCommand);
            pluginGrid.ItemDataBound += new DataGridItemEventHandler(GridItemDataBound);

            wfCheckButton.Click += new EventHandler(this.wfCheckButton_Click);
            wfRepairButton.Click +=new EventHandler(this.wfRepairButton_Click);
            wfDeleteButton.Click +=new EventHandler(this.wfDeleteButton_Click);

            // Base initialization runs after the handlers are attached.
            base.OnInit(e);
        }
        
        /// <summary>
        /// Hooks Page_Load to the Load event; without it, Page_Load never runs.
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region Private Event Handlers

        /// <summary>
        /// Handle click of Install button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void initDBButton_Click( object sender, EventArgs e)
        {
            // Initializes the application server under the requester's Windows identity, then
            // rebuilds the page state.
            Logger.LogInfo("Status.aspx", "initDBButton_Click {0}", "Start");

            //Impersonate
            WindowsIdentity newId = (WindowsIdentity) this.Context.User.Identity;
            // Starts as null so the finally block undoes impersonation only if Impersonate
            // actually succeeded.
            WindowsImpersonationContext impersonatedUser = null;
            try
            {
                impersonatedUser = newId.Impersonate();

                // The value is read from session state with a cast and is null if the session has
                // no such entry.
                ConfigureUtils.InitAppServer((string)Session["MivaLixURL"]);

                // configDB is replaced with a new ConfigureDB, so the SetupPage call below queries
                // a new instance rather than the one used before initialization.
                configDB = new ConfigureDB();
            }
            finally
            {
                if (null != impersonatedUser)
                {
                    impersonatedUser.Undo();
                }
            }

            // Update page to represent new state.
            SetupPage();

            Logger.LogInfo("Status.aspx", "initDBButton_Click {0}", "Done");
        }

        /// <summary>
        /// Handle click of Repair button.  Repair causes data to be cleared from the database, but doesn't run the install logic.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void repairDBButton_Click( object sender, EventArgs e)
        {
            // Uses the same impersonation and refresh pattern as initDBButton_Click, but calls the
            // repair routine instead of initialization.
            Logger.LogInfo("Status.aspx", "repairDBButton_Click {0}", "Start");

            //Impersonate
            WindowsIdentity newId = (WindowsIdentity) this.Context.User.Identity;
            WindowsImpersonationContext impersonatedUser = null;
            try
            {
                impersonatedUser = newId.Impersonate();

                ConfigureUtils.RepairAppServer((string)Session["MivaLixURL"]);

                // As with initialization, configDB is replaced with a new instance before
                // SetupPage runs.
                configDB = new ConfigureDB();
            }
            finally
            {
                if (null != impersonatedUser)
                {
                    impersonatedUser.Undo();
                }
            }

            // Update page to represent new state.
            SetupPage();

            Logger.LogInfo("Status.aspx", "repairDBButton_Click {0}", "Done");
        }

        /// <summary>
        /// Handle click of Update button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void updateButton_Click( object sender, EventArgs e)
        {
            //Impersonate
            WindowsIdentity newId = (WindowsIdentity) this.Context.User.Identity;
            // UpdateDB runs under the requester's identity. Here configDB is not recreated, so
            // SetupPage queries the same instance afterwards.
            WindowsImpersonationContext impersonatedUser = newId.Impersonate();

            // Update database.
            configDB.UpdateDB();

            impersonatedUser.Undo();

            // Update page to represent new state.
            SetupPage();
        }

        /// <summary>
        /// Show/hide button - this differentiates between showing a button (but disabling it) versus hiding it completely.
        /// Hidden fields are always displayed and enabled regardless of state
        /// </summary>
        /// <param name="button"></param>
        /// <param name="show"></param>
        private void ShowHideButton(StyledButton button, bool show)
        {
            // Example: with show=false, enableHiddenFields=true and showHiddenFields=false, the
            // button ends up enabled but not visible. With show=true, both flags are ignored.
            button.Enabled = show || this.enableHiddenFields;
            button.Visible = show || this.showHiddenFields;
        }

        /// <summary>
        /// Handle change in Application selection combo box.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void availableList_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// An EditItemIndex of -1 means no row is in edit mode. Rebinding reloads Applications and
        /// redraws every row in read-only form.
        /// </summary>
        private void GridCancelCommand(Object source, DataGridCommandEventArgs e) 
        {
            pluginGrid.EditItemIndex = -1;
            UpdateApplicationsGrid();
        }

        private void GridEditCommand(Object source, DataGridCommandEventArgs e) 
        {                          
            // Selecting the same row lets GridPreRender still find this row through SelectedIndex
            // after an update clears EditItemIndex.
            pluginGrid.EditItemIndex = e.Item.ItemIndex;
            pluginGrid.SelectedIndex = e.Item.ItemIndex;
            UpdateApplicationsGrid();
        }

        private void GridUpdateCommand(Object source, DataGridCommandEventArgs e) 
        {
            // The row is found by the index of the row that raised the command, and the same index
            // is used into Applications below.
            TableRow EditRow = (TableRow)pluginGrid.Items[e.Item.ItemIndex];

            // Text box - get display name
            TextBox textbox = (TextBox)EditRow.Cells[DISPLAYNAME_INDEX].Controls[0];
            // In edit mode, a BoundColumn cell holds a TextBox as its first control. The name is
            // trimmed before validation, so surrounding spaces never count.
            string DisplayName = textbox.Text.Trim();

            // Drop Down - compute is enable
            DropDownList dropDown = (DropDownList)EditRow.Cells[ACTIVE_INDEX].FindControl("enabledDropdownList");
            // Selection 0 means enabled. Any other selection, including -1, is treated as
            // disabled.
            bool isEnable = (ENABLED_INDEX == dropDown.SelectedIndex);

            // Set DataBase with UI data
            bool displayNameFormatCheck = false; 
            // The uniqueness check runs only after the format passes; if the format fails, this
            // stays false.
            bool displayNameUniqueCheck = false;
            OpResult pubResult;
            
            //-- VALIDATION
            pubResult = configApps.ValidateDisplayNameFormat(DisplayName);
            if (pubResult.Succeeded())
            {
                // post name format validation - now check for duplicate
                displayNameUniqueCheck = configApps.ValidateUniqueDisplayName(DisplayName, Applications);
            }

            // The format result is read again here, so the check below needs both the format and
            // the uniqueness result to be true.
            displayNameFormatCheck = pubResult.Succeeded() ;
            //-- END OF VALIDATION

            if ((displayNameFormatCheck) && (displayNameUniqueCheck))
            {
                // Takes the ID and default service name from the view-state array at this row
                // index, so the array must still match the rows as bound.
                string appId = this.Applications[e.Item.ItemIndex].ApplicationID;
                string defaultServiceName = this.Applications[e.Item.ItemIndex].DefaultCustomServiceName;

                Logger.LogInfo("Status.aspx",
                    "User {0} is attempting to update custom service {1} ({2})",
                    this.Context.User.Identity.Name, defaultServiceName, appId
                    );

                // A failed Set is only logged. The row still leaves edit mode, and no validator
                // message is shown.
                pubResult = configApps.Set(appId, DisplayName, isEnable);
                if (pubResult.Succeeded() == true)
                {
                    Logger.LogInfo("Status.aspx",
                        "Application {0} has been updated by user {1}, enabled={2}, display at device {3}",
                        defaultServiceName, 
                        this.Context.User.Identity.Name,
                        isEnable.ToString(),
                        DisplayName
                        );
                }
                else
                {
                    Logger.LogError("Status.aspx",
                        "Error updating custom service {0} : {1}",
                        defaultServiceName, pubResult.LocalizedErrorMessage);
                }

                pluginGrid.EditItemIndex = -1;
            }
            else
            {
                // Marks the page invalid so the validation summary shows the message. SetupPage is
                // then run again to restore the status display.
                gridValidator.IsValid = false;
                // Example: a well-formed name that another application already uses gives
                // format=true and unique=false, which selects the unique-name message. A badly
                // formed name shows the localized message from the format check.
                if (displayNameFormatCheck && !displayNameUniqueCheck)
                {
                    // Request failed due to duplicate display name
                    gridValidator.ErrorMessage = rm.GetString("RES_EDIT_DATA_FIELD_UNIQUE_NAME_VALIDATOR");
                }
                else
                {
                    // Request failed for some other reason, format should be a user friendly error message
                    gridValidator.ErrorMessage = pubResult.LocalizedErrorMessage;
                }

                // When the database is available, SetupPage itself rebinds the grid, so the grid
                // is bound again just below.
                SetupPage();
            }

            // The grid is bound while EditItemIndex may still point at the edited row;
            // EditItemIndex is cleared only after this binding.
            UpdateApplicationsGrid();
           
            // Runs on both paths, after binding. GridPreRender then sees -1 and falls back to
            // SelectedIndex.
            pluginGrid.EditItemIndex = -1;
        }

        private void GridItemDataBound(Object sender, DataGridItemEventArgs e)
        {                        
            // The edit row and the selected row bind with other item types, so they are skipped
            // here; GridPreRender handles those rows instead.
            if ( (e.Item.ItemType == ListItemType.Item ) || (e.Item.ItemType == ListItemType.AlternatingItem) )
            {
                UpdateGridEnabledColumn(e.Item, e.Item.ItemIndex);
            }
        }

        private void UpdateGridEnabledColumn(DataGridItem iconGridItem, int index)
        {
            // DataGridItem derives from TableRow, which gives access to the row's cells.
            TableRow tr = (TableRow)iconGridItem;
            // ActionLabel '[+/-]'
            StyledLabel actionLabel=(StyledLabel)tr.Cells[ACTIVE_INDEX].FindControl("enabledLabel");
            // FindControl returns null when the status cell has no control with this ID, and then
            // the label step is skipped.
            if (actionLabel != null)
            {
                // The row being edited hides the read-only text and shows the dropdown below
                // instead.
                if (pluginGrid.EditItemIndex == index)
                {
                    actionLabel.Visible = false;
                }
                else
                {
                    actionLabel.Visible = true;
                    // index must be a valid position in Applications, which is true when the grid
                    // was bound from that same array.
                    if (Applications[index].Active)
                    {
                        ((Obrefen.Gardetra.WidgetsServerControls.WidgetWithSkin_Text)actionLabel).Text = rm.GetString("RES_ENABLED");
                    }
                    else
                    {
                        ((Obrefen.Gardetra.WidgetsServerControls.WidgetWithSkin_Text)actionLabel).Text = rm.GetString("RES_DISABLED");
                    }
                }
            }

            // ActionDropDownList ('[A/.L..]
            DropDownList actionDropDownList=(DropDownList)tr.Cells[ACTIVE_INDEX].FindControl("enabledDropdownList");
            if (actionDropDownList != null)
            {
                if (pluginGrid.EditItemIndex == index)
                {
                    actionDropDownList.Visible = true;
                    // The list is filled only while the dropdown has no selection. This way, a
                    // choice already made, or restored on postback, is not overwritten by the
                    // stored Active value.
                    if (actionDropDownList.SelectedIndex == -1)
                    {
                        actionDropDownList.DataSource = IsEnabledAnswerList;
                        actionDropDownList.DataBind();
                        if (Applications[index].Active)
                        {
                            actionDropDownList.SelectedIndex = ENABLED_INDEX;
                        }
                        else
                        {
                            actionDropDownList.SelectedIndex = DISABLED_INDEX;
                        }
                    }
                }
                else
                {
                    actionDropDownList.Visible = false;
                }
            }
        }

        /// <summary>
        /// Runs just before rendering, after every event handler, so it sees the final
        /// EditItemIndex and SelectedIndex.
        /// </summary>
        private void GridPreRender(Object sender, EventArgs e)
        {
            int EditIndex = pluginGrid.EditItemIndex;
            int SelectIndex = pluginGrid.SelectedIndex;

            // An edit row takes priority. Otherwise a selected row, for example the one just
            // updated, gets its status column refreshed.
            if (EditIndex > -1) 
            {                
                // Reset the EditCommand text box appearance
                TableRow EditRow = (TableRow)pluginGrid.Items[EditIndex];
                TextBox textbox = (TextBox)EditRow.Cells[DISPLAYNAME_INDEX].Controls[0];
                textbox.Width = Unit.Percentage(100);
                textbox.Height = Unit.Percentage(100);
                // Limits the display name entry to 36 characters in the browser.
                textbox.MaxLength = 36;
                textbox.CssClass = "bodyReg";
                textbox.ControlStyle.Font.Size = FontUnit.Smaller;

                // The edit row is not handled by GridItemDataBound, so its dropdown is filled and
                // shown here.
                UpdateGridEnabledColumn(pluginGrid.Items[EditIndex], EditIndex);
            }
            else if (SelectIndex > -1)
            {
                // A selected row binds as a selected item, not as a plain item, so its label text
                // is set here.
                UpdateGridEnabledColumn(pluginGrid.Items[SelectIndex], SelectIndex);
            }
        }

        /// <summary>
        /// Checks workflows under the requester's identity; the workflow helper is built with null
        /// credentials.
        /// </summary>
        private void wfCheckButton_Click(object sender, EventArgs e)
        {
            string mName = "Status_aspx.wfCheckButton_Click";
            Logger.LogInfo(mName, "Got Workflow test button click");

            //Impersonate
            WindowsIdentity newId = (WindowsIdentity)this.Context.User.Identity;
            WindowsImpersonationContext impersonatedUser = newId.Impersonate();
            ConfigureWorkflows workflows = new ConfigureWorkflows((ICredentials)null);
            OpResult wfResult = workflows.CheckAppWorkflows();
            impersonatedUser.Undo();

            // On failure, the workflow validator shows the localized message, and the log records
            // the inner exception's message.
            if (!wfResult.Succeeded())
            {
                Logger.LogError(mName, "Test of workflows found: {0}", wfResult.InternalException.Message);
                wfValidator.IsValid = false;
                wfValidator.ErrorMessage = wfResult.LocalizedErrorMessage;
            }
            Logger.LogInfo(mName, "Workflow test succeeded.");

            // Refresh page state.
            SetupPage();
        }

        /// <summary>
        /// Uses the same pattern as the check handler, but creates the application workflows.
        /// </summary>
        private void wfRepairButton_Click(object sender, EventArgs e)
        {
            // Bring workflows back into alignment with database metadata.
            string mName = "Status_aspx.wfRepairButton_Click";
            Logger.LogInfo(mName, "Got Workflow Repair button click");

            //Impersonate
            WindowsIdentity newId = (WindowsIdentity) this.Context.User.Identity;
            WindowsImpersonationContext impersonatedUser = newId.Impersonate();
            ConfigureWorkflows workflows = new ConfigureWorkflows((ICredentials)null);
            OpResult wfResult = workflows.CreateAppWorkflows();
            impersonatedUser.Undo();

            // Handle errors
            if (!wfResult.Succeeded())
            {
                // The log records the inner exception text, while the user sees the localized
                // message through the workflow validator.
                Logger.LogError(mName, "CreateAppWorkflows failed: {0}", wfResult.InternalException.Message);
                wfValidator.IsValid = false;
                wfValidator.ErrorMessage = wfResult.LocalizedErrorMessage;
            }
            Logger.LogInfo(mName, "Workflow Repair succeeded.");

            // Refresh page state.
            SetupPage();
        }

        /// <summary>
        /// Uses the same pattern as the check handler, but deletes the application workflows.
        /// </summary>
        private void wfDeleteButton_Click(object sender, EventArgs e)
        {
            string mName = "Status_aspx.wfDeleteButton_Click";
            Logger.LogInfo(mName, "Got Workflow delete button click");

            //Impersonate
            WindowsIdentity newId = (WindowsIdentity) this.Context.User.Identity;
            WindowsImpersonationContext impersonatedUser = newId.Impersonate();
            ConfigureWorkflows workflows = new ConfigureWorkflows((ICredentials)null);
            OpResult wfResult = workflows.DeleteAppWorkflows();
            impersonatedUser.Undo();

            if (!wfResult.Succeeded())
            {
                // The log records the inner exception text, while the user sees the localized
                // message through the workflow validator.
                Logger.LogError(mName, "DeleteAppWorkflows failed: {0}", wfResult.InternalException.Message);
                wfValidator.IsValid = false;
                wfValidator.ErrorMessage = wfResult.LocalizedErrorMessage;
            }
            Logger.LogInfo(mName, "Workflow Delete succeeded.");

            // Refresh page state.
            SetupPage();
        }

        /// <summary>
        /// Applications is assigned before DataBind, so the ItemDataBound handler reads the new
        /// list while rows are created.
        /// </summary>
        private void UpdateApplicationsGrid()
        {
            Applications = configApps.List(false);
            pluginGrid.DataBind();
        }

        /// <summary>
        /// Setup individual button display states.
        /// </summary>
        /// <param name="bInMaintenanceMode"></param>
        private void SetMaintenanceButtons(bool bInMaintenanceMode)
        {
            // Exactly one of start and stop is enabled at a time, and restart is enabled only
            // while maintenance mode is on.
            if (bInMaintenanceMode)
            {
                startMaintButton.Enabled = false;
                stopMaintButton.Enabled = true;
                resetAppButton.Enabled = true;
            }
            else
            {
                startMaintButton.Enabled = true;
                stopMaintButton.Enabled = false;                
                resetAppButton.Enabled = false;
            }
        }

        /// <summary>
        /// Handle click of the start maintenance mode button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void StartMaintButton_Click( object sender, EventArgs e)
        {
            // The mode is changed before SetupPage runs, so the status branch sees the new
            // maintenance flag.
            configInfo.MaintenanceMode = true;
            Logger.LogInfo("Status.aspx", "User {0} has started maintenance mode.", this.Context.User.Identity.Name);
            SetMaintenanceButtons(true);
            SetupPage();
        }

        /// <summary>
        /// Handle click of the stop maintenance mode button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void StopMaintButton_Click( object sender, EventArgs e)
        {
            // Clearing the flag before SetupPage lets the status return to plain OK, when the
            // install is otherwise healthy.
            configInfo.MaintenanceMode = false;
            Logger.LogInfo("Status.aspx", "User {0} has stopped maintenance mode.", this.Context.User.Identity.Name);
            SetMaintenanceButtons(false);
            SetupPage();
        }

        /// <summary>
        /// Button Click Event Handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ResetAppButton_Click( object sender, EventArgs e)
        {
            // ASP.NET unloads the application domain once the current requests finish, and the
            // application starts fresh on the next request.
            HttpRuntime.UnloadAppDomain();
        }
        #endregion
    }
}
