/*
 * Drives an admin page that registers services on devices, shows and searches existing
 * registrations, and edits a stored server URL. Most handlers end by calling SetupPage, which
 * reloads the registrations grid and, while device input is not manual, refreshes the
 * discovered-devices grid through UpdateDevicesGrid. State that must survive postbacks lives in
 * ViewState-backed properties: device list, registrations, sort column and direction, search
 * flags, checked devices and the admin password. Page_Load therefore loads strings and data only
 * on the first request. Device operations first obtain a NetworkCredential from
 * ValidateAndGetNetworkCredentials, then call configDeviceReg, and report failures through
 * CustomValidator messages.
 */
using System;
using System.Net;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;

using Obrefen.Gardetra.WidgetsServerControls;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.ConfigurationLogic;

namespace Obrefen.MivaLix.PluginApp.Web
{
    /// <summary>
    /// Device registration page.
    /// </summary>
    public class Devices : AdminBasePage
    {
        //
        // Delete Button is the last item in the grid - it has an index of 5.
        // 
        private const int REGISTRATIONS_DEVICE_NAME_INDEX = 0;
        /// <summary>
        /// Column positions in registrationsGrid. They must match the grid's column order:
        /// LoadStrings casts these columns to BoundColumn, and the data-bound, pre-render and
        /// delete-button code reads cells and finds buttons by these positions.
        /// </summary>
        private const int REGISTRATIONS_DEVICE_ADDRESS_INDEX = 1;
        private const int REGISTRATIONS_NAME_INDEX = 2;
        private const int REGISTRATION_APP_ENABLED_INDEX = 3;
        private const int REGISTRATIONS_REGISTER_INDEX = 4;
        private const int REGISTRATIONS_DELETE_INDEX = 5;

        // Device grid columns
        private const int DEVICES_CHECKBOX_INDEX = 0;
        /// <summary>
        /// Column positions in devicesDatagrid. SaveChecks and RestoreChecks compare and rebuild
        /// devices from the text of the name and address cells, so these must point at the bound
        /// name and address columns.
        /// </summary>
        private const int DEVICES_NAME_INDEX = 1;
        private const int DEVICES_ADDRESS_INDEX = 2;
        
        // Workflow item configuration - this is our data storage backend.
        protected ConfigureDeviceRegistrations configDeviceReg = new ConfigureDeviceRegistrations();
        
        // Manages our list of devices
        protected ManageDevices manageDevices = new ManageDevices(null);
        
        /// <summary>
        /// Device discovery data. This is an array of discovered devices.
        /// </summary>
        protected MFDData[] SSDevices
        {
            // Returns null until UpdateDevicesGrid first stores a list. GetDeviceInput reads its
            // Length in checkbox mode and indexes devicesDatagrid rows by the same position, so
            // the grid must have been bound from this array in this order.
            get 
            {
                return (MFDData [])ViewState["SSDevices"];
            }
            set 
            { 
                // Always assigned through UpdateDevicesGrid, which replaces a null result with an
                // empty array before storing the sorted or unsorted list.
                ViewState["SSDevices"]= value; 
            }
        }

        /// <summary>
        /// Device registration data. An array of DeviceRegistrationData structs that contains the 
        /// device name, device address, application name and application enabled/disabled boolean.
        /// </summary>
        protected DeviceRegistrationData[] Registrations
        {
            // Null until SetupPage loads registrations. The delete and update command handlers
            // index this array with the grid row's ItemIndex, so it must hold the same rows in the
            // same order as the last bind of registrationsGrid.
            get 
            {
                return (DeviceRegistrationData [])ViewState["Registrations"];
            } 
            set 
            { 
                ViewState["Registrations"]= value; 
            }
        }

        /// <summary>
        /// Stores the current page state (device input type)
        /// </summary>
        protected bool ManualDeviceInput
        {
            // OnClickToggleDeviceInput flips this flag. While it is true, SetupPage skips
            // UpdateDevicesGrid and GetDeviceInput reads addresses from deviceInputTextBox instead
            // of the checked grid rows.
            get 
            {
                if(ViewState["ManualDeviceInput"] == null)
                {
                    // Default behavior is to input manually.
                    return true;
                }

                return (bool) ViewState["ManualDeviceInput"];
            }
            set 
            { 
                ViewState["ManualDeviceInput"]= value; 
            }
        }

        /// <summary>
        /// Checked devices in the data grid
        /// </summary>
        private IList CheckedDevices
        {
            get
            {
                // The empty list returned here is not written back. It reaches ViewState only when
                // SaveChecks or RestoreChecks assigns the property.
                if( ViewState["CheckedDevices"] == null )
                {
                    return new ArrayList();

                }
                return (IList) ViewState["CheckedDevices"];
            }
            set
            {
                ViewState["CheckedDevices"] = value;
            }
        }

        /// <summary>
        /// Current state of the device search button.
        /// </summary>
        protected bool SearchDevices
        {
            // When true, UpdateDevicesGrid queries manageDevices.Find with the device filter text
            // instead of listing, and the device search box stays visible even when nothing
            // matches.
            get 
            {
                if(ViewState["SearchDevices"] == null)
                {
                    // Button should be disabled by default.
                    return false;
                }

                return (bool) ViewState["SearchDevices"];            
            }
            set 
            { 
                ViewState["SearchDevices"]= value; 
            }
        }

        /// <summary>
        /// Current state of the registrations search button.
        /// </summary>
        protected bool SearchRegistrations 
        {
            // When true, SetupPage loads registrations through FindRegistrations with the text
            // filter and service selection instead of GetRegistrations.
            get 
            {
                if(ViewState["SearchRegistrations"] == null)
                {
                    // Button should be disabled by default.
                    return false;
                }

                return (bool) ViewState["SearchRegistrations"];              
            }
            set 
            { 
                ViewState["SearchRegistrations"]= value; 
            }
        }

        /// <summary>
        /// Column currently being sorted for the devices DataGrid
        /// </summary>
        protected string SortDevicesOrderColumn 
        {
            // Passed as the column name to manageDevices.Sort. SortDevicesGrid replaces it with
            // the clicked column's SortExpression, and the search, cancel and toggle handlers
            // reset it to DeviceName.
            get 
            {
                if (ViewState["SortDevicesOrderColumn"] == null)
                {
                    //Default sorted column is the device name.
                    return "DeviceName";
                }

                return (string) ViewState["SortDevicesOrderColumn"];
            }
            set 
            { 
                ViewState["SortDevicesOrderColumn"]=value; 
            }
        }
        
        /// <summary>
        /// Sort direction for the devices DataGrid
        /// </summary>
        protected bool SortDevicesAscending 
        {
            get 
            {
                if (ViewState["SortDevicesAscending"] == null)
                {
                    //Default ascending direction.
                    return true;
                }

                return (bool) ViewState["SortDevicesAscending"];
            }
            set 
            { 
                ViewState["SortDevicesAscending"]=value; 
            }
        }

        /// <summary>
        /// Column currently being sorted on the registrations data grid
        /// </summary>        
        protected string SortRegistrationsOrderColumn 
        {
            // Passed together with SortRegistrationsAscending to both GetRegistrations and
            // FindRegistrations, so the chosen order applies in search mode and full-list mode
            // alike.
            get 
            {
                if (ViewState["SortRegistrationsOrderColumn"] == null)
                {
                    //Default column is the device name.
                    return "DeviceName";
                }

                return (string) ViewState["SortRegistrationsOrderColumn"];
            }
            set 
            { 
                ViewState["SortRegistrationsOrderColumn"]=value; 
            }
        }
        
        /// <summary>
        /// Sort direction for the registrations data grid
        /// </summary>
        protected bool SortRegistrationsAscending 
        {
            get 
            {
                if (ViewState["SortRegistrationsAscending"] == null)
                {
                    //Default ascending direction.
                    return true;
                }

                return (bool) ViewState["SortRegistrationsAscending"];
            }
            set 
            { 
                ViewState["SortRegistrationsAscending"] = value; 
            }
        }

