/*
 * Renders a set of tabs whose switching happens in the browser rather than on the server. Render
 * first checks the children. RenderTabSetOnClient then writes one full table for each visible
 * TabSetOnClient_Tab child. In the k-th table the k-th visible tab is drawn as selected, and only
 * the selected tab's table is written without display:none, so switching tabs comes down to
 * showing one table and hiding the others. Each table's tab strip comes from RenderTopTabs,
 * RenderMidTabs and RenderBottonTabs, and Internal_Rendering is set before each child draws its
 * head or body. The selected tab's ID travels in a hidden input created in CreateChildControls,
 * and SelectedTabId reads it back after a postback.
 */
namespace Obrefen.Gardetra.WidgetsServerControls
{
	using System;
	using System.IO;
	using System.Text;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.ComponentModel;

	/// <summary>
	/// Forms a client side only set of tabs. (Not coordinated with the Server!)
	/// ID is the name of an object that will be created for this control for use by the Client Side Script. 
	/// This object will contain the same information in Javascript as this CLASS contains in ASP.Net. 
	/// Further this object will manage the operation in the Browser of these tabs.
	/// </summary>
	[
		ParseChildren(false),
		ToolboxData("<{0}:" + nameof(TabSetOnClient) + " runat=server></{0}:" + nameof(TabSetOnClient) + ">"),
		Designer(typeof(TabSetOnClientDesigner)),
		DefaultProperty("Text")
	]
	public class TabSetOnClient
		: WidgetWithSkin_Text
		, INamingContainer
		, IWidgetBottomSpacer
		, IWidgetScrollable
		, IWidgetReportItemSwitch
		, IDynamicallyResizable
	{
		/// <summary>
		/// HeadOn, HeadOff and HeadDiss are the modes set before a child tab draws its head in the
		/// middle strip row, meaning selected, ordinary and disabled. Body is set before the child
		/// draws its content in the lower part of its table.
		/// </summary>
		public enum RenderType { HeadOn, HeadOff, HeadDiss, Body }
		/// <summary>
		/// Mode that this control sets just before each child RenderControl call. Whatever value
		/// was set last stays in place until the next assignment.
		/// </summary>
		private RenderType rendering = RenderType.HeadOn;
		/// <summary>
		/// ClientID of the tab whose table is being written. RenderTabSetOnClient sets it once for
		/// each visible tab.
		/// </summary>
		private string renderingID;

		/// <summary>
		/// SelectedTabID returns the ID of the selected tab.
		/// </summary>
		[
			DefaultValue(""),
			Category("Behavior"),
			Bindable(true),
			Description("ID of the Selected Tab.")
			]
		public virtual string SelectedTabId
		{
			get
			{
				// The lookup order is: an ID already chosen this request, the hidden field's
				// value, the raw posted form value, the ID given before the control joined a page,
				// then a child marked selected. The first non-empty one is cached in
				// idSelectedLater. An empty cache is not treated as a choice unless code set it, so
				// the later sources are still consulted.
				EnsureChildControls();
				// This branch is empty on purpose. Once code has set the value, even to empty or
				// null, or once a non-empty ID is cached, no other source is looked at.
				if (idSelectedSetByCode || (idSelectedLater != null && idSelectedLater.Length > 0))
				{ }
				else if (_selectedTabTextBox.Value != null && _selectedTabTextBox.Value.Length > 0)
					idSelectedLater = _selectedTabTextBox.Value;
				else
				{
					string idSel;
					// Design mode has no live request and so no posted form to read. It is treated
					// as if nothing was posted.
					if (InDesignMode)
						idSel = string.Empty;
					else
						idSel = HttpContext.Current.Request.Form.Get(_selectedTabTextBox.Name);
					// Form.Get gives null when the field was not posted, as on a first request,
					// and this falls through to the markup and child sources.
					if (idSel != null && idSel.Length > 0)
						idSelectedLater = idSel;
					else if (idSelectedInHtml != string.Empty)
						idSelectedLater = idSelectedInHtml;
					else if (idSelectedInHtmlByChild != string.Empty)
						idSelectedLater = idSelectedInHtmlByChild;
				}
				// Can be null after code set null. RenderTabSetOnClient turns that into an empty
				// string.
				return idSelectedLater;
			}
			set
			{
				// Before the control has a Page, no child lookup is done. The value is kept in
				// idSelectedInHtml, which the getter uses only as a fallback.
				if (Page == null)
				{
					idSelectedInHtml = value;
					return;
				}
				EnsureChildControls();
				// From here on the getter stops reading the posted and markup sources, even when
				// the value set is empty.
				idSelectedSetByCode = true;
				Control target = null;
				if (value != null && value.Length > 0 && HasControls())
				{
					// Matches either the server ID or the ClientID, so both select the same tab.
					// The hidden input is also in Controls, and naming it reaches the second
					// exception below.
					for (int i = 0; i < Controls.Count; ++i)
						if (Controls[i].ClientID == value || Controls[i].ID == value)
						{
							target = Controls[i];
							break;
						}
				}
				if (target == null)
				{
					// A non-empty value that names no child throws. A null or empty value clears
					// the selection, and with no selection the first visible tab's table is shown
					// at render.
					if (value != null && value.Length > 0)
						throw new ApplicationException("TabSetOnClient (" + ClientID
							+ ") the SelectedTabId attribute must be passed the id of an existing TabSetOnClient_Tab control. Currently passed: " + value);
					idSelectedLater = value;
				}
				else
				{
					if (!(target is TabSetOnClient_Tab))
						throw new ApplicationException("TabSetOnClient (" + ClientID
							+ ") the SelectedTabId attribute must be passed the id of a TabSetOnClient_Tab control. Currently has "
							+ target.GetType() + " (" + target.ClientID + ").");
					// The ClientID is stored rather than the ID that was passed in, so the hidden
					// field and the client script hold the full client ID.
					idSelectedLater = target.ClientID;
				}
				// Keeps the hidden field in step, so the choice goes to the browser and comes back
				// on the next post.
				_selectedTabTextBox.Value = idSelectedLater;
			}
		}
		/// <summary>
		/// Cached result of SelectedTabId for this request. The setter writes it directly, and the
		/// getter fills it from the first non-empty source it finds.
		/// </summary>
		private string idSelectedLater = "";
		/// <summary>
		/// ID given to SelectedTabId while the control had no Page yet.
		/// </summary>
		private string idSelectedInHtml = "";
		// true once code has set (or cleared) the selected tab
		private bool idSelectedSetByCode = false;
		/// <summary>
		/// ClientID of the last visible child that has Internal_SelectedInHtml set.
		/// CheckParentsAndChildren fills it during Render, and it stays empty until then.
		/// </summary>
		private string idSelectedInHtmlByChild = "";
		/// <summary>
		/// Hidden input that carries the selected tab ID between browser and server. It exists only
		/// after CreateChildControls, which is why the members that touch it call
		/// EnsureChildControls first.
		/// </summary>
		private HtmlInputHidden _selectedTabTextBox;

		/// <summary>
		/// Scrollable property set for type of scroll bars in the Tab tables.
		/// </summary>
		[
			Bindable(true),
			Category("Behavior"),
			DefaultValue(ScrollType.Off),
			Description("Causes content to scroll. {Auto, On, Off} Default Off.")
		]
		public virtual ScrollType Scrollable
		{
			get
			{
				// An unset value means Off. The value is stored as the boxed enum and cast back
				// when read.
				Object attScrollable = ViewState["Scrollable"];
				if (attScrollable == null)
					return ScrollType.Off;
				return (ScrollType)attScrollable;
			}
			set
			{
				ViewState["Scrollable"] = value;
			}
		}

		/// <summary>
		/// Width property set for Width of the UserControl for calculating size of
		/// displayed items.
		/// </summary>
		[
			Bindable(true),
			Category("Appearance"),
			DefaultValue(""),
			Description("Width of the Control.")
		]
		public virtual Unit Width
		{
			get
			{
				// The unit is stored as its text and parsed back when read. For example,
				// Unit.Pixel(200) is kept as "200px", and an unset value gives Unit.Empty.
				Object attWidth = ViewState["Width"];
				return (attWidth == null) ? Unit.Empty : new Unit((string)attWidth);
			}
			set
			{
				ViewState["Width"] = value.ToString();
			}
		}

		/// <summary>
		/// Height property set for Height of the UserControl for calculating size of
		/// displayed items.
		/// </summary>
		[
			Bindable(true),
			Category("Appearance"),
			DefaultValue(0),
			Description("Minimum Height. 0=No Height.")
		]
		public virtual Unit Height
		{
			get
			{
				Object attHeight = ViewState["Height"];
				// Same text round trip as Width. Unit.Empty is skipped by both RenderHeight and
				// RenderPercentHeight.
				return (attHeight == null) ? Unit.Empty : new Unit((string)attHeight);
			}
			set
			{
				ViewState["Height"] = value.ToString();
			}
		}

		/// <summary>
		/// Rendering set to indicate HeadTab or Body.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public virtual RenderType Internal_Rendering
		{ get { return rendering; } set { rendering = value; } }

		/// <summary>
		/// RenderingID property set for ID of the TabID to render.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public virtual string Internal_RenderingID
		{
			// Reading the value forces the child controls to be created first.
			get { EnsureChildControls(); return renderingID; }
			set { renderingID = value; }
		}

		/// <summary>
		/// Internal_SelectedTabID returns the client ID of the hidden field holding the selected Tab.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public virtual string Internal_SelectedTabID
		{
			get
			{
				EnsureChildControls();
				// Returns an empty string if the hidden input is still missing after
				// EnsureChildControls.
				return (_selectedTabTextBox == null) ? "" : _selectedTabTextBox.ClientID;
			}
		}

		#region [ RETURN java code as a string ]

		/// <summary>
		/// returns what should be the javascript to return the selected tab.
		/// </summary>
		public virtual string JavaScript_getSelectedTab()
		{
			// An invisible control writes nothing, because Render returns at once, so no script is
			// handed out for it.
			if (Visible)
			{
				EnsureChildControls();
				// Returns script text, not a result. For a hidden field whose ClientID is "ts_x",
				// the text is ClientTabs.GetSelected('ts_x').
				return "ClientTabs.GetSelected('" + Internal_SelectedTabID + "')";
			}
			else
				return string.Empty;
		}

		/// <summary>
		/// returns what should be the javascript to set the tab marking.
		/// </summary>
		public virtual string Internal_setMark(string TargetID)
		{
			if (Visible)
			{
				StringBuilder all = new StringBuilder();
				// With no children the result is an empty string, not an empty call.
				if (HasControls())
				{
					all.Append("KDisplayAll(");
					int k = Controls.Count;
					for (int i = 0; i < k; i++)
						if (Controls[i] is TabSetOnClient_Tab && Controls[i].Visible)
						{
							all.Append("'");
							all.Append(Controls[i].ClientID);
							// Each argument is the tab's ClientID followed by TargetID and then
							// "_CNG". For example, tabs "ts_a" and "ts_b" with TargetID "m" give
							// KDisplayAll('ts_am_CNG','ts_bm_CNG',null);
							all.Append(TargetID);
							all.Append("_CNG',");
						}
					// The closing null argument lets every entry before it end with a comma.
					all.Append("null);");
				}
				return all.ToString();
			}
			else
				return string.Empty;
		}

		/// <summary>
		/// returns what should be the javascript to clear the tab marking.
		/// </summary>
		public virtual string Internal_clearMark(string TargetID)
		{
			if (Visible)
			{
				StringBuilder all = new StringBuilder();
				if (HasControls())
				{
					// Builds the same argument list as Internal_setMark but passes it to
					// KNoDisplayAll.
					all.Append("KNoDisplayAll(");
					int k = Controls.Count;
					for (int i = 0; i < k; i++)
						if (Controls[i] is TabSetOnClient_Tab && Controls[i].Visible)
						{
							all.Append("'");
							all.Append(Controls[i].ClientID);
							all.Append(TargetID);
							all.Append("_CNG',");
						}
					all.Append("null);");
				}
				return all.ToString();
			}
			else
				return string.Empty;
		}

		#endregion [ RETURN java code as a string ]


		/// <summary>
		/// BottomSpacer property set to set the height of the space at the bottom of Widget.
		/// </summary>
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
				Object attBottomSpacer = ViewState["BottomSpacer"];
				// An unset value gives the 10px default. A stored value is parsed back from its
				// text.
				return (attBottomSpacer == null) ? Unit.Pixel(10) : new Unit((string)attBottomSpacer);
			}
			set
			{
				ViewState["BottomSpacer"] = value.ToString();
			}
		}

		/// <summary>MarkImage is the URI for the mark image. This is the image used to indicate a change</summary>
		[
			Description("Mark Image, including Path. This is the image used to mark the tab. When this is omitted then the * is used."),
			Category("Appearance"),
			DefaultValue(""),
			Bindable(true)
		]
		public virtual string MarkImage
		{
			get
			{
				string attMarkImage = (string)ViewState["MarkImage"];
				// An unset value reads as an empty string, so length tests elsewhere never meet
				// null.
				return (attMarkImage == null) ? string.Empty : attMarkImage;
			}
			set { ViewState["MarkImage"] = value; }
		}

		/// <summary>MarkImageWidth property set to set the Width of the Mark Image.</summary>
		[
			Category("Appearance"),
			DefaultValue("0px"),
			Bindable(true),
			Description("Width of the Mark Image.")
		]
		public virtual Unit MarkImageWidth
		{
			get
			{
				Object attMarkImageWidth = ViewState["MarkImageWidth"];
				// An unset value gives Unit.Empty, and a stored value is parsed from its text.
				return (attMarkImageWidth == null) ? Unit.Empty
					: new Unit((string)attMarkImageWidth);
			}
			set
			{
				ViewState["MarkImageWidth"] = value.ToString();
			}
		}

		/// <summary>MarkImageHeight property set to set the Height of the Mark Image.</summary>
		[
			Category("Appearance"),
			DefaultValue("0px"),
			Bindable(true),
			Description("Height of the Mark Image.")
		]
		public virtual Unit MarkImageHeight
		{
			get
			{
				Object attMarkImageHeight = ViewState["MarkImageHeight"];
				// If this is empty while MarkImage is set, Render throws. Otherwise the height
				// sizes a spacer cell in the middle strip row.
				return (attMarkImageHeight == null) ? Unit.Empty
					: new Unit((string)attMarkImageHeight);
			}
			set
			{
				ViewState["MarkImageHeight"] = value.ToString();
			}
		}


		/// <summary>Attribute override called when creating the child controls.</summary>
		protected override void CreateChildControls()
		{
			// The base children are created first, and the hidden input is then added after any
			// children already present.
			base.CreateChildControls();
			_selectedTabTextBox = new HtmlInputHidden();
			// The ID is built from this control's ClientID, so each tab set gets its own hidden
			// field.
			_selectedTabTextBox.ID = ClientID + "_selTab";
			// As a child, the hidden input also sits in Controls. That is why the loops here test
			// for TabSetOnClient_Tab and why CheckParentsAndChildren accepts HtmlInputHidden.
			this.Controls.Add(_selectedTabTextBox);
		}

		/// <summary>onResizeStart is JavaScript Text run at the start of the Resize Operation.
		/// This is typically used to hide dynamically resized scrollable regions.</summary>
		[
			Description("JavaScript Text run at the start of the Resize Operation.\nThis is typically used to hide dynamically resized scrollable regions."),
			Bindable(true), Category("Javascript"), DefaultValue("")
		]
		public virtual string onResizeStart
		{
			get
			{
				string strOnResizeStart = (string)ViewState["onResizeStart"];
				return (strOnResizeStart == null) ? string.Empty : strOnResizeStart;
			}
			set
			{
				// Line breaks become spaces, so the stored script is always a single line. Setting
				// null throws here.
				ViewState["onResizeStart"] = value.Replace("\n", " ").Replace("\r", " ");
			}
		}

		/// <summary>onResizeEnd is JavaScript Text run at the end of the Resize Operation.
		/// This is typically used to set the size of and show dynamically resized scrollable regions.</summary>
		[
			Description("JavaScript Text run at the end of the Resize Operation.\nThis is typically used to set the size of and show dynamically resized scrollable regions."),
			Bindable(true), Category("Javascript"), DefaultValue("")
		]
		public virtual string onResizeEnd
		{
			get
			{
				string strOnResizeEnd = (string)ViewState["onResizeEnd"];
				return (strOnResizeEnd == null) ? string.Empty : strOnResizeEnd;
			}
			set
			{
				// Same single-line rule as onResizeStart.
				ViewState["onResizeEnd"] = value.Replace("\n", " ").Replace("\r", " ");
			}
		}

		/// <summary>JavaScriptFunctionNameCalledOnItemChange specifies that when one of the items are clicked this function
		/// is called.</summary>
		[Description("When one of the items are clicked, this function will be called with the ID of the item clicked as the argument."),
		 Bindable(true), Category("Behavior"), DefaultValue("")]
		public virtual string JavaScriptFunctionNameCalledOnItemChange
		{
			get
			{
				// Name of a browser function. It is inserted as written into the script from
				// RenderFunctionUsedOnItemChange.
				string ser = (string)ViewState["JavaScriptFunctionNameCalledOnItemChange"];
				return (ser == null) ? string.Empty : ser;
			}
			set
			{
				ViewState["JavaScriptFunctionNameCalledOnItemChange"] = value;
			}
		}


		/// <summary>Standard Render so that Width, Height and Bottom Offset are forced by
		/// this object, not the layout engine of the browser.</summary>
		protected override void Render(HtmlTextWriter expandedwriter)
		{
			// An invisible control writes nothing at all, not even its hidden input.
			if (!Visible)
				return;
			CompressionWriter writer;
			// An incoming CompressionWriter is reused. Any other writer is wrapped in one, so all
			// output below goes through a CompressionWriter.
			if (expandedwriter is CompressionWriter)
				writer = (CompressionWriter)expandedwriter;
			else
				writer = new CompressionWriter(expandedwriter);
			// Must run before RenderTabSetOnClient. It throws on wrong children or a missing
			// MarkImageHeight, and it records the child marked selected, which is the
			// SelectedTabId getter's last fallback.
			CheckParentsAndChildren();

			EnsureChildControls();           

			if (HtmlComments)
			{
				writer.Write("\r\n\r\n<!-- TabSetOnClient Start :\t ");
				writer.Write(ClientID);
				writer.Write("\r\n\t ==================== -->");
			}

			RenderTabSetOnClient(writer);

			// The hidden input is written here, once, after all tab tables. The table loop skips
			// it because it is not a tab.
			_selectedTabTextBox.RenderControl(writer);
			RenderFunctionUsedOnItemChange(writer);

			// The spacer comes after the tables and scripts, so its height adds space below the
			// whole set.
			RenderBottomSpacer(writer);

			if (HtmlComments)
			{
				writer.Write("\r\n<!-- TabSetOnClient End :  ");
				writer.Write(ClientID);
				writer.Write("\r\n\t ================== -->\r\n");
			}
		}

		/// <summary>CheckParentsAndChildren verifies that child controls meet expectations</summary>
		private void CheckParentsAndChildren()
		{
			// A mark image needs an explicit height, because RenderTabSetOnClient sizes a spacer
			// cell from MarkImageHeight.
			if (MarkImage != null && MarkImage.Length > 0)
				if (MarkImageHeight.IsEmpty)
					throw new ApplicationException("TabSetOnClient (" + ClientID
							+ ") When specifying MarkImage, the MarkImageHeight attribute must also be specified.");
			int childControlCount;
			int i;
			if (HasControls())
			{
				childControlCount = Controls.Count;
				for (i = 0; i < childControlCount; ++i)
					if (Controls[i].ClientID != null)
					{
						// Literal controls are allowed because, with ParseChildren(false), text
						// between tags in markup, such as whitespace, becomes LiteralControl
						// children.
						if (!(Controls[i] is TabSetOnClient_Tab)
							&& !(Controls[i] is HtmlInputHidden)
							&& !(Controls[i] is LiteralControl))
							throw new ApplicationException("TabSetOnClient (" + ClientID
								+ ") must have TabSetOnClient_Tab as children. Currently has "
								+ Controls[i].GetType() + " (" + Controls[i].ClientID + ").");

						// Later matches overwrite earlier ones, so the last visible tab marked as
						// selected wins.
						if (Controls[i] is TabSetOnClient_Tab && Controls[i].Visible && ((TabSetOnClient_Tab)Controls[i]).Internal_SelectedInHtml == true)
							idSelectedInHtmlByChild = Controls[i].ClientID;
					}
			}
		}

		/// <summary>RenderFunctionUsedOnItemChange renders the JavaScript that handles the OnItemSelect operation</summary>
		private void RenderFunctionUsedOnItemChange(HtmlTextWriter writer)
		{
			// A single script block is opened when any of the three names is set. The same test at
			// the end closes it.
			if (JavaScriptFunctionNameCalledOnItemChange.Length > 0 || Internal_GlobalJavaScriptFunctionNameCalledOnItemChange.Length > 0 || Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange.Length > 0)
				writer.Write("\r\n<script type=\"text/javascript\">");
			if (JavaScriptFunctionNameCalledOnItemChange.Length > 0)
			{
				// The wrapper calls the named function only if typeof reports a function, so an
				// undefined name does nothing in the browser. For example, the name "onTab" with
				// ClientID "ts1" gives function OnItemSelect_ts1(item,control){ if (typeof
				// onTab=='function') onTab(item,control,'TabSetOnClient');}
				writer.Write("\r\n\tfunction OnItemSelect_");
				writer.Write(ClientID);
				writer.Write("(item,control){ if (typeof ");
				writer.Write(JavaScriptFunctionNameCalledOnItemChange);
				writer.Write("=='function') ");
				writer.Write(JavaScriptFunctionNameCalledOnItemChange);
				writer.Write("(item,control,'TabSetOnClient');}");
			}
			if (Internal_GlobalJavaScriptFunctionNameCalledOnItemChange.Length > 0)
			{
				// Same kind of wrapper for the inherited global item-change name, prefixed with
				// gOnItemSelect_.
				writer.Write("\r\n\tfunction gOnItemSelect_");
				writer.Write(ClientID);
				writer.Write("(item,control){ if (typeof ");
				writer.Write(Internal_GlobalJavaScriptFunctionNameCalledOnItemChange);
				writer.Write("=='function') ");
				writer.Write(Internal_GlobalJavaScriptFunctionNameCalledOnItemChange);
				writer.Write("(item,control,'TabSetOnClient');}");
			}
			if (Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange.Length > 0)
			{
				// This wrapper takes no arguments and passes two empty strings in place of item
				// and control.
				writer.Write("\r\n\tfunction gOnItemSelect_sub_");
				writer.Write(ClientID);
				writer.Write("(){ if (typeof ");
				writer.Write(Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange);
				writer.Write("=='function') ");
				writer.Write(Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange);
				writer.Write("('','','TabSetOnClient');}");
			}
			if (JavaScriptFunctionNameCalledOnItemChange.Length > 0 || Internal_GlobalJavaScriptFunctionNameCalledOnItemChange.Length > 0 || Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange.Length > 0)
				writer.Write("\r\n</script>\r\n");
		}

		/// <summary>RenderBottomSpacer renders the BottomSpacer as an image of
		/// specified height but the width of the table.</summary>
		private void RenderBottomSpacer(HtmlTextWriter writer)
		{
			// A BottomSpacer that is empty or zero writes no spacer. With the default, the image
			// is 10px high.
			if (!BottomSpacer.IsEmpty && BottomSpacer.Value > 0)
			{
				if (HtmlComments)
					writer.Write("\r\n<!-- Bottom Spacer -->");
				writer.Write("\r\n<div><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				// The image is 1px wide inside a div, so only its height takes up space.
				writer.Write("spacer.gif\" width=\"1px\" height=\"");
				writer.Write(BottomSpacer);
				writer.Write("\"/></div>\r\n");
			}
			else
				if (HtmlComments)
					writer.Write("\r\n<!-- No Bottom Spacer -->\r\n");
		}

		#region [ Render Sizing ]
		/// <summary>RenderWidth is used to render HTML for the Widget Width when
		/// it is expected to be in pixels.</summary>
		private void RenderWidth(HtmlTextWriter writer)
		{
			// Writes any non-empty Width as a width attribute, whether in pixels or percent.
			if (!Width.IsEmpty)
			{
				writer.Write(" width=\"");
				writer.Write(Width);
				writer.Write("\"");
			}
		}

		/// <summary>RenderPercentWidth is used to render HTML for the Widget Width when
		/// it is expected to be in percent.</summary>
		private void RenderPercentWidth(HtmlTextWriter writer)
		{
			// Writes only percentage widths. For example, "50%" gives width="50%", while "300px"
			// writes nothing.
			if (!Width.IsEmpty && Width.Type == UnitType.Percentage)
			{
				writer.Write(" width=\"");
				writer.Write(Width);
				writer.Write("\"");
			}
		}

		/// <summary>RenderHeight is used to render HTML for the Widget Height when
		/// it is expected to be in pixels</summary>
		private void RenderHeight(HtmlTextWriter writer)
		{
			// Writes any non-empty Height as a height attribute.
			if (!Height.IsEmpty)
			{
				writer.Write(" height=\"");
				writer.Write(Height);
				writer.Write("\"");
			}
		}

		/// <summary>RenderPercentHeight is used to render HTML for the Widget Height when
		/// it is expected to be in percent.</summary>
		private void RenderPercentHeight(HtmlTextWriter writer)
		{
			// Writes only percentage heights. This is the form RenderTabSetOnClient puts on each
			// tab table.
			if (!Height.IsEmpty && Height.Type == UnitType.Percentage)
			{
				writer.Write(" height=\"");
				writer.Write(Height);
				writer.Write("\"");
			}
		}

		/// <summary>RenderTopTabs with indicated table containing inner Head Tabs </summary>
		private void RenderTopTabs(HtmlTextWriter writer, int selNumber)
		{
			// prev is the Controls index of the last visible tab, not its position. n counts the
			// visible tabs handled so far, so tab n is selected when n == selNumber and comes
			// right after the selected tab when n == selNumber + 1.
			int prev = 0;   // Previous Tab in the list
			int n = 0;      // Current Tab in the list

			// Each visible tab adds a separator cell and a 76px tab cell to the top row. The
			// separator is 10px wide for the left cap and 16px wide between tabs, and every
			// top-row spacer is 5px high.
			if (HasControls())
			{
				int controlCount = Controls.Count;

				for (int cont = 0; cont < controlCount; ++cont)
				{
					if (Controls[cont] is TabSetOnClient_Tab && Controls[cont].Visible)
					{
						// The first tab gets a left cap instead of a separator. Disabled is tested
						// before selected, so a disabled tab is never drawn as selected.
						if (n == 0)
						{
							// First Tab
							if (!((TabSetOnClient_Tab)Controls[cont]).Enabled)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsLdissT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"10px\" height=\"5px\"/></td>\r\n\t\t\t<td class=\"TabsDissT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"5px\"/></td>\r\n");
							}
							else if (n == selNumber)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsLonT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"10px\" height=\"5px\"/></td>\r\n\t\t\t<td class=\"TabsOnT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"5px\"/></td>\r\n");
							}
							else
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsLoffT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"10px\" height=\"5px\"/></td>\r\n\t\t\t<td class=\"TabsOffT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"5px\"/></td>\r\n");
							}
						}
						else if (!((TabSetOnClient_Tab)Controls[prev]).Enabled && !((TabSetOnClient_Tab)Controls[cont]).Enabled)
						{
							// Class names give the previous tab's state and then the current
							// one's: Diss for disabled, On for selected, Off otherwise, with T for
							// the top row. TabsDissDissT, for example, joins two disabled tabs.
							writer.Write("\r\n\t\t\t<td class=\"TabsDissDissT\"><img alt=\"\" src=\"");
							writer.Write(Internal_CommonImagePath);
							writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n\t\t\t<td class=\"TabsDissT\"><img alt=\"\" src=\"");
							writer.Write(Internal_CommonImagePath);
							writer.Write("spacer.gif\" width=\"76px\" height=\"5px\"/></td>\r\n");
						}
						else if (!((TabSetOnClient_Tab)Controls[prev]).Enabled && n == selNumber)
						{
							// Previous tab disabled, current tab selected.
							writer.Write("\r\n\t\t\t<td class=\"TabsDissOnT\"><img alt=\"\" src=\"");
							writer.Write(Internal_CommonImagePath);
							writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n\t\t\t<td class=\"TabsOnT\"><img alt=\"\" src=\"");
							writer.Write(Internal_CommonImagePath);
							writer.Write("spacer.gif\" width=\"76px\" height=\"5px\"/></td>\r\n");
						}
						else if (!((TabSetOnClient_Tab)Controls[prev]).Enabled)
						{
							// Previous tab disabled, current tab enabled and not selected.
							writer.Write("\r\n\t\t\t<td class=\"TabsDissOffT\"><img alt=\"\" src=\"");
							writer.Write(Internal_CommonImagePath);
							writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n\t\t\t<td class=\"TabsOffT\"><img alt=\"\" src=\"");
							writer.Write(Internal_CommonImagePath);
							writer.Write("spacer.gif\" width=\"76px\" height=\"5px\"/></td>\r\n");
						}
						else if (n == selNumber + 1 && !((TabSetOnClient_Tab)Controls[cont]).Enabled)
						{
							// Previous tab selected, current tab disabled.
							writer.Write("\r\n\t\t\t<td class=\"TabsOnDissT\"><img alt=\"\" src=\"");
							writer.Write(Internal_CommonImagePath);
							writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n\t\t\t<td class=\"TabsDissT\"><img alt=\"\" src=\"");
							writer.Write(Internal_CommonImagePath);
							writer.Write("spacer.gif\" width=\"76px\" height=\"5px\"/></td>\r\n");
						}
						else
						{
							if (n == selNumber + 1 && n == selNumber)
								throw new ApplicationException("TabSetOnClient_Tab (" + Controls[cont].ClientID
									+ ") cannot be selected as the Previous Tab is also selected.");
							// Trace with three enabled tabs and selNumber 1: tab 0 gives
							// TabsLoffT, tab 1 gives TabsOffOnT, and tab 2 (n is 2, which equals
							// selNumber + 1) gives TabsOnOffT. The right cap is TabsRoffT, because
							// n ends at 3 and that is not selNumber + 1.
							if (n == selNumber + 1)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsOnOffT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n\t\t\t<td class=\"TabsOffT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"5px\"/></td>\r\n");
							}
							else if (!((TabSetOnClient_Tab)Controls[cont]).Enabled)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsOffDissT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n\t\t\t<td class=\"TabsDissT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"5px\"/></td>\r\n");
							}
							else if (n == selNumber)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsOffOnT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n\t\t\t<td class=\"TabsOnT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"5px\"/></td>\r\n");
							}
							else
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsOffOffT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n\t\t\t<td class=\"TabsOffT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"5px\"/></td>\r\n");
							}
						}
						// prev and n move only for visible tabs, so hidden tabs and other children
						// leave no gap in the strip.
						prev = cont;
						++n;
					}
				}
				// The right cap depends on the last visible tab. A disabled tab is checked first.
				// Next comes the case where that tab is the selected one, which after the loop
				// means n == selNumber + 1.
				if (n > 0)
				{
					if (!((TabSetOnClient_Tab)Controls[prev]).Enabled)
					{
						writer.Write("\r\n\t\t\t<td class=\"TabsRdissT\"><img alt=\"\" src=\"");
						writer.Write(Internal_CommonImagePath);
						writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n");
					}
					else if (n == selNumber + 1)
					{
						writer.Write("\r\n\t\t\t<td class=\"TabsRonT\"><img alt=\"\" src=\"");
						writer.Write(Internal_CommonImagePath);
						writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n");
					}
					else
					{
						writer.Write("\r\n\t\t\t<td class=\"TabsRoffT\"><img alt=\"\" src=\"");
						writer.Write(Internal_CommonImagePath);
						writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n");
					}
				}
			}
		}

		/// <summary>RenderMidTabs with indicated Index containing middle area of tabs</summary>
		private void RenderMidTabs(HtmlTextWriter writer, int selNumber)
		{
			// Follows the same prev and n walk and the same case order as RenderTopTabs, with an M
			// suffix. Here each separator is followed by the child's own head, which it renders
			// after Internal_Rendering is set to the matching head mode.
			int prev = 0;   // Previous Tab in the list
			int n = 0;      // Current Tab in the list

			// If the Controls collection has something to render...
			if (HasControls())
			{
				int controlCount = Controls.Count;

				for (int cont = 0; cont < controlCount; ++cont)
				{
					if (Controls[cont] is TabSetOnClient_Tab && Controls[cont].Visible)
					{
						if (n == 0)
						{
							// First Tab
							if (!((TabSetOnClient_Tab)Controls[cont]).Enabled)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsLdissM\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"10px\" height=\"5px\"/></td>\r\n");
								// A disabled first tab draws as HeadDiss even when it sits at the
								// selected position.
								Internal_Rendering = RenderType.HeadDiss;
								Controls[cont].RenderControl(writer);
							}
							else if (n == selNumber)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsLonM\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"10px\" height=\"5px\"/></td>\r\n");
								Internal_Rendering = RenderType.HeadOn;
								Controls[cont].RenderControl(writer);
							}
							else
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsLoffM\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"10px\" height=\"5px\"/></td>\r\n");
								Internal_Rendering = RenderType.HeadOff;
								Controls[cont].RenderControl(writer);
							}
						}
						else if (!((TabSetOnClient_Tab)Controls[prev]).Enabled && !((TabSetOnClient_Tab)Controls[cont]).Enabled)
						{
							writer.Write("\r\n\t\t\t<td class=\"TabsDissDissM\"><img alt=\"\" src=\"");
							writer.Write(Internal_CommonImagePath);
							writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n");
							Internal_Rendering = RenderType.HeadDiss;
							Controls[cont].RenderControl(writer);
						}
						else if (!((TabSetOnClient_Tab)Controls[prev]).Enabled && n == selNumber)
						{
							writer.Write("\r\n\t\t\t<td class=\"TabsDissOnM\"><img alt=\"\" src=\"");
							writer.Write(Internal_CommonImagePath);
							writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n");
							// This tab is selected and comes after a disabled one, so only the
							// separator class changes.
							Internal_Rendering = RenderType.HeadOn;
							Controls[cont].RenderControl(writer);
						}
						else if (!((TabSetOnClient_Tab)Controls[prev]).Enabled)
						{
							writer.Write("\r\n\t\t\t<td class=\"TabsDissOffM\"><img alt=\"\" src=\"");
							writer.Write(Internal_CommonImagePath);
							writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n");
							Internal_Rendering = RenderType.HeadOff;
							Controls[cont].RenderControl(writer);
						}
						else if (n == selNumber + 1 && !((TabSetOnClient_Tab)Controls[cont]).Enabled)
						{
							writer.Write("\r\n\t\t\t<td class=\"TabsOnDissM\"><img alt=\"\" src=\"");
							writer.Write(Internal_CommonImagePath);
							writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n");
							// This tab is disabled and comes right after the selected one.
							Internal_Rendering = RenderType.HeadDiss;
							Controls[cont].RenderControl(writer);
						}
						else
						{
							if (n == selNumber + 1 && n == selNumber)
								throw new ApplicationException("TabSetOnClient_Tab (" + Controls[cont].ClientID
									+ ") cannot be selected as the Previous Tab is also selected.");
							if (n == selNumber + 1)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsOnOffM\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n");
								// The tab right after the selected one gets an ordinary head.
								Internal_Rendering = RenderType.HeadOff;
								Controls[cont].RenderControl(writer);
							}
							else if (!((TabSetOnClient_Tab)Controls[cont]).Enabled)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsOffDissM\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n");
								Internal_Rendering = RenderType.HeadDiss;
								Controls[cont].RenderControl(writer);
							}
							else if (n == selNumber)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsOffOnM\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n");
								Internal_Rendering = RenderType.HeadOn;
								Controls[cont].RenderControl(writer);
							}
							else
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsOffOffM\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n");
								Internal_Rendering = RenderType.HeadOff;
								Controls[cont].RenderControl(writer);
							}
						}
						prev = cont;
						++n;
					}
				}
				// Last Tab
				if (n > 0)
				{
					// The right cap has no tab cell. It shows as selected only if the last visible
					// tab is both enabled and the selected one.
					if (!((TabSetOnClient_Tab)Controls[prev]).Enabled)
					{
						writer.Write("\r\n\t\t\t<td class=\"TabsRdissM\"><img alt=\"\" src=\"");
						writer.Write(Internal_CommonImagePath);
						writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n");
					}
					else if (n == selNumber + 1)
					{
						writer.Write("\r\n\t\t\t<td class=\"TabsRonM\"><img alt=\"\" src=\"");
						writer.Write(Internal_CommonImagePath);
						writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n");
					}
					else
					{
						writer.Write("\r\n\t\t\t<td class=\"TabsRoffM\"><img alt=\"\" src=\"");
						writer.Write(Internal_CommonImagePath);
						writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n");
					}
				}
			}
		}

		/// <summary>RenderBottonTabs with indicated Index containing bottom area of tabs</summary>
		private void RenderBottonTabs(HtmlTextWriter writer, int selNumber)
		{
			// Mirrors RenderTopTabs for the bottom row: same cases in the same order, with class
			// suffix B and 10px-high spacers instead of 5px.
			int prev = 0;
			int n = 0;// This tab in the list

			if (HasControls())
			{
				int controlCount = Controls.Count;

				for (int cont = 0; cont < controlCount; ++cont)
				{
					if (Controls[cont] is TabSetOnClient_Tab && Controls[cont].Visible)
					{
						if (n == 0)
						{
							// First Tab
							if (!((TabSetOnClient_Tab)Controls[cont]).Enabled)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsLdissB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"10px\" height=\"10px\"/></td>\r\n\t\t\t<td class=\"TabsDissB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"10px\"/></td>\r\n");
							}
							else if (n == selNumber)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsLonB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"10px\" height=\"10px\"/></td>\r\n\t\t\t<td class=\"TabsOnB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"10px\"/></td>\r\n");
							}
							else
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsLoffB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"10px\" height=\"10px\"/></td>\r\n\t\t\t<td class=\"TabsOffB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"10px\"/></td>\r\n");
							}
						}
						else if (!((TabSetOnClient_Tab)Controls[prev]).Enabled && !((TabSetOnClient_Tab)Controls[cont]).Enabled)
						{
							writer.Write("\r\n\t\t\t<td class=\"TabsDissDissB\"><img alt=\"\" src=\"");
							writer.Write(Internal_CommonImagePath);
							writer.Write("spacer.gif\" width=\"16px\" height=\"10px\"/></td>\r\n\t\t\t<td class=\"TabsDissB\"><img alt=\"\" src=\"");
							writer.Write(Internal_CommonImagePath);
							writer.Write("spacer.gif\" width=\"76px\" height=\"10px\"/></td>\r\n");
						}
						else if (!((TabSetOnClient_Tab)Controls[prev]).Enabled && n == selNumber)
						{
							writer.Write("\r\n\t\t\t<td class=\"TabsDissOnB\"><img alt=\"\" src=\"");
							writer.Write(Internal_CommonImagePath);
							writer.Write("spacer.gif\" width=\"16px\" height=\"10px\"/></td>\r\n\t\t\t<td class=\"TabsOnB\"><img alt=\"\" src=\"");
							writer.Write(Internal_CommonImagePath);
							writer.Write("spacer.gif\" width=\"76px\" height=\"10px\"/></td>\r\n");
						}
						else if (!((TabSetOnClient_Tab)Controls[prev]).Enabled)
						{
							writer.Write("\r\n\t\t\t<td class=\"TabsDissOffB\"><img alt=\"\" src=\"");
							writer.Write(Internal_CommonImagePath);
							writer.Write("spacer.gif\" width=\"16px\" height=\"10px\"/></td>\r\n\t\t\t<td class=\"TabsOffB\"><img alt=\"\" src=\"");
							writer.Write(Internal_CommonImagePath);
							writer.Write("spacer.gif\" width=\"76px\" height=\"10px\"/></td>\r\n");
						}
						else if (n == selNumber + 1 && !((TabSetOnClient_Tab)Controls[cont]).Enabled)
						{
							writer.Write("\r\n\t\t\t<td class=\"TabsOnDissB\"><img alt=\"\" src=\"");
							writer.Write(Internal_CommonImagePath);
							writer.Write("spacer.gif\" width=\"16px\" height=\"10px\"/></td>\r\n\t\t\t<td class=\"TabsDissB\"><img alt=\"\" src=\"");
							writer.Write(Internal_CommonImagePath);
							writer.Write("spacer.gif\" width=\"76px\" height=\"10px\"/></td>\r\n");
						}
						else
						{
							if (n == selNumber + 1 && n == selNumber)
								throw new ApplicationException("TabSetOnClient_Tab (" + Controls[cont].ClientID
									+ ") cannot be selected as the Previous Tab is also selected.");
							if (n == selNumber + 1)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsOnOffB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"16px\" height=\"10px\"/></td>\r\n\t\t\t<td class=\"TabsOffB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"10px\"/></td>\r\n");
							}
							else if (!((TabSetOnClient_Tab)Controls[cont]).Enabled)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsOffDissB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"16px\" height=\"10px\"/></td>\r\n\t\t\t<td class=\"TabsDissB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"10px\"/></td>\r\n");
							}
							else if (n == selNumber)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsOffOnB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"16px\" height=\"10px\"/></td>\r\n\t\t\t<td class=\"TabsOnB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"10px\"/></td>\r\n");
							}
							else
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsOffOffB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"16px\" height=\"10px\"/></td>\r\n\t\t\t<td class=\"TabsOffB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"10px\"/></td>\r\n");
							}
						}
						prev = cont;
						++n;
					}
				}
				if (n > 0)
				{
					// Right cap for the bottom row, chosen the same way as in the top and middle
					// rows.
					if (!((TabSetOnClient_Tab)Controls[prev]).Enabled)
					{
						writer.Write("\r\n\t\t\t<td class=\"TabsRdissB\"><img alt=\"\" src=\"");
						writer.Write(Internal_CommonImagePath);
						writer.Write("spacer.gif\" width=\"16px\" height=\"10px\"/></td>\r\n");
					}
					else if (n == selNumber + 1)
					{
						writer.Write("\r\n\t\t\t<td class=\"TabsRonB\"><img alt=\"\" src=\"");
						writer.Write(Internal_CommonImagePath);
						writer.Write("spacer.gif\" width=\"16px\" height=\"10px\"/></td>\r\n");
					}
					else
					{
						writer.Write("\r\n\t\t\t<td class=\"TabsRoffB\"><img alt=\"\" src=\"");
						writer.Write(Internal_CommonImagePath);
						writer.Write("spacer.gif\" width=\"16px\" height=\"10px\"/></td>\r\n");
					}
				}
			}
		}

		/// <summary>
		/// RenderTabIndent outputs the width for the left corner column.
		/// </summary>
		/// <param name="writer"></param>
		private void RenderTabIndent(HtmlTextWriter writer)
		{
			// Used for the left-edge cells and for their spacer images alike, so both get the
			// InternalSettings_TabSetLeftIndent width.
			writer.Write(" width=\"");
			writer.Write(InternalSettings_TabSetLeftIndent);
			writer.Write("\"");
		}

		/// <summary>RenderScrollStart for given tab index</summary>
		private void RenderScrollStart(HtmlTextWriter writer, int i)
		{ DynamicResizing.RenderScrollStart(this, Controls[i].ClientID, writer, string.Empty); }

		/// <summary>RenderScrollEnd</summary>
		private void RenderScrollEnd(HtmlTextWriter writer)
		{ DynamicResizing.RenderScrollEnd(this, writer); }

		/// <summary>RenderScrollAdjustmentJavascript</summary>
		private void RenderScrollAdjustmentJavascript(HtmlTextWriter writer, int i)
		{ DynamicResizing.RenderScrollAdjustmentJavascript(this, Controls[i].ClientID, writer); }

		/// <summary>Internal Method. Renders the HtmlTextWriter HTML Output part for this control.</summary>
		private void RenderTabSetOnClient(HtmlTextWriter writer)
		{
			// Counts the visible tabs written so far. It is passed as selNumber, so table k draws
			// tab k as selected, and it marks the first table when no tab is selected.
			int ErrCnt = 0;
			// A null from SelectedTabId, after code has set null, is treated as no selection.
			string selectedID = SelectedTabId ?? string.Empty;
			// The count includes the hidden input and any literals, but only visible tab children
			// produce output.
			int controlCount = Controls.Count;
			for (int cont = 0; cont < controlCount; ++cont)
			{
				// First render the Body of actual control
				if (Controls[cont] is TabSetOnClient_Tab && Controls[cont].Visible)
				{
					// Internal_Rendering and Internal_RenderingID are reset for each tab before
					// any of its markup is written. The strip and body calls below change
					// Internal_Rendering again.
					Internal_Rendering = RenderType.HeadOn;
					Internal_RenderingID = Controls[cont].ClientID;
					// The table is shown when its tab matches the selected ID by ID or ClientID,
					// or when no ID is set and this is the first visible tab. Every other table
					// starts hidden, so a non-empty ID that matches no visible tab leaves all
					// tables hidden.
					if (selectedID == Controls[cont].ID || selectedID == Controls[cont].ClientID || (ErrCnt == 0 && selectedID.Length < 1))
					{
						// The table id is the tab's ClientID plus "_BOX", and only percentage
						// sizes are written on it.
						writer.Write("\r\n\t<table id=\"" + Controls[cont].ClientID + "_BOX\"");
						RenderPercentWidth(writer);
						RenderPercentHeight(writer);
						writer.Write(" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r\n");
					}
					else
					{
						writer.Write("\r\n\t<table id=\"" + Controls[cont].ClientID + "_BOX\"");
						RenderPercentWidth(writer);
						RenderPercentHeight(writer);
						writer.Write(" border=\"0\" cellspacing=\"0\" cellpadding=\"0\" style=\"display:none;\">\r\n");
					}
					// First outer row: a left corner cell, the nested strip table, and a 7px right
					// cell.
					writer.Write(@"
	<tr>
		<td class=""TabsLT""");
					RenderTabIndent(writer);
					writer.Write("><img alt=\"\" src=\"");
					writer.Write(Internal_CommonImagePath);
					writer.Write("spacer.gif\"");
					RenderTabIndent(writer);
					writer.Write(" height=\"10px\"/></td>\r\n\t\t<td class=\"TabsCT\" valign=\"top\">\r\n");
					if (HtmlComments)
						writer.Write("\r\n\t\t<!-- Tabs Table Start -->\r\n");
					writer.Write(@"
		<table border=""0"" cellpadding=""0"" cellspacing=""0"">
		<tr>
");
					// ErrCnt is this tab's position, so the strip drawn in this table marks this
					// tab as selected.
					RenderTopTabs(writer, ErrCnt);
					writer.Write(@"
		</tr>

		<tr>
");
					RenderMidTabs(writer, ErrCnt);
					// Adds a spacer cell at the end of the middle row, as tall as MarkImageHeight.
					// Render has already thrown if MarkImage is set without a height.
					if (MarkImage != null && MarkImage.Length > 0)
					{
						if (!MarkImageHeight.IsEmpty)
						{
							// Spacer cell sized to the mark image height
							writer.Write("\r\n\t\t<td><img alt=\"\" src=\"");
							writer.Write(Internal_CommonImagePath);
							writer.Write("spacer.gif\" width=\"1px\" height=\"");
							writer.Write(MarkImageHeight);
							writer.Write("\"/></td>");
						}
					}

					writer.Write(@"
		</tr>

		<tr>
");
					RenderBottonTabs(writer, ErrCnt);
					writer.Write(@"
		</tr>
		</table>
");

					if (HtmlComments)
						writer.Write("\r\n\t\t<!-- Tabs Table End -->\r\n");
					writer.Write(@"
		</td>
		<td class=""TabsRT"" width=""7px""><img alt="""" src=""");
					writer.Write(Internal_CommonImagePath);
					writer.Write(@"spacer.gif"" width=""7px"" height=""10px""/></td>
	</tr>
	<tr>
		<td class=""TabsLM""><img alt="""" src=""");
					writer.Write(Internal_CommonImagePath);
					writer.Write("spacer.gif\"");
					RenderTabIndent(writer);
					writer.Write(" height=\"7px\"/></td>\r\n");
					// The second outer row holds the tab body between the scroll helpers, which
					// are keyed by the tab's ClientID. cont is the Controls index, not the visible
					// position.
					RenderScrollStart(writer, cont);
					// Body mode is set last for this tab, after its head has drawn in the middle
					// strip.
					Internal_Rendering = RenderType.Body;
					Controls[cont].RenderControl(writer);
					RenderScrollEnd(writer);
					writer.Write(@"
		<td class=""TabsRM""><img alt="""" src=""");
					writer.Write(Internal_CommonImagePath);
					writer.Write(@"spacer.gif"" width=""7px"" height=""7px""/></td>
	</tr>
	<tr>
		<td class=""TabsLB""><img alt="""" src=""");
					writer.Write(Internal_CommonImagePath);
					writer.Write("spacer.gif\"");
					RenderTabIndent(writer);
					writer.Write(" height=\"7px\"/></td>\r\n");
					// Third outer row: bottom corner and edge cells that close the frame around
					// the body.
					writer.Write("\t\t<td class=\"TabsCB\"><img alt=\"\" src=\"");
					writer.Write(Internal_CommonImagePath);
					writer.Write("spacer.gif\" width=\"7px\" height=\"7px\"/></td>");
					writer.Write(@"
		<td class=""TabsRB""><img alt="""" src=""");
					writer.Write(Internal_CommonImagePath);
					writer.Write(@"spacer.gif"" width=""7px"" height=""7px""/></td>
	</tr>
	</table>
");
					// The resizing script for this tab's scroll region follows its closed table.
					RenderScrollAdjustmentJavascript(writer, cont);
					// Incremented only for visible tabs, and only after the table is complete.
					++ErrCnt;
				}
			}
		}
		#endregion [ Render Sizing ]
	}
}
