/*
 * Groups child controls as a sub heading inside a LeftNavPanel. Rendering checks that the direct
 * parent is a LeftNavPanel, then writes the children, optionally wrapped in HTML comment markers.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Web.UI.Design;
using System.Design;

namespace Obrefen.Gardetra.WidgetsServerControls
{	
	[DesignerAttribute(typeof(LeftNavPanel_SubHeadDesigner))]
	[ParseChildrenAttribute(false)]
	[ToolboxDataAttribute("<{0}:LeftNavPanel_SubHead runat=server></{0}:LeftNavPanel_SubHead>")]
	[DefaultProperty("Text")]
	public class LeftNavPanel_SubHead : WidgetWithSkin
	{
		#region Public Properties

		[Category("Behavior")]
		[DescriptionAttribute("Minimize Sub Heading when in minimized mode. {true, false}")]
		[DefaultValue(true)]
		[Bindable(true)]
		public virtual bool MinimizeSubHead
		{
			get
			{
				object o = ViewState["MinimizeSubHead"];
				// An unset ViewState entry reads as true, matching DefaultValue(true).
				return ((o == null) || (bool) o);
			}
		
			set
			{
				ViewState["MinimizeSubHead"] = value;
			}
		}
		
		#endregion 

		#region Overrides

		protected override void Render (HtmlTextWriter writer)
		{
			if(!this.Visible) return;
			// Throws an ApplicationException naming both ids when the parent is not a
			// LeftNavPanel. Unlike LeftNavPanel_Item, this check has no design-mode skip.
			CheckParentsAndChildren();
			RenderSubHead(writer);
		}

		#endregion
		
		private void CheckParentsAndChildren()
		{
			if(!(Parent is LeftNavPanel)) throw new System.ApplicationException("LeftNavPanel_SubHead (" + this.ClientID + ") must have LeftNavPanel parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
		}
		
		private void RenderSubHead(HtmlTextWriter writer)
		{
			// The start and end markers are written only when HtmlComments is true.
			if(HtmlComments) writer.Write("<!-- Sub Head Start -->");
			RenderChildren(writer);
			if(HtmlComments) writer.Write("<!-- Sub Head End -->");
		}
	}
}
