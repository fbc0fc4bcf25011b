/*
 * Lets an administrator list, add, sort, edit and delete named destinations, each tied to a
 * repository service and optionally to one custom service. On the first request Page_Load calls
 * LoadStrings, which localizes text and stores the service list in ViewState. It then calls
 * SetupPage, which stores the named locations in ViewState and binds the grid, or shows the
 * empty-state label. Each grid command changes the sort state, EditItemIndex or SelectedIndex and
 * then calls SetupPage, either reloading from the database or reusing the ViewState copy.
 * GridItemDataBound and GridPreRender then fill each row's labels, dropdowns and delete
 * confirmation, locating cells by the column index constants. The add button validates the form,
 * saves through configSvcs and reloads the grid.
 */
#region

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Security.Principal;
using Obrefen.Gardetra.WidgetsServerControls;
using Obrefen.MivaLix.PluginApp.ConfigurationLogic;
using Obrefen.MivaLix.PluginApp.Common;

#endregion

namespace Obrefen.MivaLix.PluginApp.Web {
#region Destinations

    /// <summary>
    /// UI page to configure destinations.
    /// </summary>
    public class Destinations : AdminBasePage {
        #region Shortcut page layout indices

        // The purpose of these various indexes is to assist locating UI elements on the page.
        // Need to keep these indexes up to date with any changes to page layout. 

        private const int NO_INDEX = 0;
        /// <summary>
        /// NO_INDEX and YES_INDEX are positions in typeDropdownList, which is bound from
        /// IsFileAnswerList in [no, yes] order, so "no" is 0 and "yes" is 1.
        /// </summary>
        private const int YES_INDEX = 1;
        /// <summary>
        /// These are column and cell positions in namedLocationGrid. LoadStrings casts columns to
        /// BoundColumn, TemplateColumn or EditCommandColumn by these positions, and the handlers
        /// read cells by them. Reordering the grid's columns without updating these constants
        /// therefore makes the casts throw or makes the code read the wrong cell.
        /// </summary>
        private const int NAME_INDEX = 0;
        private const int CUSTOM_SERVICE_NAME_INDEX = 1;
        private const int REPOSITORY_INDEX = 2;
        private const int DESTINATION_INDEX = 3;
        private const int TYPE_INDEX = 4;
        private const int EDIT_INDEX = 5;
        /// <summary>
        /// The cell at DELETE_INDEX is searched by FindControl for the "DeleteButtonId" link
        /// button.
        /// </summary>
        private const int DELETE_INDEX = 6;        
        #endregion
        #region Controls
        protected PageLayout_Body pageLayout_Body;
        protected PageLayout pageLayout;
        protected StyledLabel descriptionLabel;
        protected StyledLabel noLocationsLabel;
        protected PageLayout_Head pageLayout_Head;
        protected TextBox displayNameTextBox;
        protected StyledLabel displayNameLabel;
        protected StyledLabel serviceLabel;
        protected TextBox Textbox1;
        protected StyledLabel destinationLabel;
        protected StyledLabel exampleLabel;
        protected TextBox destinationTextbox;
        protected BoundBox_Body addBoundBoxBody;
        protected BoundBox addBoundbox;
        protected Spacer Spacer1;
        protected Spacer Spacer2;
        protected Spacer Spacer3;
        protected Spacer Spacer4;
        protected Spacer Spacer6;
        protected Spacer Spacer10;
        protected Spacer Spacer13;
        protected StyledButton addButton;
        protected StyledButton clearButton;
        protected ButtonContainer buttonContainer;
        protected ButtonContainer addButtonContainer;
        protected Spacer Spacer5;
        protected BoundBox_Head addBoundBoxHeader;
        protected StyledDropDownList servicesDropDown;
        protected CustomValidator displayNameValidator;
        protected StyledLabel fileLabel;
        protected StyledLabel documentLabel;
        protected Seperator separator1;
        protected BoundBox_Head gridBoundBoxHeader;
        protected BoundBox_Body gridBoundboxBody;
        protected BoundBox gridBoundBox;
        protected DataGrid namedLocationGrid;
        protected Spacer Spacer16;
        protected Spacer Spacer17;
        protected PageLayout_Foot pageLayout_Foot;
        protected Literal javaLiteral;
        protected ValidationSummary validationSummary;
        protected CustomValidator destinationValidator;
        protected CustomValidator gridValidator;
        protected StyledDropDownList typeDropdownList;
        protected CheckBox isFileCheckBox;
        protected StyledLabel exampleTextLabel;
        protected BoundBox_Body bodyScrollInner;
        protected StyledLabel titleLabel;
        protected Seperator Seperator2;
        protected BoundBox bodyScroll;

