using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// Body of one ActionBox panel. It holds ActionBox_Body_Column children, laid out side by side.
	/// The ActionBox renders it twice: expanded (Internal_PanelRenderingMax true) with the columns,
	/// and collapsed with only a spacer, so each action is written once.
	/// </summary>
	[
		DefaultProperty("Text"),
		ToolboxData("<{0}:ActionBox_Body runat=server></{0}:ActionBox_Body>"),
		Designer(typeof(Obrefen.Gardetra.WidgetsServerControls.ActionBox_BodyDesigner))
	]
	[ ParseChildren(false) ]
	public class ActionBox_Body : WidgetWithSkin
	{
		protected override void Render (HtmlTextWriter writer)
		{
			if( ! Visible ) return;

			CheckParentsAndChildren();

			if(((ActionBox)this.Parent).Internal_PanelRenderingMax)
				RenderColumns(writer);
			else
				writer.Write("<img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"1px\" height=\"1px\"/>");
		}

		private		void			CheckParentsAndChildren()
		{
			if ( ! (this.Parent is ActionBox) )
				throw new ApplicationException("ActionBox_Body (" + ClientID + ") must have ActionBox parent. Currently has " + (Parent.GetType()) + " (" + Parent.ClientID + ").");
			if(HasControls())
			{
				int n = Controls.Count;
				for(int i=0; i<n; i++)
					if(Controls[i].ClientID != null && !(Controls[i] is ActionBox_Body_Column) && !(Controls[i] is LiteralControl))
						throw new ApplicationException("ActionBox_Body (" + ClientID + ") must have ActionBox_Body_Column as children. Currently has " + Controls[i].GetType() + " (" + Controls[i].ClientID + ").");
			}
		}

		/// <summary>
		/// One cell per visible column, with a 10px gap cell between neighbours.
		/// </summary>
		private		void			RenderColumns(HtmlTextWriter writer)
		{
			if(HtmlComments) writer.Write("\r\n\t\t<!-- Actions Start -->");
			writer.Write("\r\n\t\t<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\"><tr>");
			bool first = true;
			int n = Controls.Count;
			for(int i=0; i<n; i++)
			{
				if(Controls[i] is ActionBox_Body_Column && Controls[i].Visible)
				{
					if(!first)
						writer.Write("\r\n\t\t\t<td width=\"10px\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"10px\" height=\"1px\"/></td>");
					writer.Write("\r\n\t\t\t<td valign=\"top\">");
					Controls[i].RenderControl(writer);
					writer.Write("\r\n\t\t\t</td>");
					first = false;
				}
			}
			writer.Write("\r\n\t\t</tr></table>\r\n");
			if(HtmlComments) writer.Write("\r\n\t\t<!-- Actions End -->\r\n");
		}
	}
}
