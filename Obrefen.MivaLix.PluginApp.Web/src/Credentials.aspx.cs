using System;
using System.Resources;
using System.Web.UI.WebControls;
using Obrefen.MivaLix.PluginApp.BrowseLogic;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.PluginAppResources;

namespace Obrefen.MivaLix.PluginApp.Web
{
	/// <summary>
	/// Login page of an application (BrowsePageID.Login): the user's account is checked on the
	/// MivaLix server, then the select page follows.
	/// </summary>
	public class Credentials : BrowseBasePage
	{
		protected System.Web.UI.WebControls.Label userNameLabel;
		protected System.Web.UI.WebControls.TextBox userNameTextBox;
		protected System.Web.UI.WebControls.Label passwordLabel;
		protected System.Web.UI.WebControls.TextBox passwordTextBox;
		protected System.Web.UI.WebControls.Label domainLabel;
		protected System.Web.UI.WebControls.TextBox domainTextBox;
		protected System.Web.UI.WebControls.Button loginButton;

		private ResourceManager rm = ClassFactory.CreateResourceManager();

		private void Page_Load(object sender, System.EventArgs e)
		{
			ReinstateApplication(BrowsePageID.Login, BrowsePageID.None);

			userNameLabel.Text = rm.GetString("RES_USERNAME_LABEL");
			passwordLabel.Text = rm.GetString("RES_PASSWORD_LABEL");
			domainLabel.Text = rm.GetString("RES_DOMAIN_LABEL");
		}

		/// <summary>
		/// Checks the account; a rejected one leaves the user here with the reason in the header.
		/// </summary>
		private void loginButton_Click(object sender, System.EventArgs e)
		{
			OpResult result = browseApplication.ValidateCredentials(userNameTextBox.Text, passwordTextBox.Text, domainTextBox.Text);
			if (result.Succeeded())
			{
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
			this.loginButton.Click += new System.EventHandler(this.loginButton_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Error += new System.EventHandler(this.Page_Error);
		}
		#endregion
	}
}
