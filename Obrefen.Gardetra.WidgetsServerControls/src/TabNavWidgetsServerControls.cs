/*
 * Server controls for a tab navigation widget: a sub-tab item, plus three containers that only
 * render their children. TabNav_SubTab expects to sit inside a TabNav_Tab whose own parent is a
 * TabNav. It reads that grandparent's selected IDs, mark image, type and size both for its markup
 * and for the JavaScript strings it builds. The sub-tab's "marked" flag travels through a hidden
 * input created in CreateChildControls: the getter prefers the posted form value, then the input's
 * own value, and caches the result for the request. RenderSubTab draws the clickable label cell,
 * while Render draws a hidden body div holding the sub-tab's other children. The head, sub-head
 * and body containers throw at render time unless their parent is a TabNav.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing;
using System.Drawing.Design;

namespace Obrefen.Gardetra.WidgetsServerControls {

//############## SubTab Widget
	[ToolboxData("<{0}:TabNav_SubTab runat=server></{0}:TabNav_SubTab>")]
	[DefaultProperty("Text")]
	[ParseChildren(false)]
	[Designer(typeof(TabNav_SubTabDesigner))]
	public class TabNav_SubTab : WidgetWithSkin_TextButtonSelectable, IWidgetSelectByJavaScript, IWidgetEnableByJavaScript, IWidgetTextChangeByJavaScript, IWidgetHideByJavaScript {
		/// <summary>
		/// Cached mark as the string "true" or "false"; null means it has not been read this
		/// request, so the getter goes back to the posted form.
		/// </summary>
		private string tabMark;
		/// <summary>
		/// Hidden input that carries the mark across postbacks and lets client script change it; it
		/// exists only after CreateChildControls, so every member that touches it calls
		/// EnsureChildControls first.
		/// </summary>
		private HtmlInputHidden _tabMarkedTextBox;
		/// <summary>
		/// Holds a selection set before the control has a parent, when there is no grandparent
		/// TabNav to take SelectedSubTabId yet.
		/// </summary>
		public bool Internal_SelectedInHtml = false;

		public TabNav_SubTab() : base() { }
		public TabNav_SubTab(string text) : base() { Text = text; }
		public TabNav_SubTab(string text, string navigateUrl) : base() { 
			Text        = text; 
			// Supplying a URL also switches Action to URL so that a click navigates.
			Action      = ButtonAction.URL; 
			NavigateUrl = navigateUrl; 
		}
		public TabNav_SubTab(string text, string navigateUrl, string target) : base() { 
			Text        = text; 
			Action      = ButtonAction.URL; 
			NavigateUrl = navigateUrl; 
			Target      = target; 
		}

		// - - Properties - - - - - - - - - - - - - - - - - - - - -
		[Description("Action to Perform. {None, Event, URL, JavaScript, FileDownload, Refresh}. The default is None.")]
		[DefaultValue(ButtonAction.None), Category("Behavior"), Bindable(true)]
		public override ButtonAction Action {
			get {
				// An absent ViewState entry means the property was never set, so the declared
				// default None is returned.
				object action = ViewState["Action"];
				return (action == null) ? ButtonAction.None : (ButtonAction) action;
			} set { ViewState["Action"] = value; }
		}
		[Description("Selected or Not. {true, false}.")]
		[DefaultValue(false), Category("Behavior"), Bindable(true)]
		public override bool Selected {
			// Selected is derived rather than stored: it is true only when the grandparent
			// TabNav's SelectedSubTabId equals this ClientID, so the getter relies on
			// Parent.Parent being a TabNav.
			get { return ((TabNav) Parent.Parent).SelectedSubTabId == this.ClientID; }
			// Setting false on an attached sub-tab changes nothing; it only stops being selected
			// when another id is written to SelectedSubTabId. Without a parent, the value is
			// parked in Internal_SelectedInHtml.
			set { if (Parent == null) Internal_SelectedInHtml = value;  else if (value) ((TabNav) Parent.Parent).SelectedSubTabId = this.ClientID;  }
		}	
		[Description("Hidden or Shown on Page. {false, true}.")]
		[DefaultValue(false), Category("Behavior"), Bindable(true)]
		public virtual bool Hidden {
			get { 
				// No ViewState entry means not hidden.
				object hidden = ViewState["Hidden"];
				return (hidden == null) ? false : (bool) hidden;  
			} set { ViewState["Hidden"] = value; }
		}
		[Description("Mark tab with a * or specified image. {true, false}")]
		[DefaultValue(false), Category("Behavior"), Bindable(true)]
		public virtual bool TabMarked {
			get { 

				// Creates the hidden input before its Name or Value is read below.
				EnsureChildControls();
				if (tabMark != null)
				{
					if (tabMark == "true")
						return true;
					else
						return false;
				}
				else
				{
					string tempTabMark;
					// In design mode there is no request to read, so the posted value counts as
					// empty.
					if (WidgetWithSkin.InDesignMode)
						tempTabMark = "";
					else
						tempTabMark = HttpContext.Current.Request.Form.Get(this._tabMarkedTextBox.Name);

					//From Form post, use Html Input Hidden.
					if (tempTabMark == null || tempTabMark.Length <1)
						tabMark = this._tabMarkedTextBox.Value;
					else
						tabMark = tempTabMark;

					// Only the exact string "true" counts as marked; an empty or any other value
					// reads as false.
					if (tabMark == "true")
						return true;
					else
						return false;
				}  
			} 
			set { 
				
				this.EnsureChildControls();
				if (value)
					tabMark = "true";
				else
					tabMark = "false";

				// Writing to the input keeps the cached string and the rendered input's value in
				// step.
				this._tabMarkedTextBox.Value = tabMark;
			}
		}
		[Description("Image, including Path.")]
		[DefaultValue(""), Category("Appearance"), Bindable(true)]
		public virtual string Image {
			get {
				// Returns an empty string when unset, so callers test Length instead of null.
				string imageUrl = (string) ViewState["Image"];
				return (imageUrl == null) ? String.Empty : imageUrl;
			}
			set { ViewState["Image"] = value; }
		}
		[Description("Image Width.")]
		[DefaultValue("0px"), Category("Appearance"), Bindable(true)]
		public virtual Unit ImageWidth {
			get {
				object imageWidth = ViewState["ImageWidth"];
				// The Unit is stored as its string form and parsed back; for example 16 pixels is
				// saved as "16px" and rebuilt by new Unit("16px"). An unset value gives
				// Unit.Empty, which RenderImageWidth skips.
				return (imageWidth == null) ? Unit.Empty : new Unit((string) imageWidth);
			} set { ViewState["ImageWidth"] = value.ToString(); }
		}
		[Description("Image Height.")]
		[DefaultValue("0px"), Category("Appearance"), Bindable(true)]
		public virtual Unit ImageHeight {
			get {
				object imageHeight = ViewState["ImageHeight"];
				return (imageHeight == null) ? Unit.Empty : new Unit((string) imageHeight);
			} set { ViewState["ImageHeight"] = value.ToString(); }
		}
		// - - Overrides - - - - - - - - - - - - - - - - - - - - -
		protected override void CreateChildControls() {
			base.CreateChildControls();
			_tabMarkedTextBox = new System.Web.UI.HtmlControls.HtmlInputHidden();
			// The id is built from ClientID plus a suffix, and the script helpers below address
			// the input by its resulting ClientID.
			_tabMarkedTextBox.ID = ClientID + "_tabMarked";
			this.Controls.Add(_tabMarkedTextBox);

		}

		#region JavaScript
		// - - JavaScript Functions - - - - - - - - - - - - - - - - - - - - -
		public virtual string JavaScript_setMark() {
			// An invisible sub-tab returns an empty script, so callers can concatenate the result
			// without referring to an element that was never rendered.
			if (Visible) { 
				this.EnsureChildControls();
				// Shows the _CNG span that RenderTabLabel writes around the mark and sets the
				// hidden input, so the mark is posted back.
				return "{KDisplay('" + ClientID + "_CNG');TabMark.Set('" + _tabMarkedTextBox.ClientID + "');}";
			} else { return String.Empty; }
		}
		public virtual string JavaScript_clearMark() {
			if (Visible) { 
				this.EnsureChildControls();
				return "{KNoDisplay('" + ClientID + "_CNG');TabMark.Clear('" + _tabMarkedTextBox.ClientID + "');}";
			} else { return String.Empty; }
		}
		public virtual string JavaScript_getMark() {
			// When invisible this returns the literal false, so the expression still yields a
			// boolean inside a caller's condition.
			if (Visible) { 
				this.EnsureChildControls();
				return "(TabMark.Get('" + _tabMarkedTextBox.ClientID + "'))";
			} else { return "false"; }
		}
		public virtual string JavaScript_setClicked() {
			// Each DoubleSubTab.Act call passes the TabNav id, the parent tab id, this id, the
			// TabNav's selected tab and sub-tab ids, and a verb; the methods below differ only in
			// that verb.
			if (Visible) { this.EnsureChildControls(); return "DoubleSubTab.Act('" + Parent.Parent.ClientID + "','" + Parent.ClientID + "','" + ClientID + "','" + ((TabNav) Parent.Parent).Internal_SelectedTabID + "','" + ((TabNav) Parent.Parent).Internal_SelectedSubTabID + "','clicked');";  } else { return String.Empty; }
		}
		public virtual string JavaScript_setSelected() {
			if (Visible) { this.EnsureChildControls(); return "DoubleSubTab.Act('" + Parent.Parent.ClientID + "','" + Parent.ClientID + "','" + ClientID + "','" + ((TabNav) Parent.Parent).Internal_SelectedTabID + "','" + ((TabNav) Parent.Parent).Internal_SelectedSubTabID + "','selected');"; } else { return String.Empty; }
		}
		public virtual string JavaScript_setEnabled() {
			if (Visible) { this.EnsureChildControls(); return "DoubleSubTab.Act('" + Parent.Parent.ClientID + "','" + Parent.ClientID + "','" + ClientID + "','" + ((TabNav) Parent.Parent).Internal_SelectedTabID + "','" + ((TabNav) Parent.Parent).Internal_SelectedSubTabID + "','enable');";  } else { return String.Empty; }
		}
		public virtual string JavaScript_setDisabled() {
			if (Visible) { this.EnsureChildControls(); return "DoubleSubTab.Act('" + Parent.Parent.ClientID + "','" + Parent.ClientID + "','" + ClientID + "','" + ((TabNav) Parent.Parent).Internal_SelectedTabID + "','" + ((TabNav) Parent.Parent).Internal_SelectedSubTabID + "','disable');";  } else { return String.Empty; }
		}
		public virtual string JavaScript_setHide() {
			if (Visible) { this.EnsureChildControls(); return "DoubleSubTab.Act('" + Parent.Parent.ClientID + "','" + Parent.ClientID + "','" + ClientID + "','" + ((TabNav) Parent.Parent).Internal_SelectedTabID + "','" + ((TabNav) Parent.Parent).Internal_SelectedSubTabID + "','hide');";  } else { return String.Empty; }
		}
		public virtual string JavaScript_setShow() {
			if (Visible) { this.EnsureChildControls(); return "DoubleSubTab.Act('" + Parent.Parent.ClientID + "','" + Parent.ClientID + "','" + ClientID + "','" + ((TabNav) Parent.Parent).Internal_SelectedTabID + "','" + ((TabNav) Parent.Parent).Internal_SelectedSubTabID + "','show');";  } else { return String.Empty; }
		}
		public virtual string JavaScript_setText(string s) {
			if (Visible) { 
				// The text is translated first and then encoded as a JavaScript string, so quotes
				// or line breaks in it stay inside the single-quoted literal.
				string ss = HttpUtility.JavaScriptStringEncode(TranslateText.getTranslation(this, s));
				return "DoubleSubTab.Text('" + ClientID + "','" + ss + "');";
			} else { return String.Empty; }
		}
		public virtual string JavaScript_setTextFromJavascriptVariable(string varName) {
			// varName is inserted unquoted, as a script expression, so it must name a variable or
			// expression that exists on the page.
			if (Visible) { return "DoubleSubTab.Text('" + ClientID + "'," + varName + ");"; } else { return String.Empty; }
		}
		#endregion

		// - - - Render - - - - - - - - - - - - - - - - - - - - - - 
		public virtual void RenderSubTab(HtmlTextWriter writer){
			  CheckParentsAndChildren();
			  EnsureChildControls();

			  // Reading and writing back TabMarked copies the posted or cached mark into the
			  // hidden input's Value, so the rendered input carries the current state.
			  bool b = TabMarked;
			  TabMarked = b;
			  // The hidden input is written here with the label strip, which is why Render's body
			  // loop skips it.
			  _tabMarkedTextBox.RenderControl(writer);
			  RenderTabSubItem(writer);
		}

		// - - Check Children - - - - - - - - - - - - - - - - - - - -
		private void CheckParentsAndChildren() {
			// Only the immediate parent is checked; the casts of Parent.Parent to TabNav elsewhere
			// in this class also need the tab itself to sit in a TabNav.
			if (!(Parent is TabNav_Tab))
				throw new ApplicationException("TabNav_SubTab (" + ClientID + ") must have TabNav parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
		}

		// - - Shortcuts - - - - - - - - - - - - - - - - - - - - - - 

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
			if (!((TabNav) Parent.Parent).MarkImageWidth.IsEmpty) {
				writer.Write(" width=\"");
				writer.Write(((TabNav) Parent.Parent).MarkImageWidth);
				writer.Write("\"");
			}
		}
		private void RenderMarkImageHeight(HtmlTextWriter writer) {
			if (((TabNav) Parent.Parent).MarkImage != null && ((TabNav) Parent.Parent).MarkImage.Length > 0)
				if (!((TabNav) Parent.Parent).MarkImageHeight.IsEmpty) {
					writer.Write(" height=\"");
					writer.Write(((TabNav) Parent.Parent).MarkImageHeight);
					writer.Write("\"");
				}
		}
		private void RenderTabLabel(HtmlTextWriter writer){
			// The tab image is left out when its path is empty or when Internal_HideImagesOnTabs
			// is set.
			if (Image!=null && Image.Length>0 && !(WidgetWithSkin.Internal_HideImagesOnTabs)) {
				writer.Write("<img alt=\"\" src=\"");
				if (WidgetWithSkin.InDesignMode) {
					writer.Write(Image);
				} else if (Image.StartsWith("~/")) {
					writer.Write(HttpContext.Current.Request.ApplicationPath.TrimEnd('/'));
					writer.Write(Image.Substring(1));
				} else {
					writer.Write(Image);
				}
				writer.Write("\"");
				RenderImageWidth(writer);
				RenderImageHeight(writer);
				writer.Write(" border=\"0\" align=\"absmiddle\"/>&nbsp;");
			}
			// The _TXT span is the element DoubleSubTab.Text targets when the text changes on the
			// client.
			writer.Write("<span id=\"" + this.ClientID + "_TXT\">");
			RenderText(writer);
			writer.Write("</span>");
			// The _CNG span is always written and only hidden with display:none when unmarked, so
			// setMark and clearMark can toggle it without a postback.
			if (TabMarked) {  
				writer.Write("<span id=\"" + this.ClientID + "_CNG\">");
			} else {
				writer.Write("<span id=\"" + this.ClientID + "_CNG\" style=\"display:none;\">");
			}
			if (((TabNav) Parent.Parent).MarkImage != null && ((TabNav) Parent.Parent).MarkImage.Length > 0) {
				writer.Write("&nbsp;<img alt=\"\" src=\"");
				if (WidgetWithSkin.InDesignMode) {
					writer.Write(((TabNav) Parent.Parent).MarkImage);
				} else if (((TabNav) Parent.Parent).MarkImage.StartsWith("~/")) {
					writer.Write(HttpContext.Current.Request.ApplicationPath.TrimEnd('/'));
					writer.Write(((TabNav) Parent.Parent).MarkImage.Substring(1));
				} else {
					writer.Write(((TabNav) Parent.Parent).MarkImage);
				}
				writer.Write("\"");
				RenderMarkImageWidth(writer);
				RenderMarkImageHeight(writer);
				writer.Write(" border=\"0\" align=\"absmiddle\"/>");
			} else {
				writer.Write("&nbsp;*");
			}
			writer.Write("</span>");
		}

		private void RenderTabSubItemClass(HtmlTextWriter writer){
			// PageHead uses the HTabSub classes; every other TabNav type gets the HTabTop
			// variants.
			if (((TabNav) Parent.Parent).Type == TabNavType.PageHead)
				writer.Write(" class=\"HTabSubItemEnabled\"");
			else
				writer.Write(" class=\"HTabTopSubItemEnabled\"");
		}
		private void RenderTabSubItemSeperatorClass(HtmlTextWriter writer){
			if (((TabNav) Parent.Parent).Type == TabNavType.PageHead)
				writer.Write(" class=\"HTabSubItemSep\"");
			else
				writer.Write(" class=\"HTabTopSubItemSep\"");
		}
		private void RenderTabSubItem(HtmlTextWriter writer) {
			if (WidgetWithSkin.HtmlComments) writer.Write("\r\n\t\t<!-- Sub Item -->");
			// Expanded rendering writes the table cells and their handlers directly; otherwise a
			// single Render.DoubleTabSubItem script call receives the same pieces and builds the
			// cell in the browser.
			if (WidgetWithSkin.Internal_ExpandRendering) {
				writer.Write("\r\n\t\t<td\tonclick=\"");
				RenderActionWithClickSelect(writer, JavaScript_setClicked());
				writer.Write("\"" +
					"\r\n\t\t\tonmouseover=\"DoubleSubTab.Act('" + Parent.Parent.ClientID + "','" + Parent.ClientID + "'," +
						 "id,'" + ((TabNav) Parent.Parent).Internal_SelectedTabID + "','" + ((TabNav) Parent.Parent).Internal_SelectedSubTabID + "','over',");
				RenderTooltip(writer);
				writer.Write(")\"" +
					"\r\n\t\t\tonmouseout=\"DoubleSubTab.Act('" + Parent.Parent.ClientID + "','" + Parent.ClientID + "'," +
						 "id,'" + ((TabNav) Parent.Parent).Internal_SelectedTabID + "','" + ((TabNav) Parent.Parent).Internal_SelectedSubTabID + "','out')\"" +
					"\r\n\t\t\toncontextmenu=\"DoubleSubTab.Act('" + Parent.Parent.ClientID + "','" + Parent.ClientID + "'," +
						 "id,'" + ((TabNav) Parent.Parent).Internal_SelectedTabID + "','" + ((TabNav) Parent.Parent).Internal_SelectedSubTabID + "','context');return false;\"" +
					"\r\n\t\t\tid=\"" + ClientID + "\"");
				RenderTabSubItemClass(writer);
				writer.Write(" nowrap>");
				RenderTabLabel(writer);
				writer.Write("</td>\r\n");
				if (WidgetWithSkin.HtmlComments) writer.Write("\r\n\t\t<!-- Seperator -->");
				// Every sub-item is followed by a narrow separator cell whose id adds _sep to the
				// ClientID.
				writer.Write("\r\n\t\t<td id=\"" + this.ClientID + "_sep\"");
				RenderTabSubItemSeperatorClass(writer);
				writer.Write("><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" height=\"18px\" width=\"2px\"/></td>\r\n");
			} else {
				writer.Write("<script type=\"text/javascript\">Render.DoubleTabSubItem('");
				// The label markup becomes the first, single-quoted argument of the script call,
				// and the click action the second, double-quoted one.
				RenderTabLabel(writer);
				writer.Write("',\"");
				RenderActionWithClickSelect(writer, JavaScript_setClicked());
				writer.Write("\",'" + ClientID + "','" + Parent.ClientID + "','" + Parent.Parent.ClientID + "','" + ((TabNav) Parent.Parent).Internal_SelectedTabID + "','" + ((TabNav) Parent.Parent).Internal_SelectedSubTabID + "',");
				// A boolean literal tells the script whether to use the PageHead class set.
				writer.Write((((TabNav) Parent.Parent).Type == TabNavType.PageHead) ? "true" : "false");
				writer.Write(",");
				RenderTooltip(writer);
				writer.Write(");</script>");
			}
		}
	
		private void RenderPercentStyleWidth(HtmlTextWriter writer) {
			// Only a percentage width on the TabNav is copied to the body div; pixel or other
			// units are left out.
			if (!((TabNav) Parent.Parent).Width.IsEmpty && ((TabNav) Parent.Parent).Width.Type == UnitType.Percentage) {
				writer.Write(" width:");
				writer.Write(((TabNav) Parent.Parent).Width);
				writer.Write(";");
			}
		}
		private void RenderPercentStyleHeight(HtmlTextWriter writer) {
			if (!((TabNav) Parent.Parent).Height.IsEmpty && ((TabNav) Parent.Parent).Height.Type == UnitType.Percentage) {
				writer.Write(" height:");
				writer.Write(((TabNav) Parent.Parent).Height);
				writer.Write(";");
			}
		}

		// - - - Overridden Methods - - - - - - - - - - - - - - - - - 
		protected override void Render(HtmlTextWriter writer) {
			// An invisible sub-tab writes no body at all.
			if (!(Visible)) return;

			if (WidgetWithSkin.HtmlComments) writer.Write("<!-- Sub Tab Body Start -->");
			  // The body div starts with display:none, and its id adds _body to the ClientID.
			  writer.Write("<div id=\"" + this.ClientID + "_body\" style=\"display:none;");
			  RenderPercentStyleWidth(writer);
			  RenderPercentStyleHeight(writer);
			  writer.Write("\">");
			int count = Controls.Count;
			for (int i=0; i < count; i++) {
				// Skips the hidden input, which RenderSubTab has already written with the label.
				if ( Controls[i] != this._tabMarkedTextBox) //do not render this input
					Controls[i].RenderControl(writer);
			}

			  writer.Write("</div>");

			if (WidgetWithSkin.HtmlComments) writer.Write("<!-- Sub Tab Body End -->");


		}
	} //end TabNav_SubTab

//############## HeadContent Widget
	[ToolboxData("<{0}:TabNav_HeadContent runat=server></{0}:TabNav_HeadContent>")]
	[DefaultProperty("Text")]
	[ParseChildren(false)]
	[Designer(typeof(TabNav_HeadContentDesigner))]
	public class TabNav_HeadContent : WidgetWithSkin {	
		protected override void Render(HtmlTextWriter writer) {
			if (!(Visible)) return;
			// The parent check runs at render time, so mis-nesting throws only when the page
			// renders.
			CheckParentsAndChildren();
			RenderHeadContent(writer);
		}
		// - - Check Children - - - - - - - - - - - - - - - - - - - -
		private void CheckParentsAndChildren() {
			if (!(Parent is TabNav))
				throw new ApplicationException("TabNav_HeadContent (" + ClientID + ") must have TabNav parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
		}
		// - - - Render - - - - - - - - - - - - - - - - - - - - - - 
		private void RenderHeadContent(HtmlTextWriter writer) {
			if (WidgetWithSkin.HtmlComments) writer.Write("<!-- Head Content Start -->");
			// Children are written without any wrapper element; the HTML comments around them
			// appear only when HtmlComments is on.
			this.RenderChildren(writer);
			if (WidgetWithSkin.HtmlComments) writer.Write("<!-- Head Content End -->");
		}
	} //end TabNav_HeadContent

//############## SubHeadContent Widget
	[ToolboxData("<{0}:TabNav_SubHeadContent runat=server></{0}:TabNav_SubHeadContent>")]
	[DefaultProperty("Text")]
	[ParseChildren(false)]
	[Designer(typeof(TabNav_SubHeadContentDesigner))]
	public class TabNav_SubHeadContent : WidgetWithSkin {	
		protected override void Render(HtmlTextWriter writer) {
			if (!(Visible)) return;
			CheckParentsAndChildren();
			// Same parent rule as the head content: it must sit directly inside a TabNav.
			RenderSubHeadContent(writer);
		}
		// - - Check Children - - - - - - - - - - - - - - - - - - - -
		private void CheckParentsAndChildren() {
			if (!(Parent is TabNav))
				throw new ApplicationException("TabNav_SubHeadContent (" + ClientID + ") must have TabNav parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
		}
		// - - - Render - - - - - - - - - - - - - - - - - - - - - - 
		private void RenderSubHeadContent(HtmlTextWriter writer) {
			if (WidgetWithSkin.HtmlComments) writer.Write("<!-- Sub Head Content Start -->");
			// Children are written directly, with no wrapper element of its own.
			this.RenderChildren(writer);
			if (WidgetWithSkin.HtmlComments) writer.Write("<!-- Sub Head Content End -->");
		}
	}	// end TabNav_SubHeadContent
	
//############## Body Widget
	[ToolboxData("<{0}:TabNav_Body runat=server></{0}:TabNav_Body>")]
	[DefaultProperty("Text")]
	[ParseChildren(false)]
	[Designer(typeof(TabNav_BodyDesigner))]
	public class TabNav_Body : WidgetWithSkin {		
		protected override void Render(HtmlTextWriter writer) {
			if (!(Visible)) return;
			CheckParentsAndChildren();
			// Throws when not nested directly in a TabNav, before anything is written.
			RenderBox(writer);
		}
		// - - Check Children - - - - - - - - - - - - - - - - - - - -
		private void CheckParentsAndChildren() {
			if (!(Parent is TabNav))
				throw new ApplicationException("TabNav_Body (" + ClientID + ") must have TabNav parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
		}
		// - - - Render - - - - - - - - - - - - - - - - - - - - - - 
		private void RenderBox(HtmlTextWriter writer) {
			if (WidgetWithSkin.HtmlComments) writer.Write("<!-- Common Content Start -->");
			// Writes the children as they are, with optional comment markers around them.
			this.RenderChildren(writer);
			if (WidgetWithSkin.HtmlComments) writer.Write("<!-- Common Content End -->");
		}
	}	// end TabNav_Body
}
