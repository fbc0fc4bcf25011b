/*
 * Renders a hidden, absolutely positioned drop-down menu and the script that drives it on the
 * client. Render first validates the parent and children, then RenderMenu writes a 3x3 bordered
 * table with a paging/search bar, a please-wait row and any declared items, followed by a script
 * block of functions named after ClientID. The check sets the private hasItems flag, which
 * RenderPleaseWait and RenderMenu read later, so validation must run before rendering. Settings
 * live in ViewState with built-in defaults. The public JavaScript_* helpers return call strings
 * for the generated functions, so pages can wire them without knowing the naming scheme.
 */
using System;
using System.Web.UI;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// Ajax Menu Container
	/// </summary>
	[
	  ToolboxData ( "<{0}:GTopNavBar_AjaxMenu runat=server></{0}:GTopNavBar_AjaxMenu>"),
	  DefaultProperty("ID"),
	  ParseChildren(false)
	]
	public class GTopNavBar_AjaxMenu : WidgetWithSkin	
	{

		#region Designer-Visible Properties

		/// <summary>
		/// Method to popup menu; on mouse over or on click
		/// </summary>
		[
		  Category("Behavior"),
		  Bindable(true),
		  DefaultValue(OpenMethodType.RollOver),
		  Description("Method of Opening Menu. {RollOver, Click} Default is Rollover.")
		]
		public virtual OpenMethodType OpenMethod 
		{
			// Returns RollOver when nothing has been stored, matching the DefaultValue attribute;
			// RenderClickMenu compares against Click only.
			get {
				object _val = ViewState["OpenMethod"];
				return _val == null ? OpenMethodType.RollOver : (OpenMethodType)_val;
			}
			set {
				// Kept in ViewState so the choice survives postbacks without being set again.
				ViewState["OpenMethod"] = value;
			}
		}

		/// <summary>
		/// JavaScript Function Name to Trigger Menu Creation
		/// </summary>
		[
		  Category("Behavior"),
		  Bindable(true),
		  DefaultValue(""),
		  Description("JavaScript Function called to trigger the action to contact the server to obtain the menu item list. Signature: void TRIGGER(idObject)")
		]
		public virtual string JavaScriptFuncName_TriggerMenu 
		{
			get {
				// An unset name reads as empty; RenderMenu tests Length > 0 to choose between
				// calling this function and emitting an alert.
				string _val = (string)ViewState["JavaScriptFuncName_TriggerMenu"];
				return _val == null ? string.Empty : _val;
			}
			set {
				ViewState["JavaScriptFuncName_TriggerMenu"] = value;
			}
		}

		/// <summary>
		/// JavaScript function called when Item in Menu is Selected
		/// </summary>
		[
		  Category("Behavior"),
		  Bindable(true),
		  DefaultValue(""),
		  Description("JavaScript function called by Widgets when an item is clicked. Signature: void SELECT(text, value, idObject)")
		]
		public virtual string JavaScriptFuncName_ItemSelect 
		{
			get {
				// Same empty default as the trigger name; RenderMenu uses it to decide whether the
				// generated ItemSelect forwards to this function or alerts.
				string _val = (string)ViewState["JavaScriptFuncName_ItemSelect"];
				return _val == null ? string.Empty : _val;
			}
			set {
				ViewState["JavaScriptFuncName_ItemSelect"] = value;
			}
		}

		/// <summary>
		/// Cross Page Searching Enabled Property
		/// </summary>
		[
		  Category("Behavior"),
		  Bindable(true),
		  DefaultValue(true),
		  Description("Allow Searching for Text Across Pages, when paging is enabled. {true, false}. Default is True.")
		]
		public virtual bool CrossPageTextSearchEnabled 
		{
			get {
				object _val = ViewState["CrossPageTextSearchEnabled"];
				// Defaults to true when unset; RenderPageBar shows the info icon carrying the
				// search tip only when this is true.
				return _val == null ? true : (bool)_val;
			}
			set {
				ViewState["CrossPageTextSearchEnabled"] = value;
			}
		}

		#endregion Designer-Visible Properties

		#region Designer-Visible JavaScript Methods

		/// <summary>
		/// JavaScript Initialize expressed as a call from the page when idObject is in a variable
		/// </summary>
		public virtual string JavaScript_fromVar_Initialize(string idObjectVarName) 
		{
			// Builds a call to the generated <ClientID>_Initialize, which stores the argument in
			// <ClientID>_idObj; the argument is inserted unquoted as a JavaScript expression, e.g.
			// ClientID "m1" and "x" give "m1_Initialize(x);". Empty when invisible, because Render
			// then writes no script defining the function.
			if (Visible)
				return ClientID+"_Initialize("+idObjectVarName+");";
			else
				return string.Empty;
		}

		/// <summary>
		/// JavaScript InvalidateMenu expressed as a call from the page
		/// </summary>
		public virtual string JavaScript_InvalidateMenu() 
		{
			// Call to the generated wrapper that passes ClientID to AjaxMenus.InvalidateMenu;
			// empty when the control is not visible.
			if (Visible)
				return ClientID+"_InvalidateMenu();";
			else
				return string.Empty;
		}

		/// <summary>
		/// JavaScript CreateNewMenu using javascript Array Object
		/// </summary>
		public virtual string JavaScript_fromVar_CreateNewMenu(string itemArrayVarName) 
		{
			// One-argument form; in the generated <ClientID>_CreateNewMenu(itemList,page) the page
			// parameter is then undefined on the client.
			if (Visible)
				return ClientID+"_CreateNewMenu("
						 +itemArrayVarName+");";
			else
				return string.Empty;
		}

		/// <summary>
		/// JavaScript CreateNewMenu using javascript Array Object; page passed as a variable
		/// </summary>
		public virtual string JavaScript_fromVar_CreateNewMenu(string itemArrayVarName, string pageVarName) 
		{
			// Both names are inserted verbatim as JavaScript expressions, e.g.
			// "m1_CreateNewMenu(items,pg);".
			if (Visible)
				return ClientID+"_CreateNewMenu("
						 +itemArrayVarName+","
						 +pageVarName+");";
			else
				return string.Empty;
		}

		#endregion Designer-Visible JavaScript Methods

		#region Rendering
		/// <summary>
		/// Render this control to the output parameter specified.
		/// </summary>
		/// <param name="writer"> The HTML writer to write out to </param>
		protected override void  Render( HtmlTextWriter writer ) 
		{
			// An invisible control writes nothing and skips validation, so the JavaScript_*
			// helpers return empty strings to match.
			if (!Visible)
				return;

			// Must precede RenderMenu: it throws ApplicationException on a wrong parent or child
			// and sets hasItems, which decides whether the wait row starts hidden and whether
			// children are rendered.
			CheckParentsAndChildren();
			
			// Wraps the output in HTML comments naming ClientID, so the menu can be found in page
			// source.
			if (HtmlComments)
			{
				writer.Write("\r\n<!-- Ajax Menu Start : ('");
				writer.Write(this.ClientID);
				writer.Write("')\r\n"+
					"\t =============== -->\r\n");
			}

			RenderMenu(writer);

			if (HtmlComments)
			{
				writer.Write("\r\n<!-- Ajax Menu End : ('");
				writer.Write(this.ClientID);
				writer.Write("')\r\n"+
					"\t ============= -->\r\n");
			}
		}

		/// <summary>
		/// Set only by CheckParentsAndChildren when an item child is found; read while rendering
		/// the wait row and the item table.
		/// </summary>
		private bool hasItems = false;

		/// <summary>
		/// Validate the Menu Children; StyledButton_AjaxMenu | GTopNavBar_AjaxMenu
		/// </summary>
		private void CheckParentsAndChildren() 
		{
			// Both branches apply the same rules to different control families, chosen by the
			// runtime type of this instance.
			if (this is StyledButton_AjaxMenu) 
			{
				// RenderRightBorderWidth and RenderBottomBorderHeight cast Parent to StyledButton,
				// which this check makes valid.
				if (!(Parent is StyledButton))
				{
					throw new System.ApplicationException("StyledButton_AjaxMenu ("+this.ClientID+") must have "
										 +"StyledButton as parent. Currently has "
										 +Parent.GetType()+" ("+Parent.ClientID+").");
				}
				// Controls is read only when HasControls reports children, so a control with no
				// children skips the loop.
				ControlCollection colChildren = HasControls() ? Controls : null;
				if (colChildren != null) 
				{
					int iControlCount = colChildren.Count;
					for (int i=0; i<iControlCount; i++) 
					{
						// literal control often contains a string such as 25 spaces...
						if (colChildren[i].ClientID != null) 
						{ 
							// Only a menu item marks the menu as populated; separators or literals
							// alone leave hasItems false.
							if (colChildren[i] is StyledButton_AjaxMenuItem)
								hasItems = true;

							// LiteralControl is tolerated because, with ParseChildren(false),
							// whitespace between child tags in markup becomes literal controls.
							if (!(colChildren[i] is StyledButton_AjaxMenuItem)
							&&  !(colChildren[i] is StyledButton_AjaxSeperator)
							&&  !(colChildren[i] is LiteralControl))
							{
								throw new System.ApplicationException("StyledButton_AjaxMenu ("+this.ClientID
												     +") must have StyledButton_AjaxMenuItem or "
													 +"StyledButton_AjaxSeperator as child. "
													 +"Currently has "+colChildren[i].GetType()
													 +" ("+colChildren[i].ClientID+").");
							}
						}
					}
				}
			} else { // GTopNavBar_AjaxMenu
				// The border methods cast Parent.Parent to GTopNavBar, so this branch expects the
				// button to sit inside a GTopNavBar.
				if (!(Parent is GTopNavBar_Button))
				{
					throw new System.ApplicationException("GTopNavBar_AjaxMenu ("+this.ClientID
						+") must have GTopNavBar_Button as parent. Currently has "+Parent.GetType()
						+" ("+Parent.ClientID+").");
				}
				ControlCollection colChildren = HasControls() ? Controls : null;
				if (colChildren != null) 
				{
					int iControlCount = colChildren.Count;
					for (int i=0; i<iControlCount; i++) 
					{
						// literal control often contains a string such as 25 spaces...
						if (colChildren[i].ClientID != null) 
						{ 
							// As in the other branch, only a GTopNavBar_AjaxMenuItem sets
							// hasItems.
							if (colChildren[i] is GTopNavBar_AjaxMenuItem)
								hasItems = true;
						
							// Any other child type, apart from separators and literals, aborts
							// rendering with its type and ClientID in the message.
							if (!(colChildren[i] is GTopNavBar_AjaxMenuItem)
							&&  !(colChildren[i] is GTopNavBar_AjaxSeperator)
							&&  !(colChildren[i] is LiteralControl))
							{
								throw new System.ApplicationException("GTopNavBar_AjaxMenu ("+this.ClientID
													 +") must have GTopNavBar_AjaxMenuItem or "
													 +"GTopNavBar_AjaxSeperator as child. "
													 +"Currently has "+colChildren[i].GetType()
													 +" ("+colChildren[i].ClientID+").");
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes the right border width attribute: 7px when MenuShadow is on, 3px otherwise, read
		/// from the StyledButton parent or from the GTopNavBar grandparent; a grandparent of
		/// another type makes the cast throw InvalidCastException.
		/// </summary>
		private void RenderRightBorderWidth(HtmlTextWriter writer) 
		{
			if (this is StyledButton_AjaxMenu) 
				if (((StyledButton)Parent).MenuShadow)
					writer.Write("width=\"7px\"");
				else
					writer.Write("width=\"3px\"");
			else 
				if (((GTopNavBar)Parent.Parent).MenuShadow)
					writer.Write("width=\"7px\"");
				else
					writer.Write("width=\"3px\"");
		}

		/// <summary>
		/// Bottom-row counterpart of RenderRightBorderWidth, using the same MenuShadow source and
		/// the same 7px or 3px values.
		/// </summary>
		private void RenderBottomBorderHeight(HtmlTextWriter writer) 
		{
			if (this is StyledButton_AjaxMenu) 
				if (((StyledButton)Parent).MenuShadow)
					writer.Write("height=\"7px\"");
				else
					writer.Write("height=\"3px\"");
			else 
				if (((GTopNavBar)Parent.Parent).MenuShadow)
					writer.Write("height=\"7px\"");
				else
					writer.Write("height=\"3px\"");
		}

		/// <summary>
		/// Render Search/Paging Row
		/// </summary>
		/// <param name="writer">HTML write feedback bucket</param>
		private void RenderPageBar(HtmlTextWriter writer) 
		{
			// The bar starts hidden; its click handler calls KCancelEventBubble and returns false,
			// so clicks on the bar do not reach handlers further up the page.
			writer.Write("<div onclick=\"KCancelEventBubble(event); return false;\" id=\""
					+ClientID+"_pgbar\" "
					+"style=\"display:none;\" class=\"Menus_PageBar\"><table "
					+"cellpadding=\"0\" cellspacing=\"0\">"
					+"<tr>");
			// Each navigation button passes the event, ClientID and an action name (First, Back,
			// Next, Last) to AjaxMenus.MenuAct; element ids use ClientID plus a suffix so client
			// script can locate them.
			writer.Write("<td><a class=\"NoUnder\" href=\"#gardetra\" "
					+"onclick=\"AjaxMenus.MenuAct(event,'"
					+ClientID+"','First');\" "
					+"onmouseover=\"return true;\">"
					+"<div id=\""
					+ClientID+"_dv_First\" class=\"IconLEnabled\">"
					+"<img alt=\"\" id=\""
					+ClientID+"_First\" "
					+"width=\"16px\" height=\"16px\" border=\"0\" "
					+"src=\""
					+Internal_CommonImagePath+"icon_First_Enabled.gif\" border=\"0\" "
					+"align=\"absmiddle\"></div></a></td>");
			writer.Write("<td><a class=\"NoUnder\" href=\"#gardetra\" "
					+"onclick=\"AjaxMenus.MenuAct(event,'"
					+ClientID+"','Back');\" "
					+"onmouseover=\"return true;\">"
					+"<div id=\""
					+ClientID+"_dv_Back\" class=\"IconLEnabled\">"
					+"<img id=\""
					+ClientID+"_Back\" alt=\"\" width=\"16px\" "
					+"height=\"16px\" border=\"0\" "
					+"src=\""
					+Internal_CommonImagePath+"icon_Back_Enabled.gif\" "
					+"border=\"0\" "
					+"align=\"absmiddle\"></div></a></td>");
			// left bracket
			writer.Write("<td nowrap id=\""+ClientID+"_Quot1\" "
					+"class=\"bodyBold\">&quot;</td>");
			// next search char
			writer.Write("<td nowrap id=\""+ClientID+"_CharLbl\" "
					+"class=\"bodyBold\">A</td>");
			// right bracket
			writer.Write("<td nowrap id=\""+ClientID+"_Quot2\" "
					+"class=\"bodyBold\">&quot;</td>");
			// showing page # of # pages
			writer.Write("<td nowrap id=\""+ClientID+"_PgLbl\" "
					+"class=\"bodyReg\">10</td>");
			// The "of" label comes from Static_TextForOf: raw in design mode or when the page does
			// not implement ILangInfo, otherwise looked up through the page's getString; it is
			// HTML-encoded in every case.
			string _of = null;
			if (InDesignMode)
				_of = GlobalUtilities.HtmlEncode_Basic(Static_TextForOf);
			else 
			{
				ILangInfo pgILang = Page as ILangInfo;
				if (pgILang == null)
					_of = GlobalUtilities.HtmlEncode_Basic(Static_TextForOf);
				else
					_of = GlobalUtilities.HtmlEncode_Basic(pgILang.getString(Static_TextForOf));
			}
			// Any text containing "SDE_" is replaced by the literal "of".
			if (_of.IndexOf("SDE_") != -1)
				_of = "of";
			writer.Write("<td nowrap id=\""+ClientID+"_OfLbl\" "
					+"class=\"bodyReg\">&nbsp;"+_of+"&nbsp;</td>");
			writer.Write("<td nowrap id=\""+ClientID+"_PgsLbl\" "
					+"class=\"bodyReg\">10</td>");
			// next right arrow
			writer.Write("<td><a class=\"NoUnder\" href=\"#gardetra\" "
					+"onclick=\"AjaxMenus.MenuAct(event,'"
					+ClientID+"','Next');\" "
					+"onmouseover=\"return true;\">"
					+"<div id=\""
					+ClientID+"_dv_Next\" class=\"IconLEnabled\">"
					+"<img alt=\"\" id=\""
					+ClientID+"_Next\" "
					+"width=\"16px\" height=\"16px\" border=\"0\" "
					+"src=\""
					+Internal_CommonImagePath+"icon_Next_Enabled.gif\" border=\"0\" "
					+"align=\"absmiddle\"></div></a></td>");		
			// goto last
			writer.Write("<td><a class=\"NoUnder\" href=\"#gardetra\" "
					+"onclick=\"AjaxMenus.MenuAct(event,'"
					+ClientID+"','Last');\" "
					+"onmouseover=\"return true;\">"
					+"<div id=\""
					+ClientID+"_dv_Last\" class=\"IconLEnabled\">"
					+"<img alt=\"\" id=\""
					+ClientID+"_Last\" "
					+"width=\"16px\" height=\"16px\" border=\"0\" "
					+"src=\""
					+Internal_CommonImagePath+"icon_Last_Enabled.gif\" border=\"0\" "
					+"align=\"absmiddle\"></div></a></td>");
			// The info icon's alt text carries the tip, so it is written between the opening and
			// closing parts of the alt attribute.
			if (CrossPageTextSearchEnabled)	// only enable SearchTip w/ cross page search
			{
				writer.Write("<td style=\"padding-left:10px;\">"
						+"<img alt=\"");
				string _tip = null;
				if (InDesignMode)
					_tip = GlobalUtilities.HtmlEncode_Basic(Static_TextForCharSearchTip);
				else 
				{
					ILangInfo pgILang = Page as ILangInfo;
					if (pgILang == null)
						_tip = GlobalUtilities.HtmlEncode_Basic(Static_TextForCharSearchTip);
					else
						_tip = GlobalUtilities.HtmlEncode_Basic(pgILang.getString(Static_TextForCharSearchTip));
				}
				// As with the "of" label, text containing "SDE_" is replaced by a built-in English
				// sentence.
				if (_tip.IndexOf("SDE_") != -1)
					_tip = "To search across pages, type the first character of the "+
						"requested item.";
				writer.Write(_tip);
				writer.Write("\" id=\""
						+ClientID+"_SearchTip\" "
						+"width=\"16px\" height=\"16px\" border=\"0\" "
						+"src=\""
						+Internal_CommonImagePath+"icon_Info_Enabled.gif\" border=\"0\" "
						+"align=\"absmiddle\"></td>");
			}
			writer.Write("</tr></table></div>");
		}

		/// <summary>
		/// Render Please Wait Row
		/// </summary>
		/// <param name="writer">HTML write feedback bucket</param>
		private void RenderPleaseWait(HtmlTextWriter writer) 
		{
			writer.Write("<div id=\""+ClientID+"_wait\" "
					 +"class=\"Menus_Wait\"");
			// With declared items, the wait row is rendered hidden; with none, it is visible from
			// the start.
			if (hasItems)
				writer.Write(" style=\"padding:4px;display:none;\">");
			else
				writer.Write(" style=\"padding:4px;\">");
			writer.Write("<table cellpadding=\"0\" cellspacing=\"0\">"
					 +"<tr><td>"
					 +"<img alt=\"\" src=\""+Internal_ImagePath+"BusyVista16.gif\" "
					 +"width=\"16px\" height=\"16px\" border=\"0\"/>"
					 +"</td><td class=\"bodyRegNoUnder\" "
					 +"style=\"padding-left:4px;white-space:nowrap;\">");
			string _pw = null;
			// Same lookup order as the other labels: design mode, then page ILangInfo, then the
			// raw static text.
			if (InDesignMode)
				_pw = GlobalUtilities.HtmlEncode_Basic(Static_TextForPleaseWait);
			else 
			{
				ILangInfo pgILang = Page as ILangInfo;
				if (pgILang == null)
					_pw = GlobalUtilities.HtmlEncode_Basic(Static_TextForPleaseWait);
				else
					_pw = GlobalUtilities.HtmlEncode_Basic(pgILang.getString(Static_TextForPleaseWait));
			}
			// Text containing "SDE_" falls back to "Please Wait".
			if (_pw.IndexOf("SDE_") != -1)
				_pw = "Please Wait";
			writer.Write(_pw);
			writer.Write("</td></tr></table></div>");
		}
		
		/// <summary>
		/// Render whether the menu opens on click
		/// </summary>
		/// <param name="writer">HTML write feedback bucket</param>
		private void RenderClickMenu(HtmlTextWriter writer) 
		{
			// Supplies the third argument of the Menus.MenuAct calls in the mouse handlers: true
			// for Click, false for RollOver.
			if (OpenMethod == OpenMethodType.Click)
				writer.Write(",true");
			else
				writer.Write(",false");
		}

		/// <summary>
		/// Render the Menus used by the AjaxMenus JS
		/// </summary>
		/// <param name="writer">HTML write feedback bucket</param>
		private void RenderMenu(HtmlTextWriter writer) 
		{
			// In the inline handlers, id is the table element's own id, so Menus.MenuAct receives
			// ClientID plus 'over' or 'out'.
			writer.Write("\r\n<table\tid=\""+ClientID+"\" "
					+"style=\"position:absolute; display:none; z-index:3;\"\r\n"
					+"\t\tonmouseover=\"Menus.MenuAct(id,'over'");
			RenderClickMenu(writer);
			writer.Write(")\"\r\n");
			
			writer.Write("\t\tonmouseout=\"Menus.MenuAct(id,'out'");
			RenderClickMenu(writer);
			writer.Write(")\"\r\n");

			// Starts a 3x3 frame of spacer images: corners and edges use Menus_* classes, and the
			// centre cell holds the data well.
			writer.Write("\t\tborder=\"0\" cellspacing=\"0\" cellpadding=\"0\" class=\"Menus_Bg\">\r\n"
					+"\t<tr>\r\n"
					+"\t\t<td class=\"Menus_TL\" "
					+"width=\"3px\"><img alt=\"\" "
					+"src=\""+Internal_CommonImagePath+"spacer.gif\" "
					+"width=\"3px\" "
					+"height=\"3px\" border=\"0\"/></td>\r\n"
				+"\t\t<td class=\"Menus_TC\"><img alt=\"\" "
					+"src=\""+Internal_CommonImagePath+"spacer.gif\" "
					+"width=\"32px\" height=\"3px\" border=\"0\"/></td>\r\n"
					+"\t\t<td class=\"Menus_TR\" ");
			// Called twice because both the cell and its spacer image need the width attribute.
			RenderRightBorderWidth(writer);
			writer.Write("><img alt=\"\" "
					+"src=\""+Internal_CommonImagePath+"spacer.gif\" ");
			RenderRightBorderWidth(writer);
			writer.Write(" "
					+"height=\"3px\" border=\"0\"/></td>\r\n"
					+"\t</tr>\r\n"

					+"\t<tr>\r\n"
					+"\t\t<td class=\"Menus_ML\"><img alt=\"\" "
					+"src=\""+Internal_CommonImagePath+"spacer.gif\" "
					+"width=\"3px\" height=\"18px\" border=\"0\"/></td>\r\n"
					+"\t\t<td>");
			/*
			**			datawell = page bar + wait + menu items
			*/
			RenderPageBar(writer);
			RenderPleaseWait(writer);
			// Children render inside a tbody only when items were declared; otherwise an empty div
			// with the same _dv id is written, so the element exists either way.
			if (hasItems) {
				writer.Write("<div id=\""+ClientID+"_dv\">"
						 +"<table cellspacing=\"0\" cellpadding=\"0\" style=\"width:100%\">"
						 +"<tbody>");
				RenderChildren(writer);
				writer.Write("</tbody></table></div>");
			} else
				writer.Write("<div id=\""+ClientID+"_dv\">"
						 +"</div>");			
			writer.Write("</td>\r\n");

			writer.Write("\t\t<td class=\"Menus_MR\"><img alt=\"\" "
					+"src=\""+Internal_CommonImagePath+"spacer.gif\" ");
			RenderRightBorderWidth(writer);
			writer.Write(" height=\"18px\" border=\"0\"/></td>\r\n"
					+"\t</tr>\r\n"

					+"\t<tr>\r\n"
					+"\t\t<td class=\"Menus_BL\">"
					+"<img alt=\"\" "
					+"src=\""+Internal_CommonImagePath+"spacer.gif\" "
					+"width=\"3px\" ");
			RenderBottomBorderHeight(writer);
			writer.Write(" border=\"0\"/></td>\r\n"
					+"\t\t<td class=\"Menus_BC\">"
					+"<img alt=\"\" "
					+"src=\""+Internal_CommonImagePath+"spacer.gif\" "
					+"width=\"32px\" ");
			RenderBottomBorderHeight(writer);
			writer.Write(" border=\"0\"/></td>\r\n"
					+"\t\t<td class=\"Menus_BR\">"
					+"<img alt=\"\" "
					+"src=\""+Internal_CommonImagePath+"spacer.gif\" ");
			RenderRightBorderWidth(writer);
			writer.Write(" ");
			RenderBottomBorderHeight(writer);
			writer.Write(" border=\"0\"/></td>\r\n"
					+"\t</tr>\r\n"
					+"</table>\r\n"
					);

			/*
			**		Javascript
			*/
			writer.Write("\r\n<script type=\"text/javascript\">\r\n\r\nvar "
						+" "+ClientID+"_idObj = null;\r\n"
						+"function "+ClientID+"_Initialize(idObj) {\r\n"+
						"\t"+ClientID+"_idObj = idObj;\r\n"+
						"}\r\n\r\n"+
						"function "+ClientID+"_TriggerMenu(action,ch) {");
			// The generated TriggerMenu forwards the stored idObj, action, ch and
			// AjaxMenus.PageObject to the configured function; without a name it raises an alert
			// naming the control.
			if (JavaScriptFuncName_TriggerMenu.Length > 0) 
			{
				writer.Write("\r\n\t"+JavaScriptFuncName_TriggerMenu+"("+ClientID+"_idObj,"
							+"action,ch,AjaxMenus.PageObject);");
			} 
			else 
			{
				writer.Write("\r\n\talert('No JavaScriptFuncName_TriggerMenu attribute defined "
							+"for GTopNavBar_AjaxMenu Widget with id = "+ClientID+"');");
			}
			// InvalidateMenu and CreateNewMenu are thin wrappers that pass ClientID as a string
			// literal to the shared AjaxMenus object.
			writer.Write("\r\n"+
						"}\r\n"+
						"\r\nfunction "+ClientID+"_InvalidateMenu() {\r\n"+
						"\tAjaxMenus.InvalidateMenu('"+ClientID+"');\r\n"+
						"}\r\n"+
						"\r\nfunction "+ClientID+"_CreateNewMenu(itemList,page) {\r\n"+
						"\tAjaxMenus.CreateNewMenu('"+ClientID
						+"',itemList,page);\r\n"+
						"}\r\n"+
						"\r\nfunction "+ClientID+"_ItemSelect(text,value) {");
			// ItemSelect unescapes text and value before passing them with the stored idObj,
			// matching the SELECT(text, value, idObject) signature.
			if (JavaScriptFuncName_ItemSelect.Length > 0) 
			{
				writer.Write("\r\n\t"+JavaScriptFuncName_ItemSelect
							+"(unescape(text),unescape(value),"+ClientID+"_idObj);");
			} 
			else 
			{
				writer.Write("\r\n\talert('No JavaScriptFuncName_ItemSelect "
							+"attribute defined for GTopNavBar_AjaxMenu "
							+"Widget with id = "+ClientID+"');");
			}
			writer.Write("\r\n"+
						"}\r\n\r\n</script>");
		}
		#endregion
	}
}
/// end GTopNavBar_AjaxMenu.cs
