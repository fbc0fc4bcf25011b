/*
 * Renders the left navigation column of a PageLayout as a table cell holding a nested table: a
 * content cell with the child controls and a 13px side cell. Unless the panel is NonCollapsible,
 * that side cell carries a clickable triangle image wired to NavPanel.Act. Rendering leans on the
 * parent: CheckParentsAndChildren requires a PageLayout parent, and the cell ids, tooltip and
 * triangle direction all come from it. The JavaScript_* methods return script fragments addressing
 * the same parent-derived ids, or empty text (or "false") while the control is hidden. Both
 * replacement scripts must be given together, and giving them stops the server from hiding the
 * content cell.
 */
namespace Obrefen.Gardetra.WidgetsServerControls {
	using System;
	using System.ComponentModel;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Resources;

	[
	Designer(typeof(PageLayout_LeftDesigner)),
	DefaultProperty("ID"),
	ToolboxData("<{0}:PageLayout_Left runat=server></{0}:PageLayout_Left>"),
	ParseChildren(false),
	]
	public class PageLayout_Left : WidgetWithSkin, IWidgetOpenBoxByJavaScript, IWidgetHideByJavaScriptOnly {
		
		// ********************
		// * Attributes START *
		// ********************

		[
		Category("Appearance"),
		DefaultValue(""),
		Description("Width of the Control."),
		Bindable(true)
		]
		public virtual Unit Width {
			// Held in view state as a string and parsed on read; unset means Unit.Empty, in which
			// case RenderWidth writes no width attribute.
			get { 
				object o = ViewState["Width"];
				if (o == null)
					return Unit.Empty;
				else
					return new Unit((string)o);
			}
			set { ViewState["Width"] = value.ToString(); }
		}

		[
		Category("Appearance"),
		DefaultValue(true),
		Description("Whether Padding is enabled."),
		Bindable(true)
		]
		public virtual bool PaddingEnabled {
			// Unset means true; the flag chooses bodyNav or bodyNavNoPad for a NonCollapsible
			// panel, and bodyNav or no class at all for a collapsible one.
			get { 
				object o = ViewState["PaddingEnabled"];
				if (o == null)
					return true;
				else
					return (bool)o;
			}

			set { ViewState["PaddingEnabled"] = value; }
		}

		[
		Category("Behavior"),
		DefaultValue(CollapseType.DefaultOpen),
		Description("Behavior of Panel. {NonCollapsible, DefaultOpen, DefaultClose, ForceOpen, ForceClose}")
		]
		public virtual CollapseType Type {
			// Unset means DefaultOpen; only NonCollapsible is tested in RenderContent, and every
			// other value takes the collapsible path.
			get {
				object o = ViewState["Type"];
				if (o == null)
					return CollapseType.DefaultOpen;
				else
					return (CollapseType)o;
			}

			set { ViewState["Type"] = value; }
		}

		[
		Category("Behavior"),
		DefaultValue(""),
		Description("JavaScript to Run when Minimizing. When specified, replaces the internal behavior."),
		Bindable(true)
		]
		public virtual string JavaScriptMinimizeReplacement {
			get {
				string jt = (string)ViewState["JavaScriptMinimizeReplacement"];
				if (jt == null)
					return string.Empty;
				else
					return jt;
			}
			// Line breaks are turned into spaces before the script is stored; the value must not
			// be null, since Replace is called on it.
			set { ViewState["JavaScriptMinimizeReplacement"] = value.Replace("\n", " ").Replace("\r", " "); }
		}

		[
		Category("Behavior"),
		DefaultValue(""),
		Description("JavaScript to Run when Maximizing. When specified, replaces the internal behavior."),
		Bindable(true)
		]
		public virtual string JavaScriptMaximizeReplacement {
			get {
				string jt = (string)ViewState["JavaScriptMaximizeReplacement"];
				if (jt == null)
					return string.Empty;
				else
					return jt;
			}
			// Stored the same way as the minimize script, with line breaks turned into spaces.
			set { ViewState["JavaScriptMaximizeReplacement"] = value.Replace("\n", " ").Replace("\r", " "); }
		}

		//******************
		//* Attributes END *
		//******************


		//*****************************
		//* Interface Support Methods *
		//*****************************

		public virtual string JavaScript_openBox() {
			if (this.Visible) {
				// The script is addressed to the parent PageLayout's ClientID rather than this
				// control's, the same id the rendered toggle handlers pass to NavPanel.Act.
				return "NavPanel.Act('" + Parent.ClientID + "','open');";
			} else {
				return string.Empty;
			}
		}

