using System;
using System.Resources;
using System.Web.UI.WebControls;
using Obrefen.MivaLix.PluginApp.BrowseLogic;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.PluginAppResources;

namespace Obrefen.MivaLix.PluginApp.Web
{
	/// <summary>
	/// Asks for the login of the selected location, which the select page could not open without
	/// one, and stores it for the user on the MivaLix server. The select page then goes on with
	/// that location as the current one.
	/// </summary>
	public class GetLocationCredentials : BrowseBasePage
	{
		protected System.Web.UI.WebControls.Label userNameLabel;
		protected System.Web.UI.WebControls.TextBox userNameTextBox;
		protected System.Web.UI.WebControls.Label passwordLabel;
		protected System.Web.UI.WebControls.TextBox passwordTextBox;
		protected System.Web.UI.WebControls.Label domainLabel;
		protected System.Web.UI.WebControls.TextBox domainTextBox;
		protected System.Web.UI.WebControls.Button okButton;

		private ResourceManager rm = ClassFactory.CreateResourceManager();

		private void Page_Load(object sender, System.EventArgs e)
		{
			ReinstateApplication(BrowsePageID.GetLocationCredentials, BrowsePageID.SelectLocation);

			headerPage.PluginOverallStatus = String.Format(rm.GetString("ERROR_MISSING_LOCATION_CREDS_1"), browseApplication.SelectedLocation.DisplayFullName);
			userNameLabel.Text = rm.GetString("RES_USERNAME_LABEL");
			passwordLabel.Text = rm.GetString("RES_PASSWORD_LABEL");
			domainLabel.Text = rm.GetString("RES_DOMAIN_LABEL");
		}

		/// <summary>
		/// Stores the login; a rejected one leaves the user here with the reason in the header.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			OpResult result = browseApplication.SetCredentials(browseApplication.SelectedLocation,
				userNameTextBox.Text, passwordTextBox.Text, domainTextBox.Text);
			if (result.Succeeded())
			{
				browseApplication.BrowseCredentialsCorrect = true;
				browseApplication.CurrentLocation = browseApplication.SelectedLocation;
				Response.Redirect(browseApplication.GetNextPage());
			}
			else
			{
				headerPage.PluginFault = result.LocalizedErrorMessage;
			}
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
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Error += new System.EventHandler(this.Page_Error);
		}
		#endregion
	}
}
