/*
 * Admin page that loads the application's settings into form controls on the first request and
 * writes them back through three separate Apply buttons. On the first request Page_Load clears a
 * view-state password flag, fills every label from the rm resources, runs the app-state check,
 * marks the settings button in the header, and then SetupPage fills the controls from configDB and
 * configInfo. When the database is unavailable, SetupPage instead takes the URL from session
 * state. Each Apply handler saves only its own group of settings. The preferences button saves the
 * default OCR format and the preview page count. The advanced button saves the URL, log retention,
 * logging switch and custom logo, and the security button saves the default login and certificate
 * checks. Editing either password box sets the view-state flag, so the security handler writes the
 * password only when it was typed.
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
	/// Administration page for the application settings
	/// </summary>
	public class Settings : AdminBasePage
	{
	
		/// ConfigInfo
		protected ConfigInfo configInfo = new ConfigInfo();		

		/// <summary>
		/// Holds exactly two OCR format items, added by LoadDefaultFormatElements, with enum member
		/// names as their values.
		/// </summary>
		protected ListBox        defaultFileFormatListBox;
		protected PageLayout_Body pageLayout_Body;
		protected PageLayout_Foot pageLayout_Foot;
		protected PageLayout pageLayout;
		protected StyledButton advApplyButton;
		protected TextBox passwordTextBox;
		protected TextBox comfirmTextBox;
		protected TextBox domainTextBox;
		protected CheckBox defaultUserCheckBox;
		protected StyledLabel usernameLabel;
		protected TextBox      usernameTextBox;
		protected StyledLabel  passwordLabel;
		protected StyledLabel  comfirmLabel;
		protected StyledLabel  domainLabel;

		protected Spacer Spacer, Spacer3, Spacer1;
		protected StyledLabel titleLabel;
		protected Spacer Spacer2;
		protected StyledLabel descriptionLabel;
		protected Spacer Spacer4;
		protected Seperator Seperator2;
		protected Spacer Spacer5;
		protected BoundBox_Body bodyScrollInner;
		protected BoundBox bodyScroll;
		protected PageLayout_Head pageLayout_Head;
		protected BoundBox advSetBoundbox;
		protected BoundBox_Head advSetBoundboxHeader;
		protected BoundBox_Body advSetBoundboxBody;
		protected BoundBox prefBoundbox;
		protected BoundBox_Head prefBoundboxHeader;
		protected BoundBox_Body prefBoundboxBody;
		protected BoundBox securityBoundbox;
		protected BoundBox_Head securityBoundboxHeader;
		protected BoundBox_Body securityBoundboxBody;
		protected BoundBox loggingBoundbox;
		protected BoundBox_Head loggingBoundboxHeader;
		protected BoundBox_Body loggingBoundboxBody;
		protected StyledLabel logRotationInstrLabel;
		protected CheckBox loggingEnabledChk;
		protected BoundBox ssUrlBoundbox;
		protected BoundBox_Head ssUrlBoundboxHeader;
		protected BoundBox_Body ssUrlBoundboxBody;
		protected StyledLabel ssUrlInstrLabel;
		protected StyledLabel ssUrlTextboxLabel;
		protected BoundBox certBoundbox;
		protected BoundBox_Head certBoundboxHeader;
		protected BoundBox_Body certBoundboxBody;
		protected StyledLabel certInstrLabel;

		protected CheckBox securityCertificateExpirationCheckBox;
		protected CheckBox securityCertificateCACheckBox;
		protected CheckBox securityCertificateCNCheckBox;
		protected BoundBox maxPreviewsBoundbox;
		protected BoundBox_Head maxPreviewsBoundboxHeader;
		protected BoundBox_Body maxPreviewsBoundboxBody;
		protected StyledLabel maxPreviewsInstrLabel;
		protected StyledLabel maxPreviewsTextboxLabel;
		protected BoundBox defFormatBoundbox;
		protected BoundBox_Head defFormatBoundboxHeader;
		protected BoundBox_Body defFormatBoundboxBody;
		protected StyledLabel defFormatInstrLabel;
		protected StyledLabel defFormatTextboxLabel;
		protected BoundBox defLoginBoundbox;
		protected BoundBox_Head defLoginBoundboxHeader;
		protected BoundBox_Body defLoginBoundboxBody;
		protected StyledLabel defLoginInstrLabel;

		protected Spacer Spacer11, Spacer13;
		protected TextBox defFormatTextbox;
		protected Spacer Spacer10, Spacer14;
		protected TextBox maxPreviewsTextbox;

		protected Spacer Spacer7;
		protected BoundBox_Head secuirtyBoundboxHeader;
		protected Spacer Spacer17, Spacer8, Spacer9, Spacer16;
		protected BoundBox_Body secuirtyBoundboxBody;
		protected Spacer Spacer12, Spacer15, Spacer18;
		protected TextBox txtLogFileDays;
		protected Spacer Spacer6;
		protected BoundBox secuBoundbox;
		protected Spacer Spacer19;
		protected StyledButton securityApplyButton;
		protected StyledLabel logFileDaysLabel;
		protected StyledButton prefApplyButton;
		protected TextBox urlMivaLix;
		protected Spacer Spacer22, Spacer24;
		protected ButtonContainer prefButtonContainer;
		protected Spacer Spacer20, Spacer25;
		protected ButtonContainer securityButtonContainer;
		protected Spacer Spacer21, Spacer23;
		protected ButtonContainer advButtonContainer;
		protected Spacer Spacer26;

		protected BoundBox_Head logoBoundBoxHeader;
		protected StyledLabel logoInstrLabel;
		protected Spacer Spacer27;
		protected StyledLabel logoLabel;
		protected TextBox logoTextBox;
		protected BoundBox_Body logoBoundBoxBody;
		protected BoundBox logoBoundBox;
		protected Image logoImage;
		protected Portal_Header adminHeader;

		/// <summary>
		/// Page title built in LoadStrings from the title resource, the long application name and
		/// titleLabel's text.
		/// </summary>
		protected string dlgTitle = String.Empty;

		/// <summary>
		/// Cleared at the end of SetupPage.
		/// </summary>
		protected string js_data = String.Empty;

		/// <summary>
		/// Display texts for the two format list items; LoadStrings must fill them before
		/// LoadDefaultFormatElements adds the items, and Page_Load calls them in that order.
		/// </summary>
		private string pdfImageOnText      = string.Empty;
		private string pdfTextSubstitution = string.Empty;

		#region Page Event Handlers
		private void Page_Load(object sender, EventArgs   e)
		{
			if (!IsPostBack)
			{
				// false means neither password box has been edited; passwordTextBox_TextChanged
				// sets it, and securityApplyButton_Click unboxes it with a cast, so it must exist
				// before any postback.
				ViewState["password"] = false;
				// Must run before SetupPage, because the format list item texts are read here.
				LoadStrings();
				WebAppUtils.ConfigPageAppStateCheck(this);
				adminHeader.DisplaySettingsButtonSelected();
				SetupPage();
			}
		}
		#endregion

		#region Helper Methods
			private void LoadStrings()
			{
				// Header/Title
				titleLabel.Text         = rm.GetString("RES_MANAGE_SETTINGS");
				// The long application name and the title text just set are filled into the page
				// title format resource.
				dlgTitle                = String.Format( rm.GetString("RES_PAGE_TITLE"), rm.GetString("BRANDING_WEB_APP_NAME_LONG"), titleLabel.Text );

				// Advanced Section
				advSetBoundboxHeader.Text = rm.GetString("RES_UPDATE_ADVANCED_SETTINGS");
				advSetBoundboxHeader.ToolTip = rm.GetString("RES_UPDATE_ADVANCED_SETTINGS_TOOLTIP");
				loggingBoundboxHeader.Text = rm.GetString("RES_LOGGING_SECTION_HEADER");
				logRotationInstrLabel.Text = rm.GetString("RES_LOGGING_SECTION_INSTRUCTIONS");
				loggingEnabledChk.Text     = rm.GetString("RES_LOGGING_ENABLED");
				logFileDaysLabel.Text      = rm.GetString("RES_LOGGING_RETENTION_PERIOD");
				// The short branding name is inserted into each of these format resources; for the
				// instructions it is passed as both arguments.
				ssUrlBoundboxHeader.Text   = String.Format( rm.GetString("RES_MIVALIX_URL_SECTION_HEADER"), rm.GetString("BRANDING_MIVALIX_SHORT_NO_TM") );
				ssUrlInstrLabel.Text       = String.Format( rm.GetString("RES_MIVALIX_URL_SECTION_INSTRUCTIONS"), rm.GetString("BRANDING_MIVALIX_SHORT_NO_TM"), rm.GetString("BRANDING_MIVALIX_SHORT_NO_TM") );
				ssUrlTextboxLabel.Text     = String.Format( rm.GetString("RES_MIVALIX_URL_TEXTBOX_LABEL"), rm.GetString("BRANDING_MIVALIX_SHORT_NO_TM") );
				advApplyButton.Text        = rm.GetString("RES_APPLY");
				
				logoBoundBoxHeader.Text           = rm.GetString("RES_CUSTOM_LOGO_URL");

				// Preferences Section
				maxPreviewsBoundboxHeader.Text = rm.GetString("RES_MAXPREVIEW_SECTION_HEADER");
				maxPreviewsInstrLabel.Text     = rm.GetString("RES_MAXPREVIEW_SECTION_INSTRUCTIONS");
				maxPreviewsTextboxLabel.Text   = rm.GetString("RES_MAXPREVIEW_TEXTBOX_LABEL");
				defFormatBoundboxHeader.Text   = rm.GetString("RES_DEFAULT_FORMAT_SECTION_HEADER");
				defFormatInstrLabel.Text       = rm.GetString("RES_DEFAULT_FORMAT_SECTION_INSTRUCTIONS");
				defFormatTextboxLabel.Text     = rm.GetString("RES_DEFAULT_FORMAT_LISTBOX_LABEL");
				certBoundboxHeader.Text        = rm.GetString("RES_CERTIFICATE_VALIDATION_HEADER");
				certInstrLabel.Text			   = rm.GetString("RES_CERTIFICATE_VALIDATION_INSTRUCTIONS");
				securityCertificateExpirationCheckBox.Text = rm.GetString("RES_CERTIFICATE_VALIDATION_CERT_EXPIRED");
				securityCertificateCACheckBox.Text = rm.GetString("RES_CERTIFICATE_VALIDATION_AUTHORITY");
				securityCertificateCNCheckBox.Text = rm.GetString("RES_CERTIFICATE_VALIDATION_CN");

				// Pref Section
				prefBoundboxHeader.Text        = rm.GetString("RES_UPDATE_PREF_SETTINGS");
				prefBoundboxHeader.ToolTip     = rm.GetString("RES_UPDATE_PREF_SETTINGS_TOOLTIP");

				// Security Section
				securityBoundboxHeader.Text         = rm.GetString("RES_UPDATE_SECURITY_SETTINGS");
				securityBoundboxHeader.ToolTip      = rm.GetString("RES_UPDATE_SECURITY_SETTINGS_TOOLTIP");
				securityApplyButton.Text      = rm.GetString("RES_APPLY");

				//  Description
				descriptionLabel.Text      = rm.GetString("RES_MANAGE_SETTINGS_DESC");

				// Pref Description
				prefApplyButton.Text    = rm.GetString("RES_APPLY");

				// Login Section
				defLoginBoundboxHeader.Text    = rm.GetString("RES_DEFAULT_LOGIN_SECTION_HEADER");
				defLoginInstrLabel.Text        = string.Format( rm.GetString("RES_DEFAULT_LOGIN_SECTION_INSTRUCTIONS"), rm.GetString("BRANDING_WEB_APP_NAME_SHORT_ALT_NOTM"), rm.GetString("BRANDING_MIVALIX_SHORT_NO_TM"));
				defaultUserCheckBox.Text             = String.Format( rm.GetString("RES_MIVALIX_USER_CHECKBOX_LABEL"), rm.GetString("BRANDING_MIVALIX_SHORT_NO_TM") );
				usernameLabel.Text             = rm.GetString("RES_USERNAME_LABEL");
				passwordLabel.Text             = rm.GetString("RES_PASSWORD_LABEL");
				comfirmLabel.Text              = rm.GetString("RES_COMFIRM_LABEL");	
				domainLabel.Text               = rm.GetString("RES_DOMAIN_LABEL");	

				// Copyright
				pageLayout_Foot.Text       = rm.GetString("RES_COPYRIGHT");

				// Stored in fields rather than on controls, because they are only used later when
				// LoadDefaultFormatElements adds the list items.
				pdfImageOnText				  = rm.GetString("RES_FILE_TYPE_PDF_IMAGE_ON_TEXT");
				pdfTextSubstitution			  = rm.GetString("RES_FILE_TYPE_PDF_NORMAL_TEXT");
			}

			private void SetupPage()
			{			
				// SetupPage is only called on the first request, so the two items are added once
				// rather than on every postback.
				LoadDefaultFormatElements();
		
				if(configDB.IsDatabaseAvailable)
				{
					// Setup Admin Elements
					urlMivaLix.Text     = configDB.MivaLixURL;

					// The same stored logo value is used both as the editable text and as the
					// preview image URL.
					logoTextBox.Text  = configInfo.CustomLogo;
					logoImage.ImageUrl = configInfo.CustomLogo;

					defaultUserCheckBox.Checked             = configDB.UserAdminSpecified;
					usernameTextBox.Text      = configDB.UserNameDefault;
					// The stored password is never shown; both boxes start blank, and the password
					// is written back only if the user edits one of them.
					passwordTextBox.Text      = string.Empty;
					comfirmTextBox.Text       = passwordTextBox.Text;
					domainTextBox.Text        = configDB.UserDomainDefault;
					// The login inputs and labels are enabled only when a default user is stored
					// as specified.
					EnableUserPaswordControls(configDB.UserAdminSpecified);
					LoadCertificateTrustSettings();
					LoadLoggingSettings();

					// Enum.GetName gives the same member name that Convert.ToString put into the
					// item values, so a stored AdobePDFwithimageontext selects the first item. A
					// stored format other than the two listed has no matching item.
					defaultFileFormatListBox.SelectedValue = Enum.GetName(typeof(OcrFormat), configInfo.DefaultOcrFormat);
					maxPreviewsTextbox.Text          = configInfo.DefaultNumPreviewPages.ToString();
				}
				else
				{
					// Setup Admin Elements
					string url = (Session["MivaLixURL"] as string);
					// A missing or empty session value falls back to configDB's URL, even though
					// the database is unavailable.
					if ((url == null) || (url == String.Empty))
					{
						url = configDB.MivaLixURL;
					}
					urlMivaLix.Text = url;

					// With no database, the first of the two formats is preselected.
					defaultFileFormatListBox.SelectedValue = Convert.ToString( OcrFormat.AdobePDFwithimageontext );
				}

				js_data                        = String.Empty;
		}

		/// <summary>
		/// Inputs and their labels are switched together, so a disabled login section also looks
		/// greyed out.
		/// </summary>
		private void EnableUserPaswordControls(bool enabled)
		{			
			usernameTextBox.Enabled = enabled;
			passwordTextBox.Enabled = enabled;
			comfirmTextBox.Enabled	= enabled;
			domainTextBox.Enabled	= enabled;
			usernameLabel.Enabled	= enabled;
			passwordLabel.Enabled	= enabled;
			comfirmLabel.Enabled	= enabled;
			domainLabel.Enabled		= enabled;
		}

		private void LoadLoggingSettings()
		{
			loggingEnabledChk.Checked = configInfo.IsLoggingEnabled;
			txtLogFileDays.Text       = configInfo.NumDaysToKeepLogs.ToString();
		}

		private void LoadCertificateTrustSettings()
		{
			// The boxes mean "validate", which is the opposite of the stored trust flags. For
			// example, TrustCertificateExpiration true leaves the expiration box unchecked.
			// securityApplyButton_Click inverts the values back.
			securityCertificateExpirationCheckBox.Checked = !configInfo.TrustCertificateExpiration;
			securityCertificateCACheckBox.Checked         = !configInfo.TrustCertificateAuthority;
			securityCertificateCNCheckBox.Checked         = !configInfo.TrustCertificateName;
		}

		private void LoadDefaultFormatElements()
		{
			// Item values are enum member names so that prefApplyButton_Click can turn the
			// selected value back into an OcrFormat with Enum.Parse.
			defaultFileFormatListBox.Items.Add( new ListItem( pdfImageOnText,      Convert.ToString( OcrFormat.AdobePDFwithimageontext ) ) );
			defaultFileFormatListBox.Items.Add( new ListItem( pdfTextSubstitution, Convert.ToString( OcrFormat.AdobePDFwithimagesubstitutes ) ) );
		}
		#endregion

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
			this.prefApplyButton.Click += new System.EventHandler(this.prefApplyButton_Click);
			this.defaultUserCheckBox.CheckedChanged += new System.EventHandler(this.DefaultUserCheckBox_CheckedChanged);
			this.passwordTextBox.TextChanged+= new System.EventHandler(this.passwordTextBox_TextChanged);
			this.comfirmTextBox.TextChanged += new System.EventHandler(this.passwordTextBox_TextChanged);
			this.domainTextBox.TextChanged+= new System.EventHandler(this.domainTextBox_TextChanged);
			this.securityApplyButton.Click+= new System.EventHandler(this.securityApplyButton_Click);
			this.urlMivaLix.TextChanged += new EventHandler(this.urlSMATRTsend_TextChanged);
			this.advApplyButton.Click += new System.EventHandler(this.advApplyButton_Click);
			this.Error += new System.EventHandler(this.Page_Error);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

		private void urlSMATRTsend_TextChanged(object sender, System.EventArgs e)
		{
		
		}
		
		private void DefaultUserCheckBox_CheckedChanged(object sender,System.EventArgs e)
		{
			// The login inputs follow the checkbox at once, before Apply is pressed.
			EnableUserPaswordControls( defaultUserCheckBox.Checked );
		}
				
		private void usernameTextBox_TextChanged(object sender, System.EventArgs e)
		{
		}
				
		private void passwordTextBox_TextChanged(object sender, System.EventArgs e)
		{
			// The password and confirm boxes share this handler, so editing either one marks the
			// password as changed.
			ViewState["password"] = true;
		}
		
		private void domainTextBox_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void prefApplyButton_Click(object sender, System.EventArgs e) 
		{					
			if(configDB.IsDatabaseAvailable)
		    {
				string selection = defaultFileFormatListBox.SelectedValue;
				// The selected value is an enum member name taken from the item values built in
				// LoadDefaultFormatElements.
				configInfo.DefaultOcrFormat = (OcrFormat) Enum.Parse( typeof(OcrFormat), selection);

				int result;
				// TryParse leaves 0 on failure, so non-numeric, zero and negative input all take
				// the else branch. For example, "abc" restores the stored count, while "5" is
				// saved.
				int.TryParse(maxPreviewsTextbox.Text, out result);
				if (result > 0)
				{
					configInfo.DefaultNumPreviewPages = result;
				}
				else
				{
					maxPreviewsTextbox.Text = configInfo.DefaultNumPreviewPages.ToString();
				}
			}
		}

		private void advApplyButton_Click(object sender, System.EventArgs e) 
		{					
			if(configDB.IsDatabaseAvailable)
		    {
				// Save all admin based changes to database
				configDB.MivaLixURL = urlMivaLix.Text;

				int result;
				// Same rule as the preview count: only a positive number of days is saved, and any
				// other input shows the stored value again.
				int.TryParse(txtLogFileDays.Text, out result);

				if (result > 0)
				{
					configInfo.NumDaysToKeepLogs = result;
				}
				else
				{
					txtLogFileDays.Text = configInfo.NumDaysToKeepLogs.ToString();
				}

				configInfo.IsLoggingEnabled = loggingEnabledChk.Checked;
				configInfo.CustomLogo = logoTextBox.Text.ToString();
				// The preview image switches to the new logo URL in the same response.
				logoImage.ImageUrl = configInfo.CustomLogo;
			}
			// Written even without a database; SetupPage reads it back when the database is
			// unavailable.
			Session["MivaLixURL"] = urlMivaLix.Text;
		}

		private void securityApplyButton_Click(object sender, System.EventArgs e)
		{
			if(configDB.IsDatabaseAvailable)
		    {
				// Save all admin based changes to database
				bool passwordChanged = (bool) ViewState["password"];

				// A mismatch blocks saving only when the password was edited and the default user
				// is enabled. In that case nothing is saved, including the certificate settings.
				if  (passwordChanged && defaultUserCheckBox.Checked && passwordTextBox.Text != comfirmTextBox.Text)
					return;  

				configDB.UserAdminSpecified  = defaultUserCheckBox.Checked;
				configDB.UserNameDefault     = usernameTextBox.Text;
				configDB.UserDomainDefault   = domainTextBox.Text;

				if (passwordChanged)
				{
					// An unedited password keeps its stored value, because the boxes are always
					// shown blank.
					configDB.UserPasswordDefault = passwordTextBox.Text;
				}
						
				// Blanking the boxes and clearing the flag means a later Apply without typing
				// leaves the stored password alone.
				passwordTextBox.Text=string.Empty;
				comfirmTextBox.Text  = passwordTextBox.Text;					

				ViewState["password"] = false;			
				EnableUserPaswordControls(configDB.UserAdminSpecified);

				// Checked boxes mean "validate", so they are inverted into ignore flags. For
				// example, a checked expiration box passes false.
				bool ignoreCertExpiration = !securityCertificateExpirationCheckBox.Checked;
				bool ignoreCertAuthority = !securityCertificateCACheckBox.Checked;
				bool ignoreCertCN = !securityCertificateCNCheckBox.Checked;
				configDB.SetCertificateTrust(ignoreCertExpiration, ignoreCertAuthority, ignoreCertCN);
			}
		}
	}
}
