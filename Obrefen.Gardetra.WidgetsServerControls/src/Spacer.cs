using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;



namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// <Description>The spacer widget is used to space things nicely onscreen. 
	/// </Description>
	/// </summary>
	[ToolboxData("<{0}:Spacer runat=server></{0}:Spacer>")]
	[ParseChildren(false)]
	[DefaultProperty("Width")]
	public class Spacer : WidgetWithSkin
	{
		/// <summary>
		/// The width in either pixels or default to use a percentage with the '%' suffix.
		/// </summary>
		[
		Category("Appearance"),
		Bindable(true),
		DefaultValue("10px"),
		Description("Width.")
		]
		public virtual Unit Width
		{
			get 
			{
				// The value is kept as a string and parsed into a Unit on each read.
				object val = ViewState["Width"];

				if (val == null)
				{
					// The unset size is 10 pixels, which matches DefaultValue("10px").
					return new Unit(10);
				}

				return new Unit((string)val);
			}
			
			set 
			{
				ViewState["Width"] = value.ToString();
			}
		}


		/// <summary>
		/// The spacer height.
		/// </summary>
		[
		Category("Appearance"),
		Bindable(true),
		DefaultValue("10px"),
		Description("Height.")
		]
		public virtual Unit Height
		{
			get 
			{
				object val = ViewState["Height"];

				if (val == null)
				{
					// The unset height is 10 pixels, the same as the width.
					return new Unit(10);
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
				writer.Write("\r\n\r\n<!-- Spacer :  " + this.ClientID + "\r\n\t ====== -->");
			}

			RenderSpacer(writer);
		}

		private void RenderSpacer(HtmlTextWriter writer)
		{
			// The Units are concatenated in their string form, such as "10px" or "50%", into the
			// image's width and height attributes.
			writer.Write(@"
	<div id=" + this.ClientID + @"><img alt="""" src=""" + this.Internal_CommonImagePath + @"spacer.gif"" width=""" + this.Width + @""" height=""" + this.Height + @"""/></div>
");
		}
	}
}
