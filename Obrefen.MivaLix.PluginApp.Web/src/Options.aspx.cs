using System;
using System.Resources;
using System.Web.UI.WebControls;
using Obrefen.MivaLix.PluginApp.BrowseLogic;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.PluginAppResources;

namespace Obrefen.MivaLix.PluginApp.Web
{
	/// <summary>
	/// Options of the scanned document (BrowsePageID.Options): the name it is stored under and its
	/// format (the OcrFormat application variable).
	/// </summary>
	public class Options : BrowseBasePage
	{
		protected System.Web.UI.WebControls.Label fileNameLabel;
		protected System.Web.UI.WebControls.TextBox fileNameTextBox;
		protected System.Web.UI.WebControls.Label formatLabel;
		protected System.Web.UI.WebControls.DropDownList formatDropDownList;
		protected System.Web.UI.WebControls.Button okButton;

		private ResourceManager rm = ClassFactory.CreateResourceManager();

		private void Page_Load(object sender, System.EventArgs e)
		{
			ReinstateApplication(BrowsePageID.Options, BrowsePageID.Preview);

			fileNameLabel.Text = rm.GetString("RES_IMPORT_EXPORT_FILENAME_LABEL");
			formatLabel.Text = rm.GetString("RES_DEFAULT_FORMAT_LISTBOX_LABEL");
			if (!IsPostBack)
			{
				// the formats the administrator chooses the default from (Settings.aspx)
				formatDropDownList.Items.Add(new ListItem(rm.GetString("RES_FILE_TYPE_PDF_IMAGE_ON_TEXT"), Convert.ToString(OcrFormat.AdobePDFwithimageontext)));
				formatDropDownList.Items.Add(new ListItem(rm.GetString("RES_FILE_TYPE_PDF_NORMAL_TEXT"), Convert.ToString(OcrFormat.AdobePDFwithimagesubstitutes)));
				ListItem current = formatDropDownList.Items.FindByValue(Convert.ToString(browseApplication.ApplicationVariables[ApplicationVariableKeys.OcrFormatKey]));
				if (current != null)
				{
					current.Selected = true;
				}
				fileNameTextBox.Text = browseApplication.DestinationFilename;
			}
		}

		/// <summary>
		/// Keeps the options for the store and goes back to the preview.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			string fileName = fileNameTextBox.Text.Trim();
			browseApplication.DestinationFilename = (fileName.Length > 0) ? fileName : null;
			browseApplication.ApplicationVariables[ApplicationVariableKeys.OcrFormatKey] = (OcrFormat)Enum.Parse(typeof(OcrFormat), formatDropDownList.SelectedValue);
			Response.Redirect(browseApplication.GetPage(BrowsePageID.Preview));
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