        /// <summary>
        /// Built from resource text only in LoadStrings, so it is filled only on the first,
        /// non-postback request.
        /// </summary>
        protected string dlgTitle;
        /// <summary>
        /// Reset to empty on every Page_Load. SetupPage sets it to the add box's open-box script
        /// only when there are no destinations to show.
        /// </summary>
        protected string js_data;

        // Configuration layer object instances. 
        protected ConfigureDestinations configDests     = new ConfigureDestinations(); 
        /// <summary>
        /// configSvcs supplies the service list and performs the saves and deletes of named
        /// locations, while configDests reads the named locations. Both are created anew for each
        /// request.
        /// </summary>
        protected ConfigureServices configSvcs          = new ConfigureServices(null); 
       
        // Controls from Multiple Services File
        protected ServiceDropDownList applicationDropDownList;
        protected StyledLabel selectApplicationsLabel;

        // UserControl for header
        protected Portal_Header adminHeader;


        /// <summary>
        /// Stored array of named locations formatted for display purpose.
        /// </summary>
        protected NamedLocationDisplayData[] NamedLocations {
            // This is null until SetupPage(true) stores a result. Handlers use a grid item's
            // ItemIndex directly as an index into this array, so its order must match the grid's
            // row order.
            get {
                return (NamedLocationDisplayData[]) ViewState["NamedLocations"];
            }
            set {
                ViewState["NamedLocations"] = value;
            }
        }

        /// <summary>
        /// Stored array of service data.
        /// </summary>
        protected ServiceData[] Services {
            // Set in LoadStrings and bound to servicesDropDown in the same order. The add handler
            // and the dropdown change handler therefore use the dropdown's SelectedIndex as an
            // index into this array.
            get {
                return (ServiceData[]) ViewState["Services"];
            }
            set {
                ViewState["Services"] = value;
            }
        }

        /// <summary>
        /// Keep track of "all services" text, since there can be more than one service
        /// with displayname "all services," (e.g. "(Advanced) All Services")
        /// The database code replaces <All Services> with this string in NamedLocationX views.
        /// </summary>
        protected string AllApplicationsString {
            // Created lazily: the first read fetches the resource string and stores it through the
            // setter, so later postbacks reuse the ViewState value. It is passed to
            // GetNamedLocations on every reload.
            get {
                if (ViewState["AllApplicationsString"] == null) {
                    AllApplicationsString = rm.GetString("RES_ALL_CUSTOM_SERVICES");
                }

                return (string)ViewState["AllApplicationsString"];
            }
            set {
                ViewState["AllApplicationsString"] = value;
            }
        }

        /// <summary>
        /// Get or set the order column
        /// </summary>
        protected string SortOrderColumn {
            // Falls back to "DisplayName" when no sort column has been stored yet.
            get {
                if (ViewState["SortOrderColumn"] == null) {
                    return "DisplayName";
                }

                return (string)ViewState["SortOrderColumn"];
            }
            set {
                ViewState["SortOrderColumn"] = value;
            }
        }

        /// <summary>
        /// get or set the sort order
        /// </summary>
        protected bool SortAscending {
            // Falls back to ascending when no direction has been stored yet.
            get {
                if (ViewState["SortAscending"] == null) {
                    return true;
                }

                return (bool)ViewState["SortAscending"];
            }
            set {
                ViewState["SortAscending"] = value;
            }
        }

        /// <summary>
        /// yes and no lists for the is uri grid column
        /// </summary>
        protected string[] IsFileAnswerList {
            // Built on first read and cached in ViewState. Index 0 is the "no" text and index 1
            // the "yes" text, matching NO_INDEX and YES_INDEX. It has no setter.
            get {
                if (ViewState["IsFileAnswerList"] == null) {
                    ViewState["IsFileAnswerList"] = new[] {rm.GetString("RES_NO"), rm.GetString("RES_YES")};
                }

                return (string[])ViewState["IsFileAnswerList"];
            }
        }

