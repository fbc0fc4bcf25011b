/*
 * Renders one footnote as a table row whose cell carries the ClientID as its id and a CSS class
 * built from the note type, a disabled marker and a dark-region marker. Visible and Enabled each
 * combine a value kept in ViewState with an optional rights check. When RightsString is non-empty
 * and the Page implements IRightsInfo, rightsGranted decides, and RightsBehavior chooses whether a
 * denial hides the note (Remove) or disables it (Disable). The JavaScript_ methods build
 * client-side script that calls Label.Set or BoundBox.NoteText for this note's id, and return an
 * empty string when the note is not visible. The note holds no child controls and must sit
 * directly inside a BoundBox_Foot.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obrefen.Gardetra.WidgetsServerControls {
	//###############################################################################
	/// <summary>
	/// Displays the Footnote for the BoundBox_Foot widget.
	///
	/// This widget must be a child of a <see cref="Obrefen.Gardetra.WidgetsServerControls.BoundBox_Foot">BoundBox_Foot</see> widget
	/// in your HTML source file.
	/// </summary>
	//###############################################################################
    [
        ToolboxData("<{0}:BoundBox_Foot_Note runat=server></{0}:BoundBox_Foot_Note>"),
	    DesignerAttribute( typeof(BoundBox_Foot_NoteDesigner) ),
	    DefaultProperty("Text"),
		ParseChildren(false)
    ]
	public class BoundBox_Foot_Note : WidgetWithSkin_Text, IWidgetEnableByJavaScript, IWidgetTextChangeByJavaScript, IWidgetRightsAware {

		//###############################################################################
		#region Constructors
		//###############################################################################

		//===============================================================================
		/// <summary>
		/// Constructor.</summary>
		//===============================================================================
		public BoundBox_Foot_Note() { }

		//===============================================================================
		/// <summary>
		/// Constructor.</summary>
		//===============================================================================
		public BoundBox_Foot_Note( string text ) {
			// Goes through the inherited Text property, so the text is stored wherever the base
			// class keeps it.
			this.Text = text;
		}

		#endregion

		//###############################################################################
		#region Properties
		//###############################################################################

		//===============================================================================
		/// <summary>
		/// RightsString of the desired widget.</summary>
		//===============================================================================
		[
			Bindable(true),
			Category("Behavior"),
			DefaultValue(""),
			Description("The rights string passed to the rightsGranted function on the Page.")
		]
		public string RightsString {
			get {
				string s = (string)ViewState["RightsString"];
				// Unset gives an empty string, which makes Visible and Enabled skip the rights
				// check.
				return( (s != null) ? s : String.Empty );
			}
			set { ViewState["RightsString"] = value; }
		}

		//===============================================================================
		/// <summary>
		/// RightsBehavior (default = Disable)</summary>
		//===============================================================================
		[
			Bindable(true),
			Category("Behavior"),
			DefaultValue( RightsBehaviorType.Disable ),
			Description("The method of disabling the control when rights are not granted.")
		]
		public RightsBehaviorType RightsBehavior {
			get {
				Object o = ViewState["RightsBehavior"];
				// Unset means a denied right disables the note rather than removing it.
				return( (o == null) ? RightsBehaviorType.Disable : (RightsBehaviorType) o );
			}
			set { ViewState["RightsBehavior"] = value; }
		}

		//===============================================================================
		/// <summary>
		/// Note visibility on the Page.</summary>
		//===============================================================================
		[
			Bindable(true),
			Category("Behavior"),
			DefaultValue( true ),
			Description("Rendered on the Page {false, true}.")
		]
		public override bool Visible {
			// Starts from true and consults the page's rights only under the Remove behavior with
			// a non-empty RightsString. If the page does not implement IRightsInfo, the note stays
			// visible.
			get {
				bool initValue = true;
				if( RightsString != null && RightsString.Length > 0 && RightsBehavior == RightsBehaviorType.Remove ) {
					IRightsInfo info = Page as IRightsInfo;
					if( info != null )
						initValue = info.rightsGranted( RightsString, this );
				}

				Object b = ViewState["Visible"];
				// A stored false always hides. Any other stored value falls back to the rights
				// result, so a stored true cannot show a note whose right is denied. Stored true
				// with rights denied gives false, stored false with rights granted gives false,
				// and unset with rights granted gives true.
				return ( ( b == null ? initValue : (bool) b ) == false ) ? false : initValue;
			}
			set {
				// The value goes both into this control's own ViewState key, which the getter
				// reads, and into base.Visible.
				ViewState["Visible"] = value;
				base.Visible = value;
			}
		}

		//===============================================================================
		/// <summary>
		/// Enables/disables this widget (NOTE: this attribute overrides the
		/// Base.Widget.Enabled attribute!).</summary>
		//===============================================================================
		[
			Bindable(true),
			Category("Behavior"),
			DefaultValue(true),
			Description("Enabled or Disabled. {true, false}")
		]
		public virtual bool Enabled {
			get {
				bool initValue = true;
				// Mirrors Visible, but only the Disable behavior consults the rights here. Under
				// Remove, a denial hides the note and leaves it enabled.
				if( RightsString != null && RightsString.Length > 0 && RightsBehavior == RightsBehaviorType.Disable ) {
					IRightsInfo info = Page as IRightsInfo;
					if( info != null )
						initValue = info.rightsGranted( RightsString, this );
				}

				Object b = ViewState["Enabled"];
				// As with Visible, a stored true cannot override a denied right, and a stored
				// false always wins.
				return ( ( b == null ? initValue : (bool) b ) == false ) ? false : initValue;
			}

			set {
				// Only the ViewState key is written. The rights part of the getter is recomputed
				// on every read.
				ViewState["Enabled"] = value;
			}
		}

		//===============================================================================
		/// <summary>
		/// Type of note.</summary>
		//===============================================================================
		[
			Bindable(true),
			Description("Type of note. {smallReg, smallBold, tinyReg, tinyBold}"),
			Category("Appearance"),
			DefaultValue(NoteType.smallReg)
		]
		public virtual NoteType Type {
			get {
				object o = ViewState["Type"];
				// Unset gives smallReg. The enum member's name is written directly as the first
				// CSS class of the cell.
				return (o==null) ? NoteType.smallReg : (NoteType) o;
			}
			set { ViewState["Type"] = value; }
		}

		#endregion

		//###############################################################################
		#region Methods
		//###############################################################################

		//===============================================================================
		/// <summary>
		/// Creates an empty control collection, so this widget holds no child controls.</summary>
		//===============================================================================
		protected override ControlCollection CreateControlCollection() { return new EmptyControlCollection(this); }

		//===============================================================================
		/// <summary>
		/// Javascript function to enable this widget on the front end.</summary>
		//===============================================================================
		public virtual string JavaScript_setEnabled() {
			// When the note is not visible, Render writes no element with this id, so an empty
			// script is returned instead of one that would target a missing element.
			if( this.Visible )
				return( "Label.Set('"+ClientID+"','enable');" );
			return( String.Empty );
		}

		//===============================================================================
		/// <summary>
		/// Javascript function to disable this widget on the front end.</summary>
		//===============================================================================
		public virtual string JavaScript_setDisabled() {
			if( this.Visible )
				return( "Label.Set('"+ClientID+"','disable');" );
			return( String.Empty );
		}

		//===============================================================================
		/// <summary>
		/// Javascript function to set text on the front end.</summary>
		//===============================================================================
		public virtual string JavaScript_setText( string s ) {
			if( this.Visible ) {
				// The text is first passed through TranslateText, then JavaScript-string-encoded
				// so that quotes or backslashes in it cannot end the single-quoted literal early.
				string newText = TranslateText.getTranslation( this, s );
				return( "BoundBox.NoteText('" + ClientID + "','" + HttpUtility.JavaScriptStringEncode( newText ) + "');" );
			}
			return( String.Empty );
		}

		//===============================================================================
		/// <summary>
		/// Javascript function to set text on the front end.</summary>
		//===============================================================================
		public virtual string JavaScript_setTextFromJavascriptVariable( string varName ) {
			if( this.Visible ) {
				// The variable name is inserted unquoted, so the client evaluates it as an
				// expression and passes its value as the new text.
				return( "BoundBox.NoteText('" + ClientID + "'," + varName + ");" );
			}
			return( String.Empty );
		}

		//===============================================================================
		/// <summary>
		/// Handles rendering of the BoundBox_Foot_Note widget construct.</summary>
		//===============================================================================
		protected override void Render( HtmlTextWriter writer ) {
			// Invisible notes write nothing. The parent's RenderMyChildren also skips them, so no
			// empty row appears.
			if( !this.Visible )
				return;

			// The check precedes any output, since the row markup assumes it sits inside the
			// BoundBox_Foot's table.
			CheckParentsAndChildren();
			RenderItem( writer );
		}

		//===============================================================================
		/// <summary>
		/// Checks the parent and children.</summary>
		//===============================================================================
		private void CheckParentsAndChildren() {
			// BoundBox_Foot_Note must have the BoundBox_Foot as parent.
			if( !( Parent is BoundBox_Foot ) )
				throw new ApplicationException( "BoundBox_Foot_Note (" + ClientID + ") must have BoundBox_Foot parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ")." );
		}

		//===============================================================================
		/// <summary>
		/// Renders the TextClass attribute.</summary>
		//===============================================================================
		private void RenderTextClass( HtmlTextWriter writer ) {
			// Adds the disabled style whenever Enabled is false, whether from the stored value or
			// from a rights denial under Disable.
			if( !Enabled )
				writer.Write( " StyledLabelDisabled" );
		}

		//===============================================================================
		/// <summary>
		/// Renders a Item.</summary>
		//===============================================================================
		private void RenderItem( HtmlTextWriter writer ) {

			if( HtmlComments )
				writer.Write( "\r\n\t\t\t<!-- Note -->" );

			// A non-empty ToolTip adds mouseover and mouseout handlers to the cell. RenderTooltip
			// writes the argument that follows 'over' in the ToolTip.Act call.
			if( ToolTip.Length > 0 ) {
				writer.Write( "\r\n\t\t\t<tr><td\tonmouseover=\"ToolTip.Act('over',");
				RenderTooltip( writer );
				writer.Write( ")\"\r\n\t\t\t\t\tonmouseout=\"ToolTip.Act('out')\"\r\n\t\t\t\t\tid=\"" + ClientID + "\"" );
                // The class list is built from the Type name followed by optional markers, for
                // example "tinyBold StyledLabelDisabled BgDark".
                writer.Write(" class=\"" + Type );
                RenderTextClass( writer );
				// In a dark region the BgDark class is added after the disabled marker.
				if( this.InternalSettings_RegionDark ) writer.Write( " BgDark" );
                writer.Write("\"" );
                writer.Write(">");
				RenderText( writer );
				writer.Write( "\r\n\t\t\t</td></tr>\r\n" );
			}
			else {
				// Same cell and class list as the tooltip branch, but without mouse handlers.
				writer.Write( "\r\n\t\t\t<tr><td id=\"" + ClientID + "\" class=\"" + Type );
				RenderTextClass( writer );
				if( this.InternalSettings_RegionDark ) writer.Write( " BgDark" );
				writer.Write( "\">" );
				RenderText( writer );
				writer.Write( "</td></tr>\r\n" );
			}
		}

		#endregion

	}    // End of BoundBox_Foot_Note

}    // End of Obrefen.Gardetra.WidgetsServerControls
