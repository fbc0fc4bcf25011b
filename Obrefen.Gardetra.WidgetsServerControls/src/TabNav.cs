/*
 * Renders a one- or two-level tab bar as nested HTML tables. The selected tab and sub tab travel
 * in two hidden inputs so the choice survives a postback, and inline script calls set the
 * selected, disabled and hidden states on the client. CheckParentsAndChildren scans the children
 * once and records whether there are tabs, sub tabs, bodies and head contents, and where they sit.
 * Those flags pick the single or double layout and decide which pieces are written. Render pushes
 * each resolved selection back through its setter before writing, so validation and the hidden
 * field values are in place first. The JavaScript_ methods return script snippets for other code
 * to embed.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Drawing.Design;
using System.Web;
using System.Web.SessionState;
using System.Web.UI.HtmlControls;
using System.ComponentModel.Design;
using System.Security.Permissions;

namespace Obrefen.Gardetra.WidgetsServerControls {
		/// <summary>
		/// Because ParseChildren is false, nested markup becomes child controls. Only TabNav_Tab,
		/// TabNav_HeadContent, TabNav_SubHeadContent, TabNav_Body, hidden inputs and literal text
		/// are accepted as direct children; anything else throws at the first child scan.
		/// </summary>
		[DefaultProperty("Text")] 
	[ToolboxData("<{0}:TabNav runat=server></{0}:TabNav>")]
	[ParseChildren(false)]
	[Designer(typeof(Obrefen.Gardetra.WidgetsServerControls.TabNavDesigner))]
	public class TabNav : WidgetWithSkin_Text, INamingContainer, IWidgetBottomSpacer, IWidgetScrollable, IWidgetReportItemSwitch, IDynamicallyResizable {
		/// <summary>
		/// Hidden input holding the selected tab's ClientID. It is created in CreateChildControls
		/// and rendered only when there are tabs, so a postback returns the client-side selection.
		/// </summary>
		private HtmlInputHidden _selectedTabTextBox =  null;
		/// <summary>
		/// Same for the selected sub tab; rendered only when at least one visible sub tab exists.
		/// </summary>
		private HtmlInputHidden _selectedSubTabTextBox =  null;
		/// <summary>
		/// Resolved selected tab id, cached by the SelectedTabId getter and overwritten by its
		/// setter; once non-empty it wins over every other source.
		/// </summary>
		private string idSelectedLater = "";
		private bool idSelectedSetByCode = false; // true once code has set (or cleared) the selected tab
		/// <summary>
		/// Selection taken from markup: the setter stores here when it runs before the control has
		/// a Page, that is, during parsing.
		/// </summary>
		private string idSelectedInHtml = "";
		private string idOfSubItemSelectedLater = "";
		private string idOfSubItemSelectedInHtml = "";
		/// <summary>
		/// Guards CheckParentsAndChildren so the child scan and the flags below are computed only
		/// once per instance; changes to children made after the first scan are not seen.
		/// </summary>
		private bool checkedChildren = false;
		private bool hasTabs = false;
		private bool hasSubTabs = false;

		/// <summary>
		/// ClientID of the last visible tab (or sub tab) that reports Internal_SelectedInHtml,
		/// filled in by the child scan; this is the lowest-priority source for the selection.
		/// </summary>
		private string idSelectedInHtmlByChild="";
		private string idOfSubItemSelectedInHtmlByChild="";

		/// <summary>
		/// True when anything will appear in the body row: a common body, non-blank tab content or
		/// visible sub tab content.
		/// </summary>
		private bool hasBody = false;

		private bool hasTabBody = false;
		private bool hasSubTabBody = false;


		/// <summary>
		/// Positions in Controls of the last visible TabNav_Body, TabNav_HeadContent and
		/// TabNav_SubHeadContent, used to render those children directly by index.
		/// </summary>
		private bool hasCommonBody = false;
		private int indexCommonBody = 0;
		private bool hasHeadContent = false;
		private int indexHeadContent = 0;
		private bool hasSubHeadContent = false;
		private int indexSubHeadContent = 0;

		#region Properties


		[Bindable(true)] 
		[Category("Behavior")] 
		[DefaultValue("")] 
		[Description("ID of the Selected Tab.")] 
		public virtual string SelectedTabId {
			// Lookup order: a value already resolved or set from code, then the hidden field, then
			// the posted form field named after the hidden field, then markup, then a child
			// flagged as selected. The first non-empty hit is cached in idSelectedLater, so later
			// reads skip the form lookup. In design mode there is no request, so the form step
			// yields nothing.
			get {
				EnsureChildControls();
				if(idSelectedSetByCode || (idSelectedLater!=null && idSelectedLater.Length>0)){ return idSelectedLater; }
				else if(_selectedTabTextBox.Value!=null && _selectedTabTextBox.Value.Length>0) {
					idSelectedLater = _selectedTabTextBox.Value;
					return idSelectedLater;
				}else{
					string fval;
					if(InDesignMode){ fval=""; }
					else { fval=HttpContext.Current.Request.Form.Get(_selectedTabTextBox.Name); }
					if(fval!=null && fval.Length>0) {
						idSelectedLater = fval ;
						return idSelectedLater;
					}else{
						// When neither markup nor children name a tab, idSelectedLater stays as it
						// was (an empty string by default) and is returned unchanged.
						if(idSelectedInHtml!=""){
							idSelectedLater = idSelectedInHtml;
						}else if(idSelectedInHtmlByChild!=""){
							idSelectedLater = idSelectedInHtmlByChild;
						}
						return idSelectedLater;
					}
				}
			}
			set {
				// Without a Page, the setter is being run from parsed markup, so the id is only
				// remembered; validation waits until the control is on a page.
				if (Page==null){ idSelectedInHtml = value;
				}else {
					EnsureChildControls();
					// Marks the selection as set from code, so the getter returns idSelectedLater
					// even when it is empty instead of falling back to the posted or markup value.
					idSelectedSetByCode = true;

					System.Web.UI.Control ctrlTest=null;
					// Searches direct children only, matching on ClientID or server ID; setting n
					// to Count ends the loop at the first match.
					if(value!=null && value.Length>0 && HasControls()){
						for(int n=0;n<Controls.Count;n++){
							if(Controls[n].ClientID == value || Controls[n].ID == value){
								ctrlTest = Controls[n];
								n=Controls.Count;
							}
						}
					}

					// An empty or null value clears the selection; a non-empty value that matches
					// no child throws.
					if(ctrlTest==null){
						if(value!=null && value.Length>0){
							throw (new ApplicationException("TabNav (" + this.ClientID + ") the SelectedTabId attribute must be passed the id of an existing TabNav_Tab control. Currently passed: " + value));
						}else{
							idSelectedLater = value ;
						}
					}else{
						// A match of another type, such as a body or a hidden input, throws.
						if(!(ctrlTest is TabNav_Tab)){
							throw (new ApplicationException("TabNav (" + this.ClientID + ") the SelectedTabId attribute must be passed the id of a TabNav_Tab control. Currently has " + ctrlTest.GetType() + " (" + ctrlTest.ClientID + ")."));
						}else{
							// Stores the ClientID even when the match was by server ID, so the
							// hidden field and client script always carry the rendered id.
							idSelectedLater = ctrlTest.ClientID;
						}
					}

					// Copies the result into the hidden field so it is rendered and posted back.
					_selectedTabTextBox.Value = idSelectedLater ;
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		[Browsable(false)] 
		public virtual string Internal_SelectedTabID {
			// ClientID of the hidden input, passed to the client script calls so they can read and
			// write the selected tab.
			get {
				EnsureChildControls();
				if (_selectedTabTextBox != null) { return (_selectedTabTextBox.ClientID); }
				return "";
			}
		}



		[Bindable(true)] 
		[Category("Behavior")] 
		[DefaultValue("")] 
		[Description("ID of the Selected Tab.")] 
		public virtual string SelectedSubTabId {
			// Same lookup order as SelectedTabId, except there is no set-from-code flag: an empty
			// value set from code does not stop the fallback to the hidden field, form, markup or
			// child.
			get {
				EnsureChildControls();
				if(idOfSubItemSelectedLater!=null && idOfSubItemSelectedLater.Length>0){ return idOfSubItemSelectedLater; }
				else if(_selectedSubTabTextBox.Value!=null && _selectedSubTabTextBox.Value.Length>0) {
					idOfSubItemSelectedLater = _selectedSubTabTextBox.Value;
					return idOfSubItemSelectedLater;
				}else{
					string fval;
					if(InDesignMode){ fval="" ; }
					else { fval=HttpContext.Current.Request.Form.Get(_selectedSubTabTextBox.Name); }
					if(fval!=null && fval.Length>0) {
						idOfSubItemSelectedLater = fval ;
						return idOfSubItemSelectedLater;
					}else{
						if(idOfSubItemSelectedInHtml!=""){
							idOfSubItemSelectedLater = idOfSubItemSelectedInHtml;
						}else if(idOfSubItemSelectedInHtmlByChild!=""){
							idOfSubItemSelectedLater = idOfSubItemSelectedInHtmlByChild;
						}
						return idOfSubItemSelectedLater;
					}
				}
			}
			set {
				if (Page==null){ idOfSubItemSelectedInHtml = value;
				}else {
					EnsureChildControls();

					System.Web.UI.Control ctrlTest=null;
					// Searches the children of every TabNav_Tab child, matching on ClientID or
					// server ID. Setting i ends only the inner loop, so the scan carries on into
					// later tabs and a later match replaces an earlier one.
					if(value!=null && value.Length>0 && HasControls()){
						for(int n=0;n<Controls.Count;n++){
							if(Controls[n] is TabNav_Tab && Controls[n].HasControls()){
								for(int i=0;i<Controls[n].Controls.Count;i++){
										if(Controls[n].Controls[i].ClientID == value || Controls[n].Controls[i].ID == value){
											ctrlTest = Controls[n].Controls[i];
											i=Controls[n].Controls.Count;
										}
								}
							}
						}
					}
					
					if(ctrlTest==null){
						// The literal "none" is accepted without a matching control and stored as
						// is, as is an empty or null value; any other unmatched id throws.
						if(value!=null && value.Length>0 && value!="none"){
							throw (new ApplicationException("TabNav (" + this.ClientID + ") the SelectedSubTabId attribute must be passed the id of an existing TabNav_SubTab control. Currently passed: " + value));
						}else{
							idOfSubItemSelectedLater = value ;
						}
					}else{
						if(!(ctrlTest is TabNav_SubTab)){
							throw (new ApplicationException("TabNav (" + this.ClientID + ") the SelectedSubTabId attribute must be passed the id of a TabNav_SubTab control. Currently has " + ctrlTest.GetType() + " (" + ctrlTest.ClientID + ")."));
						}else{
							idOfSubItemSelectedLater = ctrlTest.ClientID;
						}
					}
					
					// Written to the hidden field so the sub tab choice posts back.
					_selectedSubTabTextBox.Value = idOfSubItemSelectedLater ;
				}
			}
		}
		
		[Browsable(false)] 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		public virtual string Internal_SelectedSubTabID {
			get {
				EnsureChildControls();
				if (_selectedSubTabTextBox != null) { return (_selectedSubTabTextBox.ClientID); }
				return "";
			}
		}

		[Bindable(true)] 
		[Category("Appearance")] 
		[DefaultValue(TabNavType.Standard)] 
		[Description("Defines the look of the Tab Bar. This is defined by the position on the page. {Standard, PageHead}")] 
		public virtual TabNavType Type { 
			get {
				// An unset value reads as Standard, which selects the HTabSubItem classes in the
				// double layout; any other value selects the HTabTopSubItem classes.
				object type=ViewState["Type"];
				if(type==null) return TabNavType.Standard;
				return (TabNavType)type;
			}
			set { ViewState["Type"]=value;  } 
		}


		[Bindable(true)] 
		[Category("Behavior")] 
		[DefaultValue(true)] 
		[Description("Preview the second level tabs and allow selection which allows faster second level navigation when changing top level tabs.")] 
		public virtual bool SmartPreviewSecondLevelTabs { 
			get {
				object val=ViewState["SmartPreviewSecondLevelTabs"];
				// Unset reads as true, and only an explicitly stored false turns the preview off.
				// The value is written into client script calls as the literal true or false.
				if(val==null || (bool)val) return true;
				return false;
			}
			set { ViewState["SmartPreviewSecondLevelTabs"]=value;  } 
		}


		[Bindable(true)] 
		[Category("Behavior")] 
		[DefaultValue(ScrollType.Off)] 
		[Description("Causes content to scroll. {Auto, On, Off} Default Off.")] 
		public virtual ScrollType Scrollable { 
			get {
				object scroll=ViewState["Scrollable"];
				if(scroll==null) return ScrollType.Off;
				return (ScrollType)scroll;
			}
			set { ViewState["Scrollable"]=value;  } 
		}

		[Bindable(true)] 
		[Category("Appearance")] 
		[DefaultValue("")] 
		[Description("Width of the Control.")] 
		public virtual System.Web.UI.WebControls.Unit Width {
			get {
				// Stored in ViewState as the Unit's string form and parsed back on read; for
				// example, a width of 300 pixels is stored as "300px". Unset reads as Unit.Empty,
				// which omits the width attribute.
				object width=ViewState["Width"];
				if(width==null) return System.Web.UI.WebControls.Unit.Empty;
				return new Unit(((string)width));
			}
			set { ViewState["Width"]=value.ToString();  }
		}		

		[System.ComponentModel.Bindable(true)] 
		[Category("Appearance")] 		
		[DefaultValue((0))] 
		[Description("Minimum Height. 0=No Height.")] 
		public virtual System.Web.UI.WebControls.Unit Height {
			get {
				object height=ViewState["Height"];
				// Unset reads as Unit.Empty, so no height attribute is written, matching the "0=No
				// Height" description.
				if(height==null) return System.Web.UI.WebControls.Unit.Empty;
				return new Unit(((string)height));
			}
			set { ViewState["Height"]=value.ToString();  }
		}

		[Bindable(true)] 
		[Category("Appearance")] 
		[DefaultValue("10px")] 
		[Description("Space at bottom of Widget. (Default 10px)")] 
		public virtual System.Web.UI.WebControls.Unit BottomSpacer { 
			get {
				object spacer=ViewState["BottomSpacer"];
				// Unset reads as 10px; RenderBottomSpacer writes the spacer only when the value is
				// positive.
				if(spacer==null) return new Unit("10px");
				return new Unit(((string)spacer));
			}
			set { ViewState["BottomSpacer"]=value.ToString();  } 
		}


		[Bindable(true)] 
		[Category("Appearance")] 
		[DefaultValue(true)] 
		[Description("Whether Padding is enabled.")] 
		public virtual bool PaddingEnabled { 
			get {
				object padenabled=ViewState["PaddingEnabled"];
				// Unset reads as true. False switches the body cell to the HTabBodyContentNoPad
				// class, which takes precedence over the Scrollable choice.
				if(padenabled==null || (bool)padenabled) return true;
				return false;
			}
			set { ViewState["PaddingEnabled"]=value;  } 
		}


		[Bindable(true)] 
		[Category("Appearance")] 
		[DefaultValue("")] 
		[Description("Mark Image, including Path. This is the image used to mark the tab. When this is omitted then the * is used.")] 
		public virtual string MarkImage { 
			get {
				// In this class only whether the value is empty is read. Any non-empty value makes
				// MarkImageHeight mandatory, since the child scan throws otherwise, and turns on
				// the spacer cells sized by MarkImageHeight.
				string img=(string)ViewState["MarkImage"];
				if(img==null) return string.Empty;
				return img;
			}
			set { ViewState["MarkImage"]=value;  } 
		}

		
		[Bindable(true)] 
		[Category("Appearance")] 
		[DefaultValue("0px")] 
		[Description(" Width of the Mark Image.")] 
		public virtual System.Web.UI.WebControls.Unit MarkImageWidth {
			get {
				object width=ViewState["MarkImageWidth"];
				if(width==null) return System.Web.UI.WebControls.Unit.Empty;
				return new Unit(((string)width));
			}
			set { ViewState["MarkImageWidth"]=value.ToString();  }
		}		

		
		[Bindable(true)] 
		[Category("Appearance")] 
		[DefaultValue("0px")] 
		[Description("Height of the Mark Image.")] 
		public virtual System.Web.UI.WebControls.Unit MarkImageHeight { 
			get {
				// Height of the spacer image written beside the tabs and in the blank sub tab row
				// when MarkImage is set.
				object height=ViewState["MarkImageHeight"];
				if(height==null) return System.Web.UI.WebControls.Unit.Empty;
				return new Unit(((string)height));
			}
			set { ViewState["MarkImageHeight"]=value.ToString();  } 
		}



		#endregion


		#region JavaScript Properties


		[Bindable(true)] 
		[Category("Javascript")] 
		[DefaultValue("")] 
		[Description("JavaScript Text run at the start of the Resize Operation.\nThis is typically used to hide dynamically resized scrollable regions.")] 
		public virtual string onResizeStart {
			get {
				string val=(string)ViewState["onResizeStart"];
				if( val == null) { return string.Empty; }
				return val;
			}
			// Line breaks become spaces so the script stays on one line: "a();\r\nb();" is stored
			// as "a();  b();" with two spaces.
			set {ViewState["onResizeStart"]=value.Replace("\n", " ").Replace("\r", " "); }
		}			


		[Bindable(true)] 
		[Category("Javascript")] 
		[DefaultValue("")] 
		[Description("JavaScript Text run at the end of the Resize Operation.\nThis is typically used to set the size of and show dynamically resized scrollable regions.")] 
		public virtual string onResizeEnd {
			get {
				string val=(string)ViewState["onResizeEnd"];
				if( val == null) { return string.Empty; }
				return val;
			}
			// Same line-break flattening as onResizeStart.
			set {ViewState["onResizeEnd"]=value.Replace("\n", " ").Replace("\r", " "); }
		}			


		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		[Browsable(false)] 
		public virtual bool Internal_hasTabs {
			// Triggers the one-time child scan on first read, so the flag is valid even before
			// Render runs.
			get {
				if(!checkedChildren) CheckParentsAndChildren();
				return hasTabs;
			}
		}

		[Browsable(false)] 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		public virtual bool Internal_hasSubTabs {
			get {
				if(!checkedChildren) CheckParentsAndChildren();
				return hasSubTabs;
			}
		}


		[Bindable(true)] 
		[Category("Behavior")] 
		[DefaultValue("")] 
		[Description("When one of the items are clicked, this function will be called with the ID of the item clicked as the argument.")] 
		public virtual string JavaScriptFunctionNameCalledOnItemChange { 
			// "OnItemSelect" gets a callback with the item and control clicked on.
			get {
				// Name of a page-level client function. When set, RenderFunctionUsedOnItemChange
				// emits a wrapper that calls it only if it exists as a function.
				string val=(string)ViewState["JavaScriptFunctionNameCalledOnItemChange"];
				if( val == null) { return string.Empty; }
				return val;
			}
			set { ViewState["JavaScriptFunctionNameCalledOnItemChange"]=value;  }
		}

		[Bindable(true)] 
		[Category("Behavior")] 
		[DefaultValue("")] 
		[Description("When one of the sub items are clicked, this function will be called with the ID of the sub item clicked as the argument.")] 
		public virtual string JavaScriptFunctionNameCalledOnSubItemChange { 
			// "OnItemSelect_sub" gets a callback with the item and control clicked on.
			get {
				string val=(string)ViewState["JavaScriptFunctionNameCalledOnSubItemChange"];
				if( val == null) { return string.Empty; }
				return val;
			}
			set { ViewState["JavaScriptFunctionNameCalledOnSubItemChange"]=value;  }
		}

		#endregion

		override protected void CreateChildControls(){
			// Base children are created first, then the two hidden inputs are appended after any
			// controls already present. Their IDs are this control's ClientID plus "_selTab" and
			// "_selSubTab".
			base.CreateChildControls();


			_selectedTabTextBox = new HtmlInputHidden();
			_selectedTabTextBox.ID = this.ClientID + "_selTab";
			this.Controls.Add(_selectedTabTextBox);

			_selectedSubTabTextBox = new HtmlInputHidden();
			_selectedSubTabTextBox.ID = this.ClientID + "_selSubTab";
			this.Controls.Add(_selectedSubTabTextBox);
		}


		#region Public JavaScript Methods

		
		public virtual string JavaScript_deselectAll() {
			// Returns an empty string when hidden so callers can concatenate snippets without
			// checking. Single-level bars use SingleTab; bars with sub tabs use DoubleTab, which
			// also needs the sub tab hidden field's id.
			if(Visible){
				EnsureChildControls();
				if(!Internal_hasSubTabs){
					return "SingleTab.DeselectAll('" + this.ClientID + "','" +  this.Internal_SelectedTabID + "');";
				}else{
					return "DoubleTab.DeselectAll('" + this.ClientID + "','" +  this.Internal_SelectedTabID + "','" +  this.Internal_SelectedSubTabID + "');";
				}
			}else{
				return string.Empty;
			}
		}


		/// <summary>
		/// KNoDisplay and KDisplay are called with this control's ClientID, which is the id written
		/// on the outer table.
		/// </summary>
		public virtual string JavaScript_setHide() {
			if(Visible){
					return "KNoDisplay('" + this.ClientID + "');";
			}else{
				return string.Empty;
			}
		}
		
		public virtual string JavaScript_setShow() {
			if(Visible){
					return "KDisplay('" + this.ClientID + "');";
			}else{
				return string.Empty;
			}
		}

		public virtual string JavaScript_getSelectedTab() {
			if(Visible){
				EnsureChildControls();
					// No trailing semicolon, so the snippet can be used as an expression.
					return "SingleTab.GetSelected('" + this.ClientID + "','" +  this.Internal_SelectedTabID + "')";
			}else{
				return string.Empty;
			}
		}

		public virtual string JavaScript_getSelectedSubTab() {
			if(Visible){
				EnsureChildControls();
				// Without sub tabs there is nothing to read, so an empty string is returned.
				if(!Internal_hasSubTabs){
					return string.Empty;
				}else{
					return "DoubleSubTab.GetSelected('" + this.ClientID + "','" +  this.Internal_SelectedSubTabID + "')";
				}
			}else{
				return string.Empty;
			}
		}

		public virtual string JavaScript_clickTabById(string id) {
			if(Visible){
				// FindControl searches within this control's naming scope. The snippet comes from
				// the tab itself and is empty unless the id names a visible TabNav_Tab.
				Control ctrl = FindControl(id) ;
				if(ctrl!=null && ctrl.Visible && ctrl is TabNav_Tab){
					return ((TabNav_Tab)ctrl).JavaScript_doClick();
				}else{
					return string.Empty;
				}
			}else{
				return string.Empty;
			}
		}

		public virtual string JavaScript_clickSubTabById(string id) {
			if(Visible){
				// Same as JavaScript_clickTabById, but for a visible TabNav_SubTab.
				Control ctrl = FindControl(id) ;
				if(ctrl!=null && ctrl.Visible &&  ctrl is TabNav_SubTab){
					return ((TabNav_SubTab)ctrl).JavaScript_doClick();
				}else{
					return string.Empty;
				}
			}else{
				return string.Empty;
			}
		}


		public virtual string JavaScript_selectTabById(string id) {
			if(Visible){
				// Delegates to the tab's JavaScript_setSelected instead of its click snippet.
				Control ctrl = FindControl(id) ;
				if(ctrl!=null && ctrl.Visible &&  ctrl is TabNav_Tab){
					return ((TabNav_Tab)ctrl).JavaScript_setSelected() ;
				}else{
					return string.Empty;
				}
			}else{
				return string.Empty;
			}
		}

		public virtual string JavaScript_selectSubTabById(string id) {
			if(Visible){
				Control ctrl = FindControl(id) ;
				if(ctrl!=null && ctrl.Visible &&  ctrl is TabNav_SubTab){
					return ((TabNav_SubTab)ctrl).JavaScript_setSelected() ;
				}else{
					return string.Empty;
				}
			}else{
				return string.Empty;
			}
		}


		#endregion


		#region Rendering

		private void CheckParentsAndChildren() {
		// Sets the flag before scanning, so any later call returns at once.
		if(checkedChildren) return;
		checkedChildren=true;

		// A MarkImage without a height is rejected here, at the first scan, rather than at render
		// time.
		if (MarkImage!=null && MarkImage.Length>0) {
			if(MarkImageHeight.IsEmpty) throw  (new ApplicationException("TabNav (" + this.ClientID + ") When specifying MarkImage, the MarkImageHeight attribute must also be specified."));
		}

		if (HasControls()){
			int mtm=Controls.Count;
			for(int loopCount=0;loopCount<mtm;loopCount++) {
				// test if the child controls are the type we are expecting.
				if(Controls[loopCount].ClientID!=null){
					// The type check applies to every child, visible or not.
					if (
							!(Controls[loopCount] is TabNav_Tab) && 
							!(Controls[loopCount] is TabNav_HeadContent) && 
							!(Controls[loopCount] is TabNav_SubHeadContent) && 
							!(Controls[loopCount] is TabNav_Body) &&
							!(Controls[loopCount] is HtmlInputHidden) &&
							!(Controls[loopCount] is LiteralControl)
						){
						 throw  (new ApplicationException("TabNav (" + this.ClientID + ") must have TabNav_Tab or TabNav_Body as children. Currently has " + Controls[loopCount].GetType() + " (" + Controls[loopCount].ClientID + ")."));
					}

				// where one (or more) elements are set to visible.
				if(Controls[loopCount].Visible){
					// When a kind appears more than once, the index of the last visible one wins.
					if(Controls[loopCount] is TabNav_HeadContent){
						hasHeadContent=true;
						indexHeadContent=loopCount;
					}
					if(Controls[loopCount] is TabNav_SubHeadContent){
						hasSubHeadContent=true;
						indexSubHeadContent=loopCount;
					}
					if(Controls[loopCount] is TabNav_Body){
						hasBody=true;
						hasCommonBody=true;
						indexCommonBody=loopCount;
					}

					if(Controls[loopCount] is TabNav_Tab){
						hasTabs=true;
						// A tab marked selected in its own markup becomes the child fallback for
						// SelectedTabId; if several are marked, the last one wins.
						if(((TabNav_Tab)Controls[loopCount]).Internal_SelectedInHtml) idSelectedInHtmlByChild=Controls[loopCount].ClientID;
						if(Controls[loopCount].HasControls()){
							int mtm2=Controls[loopCount].Controls.Count;
							for(int loopCount2=0;loopCount2<mtm2;loopCount2++) {
								// Only visible children of a visible tab are inspected. A visible
								// sub tab sets hasSubTabs, which switches Render to the double
								// layout.
								if(Controls[loopCount].Controls[loopCount2].Visible){
									if(Controls[loopCount].Controls[loopCount2] is TabNav_SubTab){
										hasSubTabs=true;
										if(((TabNav_SubTab)Controls[loopCount].Controls[loopCount2]).Internal_SelectedInHtml) idOfSubItemSelectedInHtmlByChild=Controls[loopCount].Controls[loopCount2].ClientID;
										if(Controls[loopCount].Controls[loopCount2].HasControls()){
											int mtm3=Controls[loopCount].Controls[loopCount2].Controls.Count;
											for(int loopCount3=0;loopCount3<mtm3;loopCount3++) {
												// Any visible child inside a sub tab, other than a
												// hidden input, counts as sub tab body.
												if(
														!(Controls[loopCount].Controls[loopCount2].Controls[loopCount3] is HtmlInputHidden) &&
														Controls[loopCount].Controls[loopCount2].Controls[loopCount3].Visible
													) {
													hasBody=true;
													hasSubTabBody=true;
												}
											}
										}
									}else{
										// Other content directly inside a tab counts as tab body,
										// except hidden inputs and literals made only of spaces,
										// tabs and line breaks. So a literal "\r\n\t" trims to
										// length 0 and is ignored, while "Hello" sets hasTabBody.
										if(
												!(Controls[loopCount].Controls[loopCount2] is HtmlInputHidden) 
											){
											if(Controls[loopCount].Controls[loopCount2] is LiteralControl){
												if(((LiteralControl)Controls[loopCount].Controls[loopCount2]).Text.Trim(new char[] { ' ', '\r', '\n', '\t' }).Length > 0){
													hasBody=true;
													hasTabBody=true;
												}
											}else{
												hasBody=true;
												hasTabBody=true;
											}
										}
									}
								}
							}		
						}
					}
				}

				}
			}
		}
	}

		protected override void Render(HtmlTextWriter expandedwriter) {
	// An invisible bar writes nothing, including the hidden fields and scripts.
	if(Visible==false) return ;

		// Reuses the writer when it already is a CompressionWriter; otherwise it wraps it, and all
		// output below goes through the wrapper.
		CompressionWriter writer = expandedwriter is CompressionWriter ?
			(CompressionWriter)expandedwriter :
			new CompressionWriter(expandedwriter);

	
		// The scan must come before the selected ids are read, because it fills in the
		// child-flagged fallback values.
		CheckParentsAndChildren();
		EnsureChildControls();

		// Reading and then assigning each id runs it through the setter. The id is validated
		// against the children (throwing if it names no tab), normalised to the ClientID and
		// written into the hidden field before that field is rendered.
		if(Internal_hasTabs) { string tmcheck =  SelectedTabId; SelectedTabId = tmcheck; } // establishes active tab.		
		if(Internal_hasSubTabs) { string tmcheck =  SelectedSubTabId; SelectedSubTabId = tmcheck; } // establishes active tab.


		if(HtmlComments) { writer.Write("\r\n\r\n<!-- TabNav Start :\t " + ClientID + "\r\n\t ==================== -->" ); } 

		// The hidden inputs are rendered here, outside the table, and only for the levels that
		// exist.
		if(Internal_hasTabs) _selectedTabTextBox.RenderControl( writer ); 
		if(Internal_hasSubTabs) _selectedSubTabTextBox.RenderControl( writer ); 
		
		// The two-level layout is used when there are sub tabs, or when there is a sub head
		// content even with no sub tabs.
		if(Internal_hasSubTabs || hasSubHeadContent) RenderDoubleControl(writer);
		else RenderSingleControl(writer);


		if(Internal_hasTabs) RenderFunctionUsedOnItemChange(writer);

		RenderBottomSpacer( writer);
		if(Internal_hasTabs) RenderOptionalPreload(writer);

		if(HtmlComments) {  writer.Write("\r\n<!-- TabNav End :  " + ClientID + "\r\n\t ================== -->\r\n" );  } 

	}


	/// <summary>
	/// Writes a script block only if at least one local or global handler name is configured.
	/// </summary>
	private void RenderFunctionUsedOnItemChange(HtmlTextWriter writer) {
		// Nothing to render if not set.
		if(JavaScriptFunctionNameCalledOnItemChange.Length>0 || JavaScriptFunctionNameCalledOnSubItemChange.Length>0
			|| WidgetWithSkin.Internal_GlobalJavaScriptFunctionNameCalledOnItemChange.Length>0 || WidgetWithSkin.Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange.Length>0){
			writer.Write(@"
<script type=""text/javascript"">");

			// test to output widget specific functions.
			if(JavaScriptFunctionNameCalledOnItemChange.Length>0){
				// For ClientID "tn1" and handler "onTab" this emits: function
				// OnItemSelect_tn1(item,control){ if (typeof onTab=='function')
				// onTab(item,control,'TabNav');}
				writer.Write(@"
	function OnItemSelect_" + ClientID + "(item,control){ if (typeof " + JavaScriptFunctionNameCalledOnItemChange + "=='function') " + JavaScriptFunctionNameCalledOnItemChange + "(item,control,'TabNav');}");
			}
			if(JavaScriptFunctionNameCalledOnSubItemChange.Length>0){
				writer.Write(@"
	function OnItemSelect_sub_" + ClientID + @"(item,control){ if (typeof " + JavaScriptFunctionNameCalledOnSubItemChange + "=='function') " + JavaScriptFunctionNameCalledOnSubItemChange + "(item,control,'TabNav');}");
			}

			// test for global functions.
			if(WidgetWithSkin.Internal_GlobalJavaScriptFunctionNameCalledOnItemChange.Length>0){
				// The global names come from static WidgetWithSkin properties and get wrappers
				// prefixed with g, so a local and a global handler can both exist for the same
				// ClientID.
				writer.Write(@"
	function gOnItemSelect_" + ClientID + "(item,control){ if (typeof " + WidgetWithSkin.Internal_GlobalJavaScriptFunctionNameCalledOnItemChange + "=='function') " + WidgetWithSkin.Internal_GlobalJavaScriptFunctionNameCalledOnItemChange + "(item,control,'TabNav');}");
			}
			if(WidgetWithSkin.Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange.Length>0){
				writer.Write(@"
	function gOnItemSelect_sub_" + ClientID + @"(item,control){ if (typeof " + WidgetWithSkin.Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange + "=='function') " + WidgetWithSkin.Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange + "(item,control,'TabNav');}");
			}


			// close out script tag
			writer.Write(@"
</script>
");
		}
	}


	private void RenderBottomSpacer(HtmlTextWriter writer) {
		// A zero or empty spacer writes nothing but an optional comment; with the default 10px,
		// the spacer image gets height="10px".
		if(BottomSpacer.IsEmpty==false && BottomSpacer.Value>0){
				if(HtmlComments) writer.Write(@"
<!-- Bottom Spacer -->");
				writer.Write(@"
<div><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""1px"" height=""" + BottomSpacer + @"""/></div>
");
		} else {
				if(HtmlComments) writer.Write(@"
<!-- No Bottom Spacer -->
");
		}
	}
	private void RenderOptionalPreload(HtmlTextWriter writer) {
		// StringUtils.IncludePreloadImages decides whether this bar writes the seven preload
		// images; the surrounding div is hidden unless Internal_DisplayPreloadedImages is set.
		if(StringUtils.IncludePreloadImages(Page,"TabNavPreload")) {
			if(Internal_DisplayPreloadedImages)	writer.Write("<div>");
			else writer.Write("<div style=\"display:none;\">");
		  writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "TabNav_Disabled.gif\"/>");
		  writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "TabNav_Over.gif\"/>");
		  writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "TabNav_Selected.gif\"/>");
		  writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "TabNav_SepDark.gif\"/>");
		  writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "TabNav_SepLight.gif\"/>");
		  writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "TabNav_SepLevel2B.gif\"/>");
		  writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "TabNav_SepLevel2T.gif\"/>");
		  writer.Write("</div>");
		}
	}
	

	private void RenderWidth(HtmlTextWriter writer) {
		// Unit.ToString gives the attribute text, for example 300px or 50%.
		if(Width.IsEmpty==false) { writer.Write(" width=\"" + Width + "\""); }
	}
	private void RenderPercentWidth(HtmlTextWriter writer) {
		if(Width.IsEmpty==false) {
			if(Width.Type==UnitType.Percentage) {
				writer.Write(" width=\"" + Width + "\"");
			}
		}
	}


	private void RenderHeight(HtmlTextWriter writer) {
		if(Height.IsEmpty==false) {
			writer.Write(" height=\"" + Height + "\""); 
		}
	}
	private void RenderPercentHeight(HtmlTextWriter writer) {
		if(Height.IsEmpty==false) {
			if(Height.Type==UnitType.Percentage) {
				writer.Write(" height=\"" + Height + "\"");
			}
		}
	}

	private void RenderScrollStart(HtmlTextWriter writer) {
		// Opens a wrapper table sized like the control and hands the rest of the opening to
		// DynamicResizing; RenderScrollEnd must follow the body to close both in reverse order.
		writer.Write("<table cellpadding=\"0\" cellspacing=\"0\" border=\"0\"");
		RenderHeight(writer);
		RenderWidth(writer);
		writer.Write(@"><tr>");
		DynamicResizing.RenderScrollStart(this,ClientID,writer,""); 
	}
				
	private void RenderScrollEnd(HtmlTextWriter writer) {
		DynamicResizing.RenderScrollEnd(this,writer); 
		writer.Write("</tr></table>");
	}
	

	private void RenderScrollAdjustmentJavascript(HtmlTextWriter writer) {
		// Without a body there is nothing to resize, so only a matching start and end action pair
		// is written for this ClientID.
		if(hasBody){
			DynamicResizing.RenderScrollAdjustmentJavascript(this,ClientID,writer); 
		} else {
			// No Adjustment javascript on this widget.
			writer.Write("<script type=\"text/javascript\">InternalActions.Act('" + ClientID + "','start');InternalActions.Act('" + ClientID + "','end');</script>");
		}
	}


	private void RenderHeadContent(HtmlTextWriter writer) {
		// A non-breaking space keeps the head cell from being empty when there is no head content.
		if(hasHeadContent) Controls[indexHeadContent].RenderControl(writer); 
		else writer.Write("&nbsp;"); 
	}
	
	private void RenderSubHeadContent(HtmlTextWriter writer) {
		if(hasSubHeadContent) Controls[indexSubHeadContent].RenderControl(writer); 
		else writer.Write("&nbsp;"); 
	}

	private void RenderCommonBody(HtmlTextWriter writer) {
		// Uses the index recorded by the child scan, which assumes Controls keeps the same order
		// as at that scan.
		if(hasCommonBody) Controls[indexCommonBody].RenderControl(writer); 
	}

	private void RenderTabBodies(HtmlTextWriter writer) {
		// Each visible tab is rendered through RenderControl inside the body cell, while
		// RenderTabs writes the header cells through RenderTab.
		if(hasTabBody) {
			int mtm=Controls.Count;
			for(int loopCount=0;loopCount<mtm;loopCount++) {
				if(Controls[loopCount] is TabNav_Tab && Controls[loopCount].Visible){
					Controls[loopCount].RenderControl( writer);
				}
			}
		}
	}

	private void RenderSubTabBodies(HtmlTextWriter writer){
		// Sub tabs are rendered inside the body cell in the same way, after the tab bodies.
		if(hasSubTabBody) {
			int mtm=Controls.Count;
			for(int loopCount=0;loopCount<mtm;loopCount++) {
				if(Controls[loopCount] is TabNav_Tab && Controls[loopCount].Visible) {
					int mtm2=Controls[loopCount].Controls.Count;
					for(int loopCount2=0;loopCount2<mtm2;loopCount2++) {
						if(Controls[loopCount].Controls[loopCount2] is TabNav_SubTab && Controls[loopCount].Visible){
							Controls[loopCount].Controls[loopCount2].RenderControl( writer);
						}
					}
				}
			}
		}
	}


	private void RenderTabs(HtmlTextWriter writer) {

		// Each visible tab writes its own header into the HTabItemSurround row.
		if(Internal_hasTabs) {
			int mtm=Controls.Count;
			for(int loopCount=0;loopCount<mtm;loopCount++) {
				if(Controls[loopCount] is TabNav_Tab && Controls[loopCount].Visible){
					((TabNav_Tab)Controls[loopCount]).RenderTab( writer);
				}
			}
		}
	}
	
	private void RenderSubTabs(HtmlTextWriter writer) {
		// Every visible tab writes its sub tabs, so the sub tabs of all tabs are in the page, not
		// only those of the selected tab.
		if(Internal_hasSubTabs) {
			int mtm=Controls.Count;
			for(int loopCount=0;loopCount<mtm;loopCount++) {
				if(Controls[loopCount] is TabNav_Tab && Controls[loopCount].Visible){
					((TabNav_Tab)Controls[loopCount]).RenderSubTabs( writer);
				}
			}
		}
	}

	private void RenderDisplayScript(HtmlTextWriter writer) {
		writer.Write(@"
<script type=""text/javascript"">");
	if(Internal_hasSubTabs==false){
		// The selection call is written only when an id was resolved.
		if(SelectedTabId.Length>0) {
			writer.Write("\r\nSingleTab.Act('" + ClientID + "','" + SelectedTabId + "','" + Internal_SelectedTabID + "','selected');");
		}
	}else{
		if(SelectedTabId.Length>0) {
			writer.Write("\r\nDoubleTab.Act('" + ClientID + "','" + SelectedTabId + "','" + Internal_SelectedTabID + "','" + Internal_SelectedSubTabID + "','selected'," + (SmartPreviewSecondLevelTabs?"true":"false") + ",null);");
		}
		// Finds the tab holding the selected sub tab by comparing ClientIDs; when none matches, as
		// with "none", the parent id passed to DoubleSubTab.Act is empty.
		if(SelectedSubTabId.Length>0) {
			string topTabID="";
			int mtm=Controls.Count;
			for(int loopCount=0;loopCount<mtm;loopCount++) {
				if(Controls[loopCount] is TabNav_Tab && Controls[loopCount].Visible){
					int mtm2=Controls[loopCount].Controls.Count;
					for(int loopCount2=0;loopCount2<mtm2;loopCount2++) {
						if(Controls[loopCount].Controls[loopCount2] is TabNav_SubTab && Controls[loopCount].Visible){
							if(Controls[loopCount].Controls[loopCount2].ClientID==SelectedSubTabId){
								topTabID = Controls[loopCount].ClientID;
							}
						}
					}
				}
			}
			writer.Write("\r\nDoubleSubTab.Act('" + ClientID + "','" + topTabID + "','" + SelectedSubTabId + "','" + Internal_SelectedTabID + "','" + Internal_SelectedSubTabID + "','selected'," + (SmartPreviewSecondLevelTabs?"true":"false") + ",null);");
		}
	}

	// After the selection, each visible tab that is disabled or hidden gets its own Act call with
	// 'disable' or 'hide'; with sub tabs, each sub tab gets the same treatment under its parent's
	// id.
	int tabCount=Controls.Count;
	for(int tabIndex=0;tabIndex<tabCount;tabIndex++) {
		if(Controls[tabIndex] is TabNav_Tab && Controls[tabIndex].Visible){
			if(Internal_hasSubTabs==false){
				if(((TabNav_Tab)Controls[tabIndex]).Enabled == false){
					writer.Write("\r\nSingleTab.Act('" + ClientID + "','" + Controls[tabIndex].ClientID + "','" + Internal_SelectedTabID + "','disable');");
				}
				if(((TabNav_Tab)Controls[tabIndex]).Hidden == true){
					writer.Write("\r\nSingleTab.Act('" + ClientID + "','" + Controls[tabIndex].ClientID + "','" + Internal_SelectedTabID + "','hide');");
				}
			}else{
				if(((TabNav_Tab)Controls[tabIndex]).Enabled == false){
					writer.Write("\r\nDoubleTab.Act('" + ClientID + "','" + Controls[tabIndex].ClientID + "','" + Internal_SelectedTabID + "','" + Internal_SelectedSubTabID + "','disable'," + (SmartPreviewSecondLevelTabs?"true":"false") + ",null);");
				}
				if(((TabNav_Tab)Controls[tabIndex]).Hidden == true){
					writer.Write("\r\nDoubleTab.Act('" + ClientID + "','" + Controls[tabIndex].ClientID + "','" + Internal_SelectedTabID + "','" + Internal_SelectedSubTabID + "','hide'," + (SmartPreviewSecondLevelTabs?"true":"false") + ",null);");
				}
				int subCount=Controls[tabIndex].Controls.Count;
				for(int subIndex=0;subIndex<subCount;subIndex++) {
					if(Controls[tabIndex].Controls[subIndex] is TabNav_SubTab && Controls[tabIndex].Visible){
						if(((TabNav_SubTab)Controls[tabIndex].Controls[subIndex]).Enabled == false){
							writer.Write("\r\nDoubleSubTab.Act('" + ClientID + "','" + Controls[tabIndex].ClientID + "','" + Controls[tabIndex].Controls[subIndex].ClientID + "','" + Internal_SelectedTabID + "','" + Internal_SelectedSubTabID + "','disable'," + (SmartPreviewSecondLevelTabs?"true":"false") + ",null);");
						}
						if(((TabNav_SubTab)Controls[tabIndex].Controls[subIndex]).Hidden == true){
							writer.Write("\r\nDoubleSubTab.Act('" + ClientID + "','" + Controls[tabIndex].ClientID + "','" + Controls[tabIndex].Controls[subIndex].ClientID + "','" + Internal_SelectedTabID + "','" + Internal_SelectedSubTabID + "','hide'," + (SmartPreviewSecondLevelTabs?"true":"false") + ",null);");
						}
					}
				}
			}
		}
	}

		writer.Write(@"
</script>
");
	}


	

	
	/// <summary>
	/// Writes an outer table carrying ClientID and the size, a header row with the tab cells and a
	/// right-aligned head content cell, then an optional body row.
	/// </summary>
	private void RenderSingleControl(HtmlTextWriter writer) {
		writer.Write(@"
<table id=""" + ClientID + @""" cellpadding=""0"" cellspacing=""0""");
		RenderWidth(writer);
		RenderHeight(writer);
		writer.Write(@">
<tr><td>
	<table cellpadding=""0"" cellspacing=""0"" width=""100%"" height=""100%""><tr><td valign=""bottom"">

	<table class=""HTabItemSurround"" cellpadding=""0"" cellspacing=""0"">
		<tr>
");
		RenderTabs(writer);
		// With a mark image, a spacer cell of MarkImageHeight is added after the tabs.
		if (MarkImage!=null && MarkImage.Length>0) {
			if(MarkImageHeight.IsEmpty==false) {
				writer.Write(@"
		<td class=""HTabItemSpacer""><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""1px"" height=""" + MarkImageHeight + @"""/></td>");
			}
		}
		writer.Write(@"
		</tr>
	</table>

</td>
<td class=""HTabHeadContent"" width=""100%"" align=""right"" valign=""bottom"" nowrap>");
		RenderHeadContent(writer);
		writer.Write(@"</td>
</tr>
</table>
</td></tr>");

		if(hasBody) {
			// The body cell id is ClientID plus "_oort". Padding off wins; otherwise Scrollable
			// Off gives HTabBodyContent, and any other Scrollable value gives HTabBodyContentBars.
			if(PaddingEnabled==false){
				writer.Write(@"
<tr><td id=""" + ClientID + "_oort"
				+ "\" class=\"HTabBodyContentNoPad\" valign=\"top\" height=\"100%\">");
			}else if (Scrollable==ScrollType.Off) {
				writer.Write(@"
<tr><td id=""" + ClientID + "_oort"
				+ "\" class=\"HTabBodyContent\" valign=\"top\" height=\"100%\">");
			}else{
				writer.Write(@"
<tr><td id=""" + ClientID + "_oort"
				+ "\" class=\"HTabBodyContentBars\" valign=\"top\" height=\"100%\">");
			}
			RenderScrollStart(writer);
			RenderCommonBody(writer);
			RenderTabBodies(writer);
			RenderScrollEnd(writer);
			writer.Write(@"</td></tr>");

		}
		writer.Write(@"
</table>
");
	// The scripts come after the closing table, so the elements they address precede them in the
	// page.
	RenderDisplayScript(writer);
	RenderScrollAdjustmentJavascript(writer);
	}
	
	

	/// <summary>
	/// Same header as the single layout, followed by a sub tab row holding a blank placeholder
	/// table, the sub tabs of every visible tab, and the sub head content on the right.
	/// </summary>
	private void RenderDoubleControl(HtmlTextWriter writer) {
		writer.Write(@"
<table id=""" + ClientID + @""" cellpadding=""0"" cellspacing=""0""");
		RenderWidth(writer);
		RenderHeight(writer);
		writer.Write(@">
<tr><td>
	<table cellpadding=""0"" cellspacing=""0"" width=""100%"" height=""100%""><tr><td valign=""bottom"">

	<table class=""HTabItemSurround"" cellpadding=""0"" cellspacing=""0"">
		<tr>
");
		RenderTabs(writer);
		if (MarkImage!=null && MarkImage.Length>0) {
			if(MarkImageHeight.IsEmpty==false) {
				writer.Write(@"
		<td class=""HTabItemSpacer""><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""1px"" height=""" + MarkImageHeight + @"""/></td>");
			}
		}
		writer.Write(@"
		</tr>
	</table>
</td><td class=""HTabHeadContent"" width=""100%"" align=""right"" valign=""bottom"" nowrap>");
	RenderHeadContent(writer);
	// Standard uses the HTabSubItem classes; any other Type uses the HTabTopSubItem classes and a
	// 1px row height.
	if(Type == TabNavType.Standard) {
		writer.Write(@"</td></tr>
</table>
</td></tr>

<tr><td class=""HTabSubItemSurround"">

	<table cellpadding=""0"" cellspacing=""0"">
	<tr><td align=""left"" width=""100%"">

	<!-- Blank -->
	<table id=""" + ClientID + "_blank" + @""" cellpadding=""0"" cellspacing=""0"">
	<tr>");
		// The blank table, with id ClientID plus "_blank", holds one cell: a spacer of
		// MarkImageHeight when a mark image and height are set, otherwise a non-breaking space.
		if (MarkImage!=null && MarkImage.Length>0) {
			if(MarkImageHeight.IsEmpty==false) {
				writer.Write(@"
		<td class=""HTabSubItemEnabled""><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""1px"" height=""" + MarkImageHeight + @"""/></td>");
			}else{
				writer.Write(@"
		<td class=""HTabSubItemEnabled"">&nbsp;</td>");
			}
		}else{
			writer.Write(@"
		<td class=""HTabSubItemEnabled"">&nbsp;</td>");
		}
		writer.Write(@"
	</tr>
	</table>
");
	
	}else{
		writer.Write(@"</td></tr>
</table>
</td></tr>

<tr><td class=""HTabTopSubItemSurround"" height=""1px"">

	<table cellpadding=""0"" cellspacing=""0"">
	<tr><td align=""left"" width=""100%"">

	<!-- Blank -->
	<table id=""" + ClientID + "_blank" + @""" cellpadding=""0"" cellspacing=""0"">
	<tr>");
		if (MarkImage!=null && MarkImage.Length>0) {
			if(MarkImageHeight.IsEmpty==false) {
				writer.Write(@"
		<td class=""HTabTopSubItemEnabled""><img alt="""" src=""" + Internal_CommonImagePath + @"spacer.gif"" width=""1px"" height=""" + MarkImageHeight + @"""/></td>");
			}else{
				writer.Write(@"
		<td class=""HTabTopSubItemEnabled"">&nbsp;</td>");
			}
		}else{
			writer.Write(@"
		<td class=""HTabTopSubItemEnabled"">&nbsp;</td>");
		}
		writer.Write(@"
	</tr>
	</table>
");
	}
	RenderSubTabs(writer);
	writer.Write(@"
	</td>");
	writer.Write(@"
			<td nowrap align=""right"">");
	RenderSubHeadContent(writer);
	writer.Write(@"
	</td></tr>
	</table>
");
	writer.Write(@"</td></tr>");
		// Body row as in the single layout, but sub tab content is written after the tab content.
		if(hasBody) {
			if(PaddingEnabled==false){
				writer.Write(@"
<tr><td id=""" + ClientID + "_oort"
				+ "\" class=\"HTabBodyContentNoPad\" valign=\"top\" height=\"100%\">");
			}else if (Scrollable==ScrollType.Off) {
				writer.Write(@"
<tr><td id=""" + ClientID + "_oort"
				+ "\" class=\"HTabBodyContent\" valign=\"top\" height=\"100%\">");
			}else{
				writer.Write(@"
<tr><td id=""" + ClientID + "_oort"
				+ "\" class=\"HTabBodyContentBars\" valign=\"top\" height=\"100%\">");
			}
			RenderScrollStart(writer);
			RenderCommonBody(writer);
			RenderTabBodies(writer);
			RenderSubTabBodies(writer);
			RenderScrollEnd(writer);
			writer.Write(@"</td></tr>");
		}
		writer.Write(@"
</table>
");
	RenderDisplayScript(writer);
	RenderScrollAdjustmentJavascript(writer);
}


	#endregion

	
	}
	
	}
