using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.ComponentModel;	
using System.ComponentModel.Design;

namespace Obrefen.Gardetra.WidgetsServerControls {

	/// <summary>
	/// Class to generate a Styled Button on the Page.
	/// See Properties for complete description of the format of the generated controls.
	///
	/// To generate a Web page with a Styled Button, place the following directive at the top of your Web page :
	/// 
	///    <%@ Register TagPrefix="gardetra" Namespace="Obrefen.Gardetra.WidgetsServerControls" Assembly="WidgetsServerControls" %>
	///
	/// then place the Styled Button on your page like this:
	///
	///    <gardetra:StyledButton runat="server">OK</gardetra:StyledButton>
	///
	/// The image, javascript, and CSS directories need to be added to your project.
	///		
	/// </summary>
	///
	[
	ToolboxData("<{0}:StyledButton runat=server></{0}:StyledButton>"),
	DefaultProperty("Text"), 
	DefaultEvent("Click"),
	ParseChildren(false)
	]

	public class StyledButton: WidgetWithSkin_TextButton,
		IWidgetEnableByJavaScript, IWidgetTextChangeByJavaScript, IWidgetHideByJavaScript, IWidgetFocusByJavaScript 
	{
		/// <summary>
		/// checkedChildren makes the child scan run only once. indexMenu is meaningful only while
		/// foundMenu is true.
		/// </summary>
		private bool checkedChildren = false;
		private bool foundMenu = false;
		private int indexMenu = 0;

		/// <summary>
		/// Constructor
		/// </summary>
		public StyledButton(): base() {}

		public StyledButton(String text) {
			Text = text; 
		}

		/// <summary>
		/// Action is set explicitly, so the menu-dependent default does not apply to URL buttons.
		/// </summary>
		public StyledButton(String text, String navigateUrl) : base () {
			Text = text;
			Action = ButtonAction.URL;
			NavigateUrl = navigateUrl;
		}

		public StyledButton(String text, String navigateUrl, String target) : base () {
			Text = text;
			Action = ButtonAction.URL;
			NavigateUrl = navigateUrl;
			Target = target;
		}

		/// <summary>
		/// Property to get or set Action to Perform, causing a post back to the Server.
		/// This overrides the inherited Action.
		/// </summary>
		[Category("Behavior"), 
		Description("Action to Perform. {None, Event, URL, JavaScript, FileDownload, Refresh}. The default is Event when there is no menu. For menus it is None."), 
		DefaultValue(ButtonAction.None), 
		Bindable(true)]
		public override ButtonAction Action {
			// An explicit Action always wins. Without one, a visible menu child makes the default
			// None, so a click opens the menu instead of posting back. With no menu the default is
			// Event.
			get {
				object o = ViewState["Action"];
				if (o != null) return (ButtonAction) o;
				CheckParentsAndChildren();
				if (foundMenu) return ButtonAction.None;
				return ButtonAction.Event;
			}
			set {
				ViewState["Action"] = value;
			}
		}

		/// <summary>
		/// Property to get or set Type for a button.  
		/// {Standard, StandardSmall, Extended, ExtendedSmall, Window, System, Icon, IconBoxed, Custom, Phantom}
		/// </summary>
		[
		Category("Appearance"), 
		Description("Type of button. {Standard, StandardSmall, Extended, ExtendedSmall, Window, System, Icon, IconBoxed, Custom, Phantom}"), 
		DefaultValue(ButtonType.Standard), 
		Bindable(true)
		]
		public virtual ButtonType Type {

			get {
				object o = ViewState["Type"];
				// An explicit Type always wins. Otherwise the icon image is tested before the
				// extended image. Because TypeExtendedImage falls back to TypeIconImage, choosing
				// only an icon image yields Icon rather than Extended.
				ButtonType Type = o == null ? ButtonType.Standard : (ButtonType) o;
				if (o != null) {
					Type = (ButtonType) o;
				}
				else {
					Type = ButtonType.Standard;
					if (TypeIconImage != ButtonTypeIconImage.Default  &&  TypeIconImage != ButtonTypeIconImage.Mnu) Type = ButtonType.Icon;
					else if (TypeExtendedImage != ButtonTypeExtendedImage.Default  &&  TypeExtendedImage != ButtonTypeExtendedImage.Mnu) Type = ButtonType.Extended;
				}
				return Type;
			}

			set {
				ViewState["Type"] = value;
			}
		}

		
		/// <summary>
		/// Property to get or set which image to show on extended buttons (ignored on other button types).
		/// Note if an icon image is selected and no extended image is selected, the icon image will be used for the extended image.
		/// </summary>
		[
		Category("Appearance"), 
		DefaultValue(ButtonTypeExtendedImage.Default), 
		Bindable(true), 
		Description("Type of Image for Extended Buttons {Default, ... }\nOnly applies to Extended Buttons.")
		]
		public virtual ButtonTypeExtendedImage TypeExtendedImage {
			get {
				object o = ViewState["TypeExtendedImage"];
				if (o != null) return (ButtonTypeExtendedImage) o;
				// An enum cast keeps the numeric value, so ButtonTypeExtendedImage and
				// ButtonTypeIconImage must list the same image under the same value. If they drift
				// apart, an icon choice maps to a different extended image.
				if (TypeIconImage != ButtonTypeIconImage.Mnu  &&  TypeIconImage != ButtonTypeIconImage.Default) return (ButtonTypeExtendedImage) TypeIconImage;
				if (foundMenu) return ButtonTypeExtendedImage.Mnu;
				return ButtonTypeExtendedImage.Default;
			}
			set {
				ViewState["TypeExtendedImage"] = value;
			}
		}

		/// <summary>
		/// Property to get or set which image to show on standard buttons and on Iconic buttons.
		/// </summary>
		[
		Category("Appearance"), 
		DefaultValue(ButtonTypeIconImage.Default), 
		Bindable(true),
		Description("Type of Image for Icon Buttons {Default, ... }\nOnly applies to Standard, StandardSmall, Icon & IconBoxed Buttons.")
		]
		public virtual ButtonTypeIconImage TypeIconImage {
			get {
				object o = ViewState["TypeIconImage"];
				if (o != null) return (ButtonTypeIconImage) o;
				if (foundMenu) return ButtonTypeIconImage.Mnu;
				return ButtonTypeIconImage.Default;
			}
			set {
				ViewState["TypeIconImage"] = value;
			}
		}

		/// <summary>
		/// Property to get or set Text Horizontal Alignment.  {Left, Center, Right}
		/// This applies to standard buttons as extended buttons have fixed alignment, left icon centered, right text left justified.
		/// This is a translatable property.
		/// </summary>
		[Category("Appearance"), 
		DefaultValue(ButtonAlign.Center), 
		Bindable(true),
		Description("Text Horizontal Alignment. {Left, Center, Right}\nOnly applies to Standard Buttons.")
		]
		public virtual ButtonAlign Align {
			get {
				object o = ViewState["Align"];
				return o == null ? ButtonAlign.Center : (ButtonAlign) o;
			}
			set {
				ViewState["Align"] = value;
			}
		}


		/// <summary>
		/// Property to get or set Text Vertical Alignment.  {Top, Middle, Bottom}
		/// This is a translatable property.
		/// </summary>
		[Category("Appearance"), 
		DefaultValue(ButtonVAlign.Middle), 
		Bindable(true),
		Description("Text Vertical Alignment. {Top, Middle, Bottom}")
		]
		public virtual ButtonVAlign VAlign {
			get {
				object o = ViewState["VAlign"];
				return o == null ? ButtonVAlign.Middle : (ButtonVAlign) o;
			}
			set {
				ViewState["VAlign"] = value;
			}
		}
		
		
		/// <summary>
		/// Property to get or set Text Position Relative to Widget.  {RightOfButton, LeftOfButton}
		/// </summary>
		[
		Category("Appearance"), 
		DefaultValue(ButtonTextPosition.RightOfButton), 
		Bindable(true),
		Description("Text Position Relative to Button. {RightOfButton, LeftOfButton}\nOnly applies to buttons of type Extended, ExtendedSmall, Window, Icon, Custom.")
		]
		public virtual ButtonTextPosition TextPosition {
			get {
				object o = ViewState["TextPosition"];
				return o == null ? ButtonTextPosition.RightOfButton : (ButtonTextPosition) o;
			}
			set {
				ViewState["TextPosition"] = value;
			}
		}
		

		/// <summary>
		/// Property to get or set Text Size.  {Auto, Large, Small}
		/// </summary>
		[
		Category("Appearance"), 
		DefaultValue(ButtonTextSizeType.Auto), 
		Bindable(true),
		Description("Text Size. {Auto, Large, Small}\nOnly applies to buttons of type Extended, ExtendedSmall, Window, Icon, IconBoxed, Custom.")
		]
		public virtual ButtonTextSizeType TextSize {
			get {
				object o = ViewState["TextSize"];
				return o == null ? ButtonTextSizeType.Auto : (ButtonTextSizeType) o;
			}
			set {
				ViewState["TextSize"] = value;
			}
		}


		/// <summary>
		/// Property to get or set Importance.  This is a visual difference.
		/// {Standard, Default, Reduced}
		/// </summary>
		[
		Category("Appearance"), 
		DefaultValue(ButtonImportance.Standard), 
		Bindable(true),
		Description("Importance of button. {Standard, Default, Reduced}\nDefault applies to Standard Buttons. Reduced applies to Icon Boxed Buttons Only")
		]
		public virtual ButtonImportance Importance {
			get {
				object o = ViewState["Importance"];
				return o == null ? ButtonImportance.Standard : (ButtonImportance) o;
			}
			set {
				ViewState["Importance"] = value;
			}
		}


		/// <summary>
		/// Property to get or set Width as specified on page.
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue("0px"), 
		Bindable(true),
		Description("Minimum Width. 0=Use Default. (Standard=74, Small=53)\nOnly applies to Standard Buttons, Standard Small Buttons and System Buttons.")
		]
		public virtual Unit Width {
			get {
				object o = ViewState["Width"];
				// Width round-trips through ViewState as a string. For example, 80px is stored as
				// "80px" and parsed back into a Unit. Unset means Unit.Empty.
				return o == null ? Unit.Empty : new Unit((String) o);
			}
			set {
				ViewState["Width"] = value.ToString();
			}
		}

		
		/// <summary>
		/// Property to get or set Toggle Text Wrapping.
		/// </summary>
		[
        Category("Appearance"), 
		DefaultValue(false), 
		Bindable(true),
		Description("Allows the text to wrap.")
		]
		public virtual bool Wrap {
			get {
				object o = ViewState["Wrap"];
				return o != null && (bool) o;
			}
			set {
				ViewState["Wrap"] = value;
			}
		}
		

