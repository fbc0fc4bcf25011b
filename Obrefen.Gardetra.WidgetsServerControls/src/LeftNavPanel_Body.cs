using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// Body of a LeftNavPanel. Its LeftNavPanel_Item children each write table rows, so the body
	/// wraps them in a table.
	/// </summary>
	[ToolboxData("<{0}:LeftNavPanel_Body runat=server></{0}:LeftNavPanel_Body>")]
	[ParseChildren(false)]
	[DefaultProperty("Text")]
	public class LeftNavPanel_Body : WidgetWithSkin
	{
		/// <summary>
		/// ClientID of the last visible LeftNavPanel_Item, which gets no separator row after it.
		/// Empty when there is none.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string Internal_LastItemID
		{
			get
			{
				for(int i = Controls.Count - 1; i >= 0; i--)
					if(Controls[i] is LeftNavPanel_Item && Controls[i].Visible) return Controls[i].ClientID;
				return "";
			}
		}

		protected override void Render (HtmlTextWriter writer)
		{
			if(!this.Visible) return;
			CheckParentsAndChildren();
			if(HtmlComments) writer.Write("<!-- Body Start -->");
			writer.Write("\r\n\t\t<table border=\"0\" cellpadding=\"0\" cellspacing=\"0\" width=\"100%\">");
			RenderChildren(writer);
			writer.Write("\r\n\t\t</table>\r\n");
			if(HtmlComments) writer.Write("<!-- Body End -->");
		}

		private void CheckParentsAndChildren()
		{
			if(!(Parent is LeftNavPanel)) throw new System.ApplicationException("LeftNavPanel_Body (" + this.ClientID + ") must have LeftNavPanel parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
		}
	}

	/// <summary>
	/// Free content block of a LeftNavPanel. It renders only its children, like
	/// LeftNavPanel_SubHead.
	/// </summary>
	[ToolboxData("<{0}:LeftNavPanel_Tree runat=server></{0}:LeftNavPanel_Tree>")]
	[ParseChildren(false)]
	[DefaultProperty("Text")]
	public class LeftNavPanel_Tree : WidgetWithSkin
	{
		protected override void Render (HtmlTextWriter writer)
		{
			if(!this.Visible) return;
			if(!(Parent is LeftNavPanel)) throw new System.ApplicationException("LeftNavPanel_Tree (" + this.ClientID + ") must have LeftNavPanel parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
			if(HtmlComments) writer.Write("<!-- Tree Start -->");
			RenderChildren(writer);
			if(HtmlComments) writer.Write("<!-- Tree End -->");
		}
	}

	/// <summary>
	/// Foot of a LeftNavPanel: one table row under the body, collapsing with it (id _N, as the
	/// BoundBox foot). The side cells match the three columns of the boxed layouts.
	/// </summary>
	[ToolboxData("<{0}:LeftNavPanel_Foot runat=server></{0}:LeftNavPanel_Foot>")]
	[ParseChildren(false)]
	[DefaultProperty("Text")]
	public class LeftNavPanel_Foot : WidgetWithSkin
	{
		protected override void Render (HtmlTextWriter writer)
		{
			if(!this.Visible) return;
			if(!(Parent is LeftNavPanel)) throw new System.ApplicationException("LeftNavPanel_Foot (" + this.ClientID + ") must have LeftNavPanel parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
			LeftNavPanel panel = (LeftNavPanel) Parent;
			bool boxed = panel.BoxType == BoxSurroundType.AllBoxed || panel.BoxType == BoxSurroundType.ContentBoxed;
			writer.Write("\r\n\t<tr id=\"");
			writer.Write(panel.ClientID);
			writer.Write("_N\"");
			panel.RenderMaximizedDisplay(writer);
			writer.Write(">");
			if(boxed)
			{
				writer.Write("\r\n\t\t<td><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"6px\" height=\"1px\"/></td>");
			}
			writer.Write("\r\n\t\t<td valign=\"top\">");
			if(HtmlComments) writer.Write("<!-- Foot Start -->");
			RenderChildren(writer);
			if(HtmlComments) writer.Write("<!-- Foot End -->");
			writer.Write("</td>");
			if(boxed)
			{
				writer.Write("\r\n\t\t<td><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"8px\" height=\"1px\"/></td>");
			}
			writer.Write("\r\n\t</tr>\r\n");
		}
	}
}