        //
        // Stores the device administrator password.
        //
        private string DeviceAdminPassword
        {
            // Holds the real password text, not the asterisk mask. It is null before one is
            // entered and after a device operation reports AuthenticationFailedException. A null
            // value makes ValidateAndGetNetworkCredentials flag adminPasswordValidator and return
            // no credentials.
            get
            {
                return (string)ViewState["DeviceAdminPassword"];
            }

            set
            {
                ViewState["DeviceAdminPassword"] = value;
            }

        }
        
        // Our delimiter set for device addresses (comma or semicolon).
        private char[] DEVICE_DELIMS = {',', ';'};

        //
        // Used for launching the attributes box.
        //
        protected string dlgTitle;
        /// <summary>
        /// Script text from addRegistrationsBoundbox.JavaScript_openBox, set by SetupPage when the
        /// full registration list is empty. Page_Load resets it on every request, so the box is
        /// opened only on a request that found no registrations.
        /// </summary>
        protected string js_data;

        #region UI Element Declarations
        //
        // UI Elements to be declared.
        //
        protected Obrefen.Gardetra.WidgetsServerControls.PageLayout_Body pageLayout_Body;
        protected Obrefen.Gardetra.WidgetsServerControls.PageLayout_Foot pageLayout_Foot;
        protected Obrefen.Gardetra.WidgetsServerControls.PageLayout pageLayout;
        protected Obrefen.Gardetra.WidgetsServerControls.Spacer Spacer1;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledLabel descriptionLabel;
        protected Obrefen.Gardetra.WidgetsServerControls.Spacer Spacer2;
        protected Obrefen.Gardetra.WidgetsServerControls.Spacer Spacer3;
        protected System.Web.UI.WebControls.ValidationSummary validationSummary;
        protected Obrefen.Gardetra.WidgetsServerControls.Spacer Spacer4;
        protected Obrefen.Gardetra.WidgetsServerControls.PageLayout_Head pageLayout_Head;
        protected Obrefen.Gardetra.WidgetsServerControls.Seperator separator1;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox_Head gridBoundBoxHeader;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox_Body gridBoundboxBody;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox gridBoundBox;

        // Mivalix device selection page.
        protected Obrefen.Gardetra.WidgetsServerControls.Spacer Spacer5;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledButton addButton;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledButton cancelButton;
        protected Obrefen.Gardetra.WidgetsServerControls.ButtonContainer addButtonContainer;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox bodyScroll;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox_Body bodyScrollInner;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledLabel selectApplicationsBoundBoxDescLabel;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox selectApplicationsBoundBox;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox_Head selectApplicationsBoundBoxHeader;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox_Body selectApplicationsBoundBoxBody;
        protected Obrefen.Gardetra.WidgetsServerControls.Spacer Spacer6;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox selectDevicesBoundBox;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox_Head selectDevicesBoundBoxHeader;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledLabel selectDevicesBoundBoxDescLabel;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox_Body selectDevicesBoundBoxBody;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledButton deviceInputTypeButton;
        protected Obrefen.Gardetra.WidgetsServerControls.Spacer Spacer7;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledLabel deviceInputLabel;
        protected System.Web.UI.WebControls.TextBox deviceInputTextBox;
        protected System.Web.UI.WebControls.CustomValidator deviceInputValidator;
        /// <summary>
        /// Its Update, Delete, Sort, ItemDataBound and PreRender events go to the handlers wired in
        /// InitializeComponent. The command handlers read row data from Registrations by row index
        /// rather than from the cells.
        /// </summary>
        protected System.Web.UI.WebControls.DataGrid registrationsGrid;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledDropDownList appDropdownList;

        // Search area for registrations
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox_Head searchRegistrationsBoundBoxHeader;
        protected Obrefen.Gardetra.WidgetsServerControls.Spacer Spacer8;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox_Body searchRegistrationsBoundBoxBody;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox searchRegistrationsBoundbox;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledLabel searchLabel;
        protected Obrefen.Gardetra.WidgetsServerControls.Spacer Spacer9;
        protected Obrefen.Gardetra.WidgetsServerControls.Spacer Spacer10;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledButton searchRegistrationsHeaderButton;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledLabel containsLabel;
        protected System.Web.UI.WebControls.TextBox deviceFilterTextbox;
        protected Obrefen.Gardetra.WidgetsServerControls.Spacer Spacer11;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledDropDownList columnDropDownList;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledLabel whereLabel;
        protected Obrefen.Gardetra.WidgetsServerControls.ButtonContainer Buttoncontainer2;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledButton searchButton;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledButton cancelSearchButton;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox_Head advancedBoundboxHeader;
        protected Obrefen.Gardetra.WidgetsServerControls.Spacer Spacer12;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox_Body advancedBoundboxBody;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox advancedBoundbox;

        // Server URL
        protected Obrefen.Gardetra.WidgetsServerControls.Seperator Seperator1;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox_Head serverURLBoundboxHeader;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledLabel serverURLDescLabel;
        protected System.Web.UI.WebControls.TextBox serverURLTextbox;
        protected System.Web.UI.WebControls.CustomValidator serverURLValidator;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledLabel serverURLFootNoteLabel;
        protected Obrefen.Gardetra.WidgetsServerControls.Spacer Spacer16;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox_Body serverURLBoundboxBody;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox serverURLBoundbox;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledLabel serverURLExampleLabel;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledLabel serverURLLabel;
        // Advanced Settings
        protected Obrefen.Gardetra.WidgetsServerControls.StyledButton advancedApplyButton;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledButton advancedResetButton;
        protected Obrefen.Gardetra.WidgetsServerControls.ButtonContainer advancedButtoncontainer;
        protected Obrefen.Gardetra.WidgetsServerControls.Spacer Spacer13;
        protected Obrefen.Gardetra.WidgetsServerControls.Spacer Spacer15;
        protected Obrefen.Gardetra.WidgetsServerControls.Spacer Spacer14;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledLabel titleLabel;
        protected Obrefen.Gardetra.WidgetsServerControls.Seperator Seperator2;
        // SSDevices Grid
        protected System.Web.UI.WebControls.DataGrid devicesDatagrid;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledLabel noDevicesLabel;
        protected Obrefen.Gardetra.WidgetsServerControls.Spacer Spacer17;

        //Search area for devices
        protected Obrefen.Gardetra.WidgetsServerControls.StyledLabel searchDevicesLabel;
        protected System.Web.UI.WebControls.TextBox searchDeviceFilterTextbox;
        protected Obrefen.Gardetra.WidgetsServerControls.Spacer Spacer18;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledButton searchDevicesButton;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledButton cancelDeviceSearchButton;
        protected Obrefen.Gardetra.WidgetsServerControls.ButtonContainer searchDevicesButtoncontainer;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox_Body searchDevicesBoundBoxBody;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox searchDevicesBoundbox;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox_Head searchDevicesBoundBoxHeader;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledLabel noGridRegistrationsLabel;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledLabel noRegistrationsLabel;

        // new registration
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox_Head addRegistrationsBoundBoxHeader;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox_Body addRegistrationsBoundBoxBody;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox addRegistrationsBoundbox;
        /// <summary>
        /// Chooses the services to register. OnClickAddRegistrations loops over
        /// GetSelectedServiceIDs, and its display names are used in error messages.
        /// </summary>
        protected Obrefen.MivaLix.PluginApp.Web.ServiceDropDownList serviceDropDownList;
        /// <summary>
        /// Service filter for registration search. SetupPage reads AllServicesSelected and
        /// GetSelectedServiceIDs from it, and OnClickCancelSearchRegistrations resets it with
        /// SelectDefault.
        /// </summary>
        protected Obrefen.MivaLix.PluginApp.Web.ServiceDropDownList searchDropDownList;
        /// <summary>
        /// Reports failures from the delete and update commands of the registrations grid. Its
        /// ErrorMessage is replaced, not appended, on each failure.
        /// </summary>
        protected System.Web.UI.WebControls.CustomValidator gridValidator;
        protected Obrefen.Gardetra.WidgetsServerControls.Spacer Spacer19;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox_Head adminPasswordBoundboxHeader;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox_Body adminPasswordBoundboxBody;
        protected Obrefen.Gardetra.WidgetsServerControls.BoundBox adminPasswordBoundbox1;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledLabel adminPasswordLabel;
        protected System.Web.UI.WebControls.TextBox adminPasswordTextBox;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledLabel adminPasswordDesc;
        protected Obrefen.Gardetra.WidgetsServerControls.StyledLabel adminUsernameLabel;
        protected System.Web.UI.WebControls.TextBox adminUsernameTextbox;
        protected System.Web.UI.WebControls.CustomValidator adminUsernameValidator;
        protected System.Web.UI.WebControls.CustomValidator adminPasswordValidator;
        protected Obrefen.Gardetra.WidgetsServerControls.Spacer Spacer20;
        protected Obrefen.MivaLix.PluginApp.Web.Portal_Header adminHeader;

