/*
 * Writes the title bar of a LeftNavPanel as nested tables whose ids are the panel's ClientID plus
 * a suffix (_hdtab, _hdtr, _triangle, _head, _dragger). The tables carry BoundBox hover handlers
 * and, on collapsible panels, a click toggle. The panel's Type, IndicatorType,
 * Internal_TitleBarShown, Enabled, Dragger and BoxType settings choose the classes, images and
 * extra cells. The head's own ClientID appears only on an empty span written after the tables.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// Title of a LeftNavPanel. Like BoundBox_Head, every client id it writes is built from the
	/// panel's ClientID, because the panel is driven by the BoundBox client script.
	/// </summary>
	[ToolboxData("<{0}:LeftNavPanel_Head runat=server></{0}:LeftNavPanel_Head>")]
	[ParseChildren(false)]
	[DefaultProperty("Text")]
	public class LeftNavPanel_Head : WidgetWithSkin_Text
	{
		protected override void Render (HtmlTextWriter writer)
		{
			if(!this.Visible) return;
			if(!(Parent is LeftNavPanel)) throw new System.ApplicationException("LeftNavPanel_Head (" + this.ClientID + ") must have LeftNavPanel parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
			LeftNavPanel panel = (LeftNavPanel) Parent;
			// Every type except NonCollapsible gets the click toggle, the triangle cell and the
			// BndBoxCollTitle class.
			bool collapsible = panel.Type != CollapseType.NonCollapsible;

			if(HtmlComments) writer.Write("\r\n\t\t<!-- Title Start -->\r\n");
			writer.Write("\r\n\t\t\t<table border=\"0\" cellpadding=\"0\" cellspacing=\"0\" width=\"100%\">\r\n\t\t\t<tr><td>\r\n\t\t\t\t<table id=\"");
			writer.Write(panel.ClientID);
			writer.Write("_hdtab\"");
			if(collapsible)
			{
				writer.Write("\r\n\t\t\t\t\tonclick=\"BoundBox.Act('");
				writer.Write(panel.ClientID);
				writer.Write("','toggle',null,");
				writer.Write(DynamicResizing.ArgumentIdOfScrollableParent(this));
				writer.Write(")\"");
			}
			writer.Write("\r\n\t\t\t\t\tonmouseover=\"BoundBox.Act('");
			writer.Write(panel.ClientID);
			writer.Write("','over',");
			RenderTooltip(writer);
			writer.Write(")\"\r\n\t\t\t\t\tonmouseout=\"BoundBox.Act('");
			writer.Write(panel.ClientID);
			writer.Write("','out')\" class=\"");
			writer.Write(collapsible ? "BndBoxCollTitle" : "BndBoxTitle");
			// Example: a collapsible, disabled panel with its title bar hidden gets class
			// "BndBoxCollTitleNT Disabled".
			if(!panel.Internal_TitleBarShown) writer.Write("NT");
			if(!panel.Enabled) writer.Write(" Disabled");
			writer.Write("\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\">\r\n\t\t\t\t<tr>");
			if(collapsible)
			{
				// Same image names as the BoundBox triangle, e.g. "BoundBox_Tr_Open.gif".
				writer.Write("<td width=\"14px\" id=\"");
				writer.Write(panel.ClientID);
				writer.Write("_hdtr\"><img alt=\"\" id=\"");
				writer.Write(panel.ClientID);
				writer.Write("_triangle\" src=\"");
				writer.Write(Internal_ImagePath);
				// Example: a dark region, title bar shown, disclosure triangle and a collapsed
				// panel give BoundBoxDark_Tr_Closed.gif. A plus indicator, hidden title bar and an
				// open panel give BoundBoxNT_Plus_Open.gif.
				writer.Write("BoundBox");
				if(InternalSettings_RegionDark) writer.Write("Dark");
				if(!panel.Internal_TitleBarShown) writer.Write("NT");
				writer.Write(panel.IndicatorType == CollapseIndicatorType.DisclosureTriangle ? "_Tr_" : "_Plus_");
				writer.Write(panel.Internal_CurrentlyMaximized ? "Open.gif" : "Closed.gif");
				writer.Write("\" width=\"14px\" height=\"11px\" border=\"0\"/></td>\r\n\t\t\t\t\t");
			}
			writer.Write("<td nowrap id=\"");
			writer.Write(panel.ClientID);
			writer.Write("_head\"");
			if(InternalSettings_RegionDark) writer.Write(" class=\"BgDark\"");
			writer.Write(">");
			RenderText(writer);
			// An empty title still writes a non-breaking space, so the cell keeps its content.
			if(Text.Length == 0) writer.Write("&nbsp;");
			writer.Write("</td>\r\n\t\t\t\t</tr></table>\r\n\t\t\t\t</td>");
			// The drag handle cell is added only when Dragger is set and the panel is AllBoxed.
			if(panel.Dragger && panel.BoxType == BoxSurroundType.AllBoxed)
			{
				writer.Write("\r\n\t\t\t\t<td width=\"16px\" class=\"BndBoxDragger\"><img alt=\"\"\r\n\t\t\t\t\tonmouseover=\"BoundBox.DraggerAct('");
				writer.Write(panel.ClientID);
				writer.Write("','over')\"\r\n\t\t\t\t\tonmouseout=\"BoundBox.DraggerAct('");
				writer.Write(panel.ClientID);
				writer.Write("','out')\"\r\n\t\t\t\t\tid=\"");
				writer.Write(panel.ClientID);
				writer.Write("_dragger\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("BoundBox_Dragger.gif\" width=\"16px\" height=\"16px\"></td>");
			}
			writer.Write("\r\n\t\t\t</tr>\r\n\t\t\t</table>\r\n<span id=\"");
			writer.Write(ClientID);
			writer.Write("\"/>");
			if(HtmlComments) writer.Write("\r\n\t\t<!-- Title End -->\r\n");
		}
	}
}
