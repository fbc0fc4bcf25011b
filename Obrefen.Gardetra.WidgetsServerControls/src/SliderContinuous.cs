/*
 * Renders a horizontal slider as nested HTML tables, two hidden inputs and a script block that
 * registers the slider with the client-side CSlider object. Enabled and Value come first from an
 * explicit server-side set, then from the posted form field of the matching hidden input, then
 * from a fallback: the hidden input's own value, or a value stored before the control had a page.
 * Render reads both properties and writes them back, so the hidden inputs carry the resolved state
 * to the browser. The JavaScript_* methods return snippets that pass the hidden inputs' client IDs
 * to CSlider, so child controls must be created before those IDs are read. All other settings live
 * in ViewState with defaults.
 */
namespace Obrefen.Gardetra.WidgetsServerControls {
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// Slider control whose enabled state and position travel between server and browser through
	/// two hidden inputs rather than ViewState.
	/// </summary>
	[
	DefaultProperty("Text"),
	ToolboxData("<{0}:SliderContinuous runat=server></{0}:SliderContinuous>"),
	ParseChildren(false)
	]
	public class SliderContinuous : WidgetWithSkin_TextButton, INamingContainer, IWidgetEnableByJavaScript, IWidgetHideByJavaScript {
		/// <summary>
		/// Set to true once a server-side setter has run. From then on the getters return the
		/// cached field and no longer read the posted form.
		/// </summary>
		private bool enabledSlider_Set	 = false;
		private bool sliderValue_Set	 = false;
		private bool enabledSlider;
		private int sliderValue;

		/// <summary>
		/// Holds a Value assigned while Page was null. The Value getter uses it only when the form
		/// has no posted value.
		/// </summary>
		private int sliderValueInHtml	 = 0;

		/// <summary>
		/// Hidden inputs that hold the enabled flag and the numeric position. They are created in
		/// CreateChildControls and rendered explicitly at the end of RenderSliderContinuous.
		/// </summary>
		private HtmlInputHidden _enabledSliderTextBox;
		private HtmlInputHidden _sliderValueTextBox;
		
		public SliderContinuous () {}

		public SliderContinuous (string text) { 
			Text = text; 
		}

		/// <summary>
		/// Setting a URL also switches Action to URL, so the slider navigates rather than doing
		/// nothing.
		/// </summary>
		public SliderContinuous (string text, string navigateUrl) {
			Text = text;
			Action = ButtonAction.URL;
			NavigateUrl = navigateUrl;
		}

		public SliderContinuous (string text, string navigateUrl, string target) {
			Text = text;
			Action = ButtonAction.URL;
			NavigateUrl = navigateUrl;
			Target = target;
		}
		
		/// <summary>
		/// The result is the slider's own enabled flag ANDed with the rights check. For example, a
		/// posted "true" with rights denied yields false.
		/// </summary>
		[
		Bindable(true),
		DefaultValue(true),
		Category("Behavior"),
		Description("Enabled or Disabled. {true, false}")
		]
		public override bool Enabled {
			get {
				bool rights = true;
				// Rights are consulted only for a non-empty RightsString with RightsBehaviorType.Disable
				// behaviour. A page that does not implement IRightsInfo grants them.
				if (RightsString != null && RightsString.Length > 0 && RightsBehavior == RightsBehaviorType.Disable) {
					IRightsInfo iri = Page as IRightsInfo;
					if (iri != null) {
						rights = iri.rightsGranted(RightsString, this);
					}
				}

				// Child controls must exist here because the fallback reads the hidden input's
				// Name and Value.
				EnsureChildControls();
				if (enabledSlider_Set == true) {
					return (enabledSlider) ? rights : false;
				}
				else {
					string text;
					// In design mode there is no request to read, so the empty text forces the
					// fallback to the hidden input.
					if (WidgetWithSkin.InDesignMode) 
						 text = "";
					else text = HttpContext.Current.Request.Form.Get(_enabledSliderTextBox.Name);

					// Only the exact text "false" disables the slider. An empty hidden input,
					// which is its state before any set, therefore means enabled.
					if (text == null || text.Length < 1)
						 enabledSlider = ((_enabledSliderTextBox.Value == "false") ? false : true);
					else enabledSlider = ((text == "false") ? false : true);
					return (enabledSlider) ? rights : false;
				}
			}

			// Writes the hidden input as well as the field, so the rendered page carries the new
			// state. The flag stops later gets from overriding it with posted data.
			set {
				EnsureChildControls();

				enabledSlider = value;
				_enabledSliderTextBox.Value = (enabledSlider) ? "true" : "false";
				enabledSlider_Set = true;

				base.Enabled = value;
			}
		}

