/*
 * One tab of a client-side tab set. Its TabSetOnClient parent renders it in several passes, and
 * the parent's Internal_Rendering value decides what Render writes: the tab's child controls as
 * body content, or a header cell that is disabled, selected or unselected. Visible and Enabled
 * combine view-state values with a rights check on the page through IRightsInfo, and
 * RightsBehavior decides which of the two the check affects. A hidden input child carries the
 * tab's mark flag between server and browser: TabMarked reads it from the posted form or from the
 * input, and the JavaScript_* methods emit script that sets, clears or reads it in the browser.
 * The tab must sit directly inside a TabSetOnClient, since Render checks this and most members
 * cast Parent to that type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Obrefen.Gardetra.WidgetsServerControls {
	[ToolboxData("<{0}:TabSetOnClient_Tab runat=server></{0}:TabSetOnClient_Tab>")]
	[System.ComponentModel.DesignerAttribute(typeof(TabSetOnClient_TabDesigner))]
	[DefaultProperty("Text")]
	[ParseChildren(false)]
	public class TabSetOnClient_Tab : WidgetWithSkin_Text, IWidgetRightsAware {

		/// <summary>
		/// Holds the value assigned to Selected while the tab has no parent, because the parent's
		/// SelectedTabId cannot be set then.
		/// </summary>
		public bool Internal_SelectedInHtml = false;

		[Bindable(true), DefaultValue("")]
		[Description("The rights string passed to the rightsGranted function on the Page.")]
		[Category("Behavior")]
		public string RightsString {
			get {
				// Null when never set, which becomes the empty string, and an empty string turns
				// off the rights checks in Visible and Enabled.
				String value = (string)ViewState["RightsString"];
				return ((value == null) ? String.Empty : value);
			}
			set { ViewState["RightsString"] = value; }
		}

		[Bindable(true)]
		[DefaultValue(RightsBehaviorType.Disable)]
		[Description("The method of disabling the control when rights are not granted.")]
		[Category("Behavior")]
		public RightsBehaviorType RightsBehavior {
			get {
				// Unset view state defaults to Disable, so a denied right greys the tab out rather
				// than removing it.
				object value = (object)ViewState["RightsBehavior"];
				return ((value == null) ? RightsBehaviorType.Disable : (RightsBehaviorType)value);
			}
			set { ViewState["RightsBehavior"] = value; }
		}

		[Bindable(true)]
		[DefaultValue(true)]
		[Description("Rendered on the Page {false, true}.")]
		[Category("Behavior")]
		public override bool Visible {
			get {
				bool visibleValue = true;
				// The rights check runs only with a non-empty RightsString and Remove behaviour.
				// If the page does not implement IRightsInfo, visibleValue stays true.
				if (RightsString != null && RightsString.Length > 0 && RightsBehavior == RightsBehaviorType.Remove) {
					IRightsInfo rightsInfo = Page as IRightsInfo;
					if (rightsInfo != null)
						visibleValue = rightsInfo.rightsGranted(RightsString, this);
				}
				object value = (object)ViewState["Visible"];
				// The result is an AND of the stored value and the rights result. An explicit
				// false hides the tab, but an explicit true cannot override denied rights: stored
				// true with rights denied gives false.
				return (((value == null) ? visibleValue : (bool)value) && visibleValue);
			}
			set {
				ViewState["Visible"] = value;
				// Also sets the base property so the control's own visibility follows the stored
				// value.
				base.Visible = value;
			}
		}

		[Bindable(true)]
		[DefaultValue(true)]
		[Description("Enabled or Disabled. {true, false}")]
		[Category("Behavior")]
		public virtual bool Enabled {
			get {
				bool enabledValue = true;
				// Same rule as Visible, but it applies only with Disable behaviour. A false result
				// makes Render write the disabled cell.
				if (RightsString != null && RightsString.Length > 0 && RightsBehavior == RightsBehaviorType.Disable) {
					IRightsInfo rightsInfo = Page as IRightsInfo;
					if (rightsInfo != null)
						enabledValue = rightsInfo.rightsGranted(RightsString, this);
				}
				object value = (object)ViewState["Enabled"];
				return (((value == null) ? enabledValue : (bool)value) && enabledValue);
			}
			set { ViewState["Enabled"] = value; }
		}

		/// <summary>
		/// Caches "true" or "false" for the current request only. It is null until TabMarked is
		/// first read or set.
		/// </summary>
		private string tabMark;

		private HtmlInputHidden _tabMarkedTextBox;

		[Bindable(true), DefaultValue(false)]
		[Description("Mark tab with a * or specified image. {true, false}")]
		[Category("Behavior")]
		public virtual bool TabMarked {
			get {
				// Creates the hidden input before its Name or Value is used.
				EnsureChildControls();
				if (tabMark != null) {
					if (tabMark == "true")
						return true;
					else
						return false;
				}
				else {
					string form;
					// Design mode has no request, so the form value is treated as empty. Otherwise
					// a non-empty posted value wins over the input's current Value.
					if (WidgetWithSkin.InDesignMode)
						form = ("");
					else
						form = (HttpContext.Current.Request.Form.Get(_tabMarkedTextBox.Name));
					if (form == null || form.Length < 1)
						tabMark = (_tabMarkedTextBox.Value);
					else
						tabMark = form;
					// Any string other than exactly "true", including an empty one, reads as
					// false.
					if (tabMark == "true")
						return true;
					else
						return false;
				}
			}
			set {
				EnsureChildControls();
				if (value)
					tabMark = "true";
				else
					tabMark = "false";
				// Mirrors the flag into the hidden input so the rendered HTML carries it.
				_tabMarkedTextBox.Value = tabMark;
			}
		}

		[Bindable(true), DefaultValue("")]
		[Description("Image, including Path.")]
		[Category("Appearance")]
		public virtual string Image {
			get {
				String value = (string)ViewState["Image"];
				return ((value == null) ? String.Empty : value);
			}
			set { ViewState["Image"] = value; }
		}

		[Bindable(true), DefaultValue("0px")]
		[Description("Image Width.")]
		[Category("Appearance")]
		public virtual Unit ImageWidth {
			get {
				object value = ViewState["ImageWidth"];
				// Stored as a string and parsed back, so Unit.Pixel(16) is kept as "16px". Unset
				// gives Unit.Empty, and no width attribute is written.
				return (value == null ? Unit.Empty : new Unit((string)value));
			}
			set { ViewState["ImageWidth"] = value.ToString(); }
		}

		[Bindable(true), DefaultValue("0px")]
		[Description("Image Height.")]
		[Category("Appearance")]
		public virtual Unit ImageHeight {
			get {
				object value = ViewState["ImageHeight"];
				return (value == null ? Unit.Empty : new Unit((string)value));
			}
			set { ViewState["ImageHeight"] = value.ToString(); }
		}

		[Bindable(true), DefaultValue(false)]
		[Description("Selected or Not. {true, false}.")]
		[Category("Behavior")]
		public virtual bool Selected {
			// Selected means the parent's SelectedTabId equals this ClientID. A null or wrongly
			// typed parent makes the cast or access throw.
			get { return (((TabSetOnClient)this.Parent).SelectedTabId == this.ClientID); }
			set {
				// With a parent, assigning false does nothing. A tab is deselected only by
				// selecting another one.
				if (Parent == null)
					Internal_SelectedInHtml = value;
				else if (value)
					((TabSetOnClient)Parent).SelectedTabId = ClientID;
			}
		}

		protected override void CreateChildControls() {
			base.CreateChildControls();
			_tabMarkedTextBox = new HtmlInputHidden();
			// Scripts address the input through its ClientID, which is derived from this ID.
			_tabMarkedTextBox.ID = ClientID + "_tabMarked";
			Controls.Add(_tabMarkedTextBox);
		}

		public virtual string JavaScript_setMark() {
			if (Visible) {
				EnsureChildControls();
				// The parent's script fragment runs first, then TabMark.Set on the hidden input,
				// all wrapped in a block. A hidden tab yields no script.
				return ("{" + ((TabSetOnClient)Parent).Internal_setMark(ClientID) + "TabMark.Set('" + _tabMarkedTextBox.ClientID + "');}");
			}
			else
				return string.Empty;
		}

		public virtual string JavaScript_clearMark() {
			if (Visible) {
				EnsureChildControls();
				return ("{" + ((TabSetOnClient)Parent).Internal_clearMark(ClientID) + "TabMark.Clear('" + _tabMarkedTextBox.ClientID + "');}");
			}
			else
				return string.Empty;
		}

		public virtual string JavaScript_getMark() {
			if (Visible) {
				EnsureChildControls();
				// Returns a parenthesised expression. A hidden tab yields the literal false, so
				// the caller's script stays valid.
				return ("(TabMark.Get('" + _tabMarkedTextBox.ClientID + "'))");
			}
			else
				return "false";
		}

		protected override void Render(HtmlTextWriter writer) {
			if (!Visible)
				return;
			CheckParentsAndChildren();
			EnsureChildControls();
			// Reading and writing back the mark pulls any posted value into the hidden input
			// before it renders.
			bool mark = TabMarked; // retrieve any state
			TabMarked = mark;      // set hidden text box for use in Rendering
			// The body pass writes only the child content. In the header passes a disabled tab
			// takes priority over the selected style.
			if (((TabSetOnClient)Parent).Internal_Rendering == TabSetOnClient.RenderType.Body) {
				if (HtmlComments) writer.Write("<!-- Tab Content Start -->");
				RenderChildren(writer);
				if (HtmlComments) writer.Write("<!-- Tab Content End -->");
			}
			else if (!Enabled)
				RenderDissTab(writer);
			else if (((TabSetOnClient)Parent).Internal_Rendering == TabSetOnClient.RenderType.HeadOn)
				RenderOnTab(writer);
			else
				RenderOffTab(writer);
		}

		private void CheckParentsAndChildren() {
			if (!(Parent is TabSetOnClient)) {
				// Checked only at render time. Earlier members that cast Parent fail with a cast
				// error instead.
				throw new ApplicationException("TabSetOnClient_Tab (" + ClientID + ") must have TabSetOnClient parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
			}
		}

		private void RenderImageWidth(HtmlTextWriter writer) {
			if (!ImageWidth.IsEmpty) {
				writer.Write(" width=\"");
				writer.Write(ImageWidth);
				writer.Write("\"");
			}
		}

		private void RenderImageHeight(HtmlTextWriter writer) {
			if (!ImageHeight.IsEmpty) {
				writer.Write(" height=\"");
				writer.Write(ImageHeight);
				writer.Write("\"");
			}
		}

		private void RenderMarkImageWidth(HtmlTextWriter writer) {
			if (!((TabSetOnClient)Parent).MarkImageWidth.IsEmpty) {
				writer.Write(" width=\"");
				writer.Write(((TabSetOnClient)Parent).MarkImageWidth);
				writer.Write("\"");
			}
		}

		private void RenderMarkImageHeight(HtmlTextWriter writer) {
			// The mark image's height attribute is written only when the parent has a MarkImage.
			if (((TabSetOnClient)Parent).MarkImage != null && ((TabSetOnClient)Parent).MarkImage.Length > 0)
				if (!((TabSetOnClient)Parent).MarkImageHeight.IsEmpty) {
					writer.Write(" height=\"");
					writer.Write(((TabSetOnClient)Parent).MarkImageHeight);
					writer.Write("\"");
				}
		}

		private void RenderTabLabel(HtmlTextWriter writer) {
			// The tab image is skipped when Internal_HideImagesOnTabs is set.
			if ((Image != null) && (Image.Length > 0) && !Internal_HideImagesOnTabs) {
				writer.Write("\r\n\t\t\t\t\t<img alt=\"\" src=\"");
				if (InDesignMode)
					writer.Write(this.Image);
				else if (Image.StartsWith("~/")) {
					writer.Write(HttpContext.Current.Request.ApplicationPath.TrimEnd('/'));
					writer.Write(this.Image.Substring(1));
				}
				else
					writer.Write(this.Image);
				writer.Write("\"");
				RenderImageWidth(writer);
				RenderImageHeight(writer);
				writer.Write(" border=\"0\" align=\"absmiddle\"/>&nbsp;");
			}
			writer.Write("\r\n\t\t\t\t\t<span id=\"");
			// The label span id is the parent's rendering prefix plus ClientID, and the mark span
			// adds "_CNG" to the same id.
			writer.Write(((TabSetOnClient)Parent).Internal_RenderingID);
			writer.Write(ClientID);
			writer.Write("\">");
			RenderText(writer);
			writer.Write("</span>");
			// The mark span is always written. When the tab is unmarked it is hidden with
			// display:none rather than left out.
			if (TabMarked)
				writer.Write("\r\n\t\t\t\t<span id=\"" + ((TabSetOnClient)Parent).Internal_RenderingID + ClientID + "_CNG\">");
			else
				writer.Write("\r\n\t\t\t\t<span id=\"" + ((TabSetOnClient)Parent).Internal_RenderingID + ClientID + "_CNG\" style=\"display:none;\">");
			if (((TabSetOnClient)Parent).MarkImage != null && ((TabSetOnClient)Parent).MarkImage.Length > 0) {
				writer.Write("\r\n\t\t\t\t\t&nbsp;<img alt=\"\" src=\"");
				if (InDesignMode)
					writer.Write(((TabSetOnClient)Parent).MarkImage);
				else if (((TabSetOnClient)Parent).MarkImage.StartsWith("~/")) {
					writer.Write(HttpContext.Current.Request.ApplicationPath.TrimEnd('/'));
					writer.Write(((TabSetOnClient)Parent).MarkImage.Substring(1));
				}
				else
					writer.Write(((TabSetOnClient)Parent).MarkImage);
				writer.Write("\"");
				RenderMarkImageWidth(writer);
				RenderMarkImageHeight(writer);
				writer.Write(" border=\"0\" align=\"absmiddle\"/>");
			}
			else
				writer.Write("&nbsp;*");
			writer.Write("</span>");
		}

		private void RenderDissTab(HtmlTextWriter writer) {
			// The disabled cell's click calls ClickAct.URL with 'OpenWinOff', and it uses ToolTip
			// handlers instead of ServerTabs.
			writer.Write("\r\n\t\t\t<td onclick=\"ClickAct.URL('OpenWinOff',null);\"");
			writer.Write("\r\n\t\t\t\tonmouseover=\"ToolTip.Act('over',");
			RenderTooltip(writer);
			writer.Write(")\"");
			writer.Write("\r\n\t\t\t\tonmouseout=\"ToolTip.Act('out')\"");
			writer.Write("\r\n\t\t\t\tclass=\"TabSetDisabled\" align=\"left\" nowrap>");
			RenderTabLabel(writer);
			writer.Write("\r\n\t\t\t\t</td>\r\n");
		}

		private void RenderOnTab(HtmlTextWriter writer) {
			writer.Write("\r\n\t\t\t<td");
			// The selected cell has no onclick; it only handles hover.
			writer.Write("\r\n\t\t\t\tonmouseover=\"ServerTabs.Act('" + ((TabSetOnClient)Parent).Internal_RenderingID + ClientID + "','over',");
			RenderTooltip(writer);
			writer.Write(")\"");
			writer.Write("\r\n\t\t\t\tonmouseout=\"ServerTabs.Act('" + ((TabSetOnClient)Parent).Internal_RenderingID + ClientID + "','out')\"");
			writer.Write("\r\n\t\t\t\tclass=\"TabSetSelected\" align=\"left\" nowrap>");
			RenderTabLabel(writer);
			writer.Write("\r\n\t\t\t\t</td>\r\n");
		}

		private void RenderOffTab(HtmlTextWriter writer) {
			// ClientTabs.Swap receives the parent's ClientID, the rendering prefix, this tab's
			// ClientID, the currently selected tab id and then a resize callback or null.
			writer.Write("\r\n\t\t\t<td onclick=\"ClientTabs.Swap('");
			writer.Write(this.Parent.ClientID);
			writer.Write("','");
			writer.Write(((TabSetOnClient)Parent).Internal_RenderingID);
			writer.Write("','");
			writer.Write(ClientID);
			writer.Write("','");
			writer.Write(((TabSetOnClient)Parent).Internal_SelectedTabID);
			writer.Write("',");
			// Because && binds before ||, the callback is passed when Scrollable is Off, when
			// Scrollable is On and Width is a non-empty percentage, or whenever Height is a
			// non-empty percentage. For example, Scrollable On with Width 100% writes
			// 'ClientID_ResizeNow()'.
			if ((((TabSetOnClient)Parent).Scrollable == ScrollType.Off) || ((((TabSetOnClient)Parent).Scrollable == ScrollType.On) && ((!((TabSetOnClient)Parent).Width.IsEmpty) && (((TabSetOnClient)Parent).Width.Type == UnitType.Percentage)) || ((!((TabSetOnClient)Parent).Height.IsEmpty) && (((TabSetOnClient)Parent).Height.Type == UnitType.Percentage)))) {
				writer.Write("'");
				writer.Write(ClientID);
				writer.Write("_ResizeNow()'");
			}
			else
				writer.Write("null");
			writer.Write(");\"");
			writer.Write("\r\n\t\t\t\tonmouseover=\"ServerTabs.Act('" + ((TabSetOnClient)Parent).Internal_RenderingID + ClientID + "','over',");
			RenderTooltip(writer);
			writer.Write(")\"");
			writer.Write("\r\n\t\t\t\tonmouseout=\"ServerTabs.Act('" + ((TabSetOnClient)Parent).Internal_RenderingID + ClientID + "','out')\"");
			writer.Write("\r\n\t\t\t\tclass=\"TabSetEnabled\" align=\"left\" nowrap>");
			RenderTabLabel(writer);
			writer.Write("\r\n\t\t\t\t</td>\r\n");
		}

	}
}
