/*
 * Renders a text link widget as an outer span that holds an optional anchor and an inner text
 * span, followed by a hidden 1x1 image whose file name records the enabled state. Settings live in
 * ViewState and fall back to defaults when unset. The whitespace default is read once from the
 * web.config appSettings and cached in static fields shared by all instances. Render wraps the
 * writer and calls RenderItem, which uses Action and NavigateUrl to decide whether an anchor is
 * written at all; for FileDownload links it also emits a script variable holding the resolved URL.
 * The JavaScript_ methods build client script that addresses the rendered elements through
 * ClientID.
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
    [DefaultProperty("Text"), 
     ToolboxDataAttribute("<{0}:StyledHyperLink runat=server></{0}:StyledHyperLink>"), 
     ParseChildren(false)]
    public class StyledHyperLink : WidgetWithSkin_TextButton, IWidgetEnableByJavaScript, IWidgetTextChangeByJavaScript, IWidgetHideByJavaScript, IWidgetFocusByJavaScript
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public StyledHyperLink()
        {
        }

        /// <summary>
        /// Constructor with text
        /// </summary>
        public StyledHyperLink(string text)
        {
            // Only Text is set here, so Action keeps reading as URL through the getter's fallback.
            this.Text = text;
        }

        /// <summary>
        /// Constructor with text and navigate url
        /// </summary>
        public StyledHyperLink(string text, string navigateUrl)
        {
            // Action is left unset and reads as URL, so a non-empty navigateUrl is enough for an
            // anchor to be rendered.
            this.Text = text;
            this.NavigateUrl = navigateUrl;
        }

        /// <summary>
        /// Constructor with text, navigate url and target
        /// </summary>
        public StyledHyperLink(string text, string navigateUrl, string target)
        {
            this.Text = text;
            // Stores URL explicitly in ViewState, which gives the same value the getter would
            // return when nothing is stored.
            this.Action = ButtonAction.URL;
            this.NavigateUrl = navigateUrl;
            this.Target = target;
        }

        /// <summary>
        /// Type of Text.
        /// </summary>
        [Category("Appearance"),
         Description("The Type of the text displayed on the Widget. e.g. bodyReg..."),
         DefaultValue(typeof(LabelType), "bodyReg"),
         Bindable(true)]
        public virtual LabelType Type
        {
            get
            {
                object val = ViewState["Type"];
                // The fallback is bodyReg. RenderItem writes the enum name as a CSS class, so the
                // default produces class="bodyReg".
                if (val == null) return LabelType.bodyReg;
                else return (LabelType)val;
            }
            set { ViewState["Type"] = value; }
        }

        /// <summary>
        /// Action to Perform. None, Event, URL, JavaScript
        /// </summary>
        [Category("Behavior"),
         Description("Action to Perform. {None, Event, URL, JavaScript, FileDownload, Refresh}. The default is URL."),
         Bindable(true),
         DefaultValue(typeof(ButtonAction), "URL")]
        public override ButtonAction Action
        {
            get
            {
                object val = ViewState["Action"];
                // With nothing stored, Action reads as URL. RenderItem then writes an anchor
                // whenever NavigateUrl is non-empty, without Action being set.
                if (val == null) return ButtonAction.URL;
                else return (ButtonAction)val;
            }
            set { ViewState["Action"] = value; }
        }

        /// <summary>
        /// Whether to add white space at the end.
        /// </summary>
        [Category("Behavior"),
         Description("Whether to add white space at the end. {true, false} Default set in Web.Config file."),
         Bindable(true),
         DefaultValue(false)]
        public virtual bool AddWhiteSpaceAtEnd
        {
            get
            {
                object val = ViewState["AddWhiteSpaceAtEnd"];
                // An explicit per-control value wins. Otherwise the application-wide setting read
                // from web.config is used.
                if (val == null) return Internal_AddWhiteSpaceAfterHyperlinks;
                else return (bool)val;
            }
            set { ViewState["AddWhiteSpaceAtEnd"] = value; }
        }

        /// <summary>
        /// Hide or Show
        /// </summary>
        [Category("Behavior"),
         Description("Hidden or Shown on Page. {false, true}."),
         Bindable(true),
         DefaultValue(false)]
        public virtual bool Hidden
        {
            get
            {
                object val = ViewState["Hidden"];
                if (val == null) return false;
                else return (bool)val;
            }
            set { ViewState["Hidden"] = value; }
        }

        /// <summary>
        /// Hyperlink Tab Index
        /// </summary>
        [Category("Behavior"),
         Description("Indicates the sequence of the element in the tabbing order. If this value is set to a number other than 0, then the button is also made tab selectable."),
         Bindable(true),
         DefaultValue(0)]
        public virtual int TabIndex
        {
            get
            {
                object val = ViewState["TabIndex"];
                // Null and stored values below 1 both read back as 0, so -3 gives 0.
                // RenderTabIndex then writes no tabindex attribute.
                if (val == null) return 0;
                else if ((int)val < 1) return 0;
                else return (int)val;
            }
            set { ViewState["TabIndex"] = value; }
        }

        //
        // Globals
        //

        static bool addWhiteSpaceAfterHyperlinks = false;
        /// <summary>
        /// Marks that the config value has been read. Both statics are shared by every instance, so
        /// once read, later changes to the setting are not seen by this type.
        /// </summary>
        static bool gotAddWhiteSpaceAfterHyperlinks = false;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        bool Internal_AddWhiteSpaceAfterHyperlinks
        {
            get
            {
                // After the first read, the cached value is returned and web.config is not
                // consulted again.
                if (gotAddWhiteSpaceAfterHyperlinks) return addWhiteSpaceAfterHyperlinks;
                else
                {
                    string s = StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.AddWhiteSpaceAfterHyperlinks");
                    if (s != null && s.Length > 0)
                    {
                        // Only "true" or "yes", compared in lower case so "YES" also counts, give
                        // true. A missing, empty or any other value gives false.
                        if (s.ToLower() == "true" || s.ToLower() == "yes")
                            addWhiteSpaceAfterHyperlinks = true;
                        else
                            addWhiteSpaceAfterHyperlinks = false;
                    }
                    else
                        addWhiteSpaceAfterHyperlinks = false;
                    // The flag is set after the value so later reads take the cached branch.
                    gotAddWhiteSpaceAfterHyperlinks = true;
                    return addWhiteSpaceAfterHyperlinks;
                }
            }
        }

        //
        // IWidgetEnableByJavaScript Implementation
        //

        /// <summary>
        /// Returns JavaScript as a string to be placed in the onload() function on the page.
        /// </summary>
        public virtual string JavaScript_setEnabled()
        {
            // An invisible control writes no markup in Render, so there is no element for the
            // script to address and an empty string is returned instead.
            if (this.Visible)
                return "HyperLink.Set('" + this.ClientID + "','enable');";
            else
                return string.Empty;
        }


        /// <summary>
        /// Returns JavaScript as a string to be placed in the onload() function on the page.
        /// </summary>
        public virtual string JavaScript_setDisabled()
        {
            if (this.Visible)
                return "HyperLink.Set('" + this.ClientID + "','disable');";
            else
                return string.Empty;
        }

        //
        // IWidgetTextChangeByJavaScript Implementation
        //

        /// <summary>
        /// Returns JavaScript as a string to be placed in the onload() function on the page.
        /// </summary>
        public virtual string JavaScript_setText(string s)
        {
            if (this.Visible)
            {
                // The text is translated first and then JavaScript-string-encoded so quotes or
                // backslashes cannot end the single-quoted literal early.
                string t = TranslateText.getTranslation(this, s);
                return "HyperLink.Text('" + this.ClientID + "','" + HttpUtility.JavaScriptStringEncode(t) + "');";
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// varName is inserted unquoted as a script expression, so the client evaluates it. It must
        /// be a valid expression or variable name in the page script.
        /// </summary>
        public virtual string JavaScript_setTextFromJavascriptVariable(string varName)
        {
            if (this.Visible)
                return "HyperLink.Text('" + this.ClientID + "'," + varName + ");";
            else
                return string.Empty;
        }

        //
        // IWidgetHideByJavaScript Implementation
        //

        /// <summary>
        /// Returns JavaScript as a string to be placed in the onload() function on the page.
        /// </summary>
        public virtual string JavaScript_setHide()
        {
            if (this.Visible)
                return "HyperLink.Set('" + this.ClientID + "','hide');";
            else
                return string.Empty;
        }


        /// <summary>
        /// Returns JavaScript as a string to be placed in the onload() function on the page.
        /// </summary>
        public virtual string JavaScript_setShow()
        {
            if (this.Visible)
                return "HyperLink.Set('" + this.ClientID + "','show');";
            else
                return string.Empty;
        }


        //
        // IWidgetFocusByJavaScript Implementation
        //

        /// <summary>
        /// Returns JavaScript as a string to be placed in the onload() function on the page.
        /// </summary>
        public virtual string JavaScript_setFocus()
        {
            // Targets the anchor that RenderItem writes with the id ClientID + "_a". Unlike the
            // other script methods, it does not test Visible.
            return "getO('" + ClientID + "_a').focus();";
        }

        /// <summary>
        /// An empty collection keeps parsed child content out, because Render writes only this
        /// control's own markup.
        /// </summary>
        protected override ControlCollection CreateControlCollection()
        {
            return new System.Web.UI.EmptyControlCollection(this);
        }

        protected override void Render(HtmlTextWriter expandedwriter)
        {
            if (!this.Visible)
                return;
            // An existing CompressionWriter is reused as is; any other writer is wrapped once.
            CompressionWriter writer = expandedwriter is CompressionWriter ? (CompressionWriter)expandedwriter : new CompressionWriter(expandedwriter);
            // Start and end HTML comments carrying the ClientID are written only when the shared
            // HtmlComments switch is on.
            if (WidgetWithSkin.HtmlComments)
            {
                writer.Write("<!-- StyledHyperLink Start :\t ");
                writer.Write(this.ClientID);
                writer.Write(" -->");
            }
            RenderItem(writer);

            if (WidgetWithSkin.HtmlComments)
            {
                writer.Write("<!-- StyledHyperLink End :  ");
                writer.Write(this.ClientID);
                writer.Write(" -->");
            }

        }

        /// <summary>
        /// Always writes a class attribute. Action None with Enabled true gives class="". Action
        /// URL with an empty NavigateUrl and Enabled false gives StyledLabelDisabled, so a link
        /// without a target is styled like a disabled label.
        /// </summary>
        void RenderTextClass(HtmlTextWriter writer)
        {
            writer.Write("class=\"");
            if (this.Action != ButtonAction.None &&
                !(this.Action == ButtonAction.URL && this.NavigateUrl.Length == 0))
            {
                if (this.Enabled)
                    writer.Write("StyledHyperLink");
                else
                    writer.Write("StyledHyperLinkDisabled");
            }
            else if (!this.Enabled)
                writer.Write("StyledLabelDisabled");
            writer.Write("\"");
        }

        void RenderHidden(HtmlTextWriter writer)
        {
            if (this.Hidden)
                writer.Write(" style=\"display:none;\"");
        }

        /// <summary>
        /// The two branches differ only in the image file name, spacer.gif or spacer_Disabled.gif.
        /// The image has id ClientID_EN and is never displayed.
        /// </summary>
        void RenderEnablementImage(HtmlTextWriter writer)
        {
            if (this.Enabled)
            {
                writer.Write("<img alt=\"\" id=\"");
                writer.Write(this.ClientID);
                writer.Write("_EN\" src=\"");
                writer.Write(this.Internal_CommonImagePath);
                writer.Write("spacer.gif\" width=\"1px\" height=\"1px\" style=\"display:none;\"/>");
            }
            else
            {
                writer.Write("<img alt=\"\" id=\"");
                writer.Write(this.ClientID);
                writer.Write("_EN\" src=\"");
                writer.Write(this.Internal_CommonImagePath);
                writer.Write("spacer_Disabled.gif\" width=\"1px\" height=\"1px\" style=\"display:none;\"/>");
            }

        }

        void RenderTabIndex(HtmlTextWriter writer)
        {
            if (this.TabIndex > 0)
            {
                writer.Write(" tabindex=\"");
                writer.Write(this.TabIndex);
                writer.Write("\"");
            }
        }

        /// <summary>
        /// Writes the outer span and then one of three forms: no anchor, an anchor with a direct
        /// href for FileDownload, or an anchor whose href is javascript: followed by RenderAction's
        /// output. The inner text span follows in every case.
        /// </summary>
        void RenderItem(HtmlTextWriter writer)
        {
            writer.Write("<span id=\"");
            writer.Write(this.ClientID);
            writer.Write("\"");
            // The outer class is the Type name, plus BgDark in a dark region. With Type None it is
            // BgDark alone, or no class attribute at all.
            if (this.Type != LabelType.None)
            {
                writer.Write(" class=\"");
                writer.Write(this.Type);
                if (InternalSettings_RegionDark)
                    writer.Write(" BgDark");
                writer.Write("\"");
            }
            else if (InternalSettings_RegionDark)
            {
                writer.Write(" class=\"");
                writer.Write("BgDark");
                writer.Write("\"");
            }
            this.RenderTooltipTitle(writer);
            // For IE, a right click opens ContextMenu on the anchor, except for FileDownload. A
            // disabled download link only suppresses the menu, and an enabled one keeps the
            // browser's own menu.
            if (this.Action != ButtonAction.FileDownload && Page.Request.Browser.Browser == "IE")
            {
                writer.Write("\r\n");
                writer.Write("\t\t\t\toncontextmenu=\"ContextMenu.Open('");
                writer.Write(ClientID);
                writer.Write("_a');return false;\"");
            }
            else if (this.Action == ButtonAction.FileDownload && !this.Enabled && Page.Request.Browser.Browser == "IE")
                writer.Write("\r\n\t\t\t\toncontextmenu=\"return false;\"");
            RenderHidden(writer);
            writer.Write(">");

            // No anchor is written when there is no action, or when a URL or FileDownload action
            // has an empty NavigateUrl; the text then sits in plain spans. The identical test
            // guards the closing </a> below, so the two tests must change together.
            if (this.Action == ButtonAction.None ||
                (this.Action == ButtonAction.URL && this.NavigateUrl.Length == 0) ||
                (this.Action == ButtonAction.FileDownload && this.NavigateUrl.Length == 0))
            {
            }
            else if (this.Action == ButtonAction.FileDownload)
            {
                writer.Write("\r\n");
                writer.Write("\t\t\t\t<a\tonkeypress=\"Clicking.Link(event,id)\" id=\"");
                writer.Write(ClientID);
                writer.Write("_a\"");
                RenderTabIndex(writer);
                writer.Write("\r\n");
                writer.Write("\t\t\t\t\tonmouseover=\"return true;\"");
                // An enabled download link points at the real file. A disabled one points at
                // #gardetra instead.
                if (this.Enabled)
                {
                    writer.Write(" href=\"");
                    if (InDesignMode)
                        // The static file operator "~\" falsely comes back with "Rights" errors when used in the designer
                        writer.Write(GlobalUtilities.EscapeSingleQuotes(this.NavigateUrl));
                    else if (this.NavigateUrl.StartsWith("~/"))
                    {
                        // "~/x" becomes the application path followed by "/x". TrimEnd avoids a
                        // double slash, so ApplicationPath "/" gives "/x" and "/shop" gives
                        // "/shop/x".
                        writer.Write(HttpContext.Current.Request.ApplicationPath.TrimEnd('/'));
                        writer.Write(GlobalUtilities.EscapeSingleQuotes(this.NavigateUrl.Substring(1)));
                    }
                    else
                        writer.Write(GlobalUtilities.EscapeSingleQuotes(this.NavigateUrl));
                    writer.Write("\"");
                }
                else
                    writer.Write(" href=\"#gardetra\"");
                writer.Write(">");
            }
            else
            {
                writer.Write("\r\n");
                writer.Write("\t\t\t\t<a\tonkeypress=\"Clicking.Link(event,id)\" id=\"");
                writer.Write(ClientID);
                writer.Write("_a\"");
                RenderTabIndex(writer);
                writer.Write("\r\n");
                writer.Write("\t\t\t\t\tonmouseover=\"return true;\"");
                writer.Write(" href=\"javascript:");
                // The href body is produced by RenderAction after the javascript: prefix.
                RenderAction(writer);
                writer.Write("\">");
            }
            writer.Write("\r\n");
            writer.Write("\t\t\t\t\t<span id=\"");
            writer.Write(this.ClientID);
            writer.Write("_i\" ");
            RenderTextClass(writer);
            writer.Write(">");
            RenderText(writer);
            writer.Write("</span>");
            // Closes the anchor only when the opening test above wrote one.
            if (!(this.Action == ButtonAction.None ||
                (this.Action == ButtonAction.URL && this.NavigateUrl.Length == 0) ||
                (this.Action == ButtonAction.FileDownload && this.NavigateUrl.Length == 0)))
                writer.Write("</a>");
            // The trailing space goes inside the outer span, after the anchor.
            if (this.AddWhiteSpaceAtEnd)
                writer.Write(" ");
            writer.Write("</span>");
            RenderEnablementImage(writer);
            // The URL is resolved exactly as for the href, including the "~/" rewrite. It is
            // stored in a page-global variable named ClientID_savedhref, whether or not the link
            // is enabled.
            if (this.Action == ButtonAction.FileDownload && this.NavigateUrl.Length > 0)
            {
                //
                // For IE 7, it doesn't fire the above onkeypress for an href=#gardetra we need to use the below code to suppress the default lack of font after clicking the a href=#gardetra...
                //
                writer.Write("<script type=\"text/javascript\">\r\nvar ");
                writer.Write(this.ClientID);
                writer.Write("_savedhref=\"");
                if (InDesignMode)
                    // The static file operator "~\" falsely comes back with "Rights" errors when used in the designer
                    writer.Write(GlobalUtilities.EscapeSingleQuotes(this.NavigateUrl));
                else if (this.NavigateUrl.StartsWith("~/"))
                {
                    writer.Write(HttpContext.Current.Request.ApplicationPath.TrimEnd('/'));
                    writer.Write(GlobalUtilities.EscapeSingleQuotes(this.NavigateUrl.Substring(1)));
                }
                else
                    writer.Write(GlobalUtilities.EscapeSingleQuotes(this.NavigateUrl));
                writer.Write("\";\r\n</script>");
            }
        }

    } // End of Class StyledHyperLink
} // End of Namespace Obrefen.Gardetra.WidgetsServerControls
