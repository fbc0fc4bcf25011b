/*
 * Renders one labelled stop of a SliderDiscreet as a single table cell, and can also emit that
 * stop's action as a script variable. Render reads two settings from the parent:
 * Internal_LabelsEnabled picks the normal or greyed markup, and Align picks the cell layout. The
 * item therefore only works when placed directly inside a SliderDiscreet, and any other parent
 * throws before output starts. TickSize, Type and Action are kept in ViewState, and each falls
 * back to a fixed default when unset.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	[ToolboxData("<{0}:SliderDiscreet_Item runat=server></{0}:SliderDiscreet_Item>")]
	[ParseChildren(false)]
	[DefaultProperty("Text")]
	[Designer(typeof(SliderDiscreet_ItemDesigner))]
	public class SliderDiscreet_Item : WidgetWithSkin_TextButton
	{
		public SliderDiscreet_Item()
		{
		}

		public SliderDiscreet_Item( string text )
		{
			Text = text;
		}

		/// <summary>
		/// Giving a URL also switches Action to URL; otherwise Action keeps its default of None.
		/// </summary>
		public SliderDiscreet_Item( string text, string navigateUrl )
		{
			Text			= text;
			Action			= ButtonAction.URL;
			NavigateUrl		= navigateUrl;
		}

		/// <summary>
		/// Same as the two-argument form, plus a Target that is stored for the URL action.
		/// </summary>
		public SliderDiscreet_Item( string text, string navigateUrl, string target )
		{
			Text			= text;
			Action			= ButtonAction.URL;
			NavigateUrl		= navigateUrl;
			Target			= target;
		}

		[
		Description("Size of Tick. {TickSizeAuto, TickSize1, TickSize2, TickSize3}"),
		Category("Appearance"),
		Bindable(true),
		DefaultValue(SliderTickSize.TickSizeAuto)
		]
		public virtual SliderTickSize TickSize
		{
			get
			{
				// A null slot means the value was never set, so the getter falls back to
				// TickSizeAuto, matching the DefaultValue attribute.
				object obj = ViewState["TickSize"];
				return ((obj == null) ? SliderTickSize.TickSizeAuto : (SliderTickSize)obj);
			}

			set
			{
				ViewState["TickSize"] = value;
			}
		}

		[
		Description("The Type of the text displayed on the Widget. e.g. bodyReg..."),
		Category("Appearance"),
		Bindable(true),
		DefaultValue(LabelType.smallReg)
		]
		public virtual LabelType Type
		{
			get
			{
				object obj = ViewState["Type"];
				// Type is written straight into the span's class attribute when rendering, so
				// smallReg produces class="smallReg".
				return ((obj == null) ? LabelType.smallReg : (LabelType)obj);
			}

			set
			{
				ViewState["Type"] = value;
			}
		}

		/// <summary>
		/// Reads and writes the ViewState key Action with None as the fallback, so an item built
		/// with the parameterless or text-only constructor has no action until one is assigned.
		/// </summary>
		[
		Description("Action to Perform. {None, Event, URL, JavaScript, FileDownload, Refresh}. The default is None."),
		Category("Behavior"),
		Bindable(true),
		DefaultValue(ButtonAction.None)
		]
		public override ButtonAction Action
		{
			get
			{
				object obj = ViewState["Action"];
				return ((obj == null) ? ButtonAction.None : (ButtonAction)obj);
			}

			set
			{
				ViewState["Action"] = value;
			}
		}

		/// <summary>
		/// Within this class Enabled always reads true and assignments are discarded. The
		/// attributes keep it out of the property grid and out of designer serialization.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		private bool Enabled
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		/// <summary>
		/// Likewise ToolTip reads as an empty string here and ignores assignments.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		private string ToolTip
		{
			get
			{
				return "";
			}

			set
			{
			}
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		private bool LocalizeToolTip
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			// Invisible items emit nothing, not even an empty cell.
			if( !this.Visible ) return;
				
			// Runs before the casts of Parent below, so a wrong parent gets the descriptive
			// message instead of an invalid cast.
			CheckParentsAndChildren();

			if( ((SliderDiscreet)Parent).Internal_LabelsEnabled )
				RenderItem( writer );
			else
				RenderDisabledItem( writer );
		}

		private void CheckParentsAndChildren()
		{
			if( !( Parent is SliderDiscreet ) )
				throw new System.ApplicationException( "SliderDiscreet_Item (" + ClientID + ") must have SliderDiscreet parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ")." );
		}

		private void RenderItem( HtmlTextWriter writer )
		{
			// Left and Center write the text first and a 5x1 spacer after it, while Right writes
			// the spacer before the text. An Align value not listed here writes no cell at all.
			switch( ((SliderDiscreet)Parent).Align )
			{
				case SliderItemAlign.Center:
					writer.Write(@"
		<td align=""center"" valign=""top"" nowrap id=""" + ClientID + @"_label"">
			<span class=""" + Type );

					// BgDark is appended as a second class name, giving for example
					// class="smallReg BgDark", only when the region is flagged dark.
					if ( InternalSettings_RegionDark )
						writer.Write(" BgDark");

					writer.Write(@""">");
					RenderText( writer );
					writer.Write(@"</span>");

					RenderChildren( writer );

					writer.Write(@"
			<img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""5px"" height=""1px""/>
		</td>");
					break;

				case SliderItemAlign.Left:
					writer.Write(@"
		<td align=""left"" valign=""top"" nowrap id=""" + ClientID + @"_label"">
			<span class=""" + Type );

					if ( InternalSettings_RegionDark )
						writer.Write(" BgDark");

					writer.Write(@""">");
					RenderText( writer );
					writer.Write(@"</span>");

					RenderChildren( writer );

					writer.Write(@"
			<img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""5px"" height=""1px""/>
		</td>");
					break;

				case SliderItemAlign.Right:
					writer.Write(@"
		<td align=""right"" valign=""top"" nowrap id=""" + ClientID + @"_label"">
			<img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""5px"" height=""1px""/>
			<span class=""" + Type );

					if ( InternalSettings_RegionDark )
						writer.Write(" BgDark");

					writer.Write(@""">");
					RenderText( writer );
					writer.Write(@"</span>");

					RenderChildren( writer );

					writer.Write(@"
		</td>");
					break;
			}
			
		}

		private void RenderDisabledItem( HtmlTextWriter writer )
		{
			// Mirrors RenderItem's three layouts, with these differences: the id suffix is
			// _label_disabled, the extra class StyledLabelDisabled is added, and there is no
			// BgDark check.
			switch( ((SliderDiscreet)Parent).Align )
			{
				case SliderItemAlign.Center:
					writer.Write(@"
		<td align=""center"" valign=""top"" nowrap id=""" + ClientID + @"_label_disabled"">
			<span class=""" + Type + @" StyledLabelDisabled"">");
					RenderText( writer );
					writer.Write(@"</span>");
					RenderChildren( writer );
					writer.Write(@"
			<img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""5px"" height=""1px""/>
		</td>");
					break;

				case SliderItemAlign.Left:
					writer.Write(@"
		<td align=""left"" valign=""top"" nowrap id=""" + ClientID + @"_label_disabled"">
			<span class=""" + Type + @" StyledLabelDisabled"">");
					RenderText( writer );
					writer.Write(@"</span>");
					RenderChildren( writer );
					writer.Write(@"
			<img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""5px"" height=""1px""/>
		</td>");
					break;

				case SliderItemAlign.Right:
					writer.Write(@"
		<td align=""right"" valign=""top"" nowrap id=""" + ClientID + @"_label_disabled"">
			<img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""5px"" height=""1px""/>
			<span class=""" + Type + @" StyledLabelDisabled"">");
					RenderText( writer );
					writer.Write(@"</span>");
					RenderChildren( writer );
					writer.Write(@"
		</td>");
					break;
			}
		}

		public void RenderSliderAction(HtmlTextWriter writer)
		{
			// Writes a script statement whose value is whatever RenderAction emits, placed inside
			// double quotes. For example, a ClientID of s1_i2 gives var s1_i2_action = "...";.
			writer.Write(@"
var "+ClientID+@"_action = """); 
			RenderAction( writer );
			writer.Write(@""";");
		}
	}
}