        #endregion
        #region Private Methods
        /// <summary>
        /// Load localized string resources
        /// </summary>
        private void LoadStrings() {
            // Page title.
            titleLabel.Text = rm.GetString("RES_NAME_DESTINATIONS");
            // The page title is a resource template filled with the long application name and the
            // title label's text.
            dlgTitle = dlgTitle = String.Format(rm.GetString("RES_PAGE_TITLE"), rm.GetString("BRANDING_WEB_APP_NAME_LONG"), titleLabel.Text);

            // Shortcuts body.
            descriptionLabel.Text = rm.GetString("RES_DESTINATIONS_DESC");
            noLocationsLabel.Text = rm.GetString("RES_NO_DESTINATIONS_WARN");

            // New shortcut box.
            displayNameValidator.Text = rm.GetString("RES_VALIDATION_ERROR_MARKER");
            destinationValidator.Text = rm.GetString("RES_VALIDATION_ERROR_MARKER");
            addBoundBoxHeader.Text = rm.GetString("RES_DESTINATION_ADD");
            addBoundBoxHeader.ToolTip = rm.GetString("RES_ADD_SHORTCUT_TOOLTIP");
            displayNameLabel.Text = rm.GetString("RES_NAME");
            displayNameLabel.ToolTip = rm.GetString("RES_ADD_NAME_TOOLTIP");

            // For multiple services
            selectApplicationsLabel.Text = rm.GetString("RES_CUSTOM_SERVICE");
            selectApplicationsLabel.ToolTip = rm.GetString("RES_CUSTOM_SERVICE_DISPLAYNAME");

            // Get services
            Services = configSvcs.GetServices(true);
            servicesDropDown.DataSource = Services;
            servicesDropDown.DataTextField = "DisplayName";
            servicesDropDown.DataBind();

            serviceLabel.Text = rm.GetString("RES_SERVICE");
            serviceLabel.ToolTip = rm.GetString("RES_ADD_SERVICE_TOOLTIP");
            destinationLabel.Text = rm.GetString("RES_DESTINATION");
            destinationLabel.ToolTip = rm.GetString("RES_ADD_DESTINATION_TOOLTIP");
            exampleLabel.Text = rm.GetString("RES_EXAMPLE");
            int index = 0;
            // After DataBind, a non-empty list reports index 0 when nothing is chosen.
            // SelectedIndex is -1 only when there are no services, and in that case the example
            // text is left unset.
            if (servicesDropDown.SelectedIndex > -1) {
                index = servicesDropDown.SelectedIndex;
                exampleTextLabel.Text = Services[index].DisplayExampleURI;
            }

            fileLabel.Text = rm.GetString("RES_IS_FILE");
            addButton.Text = rm.GetString("RES_ADD");
            clearButton.Text = rm.GetString("RES_CLEAR");

            // Shortcut grid.
            gridBoundBoxHeader.Text = rm.GetString("RES_DESTINATIONS");

            // Each cast assumes the column type at that position. For example, a TemplateColumn at
            // NAME_INDEX would throw an InvalidCastException here.
            BoundColumn col = (BoundColumn) namedLocationGrid.Columns[NAME_INDEX];
            col.HeaderText = rm.GetString("RES_NAME");

            TemplateColumn templatecol = (TemplateColumn) namedLocationGrid.Columns[CUSTOM_SERVICE_NAME_INDEX];
            templatecol.HeaderText = rm.GetString("RES_CUSTOM_SERVICE_DISPLAYNAME");

            col = (BoundColumn) namedLocationGrid.Columns[REPOSITORY_INDEX];
            col.HeaderText = rm.GetString("RES_SERVICE");

            col = (BoundColumn) namedLocationGrid.Columns[DESTINATION_INDEX];
            col.HeaderText = rm.GetString("RES_DESTINATION");

            templatecol = (TemplateColumn) namedLocationGrid.Columns[TYPE_INDEX];
            templatecol.HeaderText = rm.GetString("RES_IS_FILE");


            // The edit, update and cancel link texts of the grid's edit column.
            EditCommandColumn editcol = (EditCommandColumn) namedLocationGrid.Columns[EDIT_INDEX];
            editcol.CancelText = rm.GetString("RES_CANCEL");
            editcol.EditText = rm.GetString("RES_EDIT");
            editcol.UpdateText = rm.GetString("RES_UPDATE");

            pageLayout_Foot.Text = rm.GetString("RES_COPYRIGHT");
        }

        /// <summary>
        /// Entry point after constructor
        /// </summary>
        private void Page_Load(object sender, EventArgs e) {
            // Cleared on every request so the open-box script is emitted only when the current
            // SetupPage call finds no destinations.
            js_data = String.Empty;

            // Set up page once on load.
            if (!this.IsPostBack) {

                // All of this setup runs on the first request only. Postbacks rely on ViewState
                // for the localized text, Services and NamedLocations.
                WebAppUtils.ConfigPageAppStateCheck(this);

                LoadStrings();
                // Marks the destinations button in the shared header as the current section.
                adminHeader.DisplayDestButtonSelected();

                // Display inactive as well as active apps
                applicationDropDownList.ActiveOnly = false;
                
                // ActiveOnly is set before SetupPage so that it is already in place when the page
                // is set up.
                SetupPage(true);
            }
        }