        #endregion

        //
        // This method clears the check boxes.
        //
        private void ClearChecks()
        {
            // Unchecks the deviceCheck box in every row of the grid as it is currently bound,
            // skipping rows without one. It does not change CheckedDevices; the next SaveChecks
            // picks up the cleared state.
            for (int i=0; i < devicesDatagrid.Items.Count; i++)
            {
                CheckBox checkbox = 
                        (CheckBox) devicesDatagrid.Items[i].Cells[DEVICES_CHECKBOX_INDEX].FindControl("deviceCheck"); 
                
                // Rows whose checkbox cannot be found are left as they are.
                if (checkbox != null)
                {
                    checkbox.Checked = false;
                }
            }
        }

        //
        // Create a string with the number of '*' characters 
        // equal to the length of the password.
        //        
        private string DisplayAdminPassword()
        {
            // Builds one asterisk per password character, so a six-character password yields
            // "******", and returns an empty string when no password is stored. SetupPage writes
            // this mask into the password box, and OnAdminPasswordChanged compares the posted text
            // against it to tell an untouched field from a new entry.
            string buffer = string.Empty;

            if (DeviceAdminPassword != null)
            {            
                for (int i=0; i < DeviceAdminPassword.Length; i++)
                {
                    buffer = buffer + '*';
                }
            }

            return buffer;
        }

        //
        // Load all UI strings
        //
        private void LoadStrings()
        {
            // Called from Page_Load on the first request only. Texts set here are not set again on
            // postbacks.
            titleLabel.Text = rm.GetString("RES_REGISTER_DEVICES");
            // dlgTitle is formatted from RES_PAGE_TITLE with the long application name and the
            // title text, so titleLabel must be filled first.
            dlgTitle = string.Format(rm.GetString("RES_PAGE_TITLE"),rm.GetString("BRANDING_WEB_APP_NAME_LONG"),titleLabel.Text);

            // description
            descriptionLabel.Text = string.Format(rm.GetString("RES_REGISTER_DEVICES_DESC"), rm.GetString("BRANDING_WEB_APP_NAME_SHORT_ALT_NOTM"), rm.GetString("RES_CUSTOM_SERVICES"));
            noRegistrationsLabel.Text = rm.GetString("RES_NO_REGISTRATIONS_WARN");

            // New registration            
            addRegistrationsBoundBoxHeader.Text = rm.GetString("RES_REGISTRATION_ADD");
            // The tooltip embeds the RES_CUSTOM_SERVICES text as its format argument.
            addRegistrationsBoundBoxHeader.ToolTip = string.Format(rm.GetString("RES_REGISTRATION_ADD_TOOLTIP"), rm.GetString("RES_CUSTOM_SERVICES"));

            addButton.Text = rm.GetString("RES_REGISTER");
            cancelButton.Text = rm.GetString("RES_CLEAR");

            // Application selection
            selectApplicationsBoundBoxHeader.Text = rm.GetString("RES_SELECT_CUSTOM_SERVICES");
            selectApplicationsBoundBoxDescLabel.Text = string.Format(rm.GetString("RES_SELECT_CUSTOM_SERVICES_DESC"), rm.GetString("RES_SELECT_DEVICES"), rm.GetString("RES_CUSTOM_SERVICES"));

            // Device selection
            selectDevicesBoundBoxHeader.Text = rm.GetString("RES_SELECT_DEVICES");
            // The button text is set before the description because the description embeds
            // deviceInputTypeButton.Text. OnClickToggleDeviceInput repeats this pair whenever the
            // mode flips back to manual input.
            deviceInputTypeButton.Text = string.Format(rm.GetString("RES_SHOW_SS_DEVICES"), rm.GetString("RES_MIVALIX"));
            selectDevicesBoundBoxDescLabel.Text = string.Format(rm.GetString("RES_SELECT_DEVICES_DESC1"), deviceInputTypeButton.Text, rm.GetString("RES_MIVALIX"));
            deviceInputLabel.Text = rm.GetString("RES_ENTER_ADDRESSES");
            noDevicesLabel.Text = rm.GetString("RES_SEARCH_NO_ITEMS");

            //
            // Localize the devices grid
            // 
            BoundColumn devicesNameColumn = (BoundColumn) devicesDatagrid.Columns[DEVICES_NAME_INDEX];
            // Header text is set through BoundColumn casts, so the columns at DEVICES_NAME_INDEX
            // and DEVICES_ADDRESS_INDEX must be BoundColumn instances, or the cast throws
            // InvalidCastException.
            devicesNameColumn.HeaderText = rm.GetString("RES_DEVICE_NAME");
            BoundColumn devicesAddressColumn = (BoundColumn) devicesDatagrid.Columns[DEVICES_ADDRESS_INDEX];
            devicesAddressColumn.HeaderText = rm.GetString("RES_DEVICE_IP_ADDRESS");

            // Search box
            searchDevicesBoundBoxHeader.Text = rm.GetString("RES_SEARCH");
            searchDevicesBoundBoxHeader.ToolTip = string.Format(rm.GetString("RES_SEARCH_TOOLTIP"), rm.GetString("RES_MIVALIX_DEVICES"));

            searchDevicesLabel.Text = string.Format(rm.GetString("RES_SEARCH_DEVICES"), rm.GetString("RES_DEVICE_NAME"));
            searchDevicesButton.Text = rm.GetString("RES_SEARCH");
            cancelDeviceSearchButton.Text= rm.GetString("RES_CANCEL_SEARCH");

            
            // Administrative credentials
            adminPasswordBoundboxHeader.Text = rm.GetString("RES_ENTER_DEVICE_AUTH");
            adminPasswordDesc.Text = rm.GetString("RES_DEVICE_AUTH_INSTR");
            adminUsernameLabel.Text = rm.GetString("RES_DEVICE_AUTH_USER_NAME");
            adminPasswordLabel.Text = rm.GetString("RES_DEVICE_ADMIN_PASSWORD");
            // The default user name is placed in the box only on the first load, so a name typed
            // by the user survives postbacks. ValidateAndGetNetworkCredentials rejects an empty
            // box.
            adminUsernameTextbox.Text = "admin";

            // Advanced settings
            advancedBoundboxHeader.Text = rm.GetString("RES_UPDATE_ADVANCED_SETTINGS");
            advancedBoundboxHeader.ToolTip = rm.GetString("RES_UPDATE_ADVANCED_SETTINGS_TOOLTIP");
            
            // Update server URL
            serverURLBoundboxHeader.Text = rm.GetString("RES_SERVER_URL");
            serverURLDescLabel.Text = string.Format(rm.GetString("RES_SERVER_URL_DESC"), rm.GetString("BRANDING_WEB_APP_NAME_SHORT_ALT_NOTM"));
            serverURLExampleLabel.Text = string.Format(rm.GetString("RES_SERVER_URL_EXAMPLE"), rm.GetString("RES_MIVALIX_EXT"));
            serverURLLabel.Text = rm.GetString("RES_SERVER_URL");
            serverURLFootNoteLabel.Text = rm.GetString("RES_SERVER_URL_FOOTNOTE");
            // The server URL box starts with the stored value. OnClickResetAdvancedSettings
            // reloads the same value to discard unapplied edits.
            serverURLTextbox.Text = configDeviceReg.ServerURL;
            advancedApplyButton.Text = rm.GetString("RES_APPLY");
            advancedResetButton.Text = rm.GetString("RES_RESET");

            // Search box for the registrations grid
            searchRegistrationsBoundBoxHeader.Text = rm.GetString("RES_SEARCH");
            searchRegistrationsBoundBoxHeader.ToolTip = string.Format(rm.GetString("RES_SEARCH_TOOLTIP"), rm.GetString("RES_REGISTRATIONS"));

            searchLabel.Text = rm.GetString("RES_SEARCH_REGISTRATIONS");
            whereLabel.Text = string.Format(rm.GetString("RES_SEARCH_WHERE"), rm.GetString("RES_DEVICE_NAME"));
            searchButton.Text = rm.GetString("RES_SEARCH");
            cancelSearchButton.Text = rm.GetString("RES_CANCEL_SEARCH");

            //
            // Localize the device registrations grid;
            //
            gridBoundBoxHeader.Text = rm.GetString("RES_REGISTRATIONS");

            // The same BoundColumn requirement holds for the first four registrations columns. The
            // status column header set here sits over cells that RegistrationsGridItemDataBound
            // later rewrites row by row.
            BoundColumn devName = (BoundColumn) registrationsGrid.Columns[REGISTRATIONS_DEVICE_NAME_INDEX];
            devName.HeaderText = rm.GetString("RES_DEVICE_NAME");
            BoundColumn devAddr = (BoundColumn) registrationsGrid.Columns[REGISTRATIONS_DEVICE_ADDRESS_INDEX];
            devAddr.HeaderText = rm.GetString("RES_DEVICE_IP_ADDRESS");

            BoundColumn appNameCol = (BoundColumn) registrationsGrid.Columns[REGISTRATIONS_NAME_INDEX];
            appNameCol.HeaderText = rm.GetString("RES_CUSTOM_SERVICE_DISPLAYNAME");
            BoundColumn enableCol = (BoundColumn) registrationsGrid.Columns[REGISTRATION_APP_ENABLED_INDEX];
            enableCol.HeaderText = rm.GetString("RES_CUSTOM_SERVICE_STATUS");
            noGridRegistrationsLabel.Text = rm.GetString("RES_SEARCH_NO_ITEMS");
            
            //
            // Error strings
            // 
            deviceInputValidator.Text = rm.GetString("RES_VALIDATION_ERROR_MARKER");
            // Text is the inline marker shown beside each field, and ErrorMessage is what
            // validationSummary lists. deviceInputValidator gets no fixed ErrorMessage here
            // because GetDeviceInput and OnClickAddRegistrations build it on each attempt.
            serverURLValidator.Text = rm.GetString("RES_VALIDATION_ERROR_MARKER");
            serverURLValidator.ErrorMessage = rm.GetString("ERROR_INVALID_URL");
            adminUsernameValidator.Text = rm.GetString("RES_VALIDATION_ERROR_MARKER");
            adminUsernameValidator.ErrorMessage = rm.GetString("ERROR_INVALID_USERNAME");
            adminPasswordValidator.Text = rm.GetString("RES_VALIDATION_ERROR_MARKER");
            adminPasswordValidator.ErrorMessage = rm.GetString("ERROR_INVALID_PASSWORD");
            
            //
            // Set the footer
            //
            pageLayout_Foot.Text = rm.GetString ("RES_COPYRIGHT");
        }