		/// <summary>
		/// Property to get or set the Tab Order.  0 removes the control from the tabbing sequence.
		/// </summary>
		[
		Category("Behavior"),  
		DefaultValue(0), 
		Bindable(true),
		Description("Indicates the sequence of the element in the tabbing order. If this value is set to a number other than 0, then the button is also made tab selectable.")
		]
		public virtual int TabIndex {
			get {
				object o = ViewState["TabIndex"];
				if (o == null) return 0;
				// Values below 1 are treated as unset, so no tabindex attribute is written for 0
				// or -1.
				if ((int)o < 1) return 0;
				return (int) o;
			}
			set {
				ViewState["TabIndex"] = value;
			}
		}


		/// <summary>
		/// Property to get or set Shadow Enablement for Menu.
		/// </summary>
		[
		Category("Appearance"), 
		DefaultValue(true), 
		Description("Enable Shadow on Menus {true, false}. Default is true.")
		]
		public virtual bool MenuShadow {
			get {
				object o = ViewState["MenuShadow"];
				// When unset, the menu shadow is on.
				return o == null || (bool) o;
			}
			set {
				ViewState["MenuShadow"] = value;
			}
		}
		

		/// <summary>
		/// Property to get or set Hide attribute of string.  Default is false (visible).
		/// </summary>
		[
		Category("Behavior"), 
		DefaultValue(false),
		Bindable(true),
		Description("Hidden or Shown on Page. {false, true}.")
		]
		public virtual bool Hidden {
			get {
				object o = ViewState["Hidden"];
				return o != null && (bool)o;
			}
			set {
				ViewState["Hidden"] = value;
			}
		}


		/// <summary>
		/// Returns an empty string when the control is not Visible, because Render then writes
		/// nothing with this ClientID. Phantom buttons use the two-argument Act with no menu slot.
		/// </summary>
		public virtual string JavaScript_setEnabled() {
			if (Visible) {				
				switch (Type) {
					case ButtonType.System:
						return "SysButton.Act('" + ClientID + "',null,'enable');";
						
					case ButtonType.Standard:
					case ButtonType.StandardSmall:
						return "CmdButton.Act('" + ClientID + "',null,'enable');";
						
					case ButtonType.Icon:
					case ButtonType.Custom:
						return "IconButton.Act('" + ClientID + "',null,'enable');";
						
					case ButtonType.Extended:
					case ButtonType.ExtendedSmall:
					case ButtonType.Window:
						return "ExtButton.Act('" + ClientID + "',null,'enable');";
						
					case ButtonType.IconBoxed:
						return "BoxButton.Act('" + ClientID + "',null,'enable');";

					case ButtonType.Phantom:
						return
							"PhantomButton.Act('" + ClientID + "','enable');";
				}				
			}
			return "";
		}


		public virtual string JavaScript_setDisabled() {
			if (Visible) {				
				switch (Type) {
					case ButtonType.System:
						return "SysButton.Act('" + ClientID + "',null,'disable');";
						
					case ButtonType.Standard:
					case ButtonType.StandardSmall:
						return "CmdButton.Act('" + ClientID + "',null,'disable');";
						
					case ButtonType.Icon:
					case ButtonType.Custom:
						return "IconButton.Act('" + ClientID + "',null,'disable');";

					case ButtonType.Extended:
					case ButtonType.ExtendedSmall:
					case ButtonType.Window:
						return "ExtButton.Act('" + ClientID + "',null,'disable');";
						
					case ButtonType.IconBoxed:
						return "BoxButton.Act('" + ClientID + "',null,'disable');";
						
					case ButtonType.Phantom:
						return
							"PhantomButton.Act('" + ClientID + "','disable');";
				}				
			}
			return "";
		}
			

		public virtual string JavaScript_setText(string s) {
			if (Visible) {				
				String translatedS = System.Web.HttpUtility.JavaScriptStringEncode(TranslateText.getTranslation(this, s));  // This forces re-translation of any tokens if this button is over-rendered with client side CSS changes.
				switch (Type) {
				
					case ButtonType.System:
						return
							"SysButton.Text('" + ClientID + "','" + translatedS + "');";

					case ButtonType.Standard:
					case ButtonType.StandardSmall:
						return
							"CmdButton.Text('" + ClientID + "','" + translatedS + "');";

					case ButtonType.Extended:
					case ButtonType.ExtendedSmall:
					case ButtonType.Window:
					case ButtonType.Icon:
					case ButtonType.IconBoxed:
					case ButtonType.Custom:
						return
							"ExtButton.Text('" +  ClientID + "','" + translatedS + "');";

					case ButtonType.Phantom:
						return "";
				}				
			}
			return "";
		}


		// passes a string or an expression for the string.
		public virtual string JavaScript_setTextFromJavascriptVariable(string varName) {
			if (Visible) {				
				switch (Type) {
					case ButtonType.System:
						return
							"SysButton.Text('" + ClientID + "'," + varName + ");";						
						
					case ButtonType.Standard:
					case ButtonType.StandardSmall:
						return
							"CmdButton.Text('" + ClientID + "'," + varName + ");";
						
					case ButtonType.Extended:
					case ButtonType.ExtendedSmall:
					case ButtonType.Window:
					case ButtonType.Icon:
					case ButtonType.IconBoxed:
					case ButtonType.Custom:
						return
							"ExtButton.Text('" +  ClientID + "'," + varName + ");";
						
					case ButtonType.Phantom:
						return "";
				}				
			}
			return "";
		}
		

		/// <summary>
		/// Custom buttons hide and show through ExtButton, but enable and disable through
		/// IconButton. Phantom and any unlisted type return an empty string.
		/// </summary>
		public virtual string JavaScript_setHide() {
			if (Visible) {				
				switch (Type) {
					case ButtonType.System:
						return "SysButton.Act('" + ClientID + "',null,'hide');";

					case ButtonType.Standard:
					case ButtonType.StandardSmall:
						return "CmdButton.Act('" + ClientID + "',null,'hide');";

					case ButtonType.Icon:
						return "IconButton.Act('" + ClientID + "',null,'hide');";

					case ButtonType.Extended:
					case ButtonType.ExtendedSmall:
					case ButtonType.Window:
					case ButtonType.Custom:
						return "ExtButton.Act('" + ClientID + "',null,'hide');";

					case ButtonType.IconBoxed:
						return "BoxButton.Act('" + ClientID + "',null,'hide');";
				}				
			}
			return "";
		}


		public virtual string JavaScript_setShow() {
			if (Visible) {				
				switch (Type) {
					case ButtonType.System:
						return "SysButton.Act('" + ClientID + "',null,'show');";
					
					case ButtonType.Standard:
					case ButtonType.StandardSmall:
						return "CmdButton.Act('" + ClientID + "',null,'show');";

					case ButtonType.Icon:
						return "IconButton.Act('" + ClientID + "',null,'show');";

					case ButtonType.Extended:
					case ButtonType.ExtendedSmall:
					case ButtonType.Window:
					case ButtonType.Custom:
						return "ExtButton.Act('" + ClientID + "',null,'show');";

					case ButtonType.IconBoxed:
						return "BoxButton.Act('" + ClientID + "',null,'show');";
				}				
			}
			return "";
		}
		
		public virtual string JavaScript_setFocus() {			
			// System buttons focus the input itself. The other types focus the parent anchor
			// written by RenderTabSelectStart, which holds the tabindex. Unlike the other script
			// getters, this one does not check Visible.
			if (Type == ButtonType.System) return "getO('" + ClientID + "').focus();";
			else if (Type == ButtonType.Phantom) return "";
			return "getO('" + ClientID + "').parentNode.focus();";
		}

		
		
		
		/// <summary>
		/// Render the Styled Button on the page.
		/// </summary>
		/// <param name="expandedwriter">the writer that is used to write out the control HTML</param>
		protected override void Render(HtmlTextWriter expandedwriter) {
			if (!this.Visible) return;
			// An existing CompressionWriter is reused rather than wrapped a second time.
			CompressionWriter writer = expandedwriter is CompressionWriter ? (CompressionWriter) expandedwriter : new CompressionWriter(expandedwriter);  // We do not want to compress the javascript we generate.
			// This must run before the Type switch and before any helper that reads foundMenu or
			// indexMenu. Those fields stay false and 0 until the scan has run.
			CheckParentsAndChildren();		// We need this later for Designer mode.
			
			if (WidgetWithSkin.HtmlComments && Type != ButtonType.Phantom) {	// Some widgets like phantom buttons are not rendered.
				writer.Write("\r\n\r\n<!-- Styled Button Start (");
				writer.Write(Type);
				writer.Write(") " + ClientID + "\r\n\t =================== -->");
			}
			
			switch (Type) { 
				case ButtonType.System:
					RenderSystemButton(writer);
					break;
				case ButtonType.Standard:
				case ButtonType.StandardSmall:
					RenderCmdButton(writer);
					break;
				case ButtonType.Custom:
					RenderCustomButton(writer);
					break;
				case ButtonType.Icon:
					RenderIconButton(writer);
					break;
				case ButtonType.IconBoxed:
					RenderIconBoxButton(writer);
					break;					
				case ButtonType.Extended:
				case ButtonType.ExtendedSmall:
				case ButtonType.Window:
					RenderExtButton(writer);
					break;						
				case ButtonType.Phantom:
					RenderPhantomButton(writer);
					break;						
			}
			// Menus are emitted after the button markup and reach the page through the registered
			// startup script.
			if (foundMenu) RenderMenusSubmenusAndDisplayStatements(writer);

			if (WidgetWithSkin.HtmlComments && Type != ButtonType.Phantom) {
				writer.Write("\r\n<!-- Styled Button End (");
				writer.Write(Type);
				writer.Write(") " + ClientID + "\r\n\t ================= -->\r\n\r\n");
			}
		}


