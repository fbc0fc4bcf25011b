/*
 * Renders a collapsible navigation box and the browser script that restores its state on load.
 * CheckParentsAndChildren runs first: it checks the direct children, records where the visible
 * head, sub-head, body and foot sit in the shared found/index fields, and notes any item marked
 * selected in markup. Render then settles the selection through SelectedItemId and writes it into
 * a hidden input created in CreateChildControls, which carries the selection across postbacks.
 * Next it writes one of three table layouts chosen by BoxType, and then a script block of
 * LeftNavPanel.Act/Set calls for expanded, selected, disabled and hidden items. The JavaScript_*
 * methods return script snippets for other code to embed, and they return empty strings while the
 * panel is not visible.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Obrefen.Gardetra.WidgetsServerControls {


/// <summary>
/// Because ParseChildren(false) is set, tags nested in the markup become child controls rather than
/// property values. CheckParentsAndChildren then limits them to head, sub-head, body and foot
/// controls, hidden inputs and literal text.
/// </summary>
[ToolboxData("<{0}:LeftNavPanel runat=server></{0}:LeftNavPanel>")]
[Designer(typeof(LeftNavPanelDesigner))]
[DefaultProperty("Text")]
[ParseChildren(false)]

public class LeftNavPanel : WidgetWithSkin, IWidgetBottomSpacer, IWidgetOpenBoxByJavaScript, IWidgetScrollable, IWidgetEnableByJavaScript, IWidgetHideByJavaScript, IWidgetDeselectAllByJavaScript, IWidgetRightsAware, IWidgetReportItemSwitch, IDynamicallyResizable
{
	// Nested Children
	// ================

	private string idSelectedLater = "";
	// true once code has set (or cleared) the selection
	private bool idSelectedSetByCode = false;
	/// <summary>
	/// Selection given while the setter runs with no Page. It is stored without any lookup, and the
	/// SelectedItemId getter uses it only when code, the hidden field and the posted form supply
	/// nothing.
	/// </summary>
	private string idSelectedInHtml = "";
	/// <summary>
	/// Cached cookie value for this panel's open/closed state. An empty string means it has not
	/// been read yet or no cookie was found, so a missing cookie is read again on every call.
	/// </summary>
	private string currentCookie = "";
	/// <summary>
	/// Set once Internal_CookieID has measured the naming-container prefix of UniqueID, so the
	/// measurement happens only once per instance.
	/// </summary>
	private bool gotInternal_ContainerID = false;
	/// <summary>
	/// Number of leading characters Internal_CookieID cuts from each item ID: the position just
	/// after the last ':' in UniqueID, or 0 when there is none.
	/// </summary>
	private int lenInternal_ContainerID = 0;
	/// <summary>
	/// Guard that makes CheckParentsAndChildren scan the children once per instance. Children added
	/// after the first scan are therefore not seen by the found/index fields.
	/// </summary>
	private bool runCheck = false;
	/// <summary>
	/// The found flags record whether a visible child of each section type exists. The render
	/// helpers skip a section when its flag is false.
	/// </summary>
	private bool foundHead = false;
	private bool foundSubHead = false;
	private bool foundBody = false;
	private bool foundFoot = false;
	/// <summary>
	/// Positions in Controls of the last visible head, sub-head, body and foot found by the scan.
	/// RenderHeadChild and the other helpers render Controls[index] directly from these values.
	/// </summary>
	private int indexHead = 0;
	private int indexSubHead = 0;
	private int indexBody = 0;
	private int indexFoot = 0;
	/// <summary>
	/// ClientID of a visible item, sub-item or sub-sub-item whose Internal_SelectedInHtml flag was
	/// set. It is filled only by CheckParentsAndChildren and is the lowest-priority source in the
	/// SelectedItemId getter.
	/// </summary>
	private string idSelectedInHtmlByChild = "";

	// Optional Controls
	// ==================

	private HtmlInputHidden _selectedItemTextBox;

	// Rights Methods and Properties
	// ====================================

	[Category("Behavior")]
	[Description("The rights string passed to the rightsGranted function on the Page.")]
	[DefaultValue("")]
	[Bindable(true)]
	public string RightsString {
		get
		{
			// A missing ViewState entry reads as empty. An empty rights string turns off the
			// rights check in both Visible and Enabled.
			object b = ViewState["RightsString"];
			return b==null ? String.Empty : (string) b;
		}
		set { ViewState["RightsString"] = value; }
	}

	/// <summary>
	/// Chooses which property the rights check feeds. Remove lets a refused right change the
	/// default of Visible, so nothing is rendered. Disable changes the default of Enabled, so the
	/// box is rendered and then disabled by script.
	/// </summary>
	[Category("Behavior")]
	[Description("The method of disabling the control when rights are not granted.")]
	[DefaultValue(RightsBehaviorType.Disable)]
	[Bindable(true)]
	public RightsBehaviorType RightsBehavior {
		get
		{
			object b = ViewState["RightsBehavior"];
			return b==null ? RightsBehaviorType.Disable : (RightsBehaviorType) b;
		}
		set { ViewState["RightsBehavior"] = value; }
	}

	// Visible / Enabled / Hide
	// ========================

	[Description("Rendered on the Page {false, true}.")]
	[DefaultValue(true)]
	[Category("Behavior")]
	[Bindable(true)] 
	public override bool Visible
	{
		get	
		{
			// Defaults to true and asks the page only when a rights string is set, RightsBehavior
			// is Remove and the page implements IRightsInfo. A page without IRightsInfo leaves the
			// default at true.
			bool enableSetting = true;
			if (RightsString!=null && RightsString.Length>0 && RightsBehavior==RightsBehaviorType.Remove) {
				IRightsInfo ir = Page as IRightsInfo;
				if (ir!=null) enableSetting = ir.rightsGranted(RightsString, this);
			}
			// An explicit Visible value stored in ViewState always wins over the rights result.
			// For example, with RightsString "admin", behavior Remove and a page that refuses the
			// right, Visible reads false unless code has assigned Visible = true.
			object b = ViewState["Visible"];
			return b==null ? enableSetting : (bool) b;
		}

		set
		{
			// The value is written to ViewState for this getter and also passed to the base
			// property, so the base control's own visibility handling agrees with it.
			ViewState["Visible"] = value;
			base.Visible = value;
		}
	}

	/// <summary>
	/// This property declares its own Enabled rather than overriding one. Render reads it and
	/// writes a JavaScript_setDisabled script when it is false.
	/// </summary>
	[Category("Behavior")]
	[Description("Enabled or Disabled. {true, false}")]
	[DefaultValue(true)]
	[Bindable(true)] 
	public virtual bool Enabled
	{
		get	
		{
			// Same pattern as Visible, but driven by the Disable behavior. An explicit stored
			// value overrides whatever rightsGranted returns.
			bool enableSetting = true;
			if (RightsString!=null && RightsString.Length>0 && RightsBehavior==RightsBehaviorType.Disable) {
				IRightsInfo ir = Page as IRightsInfo;
				if (ir!=null) enableSetting = ir.rightsGranted(RightsString, this);
			}
			object b = ViewState["Enabled"];
			return b==null ? enableSetting : (bool) b;
		}
		set
		{
			ViewState["Enabled"] = value;
		}
	}

	/// <summary>
	/// Unlike Visible, a hidden box is still rendered. RenderHidden adds display:none to the outer
	/// table and to the bottom spacer, so client script can show it later.
	/// </summary>
	[Description("Hidden or Shown on Page. {false, true}.")]
	[DefaultValue(false)]
	[Category("Behavior")]
	[Bindable(true)]
	public virtual bool Hidden
	{
		get	
		{
			object b = ViewState["Hidden"];
			return b==null ? false : (bool) b;
		}

		set
		{
			ViewState["Hidden"] = value;
		}
	} 

	// Display Properties
	// ==================

	[Description("Type of box. {NonCollapsible, DefaultOpen, DefaultClose, ForceOpen, ForceClose}")]
	[DefaultValue(CollapseType.DefaultOpen)]
	[Category("Appearance")]
	public virtual CollapseType Type
	{
		get	
		{
			// Defaults to DefaultOpen, so Internal_CurrentlyMaximized consults the cookie and
			// treats a missing cookie as open.
			object b = ViewState["Type"];
			return b==null ? CollapseType.DefaultOpen : (CollapseType) b;
		}

		set
		{
			ViewState["Type"] = value;
		}
	} 

	[Description("Type of box. {AllBoxed, ContentBoxed, UnderlineOnly, NoBox}")]
	[DefaultValue(BoxSurroundType.AllBoxed)]
	[Category("Appearance")]
	public virtual BoxSurroundType BoxType
	{
		get	
		{
			object b = ViewState["BoxType"];
			// With no stored value this falls back to Internal_DefaultBoxType, not to a fixed
			// constant. Render dispatches on the result, and the bottom spacer is written only for
			// AllBoxed and ContentBoxed.
			return b==null ? Internal_DefaultBoxType : (BoxSurroundType) b;
		}

		set
		{
			ViewState["BoxType"] = value;
		}
	} 

	[Description("Type of Indicator Used to Collapse Box. {DisclosureTriangle, PlusMinus}")]
	[DefaultValue(CollapseIndicatorType.DisclosureTriangle)]
	[Category("Appearance")]
	public virtual CollapseIndicatorType IndicatorType
	{
		get	
		{
			object b = ViewState["IndicatorType"];
			return b==null ? CollapseIndicatorType.DisclosureTriangle : (CollapseIndicatorType) b;
		}

		set
		{
			ViewState["IndicatorType"] = value;
		}
	} 

	[Description("Causes content to scroll. {Auto, On, Off} Default Off.")]
	[DefaultValue(ScrollType.Off)]
	[Category("Behavior")]
	[Bindable(true)] 
	public virtual ScrollType Scrollable
	{
		get	
		{
			object b = ViewState["Scrollable"];
			return b==null ? ScrollType.Off : (ScrollType) b;
		}

		set
		{
			ViewState["Scrollable"] = value;
		}
	} 

	[Description("Minimum Width. 0=Variable Width.")]
	[DefaultValue("")]
	[Category("Appearance")]
	[Bindable(true)] 
	public virtual Unit Width
	{
		get	
		{
			object b = ViewState["Width"];
			// The unit is stored in ViewState as its string form and parsed back on every read.
			// For example, setting 200px stores "200px" and the getter rebuilds Unit("200px").
			return b==null ? Unit.Empty : new Unit((string) b);
		}

		set
		{
			ViewState["Width"] = value.ToString();
		}
	} 

	[Description("Minimum Height. 0=No Height.")]
	[DefaultValue(0)]
	[Category("Appearance")]
	[Bindable(true)] 
	public virtual Unit Height
	{
		get	
		{
			object b = ViewState["Height"];
			// Stored as a string, like Width. A percentage height adds an extra _MN row in every
			// layout so the height still applies while the body rows are collapsed.
			return b==null ? Unit.Empty : new Unit((string) b);
		}

		set
		{
			ViewState["Height"] = value.ToString();
		}
	}

	[Description("ID of the Selected Item.")]
	[DefaultValue("")]
	[Category("Behavior")]
	[Bindable(true)] 
	public virtual string SelectedItemId 
	{ 
		// Called before the hidden field is read, so _selectedItemTextBox exists even when the
		// getter runs before the control tree is built.
		get {
			EnsureChildControls();
			// Priority order: a value set by code, or a non-empty value already resolved, is kept
			// as it is. After that come the hidden field's value, the posted form field, the
			// markup value, and finally the item flagged in markup. The first non-empty answer is
			// cached in idSelectedLater.
			if (idSelectedSetByCode || (idSelectedLater != null && idSelectedLater.Length > 0)) { } 
			else if (_selectedItemTextBox.Value != null && _selectedItemTextBox.Value.Length > 0) 
			{
				idSelectedLater = _selectedItemTextBox.Value;
			} 
			else {
				// The form is read directly by the hidden input's Name because the freshly created
				// field may not have loaded postback data yet. In design mode there is no request,
				// so the empty string is used instead.
				String nsil;
				if (InDesignMode) nsil = "";
				else nsil = HttpContext.Current.Request.Form.Get(_selectedItemTextBox.Name);
				if (nsil != null && nsil.Length > 0) 
				{
					idSelectedLater = nsil;
				}
				else if (idSelectedInHtml != "") 
				{
					idSelectedLater = idSelectedInHtml;
				} 
				else if (idSelectedInHtmlByChild != "") 
				{
					idSelectedLater = idSelectedInHtmlByChild;
				}
			}
			// Returns an empty string when no source supplies an ID, because idSelectedLater
			// starts as "".
			return idSelectedLater; 
		}
		set
		{
			// Without a Page the value is only remembered for later. No lookup or validation
			// happens until the getter and setter run again in Render.
			if (Page == null) 
			{
				idSelectedInHtml = value;
			}
			else {
				EnsureChildControls();
				// Marks the selection as code-owned, so the getter stops consulting the hidden
				// field, form and markup, even when the value being set is empty.
				idSelectedSetByCode = true;
				Control ctl = null;
				// Searches every LeftNavPanel_Body child down to three nesting levels: body
				// children, children of items, and children of sub-items. A candidate matches on
				// either ClientID or ID.
				if (value != null && value.Length > 0 && HasControls())
				{
					for (int n1=0; n1<Controls.Count; n1++) if (Controls[n1] is LeftNavPanel_Body && Controls[n1].HasControls())
						{
							for (int n2=0; n2<Controls[n1].Controls.Count; n2++) 
							{
								if (Controls[n1].Controls[n2].ClientID == value || Controls[n1].Controls[n2].ID == value)
								{
									ctl = Controls[n1].Controls[n2];
									break;
								}
								if (Controls[n1].Controls[n2] is LeftNavPanel_Item && Controls[n1].Controls[n2].HasControls())
								{
									for (int n3=0; n3<Controls[n1].Controls[n2].Controls.Count; n3++)
									{
										if (Controls[n1].Controls[n2].Controls[n3].ClientID == value || Controls[n1].Controls[n2].Controls[n3].ID == value)
										{
											ctl = Controls[n1].Controls[n2].Controls[n3];
											break;
										}
										if (Controls[n1].Controls[n2].Controls[n3] is LeftNavPanel_SubItem && Controls[n1].Controls[n2].Controls[n3].HasControls())
										{
											for (int n4=0; n4<Controls[n1].Controls[n2].Controls[n3].Controls.Count; n4++)
												if (Controls[n1].Controls[n2].Controls[n3].Controls[n4].ClientID == value || Controls[n1].Controls[n2].Controls[n3].Controls[n4].ID == value)
												{
													ctl = Controls[n1].Controls[n2].Controls[n3].Controls[n4];
													break;
												}
										}
									}
								}
							}
						}
				}

				// No match: a non-empty ID throws, while an empty or null value clears the
				// selection.
				if (ctl == null) 
				{
					if (value != null && value.Length > 0) throw new ApplicationException("LeftNavPanel (" + ClientID + ") the SelectedItemId attribute must be passed the id of an existing LeftNavPanel_Item, LeftNavPanel_SubItem or LeftNavPanel_SubSubItem control. Currently passed: " + value);
					else idSelectedLater = value;
				}
				else
				{
					// A match that is not one of the three item types, such as some other control
					// inside an item with that ID, is refused with an exception. A valid match is
					// stored by ClientID, so an ID of "home" may come back from the getter as its
					// full client ID.
					if (!(ctl is LeftNavPanel_Item) && !(ctl is LeftNavPanel_SubItem) && !(ctl is LeftNavPanel_SubSubItem)) throw new ApplicationException("LeftNavPanel (" + ClientID + ") the SelectedItemId attribute must be passed the id of a LeftNavPanel_Item, LeftNavPanel_SubItem or LeftNavPanel_SubSubItem control. Currently has " + ctl.GetType() + " (" + ctl.ClientID + ").");
					else idSelectedLater = ctl.ClientID;
				}
				// The resolved ID is copied into the hidden input, which Render writes out so the
				// browser receives it and posts it back.
				_selectedItemTextBox.Value = idSelectedLater;
			}
		} 
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
	public virtual string Internal_SelectedItemID { 
		get 
		{
			// Client ID of the hidden selection field, which the generated script uses to read and
			// write the selected item. It is empty only if the field has not been created.
			EnsureChildControls();
			if (_selectedItemTextBox == null) return "";
			else return _selectedItemTextBox.ClientID; 
		}
	}

	[Description("Space at bottom of Widget. (Default 10px)")]
	[DefaultValue("10px")]
	[Category("Appearance")]
	[Bindable(true)] 
	public virtual Unit BottomSpacer
	{
		get	
		{
			object b = ViewState["BottomSpacer"];
			// A missing value means 10px. RenderBottomSpacer treats empty or zero as no spacer.
			return b==null ? new Unit("10px") : new Unit((string) b);
		}

		set
		{
			ViewState["BottomSpacer"] = value.ToString();
		}
	}

	[Description("Display Dragger to the Right in the Title Bar {true, false}. Only displayed for BoxType = AllBoxed.")]
	[DefaultValue(false)]
	[Category("Appearance")]
	public virtual bool Dragger
	{
		get	
		{
			object b = ViewState["Dragger"];
			return b==null ? false : (bool) b;
		}

		set
		{
			ViewState["Dragger"] = value;
		}
	} 

	// Internal Methods and Properties
	// ===============================



	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
	public virtual bool Internal_CurrentlyMaximized
	{
		get
		{
			// ForceOpen is always open, and ForceClose and NonCollapsible always read as closed
			// here. RenderMaximizedDisplay tests NonCollapsible on its own, so a NonCollapsible
			// box is still drawn open.
			if (Type == CollapseType.ForceOpen) return true;
			else if (Type == CollapseType.ForceClose || Type == CollapseType.NonCollapsible) return false;
			else 
			{
				// The cookie value is fetched under this panel's ClientID and cached. A cookie of
				// "F" means closed and any other non-empty value means open. With no cookie,
				// DefaultClose reads as closed and DefaultOpen as open.
				if (currentCookie.Length == 0) currentCookie = GlobalUtilities.ReadCookieSetting(this.ClientID, InDesignMode);
				if (currentCookie.Length == 0) 
				{
					if (Type == CollapseType.DefaultClose) return false;
					else return true;
				}
				else if (currentCookie == "F") return false;
				else return true;
			}
		}
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
	public string Internal_CookieID(string ItemID)
	{
		// The prefix length is computed once from this panel's UniqueID. For example, UniqueID
		// "ctl00:Main:nav" has its last ':' at index 10, giving a length of 11, so the item ID
		// "ctl00_Main_nav_item1" becomes "nav_item1".
		if (!gotInternal_ContainerID)
		{
			gotInternal_ContainerID = true;
			int tempInternal_ContainerID;
			tempInternal_ContainerID = UniqueID.LastIndexOf(":");
			if (tempInternal_ContainerID == -1) lenInternal_ContainerID = 0;
			else lenInternal_ContainerID = tempInternal_ContainerID+1 ;
		}
		// The shortened ID is wrapped in single quotes so it can be written straight into the
		// script as a JavaScript string argument. ItemID must be at least as long as the computed
		// prefix.
		return "\'" + ItemID.Substring(lenInternal_ContainerID) + "\'";
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
	public virtual bool Internal_TitleBarShown
	{
		get
		{
			// Runs the child scan so that foundHead is valid even when this property is read
			// before Render. A title bar exists only for AllBoxed boxes that have a visible head.
			CheckParentsAndChildren();
			return (foundHead && BoxType == BoxSurroundType.AllBoxed);
		}
	}

	// Javascript Properties
	// =====================

	[Category("Javascript")]
	[Description("JavaScript Text run at the start of the Resize Operation.\nThis is typically used to hide dynamically resized scrollable regions.")]
	[DefaultValue("")]
	[Bindable(true)] 
	public virtual string onResizeStart {		
		get { 
			object b = ViewState["onResizeStart"];
			return b==null ? String.Empty : (string) b;
		}
		// Line breaks are replaced by spaces so the script text stays on one line when it is
		// written into the generated code.
		set { ViewState["onResizeStart"] = value.Replace("\n", " ").Replace("\r", " "); }
	}

	[Category("Javascript")]
	[Description("JavaScript Text run at the end of the Resize Operation.\nThis is typically used to set the size of and show dynamically resized scrollable regions.")]
	[DefaultValue("")]
	[Bindable(true)] 
	public virtual string onResizeEnd {		
		get { 
			object b = ViewState["onResizeEnd"];
			return b==null ? String.Empty : (string) b;
		}
		set { ViewState["onResizeEnd"] = value.Replace("\n", " ").Replace("\r", " "); }
	}

	[Category("Behavior")]
	[Description("When one of the items are clicked, this function will be called with the ID of the item clicked as the argument.")]
	[DefaultValue("")]
	[Bindable(true)] 
	public virtual string JavaScriptFunctionNameCalledOnItemChange {		
		get { 
			object b = ViewState["JavaScriptFunctionNameCalledOnItemChange"];
			return b==null ? String.Empty : (string) b;
		}
		// Name of a page-level JavaScript function. RenderFunctionUsedOnItemChange wraps it in an
		// OnItemSelect_<ClientID> function that calls it only if it exists.
		set { ViewState["JavaScriptFunctionNameCalledOnItemChange"] = value; }
	} 

	// Javascript Methods
	// ==================

	virtual public string JavaScript_openBox()
	{
		// A box that is not visible has no element in the page, so the snippet is empty instead of
		// a call that would fail. The last argument names the scrollable parent that
		// DynamicResizing found, so resizing can follow the change.
		if (Visible) return "BoundBox.Act('" + ClientID + "','open',null," + DynamicResizing.ArgumentIdOfScrollableParent(this) + ");";
		else return String.Empty;
	}

	virtual public string JavaScript_closeBox()
	{
		// Same call as JavaScript_openBox with the 'close' action, and also empty while not
		// visible.
		if (Visible) return "BoundBox.Act('" + ClientID + "','close',null," + DynamicResizing.ArgumentIdOfScrollableParent(this) + ");";
		else return String.Empty;
	}

	virtual public string JavaScript_toggleBox()
	{
		// Toggles between open and closed in the browser, and is empty while not visible.
		if (Visible) return "BoundBox.Act('" + ClientID + "','toggle',null," + DynamicResizing.ArgumentIdOfScrollableParent(this) + ");";
		else return String.Empty;
	}

	virtual public string JavaScript_getMaximized()
	{
		// Returns the constant expression "false" when not visible instead of an empty string,
		// because callers use the result as an expression rather than a statement.
		if (Visible) return "BoundBox.GetMaximized('" + ClientID + "')";
		else return "false";
	}

	virtual public string JavaScript_setHide()
	{
		// Hides the whole box in the browser. This is the script counterpart of the Hidden
		// property.
		if (Visible) return "BoundBox.Act('" + ClientID + "','hide',null," + DynamicResizing.ArgumentIdOfScrollableParent(this) + ");";
		else return String.Empty;
	}

	virtual public string JavaScript_setShow()
	{
		// Shows a box that was rendered with Hidden set or hidden by JavaScript_setHide.
		if (Visible) return "BoundBox.Act('" + ClientID + "','show',null," + DynamicResizing.ArgumentIdOfScrollableParent(this) + ");";
		else return String.Empty;
	}

	virtual public string JavaScript_deselectAll()
	{
		if (Visible)
		{
			// Ensures the hidden selection field exists so that its client ID can be passed,
			// letting the script clear the stored selection as well as the highlighting.
			EnsureChildControls();
			return "LeftNavPanel.DeselectAll('" + ClientID + "','" + Internal_SelectedItemID + "');";
		}
		else return String.Empty;
	}

	virtual public string JavaScript_getSelectedItem()
	{
		if (Visible)
		{
			EnsureChildControls();
			// Reads the selection back from the hidden field in the browser. The result is an
			// expression, not a statement.
			return "LeftNavPanel.GetSelected('" + Internal_SelectedItemID + "')";
		}
		else return String.Empty;
	}

	public virtual string JavaScript_clickItemById(string id)
	{
		if (Visible) 
		{
			// Returns an empty string when the ID is not found, when the control is not visible,
			// or when it is not one of the three item types. Otherwise the item builds its own
			// click script.
			Control ctl = FindControl(id);
			if (ctl != null && ctl.Visible == true && ctl is LeftNavPanel_Item)
			{
				return ((LeftNavPanel_Item) ctl).JavaScript_doClick();
			}
			else if (ctl != null && ctl.Visible == true && ctl is LeftNavPanel_SubItem)
			{
				return ((LeftNavPanel_SubItem) ctl).JavaScript_doClick();
			}
			else if (ctl != null && ctl.Visible == true && ctl is LeftNavPanel_SubSubItem)
			{
				return ((LeftNavPanel_SubSubItem) ctl).JavaScript_doClick();
			}
			else return String.Empty;
		}
		else return String.Empty;
	}

	public virtual string JavaScript_selectItemById(string id)
	{
		if (Visible) 
		{
			// Same lookup rules as JavaScript_clickItemById, but each item type supplies its
			// selection script instead of a simulated click.
			Control ctl = FindControl(id);
			if (ctl != null && ctl.Visible == true  && ctl is LeftNavPanel_Item) return ((LeftNavPanel_Item) ctl).JavaScript_setSelected();
			else if (ctl != null && ctl.Visible == true && ctl is LeftNavPanel_SubItem) return ((LeftNavPanel_SubItem) ctl).JavaScript_setSelected();
			else if (ctl != null && ctl.Visible == true && ctl is LeftNavPanel_SubSubItem) return ((LeftNavPanel_SubSubItem) ctl).JavaScript_setSelected();
			else return String.Empty;
		}
		else return String.Empty;
	}

	public virtual string JavaScript_setEnabled()
	{
		if (Visible)
		{
			// Each visible head adds a box-level enable call. The sections are then enabled
			// control by control through EnableControlAndChildren.
			StringBuilder sb = new StringBuilder();
			if (HasControls())
				{
					int tempVar1 = Controls.Count;
					for (int Controls_Iterator=0; Controls_Iterator<tempVar1; Controls_Iterator++)
						if (Controls[Controls_Iterator] is LeftNavPanel_Head && Controls[Controls_Iterator].Visible == true)
						{
							sb.Append("BoundBox.Act('");
							sb.Append(ClientID);
							sb.Append("','enable');");
						}
				}

			// Only visible body, sub-head, tree and foot children are walked, in their order
			// within Controls. The hidden selection input and literal text add nothing.
			if (HasControls())
				{
					int tempVar2 = Controls.Count;
					for (int Controls_Iterator=0; Controls_Iterator<tempVar2; Controls_Iterator++)
						if (Controls[Controls_Iterator] is LeftNavPanel_Body && Controls[Controls_Iterator].Visible == true
							|| Controls[Controls_Iterator] is LeftNavPanel_SubHead && Controls[Controls_Iterator].Visible == true
							|| Controls[Controls_Iterator] is LeftNavPanel_Tree && Controls[Controls_Iterator].Visible == true
							|| Controls[Controls_Iterator] is LeftNavPanel_Foot && Controls[Controls_Iterator].Visible == true)
							sb.Append(EnableControlAndChildren(Controls[Controls_Iterator]));
				}

			return sb.ToString();
		}
		else return String.Empty;
	}

	String EnableControlAndChildren(Control ctl)
	{
		StringBuilder sb = new StringBuilder();
		// A widget that handles itself contributes its own enable script. Ordinary HTML controls
		// other than hidden inputs, and web controls, get a KisO_KEnable call by ClientID. Literal
		// text gets neither call.
		if (ctl is IWidgetEnableByJavaScript) sb.Append(((IWidgetEnableByJavaScript) ctl).JavaScript_setEnabled());
		else if (ctl is HtmlControl && !(ctl is HtmlInputHidden) || ctl is WebControl)
		{
			sb.Append("KisO_KEnable('");
			sb.Append(ctl.ClientID);
			sb.Append("');");
		}

		// The subtree of a self-handling widget is not walked, because its own script is
		// responsible for its contents. A nested LeftNavPanel is the one exception and is walked
		// as well. Invisible children are skipped because they are not rendered.
		if (ctl.HasControls()) if (!(ctl is IWidgetEnableByJavaScript) || ctl is LeftNavPanel)
		{
			int tempVar1 = ctl.Controls.Count;
			for (int Controls_Iterator=0; Controls_Iterator<tempVar1; Controls_Iterator++) if (ctl.Controls[Controls_Iterator].Visible)
					sb.Append(EnableControlAndChildren(ctl.Controls[Controls_Iterator]));
		}

		return sb.ToString();
	}

	public virtual string JavaScript_setDisabled()
	{
		if (Visible)
		{
			// Mirror of JavaScript_setEnabled. Render calls it when Enabled is false, after the
			// markup has been written so that the elements exist when the script runs.
			StringBuilder sb = new StringBuilder();
			if (HasControls())
				{
					int tempVar1 = Controls.Count;
					for (int Controls_Iterator=0; Controls_Iterator<tempVar1; Controls_Iterator++)
						if (Controls[Controls_Iterator] is LeftNavPanel_Head && Controls[Controls_Iterator].Visible == true)
						{
							sb.Append("BoundBox.Act('");
							sb.Append(ClientID);
							sb.Append("','disable');");
						}
				}

			if (HasControls())
				{
					int tempVar2 = Controls.Count;
					for (int Controls_Iterator=0; Controls_Iterator<tempVar2; Controls_Iterator++)
						if (Controls[Controls_Iterator] is LeftNavPanel_Body && Controls[Controls_Iterator].Visible == true
							|| Controls[Controls_Iterator] is LeftNavPanel_SubHead && Controls[Controls_Iterator].Visible == true
							|| Controls[Controls_Iterator] is LeftNavPanel_Tree && Controls[Controls_Iterator].Visible == true
							|| Controls[Controls_Iterator] is LeftNavPanel_Foot && Controls[Controls_Iterator].Visible == true)
							sb.Append(DisableControlAndChildren(Controls[Controls_Iterator]));
				}

			return sb.ToString();
		}
		else return String.Empty;
	}

	String DisableControlAndChildren(Control ctl)
	{
		StringBuilder sb = new StringBuilder();
		// Same recursion rules as EnableControlAndChildren, but using JavaScript_setDisabled and
		// KisO_KDisable.
		if (ctl is IWidgetEnableByJavaScript) sb.Append(((IWidgetEnableByJavaScript) ctl).JavaScript_setDisabled());
		else if (ctl is HtmlControl && !(ctl is HtmlInputHidden) || ctl is WebControl)
		{
			sb.Append("KisO_KDisable('");
			sb.Append(ctl.ClientID);
			sb.Append("');");
		}

		if (ctl.HasControls()) if (!(ctl is IWidgetEnableByJavaScript) || ctl is LeftNavPanel)
		{
			int tempVar1 = ctl.Controls.Count;
			for (int Controls_Iterator=0; Controls_Iterator<tempVar1; Controls_Iterator++) if (ctl.Controls[Controls_Iterator].Visible)
					sb.Append(DisableControlAndChildren(ctl.Controls[Controls_Iterator]));
		}

		return sb.ToString();
	}

	// Rendering Methods
	// ==================

	protected override void CreateChildControls()
	{
		// The base children, including those parsed from markup, are created first. The hidden
		// input is then appended after them, which is why CheckParentsAndChildren accepts
		// HtmlInputHidden.
		base.CreateChildControls();
		this._selectedItemTextBox = new HtmlInputHidden();
		// The field's ID is built from this panel's ClientID, so each panel on a page gets its own
		// selection field.
		_selectedItemTextBox.ID = ClientID + "_selItem";
		Controls.Add(_selectedItemTextBox);
	}

	protected override void Render(HtmlTextWriter expandedwriter)
	{
		// Uses the overridden Visible, so a refused right under the Remove behavior stops
		// rendering here.
		if (Visible == false) return;
		// Reuses the writer when it is already a CompressionWriter, so nested widgets are not
		// wrapped a second time.
		CompressionWriter writer = expandedwriter is CompressionWriter ? (CompressionWriter) expandedwriter : new CompressionWriter(expandedwriter);
		// Must run before the selection is resolved and before any layout code, because it fills
		// the found/index fields and idSelectedInHtmlByChild.
		CheckParentsAndChildren();
		EnsureChildControls();
		// Reading and then writing SelectedItemId resolves the selection from every source and
		// passes it through the setter. The setter validates it, converts an ID to a ClientID and
		// copies it into the hidden field before the field is rendered. A bad ID throws at this
		// point.
		string tempSelectedItemId = SelectedItemId;
		SelectedItemId = tempSelectedItemId;
		if (HtmlComments)
		{
			writer.Write("\r\n\r\n<!-- LeftNavPanel Start :  ");
			writer.Write(ClientID);
			writer.Write("\r\n\t ================== -->");
        }
		// The hidden input is written ahead of the box so that it is present in the form. The item
		// script that follows passes its client ID.
		_selectedItemTextBox.RenderControl(writer);
		switch(BoxType)
		{
			case BoxSurroundType.AllBoxed:
			RenderAllBoxed(writer);
			break;
			case BoxSurroundType.ContentBoxed:
			RenderContentBoxed(writer);
			break;
			case BoxSurroundType.UnderlineOnly:
			case BoxSurroundType.NoBox:
			RenderUnderlineOnlyOrNone(writer);
			break;
		}
		RenderDisplayStatements(writer);
		// UnderlineOnly and NoBox boxes never get the bottom spacer.
		if (BoxType != BoxSurroundType.UnderlineOnly && BoxType != BoxSurroundType.NoBox) RenderBottomSpacer(writer);
		RenderOptionalPreload(writer);
		// The disable script comes after all the markup and the state script, so every element it
		// addresses already exists.
		if (!Enabled)
		{
			writer.Write("\r\n<script type=\"text/javascript\">\r\n");
			writer.Write(JavaScript_setDisabled());
			writer.Write("\r\n</script>");
		}
		RenderFunctionUsedOnItemChange(writer);
		if (HtmlComments)
		{
			writer.Write("\r\n<!-- LeftNavPanel End :\t ");
			writer.Write(ClientID);
			writer.Write("\r\n\t ================ -->\r\n");
        }
    }

    void CheckParentsAndChildren()
	{
		// Returns at once on later calls. Render, Internal_TitleBarShown and other callers can
		// therefore use it freely.
		if (runCheck) return;
		runCheck = true;
		if (HasControls())
			{
				int tempVar1 = Controls.Count;
				for (int Controls_Iterator=0; Controls_Iterator<tempVar1; Controls_Iterator++)
				{
					// Children without a ClientID are skipped before the type check, so they never
					// cause an exception.
					if (Controls[Controls_Iterator].ClientID == null) continue;

					// Any direct child other than a section control, a hidden input or literal
					// text throws. Literal text is allowed because the whitespace between tags in
					// markup becomes LiteralControl children.
					if (!(Controls[Controls_Iterator] is LeftNavPanel_Head ||
						Controls[Controls_Iterator] is LeftNavPanel_SubHead ||
						Controls[Controls_Iterator] is LeftNavPanel_Body ||
						Controls[Controls_Iterator] is LeftNavPanel_Foot ||
						Controls[Controls_Iterator] is HtmlInputHidden ||
						Controls[Controls_Iterator] is LiteralControl)
					) throw new ApplicationException("LeftNavPanel (" + ClientID + ") must have LeftNavPanel_Head or LeftNavPanel_Body or LeftNavPanel_Foot as children. Currently has " + Controls[Controls_Iterator].GetType() + " (" + Controls[Controls_Iterator].ClientID + ").");

					// Only visible sections count. If several visible children share a type, the
					// index of the last one is kept.
					if (Controls[Controls_Iterator] is LeftNavPanel_Head && Controls[Controls_Iterator].Visible == true)
					{
						foundHead = true;
						indexHead=Controls_Iterator;
					}
					if (Controls[Controls_Iterator] is LeftNavPanel_SubHead && Controls[Controls_Iterator].Visible == true)
					{
						foundSubHead = true;
						indexSubHead=Controls_Iterator;
					}
					if (Controls[Controls_Iterator] is LeftNavPanel_Body && Controls[Controls_Iterator].Visible == true)
					{
						foundBody = true;
						indexBody=Controls_Iterator;
						if (Controls[Controls_Iterator].HasControls())
						{
							int tempChildControls1 = Controls[Controls_Iterator].Controls.Count;
							for (int ChildControls_Iterator=0; ChildControls_Iterator<tempChildControls1; ChildControls_Iterator++)
							{
								// Looks for a visible item, sub-item or sub-sub-item whose
								// Internal_SelectedInHtml is true. A flagged item stops the search
								// of its own level, and otherwise the search descends into that
								// item's children.
								if (Controls[Controls_Iterator].Controls[ChildControls_Iterator] is LeftNavPanel_Item && Controls[Controls_Iterator].Controls[ChildControls_Iterator].Visible == true)
								{
									if (((LeftNavPanel_Item) Controls[Controls_Iterator].Controls[ChildControls_Iterator]).Internal_SelectedInHtml)
									{
										idSelectedInHtmlByChild = Controls[Controls_Iterator].Controls[ChildControls_Iterator].ClientID;
										break;
									}
									else if (Controls[Controls_Iterator].Controls[ChildControls_Iterator].HasControls())
									{
										int tempChildControls2 = Controls[Controls_Iterator].Controls[ChildControls_Iterator].Controls.Count;
										for (int ChildControls2_Iterator=0; ChildControls2_Iterator<tempChildControls2; ChildControls2_Iterator++)
										{
											if (Controls[Controls_Iterator].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator] is LeftNavPanel_SubItem && Controls[Controls_Iterator].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].Visible == true)
											{
												if (((LeftNavPanel_SubItem) Controls[Controls_Iterator].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator]).Internal_SelectedInHtml)
												{
													idSelectedInHtmlByChild = Controls[Controls_Iterator].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].ClientID;
													break;
												}
												else if (Controls[Controls_Iterator].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].HasControls())
												{
													int tempChildControls3 = Controls[Controls_Iterator].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].Controls.Count;
													for (int ChildControls3_Iterator=0; ChildControls3_Iterator<tempChildControls3; ChildControls3_Iterator++)
													{
														if (Controls[Controls_Iterator].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].Controls[ChildControls3_Iterator] is LeftNavPanel_SubSubItem && Controls[Controls_Iterator].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].Controls[ChildControls3_Iterator].Visible == true)
														{
															if (((LeftNavPanel_SubSubItem) Controls[Controls_Iterator].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].Controls[ChildControls3_Iterator]).Internal_SelectedInHtml)
															{
																idSelectedInHtmlByChild = Controls[Controls_Iterator].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].Controls[ChildControls3_Iterator].ClientID;
																break;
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
					if (Controls[Controls_Iterator] is LeftNavPanel_Foot && Controls[Controls_Iterator].Visible == true)
					{
						foundFoot = true;
						indexFoot=Controls_Iterator;
					}
				}
			}

		}

	/// <summary>
	/// Writes nothing at all when none of the three function names is set. Otherwise it writes one
	/// script block containing a wrapper for each name that is set.
	/// </summary>
	void RenderFunctionUsedOnItemChange(HtmlTextWriter writer)
	{
			if (JavaScriptFunctionNameCalledOnItemChange.Length > 0 || Internal_GlobalJavaScriptFunctionNameCalledOnItemChange.Length > 0 || Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange.Length > 0) writer.Write("\r\n<script type=\"text/javascript\">");
			if (JavaScriptFunctionNameCalledOnItemChange.Length > 0)
			{
				// For example, the name "navChanged" on the panel "nav" gives "function
				// OnItemSelect_nav(item,control){ if (typeof navChanged=='function')
				// navChanged(item,control,'LeftNavPanel');}". The typeof test means a missing
				// function is silently skipped.
				writer.Write("\r\n\tfunction OnItemSelect_");
				writer.Write(ClientID);
				writer.Write("(item,control){ if (typeof ");
				writer.Write(JavaScriptFunctionNameCalledOnItemChange);
				writer.Write("=='function') ");
				writer.Write(JavaScriptFunctionNameCalledOnItemChange);
				writer.Write("(item,control,'LeftNavPanel');}");
			}
			if (Internal_GlobalJavaScriptFunctionNameCalledOnItemChange.Length > 0)
			{
				writer.Write("\r\n\tfunction gOnItemSelect_");
				writer.Write(ClientID);
				writer.Write("(item,control){ if (typeof ");
				writer.Write(Internal_GlobalJavaScriptFunctionNameCalledOnItemChange);
				writer.Write("=='function') ");
				writer.Write(Internal_GlobalJavaScriptFunctionNameCalledOnItemChange);
				writer.Write("(item,control,'LeftNavPanel');}");
			}
			if (Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange.Length > 0)
			{
				// The sub-item wrapper takes no arguments and passes empty strings for the item
				// and control, followed by the panel type name.
				writer.Write("\r\n\tfunction gOnItemSelect_sub_");
				writer.Write(ClientID);
				writer.Write("(){ if (typeof ");
				writer.Write(Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange);
				writer.Write("=='function') ");
				writer.Write(Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange);
				writer.Write("('','','LeftNavPanel');}");
			}
			if (JavaScriptFunctionNameCalledOnItemChange.Length > 0 || Internal_GlobalJavaScriptFunctionNameCalledOnItemChange.Length > 0 || Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange.Length > 0) writer.Write("\r\n</script>\r\n");
		
	}

	void RenderBottomSpacer(HtmlTextWriter writer)
	{
		// A spacer is drawn only for a non-empty, positive BottomSpacer. Zero or empty writes at
		// most the "No Bottom Spacer" comment.
		if (!BottomSpacer.IsEmpty)
		if (BottomSpacer.Value > 0.00) 
		{
			if (HtmlComments) writer.Write("\r\n<!-- Bottom Spacer -->");
			writer.Write("\r\n<div id=\"");
			writer.Write(ClientID);
			writer.Write("_space\"");
			// The spacer div follows Hidden, so hiding the box also removes the gap beneath it.
			RenderHidden(writer);
			writer.Write("><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"1px\" height=\"");
			// The Unit is written in its string form, so the default produces height="10px".
			writer.Write(BottomSpacer);
			writer.Write("\"/></div>\r\n");
			return;
		} 
		if (HtmlComments) writer.Write("\r\n<!-- No Bottom Spacer -->\r\n");
	}

	void RenderOptionalPreload(HtmlTextWriter writer)
	{
	
		// Each image group is written only when StringUtils.IncludePreloadImages allows its key
		// for this page. The div is hidden unless Internal_DisplayPreloadedImages is set.
		if (StringUtils.IncludePreloadImages(Page, "LocalNavPreload")) {
			if (Internal_DisplayPreloadedImages) writer.Write("<div>");
			else writer.Write("<div style=\"display:none;\">");
			writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "BoundNavBox_TrOpen.gif\"/>");
			writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "BoundNavBox_TrClosed.gif\"/>");
			writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "BoundNavBox_TrUnsel.gif\"/>");
			writer.Write("</div>");
		}

		if (StringUtils.IncludePreloadImages(Page, "BoundBoxPreload"))
		{
			if (Internal_DisplayPreloadedImages) writer.Write("<div>");
			else writer.Write("<div style=\"display:none;\">");
			writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "BoundBox_Plus_Closed.gif\"/>");
			writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "BoundBox_Plus_Open.gif\"/>");
			writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "BoundBox_Tr_Closed.gif\"/>");
			writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "BoundBox_Tr_Open.gif\"/>");
			writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "BoundBoxNT_Plus_Closed.gif\"/>");
			writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "BoundBoxNT_Plus_Open.gif\"/>");
			writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "BoundBoxNT_Tr_Closed.gif\"/>");
			writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "BoundBoxNT_Tr_Open.gif\"/>");
			writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "BoundBox_Dragger_Over.gif\"/>");
			writer.Write("</div>");
		}
	}

	void RenderHeadChild(HtmlTextWriter writer)
	{
		// Renders the section at the index recorded by CheckParentsAndChildren, and renders
		// nothing when no visible head was found.
		if (foundHead) Controls[indexHead].RenderControl(writer);
	}

	void RenderSubHeadChild(HtmlTextWriter writer)
	{
		if (foundSubHead) Controls[indexSubHead].RenderControl(writer);
	}

	void RenderBodyChild(HtmlTextWriter writer)
	{
		if (foundBody) Controls[indexBody].RenderControl(writer);
	}

	void RenderFootChild(HtmlTextWriter writer)
	{
		if (foundFoot) Controls[indexFoot].RenderControl(writer);
	}

	/// <summary>
	/// Writes one script block that restores the browser state of the body's items, using only
	/// visible items at every level.
	/// </summary>
	void RenderDisplayStatements(HtmlTextWriter writer)
	{
		//write out all of the display statements for children

		string ResizeJS = DynamicResizing.ArgumentIdOfScrollableParent(this);
		if (HtmlComments)
		{
			writer.Write("\r\n<!-- Display Collapsed Nodes and State -->");
			writer.Write("\r\n<!-- ================================= -->");
        }
		writer.Write("\r\n<script type=\"text/javascript\">\r\n");
		// First pass: a 'display' call for each sub-item that has visible sub-sub-items, then one
		// for its parent item when it has any visible sub-item. Only nodes with visible children
		// get these calls, and each call carries a cookie ID from Internal_CookieID.
		if (Controls[indexBody].HasControls())
		{
			int tempChildControls1 = Controls[indexBody].Controls.Count;
			for (int ChildControls_Iterator=0; ChildControls_Iterator<tempChildControls1; ChildControls_Iterator++)
				if (Controls[indexBody].Controls[ChildControls_Iterator] is LeftNavPanel_Item && Controls[indexBody].Controls[ChildControls_Iterator].Visible == true)
				{
					bool hasSubChild = false;
					if (Controls[indexBody].Controls[ChildControls_Iterator].HasControls())
					{
						int tempChildControls2 = Controls[indexBody].Controls[ChildControls_Iterator].Controls.Count;
						for (int ChildControls2_Iterator=0; ChildControls2_Iterator<tempChildControls2; ChildControls2_Iterator++) 
							if (Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator] is LeftNavPanel_SubItem && Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].Visible == true)
							{
								hasSubChild = true;
								bool subHasSubChild = false;
								if (Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].HasControls())
								{
									int tempChildControls3 = Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].Controls.Count;
									for (int ChildControls3_Iterator=0; ChildControls3_Iterator<tempChildControls3; ChildControls3_Iterator++) 
										if (Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].Controls[ChildControls3_Iterator] is LeftNavPanel_SubSubItem && Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].Controls[ChildControls3_Iterator].Visible == true)
										{
											subHasSubChild = true;
											break;
										}
								}
								if (subHasSubChild)
								{
									writer.Write("\r\n\tLeftNavPanel.Act(");
									writer.Write(Internal_CookieID(Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].ClientID));
									writer.Write(",\'");
									writer.Write(Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].ClientID);
									writer.Write("\',\'display\');");
								}
							}
					}
					if (hasSubChild)
					{
						writer.Write("\r\n\tLeftNavPanel.Act(");
						writer.Write(Internal_CookieID(Controls[indexBody].Controls[ChildControls_Iterator].ClientID));
						writer.Write(",\'");
						writer.Write(Controls[indexBody].Controls[ChildControls_Iterator].ClientID);
						writer.Write("\',\'display\');");
					}
				}
		}

		// Second pass: for each visible item, sub-item and sub-sub-item, a Set call with
		// 'selected', or with 'disable' if not selected and not enabled. A separate 'hide' call is
		// added when the item is Hidden. A selected item that is also disabled therefore gets only
		// the 'selected' call.
		if (Controls[indexBody].HasControls())
		{
			int tempChildControls3 = Controls[indexBody].Controls.Count;
			for (int ChildControls_Iterator=0; ChildControls_Iterator<tempChildControls3; ChildControls_Iterator++)
				if (Controls[indexBody].Controls[ChildControls_Iterator] is LeftNavPanel_Item && Controls[indexBody].Controls[ChildControls_Iterator].Visible == true)
				{
					// selected
					if (((LeftNavPanel_Item) Controls[indexBody].Controls[ChildControls_Iterator]).Selected)
					{
						// Set arguments are the panel ID, a cookie ID, the item ID, then the
						// sub-item and sub-sub-item IDs or null, the hidden selection field ID (or
						// null), the action and the scroll-parent argument.
						writer.Write("\r\n\tLeftNavPanel.Set(\'");
						writer.Write(ClientID);
						writer.Write("\',");
						writer.Write(Internal_CookieID(Controls[indexBody].Controls[ChildControls_Iterator].ClientID));
						writer.Write(",\'");
						writer.Write(Controls[indexBody].Controls[ChildControls_Iterator].ClientID);
						writer.Write("\',null,null,\'");
						writer.Write(Internal_SelectedItemID);
						writer.Write("\',\'selected\',");
						writer.Write(ResizeJS);
						writer.Write(");");
					}

					// enabled/disabled
					else if (!((LeftNavPanel_Item) Controls[indexBody].Controls[ChildControls_Iterator]).Enabled)
					{
						writer.Write("\r\n\tLeftNavPanel.Set(\'");
						writer.Write(ClientID);
						writer.Write("\',");
						writer.Write(Internal_CookieID(Controls[indexBody].Controls[ChildControls_Iterator].ClientID));
						writer.Write(",\'");
						writer.Write(Controls[indexBody].Controls[ChildControls_Iterator].ClientID);
						writer.Write("\',null,null,null,\'disable\',");
						writer.Write(ResizeJS);
						writer.Write(");");
					}

					// hidden
					if (((LeftNavPanel_Item) Controls[indexBody].Controls[ChildControls_Iterator]).Hidden)
					{
						writer.Write("\r\n\tLeftNavPanel.Set(\'");
						writer.Write(ClientID);
						writer.Write("\',");
						writer.Write(Internal_CookieID(Controls[indexBody].Controls[ChildControls_Iterator].ClientID));
						writer.Write(",\'");
						writer.Write(Controls[indexBody].Controls[ChildControls_Iterator].ClientID);
						writer.Write("\',null,null,null,\'hide\',");
						writer.Write(ResizeJS);
						writer.Write(");");
					}

					if (Controls[indexBody].Controls[ChildControls_Iterator].HasControls())
					{
						int tempChildControls2 = Controls[indexBody].Controls[ChildControls_Iterator].Controls.Count;
						for (int ChildControls2_Iterator=0; ChildControls2_Iterator<tempChildControls2; ChildControls2_Iterator++) 
							if (Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator] is LeftNavPanel_SubItem && Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].Visible == true)
							{
								// selected
							if (((LeftNavPanel_SubItem) Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator]).Selected)
							{
								writer.Write("\r\n\tLeftNavPanel.Set(\'");
								writer.Write(ClientID);
								writer.Write("\',");
								// For sub-items the cookie ID comes from the parent item. For
								// sub-sub-items it comes from the parent sub-item, matching the
								// nodes that received 'display' calls in the first pass.
								writer.Write(Internal_CookieID(Controls[indexBody].Controls[ChildControls_Iterator].ClientID));
								writer.Write(",\'");
								writer.Write(Controls[indexBody].Controls[ChildControls_Iterator].ClientID);
								writer.Write("\',\'");
								writer.Write(Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].ClientID);
								writer.Write("\',null,\'");
								writer.Write(Internal_SelectedItemID);
								writer.Write("\',\'selected\',");
								writer.Write(ResizeJS);
								writer.Write(");");
							}

							// enabled/disabled
							else if (!((LeftNavPanel_SubItem) Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator]).Enabled)
							{
								writer.Write("\r\n\tLeftNavPanel.Set(\'");
								writer.Write(ClientID);
								writer.Write("\',");
								writer.Write(Internal_CookieID(Controls[indexBody].Controls[ChildControls_Iterator].ClientID));
								writer.Write(",\'");
								writer.Write(Controls[indexBody].Controls[ChildControls_Iterator].ClientID);
								writer.Write("\',\'");
								writer.Write(Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].ClientID);
								writer.Write("\',null,null,\'disable\',");
								writer.Write(ResizeJS);
								writer.Write(");");
							}

							// hidden
							if (((LeftNavPanel_SubItem) Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator]).Hidden)
							{
								writer.Write("\r\n\tLeftNavPanel.Set(\'");
								writer.Write(ClientID);
								writer.Write("\',");
								writer.Write(Internal_CookieID(Controls[indexBody].Controls[ChildControls_Iterator].ClientID));
								writer.Write(",\'");
								writer.Write(Controls[indexBody].Controls[ChildControls_Iterator].ClientID);
								writer.Write("\',\'");
								writer.Write(Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].ClientID);
								writer.Write("\',null,null,\'hide\',");
								writer.Write(ResizeJS);
								writer.Write(");");
							}

								if (Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].HasControls())
								{
									int tempChildControls4 = Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].Controls.Count;
									for (int ChildControls3_Iterator=0; ChildControls3_Iterator<tempChildControls4; ChildControls3_Iterator++) 
										if (Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].Controls[ChildControls3_Iterator] is LeftNavPanel_SubSubItem && Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].Controls[ChildControls3_Iterator].Visible == true)
										{
											// selected
											if (((LeftNavPanel_SubSubItem) Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].Controls[ChildControls3_Iterator]).Selected)
											{
												writer.Write("\r\n\tLeftNavPanel.Set(\'");
												writer.Write(ClientID);
												writer.Write("\',");
												writer.Write(Internal_CookieID(Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].ClientID));
												writer.Write(",\'");
												writer.Write(Controls[indexBody].Controls[ChildControls_Iterator].ClientID);
												writer.Write("\',\'");
												writer.Write(Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].ClientID);
												writer.Write("\',\'");
												writer.Write(Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].Controls[ChildControls3_Iterator].ClientID);
												writer.Write("\',\'");
												writer.Write(Internal_SelectedItemID);
												writer.Write("\',\'selected\',");
												writer.Write(ResizeJS);
												writer.Write(");");
											}

											// enabled/disabled
											else if (!((LeftNavPanel_SubSubItem) Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].Controls[ChildControls3_Iterator]).Enabled)
											{
												writer.Write("\r\n\tLeftNavPanel.Set(\'");
												writer.Write(ClientID);
												writer.Write("\',");
												writer.Write(Internal_CookieID(Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].ClientID));
												writer.Write(",\'");
												writer.Write(Controls[indexBody].Controls[ChildControls_Iterator].ClientID);
												writer.Write("\',\'");
												writer.Write(Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].ClientID);
												writer.Write("\',\'");
												writer.Write(Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].Controls[ChildControls3_Iterator].ClientID);
												writer.Write("\',null,\'disable\',");
												writer.Write(ResizeJS);
												writer.Write(");");
											}

											// hidden
											if (((LeftNavPanel_SubSubItem) Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].Controls[ChildControls3_Iterator]).Hidden)
											{
												writer.Write("\r\n\tLeftNavPanel.Set(\'");
												writer.Write(ClientID);
												writer.Write("\',");
												writer.Write(Internal_CookieID(Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].ClientID));
												writer.Write(",\'");
												writer.Write(Controls[indexBody].Controls[ChildControls_Iterator].ClientID);
												writer.Write("\',\'");
												writer.Write(Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].ClientID);
												writer.Write("\',\'");
												writer.Write(Controls[indexBody].Controls[ChildControls_Iterator].Controls[ChildControls2_Iterator].Controls[ChildControls3_Iterator].ClientID);
												writer.Write("\',null,\'hide\',");
												writer.Write(ResizeJS);
												writer.Write(");");
											}

										}
								}
							}
					}		
				}
		}
		writer.Write("\r\n</script>\r\n");
	}

	void RenderWidth(HtmlTextWriter writer)
	{
		// Writes a width attribute for any non-empty Width. The layouts use it on a title-row
		// cell, so a fixed width applies only when a head is shown.
		if(!Width.IsEmpty)
		{
			writer.Write(" width=\"");
			writer.Write(Width);
			writer.Write("\"");
		}
	}

	/// <summary>
	/// Only percentage widths are placed on the outer table. A fixed width would be wrong there
	/// because it is meant as a minimum set through a title cell.
	/// </summary>
	void RenderPercentWidth(HtmlTextWriter writer)
	{
		if(!Width.IsEmpty)
		if(Width.Type == UnitType.Percentage)
		{
			writer.Write(" width=\"");
			writer.Write(Width);
			writer.Write("\"");
		}
	}

	/// <summary>
	/// Used only on the _MN row, which keeps the box at its percentage height while the body rows
	/// are collapsed.
	/// </summary>
	void RenderHeight(HtmlTextWriter writer)
	{
		if(!Height.IsEmpty)
		{
			writer.Write(" height=\"");
			writer.Write(Height);
			writer.Write("\"");
		}
	}

	/// <summary>
	/// Only percentage heights go on the outer table. Height values of other units are written only
	/// through the _MN row.
	/// </summary>
	void RenderPercentHeight(HtmlTextWriter writer)
	{
		if(!Height.IsEmpty)
		if(Height.Type == UnitType.Percentage)
		{
			writer.Write(" height=\"");
			writer.Write(Height);
			writer.Write("\"");
		}
	}

	void RenderHidden(HtmlTextWriter writer)
	{
		// Adds display:none to the outer table and to the spacer. The control stays in the page
		// and keeps its element IDs.
		if(Hidden) writer.Write(" style=\"display:none;\"");
	}

	void RenderScrollStart(HtmlTextWriter writer, string CSSClass)
	{
		// DynamicResizing writes the start of the body's scroll region, using ClientID and the
		// given CSS class. RenderScrollEnd must be called after the body to close it.
		DynamicResizing.RenderScrollStart(this, ClientID, writer, CSSClass);
	}

	void RenderScrollEnd(HtmlTextWriter writer)
	{
		DynamicResizing.RenderScrollEnd(this, writer);
	}

	void RenderScrollAdjustmentJavascript(HtmlTextWriter writer)
	{
		// Written after the table closes, so the adjustment script runs once the scroll region
		// exists.
		DynamicResizing.RenderScrollAdjustmentJavascript(this, ClientID, writer);
	}

	public void RenderMaximizedDisplay(HtmlTextWriter writer)
	{
		// Hides a body row only when the box is collapsible, has a head and is currently closed.
		// Without a head nothing is ever hidden, so the box is always drawn open.
		if (Type != CollapseType.NonCollapsible && foundHead && !Internal_CurrentlyMaximized) writer.Write(" style=\"display:none;\"");
	}

	void RenderMinimizedDisplay(HtmlTextWriter writer)
	{
		// The exact opposite of RenderMaximizedDisplay, so exactly one of the body rows and the
		// _MN row is shown at a time.
		if (Type == CollapseType.NonCollapsible ||  !foundHead || Internal_CurrentlyMaximized) writer.Write(" style=\"display:none;\"");
	}

	/// <summary>
	/// Three-column framed table whose outer element uses this panel's ClientID as its id. The rows
	/// with the suffixes _SUB, _T, _M, _B and _MN get their display style from
	/// RenderMaximizedDisplay or RenderMinimizedDisplay.
	/// </summary>
	void RenderAllBoxed(HtmlTextWriter writer)
	{
		writer.Write("\r\n\t<table id=\"");
		writer.Write(ClientID);
		writer.Write("\"");
		RenderHidden(writer);
		RenderPercentWidth(writer);
		RenderPercentHeight(writer);
		writer.Write(" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">");
		// With a head, a framed title bar of three rows is written around the head section: top
		// border, head row and bottom border. It is followed by a body top border row with the id
		// _T.
		if (foundHead) 
		{
			writer.Write("\r\n\t<tr>");
			writer.Write("\r\n\t\t<td class=\"NavBoxTleTL\" width=\"6px\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
			writer.Write("\r\n\t\t<td class=\"NavBoxTleTC\"");
			RenderWidth(writer);
			writer.Write("><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
			writer.Write("\r\n\t\t<td class=\"NavBoxTleTR\" width=\"8px\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"8px\" height=\"6px\"/></td>");
			writer.Write("\r\n\t</tr>");

			writer.Write("\r\n\t<tr>");
			writer.Write("\r\n\t\t<td class=\"NavBoxTleML\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
			writer.Write("\r\n\t\t<td class=\"NavBoxTleBg\" nowrap>\r\n");
			RenderHeadChild(writer);
			writer.Write("\r\n\t\t</td>");
			writer.Write("\r\n\t\t<td class=\"NavBoxTleMR\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"8px\" height=\"6px\"/></td>");
			writer.Write("\r\n\t</tr>\r\n");

			// The sub-head row gets an id and can collapse only when its MinimizeSubHead is set.
			// Collapsible boxes indent it by 14px.
			if (foundSubHead) 
			{
				writer.Write("\r\n\t<tr");
				if (((LeftNavPanel_SubHead) Controls[indexSubHead]).MinimizeSubHead) 
				{
					writer.Write(" id=\"");
					writer.Write(ClientID);
					writer.Write("_SUB\"");
					RenderMaximizedDisplay(writer);
				}
				writer.Write(">");
				writer.Write("\r\n\t\t<td class=\"NavBoxTleML\"><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
				if (Type == CollapseType.NonCollapsible) writer.Write("\r\n\t\t<td class=\"NavBoxTleBg\">");
				else writer.Write("\r\n\t\t<td class=\"NavBoxTleBg\" style=\"padding-left:14px;\">");
				RenderSubHeadChild(writer);
				writer.Write("</td>");
				writer.Write("\r\n\t\t<td class=\"NavBoxTleMR\"><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"8px\" height=\"6px\"/></td>");
				writer.Write("\r\n\t</tr>\r\n");

			}


			writer.Write("\r\n\t<tr>");
			writer.Write("\r\n\t\t<td class=\"NavBoxTleBL\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"6px\" height=\"5px\"/></td>");
			writer.Write("\r\n\t\t<td class=\"NavBoxTleBC\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"6px\" height=\"5px\"/></td>");
			writer.Write("\r\n\t\t<td class=\"NavBoxTleBR\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"8px\" height=\"5px\"/></td>");
			writer.Write("\r\n\t</tr>");

			writer.Write("\r\n\t<tr id=\"");
			writer.Write(ClientID);
			writer.Write("_T\"");
			RenderMaximizedDisplay(writer);
			writer.Write(">");
			writer.Write("\r\n\t\t<td class=\"NavBoxBodTL\" width=\"6px\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
			writer.Write("\r\n\t\t<td class=\"NavBoxBodTC\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
			writer.Write("\r\n\t\t<td class=\"NavBoxBodTR\" width=\"6px\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"8px\" height=\"6px\"/></td>");
			writer.Write("\r\n\t</tr>");
		}
		else {
			// Without a head there is no title bar, and only the plain top border row of the body
			// frame is written.
			writer.Write("\r\n\t<tr id=\"");
			writer.Write(ClientID);
			writer.Write("_T\"");
			RenderMaximizedDisplay(writer);
			writer.Write(">");
			writer.Write("\r\n\t\t<td class=\"NavBoxTL\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
			writer.Write("\r\n\t\t<td class=\"NavBoxTC\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
			writer.Write("\r\n\t\t<td class=\"NavBoxTR\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"8px\" height=\"6px\"/></td>");
			writer.Write("\r\n\t</tr>");
		}
		writer.Write("\r\n\t<tr id=\"");
		writer.Write(ClientID);
		writer.Write("_M\"");
		RenderMaximizedDisplay(writer);
		writer.Write(">");
		writer.Write("\r\n\t\t<td class=\"NavBoxML\"><img alt=\"\" src=\"");
		writer.Write(Internal_CommonImagePath);
		writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>\r\n");
		// The body section is placed inside the scroll region, with the NavBoxBg class on its
		// content cell.
		RenderScrollStart(writer, "NavBoxBg");
		RenderBodyChild(writer);
		RenderScrollEnd(writer);
		writer.Write("\r\n\t\t<td class=\"NavBoxMR\"><img alt=\"\" src=\"");
		writer.Write(Internal_CommonImagePath);
		writer.Write("spacer.gif\" width=\"8px\" height=\"6px\"/></td>");
		writer.Write("\r\n\t</tr>");

		writer.Write("\r\n\t<tr id=\"");
		writer.Write(ClientID);
		writer.Write("_B\"");
		RenderMaximizedDisplay(writer);
		writer.Write(">");
		writer.Write("\r\n\t\t<td class=\"NavBoxBL\"><img alt=\"\" src=\"");
		writer.Write(Internal_CommonImagePath);
		writer.Write("spacer.gif\" width=\"6px\" height=\"8px\"/></td>");
		writer.Write("\r\n\t\t<td class=\"NavBoxBC\"><img alt=\"\" src=\"");
		writer.Write(Internal_CommonImagePath);
		writer.Write("spacer.gif\" width=\"6px\" height=\"8px\"/></td>");
		writer.Write("\r\n\t\t<td class=\"NavBoxBR\"><img alt=\"\" src=\"");
		writer.Write(Internal_CommonImagePath);
		writer.Write("spacer.gif\" width=\"8px\" height=\"8px\"/></td>");
		writer.Write("\r\n\t</tr>\r\n");

		// Foot output lands inside the table after the bottom border row, so the foot control's
		// markup is placed as table content.
		RenderFootChild(writer);
		// The _MN row exists only for percentage heights. It holds the height while the box is
		// collapsed.
		if (Height.Type == UnitType.Percentage)
		{
			writer.Write("\r\n\t<tr id=\"");
			writer.Write(ClientID);
			writer.Write("_MN\"");
			RenderMinimizedDisplay(writer);
			writer.Write(">");
			writer.Write("\r\n\t\t<td colspan=\"3\" valign=\"top\"");
			RenderHeight(writer);
			writer.Write("><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"1px\" height=\"1px\"/></td>");
			writer.Write("\r\n\t</tr>");
		}
        writer.Write("\r\n\t</table>\r\n");
		RenderScrollAdjustmentJavascript(writer);
	}

	/// <summary>
	/// Same row structure and ids as RenderAllBoxed, but the head rows carry no CSS classes. Only
	/// the body frame is styled.
	/// </summary>
	void RenderContentBoxed(HtmlTextWriter writer)
	{
		writer.Write("\r\n\t<table id=\"");
		writer.Write(ClientID);
		writer.Write("\"");
		RenderHidden(writer);
		RenderPercentWidth(writer);
		RenderPercentHeight(writer);
		writer.Write(" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">");
		if (foundHead) 
		{
			writer.Write("\r\n\t<tr>");
			writer.Write("\r\n\t\t<td width=\"6px\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
			writer.Write("\r\n\t\t<td");
			RenderWidth(writer);
			writer.Write("><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
			writer.Write("\r\n\t\t<td width=\"8px\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"8px\" height=\"6px\"/></td>");
			writer.Write("\r\n\t</tr>");

			writer.Write("\r\n\t<tr>");
			writer.Write("\r\n\t\t<td><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
			writer.Write("\r\n\t\t<td nowrap>\r\n");
			RenderHeadChild(writer);
			writer.Write("\r\n\t\t</td>");
			writer.Write("\r\n\t\t<td><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"8px\" height=\"6px\"/></td>");
			writer.Write("\r\n\t</tr>\r\n");

			if (foundSubHead) 
			{
				writer.Write("\r\n\t<tr");
				if (((LeftNavPanel_SubHead) Controls[indexSubHead]).MinimizeSubHead) 
				{
					writer.Write(" id=\"");
					writer.Write(ClientID);
					writer.Write("_SUB\"");
					RenderMaximizedDisplay(writer);
				}
				writer.Write(">");
				writer.Write("\r\n\t\t<td><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
				// Collapsible boxes indent the sub-head by 14px, as in the fully boxed layout.
				if (Type == CollapseType.NonCollapsible) writer.Write("\r\n\t\t<td>");
				else writer.Write("\r\n\t\t<td style=\"padding-left:14px;\">");
				RenderSubHeadChild(writer);
				writer.Write("</td>");
				writer.Write("\r\n\t\t<td><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"8px\" height=\"6px\"/></td>");
				writer.Write("\r\n\t</tr>\r\n");
			}

			writer.Write("\r\n\t<tr>");
			writer.Write("\r\n\t\t<td><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"6px\" height=\"5px\"/></td>");
			writer.Write("\r\n\t\t<td><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"6px\" height=\"5px\"/></td>");
			writer.Write("\r\n\t\t<td><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"8px\" height=\"5px\"/></td>");
			writer.Write("\r\n\t</tr>");
		}
		// The body's top border row is written whether or not there is a head. In the fully boxed
		// layout the same row id belongs to one of two different rows.
		writer.Write("\r\n\t<tr id=\"");
		writer.Write(ClientID);
		writer.Write("_T\"");
		RenderMaximizedDisplay(writer);
		writer.Write(">");
		writer.Write("\r\n\t\t<td class=\"NavBoxTL\"><img alt=\"\" src=\"");
		writer.Write(Internal_CommonImagePath);
		writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
		writer.Write("\r\n\t\t<td class=\"NavBoxTC\"><img alt=\"\" src=\"");
		writer.Write(Internal_CommonImagePath);
		writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
		writer.Write("\r\n\t\t<td class=\"NavBoxTR\"><img alt=\"\" src=\"");
		writer.Write(Internal_CommonImagePath);
		writer.Write("spacer.gif\" width=\"8px\" height=\"6px\"/></td>");
		writer.Write("\r\n\t</tr>");
		writer.Write("\r\n\t<tr id=\"");
		writer.Write(ClientID);
		writer.Write("_M\"");
		RenderMaximizedDisplay(writer);
		writer.Write(">");
		writer.Write("\r\n\t\t<td class=\"NavBoxML\"><img alt=\"\" src=\"");
		writer.Write(Internal_CommonImagePath);
		writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>\r\n");
		RenderScrollStart(writer, "NavBoxBg");
		RenderBodyChild(writer);
		RenderScrollEnd(writer);
		writer.Write("\r\n\t\t<td class=\"NavBoxMR\"><img alt=\"\" src=\"");
		writer.Write(Internal_CommonImagePath);
		writer.Write("spacer.gif\" width=\"8px\" height=\"6px\"/></td>");
		writer.Write("\r\n\t</tr>");

		writer.Write("\r\n\t<tr id=\"");
		writer.Write(ClientID);
		writer.Write("_B\"");
		RenderMaximizedDisplay(writer);
		writer.Write(">");
		writer.Write("\r\n\t\t<td class=\"NavBoxBL\"><img alt=\"\" src=\"");
		writer.Write(Internal_CommonImagePath);
		writer.Write("spacer.gif\" width=\"6px\" height=\"8px\"/></td>");
		writer.Write("\r\n\t\t<td class=\"NavBoxBC\"><img alt=\"\" src=\"");
		writer.Write(Internal_CommonImagePath);
		writer.Write("spacer.gif\" width=\"6px\" height=\"8px\"/></td>");
		writer.Write("\r\n\t\t<td class=\"NavBoxBR\"><img alt=\"\" src=\"");
		writer.Write(Internal_CommonImagePath);
		writer.Write("spacer.gif\" width=\"8px\" height=\"8px\"/></td>");
		writer.Write("\r\n\t</tr>\r\n");

		RenderFootChild(writer);
		if (Height.Type == UnitType.Percentage)
		{
			writer.Write("\r\n\t<tr id=\"");
			writer.Write(ClientID);
			writer.Write("_MN\"");
			RenderMinimizedDisplay(writer);
			writer.Write(">");
			writer.Write("\r\n\t\t<td colspan=\"3\" valign=\"top\"");
			RenderHeight(writer);
			writer.Write("><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"1px\" height=\"1px\"/></td>");
			writer.Write("\r\n\t</tr>");
		}
        writer.Write("\r\n\t</table>\r\n");
		RenderScrollAdjustmentJavascript(writer);
	}

	/// <summary>
	/// Single-column layout shared by UnderlineOnly and NoBox. The two differ only in the underline
	/// row under the head.
	/// </summary>
	void RenderUnderlineOnlyOrNone(HtmlTextWriter writer)
	{
		writer.Write("\r\n\t<table id=\"");
		writer.Write(ClientID);
		writer.Write("\"");
		RenderHidden(writer);
		RenderPercentWidth(writer);
		RenderPercentHeight(writer);
		writer.Write(" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">");
		if (foundHead) 
		{
			writer.Write("\r\n\t<tr>");
			writer.Write("\r\n\t\t<td");
			RenderWidth(writer);
			writer.Write("><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
			writer.Write("\r\n\t</tr>");

			writer.Write("\r\n\t<tr>");
			writer.Write("\r\n\t\t<td nowrap>\r\n");
			RenderHeadChild(writer);
			writer.Write("\r\n\t\t</td>");
			writer.Write("\r\n\t</tr>\r\n");

			if (foundSubHead) 
			{
				writer.Write("\r\n\t<tr");
				if (((LeftNavPanel_SubHead) Controls[indexSubHead]).MinimizeSubHead) 
				{
					writer.Write(" id=\"");
					writer.Write(ClientID);
					writer.Write("_SUB\"");
					RenderMaximizedDisplay(writer);
				}
				writer.Write(">");
				if (Type == CollapseType.NonCollapsible) writer.Write("\r\n\t\t<td>");
				else writer.Write("\r\n\t\t<td style=\"padding-left:14px;\">");
				RenderSubHeadChild(writer);
				writer.Write("</td>");
				writer.Write("\r\n\t</tr>\r\n");
			}

			// The fade image row appears only for UnderlineOnly, and only when a head exists.
			if (BoxType == BoxSurroundType.UnderlineOnly) 
			{
				writer.Write("\r\n\t<tr>");
				writer.Write("\r\n\t\t<td class=\"BndBoxUnderline\" align=\"right\"><img alt=\"\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("BoundBox_UnderlineFade.gif\" width=\"32px\" height=\"5px\"/></td>");
				writer.Write("\r\n\t</tr>");
			}
		}

		// The _T spacer row is written only with a head. Without one, the body row opens the
		// table.
		if (foundHead)
		{
			writer.Write("\r\n\t<tr id=\"");
			writer.Write(ClientID);
			writer.Write("_T\"");
			RenderMaximizedDisplay(writer);
			writer.Write(">");
			writer.Write("\r\n\t\t<td><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"6px\" height=\"6px\"/></td>");
			writer.Write("\r\n\t</tr>");
		}
		writer.Write("\r\n\t<tr id=\"");
		writer.Write(ClientID);
		writer.Write("_M\"");
		RenderMaximizedDisplay(writer);
		writer.Write(">\r\n");
		// The scroll region gets no CSS class here, so the body content is unstyled by the box.
		RenderScrollStart(writer, "");
		RenderBodyChild(writer);
		RenderScrollEnd(writer);
		writer.Write("\r\n\t</tr>");
		// The _B spacer row is written only when a visible foot exists. The foot's own output
		// follows it inside the table.
		if (foundFoot)
		{
			writer.Write("\r\n\t<tr id=\"");
			writer.Write(ClientID);
			writer.Write("_B\"");
			RenderMaximizedDisplay(writer);
			writer.Write(">");
			writer.Write("\r\n\t\t<td><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"6px\" height=\"8px\"/></td>\r\n\t</tr>\r\n");
		}
		RenderFootChild(writer);
		if (Height.Type == UnitType.Percentage)
		{
			writer.Write("\r\n\t<tr id=\"");
			writer.Write(ClientID);
			writer.Write("_MN\"");
			RenderMinimizedDisplay(writer);
			writer.Write(">");
			writer.Write("\r\n\t\t<td valign=\"top\"");
			RenderHeight(writer);
			writer.Write("><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"1px\" height=\"1px\"/></td>");
			writer.Write("\r\n\t</tr>");
		}
        writer.Write("\r\n\t</table>\r\n");
		RenderScrollAdjustmentJavascript(writer);
	}
}
}