        //
        // Click handler for registrations
        //
        protected void OnClickAddRegistrations(object source, EventArgs e)
        {
            // GetDeviceInput clears deviceInputValidator.ErrorMessage and collects devices from
            // the text box or from checked grid rows. In manual mode, unknown addresses flag the
            // validator, but the known ones are still returned and registered below.
            MFDData[] devices = GetDeviceInput();
            if (devices != null)
            {
                // Get the network credentials, these will validate input.
                NetworkCredential networkCredentials = ValidateAndGetNetworkCredentials();

                // A null credential means the user name or password failed validation. Nothing is
                // registered, and the page is redrawn without reloading registrations.
                if ( networkCredentials != null ) 
                {
                    string [] applicationIDs = serviceDropDownList.GetSelectedServiceIDs();
                    OpResult result;
                    
                    // Registers every selected service on every device. For one device, the inner
                    // loop stops at the first failing service and moves on to the next device.
                    // With services A, B and C and a failure on B, C is not tried on that device,
                    // but other devices still get all three.
                    foreach (MFDData device in devices)
                    {
                        // firstApp stays true only while the first selected service is being tried
                        // on the current device. It decides which display name the error message
                        // uses.
                        bool firstApp = true;
                        foreach( string currentApp in applicationIDs ) 
                        {
                            result = configDeviceReg.Register(
                                currentApp,
                                device,
                                networkCredentials);

                            if (result.OpStatus == OpStatus.Failed) 
                            {
                                string selectedDisplayName = String.Empty;
                                // With all services selected, a failure on the first service is
                                // reported under the whole selection's name from
                                // GetSelectedDisplayName. Any later failure, or any failure under
                                // a partial selection, names just that service through
                                // GetDisplayName.
                                deviceInputValidator.IsValid = false;

                                // Generate error message, which lists all affected
                                // devices one line per device.
                                if (serviceDropDownList.AllServicesSelected() &&
                                    firstApp)
                                {                                    
                                    selectedDisplayName = 
                                        serviceDropDownList.GetSelectedDisplayName();                                
                                }
                                else
                                {            
                                    selectedDisplayName =
                                        serviceDropDownList.GetDisplayName(
                                            currentApp);                                
                                }

                                // Each failing device adds one line ending in <br> after any
                                // unknown-address lines GetDeviceInput already wrote. For example,
                                // two failing devices give two lines, each combining
                                // ERROR_APP_REGISTRATION_ADD with the result's localized message.
                                deviceInputValidator.ErrorMessage += 
                                    String.Format(rm.GetString(("ERROR_APP_REGISTRATION_ADD")), selectedDisplayName, device.DeviceName)+
                                    "  " +
                                    result.LocalizedErrorMessage+
                                    "<br>";
                                
                                // An authentication failure drops the stored password, so every
                                // later device operation fails credential validation until the
                                // password is typed again. The other devices in this loop still
                                // use the credential built before the loop.
                                if (result.InternalException is AuthenticationFailedException)
                                {                                    
                                    DeviceAdminPassword = null;
                                }
                                break;
                            }                        
                            firstApp = false;
                        }
                    }
                    // Registrations are reloaded even after failures so the grid shows whatever
                    // succeeded. SetupPage runs before ClearChecks because its device-grid refresh
                    // restores saved checks; clearing afterwards leaves every box unchecked once
                    // registration has been attempted.
                    SetupPage(true, false, false);
                    // Clear devices after attempting registration.
                    ClearChecks();
                    // The typed addresses are cleared as well, so another click does not resubmit
                    // them.
                    deviceInputTextBox.Text = string.Empty;
                }
                else 
                {
                    // Reached when credentials fail validation; the validators already carry the
                    // messages, and only the device grid is refreshed if it is shown.
                    SetupPage(false, false, false);                    
                }
            }
            else 
            {
                SetupPage(false, false, false);
            }
        }

        //
        // Click handler for advanced apply
        //
        protected void OnClickApplyAdvancedSettings(object source, EventArgs e)
        {
            // The URL is stored only when ValidateServerURL accepts it. Otherwise the text box
            // keeps the rejected text and serverURLValidator reports ERROR_INVALID_URL.
            if ( configDeviceReg.ValidateServerURL(serverURLTextbox.Text) )
            {
                configDeviceReg.ServerURL = serverURLTextbox.Text;
            }
            else
            {
                // Invalid URL format.
                serverURLValidator.IsValid = false;
            }

            SetupPage(false, false, false);
        }

        //
        // Click handler for the search device clear button.
        //
        protected void OnClickCancelSearchDevices(object source, EventArgs e)
        {
            // Ending a device search clears the filter and resets the sort to DeviceName
            // ascending. SetupPage, with getDeviceData and sortDeviceData true, then makes
            // UpdateDevicesGrid fetch manageDevices.List and sort it, unless manual input is
            // active.
            cancelDeviceSearchButton.Enabled = false;

            SearchDevices = false;

            searchDeviceFilterTextbox.Text = string.Empty;
            SortDevicesOrderColumn = "DeviceName";
            SortDevicesAscending = true;
            SetupPage(false, true, true);
        }