        /// <summary>
        /// Set up grid datasource, manage header display, etc.
        /// </summary>
        /// <param name="a_bGetData">True to reload data from database, false to use cached data</param>
        private void SetupPage(bool a_bGetData) {
            // When the database is unavailable, this exception propagates out of the calling
            // handler. The page's Error event is wired to Page_Error in InitializeComponent.
            if (!configDB.IsDatabaseAvailable) {
                throw new ConfigurationException(rm.GetString("RES_DATABASE_IS_NOT_AVAILABLE"));
            }
            
            // Get named location data.
            if (a_bGetData) {
                // A true argument reloads with the current sort column and direction. A false
                // argument reuses the ViewState copy, as the edit, cancel and failed-update paths
                // do, so that only the row mode changes.
                this.NamedLocations = configDests.GetNamedLocations(this.AllApplicationsString,
                                                                this.SortOrderColumn, this.SortAscending);
            }

            // A null result and an empty array are treated the same way: the grid is hidden, the
            // warning label is shown and the add box is scripted to open.
            if (this.NamedLocations == null) {
                noLocationsLabel.Visible = true;
                gridBoundBoxHeader.Visible = false;
                gridBoundBox.Visible = false;
                namedLocationGrid.Visible = false;
                js_data = addBoundbox.JavaScript_openBox(); 
            } else {
                if (this.NamedLocations.Length == 0) {
                    noLocationsLabel.Visible = true;
                    gridBoundBoxHeader.Visible = false;
                    gridBoundBox.Visible = false;
                    namedLocationGrid.Visible = false;
                    js_data = addBoundbox.JavaScript_openBox();
                } else {
                    noLocationsLabel.Visible = false;
                    gridBoundBoxHeader.Visible = true;
                    gridBoundBox.Visible = true;
                    namedLocationGrid.Visible = true;
                    // Binding raises GridItemDataBound for each row, which fills the read-only
                    // labels and the delete confirmations.
                    namedLocationGrid.DataBind();
                }
            }

            return;
        }
        #endregion
        #region Event Handlers
        /// <summary>
        /// Setup page events.
        /// </summary>
        override protected void OnInit(EventArgs e) {
            // Handlers, including Load, are attached before base.OnInit so that they are
            // registered before the page raises those events.
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Setup page events.
        /// </summary>
        private void InitializeComponent() {
            this.namedLocationGrid.CancelCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.GridCancelCommand);
            this.namedLocationGrid.PreRender += new EventHandler(this.GridPreRender);
            this.namedLocationGrid.EditCommand += new DataGridCommandEventHandler(this.GridEditCommand);
            this.namedLocationGrid.SortCommand += new DataGridSortCommandEventHandler(this.SortGrid);
            this.namedLocationGrid.UpdateCommand += new DataGridCommandEventHandler(this.GridUpdateCommand);
            this.namedLocationGrid.DeleteCommand += new DataGridCommandEventHandler(this.GridDeleteCommand);
            this.namedLocationGrid.ItemDataBound += new DataGridItemEventHandler(GridItemDataBound);
            this.servicesDropDown.SelectedIndexChanged += new EventHandler(OnServicesDropDownListSelectIndexChanged);
            this.Error += new EventHandler(Page_Error);
            this.Load += new EventHandler(Page_Load);
        }

        #region Grid Event Handlers

        /// <summary>
        /// User clicked a sort link on the grid header
        /// </summary>
        private void SortGrid(Object source, DataGridSortCommandEventArgs e) {
            // A case-insensitive match on the current column toggles the direction; a new column
            // starts ascending. For example, with DisplayName ascending, clicking DisplayName
            // sorts descending, while clicking Destination sorts by Destination ascending.
            if (String.Compare(SortOrderColumn, e.SortExpression, true) == 0) {
                SortAscending = !SortAscending;
            } else {
                SortOrderColumn = e.SortExpression;
                SortAscending = true;
            }
            // Reloads because the sorting is done by GetNamedLocations, not by the grid.
            SetupPage(true);
        }

        /// <summary>
        /// User clicked Edit button on grid item.
        /// </summary>
        private void GridEditCommand(object source, DataGridCommandEventArgs e) {
            // The row is both edited and selected. SetupPage(false) then rebinds from the cached
            // array so the row switches to its edit template without a database round trip.
            namedLocationGrid.EditItemIndex = e.Item.ItemIndex;
            namedLocationGrid.SelectedIndex = e.Item.ItemIndex;
            SetupPage(false);
        }
        
        /// <summary>
        /// User clicked Cancel button on grid item.
        /// </summary>
        private void GridCancelCommand(object source, DataGridCommandEventArgs e) {
            // Leaves edit mode but keeps SelectedIndex, so GridPreRender takes its selected-row
            // branch for this row on the next render.
            namedLocationGrid.EditItemIndex = (-1);
            SetupPage(false);
        }

