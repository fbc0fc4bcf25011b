/*
 * Renders text with no child controls: nothing is written when the control is not visible,
 * otherwise the writer is wrapped in a CompressionWriter and passed to the inherited RenderText.
 * ToolTip and LocalizeToolTip are redeclared as private members whose getters return fixed values
 * and whose setters discard input.
 */
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// A Translatable Literal.
	/// </summary>
	[DefaultProperty("Text"), ToolboxData("<{0}:TransLiteral runat=server></{0}:TransLiteral>"), ParseChildren(false)]
	public class TransLiteral : WidgetWithSkin_Text
	{
		#region PropertyThatDontWork

		/// <summary>
		/// These attributes keep the member out of the property grid and out of generated markup.
		/// </summary>
		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		private new string ToolTip
		{
			get {return null;}
			set {}
		}

		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		private new bool LocalizeToolTip
		{
			get {return true;}
			set {}
		}

		#endregion

		//=================================== OVERRIDES ==================================================

		/// <summary>
		/// Make Sure We Dont Create Children Control Collection.
		/// </summary>
		protected override ControlCollection CreateControlCollection()
		{
			// An EmptyControlCollection rejects added children, so nested markup cannot become
			// child controls.
			return new EmptyControlCollection(this);
		}

		/// <summary>
		/// Render the Control.
		/// </summary>
		/// <param name="expandedwriter">The Writer.</param>
		protected override void Render(HtmlTextWriter expandedwriter)
		{
			if (this.Visible == false)
				return;

			// A writer that is already a CompressionWriter is reused rather than wrapped a second
			// time.
			CompressionWriter writer = (expandedwriter is CompressionWriter)?(CompressionWriter) expandedwriter:new CompressionWriter(expandedwriter);

			this.RenderText(writer);
		}
	}
}
