using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Text.RegularExpressions;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// A Timed Action Button.
	/// </summary>
	[DefaultProperty("Text"), ToolboxData("<{0}:TimedAction runat=server></{0}:TimedAction>"), ParseChildren(false)]
	public class TimedAction : WidgetWithSkin_TextButton, IWidgetEnableByJavaScript, IWidgetHideByJavaScript
	{
		/// <summary>
		/// Cached once per process, shared by every instance and thread; an app-settings change is
		/// not seen until the application restarts.
		/// </summary>
		private static string textForTimedAction = "";
		private static bool gotTextForTimedAction = false;

		/// <summary>
		/// Default Constructor
		/// </summary>
		public TimedAction() : base() {}
	
		/// <summary>
		/// Text Constructor
		/// </summary>
		public TimedAction(string text) : this() {this.Text = text;}

		//=================================== PROPERTIES ==================================================

		/// <summary>
		/// Hidden or Shown on Page. {false, true}.
		/// </summary>
		[
		Category("Behavior"),
		Description("Hidden or Shown on Page. {false, true}."),
		DefaultValue(false),
		Bindable(true)
		]
		public virtual bool Hidden
		{
			get
			{
				object o = ViewState["Hidden"];
				return (o == null)?false:(bool)o;
			}

			set
			{
				ViewState["Hidden"] = value;
			}
		}

		/// <summary>
		/// Delay in Seconds. (Minumum is 10 seconds)
		/// </summary>
		[
		Category("Appearance"),
		Description("Delay in Seconds. (Minumum is 10 seconds)"),
		DefaultValue(60),
		Bindable(true)
		]
		public virtual int Delay_Seconds
		{
			get
			{
				object o = ViewState["Delay_Seconds"];
				// Values below 1 are clamped to 1 on read, while the stored value is left
				// unchanged; the 10-second minimum named in the summary is not applied here.
				if (o == null)
					return 60;
				else
					if ((int) o < 1)
					return 1;
				else
					return (int) o;
			}

			set
			{
				ViewState["Delay_Seconds"] = value;
			}
		}

		/// <summary>
		/// The Text
		/// </summary>
		[
		Category("Appearance"),
		Description("Text displayed with the countdown. Must have the {0} argument for minutes and the {1} argument for seconds."),
		DefaultValue("{0}:{1}"),
		Bindable(true),
		]
		public override string Text
		{
			get
			{
				string text = (string) ViewState["Text"];

				if (text != null)
					return text;

				// A value set in view state always wins, so the cache below is only consulted when
				// no text was set on this instance.
				if (gotTextForTimedAction)
					return textForTimedAction;

				textForTimedAction = StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextForTimedAction");

				// Both key spellings are tried, differing only in the case of "for", so either
				// spelling in the configuration file is found.
				if (textForTimedAction == null || textForTimedAction.Length==0)
					textForTimedAction = StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextforTimedAction");

				// The fallback uses {m}/{s} rather than the {0}:{1} in DefaultValue, because
				// AddTextArgs throws on numeric placeholders.
				if (textForTimedAction == null || textForTimedAction.Length==0)
					textForTimedAction = "{m}:{s}";

				// Set only after textForTimedAction holds a non-empty value, so a request that
				// reads the cache early never gets an empty string.
				gotTextForTimedAction = true;
				return textForTimedAction;
			}

			set
			{
				ViewState["Text"] = value;
			}
		}

		/// <summary>
		/// The Type of the Text. e.g. bodyReg...
		/// </summary>
		[
		Category("Appearance"),
		Description("The Type of the Text. e.g. bodyReg..."),
		DefaultValue(typeof(LabelType), "bodyReg"),
		Bindable(true)
		]
		public virtual LabelType TextType
		{
			get
			{
				object o = ViewState["TextType"];
				return (o == null)?LabelType.bodyReg:(LabelType) o;
			}

			set
			{
				ViewState["TextType"] = value;
			}
		}

		/// <summary>
		/// Display the Minute : Second Countdown inline. {true, false}
		/// </summary>
		[
		Category("Appearance"),
		Description("Display the Minute : Second Countdown inline. {true, false}"),
		DefaultValue(true),
		Bindable(true)
		]
		public virtual bool DisplayInline
		{
			get
			{
				object o = ViewState["DisplayInline"];
				return (o==null)?true:(bool) o;
			}

			set
			{
				ViewState["DisplayInline"] = value;
			}
		}

		/// <summary>
		/// Display the Minute : Second Countdown inline. {true, false}
		/// </summary>
		[
		Category("Appearance"),
		Description("Display the Minute : Second Countdown inline. {true, false}"),
		DefaultValue(true),
		Bindable(true)
		]
		public virtual bool DisplayPopup
		{
			get
			{
				object o = ViewState["DisplayPopup"];
				return (o==null)?true:(bool) o;
			}

			set
			{
				ViewState["DisplayPopup"] = value;
			}
		}

		/// <summary>
		/// Position of the Popup. {None, Inline, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight}
		/// </summary>
		[
		Category("Appearance"),
		Description("Position of the Popup. {None, Inline, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight}"),
		DefaultValue(typeof(TimedActionPopupPosition), "MiddleCenter"),
		Bindable(true)
		]
		public virtual TimedActionPopupPosition PopupPosition
		{
			get
			{
				object o = ViewState["PopupPosition"];
				return (o == null)?TimedActionPopupPosition.MiddleCenter:(TimedActionPopupPosition) o;
			}

			set
			{
				ViewState["PopupPosition"] = value;
			}
		}

		/// <summary>
		/// Threshold to when popup is displayed. 0 means always display.
		/// </summary>
		[
		Category("Appearance"),
		Description("Threshold to when popup is displayed. 0 means always display."),
		DefaultValue(10),
		Bindable(true)
		]
		public virtual int PopupThreshold_Seconds
		{
			get
			{
				object o = ViewState["PopupThreshold_Seconds"];

				// Negative thresholds read as 0, which the description says means the popup always
				// shows.
				if (o == null)
					return 10;
				else
					if ((int) o < 0)
					return 0;
				else
					return (int) o;
			}

			set
			{
				ViewState["PopupThreshold_Seconds"] = value;
			}
		}

		/// <summary>
		/// Restart Countdown on Mouse Move. {true, false}
		/// </summary>
		[
		Category("Behavior"),
		Description("Restart Countdown on Mouse Move. {true, false}"),
		DefaultValue(false),
		Bindable(true)
		]
		public virtual bool RestartOnMouseMove
		{
			get
			{
				object o = ViewState["RestartOnMouseMove"];
				return (o == null)?false:(bool) o;
			}

			set
			{
				ViewState["RestartOnMouseMove"] = value;
			}
		}

		/// <summary>
		/// Action to Perform. {None, Event, URL, JavaScript, FileDownload, Refresh}. The default is Refresh.
		/// </summary>
		[
		Category("Behavior"),
		Description("Action to Perform. {None, Event, URL, JavaScript, FileDownload, Refresh}. The default is Refresh."),
		DefaultValue(typeof(ButtonAction), "Refresh"),
		Bindable(true)
		]
		public override ButtonAction Action
		{
			get
			{
				object o = ViewState["Action"]; 
				// With nothing set, Refresh is returned, matching the designer DefaultValue.
				return (o == null)?ButtonAction.Refresh:(ButtonAction) o;
			}

			set
			{
				ViewState["Action"] = value;
			}
		}

		/// <summary>
		/// Cannot change this property at runtime because we do not have access to the heirarchical time data.
		/// e.g. This object cannot read its children text labels.
		/// </summary>
		[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			Browsable(false)
		]
		private string TextFormatArgs
		{
			// Accessors are no-ops so the hidden properties read as empty and discard assignments.
			get {return null;}
			set {}
		}

		/// <summary>
		/// Cannot change this property at runtime because we do not have access to the heirarchical time data.
		/// e.g. This object cannot read its children text labels.
		/// </summary>
		[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			Browsable(false)
		]
		private string TextFormatArgDelimiters
		{
			get {return null;}
			set {}
		}

		/// <summary>
		/// Cannot change this property at runtime because we do not have access to the heirarchical time data.
		/// e.g. This object cannot read its children text labels.
		/// </summary>
		[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			Browsable(false)
		]
		private bool LocalizeTextFormatArgs
		{
			get {return false;}
			set {}
		}

		/// <summary>
		/// Returns the JavaScript to enable the timed action. If not visible will return a null string.
		/// </summary>
		/// <returns>The JavaScript String</returns>
		public virtual string JavaScript_setEnabled()
		{
			// An invisible control renders no markup and registers no id in script, so an empty
			// string is returned instead of a call that would target a missing element.
			if (this.Visible)
				return "TimedAction.Set('" + this.ClientID + "','enable');";
			else
				return String.Empty;
		}

		/// <summary>
		/// Returns the JavaScript to disable the timed action. If not visible will return a null string.
		/// </summary>
		/// <returns>The JavaScript String</returns>
		public virtual string JavaScript_setDisabled()
		{
			if (this.Visible)
				return "TimedAction.Set('" + this.ClientID + "','disable');";
			else
				return String.Empty;
		}

		/// <summary>
		/// Returns the JavaScript to hide the timed action. If not visible will return a null string.
		/// </summary>
		/// <returns>The JavaScript String</returns>
		public virtual string JavaScript_setHide()
		{
			if (this.Visible)
				return "TimedAction.Set('" + this.ClientID + "','hide');";
			else
				return String.Empty;
		}

		/// <summary>
		/// Returns the JavaScript to show the timed action. If not visible will return a null string.
		/// </summary>
		/// <returns>The JavaScript String</returns>
		public virtual string JavaScript_setShow()
		{
			if (this.Visible)
				return "TimedAction.Set('" + this.ClientID + "','show');";
			else
				return String.Empty;
		}
		
		/// <summary>
		/// Returns the JavaScript to restart the show timer for the timed action. If not visible will return a null string.
		/// </summary>
		/// <returns>The JavaScript String</returns>
		public virtual string JavaScript_restartTimer()
		{
			if (this.Visible)
				return "TimedAction.Set('" + this.ClientID + "','restart');";
			else
				return String.Empty;
		}

		/// <summary>
		/// Make Sure We Dont Create Children Control Collection.
		/// </summary>
		protected override ControlCollection CreateControlCollection()
		{
			// The control renders only its own markup; an empty collection makes markup nested in
			// the tag an error instead of silently adding child controls.
			return new EmptyControlCollection(this);
		}

		/// <summary>
		/// Render the control.
		/// </summary>
		/// <param name="expandedwriter"></param>
		protected override void Render(HtmlTextWriter expandedwriter)
		{
			if (this.Visible == false)
				return;

			// An existing CompressionWriter is reused so the output is not wrapped twice.
			CompressionWriter writer = (expandedwriter is CompressionWriter)?(CompressionWriter) expandedwriter:new CompressionWriter(expandedwriter);

			if (WidgetWithSkin.HtmlComments)
			{
				writer.Write("\r\n\r\n<!-- Timed Action Start :\t");
				writer.Write(this.ClientID);
				writer.Write("\r\n\t =================== -->\r\n");
			}

			// The outer span and its _EN image carry the enabled state by image source, presumably
			// read by the client script; this must render before the script block that registers
			// the id.
			RenderEnablementAndId(writer);

			if (DisplayInline)
				RenderInlineAction(writer);

			if (DisplayPopup)
				RenderPopupAction(writer);

			RenderJavaScriptInstructions(writer);

			if (WidgetWithSkin.HtmlComments)
			{
				writer.Write("\r\n<!-- Timed Action End :\t");
				writer.Write(this.ClientID);
				writer.Write("\r\n\t ================ -->\r\n\r\n");
			}
		}

		private string AddTextArgs(string formatString, string displayTarget)
		{
			// Example: Delay_Seconds 125 gives mins 2 and secs 5, shown as 2:05 with {m}:{s}.
			int mins = Delay_Seconds / 60;
			int secs = Delay_Seconds % 60;
	
			// Numeric placeholders are rejected because they would clash with the {0}/{1}
			// substituted below and be filled with the span arguments.
			if (Regex.Match(formatString, "{[0-9]*}").Success)
				throw new System.ApplicationException("TimedAction (" + this.ClientID + ") must have {m} and {s} as argument delimeters for minutes and seconds, not {0}, {1} etc. The faulty format string is : " + formatString);

			if (Regex.Match(formatString, "{m}", RegexOptions.IgnoreCase).Success
				&& Regex.Match(formatString, "{s}", RegexOptions.IgnoreCase).Success)
			{
				formatString = Regex.Replace(formatString, "{m}", "{0}", RegexOptions.IgnoreCase);
				formatString = Regex.Replace(formatString, "{s}", "{1}", RegexOptions.IgnoreCase);

				string[] args = new string[2];

				// The span ids (ClientID + target + _mins/_secs) are distinct for inline and
				// popup, so both copies can appear on the page at once.
				args[0] =  "<span id=\"" + this.ClientID + displayTarget + "_mins\">" + mins + "</span>";

				// Seconds are zero-padded only in this two-field case: 65 seconds gives 1:05.
				if (secs < 10)
					args[1] =  "<span id=\"" + this.ClientID + displayTarget + "_secs\">0" + secs + "</span>";
				else
					args[1] =  "<span id=\"" + this.ClientID + displayTarget + "_secs\">" + secs + "</span>";

				return String.Format(formatString, args);
			}
			else
			{
				if (Regex.Match(formatString, "{m}", RegexOptions.IgnoreCase).Success)
				{
					formatString = Regex.Replace(formatString, "{m}", "{0}", RegexOptions.IgnoreCase);
					string[] args = new string[1];

					// With only {m}, under a minute shows as m:s without padding inside the
					// minutes span, e.g. 0:5.
					if (mins == 0)
						args[0] = "<span id=\"" + this.ClientID + displayTarget + "_mins\">" + mins + ":" + secs + "</span>";
					else
						args[0] = "<span id=\"" + this.ClientID + displayTarget + "_mins\">" + mins + "</span>";

					return String.Format(formatString, args);
				}
				else
				{
					if (Regex.Match(formatString, "{s}", RegexOptions.IgnoreCase).Success)
					{
						formatString = Regex.Replace(formatString, "{s}", "{0}", RegexOptions.IgnoreCase);
						string[] args = new string[1];

						// With only {s}, the whole delay is shown as seconds, e.g. 125 instead of
						// 2 and 5.
						if (mins > 0)
							args[0] = "<span id=\"" + this.ClientID + displayTarget + "_secs\">" + (mins * 60 + secs) + "</span>";
						else
							args[0] = "<span id=\"" + this.ClientID + displayTarget + "_secs\">" + secs + "</span>";

						return String.Format(formatString, args);
					}
					else
						return formatString;
				}
			}
		}

		private void RenderEnablementAndId(HtmlTextWriter writer)
		{
			writer.Write("<span id=\"");
			writer.Write(this.ClientID);
			writer.Write("\"");
			
			if (this.Hidden)
				writer.Write(" style=\"display:none;\"");

			writer.Write(">");
			
			if (this.Enabled)
				writer.Write("<img alt=\"\" id=\"" + this.ClientID + "_EN\" src=\"" + this.Internal_CommonImagePath + "spacer.gif\" width=\"1px\" height=\"1px\" border=\"0\" style=\"display:none;\"/>");
			else
				writer.Write("<img alt=\"\" id=\"" + this.ClientID + "_EN\" src=\"" + this.Internal_CommonImagePath + "spacer_Disabled.gif\" width=\"1px\" height=\"1px\" border=\"0\" style=\"display:none;\"/>");

			writer.Write("</span>");
		}

		private void RenderRefreshText(HtmlTextWriter writer, string displayTarget)
		{
			if (this.Text == null || this.Text.Length==0)
				return;

			if (WidgetWithSkin.InDesignMode)
			{
				if (this.HtmlEncodeText)
					writer.Write(AddTextArgs(GlobalUtilities.HtmlEncode_Normal(Text), displayTarget));
				else
					writer.Write(AddTextArgs(GlobalUtilities.HtmlEncode_Basic(Text), displayTarget));
			}
			else
			{
				// Text is translated only when the page implements ILangInfo and LocalizeText is
				// on; the translated string still needs {m}/{s}.
				ILangInfo page = Page as ILangInfo;

				if (this.HtmlEncodeText)
				{
					if ((page==null) || (this.LocalizeText == false))
						writer.Write(AddTextArgs(GlobalUtilities.HtmlEncode_Normal(Text), displayTarget));
					else
						writer.Write(AddTextArgs(GlobalUtilities.HtmlEncode_Normal(page.getString(Text)), displayTarget));
				}
				else
				{
					if ((page==null) || (this.LocalizeText == false))
						writer.Write(AddTextArgs(GlobalUtilities.HtmlEncode_Basic(Text), displayTarget));
					else
						writer.Write(AddTextArgs(GlobalUtilities.HtmlEncode_Basic(page.getString(Text)), displayTarget));
				}
			}
		}

		private void RenderTextClass(HtmlTextWriter writer)
		{
			if (this.InternalSettings_RegionDark)
				writer.Write(" BgDark");

			if (!this.Enabled)
				writer.Write(" StyledLabelDisabled");
 		}

		private void RenderInlineAction(HtmlTextWriter writer)
		{
			// The tooltip handler and the id are written inside a single opening tag, so both
			// branches must end inside the id attribute.
			if (this.ToolTip.Length > 0)
			{
				writer.Write("<span onmouseover=\"ToolTip.Act('over',");
				this.RenderTooltip(writer);
				writer.Write(")\" onmouseout=\"ToolTip.Act('out')\" id=\"");
			}
			else
				writer.Write("<span id=\"");

			writer.Write(this.ClientID);
			writer.Write("_text\"");

			if (this.Hidden)
				writer.Write(" style=\"display:none;\"");

			writer.Write(" class=\"");

			// LabelType.None adds no class name; the shared classes from RenderTextClass still
			// follow.
			if (this.TextType != LabelType.None)
				writer.Write((LabelType) this.TextType);
			
			RenderTextClass(writer);

			writer.Write("\">");
			
			RenderRefreshText(writer, "_inline");
			
			writer.Write("</span>");
		}

		/// <summary>
		/// Markup goes into a string buffer and is registered as startup script, not written in
		/// place, so the absolutely positioned popup sits outside the control's flow.
		/// </summary>
		private void RenderPopupAction(HtmlTextWriter ignoredWriter)
		{
			MyHtmlStringWriter writer = new MyHtmlStringWriter(ignoredWriter);

			writer.Write("\r\n<div");

			if (this.ToolTip.Length > 0)
			{
				writer.Write(" onmouseover=\"ToolTip.Act('over',");
				this.RenderTooltip(writer);
				writer.Write(")\" onmouseout=\"ToolTip.Act('out')\"");
			}

			writer.Write(" id=\"");
			writer.Write(this.ClientID);
			// The popup starts hidden at 0,0; placement and display are left to client script
			// using the _PopupPosition variable.
			writer.Write("_popup\" class=\"PopupDialogue\" style=\"position:absolute; left:0; top:0; z-index:6; display:none;");

			if ((this.Page).Request.Browser.Browser == "IE")
				writer.Write("filter:progid:DXImageTransform.Microsoft.Shadow(color=black,direction=135,strength=2);");

			writer.Write("\">\r\n\t<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r\n\t<tr><td nowrap class=\"");

			// Unlike the inline span, None is written here as a class name.
			writer.Write((LabelType) this.TextType);
			writer.Write("\">");

			RenderRefreshText(writer, "_popup");
			
			writer.Write("</td>\r\n\t</tr>\r\n\t</table>\r\n</div>\r\n");

			// The key is derived from ClientID, so each instance registers its popup once.
			StringUtils.RegisterStartupScript(Page, this.ClientID + "_popup", writer.Read());
		}

		private void RenderJavaScriptInstructions(HtmlTextWriter writer)
		{
			writer.Write("\r\n<script type=\"text/javascript\">");


			writer.Write("\r\nvar ");
			writer.Write(this.ClientID);
			writer.Write("_Delay              = ");
			writer.Write(this.Delay_Seconds);
			writer.Write(";");

			writer.Write("\r\nvar ");
			writer.Write(this.ClientID);
			writer.Write("_DisplayInline      = ");
			if (this.DisplayInline)
				writer.Write("true");
			else
				writer.Write("false");
			writer.Write(";");

			writer.Write("\r\nvar ");
			writer.Write(this.ClientID);
			writer.Write("_DisplayPopup       = ");
			if (this.DisplayPopup)
				writer.Write("true");
			else
				writer.Write("false");
			writer.Write(";");

			writer.Write("\r\nvar ");
			writer.Write(this.ClientID);
			writer.Write("_PopupThreshold     = ");
			writer.Write(this.PopupThreshold_Seconds);
			writer.Write(";");

			writer.Write("\r\nvar ");
			writer.Write(this.ClientID);
			writer.Write("_PopupPosition      = '");
			writer.Write(this.PopupPosition);
			writer.Write("';");


			writer.Write("\r\nvar ");
			writer.Write(this.ClientID);
			writer.Write("_RestartOnMouseMove = ");
			if (this.RestartOnMouseMove)
				writer.Write("true");
			else
				writer.Write("false");
			writer.Write(";");

			writer.Write("\r\nfunction ");
			writer.Write(this.ClientID);
			writer.Write("_Action() { ");
			RenderAction(writer);
			writer.Write(" }");

			writer.Write("\r\n");


			// _Count starts equal to _Delay; a restart can reset the count from the delay.
			writer.Write("\r\nvar ");
			writer.Write(this.ClientID);
			writer.Write("_Count              = ");
			writer.Write(this.Delay_Seconds);
			writer.Write(";");

			writer.Write("\r\nvar ");
			writer.Write(this.ClientID);
			writer.Write("_Enabled            = ");
			if (this.Enabled)
				writer.Write("true");
			else
				writer.Write("false");
			writer.Write(";");

			// Registration comes after all per-id variables and the _Action function are declared,
			// so they exist when the id is registered.
			writer.Write("\r\nTimedAction.IdRegister('");
			writer.Write(this.ClientID);
			writer.Write("');");

			writer.Write("\r\n");

			// Page-wide flags; any instance with mouse restart sets the mouse flag for all.
			writer.Write("\r\nTimedAction.someAutoActions = true;\r\n");
			if (this.RestartOnMouseMove)
				writer.Write("TimedAction.someMouseActions = true;");


			writer.Write("\r\n</script>\r\n");
		}
	}
}
