/*
 * Lays out the tool controls of a GTopNavBar as cells of a single-row table. Each visible
 * StyledButton, StyledLinkButton or StyledLabel gets a 4-pixel spacer cell before it, and other
 * visible children get a plain cell. Render first verifies that the parent is a GTopNavBar and
 * that each child is an accepted button, label, spacer, validator or literal type. It then writes
 * the table between optional HTML comments. Align and Type are kept in ViewState and fall back to
 * Right and Auto when unset.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obrefen.Gardetra.WidgetsServerControls
{
    [ToolboxData("<{0}:GTopNavBar_Tools runat=server></{0}:GTopNavBar_Tools>")]
    [ParseChildren(false)]
    [ DefaultProperty("Text")]
    public class GTopNavBar_Tools 
        : WidgetWithSkin
	{

        [Category("Appearance"),
        Bindable(true),
        DefaultValue(ButtonAlign.Right),
        Description("Horizontal Alignment. {Left, Center, Right}")]
        public virtual ButtonAlign Align
        {
	        get
	        {
		        Object fX = (Object) ViewState["Align"];
		        return (fX == null ? ButtonAlign.Right : (ButtonAlign) fX);
	        }
	        set
	        {
		        ViewState["Align"] = value;
	        }
        }
        [ Category("Behavior")
        , Bindable(true)
        , DefaultValue(ToolsDisplayType.Auto)
        , Description("Whether Tools are always displayed or Automatic. {Auto, On} Default is Auto.")]
        public virtual ToolsDisplayType Type
        {
            get
            {
                Object fX = (Object) ViewState["Type"];
                return (fX == null ? ToolsDisplayType.Auto : (ToolsDisplayType) fX);
            }
            set
            {
                ViewState["Type"] = value;
            }
        }
		protected override void Render (HtmlTextWriter writer)
		{
      		// Invisible tools write nothing, not even the surrounding HTML comments, and skip the
      		// parent and child checks.
      		if (Visible == false)
				return;
      
			CheckParentsAndChildren();
			RenderTools(writer);
		}

		private void CheckParentsAndChildren ()
			{
			// The check runs at render time, so a wrongly placed control throws when the page
			// renders, not when it is built.
			if ((Parent is GTopNavBar) == false)
				throw new ApplicationException("GTopNavBar_Tools (" + ClientID + ") must have GTopNavBar parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");

			// Check Children to be Sure They're StyledButtons or less
            if (HasControls() == true)
				{
                int mX = Controls.Count;
                for (int i = 0; i < mX; i++)
                    {
                    // Children whose ClientID is null are skipped here and in
                    // RenderButtonChildren, so they are neither checked nor rendered.
                    if (Controls[i].ClientID != null) // Ignore LiteralSpacers
                    if ((Controls[i] is StyledButton) == false
                     && (Controls[i] is StyledLinkButton) == false
                     && (Controls[i] is StyledLabel) == false
                     && (Controls[i] is Spacer) == false
                     && (Controls[i] is CompareValidator) == false
                     && (Controls[i] is CustomValidator) == false
                     && (Controls[i] is RangeValidator) == false
                     && (Controls[i] is RegularExpressionValidator) == false
                     && (Controls[i] is RequiredFieldValidator) == false
                     && (Controls[i] is LiteralControl) == false)
                        throw new ApplicationException("GTopNavBar_Tools (" + ClientID + ") must have StyledButton, StyledLinkButton, Validator or Spacer as children. Currently has " + Controls[i].GetType() + " (" + Controls[i].ClientID + ").");
                    }
                }
			}

		private void RenderButtonChildren (HtmlTextWriter writer)
			{
            int buttonCount = 0;
			if (HasControls() == true)
				{
				// The table opens with an empty cell, and every child closes the current cell
				// before writing its own, so the markup stays balanced without tracking which
				// child is first. For example, two visible buttons yield the cells empty, spacer,
				// button, spacer, button.
				writer.Write("\r\n<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\"><tr><td>\r\n");

                int mX = Controls.Count;
                for (int i = 0; i < mX; i++)
                    {
                    if (Controls[i].ClientID != null) // Ignore LiteralSpacers
                        {
                        if (Controls[i] is StyledButton
                            || Controls[i] is StyledLinkButton
                            || Controls[i] is StyledLabel)
                            {
                            // A hidden button gets neither a spacer nor a cell, so no gap is left
                            // where it would be.
                            if (Controls[i].Visible == true)
	                            {
							    if (HtmlComments == true)
									writer.Write("\r\n<!-- Horizontal Spacer Between Buttons -->\r\n");

                                // The spacer is written before the button, so even the first
                                // button gets a 4px gap after the empty opening cell.
                                writer.Write("\r\n</td>\r\n<td width=\"4px\"><img alt=\"\" src=\"");
                                writer.Write(Internal_CommonImagePath);
                                writer.Write("spacer.gif\" width=\"4px\" height=\"18px\" border=\"0\"/></td>\r\n<td>\r\n");
                                // The child's Type is changed in place before rendering. Standard
                                // becomes StandardSmall, and Extended with a Default image becomes
                                // ExtendedSmall; explicit small types are left alone.
                                if (Controls[i] is StyledButton
                                    && ((StyledButton) Controls[i]).Type == ButtonType.Standard)
                                    ((StyledButton) Controls[i]).Type = ButtonType.StandardSmall;
                                else if (Controls[i] is StyledButton
                                    && ((StyledButton) Controls[i]).Type == ButtonType.Extended
                                    && ((StyledButton) Controls[i]).TypeExtendedImage == ButtonTypeExtendedImage.Default)
                                    ((StyledButton) Controls[i]).Type = ButtonType.ExtendedSmall;
                                else if (Controls[i] is Spacer)
                                    ((Spacer) Controls[i]).Height = Unit.Pixel(1);

                                // Render never calls the base implementation, so this loop is the
                                // only place the children are written.
                                Controls[i].RenderControl(writer);
                                buttonCount++;
                                }
                            }
                        else
                            {
                            // Other accepted children with a ClientID get a plain cell with no 4px
                            // spacer, and invisible ones are left out.
                            if (Controls[i].Visible == true)
                                {
                                writer.Write("\r\n</td>\r\n<td>\r\n");
                                Controls[i].RenderControl(writer);
                                }
                            }
                        }
                    }

				// Reached only when at least one child exists, so a control with no children
				// writes no table at all.
				writer.Write("\r\n</td></tr></table>\r\n");
				}
			}

		private void RenderTools (HtmlTextWriter writer)
			{
			// HtmlComments controls these start and end markers and also the spacer comment inside
			// the loop.
			if (HtmlComments == true)
				writer.Write("<!-- GTopNavBar_Tools Start -->");

			RenderButtonChildren(writer);

			if (HtmlComments == true)
				writer.Write("<!-- GTopNavBar_Tools End -->");
			}

    }

}