		[
		Bindable(true),
		DefaultValue(false),
		Category("Behavior"),
		Description("Hidden or Shown on Page. {false, true}.")
		]
		public virtual bool Hidden {
			// Read during rendering, where true adds display:none to the title cell and the bar
			// div.
			get {
				object o = ViewState["Hidden"];
				return (o == null ? false : (bool) o);
			}

			set {
				ViewState["Hidden"] = value;
			}
		}

		[
		Bindable(true),
		DefaultValue("100px"),
		Category("Appearance"),
		Description("Width. 100=Minimum Width.")
		]
		public virtual Unit Width {
			// Stored in ViewState as a string and clamped to at least 100. For example, "60px"
			// reads back as 100, while "250px" reads back as 250.
			get {
				object Width = ViewState["Width"];
				if (Width == null) 
					 return new Unit(100);
				else if (new Unit((string) Width).Value < 100) 
					 return new Unit(100);
				else return new Unit((string) Width);
			}

			set {
				ViewState["Width"] = value.ToString();
				if (Width.Type != UnitType.Pixel)
					throw new ApplicationException("Width of SliderContinuous (" + ClientID + ") " + 
						"must be in Pixels.");
			}
		}
				
		[
		Bindable(true),
		DefaultValue("0px"),
		Category("Appearance"),
		Description("The Padding to the Left of the Widget.")
		]
		public virtual Unit PaddingLeft {
			get {
				object o1 = ViewState["PaddingLeft"];
				// An unset value is Unit.Empty, which makes RenderSliderContinuous skip the outer
				// padding table.
				return o1 == null ? Unit.Empty : new Unit((string) o1);
			}

			set {
				ViewState["PaddingLeft"] = value.ToString();
			}
		}

		[
		Bindable(true),
		DefaultValue(true),
		Category("Appearance"),
		Description("Show Running Count as slider is dragged. {true, false}")
		]
		public virtual bool ShowRunningCount {
			// Defaults to true when unset. It controls both the extra display cell and the
			// runcount script variable.
			get {
				object o1 = ViewState["ShowRunningCount"];
				return (o1 == null ? true : (bool) o1);
			}

			set {
				ViewState["ShowRunningCount"] = value;
			}
		}

		[
		Bindable(true),
		DefaultValue(false),
		Category("Appearance"),
		Description("Show MidPoint Tick. {true, false}")
		]
		public virtual bool ShowMidTick {
			// Controls whether the middle tick cells get a tick class. When it is false, those
			// cells render with no class.
			get {
				object o1 = ViewState["ShowMidTick"];
				return (o1 == null ? false : (bool) o1);
			}

			set {
				ViewState["ShowMidTick"] = value;
			}
		}
		
		[
		Bindable(true),
		DefaultValue(""),
		Category("Appearance"),
		Description("Label Associated with the MidPoint Value.")
		]
		public virtual string MidLabel {
			// Passed through TranslateText at render time, in both the enabled and disabled label
			// rows.
			get {
				string text = (string) ViewState["MidLabel"];
				return text == null ? String.Empty : text;
			}

			set {
				ViewState["MidLabel"] = value;
			}
		}

