/*
 * Renders a collapsible, optionally bordered box server control as HTML table markup, with its
 * child head, sub-head, body and foot sections, and builds JavaScript call strings that open,
 * close, hide, show, enable or disable it on the client. Configuration is held in ViewState-backed
 * properties, and the Visible and Enabled getters also ask the page's IRightsInfo whether the
 * RightsString is granted. Render first calls CheckParentsAndChildren, which validates the
 * children once and caches the index of each visible section. It then picks one of three layout
 * methods by BoxType. Those methods place the cached children into rows whose ids are derived from
 * ClientID, and decide each row's initial display from Type and a per-control cookie.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Security.Permissions;

namespace Obrefen.Gardetra.WidgetsServerControls {
	/// <summary>
	/// Server Control for Widget BoundBox
	/// </summary>
	[
	 ToolboxData("<{0}:BoundBox runat=server></{0}:BoundBox>"),
	 DefaultProperty("Text"),
	 Designer(typeof(Obrefen.Gardetra.WidgetsServerControls.BoundBoxDesigner)),
	 ParseChildren(false)
	]
	public class BoundBox : WidgetWithSkin, IWidgetEnableByJavaScript, IWidgetBottomSpacer,
							IWidgetOpenBoxByJavaScript, IWidgetScrollable, IWidgetHideByJavaScript
							, IWidgetRightsAware, IDynamicallyResizable
	                        {
		/// <summary>
		/// Rights key handed to the page's rightsGranted check; an unset value reads back as the
		/// empty string, which switches every rights check in this class off.
		/// </summary>
		[Bindable(true), Category("Behavior"), DefaultValue(""),
		 Description("The rights string passed to the rightsGranted function on the Page.")]
		public string RightsString {
			//Saved in control HTML
			get {
				object o = ViewState["RightsString"]; return (o == null) ? "" : (string) o;}
			set {
				ViewState["RightsString"] = value;}
			}

		/// <summary>
		/// Chooses which getter applies the rights check: Remove makes Visible consult it, and
		/// Disable makes Enabled consult it. The other getter then ignores the rights entirely.
		/// </summary>
		[Bindable(true), Category("Behavior"), DefaultValue(RightsBehaviorType.Disable),
		 Description("The method of disabling the control when rights are not granted.")]
		public RightsBehaviorType RightsBehavior {
			//Saved in control HTML
			get {
				object o = ViewState["RightsBehavior"];
				return (o == null) ?  RightsBehaviorType.Disable : (RightsBehaviorType) o;}
			set {
				ViewState["RightsBehavior"] = value;}
			}

		/// <summary>
		/// Unlike the base property, the getter reads the stored ViewState value rather than
		/// base.Visible, and ANDs it with the rights result.
		/// </summary>
		[Bindable(true), Category("Behavior"), DefaultValue(true),
		 Description("Rendered on the Page {false, true}.")]
		public override bool Visible {
			//Saved in control HTML
			get {
			//rightsGranted always defaults to true on the Page
				bool rights = true;
				// The page is asked only when a rights string exists, the behaviour is Remove, and
				// the page implements IRightsInfo; in every other case rights stays true.
				if ((RightsString != null) && (RightsString.Length > 0) && (RightsBehavior == RightsBehaviorType.Remove)) {
					IRightsInfo rightsAwarePage = this.Page as IRightsInfo;
					if (rightsAwarePage != null) {
						rights = rightsAwarePage.rightsGranted(RightsString, this);
					}
				}
				object o = ViewState["Visible"];
				// With nothing stored the result is just rights; with a stored value it is that
				// value AND rights. For example, RightsString "x", behaviour Remove and a page
				// that denies "x" give false even when Visible was set to true.
				if ((o == null ? rights : (bool) o) && rights) {
					return true;
				}
				return false;}
			// The setter writes both ViewState and base.Visible, so the framework's own visibility
			// stays in step with the stored flag. Rights still apply on every read.
			set {
				ViewState["Visible"] = value;
				base.Visible = value;
			}
		}

		/// <summary>
		/// Same rule as Visible, but the rights check is applied only when RightsBehavior is
		/// Disable. The setter stores the flag only; Render turns a false result into an inline
		/// disabling script rather than omitting the markup.
		/// </summary>
		[Bindable(true), Category("Behavior"), DefaultValue(true),
		 Description("Enabled or Disabled. {true, false}")]
		public virtual bool Enabled {
			//Saved in control HTML
			get {
			//rightsGranted always defaults to true on the Page
				bool rights = true;
				if ((RightsString != null) && (RightsString.Length > 0) && (RightsBehavior == RightsBehaviorType.Disable)) {
					IRightsInfo rightsAwarePage = this.Page as IRightsInfo;
					if (rightsAwarePage != null) {
						rights = rightsAwarePage.rightsGranted(RightsString, this);
					}
				}
				object o = ViewState["Enabled"];
				// With nothing stored the result equals rights; otherwise it is the stored flag
				// AND rights, so a denied right always yields false.
				if ((o == null ? rights : (bool) o) && rights) {
					return true;
				}
				return false;
				}
			set {
				ViewState["Enabled"] = value;}
			}

		/// <summary>
		/// A hidden box is still rendered, with style display:none on its outer table and on the
		/// bottom spacer div, whereas an invisible box writes nothing at all.
		/// </summary>
		[Bindable(true), Category("Behavior"), DefaultValue(false),
		 Description("Hidden or Shown on Page. {false, true}.")]
		public virtual bool Hidden {
			//Saved in control HTML
			get {
				// Only a stored true counts; an unset value means shown.
				object o = ViewState["Hidden"];
				if (o != null && (bool) o) {
					return true;}
				return false;}
			set {
				ViewState["Hidden"] = value;}
			}

		/// <summary>
		/// Collapse behaviour. The Force values and NonCollapsible fix the open state, while
		/// DefaultOpen and DefaultClose let a cookie override the initial state (see
		/// Internal_CurrentlyMaximized).
		/// </summary>
		[Category("Appearance"), DefaultValue(CollapseType.DefaultOpen),
		 Description("Type of box. {NonCollapsible, DefaultOpen, DefaultClose, ForceOpen, ForceClose}")]
		public virtual CollapseType Type {
			//Saved in control HTML
			get {
				object o = ViewState["Type"];
				return (o == null) ?  CollapseType.DefaultOpen : (CollapseType) o;}
			set {
				ViewState["Type"] = value;}
			}

		/// <summary>
		/// Selects which of the three layout methods Render uses; UnderlineOnly and NoBox share one
		/// method.
		/// </summary>
		[Category("Appearance"), DefaultValue(BoxSurroundType.AllBoxed),
		 Description("Type of box. {AllBoxed, ContentBoxed, UnderlineOnly, NoBox}")]
		public virtual BoxSurroundType BoxType {
			//Saved in control HTML
			get {
				object o = ViewState["BoxType"];
				// When unset, the default comes from Internal_DefaultBoxType on the base class
				// rather than from the DefaultValue attribute.
				return (o == null) ?  Internal_DefaultBoxType : (BoxSurroundType) o;}
			set {
				ViewState["BoxType"] = value;}
			}

		/// <summary>
		/// Stored for the collapse indicator style; the render methods shown here do not read it
		/// themselves.
		/// </summary>
		[Category("Appearance"), DefaultValue(CollapseIndicatorType.DisclosureTriangle),
		 Description("Type of Indicator Used to Collapse Box. {DisclosureTriangle, PlusMinus}")]
		public virtual CollapseIndicatorType IndicatorType {
			//Saved in control HTML
			get {
				object o = ViewState["IndicatorType"];
				return (o == null) ?  CollapseIndicatorType.DisclosureTriangle : (CollapseIndicatorType) o;}
			set {
				ViewState["IndicatorType"] = value;}
			}

		/// <summary>
		/// Scroll mode stored for the shared DynamicResizing helpers, which receive this control
		/// when they render the scrolling body cell.
		/// </summary>
		[Bindable(true), Category("Behavior"), DefaultValue(ScrollType.Off),
		 Description("Causes content to scroll. {Auto, On, Off} Default Off.")]
		public virtual Obrefen.Gardetra.WidgetsServerControls.ScrollType Scrollable
		{
			get {
				object o = ViewState["Scrollable"];
				return (o == null) ?  ScrollType.Off : (ScrollType) o;}
			set {
				ViewState["Scrollable"] = value;}
		}

		/// <summary>
		/// Width is kept in ViewState as the Unit's string form and parsed back on every read, for
		/// example "50%" round-trips to a Percentage unit. An unset value gives Unit.Empty, and
		/// then no width attribute is written.
		/// </summary>
		[Bindable(true), Category("Appearance"), DefaultValue(""),
		 Description("Width of the Control.")]
		public virtual Unit Width {
			get {
				object o = ViewState["Width"];
				return (o == null) ?  Unit.Empty : new Unit((string) o);}
			set {
				ViewState["Width"] = value.ToString();}
			}

		/// <summary>
		/// Stored as a string in the same way as Width. A percentage height also adds the extra _MN
		/// row in each layout, which carries the height while the content rows are collapsed.
		/// </summary>
		[Bindable(true), Category("Appearance"), DefaultValue(0),
		 Description("Minimum Height. 0=No Height.")]
		public virtual Unit Height {
			get {
				object o = ViewState["Height"];
				// An unset Height reads as Unit.Empty, not as a zero-length unit.
				return (o == null) ? Unit.Empty : new Unit((string) o);
				}
			set {
				ViewState["Height"] = value.ToString();
				}
			}

		/// <summary>
		/// Height of the spacer image placed under AllBoxed and ContentBoxed boxes; an unset value
		/// reads as 10px. Setting an empty Unit suppresses the spacer.
		/// </summary>
		[Bindable(true), Category("Appearance"), DefaultValue("10px"),
		 Description("Space at bottom of Widget. (Default 10px)")]
		public virtual Unit BottomSpacer {
			get {
				object o = ViewState["BottomSpacer"];
				return (o == null) ? new Unit("10px") : new Unit((string) o);}
			set {
				ViewState["BottomSpacer"] = value.ToString();}
			}

		/// <summary>
		/// Boolean option kept in ViewState; unset reads as false.
		/// </summary>
		[Category("Appearance"), DefaultValue(false),
		 Description("Display Dragger to the Right in the Title Bar {true, false}. Only displayed for BoxType = AllBoxed.")]
		public virtual bool Dragger {
			get {
				object o = ViewState["Dragger"];
				return (o != null && (bool) o);}
			set {
				ViewState["Dragger"] = value;}
			}

		/// <summary>
		/// Decides whether the body rows start expanded. ForceOpen gives true, while ForceClose and
		/// NonCollapsible give false. The Default types use the cookie stored under ClientID: empty
		/// means the type's default, "F" means closed, and any other value means open. For example,
		/// DefaultClose with no cookie gives false, and DefaultClose with a cookie of "T" gives
		/// true.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool Internal_CurrentlyMaximized {
			get {
				if (Type == CollapseType.ForceOpen) {
					return true;}
				else if (Type == CollapseType.ForceClose || Type == CollapseType.NonCollapsible) {
					return false;}
				else {
					// The cookie is read lazily and cached in currentCookie, but only a non-empty
					// result sticks; an empty result is looked up again on the next read.
					if (currentCookie.Length == 0) {
							currentCookie = GlobalUtilities.ReadCookieSetting(this.ClientID, WidgetWithSkin.InDesignMode);}
					if (currentCookie.Length == 0) {
						if (Type == CollapseType.DefaultClose) {
							return false;}
						else {
							return true;}
					}
					else if (currentCookie == "F") {
						return false;}
					else {
						return true;}
				}
			}
		}

		/// <summary>
		/// True only when a visible head child exists and the box is AllBoxed, which is the only
		/// layout that draws a styled title bar.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool Internal_TitleBarShown {
			get {
				// The check populates foundHead; it runs at most once per instance, so it is cheap
				// to call here.
				CheckParentsAndChildren();
				return (foundHead && BoxType == BoxSurroundType.AllBoxed);}
			}


		/// <summary>
		/// Script text for the start of a resize; stored in ViewState and empty when unset.
		/// </summary>
		[Bindable(true), Category("Javascript"), DefaultValue(""),
		 Description("JavaScript Text run at the start of the Resize Operation.\nThis is typically used to hide dynamically resized scrollable regions.")]
		public virtual string onResizeStart {
			get {
				object o = ViewState["onResizeStart"];
				return (o == null) ? "" : (string) o;
				}
			set {
				// Line breaks are turned into spaces so the script stays on one line. Assigning
				// null throws a NullReferenceException from Replace.
				ViewState["onResizeStart"] = value.Replace("\n", " ").Replace("\r", " ");
				}
			}

		/// <summary>
		/// Counterpart of onResizeStart for the end of a resize; it gets the same newline
		/// flattening and the same null behaviour.
		/// </summary>
		[Bindable(true), Category("Javascript"), DefaultValue(""),
		 Description("JavaScript Text run at the end of the Resize Operation.\nThis is typically used to set the size of and show dynamically resized scrollable regions.")]
		public virtual string onResizeEnd {
			get {
				object o = ViewState["onResizeEnd"];
				return (o == null) ? "" : (string) o;
				}
			set {
				ViewState["onResizeEnd"] = value.Replace("\n", " ").Replace("\r", " ");
				}
			}

		/// <summary>
		/// Writes nothing for an invisible box. Otherwise it emits the chosen layout, then the
		/// bottom spacer, the optional preload images and, when disabled, a script block, with
		/// optional HTML comments around the whole output.
		/// </summary>
		protected override void Render(HtmlTextWriter expandedwriter) {
			if (Visible == false) {
				return;}
			// An existing CompressionWriter is used as is; any other writer is wrapped, so every
			// helper below writes through the same compressing writer.
			CompressionWriter writer = (expandedwriter is CompressionWriter) ? (CompressionWriter) expandedwriter : new CompressionWriter(expandedwriter);

			// Must run before the layout methods, because they rely on the found and index fields
			// it sets.
			CheckParentsAndChildren();

			if (WidgetWithSkin.HtmlComments) {
				writer.Write("\r\n\r\n<!-- BoundBox Start :  ");
				writer.Write(ClientID);
				writer.Write("\r\n\t ============== -->");
				}

			// A BoxType value outside these cases renders no table, but the spacer and scripts
			// below still run.
			switch (BoxType) {
				case BoxSurroundType.AllBoxed :
				  RenderAllBoxed(writer);
				  break;
				case BoxSurroundType.ContentBoxed :
				  RenderContentBoxed(writer);
				  break;
				case BoxSurroundType.UnderlineOnly :
				case BoxSurroundType.NoBox :
					RenderUnderlineOnlyOrNone(writer);
					break;
				}
			// The spacer div is written only for AllBoxed and ContentBoxed boxes.
			if (BoxType != BoxSurroundType.UnderlineOnly && BoxType != BoxSurroundType.NoBox) {
				RenderBottomSpacer(writer);}

			RenderOptionalPreload(writer);
			// The disabling script follows all of the box markup, so the elements it addresses by
			// id are already earlier in the page when the inline script executes.
			if (Enabled == false) {
				writer.Write("\r\n<script type=\"text/javascript\">\r\n");
				writer.Write(JavaScript_setDisabled());
				writer.Write("\r\n</script>");
				}
			if (WidgetWithSkin.HtmlComments) {
				writer.Write("\r\n<!-- BoundBox End :\t ");
				writer.Write(ClientID);
				writer.Write("\r\n\t ============ -->\r\n");
				}

		}


		#region JavaScript Interface Methods

		/// <summary>
		/// Each of these builders returns a single BoundBox.Act call that carries the ClientID, an
		/// action name, null, and the scrollable-parent argument. An invisible box yields an empty
		/// string, so callers can concatenate the result unconditionally.
		/// </summary>
		public virtual string JavaScript_openBox() {
			if (Visible) {
				return "BoundBox.Act('" + this.ClientID + "','open',null," + Obrefen.Gardetra.WidgetsServerControls.DynamicResizing.ArgumentIdOfScrollableParent(this) + ");";}
			else {
				return "";}
			}

		public virtual string JavaScript_closeBox() {
			if (Visible) {
				return "BoundBox.Act('" + this.ClientID + "','close',null," + Obrefen.Gardetra.WidgetsServerControls.DynamicResizing.ArgumentIdOfScrollableParent(this) + ");";}
			else {
				return "";}
			}

		public virtual string JavaScript_toggleBox() {
			if (Visible) {
				return "BoundBox.Act('" + this.ClientID + "','toggle',null," + Obrefen.Gardetra.WidgetsServerControls.DynamicResizing.ArgumentIdOfScrollableParent(this) + ");";}
			else {
				return "";}
			}

		/// <summary>
		/// Returns an expression rather than a statement. An invisible box yields the literal
		/// "false", so the result is always usable as a boolean.
		/// </summary>
		public virtual string JavaScript_getMaximized() {
			if (Visible) {
				return "BoundBox.GetMaximized('" + this.ClientID + "')";}
			else {
				return "false";}
			}

		public virtual string JavaScript_setHide() {
			if (Visible) {
				return "BoundBox.Act('" + this.ClientID + "','hide',null," + Obrefen.Gardetra.WidgetsServerControls.DynamicResizing.ArgumentIdOfScrollableParent(this) + ");";}
			else {
				return "";}
			}

		public virtual string JavaScript_setShow() {
			if (Visible) {
				return "BoundBox.Act('" + this.ClientID + "','show',null," + Obrefen.Gardetra.WidgetsServerControls.DynamicResizing.ArgumentIdOfScrollableParent(this) + ");";}
			else {
				return "";}
			}

		/// <summary>
		/// Builds the enable script in two passes: first one 'enable' Act call for each visible
		/// head child, then per-control enable calls for everything inside the visible body,
		/// sub-head and foot children. The head calls therefore always precede the content calls.
		/// </summary>
		public virtual string JavaScript_setEnabled() {
			if (Visible) {
				StringBuilder str = new StringBuilder();
				if(HasControls()) {
					int count = Controls.Count;
				   	for (int cnt = 0; cnt < count; cnt++) {
				   		if (Controls[cnt] is BoundBox_Head && Controls[cnt].Visible) {
							str.Append("BoundBox.Act('");
							str.Append(this.ClientID);
							str.Append("','enable',null," + Obrefen.Gardetra.WidgetsServerControls.DynamicResizing.ArgumentIdOfScrollableParent(this) + ");");}}}

				// Children of other types, and invisible children, are skipped; LiteralControl
				// children contribute nothing.
				if(HasControls()) {
					int count = Controls.Count;
				   	for (int cnt = 0; cnt < count; cnt++) {
						if ((Controls[cnt] is BoundBox_Body && Controls[cnt].Visible) || (Controls[cnt] is BoundBox_SubHead && Controls[cnt].Visible) || (Controls[cnt] is BoundBox_Foot && Controls[cnt].Visible)) {
							str.Append(EnableControlAndChildren(Controls[cnt]));}}}
				return str.ToString();}
			else {
				return "";}
			}

		/// <summary>
		/// Recursive helper. A control that implements IWidgetEnableByJavaScript supplies its own
		/// script. Any other HtmlControl except HtmlInputHidden, or any WebControl, gets a
		/// KisO_KEnable call with its ClientID. Plain controls, such as literals, emit nothing
		/// themselves but are still descended into.
		/// </summary>
		private string EnableControlAndChildren(Control ctl) {
		//Scan to bottom unless ctl is IWidget*ByJavaScript OR if you come across a BoundBox
			StringBuilder str = new StringBuilder();
			if (ctl is IWidgetEnableByJavaScript) {
				str.Append(((IWidgetEnableByJavaScript)ctl).JavaScript_setEnabled());}
			else
				if (    (ctl is System.Web.UI.HtmlControls.HtmlControl && ctl is System.Web.UI.HtmlControls.HtmlInputHidden == false)
					|| ctl is System.Web.UI.WebControls.WebControl ) {

				str.Append("KisO_KEnable('");
				str.Append(ctl.ClientID);
				str.Append("');");
				}

			if(ctl.HasControls()) {
				// Children are walked when the control does not implement the interface, or when
				// it is a BoundBox; only visible children are visited.
				if ((ctl is IWidgetEnableByJavaScript) == false || ctl is BoundBox) {
					int count = ctl.Controls.Count;
				   	for (int cnt = 0; cnt < count; cnt++) {
						if (ctl.Controls[cnt].Visible) {
							str.Append(EnableControlAndChildren(ctl.Controls[cnt]));}}}}
			return str.ToString();
		}
		/// <summary>
		/// Mirror of JavaScript_setEnabled that emits 'disable' actions and KisO_KDisable calls.
		/// Render uses this output when Enabled is false.
		/// </summary>
		public virtual string JavaScript_setDisabled() {
			if (Visible) {
				StringBuilder str = new StringBuilder();
				if(HasControls()) {
					int count = Controls.Count;
				   	for (int cnt = 0; cnt < count; cnt++) {
				   		if (Controls[cnt] is BoundBox_Head && Controls[cnt].Visible) {
							str.Append("BoundBox.Act('");
							str.Append(this.ClientID);
							str.Append("','disable',null," + Obrefen.Gardetra.WidgetsServerControls.DynamicResizing.ArgumentIdOfScrollableParent(this) + ");");}}}

				if(HasControls()) {
					int count = Controls.Count;
				   	for (int cnt = 0; cnt < count; cnt++) {
						if ((Controls[cnt] is BoundBox_Body && Controls[cnt].Visible) || (Controls[cnt] is BoundBox_SubHead && Controls[cnt].Visible) || (Controls[cnt] is BoundBox_Foot && Controls[cnt].Visible)) {
							str.Append(DisableControlAndChildren(Controls[cnt]));}}}
				return str.ToString();}
			else {
				return "";}
			}

		/// <summary>
		/// Same traversal as EnableControlAndChildren, with the disable calls in place of the
		/// enable calls; the two should be changed together.
		/// </summary>
		private string DisableControlAndChildren(Control ctl) {
		//Scan to bottom unless ctl is IWidget*ByJavaScript OR if you come across a BoundBox
			StringBuilder str = new StringBuilder();
			if (ctl is IWidgetEnableByJavaScript) {
				str.Append(((IWidgetEnableByJavaScript)ctl).JavaScript_setDisabled());}
			else
				if (    (ctl is System.Web.UI.HtmlControls.HtmlControl && ctl is System.Web.UI.HtmlControls.HtmlInputHidden == false)
					|| ctl is System.Web.UI.WebControls.WebControl ) {

				str.Append("KisO_KDisable('");
				str.Append(ctl.ClientID);
				str.Append("');");
				}

			if(ctl.HasControls()) {
				// Descends under the same condition as the enable walk: non-implementers, or any
				// BoundBox.
				if ((ctl is IWidgetEnableByJavaScript) == false || ctl is BoundBox) {
					int count = ctl.Controls.Count;
				   	for (int cnt = 0; cnt < count; cnt++) {
						if (ctl.Controls[cnt].Visible) {
							str.Append(DisableControlAndChildren(ctl.Controls[cnt]));}}}}
			return str.ToString();
		}
	#endregion

	#region Private methods

		/// <summary>
		/// Validates the children and records where each visible section sits. It runs only once
		/// per instance, so sections made visible or invisible after the first call are not
		/// noticed.
		/// </summary>
		private void CheckParentsAndChildren() {
			if (runCheck) {
				return;} //Already checked

			// The flag is set before validation, so an exception thrown below is not raised again
			// on a later call.
			runCheck = true;
			if (HasControls()) {
			//if make sure child controls are BoundBox_Head or BoundBox_Body or BoundBox_Foot
			//record which are Head and which are Body as well
				int count = Controls.Count;
			   	for (int cnt = 0; cnt < count; cnt++) {
					// Only children with a non-null ClientID are checked and recorded.
					if (Controls[cnt].ClientID != null) {
					   // Any child other than the four section types or a LiteralControl throws an
					   // ApplicationException that names the offending type and id. LiteralControl
					   // is allowed because, with ParseChildren(false), markup text between the
					   // tags becomes literal children.
					   if ((Controls[cnt] is BoundBox_Head) == false && (Controls[cnt] is BoundBox_SubHead) == false && (Controls[cnt] is BoundBox_Body) == false && (Controls[cnt] is BoundBox_Foot) == false && (Controls[cnt] is System.Web.UI.LiteralControl) == false) {
					  	  throw new System.ApplicationException("BoundBox (" + ClientID + ") must have BoundBox_Head or BoundBox_Body or BoundBox_Foot as children. Currently has " + Controls[cnt].GetType() + " (" + Controls[cnt].ClientID + ").");
						  }
					   // Only visible sections are recorded. If two visible children of the same
					   // kind exist, the later index overwrites the earlier one; for example,
					   // heads at 1 and 3 leave indexHead as 3, and only that head renders.
					   if (Controls[cnt] is BoundBox_Head && (Controls[cnt].Visible)) {
						   foundHead = true;
						   indexHead = cnt;}
					   if (Controls[cnt] is BoundBox_SubHead && (Controls[cnt].Visible)) {
						   foundSubHead = true;
						   indexSubHead = cnt;}
					   if (Controls[cnt] is BoundBox_Body && (Controls[cnt].Visible)) {
						   foundBody = true;
						   indexBody = cnt;}
					   if (Controls[cnt] is BoundBox_Foot && (Controls[cnt].Visible)) {
						   foundFoot = true;
						   indexFoot = cnt;}
						}}}
			}

		/// <summary>
		/// Writes a div with id ClientID_space that holds a 1px-wide spacer image whose height is
		/// the BottomSpacer unit's string form, for example height="10px" by default. A Hidden box
		/// hides the div too.
		/// </summary>
		private void RenderBottomSpacer(HtmlTextWriter writer) {
			if (BottomSpacer.IsEmpty == false) {
				if (WidgetWithSkin.HtmlComments) {
					writer.Write("\r\n<!-- Bottom Spacer -->");}
				writer.Write("\r\n<div id=\"");
				writer.Write(ClientID);
				writer.Write("_space\"");
				RenderHidden(writer);
				writer.Write("><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"1px\" height=\"");
				writer.Write(BottomSpacer);
				writer.Write("\"/></div>\r\n");}
			else {
				if (WidgetWithSkin.HtmlComments) {
					writer.Write("\r\n<!-- No Bottom Spacer -->\r\n");}
			}
		}

		/// <summary>
		/// Writes the nine collapse-indicator and dragger images in a div when
		/// StringUtils.IncludePreloadImages allows it for the "BoundBoxPreload" key. The div is
		/// display:none unless Internal_DisplayPreloadedImages is set.
		/// </summary>
		private void RenderOptionalPreload(HtmlTextWriter writer) {
			//Some of these are not needed, but a request comes in, everything will be cached
			if (StringUtils.IncludePreloadImages(this.Page, "BoundBoxPreload")) {
				if (this.Internal_DisplayPreloadedImages) {
					writer.Write("<div>");}
				else {
					writer.Write("<div style=\"display:none;\">");}
				writer.Write("<img alt=\"\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("BoundBox_Plus_Closed.gif\"/>");
				writer.Write("<img alt=\"\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("BoundBox_Plus_Open.gif\"/>");
				writer.Write("<img alt=\"\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("BoundBox_Tr_Closed.gif\"/>");
				writer.Write("<img alt=\"\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("BoundBox_Tr_Open.gif\"/>");

				writer.Write("<img alt=\"\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("BoundBoxNT_Plus_Closed.gif\"/>");
				writer.Write("<img alt=\"\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("BoundBoxNT_Plus_Open.gif\"/>");
				writer.Write("<img alt=\"\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("BoundBoxNT_Tr_Closed.gif\"/>");
				writer.Write("<img alt=\"\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("BoundBoxNT_Tr_Open.gif\"/>");

				writer.Write("<img alt=\"\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("BoundBox_Dragger_Over.gif\"/>");
				writer.Write("</div>");}
			}

		/// <summary>
		/// Each of these four helpers renders only the single child recorded by
		/// CheckParentsAndChildren, and does nothing when that kind of section was not found.
		/// </summary>
		private void RenderHeadChild(HtmlTextWriter writer) {
			if (foundHead) {
				Controls[indexHead].RenderControl(writer);}
		}

		private void RenderSubHeadChild(HtmlTextWriter writer) {
			if (foundSubHead) {
				Controls[indexSubHead].RenderControl(writer);}
		}

		private void RenderBodyChild(HtmlTextWriter writer) {
			if (foundBody) {
				Controls[indexBody].RenderControl(writer);}
		}

		private void RenderFootChild(HtmlTextWriter writer) {
			if (foundFoot) {
				Controls[indexFoot].RenderControl(writer);}
		}

		/// <summary>
		/// Writes any non-empty width. The layouts call it only on the title row's middle cell,
		/// whereas the outer table gets just the percentage form below.
		/// </summary>
		private void RenderWidth(HtmlTextWriter writer) {
			if (Width.IsEmpty == false) {
				writer.Write(" width=\"");
				writer.Write(Width);
				writer.Write("\"");}
		}

		/// <summary>
		/// A pixel width such as 300px is skipped here, so the outer table only stretches for
		/// percentage widths such as 80%.
		/// </summary>
		private void RenderPercentWidth(HtmlTextWriter writer) {
			if (Width.IsEmpty == false) {
				if (Width.Type == UnitType.Percentage) {
					writer.Write(" width=\"");
					writer.Write(Width);
					writer.Write("\"");}}
		}

		/// <summary>
		/// Used only on the _MN placeholder row's cell, where it carries the percentage height.
		/// </summary>
		private void RenderHeight(HtmlTextWriter writer) {
			if (Height.IsEmpty == false) {
				writer.Write(" height=\"");
				writer.Write(Height);
				writer.Write("\"");}
		}

		/// <summary>
		/// Outer tables get a height attribute only when Height is a percentage.
		/// </summary>
		private void RenderPercentHeight(HtmlTextWriter writer) {
			if (Height.IsEmpty == false) {
				if (Height.Type == UnitType.Percentage) {
					writer.Write(" height=\"");
					writer.Write(Height);
					writer.Write("\"");}}
		}

		/// <summary>
		/// Used on the outer table and on the spacer div, so a Hidden box hides both.
		/// </summary>
		private void RenderHidden(HtmlTextWriter writer) {
			if (Hidden == true) {
				writer.Write(" style=\"display:none;\"");}
		}

		/// <summary>
		/// The body cell's opening markup, including any scrolling wrapper, comes from
		/// DynamicResizing; the CSS class passed in styles that cell.
		/// </summary>
		private void RenderScrollStart(HtmlTextWriter writer, string CSSClass) {
			Obrefen.Gardetra.WidgetsServerControls.DynamicResizing.RenderScrollStart(this, ClientID, writer, CSSClass);
			}

		private void RenderScrollEnd(HtmlTextWriter writer) {
			Obrefen.Gardetra.WidgetsServerControls.DynamicResizing.RenderScrollEnd(this, writer);
			}

		private void RenderScrollAdjustmentJavascript(HtmlTextWriter writer) {
			Obrefen.Gardetra.WidgetsServerControls.DynamicResizing.RenderScrollAdjustmentJavascript(this, ClientID, writer);
			}

		/// <summary>
		/// Adds display:none to a content row only when the box is collapsible, has a visible head
		/// and is currently collapsed. Without a head a row is never hidden, and NonCollapsible
		/// rows are always shown.
		/// </summary>
		public void RenderMaximizedDisplay(HtmlTextWriter writer) {
			if (Type != CollapseType.NonCollapsible) {
				if (foundHead == true && Internal_CurrentlyMaximized == false) {
					writer.Write(" style=\"display:none;\"");}}
		}

		/// <summary>
		/// Inverse of RenderMaximizedDisplay for the _MN row. NonCollapsible always hides it, and
		/// otherwise it shows only when a head exists and the box is collapsed. For example, a
		/// DefaultClose box with a head and no cookie shows _MN and hides _T, _M and _B.
		/// </summary>
		private void RenderMinimizedDisplay(HtmlTextWriter writer) {
			if (Type == CollapseType.NonCollapsible) {
				writer.Write(" style=\"display:none;\"");}
			else {
				if (foundHead == false || Internal_CurrentlyMaximized == true) {
					writer.Write(" style=\"display:none;\"");}
			}
		}

		/// <summary>
		/// Three-column table: a 6px left edge, the content column and an 8px right edge. When a
		/// head exists, the title bar takes three to four rows (top edge, head, optional sub-head,
		/// bottom edge). The _T, _M and _B body rows follow, then the foot child and, for
		/// percentage heights, the _MN row. The scroll adjustment script is written after the table
		/// closes.
		/// </summary>
		private void RenderAllBoxed(HtmlTextWriter writer) {
			writer.Write("\r\n\t<table id=\"");
			writer.Write(ClientID);
			writer.Write("\"");
			RenderHidden(writer);
			RenderPercentWidth(writer);
			RenderPercentHeight(writer);
			writer.Write(" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">");
			// Without a head, the title-bar rows are skipped and a plain top border row is written
			// instead; the body cannot be collapsed then, because RenderMaximizedDisplay never
			// hides rows without a head.
			if (foundHead) {
				//Top Line of TitleBox
				writer.Write("\r\n\t<tr>\r\n\t\t<td class=\"BndBoxTleTL\" width=\"6px\"><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
				writer.Write("\r\n\t\t<td class=\"BndBoxTleTC\"");
				RenderWidth(writer);
				writer.Write("><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"5px\" height=\"5px\"/></td>");
				writer.Write("\r\n\t\t<td class=\"BndBoxTleTR\" width=\"8px\"><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"8px\" height=\"6px\"/></td>\r\n\t</tr>");
				writer.Write("\r\n\t<tr>\r\n\t\t<td class=\"BndBoxTleML\"><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>" );
				writer.Write("\r\n\t\t<td class=\"BndBoxTleBg\" nowrap>\r\n");
				RenderHeadChild(writer);
				writer.Write("\r\n\t\t</td>");
				writer.Write("\r\n\t\t<td class=\"BndBoxTleMR\"><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"8px\" height=\"6px\"/></td>\r\n\t</tr>\r\n");

				if (foundSubHead) {
					// When the sub-head has MinimizeSubHead set, its row gets the id ClientID_SUB
					// and the same display rule as the body rows, so it collapses with them;
					// otherwise it stays visible.
					if (((BoundBox_SubHead)Controls[indexSubHead]).MinimizeSubHead) {
						writer.Write("\r\n\t<tr id=\"");
						writer.Write(ClientID);
						writer.Write("_SUB\"");
						RenderMaximizedDisplay(writer);
						writer.Write(">");
					}
					else {
						writer.Write("\r\n\t<tr>");}
					writer.Write("\r\n\t\t<td class=\"BndBoxTleML\"><img alt=\"\" src=\"");
					writer.Write(Internal_CommonImagePath);
					writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
					// Collapsible boxes indent the sub-head cell by 14px; NonCollapsible boxes do
					// not.
					if (Type == CollapseType.NonCollapsible) {
						writer.Write("\r\n\t\t<td class=\"BndBoxTleBg\">");}
					else {
						writer.Write("\r\n\t\t<td class=\"BndBoxTleBg\" style=\"padding-left:14px;\">");}
					RenderSubHeadChild(writer);
					writer.Write("</td>");
					writer.Write("\r\n\t\t<td class=\"BndBoxTleMR\"><img alt=\"\" src=\"");
					writer.Write(Internal_CommonImagePath);
					writer.Write("spacer.gif\" width=\"8px\" height=\"6px\"/></td>\r\n\t</tr>\r\n");
					}

				// Bottom edge of the title bar. It is followed by _T, the body's own top border
				// row, which the head branch styles with the BoundBoxBod classes and which
				// collapses with the body.
				writer.Write("\r\n\t<tr>\r\n\t\t<td class=\"BndBoxTleBL\"><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"6px\" height=\"5px\"/></td>"); writer.Write("\r\n\t\t<td class=\"BndBoxTleBC\"><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"6px\" height=\"5px\"/></td>"); writer.Write("\r\n\t\t<td class=\"BndBoxTleBR\"><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"8px\" height=\"5px\"/></td>\r\n\t</tr>");
				//Next row is T, M, B in case a Maximum width or height are set
				writer.Write("\r\n\t<tr id=\"");
				writer.Write(ClientID);
				writer.Write("_T\"");
				RenderMaximizedDisplay(writer);
				writer.Write(">\r\n\t\t<td class=\"BoundBoxBodTL\" width=\"6px\"><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
				writer.Write("\r\n\t\t<td class=\"BoundBoxBodTC\"><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>"); writer.Write("\r\n\t\t<td class=\"BoundBoxBodTR\" width=\"6px\"><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"8px\" height=\"6px\"/></td>\r\n\t</tr>");
				}
			else {
				//Next row is T, M, B in case a Maximum width or height are set
				writer.Write("\r\n\t<tr id=\"");
				writer.Write(ClientID);
				writer.Write("_T\"");
				RenderMaximizedDisplay(writer);
				writer.Write(">\r\n\t\t<td class=\"BndBoxTL\"><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
				writer.Write("\r\n\t\t<td class=\"BndBoxTC\"><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
				writer.Write("\r\n\t\t<td class=\"BndBoxTR\"><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"8px\" height=\"6px\"/></td>\r\n\t</tr>");
				}
			// The _M row holds the body child between the side cells; for example, ClientID "box1"
			// gives the id "box1_M".
			writer.Write("\r\n\t<tr id=\"");
			writer.Write(ClientID);
			writer.Write("_M\"");
			RenderMaximizedDisplay(writer);
			writer.Write(">\r\n\t\t<td class=\"BndBoxML\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>\r\n");
			RenderScrollStart(writer, "BndBoxBg");
			RenderBodyChild(writer);
			RenderScrollEnd(writer);
			writer.Write("\r\n\t\t<td class=\"BndBoxMR\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"8px\" height=\"9px\"/></td>\r\n\t</tr>");
			writer.Write("\r\n\t<tr id=\"");
			writer.Write(ClientID);
			writer.Write("_B\"");
			RenderMaximizedDisplay(writer);
			writer.Write(">\r\n\t\t<td class=\"BndBoxBL\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"6px\" height=\"8px\"/></td>");
			writer.Write("\r\n\t\t<td class=\"BndBoxBC\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"6px\" height=\"8px\"/></td>"); writer.Write("\r\n\t\t<td class=\"BndBoxBR\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"8px\" height=\"8px\"/></td>\r\n\t</tr>\r\n");
			// The foot child is rendered directly into the table, so it must write its own
			// complete rows.
			RenderFootChild(writer); //Includes empty rows
			// Only a percentage height adds the _MN row, which is shown while the box is collapsed
			// so the table keeps its height.
			if (Height.Type == UnitType.Percentage) {
				//This row is to tunnel the height through the Null Display;
				writer.Write("\r\n\t<tr id=\"");
				writer.Write(ClientID);
				writer.Write("_MN\"");
				RenderMinimizedDisplay(writer);
				writer.Write(">\r\n\t\t<td colspan=\"3\" valign=\"top\"");
				RenderHeight(writer);
				writer.Write("><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"1px\" height=\"1px\"/></td>\r\n\t</tr>");
			}
			// The table is closed before the scroll adjustment script, so the script follows the
			// markup it works on.
			writer.Write("\r\n\t</table>\r\n");

			RenderScrollAdjustmentJavascript(writer);

		}

		/// <summary>
		/// Same row structure as RenderAllBoxed, but the head and sub-head rows have no CSS
		/// classes, so only the body gets a border. The _T top border row is written whether or not
		/// a head exists.
		/// </summary>
		private void RenderContentBoxed(HtmlTextWriter writer) {
			writer.Write("\r\n\t<table id=\"");
			writer.Write(ClientID);
			writer.Write("\"");
			RenderHidden(writer);
			RenderPercentWidth(writer);
			RenderPercentHeight(writer);
			writer.Write(" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">");
			// Without a head, the layout starts directly at the _T row, and the body rows are
			// never hidden.
			if (foundHead) {
				//Top Line of TitleBox
				writer.Write("\r\n\t<tr>\r\n\t\t<td width=\"6px\"><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
				writer.Write("\r\n\t\t<td");
				RenderWidth(writer);
				writer.Write("><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
				writer.Write("\r\n\t\t<td width=\"8px\"><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"8px\" height=\"6px\"/></td>\r\n\t</tr>");
				writer.Write("\r\n\t<tr>\r\n\t\t<td><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>" );
				writer.Write("\r\n\t\t<td nowrap>\r\n");
				RenderHeadChild(writer);
				writer.Write("\r\n\t\t</td>");
				writer.Write("\r\n\t\t<td><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"8px\" height=\"6px\"/></td>\r\n\t</tr>\r\n");

				if (foundSubHead) {
					if (((BoundBox_SubHead)Controls[indexSubHead]).MinimizeSubHead) {
						writer.Write("\r\n\t<tr id=\"");
						writer.Write(ClientID);
						writer.Write("_SUB\"");
						RenderMaximizedDisplay(writer);
						writer.Write(">");
					}
					else {
						writer.Write("\r\n\t<tr>");}
					writer.Write("\r\n\t\t<td><img alt=\"\" src=\"");
					writer.Write(Internal_CommonImagePath);
					writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
					if (Type == CollapseType.NonCollapsible) {
						writer.Write("\r\n\t\t<td>");}
					else {
						writer.Write("\r\n\t\t<td style=\"padding-left:14px;\">");}
					RenderSubHeadChild(writer);
					writer.Write("</td>");
					writer.Write("\r\n\t\t<td><img alt=\"\" src=\"");
					writer.Write(Internal_CommonImagePath);
					writer.Write("spacer.gif\" width=\"8px\" height=\"6px\"/></td>\r\n\t</tr>\r\n");}

				writer.Write("\r\n\t<tr>\r\n\t\t<td><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"6px\" height=\"5px\"/></td>"); writer.Write("\r\n\t\t<td><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"6px\" height=\"5px\"/></td>"); writer.Write("\r\n\t\t<td><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"8px\" height=\"5px\"/></td>\r\n\t</tr>");
				//Next row is T, M, B in case a Maximum width or height are set
				}
				writer.Write("\r\n\t<tr id=\"");
				writer.Write(ClientID);
				writer.Write("_T\"");
				RenderMaximizedDisplay(writer);
				writer.Write(">\r\n\t\t<td class=\"BndBoxTL\"><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
				writer.Write("\r\n\t\t<td class=\"BndBoxTC\"><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
				writer.Write("\r\n\t\t<td class=\"BndBoxTR\"><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"8px\" height=\"6px\"/></td>\r\n\t</tr>");
			writer.Write("\r\n\t<tr id=\"");
			writer.Write(ClientID);
			writer.Write("_M\"");
			RenderMaximizedDisplay(writer);
			writer.Write(">\r\n\t\t<td class=\"BndBoxML\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>\r\n");
			RenderScrollStart(writer, "BndBoxBg");
			RenderBodyChild(writer);
			RenderScrollEnd(writer);
			writer.Write("\r\n\t\t<td class=\"BndBoxMR\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"8px\" height=\"6px\"/></td>\r\n\t</tr>");
			writer.Write("\r\n\t<tr id=\"");
			writer.Write(ClientID);
			writer.Write("_B\"");
			RenderMaximizedDisplay(writer);
			writer.Write(">\r\n\t\t<td class=\"BndBoxBL\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"6px\" height=\"8px\"/></td>");
			writer.Write("\r\n\t\t<td class=\"BndBoxBC\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"6px\" height=\"8px\"/></td>"); writer.Write("\r\n\t\t<td class=\"BndBoxBR\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"8px\" height=\"8px\"/></td>\r\n\t</tr>\r\n");
			RenderFootChild(writer); //Includes empty rows
			if (Height.Type == UnitType.Percentage) {
				//This row is to tunnel the height through the Null Display;
				writer.Write("\r\n\t<tr id=\"");
				writer.Write(ClientID);
				writer.Write("_MN\"");
				RenderMinimizedDisplay(writer);
				writer.Write(">\r\n\t\t<td colspan=\"3\" valign=\"top\"");
				RenderHeight(writer);
				writer.Write("><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"1px\" height=\"1px\"/></td>\r\n\t</tr>");
			}
			writer.Write("\r\n\t</table>\r\n");
			RenderScrollAdjustmentJavascript(writer);
		}

		/// <summary>
		/// Single-column layout shared by UnderlineOnly and NoBox: an optional head block, then the
		/// _M body row, an optional _B spacer row, the foot child and an optional _MN row. No
		/// bottom spacer follows, because Render skips it for these types.
		/// </summary>
		private void RenderUnderlineOnlyOrNone(HtmlTextWriter writer) {
			writer.Write("\r\n\t<table id=\"");
			writer.Write(ClientID);
			writer.Write("\"");
			RenderHidden(writer);
			RenderPercentWidth(writer);
			RenderPercentHeight(writer);
			writer.Write(" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">");
			if (foundHead) {
				writer.Write("\r\n\t<tr>\r\n\t\t<td");
				RenderWidth(writer);
				writer.Write("><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>\r\n\t</tr>");
				writer.Write("\r\n\t<tr>\r\n\t\t<td nowrap>\r\n");
				RenderHeadChild(writer);
				writer.Write("\r\n\t\t</td>\r\n\t</tr>\r\n");
				if (foundSubHead) {
					if (((BoundBox_SubHead)Controls[indexSubHead]).MinimizeSubHead) {
						writer.Write("\r\n\t<tr id=\"");
						writer.Write(ClientID);
						writer.Write("_SUB\"");
						RenderMaximizedDisplay(writer);
						writer.Write(">");
					}
					else {
						writer.Write("\r\n\t<tr>");}
					if (Type == CollapseType.NonCollapsible) {
						writer.Write("\r\n\t\t<td>");}
					else {
						writer.Write("\r\n\t\t<td style=\"padding-left:14px;\">");}
					RenderSubHeadChild(writer);
					writer.Write("</td>\r\n\t</tr>\r\n");
				}
				// Only UnderlineOnly adds the underline row under the head; NoBox draws no line.
				if (BoxType == BoxSurroundType.UnderlineOnly) {
					writer.Write("\r\n\t<tr>\r\n\t\t<td class=\"BndBoxUnderline\" align=\"right\"><img alt=\"\" src=\"");
					writer.Write(Internal_ImagePath);
					writer.Write("BoundBox_UnderlineFade.gif\" width=\"32px\" height=\"5px\"/></td>\r\n\t</tr>");
				}
			}
			// The _T spacer row exists only when there is a head, because only then can the box
			// collapse.
			if (foundHead) {
				writer.Write("\r\n\t<tr id=\"");
				writer.Write(ClientID);
				writer.Write("_T\"");
				RenderMaximizedDisplay(writer);
				writer.Write(">\r\n\t\t<td><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>\r\n\t</tr>");
				}
			writer.Write("\r\n\t<tr id=\"");
			writer.Write(ClientID);
			writer.Write("_M\"");
			RenderMaximizedDisplay(writer);
			writer.Write(">\r\n");
			// An empty CSS class is passed, so the body cell gets no box background class.
			RenderScrollStart(writer, "");
			RenderBodyChild(writer);
			RenderScrollEnd(writer);
			writer.Write("\r\n\t</tr>");
			// The _B spacer row is written only when a visible foot exists; the foot child itself
			// is rendered on the next line either way, and RenderFootChild does nothing without
			// one.
			if (foundFoot) {
				writer.Write("\r\n\t<tr id=\"");
				writer.Write(ClientID);
				writer.Write("_B\"");
				RenderMaximizedDisplay(writer);
				writer.Write(">\r\n\t\t<td><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"6px\" height=\"8px\"/></td>\r\n\t</tr>\r\n"); }
			RenderFootChild(writer);
			// The _MN cell here has no colspan, since this layout has a single column.
			if (Height.Type == UnitType.Percentage) {
				//This row is to tunnel the height through the Null Display;
				writer.Write("\r\n\t<tr id=\"");
				writer.Write(ClientID);
				writer.Write("_MN\"");
				RenderMinimizedDisplay(writer);
				writer.Write(">\r\n\t\t<td valign=\"top\"");
				RenderHeight(writer);
				writer.Write("><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"1px\" height=\"1px\"/></td>\r\n\t</tr>");}
			writer.Write("\r\n\t</table>\r\n");
			RenderScrollAdjustmentJavascript(writer);
		}

	#endregion

	#region Private Implementation

		/// <summary>
		/// Cache for the collapse cookie; the empty string means "not read yet or no cookie", so it
		/// is looked up again until a value is found.
		/// </summary>
		private string currentCookie="";
		/// <summary>
		/// Set by the first CheckParentsAndChildren call and never cleared, so the section scan
		/// happens once per instance.
		/// </summary>
		private bool runCheck = false;
		/// <summary>
		/// Each flag records whether a visible child of that section kind was found; the layouts
		/// and RenderMaximizedDisplay branch on them.
		/// </summary>
		private bool foundHead = false;
		private bool foundSubHead = false;
		private bool foundBody = false;
		private bool foundFoot = false;
		/// <summary>
		/// Control indexes of the recorded sections; they are meaningful only when the matching
		/// found flag is true.
		/// </summary>
		private int indexHead=0;
		private int indexSubHead=0;
		private int indexBody=0;
		private int indexFoot=0;
		#endregion

		}
	}
