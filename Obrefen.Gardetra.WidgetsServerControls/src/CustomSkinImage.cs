using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// Image. This control uses the WidgetWithSkin ViewState Path because it stores the 
	/// alternative image. The IconImage uses a different path because it does not store
	/// history and does not need an external storage mechanism.
	/// </summary>

	[ 
		DefaultProperty("ImageName"), 
		ToolboxData("<{0}:CustomSkinImage runat=server></{0}:CustomSkinImage>")
	]
	[ ParseChildren(false) ]
	public class CustomSkinImage : WidgetWithSkin_Text
	{
		/*
		 * CustomSkinImage does not allow an external Text. 
		 */
		//.....................................................................
		/*
		 * <para>Overrides the viewstate option saving the string. This must be hidden so that users cannot override
		 * it with the 'Text' property.</para>
		 */
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		private string Text
		{
			// Inside this class, Text always reads null and writes are dropped; the image has no
			// caption.
			get { return null; }
			set { }
		}
		
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		private bool HtmlEncodeText
		{
			get { return true; }
			set { }
		}
		
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		private bool LocalizeText
		{
			get { return true; }
			set { }
		}

		//.....................................................................
		/*
		 * <para>The name of the Image, excluding the path.</para>
		 */
		[
			Bindable(true), 
			Category("Appearance"), 
			DefaultValue("spacer"),
			Description("Image Name, excluding Path.")
		]
		public virtual string ImageName
		{
			get 
			{
				string s = (string)ViewState["ImageName"];
				// An unset name falls back to "spacer".
				return s == null ? "spacer" : s;
			}

			set { ViewState["ImageName"] = value; }
		}

		//.....................................................................
		/*
		 * <para>The width of the control.</para>
		 */
		[
			Bindable(true), 
			Category("Appearance"), 
			DefaultValue(""),
			Description("Width of the Control.")
		]
		public virtual Unit Width 
		{
			get { 
				object o = ViewState["Width"]; 
				// Stored as a string and parsed back; an empty unit writes no width attribute.
				return  ( o == null) ? Unit.Empty : new Unit((string)o);
			}
			set { ViewState["Width"] = value.ToString(); }
		}

		//.....................................................................
		/*
		 * <para>The height of the control.</para>
		 */
		[
			Bindable(true), 
			Category("Appearance"), 
			DefaultValue(""),
			Description("Minimum Height. 0=No Height.")
		]
		public virtual Unit Height 
		{
			get { 
				object o = ViewState["Height"]; 
				return  ( o == null) ? Unit.Empty : new Unit((string)o);
			}
			set { ViewState["Height"] = value.ToString(); }
		}
		#region()
		//.....................................................................
		/*
		 * <para>Restrict the user from adding children to controls below.</para>
		 */
		protected override System.Web.UI.ControlCollection CreateControlCollection ()
		{
			return new EmptyControlCollection (this);
		}
		#endregion()

		#region( RenderXXX )
		//.....................................................................
		/*
		 * <para>Render.</para>
		 */
		protected override void Render (HtmlTextWriter expandedwriter)
		{
			if( ! Visible ) return;

			CompressionWriter writer;
			// An existing CompressionWriter is reused rather than wrapped again.
			writer = (expandedwriter is CompressionWriter) ? 
								(CompressionWriter)expandedwriter :
								new CompressionWriter(expandedwriter);

			RenderItem(writer);
		}

		private		void			RenderWidth(HtmlTextWriter writer)
		{
			if(!Width.IsEmpty)
			{
				writer.Write(" width=\"" + Width + "\"");			
			}
		}

		private		void			RenderHeight(HtmlTextWriter writer)
		{
			if(!Height.IsEmpty)
			{
				writer.Write(" height=\"" + Height + "\"");			
			}
		}

		private void RenderItem(HtmlTextWriter writer)
		{
			// Draw nothing, but do not cause an exception, and create a "not found" error in IIS
			string path = Internal_CustomSkinImagePath;
			if(path==null) return;

			// border is needed - because of Text alignment.
			writer.Write("<img id=" + ClientID + " alt=\"\" src=\"" + path + "" + HttpUtility.HtmlAttributeEncode(ImageName) + "\"");
			RenderWidth(writer);
			RenderHeight(writer);
			RenderTooltipTitle(writer);
			writer.Write(" border=\"0\"/>");
		}
		#endregion( RenderXXX )
	}
}
