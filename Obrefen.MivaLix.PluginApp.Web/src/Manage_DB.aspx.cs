using System;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Security.Principal;
using System.Net;

using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.ConfigurationLogic;


namespace Obrefen.MivaLix.PluginApp.Web
{
	/// <summary>
	/// Summary description for ManageDB.
	/// </summary>
	public class ManageDB : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label pageTitle;
		protected System.Web.UI.WebControls.Label statusDBLabel;
		protected System.Web.UI.WebControls.Label statusDB;
		protected System.Web.UI.WebControls.Label nofServicesLabel;
		protected System.Web.UI.WebControls.Label nofServices;
		protected System.Web.UI.WebControls.Label servicesLabel;
		protected System.Web.UI.WebControls.DataGrid serviceGrid;
		protected System.Web.UI.WebControls.Label index1;
		protected System.Web.UI.WebControls.Label contectLabel;
		protected System.Web.UI.WebControls.Label serverLabel;
		protected System.Web.UI.WebControls.Label dbLabel;
		protected System.Web.UI.WebControls.Label userLabel;
		protected System.Web.UI.WebControls.Label pwLabel;
		protected System.Web.UI.WebControls.TextBox usernameTextBox;
		protected System.Web.UI.WebControls.TextBox passwordTextBox;
		protected System.Web.UI.WebControls.TextBox addNameTextbox;
		protected System.Web.UI.WebControls.TextBox addLocationTextbox;
		protected System.Web.UI.WebControls.Button addNamedLocationButton;
		protected System.Web.UI.WebControls.Label addNameLabel;
		protected System.Web.UI.WebControls.Label addLocationLabel;
		protected System.Web.UI.WebControls.Image phase4Image;
		protected System.Web.UI.WebControls.Button initNamesButton;
		protected System.Web.UI.WebControls.HyperLink testHyperLink1;
		protected System.Web.UI.WebControls.Button applyConnButton;
        protected System.Web.UI.WebControls.Button createSSWorkflowsButton;
		protected System.Web.UI.WebControls.HyperLink HyperLink1;
		protected System.Web.UI.WebControls.HyperLink HyperLink2;
		protected System.Web.UI.WebControls.HyperLink testPageLink;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox JobExpirMinsBox;
		protected System.Web.UI.WebControls.TextBox JobCleanupFreqBox;
		protected System.Web.UI.WebControls.Button ApplyJobExpirSettingsButton;

		/// <summary>
		/// Starts empty rather than null so the grid can bind before any service is loaded, for
		/// example when the database is not available.
		/// </summary>
		protected Obrefen.MivaLix.PluginApp.Common.ServiceData[] services = new ServiceData[0];
		protected Obrefen.MivaLix.PluginApp.ConfigurationLogic.ConfigureDB configDB = new ConfigureDB();
		protected Obrefen.MivaLix.PluginApp.ConfigurationLogic.ConfigureServices configSvcs = new ConfigureServices((ICredentials)null);
		protected Obrefen.MivaLix.PluginApp.Common.NamedLocationData[] namedLocations = null;

		protected System.Web.UI.WebControls.HyperLink HyperLink3;
		protected System.Web.UI.WebControls.HyperLink HyperLink4;
        protected System.Web.UI.WebControls.HyperLink HyperLink5;
        protected System.Web.UI.WebControls.HyperLink HyperLink6;
		protected System.Web.UI.WebControls.DataGrid namedLocationGrid;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Services are reloaded on every request, postbacks included, so the grid event
			// handlers can index into services by the selected row.
			if( configDB.IsDatabaseAvailable == true )
				services = configSvcs.GetServices(false);

