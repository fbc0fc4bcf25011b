using System;
using System.ComponentModel;
using System.Web.UI;

namespace Obrefen.Gardetra.WidgetsServerControls
{
  [DefaultProperty("ID"), ToolboxData("<{0}:GTopNavBar_Seperator runat=server></{0}:GTopNavBar_Seperator>"), ParseChildren(false)]
  public class GTopNavBar_Seperator : WidgetWithSkin
  {
    /// <summary>
    /// No child controls are accepted; the separator renders fixed markup.
    /// </summary>
    protected override ControlCollection CreateControlCollection() { return (new  EmptyControlCollection( this )); }

    //--- Rendering control

    protected override void Render( HtmlTextWriter writer )
    {
			if (!this.Visible) {return;}
			this.CheckParentsAndChildren();
			this.RenderSeperator(writer);
		}

    private void CheckParentsAndChildren()
    {
      // Non-Ajax twin of GTopNavBar_AjaxSeperator: a menu or a submenu as parent. The
      // StyledButton_ menu classes derive from these two, so StyledButton_Seperator passes too.
      if(  !(this.Parent is GTopNavBar_Menu) && !(this.Parent is GTopNavBar_SubMenu)  )
			  throw new ApplicationException("GTopNavBar_Seperator (" + this.ClientID + ") must have GTopNavBar_Menu or GTopNavBar_SubMenu as parent. Currently has " + this.Parent.GetType() + " (" + this.Parent.ClientID + ").");
    }

    private void RenderSeperator(HtmlTextWriter writer)
    {
      // Menu rows hold up to three cells (icon, text, arrow), so the separator cell spans them.
      writer.Write("\r\n\t\t\t<tr>\r\n\t\t\t\t<td class=\"GTopNavBarMnuSep\" colspan=\"3\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"1px\" height=\"1px\" border=\"0\"/></td>\r\n\t\t\t</tr>\r\n");
    }
  }
}
