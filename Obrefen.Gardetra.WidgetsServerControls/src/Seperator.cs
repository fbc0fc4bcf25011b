using System.ComponentModel;

using System.Diagnostics.CodeAnalysis;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;


namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// The Seperator is a Widget that renders a sized spacer image inside a separator box.
	/// </summary>
	[ToolboxData("<{0}:Seperator runat=server></{0}:Seperator>")]
	[ParseChildren(false)]
	[DefaultProperty("Width")]
	public class Seperator : WidgetWithSkin
	{
		/// <summary>
		/// The {0} placeholder takes the ClientID.
		/// </summary>
		private const string HTML_START_COMMENT = "\r\n\r\n<!-- Seperator :  {0}\r\n\t ========= -->";

		///<summary>
		/// Width.
		///</summary>
		[
		Category("Appearance"), 
		Bindable(true),
		DefaultValue("100%"), 
		Description("Width.")
		]
		public virtual Unit Width
		{
			get 
			{
				// The value is kept as a string and parsed into a Unit on each read.
				object val = ViewState["Width"];

				if(val == null)
				{
					// The unset width is 100%, so by default the spacer image stretches across its
					// container.
					return new Unit("100%");
				}
				return new Unit((string)val);
			}
			
			set 
			{
				ViewState["Width"] = value.ToString();
			}
		}


		///<summary>
		/// Height.
		///</summary>
		[
		Category("Appearance"), 
		Bindable(true),
		DefaultValue("20px"), 
		Description("Height.")
		]
		public virtual Unit Height
		{
			get 
			{
				object val = ViewState["Height"];

				if(val == null)
				{
					// The unset height is 20 pixels, which matches DefaultValue("20px").
					return new Unit(20);
				}
				return new Unit((string)val);
			}
			
			set 
			{
				ViewState["Height"] = value.ToString();
			}
		}

		/// <summary>
		/// Child controls are not created nor are child controls persisted
		/// </summary>
		protected override ControlCollection CreateControlCollection()
		{
			return new EmptyControlCollection(this);
		}
 
		/// <summary>
		/// Render control to the output parameter specified.
		/// </summary>
		protected override void Render(HtmlTextWriter expandedwriter)
		{
			if (!Visible)
			{
				return;
			}

			// An existing CompressionWriter is reused; any other writer is wrapped in one.
			CompressionWriter writer = expandedwriter is CompressionWriter ? (CompressionWriter)expandedwriter : new CompressionWriter(expandedwriter);

			// Render Client Starting Script Block                
			if (HtmlComments)
			{
				writer.Write(HTML_START_COMMENT, this.ClientID);
			}

			RenderSeperator(writer);
		}

		private void RenderSeperator(HtmlTextWriter writer)
		{
writer.Write(@"
	<div id=");
writer.Write(this.ClientID);
writer.Write(@" class=""BndBoxSeperator""><img alt="""" src=""");
writer.Write(Internal_CommonImagePath);
writer.Write(@"spacer.gif"" width=""");
// The Unit is written in its string form, such as "100%" or "20px", directly as the image
// attribute.
writer.Write(Width);
writer.Write(@""" height=""");
writer.Write(Height);
writer.Write(@"""/></div>
");
		}
	}
}