		// This routine checks both the parents and children for this object.
		// If a Menu is one of the children, the Actions change, etc.
		// It also sets a global value to remember if there is a menu.
		private void CheckParentsAndChildren() {
			// The children are scanned once per instance. Controls added or shown after the first
			// scan do not change foundMenu or indexMenu.
			if (checkedChildren) return;
			if (HasControls()) {
				int count = Controls.Count; 
				for (int i=0; i < count; i++) {
					if (Controls[i].ClientID != null) {
						// The inner if has no braces and applies only to menu children. The loop
						// keeps going, so when several visible menus exist the last one sets
						// indexMenu.
						if (Controls[i] is StyledButton_Menu  ||  Controls[i] is StyledButton_AjaxMenu)
						if (Controls[i].Visible) {
							foundMenu = true;
							indexMenu = i;
						}
					}
				} 
			}
			checkedChildren = true;

		}
		
		
		// Renders the Menu (if any) and also the SubMenu (if any).
		// Writes out the Javascript to set the state of the Menu Items.
		private void RenderMenusSubmenusAndDisplayStatements(HtmlTextWriter ignoredWriter) {
			                                         // We need to render into memory for this widget; and then capture the output.
			                                         // This is because the menu is rendered directly by DotNET, and we need to capture
			                                         // whatever has happened to the screen, and send it back as a variable.
			MyHtmlStringWriter writer = new MyHtmlStringWriter(ignoredWriter);
			
			// We found a menu, and if it is visible, we will render it out.
			Controls[indexMenu].RenderControl(writer);

			// Now find and render any submenus any of the menu items has.
			if (Controls[indexMenu].HasControls()) {
				int count = Controls[indexMenu].Controls.Count;
				for (int count2 = 0; count2 < count; count2++) {
					// Submenus are looked for only two levels down (menu, then item, then
					// submenu), and only under visible items that have children.
					if (Controls[indexMenu].Controls[count2] is StyledButton_MenuItem  ||  Controls[indexMenu].Controls[count2] is StyledButton_AjaxMenuItem) {
						if (Controls[indexMenu].Controls[count2].Visible  &&  Controls[indexMenu].Controls[count2].HasControls()) {
							int count3 = Controls[indexMenu].Controls[count2].Controls.Count;
							for (int count4 = 0; count4 < count3; count4++) {
								if (Controls[indexMenu].Controls[count2].Controls[count4] is StyledButton_SubMenu  ||  Controls[indexMenu].Controls[count2].Controls[count4] is StyledButton_AjaxSubMenu) {
									
									if (Controls[indexMenu].Controls[count2].Controls[count4].Visible) {
										Controls[indexMenu].Controls[count2].Controls[count4].RenderControl(writer);
									}
								}
							}		// End of loop through second level controls.
						}
					}
				}				// End of loop through first level controls.
			}

			// Render Javascript to set the state of disabled and hidden menu items.
			if (WidgetWithSkin.HtmlComments) writer.Write("\r\n<!-- Set State of Menu Items -->\r\n<!-- ======================= -->");
			writer.Write("\r\n<script type=\"text/javascript\">\r\n");

			if (Controls[indexMenu].HasControls()) {
				int count3 = Controls[indexMenu].Controls.Count;
				for (int i=0; i<count3; i++) {
					// Only StyledButton_MenuItem and StyledButton_SubMenuItem children get ItemSet
					// calls. Invisible items are skipped entirely, and an item that is both
					// disabled and hidden gets two calls.
					if (Controls[indexMenu].Controls[i] is StyledButton_MenuItem  && Controls[indexMenu].Controls[i].Visible) {
						if (! ((StyledButton_MenuItem) Controls[indexMenu].Controls[i]).Enabled) {
							writer.Write("\r\n\tMenus.ItemSet('" + Controls[indexMenu].Controls[i].ClientID + "','disable');");
						}
						if (((StyledButton_MenuItem) Controls[indexMenu].Controls[i]).Hidden) {
							writer.Write("\r\n\tMenus.ItemSet('" + Controls[indexMenu].Controls[i].ClientID + "','hide');");
						}

						if (Controls[indexMenu].Controls[i].HasControls()) {
							int count4 = Controls[indexMenu].Controls[i].Controls.Count;
							for (int j=0; j<count4; j++) {
								if (Controls[indexMenu].Controls[i].Controls[j] is StyledButton_SubMenu  &&  Controls[indexMenu].Controls[i].Controls[j].Visible  &&  Controls[indexMenu].Controls[i].Controls[j].HasControls()) {
									int count5 = Controls[indexMenu].Controls[i].Controls[j].Controls.Count;
									for (int k=0; k < count5; k++) {
										if (Controls[indexMenu].Controls[i].Controls[j].Controls[k] is StyledButton_SubMenuItem  && Controls[indexMenu].Controls[i].Controls[j].Controls[k].Visible) {
											if (! ((StyledButton_SubMenuItem) Controls[indexMenu].Controls[i].Controls[j].Controls[k]).Enabled) {
												writer.Write("\r\n\tMenus.ItemSet('" + Controls[indexMenu].Controls[i].Controls[j].Controls[k].ClientID + "','disable');");
											}
											if (((StyledButton_SubMenuItem) Controls[indexMenu].Controls[i].Controls[j].Controls[k]).Hidden) {
												writer.Write("\r\n\tMenus.ItemSet('" + Controls[indexMenu].Controls[i].Controls[j].Controls[k].ClientID + "','hide');");
											}
										}
									}
								}
							}
						}
					}
				}
			}
			writer.Write("\r\n</script>\r\n");
			// The captured menus, submenus and item-state script are registered under the key
			// ClientID + "_script", one per button.
			StringUtils.RegisterStartupScript(Page, ClientID + "_script", writer.Read());
		}
		

		// This routine renders all the non-menu children.  Most typically an image when the button is iconic.
		private void RenderNonMenuChildren(HtmlTextWriter writer) {
			if (HasControls()) {
				int count = Controls.Count; 
				for (int i=0; i < count; i++) {
					// Menus are left out here because they are rendered separately through
					// RenderMenusSubmenusAndDisplayStatements.
					if (Controls[i].ClientID != null  &&  ! (Controls[i] is StyledButton_Menu)  &&  ! (Controls[i] is StyledButton_AjaxMenu)  &&  Controls[i].Visible) {
						Controls[i].RenderControl(writer);
					}
				} 
			}
		}


		// This routine renders the button class for buttons which are not tab selected.
		private void RenderButtonClass(HtmlTextWriter writer) {
		
			writer.Write(" class=\"");

			// The mouse-behavior class goes only on IE, only when HTC behaviors are not expanded,
			// and only without a menu. Menu buttons get their mouse handling from the inline
			// handlers instead.
			if (! WidgetWithSkin.Internal_ExpandHtcBehaviors  &&  Page.Request.Browser.Browser == "IE"  && ! foundMenu) {

				switch (Type) {
				
					case ButtonType.System:
						writer.Write("BehaveSysButtonMouse");
						break;

					case ButtonType.Standard:
					case ButtonType.StandardSmall:
						writer.Write("BehaveCmdButtonMouse");
						break;

					case ButtonType.Icon:
					case ButtonType.Custom:
						writer.Write("BehaveIconButtonMouse");
						break;

					case ButtonType.IconBoxed:
						writer.Write("BehaveBoxButtonMouse");
						break;

					case ButtonType.Extended:
					case ButtonType.ExtendedSmall:
					case ButtonType.Window:
						writer.Write("BehaveExtButtonMouse");
						break;						
				}
			}
			
			// Only System buttons get a second class. It is " SysButton" with "Disabled" appended
			// when disabled, for example "SysButtonDisabled".
			switch (Type) {
				
				case ButtonType.System:
					writer.Write(" SysButton");
					if (! Enabled) writer.Write("Disabled");
					break;

			}

            writer.Write("\"");
		}


		// This routine renders the hidden style, if the button should be hidden.
		private void RenderHiddenStyle(HtmlTextWriter writer) {		
			// Add "display:none" if we should hide this control.								
			if (Hidden) writer.Write(" style=\"display:none;\"");
		}


		// This routine renders the hidden image that carries the enablement state of the button.
		private void RenderEnablementImage(HtmlTextWriter writer) {		
			// Every button type writes this hidden 1x1 image with id ClientID + "_EN". Its file
			// name (spacer.gif or spacer_Disabled.gif) records the enabled state in the page.
			if (Enabled) {
				writer.Write("<img alt=\"\" id=\"" + ClientID + "_EN\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"1px\" height=\"1px\" border=\"0\" style=\"display:none;\"/>");
			}
			else {
				writer.Write("<img alt=\"\" id=\"" + ClientID + "_EN\" src=\"" + Internal_CommonImagePath + "spacer_Disabled.gif\" width=\"1px\" height=\"1px\" border=\"0\" style=\"display:none;\"/>");
			}
		}
						
		
		// This routine renders the either the Menu ID or the word "null" for use in Javascript.
		private void RenderMenu(HtmlTextWriter writer) {
			// Writes either a quoted menu ClientID or bare null, as a JavaScript argument.
			if (foundMenu) {
				writer.Write("'" + Controls[indexMenu].ClientID + "'");
			}
			else writer.Write("null");
		}


		private void RenderTabIndex(HtmlTextWriter writer) {			
			if (TabIndex > 0) {
				writer.Write(" tabindex=\"" + TabIndex + "\"");
			}
		}


		private void RenderClickAjaxMenu(HtmlTextWriter writer) {
			// Two trailing arguments are always written, even when there is no menu, so every
			// client Act call has the same arity. The first says the menu opens on click, the
			// second says it is an Ajax menu. A plain click menu gives ",true,false" and no menu
			// gives ",false,false".
			if (foundMenu  &&
				(Controls[indexMenu] is StyledButton_Menu  &&  ((StyledButton_Menu) Controls[indexMenu]).OpenMethod == OpenMethodType.Click  ||
				Controls[indexMenu] is StyledButton_AjaxMenu  &&  ((StyledButton_AjaxMenu) Controls[indexMenu]).OpenMethod == OpenMethodType.Click)) {
				writer.Write(",true");}
			else writer.Write(",false");
			// We write out a false regardless if there is no menu as a place filler.
			if (foundMenu  &&  Controls[indexMenu] is StyledButton_AjaxMenu) writer.Write(",true");
			else writer.Write(",false");
		}