        //
        // Click handler for the search registrations clear button.
        //
        protected void OnClickCancelSearchRegistrations(object source, EventArgs e)
        {
            // Resets the service filter, text filter and sort, so SetupPage takes its full-list
            // branch and loads every registration through GetRegistrations by DeviceName
            // ascending.
            cancelSearchButton.Enabled = false;

            SearchRegistrations = false;

            searchDropDownList.SelectDefault();
            deviceFilterTextbox.Text = string.Empty;
            SortRegistrationsOrderColumn = "DeviceName";
            SortRegistrationsAscending = true;
            SetupPage(true, false, false);
        }
        
        //
        // Click handler for advanced settings reset (e.g. update from registry).
        //
        protected void OnClickResetAdvancedSettings(object source, EventArgs e)
        {
            // Discards edits by reloading the value configDeviceReg currently holds; the validator
            // is left untouched.
            serverURLTextbox.Text = configDeviceReg.ServerURL;

            SetupPage(false, false, false);
        }        

        //
        // Click handler for search button for devices datagrid.
        //
        protected void OnClickSearchDevices(object source, EventArgs e)
        {
            // With SearchDevices set, UpdateDevicesGrid calls manageDevices.Find with
            // searchDeviceFilterTextbox.Text. Because sortDeviceData is true, the matches are then
            // sorted by DeviceName ascending.
            cancelDeviceSearchButton.Enabled = true;

            SearchDevices = true;      
            SortDevicesOrderColumn = "DeviceName";
            SortDevicesAscending = true;

            SetupPage(false, true, true);
        }

        //
        // Click handler for search button for registrations datagrid.
        //
        protected void OnClickSearchRegistrations(object source, EventArgs e)
        {
            // Search results are loaded with the sort reset to DeviceName ascending; SetupPage
            // reads the filter text and service selection when it queries.
            cancelSearchButton.Enabled = true;

            SearchRegistrations = true;      
            SortRegistrationsOrderColumn = "DeviceName";
            SortRegistrationsAscending = true;

            SetupPage(true, false, false);
        }

        //
        // Click handler for device input type toggle button.
        //
        protected void OnClickToggleDeviceInput(object source, EventArgs e)
        {
            // Toggle between member states.
            ManualDeviceInput = !ManualDeviceInput;

            // The manual branch only swaps texts and visibility and does not call SetupPage. The
            // other branch clears checks, resets sort and search, and fetches a fresh device list
            // through SetupPage.
            if ( ManualDeviceInput )
            {
                // Switching to manual input mode.
                deviceInputTypeButton.Text = string.Format(rm.GetString("RES_SHOW_SS_DEVICES"), rm.GetString("RES_MIVALIX"));
                selectDevicesBoundBoxDescLabel.Text = string.Format(rm.GetString("RES_SELECT_DEVICES_DESC1"), deviceInputTypeButton.Text, rm.GetString("RES_MIVALIX"));
                deviceInputLabel.Visible = true;
                deviceInputTextBox.Visible = true;

                // Hide results from device search.
                devicesDatagrid.Visible = false;
                noDevicesLabel.Visible = false;
                searchDevicesBoundbox.Visible = false;
            }
            else 
            {   
                selectDevicesBoundBoxDescLabel.Text = string.Format(rm.GetString("RES_SELECT_DEVICES_DESC2"), rm.GetString("RES_MANUAL_DEVICE_INPUT"));                
                deviceInputTypeButton.Text = rm.GetString("RES_MANUAL_DEVICE_INPUT");                
                deviceInputLabel.Visible = false;
                deviceInputTextBox.Visible = false;

                // Clear all check boxes.
                ClearChecks();

                // Clear sort results when switching from manual input to 
                // MivaLix server input.
                SortDevicesOrderColumn = "DeviceName";
                SortDevicesAscending = true;
                SearchDevices = false;
                SetupPage(false, true, true);
            }
        }
        
        
        //
        // Page load handler.
        //
        private void Page_Load(object sender, EventArgs e)
        {
            // Clear javascript data.
            js_data = string.Empty;

            // Previously called functions - not required for postbacks as data
            // is stored in view state.
            if (!IsPostBack)
            {
                // Pre-load page checks that all controls have initializers.
                WebAppUtils.ConfigPageAppStateCheck(this);

                // LoadStrings also fills serverURLTextbox and the default user name. Running it
                // only on the first request keeps postbacks from overwriting what the user typed.
                LoadStrings();
                adminHeader.DisplayDevicesButtonSelected();

                // Setup the page for the first time.
                SetupPage(true, false, false);                
            }            
        }

        //
        // Handles a delete from the registrations datagrid.
        //
        private void RegistrationsGridDeleteCommand(object source, DataGridCommandEventArgs e)
        {
            // Validate credentials from user input.
            NetworkCredential adminCredentials = ValidateAndGetNetworkCredentials();

            if (adminCredentials != null)
            {
                // ItemIndex is the row's position in the grid. It indexes Registrations directly,
                // which holds the rows from the last bind in the same order.
                string appId = Registrations[e.Item.ItemIndex].ApplicationID;
                string appName = Registrations[e.Item.ItemIndex].ApplicationDisplayName;
                string deviceName = Registrations[e.Item.ItemIndex].DeviceName;
                string deviceAddress = Registrations[e.Item.ItemIndex].DeviceIPAddress;
                Guid deviceId = Registrations[e.Item.ItemIndex].DeviceID;

                OpResult result;
                
                // Exceptions thrown by Delete are logged and swallowed. Unlike an unsuccessful
                // OpResult, they do not set gridValidator, and the grid is still reset and
                // reloaded.
                try
                {
                    // The acting user's name comes from the request context, so both the attempt
                    // and the outcome are logged with who made them.
                    Logger.LogInfo("Devices.aspx", "User {0} is attempting to delete application {1} from device {2} ({3}).", this.Context.User.Identity.Name, appName, deviceName, deviceAddress);

                    result = configDeviceReg.Delete(
                        appId,
                        deviceId,
                        deviceName,
                        deviceAddress,
                        adminCredentials);
                    
                    if (result.Succeeded()) 
                    {
                        Logger.LogInfo("Devices.aspx", "Application {0} has been deleted from device {1} ({2}) by user {3}",appName, deviceName, deviceAddress, this.Context.User.Identity.Name);
                    }
                    else
                    {
                        // When InternalException is null, the log reads Unknown Error. The user
                        // message combines ERROR_APP_REGISTRATION_DELETE, formatted with the
                        // service ID and device name, with the result's localized message.
                        Logger.LogError("Devices.aspx", "Error deleting registration {0} {1}-{2}: {3}", appId, deviceName, deviceAddress, result.InternalException == null?"Unknown Error":result.InternalException.Message);
                        gridValidator.IsValid = false;

                        gridValidator.ErrorMessage = string.Format(rm.GetString("ERROR_APP_REGISTRATION_DELETE"), appId, deviceName)  +"<br>"+result.LocalizedErrorMessage;
                        if ( result.InternalException is AuthenticationFailedException )
                        {
                            DeviceAdminPassword = null;
                        }

                    }
                }
                catch(System.Exception exc)
                {
                    Logger.LogError("Devices.aspx", "Error deleting application {0} from device {1} ({2}): {3}", appName, deviceName, deviceAddress, exc.Message);
                }

                // Reset the datagrid.               
                registrationsGrid.SelectedIndex = -1;
                // Setting SelectedIndex to -1 clears row selection before reloading, so
                // RegistrationsGridPreRender skips its selected-row update.
                SetupPage(true, false, false);
            }
            else 
            {                
                SetupPage(false, false, false);                    
            }
        }

