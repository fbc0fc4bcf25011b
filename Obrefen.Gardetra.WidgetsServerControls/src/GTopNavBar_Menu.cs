/*
 * Renders a drop-down menu as an absolutely positioned, initially hidden HTML table whose mouse
 * handlers call Menus.MenuAct. Render first runs CheckParentsAndChildren, which validates the
 * control tree and sets the hasItems and hasIcons flags. It then calls RenderMenu, which reads
 * hasItems and renders the child items; those items read hasIcons while they are rendered. One
 * class serves two families: a StyledButton_Menu instance expects StyledButton parents and items,
 * and any other instance expects GTopNavBar ones. Border sizes follow the MenuShadow setting of
 * the owning button or bar.
 */
using System;
using System.ComponentModel;
using System.Web.UI;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	[ToolboxData("<{0}:GTopNavBar_Menu runat=server></{0}:GTopNavBar_Menu>")]
	[DefaultProperty("ID")]
	[ParseChildren(false)]
	public class GTopNavBar_Menu : WidgetWithSkin
	{
		/// <summary>
		/// A hidden menu emits nothing and skips validation. The optional HTML comments wrap the
		/// markup and carry the ClientID.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			if (!Visible)
				return;

			// This must run before RenderMenu, because it fills hasItems, which decides whether
			// the body table and children are written, and hasIcons, which items read through
			// Internal_HasIcons during RenderChildren.
			CheckParentsAndChildren();

			if (HtmlComments)
			{
				writer.Write("\r\n<!-- Menu Start : ('");
				writer.Write(ClientID);
				writer.Write("')\r\n\t ========== -->\r\n");
			}

			RenderMenu(writer);

			if (HtmlComments)
			{
				writer.Write("\r\n<!-- Menu End : ('");
				writer.Write(ClientID);
				writer.Write("')\r\n\t ======== -->\r\n");
			}
		}


		/// <summary>
		/// Both flags start false and are set only by CheckParentsAndChildren. hasItems is set once
		/// any item child is found, and hasIcons once any item has an IconImage other than Default.
		/// </summary>
		bool hasItems = false;
		bool hasIcons = false;

		/// <summary>
		/// Throws ApplicationException, naming the offending control, when the parent has the wrong
		/// type or when a child is anything other than an item, a separator or a LiteralControl.
		/// Children whose ClientID is null are skipped.
		/// </summary>
		void CheckParentsAndChildren()
		{
			if (this is StyledButton_Menu)
			{
				if (!(Parent is StyledButton))
				{
					throw new ApplicationException("StyledButton_Menu (" + ClientID + ") must have StyledButton as parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
				}

				if (HasControls())
				{
					int l = Controls.Count;
					for (int i = 0; i < l; i ++)
					{
						if (Controls[i].ClientID != null)
						{
							if (Controls[i] is StyledButton_MenuItem)
								hasItems = true;

							if (Controls[i] is StyledButton_MenuItem && ((StyledButton_MenuItem)Controls[i]).IconImage != ButtonTypeIconImage.Default)
								hasIcons = true;

							if (!(Controls[i] is StyledButton_MenuItem) && !(Controls[i] is StyledButton_Seperator) && !(Controls[i] is LiteralControl))
							{
								throw new ApplicationException("StyledButton_Menu (" + ClientID + ") must have StyledButton_MenuItem or StyledButton_Seperator as child. Currently has " + Controls[i].GetType() + " (" + Controls[i].ClientID + ").");
							}
						}
					}
				}
			}
			else
			{
				// A bar menu sits under a GTopNavBar_Button, and the border helpers cast
				// Parent.Parent to GTopNavBar to read MenuShadow.
				if (!(Parent is GTopNavBar_Button))
				{
					throw new ApplicationException("GTopNavBar_Menu (" + ClientID + ") must have GTopNavBar_Button as parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
				}

				if (HasControls())
				{
					int l = Controls.Count;
					for (int i = 0; i < l; i ++)
					{
						if (Controls[i].ClientID != null)
						{
							if (Controls[i] is GTopNavBar_MenuItem)
								hasItems = true;

							if (Controls[i] is GTopNavBar_MenuItem && ((GTopNavBar_MenuItem)Controls[i]).IconImage != ButtonTypeIconImage.Default)
								hasIcons = true;

							if (!(Controls[i] is GTopNavBar_MenuItem) && !(Controls[i] is GTopNavBar_Seperator) && !(Controls[i] is LiteralControl))
							{
								throw new ApplicationException("GTopNavBar_Menu (" + ClientID + ") must have GTopNavBar_MenuItem or GTopNavBar_Seperator as child. Currently has " + Controls[i].GetType() + " (" + Controls[i].ClientID + ").");
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes the right border column's width: 7px when MenuShadow is on, 3px otherwise.
		/// StyledButton menus read MenuShadow from the parent button, and bar menus read it from
		/// the grandparent bar.
		/// </summary>
		void RenderRightBorderWidth(HtmlTextWriter writer)
		{
			if (this is StyledButton_Menu)
				if (((StyledButton)Parent).MenuShadow)
					writer.Write("width=\"7px\"");
				else
					writer.Write("width=\"3px\"");
			else
				if (((GTopNavBar)Parent.Parent).MenuShadow)
					writer.Write("width=\"7px\"");
				else
					writer.Write("width=\"3px\"");
		}

		/// <summary>
		/// Makes the same MenuShadow choice as RenderRightBorderWidth, but for the bottom border
		/// row's height.
		/// </summary>
		void RenderBottomBorderHeight(HtmlTextWriter writer)
		{
			if (this is StyledButton_Menu)
				if (((StyledButton)Parent).MenuShadow)
					writer.Write("height=\"7px\"");
				else
					writer.Write("height=\"3px\"");
			else
				if (((GTopNavBar)Parent.Parent).MenuShadow)
					writer.Write("height=\"7px\"");
				else
					writer.Write("height=\"3px\"");
		}


		/// <summary>
		/// Supplies the last Menus.MenuAct argument, which is true only when OpenMethod is Click.
		/// </summary>
		void RenderClickMenu(HtmlTextWriter writer)
		{
			if (OpenMethod == OpenMethodType.Click)
				writer.Write(",true");
			else
				writer.Write(",false");
		}

		/// <summary>
		/// Builds a 3x3 frame of Menus_* cells sized by spacer images; the middle cell holds a div
		/// with id ClientID + "_dv" around the item rows. Example: with MenuShadow on, the right
		/// column and bottom row are 7px, so the bottom-right spacer is 7px by 7px.
		/// </summary>
		void RenderMenu(HtmlTextWriter writer)
		{
			/* Menu Container */
			writer.Write("\r\n<table\tid=\"");
			writer.Write(ClientID);
			writer.Write("\" style=\"position:absolute; display:none; z-index:3;\"");
			// Both handlers pass the table's own id, followed by the ,true or ,false flag from
			// RenderClickMenu.
			writer.Write("\r\n\t\tonmouseover=\"Menus.MenuAct(id,'over'");
			RenderClickMenu(writer);
			writer.Write(")\"");
			writer.Write("\r\n\t\tonmouseout=\"Menus.MenuAct(id,'out'");
			RenderClickMenu(writer);
			writer.Write(")\"");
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
			writer.Write("_dv\">");

			// With no item child, RenderChildren is not called, so a menu holding only separators
			// renders an empty div.
			if (hasItems)
			{
				/* Menu Body */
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


		/**********************************/
		/* Base Property                   */
		/**********************************/

		[DefaultValue(OpenMethodType.RollOver)]
		[Category("Behavior")]
		[Description("Method of Opening Menu. {RollOver, Click} Default is Rollover.")]
		[Bindable(true)]
		public virtual OpenMethodType OpenMethod
		{
			// The value is kept in ViewState; a missing entry falls back to RollOver, the declared
			// default.
			get
			{
				object o = ViewState["OpenMethod"];
				if (o == null)
					return OpenMethodType.RollOver;
				else
					return (OpenMethodType)o;
			}
			set
			{
				ViewState["OpenMethod"] = value;
			}
		}

		#region internal properties
		/// <summary>
		/// Child items read this to decide whether to render an icon column. It only reflects the
		/// children once this menu's Render has run CheckParentsAndChildren.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool Internal_HasIcons
		{
			get
			{
				return hasIcons;
			}
		}
		#endregion
	}
}