        /// <summary>
        /// User clicked Update button on grid item.
        /// </summary>
        private void GridUpdateCommand(object source, DataGridCommandEventArgs e) {
            TableRow row = (TableRow) namedLocationGrid.Items[e.Item.ItemIndex];
            // In edit mode the bound destination cell's first control is the generated TextBox.
            TextBox destinationtextbox = (TextBox) row.Cells[DESTINATION_INDEX].Controls[0];
            string strDestination = destinationtextbox.Text.Trim();

            // Get selected is folder yes/no
            DropDownList yesnodemand = (DropDownList)((TableCell)((TableRow)namedLocationGrid.Items[e.Item.ItemIndex]).Cells[TYPE_INDEX]).FindControl("typeDropdownList");
            // True only when the row's dropdown text matches the localized "yes" text, compared
            // case-insensitively. If the dropdown is missing, the value stays false. It is passed
            // as the is-file flag to both validation and save.
            bool isFolderResource = false;
            if (yesnodemand != null && (string.Compare(rm.GetString("RES_YES"), yesnodemand.SelectedItem.Text, true) == 0)) {
                isFolderResource = true;
            }

            // Get selected custom service
            string customServiceID = null;
            ServiceDropDownList serviceDropDownList = (ServiceDropDownList)((TableCell)((TableRow)namedLocationGrid.Items[e.Item.ItemIndex]).Cells[CUSTOM_SERVICE_NAME_INDEX]).FindControl("gridServiceDropdownList");
            // customServiceID stays null when the dropdown is missing or set to all services. A
            // null value selects the SetNamedLocation overload that takes no custom service ID.
            if (serviceDropDownList != null && !(serviceDropDownList.AllServicesSelected()))
            {
                customServiceID = serviceDropDownList.GetSelectedServiceID();
            }

            // On failure, ValidateDestination fills gridValidator's message and the else branch
            // keeps the row in edit mode using cached data.
            if (ValidateDestination(strDestination, gridValidator, isFolderResource)) {
                // The destination is identified by its cached display name and service ID. Only
                // the destination text, the is-file flag and the custom service are taken from the
                // edited row.
                string destinationName = ((NamedLocationData)NamedLocations[e.Item.ItemIndex]).DisplayName;
                string serviceID = ((NamedLocationData)NamedLocations[e.Item.ItemIndex]).ServiceID;

                // Any exception from the save is logged. The code after the try block still leaves
                // edit mode and reloads from the database either way.
                try {
                    Logger.LogInfo("Destinations.aspx", "User {0} is attempting to add/update destination {1}",
                        new string[] { this.Context.User.Identity.Name, destinationName });

                    if (customServiceID == null)
                    {
                        configSvcs.SetNamedLocation(destinationName, serviceID, strDestination, isFolderResource);
                    }
                    else
                    {
                        configSvcs.SetNamedLocation(destinationName, serviceID, strDestination, isFolderResource, customServiceID);
                    }

                    Logger.LogInfo("Destinations.aspx", "Destination {0} has been added/updated by user {1}",
                        new string[] { destinationName, this.Context.User.Identity.Name });
                   
                } catch (Exception save_ex) {
                    Logger.LogError("Destinations.aspx", "Error adding/updating destination {0} : {1}",
                        new string[] { destinationName, save_ex.Message });
                }

                // Exits edit mode before the reload so the refreshed grid shows every row
                // read-only.
                namedLocationGrid.EditItemIndex = (-1);
                SetupPage(true);
            } else {
                SetupPage(false);
            }
        }