		[
		Bindable(true),
		DefaultValue(0),
		Category("Behavior"),
		Description("Minimum Value. Default 0")
		]
		public virtual int MinimumValue {
			// Written only into the ClientID_min script variable. The server code never clamps
			// Value to this range.
			get {
				object o1 = ViewState["MinimumValue"];
				if (o1 == null) 
					 return 0;
				else return (int) o1;
			}

			set {
				ViewState["MinimumValue"] = value;
			}
		}

		[
		Bindable(true),
		DefaultValue("0"),
		Category("Appearance"),
		Description("Label Associated with the Minimum Value.")
		]
		public virtual string MinimumLabel {
			// Independent of MinimumValue: changing the number does not change this text, which
			// defaults to "0".
			get {
				string text = (string) ViewState["MinimumLabel"];
				return text == null ? "0" : text;
			}

			set {
				ViewState["MinimumLabel"] = value;
			}
		}

		[
		Bindable(true),
		DefaultValue(0),
		Category("Behavior"),
		Description("Maximum Value. Default 100")
		]
		public virtual int MaximumValue {
			// Written only into the ClientID_max script variable. The getter's default is 100.
			get {
				object o1 = ViewState["MaximumValue"];
				if (o1 == null) 
					 return 100;
				else return (int) o1;
			}

			set {
				ViewState["MaximumValue"] = value;
			}
		}

		[
		Bindable(true),
		DefaultValue("100"),
		Category("Appearance"),
		Description("Label Associated with the Maximum Value.")
		]
		public virtual string MaximumLabel {
			get {
				// Independent of MaximumValue. The default text is "100".
				string text = (string) ViewState["MaximumLabel"];
				return text == null ? "100" : text;
			}

			set {
				ViewState["MaximumLabel"] = value;
			}
		}

		[
		Bindable(true),
		DefaultValue(""),
		Category("Behavior"),
		Description("Value of Slider.")
		]
		public virtual int Value {
			// Resolves in order: an explicit server-side set, then the posted hidden field, then
			// sliderValueInHtml. Convert.ToInt32 throws on posted text that is not an integer.
			get {
				EnsureChildControls();
				if (sliderValue_Set == true) {
					return Convert.ToInt32(sliderValue);	// Don't do anything because already set.
				}
				else {
					string text;
					// In design mode the empty text makes the getter return sliderValueInHtml.
					if (WidgetWithSkin.InDesignMode) 
						 text = "";
					else text = HttpContext.Current.Request.Form.Get(_sliderValueTextBox.Name);
					if (text != null && text.Length > 0)
						 sliderValue =  Convert.ToInt32(text);
					else sliderValue = sliderValueInHtml;
					return sliderValue;	// Had to have second one to calc from HTTP. 
				}
			}

			// Without a Page, the value is parked in sliderValueInHtml and the set flag stays
			// false, so a posted value still wins. For example, Value = 40 before the control
			// joins a page, then a post of "70", gives 70; with no post it gives 40.
			set {
				if (Page == null) {		// Check for delayed-data-binding.
					sliderValueInHtml = value;
				}
				else {
					// With a page, the value goes into the hidden input immediately and marks the
					// slider as explicitly set.
					EnsureChildControls();

					sliderValue = value;
					_sliderValueTextBox.Value = sliderValue.ToString();
					sliderValue_Set = true;
				}
			}
		}

		[
		Bindable(true),
		DefaultValue(ButtonAction.None), 
		Category("Behavior"),
		Description("Action to Perform. {None, Event, URL, JavaScript, FileDownload, Refresh}. The default is None.")
		]
		public override ButtonAction Action {
			get {
				// Defaults to None when nothing is stored.
				object action = ViewState["Action"];
				return action == null ? ButtonAction.None : (ButtonAction) action;
			}

			set {
				ViewState["Action"] = value;
			}
		}

