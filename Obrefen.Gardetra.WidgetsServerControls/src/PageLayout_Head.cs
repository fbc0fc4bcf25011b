namespace Obrefen.Gardetra.WidgetsServerControls {
	using System ;
	using System.ComponentModel ;
	using System.Web ;
	using System.Web.UI ;
	using System.Web.UI.WebControls ;
	using System.Web.UI.WebControls.WebParts ;


	/// <summary>
	/// Used on PageLayout for Header HTML.
	/// </summary>
	[
	ToolboxData("<{0}:PageLayout_Head runat=server></{0}:PageLayout_Head>"), 
	ParseChildren(false), 
	DefaultProperty("ID"), 
	Designer(typeof(PageLayout_HeadDesigner))
	]
	public class PageLayout_Head : Obrefen.Gardetra.WidgetsServerControls.WidgetWithSkin, 
		IWidgetOpenBoxByJavaScript, IWidgetHideByJavaScriptOnly {
		#region Properties

		/// <summary>
		/// Behavior of Panel.
		/// { NonCollapsible, DefaultOpen, DefaultClose, ForceOpen, ForceClose }
		/// </summary>
		[
		Category("Behavior"), 
		DefaultValue(CollapseType.NonCollapsible), 
		Description("Behavior of Panel. {NonCollapsible, DefaultOpen, DefaultClose, ForceOpen, ForceClose}")
		]
		public virtual CollapseType Type{
			get {
				object o = this.ViewState["Type"] ;
				// If nothing is stored in ViewState, the header is NonCollapsible. That type
				// writes no _hd_B row, so the row-based script helpers find no element from this
				// control.
				return((o == null)?CollapseType.NonCollapsible:(CollapseType)o) ;
			}
			set {this.ViewState["Type"] = value ; }
		}//Property Type


		/// <summary>
		/// JavaScript to Run when Minimizing.
		/// When specified, replaces the internal behavior.
		/// </summary>
		[
		Category("Behavior"), 
		Bindable(true), 
		DefaultValue(""), 
		Description("JavaScript to Run when Minimizing. When specified, replaces the internal behavior.")
		]
		public virtual string JavaScriptMinimizeReplacement{
			get {
				String s = (String)this.ViewState["JavaScriptMinimizeReplacement"] ;
				return((s == null)?String.Empty:s) ;
			}
			// Line breaks become spaces, so the stored script is always a single line. Assigning
			// null throws NullReferenceException from Replace.
			set {this.ViewState["JavaScriptMinimizeReplacement"] = value.Replace("\n", " ").Replace("\r", " ") ; }
		}//Property JavaScriptMinimizeReplacement


		/// <summary>
		/// JavaScript to Run when Maximizing.
		/// When specified, replaces the internal behavior.
		/// </summary>
		[
		Category("Behavior"), 
		Bindable(true), 
		DefaultValue(""), 
		Description("JavaScript to Run when Maximizing. When specified, replaces the internal behavior.")
		]
		public virtual string JavaScriptMaximizeReplacement{
			get {
				String s = (String)this.ViewState["JavaScriptMaximizeReplacement"] ;
				return((s == null)?String.Empty:s) ;
			}
			set {this.ViewState["JavaScriptMaximizeReplacement"] = value.Replace("\n", " ").Replace("\r", " ") ; }
		}//Property JavaScriptMaximizeReplacement


		/// <summary>
		/// JavaScript into Play into A Script Block
		/// </summary>
		public virtual string JavaScript_openBox() {
			// Every helper addresses the element by the parent's ClientID plus "_hd". A hidden
			// header returns an empty string, so concatenated script still runs.
			if(this.Visible) {
				return("TopPanel.Act('" + 
					this.Parent.ClientID + 
					"_hd','open');") ;
			} else {
				return(String.Empty) ;
			}//if ... else
		}//Method JavaScript_openBox

		/// <summary>
		/// JavaScript into Play into A Script Block
		/// </summary>
		public virtual string JavaScript_closeBox() {
			if(this.Visible) {
				return("TopPanel.Act('" + 
					this.Parent.ClientID + 
					"_hd','close');") ;
			} else {
				return(String.Empty) ;
			}//if ... else
		}//Method JavaScript_closeBox


		/// <summary>
		/// JavaScript into Play into A Script Block.
		/// When close, this then >= open.
		/// </summary>
		public virtual string JavaScript_toggleBox() {
			if(this.Visible) {
				return("TopPanel.Act('" + 
					this.Parent.ClientID + 
					"_hd','toggle');") ;
			} else {
				return(String.Empty) ;
			}//if ... else
		}//Method JavaScript_toggleBox


		/// <summary>
		/// JavaScript as a function that can be evaluated as an expression or placed into a form 
		/// action.  Determines whether the head is presently opened or closed.
		/// </summary>
		public virtual string JavaScript_getMaximized() {
			if(this.Visible) {
				return("TopPanel.GetMaximized('" + 
					this.Parent.ClientID + 
					"_hd')") ;
			} else {
				// The literal "false" keeps the expression boolean when the header is hidden.
				return("false") ;
			}//if ... else
		}//Method JavaScript_getMaximized


		/// <summary>
		/// JavaScript into Play into A Script Block.
		/// Won't Open. Just Hides.
		/// </summary>
		public virtual string JavaScript_setHide() {
			// This targets the _hd_B row, which RenderContent writes only for collapsible types.
			if(this.Visible) {
				return("KNoDisplay('" + 
					this.Parent.ClientID +
					"_hd_B');") ;
			} else {
				return(String.Empty) ;
			}//if ... else
		}//Method JavaScript_setHide


		/// <summary>
		/// JavaScript into Play into A Script Block.
		/// </summary>
		public virtual string JavaScript_setShow() {
			if(this.Visible) {
				return("KDisplay('" + 
					this.Parent.ClientID +
					"_hd_B');") ;
			} else {
				return(String.Empty) ;
			}//if ... else
		}//Method JavaScript_setShow
		#endregion

		#region Render

		/// <summary>
		/// Renders the control in HTML
		/// </summary>
		override protected void Render(HtmlTextWriter writer) {
			if(! this.Visible) {return ;}
			this.CheckParentsAndChildren() ;
			
			if(Obrefen.Gardetra.WidgetsServerControls.WidgetWithSkin.HtmlComments) {writer.Write("\r\n<!-- =======================\r\n\t [[[Layout]]] Head Start\r\n\t ======================= -->") ;}
			this.RenderContent(writer) ;
			if(Obrefen.Gardetra.WidgetsServerControls.WidgetWithSkin.HtmlComments) {writer.Write("\r\n<!-- =====================\r\n\t [[[Layout]]] Head End\r\n\t ===================== -->\r\n") ;}
	
		}//Render


		private void CheckParentsAndChildren() {
			if(! ((object)this.Parent is PageLayout)) {
				throw new ApplicationException(
					"PageLayout_Head (" + this.ClientID +
					") must have PageLayout parent. Currently has " + this.Parent.GetType() +
					" (" + this.Parent.ClientID + ")."
				) ;
			}//if
			// The replacement scripts go together: give both or neither. Supplying just one throws
			// at render time.
			if(this.JavaScriptMinimizeReplacement.Length > 0 && this.JavaScriptMaximizeReplacement.Length == 0) {
				throw new ApplicationException(
					"PageLayout_Head (" + this.ClientID + ") must also supply the JavaScriptMaximizeReplacement attribute when the JavaScriptMinimizeReplacement attribute is specified."
				) ;
			}
			if(this.JavaScriptMinimizeReplacement.Length == 0 && this.JavaScriptMaximizeReplacement.Length > 0) {
				throw new ApplicationException(
					"PageLayout_Head (" + this.ClientID + ") must also supply the JavaScriptMinimizeReplacement attribute when the JavaScriptMaximizeReplacement attribute is specified."
				) ;
			}
		}//CheckParentsAndChildren


		private void RenderHeadDisplay(HtmlTextWriter writer) {
			// When replacement scripts are given, no display style is written, so the row starts
			// visible whatever the parent's state.
			if(this.JavaScriptMinimizeReplacement.Length > 0 || this.JavaScriptMaximizeReplacement.Length > 0) {return ;}
			
			// The row starts hidden when the parent reports that the head is not currently
			// maximized.
			if(! ((PageLayout)this.Parent).Internal_CurrentlyHeadMaximized) {writer.Write(" style=\"display:none;\"") ;}
		}//RenderHeadDisplay
		

		/// <summary>
		/// Renders the Main Content
		/// </summary>
		private void RenderContent(HtmlTextWriter writer) {
			// NonCollapsible writes only the cell id, with no _hd_B row id and no display style.
			if(this.Type == CollapseType.NonCollapsible) {
				writer.Write("\r\n<tr><td id=\"") ;
				writer.Write(this.ClientID) ;
				writer.Write("\">\r\n") ;
			} else {
				writer.Write("\r\n<tr id=\"") ;
				writer.Write(this.Parent.ClientID) ;
				writer.Write("_hd_B\"") ;
				this.RenderHeadDisplay(writer) ;
				writer.Write("><td id=\"") ;
				writer.Write(this.ClientID) ;
				writer.Write("\">\r\n") ;
			}//if ... else
			this.RenderChildren(writer) ;   //Child controls
			writer.Write("\r\n</td></tr>\r\n") ;
		}//RenderContent

		#endregion

	}//PageLayout_Head

}//Namespace