        /// <summary>
        /// Manipulate data in grid, hide or show UI controls, etc.
        /// </summary>
        private void GridItemDataBound(object sender, DataGridItemEventArgs e) {
            // Only plain and alternating rows are handled here. Edit and selected rows have their
            // own ListItemType values and are filled instead by GridPreRender.
            if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem)) {
                LinkButton delButton = (LinkButton)((TableCell)((TableRow)e.Item).Cells[DELETE_INDEX])
                    .FindControl("DeleteButtonId");

                // The delete link may be absent from a row's template, so it is changed only when
                // found.
                if (delButton != null) {
                    UpdateDeleteButton(delButton, e.Item);
                }

                // Both helpers index NamedLocations by ItemIndex, so the cached array must already
                // hold the data the grid was bound to.
                UpdateGridIsURI(e.Item, e.Item.ItemIndex);
                UpdateGridApplicationName(e.Item, e.Item.ItemIndex);
            }
        }

        /// <summary>
        /// User clicked Delete button on grid item.
        /// </summary>
        private void GridDeleteCommand(object source, DataGridCommandEventArgs e) {
            // Deletion is keyed by the cached display name together with the service ID, matching
            // how updates identify a destination.
            string displayName = ((NamedLocationData)NamedLocations[e.Item.ItemIndex]).DisplayName;
            string serviceID = ((NamedLocationData)NamedLocations[e.Item.ItemIndex]).ServiceID;

            Logger.LogInfo("Destinations.aspx", "User {0} is attempting to delete destination {1}",
                new string[] { this.Context.User.Identity.Name, displayName });

            // Failures come back in the returned OpResult rather than as an exception.
            OpResult status = configSvcs.DeleteNamedLocations(displayName, serviceID);
            if (status.Succeeded()) {
                Logger.LogInfo("Destinations.aspx", "Destination {0} has been deleted by user {1}",
                    new string[] { displayName, this.Context.User.Identity.Name });
            } else {
                // Logs the inner exception's message, or "Unknown Error" when there is none.
                Logger.LogError("Destinations.aspx", "Error deleting destination {0} : {1}",
                    new string[] { displayName,
                    status.InternalException == null ? "Unknown Error" : status.InternalException.Message });

                // The validation summary shows the formatted failure text followed, on a new line,
                // by the localized error from the result.
                gridValidator.IsValid = false;
                gridValidator.ErrorMessage = String.Format(rm.GetString("ERROR_DELETING_SHORTCUT"), displayName);
                gridValidator.ErrorMessage += Environment.NewLine + status.LocalizedErrorMessage;
            }
           
            // Change EditItemIndex if the deleted item has a lower index value.
            if (namedLocationGrid.EditItemIndex == e.Item.ItemIndex) {
                namedLocationGrid.EditItemIndex = -1;
            }
            else if (namedLocationGrid.EditItemIndex > e.Item.ItemIndex)
            {
                namedLocationGrid.EditItemIndex -= 1;
            }
            // Clears the selection so that no row is handled by GridPreRender's selected branch.
            namedLocationGrid.SelectedIndex = -1;

            // Reloads so the grid reflects the delete.
            SetupPage(true);
        }

        /// <summary>
        /// Renders grid view. 
        /// Responsible for altering behavior and style to match UI.
        /// </summary>
        private void GridPreRender(object sender, EventArgs e) {
            // Runs after all postback events, so these are the final edit and selected indexes for
            // this request.
            int editItemIndex = namedLocationGrid.EditItemIndex;
            int selectedIndex = namedLocationGrid.SelectedIndex;

            // Edit mode takes priority; a row that is both edited and selected takes this branch
            // only.
            if (editItemIndex > -1) {
                // Disable Delete link while update is in progress.
                LinkButton delButton = (LinkButton) ((TableCell) ((TableRow) namedLocationGrid.Items[editItemIndex])
                                                                     .Cells[DELETE_INDEX]).FindControl("DeleteButtonId");
                // The edited row's delete link is relabelled and disabled until the edit is
                // updated or cancelled.
                if (delButton != null) {
                    delButton.Text = rm.GetString("RES_DELETE_LABEL");
                    delButton.Enabled = false;
                }

                // Change style on edit shortcuts field.
                TextBox field = (TextBox) ((TableCell) ((TableRow) namedLocationGrid.Items[editItemIndex])
                                                           .Cells[DESTINATION_INDEX]).Controls[0];
                // The generated edit box is stretched to fill its cell, allows up to 5000
                // characters and uses the page's body text style.
                field.Width = Unit.Percentage(100);
                field.Height = Unit.Percentage(100);
                field.MaxLength = 5000;
                field.CssClass = "bodyReg";
                field.ControlStyle.Font.Size = FontUnit.Smaller;

                // Update is_file selection to match item being edited
                UpdateGridIsURI(namedLocationGrid.Items[editItemIndex], editItemIndex);

                // Update application selection to match item being edited
                UpdateGridApplicationName(namedLocationGrid.Items[editItemIndex], editItemIndex);
            } else if (selectedIndex > -1) {
                // Setup delete confirmation 
                LinkButton delButton = (LinkButton)((TableCell)((TableRow)namedLocationGrid.Items[selectedIndex])
                    .Cells[DELETE_INDEX]).FindControl("DeleteButtonId");
                // The selected row is skipped by GridItemDataBound, so its delete confirmation,
                // is-file label and service label are filled here instead.
                if (delButton != null) {
                    UpdateDeleteButton(delButton, namedLocationGrid.Items[selectedIndex]);
                }
                UpdateGridIsURI(namedLocationGrid.Items[selectedIndex], selectedIndex);

                // Update application selection to match item being edited
                UpdateGridApplicationName(namedLocationGrid.Items[selectedIndex], selectedIndex);
            }
        }

        /// <summary>
        /// Update delete button to match UI design.
        /// </summary>
        /// <param name="delButton">Delete button in named location item</param>
        /// <param name="gridItem">Which grid item</param>
        private void UpdateDeleteButton(LinkButton delButton, DataGridItem gridItem) {
            // Element style change.
            delButton.Text = rm.GetString("RES_DELETE_LABEL");
            // Add confirmation on delete button.
            string confirmationText = HttpUtility.JavaScriptStringEncode(String.Format(rm.GetString("RES_DELETE_DESTINATION_CONFIRM"),
                ((TableRow)gridItem).Cells[NAME_INDEX].Text));
            
            // The row's name cell text is encoded for and placed inside a double-quoted JavaScript
            // string argument of getdeleteconfirm.
            string confirmation = string.Format("return getdeleteconfirm(\"{0}\");",
                confirmationText);

            // The click handler returns the result of getdeleteconfirm, so a false return cancels
            // the link's postback. The row's name cell text is formatted into the resource
            // template and then JavaScript-string encoded before being embedded.
            delButton.Attributes.Add("onclick", confirmation);
        }

        /// <summary>
        /// Switch grid item to edit state.
        /// </summary>
        /// <param name="gridItem">grid item to modify</param>
        /// <param name="item_index">grid item's index</param>
        private void UpdateGridIsURI(DataGridItem gridItem, int item_index) {
            // Update StyledLabel.
            StyledLabel type_label =
                (StyledLabel) ((TableCell) ((TableRow) gridItem).Cells[TYPE_INDEX]).FindControl("isFileAnswerLabel");

            // Read-only rows show the label as yes or no from the cached IsFile flag; the edit row
            // hides it.
            if (type_label != null) {
                if (namedLocationGrid.EditItemIndex == item_index) {
                    // Is in edit mode, hide.
                    type_label.Visible = false;
                } else {
                    type_label.Visible = true;

                    // Update value.
                    if (((NamedLocationData)NamedLocations[item_index]).IsFile) {
                        type_label.Text = this.rm.GetString("RES_YES");
                    } else {
                        type_label.Text = this.rm.GetString("RES_NO");
                    }
                }
            }

            // Update DropDownList.
            DropDownList yesnodemand =
                (DropDownList)((TableCell)((TableRow)gridItem).Cells[TYPE_INDEX]).FindControl("typeDropdownList");

            // Only the edit row shows the dropdown. It is bound only while SelectedIndex is -1,
            // which means the list is still empty. On a postback the items restored from view
            // state keep the user's choice instead of being reset. For example, a cached IsFile of
            // true selects index 1.
            if (yesnodemand != null) {
                if (namedLocationGrid.EditItemIndex == item_index) {
                    yesnodemand.Visible = true;
                    // Data binding if not a postback.
                    if (yesnodemand.SelectedIndex == -1) {
                        yesnodemand.DataSource = this.IsFileAnswerList;
                        yesnodemand.DataBind();

                        if (((NamedLocationData)NamedLocations[item_index]).IsFile) {
                            yesnodemand.SelectedIndex = YES_INDEX;
                        } else {
                            yesnodemand.SelectedIndex = NO_INDEX;
                        }
                    }
                } else {
                    // Hidden on every row except the one being edited.
                    yesnodemand.Visible = false;
                }
            }
        }

        /// <summary>
        /// Switch grid item to edit state.
        /// </summary>
        /// <param name="gridItem">grid item to modify</param>
        /// <param name="item_index">grid item's index</param>
        private void UpdateGridApplicationName(DataGridItem gridItem, int item_index) {
            // Update StyledLabel.
            StyledLabel name_label =
                (StyledLabel) ((TableCell) ((TableRow) gridItem).Cells[CUSTOM_SERVICE_NAME_INDEX]).FindControl("applicationNameLabel");

            // Read-only rows show the cached application name; the edit row hides the label in
            // favour of the dropdown.
            if (name_label != null) {
                if (namedLocationGrid.EditItemIndex == item_index) {
                    // Is in edit mode, hide.
                    name_label.Visible = false;
                } else {
                    name_label.Visible = true;

                    // Update value.
                    name_label.Text = NamedLocations[item_index].ApplicationName;
                }
            }

            // Update ServiceDropDownList.
            ServiceDropDownList serviceList =
                (ServiceDropDownList)((TableCell)((TableRow)gridItem).Cells[CUSTOM_SERVICE_NAME_INDEX]).FindControl("gridServiceDropdownList");

            // The edit row's list is rebound with inactive services included and then set to the
            // row's cached application name by calling Select.
            if (serviceList != null) {
                if (namedLocationGrid.EditItemIndex == item_index) {
                    serviceList.Visible = true;
                    serviceList.ActiveOnly = false;
                    serviceList.BindData();
                    serviceList.Select(NamedLocations[item_index].ApplicationName);
                } else {
                    serviceList.Visible = false;
                }
            }
        }

        #endregion

        /// <summary>
        /// Handler for add/create button clicked event. 
        /// </summary>
        /// <param name="source">The sender</param>
        /// <param name="e">EventArgs</param>
        protected void OnClickAddDestination(Object source, EventArgs e) {
            // Both validations run before either result is checked, so both validators can show
            // their messages at once.
            bool bDisplayNameValid = ValidateDisplayName();

            // Check destination.
            bool bDestinationValid = ValidateDestination(destinationTextbox.Text.Trim(), 
                destinationValidator, isFileCheckBox.Checked);

            if (bDisplayNameValid) {
                if (bDestinationValid) {
                    // Save shortcut.
                    OpResult status = new OpResult();
                    // The repository service ID is taken from the cached Services array at the
                    // dropdown's index, which relies on the dropdown being bound from that same
                    // array.
                    string selectedServiceId = Services[servicesDropDown.SelectedIndex].ServiceID;

                    // Choosing all services calls the overload without a custom service ID;
                    // otherwise the chosen service's ID is passed.
                    if (applicationDropDownList.AllServicesSelected()) {
                        // Destination applies to all custom services.
                        status = configSvcs.SetNamedLocation(displayNameTextBox.Text.Trim(),
                            selectedServiceId, destinationTextbox.Text.Trim(), isFileCheckBox.Checked);
                    }
                    else {
                        // Destination applies to a single custom service, pass the
                        // application id selected from the dropdownlist to the method.
                        status = configSvcs.SetNamedLocation(displayNameTextBox.Text.Trim(),
                            selectedServiceId, destinationTextbox.Text.Trim(), isFileCheckBox.Checked,
                            applicationDropDownList.GetSelectedServiceID());
                    }
                    
                    // On success the form is cleared and the grid is reloaded so the new
                    // destination appears.
                    if (status.Succeeded()) {
                        // Clean up.
                        displayNameTextBox.Text = String.Empty;
                        destinationTextbox.Text = String.Empty;
                        isFileCheckBox.Checked = false;

                        SetupPage(true);
                    } else {
                        // On failure both validators are marked invalid. The detailed localized
                        // message is shown only for ConfigurationException or DBException; for any
                        // other error the destination message stays empty.
                        displayNameValidator.IsValid = false;
                        destinationValidator.IsValid = false;
                        displayNameValidator.ErrorMessage = rm.GetString("RES_ERROR_ADDING_DESTINATION");
                        destinationValidator.ErrorMessage = String.Empty;

                        if (status.InternalException is ConfigurationException ||
                            status.InternalException is DBException) {
                            destinationValidator.ErrorMessage = status.LocalizedErrorMessage;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Repository dropdown list index changed callback.
        /// </summary>
        /// <param name="source">Sender</param>
        /// <param name="e">EventArgs</param>
        protected void OnServicesDropDownListSelectIndexChanged(Object source, EventArgs e) {
            // Falls back to the first service when nothing is selected. Services comes from
            // ViewState, since it was cached on the first request.
            int index = 0;
            if (servicesDropDown.SelectedIndex > -1) {
                index = servicesDropDown.SelectedIndex;
            }
            exampleTextLabel.Text = Services[index].DisplayExampleURI;
        }

        /// <summary>
        /// Perform validations on a display name.
        /// </summary>
        /// <returns>true if the displayname is valid, false otherwise</returns>
        private bool ValidateDisplayName() {
            // A name that is empty after trimming, such as "   ", is rejected. Otherwise the
            // validator's current IsValid state is returned unchanged.
            string displayName = displayNameTextBox.Text.Trim();

            if (displayName == string.Empty) {
                displayNameValidator.IsValid = false;
                displayNameValidator.ErrorMessage = rm.GetString("RES_NO_DESTINATION_NAME");
            }

            return displayNameValidator.IsValid;
        }

        /// <summary>
        /// Perform destination validations for named destination.
        /// </summary>
        /// <param name="a_strDestination">destination to validate</param>
        /// <param name="a_validator">MivaLix destination validator</param>
        /// <param name="a_bCheckDocumentSupported">whether to check whether documents are supported</param>
        /// <returns>true for valid destination</returns>
        private bool ValidateDestination(string a_strDestination, CustomValidator a_validator,
            bool a_bCheckDocumentSupported) {
            // Validation rules are delegated to the static ConfigureDestinations check. This
            // method maps each failing status to a localized message on the given validator, and
            // any status not listed in the switch is treated as valid.
            ConfigureDestinations.DestinationValidationStatus status =
                ConfigureDestinations.ValidateDestination(a_strDestination, a_bCheckDocumentSupported);

            switch (status) {
                default:
                    a_validator.IsValid = true;
                    break;

                case ConfigureDestinations.DestinationValidationStatus.EMPTY:
                    a_validator.IsValid = false;
                    a_validator.ErrorMessage = rm.GetString("RES_VALIDATION_NO_DESTINATION");
                    break;

                case ConfigureDestinations.DestinationValidationStatus.INVALID_URI:
                    a_validator.IsValid = false;
                    a_validator.ErrorMessage = rm.GetString("RES_VALIDATION_INVALID_URI");
                    break;

                case ConfigureDestinations.DestinationValidationStatus.UNSUPPORTED_DOCUMENT_TYPE:
                    a_validator.IsValid = false;
                    a_validator.ErrorMessage = rm.GetString("RES_VALIDATION_UNSUPPORTED_FILE_TYPE");
                    break;
            }

            // The same validator that received the message also carries the result, so callers and
            // the validation summary both see it.
            return a_validator.IsValid;
        }
        #endregion
    }
    #endregion
}
