/*
 * Renders a link-styled button as a one-row HTML table inside a focusable anchor, followed by a
 * hidden image whose source records the enabled state. Type, Wrap, TabIndex and Hidden are stored
 * in ViewState and fall back to defaults when unset. Render passes the writer to RenderItem, which
 * writes the parts in a fixed order: anchor start, table with event handlers, id, class and hidden
 * style, then child and text cells, anchor end and the image. The JavaScript_ methods return
 * client-side snippets keyed on ClientID, so they refer to the elements this rendering produces.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;


namespace Obrefen.Gardetra.WidgetsServerControls
{
	//
	// The following attributes required by Visual Studio .NET Designer
	//
	
	[ToolboxData("<{0}:StyledLinkButton runat=server></{0}:StyledLinkButton>"),
	DefaultProperty("Text"), 
	DefaultEvent("Click"),
	ParseChildren( false )]
	public class StyledLinkButton : WidgetWithSkin_TextButton,
		IWidgetEnableByJavaScript,
		IWidgetTextChangeByJavaScript,
		IWidgetHideByJavaScript,
		IWidgetFocusByJavaScript
	{
		public StyledLinkButton ()
		{
		}
		
		public StyledLinkButton (String text)
		{
			Text = text ;
		}
		
		public StyledLinkButton (String text, String navigateUrl)
		{
			Text = text ;
			// Setting Action to URL together with NavigateUrl makes the button act as a link
			// rather than a postback or plain label.
			Action = ButtonAction.URL;
			NavigateUrl = navigateUrl ;
		}
		
		public StyledLinkButton (String text, String navigateUrl, String target)
		{
			Text = text ;
			Action = ButtonAction.URL;
			NavigateUrl = navigateUrl ;
			Target = target ;
		}

		[Category("Appearance"),
		Bindable(true),
		DefaultValue(LabelType.bodyReg),
		Description("The Type of the text displayed on the Widget. e.g. bodyReg...") ]

		public virtual LabelType Type
		{
			// ViewState holds nothing until the setter runs, so a null entry reads as bodyReg.
			get {	object o = ViewState["Type"];	return (o == null) ? LabelType.bodyReg : (LabelType)o;	}
			set {	ViewState["Type"] = value;	}
		}

		/// <summary>
		/// This property gets the Allow Text to wrap property
		/// </summary>
		[
		Category("Appearance"),
		Bindable(true),
		DefaultValue(false),
		Description("Allows the text to wrap.")
		]		
		public virtual bool Wrap
		{
			// An unset entry reads as false, so text is not wrapped by default.
			get {	object o = ViewState["Wrap"];	return o != null && (bool)o; }
			set {	ViewState["Wrap"] = value;	}
		}

		[Category("Behavior"), Bindable(true), DefaultValue(0),
		 Description("Indicates the sequence of the element in the tabbing order. " +
					"If this value is set to a number other than 0, then the button is also made tab selectable.")]
		public virtual int TabIndex
		{
			// Stored values below 1 read as 0, so a stored -3 reads 0 and RenderTabIndex writes no
			// tabindex attribute for it.
			get {	object o = ViewState["TabIndex"];
					if (o == null)	return 0;
					if ((int)o < 1)	return 0;
					return (int)o;
				}
			set {	ViewState["TabIndex"] = value;	}
		}
		
		[Category("Behavior"), Bindable(true), DefaultValue(false),
		 Description("Hidden or Shown on Page. {false, true}.")]
		public virtual bool Hidden
		{
			// Hidden still renders the markup and only adds display:none to the table, unlike
			// Visible=false, which makes Render write nothing.
			get {	object o = ViewState["Hidden"];	return o != null && (bool)o;	}
			set {	ViewState["Hidden"] = value;	}
		}


		public virtual string JavaScript_setEnabled ()
		{
			// An empty string is returned when the control is not Visible, because Render then
			// writes no element with this ClientID for the script to act on.
			if (Visible)	return "LinkButton.Act('" + ClientID + "','enable');";
			else			return string.Empty;
		}
		public virtual string JavaScript_setDisabled ()
		{
			if (Visible)	return "LinkButton.Act('" + ClientID + "','disable');";
			else			return string.Empty;
		}
		public virtual string JavaScript_setText (string s)
		{
			if (Visible)
			{
				// The text is translated first and then encoded, so a quote inside it is escaped
				// instead of ending the single-quoted script literal.
				String translatedString = System.Web.HttpUtility.JavaScriptStringEncode(TranslateText.getTranslation(this, s)) ;
				return "ExtButton.Text('" + ClientID + "','" + translatedString + "');";
			}
			else
			{
				return string.Empty;
			}
		}
		public virtual string JavaScript_setTextFromJavascriptVariable (string varName)
		{
			if (Visible)
			{
				// varName is inserted unquoted and unencoded as a script expression, so the caller
				// must pass a name that is valid on the client.
				return "ExtButton.Text('" + ClientID + "'," + varName + ");";
			}
			else
			{
				return string.Empty;
			}
		}
		public virtual string JavaScript_setHide ()
		{
			if (Visible)	return "LinkButton.Act('" + ClientID + "','hide');";
			else			return string.Empty;
		}
		public virtual string JavaScript_setShow ()
		{
			if (Visible)	return "LinkButton.Act('" + ClientID + "','show');";
			else			return string.Empty;
		}
		
		public virtual string JavaScript_setFocus ()
		{
			// parentNode of the table with ClientID is the anchor written by RenderTabSelectStart,
			// which carries the tabindex. Unlike the other snippets, this one ignores Visible.
			return "getO('" + ClientID + "').parentNode.focus();";
		}

		protected override void Render (HtmlTextWriter expandedwriter)
		{
			if (!Visible)
				return;
			// An existing CompressionWriter is reused; any other writer is wrapped before
			// rendering continues.
			CompressionWriter writer = (expandedwriter is CompressionWriter) ? (CompressionWriter)expandedwriter : new CompressionWriter (expandedwriter);
			
			if (HtmlComments)
			{
				writer.Write ("<!-- StyledLinkButton Start :\t ");
				writer.Write (ClientID);
				writer.Write (" -->");
			}


			RenderItem (writer);
			
			if (HtmlComments)
			{
				writer.Write ("<!-- StyledLinkButton End :  ");
				writer.Write (ClientID);
				writer.Write (" -->");
			}
		}
		
		private void RenderTextClass (HtmlTextWriter writer)
		{
			writer.Write ("class=\"");
			if (Action == ButtonAction.None || (Action == ButtonAction.URL && NavigateUrl.Length == 0))
			{
				if (!Enabled)
					writer.Write ("StyledLabelDisabled");
			}
			else
			{
				if (Enabled)
					writer.Write ("StyledHyperLink");
				else
					writer.Write ("StyledHyperLinkDisabled");
			}
			writer.Write ("\"");
		}

		private void RenderHidden (HtmlTextWriter writer)
		{
			if (Hidden == true)
				writer.Write (" style=\"display:none;\"");
		}	

		/// <summary>
		/// The image id is ClientID followed by _EN. Only its file name differs between spacer.gif
		/// and spacer_Disabled.gif, so the enabled state is readable from the page.
		/// </summary>
		private void RenderEnablementImage (HtmlTextWriter writer)
		{
			if (Enabled)
			{
				writer.Write ("<img alt=\"\" id=\"");
				writer.Write (ClientID);
				writer.Write ("_EN\" src=\"");
				writer.Write (Internal_CommonImagePath);
				writer.Write ("spacer.gif\" width=\"1px\" height=\"1px\" style=\"display:none;\"/>");
			}
			else
			{
				writer.Write ("<img alt=\"\" id=\"");
				writer.Write (ClientID);
				writer.Write ("_EN\" src=\"");
				writer.Write (Internal_CommonImagePath);
				writer.Write ("spacer_Disabled.gif\" width=\"1px\" height=\"1px\" style=\"display:none;\"/>");
			}
		}
		private void RenderTabIndex (HtmlTextWriter writer)
		{
			if (TabIndex > 0)
			{
				writer.Write (" tabindex=\"");
				writer.Write (TabIndex);
				writer.Write ("\"");
			}
		}
		private void RenderTabSelectStart (HtmlTextWriter writer, string JavaScriptFunction)
		{
			// This branch is taken only when the browser is IE, HTC behaviours are not expanded
			// and the function is not BoxButton. With "LinkButton" the anchor gets the class
			// "NoUnder BehaveLinkButtonKey". Otherwise, focus and blur call the function inline
			// instead.
			if (!Internal_ExpandHtcBehaviors && Page.Request.Browser.Browser == "IE" && JavaScriptFunction != "BoxButton")
			{
				writer.Write ("\r\n\t<a\thref=\"#gardetra\"");
				RenderTooltipTitle (writer);
				RenderTabIndex (writer);
				writer.Write (" class=\"NoUnder Behave");
				writer.Write (JavaScriptFunction);
				writer.Write ("Key\"");
				writer.Write ("\r\n\t\tonmouseover=\"return true;\"");
				writer.Write ("\r\n\t\tonkeypress=\"Clicking.Key(event,firstChild.id)\">");
			}
			else
			{
				writer.Write ("\r\n\t<a\thref=\"#gardetra\" class=\"NoUnder\"");
				RenderTooltipTitle (writer);
				RenderTabIndex (writer);
				writer.Write ("\r\n\t\tonmouseover=\"return true;\"");
				writer.Write ("\r\n\t\tonkeypress=\"Clicking.Key(event,firstChild.id)\"");
				writer.Write ("\r\n\t\tonfocus=\"");
				writer.Write (JavaScriptFunction);
				// firstChild is the table, because RenderItem writes "<table" straight after the
				// anchor's closing bracket. Any whitespace inserted between them would change
				// firstChild.
				writer.Write ("(firstChild.id,'over',null,true)\"");
				writer.Write ("\r\n\t\tonblur=\"");
				writer.Write (JavaScriptFunction);
				writer.Write ("(firstChild.id,'out',null,true)\">");
			}
		}
		private void RenderTabSelectEnd (HtmlTextWriter writer)
		{
			writer.Write ("</a>");
		}
		private void RenderEventHandlers (HtmlTextWriter writer, string JavaScriptFunction)
		{
			// Every browser gets onclick from RenderAction. IE also gets a context-menu handler,
			// which calls Act with 'context' when behaviours are expanded and otherwise only
			// suppresses the menu.
			if (Page.Request.Browser.Browser == "IE")
			{
				if (Internal_ExpandHtcBehaviors)
				{
					writer.Write ("\r\n\t\tonclick=\"");
					RenderAction (writer);
					writer.Write ("\"");
					writer.Write ("\r\n\t\toncontextmenu=\"");
					writer.Write (JavaScriptFunction);
					writer.Write (".Act(id,'context');return false;\"");
				}
				else
				{
					writer.Write ("\r\n\t\tonclick=\"");
					RenderAction (writer);
					writer.Write ("\"");
					writer.Write ("\r\n\t\toncontextmenu=\"return false;\"");
				}
			}
			else
			{
				writer.Write ("\r\n\t\tonclick=\"");
				RenderAction (writer);
				writer.Write ("\"");
			}
		}	
		private void RenderButtonClass (HtmlTextWriter writer)
		{
			writer.Write (" class=\"");
			// The Type value is written as a class name, so a disabled bodyReg button gets
			// "bodyRegPseudo StyledLabelDisabled".
			writer.Write (Type);
			if (!Enabled)
			writer.Write ("Pseudo");
			if (!Enabled)
			writer.Write (" StyledLabelDisabled");
			if (!Internal_ExpandHtcBehaviors && Page.Request.Browser.Browser == "IE")
			writer.Write (" BehaveLinkButtonMouse");
			writer.Write ("\"");
		}

		private void RenderHiddenStyle (HtmlTextWriter writer)
		{
			if (Hidden)
				writer.Write (" style=\"display:none;\"");
		}	
		private void RenderLinkButtonClass (HtmlTextWriter writer, string s)
		{
			// "L" marks the child-control cell: a dark, disabled button gets IconLDarkDisabled.
			// Any other value gives StyledHyperLink or StyledHyperLinkDisabled, plus BgDark in a
			// dark region.
			if (s == "L")
			{
				writer.Write (" class=\"Icon");
				writer.Write (s);
				if (InternalSettings_RegionDark)
					writer.Write ("Dark");
				if (Enabled)
					writer.Write ("Enabled");
				else
					writer.Write ("Disabled");
				writer.Write ("\"");
			}
			else
			{
				writer.Write (" class=\"");
				if (Enabled)
					writer.Write ("StyledHyperLink");
				else
					writer.Write ("StyledHyperLinkDisabled");
				if (InternalSettings_RegionDark)
					writer.Write (" BgDark");
				writer.Write ("\"");
			}
		}

		private void RenderItem (HtmlTextWriter writer)
		{
			RenderTabSelectStart (writer, "LinkButton");
			writer.Write ("<table");
			RenderEventHandlers (writer, "LinkButton");
			writer.Write ("\r\n\t\tid=\"");
			writer.Write (ClientID);
			writer.Write ("\"");
			writer.Write (" cellpadding=\"0\" cellspacing=\"0\"");
			RenderButtonClass (writer);
			RenderHiddenStyle (writer);
			writer.Write (">");

			writer.Write ("\r\n\t<tr>");
			// Child controls go in the cell with suffix _L and text goes in the cell with suffix
			// _R. The 6px spacer cell is written only when both are present. With neither, the row
			// stays empty.
			if (HasControls())
			{
				writer.Write ("\r\n\t\t<td id=\"");
				writer.Write (ClientID);
				writer.Write ("_L\"");
				RenderLinkButtonClass (writer, "L");
				writer.Write (" valign=\"top\">");
				RenderChildren (writer);
				writer.Write ("</td>");
			}
			if (HasControls() && Text.Length > 0)
			{
				writer.Write ("<td><img alt=\"\" src=\"");
				writer.Write (Internal_CommonImagePath);
				writer.Write ("spacer.gif\" width=\"6px\" height=\"1px\" border=\"0\"/></td>");
			}
			if (Text.Length > 0)
			{
				writer.Write ("\r\n\t\t<td id=\"");
				writer.Write (ClientID);
				writer.Write ("_R\" valign=\"top\"");
				RenderLinkButtonClass (writer, "R");
				// The cell is nowrap unless Wrap was set to true.
				if (!Wrap)
					writer.Write (" nowrap");
				writer.Write (" style=\"padding-left:3px\">");
				RenderText (writer);
				writer.Write ("</td>");
			}
			writer.Write ("\r\n\t</tr>\r\n\t</table>");
			RenderTabSelectEnd (writer);
			// The enablement image is written after the anchor closes, so it is a sibling of the
			// anchor and not part of the clickable table.
			RenderEnablementImage (writer);
		}
	}
}
