using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.XPath;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// Widget Server Control : WidgetsHeader
	/// </summary>
	[
	DefaultProperty("Skin"), 
	ToolboxData("<{0}:WidgetsHeader runat=server></{0}:WidgetsHeader>"),
	Designer(typeof(WidgetsHeaderDesigner)),
	ParseChildren(false)
	]
	public class WidgetsHeader : WidgetWithSkin
	{

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		private PageRegionType PageRegion
		{
			// Always Auto; assignments are ignored.
			get { return PageRegionType.Auto; }
			set { return; }
		}

		/// <summary>
		/// This method creates an EmptyControlCollection to operate.
		/// </summary>
		protected override ControlCollection CreateControlCollection()
		{
			// An EmptyControlCollection means this control takes no child controls.
			return new EmptyControlCollection(this);
		}

		/// <summary>
		/// This property has been deprecated.
		/// </summary>
		[
		Category("Behavior"),
		Description("This widget has been deprecated. Do not use."),
		Bindable(true),
		DefaultValue("")
		]
		public virtual string ThisWidgetHasBeenDeprecated
		{
			// Always empty and assignments are ignored; the property exists so markup that sets it
			// still parses.
			get { return ""; }
			set { return; }
		}


		/// <summary>
		/// Render this control to the output parameter specified.
		/// </summary>
		/// <param name="expandedwriter"> The HTML writer to write out to </param>
		protected override void Render(HtmlTextWriter expandedwriter)
		{
			if (this.Visible == false)
				return;
			CompressionWriter writer = (expandedwriter is CompressionWriter) ? (CompressionWriter)expandedwriter : new CompressionWriter(expandedwriter);
			// The control renders only this comment, whatever its properties hold.
			writer.Write("\r\n<!-- The WidgetsHeader Control is deprecated. -->\r\n");
		}
	}
}
