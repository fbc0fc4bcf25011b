//
//	BoundBox_Head.cs
//

using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// Renders the title bar of a BoundBox as nested HTML tables and emits the script calls that
	/// change its text or react to the mouse in the browser. Render first checks that the parent is
	/// a BoundBox and that the children are of allowed kinds, then picks a collapsible or fixed
	/// layout from the parent's Type. Both layouts read the parent's state (Width, Enabled,
	/// Dragger, BoxType, the title-bar and maximized flags) and build every element id from the
	/// parent's ClientID with suffixes such as "_hdtab" and "_head". Child buttons, labels and
	/// validators go into a right-hand cell.
	/// </summary>
	[
	DefaultProperty("Text"),
	ToolboxData("<{0}:BoundBox_Head runat=server></{0}:BoundBox_Head>"),
	Designer(typeof(BoundBox_HeadDesigner)),
	ParseChildren(false)
	]
	public class BoundBox_Head : WidgetWithSkin_TextButton, IWidgetTextChangeByJavaScript
	{
		/// <summary>
		/// Kept in ViewState, so a value set in code survives postbacks; when unset it reads as
		/// Right, which matches DefaultValue.
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		DefaultValue(ButtonAlign.Right),
		Description("Horizontal Alignment. {Left, Center, Right}")
		]
		public virtual ButtonAlign Align
		{
			get
			{
				object ob = ViewState["Align"];
				return (ob == null) ? ButtonAlign.Right : (ButtonAlign)ob;
			}
			set { ViewState["Align"] = value; }
		}



		/// <summary>
		/// Same ViewState pattern as Align, with None when unset; None makes the header toggle or
		/// only show a tooltip instead of running an action.
		/// </summary>
		[
		DefaultValue(ButtonAction.None),
		Bindable(true),
		Category("Behavior"),
		Description("Action to Perform. {None, Event, URL, JavaScript, FileDownload, Refresh}. The default is None.")
		]
		public override ButtonAction Action
		{
			get
			{
				object ob = ViewState["Action"];
				return (ob == null) ? ButtonAction.None : (ButtonAction)ob;
			}
			set { ViewState["Action"] = value; }
		}



		/// <summary>
		/// Returns script that sets the title text in the browser, or an empty string when hidden,
		/// since a hidden header emits no markup for the script to find. The translated text is
		/// escaped before it is put between single quotes, so it always stays one script string
		/// literal.
		/// </summary>
		public virtual string JavaScript_setText(string s)
		{
			if (Visible)
			{
				string translation = Obrefen.Gardetra.WidgetsServerControls.TranslateText.getTranslation(this, s);
				return "BoundBox.Text('" + Parent.ClientID + "','" + System.Web.HttpUtility.JavaScriptStringEncode(translation) + "');";
			}
			else return String.Empty;
		}

		/// <summary>
		/// Unlike JavaScript_setText, varName is neither translated nor quoted, so it is emitted as
		/// a script expression whose runtime value becomes the title, for example
		/// BoundBox.Text('box1',myTitle);.
		/// </summary>
		public virtual string JavaScript_setTextFromJavascriptVariable(string varName)
		{
			if (Visible)
			{
				return "BoundBox.Text('" + Parent.ClientID + "'," + varName + ");";
			}
			else return String.Empty;
		}



		/// <summary>
		/// A hidden header writes nothing, which is also why the JavaScript_setText methods return
		/// an empty string when Visible is false.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			if (!Visible) return;

			// This must run before the layout methods, because they all cast Parent to BoundBox;
			// the check turns a wrong parent into a descriptive ApplicationException instead of an
			// InvalidCastException.
			CheckParentsAndChildren();

			if (HtmlComments) writer.Write("\r\n\t\t<!-- Title Start -->\r\n");
			// Any CollapseType other than NonCollapsible gets the layout with the disclosure image
			// and toggle handlers.
			if (((BoundBox)Parent).Type != CollapseType.NonCollapsible) RenderHeader_Collapsible(writer);
			else RenderHeader_Fixed(writer);
			// The empty span with this control's own ClientID comes after the header tables, which
			// use the parent's ClientID.
			RenderId(writer);
			if (HtmlComments) writer.Write("\r\n\t\t<!-- Title End -->\r\n");
		}



		private void CheckParentsAndChildren()
		{
			if (!(Parent is BoundBox))
			{
				throw new ApplicationException("BoundBox_Head (" + this.ClientID + ") must have BoundBox parent." +
				                               " Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
			}

			// Children with a null ClientID are skipped; every other child must be one of the
			// listed button, label, spacer, validator or literal types, or rendering stops with an
			// exception naming the first offender.
			if (HasControls())
			{
				int i, tot = Controls.Count;
				for (i = 0; i < tot; i++)
					if (Controls[i].ClientID != null &&
					    !(Controls[i] is StyledButton) &&
					    !(Controls[i] is StyledLinkButton) &&
					    !(Controls[i] is StyledLabel) && !(Controls[i] is Spacer) &&
					    !(Controls[i] is CompareValidator) && !(Controls[i] is CustomValidator) &&
					    !(Controls[i] is RangeValidator) && !(Controls[i] is RegularExpressionValidator) &&
					    !(Controls[i] is RequiredFieldValidator)
					    && !(Controls[i] is LiteralControl)
					)
					    throw new ApplicationException("BoundBox_Head (" + this.ClientID + ") must have StyledButton, StyledLinkButton, " +
					                                  "Validator or Spacer as children. Currently has " + Controls[i].GetType() + " (" + Controls[i].ClientID + ").");
			}
		}



		/// <summary>
		/// This is the only element that carries the header's own ClientID.
		/// </summary>
		private void RenderId(HtmlTextWriter writer)
		{
			writer.Write("<span id=\"");
			writer.Write(ClientID);
			writer.Write("\"/>");
		}



		/// <summary>
		/// Copies the parent box's width onto the outer table, so header and box line up; an empty
		/// Unit writes no attribute and leaves the width to the browser.
		/// </summary>
		private void RenderWidth(HtmlTextWriter writer)
		{
			if (!((BoundBox)Parent).Width.IsEmpty)
			{
				writer.Write(" width=\"");
				writer.Write(((BoundBox)Parent).Width);
				writer.Write("\"");
			}
		}



		/// <summary>
		/// Puts a non-breaking space in the title cell when Text is empty, so the cell never has
		/// zero content.
		/// </summary>
		private void RenderNbsp(HtmlTextWriter writer)
		{
			if (Text.Length == 0) writer.Write("&nbsp;");
		}



		/// <summary>
		/// Builds the image file name from four choices: Internal_ImagePath, "BoundBox", an
		/// optional "Dark", an indicator part, then Open or Closed.
		/// </summary>
		private void RenderTriangle(HtmlTextWriter writer)
		{
			writer.Write("<img alt=\"\" id=\"");
			writer.Write(Parent.ClientID);
			writer.Write("_triangle\" src=\"");
			writer.Write(Internal_ImagePath);
			writer.Write("BoundBox");
			if (InternalSettings_RegionDark) writer.Write("Dark");
			if (((BoundBox)Parent).Internal_TitleBarShown)
				if (((BoundBox)Parent).IndicatorType == CollapseIndicatorType.DisclosureTriangle) writer.Write("_Tr_");
				else writer.Write("_Plus_");
			else
			if (((BoundBox)Parent).IndicatorType == CollapseIndicatorType.DisclosureTriangle) writer.Write("NT_Tr_");
			else writer.Write("NT_Plus_");
			// For example, a dark region with the title bar shown, a disclosure triangle and the
			// box maximized gives BoundBoxDark_Tr_Open.gif; no title bar, plus sign, collapsed
			// gives BoundBoxNT_Plus_Closed.gif.
			if (((BoundBox)Parent).Internal_CurrentlyMaximized) writer.Write("Open.gif");
			else writer.Write("Closed.gif");
			writer.Write("\" width=\"14px\" height=\"11px\" border=\"0\"/>");
		}



		/// <summary>
		/// Writes only the align attribute; the callers supply the surrounding td tag and width.
		/// </summary>
		private void RenderButtonAlignment(HtmlTextWriter writer)
		{
			switch (Align)
			{
				case ButtonAlign.Left:
					writer.Write("align=\"left\"");
					break;
				case ButtonAlign.Center:
					writer.Write("align=\"center\"");
					break;
				case ButtonAlign.Right:
					writer.Write("align=\"right\"");
					break;
				// Any value outside the three named members falls back to right, the same as the
				// property default.
				default:
					writer.Write("align=\"right\"");
					break;
			}
		}



		/// <summary>
		/// Lays out visible children in one row of a nested table and counts the visible buttons
		/// and labels in numButtons so it can place spacers.
		/// </summary>
		private void RenderButtonChildren(HtmlTextWriter writer)
		{
			int numButtons = 0;
			if (HasControls())
			{
				writer.Write("\r\n<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\"><tr><td>\r\n");
				int i, tot = Controls.Count;
				for (i = 0; i < tot; i++)
					if (Controls[i].ClientID != null)
					{
						if (Controls[i] is StyledButton || Controls[i] is StyledLinkButton || Controls[i] is StyledLabel)
						{
							if (Controls[i].Visible)
							{
								// A 4px spacer cell goes before each visible button or label
								// except the first one when the title bar is hidden; for example,
								// three buttons give three spacers with a title bar and two
								// without.
								if (((BoundBox)Parent).Internal_TitleBarShown || numButtons > 0)
								{
									if (HtmlComments) writer.Write("\r\n<!-- Horizontal Spacer Between Buttons -->\r\n");
									writer.Write("\r\n</td>\r\n");
									writer.Write("<td width=\"4px\"><img alt=\"\" src=\"");
									writer.Write(Internal_CommonImagePath);
									writer.Write("spacer.gif\" width=\"4px\" height=\"18px\" border=\"0\"/></td>\r\n");
									writer.Write("<td>\r\n");
								}

								// This changes the child button's own Type property to its small
								// variant rather than only its output, so the button keeps the
								// small type after this render.
								if (Controls[i] is StyledButton && ((StyledButton) Controls[i]).Type == ButtonType.Standard)
									((StyledButton) Controls[i]).Type = ButtonType.StandardSmall;
								else if (Controls[i] is StyledButton && ((StyledButton) Controls[i]).Type == ButtonType.Extended &&
									((StyledButton) Controls[i]).TypeExtendedImage == ButtonTypeExtendedImage.Default)
									((StyledButton) Controls[i]).Type = ButtonType.ExtendedSmall;
								else if (Controls[i] is Spacer) ((Spacer) Controls[i]).Height = 1;

								Controls[i].RenderControl(writer);
								numButtons++;
							}
						}
						else
						{
							// Validators and literals open a new cell of their own, with no
							// spacer, and do not count toward numButtons.
							if (Controls[i].Visible)
							{
								writer.Write("\r\n</td>\r\n<td>\r\n");
								Controls[i].RenderControl(writer);
							}
						}
					}

				writer.Write("\r\n</td></tr></table>\r\n");
			}
		}



		private void RenderDisabled(HtmlTextWriter writer)
		{
			if (!((BoundBox)Parent).Enabled) writer.Write(" Disabled");
		}



		/// <summary>
		/// Chooses among three sets of handlers, all keyed by the parent's ClientID; the two toggle
		/// branches pass DynamicResizing.ArgumentIdOfScrollableParent as the fourth argument to
		/// BoundBox.Act.
		/// </summary>
		private void RenderEventHandlers(HtmlTextWriter writer)
		{
			// With an action set, the click runs RenderAction and hovering only shows the over/out
			// state; no toggle is emitted.
			if (Action != ButtonAction.None)
			{
				writer.Write("\r\n\t\t\t\t\tonclick=\"");
				RenderAction(writer);
				writer.Write("\"\r\n\t\t\t\t\tonmouseover=\"BoundBox.Act('");
				writer.Write(Parent.ClientID);
				writer.Write("','over',");
				RenderTooltip(writer);
				writer.Write(")\"\r\n\t\t\t\t\tonmouseout=\"BoundBox.Act('");
				writer.Write(Parent.ClientID);
				writer.Write("','out')\"");
			}

				//
				//	Only is using Dynamic Resizing (under IE) Mouse Over / Out events are generated by the BoudBox behavior (client-side), 
				//	so, there is no need to generate them in both the behavior and the DynamicResizing (client-side) 
				//
			else if (!Internal_ExpandHtcBehaviors && (Page.Request.Browser.Browser == "IE"))
				if (ToolTip == null || ToolTip.Length == 0)
				{
					writer.Write("\r\n\t\t\t\t\tonclick=\"BoundBox.Act('");
					writer.Write(Parent.ClientID);
					writer.Write("','toggle',null,");
					writer.Write(DynamicResizing.ArgumentIdOfScrollableParent(this));
					writer.Write(")\"");
				}
				else
				{
					writer.Write("\r\n\t\t\t\t\tonclick=\"BoundBox.Act('");
					writer.Write(Parent.ClientID);
					writer.Write("','toggle',null,");
					writer.Write(DynamicResizing.ArgumentIdOfScrollableParent(this));
					writer.Write(")\"");
					writer.Write("\r\n\t\t\t\t\tonmouseover=\"BoundBox.Act('");
					writer.Write(Parent.ClientID);
					writer.Write("','over',");
					RenderTooltip(writer);
					writer.Write(")\"");
				}
			else
			{
				// The remaining case covers non-IE browsers and IE when HTC behaviors are
				// expanded: toggle on click plus both hover handlers.
				writer.Write("\r\n\t\t\t\t\tonclick=\"BoundBox.Act('");
				writer.Write(Parent.ClientID);
				writer.Write("','toggle',null,");
				writer.Write(DynamicResizing.ArgumentIdOfScrollableParent(this));
				writer.Write(")\"");
				writer.Write("\r\n\t\t\t\t\tonmouseover=\"BoundBox.Act('");
				writer.Write(Parent.ClientID);
				writer.Write("','over',");
				RenderTooltip(writer);
				writer.Write(")\"");
				writer.Write("\r\n\t\t\t\t\tonmouseout=\"BoundBox.Act('");
				writer.Write(Parent.ClientID);
				writer.Write("','out')\"");
			}
		}


		/// <summary>
		/// Uses the same condition as the IE branch of RenderEventHandlers, adding a BehaveBoundBox
		/// class for the cases where that branch writes fewer hover handlers; the tooltip decides
		/// which of the two classes is used.
		/// </summary>
		private void RenderBehaveClass(HtmlTextWriter writer)
		{
			if (!Internal_ExpandHtcBehaviors && (Page.Request.Browser.Browser == "IE") && Action == ButtonAction.None)
				if (ToolTip == null || ToolTip.Length == 0) writer.Write("BehaveBoundBox ");
				else writer.Write("BehaveBoundBoxTip ");
		}


		/// <summary>
		/// The two branches differ only in the title table's class, BndBoxCollTitle or
		/// BndBoxCollTitleNT when the title bar is hidden; both include the disclosure image and
		/// the toggle handlers.
		/// </summary>
		private void RenderHeader_Collapsible(HtmlTextWriter writer)
		{
			if (((BoundBox)Parent).Internal_TitleBarShown)
			{
				writer.Write(
					"\r\n" +
					"\t\t\t<table");
				RenderWidth(writer);
				writer.Write(
					" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">\r\n" +
					"\t\t\t<tr><td>\r\n" +
					"\t\t\t\t<table id=\"");
				// The "_hdtab", "_hdtr" and "_head" ids share the prefix passed as the first
				// argument to BoundBox.Act and BoundBox.Text, and "_head" is the cell that holds
				// the title text.
				writer.Write(Parent.ClientID);
				writer.Write("_hdtab\" ");
				RenderEventHandlers(writer);
				writer.Write(" class=\"");
				RenderBehaveClass(writer);
				writer.Write("BndBoxCollTitle");
				RenderDisabled(writer);
				writer.Write(
					"\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">\r\n" +
					"\t\t\t\t<tr><td width=\"14px\" id=\"");
				writer.Write(Parent.ClientID);
				writer.Write("_hdtr\">");
				RenderTriangle(writer);
				writer.Write(
					"</td>\r\n" +
					"\t\t\t\t\t<td nowrap id=\"");
				writer.Write(Parent.ClientID);
				writer.Write("_head\"");
				if (InternalSettings_RegionDark) writer.Write("class=\"BgDark\"");
				writer.Write(">");
				RenderText(writer);
				RenderNbsp(writer);
				writer.Write(
					"</td>\r\n" +
					"\t\t\t\t</tr></table>\r\n" +
					"\t\t\t\t</td>\r\n");
			}
			else
			{
				writer.Write(
					"\r\n" +
					"\t\t\t<table");
				RenderWidth(writer);
				writer.Write(
					" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">\r\n" +
					"\t\t\t<tr><td>\r\n" +
					"\t\t\t\t<table id=\"");
				writer.Write(Parent.ClientID);
				writer.Write("_hdtab\" ");
				RenderEventHandlers(writer);
				writer.Write("class=\"");
				RenderBehaveClass(writer);
				writer.Write("BndBoxCollTitleNT");
				RenderDisabled(writer);
				writer.Write(
					"\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">\r\n" +
					"\t\t\t\t<tr><td width=\"14px\" id=\"");
				writer.Write(Parent.ClientID);
				writer.Write("_hdtr\">");
				RenderTriangle(writer);
				writer.Write(
					"</td>\r\n" +
					"\t\t\t\t\t<td nowrap id=\"");
				writer.Write(Parent.ClientID);
				writer.Write("_head\"");
				if (InternalSettings_RegionDark) writer.Write("class=\"BgDark\"");
				writer.Write(">");
				RenderText(writer);
				RenderNbsp(writer);
				writer.Write(
					"</td>\r\n" +
					"\t\t\t\t</tr></table>\r\n" +
					"\t\t\t\t</td>\r\n");
			}

			// The button cell takes width 100% so it fills the space left after the title, where
			// the Align value places the buttons.
			if (HasControls())
			{
				writer.Write(
					"\r\n" +
					"\t\t\t\t<td ");
				RenderButtonAlignment(writer);
				writer.Write(
					" width=\"100%\">\r\n");
				RenderButtonChildren(writer);
				writer.Write(
					"\r\n" +
					"\t\t\t\t</td>\r\n");
			}

			// The drag handle appears only when the box is AllBoxed with Dragger enabled.
			if (((BoundBox)Parent).Dragger && ((BoundBox)Parent).BoxType == BoxSurroundType.AllBoxed)
			{
				writer.Write(
					"\r\n" +
					"\t\t\t\t<td width=\"16px\" class=\"BndBoxDragger\"><img alt=\"\"\r\n" +
					"\t\t\t\t\tonmouseover=\"BoundBox.DraggerAct('");
				writer.Write(Parent.ClientID);
				writer.Write(
					"','over')\"\r\n" +
					"\t\t\t\t\tonmouseout=\"BoundBox.DraggerAct('");
				writer.Write(Parent.ClientID);
				writer.Write(
					"','out')\"\r\n" +
					"\t\t\t\t\tid=\"");
				writer.Write(Parent.ClientID);
				writer.Write("_dragger\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("BoundBox_Dragger.gif\" width=\"16px\" height=\"16px\"></td>");
			}

			writer.Write(
				"\r\n" +
				"\t\t\t</tr>\r\n" +
				"\t\t\t</table>\r\n"
				);
		}

		/// <summary>
		/// Same outer table and button and dragger cells as the collapsible layout, but with no
		/// disclosure image and no toggle; the title table is chosen from Action, then ToolTip,
		/// then neither, each with an NT class variant when the title bar is hidden.
		/// </summary>
		private void RenderHeader_Fixed(HtmlTextWriter writer)
		{
			writer.Write(
				"\r\n" +
				"\t\t\t<table");
			RenderWidth(writer);
			writer.Write(
				" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">\r\n" +
				"\t\t\t<tr><td>\r\n");


			// With an action set, the whole title table is clickable and takes the clickable
			// BndBoxCollTitle class, as in the collapsible layout.
			if (Action != ButtonAction.None)
				if (((BoundBox)Parent).Internal_TitleBarShown)
				{
					writer.Write(
						"\r\n" +
						"\t\t\t\t<table\tonclick=\"");
					RenderAction(writer);
					writer.Write(
						"\"\r\n" +
						"\t\t\t\t\t\tonmouseover=\"BoundBox.Act('");
					writer.Write(Parent.ClientID);
					writer.Write("','over',");
					RenderTooltip(writer);
					writer.Write(
						")\"\r\n" +
						"\t\t\t\t\t\tonmouseout=\"BoundBox.Act('");
					writer.Write(Parent.ClientID);
					writer.Write(
						"','out')\"\r\n" +
						"\t\t\t\t\t\tid=\"");
					writer.Write(Parent.ClientID);
					writer.Write("_hdtab\" class=\"");
					writer.Write("BndBoxCollTitle");
					RenderDisabled(writer);
					writer.Write(
						"\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">\r\n" +
						"\t\t\t\t<tr><td nowrap id=\"");
					writer.Write(Parent.ClientID);
					writer.Write("_head\"");
					if (InternalSettings_RegionDark) writer.Write("class=\"BgDark\"");
					writer.Write(">");
					RenderText(writer);
					RenderNbsp(writer);
					writer.Write(
						"</td>\r\n" +
						"\t\t\t\t</tr></table>\r\n" +
						"\t\t\t\t</td>\r\n");
				}
				else
				{
					writer.Write(
						"\r\n" +
						"\t\t\t\t<table\tonclick=\"");
					RenderAction(writer);
					writer.Write(
						"\"\r\n" +
						"\t\t\t\t\t\tonmouseover=\"BoundBox.Act('");
					writer.Write(Parent.ClientID);
					writer.Write("','over',");
					RenderTooltip(writer);
					writer.Write(
						")\"\r\n" +
						"\t\t\t\t\t\tonmouseout=\"BoundBox.Act('");
					writer.Write(Parent.ClientID);
					writer.Write(
						"','out')\"\r\n" +
						"\t\t\t\t\t\tid=\"");
					writer.Write(Parent.ClientID);
					writer.Write("_hdtab\" class=\"");
					writer.Write("BndBoxCollTitleNT");
					RenderDisabled(writer);
					writer.Write(
						"\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">\r\n" +
						"\t\t\t\t<tr><td nowrap id=\"");
					writer.Write(Parent.ClientID);
					writer.Write("_head\"");
					if (InternalSettings_RegionDark) writer.Write("class=\"BgDark\"");
					writer.Write(">");
					RenderText(writer);
					RenderNbsp(writer);
					writer.Write(
						"</td>\r\n" +
						"\t\t\t\t</tr></table>\r\n" +
						"\t\t\t\t</td>\r\n");
				}

			else if (ToolTip.Length > 0)
				if (((BoundBox)Parent).Internal_TitleBarShown)
				{
					// A header with no action but a tooltip only shows the tip on hover through
					// ToolTip.Act and has no onclick.
					writer.Write(
						"\r\n" +
						"\t\t\t\t<table\tonmouseover=\"ToolTip.Act('over',");
					RenderTooltip(writer);
					writer.Write(
						")\"\r\n" +
						"\t\t\t\t\t\tonmouseout=\"ToolTip.Act('out')\"\r\n" +
						"\t\t\t\t\t\tid=\"");
					writer.Write(Parent.ClientID);
					writer.Write("_hdtab\" class=\"");
					writer.Write("BndBoxTitle");
					RenderDisabled(writer);
					writer.Write(
						"\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">\r\n" +
						"\t\t\t\t<tr><td nowrap id=\"");
					writer.Write(Parent.ClientID);
					writer.Write("_head\"");
					if (InternalSettings_RegionDark) writer.Write("class=\"BgDark\"");
					writer.Write(">");
					RenderText(writer);
					RenderNbsp(writer);
					writer.Write(
						"</td>\r\n" +
						"\t\t\t\t</tr></table>\r\n" +
						"\t\t\t\t</td>\r\n");
				}
				else
				{
					writer.Write(
						"\r\n" +
						"\t\t\t\t<table\tonmouseover=\"ToolTip.Act('over',");
					RenderTooltip(writer);
					writer.Write(
						")\"\r\n" +
						"\t\t\t\t\t\tonmouseout=\"ToolTip.Act('out')\"\r\n" +
						"\t\t\t\t\t\tid=\"");
					writer.Write(Parent.ClientID);
					writer.Write("_hdtab\" class=\"");
					writer.Write("BndBoxTitleNT");
					RenderDisabled(writer);
					writer.Write(
						"\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">\r\n" +
						"\t\t\t\t<tr><td nowrap id=\"");
					writer.Write(Parent.ClientID);
					writer.Write("_head\"");
					if (InternalSettings_RegionDark) writer.Write("class=\"BgDark\"");
					writer.Write(">");
					RenderText(writer);
					RenderNbsp(writer);
					writer.Write(
						"</td>\r\n" +
						"\t\t\t\t</tr></table>\r\n" +
						"\t\t\t\t</td>\r\n");
				}
			else
				if (((BoundBox)Parent).Internal_TitleBarShown)
				{
					// With neither an action nor a tooltip, the title table has no handlers at
					// all.
					writer.Write(
						"\r\n" +
						"\t\t\t\t<table id=\"");
					writer.Write(Parent.ClientID);
					writer.Write("_hdtab\" class=\"");
					writer.Write("BndBoxTitle");
					RenderDisabled(writer);
					writer.Write(
						"\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">\r\n" +
						"\t\t\t\t<tr><td nowrap id=\"");
					writer.Write(Parent.ClientID);
					writer.Write("_head\"");
					if (InternalSettings_RegionDark) writer.Write("class=\"BgDark\"");
					writer.Write(">");
					RenderText(writer);
					RenderNbsp(writer);
					writer.Write(
						"</td>\r\n" +
						"\t\t\t\t</tr></table>\r\n" +
						"\t\t\t\t</td>\r\n");
				}
				else
				{
					writer.Write(
						"\r\n" +
						"\t\t\t\t<table id=\"");
					writer.Write(Parent.ClientID);
					writer.Write("_hdtab\" class=\"");
					writer.Write("BndBoxTitleNT");
					RenderDisabled(writer);
					writer.Write(
						"\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">\r\n" +
						"\t\t\t\t<tr><td nowrap id=\"");
					writer.Write(Parent.ClientID);
					writer.Write("_head\"");
					if (InternalSettings_RegionDark) writer.Write("class=\"BgDark\"");
					writer.Write(">");
					RenderText(writer);
					RenderNbsp(writer);
					writer.Write(
						"</td>\r\n" +
						"\t\t\t\t</tr></table>\r\n" +
						"\t\t\t\t</td>\r\n");
				}

			if (HasControls())
			{
				writer.Write(
					"\r\n" +
					"\t\t\t\t<td ");
				RenderButtonAlignment(writer);
				writer.Write(
					" width=\"100%\">\r\n");
				RenderButtonChildren(writer);
				writer.Write(
					"\r\n" +
					"\t\t\t\t</td>\r\n");
			}

			// Same drag-handle cell as in the collapsible layout, with the same AllBoxed and
			// Dragger condition.
			if (((BoundBox)Parent).Dragger && ((BoundBox)Parent).BoxType == BoxSurroundType.AllBoxed)
			{
				writer.Write(
					"\r\n" +
					"\t\t\t\t<td width=\"16px\" class=\"BndBoxDragger\"><img alt=\"\"\r\n" +
					"\t\t\t\t\tonmouseover=\"BoundBox.DraggerAct('");
				writer.Write(Parent.ClientID);
				writer.Write(
					"','over')\"\r\n" +
					"\t\t\t\t\tonmouseout=\"BoundBox.DraggerAct('");
				writer.Write(Parent.ClientID);
				writer.Write(
					"','out')\"\r\n" +
					"\t\t\t\t\tid=\"");
				writer.Write(Parent.ClientID);
				writer.Write("_dragger\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("BoundBox_Dragger.gif\" width=\"16px\" height=\"16px\"></td>");
			}

			writer.Write(
				"\r\n" +
				"\t\t\t</tr>\r\n" +
				"\t\t\t</table>\r\n"
				);
		}
	}
}
