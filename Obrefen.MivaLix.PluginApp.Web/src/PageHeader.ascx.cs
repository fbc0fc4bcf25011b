namespace Obrefen.MivaLix.PluginApp.Web
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		Page header control holding status, fault and info text.
	/// </summary>
	public class PageHeaderNTB : System.Web.UI.UserControl
	{
		/// <summary>
		/// The status, fault and info fields are public so the markup can write them; the setters
		/// below only assign them.
		/// </summary>
		public string srStatus = string.Empty;

		public string srFault = string.Empty;

		public string srInfo = string.Empty;

		/// <summary>
		/// Write-only; pages set the text and the markup reads srStatus.
		/// </summary>
		public string PluginOverallStatus
		{
			set { srStatus = value; }
		}
		public string PluginFault
		{
			set { srFault = value; }
		}
		public string PluginInfo
		{
			set { srInfo = value; }
		}



		private void Page_Load(object sender, System.EventArgs e)
		{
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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
