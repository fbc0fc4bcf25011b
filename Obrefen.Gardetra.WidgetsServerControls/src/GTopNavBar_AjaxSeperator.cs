/*
 * Renders a menu divider as a one-cell table row that holds a 1×1 spacer image styled by the
 * GTopNavBarMnuSep class. It accepts no child controls. When visible, it throws unless it sits
 * directly under GTopNavBar_AjaxMenu or GTopNavBar_AjaxSubMenu.
 */
using System;
using System.ComponentModel;
using System.Web.UI;

namespace Obrefen.Gardetra.WidgetsServerControls
{
  [DefaultProperty("ID"), ToolboxData("<{0}:GTopNavBar_AjaxSeperator runat=server></{0}:GTopNavBar_AjaxSeperator>"), ParseChildren(false)]
  public class GTopNavBar_AjaxSeperator : WidgetWithSkin
  {
    protected override ControlCollection CreateControlCollection() { return (new  EmptyControlCollection( this )); }

    //--- Rendering control

    protected override void Render( HtmlTextWriter writer )
    {
			// An invisible separator writes nothing and skips the parent check.
			if (!this.Visible) {return;}
			this.CheckParentsAndChildren();
			this.RenderSeperator(writer);
		}

    private void CheckParentsAndChildren()
    {
      if(  !(this.Parent is GTopNavBar_AjaxMenu) && !(this.Parent is GTopNavBar_AjaxSubMenu)  )
			  throw new ApplicationException("GTopNavBar_AjaxSeperator (" + this.ClientID + ") must have GTopNavBar_AjaxMenu or GTopNavBar_AjaxSubMenu as parent. Currently has " + this.Parent.GetType() + " (" + this.Parent.ClientID + ").");
    }

    private void RenderSeperator(HtmlTextWriter writer)
    {
      // The image path is joined to spacer.gif with no separator added, so
      // Internal_CommonImagePath must end with one.
      writer.Write("\r\n\t\t\t<tr>\r\n\t\t\t\t<td class=\"GTopNavBarMnuSep\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"1px\" height=\"1px\" border=\"0\"/></td>\r\n\t\t\t</tr>\r\n");
    }
  }
}
