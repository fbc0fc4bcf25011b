/*
 * Defines the XML shape of a scan preview's start data and a login page that takes a user name,
 * password and domain. The page starts the scan application through the base page's
 * InitializeApplication and transfers to the page URI that call returns.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Resources;

namespace Obrefen.MivaLix.PluginApp.Web.App
{
	/// <summary>
	/// Serializes as a previewInitData root in the given namespace, with the first page URI as a
	/// child element and the page count as an attribute.
	/// </summary>
	[ System.Serializable, System.Xml.Serialization.XmlRootAttribute( "previewInitData", Namespace="http://www.vendor.example/office/scan-eip/preview-data", IsNullable = true ), System.Xml.Serialization.XmlTypeAttribute( Namespace="http://www.vendor.example/office/scan-eip/preview-data" ) ]

	public class PreviewInitData
	{
		[System.Xml.Serialization.XmlElement( "firstPageUri" )]
		public string FirstPageUri;
        
		/// <summary>
		/// PageCount stays 0 when the attribute is absent during deserialization.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute( AttributeName = "pageCount" ) ]
		public int PageCount = 0;
	}


	public class BrowseScanLogin : Obrefen.MivaLix.PluginApp.Web.BrowseBasePage
	{
		protected System.Web.UI.WebControls.TextBox passwordTextBox;
		protected System.Web.UI.WebControls.Label testLabel;
		protected System.Web.UI.WebControls.TextBox headerPage_debugTextBox;
		protected System.Web.UI.WebControls.Button loginInfoButton;
		protected System.Web.UI.WebControls.TextBox userNameTextBox;
		protected System.Web.UI.WebControls.TextBox domainTextBox;
		protected System.Web.UI.WebControls.Label passwordTestLabel;

		/// <summary>
		/// Set to "Got it" only when a user name was entered at click time, and otherwise stays
		/// empty.
		/// </summary>
		public string js_userName = string.Empty;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Handlers are wired before base.OnInit, so the Load, Click and Error events reach this
		/// page's methods.
		/// </summary>
		protected override void OnInit(EventArgs e)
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
			this.loginInfoButton.Click += new System.EventHandler(this.loginInfoButton_Click);
			this.ID = "LoginForm";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Error += new System.EventHandler(this.Page_Error);

		}
		#endregion

		private void loginInfoButton_Click(object sender, System.EventArgs e)
		{
			testLabel.Text = "Button Click occurred";
			Common.Logger.LogInfo(this.ToString(), "BrowseScanLogin - Credentials received button click occurred");
			// The label and js_userName change only for a non-empty user name, but the login
			// attempt below still runs with blank fields.
			if (this.userNameTextBox.Text != null && this.userNameTextBox.Text != string.Empty)
			{
				Common.Logger.LogVerbose("BrowseScanLogin.aspx.cs - user name from session", this.userNameTextBox.Text);
				testLabel.Text = this.userNameTextBox.Text;
				js_userName = "Got it";
			}
			string userName = userNameTextBox.Text;
			string password = passwordTextBox.Text;
			string domain = domainTextBox.Text;	
    
			Common.Logger.LogInfo(this.ToString(), "BrowseScanLogin - Username and domain = {0}, {1}", userName, domain);
    
			//Initialize a InitializeApplication after login.
			string  pageURI;
			pageURI = InitializeApplication(new BrowseLogic.ScanApplication(), userName, password, domain);			
    
			// Server.Transfer keeps the original URL in the browser and ends this request, so
			// nothing after it runs.
			Server.Transfer(pageURI);

		}	
	}
}
