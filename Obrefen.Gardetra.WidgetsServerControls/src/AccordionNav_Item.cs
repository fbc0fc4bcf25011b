/*
 * Defines a selectable text-button base class, whose Selected flag lives in ViewState, and an
 * accordion item control that renders as table rows inside an AccordionNav parent. The item keeps
 * its image, image size and hidden state in ViewState. Its Selected value is read from and written
 * to the parent's SelectedItemId, matched against the item's own ClientID; before the item has a
 * parent, setting Selected only records Internal_SelectedInHtml. Render first checks that the
 * parent is an AccordionNav, then writes a clickable row with mouse handlers that call the
 * client-side AccordionNav.Act, followed by a separator row. The JavaScript_ methods build script
 * strings for the same client functions, and each returns an empty string when the item is not
 * Visible.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.IO;

namespace Obrefen.Gardetra.WidgetsServerControls
{
    /// <summary>
    /// Adds a Selected flag to the skinned text button, and the item class below overrides it.
    /// </summary>
    [ParseChildren(false)]
    [DefaultProperty("Text")]
	[DefaultEvent("Click")]
	public abstract class WidgetWithSkin_TextButtonSelectable : WidgetWithSkin_TextButton
	{

		/// <summary>
		/// Selected or Not. {true, false}. Ignored when disabled.
		/// </summary>
		[Category("Behavior")]
		[Bindable(true)]
		[DefaultValue(false)]
		[Description("Selected or Not. {true, false}. Ignored when disabled.")]
		public virtual bool Selected
		{
			get
			{
				object temp = ViewState["Selected"];
				// A missing ViewState entry means the flag was never set, so it reads as false
				// without unboxing null.
				return (temp != null) && ((bool) temp);
			}
			set
			{
				ViewState["Selected"] = value;
			}
		}
	}

	/// <summary>
	/// One row of an AccordionNav; it accepts no child controls and must be placed directly under
	/// an AccordionNav.
	/// </summary>
	[ParseChildren(false)]
	[ToolboxData("<{0}:AccordionNav_Item runat=server></{0}:AccordionNav_Item>")]
    [Designer(typeof(AccordionNav_ItemDesigner))]
	[DefaultProperty("Text")]
	/// <summary>
	/// An Item on a vertical tabstrip. 
	/// </summary>
	public class AccordionNav_Item : WidgetWithSkin_TextButtonSelectable, IWidgetSelectByJavaScript, IWidgetEnableByJavaScript, IWidgetTextChangeByJavaScript, IWidgetHideByJavaScript
	{

		/// <summary>Initializes a new instance of the <see cref="Obrefen.Gardetra.WidgetsServerControls.AccordionNav_Item"></see> class.</summary>
		public AccordionNav_Item() {}

		/// <summary>Initializes a new instance of the <see cref="Obrefen.Gardetra.WidgetsServerControls.AccordionNav_Item"></see> class.</summary>
		public AccordionNav_Item(string text)
		{
			this.Text = text;
		}

		/// <summary>Initializes a new instance of the <see cref="Obrefen.Gardetra.WidgetsServerControls.AccordionNav_Item"></see> class.</summary>
		public AccordionNav_Item(string text, string navigateUrl)
		{
			this.Text = text;
			this.Action = ButtonAction.URL;
			this.NavigateUrl = navigateUrl; 
		}

		/// <summary>Initializes a new instance of the <see cref="Obrefen.Gardetra.WidgetsServerControls.AccordionNav_Item"></see> class.</summary>
		public AccordionNav_Item(string text, string navigateUrl, string target)
		{
			this.Text = text;
			this.Action = ButtonAction.URL;
			this.NavigateUrl = navigateUrl; 
			this.Target = target; 
		}

		protected override ControlCollection CreateControlCollection()
		{
			// EmptyControlCollection rejects any child control added to the item, so the item
			// renders only its own markup.
			return new EmptyControlCollection(this);
		}

		/// <summary>Visible on the Page {false, true}.</summary>
		[Category("Behavior")]
		[Bindable(true)]
		[DefaultValue(false)]
		[Description("Visible on the Page {false, true}.")]
		public virtual bool Hidden
		{
			get
			{
				object temp = ViewState["Hidden"];
				return (temp != null) && ((bool) temp);
			}
			set
			{
				ViewState["Hidden"] = value;
			}
		}

        [Description("Selected or Not. {true, false}.")]
        [Category("Behavior")]
        [DefaultValue(false)]
        [Bindable(true)]
        public override bool Selected
        {
            get
            {
                // Selection is held by the parent, so at most one item per AccordionNav reads as
                // selected. The cast requires an AccordionNav parent.
                return ((AccordionNav)this.Parent).SelectedItemId == this.ClientID;
            }
            set
            {
                // With a parent, setting false does nothing; an item stops being selected only
                // when another item sets itself as the parent's SelectedItemId.
                if (this.Parent == null)
                {
                    // Object initialization, no parent
                    this.Internal_SelectedInHtml = value;
                }
                else if (value == true)
                {
                    ((AccordionNav)this.Parent).SelectedItemId = this.ClientID;
                }
            }
        }

		/// <summary>Image, including Path.</summary>
		[Category("Appearance")]
		[Bindable(true)]
		[DefaultValue("")]
		[Description("Image, including Path.")]
		public virtual string Image
		{
			get
			{
				var result = (string) ViewState["Image"];
				// An unset image reads as an empty string, so RenderLabel's length test skips the
				// img tag.
				return result == null ? String.Empty : result;
			}
			set
			{
				ViewState["Image"] = value;
			}
		}

		/// <summary>Image Width.</summary>
		[Category("Appearance")]
		[Bindable(true)]
		[DefaultValue("0px")]
		[Description("Image Width.")]
		public virtual Unit ImageWidth
		{
			get
			{
				object temp = ViewState["ImageWidth"];
				// The Unit is stored in its string form and parsed back, e.g. Unit.Pixel(16) is
				// stored as "16px". An unset value reads as Unit.Empty, which makes
				// RenderImageWidth write no width attribute.
				return temp == null ? Unit.Empty : new Unit((string) temp);
			}
			set
			{
				ViewState["ImageWidth"] = value.ToString();
			}
		}

		/// <summary>Image Height.</summary>
		[Category("Appearance")]
		[Bindable(true)]
		[DefaultValue("0px")]
		[Description("Image Height.")]
		public virtual Unit ImageHeight
		{
			get
			{
				object temp = ViewState["ImageHeight"];
				return temp == null ? Unit.Empty : new Unit((string) temp);
			}
			set
			{
				ViewState["ImageHeight"] = value.ToString();
			}
		}

		/// <summary>Internal.</summary>
		public bool Internal_SelectedInHtml = false;
        
		/// <summary>Internal.</summary>
		public virtual string JavaScript_setClicked()
		{
			if (Visible)
			{
				// The call passes the parent's ClientID, this item's ClientID, the parent's
				// Internal_SelectedItemID at render time, and the action name, e.g.
				// AccordionNav.Act('nav','nav_i2','nav_i0','clicked');
				return "AccordionNav.Act('" + Parent.ClientID + "','" + ClientID + "','" + ((AccordionNav) Parent).Internal_SelectedItemID + "','clicked');";
			}
			return string.Empty;
		}

		/// <summary>Internal.</summary>
		public virtual string JavaScript_setSelected()
		{
			if (Visible)
			{
				return "AccordionNav.Act('" + Parent.ClientID + "','" + ClientID + "','" + ((AccordionNav) Parent).Internal_SelectedItemID + "','selected');";
			}
			return string.Empty;
		}

		/// <summary>Internal.</summary>
		public virtual string JavaScript_setEnabled()
		{
			if (Visible)
			{
				// Enable, disable, hide and show pass null where the clicked and selected calls
				// pass the parent's selected item ID.
				return "AccordionNav.Act('" + Parent.ClientID + "','" + ClientID + "',null,'enable');";
			}
			return string.Empty;
		}

		/// <summary>Internal.</summary>
		public virtual string JavaScript_setDisabled()
		{
			if (Visible)
			{
				return "AccordionNav.Act('" + Parent.ClientID + "','" + ClientID + "',null,'disable');";
			}
			return string.Empty;
		}

		/// <summary>Internal.</summary>
		public virtual string JavaScript_setHide()
		{
			if (Visible)
			{
				return "AccordionNav.Act('" + Parent.ClientID + "','" + ClientID + "',null,'hide');";
			}
			return string.Empty;
		}

		/// <summary>Internal.</summary>
		public virtual string JavaScript_setShow()
		{
			if (Visible)
			{
				return "AccordionNav.Act('" + Parent.ClientID + "','" + ClientID + "',null,'show');";
			}
			return string.Empty;
		}

		/// <summary>Internal.</summary>
		public virtual string JavaScript_setText(string s)
		{
			if (Visible)
			{
				// The text is translated first and then JavaScript-string encoded, so a quote or
				// backslash in it stays inside the single-quoted literal.
				var news = HttpUtility.JavaScriptStringEncode(TranslateText.getTranslation(this, s));
				return "AccordionNav.Text('" + ClientID + "','" + news + "');";
			}
			return string.Empty;
		}

		/// <summary>Internal.</summary>
		public virtual string JavaScript_setTextFromJavascriptVariable(string varName)
		{
			if (Visible)
			{
				// varName is written as raw script with no quotes or encoding, so it must be a
				// JavaScript expression that yields the new text.
				return "AccordionNav.Text('" + ClientID + "'," + varName + ");";
			}
			return string.Empty;
		}

		/// <summary>Internal.</summary>
		protected override void Render(HtmlTextWriter writer)
		{
			if (Visible)
			{
				// The parent check runs before any markup is written, so a misplaced item throws
				// instead of emitting partial rows.
				CheckParentsAndChildren();
				RenderItem(writer);
			}
		}

		/// <summary>Internal.</summary>
		void CheckParentsAndChildren()
		{
			if (Parent is AccordionNav)
			{
				return;
			}
			// The message names this item's ClientID and the actual parent's type and ClientID.
			throw new ApplicationException("AccordionNav_Item (" + ClientID + ") must have AccordionNav parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
		}

		/// <summary>Internal.</summary>
		void RenderImageWidth(HtmlTextWriter writer)
		{
			// Image Width
			if (!ImageWidth.IsEmpty)
			{
				writer.Write(" width=\"");
				// HtmlTextWriter writes the Unit through its string form, such as 16px.
				writer.Write(ImageWidth);
				writer.Write("\"");
			}
		}

		/// <summary>Internal.</summary>
		void RenderImageHeight(HtmlTextWriter writer)
		{
			// Image Height
			if (!ImageHeight.IsEmpty)
			{
				writer.Write(" height=\"");
				writer.Write(ImageHeight);
				writer.Write("\"");
			}
		}

		/// <summary>Internal.</summary>
		void RenderLabel(HtmlTextWriter writer)
		{
			// The image is written only when one is set and the shared
			// Internal_HideImagesOnAccordion switch is off. The text is rendered in either case.
			if (Image != null && Image.Length > 0 && ! WidgetWithSkin.Internal_HideImagesOnAccordion)
			{
				writer.Write("<img alt=\"\" src=\"");
				if (WidgetWithSkin.InDesignMode)
				{
					// In design mode the path is written as given, without reading the current
					// request.
					writer.Write(Image);
				}
				else
				{
					if (Image.StartsWith("~/"))
					{
						// An app-relative path is resolved by hand. For example, ApplicationPath
						// "/shop" with "~/img/a.gif" gives "/shop/img/a.gif"; for a root
						// ApplicationPath "/", trimming leaves "" and the result is "/img/a.gif".
						writer.Write(HttpContext.Current.Request.ApplicationPath.TrimEnd('/'));
						writer.Write(Image.Substring(1));
					}
					else
					{
						writer.Write(Image);
					}
				}
				writer.Write("\"");
                // Render Image Size
				RenderImageWidth(writer);
				RenderImageHeight(writer);
				// The non-breaking space separates the image from the label text that follows.
				writer.Write(" border=\"0\" align=\"absmiddle\"/>&nbsp;");
			}
			RenderText(writer);
		}

		/// <summary>Internal.</summary>
		void RenderItem(HtmlTextWriter writer)
		{
			// Item
			if (WidgetWithSkin.HtmlComments)
				writer.Write("\r\n\t\t<!-- Item -->");
			writer.Write("\r\n\t\t<tr\tonclick=\"");
			// The onclick body comes from RenderActionWithClickSelect, which receives the script
			// from JavaScript_setClicked.
			RenderActionWithClickSelect(writer, JavaScript_setClicked());
			writer.Write("\"\r\n\t\t\tonmouseover=\"AccordionNav.Act('");
			writer.Write(Parent.ClientID);
			// The mouse handlers pass the row's own id from the client side, while the parent's ID
			// and selected item ID are fixed into the markup at render time.
			writer.Write("',id,'");
			writer.Write(((AccordionNav) Parent).Internal_SelectedItemID);
			writer.Write("','over',");
			// RenderTooltip supplies the fifth argument of the 'over' call.
			RenderTooltip(writer);
			writer.Write(")\"\r\n\t\t\tonmouseout=\"AccordionNav.Act('");
			writer.Write(Parent.ClientID);
			writer.Write("',id,'");
			writer.Write(((AccordionNav) Parent).Internal_SelectedItemID);
			writer.Write("','out')\"\r\n\t\t\toncontextmenu=\"AccordionNav.Act('");
			writer.Write(Parent.ClientID);
			writer.Write("',id,'");
			writer.Write(((AccordionNav) Parent).Internal_SelectedItemID);
			// Returning false from oncontextmenu suppresses the browser's own context menu after
			// the 'context' action runs.
			writer.Write("','context');return false;\"\r\n\t\t\tid=\"");
			writer.Write(ClientID);
			writer.Write("\"\r\n\t\t\tclass=\"VTabItemEnabled\"><td nowrap class=\"VTabItemPadding\" id=\"");
			writer.Write(ClientID);
			// The text cell's id is ClientID plus _TXT, and the separator row's id is ClientID
			// plus _sep, so script can reach both from the item's id.
			writer.Write("_TXT\">");
			RenderLabel(writer);
			writer.Write("</td></tr>\r\n");
			// Seperator
			if (WidgetWithSkin.HtmlComments)
				writer.Write("\r\n\t\t<!-- Seperator -->");
			// Each item writes its own separator row directly after its item row.
			writer.Write("\r\n\t\t<tr class=\"VTabItemSepDark\" id=\"");
			writer.Write(ClientID);
			writer.Write("_sep\"><td><img alt=\"\" src=\"");
			// Internal_CommonImagePath is joined directly to spacer.gif, so it must end with a
			// path separator.
			writer.Write(Internal_CommonImagePath);
			writer.Write("spacer.gif\" height=\"2px\" width=\"2px\"/></td></tr>\r\n");
		}
	}
}
