/*
 * Renders a horizontal progress bar as a one-row HTML table of image cells whose widths add up to
 * the control's pixel Width. PercentComplete, Width and ShowPercentage are kept in ViewState and
 * are defaulted or clamped on every read, so a stored out-of-range value never reaches the layout.
 * Render turns the percentage into a filled and a remaining pixel width, then picks one of five
 * table layouts. Fixed end images serve the nearly empty and nearly full cases, and two stretched
 * fill cells around a centre piece serve the rest. Each layout can end with a spacer cell and the
 * percentage text, and the whole output can be wrapped in HTML comments carrying the ClientID.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;


namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// The ProgressIndicator is a Widget that displays percentage complete.
	/// </summary>
	[ToolboxData("<{0}:ProgressIndicator runat=server></{0}:ProgressIndicator>")]
	[ParseChildren(false)]
	[DefaultProperty("PercentComplete")]
	public class ProgressIndicator : WidgetWithSkin

	{
		/// <summary>
		/// Both templates take the ClientID as their only format argument; Render writes one before
		/// the table and one after it.
		/// </summary>
		private const string HTML_START_COMMENT = "\r\n\r\n<!-- Progress Indicator Start :\t {0}\r\n\t ======================== -->";
		private const string HTML_END_COMMENT = "\r\n<!-- Progress Indicator End :  {0}\r\n\t ================== -->\r\n\r\n";


		/// <summary>
		/// Gets/sets the Percent complete, within the range 0 to 100.
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue(0),
		Description("Percentage complete.")
		]
		public virtual int PercentComplete
		{
			get
			{
				// A missing entry means the declared default of 0.
				object val = ViewState["PercentComplete"];
				if (val == null)
				{
					return 0;
				}
				else
				{
					// The value is stored unclamped and clamped only here, so a stored 150 reads
					// as 100 and -5 reads as 0.
					int result = (int)val;
					if (result < 0)
					{
						return 0;
					}
					else if (result > 100)
					{
						return 100;
					}
					return result;
				}
			}
			set
			{
				ViewState["PercentComplete"] = value;
			}
		}

		/// <summary>
		/// The width of the Progress Indicator component in pixels.
		/// </summary>
		[
		Category("Appearance"), 
		DefaultValue("200px"), 
		Description("Width of Indicator in Pixels. Value cannot be less than 24 pixels.")
		]
		public virtual Unit Width
		{
			get
			{
				object val = ViewState["Width"];
				if (val == null)
				{
					return new Unit(200);
				}
				else
				{
					// The width is kept in its string form and parsed on each read; a missing
					// entry gives 200 pixels. Anything under 24 reads as 24, the pixels the
					// layouts spend on fixed end images, so the fill width computed in Render
					// stays at zero or more.
					Unit u = new Unit((string)val);
					if (u.Value < 24.0)
					{
						return new Unit(24);
					}
					return u;
				}
			}

			set
			{
				ViewState["Width"] = value.ToString();

				// The check reads back through the getter, so it tests the parsed form of the
				// value just stored.
				if (this.Width.Type != UnitType.Pixel)
				{
					throw new System.ApplicationException("Width of ProgressIndicator (" + ClientID + ") must be in Pixels.");
				}
			}
		}

		/// <summary>
		/// Gets/sets  the {true, false} ShowPercentage flag. 
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue(true),
		Bindable(true),
		Description("Show Percentage after Indicator {true, false}")
		]
		public virtual bool ShowPercentage
		{
			get
			{
				object val = ViewState["ShowPercentage"];
				// An unset flag counts as true, matching the declared default.
				return ((val == null) || (bool)val);
			}
			set
			{
				ViewState["ShowPercentage"] = value;
			}
		}

		/// <summary>
		/// Child controls are not created nor are child controls persisted
		/// </summary>
		protected override ControlCollection CreateControlCollection()
		{
			// An EmptyControlCollection rejects added children, so content inside the tag cannot
			// add child controls to this widget.
			return new EmptyControlCollection(this);
		}
 
		/// <summary>
		/// Render control to the output parameter specified.
		/// </summary>
		protected override void Render(HtmlTextWriter expandedwriter)
		{
			// An invisible control writes nothing, not even the HTML comments.
			if (!Visible)
			{
				return;
			}

			// An existing CompressionWriter is reused rather than wrapped a second time.
			CompressionWriter writer = expandedwriter is CompressionWriter ? (CompressionWriter)expandedwriter : new CompressionWriter(expandedwriter);

			// Render Client Starting Script Block                
			if (HtmlComments)
			{
				writer.Write(HTML_START_COMMENT, this.ClientID);
			}

			// Calculate the size of the bar, the remainder bar and the text size
			int leftWidth = (PercentComplete * (int)this.Width.Value) / 100;
			// The filled share from the line above is truncated by integer division, and the
			// remainder takes the rest, so the two always sum to Width; at Width 200 and 50% both
			// are 100.
			int rightWidth = (int)this.Width.Value - leftWidth;
			// The stretched cell's width in the fixed-end layouts, each of which spends 24 pixels
			// on end images; a Width of 200 gives 176.
			int fillWidth = (int)this.Width.Value - 24;
			// These two values are used only by the variable layout. That layout spends 16 pixels
			// on the left cap plus centre piece and 8 on the right cap; at 200 and 50% they are 84
			// and 92, and 8+84+8+92+8 = 200.
			int leftFillWidth = leftWidth - 16;
			int rightFillWidth = rightWidth - 8;

			// In the nearly empty case the filled part is too short for the variable layout, so a
			// 16px left image is chosen in two-pixel steps; 5% of 200 is 10 pixels, which selects
			// index 5, and 0 pixels selects index 0.
			if (leftWidth <= 16)
			{
				switch (leftWidth)
				{
					case 0:
						this.Render0_7Indicator(writer, 0, fillWidth);
						break;
					case 1:
					case 2:
						this.Render0_7Indicator(writer, 1, fillWidth);
						break;
					case 3:
					case 4:
						this.Render0_7Indicator(writer, 2, fillWidth);
						break;
					case 5:
					case 6:
						this.Render0_7Indicator(writer, 3, fillWidth);
						break;
					case 7:
					case 8:
						this.Render0_7Indicator(writer, 4, fillWidth);
						break;
					case 9:
					case 10:
						this.Render0_7Indicator(writer, 5, fillWidth);
						break;
					case 11:
					case 12:
						this.Render0_7Indicator(writer, 6, fillWidth);
						break;
					case 13:
					case 14:
						this.Render0_7Indicator(writer, 7, fillWidth);
						break;
					case 15:
					case 16:
						// For 15 or 16 filled pixels, the left cap and centre piece stand in for
						// the filled part.
						this.Render8Indicator(writer, fillWidth);
						break;
				}
			}
			else if (rightWidth <= 8)
			{
				// Here leftWidth is above 16 and the remaining 0 to 8 pixels pick a right-end
				// image. For example, 97% of 200 leaves 6 pixels, which selects image 97. The
				// image number follows the remaining pixels, not the percentage, while the text
				// still shows PercentComplete.
				switch (rightWidth)
				{
					case 7:
					case 8:
						this.Render96Indicator(writer, fillWidth);
						break;
					case 5:
					case 6:
						this.Render97_100Indicator(writer, 97, fillWidth);
						break;
					case 3:
					case 4:
						this.Render97_100Indicator(writer, 98, fillWidth);
						break;
					case 1:
					case 2:
						this.Render97_100Indicator(writer, 99, fillWidth);
						break;
					case 0:
						this.Render97_100Indicator(writer, 100, fillWidth);
						break;
				}
			}
			else
			{
				// Reached only with leftWidth above 16 and rightWidth above 8, so both fill widths
				// are at least 1.
				this.RenderVariableIndicator(writer, leftFillWidth, rightFillWidth);
			}
			
			// Render Client Closing Script Block                
			if (HtmlComments)
			{
				writer.Write(HTML_END_COMMENT, this.ClientID);
			}
		}

		/// <summary>
		/// A 16px left image picked by index, then a stretched cell of width pixels and an 8px
		/// right cap, giving 16 + width + 8 = Width. The id attribute is written without quotes.
		/// </summary>
		private void Render0_7Indicator(HtmlTextWriter writer, int index, int width)
		{
writer.Write(@"
<table id=");
writer.Write(ClientID);
writer.Write(@" border=""0"" cellspacing=""0"" cellpadding=""0"">
	<tr>
		<td width=""16px""><img alt="""" src=""");
writer.Write(Internal_ImagePath);
writer.Write("Progress_L_");
writer.Write(index);
writer.Write(@".gif"" width=""16px"" height=""18px""/></td>
		<td width=""");
writer.Write(width);
writer.Write(@"""><img alt="""" src=""");
writer.Write(Internal_ImagePath);
writer.Write("Progress_R_Fill.gif\" width=\"");
writer.Write(width);
writer.Write(@""" height=""18px""/></td>
		<td width=""8px""><img alt="""" src=""");
writer.Write(Internal_ImagePath);
writer.Write("Progress_R.gif\" width=\"8px\" height=\"18px\"/></td>");
			
			// The text shows the clamped PercentComplete after a 6px spacer image.
			if (ShowPercentage)
			{
writer.Write(@"
		<td width=""8px""><img alt="""" src=""");
writer.Write(Internal_CommonImagePath);
writer.Write(@"spacer.gif"" width=""6px"" height=""6px""/></td>
		<td width=""8px"" class=""bodyBold"">");
writer.Write(PercentComplete);
writer.Write("%</td>");
			}

writer.Write(@"
	</tr>
</table>");
		}

		/// <summary>
		/// An 8px left cap and an 8px centre piece, then the stretched unfilled cell and the 8px
		/// right cap, totalling Width.
		/// </summary>
		private void Render8Indicator(HtmlTextWriter writer, int width)
		{
writer.Write(@"
<table id=");
writer.Write(ClientID);
writer.Write(@" border=""0"" cellspacing=""0"" cellpadding=""0"">
	<tr>
		<td width=""8px""><img alt="""" src=""");
writer.Write(Internal_ImagePath);
writer.Write(@"Progress_L.gif"" width=""8px"" height=""18px""/></td>
		<td width=""8px""><img alt="""" src=""");
writer.Write(Internal_ImagePath);
writer.Write(@"Progress_C.gif"" width=""8px"" height=""18px""/></td>
		<td width=""");
writer.Write(width);
writer.Write(@"""><img alt="""" src=""");
writer.Write(Internal_ImagePath);
writer.Write(@"Progress_R_Fill.gif"" width=""");
writer.Write(width);
writer.Write(@""" height=""18px""/></td>
		<td width=""8px""><img alt="""" src=""");
writer.Write(Internal_ImagePath);
writer.Write(@"Progress_R.gif"" width=""8px"" height=""18px""/></td>");
			
			if (ShowPercentage)
			{
writer.Write(@"
		<td width=""8px""><img alt="""" src=""");
writer.Write(Internal_CommonImagePath);
writer.Write(@"spacer.gif"" width=""6px"" height=""6px""/></td>
		<td width=""8px"" class=""bodyBold"">");
writer.Write(PercentComplete);
writer.Write("%</td>");
			}
			
writer.Write(@"
	</tr>
</table>");
		}

		/// <summary>
		/// Five cells: left cap, filled stretch, centre piece, unfilled stretch and right cap, with
		/// the caps and centre taking 24 pixels in all.
		/// </summary>
		private void RenderVariableIndicator(HtmlTextWriter writer, int leftWidth, int rightWidth)
		{
writer.Write(@"
<table id=");
writer.Write(ClientID);
writer.Write(@" border=""0"" cellspacing=""0"" cellpadding=""0"">
	<tr>
		<td width=""8px""><img alt="""" src=""");
writer.Write(Internal_ImagePath);
writer.Write(@"Progress_L.gif"" width=""8px"" height=""18px""/></td>
		<td width=""");
writer.Write(leftWidth);
writer.Write(@"""><img alt="""" src=""");
writer.Write(Internal_ImagePath);
writer.Write(@"Progress_L_Fill.gif"" width=""");
writer.Write(leftWidth);
writer.Write(@""" height=""18px""/></td>
		<td width=""8px""><img alt="""" src=""");
writer.Write(Internal_ImagePath);
writer.Write(@"Progress_C.gif"" width=""8px"" height=""18px""/></td>
		<td width=""");
writer.Write(rightWidth);
writer.Write(@"""><img alt="""" src=""");
writer.Write(Internal_ImagePath);
writer.Write(@"Progress_R_Fill.gif"" width=""");
writer.Write(rightWidth);
writer.Write(@""" height=""18px""/></td>
		<td width=""8px""><img alt="""" src=""");
writer.Write(Internal_ImagePath);
writer.Write(@"Progress_R.gif"" width=""8px"" height=""18px""/></td>");
			
			if (ShowPercentage)
			{
writer.Write(@"
		<td width=""8px""><img alt="""" src=""");
writer.Write(Internal_CommonImagePath);
writer.Write(@"spacer.gif"" width=""6px"" height=""6px""/></td>
		<td width=""8px"" class=""bodyBold"">");
writer.Write(PercentComplete);
writer.Write("%</td>");
			}

writer.Write(@"
	</tr>
</table>");	
		}

		/// <summary>
		/// The filled stretch takes the whole fill width, and the centre piece and right cap close
		/// the bar with no unfilled stretch.
		/// </summary>
		private void Render96Indicator(HtmlTextWriter writer, int width)
		{
writer.Write(@"
<table id=");
writer.Write(ClientID);
writer.Write(@" border=""0"" cellspacing=""0"" cellpadding=""0"">
	<tr>
		<td width=""8px""><img alt="""" src=""");
writer.Write(Internal_ImagePath);
writer.Write(@"Progress_L.gif"" width=""8px"" height=""18px""/></td>
		<td width=""");
writer.Write(width);
writer.Write(@"""><img alt="""" src=""");
writer.Write(Internal_ImagePath);
writer.Write(@"Progress_L_Fill.gif"" width=""");
writer.Write(width);
writer.Write(@""" height=""18px""/></td>
		<td width=""8px""><img alt="""" src=""");
writer.Write(Internal_ImagePath);
writer.Write(@"Progress_C.gif"" width=""8px"" height=""18px""/></td>
		<td width=""8px""><img alt="""" src=""");
writer.Write(Internal_ImagePath);
writer.Write(@"Progress_R.gif"" width=""8px"" height=""18px""/></td>");
			
			if (ShowPercentage)
			{
writer.Write(@"
		<td width=""8px""><img alt="""" src=""");
writer.Write(Internal_CommonImagePath);
writer.Write(@"spacer.gif"" width=""6px"" height=""6px""/></td>
		<td width=""8px"" class=""bodyBold"">");
writer.Write(PercentComplete);
writer.Write("%</td>");
			}
			
writer.Write(@"
	</tr>
</table>");
		}

		/// <summary>
		/// An 8px left cap and a filled stretch of width pixels, then a 16px right-end image picked
		/// by index from 97 to 100, giving 8 + width + 16 = Width.
		/// </summary>
		private void Render97_100Indicator(HtmlTextWriter writer, int index, int width)
		{
writer.Write(@"
<table id=");
writer.Write(ClientID);
writer.Write(@" border=""0"" cellspacing=""0"" cellpadding=""0"">
	<tr>
		<td width=""8px""><img alt="""" src=""");
writer.Write(Internal_ImagePath);
writer.Write(@"Progress_L.gif"" width=""8px"" height=""18px""/></td>
		<td width=""");
writer.Write(width);
writer.Write(@"""><img alt="""" src=""");
writer.Write(Internal_ImagePath);
writer.Write(@"Progress_L_Fill.gif"" width=""");
writer.Write(width);
writer.Write(@""" height=""18px""/></td>
		<td width=""16px""><img alt="""" src=""");
writer.Write(Internal_ImagePath);
writer.Write("Progress_R_");
writer.Write(index);
writer.Write(@".gif"" width=""16px"" height=""18px""/></td>");
			
			if (ShowPercentage)
			{
writer.Write(@"
		<td width=""8px""><img alt="""" src=""");
writer.Write(Internal_CommonImagePath);
writer.Write(@"spacer.gif"" width=""6px"" height=""6px""/></td>
		<td width=""8px"" class=""bodyBold"">");
writer.Write(PercentComplete);
writer.Write("%</td>");
			}
			
writer.Write(@"
	</tr>
</table>");
		}
	}
}
