/*
 * Two ASP.NET server controls that write their own HTML through a CompressionWriter, reusing the
 * writer passed in when it already is one. ButtonContainer first checks its child controls' types
 * and counts the visible ones. It then lays those children side by side in a one-row table,
 * optionally inside a fixed-width outer table that carries the alignment. ImageWell frames
 * whatever children it has in a three-by-three table whose edge and corner cells carry CSS class
 * names. After its main markup, each control writes a bottom spacer sized by BottomSpacer.
 * Settings live in ViewState, with Unit values stored as strings and parsed back on each read.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI.Design;
namespace Obrefen.Gardetra.WidgetsServerControls
{
	#region ButtonContainer

	/// <summary>
	/// Lays out buttons, validators and spacers in a horizontal row. Any other child type, apart
	/// from literal text, stops rendering with an exception.
	/// </summary>
	[ToolboxData("<{0}:ButtonContainer runat=server></{0}:ButtonContainer>")]
	[Designer(typeof(ButtonContainerDesigner))]
	[DefaultProperty("Text")]
	[ParseChildren(false)]
	public class ButtonContainer : WidgetWithSkin, IWidgetBottomSpacer
	{
		#region public properties
		/// <summary>
		/// Width of Container.
		/// </summary>
		[Category("Appearance"),Bindable(true),DefaultValue(""),Description("Width of Container.")]
		public virtual Unit Width
		{
			get 
			{
				// The Unit round-trips through its string form. When nothing is stored, Unit.Empty
				// is returned, and RenderButtonContainer then omits the outer table.
				object o = ViewState["Width"];
				return (o == null) ? Unit.Empty : new Unit((string) o);
			}
			set 
			{ 
				ViewState["Width"] = value.ToString();
			}
		}
		/// <summary>
		/// Horizontal Alignment. {Left, Center, Right}
		/// </summary>
		[Category("Appearance"),Bindable(true),DefaultValue(ButtonAlign.Center),Description("Horizontal Alignment. {Left, Center, Right}")]
		public virtual ButtonAlign Align
		{
			get 
			{
				object o = ViewState["Align"];
				// An unset value falls back to Center, which matches the DefaultValue attribute.
				return (o == null) ? ButtonAlign.Center : (ButtonAlign) o;
			}
			set 
			{ 
				ViewState["Align"] = value;
			}
		}
		/// <summary>
		/// Space at bottom of Widget. (Default 10px)
		/// </summary>
		[Category("Appearance"),Bindable(true),DefaultValue("10px"),Description("Space at bottom of Widget. (Default 10px)")]
		public virtual Unit BottomSpacer
		{
			get 
			{
				object o = ViewState["BottomSpacer"];
				// Unset means 10px. A stored zero or empty value makes RenderBottomSpacer write no
				// spacer.
				return (o == null) ? new Unit("10px") : new Unit((string) o);
			}
			set 
			{ 
				ViewState["BottomSpacer"] = value.ToString();
			}
		}
		#endregion
		#region Private Properties
		private int firstItemIndex = 0;
		private int lastItemIndex = 0;
		/// <summary>
		/// These are filled in by CheckParentsAndChildren during Render. RenderButtons reads
		/// numberOfItems to decide whether a gap cell follows the item it has just written.
		/// </summary>
		private int numberOfItems = 0;
		#endregion

		#region calculated render methods
		protected override void Render(HtmlTextWriter expandedwriter)
		{
			if (!Visible)
				return;

			// Either the incoming writer is used as a CompressionWriter or it is wrapped in a new
			// one.
			CompressionWriter writer = expandedwriter as CompressionWriter ?? new CompressionWriter(expandedwriter);
			// This must run before RenderButtonContainer, because the visible-item count it
			// produces is what stops a gap from being written after the last item.
			CheckParentsAndChildren();
			if (HtmlComments)
			{
				writer.Write("\r\n\r\n<!-- Button Container :\t ");
				writer.Write(ClientID);
				writer.Write("\r\n\t ================ -->");
			}
			RenderButtonContainer(writer);
			if (HtmlComments)
			{
				writer.Write("\r\n<!-- Button Container :\t ");
				writer.Write(ClientID);
				writer.Write("\r\n\t ================ -->\r\n");
			}
			// Unlike ImageWell, the spacer here is written after the closing HTML comment.
			RenderBottomSpacer(writer);
		}

		private void CheckParentsAndChildren()
		{
			if (this.HasControls())
			{
				int controlCount = Controls.Count;
				for (int i = 0; i < controlCount; i++)
				{
					// Children with a null ClientID are neither type-checked nor counted.
					if ((Controls[i].ClientID == null))
						continue;

					// LiteralControl is allowed here because, with ParseChildren(false), text
					// between child tags in the markup is parsed as literal controls. Any type
					// outside this list throws an ApplicationException that names the offending
					// control.
					if(    (!(Controls[i] is StyledButton)) 
						&& (!(Controls[i] is StyledLinkButton))  
						&& (!(Controls[i] is Spacer))
						&& (!(Controls[i] is Button))
						&& (!(Controls[i] is LinkButton))
						&& (!(Controls[i] is CompareValidator))
						&& (!(Controls[i] is CustomValidator))
						&& (!(Controls[i] is RangeValidator))
						&& (!(Controls[i] is RegularExpressionValidator))
						&& (!(Controls[i] is RequiredFieldValidator))
						&& (!(Controls[i] is HtmlButton))
						&& (!(Controls[i] is HtmlInputButton)) 
						&& (!(Controls[i] is LiteralControl)) )
					{
						throw new System.ApplicationException("ButtonContainer (" + ClientID + ") must have some sort of Button, Validator or Spacer as Children. Currently has "+Controls[i].GetType()+" ("+Controls[i].ClientID+").");
					}

					// This list must stay identical to the one in RenderButtons. Literal controls
					// and hidden children are not counted, so with three visible buttons and some
					// whitespace, numberOfItems is 3.
					if(    (((Controls[i] is StyledButton) && (Controls[i].Visible))
						|| ((Controls[i] is StyledLinkButton) && (Controls[i].Visible)) 
						|| ((Controls[i] is Spacer) && (Controls[i].Visible))
						|| ((Controls[i] is Button) && (Controls[i].Visible))
						|| ((Controls[i] is LinkButton) && (Controls[i].Visible))
						|| ((Controls[i] is CompareValidator) && (Controls[i].Visible))
						|| ((Controls[i] is CustomValidator) && (Controls[i].Visible))
						|| ((Controls[i] is RangeValidator) && (Controls[i].Visible))
						|| ((Controls[i] is RegularExpressionValidator) && (Controls[i].Visible))
						|| ((Controls[i] is RequiredFieldValidator) && (Controls[i].Visible))
						|| ((Controls[i] is HtmlButton) && (Controls[i].Visible))
						|| ((Controls[i] is HtmlInputButton) && (Controls[i].Visible)) )) 
					{
						if(firstItemIndex == 0)
							firstItemIndex = i;
						lastItemIndex = i;
						numberOfItems++;
					}
				}
			}
			
		}
		#endregion
	
		#region render sub methods

		private void RenderBottomSpacer(HtmlTextWriter writer)
		{
			// Both a non-empty value and a positive Value are required. For example, "0px" writes
			// only the "No Bottom Spacer" comment.
			if(!BottomSpacer.IsEmpty && BottomSpacer.Value > 0)
			{
				if(HtmlComments)
					writer.Write("\r\n<!-- Bottom Spacer -->");
				// A 1px-wide spacer.gif whose height is BottomSpacer pushes down the content that
				// follows. With the default, it is written as height="10px".
				writer.Write("\r\n<div><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"1px\" height=\"");
				writer.Write(BottomSpacer);
				writer.Write("\"/></div>\r\n");
			}
			else
			{
				if(HtmlComments)
					writer.Write("\r\n<!-- No Bottom Spacer -->\r\n");
			}
		}

		private void RenderAlignment(HtmlTextWriter writer)
		{
			// Any value other than Left or Right, including out-of-range enum values, renders as
			// center.
			switch (Align)
			{
				case ButtonAlign.Left:
					writer.Write(" align=\"left\"");
					break;
				case ButtonAlign.Center:
					writer.Write(" align=\"center\"");
					break;
				case ButtonAlign.Right:
					writer.Write(" align=\"right\"");
					break;
				default:
					writer.Write(" align=\"center\"");
					break;

			}
		}
		private void RenderButtons(HtmlTextWriter writer)
		{
			// Each item written is counted and compared against numberOfItems. With three visible
			// items, 4px gap cells follow the first and second items but not the third. If this
			// filter and the one in CheckParentsAndChildren disagree, a trailing gap appears or a
			// gap goes missing.
			int renderedButtons = 0;
			if (this.HasControls())
			{
				int controlCount = Controls.Count;
				for (int i = 0; i < controlCount; i++)
				{
					if(((Controls[i] is StyledButton) && (Controls[i].Visible))
						|| ((Controls[i] is StyledLinkButton) && (Controls[i].Visible)) 
						|| ((Controls[i] is Spacer) && (Controls[i].Visible))
						|| ((Controls[i] is Button) && (Controls[i].Visible))
						|| ((Controls[i] is LinkButton) && (Controls[i].Visible))
						|| ((Controls[i] is CompareValidator) && (Controls[i].Visible))
						|| ((Controls[i] is CustomValidator) && (Controls[i].Visible))
						|| ((Controls[i] is RangeValidator) && (Controls[i].Visible))
						|| ((Controls[i] is RegularExpressionValidator) && (Controls[i].Visible))
						|| ((Controls[i] is RequiredFieldValidator) && (Controls[i].Visible))
						|| ((Controls[i] is HtmlButton) && (Controls[i].Visible))
						|| ((Controls[i] is HtmlInputButton) && (Controls[i].Visible)) )
					{
						renderedButtons++;
						writer.Write("\r\n\t\t\t<td valign=\"top\">");
						// Literal controls fail this filter, so whitespace between child tags is
						// not written at all.
						Controls[i].RenderControl(writer);
						writer.Write("\r\n\t\t\t</td>");
						if(renderedButtons != numberOfItems)
						{
							writer.Write("\r\n\t\t\t<td width=\"4px\"><img alt=\"\" src=\"");
							writer.Write(Internal_CommonImagePath);
							writer.Write("spacer.gif\" width=\"4px\" height=\"1px\"/></td>\r\n");
						}
					}
				}
			}
		}
		

		private void RenderButtonContainer(HtmlTextWriter writer)
		{
			// The outer table is written only when Width is set, and its single cell carries the
			// alignment. Without a width, the inner table stands alone and Align has no effect.
			if(!Width.IsEmpty)
			{
			writer.Write("\r\n<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\" width=\"");
			writer.Write(Width);
			writer.Write("\"><tr><td");
			RenderAlignment(writer);
			writer.Write(">");
			}

			// The inner table has no width, so it shrinks to its cells and is then positioned by
			// the outer cell's align attribute.
			writer.Write("\r\n\t<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\"><tr>");
			RenderButtons(writer);
			writer.Write("\r\n\t</tr></table>");


			// This must use the same test as the opening block so that the outer table's tags stay
			// balanced.
			if(!Width.IsEmpty)
				writer.Write("\r\n</td></tr></table>");
		}

		#endregion

	}

	#endregion 

	#region ImageWell

	/// <summary>
	/// Wraps its children in a framed box made of eight spacer cells around a centre cell. Children
	/// are not filtered by type.
	/// </summary>
	[ToolboxData("<{0}:ImageWell runat=server></{0}:ImageWell>")]
	[Designer(typeof(ImageWellDesigner))]
	[DefaultProperty("Text")]
	[ParseChildren(false)]
	public class ImageWell : WidgetWithSkin, IWidgetBottomSpacer
	{
		#region public properties
		/// <summary>
		/// Minimum Width. 0=No Specified Width.
		/// </summary>
		[Category("Appearance"),Bindable(true),DefaultValue(""),Description("Minimum Width. 0=No Specified Width.")]
		public virtual Unit Width
		{
			get 
			{
				object o = ViewState["Width"];
				// When nothing is stored, Unit.Empty is returned, and RenderWidth then falls back
				// to a 1px width so the frame sizes to its content.
				return (o == null) ? Unit.Empty : new Unit((string) o);
			}
			set 
			{ 
				ViewState["Width"] = value.ToString();
			}
		}
		/// <summary>
		/// Minimum Height. 0=No Specified Height.
		/// </summary>
		[Category("Appearance"),Bindable(true),DefaultValue(0),Description("Minimum Height. 0=No Specified Height.")]
		public virtual Unit Height
		{
			get 
			{
				object o = ViewState["Height"];
				// An empty Height makes RenderHeight write 1px, so the middle row takes the
				// content's height.
				return (o == null) ? Unit.Empty : new Unit((string) o);
			}
			set 
			{ 
				ViewState["Height"] = value.ToString();
			}
		}
		/// <summary>
		/// Space at bottom of Widget. (Default 10px)
		/// </summary>
		[Category("Appearance"),Bindable(true),DefaultValue("10px"),Description("Space at bottom of Widget. (Default 10px)")]
		public virtual Unit BottomSpacer
		{
			get 
			{
				object o = ViewState["BottomSpacer"];
				return (o == null) ? new Unit("10px") : new Unit((string) o);
			}
			set 
			{ 
				ViewState["BottomSpacer"] = value.ToString();
			}
		}
		#endregion


		#region calculated render methods
		protected override void Render(HtmlTextWriter expandedwriter)
		{
			if (!Visible)
				return;

			CompressionWriter writer = expandedwriter as CompressionWriter ?? new CompressionWriter(expandedwriter);
			// This currently does nothing, so any child type is accepted.
			CheckParentsAndChildren();
			if (HtmlComments)
			{
				writer.Write("\r\n\r\n<!-- ImageWell Start :\t");
				writer.Write(ClientID);
				writer.Write("\r\n\t =============== -->");
			}
			RenderImageWell(writer);
			// The spacer is written before the closing HTML comment, so it sits inside the
			// commented region.
			RenderBottomSpacer(writer);
			if (HtmlComments)
			{
				writer.Write("\r\n<!-- ImageWell End :  ");
				writer.Write(ClientID);
				writer.Write("\r\n\t ============= -->\r\n");
			}
		}

		private void CheckParentsAndChildren()
		{
		}
		#endregion
	
		#region render sub methods

		private void RenderBottomSpacer(HtmlTextWriter writer)
		{
			if(!BottomSpacer.IsEmpty && BottomSpacer.Value > 0)
			{
				if(HtmlComments)
					writer.Write("\r\n<!-- Bottom Spacer -->");
				writer.Write("\r\n<div><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"1px\" height=\"");
				writer.Write(BottomSpacer);
				writer.Write("\"/></div>\r\n");
			}
			else
			{
				if(HtmlComments)
					writer.Write("\r\n<!-- No Bottom Spacer -->\r\n");
			}
		}

		private void RenderWidth(HtmlTextWriter writer)
		{
			// This sizes the spacer images in the top and bottom centre cells, which stretch the
			// frame horizontally. For example, Width "200px" gives both images width="200px".
			if(!Width.IsEmpty)
			{
				writer.Write(" width=\"");
				writer.Write(Width);
				writer.Write("\"");
			}
			else
				writer.Write(" width=\"1px\"");
		}
		/// <summary>
		/// Only percentage widths go on the outer table. With "50%", both the table and the centre
		/// images get width="50%". With "200px", the table gets no width and only the images carry
		/// it.
		/// </summary>
		private void RenderPercentWidth(HtmlTextWriter writer)
		{
			if(!Width.IsEmpty)
			{
				// Only render if Percent Width
				if(Width.Type == UnitType.Percentage)
				{
				writer.Write(" width=\"");
				writer.Write(Width);
				writer.Write("\"");
				}
			}
		}
		/// <summary>
		/// This is written on the centre cell and on the right-edge image, so the right border
		/// image matches the content height.
		/// </summary>
		private void RenderHeight(HtmlTextWriter writer)
		{
			if(!Height.IsEmpty)
			{
				writer.Write(" height=\"");
				writer.Write(Height);
				writer.Write("\"");
			}
			else
				writer.Write(" height=\"1px\"");
		}
		/// <summary>
		/// This follows the same rule as RenderPercentWidth: only a percentage Height is written on
		/// the outer table.
		/// </summary>
		private void RenderPercentHeight(HtmlTextWriter writer)
		{
			if(!Height.IsEmpty)
			{
				// Only render if Percent Height
				if(Height.Type == UnitType.Percentage)
				{
				writer.Write(" height=\"");
				writer.Write(Height);
				writer.Write("\"");
				}
			}
		}
		/// <summary>
		/// The top and bottom rows use 11px corner cells with a centre image sized by RenderWidth.
		/// The middle row puts the children between edge cells. The class names ImageWellTL through
		/// ImageWellBR and ImageWellBg are left for a stylesheet to fill in.
		/// </summary>
		private void RenderImageWell(HtmlTextWriter writer)
		{
			writer.Write("\r\n\t<table");
			RenderPercentWidth(writer);
			RenderPercentHeight(writer);
			writer.Write(" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r\n");	

			writer.Write("\t\t<tr>\r\n");
			writer.Write("\t\t\t<td class=\"ImageWellTL\" width=\"11px\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"11px\" height=\"11px\"/></td>\r\n");	
			writer.Write("\t\t\t<td class=\"ImageWellTC\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\"");
			RenderWidth(writer);
			writer.Write(" height=\"11px\"/></td>\r\n");	
			writer.Write("\t\t\t<td class=\"ImageWellTR\" width=\"11px\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"11px\" height=\"11px\"/></td>\r\n");	
			writer.Write("\t\t</tr>\r\n");	

			writer.Write("\t\t<tr>\r\n");
			writer.Write("\t\t\t<td class=\"ImageWellML\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			// The left edge image is given a width only. The cell's height follows the centre cell
			// in the same row.
			writer.Write("spacer.gif\" width=\"11px\"/></td>\r\n");
			writer.Write("\t\t\t<td class=\"ImageWellBg\" align=\"center\" valign=\"middle\""); 
			RenderHeight(writer);
			writer.Write(">");
			if(HtmlComments)
				writer.Write("<!-- Image Goes Here Start -->");

			// All children are rendered in order, with no visibility or type filtering beyond what
			// RenderChildren itself applies.
			RenderChildren(writer);
			if(HtmlComments)
				writer.Write("<!-- Image Goes Here End -->");

			writer.Write("</td>\r\n");
			writer.Write("\t\t\t<td class=\"ImageWellMR\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"11px\""); 
			RenderHeight(writer);
			writer.Write("/></td>\r\n");	
			writer.Write("\t\t</tr>\r\n");	
			
			writer.Write("\t\t<tr>\r\n");
			writer.Write("\t\t\t<td class=\"ImageWellBL\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"11px\" height=\"11px\"/></td>\r\n");	
			writer.Write("\t\t\t<td class=\"ImageWellBC\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\"");
			RenderWidth(writer);
			writer.Write(" height=\"11px\"/></td>\r\n");	
			writer.Write("\t\t\t<td class=\"ImageWellBR\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"11px\" height=\"11px\"/></td>\r\n");	
			// This closes both the last row and the table opened at the start of the method, so
			// the grid is complete before the bottom spacer follows.
			writer.Write("\t\t</tr>\r\n\t</table>\r\n");	
		}

		#endregion
		
	}

	#endregion

}