		private void RenderTabSelectStart(HtmlTextWriter writer, string JavaScriptFunction) {
			// Every branch must close this anchor tag immediately before the caller writes
			// "<table", with no whitespace between. The script reads firstChild.id and expects the
			// button's own element carrying ClientID, not a text node.
			if (foundMenu) {
				writer.Write("\r\n\t<a\thref=\"#gardetra\" class=\"NoUnder\"");
				RenderTooltipTitle(writer);					// This has to go outside the link for Firefox.
				RenderTabIndex(writer);
				writer.Write("\r\n\t\tonmouseover=\"return true;\"" +
						"\r\n\t\tonkeypress=\"if (! Clicking.Key(event,firstChild.id)) {" + JavaScriptFunction + ".Act('" + ClientID + "',");
				RenderMenu(writer);
				writer.Write(",'up',null");
				RenderClickAjaxMenu(writer);
				writer.Write(");}\"" +
						"\r\n\t\tonfocus=\"" + JavaScriptFunction + ".Act(firstChild.id,");
				RenderMenu(writer);
				writer.Write(",'over',true");
				RenderClickAjaxMenu(writer);
				writer.Write(")\"" +
						"\r\n\t\tonblur=\"" + JavaScriptFunction + ".Act(firstChild.id,");
				RenderMenu(writer);
				writer.Write(",'out',true");
				RenderClickAjaxMenu(writer);
				writer.Write(")\">");
			}
			
			else if (! WidgetWithSkin.Internal_ExpandHtcBehaviors  &&  Page.Request.Browser.Browser == "IE"  &&  JavaScriptFunction != "BoxButton") {
				// this is the event handler for non-menu buttons on IE.
				writer.Write("\r\n\t<a\thref=\"#gardetra\"");
				RenderTooltipTitle(writer);					// This has to go outside the link for Firefox.
				RenderTabIndex(writer);
				writer.Write(" class=\"NoUnder Behave" + JavaScriptFunction + "Key\"" +
						"\r\n\t\tonmouseover=\"return true;\"" +
						"\r\n\t\tonkeypress=\"Clicking.Key(event,firstChild.id)\">");
			}

			else {
				// this is the event handler for non-menu buttons and non IE.
				writer.Write("\r\n\t<a\thref=\"#gardetra\" class=\"NoUnder\"");
				RenderTooltipTitle(writer);					// This has to go outside the link for Firefox.
				RenderTabIndex(writer);
				writer.Write("\r\n\t\tonmouseover=\"return true;\"" +
						"\r\n\t\tonkeypress=\"Clicking.Key(event,firstChild.id)\"" +
						"\r\n\t\tonfocus=\"" + JavaScriptFunction + ".Act(firstChild.id,null,'over',true");
				RenderClickAjaxMenu(writer);
				writer.Write(")\"" +
						"\r\n\t\tonblur=\"" + JavaScriptFunction + ".Act(firstChild.id,null,'out',true");
				RenderClickAjaxMenu(writer);
				writer.Write(")\">");
			}
		}

		private void RenderTabSelectEnd(HtmlTextWriter writer) {
				writer.Write("</a>");
		}

		/// <summary>
		/// Menu buttons always get inline mouse handlers that pass the menu id, and IE also gets
		/// oncontextmenu. Non-menu buttons get only onclick inline. On IE their right-click is
		/// either routed to Act (expanded behaviors) or suppressed.
		/// </summary>
		private void RenderEventHandlers(HtmlTextWriter writer, string JavaScriptFunction) {
			if (foundMenu) {
				if (Page.Request.Browser.Browser == "IE") {
					writer.Write("\r\n\t\tonclick=\"");	// ONCLICK NOT EXECUTED ON NON IE BROWSERS.
					RenderAction(writer);
					writer.Write("\"" +
					"\r\n\t\tonmouseover=\"" + JavaScriptFunction + ".Act(id,");
					RenderMenu(writer);
					writer.Write(",'over',null");
					RenderClickAjaxMenu(writer);
					writer.Write(")\"" +
					"\r\n\t\tonmouseout=\"" + JavaScriptFunction + ".Act(id,");
					RenderMenu(writer);
					writer.Write(",'out',null");
					RenderClickAjaxMenu(writer);
					writer.Write(")\"" +
					"\r\n\t\tonmouseup=\"" + JavaScriptFunction + ".Act(id,");
					RenderMenu(writer);
					writer.Write(",'up',null");
					RenderClickAjaxMenu(writer);
					writer.Write(")\"" +
					"\r\n\t\toncontextmenu=\"" + JavaScriptFunction + ".Act(id,");
					RenderMenu(writer);
					writer.Write(",'context');return false;\"");
				}
				else {
					// This section is for browsers other than IE.  For example, Firefox and Safari
					// It does not support the oncontextmenu event.
					writer.Write("\r\n\t\tonclick=\"");
					RenderAction(writer);
					writer.Write("\"" +
					"\r\n\t\tonmouseover=\"" + JavaScriptFunction + ".Act(id,");
					RenderMenu(writer);
					writer.Write(",'over',null");
					RenderClickAjaxMenu(writer);
					writer.Write(")\"" +
					"\r\n\t\tonmouseout=\"" + JavaScriptFunction + ".Act(id,");
					RenderMenu(writer);
					writer.Write(",'out',null");
					RenderClickAjaxMenu(writer);
					writer.Write(")\"" +
					"\r\n\t\tonmouseup=\"" + JavaScriptFunction + ".Act(id,");
					RenderMenu(writer);
					writer.Write(",'up',null");
					RenderClickAjaxMenu(writer);
					writer.Write(")\"");
				}
			}
			
			else if (Page.Request.Browser.Browser == "IE") {
				if (WidgetWithSkin.Internal_ExpandHtcBehaviors) {
					writer.Write("\r\n\t\tonclick=\"");	// ONCLICK NOT EXECUTED ON NON IE BROWSERS.
					RenderAction(writer);
					writer.Write("\"" +
						"\r\n\t\toncontextmenu=\"" + JavaScriptFunction + ".Act(id,null,'context');return false;\"");
				}
				else {
					writer.Write("\r\n\t\tonclick=\"");	// ONCLICK NOT EXECUTED ON NON IE BROWSERS.
					RenderAction(writer);
					writer.Write("\"" +
						"\r\n\t\toncontextmenu=\"return false;\"");
				}
			}
			
			else {
				writer.Write("\r\n\t\tonclick=\"");	// ONCLICK NOT EXECUTED ON NON IE BROWSERS.
				RenderAction(writer);
				writer.Write("\"");
			}
			
		}

		private void RenderButtonHorizontalAlignment(HtmlTextWriter writer) {			
			switch(Align) {
				case ButtonAlign.Left:
					writer.Write(" align=\"left\"");
					break;
				case ButtonAlign.Center:
					writer.Write(" align=\"center\"");
					break;
				case ButtonAlign.Right:
					writer.Write(" align=\"right\"");
					break;
				// Out-of-range enum values fall back to the same result as the property default.
				default:
					writer.Write(" align=\"center\"");
					break;
			}
		}

		private void RenderButtonVerticalAlignment(HtmlTextWriter writer) {			
			switch(VAlign) {
				case ButtonVAlign.Top:
					writer.Write(" valign=\"top\"");
					break;
				case ButtonVAlign.Middle:
					writer.Write(" valign=\"middle\"");
					break;
				case ButtonVAlign.Bottom:
					writer.Write(" valign=\"bottom\"");
					break;
				default:
					writer.Write(" valign=\"middle\"");
					break;
			}
		}

		private void RenderButtonWidth(HtmlTextWriter writer) {			
			if (! Width.IsEmpty) {
				writer.Write(" width=\"" + Width + "\"");
			}
		}

		// Percentage widths have to go on other tags, in addition to the table tag.
		private void RenderButtonPercentWidth(HtmlTextWriter writer) {			
			if (! Width.IsEmpty) {
				// Percentage widths go on this cell as well. Pixel widths are applied only through
				// the spacer image in RenderCmdButtonWidth.
				if (Width.Type == System.Web.UI.WebControls.UnitType.Percentage)
				writer.Write(" width=\"" + Width + "\"");
			}
		}


