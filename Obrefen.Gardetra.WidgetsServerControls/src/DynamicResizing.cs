/*
 * Writes the HTML table cell that holds a resizable control, and, when the control scrolls, a div
 * inside that cell, along with the script that resizes the div or runs user hooks. Every method
 * casts the control to IDynamicallyResizable, so passing any other control raises
 * InvalidCastException. RenderScrollStart and RenderScrollEnd must enclose the control's content
 * and see the same Scrollable value, because start opens a div only when Scrollable is not Off and
 * end closes one by the same test. RenderScrollAdjustmentJavascript must get the same ctlId as
 * RenderScrollStart, since its generated function names and the element ids are both built from
 * it.
 */
namespace Obrefen.Gardetra.WidgetsServerControls {
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public class DynamicResizing {

	/// <summary>
	/// Writes the width as an HTML attribute from the Unit's text form, percentages included, so
	/// 50% gives width="50%"; an empty width writes nothing. RenderHeight below follows the same
	/// rules for height.
	/// </summary>
	private static void RenderWidth(Control ctl, HtmlTextWriter writer) {
		if (!((IDynamicallyResizable)ctl).Width.IsEmpty) {
			writer.Write(" width=\"");
			writer.Write(((IDynamicallyResizable)ctl).Width);
			writer.Write("\"");
		}
	}

	/// <summary>
	/// Builds a CSS declaration for the div's style attribute but skips percentages, because for
	/// those the td is stretched instead; 300px gives " width:300px;". RenderStyleHeight mirrors
	/// this.
	/// </summary>
	private static void RenderStyleWidth(Control ctl, HtmlTextWriter writer) {
		if (!((IDynamicallyResizable)ctl).Width.IsEmpty)
			if (((IDynamicallyResizable)ctl).Width.Type != UnitType.Percentage) {
				writer.Write(" width:");
				writer.Write(((IDynamicallyResizable)ctl).Width);
				writer.Write(";");
			}
	}

	/// <summary>
	/// Any percentage collapses to 100% on the td whatever its value, so 50% and 100% both give
	/// width="100%", while other units pass through, e.g. width="300px". Render100PercentHeight
	/// mirrors this.
	/// </summary>
	private static void Render100PercentWidth(Control ctl, HtmlTextWriter writer) {
		if (!((IDynamicallyResizable)ctl).Width.IsEmpty)
			if (((IDynamicallyResizable)ctl).Width.Type == UnitType.Percentage) 
				writer.Write(" width=\"100%\"");
			else {
				writer.Write(" width=\"");
				writer.Write(((IDynamicallyResizable)ctl).Width);
				writer.Write("\"");
			}
	}

	private static void RenderHeight(Control ctl, HtmlTextWriter writer) {
		if (!((IDynamicallyResizable)ctl).Height.IsEmpty) {
			writer.Write(" height=\"");
			writer.Write(((IDynamicallyResizable)ctl).Height);
			writer.Write("\"");
		}
	}

	private static void RenderStyleHeight(Control ctl, HtmlTextWriter writer) {
		if (!((IDynamicallyResizable)ctl).Height.IsEmpty)
			if (((IDynamicallyResizable)ctl).Height.Type != UnitType.Percentage) {
				writer.Write(" height:");
				writer.Write(((IDynamicallyResizable)ctl).Height);
				writer.Write(";");
			}
	}

	private static void Render100PercentHeight(Control ctl, HtmlTextWriter writer) {
		if (!((IDynamicallyResizable)ctl).Height.IsEmpty)
			if (((IDynamicallyResizable)ctl).Height.Type == UnitType.Percentage)
				writer.Write(" height=\"100%\"");
			else {
				writer.Write(" height=\"");
				writer.Write(((IDynamicallyResizable)ctl).Height);
				writer.Write("\"");
			}
	}

	/// <summary>
	/// CSSClass must not be null, since its Length is read; an empty string writes no class
	/// attribute and any other value is written verbatim.
	/// </summary>
	private static void RenderCSSClass(HtmlTextWriter writer, string CSSClass) {
		if (CSSClass.Length>0) {
			writer.Write(" class=\"");
			writer.Write(CSSClass);
			writer.Write("\"");
		}
	}

	/// <summary>
	/// Walks from the control itself up the Parent chain, stopping before the Page or at a null
	/// parent, and returns the first scrolling IDynamicallyResizable's ClientID in single quotes,
	/// ready to paste into script as a string argument; when none scrolls it returns the JavaScript
	/// literal null.
	/// </summary>
	public static String ArgumentIdOfScrollableParent(Control ctl) {
		for (Control curCtl = ctl; curCtl!=null && !(curCtl is Page); curCtl = curCtl.Parent)
			if (curCtl is IDynamicallyResizable && 
				((IDynamicallyResizable)curCtl).Scrollable != ScrollType.Off)
				return "'"+curCtl.ClientID+"'";									
		return "null";
	}

	public static void RenderScrollStart(Control ctl, string ctlId, HtmlTextWriter writer, string CSSClass) {			
		// Auto or On with at least one percentage size: the td and div get ids ending in _outer
		// and _inner, which the resize script looks up by ctlId.
		if (((IDynamicallyResizable)ctl).Scrollable == ScrollType.Auto &&
			((!((IDynamicallyResizable)ctl).Width.IsEmpty && ((IDynamicallyResizable)ctl).Width.Type == UnitType.Percentage) ||
				(!((IDynamicallyResizable)ctl).Height.IsEmpty && ((IDynamicallyResizable)ctl).Height.Type == UnitType.Percentage))) {
				writer.Write("\r\n\t\t<td");
				RenderCSSClass(writer,CSSClass);
				writer.Write(" valign=\"top\" id=\""+ctlId);
				writer.Write("_outer\"");
				Render100PercentWidth(ctl, writer);
				Render100PercentHeight(ctl, writer);
				writer.Write(">");
				// Browsers other than the one reported as "IE" get a 1x1 spacer image before the
				// div. This path casts the control to WidgetWithSkin, so it throws for other
				// control types, and it is skipped when the control has no Page.
				if (ctl.Page!=null && ctl.Page.Request.Browser.Browser!="IE") {
					writer.Write("<img alt=\"\" src=\""+((WidgetWithSkin)ctl).Internal_CommonImagePath+"spacer.gif\" width=\"1px\" height=\"1px\" border=\"0\"/>");
				}
				writer.Write("<div");
				RenderCSSClass(writer, CSSClass);
				writer.Write(" id=\""+ctlId+"_inner\" style=\"position:relative; overflow:auto;");					
				RenderStyleWidth(ctl, writer);
				RenderStyleHeight(ctl, writer);
				// When the flag is false the div starts with display:none, so its content stays
				// hidden until script changes its display.
				if (WidgetWithSkin.Internal_ShowScrollContentOnLoad)
					writer.Write(" display:block;\">");
				else 
					writer.Write(" display:none;\">");
			}
			else if (((IDynamicallyResizable)ctl).Scrollable == ScrollType.On &&
				((!((IDynamicallyResizable)ctl).Width.IsEmpty && ((IDynamicallyResizable)ctl).Width.Type == UnitType.Percentage) ||
					(!((IDynamicallyResizable)ctl).Height.IsEmpty && ((IDynamicallyResizable)ctl).Height.Type == UnitType.Percentage))) {				
				// Same markup as the Auto branch except overflow:scroll, which shows scrollbars
				// even when the content fits.
				writer.Write("\r\n\t\t<td");
				RenderCSSClass(writer, CSSClass);
				writer.Write(" valign=\"top\" id=\""+ctlId);
				writer.Write("_outer\"");
				Render100PercentWidth(ctl, writer);
				Render100PercentHeight(ctl, writer);
				writer.Write(">");
				if (ctl.Page!=null && ctl.Page.Request.Browser.Browser!="IE") {
					writer.Write("<img alt=\"\" src=\""+((WidgetWithSkin)ctl).Internal_CommonImagePath+"spacer.gif\" width=\"1px\" height=\"1px\" border=\"0\"/>");
				}
				writer.Write("<div");
				RenderCSSClass(writer, CSSClass);
				writer.Write(" id=\""+ctlId+"_inner\" style=\"position:relative; overflow:scroll;");	
				RenderStyleWidth(ctl, writer);
				RenderStyleHeight(ctl, writer);
				if (WidgetWithSkin.Internal_ShowScrollContentOnLoad)
					writer.Write(" display:block;\">");
				else 
					writer.Write(" display:none;\">");
			}
			else if (((IDynamicallyResizable)ctl).Scrollable == ScrollType.Auto) {				
				// Auto or On with only fixed or empty sizes lands here: the div gets no id and no
				// display rule, and RenderScrollAdjustmentJavascript writes no Adjust call for
				// such a control.
				writer.Write("\r\n\t\t<td");
				RenderCSSClass(writer, CSSClass);
				writer.Write(" valign=\"top\"");
				Render100PercentWidth(ctl, writer);
				Render100PercentHeight(ctl, writer);
				writer.Write(">");	
				writer.Write("<div");
				RenderCSSClass(writer, CSSClass);					
			    writer.Write(" style=\"position:relative; overflow:auto;");
				RenderStyleWidth(ctl, writer);
				RenderStyleHeight(ctl, writer);
				writer.Write("\">");
			}
			else if (((IDynamicallyResizable)ctl).Scrollable == ScrollType.On) {
				writer.Write("\r\n\t\t<td");
				RenderCSSClass(writer, CSSClass);
				writer.Write(" valign=\"top\"");
				Render100PercentWidth(ctl, writer);
				Render100PercentHeight(ctl, writer);
				writer.Write(">");
				writer.Write("<div");
				RenderCSSClass(writer, CSSClass);
				writer.Write(" style=\"position:relative; overflow:scroll;");		
				RenderStyleWidth(ctl, writer);
				RenderStyleHeight(ctl, writer);
				writer.Write("\">");
			}
			else {				
				// Scrollable Off opens only the td, and its sizes keep their real units, so a 50%
				// width stays width="50%" instead of becoming 100%.
				writer.Write("\r\n\t\t<td");
				RenderCSSClass(writer, CSSClass);
				writer.Write(" valign=\"top\"");				
				RenderWidth(ctl, writer);
				RenderHeight(ctl, writer);
				writer.Write(">");
			}

		// When Scrollable is not Off this lands just after the div's opening tag; it passes
		// ClientID, not ctlId, to InternalActions.Act.
		if (((IDynamicallyResizable)ctl).Scrollable!=ScrollType.Off)
			writer.Write("<script type=\"text/javascript\">InternalActions.Act('"+ctl.ClientID+"','start');</script>");
	}

	/// <summary>
	/// Closing must mirror RenderScrollStart: a change to Scrollable between the two calls leaves
	/// the div unclosed or closes one that was never opened.
	/// </summary>
	public static void RenderScrollEnd(Control ctl, HtmlTextWriter writer) {
		if (((IDynamicallyResizable)ctl).Scrollable!=ScrollType.Off)
			writer.Write("</div></td>\r\n");
		else
			writer.Write("</td>\r\n");

		// The 'end' notice is written after the td closes, while the 'start' one sits inside the
		// div.
		if (((IDynamicallyResizable)ctl).Scrollable!=ScrollType.Off)
			writer.Write("<script type=\"text/javascript\">InternalActions.Act('"+ctl.ClientID+"','end');</script>");
	}

	public static void RenderScrollAdjustmentJavascript(Control ctl, string ctlId, HtmlTextWriter writer) {
			// Script is emitted here only for the same cases that gave the td and div ids in
			// RenderScrollStart. onResizeStart and onResizeEnd must be non-null, as their Length
			// is read.
			if ((((IDynamicallyResizable)ctl).Scrollable == ScrollType.Auto || ((IDynamicallyResizable)ctl).Scrollable == ScrollType.On) &&
				((!((IDynamicallyResizable)ctl).Width.IsEmpty && ((IDynamicallyResizable)ctl).Width.Type == UnitType.Percentage) ||
					(!((IDynamicallyResizable)ctl).Height.IsEmpty && ((IDynamicallyResizable)ctl).Height.Type == UnitType.Percentage))){

					// ctlId becomes a prefix of JavaScript function names, so it must form valid
					// identifiers; the hook strings are inserted as raw statements.
					writer.Write("\r\n<script type=\"text/javascript\">\r\n\r\nfunction "+ctlId+"_PreResize() {\r\n\tScrollablePanel.Hide('"+ctlId+"');");
					if (((IDynamicallyResizable)ctl).onResizeStart.Length > 0) {
						writer.Write("\r\n\t"+((IDynamicallyResizable)ctl).onResizeStart);
					}
					writer.Write("\r\n}\r\n\r\nfunction "+ctlId+"_ResizeSoon() {\r\n\tsetTimeout('"+ctlId+"_ResizeNow()',10);\r\n}\r\n\r\nfunction "+ctlId+"_ResizeNow() {\r\n\tScrollablePanel.Adjust('"+ctlId+"',");
					// The two flags tell Adjust which sizes are percentages: Width 100% with
					// Height 300px yields ScrollablePanel.Adjust('id',true,false).
					if (!((IDynamicallyResizable)ctl).Width.IsEmpty && ((IDynamicallyResizable)ctl).Width.Type == UnitType.Percentage)
						writer.Write("true");
					else 
						writer.Write("false");
					writer.Write(",");
					if (!((IDynamicallyResizable)ctl).Height.IsEmpty && ((IDynamicallyResizable)ctl).Height.Type == UnitType.Percentage)
						writer.Write("true");
					else 
						writer.Write("false");
					writer.Write(");");
					if (((IDynamicallyResizable)ctl).onResizeEnd.Length > 0) {
						writer.Write("\r\n\t"+((IDynamicallyResizable)ctl).onResizeEnd);
					}
					// PreResize, which hides the panel and runs onResizeStart, is queued through
					// PreRegister; ResizeSoon, which calls ResizeNow after a 10 ms setTimeout,
					// goes through Register.
					writer.Write("\r\n}\r\n\r\nPageChangeActions.PreRegister ('"+ctlId+"_PreResize()');\r\nPageChangeActions.Register('"+ctlId+"_ResizeSoon()');\r\n\r\n</script>\r\n");					
				}
				else {
					// Without a percentage-sized scrolling panel only the user hooks are emitted;
					// the script block opens and closes only when at least one hook has text, and
					// each function is written only when its own hook is non-empty.
					if (((IDynamicallyResizable)ctl).onResizeStart.Length > 0 ||
						((IDynamicallyResizable)ctl).onResizeEnd.Length > 0)
						writer.Write("\r\n<script type=\"text/javascript\">\r\n");

					if (((IDynamicallyResizable)ctl).onResizeStart.Length > 0) {
						writer.Write("\r\nfunction "+ctlId+"_PreResize() {\r\n\t"+((IDynamicallyResizable)ctl).onResizeStart+"\r\n}\r\n\r\nPageChangeActions.PreRegister('"+ctlId+"_PreResize()');\r\n");
					}

					if (((IDynamicallyResizable)ctl).onResizeEnd.Length > 0) {
						// Here ResizeNow runs only onResizeEnd and makes no ScrollablePanel call.
						writer.Write("\r\nfunction "+ctlId+"_ResizeSoon() {\r\n\tsetTimeout('"+ctlId+"_ResizeNow()',10);\r\n}\r\n\r\nfunction "+ctlId+"_ResizeNow() {\r\n\t"+((IDynamicallyResizable)ctl).onResizeEnd+"\r\n}\r\n\r\nPageChangeActions.Register('"+ctlId+"_ResizeSoon()');\r\n");
					}

					if (((IDynamicallyResizable)ctl).onResizeStart.Length > 0 ||
						((IDynamicallyResizable)ctl).onResizeEnd.Length > 0)
						writer.Write("\r\n</script>\r\n");
				}
	}

}

}
