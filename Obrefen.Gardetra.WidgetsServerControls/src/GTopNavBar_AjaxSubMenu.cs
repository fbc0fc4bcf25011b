/*
 * Renders a hidden, absolutely positioned drop-down sub-menu and emits per-instance JavaScript
 * functions that connect it to the page. Its items are either declared as child controls or
 * supplied later by browser script. Render first validates the parent and children, which also
 * records whether any item children exist. That flag then decides whether the please-wait panel
 * starts visible and whether children are rendered into the item container. The frame is a
 * three-by-three table whose shadow-side sizes come from a MenuShadow flag on an ancestor three or
 * four levels up, and the public JavaScript_ helpers build call strings for the ClientID-prefixed
 * functions emitted at the end of RenderSubMenu.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web;
using System.Web.UI.WebControls;

namespace Obrefen.Gardetra.WidgetsServerControls {
	/// <summary>
	/// ParseChildren(false) makes nested tags child controls instead of properties, so item and
	/// separator tags, plus any literal text between them, appear in Controls for
	/// CheckParentsAndChildren to check.
	/// </summary>
	[DefaultProperty("ID"),
	ToolboxData("<{0}:GTopNavBar_AjaxSubMenu runat=server></{0}:GTopNavBar_AjaxSubMenu>"),
	ParseChildren(false)]
	public class GTopNavBar_AjaxSubMenu : WidgetWithSkin {

		[Description("JavaScript Function called to trigger the action to contact the server to obtain the menu item list. Signature: void TRIGGER(idObject)"), 
		Bindable(true), 
		Category("Behavior"), 
		DefaultValue("")]
		public virtual string JavaScriptFuncName_TriggerMenu {
			get {
				// Stored in ViewState so it survives postbacks; when never set the getter returns
				// an empty string, and RenderSubMenu then emits an alert in place of the call. The
				// emitted call passes the stored id object, the action, the character and
				// AjaxMenus.PageObject.
				string val = (string)ViewState["JavaScriptFuncName_TriggerMenu"];
				return (val == null) ? String.Empty : val;
			}
			set {
				ViewState["JavaScriptFuncName_TriggerMenu"] = value;
			}
		}

        [Description("JavaScript function called by Widgets when an item is clicked. Signature: void SELECT(text, value, idObject)"),
        Category("Behavior"), 
		Bindable(true), 
		DefaultValue("")]
		public virtual string JavaScriptFuncName_ItemSelect {
			get {
				// Same ViewState pattern; the emitted _ItemSelect wrapper unescapes text and value
				// before passing them, with the stored id object, to the named function.
				string val = (string)ViewState["JavaScriptFuncName_ItemSelect"];
				return (val == null) ? String.Empty : val;
			}
			set {
				ViewState["JavaScriptFuncName_ItemSelect"] = value;
			}
		}

		[Description("Allow Searching for Text Across Pages, when paging is enabled. {true, false}. Default is True."), 
		Bindable(true), 
		DefaultValue(true), 
		Category("Behavior")]
		public virtual bool CrossPageTextSearchEnabled {
			get {
				// A boxed bool is read back; a missing entry means true, so the search tip icon in
				// the page bar is shown unless this is set to false.
				object val = ViewState["CrossPageTextSearchEnabled"];
				return (val == null) ? true : (bool)val;
			}
			set {
				ViewState["CrossPageTextSearchEnabled"] = value;
			}
		}

		public virtual string JavaScript_fromVar_Initialize(string idObjectVarName) {
			// Returns a script statement rather than running anything; the argument is inserted
			// verbatim as a variable name, so for ClientID m1 and obj the result is
			// m1_Initialize(obj); and the called function stores obj in m1_idObj. When not visible
			// the empty string is returned, matching Render, which then emits no function to call.
			if(Visible)
				return ClientID + "_Initialize(" + idObjectVarName + ");";
			else
				return String.Empty;
		}
		public virtual string JavaScript_InvalidateMenu() {
			// Produces a call to the emitted _InvalidateMenu, which forwards ClientID to
			// AjaxMenus.InvalidateMenu.
			if(Visible)
				return ClientID + "_InvalidateMenu();";
			else
				return String.Empty;
		}
		public virtual string JavaScript_fromVar_CreateNewMenu(string itemArrayVarName) {
			// Without a page argument the emitted _CreateNewMenu receives page as undefined in the
			// browser.
			if(Visible)
				return ClientID + "_CreateNewMenu(" + itemArrayVarName + ");";
			else
				return String.Empty;
		}
		public virtual string JavaScript_fromVar_CreateNewMenu(string itemArrayVarName, string pageVarName) {
			// Both names go in unquoted and comma-separated, for example
			// m1_CreateNewMenu(items,pg);.
			if(Visible)
				return ClientID + "_CreateNewMenu(" + itemArrayVarName + "," + pageVarName + ");";
			else
				return String.Empty;
		}

		protected override void Render(HtmlTextWriter writer) {
			// Nothing at all, not even the script block, is written for an invisible control.
			if(!Visible) return;
			// Must run before RenderSubMenu: it throws for a wrong parent or child and sets
			// hasItems, which RenderPleaseWait and RenderSubMenu read.
			CheckParentsAndChildren();

			if (HtmlComments)
			{
				writer.Write("\r\n<!-- Ajax Sub Menu Start : ('");
				writer.Write(ClientID);
				writer.Write("')\r\n\t =================== -->");
			}

			RenderSubMenu(writer);

			if (HtmlComments)
			{
				writer.Write("\r\n<!-- Ajax Sub Menu End : ('");
				writer.Write(ClientID);
				writer.Write("')\r\n\t ================= -->\r\n");
			}
		}

		/// <summary>
		/// Set to true by CheckParentsAndChildren once any item child is found; false means the
		/// item container is written empty.
		/// </summary>
		private bool hasItems = false;

		private void CheckParentsAndChildren() {
			int i, s;
			// The two branches apply the same rules to two control families: a
			// StyledButton_AjaxSubMenu instance needs a StyledButton_MenuItem parent and
			// StyledButton item children, while any other instance needs a GTopNavBar_MenuItem
			// parent and GTopNavBar item children.
			if(this is StyledButton_AjaxSubMenu) {
				if(!(Parent is StyledButton_MenuItem)) {
					throw new ApplicationException("StyledButton_AjaxSubMenu (" + ClientID + ") must have StyledButton_MenuItem as parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
				} else {
					if (HasControls()) {
						s = Controls.Count;
						for(i=0;i<s;i++) 
						{
							// Children whose ClientID is null are skipped entirely, neither
							// counted as items nor rejected.
							if (Controls[i].ClientID != null)
							{
								if(Controls[i] is StyledButton_AjaxSubMenuItem) hasItems = true;
								// LiteralControl is accepted so whitespace or markup between child
								// tags does not throw; separators are accepted but do not set
								// hasItems.
								if(!((Controls[i] is StyledButton_AjaxSubMenuItem) || (Controls[i] is StyledButton_AjaxSeperator) || (Controls[i] is LiteralControl))) {
									throw new ApplicationException("GTopNavBar_AjaxSubMenu or StyledButton_AjaxSubMenu (" + ClientID + ") must have StyledButton_AjaxSubMenuItem or StyledButton_AjaxSeperator child. Currently has " + Controls[i].GetType() + " (" + Controls[i].ClientID + ").");
								}
							}
						}
					}
				}
			} else {
				if(!(Parent is GTopNavBar_MenuItem)) {
					throw new ApplicationException("GTopNavBar_SubAjaxMenu (" + ClientID + ") must have GTopNavBar_AjaxMenuItem as parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
				} else {
					if (HasControls()) {
						s = Controls.Count;
						for(i=0;i<s;i++) 
						{
							if (Controls[i].ClientID != null)
							{
								if(Controls[i] is GTopNavBar_AjaxSubMenuItem) hasItems = true;
								if(!((Controls[i] is GTopNavBar_AjaxSubMenuItem) || (Controls[i] is GTopNavBar_AjaxSeperator) ||(Controls[i] is LiteralControl))) {
									throw new ApplicationException("GTopNavBar_AjaxSubMenu (" + ClientID + ") must have GTopNavBar_AjaxSubMenuItem or GTopNavBar_AjaxSeperator child. Currently has " + Controls[i].GetType() + " (" + Controls[i].ClientID + ").");
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Supplies the width attribute for the right frame column: 7px when the owning
		/// StyledButton or GTopNavBar has MenuShadow set, otherwise 3px. The cast requires the
		/// ancestor at that depth to be of that type, or an InvalidCastException is thrown.
		/// </summary>
		private void RenderRightBorderWidth(HtmlTextWriter writer) {
			if(this is StyledButton_AjaxSubMenu) {
				if(((StyledButton)Parent.Parent.Parent).MenuShadow) { // StyledButton_AjaxSubMenu > StyledButton_MenuItem > StyledButton_AjaxMenu
					writer.Write("width=\"7px\"");
				} else
					writer.Write("width=\"3px\"");
			} else {
				if(((GTopNavBar)Parent.Parent.Parent.Parent).MenuShadow) { // GTopNavBar_AjaxSubMenu > GTopNavBar_AjaxMenuItem > GTopNavBar_HorizNavBar > GTopNavBar
					writer.Write("width=\"7px\"");
				} else
					writer.Write("width=\"3px\"");
			}
		}
		/// <summary>
		/// Mirror of the width helper for the bottom frame row, giving height 7px with MenuShadow
		/// and 3px without, under the same ancestor requirement.
		/// </summary>
		private void RenderBottomBorderHeight(HtmlTextWriter writer) {
			if(this is StyledButton_AjaxSubMenu) {
				if(((StyledButton)Parent.Parent.Parent).MenuShadow) { // StyledButton_AjaxSubMenu > StyledButton_MenuItem > StyledButton_AjaxMenu
					writer.Write("height=\"7px\"");
				} else
					writer.Write("height=\"3px\"");
			} else {
				if(((GTopNavBar)Parent.Parent.Parent.Parent).MenuShadow) { // GTopNavBar_AjaxSubMenu > GTopNavBar_AjaxMenuItem > GTopNavBar_HorizNavBar > GTopNavBar
					writer.Write("height=\"7px\"");
				} else
					writer.Write("height=\"3px\"");
			}
		}

		private void RenderPageBar(HtmlTextWriter writer) {
			// The bar starts hidden; clicks inside it are passed to KCancelEventBubble and return
			// false.
			writer.Write("<div onclick=\"KCancelEventBubble(event); return false;\" id=\"");
			writer.Write(ClientID);
			writer.Write("_pgbar\" style=\"display:none;\" class=\"Menus_PageBar\"><table cellpadding=\"0\" cellspacing=\"0\"><tr>");

			// Each navigation link passes ClientID and a fixed action name, First, Back, Next or
			// Last, to AjaxMenus.MenuAct; the div and img ids are ClientID plus that action name.
			writer.Write("<td><a class=\"NoUnder\" href=\"#gardetra\" onclick=\"AjaxMenus.MenuAct(event,'");
			writer.Write(ClientID);
			writer.Write("','First');\" onmouseover=\"return true;\"><div id=\"");
			writer.Write(ClientID);
			writer.Write("_dv_First\" class=\"IconLEnabled\"><img alt=\"\" id=\"");
			writer.Write(ClientID);
			writer.Write("_First\" width=\"16px\" height=\"16px\" border=\"0\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("icon_First_Enabled.gif\" border=\"0\" align=\"absmiddle\"></div></a></td>");

			writer.Write("<td><a class=\"NoUnder\" href=\"#gardetra\" onclick=\"AjaxMenus.MenuAct(event,'");
			writer.Write(ClientID);
			writer.Write("','Back');\" onmouseover=\"return true;\"><div id=\"");
			writer.Write(ClientID);
			writer.Write("_dv_Back\" class=\"IconLEnabled\"><img id=\"");
			writer.Write(ClientID);
			writer.Write("_Back\" alt=\"\" width=\"16px\" height=\"16px\" border=\"0\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("icon_Back_Enabled.gif\" border=\"0\" align=\"absmiddle\"></div></a></td>");

			// Cells carry ClientID-based ids such as _CharLbl, _PgLbl and _PgsLbl so each can be
			// addressed separately; the quote marks, A and 10 are only their initial content.
			writer.Write("<td nowrap id=\"");
			writer.Write(ClientID);
			writer.Write("_Quot1\" class=\"bodyBold\">&quot;</td>");

			writer.Write("<td nowrap id=\"");
			writer.Write(ClientID);
			writer.Write("_CharLbl\" class=\"bodyBold\">A</td>");

			writer.Write("<td nowrap id=\"");
			writer.Write(ClientID);
			writer.Write("_Quot2\" class=\"bodyBold\">&quot;</td>");

			writer.Write("<td nowrap id=\"");
			writer.Write(ClientID);
			writer.Write("_PgLbl\" class=\"bodyReg\">10</td>");

			writer.Write("<td nowrap id=\"");
			writer.Write(ClientID);
			writer.Write("_OfLbl\" class=\"bodyReg\">&nbsp;");

			// Design mode uses Static_TextForOf as is; at run time a page implementing ILangInfo
			// supplies the string through getString, and either way it is HTML-encoded before
			// writing.
			String val = null;
			if(InDesignMode) {
				val = GlobalUtilities.HtmlEncode_Basic(Static_TextForOf);
			} else {
				ILangInfo ili = Page as ILangInfo;
				if(ili != null)
					val = GlobalUtilities.HtmlEncode_Basic(ili.getString(Static_TextForOf));
				else
					val = GlobalUtilities.HtmlEncode_Basic(Static_TextForOf);
			}
			// Any result containing SDE_ is replaced with the fixed English word of.
			if(val.IndexOf("SDE_") != -1) val = "of";
			writer.Write(val);

			writer.Write("&nbsp;</td>");

			writer.Write("<td nowrap id=\"");
			writer.Write(ClientID);
			writer.Write("_PgsLbl\" class=\"bodyReg\">10</td>");

			writer.Write("<td><a class=\"NoUnder\" href=\"#gardetra\" onclick=\"AjaxMenus.MenuAct(event,'");
			writer.Write(ClientID);
			writer.Write("','Next');\" onmouseover=\"return true;\"><div id=\"");
			writer.Write(ClientID);
			writer.Write("_dv_Next\" class=\"IconLEnabled\"><img alt=\"\" id=\"");
			writer.Write(ClientID);
			writer.Write("_Next\" width=\"16px\" height=\"16px\" border=\"0\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("icon_Next_Enabled.gif\" border=\"0\" align=\"absmiddle\"></div></a></td>");

			writer.Write("<td><a class=\"NoUnder\" href=\"#gardetra\" onclick=\"AjaxMenus.MenuAct(event,'");
			writer.Write(ClientID);
			writer.Write("','Last');\" onmouseover=\"return true;\"><div id=\"");
			writer.Write(ClientID);
			writer.Write("_dv_Last\" class=\"IconLEnabled\"><img alt=\"\" id=\"");
			writer.Write(ClientID);
			writer.Write("_Last\" width=\"16px\" height=\"16px\" border=\"0\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("icon_Last_Enabled.gif\" border=\"0\" align=\"absmiddle\"></div></a></td>");

			// The info icon carries its tip in the alt attribute; the text follows the same lookup
			// and SDE_ fallback as the of label.
			if(this.CrossPageTextSearchEnabled) {
				writer.Write("<td style=\"padding-left:10px;\"><img alt=\"");
				val = null;
				if(InDesignMode) {
					val = GlobalUtilities.HtmlEncode_Basic(Static_TextForCharSearchTip);
				} else {
					ILangInfo ili = Page as ILangInfo;
					if(ili != null)
						val = GlobalUtilities.HtmlEncode_Basic(ili.getString(Static_TextForCharSearchTip));
					else
						val = GlobalUtilities.HtmlEncode_Basic(Static_TextForCharSearchTip);
				}
				if(val.IndexOf("SDE_") != -1) val = "To search across pages, type the first character of the requested item.";
				writer.Write(val);
				writer.Write("\" id=\"");
				writer.Write(ClientID);
				writer.Write("_SearchTip\" width=\"16px\" height=\"16px\" border=\"0\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("icon_Info_Enabled.gif\" border=\"0\" align=\"absmiddle\"></td>");
			}

			writer.Write("</tr></table></div>");
		}

		private void RenderPleaseWait(HtmlTextWriter writer) {
			writer.Write("<div id=\"");
			writer.Write(ClientID);
			writer.Write("_wait\" class=\"Menus_Wait\"");
			// With declared items the panel is written hidden; with none it is visible from the
			// start, since the item container below it is empty.
			if(hasItems)
				writer.Write(" style=\"padding:4px;display:none;\"");
			else
				writer.Write(" style=\"padding:4px;\"");
			writer.Write("><table cellpadding=\"0\" cellspacing=\"0\"><tr><td>");
			writer.Write("<img alt=\"\" src=\"");
			writer.Write(Internal_ImagePath);
			writer.Write("BusyVista16.gif\" width=\"16px\" height=\"16px\" border=\"0\"/></td><td class=\"bodyRegNoUnder\" style=\"padding-left:4px;white-space:nowrap;\">");

			String val = null;
			if(InDesignMode) {
				val = GlobalUtilities.HtmlEncode_Basic(Static_TextForPleaseWait);
			} else {
				ILangInfo ili = Page as ILangInfo;
				if(ili != null)
					val = GlobalUtilities.HtmlEncode_Basic(ili.getString(Static_TextForPleaseWait));
				else
					val = GlobalUtilities.HtmlEncode_Basic(Static_TextForPleaseWait);
			}
			if(val.IndexOf("SDE_") != -1) val = "Please Wait";
			writer.Write(val);

			writer.Write("</td></tr></table></div>");
		}

		private void RenderSubMenu(HtmlTextWriter writer)
		{
			// The outer table starts hidden and absolutely positioned, and mouse over and out pass
			// its id to Menus.SubMenuAct. Corners and edges are spacer images in a three-by-three
			// grid, with the right column and bottom row sized by the shadow helpers.
			writer.Write("\r\n<table\tid=\"");
			writer.Write(ClientID);
			writer.Write("\" style=\"position:absolute; display:none; z-index:4;\"\r\n\t\tonmouseover=\"Menus.SubMenuAct(id,\'over\')\"\r\n\t\tonmouseout=\"Menus.SubMenuAct(id,\'out\')\"\r\n\t\tborder=\"0\" cellspacing=\"0\" cellpadding=\"0\" class=\"Menus_Bg\">\r\n\t<tr>\r\n\t\t<td class=\"Menus_TL\" width=\"3px\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"3px\" height=\"3px\" border=\"0\"/></td>\r\n\t\t<td class=\"Menus_TC\"><img alt=\"\" id=\"");
			writer.Write(ClientID);
			writer.Write("_top\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"32px\" height=\"3px\" border=\"0\"/></td>\r\n\t\t<td class=\"Menus_TR\" ");
			RenderRightBorderWidth(writer);
			writer.Write("><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" ");
			RenderRightBorderWidth(writer);
			writer.Write(" height=\"3px\" border=\"0\"/></td>\r\n\t</tr>\r\n\t<tr>\r\n\t\t<td class=\"Menus_ML\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"3px\" height=\"18px\" border=\"0\"/></td>\r\n\t\t<td>\r\n");

			// The middle cell stacks, in order, the page bar, the please-wait panel and the item
			// container with id ClientID_dv.
			RenderPageBar(writer);

			RenderPleaseWait(writer);

			// Declared item children render as rows inside the container's tbody; otherwise only
			// an empty div with the same id is written.
			if(hasItems) {
				writer.Write("<div id=\"");
				writer.Write(ClientID);
				writer.Write("_dv\"><table cellspacing=\"0\" cellpadding=\"0\" style=\"width:100%\"><tbody>");
				RenderChildren(writer);
				writer.Write("</tbody></table></div>");
			} else {
				writer.Write("<div id=\"");
				writer.Write(ClientID);
				writer.Write("_dv\"></div>");
			}

			writer.Write("</td>\r\n\t\t<td class=\"Menus_MR\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" ");
			RenderRightBorderWidth(writer);
			writer.Write(" height=\"18px\" border=\"0\"/></td>\r\n\t</tr>\r\n\t<tr>\r\n\t\t<td class=\"Menus_BL\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"3px\" ");
			RenderBottomBorderHeight(writer);
			writer.Write(" border=\"0\"/></td>\r\n\t\t<td class=\"Menus_BC\"><img alt=\"\" id=\"");
			writer.Write(ClientID);
			writer.Write("_bot\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"32px\" ");
			RenderBottomBorderHeight(writer);
			writer.Write(" border=\"0\"/></td>\r\n\t\t<td class=\"Menus_BR\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" ");
			// The bottom-right corner takes both helpers, e.g. 7px by 7px with MenuShadow and 3px
			// by 3px without.
			RenderRightBorderWidth(writer);
			writer.Write(" ");
			RenderBottomBorderHeight(writer);
			writer.Write(" border=\"0\"/></td>\r\n\t</tr>\r\n</table>\r\n");

			// Emits a global ClientID_idObj variable and functions prefixed with ClientID, so
			// several sub-menus on one page keep separate state; _Initialize must be called before
			// the trigger and select wrappers pass a non-null id object.
			writer.Write("\r\n<script type=\"text/javascript\">\r\n\r\nvar  ");
			writer.Write(ClientID);
			writer.Write("_idObj = null;\r\nfunction ");
			writer.Write(ClientID);
			writer.Write("_Initialize(idObj) {\r\n\t");
			writer.Write(ClientID);
			writer.Write("_idObj = idObj;\r\n}\r\n\r\nfunction ");
			writer.Write(ClientID);
			writer.Write("_TriggerMenu(action,ch) {");
			// The configured name is written verbatim as a function call; an empty name yields an
			// alert naming this control instead.
			if(JavaScriptFuncName_TriggerMenu.Length > 0) {
				writer.Write("\r\n\t");
				writer.Write(JavaScriptFuncName_TriggerMenu); // func name
				writer.Write("(");
				writer.Write(ClientID);
				writer.Write("_idObj,action,ch,AjaxMenus.PageObject);"); 
			} else {
				writer.Write("\r\n\talert('No JavaScriptFuncName_TriggerMenu attribute defined for GTopNavBar_AjaxSubMenu Widget with id = ");
				writer.Write(ClientID);
				writer.Write("');");
			}
			writer.Write("\r\n}\r\n\r\nfunction ");
			writer.Write(ClientID);
			writer.Write("_InvalidateMenu() {\r\n\tAjaxMenus.InvalidateMenu('");
			writer.Write(ClientID);
			writer.Write("');\r\n}\r\n\r\nfunction ");
			writer.Write(ClientID);
			// page is passed through to AjaxMenus.CreateNewMenu together with ClientID and the
			// item list.
			writer.Write("_CreateNewMenu(itemList,page) {\r\n\tAjaxMenus.CreateNewMenu('");
			writer.Write(ClientID);
			writer.Write("',itemList,page);\r\n}\r\n\r\nfunction ");
			writer.Write(ClientID);
			writer.Write("_ItemSelect(text,value) {");
			if(JavaScriptFuncName_ItemSelect.Length > 0) {
				writer.Write("\r\n\t");
				writer.Write(JavaScriptFuncName_ItemSelect); // func name
				writer.Write("(unescape(text),unescape(value),"); 
				writer.Write(ClientID);
				writer.Write("_idObj);"); 
			} else {
				writer.Write("\r\n\talert('No JavaScriptFuncName_ItemSelect attribute defined for GTopNavBar_AjaxSubMenu Widget with id = ");
				writer.Write(ClientID);
				writer.Write("');");
			}
			writer.Write("\r\n}\r\n\r\n</script>");
		}	
	}
}
