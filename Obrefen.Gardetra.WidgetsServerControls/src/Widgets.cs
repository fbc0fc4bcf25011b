/*
 * Holds the shared vocabulary of the widget controls: enums that name the settings a control can
 * take, and interfaces through which pages and controls reach each other. A page can supply
 * language, rights and skin through ILangInfo, IRightsInfo and ISkinInfo; TranslateText, for one,
 * looks for ILangInfo on the control's Page. The IWidget interfaces describe capabilities a
 * control can expose, many as methods named JavaScript_ that return strings. No enum here carries
 * the Flags attribute, and only the two image enums assign explicit values.
 */
using System;
namespace Obrefen.Gardetra.WidgetsServerControls
{
    #region Enums
    /// <summary>
    /// Members without explicit values are numbered from 0 in order, so AllBoxed is 0 and is also
    /// default(BoxSurroundType). Inserting or reordering members renumbers every member after the
    /// change, which affects any value cast to or from int. The same holds for every enum below
    /// except the two image enums.
    /// </summary>
    public enum BoxSurroundType { AllBoxed, ContentBoxed, UnderlineOnly, NoBox }
    /// <summary>
    /// Standard is 0 and VistaLarge is 11. The Gear, Clock, ClockFade and Vista members come in
    /// Small and Large pairs.
    /// </summary>
    public enum BusyIndicatorType { Standard, Small, GearLarge, GearSmall, GearLargeDouble, GearSmallDouble, ClockSmall, ClockLarge, ClockFadeSmall, ClockFadeLarge, VistaSmall, VistaLarge }
    public enum ButtonAction { None, Event, URL, JavaScript, FileDownload, Refresh }
    public enum ButtonAlign { Left, Center, Right }
    public enum ButtonImportance { Standard, Default, Reduced }
    public enum ButtonTextPosition { RightOfButton /*Optimized for English-language read left-to-right*/, LeftOfButton /*Optimized for Hebrew or Chinese reading*/ }
    public enum ButtonTextSizeType { Auto, Large, Small }
    public enum ButtonType { Standard, StandardSmall, Extended, ExtendedSmall, Window, System, Icon, IconBoxed, Custom, Phantom }
    /// <summary>
    /// Values fall in two runs. The first is 1 to 8. The second starts with Default at 100, and
    /// each later member is one higher, ending with XML at 205. No member is 0, so
    /// default(ButtonTypeExtendedImage) names no member, and Enum.IsDefined returns false for it.
    /// </summary>
    public enum ButtonTypeExtendedImage
    {
        CheckAll = 1,
        CheckAllPgs = 2,
        CheckOn = 3,
        Help2 = 4,
        More = 5,
        Tip = 6,
        UncheckAll = 7,
        UncheckAllPgs = 8,
        Default = 100,
        Access = 101,
        Acrobat = 102,
        Add = 103,
        Asset = 104,
        Back = 105,
        BarChart = 106,
        CSV = 107,
        Calendar = 108,
        Cart = 109,
        Check = 110,
        Clock = 111,
        Copy = 112,
        Cut = 113,
        DTSPkgs = 114,
        Database = 115,
        Delete = 116,
        Direction = 117,
        Dn = 118,
        DnDn = 119,
        Document = 120,
        Download = 121,
        Dragger = 122,
        Edit = 123,
        Excel = 124,
        ExportToExcel = 125,
        Eye = 126,
        Fault = 127,
        Favorites = 128,
        Filter = 129,
        First = 130,
        Folder = 131,
        Gear = 132,
        GoDown = 133,
        GoLeft = 134,
        GoRight = 135,
        GoUp = 136,
        Help = 137,
        Home = 138,
        Import = 139,
        Incoming = 140,
        Info = 141,
        Insert = 142,
        Job = 143,
        Key = 144,
        Last = 145,
        LfLf = 146,
        ListProps = 147,
        Log = 148,
        Mail = 149,
        Maximize = 150,
        Minimize = 151,
        Mnu = 152,
        MoveDown = 153,
        MoveLeft = 154,
        MoveRight = 155,
        MoveUp = 156,
        Narrow = 157,
        New = 158,
        NewDocument = 159,
        NewFolder = 160,
        NewIncident = 161,
        NewPrinter = 162,
        Next = 163,
        Okay = 164,
        Once = 165,
        OrderDetails = 166,
        Outgoing = 167,
        Parameters = 168,
        Pause = 169,
        PieChart = 170,
        PivotChart = 171,
        Portal = 172,
        Powerpoint = 173,
        Printer = 174,
        PrinterWarn = 175,
        Publish = 176,
        Published = 177,
        Queue = 178,
        Recurring = 179,
        Refresh = 180,
        Rename = 181,
        Restore = 182,
        Rot180 = 183,
        RotLeft = 184,
        Rotate = 185,
        RtRt = 186,
        Shopping = 187,
        SQL = 188,
        Share = 189,
        Site = 190,
        Stop = 191,
        StopPlay = 192,
        StoredProc = 193,
        Subscribe = 194,
        Table = 195,
        Text = 196,
        Theme = 197,
        Up = 198,
        UpUp = 199,
        User = 200,
        View = 201,
        Warn = 202,
        Wide = 203,
        Word = 204,
        XML = 205
    }
    /// <summary>
    /// Has the same names with the same numbers as ButtonTypeExtendedImage, so a numeric cast
    /// between the two keeps the name: (ButtonTypeIconImage)ButtonTypeExtendedImage.Excel is Excel,
    /// 124. Adding or renumbering a member in only one of the two enums breaks that match.
    /// </summary>
    public enum ButtonTypeIconImage
    {
        CheckAll = 1,
        CheckAllPgs = 2,
        CheckOn = 3,
        Help2 = 4,
        More = 5,
        Tip = 6,
        UncheckAll = 7,
        UncheckAllPgs = 8,
        Default = 100,
        Access = 101,
        Acrobat = 102,
        Add = 103,
        Asset = 104,
        Back = 105,
        BarChart = 106,
        CSV = 107,
        Calendar = 108,
        Cart = 109,
        Check = 110,
        Clock = 111,
        Copy = 112,
        Cut = 113,
        DTSPkgs = 114,
        Database = 115,
        Delete = 116,
        Direction = 117,
        Dn = 118,
        DnDn = 119,
        Document = 120,
        Download = 121,
        Dragger = 122,
        Edit = 123,
        Excel = 124,
        ExportToExcel = 125,
        Eye = 126,
        Fault = 127,
        Favorites = 128,
        Filter = 129,
        First = 130,
        Folder = 131,
        Gear = 132,
        GoDown = 133,
        GoLeft = 134,
        GoRight = 135,
        GoUp = 136,
        Help = 137,
        Home = 138,
        Import = 139,
        Incoming = 140,
        Info = 141,
        Insert = 142,
        Job = 143,
        Key = 144,
        Last = 145,
        LfLf = 146,
        ListProps = 147,
        Log = 148,
        Mail = 149,
        Maximize = 150,
        Minimize = 151,
        Mnu = 152,
        MoveDown = 153,
        MoveLeft = 154,
        MoveRight = 155,
        MoveUp = 156,
        Narrow = 157,
        New = 158,
        NewDocument = 159,
        NewFolder = 160,
        NewIncident = 161,
        NewPrinter = 162,
        Next = 163,
        Okay = 164,
        Once = 165,
        OrderDetails = 166,
        Outgoing = 167,
        Parameters = 168,
        Pause = 169,
        PieChart = 170,
        PivotChart = 171,
        Portal = 172,
        Powerpoint = 173,
        Printer = 174,
        PrinterWarn = 175,
        Publish = 176,
        Published = 177,
        Queue = 178,
        Recurring = 179,
        Refresh = 180,
        Rename = 181,
        Restore = 182,
        Rot180 = 183,
        RotLeft = 184,
        Rotate = 185,
        RtRt = 186,
        Shopping = 187,
        SQL = 188,
        Share = 189,
        Site = 190,
        Stop = 191,
        StopPlay = 192,
        StoredProc = 193,
        Subscribe = 194,
        Table = 195,
        Text = 196,
        Theme = 197,
        Up = 198,
        UpUp = 199,
        User = 200,
        View = 201,
        Warn = 202,
        Wide = 203,
        Word = 204,
        XML = 205
    }
    public enum ButtonVAlign { Top, Middle, Bottom }
    public enum ClickType { Click, JavaScript, Key }
    public enum CollapseIndicatorType { DisclosureTriangle, PlusMinus }
    public enum CollapseType { NonCollapsible, DefaultOpen, DefaultClose, ForceOpen, ForceClose }
    public enum FontWeightType { Bold, Regular }
    public enum ItemType { Error, Warning, Success, Information }
    /// <summary>
    /// None is the last member, 17, so default(LabelType) is pageTitle, not None. smallReg through
    /// tinyBold are 11 to 14 here but 0 to 3 in NoteType, so converting between the two enums must
    /// go by name, not by casting.
    /// </summary>
    public enum LabelType { pageTitle, pageTitle_nonBold, sectionHeader, sectionHeader_nonBold, sectionHeader_sub, categoryHeader, categoryHeader_nonBold, bodyReg, bodyBold, bodyGray, bodyError, smallReg, smallBold, tinyReg, tinyBold, GHeaderToolbar, BreadCrumb, None }
    public enum LanguageSourceType { Browser, Thread }
    public enum NewWindowForURLsType { On, Off, TopFrameOnly }
    public enum NoteType { smallReg, smallBold, tinyReg, tinyBold }
    public enum OpenMethodType { RollOver, Click }
    /// <summary>
    /// The first fifteen members, Auto through TabNavSubHead_PageHead, take 0 to 14. Custom1
    /// through Custom10 take 15 to 24, so CustomN equals 14 + N.
    /// </summary>
    public enum PageRegionType { Auto, PageHeader, PageLeftNav, PageBody, PageFooter, GTopNavBar, BoundBoxHeader, BoundBoxBody, LeftNavPanelHeader, LeftNavPanelBody, Tab_Body, TabNavHead_Standard, TabNavSubHead_Standard, TabNavHead_PageHead, TabNavSubHead_PageHead, Custom1, Custom2, Custom3, Custom4, Custom5, Custom6, Custom7, Custom8, Custom9, Custom10 }
    public enum RightsBehaviorType { Disable, Remove }
    public enum ScrollType { Auto, On, Off }
    public enum SkinApplicabilityType { Application, User }
    public enum SliderDragBehavior { RubberBand, Notched, Snappy, Analog }
    public enum SliderItemAlign { Left, Center, Right }
    public enum SliderTickSize { TickSizeAuto, TickSize1, TickSize2, TickSize3 }
    public enum TabNavType { Standard, PageHead }
    /// <summary>
    /// The nine positions run row by row, so the value is 3 × row + column. Rows are Top, Middle,
    /// Bottom and columns are Left, Center, Right, each counted from 0. For example, MiddleRight is
    /// 3 × 1 + 2 = 5.
    /// </summary>
    public enum TimedActionPopupPosition
    {
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }
    public enum ToolsDisplayType { Auto, On }
    public enum WaitIndicatorType { Clock, ClockFade, Gears, Bar, Vista }
    /// <summary>
    /// default(WaitMethod) is DisablePage and default(WaitType) below is Auto. These are the values
    /// of IWidgetClickable's WaitBehavior and WaitForReturnPage types when nothing else is chosen.
    /// </summary>
    public enum WaitMethod { DisablePage, DisableButton, NoDisable }
    public enum WaitType { Auto, On, Off }
    #endregion Enums
    #region Interfaces
    /// <summary>
    /// Scrollable matches IWidgetScrollable in name and type, so one public property satisfies both
    /// interfaces. Width and Height are likewise Unit-typed, like the Width and Height of
    /// WebControl.
    /// </summary>
    public interface IDynamicallyResizable
    {
        ScrollType Scrollable { get; set; }
        System.Web.UI.WebControls.Unit Width { get; set; }
        System.Web.UI.WebControls.Unit Height { get; set; }
        String onResizeStart { get; set; }
        String onResizeEnd { get; set; }
    }
    /// <summary>
    /// TranslateText obtains this through Page as ILangInfo, passes the control's raw text as the
    /// argument, and HTML-encodes whatever comes back. An implementation therefore receives
    /// unencoded text and should return unencoded text, or the output is encoded twice. It is
    /// called only for non-empty text, outside design mode, when the control's LocalizeText is set.
    /// </summary>
    public interface ILangInfo
    {
        // call this to translate a string
        string getString(string enumName);
    }
    /// <summary>
    /// Receives the control together with the rights string, so the answer can differ per control
    /// for the same string. IWidgetRightsAware exposes a RightsString of the same type.
    /// </summary>
    public interface IRightsInfo
    {
        bool rightsGranted(string RightsString, System.Web.UI.Control control);
    }
    public interface ISkinInfo
    {
        string getSkin();
    }
    public interface IWidgetBottomSpacer
    {
        System.Web.UI.WebControls.Unit BottomSpacer { get; set; }
    }
    /// <summary>
    /// Six confirm settings come in pairs, each with an _AfterValidation twin of the same type:
    /// ConfirmJavaScript, ConfirmText, ConfirmTextFormatArgs, ConfirmTextFormatArgDelimiters,
    /// LocalizeConfirmText and LocalizeConfirmTextFormatArgs. A new confirm setting that follows
    /// this pattern needs both halves.
    /// </summary>
    public interface IWidgetClickable
    {
        bool HtmlEncodeText { get; set; }
        /// <summary>
        /// Enabled also appears in IWidgetEnableByJavaScript and IWidgetRightsAware. A class
        /// implementing several of them implicitly meets all of them with one public bool Enabled,
        /// so a value set through one interface is read back through the others.
        /// </summary>
        bool Enabled { get; set; }
        ButtonAction Action { get; set; }
        String CommandName { get; set; }
        String CommandArgument { get; set; }
        String NavigateUrl { get; set; }
        String Target { get; set; }
        String JavaScript { get; set; }
        bool CausesValidation { get; set; }
        bool JavaScriptCausesValidation { get; set; }
        String ConfirmJavaScript { get; set; }
        String ConfirmJavaScript_AfterValidation { get; set; }
        String ConfirmText { get; set; }
        String ConfirmText_AfterValidation { get; set; }
        String ConfirmTextFormatArgs { get; set; }
        String ConfirmTextFormatArgs_AfterValidation { get; set; }
        String ConfirmTextFormatArgDelimiters { get; set; }
        String ConfirmTextFormatArgDelimiters_AfterValidation { get; set; }
        bool LocalizeConfirmText { get; set; }
        bool LocalizeConfirmText_AfterValidation { get; set; }
        bool LocalizeConfirmTextFormatArgs { get; set; }
        bool LocalizeConfirmTextFormatArgs_AfterValidation { get; set; }
        WaitType WaitForReturnPage { get; set; }
        WaitMethod WaitBehavior { get; set; }
        NewWindowForURLsType NewWindowForURLs { get; set; }
    }
    public interface IWidgetDeselectAllByJavaScript
    {
        String JavaScript_deselectAll();
    }
    public interface IWidgetEnableByJavaScript
    {
        bool Enabled { get; set; }
        String JavaScript_setEnabled();
        String JavaScript_setDisabled();
    }
    public interface IWidgetFocusByJavaScript
    {
        String JavaScript_setFocus();
    }
    public interface IWidgetFootNoteSpacer
    {
        System.Web.UI.WebControls.Unit FootNoteSpacer { get; set; }
    }
    public interface IWidgetHideByJavaScript
    {
        bool Hidden { get; set; }
        String JavaScript_setHide();
        String JavaScript_setShow();
    }
    /// <summary>
    /// Has the same two methods as IWidgetHideByJavaScript but no Hidden property.
    /// </summary>
    public interface IWidgetHideByJavaScriptOnly
    {
        String JavaScript_setHide();
        String JavaScript_setShow();
    }
    public interface IWidgetOpenBoxByJavaScript
    {
        String JavaScript_openBox();
        String JavaScript_closeBox();
        String JavaScript_toggleBox();
        String JavaScript_getMaximized();
    }
    public interface IWidgetReportItemSwitch
    {
        String JavaScriptFunctionNameCalledOnItemChange { get; set; }
    }
    public interface IWidgetRightsAware
    {
        String RightsString { get; set; }
        RightsBehaviorType RightsBehavior { get; set; }
        bool Enabled { get; set; }
        bool Visible { get; set; }
    }
    public interface IWidgetScrollable
    {
        ScrollType Scrollable { get; set; }
    }
    public interface IWidgetSelectByJavaScript
    {
        bool Selected { get; set; }
        String JavaScript_setClicked();
        String JavaScript_setSelected();
    }
    /// <summary>
    /// Offers two ways to set the text: the first method takes the text itself, the second the name
    /// of a JavaScript variable, both returning a string.
    /// </summary>
    public interface IWidgetTextChangeByJavaScript
    {
        String JavaScript_setText(String s);
        String JavaScript_setTextFromJavascriptVariable(String varName);
    }
    #endregion Interfaces
}
