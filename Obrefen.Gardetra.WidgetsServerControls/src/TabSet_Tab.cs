/*
 * Renders one tab of a TabSet as a table cell, styled as disabled, selected or unselected, holding
 * an optional image, the tab text, any child controls and a "mark" that is either the parent's
 * mark image or an asterisk. The mark state lives in a hidden input child created in
 * CreateChildControls. TabMarked reads the posted form value first, falls back to the hidden
 * input's own value, and caches the result in tabMark. The JavaScript_* methods return script
 * snippets that change the mark or text in the browser, keyed to ClientID and the hidden input's
 * client id. Render requires a TabSet parent and writes TabMarked back before output, so the
 * hidden field carries the current state.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Obrefen.Gardetra.WidgetsServerControls {
	/// <summary>
	/// TabSet_Tab inherits from WidgetWithSkin_TextButtonSelectable.  TabSet_Tab establishes a web site navigation grouping (tab) tied to a TabSet_Body container.  TabSet_Tab is for use only with a TabSet (parent) and should contain a TabSet_Body (sibling).  TabSet_Tab markup, other than root, should be placed in a TabSet_Body container.  Additionally, TabSet_Tab provides flexiblity to use client-based tab switching, similar to a style-set technology, or to use server-based tab switching, similar to the Web Parts MultiView control.
	/// </summary>
	[ToolboxData("<{0}:TabSet_Tab runat=server></{0}:TabSet_Tab>")]
	[Designer(typeof(TabSet_TabDesigner))]
	[DefaultProperty("Text"), System.Web.UI.ParseChildren(false)]
	public class TabSet_Tab : WidgetWithSkin_TextButtonSelectable, IWidgetTextChangeByJavaScript {
		public TabSet_Tab() {
		}

		public TabSet_Tab( string text ) {
			this.Text = text;
		}

		/// <summary>
		/// Setting Action to URL makes the tab navigate to navigateUrl when clicked.
		/// </summary>
		public TabSet_Tab( string text, string navigateUrl ) {
			this.Text = text;
			this.Action = ButtonAction.URL;
			this.NavigateUrl = navigateUrl;
		}

		public TabSet_Tab( string text, string navigateUrl, string target ) {
			this.Text = text;
			this.Action = ButtonAction.URL;
			this.NavigateUrl = navigateUrl;
			this.Target = target;
		}

		/// <summary>
		/// Cached "true"/"false" string for the mark; null means it has not yet been read this
		/// request, so the getter loads it.
		/// </summary>
		private string tabMark;

		/// <summary>
		/// Hidden input that carries the mark across postbacks, including changes made in the
		/// browser by TabMark.Set and TabMark.Clear.
		/// </summary>
		private HtmlInputHidden _tabMarkedTextBox;


		///summary
		/// Whether to mark the tab with a * (default).  Can also show or hide a specified image.  Last call winds.
		///summary
		[Category("Behavior"), Bindable(true), DefaultValue(false), Description("Mark tab with a * or specified image. {true, false}")]
		public virtual bool TabMarked {
			// Lookup order is the cached value, then the posted form field under the hidden
			// input's Name, then the input's Value. Any string other than "true" yields false; for
			// example, a posted "false" caches "false" and returns false.
			get {
				EnsureChildControls();
				if(tabMark != null) {
					if(tabMark == "true") return true; else return false;
				}
				else {
					string valueTabMarked;

					// In design mode there is no request, so the form lookup is skipped and the
					// empty value falls through to the hidden input.
					if(WidgetWithSkin.InDesignMode)
						valueTabMarked = "";
					else
						valueTabMarked = HttpContext.Current.Request.Form.Get(_tabMarkedTextBox.Name);

					// An empty posted value counts as absent, so it does not override the input's
					// own value.
					if((valueTabMarked == null)|| (valueTabMarked.Length < 1))
						tabMark = _tabMarkedTextBox.Value;
					else
						tabMark = valueTabMarked;

					if(tabMark == "true") return true; else return false;
				}
			}
			// Writing both the cache and the hidden input lets the next render emit the new state.
			set {
				EnsureChildControls();
				if (value) tabMark = "true"; else tabMark = "false";
				_tabMarkedTextBox.Value = tabMark;
			}
		}
		///summary
		/// Image, including Path.
		///summary
		[Category("Appearance"), Bindable(true), DefaultValue(""), Description("Image, including Path.")]
		public virtual string Image {
			get {
				// With nothing in view state, the getter returns an empty string, and
				// RenderTabLabel then draws no image.
				string s = (string)ViewState["Image"];
				return((s == null) ? String.Empty : s);
			}

			set {
				ViewState["Image"] = value;
			}
		}
		///summary
		/// Image Width.
		///summary
		[Category("Appearance"), Bindable(true), DefaultValue("0px"), Description("Image Width.")]
		public virtual Unit ImageWidth {
			get {
				object o = ViewState["ImageWidth"];
				// The Unit is stored as its string form and parsed back. With no entry, the getter
				// returns Unit.Empty, which makes RenderImageWidth skip the width attribute.
				if (o == null) return (Unit.Empty); else return (new Unit((string)o));
			}
			set {ViewState["ImageWidth"] = value.ToString();}
		}
		///summary
		/// Image Height.
		///summary
		[Category("Appearance"), Bindable(true), DefaultValue("0px"), Description("Image Height.")]
		public virtual Unit ImageHeight {
			get {
				object o = ViewState["ImageHeight"];
				if (o == null) return (Unit.Empty); else return (new Unit((string)o));
			}
			set {ViewState["ImageHeight"] = value.ToString();}
		}


		/// <summary>
		/// The hidden input's ID is ClientID plus "_tabMarked". TabMarked and the script methods
		/// call EnsureChildControls, so the input exists before they use it.
		/// </summary>
		override protected void CreateChildControls() {
			base.CreateChildControls();

			_tabMarkedTextBox = new HtmlInputHidden();
			_tabMarkedTextBox.ID = this.ClientID + "_tabMarked";
			this.Controls.Add(_tabMarkedTextBox);
		}
		///summary
		/// Display an Tab Mark.  Last call wins.
		///summary
		public virtual string JavaScript_setMark() {
			// A hidden tab renders no markup, so there is nothing to script. KDisplay targets the
			// "_CNG" span that RenderTabLabel emits.
			if(this.Visible) {
				EnsureChildControls();
				return "{KDisplay('" + ClientID + "_CNG');TabMark.Set('" + _tabMarkedTextBox.ClientID +"');}";
			}
			else return String.Empty;
		}

		///summary
		/// Turn off the Tab Mark.  Last click wins.
		///summary
		public virtual string JavaScript_clearMark() {
			if(this.Visible) {
				EnsureChildControls();
				return "{KNoDisplay('" + ClientID + "_CNG');TabMark.Clear('" + _tabMarkedTextBox.ClientID +"');}";
			}
			else return String.Empty;
		}

		///summary
		/// Retrieve the Mark.  Returns a string value of "true" or "false"
		///summary
		public virtual string JavaScript_getMark() {
			// A hidden tab yields the literal false, so the surrounding script expression still
			// evaluates.
			if (this.Visible) {
				EnsureChildControls();
				return "(TabMark.Get('"+_tabMarkedTextBox.ClientID+"'))";
			} else return "false";

		}

		///summary
		/// Display a new Text. "text" will be shown as submitted.
		///summary
		public virtual string JavaScript_setText(string s) {
			if(this.Visible) {
				// The text is translated, then JavaScript-string-encoded so it can sit inside the
				// single-quoted literal.
				string strText = HttpUtility.JavaScriptStringEncode(WidgetsServerControls.TranslateText.getTranslation(this,s));
				return "ServerTabs.Text('" + ClientID + "','" + strText + "');";
			}
			else return String.Empty;
		}

		/// <summary>
		/// varName is inserted unquoted, so the browser evaluates it as a JavaScript expression
		/// when the script runs.
		/// </summary>
		public virtual string JavaScript_setTextFromJavascriptVariable(string varName) {
			if(this.Visible) {
				string strText = "ServerTabs.Text('" + ClientID + "'," + varName + ");";
				return strText;
			}
			else return String.Empty;
		}

		protected override void Render( HtmlTextWriter writer ) {
			if(!Visible) return;
			CheckParentsAndChildren();
			
			this.EnsureChildControls();

			// trigger Get to set. Important because skin files are read only in HTML at first Render
			bool i = TabMarked;
			TabMarked = i;
			// Disabled takes precedence over Selected, so a disabled selected tab still gets the
			// TabSetDisabled style.
			if(!Enabled ) {
				RenderDissTab(writer);
			} else {
				if(Selected) {
					RenderOnTab( writer );
				} else {
					RenderOffTab( writer );
				}
			}
		}

		/// <summary>
		/// Rendering casts Parent to TabSet to read the mark image settings, so any other parent is
		/// rejected here first.
		/// </summary>
		private void CheckParentsAndChildren() {
			if(!(Parent is TabSet))
				throw new ApplicationException( "TabSet_Tab (" + this.ClientID + ") must have TabSet parent. Currently has " + Parent.GetType() + " (" + this.Parent.ClientID + ")." );
		}
		#region Show Hide Tab Mark

		private void RenderImageWidth(HtmlTextWriter writer) {
			if(!ImageWidth.IsEmpty) {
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

		/// <summary>
		/// Only Unit.Value is written, without the unit type; a MarkImageWidth of 16px renders as
		/// width="16".
		/// </summary>
		private void RenderMarkImageWidth(HtmlTextWriter writer) {
			if(!((TabSet)Parent).MarkImageWidth.IsEmpty) {
				writer.Write(" width=\"");
				writer.Write(((TabSet)Parent).MarkImageWidth.Value);
				writer.Write("\"");
			}
		}

		/// <summary>
		/// Like the width, only the numeric value is written, and only when the parent has a
		/// MarkImage.
		/// </summary>
		private void RenderMarkImageHeight(HtmlTextWriter writer) {
			if ((((TabSet)Parent).MarkImage != null) && (((TabSet)Parent).MarkImage.Length > 0)) {
				if (!((TabSet)Parent).MarkImageHeight.IsEmpty) {
					writer.Write(" height=\"");
					writer.Write(((TabSet)Parent).MarkImageHeight.Value);
					writer.Write("\"");
				}
			}
		}
		#endregion

		private void RenderTabLabel(HtmlTextWriter writer) {
			// A path starting with "~/" is resolved against the application path. For
			// ApplicationPath "/app/" and Image "~/img/a.gif", TrimEnd gives "/app", Substring(1)
			// gives "/img/a.gif", and the result is "/app/img/a.gif". For a root application, "/"
			// trims to "", giving "/img/a.gif".
			if (Image!=null && Image.Length>0 && !Internal_HideImagesOnTabs) {
				writer.Write("\r\n\t\t\t\t\t<img alt=\"\" src=\"");
				if(InDesignMode) {
					writer.Write(Image);
				} else {
					if (Image.StartsWith("~/")) {
						writer.Write(System.Web.HttpContext.Current.Request.ApplicationPath.TrimEnd('/'));
						writer.Write(Image.Substring(1));
					} else {
						writer.Write(Image);
					}
				}
				writer.Write("\"");
				RenderImageWidth(writer);
				RenderImageHeight(writer);
				writer.Write(" border=\"0\" align=\"absmiddle\"/>&nbsp;");
			}
			///SPAN holds ID=clientID and orig Text
			writer.Write("\r\n\t\t\t\t\t<span id=\"" + ClientID + "\">");
			RenderText(writer);
			writer.Write("</span>");
			// Child controls go into their own span after the text span, so ServerTabs.Text, which
			// targets the ClientID span, does not overwrite them.
			if(HasControls()) {
				writer.Write("<span>");
				RenderChildren(writer);
				writer.Write("</span>");
			}
			// The _CNG span is always emitted and is only hidden with display:none, so KDisplay
			// and KNoDisplay can toggle it in the browser without a postback.
			if(TabMarked) {
				writer.Write("\r\n\t\t\t\t\t<span id=\"" + ClientID + "_CNG\">");
			} else {
				writer.Write("\r\n\t\t\t\t\t<span id=\"" + ClientID + "_CNG\" style=\"display:none;\">");
			}
			// When the parent has no mark image, an asterisk is shown as the mark.
			if((((TabSet)Parent).MarkImage != null) && (((TabSet)Parent).MarkImage.Length > 0)) {
				writer.Write("\r\n\t\t\t\t\t&nbsp;<img alt=\"\" src=\"");
				if(InDesignMode) {
					writer.Write(((TabSet)Parent).MarkImage);
				} else {
					if(((TabSet)Parent).MarkImage.StartsWith("~/")) {
						writer.Write(System.Web.HttpContext.Current.Request.ApplicationPath.TrimEnd('/'));
						writer.Write(((TabSet)Parent).MarkImage.Substring(1));
					} else {
						writer.Write(((TabSet)Parent).MarkImage);
					}
				}
				writer.Write("\"");
				RenderMarkImageWidth(writer);
				RenderMarkImageHeight(writer);
				writer.Write(" border=\"0\" align=\"absmiddle\"/>");
			}
			else writer.Write("&nbsp;*");
			writer.Write("</span>");		
		}

		private void RenderDissTab( HtmlTextWriter writer ) {
			// The disabled cell does not call RenderAction; it wires ClickAct.URL and ToolTip.Act
			// directly instead of ServerTabs.Act.
			writer.Write("\r\n\t\t\t<td onclick=\"ClickAct.URL('OpenWinOff',null);\"");
			writer.Write("\r\n\t\t\t\tonmouseover=\"ToolTip.Act('over',");
			RenderTooltip(writer);
			writer.Write(")\"");
			writer.Write("\r\n\t\t\t\tonmouseout=\"ToolTip.Act('out')\"");
			writer.Write("\r\n\t\t\t\tclass=\"TabSetDisabled\" align=\"left\" nowrap>");
			RenderTabLabel(writer);
			writer.Write("\r\n\t\t\t</td>\r\n");
		}

		/// <summary>
		/// The selected cell differs from RenderOffTab only in its CSS class, TabSetSelected
		/// instead of TabSetEnabled.
		/// </summary>
		private void RenderOnTab( HtmlTextWriter writer ) {
			writer.Write("\r\n\t\t\t<td onclick=\"");
			RenderAction(writer);
			writer.Write("\"");
			writer.Write("\r\n\t\t\t\tonmouseover=\"ServerTabs.Act('" + ClientID + "','over',");
			RenderTooltip(writer);
			writer.Write(")\"");
			writer.Write("\r\n\t\t\t\tonmouseout=\"ServerTabs.Act('" + ClientID + "','out')\"");
			writer.Write("\r\n\t\t\t\tclass=\"TabSetSelected\" align=\"left\" nowrap>");
			RenderTabLabel(writer);
			writer.Write("\r\n\t\t\t</td>\r\n");
		}

		private void RenderOffTab( HtmlTextWriter writer ) {
			writer.Write("\r\n\t\t\t<td onclick=\"");
			RenderAction(writer);
			writer.Write("\"");
			writer.Write("\r\n\t\t\t\tonmouseover=\"ServerTabs.Act('" + ClientID + "','over',");
			RenderTooltip(writer);
			writer.Write(")\"");
			writer.Write("\r\n\t\t\t\tonmouseout=\"ServerTabs.Act('" + ClientID + "','out')\"");
			writer.Write("\r\n\t\t\t\tclass=\"TabSetEnabled\" align=\"left\" nowrap>");
			RenderTabLabel(writer);
			writer.Write("\r\n\t\t\t</td>\r\n");
		}

	}

}
