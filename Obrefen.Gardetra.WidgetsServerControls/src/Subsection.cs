using System;
using System.ComponentModel;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	///		<Description>
	///		A SubSection Widget.
	///		</Description>
	/// </summary>
	[DefaultProperty("Text"),
	ToolboxData("<{0}:Subsection runat=server></{0}:Subsection>"),
	Designer(typeof(SubsectionDesigner)),
	ParseChildren(false)]
	public class Subsection : WidgetWithSkin_Text,
		IWidgetEnableByJavaScript,
		IWidgetBottomSpacer,
		IWidgetOpenBoxByJavaScript,
		IWidgetHideByJavaScript,
		IWidgetTextChangeByJavaScript,
		IWidgetRightsAware
	{
		///<summary>Rights string that is used to determine rendering.</summary>
		[
		Category("Behavior"),
		DefaultValue(""),
		Bindable(true),
		Description("The rights string passed to the rightsGranted function on the Page.")
		]
		public string RightsString
		{
			get
			{
				string rightsString = (string)ViewState["RightsString"];
				// Null is returned as an empty string, so callers can test Length directly.
				return rightsString == null?string.Empty:rightsString;
			}
			set
			{
				ViewState["RightsString"] = value;
			}
		}

		///<summary>Style of rendering rights.</summary>
		[
		Category("Behavior"),
		DefaultValue(RightsBehaviorType.Disable),
		Bindable(true),
		Description("The method of disabling the control when rights are not granted.")
		]
		public RightsBehaviorType RightsBehavior
		{
			get
			{
				object RightsBehavior = ViewState["RightsBehavior"];
				// When unset, rights disable the control rather than remove it.
				return RightsBehavior == null?RightsBehaviorType.Disable:(RightsBehaviorType) RightsBehavior;
			}
			set
			{
				ViewState["RightsBehavior"] = value;
			}
		}
	 
		///<summary>Determines if the control should be rendered.</summary> 
		[
		Description("Rendered on the Page {false, true}."),
		Bindable(true),
		Category("Behavior"),
		DefaultValue(true)
		]
		public override bool Visible
		{
			get
			{
				bool boolRightsVisible = true;
				// Rights hide the control only when a rights string is set and RightsBehavior is
				// Remove. Under Disable they feed Enabled instead, so one rights string never both
				// hides and disables.
				if (RightsString != null && RightsString.Length > 0 && RightsBehavior == RightsBehaviorType.Remove)
				{
					IRightsInfo rights = Page as IRightsInfo;
					if (rights != null) boolRightsVisible = rights.rightsGranted(RightsString, this);
				}

				object visible = ViewState["Visible"];
				// A stored value can only narrow the rights result. Visible=false always hides,
				// but Visible=true with rights denied still returns false. When unset, the rights
				// result alone decides.
				if((visible == null?boolRightsVisible:(bool)visible) == false)
					return false;
				else
					return boolRightsVisible;
			}
			set
			{
				// Stored in ViewState first, so the getter sees the new value even when setting
				// base.Visible throws.
				ViewState["Visible"] = value;
				try
				{ 
					base.Visible = value; 
				}
				catch 
				{ 
					// Will catch for pre ASP.NET FX1.1
				}
			}
		}

		///<summary>Determines if the control should be disabled or enabled.</summary> 
		[
		Description("Enabled or Disabled. {true, false}"),
		Bindable(true),
		Category("Behavior"),
		DefaultValue(true)
		]
		public virtual bool Enabled
		{
			get
			{
				bool boolRightsEnabled = true;
				// A page that does not implement IRightsInfo leaves rights out, so the control
				// stays enabled unless Enabled was set to false.
				if (RightsString != null && RightsString.Length > 0 && RightsBehavior == RightsBehaviorType.Disable)
				{
					IRightsInfo rights = Page as IRightsInfo;
					if (rights != null) boolRightsEnabled = rights.rightsGranted(RightsString, this);
				}

				object enabled = ViewState["Enabled"];
				// Same rule as Visible: a stored false always disables, and a stored true cannot
				// override a rights denial. For example, Enabled=true, behaviour Disable and
				// rightsGranted false gives false.
				if((enabled == null?boolRightsEnabled:(bool)enabled) == false)
					return false;
				else 
					return boolRightsEnabled;
			}
			set
			{
				ViewState["Enabled"] = value;
			}
		}

		///<summary>Hides or shows the control.</summary> 
		[
		Description("Hidden or Shown on Page. {false, true}."),
		Bindable(true),
		Category("Behavior"),
		DefaultValue(false)
		]
		public virtual bool Hidden
		{
			get
			{
				object hid = ViewState["Hidden"];
				return hid == null?false:(bool)hid;
			}
			set
			{
				ViewState["Hidden"] = value;
			}
		}

		/// <summary>
		/// Caches the cookie for Internal_CurrentlyMaximized. Empty means not read yet or no cookie
		/// stored, so while no cookie exists it is read again on every access.
		/// </summary>
		private string currentCookie = "";

		/// <summary>
		/// PRIVATE : Recursion method to set enablement attribute of all controls that allow it.
		/// </summary>
		private void SetChildrenEnablement(bool val, Control ctl)
		{
			// if a Widget
			if (ctl is IWidgetEnableByJavaScript) 
				((IWidgetEnableByJavaScript) ctl).Enabled = val;
			// if a HTML UI-Control
			else if (ctl is HtmlControl && !(ctl is HtmlInputHidden))
				((HtmlControl) ctl).Disabled = !val;
			// if a Web UI-Control
			else if (ctl is WebControl)
				((WebControl) ctl).Enabled = val;			
			// If has children and ctl is NOT a WidgetEnableByJavaScript, then loop through children
			// Or if a BoundBox...
			if (ctl.HasControls() && (!(ctl is IWidgetEnableByJavaScript) || ctl is BoundBox))
			{
				// Only visible children are changed. Recursion stops at widgets other than
				// BoundBox, matching the script-generating walkers.
				int count = ctl.Controls.Count;
				for (int i = 0; i < count; i++)
					if (ctl.Controls[i].Visible)
						SetChildrenEnablement(val, ctl.Controls[i]);
			}
		}

		///<summary>Type of Subsection</summary> 
		[
		Category("Appearance"),
		DefaultValue(CollapseType.DefaultOpen),
		Description("Type of subsection. {NonCollapsible, DefaultOpen, DefaultClose, ForceOpen, ForceClose}")
		]
		public virtual CollapseType Type
		{
			get
			{
				object type = ViewState["Type"];
				// When unset, the box is collapsible and open unless a cookie says otherwise.
				return type == null?CollapseType.DefaultOpen:(CollapseType) type;
			}
			set
			{
				ViewState["Type"] = value;
			}
		}

		///<summary>The Type of Text to Display. e.g. Default, Sec_Header, etc.</summary> 
		[
		Category("Appearance"),
		DefaultValue(LabelType.sectionHeader),
		Description("The Type of the Text. e.g. bodyReg..."),
		Bindable(true)
		]
		public virtual LabelType TextType
		{
			get
			{
				object texttype = ViewState["TextType"];
				return texttype == null?LabelType.sectionHeader:(LabelType) texttype;
			}
			set
			{
				ViewState["TextType"] = value;
			}
		}

		///<summary>Height of Spacer at the bottom of the Control. Uses the <seealso cref="System.Web.UI.WebControls.Unit"/> type.</summary>
		[
		Category("Appearance"),
		DefaultValue("10px"),
		Description("Space at bottom of Widget. (Default 10px)"),
		Bindable(true)
		]
		public virtual Unit BottomSpacer
		{
			get
			{
				object o = ViewState["BottomSpacer"];
				// Units are stored in ViewState as strings and parsed back on every read.
				return (o == null) ? Unit.Pixel(10) : new Unit((string) o);
			}
			set
			{
				ViewState["BottomSpacer"] = value.ToString();
			}
		}

		/// <summary>
		/// Returns bool based on Type value and Cookie.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool Internal_CurrentlyMaximized
		{
			// Force types ignore the cookie, and NonCollapsible counts as closed. Otherwise a
			// non-empty cookie read under ClientID decides. With no cookie, DefaultClose is closed
			// and DefaultOpen is open.
			get
			{
				// If force open or close, return result
				if (Type == CollapseType.ForceOpen)
					return true;
				else if (Type == CollapseType.ForceClose)
					return false;
				else if (Type == CollapseType.NonCollapsible)
					return false;
				else
				{
					// If variable does not contain cookie data, get cookie
					if (currentCookie.Length == 0)
						currentCookie = GlobalUtilities.ReadCookieSetting(ClientID, InDesignMode);
					// If obtained cookie data is empty, look at DefaultState
					if (currentCookie.Length == 0)
					{
						// Return standard
						if (Type == CollapseType.DefaultClose)
							return false;
						else
							return true;
					}
					// Otherwise (if cookie is not empty), look for 'F'
					else
					{
						// Only the exact value "F" closes. Any other non-empty value, including
						// "f", reads as open.
						if (currentCookie == "F")
							return false;
						else
							return true;
					}
				}
			}
		}

		///<summary>Hides the heading when the box is maximized.</summary>
		[
		Category("Behavior"),
		DefaultValue(false),
		Description("Hide Head when box maximized."),
		Bindable(true)
		]
		public virtual bool HideHeadWhenMaximized
		{
			get 
			{
				object check = ViewState["HideHeadWhenMaximized"];
				return check == null?false:(bool) check; 
			}
			set
			{
				ViewState["HideHeadWhenMaximized"] = value;
			}
		}

		///<summary>Value of Padding on Top of the Collapsible Subsection.</summary>
		/// <example>10px</example>
		[
		Category("Appearance"),
		DefaultValue("10"),
		Description("Padding between the heading and the body. Defaults to 10."),
		Bindable(true)
		]
		public virtual Unit PaddingTop
		{
			get
			{ 
				object o = ViewState["PaddingTop"];
				// Unset returns Unit.Empty, which RenderPaddingTop turns into 10px.
				return (o == null) ? Unit.Empty : new Unit((string) o); 
			}
			set { ViewState["PaddingTop"] = value.ToString(); }
		}

		///<summary>The width of the Subsection.</summary> 
		[
		Category("Appearance"),
		DefaultValue(""),
		Description("Width of the Control."),
		Bindable(true)
		]
		public virtual Unit Width
		{
			get
			{
				object o = ViewState["Width"];
				return (o == null) ? Unit.Empty : new Unit((string) o);
			}
			set { ViewState["Width"] = value.ToString(); }
		}

		///<summary>The height of the Subsection.</summary> 
		[
		Category("Appearance"),
		DefaultValue(0),
		Description("Minimum Height. 0=No Height."),
		Bindable(true)
		]
		public virtual Unit Height
		{
			get
			{
				object o = ViewState["Height"];
				return (o == null) ? Unit.Empty : new Unit((string) o);
			}
			set { ViewState["Height"] = value.ToString(); }
		}

		/// <summary>
		/// Opens the Subsection.
		/// </summary>
		/// <returns>A call to open the Widget.</returns>
		public virtual string JavaScript_openBox()
		{
			// Script is produced only while Visible, because Render writes nothing for an
			// invisible control and the ids named in the call would not exist in the page.
			if (Visible)
				return "Subsection.Act('" + ClientID + "','open',null," + DynamicResizing.ArgumentIdOfScrollableParent(this) + ");";
			else
				return string.Empty;
		}

		/// <summary>
		/// Closes the Subsection.
		/// </summary>
		/// <returns>A call to close the Widget.</returns>
		public virtual string JavaScript_closeBox()
		{
			if (Visible)
				return "Subsection.Act('" + ClientID + "','close',null," + DynamicResizing.ArgumentIdOfScrollableParent(this) + ");";
			else
				return string.Empty;
		}

		/// <summary>
		/// Toggles the Subsection.
		/// </summary>
		/// <returns>A call to toggle the Widget.</returns>
		public virtual string JavaScript_toggleBox()
		{
			if (Visible)
				return "Subsection.Act('" + ClientID + "','toggle',null," + DynamicResizing.ArgumentIdOfScrollableParent(this) + ");";
			else
				return string.Empty;
		}

		/// <summary>
		/// Returns whether the Subsection is open or not.
		/// </summary>
		/// <returns>A call to determine the state of the Widget.</returns>
		public virtual string JavaScript_getMaximized()
		{
			// Returns the literal "false" rather than an empty string, so the result stays a valid
			// script expression when the control is not rendered.
			if (Visible)
				return "Subsection.GetMaximized('" + ClientID + "')";
			else
				return "false";
		}

		/// <summary>
		/// Hides the Subsection.
		/// </summary>
		/// <returns>A call to hide the Widget.</returns>
		public virtual string JavaScript_setHide()
		{
			if (Visible)
				return "Subsection.Act('" + ClientID + "','hide',null," + DynamicResizing.ArgumentIdOfScrollableParent(this) + ");";
			else
				return string.Empty;
		}

		/// <summary>
		/// Shows the Subsection.
		/// </summary>
		/// <returns>A call to show the Widget.</returns>
		public virtual string JavaScript_setShow()
		{
			if (Visible)
				return "Subsection.Act('" + ClientID + "','show',null," + DynamicResizing.ArgumentIdOfScrollableParent(this) + ");";
			else
				return string.Empty;
		}

		/// <summary>
		/// Enables the Subsection.
		/// </summary>
		/// <returns>A call to enable the Widget.</returns>
		public virtual string JavaScript_setEnabled()
		{
			if (Visible)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append("Subsection.Act('");
				sb.Append(ClientID);
				sb.Append("','enable',null," + DynamicResizing.ArgumentIdOfScrollableParent(this) + ");");
				// If has children, go through each one
				if (HasControls())
				{
					// Invisible children are skipped because Render wrote nothing for them.
					int count = Controls.Count;
					for (int i = 0; i < count; i++)
						if (Controls[i].Visible)
							sb.Append(EnableControlAndChildren(Controls[i]));
				}
				return sb.ToString();
			}
			else
				return string.Empty;
		}

		/// <summary>
		/// Private recursion method to get enablement calls of the controls
		/// </summary>
		private string EnableControlAndChildren(Control ctl)
		{
			// In the type test below, && binds tighter than ||. Every WebControl gets a
			// KisO_KEnable call, and hidden inputs are excluded only on the HtmlControl branch.
			// Recursion stops at a widget, whose own JavaScript_setEnabled is relied on for its
			// children, except a BoundBox, which is walked as well.
			StringBuilder sb = new StringBuilder();
			// if a Widget
			if (ctl is IWidgetEnableByJavaScript) 
				sb.Append(((IWidgetEnableByJavaScript) ctl).JavaScript_setEnabled()); 
			// if a HTML UI-Control
			else if (ctl is HtmlControl && !(ctl is HtmlInputHidden) || ctl is WebControl)
			{
				sb.Append("KisO_KEnable('");
				sb.Append(ctl.ClientID);
				sb.Append("');");
			}
			// If has children and ctl is NOT a WidgetEnableByJavaScript, then loop through children
			// Or if a BoundBox...
			if (ctl.HasControls() && (!(ctl is IWidgetEnableByJavaScript) || ctl is BoundBox))
			{
				int count = ctl.Controls.Count;
				for (int i = 0; i < count; i++)
					if (ctl.Controls[i].Visible)
						sb.Append(EnableControlAndChildren(ctl.Controls[i]));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Disables the Subsection.
		/// </summary>
		/// <returns>A call to disable the Widget.</returns>
		/// <remarks>Iterates through child controls to disable all child widgets or UI controls.</remarks>
		public virtual string JavaScript_setDisabled()
		{
			if (Visible)
			{
				StringBuilder sb = new StringBuilder();
				// Create Body HTML
				sb.Append("Subsection.Act('");
				sb.Append(ClientID);
				sb.Append("','disable',null," + DynamicResizing.ArgumentIdOfScrollableParent(this) + ");");
				// If has children, go through each one
				if (HasControls())
				{
					int count = Controls.Count;
					for (int i = 0; i < count; i++)
						if (Controls[i].Visible)
							sb.Append(DisableControlAndChildren(Controls[i]));
				}
				return sb.ToString();
			}
			else
				return string.Empty;
		}

		/// <summary>
		/// Private recursion method to get disablement calls of the controls
		/// </summary>
		private string DisableControlAndChildren(Control ctl)
		{
			// Mirrors EnableControlAndChildren, with the same precedence, hidden-input and
			// BoundBox rules, but emits disable calls.
			StringBuilder sb = new StringBuilder();
			// if a Widget
			if (ctl is IWidgetEnableByJavaScript) 
				sb.Append(((IWidgetEnableByJavaScript) ctl).JavaScript_setDisabled()); 
			// if a HTML UI-Control
			else if (ctl is HtmlControl && !(ctl is HtmlInputHidden) || ctl is WebControl)
			{
				sb.Append("KisO_KDisable('");
				sb.Append(ctl.ClientID);
				sb.Append("');");
			}
			// If has children and ctl is NOT a WidgetEnableByJavaScript, then loop through children
			// Or if a BoundBox...
			if (ctl.HasControls() && (!(ctl is IWidgetEnableByJavaScript) || ctl is BoundBox))
			{
				int count = ctl.Controls.Count;
				for (int i = 0; i < count; i++)
					if (ctl.Controls[i].Visible)
						sb.Append(DisableControlAndChildren(ctl.Controls[i]));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Sets the text of the Subsection.
		/// </summary>
		/// <returns>A call to set the text of the Widget.</returns>
		public virtual string JavaScript_setText(string s)
		{
			if (Visible)
			{
				// The text is translated on the server before it is placed in the call, so the
				// browser receives the final string.
				string translatedString = TranslateText.getTranslation(this, s);
				return "Subsection.Text('" + ClientID + "','" + System.Web.HttpUtility.JavaScriptStringEncode(translatedString) + "');";
			}
			else
				return string.Empty;
		}

		/// <summary>
		/// Sets the text of the Widget from a javascript variable.
		/// </summary>
		/// <returns>A call to set the text of the Widget via a Javascript variable.</returns>
		public virtual string JavaScript_setTextFromJavascriptVariable(string varName)
		{
			// varName is written unquoted, so the browser evaluates it as a script expression
			// rather than receiving it as text.
			if (Visible)
				return "Subsection.Text('" + ClientID + "'," + varName + ");";
			else
				return string.Empty;
		}

		/// <summary>
		///		RENDERING - Called when the Control should display itself.
		/// </summary>
		protected override void Render(HtmlTextWriter expandedwriter)
		{
			// Check to see if Visible is ON
			if (!Visible) 
				return;

			// Cast writer
			CompressionWriter writer = expandedwriter as CompressionWriter != null?(CompressionWriter) expandedwriter:new CompressionWriter(expandedwriter);

			CheckParentsAndChildren();

			// Check for compress, and start...
			if (HtmlComments) 
			{
				writer.Write("\r\n\r\n<!-- Subsection Start :\t ");
				writer.Write(ClientID);
				writer.Write("\r\n\t ================ -->");
			}
			// write contents.
			if (Type == CollapseType.NonCollapsible)
				RenderNonCollapsibleSubsection(writer);
			else if (HideHeadWhenMaximized)
				RenderCollapsibleSubsectionAndHead(writer);
			else
				RenderCollapsibleSubsection(writer);

			// render the spacer at the bottom, if that property is set.
			RenderBottomSpacer(writer);

			// Render Optional Preloaded Images
			RenderOptionalPreload(writer);

			// The disabling script is written after the body, so the elements it names already
			// exist when the browser runs it. The markup itself only adds the disabled class to
			// the header row.
			if (!Enabled)
			{
				writer.Write("\r\n<script type=\"text/javascript\">\r\n");
				writer.Write(JavaScript_setDisabled());
				writer.Write("\r\n</script>");
			}

			// Ending Comment
			if (HtmlComments) 
			{
				writer.Write("\r\n<!-- Subsection End :  ");
				writer.Write(ClientID);
				writer.Write("\r\n\t ============== -->\r\n");
			}
		}

		private void CheckParentsAndChildren()
		{
			// not a precense-relative control any longer, so we 
			// may not need this for that, but want to keep the
			// function as we may find other reasons to check things
			// in a pre-render phase.
		}

		/// <summary>
		/// PRIVATE Renders the display portion of the call.
		/// </summary>
		private void RenderDisplay(HtmlTextWriter writer)
		{
			// The body row _B is rendered hidden while the box is closed.
			if (!Internal_CurrentlyMaximized)
				writer.Write(" style=\"display:none;\"");
		}

		/// <summary>
		/// PRIVATE Renders the display portion of the call - Inverted version of RenderDisplay.
		/// </summary>
		private void RenderDisplayInverted(HtmlTextWriter writer)
		{
			// Used for the head row _HR under HideHeadWhenMaximized. It is the opposite of
			// RenderDisplay: the heading text is hidden while the box is open and shown while it
			// is closed.
			if (Internal_CurrentlyMaximized)
				writer.Write(" style=\"display:none;\"");
		}


		/// <summary>
		/// PRIVATE Renders the triangle i.e. open/close.
		/// </summary>
		private void RenderTriangle(HtmlTextWriter writer)
		{
			// The triangle image, id ClientID_T, follows the same open or closed state as the body
			// row.
			if (Internal_CurrentlyMaximized)
			{
				writer.Write("<img alt=\"\" id=\"");
				writer.Write(ClientID);
				writer.Write("_T\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("Subsection_TriangleOpen.gif\" width=\"15px\" height=\"13px\"/>");
			}
			else
			{
				writer.Write("<img alt=\"\" id=\"");
				writer.Write(ClientID);
				writer.Write("_T\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("Subsection_TriangleClosed.gif\" width=\"15px\" height=\"13px\"/>");
			}
		}

		/// <summary>
		/// Renders the spacer at the bottom of the control.
		/// </summary>
		private void RenderBottomSpacer(HtmlTextWriter writer)
		{
			// Nothing is drawn for an empty or non-positive height. An unset BottomSpacer gives
			// 10px, so only an explicit zero removes the spacer.
			if (!BottomSpacer.IsEmpty)
				if (BottomSpacer.Value > 0)
				{
					if (HtmlComments)
						writer.Write("\r\n<!-- Bottom Spacer -->");
					writer.Write("\r\n<div><img alt=\"\" src=\"");
					writer.Write(Internal_CommonImagePath);
					writer.Write("spacer.gif\" width=\"1px\" height=\"");
					writer.Write(BottomSpacer);
					writer.Write("\"/></div>\r\n");
					return;
				}
			if (HtmlComments)
				writer.Write("\r\n<!-- No Bottom Spacer -->\r\n");
		}

		/// <summary>
		/// Renders optional image PRELOAD.
		/// </summary>
		private void RenderOptionalPreload(HtmlTextWriter writer)
		{
			// Writes both triangle images, so the one not currently shown is already loaded when
			// the box toggles. The container is hidden unless Internal_DisplayPreloadedImages is
			// set.
			if (StringUtils.IncludePreloadImages(Page, "SubsectionPreload"))
			{
				if (Internal_DisplayPreloadedImages)
					writer.Write("<div>");
				else
					writer.Write("<div style=\"display:none;\">");
				writer.Write("<img alt=\"\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("Subsection_TriangleClosed.gif\"/>");
				writer.Write("<img alt=\"\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("Subsection_TriangleOpen.gif\"/>");
				writer.Write("</div>");
			}
		}

		/// <summary>
		/// Renders the padding, if needed, on top inside the content cell.
		/// </summary>
		private void RenderPaddingTop(HtmlTextWriter writer)
		{
			// An empty PaddingTop still renders 10px, so removing the padding needs an explicit
			// "0px".
			if (PaddingTop.IsEmpty)
				writer.Write(" style=\"padding-top:10px;\"");
			else
			{
				writer.Write(" style=\"padding-top:");
				writer.Write(PaddingTop);
				writer.Write(";\"");
			}
		}

		///<summary>Render Disabled State.</summary>
		private void RenderDisabled(HtmlTextWriter writer)
		{
			// Written inside an already open class attribute, hence the leading space. With the
			// default TextType the result is "sectionHeader StyledLabelDisabled".
			if (!Enabled)
				writer.Write(" StyledLabelDisabled");
		}

		///<summary>Render Hidden State.</summary>
		private void RenderHidden(HtmlTextWriter writer)
		{
			// Hidden only adds display:none to the outer table. Unlike Visible=false, the markup
			// is still rendered, so the calls from JavaScript_setShow find it.
			if (Hidden)
				writer.Write(" style=\"display:none;\"");
		}

		private void RenderWidth(HtmlTextWriter writer)
		{
			if (!Width.IsEmpty)
			{
				writer.Write(" width=\"");
				writer.Write(Width);
				writer.Write("\"");
			}
		}

		private void RenderHeight(HtmlTextWriter writer)
		{
			if (!Height.IsEmpty)
			{
				writer.Write(" height=\"");
				writer.Write(Height);
				writer.Write("\"");
			}
		}

		/// <summary>
		/// Non-collapsible layout: no triangle, no click handlers and no _B row. The _TXT span is
		/// kept, so JavaScript_setText still works.
		/// </summary>
		private void RenderNonCollapsibleSubsection(HtmlTextWriter writer)
		{
			writer.Write("\r\n<table id=\"");
			writer.Write(ClientID);
			writer.Write("\"");
			RenderWidth(writer);
			RenderHeight(writer);
			RenderHidden(writer);
			writer.Write(" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r\n\t<tr class=\"");
			writer.Write(TextType);
			RenderDisabled(writer);
			writer.Write("\" style=\"cursor: pointer;\"><td>\r\n\t\t\t");
			
			// Write Text
			
			
			writer.Write("<span id=\"");
			writer.Write(ClientID);
			writer.Write("_TXT\">");
			RenderText(writer);
			writer.Write("</span>");
			writer.Write("</td></tr>\r\n\t<tr>\r\n\t\t<td");
			RenderWidth(writer);
			RenderHeight(writer);
			RenderPaddingTop(writer);
			writer.Write(">");
			if (HtmlComments) 
				writer.Write("<!-- Content of Subsection Start -->");

			// Write Children
			RenderChildren(writer);

			if (HtmlComments) 
				writer.Write("<!-- Content of Subsection End -->");

			writer.Write("</td>\r\n\t</tr>\r\n</table>\r\n");
		}

		/// <summary>
		/// Ids in the collapsible layouts: ClientID on the table, _H on the head cell, _T on the
		/// triangle, _TXT on the text span and _B on the body row.
		/// </summary>
		private void RenderCollapsibleSubsection(HtmlTextWriter writer)
		{
			writer.Write("\r\n<table id=\"");
			writer.Write(ClientID);
			writer.Write("\"");
			RenderWidth(writer);
			RenderHeight(writer);
			RenderHidden(writer);
			writer.Write(" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r\n\t<tr class=\"");
			writer.Write(TextType);
			RenderDisabled(writer);
			writer.Write("\" style = \"cursor:pointer;\">\r\n\t\t<td onclick=\"Subsection.Act('");
			writer.Write(ClientID);
			writer.Write("','toggle',null,");
			// The last argument comes from DynamicResizing, as in the calls built by the
			// JavaScript_ methods.
			writer.Write(DynamicResizing.ArgumentIdOfScrollableParent(this));
			writer.Write(")\"\r\n\t\t\tonmouseover=\"Subsection.Act('");
			writer.Write(ClientID);
			writer.Write("','over',");
			RenderTooltip(writer);
			writer.Write(")\"\r\n\t\t\tonmouseout=\"Subsection.Act('");
			writer.Write(ClientID);
			writer.Write("','out')\"\r\n\t\t\tid=\"");
			writer.Write(ClientID);
			writer.Write("_H\">\r\n\t\t\t");

			// Write Triangle
			
			
			RenderTriangle(writer);
			
			// Write Text

			writer.Write("<span id=\"");
			writer.Write(ClientID);
			writer.Write("_TXT\">");
			RenderText(writer);
			writer.Write("</span>");
			writer.Write("</td></tr>\r\n\t<tr id=\"");
			writer.Write(ClientID);
			writer.Write("_B\"");
			RenderDisplay(writer);
			writer.Write(">\r\n\t\t<td");
			RenderWidth(writer);
			RenderHeight(writer);
			RenderPaddingTop(writer);
			writer.Write(">");
			if (HtmlComments) 
				writer.Write("<!-- Content of Subsection Start -->");

			// Write Children
			RenderChildren(writer);

			if (HtmlComments) 
				writer.Write("<!-- Content of Subsection End -->");

			writer.Write("</td>\r\n\t</tr>\r\n</table>\r\n");
		}

		/// <summary>
		/// Layout for HideHeadWhenMaximized. The triangle sits in its own cell that stays visible,
		/// the text row _HR hides while the box is open, and both cells toggle the box.
		/// </summary>
		private void RenderCollapsibleSubsectionAndHead(HtmlTextWriter writer)
		{
			writer.Write("\r\n<table id=\"");
			writer.Write(ClientID);
			writer.Write("\"");
			RenderWidth(writer);
			RenderHeight(writer);
			RenderHidden(writer);
			writer.Write(" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r\n\t<tr><td onclick=\"Subsection.Act('");
			writer.Write(ClientID);
			writer.Write("','toggle',null,");
			writer.Write(DynamicResizing.ArgumentIdOfScrollableParent(this));
			writer.Write(")\"\r\n\t\t\tonmouseover=\"Subsection.Act('");
			writer.Write(ClientID);
			writer.Write("','over',");
			RenderTooltip(writer);
			writer.Write(")\"\r\n\t\t\tonmouseout=\"Subsection.Act('");
			writer.Write(ClientID);
			writer.Write("','out')\"\r\n\t\t\twidth\t\t= \"15\" valign=\"top\"\r\n\t\t\tstyle\t\t= \"cursor:pointer;\">\r\n\t\t\t");

			// Write Triangle
			if (Internal_CurrentlyMaximized)
			{						
				writer.Write("<img alt=\"\" id=\"");
				writer.Write(ClientID);
				writer.Write("_T\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("Subsection_TriangleOpen.gif\" width=\"15px\" height=\"13px\"/>");
			}
			else
			{
			
				writer.Write("<img alt=\"\" id=\"");
				writer.Write(ClientID);
				writer.Write("_T\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("Subsection_TriangleClosed.gif\" width=\"15px\" height=\"13px\"/>");
			}

			writer.Write("</td>\r\n\t\t\t<td><table border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r\n\t\t\t\t<tr id=\"");
			writer.Write(ClientID);
			writer.Write("_HR\"");
			RenderDisplayInverted(writer);
			writer.Write("\r\n\t\t\t\t\tclass=\"");
			writer.Write(TextType);
			RenderDisabled(writer);
			writer.Write("\"\r\n\t\t\t\t\tstyle\t= \"cursor:pointer;\">\r\n\t\t\t\t\t<td onclick=\"Subsection.Act('");
			writer.Write(ClientID);
			writer.Write("','toggle',null,");
			writer.Write(DynamicResizing.ArgumentIdOfScrollableParent(this));
			writer.Write(")\"\r\n\t\t\t\t\t\tonmouseover=\"Subsection.Act('");
			writer.Write(ClientID);
			writer.Write("','over',");
			RenderTooltip(writer);
			writer.Write(")\"\r\n\t\t\t\t\t\tonmouseout=\"Subsection.Act('");
			writer.Write(ClientID);
			writer.Write("','out')\"\r\n\t\t\t\t\t\tid=\"");
			writer.Write(ClientID);
			writer.Write("_H\">");

			writer.Write("<span id=\"");
			writer.Write(ClientID);
			writer.Write("_TXT\">");
			RenderText(writer);
			writer.Write("</span>");
			writer.Write("</td>\r\n\t\t\t\t</tr>\r\n\t\t\t\t<tr id=\"");
			writer.Write(ClientID);
			writer.Write("_B\"");
			RenderDisplay(writer);
			// This layout writes no top padding on the body cell, unlike the other two.
			writer.Write(">\r\n\t\t\t\t\t<td");
			RenderWidth(writer);
			RenderHeight(writer);
			writer.Write(">");
			if (HtmlComments) 
				writer.Write("<!-- Content of Subsection Start -->");

			RenderChildren(writer);

			if (HtmlComments) 
				writer.Write("<!-- Content of Subsection End -->");

			writer.Write("</td>\r\n\t\t\t\t</tr>\r\n\t\t\t\t</table></td>\r\n\t</tr>\r\n</table>\r\n");
		}
	}
}
