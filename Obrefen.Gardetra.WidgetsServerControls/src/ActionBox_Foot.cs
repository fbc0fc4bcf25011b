using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// Notes under one ActionBox panel. Its ActionBox_Foot_Note children each write a table row,
	/// so the foot wraps them in a table.
	/// </summary>
	[
		DefaultProperty("Text"),
		ToolboxData("<{0}:ActionBox_Foot runat=server></{0}:ActionBox_Foot>"),
		Designer(typeof(Obrefen.Gardetra.WidgetsServerControls.ActionBox_FootDesigner))
	]
	[ ParseChildren(false) ]
	public class ActionBox_Foot : WidgetWithSkin
	{
		protected override void Render (HtmlTextWriter writer)
		{
			if( ! Visible ) return;

			if ( ! (this.Parent is ActionBox) )
				throw new ApplicationException("ActionBox_Foot (" + ClientID + ") must have ActionBox parent. Currently has " + (Parent.GetType()) + " (" + Parent.ClientID + ").");

			if(HtmlComments) writer.Write("\r\n\t\t<!-- Notes Start -->");
			writer.Write("\r\n\t\t<table border=\"0\" cellpadding=\"2\" cellspacing=\"0\">");
			int n = Controls.Count;
			for(int i=0; i<n; i++)
			{
				// Notes write their own rows; anything else gets a row of its own.
				if(Controls[i] is ActionBox_Foot_Note || Controls[i] is LiteralControl)
					Controls[i].RenderControl(writer);
				else if(Controls[i].Visible)
				{
					writer.Write("\r\n\t\t\t<tr><td valign=\"top\">");
					Controls[i].RenderControl(writer);
					writer.Write("</td></tr>");
				}
			}
			writer.Write("\r\n\t\t</table>\r\n");
			if(HtmlComments) writer.Write("\r\n\t\t<!-- Notes End -->\r\n");
		}
	}
}