		private void RenderCachedImagesForMenu(HtmlTextWriter writer) {
			// The menu frame images are preloaded only for buttons that have a menu. They sit in a
			// hidden div unless Internal_DisplayPreloadedImages is set.
			if (foundMenu  && StringUtils.IncludePreloadImages(Page, "MenuPreloadImages")) {
				if (Internal_DisplayPreloadedImages) writer.Write("<div>");
				else writer.Write("<div style=\"display:none;\">");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "GTopNavBar_Mnu_TopLeft.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "GTopNavBar_Mnu_TopCenter.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "GTopNavBar_Mnu_TopRight.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "GTopNavBar_Mnu_MidLeft.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "GTopNavBar_Mnu_MidCenter.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "GTopNavBar_Mnu_MidRight.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "GTopNavBar_Mnu_BottomRight.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "GTopNavBar_Mnu_BottomLeft.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "GTopNavBar_Mnu_BottomCenter.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "GTopNavBar_Mnu_Tr.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "GTopNavBar_Mnu_TrOver.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "GTopNavBar_Mnu_TrUnsel.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "GTopNavBar_Mnu_SepCenter.gif\"/>");
				writer.Write("</div>");
			}
		}


		/***************************************************************
		* SYSTEM BUTTON                                           
		***************************************************************/

		private void RenderSysButtonWidth(HtmlTextWriter writer) {			
			if (! Width.IsEmpty) {
				writer.Write("width:" + Width + "; ");
			}
		}

		private void RenderSysButtonAlignment(HtmlTextWriter writer) {			
			switch(Align) {
				case ButtonAlign.Left:
					writer.Write("text-align:left;");
					break;
				case ButtonAlign.Center:
					writer.Write("text-align:center;");
					break;
				case ButtonAlign.Right:
					writer.Write("text-align:right;");
					break;
				default:
					writer.Write("text-align:center;");
					break;
			}
		}

		private void RenderSysButtonHidden(HtmlTextWriter writer) {			
			// Add "display:none" if we should hide this control.								
			if (Hidden) writer.Write("display:none;");
		}

		private void RenderSystemButton(HtmlTextWriter writer) {						
			writer.Write("\r\n\t<input");
			RenderEventHandlers(writer,"SysButton");
			RenderTooltipTitle(writer);
			RenderTabIndex(writer);
			writer.Write("\r\n\t\tid=\"" + ClientID + "\" type=\"button\" value=\"");
			RenderText(writer);
			writer.Write("\"");
			RenderButtonClass(writer);
			writer.Write(" style=\"");
			RenderSysButtonWidth(writer);
			RenderSysButtonAlignment(writer);
			RenderSysButtonHidden(writer);
			writer.Write("\"");
			if (! Enabled) writer.Write(" disabled ");
			writer.Write(">\r\n");
		}




		/***************************************************************
		* INTERNAL CMD BUTTONS, EXTENDED, ICONIC                                           
		***************************************************************/

		private void RenderCmdButtonClass(HtmlTextWriter writer, string s) {
			writer.Write(" class=\"Cmd" + s);
			if (InternalSettings_RegionDark) writer.Write("Dark");
			if (Type == ButtonType.StandardSmall) writer.Write("Sm");
			if (Importance == ButtonImportance.Default) writer.Write("Def");
			if (Enabled) writer.Write("Enabled");
			else writer.Write("Disabled");
			writer.Write("\"");
		}


		private void RenderCmdButtonSpacer(HtmlTextWriter writer, string s) {

			// Spacer sizes: small buttons are 18px tall and standard ones 22px. The menu cell is
			// 13 or 15px wide and each edge 8 or 10px.
			if (Type == ButtonType.StandardSmall) writer.Write(" height=\"18px\"");
			else writer.Write(" height=\"22px\"");

			// Select the Menu Image Spacer
			if (s == "Mnu") {
				if (Type == ButtonType.StandardSmall) writer.Write(" width=\"13px\" ");
				else writer.Write(" width=\"15px\" ");
			}
					
				// If we do not have a menu, and we are using the standard button style, give the button 20px additional width
				// for margin and to go up to the default of 74px.
			else {
				if (Type == ButtonType.StandardSmall) writer.Write(" width=\"8px\"");
				else writer.Write(" width=\"10px\"");
			}

			writer.Write(" src=\"" + Internal_CommonImagePath + "spacer.gif\"");
			RenderTooltipTitle(writer);
		}

		
		private void RenderCmdButtonIconImage(HtmlTextWriter writer) {
			if (TypeIconImage != ButtonTypeIconImage.Default  &&  TypeIconImage != ButtonTypeIconImage.Mnu) {
				// When the normal and hover skins differ in darkness, two icons (_Icon1 and
				// _Icon2) are written, one for each background. Otherwise a single _Icon is
				// enough.
				if (InternalSettings_CmdButtonSelectable_Dark != InternalSettings_CmdButtonOver_Dark) {
					writer.Write("<img alt=\"\" id=\"" + ClientID + "_Icon1\" width=\"16px\" height=\"16px\" ");  // We need the identifier for disabling background scripts.
					writer.Write("src=\"" + Internal_CommonImagePath + "icon");
					if (InternalSettings_CmdButtonSelectable_Dark) writer.Write("Dark");
					writer.Write("_" + TypeIconImage);
					if (Enabled) writer.Write("_Enabled.gif\" class=\"Icon1Enabled\"");
					else writer.Write("_Disabled.gif\" class=\"Icon1Disabled\"");
					writer.Write(" border=\"0\" align=\"absmiddle\"");
					RenderTooltipTitle(writer);							// This applies to IE tool-tip popups.
					writer.Write(">");					
	
					writer.Write("<img alt=\"\" id=\"" + ClientID + "_Icon2\" width=\"16px\" height=\"16px\" ");  // We need the identifier for disabling background scripts.
					writer.Write("src=\"" + Internal_CommonImagePath + "icon");
					if (InternalSettings_CmdButtonOver_Dark) writer.Write("Dark");
					writer.Write("_" + TypeIconImage);
					if (Enabled) writer.Write("_Enabled.gif\" class=\"Icon2Enabled\"");
					else writer.Write("_Enabled.gif\" class=\"Icon2Disabled\"");
					writer.Write(" border=\"0\" align=\"absmiddle\"");
					RenderTooltipTitle(writer);							// This applies to IE tool-tip popups.
					writer.Write(">");					
				}
				else {
					writer.Write("<img alt=\"\" id=\"" + ClientID + "_Icon\" width=\"16px\" height=\"16px\" ");  // We need the identifier for disabling background scripts.
					writer.Write("src=\"" + Internal_CommonImagePath + "icon");
					if (InternalSettings_CmdButtonSelectable_Dark) writer.Write("Dark");
					writer.Write("_" + TypeIconImage);
					if (Enabled) writer.Write("_Enabled.gif\"");
					else writer.Write("_Disabled.gif\"");
					writer.Write(" border=\"0\" align=\"absmiddle\"");
					RenderTooltipTitle(writer);							// This applies to IE tool-tip popups.
					writer.Write(">");					
				}
			}
		}


		private void RenderCmdButtonIconImageSpacer(HtmlTextWriter writer) {
			// We need to include in one case a gap between the icon and the text.
			if (TypeIconImage != ButtonTypeIconImage.Default  &&  TypeIconImage != ButtonTypeIconImage.Mnu  &&  Text.Length != 0) {
				writer.Write("<img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"3px\" height=\"16px\" border=\"0\" align=\"absmiddle\"");
				RenderTooltipTitle(writer);							// This applies to IE tool-tip popups.
				writer.Write("/>");
			}
		}

		private void RenderCmdButtonWidth(HtmlTextWriter writer) {
			// With no width set, the middle spacer plus both edges gives the default minimum
			// widths: standard 10 + 54 + 10 = 74px, small 8 + 37 + 8 = 53px.
			if (Width.IsEmpty) {
				if (Type == ButtonType.StandardSmall) writer.Write(" width=\"37px\"");
				else writer.Write(" width=\"54px\"");
			}
			else {
				if (Width.Type == System.Web.UI.WebControls.UnitType.Pixel) {
					// Pixel widths above 20 have the two edge spacers subtracted so the whole
					// button comes out at the requested width. For example, 100px gives a standard
					// spacer of 80 (100 - 10 - 10) and a small one of 84 (100 - 8 - 8). Widths of
					// 20px or less, and non-pixel units, are written unchanged.
					if (Width.Value > 20) {
						writer.Write(" width=\"");
						if (Type == ButtonType.StandardSmall) writer.Write(Width.Value - (16));
						else writer.Write(Width.Value - 20);
						writer.Write("\"");
					}
					else writer.Write(" width=\"" + Width + "\"");
				}
				else writer.Write(" width=\"" + Width + "\"");
			}
		}


		/// <summary>
		/// Builds both the preload key and the skin-image prefix. For example, dark, small, default
		/// importance gives "ButtonDarkSmDef_", so files look like "ButtonDarkSmDef_L_Enabled.gif".
		/// </summary>
		private string GetCmdButtonUniqueString() {
			StringBuilder builder = new StringBuilder();
			builder.Append("Button");
			if (InternalSettings_RegionDark) builder.Append("Dark");
			if (Type == ButtonType.StandardSmall) builder.Append("Sm");
			if (Importance == ButtonImportance.Default) builder.Append("Def");
			builder.Append("_");
			return builder.ToString();
		}

		/// <summary>
		/// Enum ToString yields the member name, so the key is "CmdIcon_" followed by the icon
		/// image's name.
		/// </summary>
		private string GetCmdButtonIconUniqueString() {
			StringBuilder builder = new StringBuilder();
			builder.Append("CmdIcon");
			builder.Append("_");
			builder.Append(TypeIconImage);
			return builder.ToString();
		}
		
		/// <summary>
		/// The table has two rows. Row one holds the L edge, the C content, an optional Mnu cell
		/// and the R edge, with both edges spanning two rows. Row two holds the 1px spacer _W that
		/// fixes the minimum width.
		/// </summary>
		private void RenderCmdButton(HtmlTextWriter writer) {

			RenderTabSelectStart(writer, "CmdButton");			// Show wide-text tab-selection

			writer.Write("<table");
			RenderEventHandlers(writer,"CmdButton");		// for non-menu buttons, this is on all controls, like Table, TDs etc.
			writer.Write("\r\n\t\tid=\"" + ClientID + "\" cellspacing=\"0\" cellpadding=\"0\"");
			RenderButtonClass(writer);
			RenderHiddenStyle(writer);			
			writer.Write(">\r\n\t<tr>" +
					"\r\n\t\t<td id=\"" + ClientID + "_L\"");
			RenderCmdButtonClass(writer,"L");
			writer.Write(" rowspan=\"2\"><img alt=\"\"");
			RenderCmdButtonSpacer(writer,"L");
			writer.Write(" border=\"0\"/></td>" +
					"\r\n\t\t<td id=\"" + ClientID + "_C\"");
			RenderCmdButtonClass(writer,"C");
			RenderButtonHorizontalAlignment(writer);
			RenderButtonVerticalAlignment(writer);
			if (! Wrap) writer.Write(" nowrap");
			writer.Write(">");

			// LeftOfButton writes the same four parts in reverse order.
			if (TextPosition == ButtonTextPosition.RightOfButton) {
				RenderNonMenuChildren(writer);
				RenderCmdButtonIconImage(writer);
				RenderCmdButtonIconImageSpacer(writer);
				RenderText(writer);
			}
			else {
				RenderText(writer);
				RenderCmdButtonIconImageSpacer(writer);
				RenderCmdButtonIconImage(writer);
				RenderNonMenuChildren(writer);
			}
			writer.Write("</td>");
			
			// NOTE: in this section we need to determine if there is a 15px area for the menu button, and what color it should be.
			
			if (foundMenu) { 
				// if there is an icon image, the menu squeezes out that image.
				if (TypeIconImage == ButtonTypeIconImage.Default  ||  TypeIconImage == ButtonTypeIconImage.Mnu) {
					writer.Write("\r\n\t\t<td id=\"" + ClientID + "_Mnu\"");
					RenderCmdButtonClass(writer,"Mnu");
					writer.Write(" rowspan=\"2\"><img alt=\"\"");
					RenderCmdButtonSpacer(writer,"Mnu");
					writer.Write(" border=\"0\"/></td>");
				}
			}
			writer.Write("\r\n\t\t<td id=\"" + ClientID + "_R\"");
			RenderCmdButtonClass(writer,"R");
			writer.Write(" rowspan=\"2\"><img alt=\"\"");
			RenderCmdButtonSpacer(writer,"R");
			writer.Write(" border=\"0\"/></td>\r\n\t</tr>" +
					"\r\n\t<tr>" +
					"\r\n\t\t<td");
			RenderButtonPercentWidth(writer);
			writer.Write("><img id=\"" + ClientID + "_W\" alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\"");
			RenderCmdButtonWidth(writer);
			writer.Write(" height=\"1px\" border=\"0\"/>");
			writer.Write("</td>\r\n\t</tr>\r\n\t</table>");
			RenderTabSelectEnd(writer);
			RenderEnablementImage(writer);

			// RENDER PRELOADING IMAGES
			if (StringUtils.IncludePreloadImages(Page, GetCmdButtonUniqueString())) {
				
				if (Internal_DisplayPreloadedImages) writer.Write("<div>");
				else writer.Write("<div style=\"display:none;\">");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + GetCmdButtonUniqueString() + "L_Enabled.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + GetCmdButtonUniqueString() + "C_Enabled.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + GetCmdButtonUniqueString() + "R_Enabled.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + GetCmdButtonUniqueString() + "L_Disabled.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + GetCmdButtonUniqueString() + "C_Disabled.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + GetCmdButtonUniqueString() + "R_Disabled.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + GetCmdButtonUniqueString() + "L_Over.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + GetCmdButtonUniqueString() + "C_Over.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + GetCmdButtonUniqueString() + "R_Over.gif\"/>");
				writer.Write("</div>");
			}
			if (StringUtils.IncludePreloadImages(Page, GetCmdButtonIconUniqueString())) {
				if (Internal_DisplayPreloadedImages) writer.Write("<div>");
				else writer.Write("<div style=\"display:none;\">");
				if (TypeIconImage != ButtonTypeIconImage.Default  &&  TypeIconImage != ButtonTypeIconImage.Mnu) {
					if (InternalSettings_CmdButtonOver_Dark) {
						// With a dark hover skin, both the plain and the Dark enabled icons are
						// preloaded, plus the disabled one.
						writer.Write("<img alt=\"\" src=\"" + Internal_CommonImagePath + "icon_" + TypeIconImage + "_Enabled.gif\"/>");
						writer.Write("<img alt=\"\" src=\"" + Internal_CommonImagePath + "iconDark_" + TypeIconImage + "_Enabled.gif\"/>");
						writer.Write("<img alt=\"\" src=\"" + Internal_CommonImagePath + "icon_" + TypeIconImage + "_Disabled.gif\"/>");
					}
					else {
						writer.Write("<img alt=\"\" src=\"" + Internal_CommonImagePath + "icon_" + TypeIconImage + "_Enabled.gif\"/>");
						writer.Write("<img alt=\"\" src=\"" + Internal_CommonImagePath + "icon_" + TypeIconImage + "_Disabled.gif\"/>");
					}
				}
				writer.Write("</div>");
			}
			// Menu-cell images are preloaded under their own key, only when a menu exists.
			if (foundMenu  &&  StringUtils.IncludePreloadImages(Page, GetCmdButtonUniqueString() + "Menu")) {
				if (Internal_DisplayPreloadedImages) writer.Write("<div>");
				else writer.Write("<div style=\"display:none;\">");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + GetCmdButtonUniqueString() + "Mnu_Enabled.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + GetCmdButtonUniqueString() + "Mnu_Disabled.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + GetCmdButtonUniqueString() + "Mnu_Over.gif\"/>");
				writer.Write("</div>");
			}
			RenderCachedImagesForMenu(writer); 
		}

		// Note how we are combining Extended and Extended Small Buttons in the same function.
		// External: SmallWithMenu, SmallWithoutMenu, Normal, Window
		// Internal strings (GetExtButtonUniqueString): Ext_SmMnu, Ext_SmDef,  Ext_Blank, Ext_Window


		private void RenderExtButtonClass(HtmlTextWriter writer, string s) {
			// Produces names such as "ExtLDarkSmMnuEnabled" for the left cell or
			// "ExtRLargeEnabled" for the text cell. Auto text size maps to Large.
			writer.Write(" class=\"Ext" + s);
			if (InternalSettings_RegionDark) writer.Write("Dark");
			if (s == "L") {
				switch (Type) {
					case ButtonType.ExtendedSmall:
						if (foundMenu) writer.Write("SmMnu");
						else writer.Write("SmDef");
						break;
					case ButtonType.Extended:
						writer.Write("Normal");
						break;
					case ButtonType.Window:
						writer.Write("Window");
						break;
				}
			}
			else {
				if (TextSize == ButtonTextSizeType.Large) writer.Write("Large");
				else if (TextSize == ButtonTextSizeType.Small) writer.Write("Small");
				else writer.Write("Large");
			}
			if (Enabled) writer.Write("Enabled");
			else writer.Write("Disabled");
			writer.Write("\"");
		}


		private void RenderExtButtonImage(HtmlTextWriter writer) {
			// Only Extended draws an icon. ExtendedSmall and Window draw blank spacers that match
			// their 15px and 30px cell widths.
			if (Type == ButtonType.Extended) {
				
				if (InternalSettings_CmdButtonSelectable_Dark != InternalSettings_CmdButtonOver_Dark) {
					writer.Write("<img alt=\"\" id=\"" + ClientID + "_Icon1\" width=\"16px\" height=\"16px\" ");  // We need the identifier for disabling background scripts.
					writer.Write("src=\"" + Internal_CommonImagePath + "icon");
					if (InternalSettings_CmdButtonSelectable_Dark) writer.Write("Dark");
					writer.Write("_" + TypeExtendedImage);
					if (Enabled) writer.Write("_Enabled.gif\" class=\"Icon1Enabled\"");
					else writer.Write("_Disabled.gif\" class=\"Icon1Disabled\"");
					writer.Write(" border=\"0\" align=\"absmiddle\"");
					RenderTooltipTitle(writer);							// This applies to IE tool-tip popups.
					writer.Write(" style=\"margin:3px;\">");					
	
					writer.Write("<img alt=\"\" id=\"" + ClientID + "_Icon2\" width=\"16px\" height=\"16px\" ");  // We need the identifier for disabling background scripts.
					writer.Write("src=\"" + Internal_CommonImagePath + "icon");
					if (InternalSettings_CmdButtonOver_Dark) writer.Write("Dark");
					writer.Write("_" + TypeExtendedImage);
					if (Enabled) writer.Write("_Enabled.gif\" class=\"Icon2Enabled\"");
					else writer.Write("_Enabled.gif\" class=\"Icon2Disabled\"");
					writer.Write(" border=\"0\" align=\"absmiddle\"");
					RenderTooltipTitle(writer);							// This applies to IE tool-tip popups.
					writer.Write(" style=\"margin:3px;\">");					
				}
				else {
					writer.Write("<img alt=\"\" id=\"" + ClientID + "_Icon\" width=\"16px\" height=\"16px\" ");  // We need the identifier for disabling background scripts.
					writer.Write("src=\"" + Internal_CommonImagePath + "icon");
					if (InternalSettings_CmdButtonSelectable_Dark) writer.Write("Dark");
					writer.Write("_" + TypeExtendedImage);
					if (Enabled) writer.Write("_Enabled.gif\"");
					else writer.Write("_Disabled.gif\"");
					writer.Write(" border=\"0\" align=\"absmiddle\"");
					RenderTooltipTitle(writer);							// This applies to IE tool-tip popups.
					writer.Write(" style=\"margin:3px;\">");					
				}
			}



			else if (Type == ButtonType.ExtendedSmall) {
				writer.Write("<img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"15px\" border=\"0\"/>");
			}
			else if (Type == ButtonType.Window) {
				writer.Write("<img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"30px\" height=\"30px\" border=\"0\"/>");
			}
		}


		// This routine renders the cell width on the left hand, often icon, cell for extended buttons.
		private void RenderExtButtonCellWidth(HtmlTextWriter writer) {
			switch (Type) {
				case ButtonType.Extended:
					writer.Write("width=\"22px\"");
					break;
				case ButtonType.ExtendedSmall:
					writer.Write("width=\"15px\"");
					break;
				case ButtonType.Window:
					writer.Write("width=\"30px\"");
					break;
			}
		}


		/// <summary>
		/// For example, dark ExtendedSmall with a menu gives "ButtonDarkExt_SmMnu". Any other type
		/// leaves just "ButtonExt_".
		/// </summary>
		private string GetExtButtonUniqueString() {
			StringBuilder builder = new StringBuilder();
			builder.Append("Button");
			if (InternalSettings_RegionDark) builder.Append("Dark");
			builder.Append("Ext_");
			switch (Type) {
				case ButtonType.ExtendedSmall:
					if (foundMenu) builder.Append("SmMnu");
					else builder.Append("SmDef");
					break;
				case ButtonType.Extended:
					builder.Append("Blank");
					break;
				case ButtonType.Window:
					builder.Append("Window");
					break;
			}
			return builder.ToString();
		}

		private string GetExtButtonIconUniqueString() {
			StringBuilder builder = new StringBuilder();
			builder.Append("CmdIcon");
			builder.Append("_");
			builder.Append(TypeExtendedImage);
			return builder.ToString();
		}

		private void RenderExtButton(HtmlTextWriter writer) {
			// The full layout is used when there is text or any child. Otherwise only the image
			// cell is written.
			if (HasControls()  ||  Text.Length != 0) {
			
				RenderTabSelectStart(writer, "ExtButton");			// Shows wide-text tab-selection

				writer.Write("<table");
				RenderEventHandlers(writer,"ExtButton");		// for non-menu buttons, this is on all controls, like Table, TDs etc.
				writer.Write("\r\n\t\tid=\"" + ClientID + "\"");
				writer.Write(" cellpadding=\"0\" cellspacing=\"0\"");
				RenderButtonClass(writer);
				RenderHiddenStyle(writer);
				writer.Write(">\r\n\t<tr>");

				if (TextPosition == ButtonTextPosition.RightOfButton) {
					writer.Write("\r\n\t\t<td id=\"" + ClientID + "_L\"");
					RenderExtButtonClass(writer,"L");
					writer.Write(">");
					RenderExtButtonImage(writer);
					writer.Write("</td>" +

						"\r\n\t\t<td id=\"" + ClientID + "_R\"");
					RenderExtButtonClass(writer,"R");
					RenderButtonVerticalAlignment(writer);
					if (! Wrap) writer.Write(" nowrap");
					writer.Write(" style=\"padding-left:6px\">");
					RenderText(writer);
					RenderNonMenuChildren(writer);
					writer.Write("</td>");
				}
				else {
					writer.Write("\r\n\t\t<td id=\"" + ClientID + "_R\"");
					RenderExtButtonClass(writer,"R");
					RenderButtonVerticalAlignment(writer);
					if (! Wrap) writer.Write(" nowrap");
					writer.Write(" style=\"padding-right:6px\">");
					RenderText(writer);
					RenderNonMenuChildren(writer);
					writer.Write("</td>");

					writer.Write("\r\n\t\t<td id=\"" + ClientID + "_L\"");
					RenderExtButtonClass(writer,"L");
					writer.Write(">");
					RenderExtButtonImage(writer);
					writer.Write("</td>");
				}
				
				writer.Write("\r\n\t</tr>\r\n\t</table>");
				RenderEnablementImage(writer);

				RenderTabSelectEnd(writer);
			}

			// This is the section that has no Text and no controls.  (Only if an image has been selected.)
			else {
			
				RenderTabSelectStart(writer, "ExtButton");			// Shows wide-text tab-selection

				writer.Write("<table cellpadding=\"0\" cellspacing=\"0\"");
				RenderEventHandlers(writer,"ExtButton");		// for non-menu buttons, this is on all controls, like Table, TDs etc.
				writer.Write("id=\"" + ClientID + "\"");
				RenderButtonClass(writer);
				RenderHiddenStyle(writer);
				writer.Write("><tr>");
				
				writer.Write("<td id=\"" + ClientID + "_L\"");
				RenderExtButtonClass(writer,"L");
				writer.Write(">");
				RenderExtButtonImage(writer);
				writer.Write("</td>");
				
				writer.Write("</tr></table>");
				RenderTabSelectEnd(writer);

				RenderEnablementImage(writer);
			}

			// RENDER PRELOADING IMAGES
			if (StringUtils.IncludePreloadImages(Page, GetExtButtonUniqueString())) {
				if (Internal_DisplayPreloadedImages) writer.Write("<div>");
				else writer.Write("<div style=\"display:none;\">");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + GetExtButtonUniqueString() + "_Enabled.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + GetExtButtonUniqueString() + "_Disabled.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + GetExtButtonUniqueString() + "_Over.gif\"/>");
				writer.Write("</div>");
			}

			if (StringUtils.IncludePreloadImages(Page, GetExtButtonIconUniqueString())) {
				if (Internal_DisplayPreloadedImages) writer.Write("<div>");
				else writer.Write("<div style=\"display:none;\">");
				if (InternalSettings_CmdButtonOver_Dark) {
					writer.Write("<img alt=\"\" src=\"" + Internal_CommonImagePath + "icon_" + TypeExtendedImage + "_Enabled.gif\"/>");
					writer.Write("<img alt=\"\" src=\"" + Internal_CommonImagePath + "iconDark_" + TypeExtendedImage + "_Enabled.gif\"/>");
					writer.Write("<img alt=\"\" src=\"" + Internal_CommonImagePath + "icon_" + TypeExtendedImage + "_Disabled.gif\"/>");
				}
				else {
					writer.Write("<img alt=\"\" src=\"" + Internal_CommonImagePath + "icon_" + TypeExtendedImage + "_Enabled.gif\"/>");
					writer.Write("<img alt=\"\" src=\"" + Internal_CommonImagePath + "icon_" + TypeExtendedImage + "_Disabled.gif\"/>");
				}
				writer.Write("</div>");
			}

			RenderCachedImagesForMenu(writer); 
		}

		// Note how we are combining Icon and IconBoxed Buttons in the same function.
		private void RenderIconButtonClass(HtmlTextWriter writer, string s) {
			writer.Write(" class=\"Icon" + s);
			if (InternalSettings_RegionDark) writer.Write("Dark");
			// This relies on enum order. Icon images declared before Mnu get the "Double" cell
			// class, a second "_Over" image and an extra preload. Mnu and later values get a
			// single image.
			if (TypeIconImage < ButtonTypeIconImage.Mnu  &&  s == "L") writer.Write("Double");
			if (TextSize == ButtonTextSizeType.Large  &&  s == "R") writer.Write("Large");
			if (Enabled) writer.Write("Enabled");
			else writer.Write("Disabled");
			writer.Write("\"");
		}


		private void RenderIconButtonImage(HtmlTextWriter writer) {
			if (TypeIconImage < ButtonTypeIconImage.Mnu) {
				writer.Write("<img id=\"" + ClientID + "_Icon1\" alt=\"\" width=\"16px\" height=\"16px\" ");
				writer.Write("src=\"" + Internal_CommonImagePath + "icon");
				// IconBoxed never uses the Dark file. This matches GetIconUniqueString, so the
				// preloaded images are the same files as the rendered src.
				if (InternalSettings_RegionDark  &&  Type != ButtonType.IconBoxed) writer.Write("Dark");
				writer.Write("_" + TypeIconImage);
				if (Enabled) writer.Write("_Enabled.gif\" class=\"Icon1Enabled\"");
				else writer.Write("_Disabled.gif\" class=\"Icon1Disabled\"");
				writer.Write(" border=\"0\"");
				RenderTooltipTitle(writer);							// This applies to IE tool-tip popups.
				writer.Write("/>");
				writer.Write("<img id=\"" + ClientID + "_Icon2\" alt=\"\" width=\"16px\" height=\"16px\" ");
				writer.Write("src=\"" + Internal_CommonImagePath + "icon");
				if (InternalSettings_RegionDark  &&  Type != ButtonType.IconBoxed) writer.Write("Dark");
				writer.Write("_" + TypeIconImage);
				if (Enabled) writer.Write("_Over.gif\" class=\"Icon2Enabled\"");
				else writer.Write("_Over.gif\" class=\"Icon2Disabled\"");
				writer.Write(" border=\"0\"");
				RenderTooltipTitle(writer);							// This applies to IE tool-tip popups.
				writer.Write("/>");
			}
			else { 
				writer.Write("<img id=\"" + ClientID + "_Icon\" alt=\"\" width=\"16px\" height=\"16px\" ");
				writer.Write("src=\"" + Internal_CommonImagePath + "icon");
				if (InternalSettings_RegionDark  &&  Type != ButtonType.IconBoxed) writer.Write("Dark");
				writer.Write("_" + TypeIconImage);
				if (Enabled) writer.Write("_Enabled.gif\"");
				else writer.Write("_Disabled.gif\"");
				writer.Write(" border=\"0\"");
				RenderTooltipTitle(writer);								// This applies to IE tool-tip popups.
				writer.Write("/>");
			}
		}

		private string GetIconUniqueString() {
			StringBuilder builder = new StringBuilder();
			builder.Append("icon");
			if (InternalSettings_RegionDark  &&  Type != ButtonType.IconBoxed) builder.Append("Dark");
			builder.Append("_");
			builder.Append(TypeIconImage);
			return builder.ToString();
		}


		private void RenderIconButton(HtmlTextWriter writer) {
			if (HasControls()  ||  Text.Length != 0) {
			
				RenderTabSelectStart(writer, "IconButton");			// Shows wide-text tab-selection

				writer.Write("<table");
				RenderEventHandlers(writer,"IconButton");		// for non-menu buttons, this is on all controls, like Table, TDs etc.
				writer.Write("\r\n\t\tid=\"" + ClientID + "\"");
				writer.Write(" cellpadding=\"0\" cellspacing=\"0\"");
				RenderButtonClass(writer);
				RenderHiddenStyle(writer);
				writer.Write(">\r\n\t<tr>");

				if (TextPosition == ButtonTextPosition.RightOfButton) {
					writer.Write("\r\n\t\t<td id=\"" + ClientID + "_L\"");
					RenderIconButtonClass(writer,"L");
					writer.Write(" valign=\"top\">");
					RenderIconButtonImage(writer);
					writer.Write("</td>" +

						"\r\n\t\t<td id=\"" + ClientID + "_R\"");
					RenderIconButtonClass(writer,"R");
					RenderButtonVerticalAlignment(writer);
					if (! Wrap) writer.Write(" nowrap");
					writer.Write(" style=\"padding-left:3px\">");
					RenderText(writer);
					RenderNonMenuChildren(writer);
					writer.Write("</td>");
				}
				else {
					writer.Write("\r\n\t\t<td id=\"" + ClientID + "_R\"");
					RenderIconButtonClass(writer,"R");
					RenderButtonVerticalAlignment(writer);
					if (! Wrap) writer.Write(" nowrap");
					writer.Write(" style=\"padding-right:3px\">");
					RenderText(writer);
					RenderNonMenuChildren(writer);
					writer.Write("</td>");

					writer.Write("\r\n\t\t<td id=\"" + ClientID + "_L\"");
					RenderIconButtonClass(writer,"L");
					writer.Write(" valign=\"top\">");
					RenderIconButtonImage(writer);
					writer.Write("</td>");
				}
				
				writer.Write("\r\n\t</tr>\r\n\t</table>");
				RenderTabSelectEnd(writer);
				RenderEnablementImage(writer);
			}

			// This is the section that has no Text and no controls.  (Only if an image has been selected.)
			else {
				RenderTabSelectStart(writer, "IconButton");			// Shows wide-text tab-selection

				writer.Write("<table cellpadding=\"0\" cellspacing=\"0\"");
				RenderEventHandlers(writer,"IconButton");		// for non-menu buttons, this is on all controls, like Table, TDs etc.
				writer.Write("\r\n\t\tid=\"" + ClientID + "\"");
				RenderButtonClass(writer);
				RenderHiddenStyle(writer);
				writer.Write("><tr>" +
						"\r\n\t\t<td id=\"" + ClientID + "_L\"");
				RenderIconButtonClass(writer,"L");
				writer.Write(">");
				RenderIconButtonImage(writer);
				writer.Write("</td></tr></table>");
				
				RenderTabSelectEnd(writer);
				RenderEnablementImage(writer);
			}

			// RENDER PRELOADING IMAGES
			if (StringUtils.IncludePreloadImages(Page, GetIconUniqueString())) {
				
				if (Internal_DisplayPreloadedImages) writer.Write("<div>");
				else writer.Write("<div style=\"display:none;\">");
				writer.Write("<img alt=\"\" src=\"" + Internal_CommonImagePath + GetIconUniqueString() + "_Enabled.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_CommonImagePath + GetIconUniqueString() + "_Disabled.gif\"/>");
				if (TypeIconImage < ButtonTypeIconImage.Mnu) writer.Write("<img alt=\"\" src=\"" + Internal_CommonImagePath + GetIconUniqueString() + "_Over.gif\"/>");
				writer.Write("</div>");
			}
			RenderCachedImagesForMenu(writer); 
		}



		/***************************************************************
		 * ICON BOX BUTTONS                                        
		***************************************************************/

		private void RenderBoxButtonImage(HtmlTextWriter writer) {
			// Box buttons take their icon from TypeExtendedImage, which falls back to
			// TypeIconImage when unset.
			if (InternalSettings_BoxButtonSelectable_Dark != InternalSettings_BoxButtonOver_Dark) {
				writer.Write("<img alt=\"\" id=\"" + ClientID + "_Icon1\" width=\"16px\" height=\"16px\" ");  // We need the identifier for disabling background scripts.
				writer.Write("src=\"" + Internal_CommonImagePath + "icon");
				if (InternalSettings_BoxButtonSelectable_Dark) writer.Write("Dark");
				writer.Write("_" + TypeExtendedImage);
				if (Enabled) writer.Write("_Enabled.gif\" class=\"Icon1Enabled\"");
				else writer.Write("_Disabled.gif\" class=\"Icon1Disabled\"");
				writer.Write(" border=\"0\"");
				RenderTooltipTitle(writer);							// This applies to IE tool-tip popups.
				writer.Write(">");					

				writer.Write("<img alt=\"\" id=\"" + ClientID + "_Icon2\" width=\"16px\" height=\"16px\" ");  // We need the identifier for disabling background scripts.
				writer.Write("src=\"" + Internal_CommonImagePath + "icon");
				if (InternalSettings_BoxButtonOver_Dark) writer.Write("Dark");
				writer.Write("_" + TypeExtendedImage);
				if (Enabled) writer.Write("_Enabled.gif\" class=\"Icon2Enabled\"");
				else writer.Write("_Enabled.gif\" class=\"Icon2Disabled\"");
				writer.Write(" border=\"0\"");
				RenderTooltipTitle(writer);							// This applies to IE tool-tip popups.
				writer.Write(">");					
			}
			else {
				writer.Write("<img alt=\"\" id=\"" + ClientID + "_Icon\" width=\"16px\" height=\"16px\" ");  // We need the identifier for disabling background scripts.
				writer.Write("src=\"" + Internal_CommonImagePath + "icon");
				if (InternalSettings_BoxButtonSelectable_Dark) writer.Write("Dark");
				writer.Write("_" + TypeExtendedImage);
				if (Enabled) writer.Write("_Enabled.gif\"");
				else writer.Write("_Disabled.gif\"");
				writer.Write(" border=\"0\"");
				RenderTooltipTitle(writer);							// This applies to IE tool-tip popups.
				writer.Write(">");					
			}
		}


		private void RenderIconBoxClass(HtmlTextWriter writer, string s) {
			writer.Write(" class=\"");
			// An empty s marks the outer table, which always gets the box mouse-behavior class
			// whatever the browser. For example, a reduced-importance text cell gives
			// "BoxButtonFadedREnabled".
			if (s == "") writer.Write("BehaveBoxButtonMouse ");
			writer.Write("BoxButton");
			if (Importance == ButtonImportance.Reduced) writer.Write("Faded");
			writer.Write(s);
			if (Enabled) writer.Write("Enabled");
			else writer.Write("Disabled");
			writer.Write("\"");
		}


		private void RenderIconBoxButton(HtmlTextWriter writer) {
			// The tab-select anchor opens before the branch, so both layouts sit inside it.
			RenderTabSelectStart(writer, "BoxButton");			// Show wide-text tab-selection
			if (HasControls()  ||  Text.Length != 0) {			

				writer.Write("<table");
				RenderEventHandlers(writer,"BoxButton");			// for non-menu buttons, this is on all controls, like Table, TDs etc.
				writer.Write(" id=\"" + ClientID + "\"");
				writer.Write(" cellpadding=\"0\" cellspacing=\"0\"");
				RenderIconBoxClass(writer, "");
				RenderHiddenStyle(writer);
				RenderButtonWidth(writer);
				writer.Write("><tr>");

				if (TextPosition == ButtonTextPosition.RightOfButton) {
					writer.Write("\r\n\t\t\t<td valign=\"top\" width=\"16px\">");
					RenderBoxButtonImage(writer);
					writer.Write("</td>" +

						"\r\n\t\t\t<td style=\"padding:0px 3px 0px 3px;\"");
					RenderIconBoxClass(writer, "R");
					RenderButtonHorizontalAlignment(writer);
					RenderButtonVerticalAlignment(writer);
					if (! Wrap) writer.Write(" nowrap");
					writer.Write(" id=\"" + ClientID + "_R\">");
					RenderText(writer);
					RenderNonMenuChildren(writer);
					writer.Write("</td>");
				}
				else {
					writer.Write("\r\n\t\t\t<td style=\"padding:0px 3px 0px 3px;\"");
					RenderIconBoxClass(writer, "R");
					RenderButtonHorizontalAlignment(writer);
					RenderButtonVerticalAlignment(writer);
					if (! Wrap) writer.Write(" nowrap");
					writer.Write(" id=\"" + ClientID + "_R\">");
					RenderText(writer);
					RenderNonMenuChildren(writer);
					writer.Write("</td>" +
				
						"\r\n\t\t\t<td valign=\"top\" width=\"16px\">");
					RenderBoxButtonImage(writer);
					writer.Write("</td>");
				}
				writer.Write("\r\n\t\t</tr></table>");
			}
			else {
		
				writer.Write("<table");
				RenderEventHandlers(writer,"BoxButton");		// for non-menu buttons, this is on all controls, like Table, TDs etc.
				writer.Write(" id=\"" + ClientID + "\"");
				writer.Write(" cellpadding=\"0\" cellspacing=\"0\"");
				RenderIconBoxClass(writer, "");
				RenderHiddenStyle(writer);
				writer.Write("><tr>" +
						"\r\n\t\t\t<td>");
				RenderBoxButtonImage(writer);
				writer.Write("</td></tr></table>");
			}

			RenderTabSelectEnd(writer);
			RenderEnablementImage(writer);

			// RENDER PRELOADING IMAGES
			if (StringUtils.IncludePreloadImages(Page, GetIconUniqueString())) {
				if (Internal_DisplayPreloadedImages) writer.Write("<div>");
				else writer.Write("<div style=\"display:none;\">");
				writer.Write("<img alt=\"\" src=\"" + Internal_CommonImagePath + GetIconUniqueString() + "_Enabled.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_CommonImagePath + GetIconUniqueString() + "_Disabled.gif\"/>");
				if (TypeIconImage < ButtonTypeIconImage.Mnu) writer.Write("<img alt=\"\" src=\"" + Internal_CommonImagePath + GetIconUniqueString() + "_Over.gif\"/>");
				writer.Write("</div>");
			}
			RenderCachedImagesForMenu(writer); 
		}



		/***************************************************************
		* CUSTOM BUTTONS WHERE YOU PROVIDE THE IMAGE ELEMENTS.                                           
		***************************************************************/

		private void RenderCustomButtonClass(HtmlTextWriter writer, string s) {
			writer.Write(" class=\"Icon" + s);
			if (InternalSettings_RegionDark) writer.Write("Dark");
			if (TextSize == ButtonTextSizeType.Large  &&  s == "R") writer.Write("Large");
			if (Enabled) writer.Write("Enabled");
			else writer.Write("Disabled");
			writer.Write("\"");
		}


		private void RenderCustomButton(HtmlTextWriter writer) {
			// Only Text decides the layout here. The children are the button's image and always go
			// in the L cell.
			if (Text.Length != 0) {
			
				RenderTabSelectStart(writer, "IconButton");			// Shows wide-text tab-selection

				writer.Write("<table");
				RenderEventHandlers(writer,"IconButton");		// for non-menu buttons, this is on all controls, like Table, TDs etc.
				writer.Write("\r\n\t\tid=\"" + ClientID + "\"");
				writer.Write(" cellpadding=\"0\" cellspacing=\"0\"");
				RenderButtonClass(writer);
				RenderHiddenStyle(writer);
				writer.Write(">\r\n\t<tr>");

				if (TextPosition == ButtonTextPosition.RightOfButton) {
					writer.Write("\r\n\t\t<td id=\"" + ClientID + "_L\"");
					RenderCustomButtonClass(writer,"L");
					writer.Write(" valign=\"top\">");
					RenderNonMenuChildren(writer);
					writer.Write("</td>" +

						"\r\n\t\t<td id=\"" + ClientID + "_R\"");
					RenderCustomButtonClass(writer,"R");
					RenderButtonVerticalAlignment(writer);
					if (! Wrap) writer.Write(" nowrap");
					writer.Write(" style=\"padding-left:3px\">");
					RenderText(writer);
					writer.Write("</td>");
				}
				else {
					writer.Write("\r\n\t\t<td id=\"" + ClientID + "_R\"");
					RenderCustomButtonClass(writer,"R");
					RenderButtonVerticalAlignment(writer);
					if (! Wrap) writer.Write(" nowrap");
					writer.Write(" style=\"padding-right:3px\">");
					RenderText(writer);
					writer.Write("</td>");

					writer.Write("\r\n\t\t<td id=\"" + ClientID + "_L\"");
					RenderCustomButtonClass(writer,"L");
					writer.Write(" valign=\"top\">");
					RenderNonMenuChildren(writer);
					writer.Write("</td>");
				}
				
				writer.Write("\r\n\t</tr>\r\n\t</table>");
				RenderTabSelectEnd(writer);
				RenderEnablementImage(writer);
			}

			else {
				RenderTabSelectStart(writer, "IconButton");			// Shows wide-text tab-selection

				writer.Write("<table cellpadding=\"0\" cellspacing=\"0\"");
				RenderEventHandlers(writer,"IconButton");		// for non-menu buttons, this is on all controls, like Table, TDs etc.
				writer.Write("\r\n\t\tid=\"" + ClientID + "\"");
				RenderButtonClass(writer);
				RenderHiddenStyle(writer);
				writer.Write("><tr>" +
						"\r\n\t\t<td id=\"" + ClientID + "_L\"");
				RenderCustomButtonClass(writer,"L");
				writer.Write(">");
				RenderNonMenuChildren(writer);
				writer.Write("</td></tr></table>");
				
				RenderTabSelectEnd(writer);
				RenderEnablementImage(writer);
			}

			RenderCachedImagesForMenu(writer); 
		}



		/***************************************************************
		 * Phantom Buttons
		***************************************************************/

		private void RenderPhantomButton(HtmlTextWriter writer) {
			if (WidgetWithSkin.HtmlComments) {
				writer.Write("<!-- Phantom Button :  " + ClientID + " -->");
			}

			// A phantom button has no visible parts: only a span that carries the click action,
			// plus the enablement image. Hide, show and text scripts return nothing for it.
			writer.Write("<span onclick=\"");
			RenderAction(writer);
			writer.Write("\" id=\"" + ClientID + "\"/>");
			RenderEnablementImage(writer);
		}
	}	// End of Widget Class.
}	// End of Namespace
