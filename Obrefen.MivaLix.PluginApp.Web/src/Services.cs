/*
 * Shows the configured services in a data grid and lets a row's name and active flag be edited in
 * place. Page_Load reloads the service array from ConfigureServices on every request when the
 * database is reachable, but binds the grid only on the first request. The grid's select, edit,
 * cancel and update handlers change selection or edit state, keep the chosen row index and service
 * ID in view state, and then call SetupPage to rebind. SetupPage restores the selected row from
 * view state, so the selection survives postbacks.
 */
using System;
using System.Resources;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Obrefen.Gardetra.WidgetsServerControls;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.BrowseLogic;
using Obrefen.MivaLix.PluginApp.ConfigurationLogic;

namespace Obrefen.MivaLix.PluginApp.Web 
{ 
	/// <summary>
	/// Page for viewing and editing the configured services
	/// </summary>
	public class Services : System.Web.UI.Page
	{
		/// Data Members
		protected ServiceData[] services = new ServiceData[0];

		/// ConfigureServices
		protected ConfigureServices configSvcs = new ConfigureServices( null );
		
		/// ConfigureDB
		protected ConfigureDB       configDB = new ConfigureDB();
	
		/// Page Elements	
		protected PageLayout_Body pageLayout_Body;
		protected PageLayout_Foot pageLayout_Foot;
		protected PageLayout pageLayout;
		protected DataGrid serviceGrid;

		protected PageLayout_Head pageLayout_Head;

		//Region Page Events Handling
		private void Page_Load(object sender, EventArgs e)
		{			
			if (configDB.IsDatabaseAvailable)
			{
				// Reloaded on postbacks too, so the handlers below can index this array by grid
				// row; it stays empty when the database is unavailable.
				services = configSvcs.GetServices(false);
			}
			// Binding only on the first request lets postback events reach the grid's existing
			// items; the handlers then rebind through SetupPage themselves.
			if (!IsPostBack)
			{
				SetupPage();
			}
		}
		//EndRegion

		//Region Helper Methods
		private void SetupPage()
		{
			// -1 means no row is selected, which is used when view state holds no saved index.
			int gridIndex = -1;

			object temp = ViewState["gridIndex"];

			if (temp != null)
			{
				gridIndex = (int)temp;
			}

			// Without the database the grid is neither bound nor given a selection.
			if (configDB.IsDatabaseAvailable)
			{
				serviceGrid.DataBind();
				// Set after DataBind so the restored index applies to the newly bound rows.
				serviceGrid.SelectedIndex = gridIndex;
			}
		}

		//EndRegion

		//Region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			serviceGrid.EditCommand+=new System.Web.UI.WebControls.DataGridCommandEventHandler(this.serviceGrid_EditCommand);
			serviceGrid.UpdateCommand+=new System.Web.UI.WebControls.DataGridCommandEventHandler(this.serviceGrid_UpdateCommand);
			serviceGrid.CancelCommand+=new System.Web.UI.WebControls.DataGridCommandEventHandler(this.serviceGrid_CancelCommand);

			base.OnInit(e);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.serviceGrid.SelectedIndexChanged+=new System.EventHandler(this.serviceGrid_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		//EndRegion

		private void serviceGrid_SelectedIndexChanged (object sender, System.EventArgs e)
		{			
			ViewState["gridIndex"] = serviceGrid.SelectedIndex;
			// The row's ServiceID is kept next to its index; services[i] matches grid row i only
			// while both come from the same GetServices result.
			ViewState["service"]   = services[serviceGrid.SelectedIndex].ServiceID;
			SetupPage();
		}

		private void serviceGrid_EditCommand( object source, System.Web.UI.WebControls.DataGridCommandEventArgs e )
		{
		
			// The clicked row is both edited and selected, e.g. Edit on the third row sets both
			// indexes to 2.
			serviceGrid.EditItemIndex = e.Item.ItemIndex;
			serviceGrid.SelectedIndex = e.Item.ItemIndex;
			ViewState["gridIndex"] = serviceGrid.SelectedIndex;
			ViewState["service"]   = services[serviceGrid.SelectedIndex].ServiceID;
			
			SetupPage();	
		}

		private void serviceGrid_CancelCommand( object source, System.Web.UI.WebControls.DataGridCommandEventArgs e )
		{
		
			// -1 leaves edit mode; the selected row and its view state entries are kept.
			serviceGrid.EditItemIndex = -1;

			SetupPage();
		}

		private void serviceGrid_UpdateCommand( object source, System.Web.UI.WebControls.DataGridCommandEventArgs e )
		{									
			// Cell positions are fixed: cell 0 holds the ID as plain text, and cells 1 and 2 hold
			// the edit-mode text boxes as their first control.
			TableCell tableCell   = e.Item.Cells[0]; // Service ID
			TableCell tableCell2  = e.Item.Cells[1];  // Service Name
			TableCell tableCell3  = e.Item.Cells[2]; // isActive

			TextBox   serviceNameTextBox = (TextBox)tableCell2.Controls[0];
			TextBox   isActiveTextBox    = (TextBox)tableCell3.Controls[0];

			string    serviceIDString    = tableCell.Text;
			string    serviceName				 = serviceNameTextBox.Text;
						
			bool     isActiveBoolean      = false;

			try
			{
				// Boolean.Parse accepts only "true" or "false", ignoring case and surrounding
				// white space; any other text, such as "yes" or "1", throws and is caught, so the
				// flag is saved as false.
				isActiveBoolean  = Boolean.Parse(isActiveTextBox.Text);
			}
			catch
			{				
			}
			
			// The third argument is passed as an empty string.
			configSvcs.SetService( serviceName, serviceIDString, string.Empty, isActiveBoolean);
			// Reloaded so that the rebind after leaving edit mode shows the values just saved.
			services = configSvcs.GetServices(false);

			serviceGrid.EditItemIndex = -1;
			SetupPage();
		}
	}
}
