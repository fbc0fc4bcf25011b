/*
 * Renders a drop-down submenu as an absolutely positioned, initially hidden table: a
 * three-by-three frame of spacer cells around a body div. The class serves two hierarchies. When
 * the instance is a StyledButton_SubMenu it checks StyledButton_ parent and child types, and
 * otherwise GTopNavBar_ ones. Render must call CheckParentsAndChildren before RenderSubMenu,
 * because that check sets hasItems, which decides whether children are written, and hasIcons,
 * which Internal_HasIcons hands to the items. The right and bottom frame sizes come from the
 * MenuShadow flag of the StyledButton three levels up or the GTopNavBar four levels up.
 */
using System;
using System.ComponentModel;
using System.Web.UI;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// Drop-down submenu of a menu item, holding GTopNavBar_SubMenuItem and GTopNavBar_Seperator
	/// children. It is the non-Ajax twin of GTopNavBar_AjaxSubMenu.
	/// </summary>
	[ToolboxData("<{0}:GTopNavBar_SubMenu runat=server></{0}:GTopNavBar_SubMenu>")]
	[DefaultProperty("ID")]
	[ParseChildren(false)]
	public class GTopNavBar_SubMenu : WidgetWithSkin
	{
		protected override void Render(HtmlTextWriter writer)
		{
			if (!Visible)
				return;

			// Sets hasItems and hasIcons before the items read Internal_HasIcons.
			CheckParentsAndChildren();

			if (HtmlComments)
			{
				writer.Write("\r\n<!-- Sub Menu Start : ('");
				writer.Write(ClientID);
				writer.Write("')\r\n\t ============== -->\r\n");
			}

			RenderSubMenu(writer);

			if (HtmlComments)
			{
				writer.Write("\r\n<!-- Sub Menu End : ('");
				writer.Write(ClientID);
				writer.Write("')\r\n\t ============ -->\r\n");
			}
		}

		/// <summary>
		/// Set by CheckParentsAndChildren when any SubMenuItem child is found. While it is false,
		/// RenderSubMenu leaves the body div empty, so a submenu holding only separators writes
		/// none of them.
		/// </summary>
		bool hasItems = false;
		/// <summary>
		/// A single item with a non-default IconImage turns this on for the whole submenu.
		/// </summary>
		bool hasIcons = false;

		void CheckParentsAndChildren()
		{
			// The runtime type picks the branch: the StyledButton_ subclass reuses this rendering
			// but requires its own parent and child types.
			if (this is StyledButton_SubMenu)
			{
				if (!(Parent is StyledButton_MenuItem))
				{
					throw new ApplicationException("StyledButton_SubMenu (" + ClientID + ") must have StyledButton_MenuItem as parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
				}

				if (HasControls())
				{
					int l = Controls.Count;
					for (int i = 0; i < l; i ++)
					{
						// A child with a null ClientID is skipped entirely: it neither sets the
						// flags nor fails the type check.
						if (Controls[i].ClientID != null)
						{
							if (Controls[i] is StyledButton_SubMenuItem)
								hasItems = true;

							if (Controls[i] is StyledButton_SubMenuItem && ((StyledButton_SubMenuItem)Controls[i]).IconImage != ButtonTypeIconImage.Default)
								hasIcons = true;

							// Literal text between tags is allowed; any other control type throws.
							if (!(Controls[i] is StyledButton_SubMenuItem) && !(Controls[i] is StyledButton_Seperator) && !(Controls[i] is LiteralControl))
							{
								throw new ApplicationException("StyledButton_SubMenu (" + ClientID + ") must have StyledButton_SubMenuItem or StyledButton_Seperator as child. Currently has " + Controls[i].GetType() + " (" + Controls[i].ClientID + ").");
							}
						}
					}
				}
			}
			else
			{
				if (!(Parent is GTopNavBar_MenuItem))
				{
					throw new ApplicationException("GTopNavBar_SubMenu (" + ClientID + ") must have GTopNavBar_MenuItem as parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
				}

				if (HasControls())
				{
					int l = Controls.Count;
					for (int i = 0; i < l; i ++)
					{
						if (Controls[i].ClientID != null)
						{
							if (Controls[i] is GTopNavBar_SubMenuItem)
								hasItems = true;

							if (Controls[i] is GTopNavBar_SubMenuItem && ((GTopNavBar_SubMenuItem)Controls[i]).IconImage != ButtonTypeIconImage.Default)
								hasIcons = true;

							if (!(Controls[i] is GTopNavBar_SubMenuItem) && !(Controls[i] is GTopNavBar_Seperator) && !(Controls[i] is LiteralControl))
							{
								throw new ApplicationException("GTopNavBar_SubMenu (" + ClientID + ") must have GTopNavBar_SubMenuItem or GTopNavBar_Seperator as child. Currently has " + Controls[i].GetType() + " (" + Controls[i].ClientID + ").");
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes only the attribute, with no surrounding spaces, so callers add them. Example:
		/// MenuShadow on gives width="7px", off gives width="3px". The cast walks three parents up
		/// for StyledButton and four for GTopNavBar, as the chain above shows, and a tree of any
		/// other shape fails the cast.
		/// </summary>
		void RenderRightBorderWidth(HtmlTextWriter writer)
		{
			// StyledButton_SubMenu > StyledButton_MenuItem > StyledButton_Menu > StyledButton
			// GTopNavBar_SubMenu > GTopNavBar_MenuItem > GTopNavBar_Menu > GTopNavBar_Button > GTopNavBar
			if (this is StyledButton_SubMenu)
				if (((StyledButton)Parent.Parent.Parent).MenuShadow)
					writer.Write("width=\"7px\"");
				else
					writer.Write("width=\"3px\"");
			else
				if (((GTopNavBar)Parent.Parent.Parent.Parent).MenuShadow)
					writer.Write("width=\"7px\"");
				else
					writer.Write("width=\"3px\"");
		}

		/// <summary>
		/// Same rule for the bottom row's height: 7px with MenuShadow, otherwise 3px. The
		/// bottom-right corner cell gets both this and the right width.
		/// </summary>
		void RenderBottomBorderHeight(HtmlTextWriter writer)
		{
			if (this is StyledButton_SubMenu)
				if (((StyledButton)Parent.Parent.Parent).MenuShadow)
					writer.Write("height=\"7px\"");
				else
					writer.Write("height=\"3px\"");
			else
				if (((GTopNavBar)Parent.Parent.Parent.Parent).MenuShadow)
					writer.Write("height=\"7px\"");
				else
					writer.Write("height=\"3px\"");
		}

		void RenderSubMenu(HtmlTextWriter writer)
		{
			/* Sub Menu Container */
			writer.Write("\r\n<table\tid=\"");
			writer.Write(ClientID);
			// The table starts hidden and positioned absolutely. The inline handlers pass the
			// element's own id, which is the ClientID, to the Menus script.
			writer.Write("\" style=\"position:absolute; display:none; z-index:4;\"");
			writer.Write("\r\n\t\tonmouseover=\"Menus.SubMenuAct(id,'over')\"");
			writer.Write("\r\n\t\tonmouseout=\"Menus.SubMenuAct(id,'out')\"");
			writer.Write("\r\n\t\tborder=\"0\" cellspacing=\"0\" cellpadding=\"0\" class=\"Menus_Bg\">");
			writer.Write("\r\n\t<tr>");
			writer.Write("\r\n\t\t<td class=\"Menus_TL\" width=\"3px\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"3px\" height=\"3px\" border=\"0\"/></td>");
			writer.Write("\r\n\t\t<td class=\"Menus_TC\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"32px\" height=\"3px\" border=\"0\"/></td>");
			writer.Write("\r\n\t\t<td class=\"Menus_TR\" ");
			RenderRightBorderWidth(writer);
			writer.Write("><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" ");
			RenderRightBorderWidth(writer);
			writer.Write(" height=\"3px\" border=\"0\"/></td>");
			writer.Write("\r\n\t</tr>");
			writer.Write("\r\n\t<tr>");
			writer.Write("\r\n\t\t<td class=\"Menus_ML\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"3px\" height=\"18px\" border=\"0\"/></td>");
			writer.Write("\r\n\t\t<td><div id=\"");
			writer.Write(ClientID);
			// The inner div's id is the ClientID plus "_dv"; for example, ClientID m1 gives m1_dv.
			writer.Write("_dv\">");

			// False for an empty submenu or one with only separators and literals, leaving the div
			// empty.
			if (hasItems)
			{
				/* Sub Menu Body */
				writer.Write("<table cellspacing=\"0\" cellpadding=\"0\">");
					RenderChildren(writer);
				writer.Write("</table>");
			}

			writer.Write("\r\n\t\t</div></td>");
			writer.Write("\r\n\t\t<td class=\"Menus_MR\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" ");
			RenderRightBorderWidth(writer);
			writer.Write(" height=\"18px\" border=\"0\"/></td>");
			writer.Write("\r\n\t</tr>");
			writer.Write("\r\n\t<tr>");
			writer.Write("\r\n\t\t<td class=\"Menus_BL\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"3px\" ");
			RenderBottomBorderHeight(writer);
			writer.Write(" border=\"0\"/></td>");
			writer.Write("\r\n\t\t<td class=\"Menus_BC\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" width=\"32px\" ");
			RenderBottomBorderHeight(writer);
			writer.Write(" border=\"0\"/></td>");
			writer.Write("\r\n\t\t<td class=\"Menus_BR\"><img alt=\"\" src=\"");
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" ");
			RenderRightBorderWidth(writer);
			writer.Write(" ");
			RenderBottomBorderHeight(writer);
			writer.Write(" border=\"0\"/></td>");
			writer.Write("\r\n\t</tr>");
			writer.Write("\r\n</table>\r\n");
		}

		#region internal properties
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool Internal_HasIcons
		{
			// Meaningful only after Render has called CheckParentsAndChildren.
			get
			{
				return hasIcons;
			}
		}
		#endregion
	}
}
