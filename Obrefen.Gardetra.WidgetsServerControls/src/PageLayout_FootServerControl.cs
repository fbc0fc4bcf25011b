namespace Obrefen.Gardetra.WidgetsServerControls {
	using System ;
	using System.ComponentModel ;
	using System.Web ;
	using System.Web.UI ;
	using System.Web.UI.WebControls ;
	using System.Web.UI.WebControls.WebParts ;


	/// <summary>
	/// Used on PageLayout for Footer HTML.
	/// </summary>
	[
	ToolboxData("<{0}:PageLayout_Foot runat=server></{0}:PageLayout_Foot>"), 
	ParseChildren(false), 
	DefaultProperty("Text"), 
	Designer(typeof(PageLayout_FootDesigner))
	]
	public class PageLayout_Foot : Obrefen.Gardetra.WidgetsServerControls.WidgetWithSkin_Text {
		#region Properties

		/// <summary>
		/// Whether Logo is displayed.
		///     The default is defined in Web.Config.
		/// </summary>
		[
		Category("Appearance"), 
		Bindable(true), 
		DefaultValue(true), 
		Description("Whether Logo is displayed. The default is defined in Web.Config.")
		]
		public virtual bool DisplayLogo{
			get {
				object o = this.ViewState["DisplayLogo"] ;
				// If nothing is stored in ViewState, this falls back to a shared default held by
				// WidgetWithSkin. DefaultValue(true) above is only designer metadata and need not
				// match that default.
				return((o == null)?Obrefen.Gardetra.WidgetsServerControls.WidgetWithSkin.Internal_DefaultDisplayLogoInFooter:(bool)o) ;
			}
			set {this.ViewState["DisplayLogo"] = value ; }
		}//Property DisplayLogo


		/// <summary>
		/// Whether the footer display is centered.
		/// Centered is the old Style.
		///     The default is defined in Web.Config.
		/// </summary>
		[
		Category("Appearance"), 
		Bindable(true), 
		DefaultValue(true), 
		Description("Whether the footer display is centered. Centered is the old Style. The default is defined in Web.Config.")
		]
		public virtual bool CenteredFooter{
			get {
				object o = this.ViewState["CenteredFooter"] ;
				// Same fallback rule as DisplayLogo. The shared default applies only while nothing
				// is stored in ViewState.
				return((o == null)?Obrefen.Gardetra.WidgetsServerControls.WidgetWithSkin.Internal_DefaultCenteredFooter:(bool)o) ;
			}
			set {this.ViewState["CenteredFooter"] = value ; }
		}//Property CenteredFooter

		
		/// <summary>
		/// These statics are shared by every instance in the application domain. Once Text has been
		/// read or set, every footer on every page and request uses the same string until the
		/// domain restarts.
		/// </summary>
		private static string textForCopyright = "" ;
		private static bool gotTextForCopyright = false ;


		/// <summary>
		/// String used for translation of the phrase: 
		///	 Copyright © {0} Obrefen Corporation.  All rights reserved.
		/// </summary>
		[
		Category("Appearance"), 
		Bindable(true), 
		DefaultValue(""), 
		Description("String used for translation of the phrase: Copyright © {0} Obrefen Corporation. All rights reserved.")
		]
		public override string Text{
			get {
				// Lookup order is the TextForCopyright app setting, then the legacy
				// TextforCopyright key, then the built-in default. The result is cached, so later
				// config edits are not picked up. Nothing is locked, so concurrent first reads may
				// each run the lookup.
				if(PageLayout_Foot.gotTextForCopyright) {
					return(PageLayout_Foot.textForCopyright) ;
				} else {
					PageLayout_Foot.textForCopyright = StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextForCopyright") ;
					if(PageLayout_Foot.textForCopyright == null || PageLayout_Foot.textForCopyright.Length == 0) {PageLayout_Foot.textForCopyright = StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextforCopyright") ;}//Legacy
					if(PageLayout_Foot.textForCopyright == null || PageLayout_Foot.textForCopyright.Length == 0) { PageLayout_Foot.textForCopyright = "Copyright © 1996-{0} Obrefen Corporation. All rights reserved.";}//Default
					PageLayout_Foot.gotTextForCopyright = true ;
					return(PageLayout_Foot.textForCopyright) ;
				}//if ... else
			}
			set {
				// A set replaces the cached text for all instances. Because the flag is also set,
				// an empty value stays empty and never falls back to config or to the default.
				PageLayout_Foot.textForCopyright = value ;
				PageLayout_Foot.gotTextForCopyright = true ;
			}
		}//Property Text

		
		/// <summary>
		/// The Arguments {0}, {1} ...  in the Text String.
		/// Defaults to year.
		/// </summary>
		[
		Category("Appearance"), 
		Bindable(true), 
		DefaultValue("Current Year"), 
		Description("The Arguments {0}, {1} ... in the Text String. Defaults to year.")
		]
		public override string TextFormatArgs{
			get {
				string s = (string)this.ViewState["TextFormatArgs"] ;
				// The year is worked out on every get and is not stored, so {0} in the default
				// text becomes the current year at render time. Setting any value, even an empty
				// one, replaces the year.
				return((s == null)?DateTime.Now.Year.ToString():s) ;
			}
			set {this.ViewState["TextFormatArgs"] = value ; }
		}//Property TextFormatArgs


		/// <summary>
		/// DO Not Use a ToolTip.
		/// Hide this Inherited Property
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		new private string ToolTip{get {return(null) ;} set {}}//Property ToolTip

		/// <summary>
		/// DO Not Use a ToolTip.
		/// Hide this Inherited Property
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		new private bool LocalizeToolTip{get {return(true) ;} set {}}//Property LocalizeToolTip

		
		/// <summary>
		/// NavigateUrl.
		/// URL used for the copyright text.
		/// </summary>
		[
		Category("Navigation"), 
		Bindable(true), 
		DefaultValue("http://www.vendor.example/legal"), 
		Description("NavigateUrl. URL used for the copyright text.")
		]
		public virtual string NavigateUrl{
			get {
				string s = (string)this.ViewState["NavigateUrl"] ;
				// A value starting with "~/" is resolved against the application path at render
				// time. Any other value is written as given.
				return((s == null)?"http://www.vendor.example/legal":s) ;
			}
			set {this.ViewState["NavigateUrl"] = value ; }
		}//Property NavigateUrl

		#endregion

		#region Render

		/// <summary>
		/// Renders the control in HTML
		/// </summary>
		override protected void Render(HtmlTextWriter writer) {
			// A hidden footer writes nothing, not even the HTML comment markers, and skips the
			// parent check.
			if(! this.Visible) {return ;}
			this.CheckParentsAndChildren() ;

			if(Obrefen.Gardetra.WidgetsServerControls.WidgetWithSkin.HtmlComments) {writer.Write("\r\n<!-- =======================\r\n\t [[[Layout]]] Foot Start\r\n\t ======================= -->") ;}
			this.RenderContent(writer) ;
			if(Obrefen.Gardetra.WidgetsServerControls.WidgetWithSkin.HtmlComments) {writer.Write("\r\n<!-- =====================\r\n\t [[[Layout]]] Foot End\r\n\t ===================== -->\r\n") ;}
	
		}//Render
		private void CheckParentsAndChildren() {
			if(! ((object)this.Parent is PageLayout)) {
				throw new ApplicationException(
					"PageLayout_Foot (" + this.ClientID +
					") must have PageLayout parent. Currently has " + this.Parent.GetType() +
					" (" + this.Parent.ClientID + ")."
				) ;
			}//if
		}//CheckParentsAndChildren

		/// <summary>
		/// Only visible PageLayout_Foot_Version children are written here, in child order. If there
		/// are several, all of them render.
		/// </summary>
		private void RenderVersion(HtmlTextWriter writer) {
			if(this.HasControls()) {
				int numControls = this.Controls.Count ;

				for(int i=0; i<numControls; i++) {
					if(this.Controls[i] is PageLayout_Foot_Version && this.Controls[i].Visible) {
						this.Controls[i].RenderControl(writer) ;
					}//if
				}//for
			}//if
		}//RenderVersion

		/// <summary>
		/// This returns the number of visible non-version children rendered, not counting
		/// LiteralControl. For example, whitespace plus one link gives 1, so a separator follows.
		/// Whitespace alone gives 0, so none follows.
		/// </summary>
		private int RenderChildrenExcludingVersion(HtmlTextWriter writer) {
			int numRenderedExcludingVersion = 0 ;

			if(this.HasControls()) {
				int numControls = this.Controls.Count ;

				for(int i=0; i<numControls; i++) {
					if(! (this.Controls[i] is PageLayout_Foot_Version) && this.Controls[i].Visible) {
						this.Controls[i].RenderControl(writer) ;
						if(! (this.Controls[i] is LiteralControl) ) {
							numRenderedExcludingVersion ++ ;//Not Text
						}//if
					}//if
				}//for
			}//if
			return(numRenderedExcludingVersion) ;
		}//RenderChildrenExcludingVersion


		/// <summary>
		/// Renders the Main Content
		/// </summary>
		private void RenderContent(HtmlTextWriter writer) {
			// The outer table uses this control's ClientID. The inner table and first cell use the
			// parent's ClientID with the _ft_W and _ft_P suffixes.
			writer.Write("\r\n<table id=\"") ;
			writer.Write(this.ClientID) ;
			writer.Write("\" width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\"><tr><td>\r\n<table id=\"") ;
			writer.Write(this.Parent.ClientID) ;//PageLayout_Foot.ClientID is different than the value from ClientID, so use this.Parent.ClientID.
			writer.Write("_ft_W\" width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r\n<tr>\r\n\t<td id=\"") ;//Matches Template with "_ft_W".
			writer.Write(this.Parent.ClientID) ;//PageLayout_Foot.ClientID is different than the value from ClientID, so use this.Parent.ClientID.
			writer.Write("_ft_P\" class=\"GFooter\" width=\"10px\"><img alt=\"\" src=\"") ;//Also maches Template with "ft_P".
			writer.Write(this.Internal_CommonImagePath) ;
			writer.Write("spacer.gif") ;
			writer.Write("\" width=\"10px\" height=\"23px\"/></td>") ;

			// Both layouts give five columns per row. Centered is 1 + colspan 3 + 1; the other is
			// 1 + left + spacer + right + 1. The logo rows depend on this through colspan 5.
			if(this.CenteredFooter) {
				writer.Write("\r\n\t<td colspan=\"3\" class=\"GFooter\" align=\"center\" nowrap>") ;
				//-BEG- -Verions
				if(this.HasControls()) {
					int numRendered = this.RenderChildrenExcludingVersion(writer) ;

					if(numRendered > 0) {
						writer.Write("<span class=\"tinyReg") ;
						if(this.Internal_RegionDark(PageRegionType.PageFooter)) {writer.Write(" BgDark") ;}
						writer.Write("\">") ;
						writer.Write(" | ");
						writer.Write("</span>") ;
					}//if
				}//if
				//-END- -Verions
				writer.Write("<span class=\"copyrightText") ;
				if(this.Internal_RegionDark(PageRegionType.PageFooter)) {writer.Write(" BgDark") ;}
				writer.Write("\"><a href=\"") ;
				if(Obrefen.Gardetra.WidgetsServerControls.WidgetWithSkin.InDesignMode) {
					writer.Write(GlobalUtilities.EscapeSingleQuotes(this.NavigateUrl)) ;//Do NOT use ResovleClientURL at Design Time, so to avoid 
					//Error from being thrown and a big red box.
				} else if(this.NavigateUrl.StartsWith("~/")) {
					// For example, "~/legal" under an application at /app becomes /app/legal. This
					// reads HttpContext.Current, so it needs a live request.
					writer.Write(HttpContext.Current.Request.ApplicationPath.TrimEnd('/')) ;
					writer.Write(GlobalUtilities.EscapeSingleQuotes(this.NavigateUrl.Substring(1))) ;
				} else {
					writer.Write(GlobalUtilities.EscapeSingleQuotes(this.NavigateUrl)) ;
				}//if ... else
				writer.Write("\" target=\"_blank\" onmouseover=\"return true;\"><span class=\"StyledHyperLink\">") ;
				this.RenderText(writer, "Copyright © 1996-{0} Obrefen Corporation. All rights reserved.");
				writer.Write("</span></a></span>") ;
				this.RenderVersion(writer) ;
				writer.Write("\r\n\t</td>") ;
			} else {
				writer.Write("\r\n\t<td class=\"GFooter\" align=\"left\" nowrap>") ;
				this.RenderVersion(writer) ;
				writer.Write("\r\n\t</td>") ;
				writer.Write("\r\n\t<td class=\"GFooter\" width=\"10px\"><img alt=\"\" src=\"") ;
				writer.Write(this.Internal_CommonImagePath) ;
				writer.Write("spacer.gif") ;
				writer.Write("\" width=\"10px\" height=\"23px\"/></td>") ;
				writer.Write("\r\n\t<td class=\"GFooter\" align=\"right\" nowrap>") ;
				//-BEG- -Verions
				if(this.HasControls()) {
					int numRendered = this.RenderChildrenExcludingVersion(writer) ;

					if(numRendered > 0) {
						writer.Write("<span class=\"tinyReg") ;
						if(this.Internal_RegionDark(PageRegionType.PageFooter)) {writer.Write(" BgDark") ;}
						writer.Write("\">") ;
						writer.Write(" | ");
						writer.Write("</span>") ;
					}//if
				}//if
				//-END- -Verions
				writer.Write("<span class=\"copyrightText") ;
				if(this.Internal_RegionDark(PageRegionType.PageFooter)) {writer.Write(" BgDark") ;}
				writer.Write("\"><a href=\"") ;
				if(Obrefen.Gardetra.WidgetsServerControls.WidgetWithSkin.InDesignMode) {
					writer.Write(GlobalUtilities.EscapeSingleQuotes(this.NavigateUrl)) ;//Do NOT use ResovleClientURL at Design Time, so to avoid 
					//Error from being thrown and a big red box.
				} else if(this.NavigateUrl.StartsWith("~/")) {
					writer.Write(HttpContext.Current.Request.ApplicationPath.TrimEnd('/')) ;
					writer.Write(GlobalUtilities.EscapeSingleQuotes(this.NavigateUrl.Substring(1))) ;
				} else {
					writer.Write(GlobalUtilities.EscapeSingleQuotes(this.NavigateUrl)) ;
				}//if ... else
				writer.Write("\" target=\"_blank\" onmouseover=\"return true;\"><span class=\"StyledHyperLink\">") ;
				this.RenderText(writer, "Copyright © 1996-{0} Obrefen Corporation. All rights reserved.");
				writer.Write("</span></a></span>") ;
				writer.Write("\r\n\t</td>") ;
			}//if ... else
	
			writer.Write("\r\n\t<td class=\"GFooter\" width=\"10px\"><img alt=\"\" src=\"") ;
			writer.Write(this.Internal_CommonImagePath) ;
			writer.Write("spacer.gif") ;
			writer.Write("\" width=\"10px\" height=\"23px\"/></td>") ;
			writer.Write("\r\n</tr>\r\n") ;
			// The logo block adds three rows, each spanning all five columns: a 10px spacer, the
			// logo link, then another 10px spacer.
			if(this.DisplayLogo) {
				writer.Write("\r\n<tr>\r\n\t<td colspan=\"5\"><img alt=\"\" src=\"") ;
				writer.Write(this.Internal_CommonImagePath) ;
				writer.Write("spacer.gif") ;
				
				writer.Write("\" width=\"10px\" height=\"10px\"/></td>\r\n</tr>\r\n<tr>\r\n\t<td colspan=\"5\" align=\"center\"><a href=\"http://www.vendor.example\" target=\"_blank\" onmouseover=\"return true;\"><img alt=\"\" src=\"") ;
				// The logo comes from Internal_ImagePath, while every spacer uses
				// Internal_CommonImagePath.
				writer.Write(this.Internal_ImagePath) ;
				writer.Write("GFooter_Logo.gif") ;
				writer.Write("\" width=\"93px\" height=\"25px\" border=\"0\"/></a></td>\r\n</tr>\r\n<tr>\r\n\t<td colspan=\"5\">") ;
				writer.Write("<img alt=\"\" src=\"") ;
				writer.Write(this.Internal_CommonImagePath) ;
				writer.Write("spacer.gif") ;
				writer.Write("\" width=\"10px\" height=\"10px\"/></td>\r\n</tr>") ;
			}//if
			// This closes the inner _ft_W table, then the outer wrapper table.
			writer.Write("\r\n</table>\r\n</td></tr></table>\r\n") ;
		}//RenderContent

		#endregion

	}//PageLayout_Foot


	/// <summary>
	/// Used on PageLayout for Footer HTML.
	/// </summary>
	[
	ToolboxData("<{0}:PageLayout_Foot_Version runat=server></{0}:PageLayout_Foot_Version>"), 
	ParseChildren(false), 
	DefaultProperty("Text"), 
	Designer(typeof(PageLayout_Foot_VersionDesigner))
	]
	public class PageLayout_Foot_Version : Obrefen.Gardetra.WidgetsServerControls.WidgetWithSkin_Text {
		#region Properties

		/// <summary>
		/// DO Not Use a ToolTip.
		/// Hide the Inherited Property
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		new private string ToolTip{get {return(null) ;} set {}}//Property ToolTip

		/// <summary>
		/// DO Not Use a ToolTip.
		/// Hide the Inherited Property
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		new private bool LocalizeToolTip{get {return(true) ;} set {}}//Property LocalizeToolTip

		#endregion

		#region Render

		/// <summary>
		/// Renders the control in HTML
		/// </summary>
		override protected void Render(HtmlTextWriter writer) {
			// A hidden version writes nothing, and skips the parent check.
			if(! this.Visible) {return ;}
			this.CheckParentsAndChildren() ;

			if(Obrefen.Gardetra.WidgetsServerControls.WidgetWithSkin.HtmlComments) {writer.Write("\r\n<!-- ===============================\r\n\t [[[Layout]]] Foot Version Start\r\n\t =============================== -->") ;}
			this.RenderContent(writer) ;
			if(Obrefen.Gardetra.WidgetsServerControls.WidgetWithSkin.HtmlComments) {writer.Write("\r\n<!-- =============================\r\n\t [[[Layout]]] Foot Version End\r\n\t ============================= -->\r\n") ;}
	
		}//Render
		private void CheckParentsAndChildren() {
			// The parent must be a PageLayout_Foot, because RenderContent casts Parent to read
			// CenteredFooter.
			if(! ((object)this.Parent is PageLayout_Foot)) {
				throw new ApplicationException(
					"PageLayout_Foot_Version (" + this.ClientID +
					") must have PageLayout_Foot parent. Currently has " + this.Parent.GetType() +
					" (" + this.Parent.ClientID + ")."
				) ;
			}//if
		}//CheckParentsAndChildren

		/// <summary>
		/// Renders the Main Content
		/// </summary>
		private void RenderContent(HtmlTextWriter writer) {
			// Nothing is written when Text is null or empty and there are no child controls.
			if((this.Text!=null && this.Text.Length>0) || this.HasControls()) {
				if(((PageLayout_Foot)this.Parent).CenteredFooter) {
					writer.Write("<span class=\"tinyReg") ;
					if(this.Internal_RegionDark(PageRegionType.PageFooter)) {writer.Write(" BgDark") ;}
					writer.Write("\">") ;
					writer.Write(" (");
					writer.Write("</span>") ;
				}//if

				writer.Write("<span class=\"tinyReg") ;
				if(this.Internal_RegionDark(PageRegionType.PageFooter)) {writer.Write(" BgDark") ;}
				writer.Write("\">") ;
				this.RenderText(writer);
				// " - " is written only when there is both Text and at least one child. For
				// example, "2.1 - " is followed by the children.
				if(this.Text!=null && this.Text.Length>0 && this.HasControls()) {writer.Write(" - ") ;}
				writer.Write("</span>") ;
				// Children render outside the tinyReg span, so they do not get its class.
				this.RenderChildren(writer) ;
				
				if(((PageLayout_Foot)this.Parent).CenteredFooter) {
					writer.Write("<span class=\"tinyReg") ;
					if(this.Internal_RegionDark(PageRegionType.PageFooter)) {writer.Write(" BgDark") ;}
					writer.Write("\">") ;
					writer.Write(")");
					writer.Write("</span>") ;
				}//if
			}//if
		}//RenderContent

		#endregion

	}//PageLayout_Foot_Version

}//Namespace