		public virtual string JavaScript_closeBox() {
			if (this.Visible) {
				return "NavPanel.Act('" + Parent.ClientID + "','close');";
			} else {
				return string.Empty;
			}
		}

		public virtual string JavaScript_toggleBox() {
			if (this.Visible) {
				return "NavPanel.Act('" + Parent.ClientID + "','toggle');";
			} else {
				return string.Empty;
			}
		}

		public virtual string JavaScript_getMaximized() {
			if (this.Visible) {
				// Unlike the other methods this returns an expression without a semicolon, and
				// when hidden it returns the literal false so the result is still a boolean
				// expression.
				return "NavPanel.GetMaximized('" + Parent.ClientID + "')";
			} else {
				return "false";
			}
		}

		public virtual string JavaScript_setHide() {
			if (this.Visible) {
				// The _B suffix names the content cell that RenderContent writes with the parent's
				// ClientID plus _B.
				return "KNoDisplay('" + Parent.ClientID + "_B');";
			} else {
				return string.Empty;
			}
		}

		public virtual string JavaScript_setShow() {
			if (this.Visible) {
				return "KDisplay('" + Parent.ClientID + "_B');";
			} else {
				return string.Empty;
			}
		}
		

		//***********************
		//* Rendering Functions *
		//***********************

		protected override void Render(HtmlTextWriter writer) {
			if (!this.Visible) {
				return;
			}
			CheckParentsAndChildren();

			if (HtmlComments) {
				writer.Write("\r\n" +
							"<!-- =======================\r\n\t" + 
							" [[[Layout]]] Left Start\r\n\t" +
							" ======================= -->");
			}
			
			RenderContent(writer);

			if (HtmlComments) {
				writer.Write("\r\n" +
							"<!-- =====================\r\n\t" +
							" [[[Layout]]] Left End\r\n\t" +
							" ===================== -->\r\n");
			}
			
		}

