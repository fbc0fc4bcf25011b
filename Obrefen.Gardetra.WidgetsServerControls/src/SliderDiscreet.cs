/*
 * Renders a discrete slider as a table with a title row, a bar row holding one cell per visible
 * SliderDiscreet_Item, a tick row, and a label row that each item writes itself. The chosen index
 * travels in a hidden input made in CreateChildControls. Value reads that posted input first, then
 * ViewState, unless Value was set during this request. After the table, client script defines
 * ClientID_Select, which moves the indicator, writes the index into the hidden input and evaluates
 * the chosen item's _action variable.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// Slider with one notch per SliderDiscreet_Item child. The notch chosen is posted back in a
	/// hidden input as the item's index (Value). Choosing a notch runs that item's action.
	/// </summary>
	[ToolboxData("<{0}:SliderDiscreet runat=server></{0}:SliderDiscreet>")]
	[ParseChildren(false)]
	[DefaultProperty("Text")]
	[Designer(typeof(SliderDiscreetDesigner))]
	public class SliderDiscreet : WidgetWithSkin_Text, INamingContainer
	{
		/// <summary>
		/// Its Name is the Request.Form key Value reads; it exists only after EnsureChildControls.
		/// </summary>
		private HtmlInputHidden _sliderValueTextBox;
		/// <summary>
		/// Once true, Value returns sliderValue and ignores both the posted and the ViewState value
		/// for the rest of the request.
		/// </summary>
		private bool sliderValue_Set = false;
		private int sliderValue = 0;

		[
		Description("Enabled or Disabled. {true, false}"),
		Category("Behavior"),
		Bindable(true),
		DefaultValue(true)
		]
		public virtual bool Enabled
		{
			get
			{
				object obj = ViewState["Enabled"];
				return ((obj == null) ? true : (bool)obj);
			}

			set
			{
				ViewState["Enabled"] = value;
			}
		}

		[
		Description("Type of item alignment. {Left, Center, Right}"),
		Category("Appearance"),
		Bindable(true),
		DefaultValue(SliderItemAlign.Left)
		]
		public virtual SliderItemAlign Align
		{
			get
			{
				object obj = ViewState["Align"];
				return ((obj == null) ? SliderItemAlign.Left : (SliderItemAlign)obj);
			}

			set
			{
				ViewState["Align"] = value;
			}
		}

		/// <summary>
		/// Index, among the visible items, of the chosen notch. A posted value wins over the one
		/// kept in ViewState, as in SliderContinuous.
		/// </summary>
		[
		Description("Index of the selected item."),
		Category("Behavior"),
		Bindable(true),
		DefaultValue(0)
		]
		public virtual int Value
		{
			get
			{
				EnsureChildControls();
				if( sliderValue_Set ) return sliderValue;
				string text = null;
				// No form is read in design mode. A posted text that is not a whole number makes
				// Convert.ToInt32 throw.
				if( !WidgetWithSkin.InDesignMode ) text = HttpContext.Current.Request.Form.Get(_sliderValueTextBox.Name);
				// Example: posted "2" with ViewState holding 0 gives 2.
				if( text != null && text.Length > 0 ) return Convert.ToInt32(text);
				object obj = ViewState["Value"];
				return ((obj == null) ? 0 : (int)obj);
			}

			set
			{
				// Kept in ViewState for the next round trip, and pinned for this request by the
				// two lines after.
				ViewState["Value"] = value;
				sliderValue = value;
				sliderValue_Set = true;
			}
		}

		/// <summary>
		/// Read by each SliderDiscreet_Item to pick its normal or greyed label.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		public virtual bool Internal_LabelsEnabled
		{
			get
			{
				return Enabled;
			}
		}

		protected override void CreateChildControls()
		{
			base.CreateChildControls();
			_sliderValueTextBox = new HtmlInputHidden();
			// As a child of this naming container, the input's ClientID is prefixed again, so the
			// script uses _sliderValueTextBox.ClientID, not this ID.
			_sliderValueTextBox.ID = ClientID + "_value";
			Controls.Add(_sliderValueTextBox);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if( !this.Visible ) return;

			CheckParentsAndChildren();
			EnsureChildControls();
			// Reading then writing back stores the posted index in ViewState, so a later postback
			// without a posted value keeps the same notch.
			int selected = Value;
			Value = selected;
			_sliderValueTextBox.Value = selected.ToString();

			if( HtmlComments ) writer.Write("\r\n\r\n<!-- Slider Discreet Start :\t" + ClientID + "\r\n\t ===================== -->");
			RenderSlider( writer, selected );
			if( HtmlComments ) writer.Write("\r\n<!-- Slider Discreet End :  " + ClientID + "\r\n\t =================== -->\r\n");
		}

		private void CheckParentsAndChildren()
		{
			// Literal markup text and the hidden input are allowed; any other child with a
			// ClientID throws.
			int n = Controls.Count;
			for( int i = 0; i < n; i++ )
				if( Controls[i].ClientID != null && !( Controls[i] is SliderDiscreet_Item ) && !( Controls[i] is HtmlInputHidden ) && !( Controls[i] is LiteralControl ) )
					throw new System.ApplicationException( "SliderDiscreet (" + ClientID + ") must have SliderDiscreet_Item children. Currently has " + Controls[i].GetType() + " (" + Controls[i].ClientID + ")." );
		}

		private string TickClass( SliderDiscreet_Item item )
		{
			// Any size other than TickSize1 or TickSize3 gives "2". Example: TickSize1, disabled,
			// Align Right gives "SliderTick1DisabledRight".
			string size = "2";
			if( item.TickSize == SliderTickSize.TickSize1 ) size = "1";
			else if( item.TickSize == SliderTickSize.TickSize3 ) size = "3";
			return "SliderTick" + size + ( Enabled ? "" : "Disabled" ) + Align;
		}

		private void RenderSlider( HtmlTextWriter writer, int selected )
		{
			// Only visible items get cells, so Value and the script's index i count among these,
			// not among Controls.
			System.Collections.ArrayList items = new System.Collections.ArrayList();
			int n = Controls.Count;
			for( int i = 0; i < n; i++ )
				if( Controls[i] is SliderDiscreet_Item && Controls[i].Visible ) items.Add( Controls[i] );
			int count = items.Count;

			// colspan is at least 1, so with no items the title cell still spans one column.
			writer.Write(@"
<table border=""0"" cellspacing=""0"" cellpadding=""0"">
<tr><td colspan=""" + Math.Max( count, 1 ) + @""" id=""" + ClientID + @"_title"" class=""bodyBold" + ( InternalSettings_RegionDark ? " BgDark" : "" ) + @""">");
			RenderText( writer );
			writer.Write("</td></tr>\r\n<tr id=\"" + ClientID + "_bar\">");

			// Bar: the end cells take the aligned end pieces, the chosen cell shows the indicator.
			for( int i = 0; i < count; i++ )
			{
				string cls = "SliderBarC";
				// Example with three items, enabled, Align Center: SliderBarLCenter, SliderBarC,
				// SliderBarRCenter. A single item gets the centre piece, which never takes Align.
				if( i == 0 && count > 1 )              cls = "SliderBarL";
				else if( i == count - 1 && count > 1 ) cls = "SliderBarR";
				if( !Enabled ) cls += "Disabled";
				if( cls != "SliderBarC" && cls != "SliderBarCDisabled" ) cls += Align;
				writer.Write("\r\n\t<td class=\"" + cls + "\" align=\"center\"");
				// Disabled sliders get no click handler, so the notch cannot change on the client.
				if( Enabled ) writer.Write(" style=\"cursor:pointer;\" onclick=\"" + ClientID + "_Select(" + i + ")\"");
				writer.Write("><img alt=\"\" id=\"" + ClientID + "_ind_" + i + "\" src=\"" + Internal_ImagePath
					+ ( Enabled ? "Slider_Indicator_Selectable.gif" : "Slider_Indicator_Disabled.gif" ) + "\" width=\"15px\" height=\"16px\"");
				// A selected index outside 0..count-1 leaves every indicator hidden.
				if( i != selected ) writer.Write(" style=\"visibility:hidden;\"");
				writer.Write("/></td>");
			}
			writer.Write("\r\n</tr>\r\n<tr>");
			for( int i = 0; i < count; i++ )
				writer.Write("\r\n\t<td class=\"" + TickClass( (SliderDiscreet_Item)items[i] ) + "\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"14px\"/></td>");
			writer.Write("\r\n</tr>\r\n<tr>");
			// Each item writes its own label cell.
			for( int i = 0; i < count; i++ )
				((SliderDiscreet_Item)items[i]).RenderControl( writer );
			writer.Write("\r\n</tr>\r\n</table>\r\n");

			// Render is overridden without calling base, so children are drawn only where they are
			// rendered explicitly like this.
			_sliderValueTextBox.RenderControl( writer );

			writer.Write("\r\n<script type=\"text/javascript\">");
			// Each item's action text is written before ClientID_Select, which looks it up by the
			// item's ClientID plus "_action".
			for( int i = 0; i < count; i++ )
				((SliderDiscreet_Item)items[i]).RenderSliderAction( writer );
			writer.Write("\r\nvar " + ClientID + "_items = [");
			for( int i = 0; i < count; i++ )
				writer.Write( ( i > 0 ? "," : "" ) + "'" + ((Control)items[i]).ClientID + "'" );
			writer.Write("];\r\nfunction " + ClientID + "_Select(i) {\r\n"
				+ "\tfor (var n = 0; n < " + ClientID + "_items.length; n++) document.getElementById('" + ClientID + "_ind_' + n).style.visibility = (n == i) ? 'visible' : 'hidden';\r\n"
				+ "\tdocument.getElementById('" + _sliderValueTextBox.ClientID + "').value = i;\r\n"
				+ "\teval(window[" + ClientID + "_items[i] + '_action']);\r\n"
				+ "}\r\n</script>\r\n");
		}
	}
}
