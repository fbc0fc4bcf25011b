/*
 * Renders its child controls inside a single table row and cell whose id is this control's
 * ClientID, bracketed by optional HTML comments. Rendering throws an ApplicationException unless
 * the parent is a PageLayout, and nothing is written while the control is invisible.
 */
namespace Obrefen.Gardetra.WidgetsServerControls {
	using System;
	using System.ComponentModel;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Resources;

	[
	Designer(typeof(PageLayout_NavBarDesigner)),
	DefaultProperty("ID"),
	ToolboxData("<{0}:PageLayout_NavBar runat=server></{0}:PageLayout_NavBar>"),
	ParseChildren(false),
	]
	public class PageLayout_NavBar : WidgetWithSkin {

		//***********************
		//* Rendering Functions *
		//***********************

		protected override void Render(HtmlTextWriter writer) {
			if (!this.Visible) {
				return;
			}
			CheckParentsAndChildren();

			if (HtmlComments) {
				writer.Write("\r\n" +
							"<!-- ==========================\r\n\t" + 
							" [[[Layout]]] Nav Bar Start\r\n\t" +
							" ========================== -->");
			}
			
			RenderContent(writer);

			if (HtmlComments) {
				writer.Write("\r\n" +
							"<!-- ========================\r\n\t" +
							" [[[Layout]]] Nav Bar End\r\n\t" +
							" ======================== -->\r\n");
			}

		}

		private void CheckParentsAndChildren() {
			if (!(Parent is PageLayout)) {
				throw new ApplicationException("PageLayout_NavBar (" + this.ClientID + ") must have PageLayout parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
			} 
		}

		private void RenderContent(HtmlTextWriter writer) {
			// Writes a bare tr with no table of its own, so the markup is only well formed inside
			// a table opened by the surrounding output.
			writer.Write("\r\n" +
			"<tr><td id=\"" + this.ClientID + "\">\r\n");

			RenderChildren(writer);

			writer.Write("\r\n" +
			"</td></tr>\r\n");

		}




	}
}