        //
        // Handles update commands from registrations datagrid
        //
        private void RegistrationsGridUpdateCommand(object source, DataGridCommandEventArgs e)
        {
            // Validate credentials from user input.
            NetworkCredential adminCredentials = ValidateAndGetNetworkCredentials();

            if (adminCredentials != null)
            {
                // Re-registers the row's service on the device, passing the stored device name and
                // address strings rather than the device ID used by Delete.
                string appId = Registrations[e.Item.ItemIndex].ApplicationID;
                string appName = Registrations[e.Item.ItemIndex].ApplicationDisplayName;
                string deviceName = Registrations[e.Item.ItemIndex].DeviceName;
                string deviceAddress = Registrations[e.Item.ItemIndex].DeviceIPAddress;
                OpResult result;
            
                // As with delete, exceptions are only logged, and the grid is still reset and
                // reloaded afterwards.
                try
                {
                    Logger.LogInfo("Devices.aspx", "User {0} is attempting to update application {1} on device {2} ({3}).",
                        this.Context.User.Identity.Name, appName, deviceName, deviceAddress);
                                                            
                    result = configDeviceReg.Register(
                                appId,
                                deviceName,
                                deviceAddress,
                                adminCredentials);                        
                        
                    if (result.Succeeded()) 
                    {
                        Logger.LogInfo("Devices.aspx", "Application {0} has been updated on device {1} ({2}) by user {3}", appName, deviceName, deviceAddress, this.Context.User.Identity.Name);
                    }
                    else
                    {
                        Logger.LogError("Devices.aspx", "Error updating registration {0} {1}-{2}: {3}", appId, deviceName, deviceAddress, result.InternalException == null?"Unknown Error":result.InternalException.Message);
                        gridValidator.IsValid = false;
                        // An authentication failure also clears DeviceAdminPassword here, with the
                        // same effect as in delete and add.
                        gridValidator.ErrorMessage = string.Format(rm.GetString("ERROR_APP_REGISTRATION_UPDATE"), appId, deviceName) + "<br>"+result.LocalizedErrorMessage;
                        if ( result.InternalException is AuthenticationFailedException )
                        {
                            DeviceAdminPassword = null;
                        }

                    }
                }
                catch(System.Exception exc)
                {
                    Logger.LogError("Devices.aspx", "Error updating application {0} on device {1} ({2}): {3}", appName, deviceName, deviceAddress, exc.Message);
                }

                registrationsGrid.SelectedIndex = -1;
                SetupPage(true, false, false);
            }
            else 
            {                
                SetupPage(false, false, false);                    
            }
        }

        //
        // Override the registrations grid item databound handler.
        // 
        private void RegistrationsGridItemDataBound(object sender, DataGridItemEventArgs e) 
        {
            // Localize the 'register' button for each registration in the datagrid
            // and append the javascript onClick events needed to show/hide the 'please wait'
            // overlay and any associated error strings.
            if ( e.Item.ItemType == ListItemType.Item || 
                 e.Item.ItemType == ListItemType.AlternatingItem)
            {
                // Only Item and AlternatingItem rows hold the register and delete buttons. Header,
                // footer and other row types are skipped.
                LinkButton registerButton = (LinkButton)e.Item.Cells[REGISTRATIONS_REGISTER_INDEX].FindControl("registerButtonId");
                // The status cell holds the bound boolean as text and is compared with
                // true.ToString(), ignoring case. "True" or "true" shows RES_ENABLED and enables
                // Register; "False" or any other text shows RES_DISABLED and disables it.
                registerButton.Text = rm.GetString("RES_REGISTER");

                //Set the enabled/disabled text here
                if ( string.Compare(true.ToString(), e.Item.Cells[REGISTRATION_APP_ENABLED_INDEX].Text, true ) == 0) 
                {
                    e.Item.Cells[REGISTRATION_APP_ENABLED_INDEX].Text = rm.GetString("RES_ENABLED");
                    registerButton.Enabled = true;
                }
                else 
                {
                    e.Item.Cells[REGISTRATION_APP_ENABLED_INDEX].Text = rm.GetString("RES_DISABLED");
                    registerButton.Enabled = false;
                }

                // Set the localized delete button
                LinkButton delButton = (LinkButton)e.Item.Cells[REGISTRATIONS_DELETE_INDEX].FindControl("DeleteButtonId");    
                // UpdateDeleteButton sets the text and attaches the confirmation script together.
                // A row without the button is skipped.
                if ( delButton != null ) 
                {
                    UpdateDeleteButton(delButton, e.Item);
                }                
            }
        }

        //
        // Perform a databind pre-render.
        //
        private void RegistrationsGridPreRender(object sender, EventArgs e) 
        {              
            // Runs before rendering, after postback events. It repeats the register text and
            // delete-button setup for the selected row only, and does nothing when SelectedIndex
            // is -1.
            int i = registrationsGrid.SelectedIndex;
            if ( i > -1)
            {
                LinkButton register = (LinkButton)registrationsGrid.Items[i].Cells[REGISTRATIONS_REGISTER_INDEX].FindControl("registerButtonId");
                register.Text = rm.GetString("RES_REGISTER");

                LinkButton delet = (LinkButton)registrationsGrid.Items[i].Cells[REGISTRATIONS_DELETE_INDEX].FindControl("deleteButtonId");    
                if ( delet != null ) 
                {
                    UpdateDeleteButton(delet, registrationsGrid.Items[i]);
                }
            }
        }

        //
        // This method restores checked boxes.
        //
        private void RestoreChecks()
        {
            // Takes the list SaveChecks stored before the rebind and checks each grid row whose
            // name and address match an entry, ignoring case. Entries without a matching row are
            // dropped, so CheckedDevices keeps only devices still shown. For example, after a
            // search that hides device B, a saved check on B is lost.
            IList checked_devices = CheckedDevices;
            IList unchecked_devices = new ArrayList();

            // Check matching items
            foreach (MFDData device in checked_devices)
            {
                bool matched = false;

                for (int j=0; j < devicesDatagrid.Items.Count; j++ )
                {
                    // Both name and address must match. The first matching row that has a checkbox
                    // is checked, and the scan stops there.
                    if ( string.Compare(device.DeviceName, devicesDatagrid.Items[j].Cells[DEVICES_NAME_INDEX].Text, true) == 0 &&
                        string.Compare(device.DeviceAddress, devicesDatagrid.Items[j].Cells[DEVICES_ADDRESS_INDEX].Text, true) == 0 )
                    {
                        CheckBox checkbox = 
                                (CheckBox) devicesDatagrid.Items[j].Cells[DEVICES_CHECKBOX_INDEX].FindControl("deviceCheck"); 

                        if (checkbox != null)
                        {
                            checkbox.Checked = true;
                            matched = true;
                            break;
                        }
                    }
                }

                // A saved entry whose matching rows all lack a checkbox also counts as unmatched
                // and is dropped.
                if ( !matched )
                {
                    unchecked_devices.Add(device);
                }
            }

            // Uncheck non-matching items
            foreach (MFDData device in unchecked_devices)
            {
                // Removal happens after the loop because changing the list while enumerating it
                // with foreach would throw. The entries come from this same list, so Remove finds
                // them.
                checked_devices.Remove(device);
            }
            CheckedDevices = checked_devices;
        }

        //
        // This method saves checked boxes.
        //
        private void SaveChecks()
        {
            // Reads the posted checkboxes of the rows from the previous bind. It must run before
            // DataBind, which replaces the rows and their checked state.
            ArrayList checked_items = new ArrayList();
            for (int i=0; i < devicesDatagrid.Items.Count; i++)
            {
                CheckBox checkbox = 
                        (CheckBox) devicesDatagrid.Items[i].FindControl("deviceCheck");
                
                if (checkbox != null && checkbox.Checked)
                {
                    // Each checked row is recorded as a new MFDData built from its name and
                    // address cell text. That is all RestoreChecks needs to match rows again.
                    MFDData item = 
                        new MFDData(
                            devicesDatagrid.Items[i].Cells[DEVICES_NAME_INDEX].Text,
                            devicesDatagrid.Items[i].Cells[DEVICES_ADDRESS_INDEX].Text);
                    checked_items.Add(item);
                }
            }

            CheckedDevices = checked_items;
        }

        //
        // This method loads the application registrations from the embedded database.
        //

