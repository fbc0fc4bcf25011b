namespace Obrefen.MivaLix.PluginApp.Web.App
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using System.Text.RegularExpressions;

	/// <summary>
	/// Test page for trimming the last two segments from a repository URL.
	/// </summary>
	public class TestRegEx : System.Web.UI.Page
	{
		#region Controls

		/// <summary>Control reference.</summary>
		protected System.Web.UI.WebControls.Label Label1;
		/// <summary>Control reference.</summary>
		protected System.Web.UI.WebControls.TextBox docuShareURLTextBox;
		/// <summary>Control reference.</summary>
		protected System.Web.UI.WebControls.Label genURLLabel;
		/// <summary>Control reference.</summary>
		protected System.Web.UI.WebControls.Button getURLButton;
		/// <summary>Control reference.</summary>
		protected System.Web.UI.WebControls.Label Label3;
		/// <summary>Control reference.</summary>
		protected System.Web.UI.WebControls.Label regExStrLabel;
		/// <summary>
		/// Lacks the control summary the fields above have; bound by name from the markup like
		/// them.
		/// </summary>
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label strManipGenLabel;
		protected System.Web.UI.WebControls.Label Label2;
		#endregion

		#region Page Events
		/// <summary>
		/// Fills in a sample URL on the first load.
		/// </summary>
		/// <param name="sender">caller</param>
		/// <param name="e">arguments</param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!this.IsPostBack)
			{
                // Sample input shown on first load only, so a postback keeps what the user typed.
                this.docuShareURLTextBox.Text = "http://docs.example/docushare/dsweb/Get/Document-937/dad60ac334e9458fb1c6f9783b0e544d.pdf";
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
			base.OnInit(e);
		}
		
		/// <summary>
		/// Provides code for designer.
		/// </summary>
		private void InitializeComponent()
		{    
			this.getURLButton.Click += new System.EventHandler(this.getURLButton_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void getURLButton_Click(object sender, System.EventArgs e)
		{
			string originalUrl = this.docuShareURLTextBox.Text;

            string lowerUrl = originalUrl.ToLower();
            // URLs ending in dsweb, with or without a slash, are skipped so the repository root is
            // not cut.
            if (!lowerUrl.EndsWith("dsweb") && !lowerUrl.EndsWith("dsweb/"))
            {
                // Removes the last two path segments: .../Get/Document-937/x.pdf becomes .../Get.
                Regex rx = new Regex("(\\/[^/]+\\/[^/]+)$");
                string regExStr = rx.ToString();
                string genUrl = rx.Replace(originalUrl, "");

                // Encoded because the text comes from user input and is shown as HTML.
                this.genURLLabel.Text = HttpUtility.HtmlEncode(genUrl);
                this.regExStrLabel.Text = regExStr;

                // Second method cuts only the last segment: the same sample becomes
                // .../Get/Document-937; text with no slash is left whole.
                int pos = originalUrl.LastIndexOf("/");

                string genUrl2 = pos >= 0 ? originalUrl.Substring(0, pos) : originalUrl; 
                this.strManipGenLabel.Text = HttpUtility.HtmlEncode(genUrl2);
            }
		}

    }
}
