/*
 * Renders a tab control as nested HTML tables: a strip of tabs built from three rows of
 * spacer-image cells, and below it a single content body. Its settings live in ViewState, with
 * units stored as strings and text cleaned of line breaks, and ASP.NET reads them back on each
 * request. Render first calls CheckParentsAndChildren, which validates the children and records
 * which child is the body in two private fields. RenderTabSet then writes the outer table. The tab
 * rows, the body and the scroll wrapper are each emitted by a helper, and RenderBottomSpacer adds
 * space below the control. Child controls appear only where these helpers render them explicitly.
 */
namespace Obrefen.Gardetra.WidgetsServerControls
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	/// <summary>
	/// Tab control that renders a row of tabs above a content body.
	/// </summary>
	[
		DefaultProperty("Text"),
		ToolboxData("<{0}:TabSet runat=server></{0}:TabSet>"),
	  	Designer(typeof(Obrefen.Gardetra.WidgetsServerControls.TabSetDesigner)),
		ParseChildren(false)
	]
	public class TabSet : WidgetWithSkin_Text, IWidgetBottomSpacer, IWidgetScrollable, IDynamicallyResizable
	{
		#region IWidgetScrollable Implementation
		/// <summary>
		/// Determines how the body of the widget will scroll.
		/// </summary>
		/// <returns>
		/// How the body of the widget will scroll.
		/// </returns>
		[
			Category("Behavior"),
			DefaultValue(ScrollType.Off),
			Bindable(true),
			Description("Causes content to scroll. {Auto, On, Off} Default Off.")
		]
		public virtual ScrollType Scrollable
		{
			get
			{
				// The enum is kept boxed in ViewState. A missing key means the property was never
				// set on this control, so the default Off is returned instead of casting null.
				object obj = ViewState["Scrollable"];
				if (obj == null)
				{
					return ScrollType.Off;
				}

				return (ScrollType)obj;
			}

			set
			{
				ViewState["Scrollable"] = value;
			}
		}
		#endregion
		
		#region IDynamicallyResizable Properties
		/// <summary>
		/// Gets or sets the minimum Width for this TabSet 
		/// </summary>
		[
			Category("Appearance"),
			DefaultValue(""),
			Bindable(true),
			Description("Width of the Control.")
		]
		public virtual Unit Width
		{
			get
			{
				// Width is stored as the string form of the Unit, for example "50%" or "300px",
				// and parsed back on every read. A key that was never set yields Unit.Empty, which
				// the render helpers treat as "write no attribute".
				object obj = ViewState["Width"];
				if (obj != null)
				{
					return new Unit((string)obj);
				}

				return Unit.Empty;
			}

			set
			{
				// Unit.ToString produces the text that the Unit(string) constructor in the getter
				// accepts, so the value survives a round trip through ViewState unchanged.
				ViewState["Width"] = value.ToString();
			}
		}

		/// <summary>
		/// Gets or sets the minimum Height for this TabSet 
		/// </summary>
		[
			Category("Appearance"),
			DefaultValue(0),
			Bindable(true),
			Description("Minimum Height. 0=No Height.")
		]
		public virtual Unit Height
		{
			get
			{
				// Stored and parsed exactly like Width. The Description promises "0=No Height",
				// but an unset value comes back as Unit.Empty, not as zero.
				object obj = ViewState["Height"];
				if (obj != null)
				{
					return new Unit((string)obj);
				}
				
				return Unit.Empty;
			}

			set
			{
				ViewState["Height"] = value.ToString();
			}
		}
		#endregion
		
		#region TabSet Properties
		/// <summary>
		/// Gets or sets the ID of the Selected Tab. Also called SelectedValue.
		/// </summary>
		[
			Category("Behavior"),
			DefaultValue(""),
			Bindable(true),
			Description("ID of the Selected Tab.")
		]
		public virtual string SelectedTabId
		{
			get
			{
				// Makes sure the child tabs exist before they are scanned. Without this call, an
				// early read could find no controls and report "" even though the markup declares
				// a selected tab.
				EnsureChildControls();
				if (HasControls())
				{
					int limit = Controls.Count;
					// Only visible TabSet_Tab children count. The first one that is selected wins,
					// so if several are marked Selected, this returns the ID of the one that comes
					// first in Controls.
					for (int index = 0; index < limit; index++)
					{
						if (Controls[index] is TabSet_Tab && Controls[index].Visible)
						{
							if (((TabSet_Tab)Controls[index]).Selected)
							{
								return Controls[index].ID;
							}
						}
					}
				}
			
				// No visible tab is selected, or there are no children at all.
				return "";
			}

			set
			{
				// Unlike the getter, this does not call EnsureChildControls, so it has effect only
				// once the children exist. Every visible tab is rewritten: the match becomes
				// selected and all others are cleared. A value that matches nothing therefore
				// leaves no visible tab selected. Hidden tabs keep whatever Selected state they
				// had.
				if (HasControls())
				{
					int limit = Controls.Count;
					for (int index = 0; index < limit; index++)
					{
						if (Controls[index] is TabSet_Tab && Controls[index].Visible)
						{
							// Either the server ID or the rendered ClientID matches. This lets a
							// value that came back from the client, such as "ctl00_Main_tab2",
							// select the same tab as the plain "tab2".
							if (Controls[index].ID == value || Controls[index].ClientID == value)
							{
								((TabSet_Tab)Controls[index]).Selected = true;
							}
							else
							{
								((TabSet_Tab)Controls[index]).Selected = false;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the space (height) of the Widget at the bottom of this table (default 10px). 
		/// </summary>
		[
			Category("Appearance"),
			DefaultValue("10px"),
			Bindable(true),
			Description("Space at bottom of Widget. (Default 10px)")
		]
		public virtual Unit BottomSpacer
		{
			get
			{
				// Stored as a Unit string like Width. An unset value falls back to 10 pixels,
				// which matches the DefaultValue attribute, so a designer reset and a never-set
				// property render the same spacer.
				object obj = ViewState["BottomSpacer"];
				if (obj != null)
				{
					return new Unit((string)obj);
				}

				return Unit.Pixel(10);
			}

			set
			{
				ViewState["BottomSpacer"] = value.ToString();
			}
		}

		/// <summary>
		/// Gets or sets The Mark Image that is used to mark selected Tabs
		/// </summary>
		[
			Category("Appearance"),
			DefaultValue(""),
			Bindable(true),
			Description("Mark Image, including Path. This is the image used to mark the tab. When this is omitted then the * is used.")
		]
		public virtual string MarkImage
		{
			// Theorectically can be Null.
			get
			{
				// The cast yields null when the key is absent, and callers get string.Empty
				// instead. This lets CheckParentsAndChildren and RenderTabSet test Length without
				// hitting a null.
				string tmpString = (string)ViewState["MarkImage"];
				if (tmpString == null)
				{
					return string.Empty;
				}

				return tmpString;
			}
			
			set
			{
				ViewState["MarkImage"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the Minimum width of the Mark Image.
		/// </summary>
		[
			Category("Appearance"),
			DefaultValue("0px"),
			Bindable(true),
			Description(" Width of the Mark Image.")
		]
		public virtual Unit MarkImageWidth
		{
			get
			{
				// Uses the same string round trip through ViewState as Width, and comes back as
				// Unit.Empty when never set.
				object obj = ViewState["MarkImageWidth"];
				if (obj != null)
				{
					return new Unit((string)obj);
				}
				
				return Unit.Empty;
			}

			set
			{
				ViewState["MarkImageWidth"] = value.ToString();
			}
		}

		/// <summary>
		/// Gets or sets the minimum height of the Mark Image.
		/// </summary>
		[
			Category("Appearance"),
			DefaultValue(0),
			Bindable(true),
			Description("Height of the Mark Image.")
		]
		public virtual Unit MarkImageHeight
		{
			get
			{
				// CheckParentsAndChildren requires this value whenever MarkImage is non-empty.
				// RenderTabSet uses it as the height of the extra cell it adds to the middle tab
				// row.
				object obj = ViewState["MarkImageHeight"];
				if (obj != null)
				{
					return new Unit((string)obj);
				}
				
				return Unit.Empty;
			}
			
			set
			{
				ViewState["MarkImageHeight"] = value.ToString();
			}
		}

		/// <summary>
		/// Gets or sets JavaScript code to be started at the beginning of a TabSet's OnResizeStart processing.
		/// Note that linefeeds are not allowed in this string.
		/// OnResizeStart is used to hide any elements affected by the resizing process.
		/// </summary>
		[
			Category("Javascript"),
			DefaultValue(""),
			Bindable(true),
			Description("JavaScript Text run at the start of the Resize Operation.\nThis is typically used to hide dynamically resized scrollable regions.")
		]
		public virtual string onResizeStart
		{
			// Theorectically this can be Null.
			get
			{
				// An unset script reads as string.Empty rather than null.
				string obj = (string )ViewState["onResizeStart"];
				if (obj == null)
				{
					return string.Empty;
				}
				
				return obj;
			}

			// Both CR and LF become spaces, so "a();\r\nb();" is stored as "a();  b();", with two
			// spaces. The setter calls Replace on the incoming value, so it must not be null.
			set
			{
				// Get rid of CR and LF
				ViewState["onResizeStart"] = value.Replace("\n", " ").Replace("\r", " ");
			}
		}

		/// <summary>
		/// Gets or sets JavaScript code to be started at the end of a TabSet's OnResizeEnd processing.
		/// Note that linefeeds are not allowed in this string.
		/// OnResize is used to show any elements affected by the resizing process. Typically, you'd want
		/// to re-size and re-display these affected elements.
		/// </summary>
		[
			Category("Javascript"),
			DefaultValue(""),
			Bindable(true),
			Description("JavaScript Text run at the end of the Resize Operation.\nThis is typically used to set the size of and show dynamically resized scrollable regions.")
		]
		public virtual string onResizeEnd
		{
			// Theorectically this can be Null.
			get
			{
				// Reads the same way as onResizeStart: an absent key becomes string.Empty.
				string obj = (string )ViewState["onResizeEnd"];
				if (obj == null)
				{
					return string.Empty;
				}
				
				return obj;
			}

			// Line breaks are replaced with spaces in the same way as in onResizeStart. A null
			// value cannot be assigned, because Replace is called on it.
			set
			{
				// Get rid of CR and LF
				ViewState["onResizeEnd"] = value.Replace("\n", " ").Replace("\r", " ");
			}
		}

		/// <summary>
		/// Unset all Tabs. Control with no tabs selected.
		/// </summary>
		public virtual void ClearAllSelected()
		{
			// Like the SelectedTabId setter, this affects only visible TabSet_Tab children. A
			// hidden tab that is selected stays selected and will show as selected if it later
			// becomes visible.
			if (HasControls())
			{
				int limit = Controls.Count;
				for (int index = 0; index < limit; index++)
				{
					if (Controls[index] is TabSet_Tab && Controls[index].Visible)
					{
						((TabSet_Tab)Controls[index]).Selected = false;
					}
				}
			}
		}
		#endregion

		#region Rendering Code
		/// <summary>
		/// Called by the ASP.NET page framework to generate the control markup.
		/// </summary>
		/// <param name="writer">An HtmlTextWriter that represents the output stream.</param>
		protected override void Render(System.Web.UI.HtmlTextWriter writer)
		{
			// A hidden TabSet writes nothing at all: no comments, no table and no bottom spacer.
			if (!Visible)
			{
				return;
			}

			// This must run before RenderTabSet. It can throw before any markup is written, and it
			// sets foundBody and indexBody, which RenderBody reads to find the content. Skipping
			// it would leave the body unrendered, or rendered from a stale index.
			CheckParentsAndChildren();

			// TabSet Start.
			if (WidgetWithSkin.HtmlComments)
			{
				// These optional HTML comments bracket the control's markup with its ClientID,
				// which makes the control easy to find in the page source.
				writer.Write("\r\n\r\n<!-- TabSet Start :\t ");
				writer.Write(ClientID);
				writer.Write("\r\n\t ============ -->");
			}

			// RenderTabSet writes the whole table, including the body and the resize script. The
			// spacer comes after the table has closed.
			RenderTabSet(writer);

			// Bottom Spacer
			RenderBottomSpacer(writer);

			// TabSet End
			if (WidgetWithSkin.HtmlComments)
			{
				writer.Write("\r\n<!-- TabSet End :  ");
				writer.Write(ClientID);
				writer.Write("\r\n\t ========== -->\r\n");
			}
		}

		/// <summary>
		/// Check Parents and Children for problems.
		/// </summary>
		private void CheckParentsAndChildren()
		{
			// Check for MarkImage (w/o MarkImageHeight). This is a problem because the MarkImage is displayed BEFORE
			// the TabSet_Tab Controls are checked and it's probably not worth the trouble to re-arrange the code
			// to check for proper TabSet_Tab before displaying. 
			if (MarkImage != null && MarkImage.Length > 0)
			{
				// The mark-image cell is written into the tab strip, so this check runs first.
				// Failing here stops the page before a half-built table can be produced.
				if (MarkImageHeight.IsEmpty)
				{
					throw new System.ApplicationException("TabSet (" + ClientID + ") When specifying MarkImage, the MarkImageHeight attribute must also be specified.");
				}
			}

			if (HasControls())
			{
				int limit = Controls.Count;
				for (int index = 0; index < limit; index++)
				{
					// A child without a ClientID is skipped entirely: it is neither type-checked
					// nor considered as the body.
					if (Controls[index].ClientID == null)
						continue;

					// LiteralControl is allowed because ParseChildren(false) turns the whitespace
					// and text between child tags into literal controls. Any other control type
					// aborts rendering with a message naming that child.
					if (! (Controls[index] is TabSet_Tab) && !(Controls[index] is TabSet_Body) && !(Controls[index] is LiteralControl))
					{
						throw new System.ApplicationException("TabSet (" + ClientID + ") must have TabSet_Tab or TabSet_Body as children. Currently has " 
							+ Controls[index].GetType() + " (" + Controls[index].ClientID + ").");
					}

					// Go ahead and find the Body located at index indexBody
					if (Controls[index] is TabSet_Body && Controls[index].Visible)
					{
						// The loop keeps going after a match, so with several visible bodies the
						// last one in Controls is the one recorded. Hidden bodies are never
						// chosen.
						foundBody=true;
						indexBody = index;
					}
				}
			}
		}

		private void RenderBottomSpacer(HtmlTextWriter writer)
		{
			// The spacer is written only for a non-empty unit with a value above zero. Setting
			// BottomSpacer to "0px" suppresses it, and so does an empty unit.
			if (!(BottomSpacer.IsEmpty))
			{
				if (BottomSpacer.Value > 0)
				{
					if (WidgetWithSkin.HtmlComments)
					{
						writer.Write("\r\n<!-- Bottom Spacer -->");
					}

					// A block div holding a spacer image 1px wide whose height is the unit text,
					// so the default produces height="10px".
					writer.Write("\r\n<div><img alt=\"\" src=\"");
					writer.Write(Internal_CommonImagePath);
					writer.Write("spacer.gif\" width=\"1px\" height=\"");
					writer.Write(BottomSpacer);
					writer.Write("\"/></div>\r\n");
					return;
				}
			}

			if (WidgetWithSkin.HtmlComments)
			{
				writer.Write("\r\n<!-- No Bottom Spacer -->\r\n");
			}
		}

		// Render the Width (normally used for the Header, Footer, and Body of a Widget)
		private void RenderWidth(HtmlTextWriter writer)
		{
			// Writes the attribute for any unit type, pixels included, and nothing when Width is
			// empty.
			if (!(Width.IsEmpty))
			{
				writer.Write(" width=\"");
				writer.Write(Width);
				writer.Write("\"");
			}
		}

		// Render the Width only when it is a percentage
		private void RenderPercentWidth(HtmlTextWriter writer)
		{
			if (!(Width.IsEmpty))
			{
				// Only percentage widths reach the outer table. For example, "100%" writes
				// width="100%", while "400px" writes nothing, so a pixel width does not set the
				// table width.
				if (Width.Type == UnitType.Percentage)
				{
					writer.Write(" width=\"");
					writer.Write(Width);
					writer.Write("\"");
				}
			}
		}
		
		// Render the Height (normally used for the Header, Footer, and Body of a Widget)
		private void RenderHeight(HtmlTextWriter writer)
		{
			// Writes height="..." for any non-empty Height, in whatever unit it was given.
			if (!(Height.IsEmpty))
			{
				writer.Write(" height=\"");
				writer.Write(Height);
				writer.Write("\"");
			}
		}

		// Render the Height only when it is a percentage
		private void RenderPercentHeight(HtmlTextWriter writer)
		{
			if (!(Height.IsEmpty))
			{
				// As with the width, only a percentage height such as "100%" is written onto the
				// outer table. A pixel height is ignored here.
				if (Height.Type == UnitType.Percentage)
				{
					writer.Write(" height=\"");
					writer.Write(Height);
					writer.Write("\"");
				}
			}
		}

		private void RenderTopTabs(HtmlTextWriter writer)
		{
			// prevIndex holds the Controls index of the last visible tab handled, and count holds
			// how many visible tabs have been handled so far. prevIndex is read only once count is
			// above zero, so its starting value of 0 never stands for a real tab.
			int prevIndex = 0;
			int count = 0;

			if (HasControls())
			{
				int limit = Controls.Count;
				for (int index = 0; index < limit; index++)
				{
					// Non-tab children and hidden tabs are skipped and never become prevIndex.
					// Each junction cell therefore joins two tabs that are adjacent on screen,
					// even when a body or literal sits between them in Controls.
					if (Controls[index] is TabSet_Tab && Controls[index].Visible)
					{
						// The first visible tab gets a 10px left-edge cell followed by a 76px
						// cell. A disabled state is tested before Selected, so a tab that is both
						// disabled and selected draws as disabled.
						if (count == 0)
						{
							if (!((TabSet_Tab)Controls[index]).Enabled)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsLdissT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"10px\" height=\"5px\"/></td>");
								writer.Write("\r\n\t\t\t<td class=\"TabsDissT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"5px\"/></td>\r\n");
							}
							else if (((TabSet_Tab)Controls[index]).Selected)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsLonT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"10px\" height=\"5px\"/></td>");
								writer.Write("\r\n\t\t\t<td class=\"TabsOnT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"5px\"/></td>\r\n");
							}
							else
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsLoffT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"10px\" height=\"5px\"/></td>");
								writer.Write("\r\n\t\t\t<td class=\"TabsOffT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"5px\"/></td>\r\n");
							}
						}
						else
						{
							// Every later tab gets a 16px junction cell whose class combines the
							// previous tab's state with the current one, followed by a 76px cell
							// that carries the current tab's state alone. The tests run in order,
							// and a disabled neighbour takes precedence over a selected one. For
							// example, a disabled previous tab next to a selected current tab
							// gives TabsDissOnT, and the pair is never treated as a double
							// selection.
							if (!((TabSet_Tab)Controls[prevIndex]).Enabled && !((TabSet_Tab)Controls[index]).Enabled)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsDissDissT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>");
								writer.Write("\r\n\t\t\t<td class=\"TabsDissT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"5px\"/></td>\r\n");
							}
							else if (!((TabSet_Tab)Controls[prevIndex]).Enabled && ((TabSet_Tab)Controls[index]).Selected)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsDissOnT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>");
								writer.Write("\r\n\t\t\t<td class=\"TabsOnT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"5px\"/></td>\r\n");
							}
							else if (!((TabSet_Tab)Controls[prevIndex]).Enabled)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsDissOffT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>");
								writer.Write("\r\n\t\t\t<td class=\"TabsOffT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"5px\"/></td>\r\n");
							}
							else if (((TabSet_Tab)Controls[prevIndex]).Selected && !((TabSet_Tab)Controls[index]).Enabled)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsOnDissT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>");
								writer.Write("\r\n\t\t\t<td class=\"TabsDissT\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"5px\"/></td>\r\n");
							}
							else
							{
								// This is reached only when both tabs are enabled. Two adjacent
								// enabled tabs that are both selected cannot be drawn, so
								// rendering stops here. A selected tab next to a disabled selected
								// tab does not reach this test.
								if (((TabSet_Tab)Controls[prevIndex]).Selected && ((TabSet_Tab)Controls[index]).Selected)
								{
									// Uh Oh.
									throw new System.ApplicationException("TabSet_Tab (" + 
										Controls[index].ClientID + ") cannot be selected as the Previous Tab is also selected.");
								}
								else if (((TabSet_Tab)Controls[prevIndex]).Selected)
								{
									writer.Write("\r\n\t\t\t<td class=\"TabsOnOffT\"><img alt=\"\" src=\"");
									writer.Write(Internal_CommonImagePath);
									writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>");
									writer.Write("\r\n\t\t\t<td class=\"TabsOffT\"><img alt=\"\" src=\"");
									writer.Write(Internal_CommonImagePath);
									writer.Write("spacer.gif\" width=\"76px\" height=\"5px\"/></td>\r\n");
								}
								else if (!((TabSet_Tab)Controls[index]).Enabled)
								{
									writer.Write("\r\n\t\t\t<td class=\"TabsOffDissT\"><img alt=\"\" src=\"");
									writer.Write(Internal_CommonImagePath);
									writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>");
									writer.Write("\r\n\t\t\t<td class=\"TabsDissT\"><img alt=\"\" src=\"");
									writer.Write(Internal_CommonImagePath);
									writer.Write("spacer.gif\" width=\"76px\" height=\"5px\"/></td>\r\n");
								}
								else if (((TabSet_Tab)Controls[index]).Selected)
								{
									writer.Write("\r\n\t\t\t<td class=\"TabsOffOnT\"><img alt=\"\" src=\"");
									writer.Write(Internal_CommonImagePath);
									writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>");
									writer.Write("\r\n\t\t\t<td class=\"TabsOnT\"><img alt=\"\" src=\"");
									writer.Write(Internal_CommonImagePath);
									writer.Write("spacer.gif\" width=\"76px\" height=\"5px\"/></td>\r\n");
								}
								else
								{
									writer.Write("\r\n\t\t\t<td class=\"TabsOffOffT\"><img alt=\"\" src=\"");
									writer.Write(Internal_CommonImagePath);
									writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>");
									writer.Write("\r\n\t\t\t<td class=\"TabsOffT\"><img alt=\"\" src=\"");
									writer.Write(Internal_CommonImagePath);
									writer.Write("spacer.gif\" width=\"76px\" height=\"5px\"/></td>\r\n");
								}
							}
						}

						// The record is updated only after the cell has been written, so the next
						// iteration compares against this tab.
						prevIndex = index;
						count++;
					}
				}

				// Closes the row with a right cap that takes the last visible tab's state. For
				// example, with tabs A (selected), B (enabled) and C (disabled), the row reads
				// TabsLonT, TabsOnT, TabsOnOffT, TabsOffT, TabsOffDissT, TabsDissT, TabsRdissT.
				// With no visible tabs the row stays empty.
				if (count > 0)
				{
					if (!((TabSet_Tab)Controls[prevIndex]).Enabled)
					{
						writer.Write("\r\n\t\t\t<td class=\"TabsRdissT\"><img alt=\"\" src=\"");
						writer.Write(Internal_CommonImagePath);
						writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n");
					}
					else if (((TabSet_Tab)Controls[prevIndex]).Selected)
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

		private void RenderMidTabs(HtmlTextWriter writer)
		{
			// This row uses the same walk and the same state precedence as RenderTopTabs. The
			// difference is that each tab's own output takes the place of the 76px spacer cell,
			// and the edge and junction cells carry the M class suffix.
			int prevIndex = 0;
			int count = 0;

			if (HasControls())
			{
				int limit = Controls.Count;
				for (int index = 0; index < limit; index++)
				{
					if (Controls[index] is TabSet_Tab && Controls[index].Visible)
					{
						if (count == 0)
						{
							if (!((TabSet_Tab)Controls[index]).Enabled)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsLdissM\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"10px\" height=\"5px\"/></td>\r\n");
								// The tab renders itself right after its edge cell. This row is
								// the only place the TabSet writes its tabs' own markup.
								Controls[index].RenderControl(writer);
							}
							else if (((TabSet_Tab)Controls[index]).Selected)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsLonM\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"10px\" height=\"5px\"/></td>\r\n");
								Controls[index].RenderControl(writer);
							}
							else
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsLoffM\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"10px\" height=\"5px\"/></td>\r\n");
								Controls[index].RenderControl(writer);
							}
						}
						else
						{
							// The state order matches the top row: a disabled state is tested
							// first, then Selected. This keeps the cell classes in this row in
							// step with the rows above and below.
							if (!((TabSet_Tab)Controls[prevIndex]).Enabled && !((TabSet_Tab)Controls[index]).Enabled)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsDissDissM\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n");
								Controls[index].RenderControl(writer);
							}
							else if (!((TabSet_Tab)Controls[prevIndex]).Enabled && ((TabSet_Tab)Controls[index]).Selected)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsDissOnM\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n");
								Controls[index].RenderControl(writer);
							}
							else if (!((TabSet_Tab)Controls[prevIndex]).Enabled)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsDissOffM\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n");
								Controls[index].RenderControl(writer);
							}
							else if (((TabSet_Tab)Controls[prevIndex]).Selected && !((TabSet_Tab)Controls[index]).Enabled)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsOnDissM\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n");
								Controls[index].RenderControl(writer);
							}
							else
							{
								// This is the same guard against two adjacent enabled selected
								// tabs as in the top row.
								if (((TabSet_Tab)Controls[prevIndex]).Selected && ((TabSet_Tab)Controls[index]).Selected)
								{
									// Uh Oh.
									throw new System.ApplicationException("TabSet_Tab (" + 
										Controls[index].ClientID + ") cannot be selected as the Previous Tab is also selected.");
								}
								else if (((TabSet_Tab)Controls[prevIndex]).Selected)
								{
									writer.Write("\r\n\t\t\t<td class=\"TabsOnOffM\"><img alt=\"\" src=\"");
									writer.Write(Internal_CommonImagePath);
									writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n");
									Controls[index].RenderControl(writer);
								}
								else if (!((TabSet_Tab)Controls[index]).Enabled)
								{
									writer.Write("\r\n\t\t\t<td class=\"TabsOffDissM\"><img alt=\"\" src=\"");
									writer.Write(Internal_CommonImagePath);
									writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n");
									Controls[index].RenderControl(writer);
								}
								else if (((TabSet_Tab)Controls[index]).Selected)
								{
									writer.Write("\r\n\t\t\t<td class=\"TabsOffOnM\"><img alt=\"\" src=\"");
									writer.Write(Internal_CommonImagePath);
									writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n");
									Controls[index].RenderControl(writer);
								}
								else
								{
									writer.Write("\r\n\t\t\t<td class=\"TabsOffOffM\"><img alt=\"\" src=\"");
									writer.Write(Internal_CommonImagePath);
									writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n");
									Controls[index].RenderControl(writer);
								}
							}
						}

						prevIndex = index;
						count++;
					}
				}

				// The right cap for this row is chosen from the last visible tab, as in the top
				// row.
				if (count > 0)
				{
					if (!((TabSet_Tab)Controls[prevIndex]).Enabled)
					{
						writer.Write("\r\n\t\t\t<td class=\"TabsRdissM\"><img alt=\"\" src=\"");
						writer.Write(Internal_CommonImagePath);
						writer.Write("spacer.gif\" width=\"16px\" height=\"5px\"/></td>\r\n");
					}
					else if (((TabSet_Tab)Controls[prevIndex]).Selected)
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

		private void RenderBottonTabs(HtmlTextWriter writer)
		{
			// This mirrors RenderTopTabs with B-suffixed classes and 10px-high spacers instead of
			// 5px. For n visible tabs, the top and bottom rows each hold 2n+1 cells.
			int prevIndex = 0;
			int count = 0;

			if (HasControls())
			{
				int limit = Controls.Count;
				for (int index = 0; index < limit; index++)
				{
					if (Controls[index] is TabSet_Tab && Controls[index].Visible)
					{
						// The first visible tab again gets a 10px-wide left edge. Disabled is
						// checked before Selected.
						if (count == 0)
						{
							if (!((TabSet_Tab)Controls[index]).Enabled)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsLdissB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"10px\" height=\"10px\"/></td>");
								writer.Write("\r\n\t\t\t<td class=\"TabsDissB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"10px\"/></td>\r\n");
							}
							else if (((TabSet_Tab)Controls[index]).Selected)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsLonB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"10px\" height=\"10px\"/></td>");
								writer.Write("\r\n\t\t\t<td class=\"TabsOnB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"10px\"/></td>\r\n");
							}
							else
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsLoffB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"10px\" height=\"10px\"/></td>");
								writer.Write("\r\n\t\t\t<td class=\"TabsOffB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"10px\"/></td>\r\n");
							}
						}
						else
						{
							if (!((TabSet_Tab)Controls[prevIndex]).Enabled && !((TabSet_Tab)Controls[index]).Enabled)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsDissDissB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"16px\" height=\"10px\"/></td>");
								writer.Write("\r\n\t\t\t<td class=\"TabsDissB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"10px\"/></td>\r\n");
							}
							else if (!((TabSet_Tab)Controls[prevIndex]).Enabled && ((TabSet_Tab)Controls[index]).Selected)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsDissOnB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"16px\" height=\"10px\"/></td>");
								writer.Write("\r\n\t\t\t<td class=\"TabsOnB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"10px\"/></td>\r\n");
							}
							else if (!((TabSet_Tab)Controls[prevIndex]).Enabled)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsDissOffB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"16px\" height=\"10px\"/></td>");
								writer.Write("\r\n\t\t\t<td class=\"TabsOffB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"10px\"/></td>\r\n");
							}
							else if (((TabSet_Tab)Controls[prevIndex]).Selected && !((TabSet_Tab)Controls[index]).Enabled)
							{
								writer.Write("\r\n\t\t\t<td class=\"TabsOnDissB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"16px\" height=\"10px\"/></td>");
								writer.Write("\r\n\t\t\t<td class=\"TabsDissB\"><img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("spacer.gif\" width=\"76px\" height=\"10px\"/></td>\r\n");
							}
							else
							{
								if (((TabSet_Tab)Controls[prevIndex]).Selected && ((TabSet_Tab)Controls[index]).Selected)
								{
									// Uh Oh.
									throw new System.ApplicationException("TabSet_Tab (" + 
										Controls[index].ClientID + ") cannot be selected as the Previous Tab is also selected.");
								}
								else if (((TabSet_Tab)Controls[prevIndex]).Selected)
								{
									writer.Write("\r\n\t\t\t<td class=\"TabsOnOffB\"><img alt=\"\" src=\"");
									writer.Write(Internal_CommonImagePath);
									writer.Write("spacer.gif\" width=\"16px\" height=\"10px\"/></td>");
									writer.Write("\r\n\t\t\t<td class=\"TabsOffB\"><img alt=\"\" src=\"");
									writer.Write(Internal_CommonImagePath);
									writer.Write("spacer.gif\" width=\"76px\" height=\"10px\"/></td>\r\n");
								}
								else if (!((TabSet_Tab)Controls[index]).Enabled)
								{
									writer.Write("\r\n\t\t\t<td class=\"TabsOffDissB\"><img alt=\"\" src=\"");
									writer.Write(Internal_CommonImagePath);
									writer.Write("spacer.gif\" width=\"16px\" height=\"10px\"/></td>");
									writer.Write("\r\n\t\t\t<td class=\"TabsDissB\"><img alt=\"\" src=\"");
									writer.Write(Internal_CommonImagePath);
									writer.Write("spacer.gif\" width=\"76px\" height=\"10px\"/></td>\r\n");
								}
								else if (((TabSet_Tab)Controls[index]).Selected)
								{
									writer.Write("\r\n\t\t\t<td class=\"TabsOffOnB\"><img alt=\"\" src=\"");
									writer.Write(Internal_CommonImagePath);
									writer.Write("spacer.gif\" width=\"16px\" height=\"10px\"/></td>");
									writer.Write("\r\n\t\t\t<td class=\"TabsOnB\"><img alt=\"\" src=\"");
									writer.Write(Internal_CommonImagePath);
									writer.Write("spacer.gif\" width=\"76px\" height=\"10px\"/></td>\r\n");
								}
								else
								{
									writer.Write("\r\n\t\t\t<td class=\"TabsOffOffB\"><img alt=\"\" src=\"");
									writer.Write(Internal_CommonImagePath);
									writer.Write("spacer.gif\" width=\"16px\" height=\"10px\"/></td>");
									writer.Write("\r\n\t\t\t<td class=\"TabsOffB\"><img alt=\"\" src=\"");
									writer.Write(Internal_CommonImagePath);
									writer.Write("spacer.gif\" width=\"76px\" height=\"10px\"/></td>\r\n");
								}
							}
						}

						prevIndex = index;
						count++;
					}
				}

				// Closes the bottom row with the right cap that matches the state of the last
				// visible tab.
				if (count > 0)
				{
					if (!((TabSet_Tab)Controls[prevIndex]).Enabled)
					{
						writer.Write("\r\n\t\t\t<td class=\"TabsRdissB\"><img alt=\"\" src=\"");
						writer.Write(Internal_CommonImagePath);
						writer.Write("spacer.gif\" width=\"16px\" height=\"10px\"/></td>\r\n");
					}
					else if (((TabSet_Tab)Controls[prevIndex]).Selected)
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

		private void RenderBody(HtmlTextWriter writer)
		{
			// foundBody is set only by CheckParentsAndChildren. Without a visible TabSet_Body, the
			// body cell gets nothing from here, and only the scroll wrapper is written around it.
			if (foundBody)
			{
				if (WidgetWithSkin.HtmlComments)
				{
					writer.Write("<!-- Tab Content Start -->");
				}

				// Only the single recorded body is rendered. Other bodies and literal children are
				// never written, because Render does not render the remaining children itself.
				Controls[indexBody].RenderControl(writer);

				if (WidgetWithSkin.HtmlComments)
				{
					writer.Write("<!-- Tab Content End -->");
				}
			}
		}

		private void RenderTabIndent(System.Web.UI.HtmlTextWriter writer)
		{
			// The left indent is written as a width attribute. It is used both on the left column
			// cells and on their spacer images, so the column and its image share the same width.
			writer.Write(" width=\"");
			writer.Write(InternalSettings_TabSetLeftIndent);
			writer.Write("\"");
		}
		
		// Include in top-level tags to facilitate ability 
		// to collapse vertically in and remain top aligned
		private void RenderScrollStart(HtmlTextWriter writer)
		{
			// The resize helper gets this control and its ClientID, and it wraps whatever
			// RenderBody writes next. It must be paired with RenderScrollEnd around the body.
			DynamicResizing.RenderScrollStart(this, ClientID, writer, string.Empty);
		}
		
		private void RenderScrollEnd(HtmlTextWriter writer)
		{
			DynamicResizing.RenderScrollEnd(this, writer);
		}
		
		private void RenderScrollAdjustmentJavascript(HtmlTextWriter writer)
		{
			// This is called after the outer table has closed, so the emitted script comes after
			// the markup it refers to.
			DynamicResizing.RenderScrollAdjustmentJavascript(this, ClientID, writer);
		}
		#endregion

		#region TabSet Core Rendering Code
		/// <summary>
		/// These two fields hold per-request results of CheckParentsAndChildren. They are not kept
		/// in ViewState, so they are recomputed on each Render.
		/// </summary>
		private bool foundBody = false;
		/// <summary>
		/// This is an index into Controls, and it is meaningful only while foundBody is true.
		/// </summary>
		private int indexBody = 0;

		/// <summary>
		/// Do the actual rendering of tabs and content (Body).
		/// </summary>
		/// <param name="writer"></param>
		private void RenderTabSet(HtmlTextWriter writer)
		{
			// Table Start
			writer.Write("\r\n\t<table");
			// Only percentage sizes are written here. This lets the outer table stretch to fill
			// its container, while a fixed size leaves the table to size itself to its contents.
			RenderPercentWidth(writer);
			RenderPercentHeight(writer);
			// The outer table has three rows of three cells. The top row holds the left indent,
			// the tab strip and a 7px right cell. The middle row holds the body, and the bottom
			// row holds the corner cells.
			writer.Write(" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r\n\t<tr>\r\n\t\t<td class=\"TabsLT\"");
			RenderTabIndent(writer);
			writer.Write("><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\"");
			RenderTabIndent(writer);
			writer.Write(" height=\"10px\"/></td>\r\n\t\t<td class=\"TabsCT\" valign=\"top\">\r\n");

			// Table Middle (of Tab display)
			if (WidgetWithSkin.HtmlComments)
			{
				writer.Write("\r\n\t\t<!-- Tabs Table Start -->\r\n");
			}

			// Tabs Line
			writer.Write("\r\n\t\t<table border=\"0\" cellpadding=\"0\" cellspacing=\"0\">\r\n\t\t<tr>\r\n");
			// The tab strip is its own inner table with three rows: top edges, tabs with their
			// junctions, and bottom edges. Each row is closed before the next helper starts it.
			RenderTopTabs(writer);
			writer.Write("\r\n\t\t</tr>\r\n\r\n\t\t<tr>\r\n");
			RenderMidTabs(writer);

			// Mark Image Line (Optional)
			if (MarkImage != null && MarkImage.Length > 0)
			{
				// MarkImageHeight can no longer be empty here, because CheckParentsAndChildren
				// throws first. The extra cell lands after the middle row's right cap, and its
				// height is MarkImageHeight.
				if (!MarkImageHeight.IsEmpty)
				{
					writer.Write("\r\n\t\t<td><img alt=\"\" src=\"");
					writer.Write(Internal_CommonImagePath);
					writer.Write("spacer.gif\" width=\"1px\" height=\"");
					writer.Write(MarkImageHeight);
					writer.Write("\"/></td>");
				}
			}

			// Bottom (last) Line of Tabs
			writer.Write("\r\n\t\t</tr>\r\n\r\n\t\t<tr>\r\n");
			// This writes the last row of the strip with 10px-high cells. The inner table closes
			// right after it.
			RenderBottonTabs(writer);
			writer.Write("\r\n\t\t</tr>\r\n\t\t</table>\r\n");

			// Tabs Table End
			if (WidgetWithSkin.HtmlComments)
			{
				writer.Write("\r\n\t\t<!-- Tabs Table End -->\r\n");
			}

			// This closes the strip's cell, adds the 7px right edge and opens the body row with
			// its indented left cell.
			writer.Write("\r\n\t\t</td>\r\n\t\t<td class=\"TabsRT\" width=\"7px\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"7px\" height=\"10px\"/></td>\r\n\t</tr>\r\n\t<tr>\r\n\t\t<td class=\"TabsLM\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\"");
			RenderTabIndent(writer);
			writer.Write(" height=\"7px\"/></td>\r\n");
		
			// Body
			RenderScrollStart(writer);
			// Body markup goes between the scroll start and end, so any scrolling or resizing
			// wraps only the content and not the tab strip.
			RenderBody(writer);
			RenderScrollEnd(writer);

			// Finish rest of Table
			writer.Write("\r\n\t\t<td class=\"TabsRM\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			// The remaining cells close the body row and build the bottom row: the left corner
			// with the indent width, then two 7px corners.
			writer.Write("spacer.gif\" width=\"7px\" height=\"7px\"/></td>\r\n\t</tr>\r\n\t<tr>\r\n\t\t<td class=\"TabsLB\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\"");
			RenderTabIndent(writer);
			writer.Write(" height=\"7px\"/></td>\r\n\t\t<td class=\"TabsCB\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"7px\" height=\"7px\"/></td>\r\n");
			
			writer.Write("\t\t<td class=\"TabsRB\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"7px\" height=\"7px\"/></td>\r\n\t</tr>\r\n\t</table>\r\n");
			// The resize script is written last, after the closing table tag.
			RenderScrollAdjustmentJavascript(writer);
		}
		#endregion
	}
}