		[
		Bindable(true),
		DefaultValue( SliderItemAlign.Left ),
		Category("Appearance"),
		Description("Type of item alignment. {Left, Center, Right}")
		]
		public virtual SliderItemAlign Align {
			get {
				// The alignment name is appended to CSS class names such as SliderBarLLeft, and
				// passed to every CSlider.Set call.
				object align = ViewState["Align"];
				return align == null ? SliderItemAlign.Left : (SliderItemAlign) align;
			}

			set {
				ViewState["Align"] = value;
			}
		}


		/// <summary>
		/// The hidden inputs take IDs built from ClientID plus "_enabled" or "_value", which the
		/// script snippets and the markup reference by their ClientID.
		/// </summary>
		protected override void CreateChildControls() {
			base.CreateChildControls();
			_enabledSliderTextBox	= new HtmlInputHidden();	
			_enabledSliderTextBox.ID = ClientID + "_enabled";
			Controls.Add(_enabledSliderTextBox);

			_sliderValueTextBox	 = new HtmlInputHidden();	
			_sliderValueTextBox.ID = ClientID + "_value";
			Controls.Add(_sliderValueTextBox);
		}

		/// <summary>
		/// When the control is not Visible, this returns an empty string, so no call targets markup
		/// that was never rendered.
		/// </summary>
		public virtual string JavaScript_setEnabled() {
			if (Visible) {
				EnsureChildControls();
				return "CSlider.Set('" + ClientID + "','" + _enabledSliderTextBox.ClientID + "','"
							   + _sliderValueTextBox.ClientID + "','" + Align + "','enable');";
			}
			else return String.Empty;
		}

		public virtual string JavaScript_setDisabled() {
			if (Visible) {
				EnsureChildControls();
				return "CSlider.Set('" + ClientID + "','" + _enabledSliderTextBox.ClientID + "','"
							   + _sliderValueTextBox.ClientID + "','" + Align + "','disable');";
			}
			else return String.Empty;
		}

		/// <summary>
		/// Returns "false" rather than an empty string when not Visible, so callers that embed it
		/// in an expression still get a valid value.
		/// </summary>
		public virtual string JavaScript_getEnabled() {
			if (Visible) {
				EnsureChildControls();
				return "CSlider.GetEnabled('" + _enabledSliderTextBox.ClientID + "')";
			}
			else return "false";
		}

		public virtual string JavaScript_setHide() {
			if (Visible) {
				EnsureChildControls();
				return "CSlider.Set('" + ClientID + "','" + _enabledSliderTextBox.ClientID + "','"
							  + _sliderValueTextBox.ClientID + "','" + Align + "','hide');";
			}
			else return String.Empty;
		}

		public virtual string JavaScript_setShow() {
			if (Visible) {
				EnsureChildControls();
				return "CSlider.Set('" + ClientID + "','" + _enabledSliderTextBox.ClientID + "','"
							   + _sliderValueTextBox.ClientID + "','" + Align + "','show');";
			}
			else return String.Empty;
		}

		/// <summary>
		/// positionVal is appended unquoted as a numeric argument after the 'position' command.
		/// </summary>
		public virtual string JavaScript_setValue(int positionVal) {
			if (Visible) {
				EnsureChildControls();
				return "CSlider.Set('" + ClientID + "','" + _enabledSliderTextBox.ClientID + "','" 
							   + _sliderValueTextBox.ClientID + "','" + Align + "','position'," 
							   + positionVal + ");";
			}
			else return String.Empty;
		}

		/// <summary>
		/// When not Visible this yields an empty string, unlike JavaScript_getEnabled.
		/// </summary>
		public virtual string JavaScript_getValue() {
			if (Visible) {
				EnsureChildControls();
				return "CSlider.GetValue('" + _sliderValueTextBox.ClientID + "')";
			}
			else return String.Empty;
		}

