using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace Obrefen.Gardetra.WidgetsServerControls {
	/// <summary>
	/// Container for tab content is the area just below the tabs.  Only should be placed in a TabSet Server Control, other parents will throw an exception.
	/// </summary>
	[ToolboxData("<{0}:TabSet_Body runat=server></{0}:TabSet_Body>")]
	[Designer(typeof(TabSet_BodyDesigner))]
	[DefaultProperty("Text"), System.Web.UI.ParseChildren(false)]
	public class TabSet_Body : WidgetWithSkin {

		protected override void Render( HtmlTextWriter writer ) {
			// An invisible body writes nothing and is never checked for a TabSet parent.
			if(!this.Visible) return;
			
			CheckParentsAndChildren();

			RenderBody(writer);
		}

		private void CheckParentsAndChildren() {
			// The parent is only checked at render time, so a misplaced body fails when the page
			// is drawn rather than when it is built.
			if(!(Parent is TabSet)) {
				throw new ApplicationException( "TabSet (" + this.ClientID + ") must have " + "TabSet. Currently has " + Parent.GetType() + " (" + this.Parent.ClientID + ")." );
			}
		}

		private void RenderBody(HtmlTextWriter writer) {
			RenderChildren(writer);
		}

	}


	 
}
