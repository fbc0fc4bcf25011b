/*
 * Renders one entry of a drop-down sub-menu, either as a table row with mouse handlers or as a
 * call to the client-side Render.SubMenuItem function. It also supplies script snippets that
 * enable, disable, hide, show or retitle that entry in the browser through the Menus object.
 * Appearance settings live in ViewState, and defaults are applied when they are read. Render first
 * checks that the parent is the matching sub-menu type, which lets the rendering code cast Parent
 * without further tests. Items that are not Visible emit no markup and no script.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obrefen.Gardetra.WidgetsServerControls
{
    [ToolboxData("<{0}:GTopNavBar_SubMenuItem runat=server></{0}:GTopNavBar_SubMenuItem>")]
    [ParseChildren(false)]
    [ DefaultProperty("Text")]
    public class GTopNavBar_SubMenuItem
		: WidgetWithSkin_TextButton
        , IWidgetEnableByJavaScript
        , IWidgetTextChangeByJavaScript
        , IWidgetHideByJavaScript
	{
        public GTopNavBar_SubMenuItem ()
            : base()
        {
        }

        /// <summary>
        /// Only Text is set, so Action and NavigateUrl keep whatever the base class gives them.
        /// </summary>
        public GTopNavBar_SubMenuItem (string text)
        {
            Text = text;
        }

        /// <summary>
        /// Setting ButtonAction.URL makes navigateUrl the item's action instead of the default
        /// action.
        /// </summary>
        public GTopNavBar_SubMenuItem (string text, string navigateUrl)
        {
            Text = text;
            Action = ButtonAction.URL;
            NavigateUrl = navigateUrl;
        }

        /// <summary>
        /// Same as the previous constructor, additionally storing target for the URL action.
        /// </summary>
        public GTopNavBar_SubMenuItem (string text, string navigateUrl, string target)
        {
            Text = text;
            Action = ButtonAction.URL;
            NavigateUrl = navigateUrl;
            Target = target;
        }

        [ Category("Appearance")
        , Bindable(true)
        , DefaultValue(FontWeightType.Bold)
        , Description("Weight of fonts {Bold, Regular} Default is Bold.")]
        public virtual FontWeightType FontWeight
        {
            get
            {
                // A ViewState entry that was never assigned reads as null, so the getter falls
                // back to Bold and RenderClass writes the Menus_ItemBold class.
                Object fX = (Object) ViewState["FontWeightType"];
                return (fX == null ? FontWeightType.Bold : (FontWeightType) fX);
            }
            set
            {
                ViewState["FontWeightType"] = value;
            }
        }

        [ Category("Appearance")
        , Bindable(true)
        , DefaultValue(ButtonTypeIconImage.Default)
        , Description("Type of Image for Icon Buttons {Default, ... }")]
        public virtual ButtonTypeIconImage IconImage
        {
            get
            {
                // When unset this reads as Default, and Default suppresses the icon image: the
                // icon cell is still written when the parent has icons, but it stays empty.
                Object fX = (Object) ViewState["IconImage"];
                return (fX == null ? ButtonTypeIconImage.Default : (ButtonTypeIconImage) fX);
            }
            set
            {
                ViewState["IconImage"] = value;
            }
        }


        [ DefaultValue(false)
        , Category("Behavior")
        , Bindable(true)
        , Description("Hidden or Shown on Page. {false, true}.")]
        public virtual bool Hidden
        {
            get
            {
                Object fX = (Object) ViewState["Hidden"];
                return (fX == null ? false : (bool) fX);
            }
            set
            {
                ViewState["Hidden"] = value;
            }
        }

        public virtual string JavaScript_setEnabled ()
        {
            // Returns an empty string for invisible items because Render writes nothing for them,
            // so no element with this ClientID would exist for Menus.ItemSet to find.
            if (Visible == true)
                return "Menus.ItemSet('" + ClientID + "','enable');";
            else
                return string.Empty;
        }

        public virtual string JavaScript_setDisabled ()
        {
            if (Visible == true)
                return "Menus.ItemSet('" + ClientID + "','disable');";
            else
                return string.Empty;
        }

        public virtual string JavaScript_setHide ()
        {
            if (Visible == true)
                return "Menus.ItemSet('" + ClientID + "','hide');";
            else
                return string.Empty;
        }

        public virtual string JavaScript_setShow ()
        {
            if (Visible == true)
                return "Menus.ItemSet('" + ClientID + "','show');";
            else
                return string.Empty;
        }

        public virtual string JavaScript_setText
            (
            string s
            )
        {
            if (Visible == true)
                {
                // The caption is translated first and then escaped for a JavaScript string, so
                // quotes or backslashes in it cannot end the single-quoted literal early.
                string sX = HttpUtility.JavaScriptStringEncode(TranslateText.getTranslation(this, s));
                return "Menus.ItemText('" + ClientID + "','" + sX + "');";
                }
            else
                return string.Empty;
        }

        public virtual string JavaScript_setTextFromJavascriptVariable (string varName)
        {
            // Unlike JavaScript_setText, varName is inserted unquoted and unencoded, so the
            // browser evaluates it as a script expression and the text comes from that variable's
            // value at run time.
            if (Visible == true)
                return "Menus.ItemText('" + ClientID + "'," + varName + ");";
            else
                return string.Empty;
        }

        protected override ControlCollection CreateControlCollection()
        {
            // An EmptyControlCollection throws on any attempt to add a child, so nested controls
            // in the item's markup are rejected.
            return new EmptyControlCollection(this);
        }

		protected override void Render (HtmlTextWriter writer)
        {
            if (Visible == false)
                return;

            // Runs before any output, so the casts of Parent in RenderSubMenuItem only ever see
            // the sub-menu types this check allows.
            CheckParentsAndChildren();
            RenderSubMenuItem(writer);
        }

        private void CheckParentsAndChildren ()
        {
            // The rule is chosen by the instance's own type. A StyledButton_SubMenuItem is held to
            // StyledButton_SubMenu, and every other instance must sit in a GTopNavBar_SubMenu.
            if (this is StyledButton_SubMenuItem)
                {
                if ((Parent is StyledButton_SubMenu) == false)
                    throw new ApplicationException("StyledButton_SubMenuItem (" + ClientID + ") must have StyledButton_SubMenu as parent. Curentlly has " + Parent.GetType() + " (" + Parent.ClientID + ").");
                }
            else
                {
                if ((Parent is GTopNavBar_SubMenu) == false)
                    throw new ApplicationException("GTopNavBar_SubMenuItem (" + ClientID + ") must have GTopNavBar_SubMenu as parent. Curentlly has " + Parent.GetType() + " (" + Parent.ClientID + ").");
                }
        }

        private void RenderClass (HtmlTextWriter writer)
        {
            // Any weight other than Bold gets Menus_ItemReg.
            if (FontWeight == FontWeightType.Bold)
                writer.Write(" class=\"Menus_ItemBold\"");
            else
                writer.Write(" class=\"Menus_ItemReg\"");
		}

        private void RenderSubMenuItem (HtmlTextWriter writer)
        {
            // The expanded table-row form is used when the flag asks for it or when the sub-menu
            // parent reserves an icon column. Otherwise the item is handed to the client-side
            // Render.SubMenuItem as a script call.
            if (Internal_ExpandRendering == true
                || (Parent is GTopNavBar_SubMenu && ((GTopNavBar_SubMenu)Parent).Internal_HasIcons)
                || (Parent is StyledButton_SubMenu && ((StyledButton_SubMenu)Parent).Internal_HasIcons)
                )
                {
	            writer.Write("\r\n\t\t\t<tr onclick=\"");
                // Here the click handler is chosen by the item's own type. Any other item requires
                // its fourth ancestor to be a GTopNavBar_Button, since that cast is unchecked, and
                // passes that button's JavaScript_setClicked script along with the action.
                if (this is StyledButton_SubMenuItem)
	                RenderAction(writer);
                else
                    RenderActionWithClickSelect(writer, ((GTopNavBar_Button)Parent.Parent.Parent.Parent).JavaScript_setClicked());
	            // Each mouse handler passes the sub-menu's ClientID plus the row's own id, read
	            // from the element inside the handler. The context-menu handler returns false so
	            // the browser's own menu does not open.
	            writer.Write("\"\r\n\t\t\t\tonmouseover=\"Menus.SubMenuItemAct('");
				writer.Write(Parent.ClientID);
				writer.Write("',id,'over',");
                RenderTooltip(writer);
	            writer.Write(")\"\r\n\t\t\t\tonmouseout=\"Menus.SubMenuItemAct('");
				writer.Write(Parent.ClientID);
				writer.Write("',id,'out')\"\r\n\t\t\t\toncontextmenu=\"Menus.SubMenuItemAct('");
				writer.Write(Parent.ClientID);
				writer.Write("',id,'context');return false;\"\r\n\t\t\t\tid=\"");
				writer.Write(ClientID);
				writer.Write("\">");

				// Repeats the parent's icon test so every row in an icon-bearing sub-menu gets the
				// _I cell, even without an icon, keeping the cell count per row equal. The cast to
				// StyledButton_SubMenu holds after CheckParentsAndChildren.
				if ((this is StyledButton_SubMenuItem && ((StyledButton_SubMenu)Parent).Internal_HasIcons)
					|| (Parent is GTopNavBar_SubMenu && ((GTopNavBar_SubMenu)Parent).Internal_HasIcons))
					{
					writer.Write("\r\n\t\t\t\t<td id=\"");
					writer.Write(ClientID);
					writer.Write("_I\" class=\"Menus_IconMargin\">");
					if (IconImage != ButtonTypeIconImage.Default)
						{
                        // The path is built from the enum name: a value named X gives
                        // Internal_CommonImagePath followed by icon_X_Enabled.gif.
                        writer.Write("<img id=\"");
                        writer.Write(ClientID);
                        writer.Write("_IMG\" alt=\"\" src=\"");
                        writer.Write(Internal_CommonImagePath);
                        writer.Write("icon_");
                        writer.Write(IconImage.ToString());
                        writer.Write("_Enabled.gif\" width=\"16px\" height=\"16px\"/>");

                        // When the page asks for this icon to be preloaded, the enabled, dark and
                        // disabled variants are written as extra images. They are hidden unless
                        // Internal_DisplayPreloadedImages is set, so the browser fetches them
                        // ahead of time.
                        if (StringUtils.IncludePreloadImages(Page, IconImage.ToString()) == true)
                            {
                            if (Internal_DisplayPreloadedImages == true)
                                writer.Write("<div>");
                            else
                                writer.Write("<div style=\"display:none;\">");

                            // Write Images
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

                            // End Div
                            writer.Write("</div>");
                            }
                        }
				    writer.Write("</td>");
					}

	            // The _C cell holds the caption. The _T cell's 1×18 spacer sets a minimum row
	            // height. All cell ids are ClientID plus a suffix.
	            writer.Write("\r\n\t\t\t\t<td id=\"");
				writer.Write(ClientID);
				writer.Write("_C\" nowrap");
                RenderClass(writer);
                writer.Write(">");
                RenderText(writer);
                writer.Write("</td>\r\n\t\t\t\t<td id=\"");
				writer.Write(ClientID);
				writer.Write("_T\"><img alt=\"\" src=\"");
                writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"1px\" height=\"18px\"/></td>\r\n\t\t\t</tr>\r\n");
				}
			else
                {
	            // Argument order for Render.SubMenuItem is text, font weight, action, sub-menu
	            // ClientID, item ClientID and tooltip. The action is wrapped in double quotes, the
	            // others in single quotes.
	            writer.Write("<script type=\"text/javascript\">Render.SubMenuItem('");
	            RenderText(writer);
	            writer.Write("','");
                // HtmlTextWriter.Write(object) writes the enum's name, so the script receives a
                // name such as Bold rather than a number.
                writer.Write(FontWeight);
	            writer.Write("',\"");
                // Unlike the row form, this form tests the fourth ancestor's type, so an item
                // outside a GTopNavBar_Button falls back to RenderAction instead of failing a
                // cast.
                if (Parent.Parent.Parent.Parent is GTopNavBar_Button)
                    RenderActionWithClickSelect(writer, ((GTopNavBar_Button)Parent.Parent.Parent.Parent).JavaScript_setClicked());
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

    }
}