		protected override void Render(HtmlTextWriter expandedwriter) {
			// Invisible sliders emit nothing: no markup, no hidden inputs and no registration
			// script.
			if (Visible == false) return;
			CompressionWriter writer;
			// Reuses a CompressionWriter that was passed in, and otherwise wraps the given writer.
			if (expandedwriter is CompressionWriter) 
				 writer = (CompressionWriter) expandedwriter; 
			else writer = new CompressionWriter(expandedwriter);			
			
			CheckParentsAndChildren();
			// Reading each property resolves it from the post or the fallback. Assigning it back
			// copies the result into the hidden input and sets the flag, so the rendered input
			// matches the resolved state.
			EnsureChildControls();		// Get Value and Enabled for Slider from either
			int  discard1 = Value;			 //   HTTP Post Collection. 
			Value		  = discard1;		 //   or the Control's Value.
			bool discard2 = Enabled;
			Enabled		  = discard2;
	
			if (HtmlComments) {
				writer.Write("\r\n\r\n<!-- Slider Continuous Start :\t");
				writer.Write(ClientID);
				writer.Write("\r\n\t ======================= -->");
			}
			RenderSliderContinuous(writer);
			RenderOptionalPreload(writer);
			if (HtmlComments) {
				writer.Write("\r\n<!-- Slider Continuous End :  ");
				writer.Write(ClientID);
				writer.Write("\r\n\t ===================== -->\r\n");				
			}
		}

		/// <summary>
		/// Throws if any child other than a hidden input or a literal has a non-null ClientID,
		/// because rendering writes only the two known hidden inputs.
		/// </summary>
		private void CheckParentsAndChildren() {
			// Check to make sure no one has added Child Controls.
			if (HasControls()) {
				int n = Controls.Count;
				for(int ii=0; ii<n; ii++) {
					if (Controls[ii].ClientID != null 
					&& !(Controls[ii] is HtmlInputHidden)
					&& !(Controls[ii] is LiteralControl)) 
						throw new ApplicationException 
							("SliderDiscreet (" + ClientID + ") " +
							 "must not have child controls. " +
							 "Currently has " + Controls[ii].GetType() + 
							 " (" + Controls[ii].ClientID + ").");
				}
			}
		}


		/// <summary>
		/// Emits the pressed and disabled indicator images once, if
		/// StringUtils.IncludePreloadImages allows the "SliderPreload" key. They are hidden unless
		/// Internal_DisplayPreloadedImages is set.
		/// </summary>
		private void RenderOptionalPreload(HtmlTextWriter writer) {
			if (StringUtils.IncludePreloadImages(Page, "SliderPreload")) {
				if (Internal_DisplayPreloadedImages)
					 writer.Write("<div>");
				else writer.Write("<div style=\"display:none;\">");

				writer.Write("<img alt=\"\" src=\"");	writer.Write(Internal_ImagePath);
				writer.Write("Slider_Indicator_Pressed.gif\"/>");

				writer.Write("<img alt=\"\" src=\"");	writer.Write(Internal_ImagePath);
				writer.Write("Slider_Indicator_Disabled.gif\"/>");

				writer.Write("</div>"); 									
			}
		}
		
		/// <summary>
		/// Writes the translated label text as returned by TranslateText.
		/// </summary>
		private void RenderLabel(HtmlTextWriter writer, string Label) {
			string text = TranslateText.getTranslation(this, Label);
			writer.Write(text);
		}

		/// <summary>
		/// Adds an align attribute for Center, Left or Right. Any other value writes nothing.
		/// </summary>
		private void RenderAlignment(HtmlTextWriter writer) {
			switch (Align) {
				case SliderItemAlign.Center: writer.Write(" align=\"center\"");
											 break;
				case SliderItemAlign.Left:   writer.Write(" align=\"left\"");
											 break;
				case SliderItemAlign.Right:  writer.Write(" align=\"right\"");
											 break;
			}
		}


