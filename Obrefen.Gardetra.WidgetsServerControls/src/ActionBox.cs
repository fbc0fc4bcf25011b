/*
 * Lays out one to three bordered panels side by side in a single HTML table, each built from a
 * visible ActionBox_Head, an ActionBox_Body and, where present, an ActionBox_Foot child. Render
 * first runs CheckParentsAndChildren, which validates the children, fills the headIndex, bodyIndex
 * and footIndex slots and sets noVisibleBoxes. It then picks RenderSingle, RenderDual or
 * RenderTriple by that count. Each body renders twice, into rows with ids ClientID_MAX and
 * ClientID_MIN, and the cookie-backed Internal_CurrentlyMaximized decides which of those rows
 * starts hidden. Before each child renders, Internal_PanelRendering and Internal_PanelRenderingMax
 * record the slot and mode being drawn.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// ParseChildren(false) turns nested markup into child controls rather than property values,
	/// which is what lets CheckParentsAndChildren find the head, body and foot controls, and the
	/// literal text between them, in Controls.
	/// </summary>
	[DefaultProperty("Text"), 
	ParseChildren(false),
	ToolboxData("<{0}:ActionBox runat=server></{0}:ActionBox>"),
	DesignerAttribute(typeof(ActionBoxDesigner))]
	public class ActionBox : WidgetWithSkin_Text, IWidgetBottomSpacer
	{
		//
		// INPUT PROPERTIES
		//

		[
		Bindable(true),
		Category("Behavior"),
		DefaultValue(true),
		Description("Minimize Notes when in minimized mode. {true, false}")
		]
		public virtual bool MinimizeNotes
		{
			// Read by every layout method. When true, the notes row holding the footers gets id
			// ClientID_N and is hidden whenever the box is minimized. When false, that row is
			// written as a plain row that always shows. An unset ViewState entry yields true.
			get {
				object obj_MinimizeNotes = ViewState["MinimizeNotes"];
				return((obj_MinimizeNotes == null) ? true : (bool)obj_MinimizeNotes);
			}

			set {
				// The value is boxed as a bool in ViewState, so it is carried across postbacks
				// with the page's view state.
				ViewState["MinimizeNotes"] = value;
			}
		}

		[
		Bindable(true), 
		Category("Appearance"),
		DefaultValue("Go"),
		Description("Text on Widget."),
		]
		public override String Text {
			// A null ViewState entry, whether never set or set to null, falls back to
			// WidgetWithSkin.Static_TextForGo; the DefaultValue attribute only informs the
			// designer and supplies nothing at run time.
			get {
				string text = (string)ViewState["Text"];
				return((text == null) ? WidgetWithSkin.Static_TextForGo : text);
			}

			set {
				ViewState["Text"] = value;
			}
 		}


		[
		Bindable(true), 
		Category("Appearance"),
		DefaultValue("10px"),
		Description("Space at bottom of Widget. (Default 10px)"),
		]
		public virtual Unit BottomSpacer
		{
			// The value is kept in ViewState in its string form and parsed back on each read. A
			// setting of 20 pixels is stored as "20px" and returns a 20-pixel Unit; with nothing
			// stored the result is 10 pixels.
			get {
				object obj_BottomSpacer = ViewState["BottomSpacer"];
				return((obj_BottomSpacer == null) ? Unit.Parse("10px") : Unit.Parse((string)obj_BottomSpacer));
			}

			// Storing Unit.Empty writes an empty string, which parses back to an empty Unit, and
			// RenderBottomSpacer then writes no spacer image.
			set {
				ViewState["BottomSpacer"] = value.ToString();
			}
 		}

		//
		// WEBSITE DEVELOPER INTERFACES
		//

		[
		Browsable(false),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )
		]
		public virtual int Internal_PanelRendering
		{
			// This is a plain field, not kept in ViewState. RenderHeadChild, RenderBodyMaxChild,
			// RenderBodyMinChild and RenderFootChild set it to the slot number, 0 to 2, just
			// before each child's RenderControl call, and the last slot rendered stays in place
			// afterwards.
			get { return panelRendering; }
			set { panelRendering = value; }
		}

		[
		Browsable(false),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )
		]
		public virtual bool Internal_PanelRenderingMax
		{
			// True while a body renders into the ClientID_MAX row and false while the same body
			// renders into the ClientID_MIN row. Within this class only RenderBodyMaxChild and
			// RenderBodyMinChild change it, so head and foot renders see whatever value the last
			// body render left, starting from true.
			get { return panelRenderingMax; }
			set { panelRenderingMax = value; }
		}

		[
		Browsable(false),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )
		]
		public virtual bool Internal_CurrentlyMaximized
		{
			// Reads the ActionBoxCookie setting on first use and caches it in currentCookie, so
			// later reads in the same render reuse it. An empty result is not cached and is read
			// again on the next call. InDesignMode is passed through to the reader.
			get {
                // Check cookie collection for Tag
                if(currentCookie.Length == 0)
                    currentCookie = GlobalUtilities.ReadCookieSetting("ActionBoxCookie", InDesignMode);
                // Only the value F gives false. For example, a cookie holding F hides the
                // ClientID_MAX row and shows ClientID_MIN, while a missing cookie or any other
                // value, such as T, leaves the box maximized.
                if(currentCookie.Length == 0)
					return true;
                else if(currentCookie=="F")
					return false;
				else
					return true;
			}
		}

		// I have seperated Rendering into its likely divisions to show all the minute spacing adjustment.
		protected override void Render(HtmlTextWriter expandedwriter)
		{
			// A hidden ActionBox writes nothing at all, not even the bottom spacer, and its
			// children are never validated.
			if(Visible == false)		return;

			// Reuses the writer if it is already a CompressionWriter instead of wrapping it again.
			// Everything below, including every child's RenderControl call, writes through this
			// one writer.
			CompressionWriter writer = expandedwriter as CompressionWriter ?? new CompressionWriter(expandedwriter);

			// Check children are of type ActionBox_Head, ActionBox_Foot
			CheckParentsAndChildren();

			// Render boxes
			if(HtmlComments)	writer.Write("\r\n\r\n<!-- ActionBox Start :\t" + ClientID + "\r\n\t =============== -->");

			// noVisibleBoxes counts the panels left after CheckParentsAndChildren drops those with
			// no visible action, so it can be lower than the number of heads. A count of 0 writes
			// no table.
			switch(noVisibleBoxes) {
			case 0:
				break;
			case 1:
				RenderSingle(writer);
				break;
			case 2:
				RenderDual(writer);
				break;
			case 3:
				RenderTriple(writer);
				break;
			default:
				throw new ApplicationException("ActionBox (" + ClientID + ") number of children is not correct.");
			}

			// These run for every count, so a box whose panels were all dropped still emits its
			// spacer and, if requested, the preload images.
			RenderBottomSpacer(writer);
			RenderOptionalPreload(writer);

			// The closing marker pairs with the start marker and wraps the table, the spacer and
			// the preload block.
			if(HtmlComments)	writer.Write("\r\n<!-- ActionBox End :  " + ClientID + "\r\n\t ============= -->\r\n");
		}

		/// <summary>
		/// Validates the children and builds the slot tables that the layout methods read. It must
		/// run before RenderSingle, RenderDual or RenderTriple, because those reach Controls only
		/// through headIndex, bodyIndex and footIndex. Invisible children are skipped entirely, so
		/// they neither count toward the limits nor receive a slot.
		/// </summary>
		private void CheckParentsAndChildren() {
			// Each counter is also the next free slot in its index array. The nth visible head,
			// body and foot in markup order therefore land in slot n and together form panel n.
			int headCnt = 0, bodyCnt = 0, footCnt = 0;
			int noChildren;
			// With no children at all every count stays 0. The equality test below passes, but the
			// at-least-one test throws, so an empty ActionBox raises an error rather than
			// rendering blank.
			if(HasControls()) {
				noChildren = Controls.Count;

				for(int i=0; i<noChildren; i++) {
					// A child whose ClientID is null skips both the type check and the slot
					// recording.
					if(Controls[i].ClientID != null) {
						// Literal text between the child tags arrives as LiteralControl and is
						// allowed but gets no slot. Any other type throws, naming that child's
						// type and ClientID.
						if(!(Controls[i] is ActionBox_Head) && !(Controls[i] is ActionBox_Body) && !(Controls[i] is ActionBox_Foot) && !(Controls[i] is LiteralControl))
							throw new ApplicationException("ActionBox (" + ClientID + ") must have ActionBox_Head or ActionBox_Body or ActionBox_Foot as children. Currently has " + Controls[i].GetType() + " (" + Controls[i].ClientID + ").");
						// Only visible children are recorded. A head hidden in markup removes its
						// panel from the count, so its body must be hidden too or the counts no
						// longer match.
						if(Controls[i] is ActionBox_Head		&& Controls[i].Visible == true)	headIndex[headCnt++] = i;
						if(Controls[i] is ActionBox_Body		&& Controls[i].Visible == true)	bodyIndex[bodyCnt++] = i;
						if(Controls[i] is ActionBox_Foot		&& Controls[i].Visible == true)	footIndex[footCnt++] = i;
					}
				}
			}

			// Example: two visible heads, two bodies and one foot pass every test. Two heads with
			// one body fail this first test, and one head with two feet fails the last one.
			if(bodyCnt != headCnt)				throw new ApplicationException("ActionBox (" + ClientID + ") number of ActionBox_Head must equal number of ActionBox_Body.");
			if(headCnt < 1)						throw new ApplicationException("ActionBox (" + ClientID + ") must at least one ActionBox_Head and ActionBox_Body.");
			if(headCnt > 3 || footCnt > 3)		throw new ApplicationException("ActionBox (" + ClientID + ") cannot have more than 3 of ActionBox_Head, ActionBox_Body or ActionBox_Foot.");
			if(footCnt > headCnt)				throw new ApplicationException("ActionBox (" + ClientID + ") number of ActionBox_Foot should not be larger than number of ActionBox_Head.");

			// Starts at the number of heads and drops by one for each panel whose body shows no
			// action.
			noVisibleBoxes = headCnt;
			for(int a=0; a<headCnt; a++) {
				bool atLeastOneVisibleAction = false;
				// Looks exactly two levels down. A visible ActionBox_Action counts only when it
				// sits directly in a visible ActionBox_Body_Column that sits directly in the body.
				// A body that holds actions only in some other arrangement is dropped.
				noChildren = this.Controls[bodyIndex[a]].Controls.Count;
				for(int i=0; i<noChildren; i++)			
					if(this.Controls[bodyIndex[a]].HasControls() && this.Controls[bodyIndex[a]].Controls[i] is ActionBox_Body_Column && this.Controls[bodyIndex[a]].Controls[i].Visible == true) {
						int noNested = this.Controls[bodyIndex[a]].Controls[i].Controls.Count;
						for(int j=0; j<noNested; j++)		
							if(this.Controls[bodyIndex[a]].Controls[i].HasControls() && this.Controls[bodyIndex[a]].Controls[i].Controls[j] is ActionBox_Action && this.Controls[bodyIndex[a]].Controls[i].Controls[j].Visible == true)
								atLeastOneVisibleAction = true;
					}
				// If every panel is dropped, noVisibleBoxes reaches 0, the compaction below is
				// skipped, and Render writes no table.
				if(!atLeastOneVisibleAction) {
					// Marks the panel as hidden by setting its head index to -1 and zeroing the
					// other two. The compaction below treats a head index of -1 as an empty slot.
					headIndex[a] = -1;
					bodyIndex[a] = footIndex[a] = 0;
					noVisibleBoxes--;
				}
			}


			// Compacts the three index slots so the surviving panels sit in slots 0 to
			// noVisibleBoxes-1 in their original order. A slot whose head index is -1 counts as
			// empty here, because that is the value the hiding step writes. Example: if panel 0 is
			// hidden and panels 1 and 2 remain, slot 0 takes panel 1's indexes, slot 1 takes panel
			// 2's, and slot 2 is cleared.
			if(noVisibleBoxes > 0) {
				for(int a=0;a<noVisibleBoxes;a++)
					for(int b=a;b<3;b++) 
						if(headIndex[b] != -1) {
							headIndex[a] = headIndex[b];
							bodyIndex[a] = bodyIndex[b];
							footIndex[a] = footIndex[b];
							// When the survivor for slot a already sits in slot a, b equals a and
							// the slot is kept. Only a panel moved down clears its old slot, so
							// the search for slot a+1 cannot pick it up a second time.
							if(b != a) {
								headIndex[b] = -1;
								bodyIndex[b] = footIndex[b] = 0;
							}
							// Stops at the first survivor, so each slot takes exactly one panel
							// and the left-to-right order is kept.
							break;
						}
			}
		}

		/// <summary>
		/// Both body rows are written every time, and these two rules are opposite, so for a given
		/// cookie value one of them carries display:none. The notes row uses the maximized rule and
		/// so hides together with ClientID_MAX.
		/// </summary>
		private void RenderMaximizedDisplay(HtmlTextWriter writer)		{ if(!Internal_CurrentlyMaximized)		writer.Write(" style=\"display:none;\""); }
        private void RenderMinimizedDisplay(HtmlTextWriter writer)		{ if(Internal_CurrentlyMaximized)		writer.Write(" style=\"display:none;\""); }
		/// <summary>
		/// Writes a one-pixel-wide spacer image whose height attribute is the BottomSpacer text,
		/// height="10px" by default. When HtmlComments is on, it also marks whether the spacer was
		/// written.
		/// </summary>
		private void RenderBottomSpacer(HtmlTextWriter writer)			{ if(!BottomSpacer.IsEmpty) { if(HtmlComments) writer.Write("\r\n<!-- Bottom Spacer -->"); writer.Write("\r\n<div><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"1px\" height=\""+BottomSpacer+"\"/></div>\r\n"); } else if(HtmlComments) writer.Write("\r\n<!-- No Bottom Spacer -->\r\n"); }
		private void RenderOptionalPreload(HtmlTextWriter writer)		{ 
			// When StringUtils.IncludePreloadImages returns true for this page and the
			// ActionButtonPreload key, writes the button and box images into a div that stays
			// hidden unless Internal_DisplayPreloadedImages is set.
			if(StringUtils.IncludePreloadImages(Page, "ActionButtonPreload")) {
				if(Internal_DisplayPreloadedImages) 
					writer.Write("<div>");
				else
					writer.Write("<div style=\"display:none;\">");

				// The seven image names are fixed and resolved against Internal_ImagePath, unlike
				// the spacer images, which come from Internal_CommonImagePath.
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "ButtonExt_SmDef_Enabled.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "ButtonExt_SmDef_Disabled.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "ButtonExt_SmDef_Over.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "BoundBox_Plus_Closed.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "BoundBox_Plus_Open.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "BoundBox_Tr_Closed.gif\"/>");
				writer.Write("<img alt=\"\" src=\"" + Internal_ImagePath + "BoundBox_Tr_Open.gif\"/>");

				writer.Write("</div>");
			}
		}

		/// <summary>
		/// Each child helper sets the slot immediately before RenderControl, so the slot number is
		/// current for the whole of that child's render. Moving the assignment after the call would
		/// leave the previous slot's number in place during the render.
		/// </summary>
		private void RenderHeadChild(HtmlTextWriter writer, int boxNumber)			{ Internal_PanelRendering = boxNumber; Controls[headIndex[boxNumber]].RenderControl(writer); }
		/// <summary>
		/// The same body control renders twice per layout: here with the flag true for the
		/// ClientID_MAX row, and through RenderBodyMinChild with it false. That flag is the only
		/// thing that differs between the two renderings.
		/// </summary>
		private void RenderBodyMaxChild(HtmlTextWriter writer, int boxNumber)		{ Internal_PanelRendering = boxNumber; Internal_PanelRenderingMax = true; Controls[bodyIndex[boxNumber]].RenderControl(writer); }
		/// <summary>
		/// Uses the same body and slot as the maximized call; only the flag differs.
		/// </summary>
		private void RenderBodyMinChild(HtmlTextWriter writer, int boxNumber)		{ Internal_PanelRendering = boxNumber; Internal_PanelRenderingMax = false; Controls[bodyIndex[boxNumber]].RenderControl(writer); }
		/// <summary>
		/// Renders whatever control index footIndex holds for the slot. Compaction moves a foot
		/// index together with its head and body, so a panel keeps its footer after an earlier
		/// panel is dropped.
		/// </summary>
		private void RenderFootChild(HtmlTextWriter writer, int boxNumber)			{ Internal_PanelRendering = boxNumber; Controls[footIndex[boxNumber]].RenderControl(writer); }
		/// <summary>
		/// The head's Width sizes every content cell in that panel's column, from the title border
		/// to the notes cell, so setting it on the head widens the whole panel. An empty Width
		/// writes no attribute at all.
		/// </summary>
		private void RenderWidth(HtmlTextWriter writer, int boxNumber)				{ if(!((ActionBox_Head)Controls[headIndex[boxNumber]]).Width.IsEmpty)	{ writer.Write(" width=\"" + ((ActionBox_Head)Controls[headIndex[boxNumber]]).Width + "\""); }}


		/// <summary>
		/// Builds a three-column table for one panel: a 5px left cell, the content column and a
		/// 15px right cell. The rows run title top, title content with the head, title bottom, body
		/// top, the ClientID_MAX row, the ClientID_MIN row, body bottom, and the notes row with the
		/// footer. Cells carry BndBox and BoundBox CSS classes and spacer images that set their
		/// sizes.
		/// </summary>
		private void RenderSingle(HtmlTextWriter writer)
		{
			// Writes the title block plus the body top border. RenderWidth applies the head width
			// to the title top centre cell and to the title content cell, and the head renders
			// inside the second of these.
			writer.Write("\r\n\t<table width=\"1px\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r\n\t<tr>\r\n\t\t<td class=\"BndBoxTleTL\" width=\"5px\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleTC\"");												RenderWidth(writer, 0); writer.Write("><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleTR\" width=\"15px\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>\r\n\t</tr>\r\n\r\n\t<tr>\r\n\t\t<td class=\"BndBoxTleML\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleBg\" valign=\"top\"");									RenderWidth(writer, 0); writer.Write(">\r\n");																																														RenderHeadChild(writer, 0);									writer.Write("\r\n\t\t</td>\r\n\t\t<td class=\"BndBoxTleMR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>\r\n\t</tr>\r\n\r\n\t<tr>\r\n\t\t<td class=\"BndBoxTleBL\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleBC\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleBR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>\r\n\t</tr>\r\n\r\n\t<tr>\r\n\t\t<td class=\"BoundBoxBodTL\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BoundBoxBodTC\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BoundBoxBodTR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>\r\n\t</tr>\r\n");
			if(HtmlComments)				writer.Write("\r\n\t<!-- Maximized Version Start -->\r\n\t<!-- ======================= -->\r\n");
			// The maximized row opens with id ClientID_MAX, takes display:none when the cookie
			// says minimized, and holds the body rendered with Internal_PanelRenderingMax true.
			writer.Write("\r\n\t<tr id=\"" + ClientID + "_MAX\"");																																												RenderMaximizedDisplay(writer);		writer.Write(">\r\n\t\t<td class=\"BndBoxML\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxBg\" valign=\"top\"");											RenderWidth(writer, 0); writer.Write(">\r\n");																																														RenderBodyMaxChild(writer, 0);							writer.Write("\r\n\t\t</td>\r\n\t\t<td class=\"BndBoxMR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>\r\n");
			if(HtmlComments)				writer.Write("\r\n\t<!-- Maximized Version End -->\r\n\t<!-- ===================== -->\r\n");																				

			if(HtmlComments)				writer.Write("\r\n\t<!-- Minimized Version Start -->\r\n\t<!-- ======================= -->\r\n\r\n");
			// Writes the same cells for the minimized row, with the opposite display rule and the
			// body rendered with the flag false. The ids are built from ClientID, so each
			// ActionBox on a page gets its own pair of rows.
			writer.Write("\r\n\t<tr id=\"" + ClientID + "_MIN\"");																																												RenderMinimizedDisplay(writer);		writer.Write(">\r\n\t\t<td class=\"BndBoxML\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxBg\" valign=\"top\"");											RenderWidth(writer, 0); writer.Write(">\r\n");																																														RenderBodyMinChild(writer, 0);							writer.Write("\r\n\t\t</td>\r\n\t\t<td class=\"BndBoxMR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>\r\n\t</tr>\r\n");
			if(HtmlComments)				writer.Write("\r\n\t<!-- Minimized Version End -->\r\n\t<!-- ===================== -->\r\n");

			// The bottom border of the body area is written whatever the display state.
			writer.Write("\r\n\t<tr>\r\n\t\t<td class=\"BndBoxBL\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxBC\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxBR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>\r\n\t</tr>\r\n");

			if(HtmlComments)				writer.Write("\r\n\t<!-- Notes -->\r\n\t<!-- ===== -->\r\n");
			// With MinimizeNotes on, the notes row gets id ClientID_N and shares the maximized
			// row's display rule, so it disappears when the box is minimized.
			if(MinimizeNotes) {
				writer.Write("\r\n\t<tr id=\""+ClientID+"_N\"");																																							RenderMaximizedDisplay(writer);		writer.Write(">\r\n");
			} else
				writer.Write("\r\n\t<tr>\r\n");

			// The notes cells use 1px-high spacers instead of the 5px border cells, so the footer
			// sits without a frame; the table closes after it.
			writer.Write("\r\n\t\t<td><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"1px\"/></td>\r\n\t\t<td valign=\"top\"");												RenderWidth(writer, 0); writer.Write(">\r\n");																																														RenderFootChild(writer, 0);								writer.Write("\r\n\t\t</td>\r\n\t\t<td><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"1px\"/></td>\r\n\t</tr>\r\n\r\n\t</table>\r\n");
		}
		/// <summary>
		/// Writes the same rows as RenderSingle, with each row holding slot 0 and then slot 1 side
		/// by side, six columns in all. Both panels share one ClientID_MAX, one ClientID_MIN and
		/// one ClientID_N row, so they maximize and minimize together.
		/// </summary>
		private void RenderDual(HtmlTextWriter writer)
		{
			// Writes the title top row for both panels, then the title content row up to slot 0's
			// head. An HTML comment marks each gap between the panels when HtmlComments is on.
			writer.Write("\r\n\t<table width=\"1px\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r\n\t<tr>\r\n\t\t<td class=\"BndBoxTleTL\" width=\"5px\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleTC\"");												RenderWidth(writer, 0); writer.Write("><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleTR\" width=\"15px\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>");		if(HtmlComments) writer.Write("\r\n\t\t<!-- Gap -->");																																										writer.Write("\r\n\t\t<td class=\"BndBoxTleTL\" width=\"5px\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleTC\"");												RenderWidth(writer, 1); writer.Write("><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleTR\" width=\"15px\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>\r\n\t</tr>\r\n\r\n\t<tr>\r\n\t\t<td class=\"BndBoxTleML\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleBg\" valign=\"top\"");									RenderWidth(writer, 0); writer.Write(">\r\n");																																														RenderHeadChild(writer, 0);									writer.Write("\r\n\t\t</td>\r\n\t\t<td class=\"BndBoxTleMR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>");		if(HtmlComments) writer.Write("\r\n\t\t<!-- Gap -->");																																											
			// Finishes the title content row with slot 1's head, then writes the title bottom and
			// body top rows for both panels.
			writer.Write("\r\n\t\t<td class=\"BndBoxTleML\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleBg\" valign=\"top\"");									RenderWidth(writer, 1); writer.Write(">\r\n");																																														RenderHeadChild(writer, 1);									writer.Write("\r\n\t\t</td>\r\n\t\t<td class=\"BndBoxTleMR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>\r\n\t</tr>\r\n\r\n\t<tr>\r\n\t\t<td class=\"BndBoxTleBL\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleBC\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleBR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>");		if(HtmlComments) writer.Write("\r\n\t\t<!-- Gap -->");																																										writer.Write("\r\n\t\t<td class=\"BndBoxTleBL\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleBC\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleBR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>\r\n\t</tr>\r\n\r\n\t<tr>\r\n\t\t<td class=\"BoundBoxBodTL\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BoundBoxBodTC\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BoundBoxBodTR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>");		if(HtmlComments) writer.Write("\r\n\t\t<!-- Gap -->");																																										writer.Write("\r\n\t\t<td class=\"BoundBoxBodTL\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BoundBoxBodTC\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BoundBoxBodTR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>\r\n\t</tr>\r\n");
			if(HtmlComments)				writer.Write("\r\n\t<!-- Maximized Version Start -->\r\n\t<!-- ======================= -->\r\n");
			// Slot 0's half of the shared maximized row, with its own width.
			writer.Write("\r\n\t<tr id=\"" + ClientID + "_MAX\"");																																												RenderMaximizedDisplay(writer);		writer.Write(">\r\n\t\t<td class=\"BndBoxML\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxBg\" valign=\"top\"");											RenderWidth(writer, 0); writer.Write(">\r\n");																																														RenderBodyMaxChild(writer, 0);							writer.Write("\r\n\t\t</td>\r\n\t\t<td class=\"BndBoxMR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>");		if(HtmlComments) writer.Write("\r\n\t\t<!-- Gap -->");																																											
			// Slot 1's half, after which the row closes.
			writer.Write("\r\n\t\t<td class=\"BndBoxML\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxBg\" valign=\"top\"");											RenderWidth(writer, 1); writer.Write(">\r\n");																																														RenderBodyMaxChild(writer, 1);							writer.Write("\r\n\t\t</td>\r\n\t\t<td class=\"BndBoxMR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>\r\n\t</tr>\r\n");
			if(HtmlComments)				writer.Write("\r\n\t<!-- Maximized Version End -->\r\n\t<!-- ===================== -->\r\n");																				

			if(HtmlComments)				writer.Write("\r\n\t<!-- Minimized Version Start -->\r\n\t<!-- ====================== -->\r\n");
			// The minimized row renders the same two bodies again with the flag false, in the same
			// slot order.
			writer.Write("\r\n\t<tr id=\"" + ClientID + "_MIN\"");																																												RenderMinimizedDisplay(writer);		writer.Write(">\r\n\t\t<td class=\"BndBoxML\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxBg\" valign=\"top\"");											RenderWidth(writer, 0); writer.Write(">\r\n");																																														RenderBodyMinChild(writer, 0);							writer.Write("\r\n\t\t</td>\r\n\t\t<td class=\"BndBoxMR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>");		if(HtmlComments) writer.Write("\r\n\t\t<!-- Gap -->");																																											
			writer.Write("\r\n\t\t<td class=\"BndBoxML\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxBg\" valign=\"top\"");											RenderWidth(writer, 1); writer.Write(">\r\n");																																														RenderBodyMinChild(writer, 1);							writer.Write("\r\n\t\t</td>\r\n\t\t<td class=\"BndBoxMR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>\r\n\t</tr>\r\n");
			if(HtmlComments)				writer.Write("\r\n\t<!-- Minimized Version End -->\r\n\t<!-- ===================== -->\r\n");

			// Body bottom border for both slots.
			writer.Write("\r\n\t<tr>\r\n\t\t<td class=\"BndBoxBL\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxBC\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxBR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>");		if(HtmlComments) writer.Write("\r\n\t\t<!-- Gap -->");																																										writer.Write("\r\n\t\t<td class=\"BndBoxBL\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxBC\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxBR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>\r\n\t</tr>\r\n");

			if(HtmlComments)				writer.Write("\r\n\t<!-- Notes -->\r\n\t<!-- ===== -->\r\n");
			// Both footers live in the one notes row, so MinimizeNotes hides or shows them
			// together.
			if(MinimizeNotes) {
				writer.Write("\r\n\t<tr id=\""+ClientID+"_N\"");																																							RenderMaximizedDisplay(writer);		writer.Write(">\r\n");
			} else
				writer.Write("\r\n\t<tr>\r\n");

			// Slot 0's footer cell; the slot 1 cell and the closing of the table follow.
			writer.Write("\r\n\t\t<td><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"1px\"/></td>\r\n\t\t<td valign=\"top\"");												RenderWidth(writer, 0); writer.Write(">\r\n");																																														RenderFootChild(writer, 0);								writer.Write("\r\n\t\t</td>\r\n\t\t<td><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"1px\"/></td>");		if(HtmlComments) writer.Write("\r\n\t\t<!-- Gap -->");																																									
			writer.Write("\r\n\t\t<td><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"1px\"/></td>\r\n\t\t<td valign=\"top\"");												RenderWidth(writer, 1); writer.Write(">\r\n");																																														RenderFootChild(writer, 1);								writer.Write("\r\n\t\t</td>\r\n\t\t<td><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"1px\"/></td>\r\n\t</tr>\r\n\r\n\t</table>\r\n\r\n");
		}
		/// <summary>
		/// The three-panel version of the same layout, nine columns wide, with gaps labelled Gap 1
		/// and Gap 2 in HTML comments. Each row renders slots 0, 1 and 2 in order, which is the
		/// compacted order left by CheckParentsAndChildren.
		/// </summary>
		private void RenderTriple(HtmlTextWriter writer)
		{
			// Writes the whole title block and body top border for all three slots in one
			// statement, rendering the three heads left to right.
			writer.Write("\r\n\t<table width=\"1px\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r\n\t<tr>\r\n\t\t<td class=\"BndBoxTleTL\" width=\"5px\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleTC\"");												RenderWidth(writer, 0); writer.Write("><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleTR\" width=\"15px\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>");		if(HtmlComments) writer.Write("\r\n\t\t<!-- Gap 1 -->");																																									writer.Write("\r\n\t\t<td class=\"BndBoxTleTL\" width=\"5px\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleTC\"");												RenderWidth(writer, 1); writer.Write("><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleTR\" width=\"15px\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>");		if(HtmlComments) writer.Write("\r\n\t\t<!-- Gap 2 -->");																																									writer.Write("\r\n\t\t<td class=\"BndBoxTleTL\" width=\"5px\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleTC\"");												RenderWidth(writer, 2); writer.Write("><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleTR\" width=\"15px\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>\r\n\t</tr>\r\n\r\n\t<tr>\r\n\t\t<td class=\"BndBoxTleML\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleBg\" valign=\"top\"");									RenderWidth(writer, 0); writer.Write(">\r\n");																																														RenderHeadChild(writer, 0);									writer.Write("\r\n\t\t</td>\r\n\t\t<td class=\"BndBoxTleMR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>");		if(HtmlComments) writer.Write("\r\n\t\t<!-- Gap 1 -->");																																									writer.Write("\r\n\t\t<td class=\"BndBoxTleML\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleBg\" valign=\"top\"");									RenderWidth(writer, 1); writer.Write(">\r\n");																																														RenderHeadChild(writer, 1);									writer.Write("\r\n\t\t</td>\r\n\t\t<td class=\"BndBoxTleMR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>");		if(HtmlComments) writer.Write("\r\n\t\t<!-- Gap 2 -->");																																									writer.Write("\r\n\t\t<td class=\"BndBoxTleML\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleBg\" valign=\"top\"");									RenderWidth(writer, 2); writer.Write(">\r\n");																																														RenderHeadChild(writer, 2);									writer.Write("\r\n\t\t</td>\r\n\t\t<td class=\"BndBoxTleMR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>\r\n\t</tr>\r\n\r\n\t<tr>\r\n\t\t<td class=\"BndBoxTleBL\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleBC\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleBR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>");		if(HtmlComments) writer.Write("\r\n\t\t<!-- Gap 1 -->");																																									writer.Write("\r\n\t\t<td class=\"BndBoxTleBL\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleBC\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleBR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>");		if(HtmlComments) writer.Write("\r\n\t\t<!-- Gap 2 -->");																																									writer.Write("\r\n\t\t<td class=\"BndBoxTleBL\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleBC\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxTleBR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>\r\n\t</tr>\r\n\r\n\t<tr>\r\n\t\t<td class=\"BoundBoxBodTL\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BoundBoxBodTC\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BoundBoxBodTR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>");		if(HtmlComments) writer.Write("\r\n\t\t<!-- Gap 1 -->");																																									writer.Write("\r\n\t\t<td class=\"BoundBoxBodTL\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BoundBoxBodTC\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BoundBoxBodTR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>");		if(HtmlComments) writer.Write("\r\n\t\t<!-- Gap 2 -->");																																									writer.Write("\r\n\t\t<td class=\"BoundBoxBodTL\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BoundBoxBodTC\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BoundBoxBodTR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>\r\n\t</tr>\r\n");
			if(HtmlComments)				writer.Write("\r\n\t<!-- Maximized Version Start -->\r\n\t<!-- ======================= -->\r\n");
			// Maximized row holding all three bodies, each sized by its own head's width.
			writer.Write("\r\n\t<tr id=\"" + ClientID + "_MAX\"");																																												RenderMaximizedDisplay(writer);		writer.Write(">\r\n\t\t<td class=\"BndBoxML\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxBg\" valign=\"top\"");											RenderWidth(writer, 0); writer.Write(">\r\n");																																														RenderBodyMaxChild(writer, 0);							writer.Write("\r\n\t\t</td>\r\n\t\t<td class=\"BndBoxMR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>");		if(HtmlComments) writer.Write("\r\n\t\t<!-- Gap 1 -->");																																									writer.Write("\r\n\t\t<td class=\"BndBoxML\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxBg\" valign=\"top\"");											RenderWidth(writer, 1); writer.Write(">\r\n");																																														RenderBodyMaxChild(writer, 1);							writer.Write("\r\n\t\t</td>\r\n\t\t<td class=\"BndBoxMR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>");		if(HtmlComments) writer.Write("\r\n\t\t<!-- Gap 2 -->");																																									writer.Write("\r\n\t\t<td class=\"BndBoxML\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxBg\" valign=\"top\"");											RenderWidth(writer, 2); writer.Write(">\r\n");																																														RenderBodyMaxChild(writer, 2);												writer.Write("\r\n\t\t</td>\r\n\t\t<td class=\"BndBoxMR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>\r\n\t</tr>\r\n");
			if(HtmlComments)				writer.Write("\r\n\t<!-- Maximized Version End -->\r\n\t<!-- ===================== -->\r\n");																				

			if(HtmlComments)				writer.Write("\r\n\t<!-- Minimized Version Start -->\r\n\t<!-- ====================== -->\r\n");
			// Minimized row for the same three bodies, each rendered a second time with the flag
			// false.
			writer.Write("\r\n\t<tr id=\"" + ClientID + "_MIN\"");																																												RenderMinimizedDisplay(writer);		writer.Write(">\r\n\t\t<td class=\"BndBoxML\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxBg\" valign=\"top\"");											RenderWidth(writer, 0); writer.Write(">\r\n");																																														RenderBodyMinChild(writer, 0);							writer.Write("\r\n\t\t</td>\r\n\t\t<td class=\"BndBoxMR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>");		if(HtmlComments) writer.Write("\r\n\t\t<!-- Gap 1 -->");																																									writer.Write("\r\n\t\t<td class=\"BndBoxML\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxBg\" valign=\"top\"");											RenderWidth(writer, 1); writer.Write(">\r\n");																																														RenderBodyMinChild(writer, 1);							writer.Write("\r\n\t\t</td>\r\n\t\t<td class=\"BndBoxMR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>");		if(HtmlComments) writer.Write("\r\n\t\t<!-- Gap 2 -->");																																									writer.Write("\r\n\t\t<td class=\"BndBoxML\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxBg\" valign=\"top\"");											RenderWidth(writer, 2); writer.Write(">\r\n");																																														RenderBodyMinChild(writer, 2);							writer.Write("\r\n\t\t</td>\r\n\t\t<td class=\"BndBoxMR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>\r\n\t</tr>\r\n");
			if(HtmlComments)				writer.Write("\r\n\t<!-- Minimized Version End -->\r\n\t<!-- ===================== -->\r\n");

			// Body bottom border for the three slots.
			writer.Write("\r\n\t<tr>\r\n\t\t<td class=\"BndBoxBL\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxBC\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxBR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>");		if(HtmlComments) writer.Write("\r\n\t\t<!-- Gap 1 -->");																																									writer.Write("\r\n\t\t<td class=\"BndBoxBL\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxBC\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxBR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>");		if(HtmlComments) writer.Write("\r\n\t\t<!-- Gap 2 -->");																																									writer.Write("\r\n\t\t<td class=\"BndBoxBL\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxBC\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"5px\"/></td>\r\n\t\t<td class=\"BndBoxBR\"><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"5px\"/></td>\r\n\t</tr>\r\n");

			if(HtmlComments)				writer.Write("\r\n\t<!-- Notes -->\r\n\t<!-- ===== -->\r\n");
			// All three footers share this one row, so MinimizeNotes hides or shows them as a
			// group.
			if(MinimizeNotes) {
				writer.Write("\r\n\t<tr id=\""+ClientID+"_N\"");																																							RenderMaximizedDisplay(writer);		writer.Write(">\r\n");
			} else
				writer.Write("\r\n\t<tr>\r\n");

			// Writes three footer cells, each sized by its own head's width, then closes the
			// table.
			writer.Write("\r\n\t\t<td><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"1px\"/></td>\r\n\t\t<td valign=\"top\"");												RenderWidth(writer, 0); writer.Write(">\r\n");																																														RenderFootChild(writer, 0);								writer.Write("\r\n\t</td>\r\n\t<td><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"1px\"/></td>");		if(HtmlComments) writer.Write("\r\n\t\t<!-- Gap 1 -->");																																									writer.Write("\r\n\t\t<td><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"1px\"/></td>\r\n\t\t<td valign=\"top\"");												RenderWidth(writer, 1); writer.Write(">\r\n");																																														RenderFootChild(writer, 1);								writer.Write("\r\n\t\t</td>\r\n\t\t<td><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"1px\"/></td>");		if(HtmlComments) writer.Write("\r\n\t\t<!-- Gap 2 -->");																																									writer.Write("\r\n\t\t<td><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"5px\" height=\"1px\"/></td>\r\n\t\t<td valign=\"top\"");												RenderWidth(writer, 2); writer.Write(">\r\n");																																														RenderFootChild(writer, 2);								writer.Write("\r\n\t\t</td>\r\n\t\t<td><img alt=\"\" src=\"" + Internal_CommonImagePath + "spacer.gif\" width=\"15px\" height=\"1px\"/></td>\r\n\t</tr>\r\n\r\n\t</table>\r\n\r\n");
		}

		/// <summary>
		/// Slot currently being rendered, exposed through Internal_PanelRendering.
		/// </summary>
		private int						panelRendering = 0;
		/// <summary>
		/// Starts true, so anything rendered before the first body call sees the maximized mode.
		/// </summary>
		private bool					panelRenderingMax = true;

		/// <summary>
		/// Cookie cache for Internal_CurrentlyMaximized. An empty value means the cookie has not
		/// been read yet or held nothing.
		/// </summary>
		string		currentCookie = "";
		/// <summary>
		/// Number of panels kept after the action check, from 0 to 3. Render switches on this
		/// count.
		/// </summary>
		int			noVisibleBoxes = 0;
		/// <summary>
		/// One slot per possible panel, holding indexes into Controls. After the check, slot n
		/// holds panel n, and a head index of -1 marks an empty slot.
		/// </summary>
		int[]		headIndex = new int[3], bodyIndex = new int[3], footIndex = new int[3];
	}
}