        private void SetupPage(bool getRegistrationData, bool getDeviceData, bool sortDeviceData)
        {
            // Every refresh first requires configDB.IsDatabaseAvailable. Otherwise it throws
            // ConfigurationException with RES_DATABASE_IS_NOT_AVAILABLE instead of drawing the
            // page.
            if (!configDB.IsDatabaseAvailable)
            {
                throw new ConfigurationException(rm.GetString("RES_DATABASE_IS_NOT_AVAILABLE"));
            }

            //
            // Set admin credentials in the username and password boxes.
            //
            adminPasswordTextBox.Attributes.Add("value", DisplayAdminPassword());
            // The password box gets the asterisk mask as its value attribute on every refresh. The
            // three flags then choose what reloads: registrations, a fresh device fetch, and a
            // device sort.
            if ( getRegistrationData ) 
            {
                if ( SearchRegistrations )
                {                   
                    // When all services are selected, the search filters by the device-name text
                    // alone. Otherwise a query runs only when exactly one service ID is selected.
                    if (searchDropDownList.AllServicesSelected())
                    {
                        Registrations = configDeviceReg.FindRegistrations(
                                deviceFilterTextbox.Text, SortRegistrationsOrderColumn, SortRegistrationsAscending);
                    }
                    else 
                    {
                        string [] selectedIds = searchDropDownList.GetSelectedServiceIDs();
                        
                        if (selectedIds.Length == 1) 
                        {
                            Registrations = configDeviceReg.FindRegistrations(
                                    selectedIds[0],
                                    deviceFilterTextbox.Text,
                                    SortRegistrationsOrderColumn, 
                                    SortRegistrationsAscending);
                        }
                    }

                    // Check if data returned by database.
                    if (Registrations == null) 
                    {
                        // Null and empty results are handled alike: the grid hides and
                        // noGridRegistrationsLabel reports no matches, while gridBoundBox
                        // visibility is left as it was.
                        noGridRegistrationsLabel.Visible = true;
                        registrationsGrid.Visible = false;
                    } 
                    else if (Registrations.Length == 0) 
                    {
                        noGridRegistrationsLabel.Visible = true;
                        registrationsGrid.Visible = false;
                    }
                    else 
                    {
                        noGridRegistrationsLabel.Visible = false;
                        registrationsGrid.Visible = true;
                    }                                        

                    // Rebind data to page.
                    registrationsGrid.DataBind();
                }
                else // show all registrations
                {
                    // In full-list mode, a null or empty result hides gridBoundBox entirely, shows
                    // noRegistrationsLabel and sets js_data to open the add-registration box;
                    // otherwise the grid is bound.
                    Registrations = configDeviceReg.GetRegistrations(SortRegistrationsOrderColumn, SortRegistrationsAscending);

                    //Note: Moved this logic here to avoid hiding the 'no_registrataions label" 
                    //      in case we're search mode for registrations. Hence this logic is not inside the datagrid condition.
                    noGridRegistrationsLabel.Visible = false;
                    registrationsGrid.Visible = true;

                    // Check if data returned by database.
                    if (Registrations == null)
                    {
                        //NOTE: This is a special case. We handle load strings and hiding 
                        //      of extra controls here since we can assume this can only 
                        //      be called once per application invocation (since all 
                        //      registrations are pulled from the database).
                        noRegistrationsLabel.Visible = true;
                        gridBoundBox.Visible = false;
                        js_data = addRegistrationsBoundbox.JavaScript_openBox();
                    }
                    else if (Registrations.Length == 0)
                    {
                        //NOTE: This is a special case. We handle load strings and hiding 
                        //      of extra controls here since we can assume this can only 
                        //      be called once per application invocation (since all 
                        //      registrations are pulled from the database).
                        noRegistrationsLabel.Visible = true;
                        gridBoundBox.Visible = false;
                        js_data = addRegistrationsBoundbox.JavaScript_openBox();

                    }
                    else 
                    {
                        // When registrations exist, both warning labels are hidden, since the
                        // first branch above already turned noGridRegistrationsLabel off.
                        noRegistrationsLabel.Visible = false;
                        gridBoundBox.Visible = true;                                            

                        // Rebind data to page.
                        registrationsGrid.DataBind();
                    }
                }
            }

            // The device grid is refreshed only in checkbox mode. In manual mode SSDevices keeps
            // its last value, and devicesDatagrid is not rebound.
            if ( !ManualDeviceInput )
            {
                // Find MivaLix devices.
                UpdateDevicesGrid(getDeviceData, sortDeviceData);
            }
        }


        //
        // Response to changing the administrative username and password.
        // 
        protected void OnAdminPasswordChanged(object source, EventArgs e)
        {
            //
            // Password changed handler. This strange logic looks
            // deep, but it handles the case where the password didn't change
            // during a postback cycle.
            //
            if ( DeviceAdminPassword == null ) 
            {
                // With no stored password, whatever was posted becomes the password.
                DeviceAdminPassword = adminPasswordTextBox.Text;
            }
            else if ( string.Compare( adminPasswordTextBox.Text, DisplayAdminPassword()) != 0 ) 
            {
                // Posted text equal to the asterisk mask means the redrawn field was left alone.
                // For example, a stored "secret" posts back as "******" and is kept, while any
                // other text replaces it.
                DeviceAdminPassword = adminPasswordTextBox.Text;
            }
        }

        //
        // Handles sorting of devices data grid.
        //        
        private void SortDevicesGrid(object source, DataGridSortCommandEventArgs e)
        {
            // Clicking the current sort column flips the direction; clicking another column sorts
            // it ascending. For example, DeviceName ascending becomes DeviceName descending, while
            // a click on the address column gives address ascending.
            if ( string.Compare(SortDevicesOrderColumn,e.SortExpression, true) == 0 )
            {
                SortDevicesAscending = !SortDevicesAscending;
            }
            else 
            {
                SortDevicesOrderColumn = e.SortExpression;
                SortDevicesAscending = true;
            }

            // Only sortDeviceData is true, so UpdateDevicesGrid re-sorts ListCached, or Find while
            // a search is active, instead of fetching a new list. Registrations are not reloaded.
            SetupPage(false, false, true);
        }


        //
        // Handles sorting of registrations data grid.
        // 
        private void SortRegistrationsGrid(object source, DataGridSortCommandEventArgs e)
        {
            // Uses the same toggle-or-switch rule as SortDevicesGrid, applied to the registration
            // sort properties.
            if ( string.Compare(SortRegistrationsOrderColumn,e.SortExpression, true) == 0 )
            {
                SortRegistrationsAscending = !SortRegistrationsAscending;
            }
            else 
            {
                SortRegistrationsOrderColumn = e.SortExpression;
                SortRegistrationsAscending = true;
            }

            // Registrations are reloaded from configDeviceReg in the new order, whether search
            // mode or full-list mode is active.
            SetupPage(true, false, false);
        }

        //
        // Localizes the Delete button in the registrations grid and adds the javascript 
        // onClick event added.
        //
        private void UpdateDeleteButton(LinkButton delButton, DataGridItem gridItem) {
            // The confirmation text is formatted with the device address first and the name
            // second. JavaScriptStringEncode then escapes quotes and backslashes so the text can
            // sit inside the double-quoted script argument.
            delButton.Text = rm.GetString("RES_DELETE_LABEL");

            // Delete confirm string
            string confirm = System.Web.HttpUtility.JavaScriptStringEncode(String.Format(rm.GetString("RES_DELETE_REGISTRATION_CONFIRM"), gridItem.Cells[REGISTRATIONS_DEVICE_ADDRESS_INDEX].Text, gridItem.Cells[REGISTRATIONS_DEVICE_NAME_INDEX].Text));
            string confirmString = String.Format("return getdeleteconfirm(\"{0}\");", confirm);
            // onclick returns getdeleteconfirm's result. A false return cancels the link's
            // navigation and therefore its postback, so DeleteCommand is raised only when the
            // script returns true.
            delButton.Attributes.Add("onclick", confirmString);
        }

