/*
 * Renders its child controls inside an absolutely positioned div placed at the Left and Top
 * offsets with z-index 1, after checking that its parent is a PageLayout. Both offsets are kept in
 * view state as strings and parsed back into Unit values on read. Nothing is written while the
 * control is hidden, and optional HTML comments bracket the output.
 */
namespace Obrefen.Gardetra.WidgetsServerControls {
	using System;
	using System.ComponentModel;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Resources;
	[
	Designer(typeof(PageLayout_WatermarkDesigner)),
	DefaultProperty("Text"),
	ToolboxData("<{0}:PageLayout_Watermark runat=server></{0}:PageLayout_Watermark>"),
	ParseChildren(false),
	]
	public class PageLayout_Watermark : WidgetWithSkin {
		
		// ********************
		// * Attributes START *
		// ********************

		[
		Category("Appearance"),
		DefaultValue("0px"),
		Description("Left Position of Watermark."),
		Bindable(true)
		]
		public virtual Unit Left {
			get { 
				// Stored as the Unit's string form and parsed again on each read; with nothing
				// stored the getter returns Unit.Empty.
				object o = ViewState["Left"];
				if (o == null)
					return Unit.Empty;
				else
					return new Unit((string)o);
			}
			set { ViewState["Left"] = value.ToString(); }
		}

		[
		Category("Appearance"),
		DefaultValue("0px"),
		Description("Top Position of Watermark."),
		Bindable(true)
		]
		public virtual Unit Top {
			get { 
				object o = ViewState["Top"];
				if (o == null)
					return Unit.Empty;
				else
					return new Unit((string)o);
			}
			set { ViewState["Top"] = value.ToString(); }
		}

		//******************
		//* Attributes END *
		//******************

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
							"<!-- ============================\r\n\t" + 
							" [[[Layout]]] Watermark Start\r\n\t" +
							" ============================ -->");
			}
			
			RenderContent(writer);

			if (HtmlComments) {
				writer.Write("\r\n" +
							"<!-- ==========================\r\n\t" +
							" [[[Layout]]] Watermark End\r\n\t" +
							" ========================== -->\r\n");
			}

		}

		private void CheckParentsAndChildren() {
			if (!(Parent is PageLayout)) {
				throw new ApplicationException("PageLayout_Watermark (" + this.ClientID + ") must have PageLayout parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
			} 
		}
		

		private void RenderContent(HtmlTextWriter writer) {
			// Left and Top go through their string form straight into the inline style; for
			// example Left 20px and Top 5px give left:20px; top:5px.
			writer.Write("\r\n" +
			"<div style=\"position:absolute; left:" + this.Left + "; top:" + this.Top + "; z-index:1\">\r\n");

			RenderChildren(writer);

			writer.Write("\r\n" +
			"</div>\r\n");

		}




	}
}
