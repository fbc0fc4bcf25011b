/*
 * Server control for one tab of a TabNav strip. It writes the tab header (label, optional image,
 * mark indicator), the row of its sub tabs and its body. It also builds JavaScript snippets that
 * drive the client-side SingleTab or DoubleTab objects. Most settings live in ViewState, the
 * selection lives on the parent TabNav as SelectedTabId, and the mark flag round-trips through a
 * hidden input child. The parent calls RenderTab and RenderSubTabs, while Render writes the body;
 * thisTabHasSubTabs is only set during RenderTab, so Render leaves out the percent height only if
 * RenderTab ran first on the same instance.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security.Permissions;
using System.IO;


namespace Obrefen.Gardetra.WidgetsServerControls {
	/// <summary>
	/// ParseChildren(false) makes nested markup become child controls, which is how TabNav_SubTab
	/// children and body content reach the Controls collection. Nearly every member casts Parent to
	/// TabNav, so the tab only works directly inside a TabNav.
	/// </summary>
	[
	ToolboxData("<{0}:TabNav_Tab runat=server></{0}:TabNav_Tab>"),
	DesignerAttribute(typeof(TabNav_TabDesigner)), 
	DefaultProperty("Text"),
	ParseChildren(false)
	]
	

	public class TabNav_Tab : WidgetWithSkin_TextButtonSelectable, IWidgetSelectByJavaScript, IWidgetEnableByJavaScript, IWidgetTextChangeByJavaScript, IWidgetHideByJavaScript {
		/// <summary>
		/// Cached mark state as the string "true" or "false" (or whatever was posted). Null means
		/// it has not been resolved yet for this request; once non-null, the TabMarked getter stops
		/// reading the form.
		/// </summary>
		private string tabMark = null;
		/// <summary>
		/// The Selected setter stores its value here when the tab has no parent yet; the Selected
		/// getter never reads it.
		/// </summary>
		public bool Internal_SelectedInHtml = false;

		//Hidden field holding the tab mark
		private HtmlInputHidden _tabMarkedTextBox = null;		

		//Variable used in deciding to render a percent height on the tab body or not
		private bool thisTabHasSubTabs = false;

		//Constructrors:
		public TabNav_Tab() {}
		/// <summary>
		/// Only sets Text; Action stays at its None default.
		/// </summary>
		public TabNav_Tab(string text) {
			this.Text = text;
		}
		/// <summary>
		/// Setting Action to URL makes the tab act on navigateUrl when clicked.
		/// </summary>
		public TabNav_Tab(string text, string navigateUrl) {
			this.Text = text;
			Action = ButtonAction.URL;
			this.NavigateUrl = navigateUrl;
		}
		/// <summary>
		/// Same as the URL constructor, plus a Target for the navigation.
		/// </summary>
		public TabNav_Tab(string text, string navigateUrl, string target) {
			this.Text = text;
			Action = ButtonAction.URL;
			this.NavigateUrl = navigateUrl;
			Target = target;
		}



		//Properties:
		[
		Category("Behavior"), 
		Bindable(true), 
		DefaultValue(ButtonAction.None),
		Description("Action to Perform. {None, Event, URL, JavaScript, FileDownload, Refresh}. The default is None.")
		]
		public override ButtonAction Action {
			// Defaults to None when nothing was stored in ViewState.
			get{
				object o = ViewState["Action"];
				return (o == null) ? ButtonAction.None : (ButtonAction)o;
			}
			set{
				ViewState["Action"] = value;
			}
		}


		[		
		Category("Behavior"), 
		Bindable(true), 
		DefaultValue(false), 
		Description("Selected or Not. {true, false}.")
		]
		public override bool Selected {
			// Selection is not stored on the tab: the tab is selected only when the parent's
			// SelectedTabId equals this ClientID. A null Parent fails here, because the cast gives
			// null and the property access throws.
			get {
				return (( (TabNav)this.Parent).SelectedTabId == this.ClientID);
			} 
			// With a parent, assigning false does nothing; a tab is deselected only by selecting
			// another one.
			set {
				if(this.Parent == null) {
					Internal_SelectedInHtml = value;
				} else {
					if(value == true) ( (TabNav)this.Parent).SelectedTabId = this.ClientID;
				}
			}
		}
		
		[
		Category("Behavior"), 
		Bindable(true), 
		DefaultValue(false), 
		Description("Hidden or Shown on Page. {false, true}."), 
		]
		public virtual bool Hidden {
			get {
				object o = ViewState["Hidden"];
				return (o== null) ? false : (bool)o;
			} 
			set {
				ViewState["Hidden"] = value;
			}
		}
	
		
		[
		Category("Behavior"), 
		Bindable(true), 
		DefaultValue(false), 
		Description("Mark tab with a * or specified image. {true, false}")
		]
		public virtual bool TabMarked {
			// Resolves the mark in a fixed order: the cached tabMark, then the posted form value
			// under the hidden input's Name, then the hidden input's own Value. For example, a
			// posted "true" caches "true" and returns true. With nothing posted and an empty
			// Value, it caches "" and returns false without reading the form again. Any string
			// other than "true" counts as false.
			get {
				// The hidden input is created in CreateChildControls, so this call must come
				// before _tabMarkedTextBox is used.
				EnsureChildControls();
				if(((object)tabMark != null) ) {
					if(tabMark == "true") return true; else return false;
				} else {
					string postedMark;
					//In design mode there is no posted form to read
					if(InDesignMode) postedMark = ""; else postedMark = HttpContext.Current.Request.Form.Get(_tabMarkedTextBox.Name);
					if(( (object)postedMark == null) || ( postedMark.Length < 1) ) 
						tabMark = _tabMarkedTextBox.Value;
					else
						tabMark = postedMark;

					
					if(tabMark == "true") return true; else return false;
				}
			}
			// Writes both the cache and the hidden input's Value, so the next render carries the
			// mark to the browser.
			set {
				EnsureChildControls();
				if(value == true)	tabMark = "true"; else 	tabMark = "false";
				_tabMarkedTextBox.Value = tabMark;
			}
		}
		
		[
		Category("Appearance"), 
		Bindable(true), 
		Description("Image, including Path."), 
		DefaultValue("")
		]
		public virtual string Image {
			// An unset image reads as an empty string, which RenderTabLabel treats as no image.
			get{
				string o = (string)ViewState["Image"];
				return (o == null) ? String.Empty : o;
			}
			set{
				ViewState["Image"] = value;
			}
		}

		[
		Category("Appearance"), 
		Bindable(true), 
		Description("Image Width."), 
		DefaultValue("0px")
		]
		public virtual Unit ImageWidth {
			// Stored as the Unit's string form and parsed back on read. When unset it returns
			// Unit.Empty, and RenderImageWidth then writes no width attribute.
			get{
				object o = ViewState["ImageWidth"];
				return (o == null) ? Unit.Empty : new Unit((string)o);
			}
			set{
				ViewState["ImageWidth"] = value.ToString();
			}
		}


		[
		Category("Appearance"), 
		Bindable(true), 
		Description("Image Height."), 
		DefaultValue("0px")
		]
		public virtual Unit ImageHeight {
			// Same string round trip as ImageWidth; Unit.Empty makes RenderImageHeight write
			// nothing.
			get{
				object o = ViewState["ImageHeight"];
				return (o == null) ? Unit.Empty : new Unit((string)o);
			}
			set{
				ViewState["ImageHeight"] = value.ToString();
			}
		}


		[
		Category("Behavior"), 
		Bindable(true), 
		DefaultValue(""), 
		Description("The ID of the Sub Tab to select when this tab is clicked. Default is none.")
		]
		public virtual String IdOfSubTabToSelectOnClick {
			// The value is validated on every read. A non-empty stored id must match the ClientID
			// or ID of a direct child, and that child must be a TabNav_SubTab; otherwise an
			// ApplicationException is thrown. On a match the child's ClientID is returned, so an
			// ID given in markup becomes the id used on the client. Because JavaScript builders
			// and rendering read this, a bad id fails when the page renders.
			get {
				String s = (string)ViewState["IdOfSubTabToSelectOnClick"];
				//If not set, then the IdOfSubTabToSelectOnClick == String.Empty
				if(s == null) return String.Empty;

				//Else
				Control subTabControl = null;

				//If passed an IdOfSubTabToSelectOnClick that has value
				if(s != null && s.Length > 0) {
					//Make sure the passed IdOfSubTabToSelectOnClick matches a sub tab control
					if(HasControls()){
						// Only direct children are searched, not deeper descendants.
						for(int i = 0; i < Controls.Count; i++){
							if(Controls[i].ClientID == s || Controls[i].ID == s) {
								subTabControl = Controls[i];
								break;
							}
						}
					}
					// No matching child was found; for any non-empty id this throws.
					if(subTabControl == null){ //if none found
						//Throw Exception
						if(s != null && s.Length > 0) throw new System.ApplicationException("TabNav_Tab (" + this.ClientID + ") the IdOfSubTabToSelectOnClick attribute must be passed the id of an existing TabNav_SubTab control. Currently passed: " + s);

						//Else
						return s;
					} else {
						//A control that matches was found, so make sure it is a Sub Tab Control
						if(!(subTabControl is TabNav_SubTab)) {
							throw new System.ApplicationException("TabNav_Tab (" + this.ClientID + ") the IdOfSubTabToSelectOnClick attribute must be passed the id of a TabNav_SubTab control. Currently has " + subTabControl.GetType() + " (" + subTabControl.ClientID + ").");
						}
						//Since it is a Sub Tab Control, return its Client ID (in-case the developer used the ID)
						return subTabControl.ClientID;
					}
				}
				// Reached only when the stored value is an empty string.
				return String.Empty;
			}
			set {
				ViewState["IdOfSubTabToSelectOnClick"] = value;
			}
		}

		//This property returns 'null' or formats as a quoted string
		private String Internal_IdOfSubTabToSelectOnClick{
			// Turns the id into a JavaScript literal for the DoubleTab calls: empty gives the bare
			// word null, otherwise a single-quoted string such as 'nav_t1_s2'.
			get {
				if(IdOfSubTabToSelectOnClick.Length == 0) return "null";
				else return "'" + IdOfSubTabToSelectOnClick + "'";
			}
		}


		//Required Methods:
		protected override void CreateChildControls() {
			// The base children are created first, then the hidden mark input is appended. Render
			// and RenderSubTabs skip this input so it is not written twice.
			base.CreateChildControls ();

			this._tabMarkedTextBox = new HtmlInputHidden();
			// The input's ID is built from this tab's ClientID plus "_tabMarked", which ties each
			// mark input to its tab.
			this._tabMarkedTextBox.ID = this.ClientID + "_tabMarked";
			Controls.Add(this._tabMarkedTextBox);
		}

		/// <summary>
		/// Shows the _CNG span that RenderTabLabel writes and calls TabMark.Set on the hidden
		/// input. An invisible tab yields an empty string, so callers can join the snippets without
		/// checking.
		/// </summary>
		public virtual String JavaScript_setMark() {
			if(Visible) {
				EnsureChildControls();
				return "{KDisplay('" + this.ClientID + "_CNG');TabMark.Set('" + this._tabMarkedTextBox.ClientID + "');}";
			} 
			
			//If not visible
			return String.Empty;
		}
		/// <summary>
		/// Mirror of JavaScript_setMark: hides the _CNG span and calls TabMark.Clear on the same
		/// hidden input.
		/// </summary>
		public virtual String JavaScript_clearMark() {
			if(Visible) {
				EnsureChildControls();
				return "{KNoDisplay('" + this.ClientID + "_CNG');TabMark.Clear('" + this._tabMarkedTextBox.ClientID + "');}";
			} 
			//If not visible
			return String.Empty;
		}
		/// <summary>
		/// For an invisible tab it returns the literal false rather than an empty string, so the
		/// result still works as a boolean expression.
		/// </summary>
		public virtual String JavaScript_getMark() {
			if(Visible) {
				EnsureChildControls();
				return "(TabMark.Get('" + this._tabMarkedTextBox.ClientID + "'))";
			} 
			//If not visible
			return "false";
		}
		

		/// <summary>
		/// The parent's Internal_hasSubTabs picks the client object. SingleTab.Act gets the strip
		/// id, this tab's id, the currently selected tab id and an action word. DoubleTab.Act also
		/// gets the selected sub tab id, the SmartPreviewSecondLevelTabs flag and the sub tab
		/// literal. Example: SingleTab.Act('nav','nav_t2','nav_t1','clicked');
		/// </summary>
		public virtual String JavaScript_setClicked() {
			if(Visible) {
				EnsureChildControls();
				if(!((TabNav)Parent).Internal_hasSubTabs) 
				return "SingleTab.Act('" + Parent.ClientID + "','" + this.ClientID + "','" + ((TabNav)Parent).Internal_SelectedTabID + "','clicked');";
				//IF there are SubTabs
				return "DoubleTab.Act('" + Parent.ClientID + "','" + this.ClientID + "','" + ((TabNav)Parent).Internal_SelectedTabID + "','" + ((TabNav)Parent).Internal_SelectedSubTabID + "','clicked'," + ((((TabNav)Parent).SmartPreviewSecondLevelTabs)?"true":"false")+ ","+ this.Internal_IdOfSubTabToSelectOnClick +");";
			} 
			//If not visible
			return String.Empty;
		}
		/// <summary>
		/// Same shape as JavaScript_setClicked with the action word 'selected'; the enable,
		/// disable, hide and show builders below differ only in that word.
		/// </summary>
		public virtual String JavaScript_setSelected() {
			if(Visible) {
				EnsureChildControls();
				if(!((TabNav)Parent).Internal_hasSubTabs) 
				return "SingleTab.Act('" + Parent.ClientID + "','" + this.ClientID + "','" + ((TabNav)Parent).Internal_SelectedTabID + "','selected');";
				//IF there are SubTabs
				return "DoubleTab.Act('" + Parent.ClientID + "','" + this.ClientID + "','" + ((TabNav)Parent).Internal_SelectedTabID + "','" + ((TabNav)Parent).Internal_SelectedSubTabID + "','selected'," + ((((TabNav)Parent).SmartPreviewSecondLevelTabs)?"true":"false")+ ","+ this.Internal_IdOfSubTabToSelectOnClick +");";
			} 
			//If not visible
			return String.Empty;
		}
		
		/// <summary>
		/// Action word 'enable'; still reads the parent's current selection ids at the time it is
		/// called.
		/// </summary>
		public virtual String JavaScript_setEnabled() {
			if(Visible) {
				EnsureChildControls();
				if(!((TabNav)Parent).Internal_hasSubTabs) 
				return "SingleTab.Act('" + Parent.ClientID + "','" + this.ClientID + "','" + ((TabNav)Parent).Internal_SelectedTabID + "','enable');";
				//IF there are SubTabs
				return "DoubleTab.Act('" + Parent.ClientID + "','" + this.ClientID + "','" + ((TabNav)Parent).Internal_SelectedTabID + "','" + ((TabNav)Parent).Internal_SelectedSubTabID + "','enable'," + ((((TabNav)Parent).SmartPreviewSecondLevelTabs)?"true":"false")+ ","+ this.Internal_IdOfSubTabToSelectOnClick +");";
			} 
			//If not visible
			return String.Empty;
		}
		/// <summary>
		/// Action word 'disable', built the same way.
		/// </summary>
		public virtual String JavaScript_setDisabled() {
			if(Visible) {
				EnsureChildControls();
				if(!((TabNav)Parent).Internal_hasSubTabs) 
				return "SingleTab.Act('" + Parent.ClientID + "','" + this.ClientID + "','" + ((TabNav)Parent).Internal_SelectedTabID + "','disable');";
				//IF there are SubTabs
				return "DoubleTab.Act('" + Parent.ClientID + "','" + this.ClientID + "','" + ((TabNav)Parent).Internal_SelectedTabID + "','" + ((TabNav)Parent).Internal_SelectedSubTabID + "','disable'," + ((((TabNav)Parent).SmartPreviewSecondLevelTabs)?"true":"false")+ ","+ this.Internal_IdOfSubTabToSelectOnClick +");";
			} 
			//If not visible
			return String.Empty;
		}
		
		/// <summary>
		/// Action word 'hide', built the same way.
		/// </summary>
		public virtual String JavaScript_setHide() {
			if(Visible) {
				EnsureChildControls();
				if(!((TabNav)Parent).Internal_hasSubTabs) 
				return "SingleTab.Act('" + Parent.ClientID + "','" + this.ClientID + "','" + ((TabNav)Parent).Internal_SelectedTabID + "','hide');";
				//IF there are SubTabs
				return "DoubleTab.Act('" + Parent.ClientID + "','" + this.ClientID + "','" + ((TabNav)Parent).Internal_SelectedTabID + "','" + ((TabNav)Parent).Internal_SelectedSubTabID + "','hide'," + ((((TabNav)Parent).SmartPreviewSecondLevelTabs)?"true":"false")+ ","+ this.Internal_IdOfSubTabToSelectOnClick +");";
			} 
			//If not visible
			return String.Empty;
		}
		/// <summary>
		/// Action word 'show', built the same way.
		/// </summary>
		public virtual String JavaScript_setShow() {
			if(Visible) {
				EnsureChildControls();
				if(!((TabNav)Parent).Internal_hasSubTabs) 
				return "SingleTab.Act('" + Parent.ClientID + "','" + this.ClientID + "','" + ((TabNav)Parent).Internal_SelectedTabID + "','show');";
				//IF there are SubTabs
				return "DoubleTab.Act('" + Parent.ClientID + "','" + this.ClientID + "','" + ((TabNav)Parent).Internal_SelectedTabID + "','" + ((TabNav)Parent).Internal_SelectedSubTabID + "','show'," + ((((TabNav)Parent).SmartPreviewSecondLevelTabs)?"true":"false")+ ","+ this.Internal_IdOfSubTabToSelectOnClick +");";
			} 
			//If not visible
			return String.Empty;
		}
		
		
		/// <summary>
		/// The text goes through TranslateText.getTranslation and is then
		/// JavaScript-string-encoded, so quotes or backslashes in it cannot end the single-quoted
		/// literal early. No EnsureChildControls call is made because the hidden input is not used.
		/// </summary>
		public virtual String JavaScript_setText(string s) {
			if(Visible) {
				//check for translation
				string t = HttpUtility.JavaScriptStringEncode(TranslateText.getTranslation(this, s));

				// The target object follows the same single-versus-double choice as the Act
				// builders.
				if(!((TabNav)Parent).Internal_hasSubTabs)
					return "SingleTab.Text('" + this.ClientID + "','" + t + "');";
				//else
				return "DoubleTab.Text('" + this.ClientID + "','" + t + "');";

			} 
			//If not visible
			return String.Empty;
		}
		
		/// <summary>
		/// varName is inserted raw as a JavaScript expression, so the caller must pass a valid
		/// variable name or expression.
		/// </summary>
		public virtual String JavaScript_setTextFromJavascriptVariable(String varName) {
			if(Visible) {
				if(!((TabNav)Parent).Internal_hasSubTabs)
					return "SingleTab.Text('" + this.ClientID + "'," + varName + ");";
				//else
				return "DoubleTab.Text('" + this.ClientID + "'," + varName + ");";

			} 
			//If not visible
			return String.Empty;
		}


		/// <summary>
		/// Checks the parent and looks for sub tabs before anything is written. That check sets the
		/// field that Render relies on later.
		/// </summary>
		public virtual void RenderTab(HtmlTextWriter writer) {
			CheckParentsAndChildren();
			EnsureChildControls();

			
			//Check to see if the tab is marked already
			bool tabAlreadyMarked = this.TabMarked;
			// Writing the resolved mark back puts a posted value into the hidden input's Value
			// before it renders. For example, a posted "true" with an empty Value becomes Value
			// "true", so the mark survives the next postback.
			this.TabMarked = tabAlreadyMarked;

			// The hidden input is written just before the tab item.
			_tabMarkedTextBox.RenderControl(writer);
			this.RenderTabItem(writer);
		}

		/// <summary>
		/// Throws when the parent is not a TabNav. It sets thisTabHasSubTabs when any visible
		/// TabNav_SubTab child exists and never resets it to false.
		/// </summary>
		private void CheckParentsAndChildren() {
			//Must be TabNav Parent
			if(!(Parent is TabNav)) {
				throw new System.ApplicationException("TabNav_Tab (" + this.ClientID + ") must have TabNav parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
			}
			
			//Determine if sub tabs
			if(HasControls()){
				int i;
				for(i = 0; i < Controls.Count; i++){
					//If Sub Tab Controls
					if(Controls[i].Visible && Controls[i] is TabNav_SubTab) thisTabHasSubTabs = true;
				}
			}
		}

		/// <summary>
		/// Writes the Unit's string form, for example width="16px"; an empty Unit writes nothing.
		/// </summary>
		private void RenderImageWidth(HtmlTextWriter writer) {
			if(!ImageWidth.IsEmpty) {
				writer.Write(" width=\"");
				writer.Write(this.ImageWidth);
				writer.Write("\"");
			}
		}
		/// <summary>
		/// Same pattern as RenderImageWidth for the height attribute.
		/// </summary>
		private void RenderImageHeight(HtmlTextWriter writer) {
			if(!ImageHeight.IsEmpty) {
				writer.Write(" height=\"");
				writer.Write(this.ImageHeight);
				writer.Write("\"");
			}
		}

		/// <summary>
		/// Does not check MarkImage itself; it is only called from the branch of RenderTabLabel
		/// where MarkImage is non-empty.
		/// </summary>
		private void RenderMarkImageWidth(HtmlTextWriter writer) {
			if(!((TabNav)this.Parent).MarkImageWidth.IsEmpty) {
				writer.Write(" width=\"");
				writer.Write(((TabNav)this.Parent).MarkImageWidth);
				writer.Write("\"");
			}
		}
		/// <summary>
		/// Writes a height attribute only when the parent has both a MarkImage and a non-empty
		/// MarkImageHeight.
		/// </summary>
		private void RenderMarkImageHeight(HtmlTextWriter writer) {
			if((((TabNav)this.Parent).MarkImage != null) && (((TabNav)this.Parent).MarkImage.Length > 0)) {
				if(!((TabNav)this.Parent).MarkImageHeight.IsEmpty) {
					writer.Write(" height=\"");
					writer.Write(((TabNav)this.Parent).MarkImageHeight);
					writer.Write("\"");
				}
			}
		}

		/// <summary>
		/// The image is skipped when Image is empty or Internal_HideImagesOnTabs is set. In design
		/// mode the path is written as is, because there is no request to resolve against.
		/// </summary>
		private void RenderTabLabel(HtmlTextWriter writer) {
			if((this.Image != null) && (this.Image.Length > 0)  && !Internal_HideImagesOnTabs){
				writer.Write("<img alt=\"\" src=\"");
				if (InDesignMode) 
					writer.Write(this.Image);
				else if(this.Image.StartsWith("~/")){
					writer.Write(HttpContext.Current.Request.ApplicationPath.TrimEnd('/'));
					writer.Write(this.Image.Substring(1));
				} else 
					writer.Write(this.Image);
				writer.Write("\"");
				RenderImageWidth(writer);
				RenderImageHeight(writer);
				writer.Write(" border=\"0\" align=\"absmiddle\"/>&nbsp;");
			}
			// The label sits in a span with id ClientID_TXT, so client script can find the text by
			// id.
			writer.Write("<span id=\"");
			writer.Write(this.ClientID);
			writer.Write("_TXT\">");
			RenderText(writer);
			writer.Write("</span>");

			// The _CNG span is always written and is only hidden with display:none when unmarked.
			// JavaScript_setMark and clearMark can then toggle it in the browser without a
			// postback.
			if(TabMarked) {
				writer.Write("<span id=\"");
				writer.Write(this.ClientID);
				writer.Write("_CNG\">");
			} else{
				writer.Write("<span id=\"");
				writer.Write(this.ClientID);
				writer.Write("_CNG\" style=\"display:none;\">");
			}
			// Uses the parent's MarkImage as the indicator, resolving "~/" the same way as the tab
			// image; without one, a plain asterisk is shown.
			if((((TabNav)this.Parent).MarkImage != null) && (((TabNav)this.Parent).MarkImage.Length > 0)){
				writer.Write("&nbsp;<img alt=\"\" src=\"");
				if (InDesignMode) 
					writer.Write(((TabNav)this.Parent).MarkImage);
				else if(((TabNav)this.Parent).MarkImage.StartsWith("~/")){
					writer.Write(HttpContext.Current.Request.ApplicationPath.TrimEnd('/'));
					writer.Write(((TabNav)this.Parent).MarkImage.Substring(1));
				} else 
					writer.Write(((TabNav)this.Parent).MarkImage);
				writer.Write("\"");
				RenderMarkImageWidth(writer);
				RenderMarkImageHeight(writer);
				writer.Write(" border=\"0\" align=\"absmiddle\"/>");
			} else {
				writer.Write("&nbsp;*");
			}
			writer.Write("</span>");
		}

		/// <summary>
		/// Output depends on two flags. The parent's Internal_hasSubTabs chooses single or double
		/// tab arguments. Internal_ExpandRendering chooses full table cells with inline handlers,
		/// or a script call to Render.SimpleTabItem or Render.DoubleTabItem that gets the label
		/// HTML as a single-quoted string and the click action as a double-quoted string.
		/// </summary>
		private void RenderTabItem(HtmlTextWriter writer) {
			//Render InnerHTML different for single and double tabs
			if(!((TabNav)Parent).Internal_hasSubTabs) {
				if(HtmlComments) writer.Write("\r\n\t\t<!-- Item -->");

				if(Internal_ExpandRendering) {
					writer.Write("\r\n\t\t<td\tonclick=\"");
					RenderActionWithClickSelect(writer, JavaScript_setClicked());
					// Inside an inline handler, id resolves to the element's own id, which is this
					// tab's ClientID.
					writer.Write("\"\r\n\t\t\tonmouseover=\"SingleTab.Act('");
					writer.Write(Parent.ClientID);
					writer.Write("',id,'");
					writer.Write(((TabNav)this.Parent).Internal_SelectedTabID);
					writer.Write("','over',");
					RenderTooltip(writer);
					writer.Write(")\"\r\n\t\t\tonmouseout=\"SingleTab.Act('");
					writer.Write(Parent.ClientID);
					writer.Write("',id,'");
					writer.Write(((TabNav)this.Parent).Internal_SelectedTabID);
					writer.Write("','out')\"\r\n\t\t\toncontextmenu=\"SingleTab.Act('");
					writer.Write(Parent.ClientID);
					writer.Write("',id,'");
					writer.Write(((TabNav)this.Parent).Internal_SelectedTabID);
					writer.Write("','context');return false;\"\r\n\t\t\tid=\"");
					writer.Write(ClientID);
					writer.Write("\"\r\n\t\t\tclass=\"HTabItemEnabled\" nowrap>");
					this.RenderTabLabel(writer);
					writer.Write("</td>\r\n");
					// Each tab is followed by a separator cell with id ClientID_sep, drawn with
					// spacer.gif from Internal_CommonImagePath.
					if(HtmlComments) writer.Write("\r\n\t\t<!-- Seperator -->");
					writer.Write("\r\n\t\t<td class=\"HTabItemSepDark\" id=\"");
					writer.Write(ClientID);
					writer.Write("_sep\"><img alt=\"\" src=\"");
					writer.Write(Internal_CommonImagePath);
					writer.Write("spacer.gif\" height=\"2px\" width=\"2px\"/></td>\r\n");

				} else {
					// The label HTML goes inside a single-quoted JavaScript string. RenderTabLabel
					// uses only double quotes in its attributes, which keeps that string intact.
					writer.Write("<script type=\"text/javascript\">Render.SimpleTabItem('");
					RenderTabLabel(writer);
					writer.Write("',\"");
					RenderActionWithClickSelect(writer, JavaScript_setClicked());
					writer.Write("\",'");
					writer.Write(ClientID);
					writer.Write("','");
					writer.Write(Parent.ClientID);
					writer.Write("','");
					writer.Write(((TabNav)this.Parent).Internal_SelectedTabID);
					writer.Write("',");
					RenderTooltip(writer);
					writer.Write(");</script>");
				}
			} else {
				// The double-tab branch passes the same arguments as the single-tab one, plus the
				// selected sub tab id, the preview flag and the sub tab literal.
				if(HtmlComments) writer.Write("\r\n\t\t<!-- Item -->");
				if(Internal_ExpandRendering) {
					writer.Write("\r\n\t\t<td\tonclick=\"");
					RenderActionWithClickSelect(writer, JavaScript_setClicked());
					writer.Write("\"\r\n\t\t\tonmouseover=\"DoubleTab.Act('");
					writer.Write(Parent.ClientID);
					writer.Write("',id,'");
					writer.Write(((TabNav)this.Parent).Internal_SelectedTabID);
					writer.Write("','");
					writer.Write(((TabNav)this.Parent).Internal_SelectedSubTabID);
					writer.Write("','over',");
					writer.Write(((((TabNav)this.Parent).SmartPreviewSecondLevelTabs)?"true":"false"));
					writer.Write(",");
					writer.Write(this.Internal_IdOfSubTabToSelectOnClick);
					writer.Write(",");
					RenderTooltip(writer);
					writer.Write(")\"\r\n\t\t\tonmouseout=\"DoubleTab.Act('");
					writer.Write(Parent.ClientID);
					writer.Write("',id,'");
					writer.Write(((TabNav)this.Parent).Internal_SelectedTabID);
					writer.Write("','");
					writer.Write(((TabNav)this.Parent).Internal_SelectedSubTabID);
					writer.Write("','out',");
					writer.Write(((((TabNav)this.Parent).SmartPreviewSecondLevelTabs)?"true":"false"));
					writer.Write(",");
					writer.Write(this.Internal_IdOfSubTabToSelectOnClick);
					writer.Write(")\"\r\n\t\t\toncontextmenu=\"DoubleTab.Act('");
					writer.Write(Parent.ClientID);
					writer.Write("',id,'");
					writer.Write(((TabNav)this.Parent).Internal_SelectedTabID);
					writer.Write("','");
					writer.Write(((TabNav)this.Parent).Internal_SelectedSubTabID);
					writer.Write("','context',");
					writer.Write(((((TabNav)this.Parent).SmartPreviewSecondLevelTabs)?"true":"false"));
					writer.Write(",");
					writer.Write(this.Internal_IdOfSubTabToSelectOnClick);
					writer.Write(");return false;\"\r\n\t\t\tid=\"");
					writer.Write(ClientID);
					writer.Write("\"\r\n\t\t\tclass=\"HTabItemEnabled\" nowrap>");
					this.RenderTabLabel(writer);
					writer.Write("</td>\r\n");
					if(HtmlComments) writer.Write("\r\n\t\t<!-- Seperator -->");
					writer.Write("\r\n\t\t<td class=\"HTabItemSepDark\" id=\"");
					writer.Write(ClientID);
					writer.Write("_sep\"><img alt=\"\" src=\"");
					writer.Write(Internal_CommonImagePath);
					writer.Write("spacer.gif\" height=\"2px\" width=\"2px\"/></td>\r\n");
				} else {
					writer.Write("<script type=\"text/javascript\">Render.DoubleTabItem('");
					RenderTabLabel(writer);
					writer.Write("',\"");
					RenderActionWithClickSelect(writer, JavaScript_setClicked());
					writer.Write("\",'");
					writer.Write(ClientID);
					writer.Write("','");
					writer.Write(Parent.ClientID);
					writer.Write("','");
					writer.Write(((TabNav)this.Parent).Internal_SelectedTabID);
					writer.Write("','");
					writer.Write(((TabNav)this.Parent).Internal_SelectedSubTabID);
					writer.Write("',");
					writer.Write(((((TabNav)this.Parent).SmartPreviewSecondLevelTabs)?"true":"false"));
					writer.Write(",");
					writer.Write(this.Internal_IdOfSubTabToSelectOnClick);
					writer.Write(",");
					RenderTooltip(writer);
					writer.Write(");</script>");
				}
			}
		}

		/// <summary>
		/// Writes the row of sub tabs that belongs to this tab. In expanded mode it opens a hidden
		/// table with id ClientID_sub and mouse handlers; otherwise it emits a
		/// Render.DoubleTabItemChange call. The closing row and table tags at the end are written
		/// in both modes.
		/// </summary>
		public virtual void RenderSubTabs(HtmlTextWriter writer){
			if(Internal_ExpandRendering) {
				writer.Write("\r\n\t<table\tonmouseover=\"DoubleTabItemChange('");
				writer.Write(Parent.ClientID);
				writer.Write("','");
				writer.Write(ClientID);
				writer.Write("','");
				writer.Write(((TabNav)this.Parent).Internal_SelectedTabID);
				writer.Write("','over',false,'menu')\"\r\n\t\t\tonmouseout=\"DoubleTabItemChange('");
				writer.Write(Parent.ClientID);
				writer.Write("','");
				writer.Write(ClientID);
				writer.Write("','");
				writer.Write(((TabNav)this.Parent).Internal_SelectedTabID);
				writer.Write("','out',false,'menu')\"\r\n\t\t\tid=\"");
				writer.Write(ClientID);
				writer.Write("_sub\" cellpadding=\"0\" cellspacing=\"0\" style=\"display:none;\">\r\n\t<tr>\r\n");
			} else {
				writer.Write("<script type=\"text/javascript\">Render.DoubleTabItemChange('");
				writer.Write(ClientID);
				writer.Write("','");
				writer.Write(Parent.ClientID);
				writer.Write("','");
				writer.Write(((TabNav)this.Parent).Internal_SelectedTabID);
				writer.Write("');</script>");
			}
		
			bool hasSubTabs = false;
			int controlsCount = this.Controls.Count;
			// Visible sub tabs render in their order within Controls.
			for(int i = 0; i < controlsCount; i++){
				if( (this.Controls[i] is TabNav_SubTab) && (this.Controls[i].Visible)) {
					hasSubTabs = true;
					((TabNav_SubTab)this.Controls[i]).RenderSubTab(writer);
				}
			}
			// With no visible sub tabs, one placeholder cell keeps the row from being empty. Its
			// class depends on the parent's Type.
			if(!hasSubTabs) {
				// With no visible sub tabs, one placeholder cell keeps the row from being empty.
				if(((TabNav)Parent).Type == TabNavType.Standard) writer.Write("<td class=\"HTabSubItemEnabled\">&nbsp;</td>");
				else writer.Write("<td class=\"HTabTopSubItemEnabled\">&nbsp;</td>");
			}
			// When a mark image with an explicit height is set, a 1px-wide spacer cell of that
			// height is added to the sub tab row.
			if((((TabNav)this.Parent).MarkImage != null) && (((TabNav)this.Parent).MarkImage.Length > 0)) {
				if(!((TabNav)this.Parent).MarkImageHeight.IsEmpty) {
					writer.Write("\r\n\t\t<td class=\"HTabSubItemSpacer\"><img alt=\"\" src=\"");
					writer.Write(Internal_CommonImagePath);
					writer.Write("spacer.gif\" width=\"1px\" height=\"");
					writer.Write(((TabNav)this.Parent).MarkImageHeight);
					writer.Write("\"/></td>");
				}
			}
			writer.Write("\r\n\t</tr>\r\n\t</table>\r\n");
		}

		/// <summary>
		/// Only a percentage width from the parent is copied onto the body div, for example "
		/// width:100%;". Absolute widths are not written here.
		/// </summary>
		private void RenderPercentStyleWidth(HtmlTextWriter writer){
			if(!((TabNav)this.Parent).Width.IsEmpty) {
				if(((TabNav)this.Parent).Width.Type == UnitType.Percentage) {
					writer.Write(" width:");
					writer.Write(((TabNav)this.Parent).Width);
					writer.Write(";");
				}
			}
		}
		/// <summary>
		/// Same rule for the parent's height; Render calls it only for tabs without sub tabs.
		/// </summary>
		private void RenderPercentStyleHeight(HtmlTextWriter writer){
			if(!((TabNav)this.Parent).Height.IsEmpty) {
				if(((TabNav)this.Parent).Height.Type == UnitType.Percentage) {
					writer.Write(" height:");
					writer.Write(((TabNav)this.Parent).Height);
					writer.Write(";");
				}
			}
		}

		//Renders the tab body
		protected override void Render(HtmlTextWriter writer) {
			// An invisible tab writes no body at all.
			if(!Visible) return;

			if(HtmlComments) writer.Write("<!-- Tab Body Start -->");
			writer.Write("<div id=\"");
			writer.Write(this.ClientID);
			// The body div starts with display:none and has id ClientID_body, so client script can
			// find it by that id.
			writer.Write("_body\" style=\"display:none;");
			this.RenderPercentStyleWidth(writer);
			// Percent height is left out when RenderTab found visible sub tabs, which needs
			// RenderTab to have run first on this instance.
			if(!thisTabHasSubTabs) this.RenderPercentStyleHeight(writer);
			writer.Write("\">");
			int controlsCount = this.Controls.Count;
			for(int i = 0; i < controlsCount; i++){
				// The hidden mark input and sub tab children are skipped because RenderTab and
				// RenderSubTabs already write them; everything else is body content.
				if( Controls[i] != (Control)this._tabMarkedTextBox) {
					if(!(this.Controls[i] is TabNav_SubTab))
						Controls[i].RenderControl(writer);
				}
			}
			writer.Write("</div>");
			if(HtmlComments) writer.Write("<!-- Tab Body End -->");
		}
	} 
} 