			if (!IsPostBack)
			{
				SetupPage();
			}
		}

		/// <summary>
		/// Rebuilds the page from the view state keys "gridIndex" and "service". It is called after
		/// every change so the grids are rebound with fresh data.
		/// </summary>
		private void SetupPage()
		{
			// -1 means no row is selected. It is kept when the view state holds no index yet.
			int index = -1;
			string serviceID = "";

			// get the selected indes in the service grid
			Object o = ViewState["gridIndex"];
			if (o != null)
			{
				index = (int)o;
			}
			index1.Text = index.ToString();

			// get the servide ID of the selected row in the following:
			o = ViewState["service"];
			if (o != null)
			{
				serviceID = (string)o;
			}

			// hide the add & delete location stuff
			SetVisibleAdd(false);
			// The password box is always cleared so the stored password is never sent back to the
			// browser.
			usernameTextBox.Text = configDB.ConnectUsername;
			passwordTextBox.Text = string.Empty;

			// fill in the fields
			if (configDB.IsDatabaseAvailable == true)
			{
				statusDB.Text = "Configured";
				string urlMivaLix = configDB.MivaLixURL;

				// Filling named locations with defaults is only offered once a MivaLix URL has
				// been stored.
				initNamesButton.Enabled = (urlMivaLix != string.Empty);
				serviceGrid.Enabled = true;
				serviceGrid.DataBind();
				// The selection is set after DataBind because binding resets the grid's items.
				serviceGrid.SelectedIndex = index;

				// The named-location grid and the add controls are shown only after a service has
				// been chosen.
				if (serviceID != "")
				{
					namedLocations = configSvcs.GetNamedLocations(serviceID);
					namedLocationGrid.DataBind();
					SetVisibleAdd(true);
				}

				// init App Workflow Expiration setting fields.
				JobExpirMinsBox.Text = configDB.JobExpirMinutes.ToString();
				JobCleanupFreqBox.Text = configDB.JobExpirTimerMinutes.ToString();
			}
			else // database is NOT configured
			{
				statusDB.Text = "Not Configured";
				serviceGrid.Enabled = false;
				initNamesButton.Enabled = false;
			}
		}

		private void SetVisibleAdd(bool isVisible)
		{
			addNameTextbox.Visible = isVisible;
			addLocationTextbox.Visible = isVisible;
			addNamedLocationButton.Visible = isVisible;
			addNameLabel.Visible = isVisible;
			addLocationLabel.Visible = isVisible;
			namedLocationGrid.Visible = isVisible;
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// These handlers are wired after InitializeComponent and before base.OnInit, so they
			// are in place before the grid's postback events are raised.
			serviceGrid.EditCommand += new DataGridCommandEventHandler(this.serviceGrid_EditCommand);
			serviceGrid.UpdateCommand += new DataGridCommandEventHandler(this.serviceGrid_UpdateCommand);
			serviceGrid.CancelCommand += new DataGridCommandEventHandler(this.serviceGrid_CancelCommand);

			namedLocationGrid.DeleteCommand += new DataGridCommandEventHandler(this.namedLocationGrid_DeleteCommand);


			base.OnInit(e);
		}
		

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ApplyJobExpirSettingsButton.Click += new System.EventHandler(this.ApplyJobExpirSettingsButton_Click);
			this.createSSWorkflowsButton.Click += new System.EventHandler(this.createSSWorkflowsButton_Click);
			this.serviceGrid.SelectedIndexChanged += new System.EventHandler(this.serviceGrid_SelectedIndexChanged);
			this.usernameTextBox.TextChanged += new System.EventHandler(this.usernameTextBox_TextChanged);
			this.passwordTextBox.TextChanged += new System.EventHandler(this.passwordTextBox_TextChanged);
			this.namedLocationGrid.SelectedIndexChanged += new System.EventHandler(this.namedLocationGrid_SelectedIndexChanged);
			this.addNameTextbox.TextChanged += new System.EventHandler(this.addNameTextbox_TextChanged);
			this.addLocationTextbox.TextChanged += new System.EventHandler(this.addLocationTextbox_TextChanged);
			this.addNamedLocationButton.Click += new System.EventHandler(this.addNamedLocationButton_Click);
			this.initNamesButton.Click += new System.EventHandler(this.initNamesButton_Click);
			this.applyConnButton.Click += new System.EventHandler(this.applyConnButton_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void urlSMATRTsend_TextChanged(object sender, System.EventArgs e)
		{

		}

		private void serviceGrid_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ViewState["gridIndex"] = serviceGrid.SelectedIndex;
			// This relies on services holding the same rows in the same order as the grid, which
			// holds because Page_Load reloads them on every request.
			ViewState["service"] = services[serviceGrid.SelectedIndex].ServiceID;
			SetupPage();
		}

		private void serviceGrid_EditCommand(Object source, DataGridCommandEventArgs e) 
		{
			// Set the select index and selected item to the row being edited.
			serviceGrid.EditItemIndex = e.Item.ItemIndex;
			serviceGrid.SelectedIndex = e.Item.ItemIndex;
			ViewState["gridIndex"] = serviceGrid.SelectedIndex;
			// Both view state keys are updated before SetupPage, which reads them back.
			ViewState["service"] = services[serviceGrid.SelectedIndex].ServiceID;;
			SetupPage();
			// Called after SetupPage because SetupPage shows the location controls whenever a
			// service is selected, and they must stay hidden while a row is being edited.
			SetVisibleAdd(false);
		}

		private void serviceGrid_CancelCommand(object source, DataGridCommandEventArgs e) 
		{
			// Cancel the edit.
			serviceGrid.EditItemIndex = -1;
			// rebind grid & restore state
			SetupPage();
		}


		/// <summary>
		/// This reads the cells by position, so the grid's column order must stay as service ID,
		/// display name, supportMultiFile.
		/// </summary>
		private void serviceGrid_UpdateCommand(object source, DataGridCommandEventArgs e) 
		{
			// Cell order: serviceID, displayname, supportMultiFile.
			TableCell serviceIDCell = e.Item.Cells[0];
			TableCell disPlayNameCell = e.Item.Cells[1];
			TableCell supportMultiFileCell = e.Item.Cells[2];

			// get the controls which hold the changed data
			System.Web.UI.WebControls.TextBox displayname = (System.Web.UI.WebControls.TextBox) disPlayNameCell.Controls[0];
			System.Web.UI.WebControls.TextBox suportMultifile = (System.Web.UI.WebControls.TextBox) supportMultiFileCell.Controls[0];

			string serviceID = serviceIDCell.Text;
			string newDisplayName = displayname.Text;
			bool newSupportMultiFile = false;
			try 
			{
				// Text that is not "true" or "false" (case ignored) fails to parse and is stored
				// as false.
				newSupportMultiFile = bool.Parse(suportMultifile.Text);
			}
			catch( Exception )
			{
			}
			
			// write the update back to the database
			configSvcs.SetService(newDisplayName, serviceID, string.Empty, newSupportMultiFile);

			// refresh the data in the form
			services = configSvcs.GetServices(false);

			// get out of the edit mode
			serviceGrid.EditItemIndex = -1;

			// rebind grid & restore state
			SetupPage();
		}

		/// <summary>
		/// The location is removed by its name in the first cell together with the service kept in
		/// view state. If the delete does not succeed, the page is not refreshed.
		/// </summary>
		private void namedLocationGrid_DeleteCommand(object source, DataGridCommandEventArgs e) 
		{
			Object o = ViewState["service"];
			if (o != null)
			{
				// get the service name and the location name
				string service = (string)o;
				string name = e.Item.Cells[0].Text;

				// delete it
				if (configSvcs.DeleteNamedLocations(name, service).OpStatus == OpStatus.Succeeded)
				{
					namedLocationGrid.EditItemIndex = -1;

					// rebind grid & restore state
					SetupPage();
				}
			}

		}




		private void usernameTextBox_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void passwordTextBox_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void namedLocationGrid_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
		}

		private void addNamedLocationButton_Click(object sender, System.EventArgs e)
		{
			Object o = ViewState["service"];
			if (o != null)
			{
				// get the service name and the new location
				string service = (string)o;

				// write ut to the database
				OpResult opResult = configSvcs.SetNamedLocation(addNameTextbox.Text, service, addLocationTextbox.Text, false );

				// The inputs are cleared only on success, so a rejected entry stays in the boxes
				// for the user to correct.
				if (opResult.OpStatus == OpStatus.Succeeded)
				{
					// reset the names to the default
					addNameTextbox.Text = "";
					addLocationTextbox.Text = "";

					// rebind grid & restore state
					SetupPage();
				}
			}
		}

		private void addLocationTextbox_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void addNameTextbox_TextChanged(object sender, System.EventArgs e)
		{

		}

		private void initNamesButton_Click(object sender, System.EventArgs e)
		{
			// fill the database with defaults
			configSvcs.FillNamedLocations();

			// rebind grid & restore state
			SetupPage();
		}

		private void applyConnButton_Click(object sender, System.EventArgs e)
		{
			// Impersonation allows the code below to work with a custom username & password.
			WindowsIdentity wi = (WindowsIdentity)Context.User.Identity;
			// Undo is inside a finally block, so an exception from the configDB setters
			// does not leave the thread impersonating.
			WindowsImpersonationContext wic = wi.Impersonate();
			try
			{
				// An empty password box means the stored password is kept unchanged. Only the username
				// is overwritten every time.
				if (passwordTextBox.Text.Length > 0)
				{
					configDB.ConnectPassword = passwordTextBox.Text;
				}
				configDB.ConnectUsername = usernameTextBox.Text;
			}
			finally
			{
				wic.Undo();
			}
		}

        /// <summary>
        /// The workflows are created under the caller's Windows identity. The finally block reverts
        /// impersonation even if creation throws.
        /// </summary>
        private void createSSWorkflowsButton_Click(object sender, System.EventArgs e)
        {
            // Configures all app workflows and folders.

            // Impersonation allows the code below to work with a custom username & password.
            WindowsIdentity wi = (WindowsIdentity)Context.User.Identity;
            WindowsImpersonationContext wic = null;
            try
            {
                wic = wi.Impersonate();

                ConfigureWorkflows configWkfs = new ConfigureWorkflows((ICredentials)null);
                configWkfs.CreateAppWorkflows();
            }
            finally
            {
                // Revert impersonation.
                if (wic != null)
                {
                    wic.Undo();
                }
            }
        }

		private void ApplyJobExpirSettingsButton_Click(object sender, System.EventArgs e)
		{
			// Both values are parsed first. Non-numeric, empty or out-of-range text fails to parse,
			// and the settings are applied only when both values parse.
			int expirMinutes;
			int timerMinutes;
			if (int.TryParse(JobExpirMinsBox.Text, out expirMinutes) && int.TryParse(JobCleanupFreqBox.Text, out timerMinutes))
			{
				configDB.JobExpirMinutes = expirMinutes;
				configDB.JobExpirTimerMinutes = timerMinutes;
			}
		}
	}
}
