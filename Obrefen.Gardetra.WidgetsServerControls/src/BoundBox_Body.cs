using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obrefen.Gardetra.WidgetsServerControls {
	//###############################################################################
	/// <summary>
	/// Displays the body of a BoundBox widget construct.
	///
	/// This widget must be a child of a <see cref="Obrefen.Gardetra.WidgetsServerControls.BoundBox">BoundBox</see> widget
	/// in your HTML source file.
	/// </summary>
	//###############################################################################
	[
		ToolboxData("<{0}:BoundBox_Body runat=server></{0}:BoundBox_Body>"),
		DesignerAttribute(typeof(BoundBox_BodyDesigner)),
		DefaultProperty("Text"),
		ParseChildren(false)
	]
	public class BoundBox_Body : WidgetWithSkin {

		//###############################################################################
		#region Events
		//###############################################################################

		//===============================================================================
		/// <summary>
		/// Handles rendering of the BoundBox_Body widget.</summary>
		//===============================================================================
		protected override void Render( HtmlTextWriter writer ) {
			// A hidden body writes nothing and skips the parent check, so a hidden body in the
			// wrong place raises no error.
			if( !Visible )
				return;

			// The parent check runs before any output, so a body in the wrong place throws instead
			// of writing partial markup.
			CheckParentsAndChildren();
			RenderBox( writer );
		}

		#endregion

		//###############################################################################
		#region Methods
		//###############################################################################

		//===============================================================================
		/// <summary>
		/// Checks the parent and children.</summary>
		//===============================================================================
		private void CheckParentsAndChildren() {
			// BoundBoxBody must have the BoundBox construct as parent.
			if( !( Parent is BoundBox ) )
				throw new ApplicationException( "BoundBox_Body (" + ClientID + ") must have BoundBox parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ")." );
		}

		//===============================================================================
		/// <summary>
		/// Renders the box.</summary>
		//===============================================================================
		private void RenderBox( HtmlTextWriter writer ) {
			if( HtmlComments )
				writer.Write( "<!-- Content Start -->" );

			// Child controls are written as they are, with no wrapper element. The HTML comment
			// markers around them appear only when HtmlComments is set.
			RenderChildren( writer );

			if( HtmlComments )
				writer.Write( "<!-- Content End -->" );
		}

		#endregion

	}    // End of BoundBox_Body

}    // End of Obrefen.Gardetra.WidgetsServerControls