		private void CheckParentsAndChildren() {
			// Every render step below casts Parent to PageLayout, so this check must run first;
			// any other parent throws an ApplicationException.
			if (!(Parent is PageLayout)) {
				throw new ApplicationException("PageLayout_Left (" + this.ClientID + ") must have PageLayout parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
			} 
			// The two replacement scripts must be supplied together; giving only one of them
			// throws.
			if (this.JavaScriptMinimizeReplacement.Length > 0 && this.JavaScriptMaximizeReplacement.Length == 0) {
				throw new ApplicationException("PageLayout_Left (" + this.ClientID + ") must also supply the JavaScriptMaximizeReplacement attribute when the JavaScriptMinimizeReplacement attribute is specified.");
			}
			if (this.JavaScriptMinimizeReplacement.Length == 0 && this.JavaScriptMaximizeReplacement.Length > 0) {
				throw new ApplicationException("PageLayout_Left (" + this.ClientID + ") must also supply the JavaScriptMinimizeReplacement attribute when the JavaScriptMaximizeReplacement attribute is specified.");
			}
		}

		private void RenderWidth(HtmlTextWriter writer) {
			if (!this.Width.IsEmpty) {
				writer.Write(" width=\"" + this.Width + "\"");
			}
		}

		private void RenderWidthOr100percent(HtmlTextWriter writer) {
			if (!this.Width.IsEmpty) {
				writer.Write(" width=\"" + this.Width + "\"");
			} else {
				writer.Write(" width=\"100%\"");
			}
		}

		private void RenderLeftTriangle(HtmlTextWriter writer) {
			// Finishes the img tag opened in RenderContent: with the left side maximized the arrow
			// image points left, otherwise right, both 13 by 55 pixels.
			if (((PageLayout)Parent).Internal_CurrentlyLeftMaximized) {
				writer.Write("src=\"" + this.Internal_ImagePath + "PanelMin_Left_Enabled.gif\" width=\"13px\" height=\"55px\"/>");
			} else {
				writer.Write("src=\"" + this.Internal_ImagePath + "PanelMin_Right_Enabled.gif\" width=\"13px\" height=\"55px\"/>");
			}
		}

		private void RenderLeftDisplay(HtmlTextWriter writer) {
			// With replacement scripts supplied no inline display style is written, so the server
			// never hides the content cell in that case.
			if (this.JavaScriptMinimizeReplacement.Length > 0 || this.JavaScriptMaximizeReplacement.Length > 0) {
				return;
			}
			// Otherwise the cell is hidden inline whenever the parent reports the left side as not
			// maximized.
			if (!((PageLayout)Parent).Internal_CurrentlyLeftMaximized) {
				writer.Write(" style=\"display:none;\"");
			}
		}
		
		
		private void RenderContent(HtmlTextWriter writer) {
			// The outer cell carries this control's ClientID, while the inner cells use the
			// parent's ClientID with _B, _C and _T suffixes.
			writer.Write("\r\n" + 
				"\t\t<td class=\"bodyNavBg\" id=\"" + this.ClientID + "\" valign=\"top\" height=\"100%\">\r\n" + 
				"\t\t\t<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" height=\"100%\"><tr>");

			// A NonCollapsible panel gets a full-height content cell and a plain 13px spacer cell
			// with no id or handlers, keeping the same column layout without a toggle.
			if (this.Type == CollapseType.NonCollapsible) {
				if (this.PaddingEnabled) {
					writer.Write("\r\n" +
						"\t\t\t\t<td id=\"" + ((PageLayout)this.Parent).ClientID + "_B\"");
					RenderWidth(writer);
					writer.Write(" class=\"bodyNav\" valign=\"top\" height=\"100%\">\r\n");
				} else {
					writer.Write("\r\n" +
						"\t\t\t\t<td id=\"" + ((PageLayout)this.Parent).ClientID + "_B\"");
					RenderWidth(writer);
					writer.Write(" class=\"bodyNavNoPad\" valign=\"top\" height=\"100%\">\r\n");
				}
				RenderChildren(writer);

				writer.Write("\r\n" +
					"	</td>\r\n" +
					"	<td class=\"bodyMin\" width=\"13px\" valign=\"top\"><img alt=\"\" src=\"" + this.Internal_CommonImagePath + "spacer.gif\" width=\"13px\" height=\"55px\"/></td>");

			} else {
				
				// The collapsible content cell has no height attribute and may be hidden through
				// RenderLeftDisplay; without padding it gets no class.
				if (this.PaddingEnabled) {
					writer.Write("\r\n" +
						"\t\t\t<td id=\"" + ((PageLayout)this.Parent).ClientID + "_B\"");
					RenderWidth(writer);
					writer.Write(" class=\"bodyNav\" valign=\"top\"");
					RenderLeftDisplay(writer);
					writer.Write(">\r\n");
				} else {
					writer.Write("\r\n" +
						"\t\t\t<td id=\"" + ((PageLayout)this.Parent).ClientID + "_B\"");
					RenderWidth(writer);
					writer.Write(" valign=\"top\"");
					RenderLeftDisplay(writer);
					writer.Write(">\r\n");
				}

				RenderChildren(writer);

				// Writes the _C side cell and opens the _T image; each mouse event calls
				// NavPanel.Act on the parent id with its own action name.
				writer.Write("\r\n" +
					"	</td>\r\n" +
					"	<td id=\"" + ((PageLayout)this.Parent).ClientID + "_C\" class=\"bodyMin\" width=\"13px\" valign=\"top\">\r\n" +
					"	<img alt=\"\" onclick=\"NavPanel.Act('" + ((PageLayout)this.Parent).ClientID + "','toggle')\"\r\n\t\t" +
					" onmouseover=\"NavPanel.Act('" + ((PageLayout)this.Parent).ClientID + "','over',");

				((PageLayout)this.Parent).RenderTooltip(writer);

				writer.Write(")\"\r\n\t\t" +
					" onmouseout=\"NavPanel.Act('" + ((PageLayout)this.Parent).ClientID + "','out')\"\r\n\t\t" +
					" onmousedown=\"NavPanel.Act('" + ((PageLayout)this.Parent).ClientID + "','down')\"\r\n\t\t" +
					" onmouseup=\"NavPanel.Act('" + ((PageLayout)this.Parent).ClientID + "','up')\"\r\n\t\t" +
					" id=\"" + ((PageLayout)this.Parent).ClientID + "_T\" ");
				// Writes the src, size and self-closing end of the img tag, so it must come
				// directly after the opening attributes.
				RenderLeftTriangle(writer);
				writer.Write("</td>\r\n");
			}

			writer.Write("\r\n" +
				"\t\t\t</tr></table>\r\n" +
				"\t\t</td>");

		}




	}
}
