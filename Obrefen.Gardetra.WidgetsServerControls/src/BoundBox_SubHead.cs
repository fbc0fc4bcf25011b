//
//	BoundBox_SubHead.cs
//

using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// Renders a BoundBox's sub-heading by writing its child controls in place, optionally wrapped
	/// in HTML comment markers, after checking that its parent is a BoundBox.
	/// </summary>
	[
	DefaultProperty("Text"),
	ToolboxData("<{0}:BoundBox_SubHead runat=server></{0}:BoundBox_SubHead>"),
	Designer(typeof(BoundBox_SubHeadDesigner)),
	ParseChildren(false)
	]
	public class BoundBox_SubHead : WidgetWithSkin
	{
		/// <summary>
		/// Stored in ViewState and true when unset; it is not read here.
		/// </summary>
		[
		Bindable(true),
		Category("Behavior"),
		DefaultValue(true),
		Description("Minimize Sub Heading when in minimized mode. {true, false}")
		]
		public virtual bool MinimizeSubHead
		{
			get
			{
				object ob = ViewState["MinimizeSubHead"];
				return (ob == null) ? true : (bool)ob;
			}
			set { ViewState["MinimizeSubHead"] = value; }
		}
		
		
		
		/// <summary>
		/// A hidden sub-heading writes nothing, and the parent check runs only when it renders, so
		/// a wrong parent fails at render time.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			if (!Visible) return;

			CheckParentsAndChildren();
			RenderSubHead(writer);
		}
		
		
		
		private void CheckParentsAndChildren()
		{
			if (!(Parent is BoundBox))
			{
				throw new ApplicationException("BoundBox_SubHead (" + this.ClientID + ") must have BoundBox parent." +
				                               " Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
			}
		}
		

		private void RenderSubHead(HtmlTextWriter writer)
		{
			if (HtmlComments) writer.Write("<!-- Sub Head Start -->");
			RenderChildren(writer);
			if (HtmlComments) writer.Write("<!-- Sub Head End -->");
		}
	}
}