		/// <summary>
		/// Every bar, tick and label row is emitted twice, as an enabled and a disabled variant,
		/// each starting with display:none. The client script shows the right pair after
		/// registration.
		/// </summary>
		private void RenderSliderContinuous(HtmlTextWriter writer) {
			// A non-empty PaddingLeft wraps the whole slider in an outer table whose first cell is
			// a spacer of that width. Its closing tags are written near the end.
			if (!PaddingLeft.IsEmpty) {
				writer.Write("\r\n<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\"><tr>\r\n"
					+ "<td width=\"" + PaddingLeft + "\">"
					+ "<img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\""
					+ PaddingLeft + "\" height=\"1px\"/></td>\r\n"
					+ "<td>");
			}
			// The title cell gets the id ClientID_title so client script can address it, and
			// Hidden hides it from the start.
			writer.Write("\r\n<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r\n"
				+ "<tr><td id=\"" + ClientID + "_title\"");
			if (Hidden) writer.Write(" style=\"display:none;\"");
			
			writer.Write(" class=\"bodyBold");
			if (InternalSettings_RegionDark) writer.Write(" BgDark");
			writer.Write("\">");
			RenderText(writer);
			writer.Write("</td></tr>\r\n"
				+ "<tr><td><img alt=\"\" src=\"" + Internal_CommonImagePath 
					+ "spacer.gif\" width=\"1px\" height=\"3px\"/></td></tr>\r\n"
				+ "</table>\r\n\r\n");
							
			// The spacer row fixes the column widths at 33px, Width minus 34, and 33px. For
			// example, the minimum Width of 100 gives a 66px middle column.
			writer.Write("<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r\n"
				+ "\t<tr>\r\n\t\t<td valign=\"top\">\r\n\r\n"
			
				+ "\t\t<div id=\"" + ClientID + "_bar\"");
			if (Hidden) writer.Write(" style=\"display:none;\"");
			writer.Write("\r\n"
				+ "\t\t\t onmousedown=\"CSlider.Activate(event,'" + ClientID + "','"
					+ _enabledSliderTextBox.ClientID + "','" + _sliderValueTextBox.ClientID + "');\"\r\n"
				+ "\t\t\t onmouseover=\"ToolTip.Act('over'," );
			RenderTooltip(writer); writer.Write(")\"\r\n"
				+ "\t\t\t onmouseout=\"ToolTip.Act('out')\">\r\n\r\n"

				+ "\t\t<div id=\"" + ClientID + "_indicator\" style=\"position:absolute; "
					+ "z-index:2; display:none;\">\r\n"
				+ "\t\t\t<img alt=\"\" id=\"" + ClientID + "_image\" src=\"" 
					+ Internal_ImagePath + "Slider_Indicator_Selectable.gif\" "
					+ "width=\"15px\" height=\"16px\"/>\r\n\t\t</div>\r\n\r\n"

				+ "\t\t<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r\n"
				+ "\t\t\t<tr>\r\n"
				+ "\t\t\t\t<td width=\"33px\"><img alt=\"\" src=\"" + Internal_CommonImagePath 
					+ "spacer.gif\"\t width=\"33px\"  height=\"1px\"/></td>\r\n"
				+ "\t\t\t\t<td width=\"" + (Width.Value - 34) + "\"><img alt=\"\" src=\"" + Internal_CommonImagePath 
					+ "spacer.gif\" width=\"" + (Width.Value - 34) + "\" height=\"1px\"/></td> "
					+ "<!-- Subtract 34 -->\r\n"
				+ "\t\t\t\t<td width=\"33px\"><img alt=\"\" src=\"" + Internal_CommonImagePath 
					+ "spacer.gif\"\t width=\"33px\"  height=\"1px\"/></td>\r\n"
				+ "\t\t\t</tr>\r\n"

				+ "\t\t\t<tr id=\"" + ClientID + "_bar_enabled\" style=\"display:none;\">\r\n"
				+ "\t\t\t\t<td class=\"SliderBarL" + Align + "\"><img alt=\"\" src=\"" + Internal_CommonImagePath
					+ "spacer.gif\" width=\"15px\" height=\"16px\"/></td>\r\n"
				+ "\t\t\t\t<td class=\"SliderBarC\"><img alt=\"\" src=\"" + Internal_CommonImagePath 
					+ "spacer.gif\" width=\"5px\"\t height=\"16px\"/></td>\r\n"
				+ "\t\t\t\t<td class=\"SliderBarR" + Align + "\"><img alt=\"\" src=\"" + Internal_CommonImagePath
					+ "spacer.gif\" width=\"15px\" height=\"16px\"/></td>\r\n"
				+ "\t\t\t</tr>\r\n"

				+ "\t\t\t<tr id=\"" + ClientID + "_bar_disabled\" style=\"display:none;\">\r\n"
				+ "\t\t\t\t<td class=\"SliderBarLDisabled" + Align + "\"><img alt=\"\" src=\"" + Internal_CommonImagePath
					+ "spacer.gif\" width=\"15px\" height=\"16px\"/></td>\r\n"
				+ "\t\t\t\t<td class=\"SliderBarCDisabled\"><img alt=\"\" src=\"" + Internal_CommonImagePath 
					+ "spacer.gif\" width=\"5px\"\t height=\"16px\"/></td>\r\n"
				+ "\t\t\t\t<td class=\"SliderBarRDisabled" + Align + "\"><img alt=\"\" src=\"" + Internal_CommonImagePath
					+ "spacer.gif\" width=\"15px\" height=\"16px\"/></td>\r\n"
				+ "\t\t\t</tr>\r\n"

				+ "\t\t\t<tr id=\"" + ClientID + "_ticks_enabled\" style=\"display:none;\">\r\n"
				+ "\t\t\t\t<td class=\"SliderTick2" + Align + "\"><img alt=\"\" src=\"" + Internal_CommonImagePath 
					+ "spacer.gif\" width=\"5px\" height=\"14px\"/></td>\r\n"
				+ "\t\t\t\t<td");
				// The mid tick class is written only when ShowMidTick is true. Otherwise the
				// middle tick cell is a plain spacer.
				if (ShowMidTick) writer.Write(" class=\"SliderTick3" + Align + "\"");
				writer.Write("><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"14px\"/></td>\r\n"
				+ "\t\t\t\t<td class=\"SliderTick2" + Align + "\"><img alt=\"\" src=\"" + Internal_CommonImagePath 
					+ "spacer.gif\" width=\"5px\" height=\"14px\"/></td>\r\n"
				+ "\t\t\t</tr>\r\n"

				+ "\t\t\t<tr id=\"" + ClientID + "_ticks_disabled\" style=\"display:none;\">\r\n"
				+ "\t\t\t\t<td class=\"SliderTick2Disabled" + Align + "\"><img alt=\"\" src=\"" + Internal_CommonImagePath 
					+ "spacer.gif\" width=\"5px\" height=\"14px\"/></td>\r\n"
				+ "\t\t\t\t<td");
				if (ShowMidTick) writer.Write(" class=\"SliderTick3Disabled" + Align + "\"");
				writer.Write("><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"14px\"/></td>\r\n"
				+ "\t\t\t\t<td class=\"SliderTick2Disabled" + Align + "\"><img alt=\"\" src=\"" + Internal_CommonImagePath 
					+ "spacer.gif\" width=\"5px\" height=\"14px\"/></td>\r\n"
				+ "\t\t\t</tr>\r\n"

				+ "\t\t\t<tr id=\"" + ClientID + "_labels_enabled\" style=\"display:none;\">\r\n"
				+ "\t\t\t\t<td");	RenderAlignment(writer);	writer.Write(" valign=\"top\" class=\"smallReg");
				if (InternalSettings_RegionDark) writer.Write(" BgDark");
				writer.Write("\" nowrap id=\"" + ClientID + "_min_label\">");
				RenderLabel(writer, MinimumLabel);
				writer.Write("</td>\r\n"
				+ "\t\t\t\t<td");	RenderAlignment(writer);	writer.Write(" valign=\"top\" class=\"smallReg");
				if (InternalSettings_RegionDark) writer.Write(" BgDark");
				writer.Write("\" nowrap id=\"" + ClientID + "_mid_label\">");
				RenderLabel(writer, MidLabel);
				writer.Write("</td>\r\n"
				+ "\t\t\t\t<td");	RenderAlignment(writer);	writer.Write(" valign=\"top\" class=\"smallReg");
				if (InternalSettings_RegionDark) writer.Write(" BgDark");
				writer.Write("\" nowrap id=\"" + ClientID + "_max_label\">");
				RenderLabel(writer, MaximumLabel);
				writer.Write("</td>\r\n"
				+ "\t\t\t</tr>\r\n"

				+ "\t\t\t<tr id=\"" + ClientID + "_labels_disabled\" style=\"display:none;\">\r\n"
				+ "\t\t\t\t<td");	RenderAlignment(writer);	writer.Write(" valign=\"top\" class=\"smallReg StyledLabelDisabled\" nowrap id=\"" 
					+ ClientID + "_min_label_disabled\">");
				RenderLabel(writer, MinimumLabel);
				writer.Write("</td>\r\n"
				+ "\t\t\t\t<td");	RenderAlignment(writer);	writer.Write(" valign=\"top\" class=\"smallReg StyledLabelDisabled\" nowrap id=\""
					+ ClientID + "_mid_label_disabled\">");
				RenderLabel(writer, MidLabel);
				writer.Write("</td>\r\n"
				+ "\t\t\t\t<td");	RenderAlignment(writer);	writer.Write(" valign=\"top\" class=\"smallReg StyledLabelDisabled\" nowrap id=\""
					+ ClientID + "_max_label_disabled\">");
				RenderLabel(writer, MaximumLabel);
				writer.Write("</td>\r\n"
				+ "\t\t\t</tr>\r\n"
				+ "\t\t</table>\r\n\r\n"

				+ "\t\t</div>\r\n\r\n"

				+ "\t\t</td>");
			// Adds an empty cell with the id ClientID_display, which the script can fill as the
			// slider is dragged.
			if (ShowRunningCount) {
				writer.Write("\r\n"
				+ "\t\t<td valign=\"top\" width=\"10px\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"10px\" height=\"1px\"/></td>\r\n"
				+ "\t\t<td id=\"" + ClientID + "_display\" valign=\"top\" class=\"bodyBold");
				if (InternalSettings_RegionDark) writer.Write(" BgDark");
				writer.Write("\"></td>");
			}
			writer.Write("\r\n\t</tr>\r\n</table>\r\n\r\n"
				+ "");
			if (!PaddingLeft.IsEmpty) writer.Write("\r\n</td></tr></table>");
			// Render does not call the base child rendering, so the two hidden inputs are written
			// here. They must come before the script that refers to their IDs.
			_enabledSliderTextBox.RenderControl(writer);		writer.Write("\r\n"
				+ "");
			_sliderValueTextBox.RenderControl(writer);
			
			if (HtmlComments) writer.Write("\r\n\r\n<!-- Set State of Slider -->\r\n<!-- =================== -->");
			// Declares global min, max, runcount and action variables prefixed with ClientID, then
			// calls CSlider.Set with 'register' and the hidden inputs' IDs.
			writer.Write("\r\n<script type=\"text/javascript\">\r\n"
				+ "var " + ClientID + "_min\t  = " + MinimumValue + ";\r\n"
				+ "var " + ClientID + "_max\t  = " + MaximumValue + ";\r\n"
				+ "var " + ClientID + "_runcount = " + (ShowRunningCount ? "true" : "false") + ";\r\n"
				+ "var " + ClientID + "_action = \"");
			RenderAction(writer);
			writer.Write("\";"
				+ "\r\n"
				+ "CSlider.Set('" + ClientID + "','" + _enabledSliderTextBox.ClientID + "','"
					  + _sliderValueTextBox.ClientID + "','" + Align + "','register');\r\n"
				+ "</script>\r\n");			
		}
	}
}