        //
        // Updates the discovered devices grid.
        //
        private void UpdateDevicesGrid(bool getData, bool sortData)
        {
            // The user wants to search on MivaLix server.
            if ( SearchDevices )
            {
                // The source is chosen by priority: an active search calls Find with the filter
                // text; otherwise getData calls List for a fresh fetch; otherwise ListCached is
                // used, as when only sorting.
                SSDevices = 
                    manageDevices.Find(searchDeviceFilterTextbox.Text);
            }
            else if (getData)
            {
                // The user wants to refresh or do a fresh run.
                SSDevices = 
                    manageDevices.List();
            }
            else 
            {
                // The user is just sorting the discovered items.
                SSDevices = 
                    manageDevices.ListCached();
            }

            // A null result becomes an empty array, so Sort, the grid bind and GetDeviceInput's
            // Length check always get an array.
            if (SSDevices == null)
            {
                SSDevices = new MFDData[0];
            }

            // Sorting uses the stored column and direction and replaces SSDevices with the sorted
            // result that the grid then binds.
            if ( sortData )
            {
                SSDevices = 
                    manageDevices.Sort(
                            SSDevices,
                            SortDevicesOrderColumn,
                            SortDevicesAscending);
            }

            // Save checks so we can preserve for when
            // the user re-discovers.
            SaveChecks();
            // The order is required: SaveChecks reads checkbox state from the old rows, and
            // RestoreChecks reapplies it to the new rows by name and address.
            devicesDatagrid.DataBind();
            // Restore checks for saved devices.
            RestoreChecks();
            

            if ( SSDevices == null)
            {
                // This hiding is necessary in case a search returns
                // no items.
                noDevicesLabel.Visible = true;
                devicesDatagrid.Visible = false;
            }
            else if ( SSDevices.Length == 0 )
            {
                // An empty list shows noDevicesLabel in place of the grid.
                noDevicesLabel.Visible = true;
                devicesDatagrid.Visible = false;
            }
            else 
            {
                noDevicesLabel.Visible = false;
                devicesDatagrid.Visible = true;
            }

            // Show search box when devices are listed or a search is active.
            if ( !SearchDevices && (SSDevices == null || SSDevices.Length == 0) )
            {
                // Hiding is skipped while a search is active, so a search that finds nothing keeps
                // the box and its cancel button reachable.
                searchDevicesBoundbox.Visible = false;
            }
            else 
            {
                searchDevicesBoundbox.Visible = true;
            }         

        }

        //
        // Validates admin credentials and returns a network credentials object
        // constructed from the login information.
        //
        private NetworkCredential ValidateAndGetNetworkCredentials()
        {
            // Returns null whenever either check fails. Both checks run before the combined test,
            // so an empty user name and a missing password are reported in the same response.
            NetworkCredential credentials = null;

            // Check username and password before we attempt any device operations.
            if (adminUsernameTextbox.Text.Length <= 0)
            {
                adminUsernameValidator.IsValid = false;
            }
            
            // Only a null password fails here. The value comes from DeviceAdminPassword, not from
            // the text box, which holds just the mask.
            if (DeviceAdminPassword == null )
            {
                adminPasswordValidator.IsValid = false;
            }

            if (adminUsernameValidator.IsValid && adminPasswordValidator.IsValid)
            {
                // We have a valid username and password and can 
                // operate.
                try 
                {
                    // A failure in the NetworkCredential constructor is logged and reported on the
                    // user name validator, and the method still returns null.
                    credentials = new NetworkCredential(adminUsernameTextbox.Text, DeviceAdminPassword);
                }
                catch (System.Exception exc)
                {
                    Logger.LogException("Devices.aspx", exc, "Could not create network credential for username {0}", adminUsernameTextbox.Text);
                    adminUsernameValidator.IsValid = false;
                }
            }

            return credentials;
        }

        //
        // Gets device input from the user based on input type (automatic or manual)
        //
        private MFDData[] GetDeviceInput()
        {
            // Always returns an array, never null. It holds every device found, possibly none,
            // while problems are reported through deviceInputValidator.
            MFDData[] devices = null;

            // Reset for new input.
            ArrayList deviceList = new ArrayList();
            // ErrorMessage is cleared first because both this method and OnClickAddRegistrations
            // append to it during one click.
            deviceInputValidator.ErrorMessage = string.Empty;    
            if (  ManualDeviceInput  )
            {
                // User input comes from a text box.                  
                deviceInputValidator.Visible = true;

                if (String.Empty != deviceInputTextBox.Text)
                {
                    // Split address from user input.
                    string [] addrList = deviceInputTextBox.Text.Split(DEVICE_DELIMS);                
                
                    // Attempt to find each address in the list.                    
                    foreach (string addr in addrList)
                    {
                        // Splitting on commas and semicolons keeps each piece as typed, so
                        // "dev1;dev2,dev3" gives three addresses. Each is checked with
                        // IsConfigured and fetched with Get; an unconfigured piece adds an error
                        // line but does not stop the others.
                        if ( manageDevices.IsConfigured(addr) )
                        {                        
                            deviceList.Add(manageDevices.Get(addr));
                        }
                        else
                        {
                            deviceInputValidator.IsValid = false;
                            string selectedDisplayName = serviceDropDownList.GetSelectedDisplayName();

                            // Join error message
                            deviceInputValidator.ErrorMessage += 
                                String.Format(rm.GetString(("ERROR_APP_REGISTRATION_ADD")), selectedDisplayName, addr)+
                                "  " +
                                String.Format(rm.GetString("ERROR_DEVICE_NOT_CONFIGURED"), rm.GetString("RES_MIVALIX"))+
                                "<br>";
                        }
                    }
                }
                else 
                {
                    // An empty box reports ERROR_NO_DEVICE_ENTERED and yields an empty array.
                    deviceInputValidator.IsValid = false;
                    deviceInputValidator.ErrorMessage = rm.GetString("ERROR_NO_DEVICE_ENTERED");
                }
            }
            else 
            {    
                // Get checked devices in devices datagrid.
                bool atLeastOneCheck = false;
                // The inline marker is hidden in checkbox mode, so a missing selection is reported
                // only through ErrorMessage.
                deviceInputValidator.Visible = false;
                // Checkbox mode pairs SSDevices[i] with grid row i, which holds only while the
                // grid was bound from SSDevices in order. A checked row contributes that array
                // entry, not a device rebuilt from the cell text.
                for (int i=0; i < SSDevices.Length; i++) 
                {
                    CheckBox checkbox = 
                            (CheckBox) devicesDatagrid.Items[i].Cells[DEVICES_CHECKBOX_INDEX].FindControl("deviceCheck"); 
                        
                    if ( checkbox != null && checkbox.Checked == true)   
                    {
                        atLeastOneCheck = true;
                        deviceList.Add((MFDData)SSDevices[i]);
                    }
                }

                // When no row is checked, the result is an empty array and
                // ERROR_NO_DEVICE_SELECTED replaces any earlier message.
                if ( !atLeastOneCheck ) 
                {
                    // Didn't select any devices.
                    deviceInputValidator.IsValid = false;
                    deviceInputValidator.ErrorMessage = rm.GetString("ERROR_NO_DEVICE_SELECTED");
                }
            }

            // Convert to array.
            devices = new MFDData[deviceList.Count];
            deviceList.CopyTo(devices);
            return devices;
        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the grid handlers and Page_Load are
        /// attached before the page raises Init and its later events.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();

            // The view state carries the device administrator password,
            // so it is always encrypted before it is sent to the browser.
            this.ViewStateEncryptionMode = ViewStateEncryptionMode.Always;
            base.OnInit(e);
        }
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            //
            // Datagrid event handlers.
            // 
            devicesDatagrid.SortCommand += 
                new DataGridSortCommandEventHandler(SortDevicesGrid);
            registrationsGrid.PreRender +=
                new EventHandler(RegistrationsGridPreRender);
            registrationsGrid.SortCommand +=
                new DataGridSortCommandEventHandler(SortRegistrationsGrid);
            registrationsGrid.UpdateCommand +=
                new DataGridCommandEventHandler(RegistrationsGridUpdateCommand);
            registrationsGrid.DeleteCommand +=
                new DataGridCommandEventHandler(RegistrationsGridDeleteCommand);
            registrationsGrid.ItemDataBound +=
                new DataGridItemEventHandler(RegistrationsGridItemDataBound);

            this.Error += new EventHandler(Page_Error);
            this.Load += new EventHandler(Page_Load);
        }
        #endregion
    }
}
