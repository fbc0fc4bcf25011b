/*
 * A drop-down list that acts as a clickable widget. Its settings (action, navigation URL and
 * target, JavaScript, confirmation prompts, validation and wait behavior) live in ViewState, and
 * each getter has its own default for an unset key. Rendering adds an onclick attribute built by
 * WidgetWithSkin_TextButton.ClickString from this control. On postback, RaisePostBackEvent
 * optionally validates the page, raises Click, then Command, then bubbles the command to parent
 * controls. CreateChildControls registers the widget scripts, and Render calls EnsureChildControls
 * first so that registration happens before any output.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Xml.Serialization;


namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// Derives from DropDownList but handles postbacks through IPostBackEventHandler, so its events
	/// come from the custom click script rather than from selection changes.
	/// </summary>
	[DefaultProperty("Text"),
	ToolboxData("<{0}:StyledDropDownList runat=server></{0}:StyledDropDownList>")]
	public class StyledDropDownList : System.Web.UI.WebControls.DropDownList, IPostBackEventHandler, IWidgetClickable
	{
		// These fields prevent us from constantly re-reading the web.config
		private static bool varDoHtmlEncoding = false;
		/// <summary>
		/// Both flags are static, so the config switch is read at most once per application domain
		/// and shared by every instance. Editing the setting later has no effect until the domain
		/// restarts.
		/// </summary>
		private static bool gotDoHtmlEncoding = false;

		/// <summary>
		/// Hides the base AutoPostBack from the designer and from code that uses this type, and
		/// reports false. Posting back is left to the generated click script.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private new bool AutoPostBack { get {return false;} }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool Internal_DoHtmlEncoding
		{
			get
			{
				// Once the switch has been read, later calls return the cached value without
				// touching web.config.
				if(gotDoHtmlEncoding)
					return varDoHtmlEncoding;

				// A missing or empty setting falls through to false.
				string DoHtmlEncodingAppValue = StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.DoHtmlEncoding");
				
				if(DoHtmlEncodingAppValue != null && DoHtmlEncodingAppValue.Length > 0)
				{
					// The comparison ignores case and accepts only "true" or "yes". For example,
					// "Yes" gives true, while "1" or "on" gives false.
					if(DoHtmlEncodingAppValue.ToLower() == "true" || DoHtmlEncodingAppValue.ToLower() == "yes")
						varDoHtmlEncoding = true;
					else
						varDoHtmlEncoding = false;
				}
				else
					varDoHtmlEncoding = false;


				// Set after varDoHtmlEncoding so the cached value is already in place when the
				// flag reads true.
				gotDoHtmlEncoding = true;
				return varDoHtmlEncoding;
			}
		}

		[Category("Behavior"),
		DefaultValue(true),
		Bindable(true),
		Description("Whether the Text is HTML Encoded. {true, false}. Default is DoHtmlEncoding Config Switch.")]
		public virtual bool HtmlEncodeText {
			get {
				object o = ViewState["HtmlEncodeText"];
				// A control that never sets HtmlEncodeText follows the global config switch. An
				// explicit true or false in ViewState overrides it for this control only.
				return (o == null) ? Internal_DoHtmlEncoding : (bool)o;
			}
			set { ViewState["HtmlEncodeText"] = value; }
		}

		[Category("Behavior"), 
		DefaultValue(ButtonAction.Event),
		Bindable(true),	 
		Description("Action to Perform. {None, Event, URL, JavaScript, FileDownload, Refresh}. The default is Event.")]
		public virtual ButtonAction Action {
			get {
				object o = ViewState["Action"];
				// Unset means Event, so a plain instance posts back and raises Click and Command.
				return (o == null) ? ButtonAction.Event : (ButtonAction) o;
			}
			set{ ViewState["Action"] = value; }
		}

		[Category("Behavior"), 
		DefaultValue(""), 
		Bindable(true),	 
		Description("The command associated with the button. Only applies to Event Action.")]
		public virtual string CommandName {
			get {
				// The string getters below share this pattern: an unset ViewState key reads as an
				// empty string, never null.
				string s= (string)ViewState["CommandName"];
				return(s == null) ? string.Empty : s;
			}
			set{ ViewState["CommandName"] = value; }
		}

		[Category("Behavior"),
		DefaultValue(""),
		Bindable(true),
		Description("The command argument associated with the button. Only applies to Event Action.")]
		public virtual string CommandArgument {
			get {
				string s= (string)ViewState["CommandArgument"];
				return(s == null) ? string.Empty : s;
			}
			set{ ViewState["CommandArgument"] = value; }
		}

		[Category("Navigation"),
		DefaultValue(""),
		Bindable(true),
		Description("NavigateUrl. Only applies to URL Action.")]
		public virtual string NavigateUrl {
			get {
				string s= (string)ViewState["NavigateUrl"];
				return(s == null) ? string.Empty : s;
			}
			set{ ViewState["NavigateUrl"] = value; }
		}

		[Category("Navigation"),
		DefaultValue(""),
		Bindable(true),
		Description("Target (Optional). Only applies to URL Action.\ne.g. blank, _parent, _search, _self, _top or name.")]
		public virtual string Target {
			get {
				string s= (string)ViewState["Target"];
				return(s == null) ? string.Empty : s;
			}
			set{ ViewState["Target"] = value; }
		}


		[Category("Javascript"),
		DefaultValue(""),
		Bindable(true),
		Description("JavaScript Text.\nOnly applies to JavaScript Action.")]
		public virtual string JavaScript {
			get {
				string s= (string)ViewState["JavaScript"];
				return(s == null) ? string.Empty : s;
			}
			// Line breaks become spaces so the script stays on one line inside the onclick
			// attribute. For example, "a();\nb();" is stored as "a(); b();".
			set{ ViewState["JavaScript"] = value.Replace("\n", " ").Replace("\r", " "); }
		}


		[Category("Behavior"),
		DefaultValue(true),
		Bindable(true),
		Description("Causes Validation of Page. {true, false} Only applies to Event Action. Default False.")]
		public virtual bool CausesValidation {
			get {
				object s= ViewState["CausesValidation"];
				// Unset reads as true. Only an explicit false stops RaisePostBackEvent from
				// calling Page.Validate.
				return(s == null || (bool)s == true);
			}
			set{ ViewState["CausesValidation"] = value; }
		}

		[Category("Behavior"),
		DefaultValue(false),
		Bindable(true),
		Description("Causes Validation of Page for the JavaScript. {true, false} Default False.")]
		public virtual bool JavaScriptCausesValidation {
			get {
				object s= ViewState["JavaScriptCausesValidation"];
				// The opposite default: unset reads as false, and only an explicit true turns it
				// on.
				return(s != null && (bool)s == true);
			}
			set{ ViewState["JavaScriptCausesValidation"] = value; }
		}

		[Category("Behavior"),
		DefaultValue("Text"),
		Bindable(true),
		Description("JavaScript Function should return True or False. Runs before the ConfirmText call, and before the client side validators.")]
		public virtual string ConfirmJavaScript {
			get {
				string s= (string)ViewState["ConfirmJavaScript"];
				return(s == null) ? string.Empty : s;
			}
			set{
				// Line breaks become spaces, then spaces and semicolons are trimmed from both
				// ends, so " return ok();\n" is stored as "return ok()". A double quote anywhere
				// in the given value raises an ApplicationException that names the control's
				// ClientID.
				ViewState["ConfirmJavaScript"] = value.Replace("\n", " ").Replace("\r", " ").Trim(" ;".ToCharArray());
				if(value.IndexOf("\"") != -1)
					throw new System.ApplicationException("The attribute \"ConfirmJavaScript\" for the control \"" + this.ClientID + "\" contains an illegal double quote character. [" + value + "] Define a new function that returns \"true\" or \"false\" containing this script and than call that function.");
			}
		}

		[Category("Behavior"),
		DefaultValue("Text"),
		Bindable(true),
		Description("JavaScript Function should return True or False. Runs after the ConfirmText call and after the client side validators.")]
		public virtual string ConfirmJavaScript_AfterValidation {
			get {
				string s= (string)ViewState["ConfirmJavaScript_AfterValidation"];
				return(s == null) ? string.Empty : s;
			}
			set{ 
				// Same normalisation and double-quote rule as ConfirmJavaScript, applied to the
				// check that runs after validation.
				ViewState["ConfirmJavaScript_AfterValidation"] = value.Replace("\n", " ").Replace("\r", " ").Trim(" ;".ToCharArray());

				if(value.IndexOf("\"") != -1)
					throw new System.ApplicationException("The attribute \"ConfirmJavaScript_AfterValidation\" for the control \"" + this.ClientID + "\" contains an illegal double quote character. [" + value + "] Define a new function that returns \"true\" or \"false\" containing this script and than call that function.");
			}
		}

		[Category("Behavior"),
		DefaultValue("Text"),
		Bindable(true),
		Description("Ask Text Confirmation to Proceed with action. Runs after the ConfirmJavaScript call.")]
		public virtual string ConfirmText {
			get {
				string s= (string)ViewState["ConfirmText"];
				return(s == null) ? string.Empty : s;
			}
			set{ ViewState["ConfirmText"] = value; }
		}

		[Category("Behavior"),
		DefaultValue("Text"),
		Bindable(true),
		Description("Ask Text Confirmation to Proceed with action. Runs after the ConfirmJavaScript call. (After Validation)")]
		public virtual string ConfirmText_AfterValidation {
			get {
				string s= (string)ViewState["ConfirmText_AfterValidation"];
				return(s == null) ? string.Empty : s;
			}
			set{ ViewState["ConfirmText_AfterValidation"] = value; }
		}

		[Category("Appearance"), 
		DefaultValue(""),
		Bindable(true),
		Description("The Arguments for the Confirm Text {0}, {1} ... in the Text String.")]
		public virtual string ConfirmTextFormatArgs
		{
			get
			{
				string s= (string)ViewState["ConfirmTextFormatArgs"];
				return(s == null) ? string.Empty : s;
			}
			set{ ViewState["ConfirmTextFormatArgs"] = value; }
		}

		[Category("Appearance"), 
		DefaultValue(""),
		Bindable(true),
		Description("The Arguments for the Confirm Text {0}, {1} ... in the Text String (After Validation).")]
		public virtual string ConfirmTextFormatArgs_AfterValidation
		{
			get
			{
				string s= (string)ViewState["ConfirmTextFormatArgs_AfterValidation"];
				return(s == null) ? string.Empty : s;
			}
			set{ ViewState["ConfirmTextFormatArgs_AfterValidation"] = value; }
		}

		[Category("Appearance"), 
		DefaultValue(","), 
		Bindable(true),
		Description("Delimeters for the Arguments {0}, {1} ... in the Confirm Text String. Default is Comma.")]
		public virtual string ConfirmTextFormatArgDelimiters
		{
			get
			{
				string s= (string)ViewState["ConfirmTextFormatArgDelimiters"];
				// Unset means a comma separates the format arguments, so "a,b" supplies {0}="a"
				// and {1}="b".
				return(s == null) ? "," : s;
			}
			set{ ViewState["ConfirmTextFormatArgDelimiters"] = value; }
		}

		[Category("Appearance"), 
		DefaultValue(","),
		Bindable(true),
		Description("Delimeters for the Arguments {0}, {1} ... in the Confirm Text String. Default is Comma. (After Validation)")]
		public virtual string ConfirmTextFormatArgDelimiters_AfterValidation
		{
			get
			{
				string s= (string)ViewState["ConfirmTextFormatArgDelimiters_AfterValidation"];
				return(s == null) ? "," : s;
			}
			set{ ViewState["ConfirmTextFormatArgDelimiters_AfterValidation"] = value; }
		}


		[Category("Behavior"), 
		DefaultValue(true),
		Bindable(true),
		Description("Whether to Localize Confirmation Text. {true, false}. Default is True.")]
		public virtual bool LocalizeConfirmText {
			get {
				object s= ViewState["LocalizeConfirmText"];
				// Unset reads as true, so confirmation text is localized unless it is explicitly
				// turned off.
				return(s == null || (bool)s == true);
			}
			set{ ViewState["LocalizeConfirmText"] = value;}
		}

		[Category("Behavior"), 
		DefaultValue(true),
		Bindable(true),
		Description("Whether to Localize Confirmation Text. {true, false}. Default is True. (After Validation)")]
		public virtual bool LocalizeConfirmText_AfterValidation {
			get {
				object s= ViewState["LocalizeConfirmText_AfterValidation"];
				return(s == null || (bool)s == true);
			}
			set{ ViewState["LocalizeConfirmText_AfterValidation"] = value;}
		}

		[Category("Behavior"), 
		DefaultValue(false),
		Bindable(true),
		Description("Whether to Localize Confirmation Text Format Arguments. {true, false}. Default is False.")]
		public virtual bool LocalizeConfirmTextFormatArgs {
			get {
				object s= ViewState["LocalizeConfirmTextFormatArgs"];
				// Unset reads as false, so format arguments are used as given unless this is
				// explicitly set.
				return(s != null && (bool)s == true);
			}
			set{ ViewState["LocalizeConfirmTextFormatArgs"] = value;}
		}

		[Category("Behavior"), 
		DefaultValue(false),
		Bindable(true),
		Description("Whether to Localize Confirmation Text Format Arguments. {true, false}. Default is False. (After Validation)")]
		public virtual bool LocalizeConfirmTextFormatArgs_AfterValidation {
			get {
				object s= ViewState["LocalizeConfirmTextFormatArgs_AfterValidation"];
				return(s != null && (bool)s == true);
			}
			set{ ViewState["LocalizeConfirmTextFormatArgs_AfterValidation"] = value;}
		}

		[Category("Behavior"), 
		DefaultValue(WaitType.Auto),
		Bindable(true),
		Description("Wait for return page when applicable. {Auto, On, Off} Default Auto depends on the action chosen.")]
		public virtual WaitType WaitForReturnPage {
			get {
				object o = ViewState["WaitForReturnPage"];
				return (o == null) ? WaitType.Auto : (WaitType) o;
			}
			set{ ViewState["WaitForReturnPage"] = value;}
		}

		[Category("Behavior"), 
		DefaultValue(WaitType.Auto),
		Bindable(true),
		Description("Behavior while waiting for the return page {DisablePage, DisableButton, NoDisable} Default is DisablePage.")]
		public virtual WaitMethod WaitBehavior {
			get {
				object o = ViewState["WaitBehavior"];
				// The DefaultValue attribute names WaitType.Auto, but the getter falls back to
				// WaitMethod.DisablePage.
				return (o == null) ? WaitMethod.DisablePage : (WaitMethod) o;
			}
			set{ ViewState["WaitBehavior"] = value;}
		}

		[Category("Behavior"), 
		DefaultValue(NewWindowForURLsType.On),
		Description("Whether the Context Menu Displays the Open in New Window Action for Actions of type URL. {TopFrameOnly, On, Off}")]
		public virtual NewWindowForURLsType NewWindowForURLs {
			get {
				object o = ViewState["NewWindowForURLs"];
				// Unset reads as On.
				return (o == null) ? NewWindowForURLsType.On : (NewWindowForURLsType) o;
			}
			set{ ViewState["NewWindowForURLs"] = value;}
		}

		// Event keys for the Click and Command handlers.
		private static readonly object EventClick = new object();
		/// <summary>
		/// Each object is an identity key into the control's Events list, one per event. They are
		/// static and readonly so every instance uses the same keys.
		/// </summary>
		private static readonly object EventCommand = new object();

		
		[Category("Action"),
		Description("Fires when the button is clicked. Only applies to Event Action.")]
		public event EventHandler Click
		{
			// Handlers are kept in the inherited EventHandlerList, so a control with no
			// subscribers stores no delegate fields.
			add {	Events.AddHandler(EventClick, value); }
			remove { Events.RemoveHandler(EventClick, value); }
		}
		[Category("Action"),
		Description("Also Raised when the button is clicked and an associated command is defined. Only applies to Event Action.")]
		public event CommandEventHandler Command{
			add { Events.AddHandler(EventCommand, value); }
			remove { Events.RemoveHandler(EventCommand, value); }
		}

		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
		{
			// The event argument is ignored. Validation runs first, so Click and Command handlers
			// can read Page.IsValid. Both events are raised whatever the validation result.
			if(CausesValidation) Page.Validate();
			OnClick(EventArgs.Empty);
			OnCommand(new CommandEventArgs(CommandName,CommandArgument));
		}

		// Click event handler.
		protected virtual void OnClick(EventArgs e)
		{
			// The lookup returns null when nobody subscribed, and in that case the call is
			// skipped.
			EventHandler ButtonClickHandler = (EventHandler) Events[EventClick];
			if(ButtonClickHandler != null)
				ButtonClickHandler(this, e);
		}

		protected virtual void OnCommand(CommandEventArgs e){
			CommandEventHandler commandHandler = (CommandEventHandler) Events[EventCommand];
			if(commandHandler != null) commandHandler(this, e);
			// After this control's own Command handlers run, the command is passed up the parent
			// chain so containers can handle it as well.
			RaiseBubbleEvent(this,e);
		}

		protected override void CreateChildControls() {
			// No child controls are created here. The override only registers the widget scripts,
			// and Render reaches it through EnsureChildControls.
			WidgetWithSkin.RegisterScripts(this);
		}

		// Changes the Value of the Button Click if we are doing any of the Special Actions.
		protected override void Render(HtmlTextWriter expandedwriter)
		{
			// An invisible control writes nothing: no attribute and no select element.
			if(!Visible) return;
			// An existing CompressionWriter is reused. Any other writer is wrapped, so base.Render
			// always writes through a CompressionWriter.
			CompressionWriter writer = (expandedwriter is CompressionWriter) ? (CompressionWriter) expandedwriter : new CompressionWriter(expandedwriter);
			EnsureChildControls();
			if(Page != null)
				Page.VerifyRenderingInServerForm(this);
			// AddAttribute applies to the next opening tag the writer emits. Calling it before
			// base.Render therefore puts onclick on the select element itself.
			writer.AddAttribute(HtmlTextWriterAttribute.Onclick, WidgetWithSkin_TextButton.ClickString(this, ClickType.Click, null));
			base.Render(writer);
		}
	}
}
