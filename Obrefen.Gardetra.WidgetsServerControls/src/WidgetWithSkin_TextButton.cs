/*
 * Abstract base for skinned text buttons that keeps its settings in ViewState and turns them into
 * client-side click JavaScript or a server postback. ClickString builds the script as nested
 * blocks: a click guard or Enter-key test, the before-validation confirm, an optional select
 * script, then per-action code inside the after-validation confirm, with PreActionProcess adding
 * wait and disable calls. Each Confirm_*_Start must be followed by its Confirm_*_End in the same
 * branch so the opened braces close in reverse order. ClickString is static and reads settings
 * through IWidgetClickable casts, so it serves any control that implements that interface. On
 * postback, RaisePostBackEvent validates when asked, then raises Click, then Command, which also
 * bubbles to parent controls. Visible and Enabled combine their stored value with the page's
 * IRightsInfo answer when a RightsString is set.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// WidgetWithSkin_TextButton -- Base Class.
	/// </summary>
	/// <remarks>
	/// Has a Text Property Representing the Text Shown on the Button. (Default: Text.) Only the text will be shown.<br></br>
	/// Other Features:<br></br>
	/// The Action to Perform. {None, Event, URL, JavaScript, FileDownload, Refresh} Default is Event.<br></br>
	/// Target (Optional) {_blank, _parent, _search, _self, _top} Optional if the URL Action is selected. (Default "")<br></br>
	/// JavaScript {Any JavaScript Which can be put in a onClick event handler except double quotes.} A Sample is "history.go(-1)".<br></br>
	/// The Command to Pass when Clicked. (Default "");<br></br>
	/// The Command Argument to Pass when Clicked. (Default "");<br></br>
	/// Determines Whether to Cause Validation.(Default True);<br></br>
	/// Localize Confirm Text. Whether to localize the Confirm Text. (Default is True.)<br></br>
	/// Confirm Text Arguments. The Arguments to the Confirm Text {0}, {1}, {2}... (Default "")<br></br>
	/// Confirm Text Argument Delimiters. The Delimiters of the confirm Arguments. (Default is Comma.)<br></br>
	/// Localize Confirm Text Argument. The Arguments to the Confirm Text {0}, {1}, {2}... to Localize (Default False.)<br></br>
	/// RightsString {"String which is Passed to the RightsGranted function of the Page"} (Default "")<br></br>
	/// RightsBehavior {Disable, Remove} (Default Disable)<br></br>
	/// JavaScript {Any JavaScript Which can be put in a onClick event handler except double quotes.} A Sample is "history.go(-1)".
	/// Also handles Right Click Popup Display.
	/// Wait for Return Page Value {Auto, On, Off} Default Auto.
	/// Wait Behavior {DisablePage(Default), DisableButton(If on), NoDisable} Default = DisablePage if On.
	/// </remarks>
	[
	ParseChildren(false),
	DefaultProperty("Text"),
	DefaultEvent("Click")
	]
	public abstract class WidgetWithSkin_TextButton : WidgetWithSkin_Text, IPostBackEventHandler, IWidgetClickable, IWidgetRightsAware
	{
        /// <summary>
        /// Static key objects identify the Click and Command handler lists in each control's Events
        /// collection. One key instance is shared by every control, while each control keeps its
        /// own handlers under it.
        /// </summary>
        private static readonly object EventClick = new object();
        private static readonly object EventCommand = new object();

        /// <summary>
        /// Like the other ViewState-backed properties here, the getter returns a default when the
        /// key was never set and does not store that default. An empty string switches off the
        /// rights checks in Visible and Enabled.
        /// </summary>
        [DescriptionAttribute("The rights string passed to the rightsGranted function on the Page."),
        BindableAttribute(true),
        DefaultValueAttribute(""),
        CategoryAttribute("Behavior")]
        public string RightsString
        {
            get
            {
                string s = ((string)(this.ViewState["RightsString"]));
                if (s == null)
                    return String.Empty;
                return s;
            }
            set
            {
                this.ViewState["RightsString"] = value;
            }
        }
        /// <summary>
        /// Picks which property consults rights: Remove drives Visible and Disable drives Enabled,
        /// while the other property ignores rights.
        /// </summary>
        [DescriptionAttribute("The method of disabling the control when rights are not granted."),
        BindableAttribute(true),
        DefaultValueAttribute(RightsBehaviorType.Disable),
        CategoryAttribute("Behavior")]
        public RightsBehaviorType RightsBehavior
        {
            get
            {
                object o = this.ViewState["RightsBehavior"];
                if (o == null)
                    return RightsBehaviorType.Disable;
                return ((RightsBehaviorType)(o));
            }
            set
            {
                this.ViewState["RightsBehavior"] = value;
            }
        }
		[DescriptionAttribute("Rendered on the Page {false, true}. Default is True."),
		 CategoryAttribute("Behavior"),
		 BindableAttribute(true),
		 DefaultValueAttribute(true)]
		public override bool Visible
		{
			get
			{
				// The page is asked only when RightsString is non-empty, the behavior is Remove
				// and the page implements IRightsInfo; in every other case rightsVisible stays
				// true.
				bool rightsVisible = true;
				if (this.RightsString != null && this.RightsString.Length > 0 && this.RightsBehavior == RightsBehaviorType.Remove)
				{
					IRightsInfo actRightsInfo = this.Page as IRightsInfo;
					if (actRightsInfo != null)
						rightsVisible = actRightsInfo.rightsGranted(this.RightsString, this);
				}
                // The result is the stored flag AND the rights answer, with an unset flag counting
                // as true. Example: stored true but rightsGranted false gives false; stored false
                // gives false whatever the rights say.
                object o = this.ViewState["Visible"];
                if (!((o == null) ? rightsVisible : ((bool)o)))
                    return false;
                else
                    return rightsVisible;
			}
            set
            {
                // The value goes both to this class's ViewState key and to the base
                // implementation.
                this.ViewState["Visible"] = value;
                base.Visible = value;
            }
		}
		[DescriptionAttribute("Enabled or Disabled. {true, false}. Default is True."),
		BindableAttribute(true),
		DefaultValueAttribute(true),
		CategoryAttribute("Behavior")]
		public virtual bool Enabled
		{
			get
			{
				// Mirrors Visible but asks for rights only when RightsBehavior is Disable.
				// Example: Enabled never set and rights denied reads false; Enabled set false
				// reads false even when rights are granted.
				bool rightsEnabled = true;
				if (this.RightsString != null && this.RightsString.Length > 0 && this.RightsBehavior == RightsBehaviorType.Disable)
				{
					IRightsInfo actRightsInfo = this.Page as IRightsInfo;
					if (actRightsInfo != null)
						rightsEnabled = actRightsInfo.rightsGranted(this.RightsString, this);
				}
                object o = this.ViewState["Enabled"];
                if (!((o == null) ? rightsEnabled : ((bool)o)))
                    return false;
                else
                    return rightsEnabled;
			}
			set
			{
				this.ViewState["Enabled"] = value;
			}
		}
		/// <summary>
		/// Chooses which branch of ClickString builds the client script; an unset value means
		/// Event, which emits a postback.
		/// </summary>
		[DescriptionAttribute("Action to Perform. {None, Event, URL, JavaScript, FileDownload, Refresh}. Default depends on the Widget. The normal default is Event."),
		BindableAttribute(true),
		DefaultValueAttribute(ButtonAction.Event),
		CategoryAttribute("Behavior")]
		public virtual ButtonAction Action 
		{
			get
			{
				object o = this.ViewState["Action"];
				if(o == null)
					return ButtonAction.Event;
				else
					return(ButtonAction)o;
			}
			set
			{
				this.ViewState["Action"]= value;
			}                                   
		}
		/// <summary>
		/// CommandName and CommandArgument are packed into the CommandEventArgs that
		/// RaisePostBackEvent passes to OnCommand.
		/// </summary>
		[DescriptionAttribute("The command associated with the button. Only applies to Event Action."),
		CategoryAttribute("Behavior"),
		BindableAttribute(true),
		DefaultValueAttribute("")]
		public virtual string CommandName 
		{
			get
			{
				string s = (string)this.ViewState["CommandName"];
				if (s == null)
					return String.Empty;
				else
					return s;
			}
			set
			{
				this.ViewState["CommandName"] = value;
			}
		}
		[DescriptionAttribute("The command argument associated with the button. Only applies to Event Action."),
		CategoryAttribute("Behavior"),
		BindableAttribute(true),
		DefaultValueAttribute("")]
		public virtual string CommandArgument 
		{
			get
			{
				string s = (string)this.ViewState["CommandArgument"];
				if (s == null)
					return String.Empty;
				else
					return s;
			}
			set
			{
				this.ViewState["CommandArgument"] = value;
			}
		}
		/// <summary>
		/// Read by both the URL and FileDownload actions. A leading "~/" is expanded against the
		/// application path in ClickString, and an empty value makes the URL action emit no
		/// navigation call.
		/// </summary>
		[DescriptionAttribute("The NavigateUrl is the URL destination. Only applies to URL Action."),
		CategoryAttribute("Navigation"),
		BindableAttribute(true),
		DefaultValueAttribute("")]
		virtual public string NavigateUrl 
		{
			get
			{
				string s = (string)this.ViewState["NavigateUrl"];
				if (s == null)
					return String.Empty;
				else
					return s;
			}
			set
			{
				this.ViewState["NavigateUrl"] = value;
			}
		}
		/// <summary>
		/// Compared case-insensitively with "_self"; an empty value or "_self" means navigation in
		/// the same window.
		/// </summary>
		[DescriptionAttribute("Target (Optional). Only applies to URL Action.\ne.g. blank, _parent, _search, _self, _top or name."),
		CategoryAttribute("Navigation"),
		BindableAttribute(true),
		DefaultValueAttribute("")]
		public virtual string Target 
		{
			get
			{
				string s = (string)this.ViewState["Target"];
				if (s == null)
					return String.Empty;
				else
					return s;
			}
			set
			{
				this.ViewState["Target"]= value;
			}
		}
		[DescriptionAttribute("JavaScript Text.\nOnly applies to JavaScript Action."),
		CategoryAttribute("Javascript"),
		BindableAttribute(true),
		DefaultValueAttribute("")]
        public virtual string JavaScript
		{
			get
			{
				string s= (string)this.ViewState["JavaScript"];
				if (s == null)
					return String.Empty;
				else
					return s;
			}
			set
			{
				// Carriage returns and line feeds become spaces so the script stays on one line
				// when inlined into the generated click code.
				this.ViewState["JavaScript"]= value.Replace("\n"," ").Replace("\r"," ");
			}
		}
		[DescriptionAttribute("Whether clicking the Widget causes Validation of the Page. {true, false} Only applies to Event Action. Default True."),
		CategoryAttribute("Behavior"),
		BindableAttribute(true),
		DefaultValueAttribute(true)]
		public virtual bool CausesValidation 
		{
			get
			{
				object b = this.ViewState["CausesValidation"];
				if (b == null)
					return true;
				else
					return (bool)b;
			}
			set
			{
				this.ViewState["CausesValidation"] = value;
			}
		}
		[DescriptionAttribute("Whether clicking the Widget causes Validation of Page for the JavaScript action. {true, false} Default False."),
		CategoryAttribute("Behavior"),
		BindableAttribute(true),
		DefaultValueAttribute(false)]
		public virtual bool JavaScriptCausesValidation 
		{
			get
			{
				object b = this.ViewState["JavaScriptCausesValidation"];
				if (b == null)
					return false;
				else
					return (bool)b;
			}
			set
			{
				this.ViewState["JavaScriptCausesValidation"] = value;
			}
		}
		[DescriptionAttribute("JavaScript Function should return True or False. Runs before the ConfirmText call, and before the client side validators."),
		CategoryAttribute("Behavior"),
		BindableAttribute(true),
		DefaultValueAttribute("Text")]
		public virtual string ConfirmJavaScript
		{
			get
			{
				string s= (string)this.ViewState["ConfirmJavaScript"];
				if (s == null)
					return String.Empty;
				else
					return s;
			}
            set
			{
				// Newlines become spaces and spaces and semicolons are trimmed at both ends,
				// because ClickString uses the text as an if condition: "isOk();" becomes
				// "if(isOk()){". A value holding a double quote raises an ApplicationException.
				this.ViewState["ConfirmJavaScript"]= value.Replace("\n"," ").Replace("\r"," ").Trim(" ;".ToCharArray());
				if (value.IndexOf("\"")!=-1)
					throw new System.ApplicationException("The attribute \"ConfirmJavaScript\" for the control \""+ this.ClientID +"\" contains an illegal double quote character. [" + value + "] Define a new function that returns \"true\" or \"false\" containing this script and than call that function.");
			}
		}
		[DescriptionAttribute("JavaScript Function should return True or False. Runs after the ConfirmText call and after the client side validators."),
		CategoryAttribute("Behavior"),
		BindableAttribute(true),
		DefaultValueAttribute("Text")]
		public virtual string ConfirmJavaScript_AfterValidation
		{
			get
			{
				string s= (string)this.ViewState["ConfirmJavaScript_AfterValidation"];
				if (s == null)
					return String.Empty;
				else
					return s;
			}
            set
			{
				// Cleaned the same way; ClickString places this condition inside the
				// Page_ClientValidate guard, so it runs only after the client validators pass.
				this.ViewState["ConfirmJavaScript_AfterValidation"]= value.Replace("\n"," ").Replace("\r"," ").Trim(" ;".ToCharArray());
				if (value.IndexOf("\"")!=-1)
					throw new System.ApplicationException("The attribute \"ConfirmJavaScript_AfterValidation\" for the control \""+ this.ClientID +"\" contains an illegal double quote character. [" + value + "] Define a new function that returns \"true\" or \"false\" containing this script and than call that function.");
			}
		}
		/// <summary>
		/// When non-empty, the text, optionally localized and formatted with ConfirmTextFormatArgs,
		/// appears in a browser confirm dialog; cancelling skips everything nested inside it.
		/// </summary>
		[DescriptionAttribute("Ask Text Confirmation to Proceed with action. Runs after the ConfirmJavaScript call."),
		CategoryAttribute("Behavior"),
		BindableAttribute(true),
		DefaultValueAttribute("Text")]
		public virtual string ConfirmText
		{
			get
			{
				string s= (string)this.ViewState["ConfirmText"];
				if (s == null)
					return String.Empty;
				else
					return s;
			}
			set
			{
				this.ViewState["ConfirmText"]= value;
			}
		}
		[DescriptionAttribute("Ask Text Confirmation to Proceed with action. Runs after the ConfirmJavaScript call. (After Validation)"),
		CategoryAttribute("Behavior"),
		BindableAttribute(true),
		DefaultValueAttribute("Text")]
		public virtual string ConfirmText_AfterValidation
		{
			get
			{
				string s= (string)this.ViewState["ConfirmText_AfterValidation"];
				if (s == null)
					return String.Empty;
				else
					return s;
			}
			set
			{
				this.ViewState["ConfirmText_AfterValidation"]= value;
			}
		}
		/// <summary>
		/// A delimited list fed to String.Format as {0}, {1} and so on. An empty value leaves the
		/// confirm text unformatted, so any braces in it stay literal.
		/// </summary>
		[DescriptionAttribute("The Arguments for the Confirm Text {0}, {1} ... in the Text String."),
		CategoryAttribute("Appearance"),
		BindableAttribute(true),
		DefaultValueAttribute("")]
		public virtual string ConfirmTextFormatArgs
		{
			get
			{
				string s= (string)this.ViewState["ConfirmTextFormatArgs"];
				if (s == null)
					return String.Empty;
				else
					return s;
			}
			set
			{
				this.ViewState["ConfirmTextFormatArgs"]= value;
			}
		}
		[DescriptionAttribute("The Arguments for the Confirm Text {0}, {1} ... in the Text String (After Validation)."),
		CategoryAttribute("Appearance"),
		BindableAttribute(true),
		DefaultValueAttribute("")]
		public virtual string ConfirmTextFormatArgs_AfterValidation
		{
			get
			{
				string s= (string)this.ViewState["ConfirmTextFormatArgs_AfterValidation"];
				if (s == null)
					return String.Empty;
				else
					return s;
			}
			set
			{
				this.ViewState["ConfirmTextFormatArgs_AfterValidation"]= value;
			}
		}
		/// <summary>
		/// Each character of the string is a separate delimiter, so ",;" splits "a;b,c" into three
		/// arguments.
		/// </summary>
		[DescriptionAttribute("Delimeters for the Arguments {0}, {1} ... in the Confirm Text String. Default is Comma."),
		CategoryAttribute("Appearance"),
		BindableAttribute(true),
		DefaultValueAttribute(",")]
		public virtual string ConfirmTextFormatArgDelimiters
		{
			get
			{
				string s= (string)this.ViewState["ConfirmTextFormatArgDelimiters"];
				if (s == null)
					return ",";
				else
					return s;
			}
			set
			{
				this.ViewState["ConfirmTextFormatArgDelimiters"]= value;
			}
		}
		[DescriptionAttribute("Delimeters for the Arguments {0}, {1} ... in the Confirm Text String. Default is Comma. (After Validation)"),
		CategoryAttribute("Appearance"),
		BindableAttribute(true),
		DefaultValueAttribute(",")]
		public virtual string ConfirmTextFormatArgDelimiters_AfterValidation
		{
			get
			{
				string s= (string)this.ViewState["ConfirmTextFormatArgDelimiters_AfterValidation"];
				if (s == null)
					return ",";
				else
					return s;
			}
			set
			{
				this.ViewState["ConfirmTextFormatArgDelimiters_AfterValidation"]= value;
			}
		}
		/// <summary>
		/// Takes effect only outside design mode and when the page implements ILangInfo.
		/// </summary>
		[DescriptionAttribute("Whether to Localize Confirmation Text. {true, false}. Default is True."),
		CategoryAttribute("Behavior"),
		BindableAttribute(true),
		DefaultValueAttribute(true)]
		public virtual bool LocalizeConfirmText
		{
			get
			{
				object b = this.ViewState["LocalizeConfirmText"];
				if (b == null)
					return true;
				else
					return (bool)b;
			}
			set
			{
				this.ViewState["LocalizeConfirmText"] = value;
			}
		}
		[DescriptionAttribute("Whether to Localize Confirmation Text. {true, false}. Default is True. (After Validation)"),
		CategoryAttribute("Behavior"),
		BindableAttribute(true),
		DefaultValueAttribute(true)]
		public virtual bool LocalizeConfirmText_AfterValidation
		{
			get
			{
				object b = this.ViewState["LocalizeConfirmText_AfterValidation"];
				if (b == null)
					return true;
				else
					return (bool)b;
			}
			set
			{
				this.ViewState["LocalizeConfirmText_AfterValidation"] = value;
			}
		}
		/// <summary>
		/// When true, each split argument is passed through the page's getString on its own before
		/// formatting.
		/// </summary>
		[DescriptionAttribute("Whether to Localize Confirmation Text Format Arguments. {true, false}. Default is False."),
		CategoryAttribute("Behavior"),
		BindableAttribute(true),
		DefaultValueAttribute(false)]
		public virtual bool LocalizeConfirmTextFormatArgs
		{
			get
			{
				object b = this.ViewState["LocalizeConfirmTextFormatArgs"];
				if (b == null)
					return false;
				else
					return (bool)b;
			}
			set
			{
				this.ViewState["LocalizeConfirmTextFormatArgs"] = value;
			}
		}
		[DescriptionAttribute("Whether to Localize Confirmation Text Format Arguments. {true, false}. Default is False. (After Validation)"),
		CategoryAttribute("Behavior"),
		BindableAttribute(true),
		DefaultValueAttribute(false)]
		public virtual bool LocalizeConfirmTextFormatArgs_AfterValidation
		{
			get
			{
				object b = this.ViewState["LocalizeConfirmTextFormatArgs_AfterValidation"];
				if (b == null)
					return false;
				else
					return (bool)b;
			}
			set
			{
				this.ViewState["LocalizeConfirmTextFormatArgs_AfterValidation"] = value;
			}
		}
		/// <summary>
		/// Auto follows the action: Event postbacks and same-window ordinary URLs wait, other
		/// actions do not. On forces waiting and Off prevents it.
		/// </summary>
		[DescriptionAttribute("Wait for return page when applicable. {Auto, On, Off} Default Auto depends on the action chosen."),
		CategoryAttribute("Behavior"),
		BindableAttribute(true),
		DefaultValueAttribute(WaitType.Auto)]
		public virtual WaitType WaitForReturnPage
		{
			get
			{
				object o = this.ViewState["WaitForReturnPage"];
				if (o == null)
					return WaitType.Auto;
				else
					return ((WaitType)o);
			}
			set
			{
				this.ViewState["WaitForReturnPage"]= value;
			}
		}
		/// <summary>
		/// Consulted only when waiting is in effect; DisableButton also needs the control to
		/// implement IWidgetEnableByJavaScript, or no disable script is emitted.
		/// </summary>
		[DescriptionAttribute("Behavior while waiting for the return page {DisablePage, DisableButton, NoDisable} Default is DisablePage."),
		CategoryAttribute("Behavior"),
		BindableAttribute(true),
		DefaultValueAttribute(WaitType.Auto)]
		public virtual WaitMethod WaitBehavior
		{
			get
			{
				object o = this.ViewState["WaitBehavior"];
				if (o == null)
					return WaitMethod.DisablePage;
				else
					return ((WaitMethod)o);
			}
			set
			{
				this.ViewState["WaitBehavior"]= value;
			}
		}
		/// <summary>
		/// Selects the mode string passed to ClickAct.URL: TopFrameOnly gives 'OpenWinTop', Off
		/// gives 'OpenWinOff' and anything else gives 'OpenWinOn'. An unset value falls back to
		/// Internal_DefaultNewWindowForURLs rather than a fixed constant.
		/// </summary>
		[DescriptionAttribute("Whether the Context Menu Displays the Open in New Window Action for Actions of type URL. {TopFrameOnly, On, Off}"),
		CategoryAttribute("Behavior"),
		DefaultValueAttribute(NewWindowForURLsType.On)]
        public virtual NewWindowForURLsType NewWindowForURLs
		{
			get
			{
				object o = this.ViewState["NewWindowForURLs"];
				if (o == null)
					return Internal_DefaultNewWindowForURLs;
				else
					return ((NewWindowForURLsType)o);
			}
			set
			{
                this.ViewState["NewWindowForURLs"] = value;
			}
		}		
		/// <summary>
		/// Handlers are kept in the control's Events list under EventClick, not in a field.
		/// </summary>
		[DescriptionAttribute("Fires when the button is clicked. Only applies to Event Action."),CategoryAttribute("Action")]
		public event EventHandler Click 
		{
			add 
			{
				Events.AddHandler(EventClick, value);
			}

			remove
			{
				Events.RemoveHandler(EventClick, value);
			}
		}
		[DescriptionAttribute("Also Raised when the button is clicked and an associated command is defined. Only applies to Event Action."),CategoryAttribute("Action")]
		public event CommandEventHandler Command 
		{
			add 
			{
				Events.AddHandler(EventCommand, value);
			}

			remove
			{
				Events.RemoveHandler(EventCommand, value);
			}
		}

		/// <summary>
		/// Event Handler to Respond to the JavaScript doClick() Function.
		/// </summary>
		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument) 
		{
			// Server validation runs first so handlers can read Page.IsValid. Click and then
			// Command are raised whatever the validation outcome.
			if (this.CausesValidation) {
				Page.Validate();
			}
			OnClick(EventArgs.Empty);
			OnCommand(new CommandEventArgs(CommandName, CommandArgument));
		}

		/// <summary>
		/// OnClick, Raises the Click Event.
		/// </summary>
		/// <param name="e">EventArgs for the Click Event.</param>
		protected virtual void OnClick(EventArgs e) 
		{
			EventHandler h = (EventHandler)Events[EventClick];
			if (h != null)
				h(this, e);
		}

		/// <summary>
		/// OnCommand, Raises the Command Event as Needed.
		/// </summary>
		/// <param name="e">CommandEventArgs for the Command Event.</param>
		protected virtual void OnCommand(CommandEventArgs e) 
		{
			CommandEventHandler h = (CommandEventHandler)Events[EventCommand];
			if (h != null) 
			{
				h(this, e);
			}
			// The command bubbles to parent controls even when no Command handler is attached, so
			// a container can react to it through OnBubbleEvent.
			RaiseBubbleEvent(this, e);
		}

		/// <summary>
		/// JavaScript_doClick, Returns the JavaScript to Perform a doClick();
		/// </summary>
		/// <returns>Javascript to Perform doClick();</returns>
		public virtual string JavaScript_doClick()
		{
			// Hands the control's client ID to the client-side Clicking.Button function.
			return "Clicking.Button('"+this.ClientID+"');";
		}

		/// <summary>
		/// Example: CText "Delete {0} of {1}?", args "3,10" and delimiter "," give "Delete 3 of
		/// 10?". A placeholder with no matching argument makes String.Format throw a
		/// FormatException. CText arrives already localized when the caller asked for it.
		/// </summary>
		private static string AddCTextArgs(Control ctl,string CText, bool LocalizeCText, string CTextFormatArgs, string CTextFormatArgDelimiters, bool LocalizeCTextFormatArgs)
		{
			if (CTextFormatArgs == null || CTextFormatArgs.Length < 1)
                return CText;
			char[] delimiters = CTextFormatArgDelimiters.ToCharArray();
			string[] args = CTextFormatArgs.Split(delimiters);
            // Arguments are localized one by one only when requested and the page implements
            // ILangInfo; otherwise they are formatted as written.
            ILangInfo actLangInfo = ctl.Page as ILangInfo;
            if (LocalizeCTextFormatArgs && actLangInfo != null)
            {
                int argCount = args.Length;
                for (int i = 0; i < argCount; i++)
                    args[i] = actLangInfo.getString(args[i]);
            }
            return String.Format(CText, args);
		}

		/// <summary>
		/// Opens up to two nested if blocks, the script condition and then the confirm dialog, and
		/// leaves them open for the matching Confirm_End with the same inputs. Example: script
		/// "ok()" and text "Sure?" give "if(ok()){if(confirm('Sure?')){". Empty inputs give an
		/// empty string.
		/// </summary>
		private static string Confirm_Start(Control ctl, string CJavaScript, string CText, bool LocalizeCText, string CTextFormatArgs, string CTextFormatArgDelimiters, bool LocalizeCTextFormatArgs)
		{
			System.Text.StringBuilder s=new System.Text.StringBuilder();
			if (CJavaScript.Length > 0)
			{
				s.Append("if(");
				s.Append(CJavaScript);
				s.Append("){");
			}
			if (CText != null && CText.Length > 0) 
			{
				s.Append("if(confirm('");
                // In design mode the page's language service is not consulted; only formatting and
                // encoding apply. HtmlEncodeText on the control chooses HtmlEncode_Normal or
                // HtmlEncode_Basic.
                if (WidgetWithSkin.InDesignMode)
                    if (((IWidgetClickable)ctl).HtmlEncodeText)
                        s.Append(GlobalUtilities.HtmlEncode_Normal(AddCTextArgs(ctl, CText, LocalizeCText, CTextFormatArgs, CTextFormatArgDelimiters, LocalizeCTextFormatArgs)));
                    else
                        s.Append(GlobalUtilities.HtmlEncode_Basic(AddCTextArgs(ctl, CText, LocalizeCText, CTextFormatArgs, CTextFormatArgDelimiters, LocalizeCTextFormatArgs)));
                else
                {
                    // Outside design mode the text goes through getString only when LocalizeCText
                    // is set and the page implements ILangInfo. Format arguments are applied after
                    // translation, so the translated text must carry the placeholders.
                    ILangInfo actLangInfo = ctl.Page as ILangInfo;
                    if (((IWidgetClickable)ctl).HtmlEncodeText)
                        if (actLangInfo == null || !LocalizeCText)
                            s.Append(GlobalUtilities.HtmlEncode_Normal(AddCTextArgs(ctl, CText, LocalizeCText, CTextFormatArgs, CTextFormatArgDelimiters, LocalizeCTextFormatArgs)));
                        else
                            s.Append(GlobalUtilities.HtmlEncode_Normal(AddCTextArgs(ctl, actLangInfo.getString(CText), LocalizeCText, CTextFormatArgs, CTextFormatArgDelimiters, LocalizeCTextFormatArgs)));
                    else
                        if (actLangInfo == null || !LocalizeCText)
                            s.Append(GlobalUtilities.HtmlEncode_Basic(AddCTextArgs(ctl, CText, LocalizeCText, CTextFormatArgs, CTextFormatArgDelimiters, LocalizeCTextFormatArgs)));
                        else
                            s.Append(GlobalUtilities.HtmlEncode_Basic(AddCTextArgs(ctl, actLangInfo.getString(CText), LocalizeCText, CTextFormatArgs, CTextFormatArgDelimiters, LocalizeCTextFormatArgs)));
                }
                s.Append("')){");
			}
			return s.ToString();
		}
		private static string Confirm_BeforeValidation_Start(Control ctl)
		{
			return Confirm_Start(ctl,((IWidgetClickable)ctl).ConfirmJavaScript, ((IWidgetClickable)ctl).ConfirmText, ((IWidgetClickable)ctl).LocalizeConfirmText, ((IWidgetClickable)ctl).ConfirmTextFormatArgs, ((IWidgetClickable)ctl).ConfirmTextFormatArgDelimiters, ((IWidgetClickable)ctl).LocalizeConfirmTextFormatArgs);
		}
		private static string Confirm_BeforeValidation_End(Control ctl)
		{
			return Confirm_End(ctl,((IWidgetClickable)ctl).ConfirmJavaScript, ((IWidgetClickable)ctl).ConfirmText, ((IWidgetClickable)ctl).LocalizeConfirmText, ((IWidgetClickable)ctl).ConfirmTextFormatArgs, ((IWidgetClickable)ctl).ConfirmTextFormatArgDelimiters, ((IWidgetClickable)ctl).LocalizeConfirmTextFormatArgs);
		}
		private static string Confirm_AfterValidation_Start(Control ctl)
		{
			return Confirm_Start(ctl,((IWidgetClickable)ctl).ConfirmJavaScript_AfterValidation, ((IWidgetClickable)ctl).ConfirmText_AfterValidation, ((IWidgetClickable)ctl).LocalizeConfirmText_AfterValidation, ((IWidgetClickable)ctl).ConfirmTextFormatArgs_AfterValidation, ((IWidgetClickable)ctl).ConfirmTextFormatArgDelimiters_AfterValidation, ((IWidgetClickable)ctl).LocalizeConfirmTextFormatArgs_AfterValidation);
		}
		private static string Confirm_AfterValidation_End(Control ctl)
		{
			return Confirm_End(ctl,((IWidgetClickable)ctl).ConfirmJavaScript_AfterValidation, ((IWidgetClickable)ctl).ConfirmText_AfterValidation, ((IWidgetClickable)ctl).LocalizeConfirmText_AfterValidation, ((IWidgetClickable)ctl).ConfirmTextFormatArgs_AfterValidation, ((IWidgetClickable)ctl).ConfirmTextFormatArgDelimiters_AfterValidation, ((IWidgetClickable)ctl).LocalizeConfirmTextFormatArgs_AfterValidation);
		}
		/// <summary>
		/// Closes in reverse order of Confirm_Start: the confirm block first, then the script
		/// condition. Each close is "};" except for a StyledDropDownList, where an else branch
		/// resets the list on the client when the user cancels, for example
		/// "}else{StyledDropDownList.Act('ddl1','reset')};".
		/// </summary>
		private static string Confirm_End(Control ctl,string CJavaScript, string CText, bool LocalizeCText, string CTextFormatArgs, string CTextFormatArgDelimiters, bool LocalizeCTextFormatArgs)
		{
			System.Text.StringBuilder s=new System.Text.StringBuilder();
			if (CText != null && CText.Length > 0) 
			{
				if (ctl is StyledDropDownList)
				{
					s.Append("}else{StyledDropDownList.Act('");
					s.Append(ctl.ClientID);
					s.Append("','reset')};");
				}
				else
					s.Append("};");
			} 
			if (CJavaScript != null && CJavaScript.Length > 0) 
			{
				if (ctl is StyledDropDownList)
				{
					s.Append("}else{StyledDropDownList.Act('");
					s.Append(ctl.ClientID);
					s.Append("','reset')};");
				}
				else
					s.Append("};");
			} 
			return s.ToString();
		}
		/// <summary>
		/// Builds the client calls that prepare for an action. NormallyWait is the caller's verdict
		/// on whether the action usually leads to a new page; WaitForReturnPage Auto follows it,
		/// while On and Off override it.
		/// </summary>
		private static string PreActionProcess(Control ctl, bool NormallyWait)
		{
			System.Text.StringBuilder s=new System.Text.StringBuilder();

            // Only StyledButton and StyledLinkButton report true as the first Clicking.Act
            // argument.
            bool ifClickableWidget = (ctl is StyledButton) || (ctl is StyledLinkButton);
            bool ifWaitForReturnPage = ((((IWidgetClickable)ctl).WaitForReturnPage == WaitType.Auto) && NormallyWait) ||
                ((IWidgetClickable)ctl).WaitForReturnPage == WaitType.On;
            bool ifWaitForReturnPage_DisablePage = ifWaitForReturnPage && ((IWidgetClickable)ctl).WaitBehavior == WaitMethod.DisablePage;
            bool ifWaitForReturnPage_DisableButton = ifWaitForReturnPage && ((IWidgetClickable)ctl).WaitBehavior == WaitMethod.DisableButton;

            // The two disable flags imply waiting, so the Act call appears exactly when the
            // control is a clickable widget or waiting is in effect. Example: a StyledButton with
            // Auto, NormallyWait true and DisablePage gives "Clicking.Act(true,true,true);".
            if (ifClickableWidget || ifWaitForReturnPage || ifWaitForReturnPage_DisablePage || ifWaitForReturnPage_DisableButton)
            {
                s.Append("Clicking.Act(");
                if (ifClickableWidget) s.Append("true,"); else s.Append("false,");
                if (ifWaitForReturnPage) s.Append("true,"); else s.Append("false,");
                if (ifWaitForReturnPage_DisablePage) s.Append("true"); else s.Append("false");
                // For DisableButton the re-enabling script is passed as a fourth, single-quoted
                // argument; its own single quotes become &quot; so they cannot end that literal
                // early.
                if (ifWaitForReturnPage_DisableButton && ctl is IWidgetEnableByJavaScript)
                {
                    s.Append(",'");
                    s.Append(((IWidgetEnableByJavaScript)ctl).JavaScript_setEnabled().Replace("'", "&quot;"));
                    s.Append("'");
                }
                s.Append(");");
            }
            // The disabling script follows the Act call, so it runs on the client right before the
            // action code that ClickString appends next.
            if (ifWaitForReturnPage_DisableButton && ctl is IWidgetEnableByJavaScript)
                s.Append(((IWidgetEnableByJavaScript)ctl).JavaScript_setDisabled());
			return s.ToString();
		}		

		/// <summary>
		/// ClickString, Returns the JavaScript and HTML to Cause a Click Action on the Widget.
		/// </summary>
		/// <param name="ctl">Control which has been clicked upon..</param>
		/// <param name="whoClicked">Who Clicked. {Click, Key, JavaScript}.</param>
		/// <param name="clickSelectButton">clickSelectButton - JavaScript for RightClick Select of an Item, or If Not NULL then Designates the Control as the one Selected</param>
		/// <returns>JavaScript and HTML to Cause a Click Action on the Widget</returns>
		public static string ClickString(Control ctl, ClickType whoClicked, string clickSelectButton)
		{
			// Hidden controls, including those removed by rights through an overridden Visible,
			// get no click script.
			if (ctl.Visible)
			{
				System.Text.StringBuilder s=new System.Text.StringBuilder();
                string ctlParentType;
                // ctlParentType tags the control's family for Clicking.Test, and a control of no
                // listed type passes an empty string. A StyledButton counts as "SysButton" only
                // when its Type is System.
                if ((ctl is StyledButton) && ((StyledButton)ctl).Type == Obrefen.Gardetra.WidgetsServerControls.ButtonType.System) 
					ctlParentType= "SysButton";
                else if (ctl is TopNavPanel_Item)
                    ctlParentType = "TopNav";
                else if (ctl is LeftNavPanel_Item || ctl is LeftNavPanel_SubItem || ctl is LeftNavPanel_SubSubItem)
                    ctlParentType = "LeftNavPanel";
                else if (ctl is TopNavPanel_Item)
                    ctlParentType = "TopNav";
                else if (ctl is GTopNavBar_MenuItem || ctl is GTopNavBar_SubMenuItem || ctl is StyledButton_MenuItem || ctl is StyledButton_SubMenuItem)
				    ctlParentType= "MenuItem";
                else if (ctl is GTopNavBar_Button)
					ctlParentType= "NavBarButton";
                else if (ctl is AccordionNav_Item || ctl is TabNav_Tab || ctl is TabNav_SubTab)
					ctlParentType= "FlexiNav";
				else 
                    ctlParentType = "";
				// Key clicks fire only for Enter (keyCode 13) and not from a TEXTAREA, so Enter
				// inside multi-line text is left alone. IE reads event.srcElement and other
				// browsers read event.target.
				if (whoClicked == ClickType.Key)
					if (ctl.Page.Request.Browser.Browser =="IE")
						s.Append("if ((event.keyCode == 13) && (event.srcElement.tagName != 'TEXTAREA')) {");
					else
						s.Append("if ((event.keyCode == 13) && (event.target.tagName != 'TEXTAREA')) {");
				else if(ctl is StyledHyperLink || ctl is TimedAction || ctl is StyledDropDownList ||  whoClicked == ClickType.JavaScript)
				{
					// Non-key clicks open with a Clicking.Test guard on the client ID and family.
					// The "};" at the end of the method closes this guard or the Enter-key test.
					s.Append("if(Clicking.Test('");
					s.Append(ctl.ClientID);
					s.Append("','");
					s.Append(ctlParentType);
					s.Append("')){");
				} 
				else 
				{
					s.Append("if(Clicking.Test('");
					s.Append(ctl.ClientID);
					s.Append("','");
					s.Append(ctlParentType);
					s.Append("')){");
				}
				// The before-validation confirmation wraps everything that follows, including
				// client validation, so the user is asked before any validator runs.
				s.Append(Confirm_BeforeValidation_Start(ctl));
				// The select script runs after the first confirmations pass but before the action
				// code.
				if (clickSelectButton != null && clickSelectButton.Length > 0)
					s.Append(clickSelectButton);
				if (((IWidgetClickable)ctl).Action == ButtonAction.Event) 
				{
					// Client validation is added only when the page has validators and
					// CausesValidation is true. The typeof test lets the click go ahead when the
					// validation function is not on the page.
					if (ctl.Page != null)
						if (ctl.Page.Validators.Count > 0 && ((IWidgetClickable)ctl).CausesValidation) 
						{
                            s.Append("if (typeof(Page_ClientValidate) != 'function' ||  Page_ClientValidate('");
							s.Append("')){");
					        s.Append(Confirm_AfterValidation_Start(ctl));
							// Event actions pass NormallyWait true, so Auto waits for the page the
							// postback returns.
							s.Append(PreActionProcess(ctl,true));
                            // The postback call sits in try/catch, so a client error while posting
                            // back runs StopPageWait.
                            s.Append("try {" );
							s.Append(ctl.Page.GetPostBackEventReference(ctl,""));
                            s.Append( "} catch(e) {StopPageWait();}" );
					        s.Append(Confirm_AfterValidation_End(ctl));
							s.Append("}");
						} 
						else 
						{
					        // Without validators, or with CausesValidation false, the same
					        // sequence is emitted without the Page_ClientValidate guard.
					        s.Append(Confirm_AfterValidation_Start(ctl));
							s.Append(PreActionProcess(ctl,true));
                            s.Append("try {" );
							s.Append(ctl.Page.GetPostBackEventReference(ctl,""));
                            s.Append( "} catch(e) {StopPageWait();}" );
					        s.Append(Confirm_AfterValidation_End(ctl));
						}
				} 
				else 
					if (((IWidgetClickable)ctl).Action == ButtonAction.JavaScript && ((IWidgetClickable)ctl).JavaScript.Length > 0) 
					{
						// Uses JavaScriptCausesValidation instead of CausesValidation and passes
						// NormallyWait false, so Auto does not wait.
						if (ctl.Page.Validators.Count > 0 && ((IWidgetClickable)ctl).JavaScriptCausesValidation) 
						{
							s.Append("if (typeof(Page_ClientValidate) != 'function' ||  Page_ClientValidate('");
							s.Append("')){");
					        s.Append(Confirm_AfterValidation_Start(ctl));
							s.Append(PreActionProcess(ctl,false));
							// Script with no double quote, backslash or slash is inlined as it
							// stands. Otherwise it is registered as a startup function
							// JS_<ClientID> and only the call is inlined, for example
							// "JS_btn1();KNx();".
							if(((IWidgetClickable)ctl).JavaScript.IndexOf("\"")==-1 
								&& ((IWidgetClickable)ctl).JavaScript.IndexOf("\\")==-1 
								&& ((IWidgetClickable)ctl).JavaScript.IndexOf("/")==-1 ) 
							{
								s.Append(((IWidgetClickable)ctl).JavaScript);
								s.Append(";KNx();");
							} 
							else 
							{
								s.Append("JS_"+ctl.ClientID+"();KNx();");
								StringUtils.RegisterStartupScript(ctl.Page,"JS_"+ctl.ClientID+"();","<script type=\"text/javascript\">function JS_"+ctl.ClientID+"(){"+((IWidgetClickable)ctl).JavaScript+"}</script>");								
							}
							s.Append(Confirm_AfterValidation_End(ctl));
							s.Append("}");
						} 
						else 
						{
					        // The same choice between inlining and a registered function, without
					        // the Page_ClientValidate guard.
					        s.Append(Confirm_AfterValidation_Start(ctl));
							s.Append(PreActionProcess(ctl,false));
							if(((IWidgetClickable)ctl).JavaScript.IndexOf("\"")==-1 
								&& ((IWidgetClickable)ctl).JavaScript.IndexOf("\\")==-1 
								&& ((IWidgetClickable)ctl).JavaScript.IndexOf("/")==-1 ) 
							{
									s.Append(((IWidgetClickable)ctl).JavaScript);
									s.Append(";KNx();");
							} 
							else 
							{
                                s.Append("JS_" + ctl.ClientID + "();KNx();");
								StringUtils.RegisterStartupScript(ctl.Page,"JS_"+ctl.ClientID+"();","<script type=\"text/javascript\">function JS_"+ctl.ClientID+"(){"+((IWidgetClickable)ctl).JavaScript+"}</script>");								
							}
							s.Append(Confirm_AfterValidation_End(ctl));
						}
					} 
					else 
						if (((IWidgetClickable)ctl).Action == ButtonAction.Refresh) 
						{
					        // Refresh passes NormallyWait false, so it waits only when
					        // WaitForReturnPage is On.
					        s.Append(Confirm_AfterValidation_Start(ctl));
							s.Append(PreActionProcess(ctl,false));
							s.Append("ClickAct.Refresh()");
					        s.Append(Confirm_AfterValidation_End(ctl));
						} 
						else
							if (((IWidgetClickable)ctl).Action == ButtonAction.URL && ((IWidgetClickable)ctl).NavigateUrl.Length == 0) 
							{
						        // With an empty NavigateUrl, only the confirmations and pre-action
						        // processing are emitted, with no navigation call.
						        s.Append(Confirm_AfterValidation_Start(ctl));
								s.Append(PreActionProcess(ctl,false));
						        s.Append(Confirm_AfterValidation_End(ctl));
							} 
							else
								if (((IWidgetClickable)ctl).Action == ButtonAction.URL && ((IWidgetClickable)ctl).NavigateUrl.Length > 0) 
								{
									s.Append(Confirm_AfterValidation_Start(ctl));
									// Auto waits only for same-window navigation to a URL
									// containing none of "javascript:", "mailto:" or "ftp:",
									// matched case-insensitively anywhere in the string.
									if (((IWidgetClickable)ctl).Target == "" || ((IWidgetClickable)ctl).Target.ToLower() == "_self") 
										if (((IWidgetClickable)ctl).NavigateUrl.ToLower().IndexOf("javascript:") == -1
											&& ((IWidgetClickable)ctl).NavigateUrl.ToLower().IndexOf("mailto:") == -1
											&& ((IWidgetClickable)ctl).NavigateUrl.ToLower().IndexOf("ftp:") == -1)
										{
											s.Append(PreActionProcess(ctl,true));
										}
										else
													s.Append(PreActionProcess(ctl,false));
									else
										s.Append(PreActionProcess(ctl,false));
									switch(((IWidgetClickable)ctl).NewWindowForURLs)
									{
										case NewWindowForURLsType.TopFrameOnly:
											s.Append("ClickAct.URL('OpenWinTop','");
											break;
										case NewWindowForURLsType.Off:
											s.Append("ClickAct.URL('OpenWinOff','");
											break;
										default:
											s.Append("ClickAct.URL('OpenWinOn','");
											break;
									}
                                    // In design mode the URL is emitted with only quote escaping;
                                    // at run time "~/" becomes the application path. Example:
                                    // ApplicationPath "/app" and "~/a.aspx" give "/app/a.aspx";
                                    // ApplicationPath "/" trims to "" and gives "/a.aspx".
                                    if (WidgetWithSkin.InDesignMode)
										s.Append(GlobalUtilities.EscapeSingleQuotes(((IWidgetClickable)ctl).NavigateUrl));
									else
										if (((IWidgetClickable)ctl).NavigateUrl.StartsWith("~/"))
										{
 											s.Append(System.Web.HttpContext.Current.Request.ApplicationPath.TrimEnd('/'));
											s.Append(GlobalUtilities.EscapeSingleQuotes(((IWidgetClickable)ctl).NavigateUrl.Substring(1)));
										}
										else
											s.Append(GlobalUtilities.EscapeSingleQuotes(((IWidgetClickable)ctl).NavigateUrl));
									s.Append("',");
									// The target argument is null for same-window or mailto links,
									// but ftp links in that case get '_blank'. Any other target is
									// passed quoted as given.
									if (((IWidgetClickable)ctl).Target == "" || ((IWidgetClickable)ctl).Target.ToLower() == "_self" || ((IWidgetClickable)ctl).NavigateUrl.ToLower().IndexOf("mailto:")!=-1) 
										if(((IWidgetClickable)ctl).NavigateUrl.ToLower().IndexOf("ftp:") != -1) 
											s.Append("'_blank'");
										else 
											s.Append("null");
									else 
									{
										s.Append("'");
										s.Append(((IWidgetClickable)ctl).Target);
										s.Append("'");
									}
									s.Append(")");
									s.Append(Confirm_AfterValidation_End(ctl));
								} 
								else 
									if (((IWidgetClickable)ctl).Action == ButtonAction.FileDownload && ((IWidgetClickable)ctl).NavigateUrl.Length > 0) 
									{
										// A FileDownload with a non-empty NavigateUrl calls
										// ClickAct.Download with the URL resolved the same way as
										// for URL, and Auto does not wait.
										s.Append(Confirm_AfterValidation_Start(ctl));
										s.Append(PreActionProcess(ctl,false));
										s.Append("ClickAct.Download('");
                                        if (WidgetWithSkin.InDesignMode)
											s.Append(GlobalUtilities.EscapeSingleQuotes(((IWidgetClickable)ctl).NavigateUrl));
										else
											if (((IWidgetClickable)ctl).NavigateUrl.StartsWith("~/"))
											{
												s.Append(System.Web.HttpContext.Current.Request.ApplicationPath.TrimEnd('/'));
												s.Append(GlobalUtilities.EscapeSingleQuotes(((IWidgetClickable)ctl).NavigateUrl.Substring(1)));
											}
											else
												s.Append(GlobalUtilities.EscapeSingleQuotes(((IWidgetClickable)ctl).NavigateUrl));
										s.Append("')");
										s.Append(Confirm_AfterValidation_End(ctl));
									} 
									else 
									{
										// The remaining cases, including None, JavaScript with an
										// empty script and FileDownload with an empty URL, emit
										// only the confirmations and pre-action processing.
										s.Append(Confirm_AfterValidation_Start(ctl));
										s.Append(PreActionProcess(ctl,false));
										s.Append(Confirm_AfterValidation_End(ctl));
									}
				// The before-validation confirm blocks close here, then "};" closes the opening
				// guard. Each Start has its End in the same branch, which keeps the braces
				// balanced.
				s.Append(Confirm_BeforeValidation_End(ctl));
				s.Append("};");
        		
				return s.ToString();
			} 
			else
				return String.Empty;
		}
		/// <summary>
		/// RenderAction
		/// </summary>
		/// <param name="writer">HTML output stream.</param>
		protected virtual void RenderAction(HtmlTextWriter writer)
		{
			// VerifyRenderingInServerForm throws unless the control sits inside a server-side
			// form. No select script is passed here.
			if (Page != null) Page.VerifyRenderingInServerForm(this);
			writer.Write(ClickString(this,ClickType.Click, null));
		}
        /// <summary>
        /// Same as RenderAction but forwards clickSelectButton, which ClickString inserts after the
        /// before-validation confirmations.
        /// </summary>
        protected virtual void RenderActionWithClickSelect(HtmlTextWriter writer, string clickSelectButton)
        {
            if (Page != null) Page.VerifyRenderingInServerForm(this);
            writer.Write(ClickString(this, ClickType.Click, clickSelectButton));
        }
	}
}
