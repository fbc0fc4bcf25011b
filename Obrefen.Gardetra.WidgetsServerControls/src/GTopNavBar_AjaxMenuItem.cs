/*
 * Renders one clickable entry of an Ajax drop-down menu as a table row whose single cell carries
 * client-side handlers and CSS classes. Its settings live in ViewState, so each getter returns a
 * fixed default until a value is set, and Value falls back to Text. Rendering first checks that
 * the parent is the matching menu type and then writes the row. The item accepts no child
 * controls.
 */
using System;
using System.Web.UI;
using System.ComponentModel;

namespace Obrefen.Gardetra.WidgetsServerControls
{
  [DefaultProperty("Text"), ToolboxData("<{0}:GTopNavBar_AjaxMenuItem runat=server></{0}:GTopNavBar_AjaxMenuItem>"), ParseChildren(false)]
  public class GTopNavBar_AjaxMenuItem : WidgetWithSkin_Text
  {
    public GTopNavBar_AjaxMenuItem() { }
    /// <summary>
    /// Sets the inherited Text, which also serves as Value until Value is assigned.
    /// </summary>
    public GTopNavBar_AjaxMenuItem(string text) { this.Text = text; }

    [Category("Appearance"), DefaultValue(FontWeightType.Bold), Description("Weight of fonts {Bold, Regular} Default is Bold."), Bindable(true)]
    public virtual FontWeightType FontWeight
    {
      // A null ViewState entry means the property was never set, so the declared default is
      // returned; the other getters follow the same pattern.
      get { object o = this.ViewState["FontWeightType"]; return ((o==null)?FontWeightType.Bold:((FontWeightType) o)); }
      set { this.ViewState["FontWeightType"] = value; }
    }

    [Category("Behavior"), DefaultValue(""), Description("Value of the Item. Return the Text if this is not set."), Bindable(true)]
    public virtual string Value
    {
      // Because an unset Value returns Text, a later change to Text also changes what the click
      // handler sends, until Value is assigned.
      get { object o = this.ViewState["Value"]; return ((o==null)?this.Text:((string) o)); }
      set { this.ViewState["Value"] = value; }
    }

    [Category("Behavior"), DefaultValue(false), Description("Selected or Not. {true, false}. Ignored when disabled."), Bindable(true)]
    public virtual bool Selected
    {
      get { object o = this.ViewState["Selected"]; return ((o==null)?false:((bool) o)); }
      set { this.ViewState["Selected"] = value; }
    }

    [Category("Behavior"), DefaultValue(true), Description("Enabled or Disabled. {true, false}"), Bindable(true)]
    public virtual bool Enabled
    {
      get { object o = this.ViewState["Enabled"]; return ((o==null)?true:((bool) o)); }
      set { this.ViewState["Enabled"] = value; }
    }

    [Category("Behavior"), DefaultValue(true), Description("Search Enabled or Not. {true, false}. Not Key Searchable when disabled."), Bindable(true)]
    public virtual bool SearchEnabled
    {
      get { object o = this.ViewState["SearchEnabled"]; return ((o==null)?true:((bool) o)); }
      set { this.ViewState["SearchEnabled"] = value; }
    }

    /// <summary>
    /// Adding any child control to an empty collection throws, so the item's content comes only
    /// from Text.
    /// </summary>
    protected override ControlCollection CreateControlCollection() { return (new  EmptyControlCollection( this )); }

    //--- Rendering control

    protected override void Render( HtmlTextWriter writer )
    {
      // A hidden item writes nothing and also skips the parent check.
      if (!this.Visible) {return;}
      // The check runs before any markup is written, so a misplaced item throws instead of writing
      // a partial row.
      this.CheckParentsAndChildren();
      this.RenderMenuItem(writer);
    }

    private void CheckParentsAndChildren()
    {
      // The runtime type is tested. A StyledButton_AjaxMenuItem instance must sit under
      // StyledButton_AjaxMenu, and every other instance must sit under GTopNavBar_AjaxMenu.
      if (this is StyledButton_AjaxMenuItem)
      {
        if (!(this.Parent is StyledButton_AjaxMenu))
          throw new ApplicationException("StyledButton_AjaxMenuItem (" + this.ClientID + ") must have StyledButton_AjaxMenu as parent. Currently has " + this.Parent.GetType() + " (" + this.Parent.ClientID + ").");
      }
      else
      {
        if (!(this.Parent is GTopNavBar_AjaxMenu))
          throw new ApplicationException("GTopNavBar_AjaxMenuItem (" + this.ClientID + ") must have GTopNavBar_AjaxMenu as parent. Currently has " + this.Parent.GetType() + " (" + this.Parent.ClientID + ").");
      }
    }

    private void RenderMenuItem(HtmlTextWriter writer)
    {
      // The cell id is the ClientID, and the bare id argument in the inline handlers below reads
      // this attribute.
      writer.Write("\r\n\t\t\t<tr><td id=\"" + this.ClientID + "\" ");
      // A disabled item gets only a handler that stops the click from bubbling and no mouseover
      // handler, so the menu script is never told about it.
      if (!this.Enabled)
        writer.Write("\r\n\t\t\t\tonclick=\"KCancelEventBubble(event)\"\r\n\t\t\t\toncontextmenu=\"return false;\"");
      else
      {
        // Backslashes and single quotes in Value are backslash-escaped so the value stays one JavaScript string
        // literal inside the handler, and the result is attribute-encoded so it stays inside the attribute.
        // For example, O'Neil reaches the script as O\'Neil. The parent's
        // ClientID tells the script which menu owns this item.
        writer.Write("\r\n\t\t\t\tonclick=\"AjaxMenus.ItemAct('" + this.Parent.ClientID + "',id,'click','" + System.Web.HttpUtility.HtmlAttributeEncode(this.Value.Replace("\\", "\\\\").Replace("'", "\\'")) + "')\"\r\n\t\t\t\tonmouseover=\"AjaxMenus.ItemAct('" + this.Parent.ClientID + "',id,'over')\"\r\n\t\t\t\toncontextmenu=\"return false;\"");
      }
      writer.Write(" nowrap");
      // The class attribute stays open until the closing quote is written. For example, a bold,
      // selected, disabled item ends up with class="Menus_ItemBold Menus_ItemSelected
      // Menus_ItemDisabled".
      if (this.FontWeight==FontWeightType.Bold)
        writer.Write(" class=\"Menus_ItemBold");
      else
        writer.Write(" class=\"Menus_ItemReg");
      if (this.Selected)
        writer.Write(" Menus_ItemSelected");
      if (!this.Enabled)
        writer.Write(" Menus_ItemDisabled");
      // SearchEnabled affects only this class; nothing else in this method reads it.
      if (!this.SearchEnabled)
        writer.Write(" Menus_ItemSearchDisabled");
      writer.Write("\">");
      // The inherited RenderText writes the cell content between the opening and closing tags.
      this.RenderText(writer);
      writer.Write("</td></tr>");
    }

  }
}
