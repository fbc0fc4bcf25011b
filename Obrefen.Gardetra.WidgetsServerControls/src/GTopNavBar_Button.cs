/*
 * Renders a top navigation bar button as a cell holding an inner table, followed by a separator
 * cell, and builds JavaScript snippets that change the button's state in the browser through
 * GTopNavBar.Set and GTopNavBar.Text. Selection lives on the parent GTopNavBar as a single
 * SelectedButtonId, so the button reads and writes it there instead of in its own state. Render
 * validates the parent and children first; that pass also records the visible menu child in
 * foundMenu and indexMenu, which RenderMenu, RenderClickAjaxMenu and the triangle cell read
 * afterwards, so the check must run before RenderButton. The script builders return an empty
 * string while the button is not Visible.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Design;

namespace Obrefen.Gardetra.WidgetsServerControls 
{
	[
		DefaultProperty("Text"),
		ToolboxData("<{0}:GTopNavBar_Button runat=server></{0}:GTopNavBar_Button>"),
		Designer(typeof(GTopNavBar_ButtonDesigner)),
		ParseChildren(false)
	]
	
	public class GTopNavBar_Button : WidgetWithSkin_TextButtonSelectable, IWidgetSelectByJavaScript, IWidgetEnableByJavaScript, IWidgetTextChangeByJavaScript, IWidgetHideByJavaScript
	{
		
		/// <summary>
		/// Holds a Selected value assigned while the button has no parent and there is no bar to
		/// record it on.
		/// </summary>
		public bool Internal_SelectedInHtml = false;
		/// <summary>
		/// Filled by CheckParentsAndChildren; when several visible menu children exist, indexMenu
		/// ends on the last one.
		/// </summary>
		bool foundMenu = false;
		int indexMenu = 0;
		
		public GTopNavBar_Button()
		{}
		
		public GTopNavBar_Button(string text)
		{
			this.Text = text;
		}
		public GTopNavBar_Button(string text, string navigateUrl)
		{
			this.Text = text;
			Action = ButtonAction.URL;
			this.NavigateUrl = navigateUrl;
		}
		public GTopNavBar_Button(string text, string navigateUrl, string target)
		{
			this.Text = text;
			Action = ButtonAction.URL;
			this.NavigateUrl = navigateUrl;
			this.Target = target;
		}
		
		[
			Category("Behavior"),
			DescriptionAttribute("Selected or Not. {true, false}."),
			Bindable(true),
			DefaultValue(false),
		]
		public override bool Selected 
		{
			get {
				// True only when the parent's single SelectedButtonId equals this ClientID, so
				// selecting one button deselects the others; the cast throws if the parent is not
				// a GTopNavBar.
				return ((GTopNavBar)Parent).SelectedButtonId == ClientID;
			}
			set {
				if (Parent == null)
				{
					Internal_SelectedInHtml = value;
				}
				else
				{
					// Assigning false while a parent exists changes nothing; selection moves only
					// when another button is set to true.
					if (value) 
						((GTopNavBar)Parent).SelectedButtonId = ClientID;
				}
			}
		}
		[
			Category("Behavior"),
			DescriptionAttribute("Hidden or Shown on Page. {false, true}."),
			Bindable(true),
			DefaultValue(false),
		]
		public virtual bool Hidden 
		{
			get {
				object o = ViewState["Hidden"];
				// An absent key reads as false, so buttons start shown.
				return ((o != null) && ((bool)o));
			}
			set {
				ViewState["Hidden"] = value;
			}
		}

		public virtual string JavaScript_setClicked()
		{
			// The clicked and selected commands pass the bar's Internal_SelectedButtonID as the
			// third argument; the enable, disable, hide and show commands below pass null instead.
			if (this.Visible)
				return "GTopNavBar.Set('"+ Parent.ClientID +"','"+ ClientID +"','"+ ((GTopNavBar)Parent).Internal_SelectedButtonID +"','clicked');";
			else
				return String.Empty;
		}
		public virtual string JavaScript_setSelected()
		{
			if (this.Visible)
				return "GTopNavBar.Set('"+ Parent.ClientID +"','"+ ClientID +"','"+ ((GTopNavBar)Parent).Internal_SelectedButtonID +"','selected');";
			else
				return String.Empty;
		}
		public virtual string JavaScript_setEnabled()
		{
			if (this.Visible)
				return "GTopNavBar.Set('"+ Parent.ClientID +"','"+ ClientID +"',null,'enable');";
			else
				return String.Empty;
		}
		public virtual string JavaScript_setDisabled()
		{
			if (this.Visible)
				return "GTopNavBar.Set('"+ Parent.ClientID +"','"+ ClientID +"',null,'disable');";
			else
				return String.Empty;
		}
		public virtual string JavaScript_setHide()
		{
			if (this.Visible)
				return "GTopNavBar.Set('"+ Parent.ClientID +"','"+ ClientID +"',null,'hide');";
			else
				return String.Empty;
		}
		public virtual string JavaScript_setShow()
		{
			if (this.Visible)
				return "GTopNavBar.Set('"+ Parent.ClientID +"','"+ ClientID +"',null,'show');";
			else
				return String.Empty;
		}
		
		public virtual string JavaScript_setText(string s)
		{
			if (this.Visible)
			{
				// The text is translated first and then JavaScript-string-encoded, so quotes or
				// backslashes cannot end the single-quoted literal early.
				string translateS = HttpUtility.JavaScriptStringEncode(TranslateText.getTranslation(this, s));
				return "GTopNavBar.Text('"+ ClientID +"','"+ translateS +"');";
			}
			else
				return String.Empty;
		}

		public virtual string JavaScript_setTextFromJavascriptVariable(string varName)
		{
			// varName is inserted unquoted, so the browser evaluates it as a JavaScript expression
			// rather than literal text.
			if (this.Visible)
				return "GTopNavBar.Text('"+ ClientID +"',"+ varName +");";
			else
				return String.Empty;
		}



/*render*/

		
		protected override void Render(HtmlTextWriter writer) 
		{
			if (Visible == false) return;
			
			// The check runs before any output, so an invalid tree throws without leaving partial
			// markup.
			CheckParentsAndChildren();
			if (WidgetWithSkin.HtmlComments) writer.Write("\r\n\t<!-- Global Navigation Button Start ('"+ ClientID +"') -->\r\n");
			RenderButton(writer);
			if (WidgetWithSkin.HtmlComments) writer.Write("\r\n\r\n\t<!-- Global Navigation Button End ('"+ ClientID +"') -->\r\n");
		}

		private void CheckParentsAndChildren()
		{
						
			if (! (Parent is GTopNavBar)) {
				throw new System.ApplicationException("GTopNavBar_Button (" + ClientID + ") must have GTopNavBar parent. Currently has " + Parent.GetType().ToString() + " (" + Parent.ClientID + ").");
			}
			
			// Only GTopNavBar_Menu, GTopNavBar_AjaxMenu and LiteralControl children are accepted;
			// literals cover whitespace between tags.
			if (HasControls())
			{
				int count = Controls.Count;
			  
				for( int i = 0 ; i < count ; i++ )
				{
					if (Controls[i].ClientID != null)
					{
						if (!((Controls[i] is GTopNavBar_Menu) 
							|| (Controls[i] is GTopNavBar_AjaxMenu) 
							|| (Controls[i] is LiteralControl)))
						{
							throw new System.ApplicationException("GTopNavBar_Button (" + ClientID + ") must have GTopNavBar_Menu child. Currently has " + Controls[i].GetType().ToString() + " (" + Controls[i].ClientID + ").");
						}
						// Hidden menus are allowed as children but are not recorded, so the button
						// renders as if it had no menu.
						if ((Controls[i] is GTopNavBar_Menu
							|| Controls[i] is GTopNavBar_AjaxMenu) 
							&& (Controls[i].Visible))
						{
							foundMenu = true;
							indexMenu = i;
						}
					}
				}
			}
		}
		
		private void RenderBarHeight(HtmlTextWriter writer) 
		{
			// With BarShadow on, the spacers are 33px tall instead of 30px, which covers the
			// shadow strip.
			if (((GTopNavBar)Parent).BarShadow)
				writer.Write("height=\"33px\"");
			else
				writer.Write("height=\"30px\"");
		}
		
		private void RenderMenu(HtmlTextWriter writer) 
		{
			// Writes either the quoted ClientID of the menu or the JavaScript literal null, as the
			// second argument to GTopNavBar.Act.
			if (foundMenu)
			{
				writer.Write("'");
				writer.Write(Controls[indexMenu].ClientID);
				writer.Write("'");
			}
			else
				writer.Write("null");
		}
		private void RenderClickAjaxMenu(HtmlTextWriter writer) 
		{
			// Appends two trailing flags: whether the menu opens on click, and whether it is an
			// Ajax menu. A visible GTopNavBar_AjaxMenu with OpenMethod Click gives ",true,true";
			// with no menu the result is ",false,false".
			if (foundMenu
				&& (((Controls[indexMenu] is GTopNavBar_Menu
						&& ((GTopNavBar_Menu)Controls[indexMenu]).OpenMethod == OpenMethodType.Click))
					||(Controls[indexMenu] is GTopNavBar_AjaxMenu
						&& ((GTopNavBar_AjaxMenu)Controls[indexMenu]).OpenMethod == OpenMethodType.Click))
				)
				writer.Write(",true");
			else
				writer.Write(",false");

			if (foundMenu
				&& Controls[indexMenu] is GTopNavBar_AjaxMenu
				)
				writer.Write(",true");
			else
				writer.Write(",false");
		}

		
		private void RenderButton(HtmlTextWriter writer) 
		{
			// The click handler comes from the base class's RenderActionWithClickSelect, which is
			// given the clicked script built by JavaScript_setClicked.
			writer.Write("\r\n	<td><table	onclick=\"");
			RenderActionWithClickSelect(writer, JavaScript_setClicked());
			// Every handler passes the table's own id, which is ClientID, together with the menu
			// argument and the bar's selected id; only the over event passes a tooltip, while out
			// and up pass null.
			writer.Write("\"\r\n				onmouseover=\"GTopNavBar.Act(id,");
			RenderMenu(writer);
			writer.Write(",'"+ ((GTopNavBar)Parent).Internal_SelectedButtonID +"','over',");
			RenderTooltip(writer);
			RenderClickAjaxMenu(writer);
			writer.Write(")\"\r\n				onmouseout=\"GTopNavBar.Act(id,");
			RenderMenu(writer);
			writer.Write(",'"+ ((GTopNavBar)Parent).Internal_SelectedButtonID +"','out',null");
			RenderClickAjaxMenu(writer);
			writer.Write(")\"\r\n				onmouseup=\"GTopNavBar.Act(id,");
			RenderMenu(writer);
			writer.Write(",'"+ ((GTopNavBar)Parent).Internal_SelectedButtonID +"','up',null");
			RenderClickAjaxMenu(writer);
			writer.Write(")\"\r\n				oncontextmenu=\"GTopNavBar.Act(id,");
			RenderMenu(writer);
			// The context handler omits the two flags and returns false to suppress the browser
			// menu; the table id is ClientID, and the inner cells reuse it with the suffixes _TXT,
			// _T, _TI and _SEP.
			writer.Write(",'"+ ((GTopNavBar)Parent).Internal_SelectedButtonID +"','context');return false;\"\r\n				style=\"background-image:url(" + Internal_ImagePath + "GTopNavBar_Surround.gif);\"\r\n				id=\"" + ClientID + "\" class=\"GTopNavBar_Enabled\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">\r\n		<tr>\r\n");
		    
			writer.Write("\r\n			<td width=\"12px\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"12px\" ");
			RenderBarHeight(writer);
			writer.Write(" border=\"0\"/></td>\r\n			<td style=\"padding:0px 0px 2px 0px;\" id=\""+ ClientID +"_TXT\" nowrap>");
			RenderText(writer);
			writer.Write("</td>\r\n");
			
			if (WidgetWithSkin.HtmlComments) writer.Write("\r\n			<!-- Menu Triangle or Spacer -->");
			
			// A button with a menu gets a 26px-wide, 30px-high triangle image; one without gets a
			// 12px spacer whose height follows the bar.
			if (foundMenu)
			{
				writer.Write("\r\n			<td style=\"padding:0px 0px 2px 0px;\" id=\"" + ClientID + "_T\" width=\"26px\"><img alt=\"\" id=\"" + ClientID + "_TI\" src=\"" + Internal_ImagePath + "GTopNavBar_Selectable_Menu.gif\" width=\"26px\" height=\"30px\" border=\"0\"/></td>");
			}
			else
			{
				writer.Write("\r\n			<td id=\"" + ClientID + "_T\" width=\"12px\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"12px\" ");
				RenderBarHeight(writer);
				writer.Write(" border=\"0\"/></td>");
			}

			writer.Write("\r\n\r\n		</tr>\r\n	</table>\r\n	</td>\r\n");
			
			if (WidgetWithSkin.HtmlComments) writer.Write("\r\n	<!-- Spacer -->\r\n");
			// Each button is followed by its own 4px separator cell, also sized to the bar height.
			writer.Write("\r\n	<td id=\""+ ClientID +"_SEP\" width=\"4px\" class=\"GTopNavBarSep\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"4px\" ");
			RenderBarHeight(writer);
			writer.Write(" border=\"0\"/></td>");
		}
	}

}
