/*
 * Renders one menu entry, either as a full table row with click, hover and context-menu handlers
 * or as a compact call to the client-side Render.MenuItem. Render validates the parent and
 * children first. That pass records whether a visible submenu child exists and its index, which
 * the submenu, arrow and ajax-flag helpers then read. The full row is chosen when expanded
 * rendering is on, when there is a submenu, or when the parent menu reports icons. The
 * JavaScript_* methods return snippets that call Menus.ItemSet or Menus.ItemText on this item's
 * ClientID.
 */
using System;
using System.ComponentModel;
using System.Web.UI;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	[ParseChildren(false)]
	[ToolboxData("<{0}:GTopNavBar_MenuItem runat=server></{0}:GTopNavBar_MenuItem>")]
	[DefaultProperty("Text")]
	public class GTopNavBar_MenuItem : WidgetWithSkin_TextButton, IWidgetEnableByJavaScript, IWidgetTextChangeByJavaScript, IWidgetHideByJavaScript
	{
		public GTopNavBar_MenuItem() : base()
		{
		}

		/// <summary>
		/// The text-only constructor leaves Action as it is, while the URL overloads also set
		/// Action to ButtonAction.URL together with NavigateUrl and, in the last overload, Target.
		/// </summary>
		public GTopNavBar_MenuItem(string text)
		{
			this.Text = text;
		}

		public GTopNavBar_MenuItem(string text, string navigateUrl)
		{
			this.Text = text;
			this.Action = ButtonAction.URL;
			this.NavigateUrl = navigateUrl;
		}

		public GTopNavBar_MenuItem(string text, string navigateUrl, string target)
		{
			this.Text = text;
			this.Action = ButtonAction.URL;
			this.NavigateUrl = navigateUrl;
			this.Target = target;
		}

		/* Public JavaScript Methods */

		public virtual string JavaScript_setEnabled()
		{
			// An invisible item renders no markup, so each of these methods returns an empty
			// string rather than a call addressing its ClientID.
			if (Visible)
				return "Menus.ItemSet('" + ClientID + "','enable');";
			else
				return string.Empty;
		}

		public virtual string JavaScript_setDisabled()
		{
			if (Visible)
				return "Menus.ItemSet('" + ClientID + "','disable');";
			else
				return string.Empty;
		}

		public virtual string JavaScript_setHide()
		{
			if (Visible)
				return "Menus.ItemSet('" + ClientID + "','hide');";
			else
				return string.Empty;
		}

		public virtual string JavaScript_setShow()
		{
			if (Visible)
				return "Menus.ItemSet('" + ClientID + "','show');";
			else
				return string.Empty;
		}

		public virtual string JavaScript_setText(string s)
		{
			if (Visible)
			{
				string translatedS = System.Web.HttpUtility.JavaScriptStringEncode(TranslateText.getTranslation(this, s));
				return "Menus.ItemText('" + ClientID + "','" + translatedS + "');";
			}
			else
				return string.Empty;
		}

		public virtual string JavaScript_setTextFromJavascriptVariable(string varName)
		{
			// varName is inserted unquoted as a JavaScript expression, so the text comes from that
			// variable when the snippet runs, with no translation or encoding.
			if (Visible)
			{
				return "Menus.ItemText('" + ClientID + "'," + varName + ");";
			}
			else
				return string.Empty;
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (!Visible)
				return;

			// Validation must come first because it sets foundSubMenu and indexSubMenu, which
			// RenderMenuItem reads.
			CheckParentsAndChildren();
			RenderMenuItem(writer);
		}

		/// <summary>
		/// When several visible submenus are present, the last one wins, because indexSubMenu is
		/// overwritten on each match.
		/// </summary>
		bool foundSubMenu = false;
		int indexSubMenu = 0;

		/// <summary>
		/// Throws ApplicationException when the parent is not the matching menu type or a child is
		/// not a submenu, an ajax submenu or a LiteralControl. Invisible submenus pass validation
		/// but are not recorded.
		/// </summary>
		void CheckParentsAndChildren()
		{
			if (this is StyledButton_MenuItem)
			{
				if (!(Parent is StyledButton_Menu))
				{
					throw new ApplicationException("StyledButton_MenuItem (" + ClientID + ") must have StyledButton_Menu as parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
				}

				if (HasControls())
				{
					int l = Controls.Count;
					for (int i=0; i<l; i++)
					{
						if (Controls[i].ClientID != null)
						{
							if (!(Controls[i] is StyledButton_SubMenu) && !(Controls[i] is StyledButton_AjaxSubMenu) && !(Controls[i] is LiteralControl))
							{
								throw new ApplicationException("StyledButton_MenuItem (" + ClientID + ") must have StyledButton_SubMenu or StyledButton_AjaxSubMenu as child. Currently has " + Controls[i].GetType() + " (" + Controls[i].ClientID + ").");
							}

							if (Controls[i].Visible)
								if (Controls[i] is StyledButton_SubMenu || Controls[i] is StyledButton_AjaxSubMenu)
								{
									foundSubMenu = true;
									indexSubMenu = i;
								}
						}
					}
				}
			}
			else
			{
				if (!(Parent is GTopNavBar_Menu))
				{
					throw new ApplicationException("GTopNavBar_MenuItem (" + ClientID + ") must have GTopNavBar_Menu as parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
				}

				if (HasControls())
				{
					int l = Controls.Count;
					for (int i=0; i<l; i++)
					{
						if (Controls[i].ClientID != null)
						{
							if (!(Controls[i] is GTopNavBar_SubMenu) && !(Controls[i] is GTopNavBar_AjaxSubMenu) && !(Controls[i] is LiteralControl))
							{
								throw new ApplicationException("GTopNavBar_MenuItem (" + ClientID + ") must have GTopNavBar_SubMenu or GTopNavBar_AjaxSubMenu as child. Currently has " + Controls[i].GetType() + " (" + Controls[i].ClientID + ").");
							}

							if (Controls[i].Visible)
								if (Controls[i] is GTopNavBar_SubMenu || Controls[i] is GTopNavBar_AjaxSubMenu)
								{
									foundSubMenu = true;
									indexSubMenu = i;
								}
						}
					}
				}	
			}
		}


		/// <summary>
		/// Writes the submenu's ClientID as a quoted JavaScript string, or a bare null when there
		/// is none, as an argument to Menus.ItemAct.
		/// </summary>
		void RenderSubMenu(HtmlTextWriter writer)
		{
			if (foundSubMenu)
			{
				writer.Write("'");
				writer.Write(Controls[indexSubMenu].ClientID);
				writer.Write("'");
			}
			else
				writer.Write("null");
		}

		void RenderClass(HtmlTextWriter writer)
		{
			if (FontWeight == FontWeightType.Bold)
				writer.Write(" class=\"Menus_ItemBold\"");
			else
				writer.Write(" class=\"Menus_ItemReg\"");
		}

		/// <summary>
		/// Supplies the last argument of the hover call, which is true only when the recorded
		/// submenu is one of the ajax types.
		/// </summary>
		void RenderAjaxMenu(HtmlTextWriter writer)
		{
			if (foundSubMenu)
				if (Controls[indexSubMenu] is StyledButton_AjaxSubMenu || Controls[indexSubMenu] is GTopNavBar_AjaxSubMenu)
				{
					writer.Write(",true");
					return;
				}
			writer.Write(",false");
		}

		void RenderMenuItem(HtmlTextWriter writer)
		{
			// The full row is used when expanded rendering is forced, when a submenu needs its
			// arrow cell, or when the parent menu has icons. Otherwise the shorter script form is
			// written.
			if (WidgetWithSkin.Internal_ExpandRendering || foundSubMenu || ((Parent is GTopNavBar_Menu && ((GTopNavBar_Menu)Parent).Internal_HasIcons) || (Parent is StyledButton_Menu && ((StyledButton_Menu)Parent).Internal_HasIcons)))
			{
				// Only GTopNavBar items append the click-select script of the GTopNavBar_Button
				// that owns the menu; StyledButton items write their plain action.
				writer.Write("\r\n\t\t\t<tr onclick=\"");
					if (this is StyledButton_MenuItem)
						RenderAction(writer);
					else
						RenderActionWithClickSelect(writer, ((GTopNavBar_Button)Parent.Parent).JavaScript_setClicked());
				writer.Write("\"");

				writer.Write("\r\n\t\t\t\tonmouseover=\"Menus.ItemAct('");
				writer.Write(Parent.ClientID);
				writer.Write("',id,");
				RenderSubMenu(writer);
				writer.Write(",'over',");
				RenderTooltip(writer);
				RenderAjaxMenu(writer);
				writer.Write(")\"");

				writer.Write("\r\n\t\t\t\tonmouseout=\"Menus.ItemAct('");
				writer.Write(Parent.ClientID);
				writer.Write("',id,");
				RenderSubMenu(writer);
				writer.Write(",'out')\"");

				writer.Write("\r\n\t\t\t\toncontextmenu=\"Menus.ItemAct('");
				writer.Write(Parent.ClientID);
				writer.Write("',id,");
				RenderSubMenu(writer);
				writer.Write(",'context');return false;\"");

				writer.Write("\r\n\t\t\t\tid=\"");
				writer.Write(ClientID);
				writer.Write("\">");

				/* Button Icon Name */
				if ((this is StyledButton_MenuItem && ((StyledButton_Menu)Parent).Internal_HasIcons) || ((GTopNavBar_Menu)Parent).Internal_HasIcons)
				{
					// The icon cell is written whenever the parent menu reports icons, and it
					// stays empty for an item whose IconImage is Default.
					writer.Write("\r\n\t\t\t\t<td id=\"");
					writer.Write(ClientID);
					writer.Write("_I\" class=\"Menus_IconMargin\">");
						if (IconImage != ButtonTypeIconImage.Default)
						{
							writer.Write("<img id=\"");
							writer.Write(ClientID);
							writer.Write("_IMG\" alt=\"\" src=\"");
							writer.Write(Internal_CommonImagePath);
							// For an IconImage value V, the source is Internal_CommonImagePath +
							// "icon_V_Enabled.gif".
							writer.Write("icon_");
							writer.Write(IconImage.ToString());
							writer.Write("_Enabled.gif\" width=\"16px\" height=\"16px\"/>");

							/* Preload Hover, Focus, Disabled Images */
							if (StringUtils.IncludePreloadImages(Page, IconImage.ToString()) == true)
							{
								// This block runs only when StringUtils.IncludePreloadImages
								// returns true. It writes the enabled, dark and disabled variants
								// in a div, which is hidden unless Internal_DisplayPreloadedImages
								// is set.
								if (this.Internal_DisplayPreloadedImages)
									writer.Write("<div>");
								else
									writer.Write("<div style=\"display:none;\">");
								writer.Write("<img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("icon_");
								writer.Write(IconImage.ToString());
								writer.Write("_Enabled.gif\"/>");
								writer.Write("<img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("iconDark_");
								writer.Write(IconImage.ToString());
								writer.Write("_Enabled.gif\"/>");
								writer.Write("<img alt=\"\" src=\"");
								writer.Write(Internal_CommonImagePath);
								writer.Write("icon_");
								writer.Write(IconImage.ToString());
								writer.Write("_Disabled.gif\"/>");
								writer.Write("</div>");
							}
						}
					writer.Write("</td>");
				}

				/* Text */
				writer.Write("\r\n\t\t\t\t<td id=\"");
				writer.Write(ClientID);
				writer.Write("_C\" nowrap");
					RenderClass(writer);
					writer.Write(">");
					RenderText(writer);
				writer.Write("</td>");

				/* Arrow */
				if (foundSubMenu)
				{
					// The arrow image marks an item that has a submenu; otherwise a 1px spacer
					// keeps the row 18px high.
					writer.Write("\r\n\t\t\t\t\t\t\t<td id=\"");
					writer.Write(ClientID);
					writer.Write("_T\"><img alt=\"\" id=\"");
					writer.Write(ClientID);
					writer.Write("_TI\" src=\"");
					writer.Write(Internal_ImagePath);
					writer.Write("GTopNavBar_Mnu_Tr.gif\" width=\"14px\" height=\"18px\"/></td>");
				}
				else
				{
					writer.Write("\r\n\t\t\t\t\t\t\t<td id=\"");
					writer.Write(ClientID);
					writer.Write("_T\"><img alt=\"\" src=\"");
					writer.Write(Internal_CommonImagePath);
					writer.Write("spacer.gif\" width=\"1px\" height=\"18px\"/></td>");
				}

				writer.Write("\r\n\t\t\t</tr>\r\n");
			}
			else
			{
				// The compact form passes text, font weight, action script, menu id, item id and
				// tooltip to Render.MenuItem.
				writer.Write("<script type=\"text/javascript\">Render.MenuItem('");
					RenderText(writer);
				writer.Write("','");
					// The following action argument picks the click-select variant by checking the
					// grandparent's type, while the row form checks this item's own type.
					writer.Write(FontWeight);
				writer.Write("',\"");
					if (Parent.Parent is GTopNavBar_Button)
						RenderActionWithClickSelect(writer, ((GTopNavBar_Button)Parent.Parent).JavaScript_setClicked());
					else
						RenderAction(writer);
				writer.Write("\",'");
					writer.Write(Parent.ClientID);
				writer.Write("','");
					writer.Write(ClientID);
				writer.Write("',");
					RenderTooltip(writer);
				writer.Write(");</script>");
			}
		}


		/**********************************/
		/* Base Property                   */
		/**********************************/

		[DefaultValue(FontWeightType.Bold)]
		[Category("Appearance")]
		[Description("Weight of fonts {Bold, Regular} Default is Bold.")]
		[Bindable(true)]
		public virtual FontWeightType FontWeight
		{
			get
			{
				// The ViewState key is FontWeightType rather than FontWeight, and a missing entry
				// defaults to Bold.
				object o = ViewState["FontWeightType"];
				if (o == null)
					return FontWeightType.Bold;
				else
					return (FontWeightType) o;
			}
			set
			{
				ViewState["FontWeightType"] = value;
			}
		}


		[DefaultValue(ButtonTypeIconImage.Default)]
		[Category("Appearance")]
		[Description("Type of Image for Icon Buttons {Default, ... }")]
		[Bindable(true)]
		public virtual ButtonTypeIconImage IconImage
		{
			get
			{
				// Default means no icon; both this item's markup and the parent menu's hasIcons
				// check compare against it.
				object o = ViewState["IconImage"];
				if (o == null)
					return ButtonTypeIconImage.Default;
				else
					return (ButtonTypeIconImage)o;
			}
			set
			{
				ViewState["IconImage"] = value;
			}
		}

		[DefaultValue(false)]
		[Description("Hidden or Shown on Page. {false, true}.")]
		[Bindable(true)]
		[Category("Behavior")]
		public virtual bool Hidden
		{
			get
			{
				// An unset entry reads as false, so only a stored true returns true.
				object o = ViewState["Hidden"];
				return (o != null && (bool)o == true);
			}
			set
			{
				ViewState["Hidden"] = value;
			}
		}
	}
}
