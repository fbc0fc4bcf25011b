/*
 * Renders one img tag and accepts no child controls. Names starting with "icon" are taken from the
 * common image path and switch to the iconDark variant in a dark region; all other names come from
 * the control's own image path. Text members inherited from the base are hidden and inert. Width
 * and Height are kept in ViewState as strings and parsed back into Unit on every read.
 */
namespace Obrefen.Gardetra.WidgetsServerControls
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.ComponentModel;
    
    /// <summary>
    /// Common Project User Interface Widget.
    /// </summary>
    [DefaultProperty("ImageName"),
     ToolboxDataAttribute("<{0}:StyledImage runat=server></{0}:StyledImage>"),
     ParseChildren(false)]
    public class StyledImage : WidgetWithSkin_Text
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public StyledImage() { }

        //
        // Hidden controls.
        //

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        new string Text
        {
            // Hides the inherited Text: reads return null and assignments are ignored.
            get { return null; }
            set { }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        bool HtmlEncodeText
        {
            get { return true; }
            set { }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        bool LocalizeText
        {
            get { return true; }
            set { }
        }

        //
        // The server control properties.
        //

        /// <summary>
        /// The name of the image.
        /// </summary>
        [Category("Appearance"), 
         Description("Image Name, excluding Path."), 
         DefaultValue("spacer"), 
         Bindable(true)]
        public virtual string ImageName
        {
            get
            {
                string val = (string)ViewState["ImageName"];
                // An unset ImageName falls back to "spacer". The name is written into src directly
                // after the image path, attribute-encoded and with the dark-region swap below.
                if (val == null) return "spacer";
                return val;
            }
            set { ViewState["ImageName"] = value; }
        }

        /// <summary>
        /// The width of the image (if provider as a string it will be converted into type Unit.)
        /// </summary>
        [Category("Appearance"), 
         Description("Width of the Control."), 
         DefaultValue(""), 
         Bindable(true)]
        public virtual Unit Width
        {
            get
            {
                // The value is stored as the Unit's string form and parsed again, so setting
                // Unit.Pixel(20) stores "20px" and reads back as 20px.
                object val = ViewState["Width"];
                if (val == null) return Unit.Empty;
                else return new Unit((string)val);
            }
            set { ViewState["Width"] = value.ToString(); }
        }

        /// <summary>
        /// The height of the image (if provider as a string it will be converted into type Unit.)
        /// </summary>
        [Category("Appearance"),
         Description("Minimum Height. 0=No Height."),
         DefaultValue(""),
         Bindable(true)]
        public virtual Unit Height
        {
            get
            {
                object val = ViewState["Height"];
                if (val == null) return Unit.Empty;
                else return new Unit((string)val);
            }
            set { ViewState["Height"] = value.ToString(); }
        }

        //
        // Protected Methods.
        //

        protected override ControlCollection CreateControlCollection()
        {
            return new System.Web.UI.EmptyControlCollection(this);
        }

        protected override void Render(HtmlTextWriter expandedwriter)
        {
            if (!this.Visible)
                return;
            // An existing CompressionWriter is reused; any other writer is wrapped once.
            CompressionWriter writer = expandedwriter is CompressionWriter ? (CompressionWriter)expandedwriter : new CompressionWriter(expandedwriter);
            RenderItem(writer);
	    }

        void RenderWidth(HtmlTextWriter writer)
        {
            // The width attribute is written only for a non-empty Unit, so the browser otherwise
            // uses the image's natural size.
            if (!Width.IsEmpty)
            {
                writer.Write(" width=\"");
                writer.Write(Width);
                writer.Write("\"");
            }
        }

        void RenderHeight(HtmlTextWriter writer)
        {
            if (!Height.IsEmpty)
            {
                writer.Write(" height=\"");
                writer.Write(Height);
                writer.Write("\"");
            }
        }

        void RenderItem(HtmlTextWriter writer)
        {
            // The id value is written without quotes, unlike the other attributes of the tag.
            writer.Write("<img id=");
            writer.Write(ClientID);
            writer.Write(" alt=\"\" src=\"");
            // IndexOf(...) == 0 means the name starts with "icon". In a dark region "iconSave"
            // becomes "iconDarkSave"; Replace acts on every occurrence of "icon" in the name.
            if (ImageName.ToString().IndexOf("icon") == 0)
            {
                writer.Write(Internal_CommonImagePath);
                writer.Write("");
                if (this.InternalSettings_RegionDark)
                    writer.Write(HttpUtility.HtmlAttributeEncode(ImageName.Replace("icon", "iconDark")));
                else
                    writer.Write(HttpUtility.HtmlAttributeEncode(ImageName));
                writer.Write("\"");
            }
            else
            {
                // Names that do not start with "icon" get no dark-region variant.
                writer.Write(Internal_ImagePath);
                writer.Write("");
                writer.Write(HttpUtility.HtmlAttributeEncode(ImageName));
                writer.Write("\"");
            }
            RenderWidth (writer);
            RenderHeight (writer);
            RenderTooltipTitle(writer);
            writer.Write(" border=\"0\"/>");
        }

    } // End of Class StyledImage
} // End of Namespace Obrefen.Gardetra.WidgetsServerControls
