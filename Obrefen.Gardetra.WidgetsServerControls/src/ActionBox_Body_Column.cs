/*
 * Renders one column of an ActionBox body as a single-column table, with one row for each visible
 * ActionBox_Action child. Render first checks that the parent is an ActionBox_Body and that the
 * children are only actions or literal text, and throws otherwise. Literal children pass the check
 * but are not written.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// One column of an ActionBox_Body: its visible ActionBox_Action children are stacked one per row.
	/// </summary>
	[
		DefaultProperty("Text"),
		ToolboxData("<{0}:ActionBox_Body_Column runat=server></{0}:ActionBox_Body_Column>"),
		Designer(typeof(Obrefen.Gardetra.WidgetsServerControls.ActionBox_Body_ColumnDesigner))
	]
	[ ParseChildren(false) ]
	public class ActionBox_Body_Column : WidgetWithSkin
	{
		protected override void Render (HtmlTextWriter writer)
		{
			if( ! Visible ) return;

			CheckParentsAndChildren();

			writer.Write("\r\n\t\t\t\t<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\">");
			int n = Controls.Count;
			for(int i=0; i<n; i++)
			{
				// Literal whitespace between action tags is dropped here, and an invisible action
				// gets no empty row.
				if(Controls[i] is ActionBox_Action && Controls[i].Visible)
				{
					writer.Write("\r\n\t\t\t\t<tr><td nowrap>");
					Controls[i].RenderControl(writer);
					writer.Write("</td></tr>");
				}
			}
			writer.Write("\r\n\t\t\t\t</table>");
		}

		private		void			CheckParentsAndChildren()
		{
			if ( ! (this.Parent is ActionBox_Body) )
				throw new ApplicationException("ActionBox_Body_Column (" + ClientID + ") must have ActionBox_Body parent. Currently has " + (Parent.GetType()) + " (" + Parent.ClientID + ").");
			if(HasControls())
			{
				int n = Controls.Count;
				for(int i=0; i<n; i++)
					if(Controls[i].ClientID != null && !(Controls[i] is ActionBox_Action) && !(Controls[i] is LiteralControl))
						throw new ApplicationException("ActionBox_Body_Column (" + ClientID + ") must have ActionBox_Action as children. Currently has " + Controls[i].GetType() + " (" + Controls[i].ClientID + ").");
			}
		}
	}
}
