/*
 * Renders text as a span whose class combines the label Type, a dark-region marker and a disabled
 * marker. When the text is empty and blanks are not ignored, an inline warning is shown in its
 * place. Visible and Enabled both combine a stored ViewState flag with a rights check on the page:
 * when RightsString is set, a page implementing IRightsInfo decides, and RightsBehavior chooses
 * whether a denial removes the label or only disables it. View state defaults to a configured
 * value applied in OnInit, unless EnableViewState was assigned first. The JavaScript_ methods
 * return client script addressed by ClientID, or an empty string when the label is not visible.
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
     ToolboxDataAttribute("<{0}:StyledLabel runat=server></{0}:StyledLabel>"),
     ParseChildren(false)]
    public class StyledLabel : WidgetWithSkin_Text, IWidgetEnableByJavaScript, IWidgetTextChangeByJavaScript, IWidgetHideByJavaScript, IWidgetRightsAware
    {
        /// <summary>
        /// Set by the EnableViewState setter so that OnInit keeps an explicit choice instead of
        /// applying the configured default.
        /// </summary>
        bool viewStateOverridden = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public StyledLabel()
        { }

        /// <summary>
        /// Constructor with text
        /// </summary>
        public StyledLabel(string text)
        {
            this.Text = text;
        }

        /// <summary>
        /// Whether to whether the label is allowed to be blank.  A warning message is displayed if set to true.
        /// </summary>
        [Category("Behavior"),
         Description("Displays a warning when the label is blank. Default is set in Web.Config."),
         Bindable(true), 
         DefaultValue(true)]
        public virtual bool IgnoreBlanks
        {
            get
            {
                object val = ViewState["IgnoreBlanks"];
                // With nothing stored, the application-wide default from WidgetWithSkin applies.
                if (val == null) return WidgetWithSkin.Internal_StyledLabelIgnoreBlanks;
                else return (bool)val;
            }
            set { ViewState["IgnoreBlanks"] = value; }
        }

        /// <summary>
        /// The Rights String passed to the rightsGranted function on the page.
        /// </summary>
        [Category("Behavior"),
         Bindable(true),
         Description("The rights string passed to the rightsGranted function on the Page."),
         DefaultValue("")]
        public string RightsString
        {
            get
            {
                string val = (string)ViewState["RightsString"];
                if (val == null) return string.Empty;
                else return val;
            }
            set { ViewState["RightsString"] = value; }
        }

        /// <summary>
        /// Enable or Remove the control when rights are not applied.
        /// </summary>
        [Category("Behavior"),
         Bindable(true),
         Description("The method of disabling the control when rights are not granted."),
         DefaultValue(RightsBehaviorType.Disable)]
        public RightsBehaviorType RightsBehavior
        {
            get
            {
                object val = ViewState["RightsBehavior"];
                if (val == null) return RightsBehaviorType.Disable;
                else return (RightsBehaviorType)val;
            }
            set { ViewState["RightsBehavior"] = value; }
        }

        /// <summary>
        /// Visible Heading.
        /// </summary>
        [Category("Behavior"),
         Description("Rendered on the Page {false, true}."),
         Bindable(true), 
         DefaultValue(true)]
        public override bool Visible
        {
            get
            {
                // The rights check runs only when RightsString is non-empty and the behavior is
                // Remove. In every other case rightsGranted stays true.
                bool rightsGranted = true;
                if (RightsString != null &&
                    RightsString.Length > 0 &&
                    RightsBehavior == RightsBehaviorType.Remove)
                {
                    // A page that does not implement IRightsInfo grants rights.
                    IRightsInfo ri = Page as IRightsInfo;
                    if (ri != null)
                        rightsGranted = ri.rightsGranted(RightsString, this);
                }
                object val = ViewState["Visible"];
                bool rc = (val == null ? rightsGranted : (bool)val);
                // The result is true only when both the stored flag (or the rights result, if
                // nothing is stored) and the rights check are true. Stored true with rights denied
                // under Remove gives false.
                return rc == false ? false : rightsGranted;
            }
            set
            {
                ViewState["Visible"] = value;
                // The value is passed on to base.Visible as well as stored, so the base control's
                // own flag follows it.
                base.Visible = value;
            }
        }

        /// <summary>
        /// Enabled or Disabled
        /// </summary>
        [Category("Behavior"),
         Bindable(true), 
         Description("Enabled or Disabled. {true, false}"),
         DefaultValue(true)]
        public virtual bool Enabled
        {
            get
            {
                // Same combination as Visible, but the rights check applies only under the Disable
                // behavior. Under Remove, Enabled ignores rights and Visible does the work.
                bool rightsGranted = true;
                if (RightsString != null &&
                    RightsString.Length > 0 &&
                    RightsBehavior == RightsBehaviorType.Disable)
                {
                    IRightsInfo ri = Page as IRightsInfo;
                    if (ri != null)
                        rightsGranted = ri.rightsGranted(RightsString, this);
                }
                object val = ViewState["Enabled"];
                bool rc = (val == null ? rightsGranted : (bool)val);
                return rc == false ? false : rightsGranted;
            }
            set { ViewState["Enabled"] = value; }
        }

        /// <summary>
        /// ViewState override property.
        /// </summary>
        [Category("Behavior"), 
         Bindable(true), 
         DefaultValue(true), 
         Description("ViewState Enabled or Disabled. {true, false}. Default set in the Web.Config file.")]
        public override bool EnableViewState
        {
            get
            {
                // Only the setter is tracked; the getter reports the base value unchanged.
                return base.EnableViewState;
            }
            set
            {
                viewStateOverridden = true;
                base.EnableViewState = value;
            }
        }

        /// <summary>
        /// Type of Text.
        /// </summary>
        [Category("Appearance"), 
         Bindable(true),
         Description("The Type of the text displayed on the Widget. e.g. bodyReg..."), 
         DefaultValue(typeof(LabelType), "bodyReg")]
        public virtual LabelType Type
        {
            get
            {
                object val = ViewState["Type"];
                if (val == null) return LabelType.bodyReg;
                else return (LabelType)val;
            }
            set { ViewState["Type"] = value; }
        }

        /// <summary>
        /// Whether to add white space at the end.
        /// </summary>
        [Category("Behavior"), 
         Bindable(true), 
         Description("Whether to add white space at the end. {true, false} Default set in Web.Config file."), 
         DefaultValue(false)]
        public virtual bool AddWhiteSpaceAtEnd
        {
            get
            {
                object val = ViewState["AddWhiteSpaceAtEnd"];
                // With nothing stored, the setting read once from web.config applies.
                if (val == null) return Internal_AddWhiteSpaceAfterLabels;
                else return (bool)val;
            }
            set { ViewState["AddWhiteSpaceAtEnd"] = value; }
        }

        /// <summary>
        /// Hide or Show
        /// </summary>
        [Category("Behavior"),
         Bindable(true),
         Description("Hidden or Shown on Page. {false, true}."),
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

        //
        // Globals
        //

        static bool addWhiteSpaceAfterLabels = false;
        /// <summary>
        /// Marks that the config value has been read. Both statics are shared by all instances, so
        /// the setting is read only once for this type.
        /// </summary>
        static bool gotAddWhiteSpaceAfterLabels = false;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        bool Internal_AddWhiteSpaceAfterLabels
        {
            get
            {
                if (gotAddWhiteSpaceAfterLabels) return addWhiteSpaceAfterLabels;
                else
                {
                    string s = StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.AddWhiteSpaceAfterLabels");
                    if (s != null && s.Length > 0)
                    {
                        // Only "true" or "yes", compared in lower case, give true. A missing,
                        // empty or any other value gives false.
                        if (s.ToLower() == "true" || s.ToLower() == "yes")
                            addWhiteSpaceAfterLabels = true;
                        else
                            addWhiteSpaceAfterLabels = false;
                    }
                    else
                        addWhiteSpaceAfterLabels = false;
                    gotAddWhiteSpaceAfterLabels = true;
                    return addWhiteSpaceAfterLabels;
                }
            }
        }

        //
        // Overrides
        //

        protected override void OnInit(EventArgs e)
        {
            // Runs before base.OnInit. A value assigned to EnableViewState before Init is kept;
            // otherwise Internal_DefaultStyledLabelViewState is applied.
            if (!viewStateOverridden)
                base.EnableViewState = Internal_DefaultStyledLabelViewState;
            base.OnInit(e);
        }

        //
        // IWidgetEnableByJavaScript Implementation
        //

        /// <summary>
        /// Returns JavaScript as a string to be placed in the onload() function on the page.
        /// </summary>
        public virtual string JavaScript_setEnabled()
        {
            // An invisible label writes no markup in Render, so an empty string is returned
            // instead of script.
            if (this.Visible)
                return "Label.Set('" + this.ClientID + "','enable');";
            else
                return string.Empty;
        }


        /// <summary>
        /// Returns JavaScript as a string to be placed in the onload() function on the page.
        /// </summary>
        public virtual string JavaScript_setDisabled()
        {
            if (this.Visible)
                return "Label.Set('" + this.ClientID + "','disable');";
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
                // Translated first and then JavaScript-string-encoded so the text cannot break the
                // single-quoted literal.
                string t = TranslateText.getTranslation(this, s);
                return "Label.Text('" + this.ClientID + "','" + HttpUtility.JavaScriptStringEncode(t) + "');";
            }
            else
                return string.Empty;
        }


        /// <summary>
        /// varName goes into the script unquoted and is evaluated on the client as an expression.
        /// </summary>
        public virtual string JavaScript_setTextFromJavascriptVariable(string varName)
        {
            if (this.Visible)
                return "Label.Text('" + this.ClientID + "'," + varName + ");";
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
                return "Label.Set('" + this.ClientID + "','hide');";
            else
                return string.Empty;
        }


        /// <summary>
        /// Returns JavaScript as a string to be placed in the onload() function on the page.
        /// </summary>
        public virtual string JavaScript_setShow()
        {
            if (this.Visible)
                return "Label.Set('" + this.ClientID + "','show');";
            else
                return string.Empty;
        }

        //
        // Protected Methods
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

        void RenderHidden(HtmlTextWriter writer)
        {
            if (this.Hidden)
                writer.Write(" style=\"display:none;\"");
        }

        /// <summary>
        /// Appends to the class attribute opened in RenderItem, each marker with a leading space.
        /// With Type None, a disabled label in a dark region gets class=" BgDark
        /// StyledLabelDisabled".
        /// </summary>
        void RenderTextClass(HtmlTextWriter writer)
        {
            if (InternalSettings_RegionDark)
                writer.Write(" BgDark");
            if (!this.Enabled)
                writer.Write(" StyledLabelDisabled");
        }

        void RenderItem(HtmlTextWriter writer)
        {
            writer.Write("<span id=\"");
            writer.Write(ClientID);
            writer.Write("\"");
            // The class attribute is always written; it is empty for Type None, outside a dark
            // region and while enabled.
            writer.Write(" class=\"");
            if (this.Type != LabelType.None)
                writer.Write(this.Type);
            RenderTextClass(writer);
            writer.Write("\"");
            RenderHidden(writer);
            RenderTooltipTitle(writer);
            writer.Write(">");
            // Null or empty text renders nothing, unless IgnoreBlanks is false. In that case a
            // visible [[The StyledLabel ... is Blank]] marker naming the ClientID is written.
            if (this.Text == null || this.Text.Length == 0)
            {
                if (!this.IgnoreBlanks)
                {
                    writer.Write("[[The StyledLabel ");
                    writer.Write(this.ClientID);
                    writer.Write(" is Blank]]");
                }
            }
            else
                RenderText(writer);
            // The trailing space is written inside the span, after the text or the blank marker.
            if (this.AddWhiteSpaceAtEnd)
                writer.Write(" ");
            writer.Write("</span>");
        }

    } // End of Class StyledLabel
} // End of Namespace Obrefen.Gardetra.WidgetsServerControls
