/*
 * Lays out an ASP.NET page from child section controls (head, nav bar, left panel, body, foot and
 * watermark) as nested HTML tables, followed by hidden scroll-position fields and a closing script
 * block. At render time CheckParentsAndChildren walks Controls, rejects unexpected child types and
 * records in the found* fields which sections are visible and where they sit. Internal_RenderType
 * then picks one of three outputs: script only, a simple stacked layout, or a dual layout with the
 * left panel beside the body. The head and left panels' open or collapsed state comes from their
 * CollapseType and, for the default types, from a cookie read once and then cached. Every
 * rendering helper reads the found* flags and indices, so the scan must run first.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using Obrefen.Gardetra.WidgetsServerControls;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// ParseChildren(false) makes nested markup elements become entries in Controls, which is the
	/// collection CheckParentsAndChildren scans.
	/// </summary>
	[ParseChildren(false), ToolboxData("<{0}:PageLayout runat=server></{0}:PageLayout>"), Designer(typeof(PageLayoutDesigner)), DefaultProperty("ID")]
	public class PageLayout : WidgetWithSkin_TextButton
	{
		///////////////////////
		//Public Enumerations//
		///////////////////////
		public enum LayoutRenderType
		{
			Nothing,
			Simple,
			Dual,
		}

		///////////////////
		//Private Members//
		///////////////////
		private string _smartNavX;
		private string _smartNavY;
		private HtmlInputHidden _textBoxSmartNavX;
		private HtmlInputHidden _textBoxSmartNavY;
		/// <summary>
		/// Kept in a plain field rather than ViewState, so it starts as true on each new instance.
		/// Render also sets it back to true after writing the page script.
		/// </summary>
		private bool smartNav = true;
		private string currentHeadCookie = "";
		private string currentLeftCookie = "";
		/// <summary>
		/// Filled in only by CheckParentsAndChildren, which sets these flags but never clears them.
		/// Each index is a position in Controls. If several visible children share a type, the last
		/// one scanned overwrites the index.
		/// </summary>
		private bool foundSomeContent = false;
		private bool foundHead = false;
		private bool foundCollapsibleHead = false;
		private int foundHeadIndex = 0;
		private bool foundNavBar = false;
		private int foundNavBarIndex = 0;
		private bool foundLeft = false;
		private bool foundCollapsibleLeft = false;
		private int foundLeftIndex = 0;
		private bool foundBody = false;
		private int foundBodyIndex = 0;
		private bool foundFoot = false;
		private int foundFootIndex = 0;
		private bool foundWatermark = false;
		private int foundWatermarkIndex = 0;

		////////////////////
		//Public Properties//
		////////////////////
		
		[DefaultValue(ButtonAction.None), Bindable(true), Category("Behavior"), 
		 Description("Action to Perform. {None, Event, URL, JavaScript, FileDownload, Refresh}. The default is None.")]
		public override ButtonAction Action
		{
			get
			{
				// A missing ViewState entry yields ButtonAction.None, which suppresses the
				// key-press script in RenderPageScript.
				object temp = ViewState["Action"];
				if (temp == null)
					return ButtonAction.None;
				return (ButtonAction) temp;
			}
			set
			{
				ViewState["Action"] = value;
			}
		}

		[DefaultValue(""), Description("Width of the Control."), Bindable(true), Category("Appearance")]
		public virtual Unit Width
		{
			get
			{
				// Stored as a string and parsed back through new Unit(string). For example,
				// setting Unit.Pixel(800) stores "800px", and reading it returns 800px again.
				// Unset gives Unit.Empty.
				object temp = ViewState["Width"];
				if (temp == null)
					return Unit.Empty;
				return new Unit((string) temp);
			}
			set
			{
				ViewState["Width"] = value.ToString();
			}
		}

		[DefaultValue("100%"), Description("Minimum Height. 0=No Height."), Bindable(true), Category("Appearance")]
		public virtual Unit Height
		{
			get
			{
				// An unset Height reads as 100%, so the percentage-height wrapper table in the
				// content renderers is emitted by default.
				object temp = ViewState["Height"];
				if (temp == null)
					return new Unit("100%");
				return new Unit((string) temp);
			}
			set
			{
				ViewState["Height"] = value.ToString();
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual LayoutRenderType Internal_RenderType
		{
			get
			{
				// Gives a meaningful result only after CheckParentsAndChildren has run; before
				// that every flag is false and the answer is Nothing. A visible left panel alone
				// is enough for Dual, whether or not a body exists.
				if (!foundSomeContent)
					return LayoutRenderType.Nothing;
				else if (!foundLeft)
					return LayoutRenderType.Simple;
				else
					return LayoutRenderType.Dual;
			}
		}

		[DefaultValue(false), Bindable(true), Category("Behavior"), 
		 Description("Auto Focus in the 1st Text Field or Text Area.")]
		public virtual bool AutoFocus
		{
			get
			{
				// Absent state reads as false, so gAutoFocus is written as false unless it is set
				// explicitly.
				object temp = ViewState["AutoFocus"];
				return temp!=null && (bool) temp;
			}
			set
			{
				ViewState["AutoFocus"] = value;
			}
		}

		[DefaultValue(0), Bindable(true), Category("Behavior"), 
		 Description("Sets the number of pixels from the top in which the Auto Focus will operate. If not supplied whole page is used. Ignored if AutoFocus not set to true.")]
		public virtual int AutoFocusThreshold
		{
			get
			{
				object temp = ViewState["AutoFocusThreshold"];
				if (temp == null)
					return 0;
				// Zero and negative values collapse to 0, which RenderPageScript treats as "no
				// threshold" and omits the gAutoFocusThreshold line.
				if ((int) temp < 1)
					return 0;
				return (int) temp;
			}
			set
			{
				ViewState["AutoFocusThreshold"] = value;
			}
		}

		[DefaultValue(false), Bindable(true), Category("Behavior"), 
		 Description("When resized restore the focus back to where it was before the resize.\nIf AutoFocus is set then focus is always conserved and this attibute is ignored.")]
		public virtual bool ConserveFocus
		{
			get
			{
				// Absent state reads as false. RenderPageScript still writes gConserveFocus as
				// true whenever AutoFocus is on.
				object temp = ViewState["ConserveFocus"];
				return temp!=null && (bool) temp;
			}
			set
			{
				ViewState["ConserveFocus"] = value;
			}
		}

		[DefaultValue(true), Bindable(true), Category("Behavior"), 
		 Description("Restore Scroll Position on PostBack. {true, false} Default is true.")]
		public virtual bool SmartNav
		{
			get
			{
				return smartNav;
			}
			set
			{
				smartNav = value;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private int Internal_smartNavX
		{
			get
			{
				// EnsureChildControls guarantees the hidden field exists before its Name is used.
				// Design mode returns 0 because there is no request to read.
				EnsureChildControls();
				if (InDesignMode)
					return 0;

				// Prefers the value posted under the hidden field's Name and falls back to the
				// field's own Value. Empty text yields 0. A posted "240" yields 240, while
				// non-numeric text makes Convert.ToInt32 throw FormatException.
				string temp = HttpContext.Current.Request.Form.Get(_textBoxSmartNavX.Name);
				if (temp == null || temp.Length < 1)
					_smartNavX = _textBoxSmartNavX.Value;
				else
					_smartNavX = temp;

				if (_smartNavX == null || _smartNavX.Length < 1)
					return 0;
				else
					return Convert.ToInt32(_smartNavX);
			}
			set
			{
				EnsureChildControls();
				// Writing back into the hidden field's Value is what makes the coordinate appear
				// in the rendered input.
				_smartNavX = value.ToString();
				_textBoxSmartNavX.Value = _smartNavX;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private int Internal_smartNavY
		{
			get
			{
				// Mirrors Internal_smartNavX, using the Y hidden field.
				EnsureChildControls();
				if (InDesignMode)
					return 0;

				string temp = HttpContext.Current.Request.Form.Get(_textBoxSmartNavY.Name);
				if (temp == null || temp.Length < 1)
					_smartNavY = _textBoxSmartNavY.Value;
				else
					_smartNavY = temp;

				if (_smartNavY == null || _smartNavY.Length < 1)
					return 0;
				else
					return Convert.ToInt32(_smartNavY);
			}
			set
			{
				EnsureChildControls();
				_smartNavY = value.ToString();
				_textBoxSmartNavY.Value = _smartNavY;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool Internal_CurrentlyHeadMaximized
		{
			get
			{
				// With no collapsible head recorded, foundHeadIndex is not a valid head position,
				// so the method returns before any cast on Controls.
				if (!foundCollapsibleHead)
					return true;

				// The collapse type decides first: NonCollapsible and ForceOpen always show the header open,
				// and ForceClose always shows it closed. Only the two default types consult the
				// cookie.
				if (((PageLayout_Head) Controls[foundHeadIndex]).Type==CollapseType.ForceOpen||((PageLayout_Head) Controls[foundHeadIndex]).Type==CollapseType.NonCollapsible)
					return true;

				if (((PageLayout_Head) Controls[foundHeadIndex]).Type==CollapseType.ForceClose)
					return false;

				// The cookie is read only while the cached string is empty. An absent cookie
				// therefore causes a fresh read on each call.
				if (currentHeadCookie.Length==0)
					currentHeadCookie=GlobalUtilities.ReadCookieSetting("kTopHeader", InDesignMode);

				// With no cookie, DefaultClose starts collapsed and any other remaining type
				// starts open.
				if (currentHeadCookie.Length==0)
				{
					if (((PageLayout_Head) Controls[foundHeadIndex]).Type==CollapseType.DefaultClose)
						return false;
					else
						return true;
				}

				// Only the exact value "F" means collapsed; any other non-empty cookie value means
				// open.
				if (currentHeadCookie=="F")
					return false;
				else
					return true;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool Internal_CurrentlyLeftMaximized
		{
			get
			{
				// Same decision order as Internal_CurrentlyHeadMaximized, applied to the recorded
				// PageLayout_Left and its own cookie.
				if (!foundCollapsibleLeft)
					return true;

				if (((PageLayout_Left) Controls[foundLeftIndex]).Type==CollapseType.ForceOpen||((PageLayout_Left) Controls[foundLeftIndex]).Type==CollapseType.NonCollapsible)
					return true;

				if (((PageLayout_Left) Controls[foundLeftIndex]).Type==CollapseType.ForceClose)
					return false;

				// Cached like the head cookie: it is re-read only while currentLeftCookie is still
				// empty.
				if (currentLeftCookie.Length==0)
					currentLeftCookie=GlobalUtilities.ReadCookieSetting("kLeftPanel", InDesignMode);

				if (currentLeftCookie.Length==0)
				{
					if (((PageLayout_Left) Controls[foundLeftIndex]).Type==CollapseType.DefaultClose)
						return false;
					else
						return true;
				}

				if (currentLeftCookie=="F")
					return false;
				else
					return true;
			}
		}

		/////////////////////////////
		//Hidden Inherited Properties
		/////////////////////////////
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private string Text
		{
			// Inside this class these inherited text names resolve to stubs that return null or
			// false and ignore assignment. They are also kept off the property grid.
			get
			{
				return null;
			}
			set
			{
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private string TextFormatArgs
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private string TextFormatArgDelimiters
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private bool LocalizeText
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private bool LocalizeTextFormatArgs
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		/////////////////////////
		//Control Initialization/
		/////////////////////////
		public PageLayout() : base()
		{
		}

		public PageLayout(string navigateUrl)
		{
			// Setting Action away from None causes RenderPageScript to emit a page-wide key-press
			// handler.
			Action = ButtonAction.URL;
			NavigateUrl = navigateUrl;
		}

		public PageLayout(string navigateUrl, string target)
		{
			Action = ButtonAction.URL;
			NavigateUrl = navigateUrl;
			Target = target;
		}

		///////////////
		//Protected  //
		///////////////
		protected override void CreateChildControls()
		{
			// Base children are created first. The two hidden inputs are then appended to
			// Controls, which is why CheckParentsAndChildren accepts HtmlInputHidden children.
			base.CreateChildControls();

			_textBoxSmartNavX = new HtmlInputHidden();
			// IDs are derived from this control's ClientID, so two layouts on one page get
			// distinct fields such as X_navX and Y_navX.
			_textBoxSmartNavX.ID = this.ClientID + "_navX";
			this.Controls.Add(_textBoxSmartNavX);

			_textBoxSmartNavY = new HtmlInputHidden();
			_textBoxSmartNavY.ID = this.ClientID + "_navY";
			this.Controls.Add(_textBoxSmartNavY);
		}
		protected override void Render(HtmlTextWriter expandedwriter)
		{
			// An invisible layout writes nothing at all: no hidden fields, no sections and no page
			// script.
			if (!Visible)
				return;

			// All output goes through a CompressionWriter; an existing one is reused rather than
			// wrapped again.
			CompressionWriter writer;
			if (expandedwriter is CompressionWriter)
				writer = (CompressionWriter) expandedwriter;
			else
				writer = new CompressionWriter(expandedwriter);

			// Must precede Internal_RenderType and every Render* helper, since they all depend on
			// the found* fields it sets.
			CheckParentsAndChildren();

			EnsureChildControls();
			// The self-assignment reads the posted or stored coordinate and writes it into the
			// hidden field. A posted navX of "120" therefore re-renders as value "120".
			Internal_smartNavX = Internal_smartNavX;
			Internal_smartNavY = Internal_smartNavY;

			if (HtmlComments)
				writer.Write("\r\n<!-- ==================\r\n\t [[[Layout]]] Start\r\n\t ================== -->\r\n");

			// The hidden fields are written before the layout for every render type, including
			// Nothing.
			_textBoxSmartNavX.RenderControl(writer);
			_textBoxSmartNavY.RenderControl(writer);

			if (Internal_RenderType==LayoutRenderType.Nothing)
				RenderNullContent(writer);
			else if (Internal_RenderType==LayoutRenderType.Simple)
				RenderSimpleContent(writer);
			else
				RenderDualContent(writer);

			if (HtmlComments)
				writer.Write("\r\n<!-- ================\r\n\t [[[Layout]]] End\r\n\t ================ -->\r\n");

			// A false SmartNav therefore affects only the page script written during this render.
			SmartNav=true;
		}

		//////////
		//Private
		//////////
		private void CheckParentsAndChildren()
		{
			// Children whose ClientID is null are skipped entirely. Any other child that is not a
			// section, StyledButton, HtmlInputHidden or LiteralControl makes the scan throw
			// ApplicationException naming its type and ClientID.
			if (HasControls())
			{
				int i;
				int count = Controls.Count;
				for (i=0; i<count; i++)
					if (Controls[i].ClientID!=null)
					{
						// LiteralControl covers markup text between the section tags. StyledButton
						// is accepted but not recorded for rendering.
						if (!(Controls[i] is PageLayout_Head)
							&&!(Controls[i] is PageLayout_NavBar)
							&&!(Controls[i] is PageLayout_Left)
							&&!(Controls[i] is PageLayout_Body)
							&&!(Controls[i] is PageLayout_Foot)
							&&!(Controls[i] is PageLayout_Watermark)
							&&!(Controls[i] is StyledButton)
							&&!(Controls[i] is HtmlInputHidden)
							&&!(Controls[i] is LiteralControl))
							throw new ApplicationException("PageLayout (" + this.ClientID + ") must have PageLayout_Head or PageLayout_NavBar or PageLayout_Left or PageLayout_Body or PageLayout_Foot child. Currently has " + Controls[i].GetType() + " (" + Controls[i].ClientID + ").");

						// Invisible sections pass the type check but are not recorded, so they are
						// neither rendered nor counted as content.
						if (Controls[i] is PageLayout_Head && Controls[i].Visible)
						{
							foundSomeContent=true;
							foundHead=true;
							foundHeadIndex=i;
							// A head of any type other than NonCollapsible enables the collapse
							// machinery: the minimize row, the preload images and the cookie
							// lookup.
							if (((PageLayout_Head) Controls[i]).Type!=CollapseType.NonCollapsible)
								foundCollapsibleHead=true;
						}
						if (Controls[i] is PageLayout_NavBar && Controls[i].Visible)
						{
							foundSomeContent=true;
							foundNavBar=true;
							foundNavBarIndex=i;
						}
						if (Controls[i] is PageLayout_Left && Controls[i].Visible)
						{
							foundSomeContent=true;
							foundLeft=true;
							foundLeftIndex=i;
							if (((PageLayout_Left) Controls[i]).Type!=CollapseType.NonCollapsible)
								foundCollapsibleLeft=true;
						}
						if (Controls[i] is PageLayout_Body && Controls[i].Visible)
						{
							foundSomeContent=true;
							foundBody=true;
							foundBodyIndex=i;
						}
						if (Controls[i] is PageLayout_Foot && Controls[i].Visible)
						{
							foundSomeContent=true;
							foundFoot=true;
							foundFootIndex=i;
						}
						if (Controls[i] is PageLayout_Watermark && Controls[i].Visible)
						{
							foundSomeContent=true;
							foundWatermark=true;
							foundWatermarkIndex=i;
						}
					}
			}
		}

		private void RenderProductNameDisplay(HtmlTextWriter writer)
		{
			writer.Write("\r\n<script type=\"text/javascript\">\r\n");
			// Passes false when the head is shown open and true when it is collapsed.
			if (Internal_CurrentlyHeadMaximized || !foundCollapsibleHead)
				writer.Write("TopPanel.DisplayProductNameAndToolBar(false);");
			else
				writer.Write("TopPanel.DisplayProductNameAndToolBar(true);");
			writer.Write("\r\n</script>\r\n");
		}
		/// <summary>
		/// Writes only the src, width and height attributes into an img tag that the caller has
		/// already opened. The Up image is used when the head is open, the Down image when
		/// collapsed.
		/// </summary>
		private void RenderHeadTriangle(HtmlTextWriter writer)
		{
			if (Internal_CurrentlyHeadMaximized)
			{
				writer.Write("src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("PanelMin_Up_Enabled.gif\" width=\"55px\" height=\"13px\"");
			}
			else
			{
				writer.Write("src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("PanelMin_Down_Enabled.gif\" width=\"55px\" height=\"13px\"");
			}
		}
		/// <summary>
		/// Writes the optional preload images, then a single script block that defines AlwaysDoThis
		/// and sets the client focus globals.
		/// </summary>
		private void RenderPageScript(HtmlTextWriter writer)
		{
			if (HtmlComments)
				writer.Write("\r\n<!-- Page End Script Start -->\r\n<!-- ===================== -->\r\n");

			// The six head toggle images are emitted only for a collapsible head, and only when
			// StringUtils.IncludePreloadImages approves the "HeaderMimimizePreload" key for this
			// page.
			if (foundCollapsibleHead && StringUtils.IncludePreloadImages(Page, "HeaderMimimizePreload"))
			{
				// The preload div is hidden unless Internal_DisplayPreloadedImages is set.
				if (Internal_DisplayPreloadedImages)
					writer.Write("<div>");
				else
					writer.Write("<div style=\"display:none;\">");

				writer.Write("<img alt=\"\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("PanelMin_Up_Enabled.gif\"/>");
				writer.Write("<img alt=\"\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("PanelMin_Up_Over.gif\"/>");
				writer.Write("<img alt=\"\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("PanelMin_Up_Down.gif\"/>");
				writer.Write("<img alt=\"\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("PanelMin_Down_Enabled.gif\"/>");
				writer.Write("<img alt=\"\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("PanelMin_Down_Over.gif\"/>");
				writer.Write("<img alt=\"\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("PanelMin_Down_Down.gif\"/>");

				writer.Write("</div>");
			}

			// Same pattern for the left panel's six arrow images, keyed on "PanelMinimizePreload".
			if (foundCollapsibleLeft && StringUtils.IncludePreloadImages(Page, "PanelMinimizePreload"))
			{
				if (Internal_DisplayPreloadedImages)
					writer.Write("<div>");
				else
					writer.Write("<div style=\"display:none;\">");

				writer.Write("<img alt=\"\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("PanelMin_Left_Enabled.gif\"/>");
				writer.Write("<img alt=\"\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("PanelMin_Left_Over.gif\"/>");
				writer.Write("<img alt=\"\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("PanelMin_Left_Down.gif\"/>");
				writer.Write("<img alt=\"\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("PanelMin_Right_Enabled.gif\"/>");
				writer.Write("<img alt=\"\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("PanelMin_Right_Over.gif\"/>");
				writer.Write("<img alt=\"\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("PanelMin_Right_Down.gif\"/>");

				writer.Write("</div>");
			}

			writer.Write("\r\n<script type=\"text/javascript\">\r\n" +
				"\r\nfunction AlwaysDoThis() {PageLayout.Init('");
			writer.Write(this.ClientID);
			writer.Write("','");
			writer.Write(_textBoxSmartNavX.ClientID);
			writer.Write("','");
			writer.Write(_textBoxSmartNavY.ClientID);
			writer.Write("',");
			// bool.ToString gives "True" or "False"; lowercasing turns it into a JavaScript
			// boolean literal.
			writer.Write(SmartNav.ToString().ToLower());
			writer.Write(");}\r\n");

			// Only the minimize replacement's length is tested; the maximize replacement is
			// inserted as it stands. The function names carry the ClientID, so separate layouts do
			// not overwrite each other's handlers.
			if (foundCollapsibleHead && ((PageLayout_Head) Controls[foundHeadIndex]).JavaScriptMinimizeReplacement.Length > 0)
			{
				writer.Write(
					"\r\nfunction TopMin"+this.ClientID+"() {"+((PageLayout_Head) Controls[foundHeadIndex]).JavaScriptMinimizeReplacement+"}" +
					"\r\nfunction TopMax"+this.ClientID+"() {"+((PageLayout_Head) Controls[foundHeadIndex]).JavaScriptMaximizeReplacement+"}" +
					"\r\nTopPanel.MinRegister(\"TopMin"+this.ClientID+"()\");" +
					"\r\nTopPanel.MaxRegister(\"TopMax"+this.ClientID+"()\");" +
					"\r\nTopPanel.Act('"+this.ClientID+"_hd','display');\r\n");
			}

			// Left-panel counterpart, registering with NavPanel and acting on the element whose id
			// is the ClientID itself.
			if (foundCollapsibleLeft && ((PageLayout_Left) Controls[foundLeftIndex]).JavaScriptMinimizeReplacement.Length > 0)
				writer.Write(
					"\r\nfunction LeftMin"+this.ClientID+"() {"+((PageLayout_Left) Controls[foundLeftIndex]).JavaScriptMinimizeReplacement+"}" +
					"\r\nfunction LeftMax"+this.ClientID+"() {"+((PageLayout_Left) Controls[foundLeftIndex]).JavaScriptMaximizeReplacement+"}" +
					"\r\nNavPanel.MinRegister(\"LeftMin"+this.ClientID+"()\");" +
					"\r\nNavPanel.MaxRegister(\"LeftMax"+this.ClientID+"()\");" +
					"\r\nNavPanel.Act('"+this.ClientID+"','display');\r\n");

			// ClickString builds the handler body for the configured Action, triggered by the
			// key-press event type.
			if (Action!=ButtonAction.None)
				writer.Write("\r\nfunction KeyPressPageAction(event) {\r\n\t" + ClickString(this, ClickType.Key, null) +
					"\r\n}\r\nKAddEventListener(\"keypress\",KeyPressPageAction);\r\n");

			if (AutoFocus)
			{
				writer.Write("\r\ngAutoFocus = true;");
				// Written only for a positive threshold; AutoFocusThreshold already maps values
				// below 1 to 0.
				if (AutoFocusThreshold>0)
				{
					writer.Write("\r\ngAutoFocusThreshold = ");
					writer.Write(AutoFocusThreshold);
					writer.Write(";");
				}
			}
			else
				writer.Write("\r\ngAutoFocus = false;");

			// AutoFocus implies conserved focus whatever ConserveFocus says.
			if (ConserveFocus || AutoFocus)
				writer.Write("\r\ngConserveFocus = true;");
			else
				writer.Write("\r\ngConserveFocus = false;");
			writer.Write("\r\n</script>\r\n");

			if (HtmlComments)
				writer.Write("\r\n<!-- Page End Script End -->\r\n<!-- =================== -->\r\n");
		}
		private void RenderHeadChild(HtmlTextWriter writer)
		{
			// Each Render*Child method renders the child at the index recorded by the scan, and
			// only when that section was found visible.
			if (foundHead)
				Controls[foundHeadIndex].RenderControl(writer);
		}
		private void RenderNavBarChild(HtmlTextWriter writer)
		{
			if (foundNavBar)
				Controls[foundNavBarIndex].RenderControl(writer);
		}
		private void RenderLeftChild(HtmlTextWriter writer)
		{
			if (foundLeft)
				Controls[foundLeftIndex].RenderControl(writer);
		}
		private void RenderBodyChild(HtmlTextWriter writer)
		{
			if (foundBody)
				Controls[foundBodyIndex].RenderControl(writer);
		}
		private void RenderFootChild(HtmlTextWriter writer)
		{
			if (foundFoot)
				Controls[foundFootIndex].RenderControl(writer);
		}
		private void RenderWatermarkChild(HtmlTextWriter writer)
		{
			if (foundWatermark)
				Controls[foundWatermarkIndex].RenderControl(writer);
		}

		private void RenderHeadMinimize(HtmlTextWriter writer)
		{
			// A collapsible head gets a right-aligned row with the toggle image, whose ids end in
			// _hd_C and _hd_T. The image is written with visibility hidden, so it is not shown as
			// rendered.
			if (foundCollapsibleHead)
			{
				if (HtmlComments)
					writer.Write("\r\n\t<!-- Minimize Header -->\r\n\t<!-- =============== -->\r\n");

				writer.Write("\r\n\t<tr><td id=\"" + this.ClientID + "_hd_C\" align=\"right\">" +
					"\r\n\t\t<img alt=\"\"" +
					"\r\n\t\t\tonclick=\"TopPanel.Act('" + this.ClientID + "_hd','toggle')\"" +
					"\r\n\t\t\tonmouseover=\"TopPanel.Act('" + this.ClientID + "_hd','over',");
				// RenderTooltip supplies the third argument of the 'over' call, between the comma
				// already written and the closing parenthesis that follows.
				RenderTooltip(writer);
				writer.Write(")\"" +
					"\r\n\t\t\tonmouseout=\"TopPanel.Act('" + this.ClientID + "_hd','out')\"" +
					"\r\n\t\t\tonmousedown=\"TopPanel.Act('" + this.ClientID + "_hd','down')\"" +
					"\r\n\t\t\tonmouseup=\"TopPanel.Act('" + this.ClientID + "_hd','up')\"" +
					"\r\n\t\t\tid=\"" + this.ClientID + "_hd_T\" ");
				RenderHeadTriangle(writer);
				writer.Write(" style = \"visibility:hidden\"/>\r\n\t</td></tr>\r\n");
			}
			else if (foundBody && ((PageLayout_Body) Controls[foundBodyIndex]).PaddingEnabled)
			{
				writer.Write("\r\n\t<tr><td><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"10px\" height=\"10px\"/></td></tr>\r\n");
			}
		}

		private void RenderWidth(HtmlTextWriter writer)
		{
			// Unit.ToString produces the attribute text, so 800px writes width="800px" and 90%
			// writes width="90%".
			if (!Width.IsEmpty)
			{
				writer.Write(" width=\"");
				writer.Write(Width);
				writer.Write("\"");
			}
		}
		private void RenderPercentWidth(HtmlTextWriter writer)
		{
			// Writes a width only for a percentage value; fixed widths are left to the inner table
			// and the trailing spacer.
			if (!Width.IsEmpty)
				if (Width.Type==UnitType.Percentage)
				{
					writer.Write(" width=\"");
					writer.Write(Width);
					writer.Write("\"");
				}
		}
		private void RenderBodyPercentWidth(HtmlTextWriter writer)
		{
			if (foundBody)
				if (!Width.IsEmpty)
					if (Width.Type==UnitType.Percentage)
					{
						writer.Write(" width=\"");
						writer.Write(Width);
						writer.Write("\"");
					}
		}
		private void RenderHeight(HtmlTextWriter writer)
		{
			// Because Height defaults to 100%, a height attribute is normally written unless
			// Height is set to Unit.Empty.
			if (!Height.IsEmpty)
			{
				writer.Write(" height=\"");
				writer.Write(Height);
				writer.Write("\"");
			}
		}
		private void RenderBodyPercentHeight(HtmlTextWriter writer)
		{
			if (foundBody)
				if (!Height.IsEmpty)
					if (Height.Type==UnitType.Percentage)
					{
						writer.Write(" height=\"");
						writer.Write(Height);
						writer.Write("\"");
					}
		}

		private void RenderNullContent(HtmlTextWriter writer)
		{
			// No visible section was found, so only the page script is added after the hidden
			// fields that Render has already written.
			RenderPageScript(writer);
		}
		private void RenderSimpleContent(HtmlTextWriter writer)
		{
			// The watermark is rendered before the wrapper div, which is then absolutely
			// positioned at the top-left corner with z-index 2 so the layout lies over it.
			if (foundWatermark)
			{
				RenderWatermarkChild(writer);
				writer.Write("\r\n<div id=\"" + this.ClientID + "\"");
				writer.Write(" style=\"position:absolute; left:0; top:0; z-index:2\">\r\n");
			}
			else
			{
				writer.Write("\r\n<div id=\"" + this.ClientID + "\"");
				writer.Write(">\r\n");
			}

			// A percentage Height wraps everything in a 100% table of three rows: header, a body
			// row with height 100%, and a footer row.
			if (Height.Type==System.Web.UI.WebControls.UnitType.Percentage)
				writer.Write("\r\n<table id=\"" + this.ClientID + "_percent\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" height=\"100%\"><tr><td>");

			if (foundHead || foundNavBar)
			{
				writer.Write("\r\n<table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\" id=\"" + this.ClientID + "_hd_W\">\r\n");
				RenderHeadChild(writer);
				RenderNavBarChild(writer);
				writer.Write("\r\n</table>\r\n");
				// The product-name script follows the header table whenever a head or nav bar is
				// present.
				RenderProductNameDisplay(writer);
			}

			if (Height.Type==System.Web.UI.WebControls.UnitType.Percentage)
				writer.Write("</td></tr>\r\n<tr><td valign=\"top\" height=\"100%\">\r\n");

			if (foundBody)
			{
				// The outer body table takes the height and only a percentage width; the inner
				// table takes the full Width. With Width=800px the outer table has no width, while
				// with Width=90% both tables get 90%.
				writer.Write("\r\n<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\"");
				RenderHeight(writer);
				RenderPercentWidth(writer);
				writer.Write(">\r\n<tr>\r\n\t<td");
				if (foundBody)
				{
					writer.Write(" id=\"");
					// The body cell's id is the body child's ClientID, so script can address that
					// cell directly.
					writer.Write(Controls[foundBodyIndex].ClientID);
					writer.Write("\"");
				}
				writer.Write(" valign=\"top\"");
				writer.Write(">\r\n\t<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\"");
				RenderHeight(writer);
				RenderWidth(writer);
				writer.Write(">\r\n");

				// The minimize row or padding spacer goes inside the inner table, above the body
				// content.
				RenderHeadMinimize(writer);

				RenderBodyChild(writer);

				writer.Write("\r\n\t</table>\r\n\t</td>\r\n</tr>\r\n</table>\r\n");
			}
			if (Height.Type==System.Web.UI.WebControls.UnitType.Percentage)
				writer.Write("\r\n</td></tr>\r\n<tr><td>\r\n");
			RenderFootChild(writer);
			// A fixed width adds a 1px-high spacer image of that width after the footer, so
			// Width=800px yields an 800px-wide strip.
			if (!Width.IsEmpty)
				if (Width.Type!=UnitType.Percentage)
				{
					writer.Write("\r\n<div><img alt=\"\" src=\"");
					writer.Write(Internal_CommonImagePath);
					writer.Write("spacer.gif\"");
					RenderWidth(writer);
					writer.Write(" height=\"1px\"/></div>\r\n");
				}
			if (Height.Type==System.Web.UI.WebControls.UnitType.Percentage)
				writer.Write("\r\n</td></tr></table>\r\n");

			writer.Write("\r\n</div>\r\n");

			RenderPageScript(writer);
		}
		private void RenderDualContent(HtmlTextWriter writer)
		{
			// Follows the same structure as RenderSimpleContent, except that the left child is
			// written inside the same table row, before the body cell.
			if (foundWatermark)
			{
				RenderWatermarkChild(writer);
				writer.Write("\r\n<div id=\"" + this.ClientID + "\"");
				writer.Write(" style=\"position:absolute; left:0; top:0; z-index:2\">\r\n");
			}
			else
			{
				writer.Write("\r\n<div id=\"" + this.ClientID + "\"");
				writer.Write(">\r\n");
			}

			if (Height.Type==System.Web.UI.WebControls.UnitType.Percentage)
				writer.Write("\r\n<table id=\"" + this.ClientID + "_percent\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" height=\"100%\"><tr><td>");

			if (foundHead || foundNavBar)
			{
				writer.Write("\r\n<table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\" id=\"" + this.ClientID + "_hd_W\">\r\n");
				RenderHeadChild(writer);
				RenderNavBarChild(writer);
				writer.Write("\r\n</table>\r\n");
				RenderProductNameDisplay(writer);
			}

			if (Height.Type==System.Web.UI.WebControls.UnitType.Percentage)
				writer.Write("</td></tr>\r\n<tr><td valign=\"top\" height=\"100%\">\r\n");

			// This outer table takes only the height, with no width attribute, unlike the simple
			// layout's outer body table.
			writer.Write("\r\n<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\"");
			RenderHeight(writer);
			writer.Write(">\r\n<tr>\r\n");
			RenderLeftChild(writer);
			writer.Write("\r\n");

			// With no visible body, the row holds only the left child, and the row and table are
			// still closed below.
			if (foundBody)
			{
				writer.Write("\r\n\t<td");
				if (foundBody)
				{
					writer.Write(" id=\"");
					writer.Write(Controls[foundBodyIndex].ClientID);
					writer.Write("\"");
				}
				writer.Write(" valign=\"top\"");
				writer.Write(">\r\n\t<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\"");
				RenderHeight(writer);
				RenderWidth(writer);
				writer.Write(">\r\n");

				RenderHeadMinimize(writer);

				RenderBodyChild(writer);

				writer.Write("\r\n\t</table>\r\n\t</td>");
			}
			writer.Write("\r\n</tr>\r\n</table>\r\n");

			if (Height.Type==System.Web.UI.WebControls.UnitType.Percentage)
				writer.Write("\r\n</td></tr>\r\n<tr><td>\r\n");
			RenderFootChild(writer);
			if (!Width.IsEmpty)
				if (Width.Type!=UnitType.Percentage)
				{
					writer.Write("\r\n<div><img alt=\"\" src=\"");
					writer.Write(Internal_CommonImagePath);
					writer.Write("spacer.gif\"");
					RenderWidth(writer);
					writer.Write(" height=\"1px\"/></div>\r\n");
				}

			if (Height.Type==System.Web.UI.WebControls.UnitType.Percentage)
				writer.Write("\r\n</td></tr></table>\r\n");

			writer.Write("\r\n</div>\r\n");

			RenderPageScript(writer);
		}
	}
}
