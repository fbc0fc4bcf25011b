/*
 * Renders its child links, labels and spacers as one breadcrumb trail, each item in its own span
 * with a " &gt; " separator between items, followed by an optional bottom spacer image. Render
 * first runs CheckParentsAndChildren, which rejects unsupported children and counts the visible
 * items into numberOfItems. RenderCrumbs then needs that count to know which item is last, so the
 * check must come before the crumbs are written. Optional HTML comments bracket the output when
 * HtmlComments is set.
 */
namespace Obrefen.Gardetra.WidgetsServerControls {
	using System;
	using System.ComponentModel;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Resources;

	[
	Designer(typeof(BreadCrumbContainerDesigner)),
	DefaultProperty("Text"),
	ToolboxData("<{0}:BreadCrumbContainer runat=server></{0}:BreadCrumbContainer>"),
	ParseChildren(false),
	]
	public class BreadCrumbContainer : WidgetWithSkin, IWidgetBottomSpacer {
		
		// ********************
		// * Attributes START *
		// ********************

		[
		Category("Appearance"),
		DefaultValue("10px"),
		Description("Space at bottom of Widget. (Default 10px)"),
		Bindable(true)
		]
		public virtual Unit BottomSpacer {
			// The spacer is kept in view state as its string form and parsed back on each read;
			// with nothing stored it falls back to 10px, matching the DefaultValue.
			get { 
				object o = ViewState["BottomSpacer"];
				if (o == null)
					return new Unit("10px");
				else
					return new Unit((string)o);
			}
			set { ViewState["BottomSpacer"] = value.ToString(); }
		}

		//******************
		//* Attributes END *
		//******************


		//***********************
		//* Rendering Functions *
		//***********************

		protected override void Render(HtmlTextWriter expandedwriter) {
			if (!this.Visible) {
				return;
			}
			// Reuses the writer when it already is a CompressionWriter and otherwise wraps the
			// given one, so every write below goes through a CompressionWriter.
			CompressionWriter writer = (expandedwriter is CompressionWriter) ? (CompressionWriter) expandedwriter : 	new CompressionWriter(expandedwriter);
			// Must run before RenderBreadCrumbContainer, since it fills numberOfItems, which
			// RenderCrumbs uses to leave out the separator after the last item.
			CheckParentsAndChildren();

			if (HtmlComments) {
				writer.Write("\r\n" +
							"\r\n" +
							"<!-- Bread Crumb Container Start : " + this.ClientID + "\r\n\t" +
							" =========================== -->");
			}
			
			RenderBreadCrumbContainer(writer);
			RenderBottomSpacer(writer);

			if (HtmlComments) {
				writer.Write("\r\n" +
							"<!-- Bread Crumb Container End : " + this.ClientID + "\r\n\t" +
							" =========================== -->\r\n");
			}
		}
		private int firstItemIndex = 0;
		private int lastItemIndex = 0;
		/// <summary>
		/// Count of visible StyledHyperLink, StyledLabel and Spacer children, set by
		/// CheckParentsAndChildren and read by RenderCrumbs.
		/// </summary>
		private int numberOfItems = 0;
		
		private void CheckParentsAndChildren() {
			if (HasControls()) {
				int cc = Controls.Count;
				for (int i=0; i<cc; i++) {
					if (Controls[i].ClientID != null) {
						// A child of any type other than these four aborts rendering with an
						// ApplicationException naming its type and id; LiteralControls are
						// accepted but never counted or rendered.
						if (!(Controls[i] is StyledHyperLink) && !(Controls[i] is StyledLabel) && !(Controls[i] is Spacer) && !(Controls[i] is LiteralControl)) {
							throw new ApplicationException("BreadCrumbContainer (" + this.ClientID + ") must have some sort of StyledHyperLink,\t StyledLabel or Spacer as Children. Currently has " + Controls[i].GetType() + " (" + Controls[i].ClientID + ").");
						} else {
							// Only visible items of the three rendered types are counted, so
							// hidden children and literals produce no separators.
							if (((Controls[i] is StyledHyperLink) && Controls[i].Visible) || ((Controls[i] is StyledLabel) && Controls[i].Visible) || ((Controls[i] is Spacer) && Controls[i].Visible)) {
								if (firstItemIndex == 0) {
									firstItemIndex = i;
								}
								lastItemIndex = i;
								numberOfItems++;
							}
						}
					}
				}
			}
		}

		private void RenderBottomSpacer(HtmlTextWriter writer) {
			// A spacer is written only for a non-empty unit with a positive value; for example a
			// BottomSpacer of 10px gives a div holding a spacer.gif 1px wide and 10px tall, while
			// 0px writes only the optional comment.
			if (!this.BottomSpacer.IsEmpty && this.BottomSpacer.Value > 0) {
				if (HtmlComments) {
					writer.Write("\r\n<!-- Bottom Spacer -->");
				}
				writer.Write("\r\n" +
					"<div><img alt=\"\" src=\"" + this.Internal_CommonImagePath + "spacer.gif\" width=\"1px\" height=\"" + this.BottomSpacer + "\"/></div>\r\n");
			} else {
				if (HtmlComments) {
					writer.Write("\r\n<!-- No Bottom Spacer -->\r\n");
				}
			}
		}

		private void RenderCrumbs(HtmlTextWriter writer) {
			int cmc = 0;
			if (HasControls()) {
				int cc = Controls.Count;
				for (int i=0; i<cc; i++) {
					// Walks the same children in the same order with the same visibility test as
					// CheckParentsAndChildren, so cmc counts up to exactly numberOfItems.
					if (((Controls[i] is StyledHyperLink) && Controls[i].Visible) || ((Controls[i] is StyledLabel) && Controls[i].Visible) || ((Controls[i] is Spacer) && Controls[i].Visible)) {
						cmc++;
						// Hyperlinks are switched to the BreadCrumb label type, while labels are
						// set to LabelType.None and get the BreadCrumb class on their wrapping
						// span instead; spacers render unchanged in a plain span.
						if (Controls[i] is StyledHyperLink) {
							((StyledHyperLink)Controls[i]).Type = LabelType.BreadCrumb;
							writer.Write("\r\n" +
							"			<span>");
							Controls[i].RenderControl(writer);
							writer.Write("\r\n" +
							"			</span>");
						} else {
							if (Controls[i] is StyledLabel) {
								((StyledLabel)Controls[i]).Type = LabelType.None;
								writer.Write("\r\n" +
							"			<span class=\"BreadCrumb\">");
								Controls[i].RenderControl(writer);
								writer.Write("\r\n" +
							"			</span>");
							} else {
								writer.Write("\r\n" +
							"			<span>");
								Controls[i].RenderControl(writer);
								writer.Write("\r\n" +
							"			</span>");
							}
						}
						// A separator follows every item except the one where cmc reaches
						// numberOfItems; with three visible items, separators are written after
						// the first and second only.
						if (cmc != numberOfItems) {
							writer.Write("\r\n" +
							"			<span width=\"20px\" class=\"BreadCrumb\"> &gt; </span>\r\n");
						}
					}
				}
			}
		}

		private void RenderBreadCrumbContainer(HtmlTextWriter writer) {
			RenderCrumbs(writer);
		}
		
	}
	
}
