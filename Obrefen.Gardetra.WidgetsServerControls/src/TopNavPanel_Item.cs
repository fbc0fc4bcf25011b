/*
 * Defines a clickable, selectable text item that lives inside a TopNavPanel and renders as one
 * segment of that panel's strip of tabs. Once the item has a parent, its selection is not stored
 * on the item: it is read from and written to the parent's SelectedItemId, keyed by the item's
 * ClientID. At render time the item compares its ClientID with the parent's first and last item
 * ids and picks one of four shapes (only, left, right, center). Each shape is written either as
 * expanded table HTML or as one compact script call, as chosen by the shared
 * WidgetWithSkin.Internal_ExpandRendering switch. The JavaScript_ methods build client-side script
 * strings that other code can attach to browser events to change this item without a postback.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Obrefen.Gardetra.WidgetsServerControls {
/// <summary>
/// The ToolboxData template is the markup a designer inserts when the control is dropped onto a
/// page, with {0} replaced by the registered tag prefix.
/// </summary>
[ToolboxData("<{0}:TopNavPanel_Item runat=server></{0}:TopNavPanel_Item>")]
[ParseChildren(false)]
[DefaultProperty("Text")]
[Designer(typeof(TopNavPanel_ItemDesigner))]
public class TopNavPanel_Item : WidgetWithSkin_TextButtonSelectable, 
                                IWidgetSelectByJavaScript, IWidgetEnableByJavaScript,
                                IWidgetTextChangeByJavaScript, IWidgetHideByJavaScript{
   /// <summary>
   /// Holds the selection flag only while the item has no Parent, for example when Selected is set
   /// in code before the item is added to a TopNavPanel; once a parent exists, the Selected
   /// property ignores this field and consults the parent instead.
   /// </summary>
   public bool Internal_SelectedInHtml = false;

   /// <summary>
   /// Parameterless constructor needed for markup declaration; the other constructors chain to it
   /// before setting their own properties.
   /// </summary>
   public TopNavPanel_Item(){
   }

   /// <summary>
   /// Text-only item: Action, NavigateUrl and Target keep whatever defaults the base class gives
   /// them.
   /// </summary>
   public TopNavPanel_Item(string text) : this(){
      Text = text;
   }

   /// <summary>
   /// Both URL constructors set Action to ButtonAction.URL together with the address, so an item
   /// built this way is a navigation item.
   /// </summary>
   public TopNavPanel_Item(string text, string navigateUrl) : this(){
      Text = text;
      Action = ButtonAction.URL;
      NavigateUrl = navigateUrl;
   }

   /// <summary>
   /// Same as the two-argument form, plus a Target value such as a window or frame name.
   /// </summary>
   public TopNavPanel_Item(string text, string navigateUrl, string target) : this(){
      Text = text;
      Action = ButtonAction.URL;
      NavigateUrl = navigateUrl;
      Target = target;
   }

   [Category("Behavior"), Description("Selected or Not. {true, false}."), DefaultValue(false), Bindable(true)]
   public override bool Selected {
      set{
         // Without a parent there is no panel to hold the selection, so the value is kept in
         // Internal_SelectedInHtml.
         if(Parent == null){
            Internal_SelectedInHtml = value;
         }else{
            // With a parent, setting true writes this ClientID into the panel's SelectedItemId,
            // which moves the selection away from any other item. Setting false changes nothing,
            // so the panel's current selection stays until another item is set true. The cast
            // throws InvalidCastException if the parent is not a TopNavPanel.
            if(value){
               TopNavPanel _parent = (TopNavPanel) Parent;
               _parent.SelectedItemId = ClientID;
            }
         }
      }
      get{
         // The getter mirrors the setter: the local field while unparented, the parent's state
         // afterwards.
         if(Parent == null) return Internal_SelectedInHtml;
         TopNavPanel _parent = (TopNavPanel) Parent;
         // Because the panel holds one SelectedItemId, at most one of its items reads true; an
         // item reads true only when that id equals its own ClientID.
         return _parent.SelectedItemId == ClientID;
      }
   }

   [Category("Behavior"), Description("Hidden or Shown on Page. {false, true}."), DefaultValue(false), Bindable(true)]
   public virtual bool Hidden {
      // Kept in ViewState so the value survives postbacks; an entry that was never set reads as
      // false. Render in this class checks Visible, not this flag.
      set{ViewState["Hidden"] = value;}
      get{
         object obj = ViewState["Hidden"];
         if(obj == null) return false;
         return (bool) obj;
      }
   }

   //////////////////////////// Public Javascript for client side events //////////////
   public virtual string JavaScript_setClicked(){
      // Builds TopNavPanel.Set(panelId, itemId, selectedId, 'clicked'), passing the parent's
      // Internal_SelectedItemID in the third position. An invisible item yields an empty string,
      // so attaching the result to an event does nothing. Parent must be a TopNavPanel, or the
      // cast throws.
      return
         Visible ?
            "TopNavPanel." +
            "Set('"+ Parent.ClientID + "','" + ClientID + "','"+
            ((TopNavPanel) Parent).Internal_SelectedItemID + "','clicked');"
         : string.Empty;
   }

   public virtual string JavaScript_setSelected(){
      // Differs from the clicked script only in its final action word, 'selected'.
      return
         Visible ?
         "TopNavPanel." +
         "Set('" + Parent.ClientID + "','" + ClientID + "','"+
         ((TopNavPanel) Parent).Internal_SelectedItemID + "','selected');"
         : string.Empty;
   }

   public virtual string JavaScript_setEnabled(){
      // The enable, disable, hide and show scripts pass null in the third position; only the
      // action word differs among them.
      return
         Visible ?
         "TopNavPanel." +
         "Set('" + Parent.ClientID + "','" + ClientID + "',null,'enable');"
         : string.Empty;
   }

   public virtual string JavaScript_setDisabled(){
      // Like the enable script, this only builds a string; the server-side Enabled state is left
      // untouched.
      return
         Visible ?
         "TopNavPanel." +
         "Set('" + Parent.ClientID + "','" + ClientID + "',null,'disable');"
         : string.Empty;
   }

   public virtual string JavaScript_setHide(){ 
      // Hides the item on the client only; the server-side Hidden property is not changed by this
      // call.
      return
         Visible ?
         "TopNavPanel." +
         "Set('" + Parent.ClientID + "','" + ClientID + "',null,'hide');"
         : string.Empty;
   }

   public virtual string JavaScript_setShow(){
      // The counterpart of the hide script, with the action word 'show'.
      return
         Visible ?
         "TopNavPanel." +
         "Set('" + Parent.ClientID + "','" + ClientID + "',null,'show');"
         : string.Empty;
   }

   public virtual string JavaScript_setText(string s){
      // The text first goes through TranslateText.getTranslation and is then
      // JavaScript-string-encoded, so quotes and line breaks in it are escaped inside the
      // single-quoted literal. Unlike the Set scripts, this one calls TopNavPanel.Text with the
      // item id alone, not the panel id.
      return
         Visible ?
         "TopNavPanel." +
         "Text('" + ClientID + "','" + HttpUtility.JavaScriptStringEncode(TranslateText.getTranslation(this, s)) + "');"
         : string.Empty;
   }

   public virtual string JavaScript_setTextFromJavascriptVariable(string varName){
      // varName is inserted verbatim as a JavaScript expression, unquoted and unencoded, so it
      // must name a variable or expression that exists in page script when the call runs. For
      // example, varName newTitle yields TopNavPanel.Text('id',newTitle);
      return 
         Visible ?
            "TopNavPanel.Text('" + ClientID + "'," + varName + ");"
         : string.Empty;
   }

   protected override ControlCollection CreateControlCollection(){
      // Returning an EmptyControlCollection makes the item a leaf: any attempt to add a child
      // control to it throws.
      return new EmptyControlCollection(this);
   }

   protected override void Render(HtmlTextWriter writer){
      if(Visible){
         // Runs before the casts below, so a wrongly placed item fails with a message naming both
         // controls instead of an InvalidCastException.
         CheckParentsAndChildren();

         // Position comes from the parent's first and last ids. An item that is both first and
         // last is the panel's only item. With items A, B and C, A renders as Left, B as Center
         // and C as Right.
         if(ClientID == ((TopNavPanel) Parent).Internal_FirstItemID &&
            ClientID == ((TopNavPanel) Parent).Internal_LastItemID)
               RenderOnlyItem(writer);
         else if(ClientID == ((TopNavPanel) Parent).Internal_FirstItemID)
               RenderLeftItem(writer);
         else if(ClientID == ((TopNavPanel) Parent).Internal_LastItemID)
               RenderRightItem(writer);
         else
               RenderCenterItem(writer);
      }
   }

   private void CheckParentsAndChildren(){
      if(!(Parent is TopNavPanel))
         throw new ApplicationException("TopNavPanel_Item (" + ClientID +
            ") must have TopNavPanel parent. Currently has " + Parent.GetType() +
            " (" + Parent.ClientID + ").");
   }

   /// <summary>
   /// Expanded output for a one-item panel is a run of td cells: left brace, button, right brace.
   /// It only makes sense inside a table row written by the enclosing panel.
   /// </summary>
   private void RenderOnlyItem(HtmlTextWriter writer){
      if(WidgetWithSkin.Internal_ExpandRendering){
         if(WidgetWithSkin.HtmlComments)      writer.Write("\r\n\t\t<!-- Left Brace -->");
                                              // The _LBRACE, _TD, _TXT and _RBRACE suffixes on
                                              // ClientID give each piece of the item its own
                                              // element id in the page.
                                              writer.Write("\r\n\t\t<td width=\"10px\"><img alt=\"\" id=\"" + ClientID + "_LBRACE\" src=\"" +
                                                             Internal_ImagePath + "TopNavPanel_Left.gif\" width=\"10px\" height=\"24px\"/></td>\r\n");
         if(WidgetWithSkin.HtmlComments)      writer.Write("\r\n\t\t<!-- Only Button -->");
                                              writer.Write("\r\n\t\t<td id=\"" + ClientID + "_TD\">" +
                                                             "\r\n\t\t\t<table\tonclick=\"");
                                              // RenderActionWithClickSelect receives the clicked
                                              // script and writes only the onclick attribute's
                                              // content; the quote characters around it are
                                              // written by the surrounding calls.
                                              RenderActionWithClickSelect(writer, JavaScript_setClicked());
                                              writer.Write("\"" +
                                                             "\r\n\t\t\t\t\tonmouseover=\"TopNavPanel.Act('" + ClientID + "','over',");
                                              // Whatever RenderTooltip writes becomes the third
                                              // argument of TopNavPanel.Act, so it must form a
                                              // valid JavaScript expression.
                                              RenderTooltip(writer);
                                              // The context-menu handler ends with return false,
                                              // which suppresses the browser's own menu after
                                              // TopNavPanel.Act runs.
                                              writer.Write(")\"" +
                                                             "\r\n\t\t\t\t\tonmouseout=\"TopNavPanel.Act('" + ClientID + "','out')\"" +
                                                             "\r\n\t\t\t\t\toncontextmenu=\"TopNavPanel.Act('" + ClientID + "','context');" +
                                                                "return false;\"" +
                                                             "\r\n\t\t\t\t\tid=\"" + ClientID + "\"" +
                                                             "\r\n\t\t\t\t\tclass=\"TopNavPanelOnly\"" +
                                                             "\r\n\t\t\t\t\tbackground=\"" + Internal_ImagePath + "TopNavPanel_Surround.gif\"" +
                                                             "\r\n\t\t\t\t\theight=\"24px\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">" +
                                                             "\r\n\t\t\t<tr><td id=\"" + ClientID + "_TXT\" nowrap>");
                                              // The text cell is marked nowrap, so the label stays
                                              // on one line at the fixed 24px height.
                                              RenderText(writer);
                                              writer.Write("</td>" +
                                                             "\r\n\t\t\t</tr>"+
                                                             "\r\n\t\t\t</table></td>\r\n");
         if(WidgetWithSkin.HtmlComments)      writer.Write("\r\n\t\t<!-- Right Brace -->");
                                              writer.Write("\r\n\t\t<td width=\"12px\"><img alt=\"\" id=\"" + ClientID + "_RBRACE\" src=\"" +
                                                             Internal_ImagePath + "TopNavPanel_Right.gif\" width=\"12px\" height=\"24px\" style=\"cursor:pointer;\"/></td>\r\n");
      }else{
                                              // Compact form: writes one script call,
                                              // Render.TopNavItem(text, 'Only', action, id,
                                              // tooltip), instead of table markup.
                                              writer.Write("<script type=\"text/javascript\">Render.TopNavItem");
                                              writer.Write("('");          RenderText(writer);
                                              // The action argument is wrapped in double quotes
                                              // because the clicked script itself contains single
                                              // quotes.
                                              writer.Write("','Only',\""); RenderActionWithClickSelect(writer, JavaScript_setClicked());
                                              writer.Write("\",'");        writer.Write(ClientID);
                                              writer.Write("',");          RenderTooltip(writer);
                                              writer.Write(");</script>");
      }
   }

   /// <summary>
   /// Like the only-item layout, but it ends with a 2px separator cell instead of the right brace,
   /// since at least one item follows.
   /// </summary>
   private void RenderLeftItem(HtmlTextWriter writer){
      if(WidgetWithSkin.Internal_ExpandRendering){
         if(WidgetWithSkin.HtmlComments)      writer.Write("\r\n\t\t<!-- Left Brace -->");
                                              writer.Write("\r\n\t\t<td width=\"10px\"><img alt=\"\" id=\"" + ClientID + "_LBRACE\" src=\"" +
                                                             Internal_ImagePath + "TopNavPanel_Left.gif\" width=\"10px\" height=\"24px\"/></td>\r\n");
         if(WidgetWithSkin.HtmlComments)      writer.Write("\r\n\t\t<!-- Left Button -->");
                                              writer.Write("\r\n\t\t<td id=\"" + ClientID + "_TD\">" +
                                                             "\r\n\t\t\t<table\tonclick=\"");
                                              RenderActionWithClickSelect(writer, JavaScript_setClicked());
                                              writer.Write("\"" +
                                                             "\r\n\t\t\t\t\tonmouseover=\"TopNavPanel.Act('" + ClientID + "','over',");
                                              RenderTooltip(writer);
                                              writer.Write(")\"" +
                                                             "\r\n\t\t\t\t\tonmouseout=\"TopNavPanel.Act('" + ClientID + "','out')\"" +
                                                             "\r\n\t\t\t\t\toncontextmenu=\"TopNavPanel.Act('" + ClientID + "','context');" +
                                                                "return false;\"" +
                                                             "\r\n\t\t\t\t\tid=\"" + ClientID + "\"" +
                                                             "\r\n\t\t\t\t\tclass=\"TopNavPanelLeft\"" +
                                                             "\r\n\t\t\t\t\tbackground=\"" + Internal_ImagePath + "TopNavPanel_Surround.gif\"" +
                                                             "\r\n\t\t\t\t\theight=\"24px\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">" +
                                                             "\r\n\t\t\t<tr><td id=\"" + ClientID + "_TXT\" nowrap>");
                                              RenderText(writer);
                                              writer.Write("</td>" +
                                                             "\r\n\t\t\t</tr>"+
                                                             "\r\n\t\t\t</table></td>\r\n");
         if(WidgetWithSkin.HtmlComments)      writer.Write("\r\n\t\t<!-- Seperator -->");
                                              // The separator cell carries its own _SEP id, but
                                              // its image has none, unlike the brace images.
                                              writer.Write("\r\n\t\t<td id=\"" + ClientID + "_SEP\" width=\"2px\"><img alt=\"\" src=\"" +
                                                             Internal_ImagePath + "TopNavPanel_Seperator.gif\" width=\"2px\" height=\"24px\" style=\"cursor:pointer;\"/></td>\r\n");
      }else{
                                              // Only the position word, 'Left', differs from the
                                              // compact output of the single item.
                                              writer.Write("<script type=\"text/javascript\">Render.TopNavItem");
                                              writer.Write("('");          RenderText(writer);
                                              writer.Write("','Left',\""); RenderActionWithClickSelect(writer, JavaScript_setClicked());
                                              writer.Write("\",'");        writer.Write(ClientID);
                                              writer.Write("',");          RenderTooltip(writer);
                                              writer.Write(");</script>");
      }
   }

   /// <summary>
   /// Starts directly with the button cell, because the previous item's separator already divides
   /// them, and closes the strip with the right brace.
   /// </summary>
   private void RenderRightItem(HtmlTextWriter writer){
      if(WidgetWithSkin.Internal_ExpandRendering){
         if(WidgetWithSkin.HtmlComments)      writer.Write("\r\n\t\t<!-- Right Button -->");
                                              writer.Write("\r\n\t\t<td id=\"" + ClientID + "_TD\">" +
                                                             "\r\n\t\t\t<table\tonclick=\"");
                                              RenderActionWithClickSelect(writer, JavaScript_setClicked());
                                              writer.Write("\"" +
                                                             "\r\n\t\t\t\t\tonmouseover=\"TopNavPanel.Act('" + ClientID + "','over',");
                                              RenderTooltip(writer);
                                              writer.Write(")\"" +
                                                             "\r\n\t\t\t\t\tonmouseout=\"TopNavPanel.Act('" + ClientID + "','out')\"" +
                                                             "\r\n\t\t\t\t\toncontextmenu=\"TopNavPanel.Act('" + ClientID + "','context');" +
                                                                "return false;\"" +
                                                             "\r\n\t\t\t\t\tid=\"" + ClientID + "\"" +
                                                             "\r\n\t\t\t\t\tclass=\"TopNavPanelRight\"" +
                                                             "\r\n\t\t\t\t\tbackground=\"" + Internal_ImagePath + "TopNavPanel_Surround.gif\"" +
                                                             "\r\n\t\t\t\t\theight=\"24px\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">" +
                                                             "\r\n\t\t\t<tr><td id=\"" + ClientID + "_TXT\" nowrap>");
                                              RenderText(writer);
                                              writer.Write("</td>" +
                                                             "\r\n\t\t\t</tr>"+
                                                             "\r\n\t\t\t</table></td>\r\n");
         if(WidgetWithSkin.HtmlComments)      writer.Write("\r\n\t\t<!-- Right Brace -->");
                                              // Only the only-item and right layouts write this
                                              // right brace, so each panel ends with exactly one
                                              // of them.
                                              writer.Write("\r\n\t\t<td width=\"12px\"><img alt=\"\" id=\"" + ClientID + "_RBRACE\" src=\"" +
                                                             Internal_ImagePath + "TopNavPanel_Right.gif\" width=\"12px\" height=\"24px\" style=\"cursor:pointer;\"/></td>\r\n");
      }else{
                                              // Compact right item; the client call receives
                                              // 'Right' as the position word.
                                              writer.Write("<script type=\"text/javascript\">Render.TopNavItem");
                                              writer.Write("('");          RenderText(writer);
                                              writer.Write("','Right',\""); RenderActionWithClickSelect(writer, JavaScript_setClicked());
                                              writer.Write("\",'");        writer.Write(ClientID);
                                              writer.Write("',");          RenderTooltip(writer);
                                              writer.Write(");</script>");
      }
   }

   /// <summary>
   /// A center item has no braces. Like a left item, it is followed by a separator, so three items
   /// A, B and C read: left brace, A, separator, B, separator, C, right brace.
   /// </summary>
   private void RenderCenterItem(HtmlTextWriter writer){
      if(WidgetWithSkin.Internal_ExpandRendering){
         if(WidgetWithSkin.HtmlComments)      writer.Write("\r\n\t\t<!-- Center Button -->");
                                              writer.Write("\r\n\t\t<td id=\"" + ClientID + "_TD\">" +
                                                             "\r\n\t\t\t<table\tonclick=\"");
                                              RenderActionWithClickSelect(writer, JavaScript_setClicked());
                                              writer.Write("\"" +
                                                             "\r\n\t\t\t\t\tonmouseover=\"TopNavPanel.Act('" + ClientID + "','over',");
                                              RenderTooltip(writer);
                                              writer.Write(")\"" +
                                                             "\r\n\t\t\t\t\tonmouseout=\"TopNavPanel.Act('" + ClientID + "','out')\"" +
                                                             "\r\n\t\t\t\t\toncontextmenu=\"TopNavPanel.Act('" + ClientID + "','context');" +
                                                                "return false;\"" +
                                                             "\r\n\t\t\t\t\tid=\"" + ClientID + "\"" +
                                                             "\r\n\t\t\t\t\tclass=\"TopNavPanelCenter\"" +
                                                             "\r\n\t\t\t\t\tbackground=\"" + Internal_ImagePath + "TopNavPanel_Surround.gif\"" +
                                                             "\r\n\t\t\t\t\theight=\"24px\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">" +
                                                             "\r\n\t\t\t<tr><td id=\"" + ClientID + "_TXT\" nowrap>");
                                              RenderText(writer);
                                              writer.Write("</td>" +
                                                             "\r\n\t\t\t</tr>"+
                                                             "\r\n\t\t\t</table></td>\r\n");
         if(WidgetWithSkin.HtmlComments)      writer.Write("\r\n\t\t<!-- Seperator -->");
                                              writer.Write("\r\n\t\t<td id=\"" + ClientID + "_SEP\" width=\"2px\"><img alt=\"\" src=\"" +
                                                             Internal_ImagePath + "TopNavPanel_Seperator.gif\" width=\"2px\" height=\"24px\" style=\"cursor:pointer;\"/></td>\r\n");
      }else{
                                              // The position word passed to Render.TopNavItem is
                                              // the only difference among the four compact forms.
                                              writer.Write("<script type=\"text/javascript\">Render.TopNavItem");
                                              writer.Write("('");          RenderText(writer);
                                              writer.Write("','Center',\"");RenderActionWithClickSelect(writer, JavaScript_setClicked());
                                              writer.Write("\",'");        writer.Write(ClientID);
                                              writer.Write("',");          RenderTooltip(writer);
                                              writer.Write(");</script>");
      }
	}
}
}
