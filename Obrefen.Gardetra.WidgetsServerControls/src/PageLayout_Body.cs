/*
 * Renders a page body as one HTML table row whose single cell wraps the child controls. Render
 * first confirms that the parent is a PageLayout, because the width and height helpers cast Parent
 * to that type. It then writes the row, with optional HTML comment markers around it. The padding
 * flag is kept in ViewState, while the width and height are read from the parent.
 */
namespace Obrefen.Gardetra.WidgetsServerControls {
	using System ;
	using System.ComponentModel ;
	using System.Web ;
	using System.Web.UI ;
	using System.Web.UI.WebControls ;
	using System.Web.UI.WebControls.WebParts ;


	/// <summary>
	/// Used on PageLayout for Body HTML
	/// </summary>
	[
	ToolboxData("<{0}:PageLayout_Body runat=server></{0}:PageLayout_Body>"), 
	ParseChildren(false), 
	DefaultProperty("ID"), 
	Designer(typeof(PageLayout_BodyDesigner))
	]
	public class PageLayout_Body : Obrefen.Gardetra.WidgetsServerControls.WidgetWithSkin {
		#region Properties

		/// <summary>
		/// Whether Padding is enabled.
		/// </summary>
		[
		Category("Appearance"), 
		Bindable(true), 
		DefaultValue(true), 
		Description("Whether Padding is enabled.")
		]
		public virtual bool PaddingEnabled{
			get {
				object o = this.ViewState["PaddingEnabled"] ;
				// A missing ViewState entry counts as true, so padding stays on until it is set to
				// false.
				return((o == null)?true:(bool)o) ;
			}
			set {this.ViewState["PaddingEnabled"] = value ; }
		}//Property PaddingEnabled

		#endregion

		#region Render

		/// <summary>
		/// Writes the attribute only when the parent's Width is set. For example, a parent Width of
		/// 100% yields width="100%".
		/// </summary>
		private void RenderBodyWidth(HtmlTextWriter writer) {
			if(! ((PageLayout)this.Parent).Width.IsEmpty) {
				writer.Write(" width=\"") ;
				writer.Write(((PageLayout)this.Parent).Width) ;
				writer.Write("\"") ;
			}//if
		}//RenderBodyWidth


		private void RenderBodyHeight(HtmlTextWriter writer) {
			if(! ((PageLayout)this.Parent).Height.IsEmpty) {
				writer.Write(" height=\"") ;
				writer.Write(((PageLayout)this.Parent).Height) ;
				writer.Write("\"") ;
			}//if
		}//RenderBodyHeight


		/// <summary>
		/// Renders the control in HTML
		/// </summary>
		override protected void Render(HtmlTextWriter writer) {
			// Must run before RenderContent so that a wrong parent fails with a message naming
			// both IDs rather than a cast error.
			this.CheckParentsAndChildren() ;
			
			if(Obrefen.Gardetra.WidgetsServerControls.WidgetWithSkin.HtmlComments) {writer.Write("\r\n<!-- =======================\r\n\t [[[Layout]]] Body Start\r\n\t ======================= -->") ;}
			this.RenderContent(writer) ;
			if(Obrefen.Gardetra.WidgetsServerControls.WidgetWithSkin.HtmlComments) {writer.Write("\r\n<!-- =====================\r\n\t [[[Layout]]] Body End\r\n\t ===================== -->\r\n") ;}
	
		}//Render
		private void CheckParentsAndChildren() {
			if(! ((object)this.Parent is PageLayout)) {
				throw new ApplicationException(
					"PageLayout_Body (" + this.ClientID +
					") must have PageLayout parent. Currently has " + this.Parent.GetType() +
					" (" + this.Parent.ClientID + ")."
				) ;
			}//if
		}//CheckParentsAndChildren

		/// <summary>
		/// Renders the Main Content
		/// </summary>
		private void RenderContent(HtmlTextWriter writer) {
			// Emits only a table row with no enclosing table element.
			writer.Write("<tr><td") ;
			// Padding is applied through the bodyContent CSS class rather than an inline style.
			if(this.PaddingEnabled) {writer.Write(" class=\"bodyContent\"") ;}
			writer.Write(" valign=\"top\"") ;
			this.RenderBodyWidth(writer) ;
			this.RenderBodyHeight(writer) ;
			writer.Write(">") ;
			this.RenderChildren(writer) ;   //Child controls
			writer.Write("</td></tr>\r\n") ;
		}//RenderContent

		#endregion

	}//PageLayout_Body

}//Namespace
