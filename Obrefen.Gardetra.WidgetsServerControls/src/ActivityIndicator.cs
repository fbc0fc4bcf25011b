/*
 * Renders a busy indicator as one img tag whose file and size depend on the Type property, which
 * is kept in ViewState with VistaLarge as the default. Render returns early when the control is
 * hidden. Otherwise it writes through a CompressionWriter, wrapping the given writer only when it
 * is not one already. When ActionBox.HtmlComments is set, it brackets the tag with start and end
 * HTML comments that carry the ClientID. The control refuses child controls, so the image is its
 * only output.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// Animated Gif indicating that the form is submitting.
	/// </summary>

	[ 
		DefaultProperty("Type"),
		ToolboxData("<{0}:ActivityIndicator runat=server></{0}:ActivityIndicator>")
	]
	[ ParseChildren(false) ]
	public class ActivityIndicator : WidgetWithSkin
	{
		//.....................................................................
		/*
		 * Type of Indicator.
		 */
		[
			Category("Appearance"), 
			DefaultValue(BusyIndicatorType.VistaLarge),
			Description("Type of Indicator. {Standard, Small, GearLarge, GearSmall, GearLargeDouble, GearSmallDouble, ClockSmall, ClockLarge, ClockFadeSmall, ClockFadeLarge, VistaSmall, VistaLarge}")
		]
		public virtual BusyIndicatorType Type
		{
			get 
			{
				object o = ViewState["Type"];
				// When unset, this uses VistaLarge, the same image as the default branch of
				// Render.
				return (o == null) ? BusyIndicatorType.VistaLarge : (BusyIndicatorType)o;
			}

			// The setter only stores the value; the new image appears at the next Render.
			set { ViewState["Type"] = value; }
		}
		#region()
		//.....................................................................
		/*
		 * <para>Restrict the user from adding children to controls below.</para>
		 */
		protected override System.Web.UI.ControlCollection CreateControlCollection ()
		{
			// Adding any child throws, so markup placed inside the tag cannot add content next to
			// the image.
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
			// The check comes before any write, so a hidden indicator leaves no trace in the page,
			// not even the HTML comments.
			if( ! Visible ) return;

			CompressionWriter writer;
			// An existing CompressionWriter is reused rather than wrapped a second time.
			writer = (expandedwriter is CompressionWriter) ? 
								(CompressionWriter)expandedwriter :
								new CompressionWriter(expandedwriter);


			// The start comment here and the end comment below use the same flag, so they are
			// written as a pair around each indicator.
			if(ActionBox.HtmlComments)
			{
				writer.Write("\r\n\r\n<!-- Activity Indicator Start :\t ");
				writer.Write( ClientID + "\r\n\t ======================== -->");
			}

			// Each type maps to one fixed image, with width and height matching the size in its
			// file name. For example, BusyIndicator_58x32.gif is written at 58px by 32px.
			switch(Type)
			{
				// Standard and Small are both 18px high; their widths of 200 and 100 are the
				// numbers in their file names.
				case BusyIndicatorType.Standard:
					// Internal_ImagePath is joined to the file name with no separator added
					// between them.
					writer.Write("\r\n\t<img id=" + ClientID + " alt=\"\" src=\"" + Internal_ImagePath + "ActivityIndicator_200.gif\" width=\"200px\" height=\"18px\"/>");
					break;
				case BusyIndicatorType.Small:
					writer.Write("\r\n\t<img id=" + ClientID + " alt=\"\" src=\"" + Internal_ImagePath + "ActivityIndicator_100.gif\" width=\"100px\" height=\"18px\"/>");
					break;
				case BusyIndicatorType.GearLarge:
					writer.Write("\r\n\t<img id=" + ClientID + " alt=\"\" src=\"" + Internal_ImagePath + "BusyIndicator_32x32.gif\" width=\"32px\" height=\"32px\"/>");
					break;
				case BusyIndicatorType.GearSmall:
					writer.Write("\r\n\t<img id=" + ClientID + " alt=\"\" src=\"" + Internal_ImagePath + "BusyIndicator_16x16.gif\" width=\"16px\" height=\"16px\"/>");
					break;
				case BusyIndicatorType.GearLargeDouble:
					writer.Write("\r\n\t<img id=" + ClientID + " alt=\"\" src=\"" + Internal_ImagePath + "BusyIndicator_58x32.gif\" width=\"58px\" height=\"32px\"/>");
					break;
				case BusyIndicatorType.GearSmallDouble:
					writer.Write("\r\n\t<img id=" + ClientID + " alt=\"\" src=\"" + Internal_ImagePath + "BusyIndicator_29x16.gif\" width=\"29px\" height=\"16px\"/>");
					break;
				case BusyIndicatorType.ClockSmall:
					writer.Write("\r\n\t<img id=" + ClientID + " alt=\"\" src=\"" + Internal_ImagePath + "BusyClock16.gif\" width=\"16px\" height=\"16px\"/>");
					break;
				case BusyIndicatorType.ClockLarge:
					writer.Write("\r\n\t<img id=" + ClientID + " alt=\"\" src=\"" + Internal_ImagePath + "BusyClock32.gif\" width=\"32px\" height=\"32px\"/>");
					break;
				case BusyIndicatorType.ClockFadeSmall:
					writer.Write("\r\n\t<img id=" + ClientID + " alt=\"\" src=\"" + Internal_ImagePath + "BusyClockFade16.gif\" width=\"16px\" height=\"16px\"/>");
					break;
				case BusyIndicatorType.ClockFadeLarge:
					writer.Write("\r\n\t<img id=" + ClientID + " alt=\"\" src=\"" + Internal_ImagePath + "BusyClockFade32.gif\" width=\"32px\" height=\"32px\"/>");
					break;
				case BusyIndicatorType.VistaSmall:
					writer.Write("\r\n\t<img id=" + ClientID + " alt=\"\" src=\"" + Internal_ImagePath + "BusyVista16.gif\" width=\"16px\" height=\"16px\"/>");
					break;
				// This case writes the same tag as the default branch. To change the fallback
				// image, edit both places and the Type getter's default so they still agree.
				case BusyIndicatorType.VistaLarge:
					writer.Write("\r\n\t<img id=" + ClientID + " alt=\"\" src=\"" + Internal_ImagePath + "BusyVista32.gif\" width=\"32px\" height=\"32px\"/>");
					break;
				// Any value outside the listed members, such as an integer cast to the enum, falls
				// back to the VistaLarge image.
				default:
					writer.Write("\r\n\t<img id=" + ClientID + " alt=\"\" src=\"" + Internal_ImagePath + "BusyVista32.gif\" width=\"32px\" height=\"32px\"/>");
					break;
			}
			// The end comment again carries the ClientID, so the start and end of one indicator
			// can be matched in the page source.
			if(ActionBox.HtmlComments)
			{
				writer.Write("\r\n<!-- Activity Indicator End :  ");
				writer.Write( ClientID + "\r\n\t ================== -->\r\n\r\n");
			}
		}
		#endregion( RenderXXX )
	}
}
