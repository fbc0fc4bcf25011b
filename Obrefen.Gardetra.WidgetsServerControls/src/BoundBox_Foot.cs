/*
 * Renders the footnote section of a BoundBox as one table row: optional side spacer cells, a
 * note-background cell holding an inner table of the visible children, and an optional bottom
 * spacer row. Render checks that the parent is a BoundBox and then RenderFootnotes writes the row,
 * reading the parent's ClientID, BoxType and Width and letting the parent add attributes to the
 * row tag through RenderMaximizedDisplay. BoundBox_Foot_Note children write their own rows. Runs
 * of other visible children are grouped by RenderMyChildren into shared rows. MinimizeNotes and
 * FootNoteSpacer are kept in ViewState, so they survive postbacks.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obrefen.Gardetra.WidgetsServerControls {
	//###############################################################################
	/// <summary>
	/// Displays the footnotes of a BoundBox widget construct.
	///
	/// This widget must be a child of a <see cref="Obrefen.Gardetra.WidgetsServerControls.BoundBox">BoundBox</see> widget
	/// in your HTML source file.
	/// </summary>
	//###############################################################################
	[
		ToolboxData("<{0}:BoundBox_Foot runat=server></{0}:BoundBox_Foot>"),
		DesignerAttribute( typeof(BoundBox_FootDesigner) ),
		DefaultProperty("Text"),
		ParseChildren(false)
	]
	public class BoundBox_Foot : WidgetWithSkin, IWidgetFootNoteSpacer {

		//###############################################################################
		#region Properties
		//###############################################################################

		//===============================================================================
		/// <summary>
		/// Minimizes notes or object can be in shown all the time</summary>
		//===============================================================================
		[
			Bindable(true),
			Category("Behavior"),
			DefaultValue(true),
			Description("Minimize Notes when in minimized mode. {true, false}")
		]
		public virtual bool MinimizeNotes {
            // Unset or stored true both give true, so only an explicit false turns minimizing off;
            // this matches DefaultValue(true).
            get {
				object o;
				o = ViewState["MinimizeNotes"];
				if( o == null || (bool)o == true )
					return true;
				return false;
            }

            set {
				ViewState["MinimizeNotes"] = value;
            }
        }

		//===============================================================================
		/// <summary>
		/// Sets the size of the spacer at the bottom of the footnotes section.</summary>
		//===============================================================================
		[
			Bindable(true),
			Category("Appearance"),
			DefaultValue("10px"),
			Description("Space at bottom of Widget. (Default 10px)")
		]
		public virtual Unit FootNoteSpacer {
			get {
				object o = ViewState["FootNoteSpacer"];
				// The Unit is kept in ViewState as its string form and parsed back on each read.
				// An unset value yields 10px, the same as the declared default.
				return ( o == null ) ? Unit.Parse( "10px" ) : Unit.Parse( (string)o );
			}
			set {
				ViewState["FootNoteSpacer"] = value.ToString();
			}
		}

		//===============================================================================
		/// <summary>
		/// Handles Internal_HasNotes to see if there are any footnotes to display.</summary>
		//===============================================================================
		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual bool Internal_HasNotes {
            // The scan stops at the first visible child with a non-null ClientID. With no
            // children, or only hidden ones, the result is false and RenderFootnotes skips the
            // inner table entirely.
            get {
				bool HasNotes = false;
				if( HasControls() ) {
					int n = Controls.Count;
					for(int i = 0; i < n; i++) {
						if( Controls[i].ClientID != null && Controls[i].Visible ) {
							HasNotes = true;
							break;
						}
					}
				}
				return HasNotes;
            }
        }

		#endregion

		//###############################################################################
		#region Events
		//###############################################################################

		//===============================================================================
		/// <summary>
		/// Handles rendering of the BoundBox_Foot widget construct.</summary>
		//===============================================================================
		protected override void Render( HtmlTextWriter writer ) {
			// A hidden foot writes nothing at all, not even the surrounding row, so the box has no
			// notes row.
			if( !Visible )
				return;

			// The parent check runs before any markup is written, and the later casts of Parent to
			// BoundBox depend on it.
			CheckParentsAndChildren();
			RenderFootnotes( writer );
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
			// BoundBox_Foot must have the BoundBox construct as parent.
			if( !( Parent is BoundBox ) ) {
				throw new ApplicationException(
					"BoundBox_Foot (" +
						ClientID +
						") must have BoundBox parent. Currently has " +
						Parent.GetType() +
						" (" +
						Parent.ClientID +
						")."
				);
			}
		}

		//===============================================================================
		/// <summary>
		/// Renders the width.</summary>
		//===============================================================================
		private void RenderWidth( HtmlTextWriter writer ) {
			// The width attribute is taken from the parent BoundBox and left out when that width
			// is empty, so the inner table then sizes to its content.
			if( !( (BoundBox)Parent ).Width.IsEmpty ) {
				writer.Write( " width=\"" );
				writer.Write( ( (BoundBox)Parent ).Width );
				writer.Write( "\"" );
			}
		}

		//===============================================================================
		/// <summary>
		/// Renders my children.</summary>
		//===============================================================================
		void RenderMyChildren( HtmlTextWriter writer ) {
			// True while a wrapper row opened for non-note children is still open. For children
			// [Literal, Literal, Note, Literal], one row is opened before the first Literal and
			// holds both Literals. It is closed before the Note, which writes its own row. A new
			// row is opened for the last Literal and closed after the loop.
			bool UnstyledNoteFolder = false;
			if( HasControls() ) {
				int n = Controls.Count;
				for(int i = 0; i < n; i++) {
					if( Controls[i].Visible ) {
						// A note writes its own complete row, so any open wrapper row must be
						// closed first or the note's row would nest inside it.
						if( Controls[i] is BoundBox_Foot_Note ) {
							if(UnstyledNoteFolder) {
								writer.Write("</td></tr>");
								UnstyledNoteFolder = false;
							}
							Controls[i].RenderControl( writer );
						}
						else {
							if(!UnstyledNoteFolder) {
								writer.Write("\r\n\t\t\t<tr><td valign=\"top\">");
								UnstyledNoteFolder = true;
							}
							Controls[i].RenderControl( writer );
						}
					}
				}
			}
			// Closes the wrapper when the last visible child was not a note.
			if(UnstyledNoteFolder)
				writer.Write("</td></tr>");
		}

		//===============================================================================
		/// <summary>
		/// Renders the footnotes.</summary>
		//===============================================================================
		private void RenderFootnotes( HtmlTextWriter writer ) {

			// When minimizing, the row gets the id of the parent's ClientID plus "_N", for example
			// "Box1_N", followed by whatever attributes the parent writes before the tag is
			// closed.
			if( MinimizeNotes ) {
				writer.Write("\r\n\t<tr id=\"" );
				writer.Write( Parent.ClientID );
				writer.Write("_N\"" );
				( (BoundBox)Parent ).RenderMaximizedDisplay( writer );
				writer.Write(">" );
			}
			else {
				writer.Write("\r\n\t<tr>" );
			}

			// The 5px side spacer cells appear only when the box draws a surround, that is, for
			// any BoxType other than NoBox or UnderlineOnly.
			if(
					( (BoundBox)Parent ).BoxType != BoxSurroundType.NoBox &&
					( (BoundBox)Parent ).BoxType != BoxSurroundType.UnderlineOnly )
			{
				writer.Write("\r\n\t\t<td><img alt=\"\" src=\"" );
				writer.Write( Internal_CommonImagePath );
				writer.Write("spacer.gif\" width=\"5px\" height=\"5px\"/></td>" );
			}

			writer.Write("\r\n\t\t<td class=\"BndBoxNoteBg\">\r\n" );
			if( HtmlComments )
				writer.Write( "\r\n\t\t<!-- Notes Start -->\r\n" );
			// Without a visible child the note cell stays empty apart from the optional HTML
			// comments.
			if( Internal_HasNotes ) {
				writer.Write("\r\n\t\t\t<table" );
				RenderWidth( writer );
				writer.Write(" border=\"0\" cellpadding=\"2\" cellspacing=\"0\">\r\n" );
				RenderMyChildren(writer);
				// An empty FootNoteSpacer drops the bottom spacer row. Otherwise its string form,
				// such as 10px, becomes the image height.
				if( !FootNoteSpacer.IsEmpty ) {
					writer.Write("\r\n\t\t\t<tr><td><img alt=\"\" src=\"" );
					writer.Write( Internal_CommonImagePath );
					writer.Write("spacer.gif\" width=\"1px\" height=\"" );
					writer.Write( FootNoteSpacer );
					writer.Write("\"/></td></tr>" );
				}
				writer.Write("\r\n\t\t\t</table>\r\n" );
			}
			if( HtmlComments )
				writer.Write( "\r\n\t\t<!-- Notes End -->\r\n" );

			writer.Write("\r\n\t\t</td>" );

			// Same condition as the left spacer, so every row has a matching number of cells on
			// both sides.
			if(
					( (BoundBox)Parent ).BoxType != BoxSurroundType.NoBox &&
					( (BoundBox)Parent ).BoxType != BoxSurroundType.UnderlineOnly )
			{
				writer.Write("\r\n\t\t<td><img alt=\"\" src=\"" );
				writer.Write( Internal_CommonImagePath );
				writer.Write("spacer.gif\" width=\"5px\" height=\"5px\"/></td>" );
			}

			writer.Write("\r\n\t</tr>\r\n" );
		}

        #endregion

	}    // End of BoundBox_Foot

}    // End of Obrefen.Gardetra.WidgetsServerControls
