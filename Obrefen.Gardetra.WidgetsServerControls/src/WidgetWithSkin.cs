/*
 * Base class for server widgets that share one skin system. A static constructor loads each skin's
 * settings into a shared table keyed by skin name: first XML embedded in the assembly, then skin_*
 * folders under the assets folder. Each widget picks its skin from a chain of sources (page
 * interface, cookie, per-user registry value, app setting, fixed default), accepting only names in
 * that table. From the skin it derives asset URLs and whether its page region has a dark
 * background. In OnPreRender every widget calls RegisterScripts, which adds the header scripts and
 * popup dialogue markup once per page; most app settings are read on first use and then cached in
 * static fields for the application domain.
 */
using Microsoft.Win32;
using System;
using System.Xml;
using System.Web;
using System.Web.UI;
using System.Text;
using System.Threading;
using System.Reflection;
using System.ComponentModel;
using System.Collections;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using _S = Obrefen.Gardetra.WidgetsServerControls;
namespace Obrefen.Gardetra.WidgetsServerControls {
    public abstract class WidgetWithSkin : Control {
        #region Skin Settings
            /// <summary>
            /// One skin's parsed settings, stored as the value in skinSettings. Every field is
            /// filled by skinXmlRead, so the initialisers only show what a missing setting reads
            /// as: false for the flags, 0 for the indent.
            /// </summary>
            private class skinSettingsType {
                public String SkinName = null;
                /// <summary>
                /// skinXmlRead always overwrites this: true for a skin loaded from an embedded
                /// resource, false for one loaded from an assets folder. It drives the choice
                /// between the loader URL form and plain folder paths.
                /// </summary>
                public Boolean ResourceSkin = true;
                /// <summary>
                /// A known skin whose file omits TabSetLeftIndent reads as 0 here. A skin missing
                /// from the table gets 7 from InternalSettings_TabSetLeftIndent instead.
                /// </summary>
                public Int32 TabSetLeftIndent = 0;
                /// <summary>
                /// When true for a folder skin, Internal_CustomIconImagePath serves icons from the
                /// skin's own folder rather than the shared all/ folder.
                /// </summary>
                public Boolean CustomIconsSkinSpecific = false;
                public Boolean CmdButtonSelectable_Dark = false;
                public Boolean CmdButtonOver_Dark = false;
                public Boolean BoxButtonSelectable_Dark = false;
                public Boolean BoxButtonOver_Dark = false;
                public Boolean PageHeader_Dark = false;
                public Boolean PageLeftNav_Dark = false;
                public Boolean PageBody_Dark = false;
                public Boolean PageFooter_Dark = false;
                public Boolean GTopNavBar_Dark = false;
                public Boolean BoundBoxHeader_Dark = false;
                public Boolean BoundBoxBody_Dark = false;
                public Boolean LeftNavPanelHeader_Dark = false;
                public Boolean LeftNavPanelBody_Dark = false;
                public Boolean Tab_Body_Dark = false;
                public Boolean TabNavHead_Standard_Dark = false;
                public Boolean TabNavSubHead_Standard_Dark = false;
                public Boolean TabNavHead_PageHead_Dark = false;
                public Boolean TabNavSubHead_PageHead_Dark = false;
                public Boolean Custom1_Dark = false;
                public Boolean Custom2_Dark = false;
                public Boolean Custom3_Dark = false;
                public Boolean Custom4_Dark = false;
                public Boolean Custom5_Dark = false;
                public Boolean Custom6_Dark = false;
                public Boolean Custom7_Dark = false;
                public Boolean Custom8_Dark = false;
                public Boolean Custom9_Dark = false;
                public Boolean Custom10_Dark = false;
            };
            protected static Unit varBottomSpacer = Unit.Empty;
            protected static Boolean gotBottomSpacer = false;
            protected static Unit varFootNoteSpacer = Unit.Empty;
            protected static Boolean gotFootNoteSpacer = false;
            /// <summary>
            /// Skin name to skinSettingsType, filled only by the static constructor. Hashtable keys
            /// use the default comparer, so lookups are case-sensitive: a cookie value "Blue" does
            /// not match a skin loaded as "blue".
            /// </summary>
            private static Hashtable skinSettings = null;
            /// <summary>
            /// Set by the static constructor when the uncommented behavior script exists on disk
            /// under the assets folder's all/scripts. WidgetsHeaderString then links the file on
            /// disk instead of the embedded copy.
            /// </summary>
            private static Boolean externalJavaScriptFile = false;
            /// <summary>
            /// Same as externalJavaScriptFile, for the commented variant of the behavior script.
            /// </summary>
            private static Boolean externalJavaScriptFile_commented = false;
            /// <summary>
            /// Number of entries in skinSettings after the static constructor has run.
            /// </summary>
            private static Int32 skinCount = 0;
            /// <summary>
            /// The most recent skin name Internal_Skin accepted, shared by all requests and
            /// controls in the domain. A candidate equal to it is returned without a table lookup.
            /// The fixed default name is stored here even when the table lacks it.
            /// </summary>
            private static String lastLegalSkin = null;
            /// <summary>
            /// Returns the root element of the first manifest resource whose name contains the
            /// pattern built from skinName, or null when none does. res is the assembly's full
            /// resource-name list, passed in so it is not fetched again for each skin.
            /// </summary>
            private static XmlElement OpenInternalSettingsFile(String skinName,String[] res) {
                Int32 loop;
                Assembly assembly;
                System.IO.Stream stream;
                XmlDocument xmlDoc;
                // The leading dot stops a skin named "a" from matching a resource for a skin named
                // "ba". Example: skinName "blue" matches
                // "X.Y.skin_blue.configuration.settings.xml".
                String resourceName = ".skin_" + skinName + ".configuration.settings.xml";
                for(loop = 0;loop < res.Length;loop++) {
                    if (res[loop].IndexOf(resourceName) != -1) {
                        assembly = Assembly.GetExecutingAssembly();
                        // The stream is handed straight to XmlDocument.Load. Malformed XML throws
                        // an XmlException out of this method, and so out of the static
                        // constructor.
                        stream = assembly.GetManifestResourceStream(res[loop]);
                        xmlDoc = new XmlDocument();
                        xmlDoc.Load(stream);
                        return xmlDoc.DocumentElement;
                        }
                    }
                // Reached only when no resource name matched. The static constructor passes names
                // taken from the same list, so it gets a match there.
                return null;
                }
            /// <summary>
            /// Returns the root element of dir/configuration/settings.xml, or null when either the
            /// folder or the file is absent.
            /// </summary>
            private static XmlElement OpenExternalSettingsFile(System.IO.DirectoryInfo dir) {
                System.IO.DirectoryInfo[] dirInfo;
                System.IO.FileInfo[] fileInfo;
                String filePath;
                XmlDocument xmlDoc;
                // A pattern with no wildcard matches the exact subfolder name, so dirInfo has at
                // most one entry.
                dirInfo = dir.GetDirectories("configuration");
                if (dirInfo.Length > 0) {
                    fileInfo = dirInfo[0].GetFiles("settings.xml");
                    if (fileInfo.Length > 0) {
                        filePath = fileInfo[0].FullName;
                        xmlDoc = new XmlDocument();
                        xmlDoc.Load(filePath);
                        return xmlDoc.DocumentElement;
                        }
                    }
                return null;
                }
            /// <summary>
            /// Finds the first Section element directly under root, then the first Setting child in
            /// it whose Name attribute equals Setting. Returns its Value converted to Int32, or 0
            /// when nothing matches. Element names and the Name comparison are case-sensitive.
            /// </summary>
            private static Int32 skinIntXmlRead(XmlElement root,String Section,String Setting) {
                String data;
                foreach(XmlNode node in root.ChildNodes) {
                    if (node.NodeType == XmlNodeType.Element && node.Name == Section) {
                        foreach(XmlNode item in node.ChildNodes) {
                            // Non-element children such as comments and whitespace are skipped by
                            // the NodeType test before the attributes are read.
                            if (item.NodeType == XmlNodeType.Element && item.Name == "Setting" && item.Attributes["Name"].Value == Setting) {
                                data = item.Attributes["Value"].Value.ToLower().Trim();
                                // Convert.ToInt32 throws on a non-numeric value. Inside the static
                                // constructor that surfaces as a TypeInitializationException, and
                                // the type stays unusable for the application domain.
                                return Convert.ToInt32(data);
                                }
                            }
                        }
                    }
                // A missing section or setting reads as 0, not as an error.
                return 0;
                }
            /// <summary>
            /// Same lookup as skinIntXmlRead, but the value is judged by its first character after
            /// lowercasing and trimming. "True", "yes", "1", and also "10", count as true; "false",
            /// "no" and "0" count as false.
            /// </summary>
            private static Boolean skinBoolXmlRead(XmlElement root,String Section,String Setting) {
                String data;
                foreach(XmlNode node in root.ChildNodes) {
                    if (node.NodeType == XmlNodeType.Element && node.Name == Section) {
                        foreach(XmlNode item in node.ChildNodes) {
                            if (item.NodeType == XmlNodeType.Element && item.Name == "Setting" && item.Attributes["Name"].Value == Setting) {
                                data = item.Attributes["Value"].Value.ToLower().Trim();
                                // Example: Value=" Yes " lowercases to " yes ", trims to "yes",
                                // and 'y' makes the result true.
                                return data[0] == 't' || data[0] == 'y' || data[0] == '1';
                                }
                            }
                        }
                    }
                // A setting the file leaves out reads as false, so a skin only lists the regions
                // and buttons that are dark.
                return false;
                }
            /// <summary>
            /// Reads one skin's settings file into skinSettings under the skin name, replacing an
            /// entry of the same name. Settings the file leaves out read as false, or 0 for the
            /// indent.
            /// </summary>
            private static void skinXmlRead(String skinName,XmlElement root,Boolean resourceSkin) {
                skinSettingsType settings = new skinSettingsType();
                settings.SkinName = skinName;
                settings.ResourceSkin = resourceSkin;
                // The only integer setting; every other field goes through skinBoolXmlRead.
                settings.TabSetLeftIndent = skinIntXmlRead(root,"Layout","TabSetLeftIndent");
                settings.CustomIconsSkinSpecific = skinBoolXmlRead(root,"Layout","CustomIconsSkinSpecific");
                settings.CmdButtonSelectable_Dark = skinBoolXmlRead(root,"Buttons","CmdButtonSelectable_Dark");
                settings.CmdButtonOver_Dark = skinBoolXmlRead(root,"Buttons","CmdButtonOver_Dark");
                settings.BoxButtonSelectable_Dark = skinBoolXmlRead(root,"Buttons","BoxButtonSelectable_Dark");
                settings.BoxButtonOver_Dark = skinBoolXmlRead(root,"Buttons","BoxButtonOver_Dark");
                settings.PageHeader_Dark = skinBoolXmlRead(root,"Regions","PageHeader_Dark");
                settings.PageLeftNav_Dark = skinBoolXmlRead(root,"Regions","PageLeftNav_Dark");
                settings.PageBody_Dark = skinBoolXmlRead(root,"Regions","PageBody_Dark");
                settings.PageFooter_Dark = skinBoolXmlRead(root,"Regions","PageFooter_Dark");
                settings.GTopNavBar_Dark = skinBoolXmlRead(root,"Regions","GTopNavBar_Dark");
                settings.BoundBoxHeader_Dark = skinBoolXmlRead(root,"Regions","BoundBoxHeader_Dark");
                settings.BoundBoxBody_Dark = skinBoolXmlRead(root,"Regions","BoundBoxBody_Dark");
                settings.LeftNavPanelHeader_Dark = skinBoolXmlRead(root,"Regions","LeftNavPanelHeader_Dark");
                settings.LeftNavPanelBody_Dark = skinBoolXmlRead(root,"Regions","LeftNavPanelBody_Dark");
                settings.Tab_Body_Dark = skinBoolXmlRead(root,"Regions","Tab_Body_Dark");
                settings.TabNavHead_Standard_Dark = skinBoolXmlRead(root,"Regions","TabNavHead_Standard_Dark");
                settings.TabNavSubHead_Standard_Dark = skinBoolXmlRead(root,"Regions","TabNavSubHead_Standard_Dark");
                settings.TabNavHead_PageHead_Dark = skinBoolXmlRead(root,"Regions","TabNavHead_PageHead_Dark");
                settings.TabNavSubHead_PageHead_Dark = skinBoolXmlRead(root,"Regions","TabNavSubHead_PageHead_Dark");
                settings.Custom1_Dark = skinBoolXmlRead(root,"Regions","Custom1_Dark");
                settings.Custom2_Dark = skinBoolXmlRead(root,"Regions","Custom2_Dark");
                settings.Custom3_Dark = skinBoolXmlRead(root,"Regions","Custom3_Dark");
                settings.Custom4_Dark = skinBoolXmlRead(root,"Regions","Custom4_Dark");
                settings.Custom5_Dark = skinBoolXmlRead(root,"Regions","Custom5_Dark");
                settings.Custom6_Dark = skinBoolXmlRead(root,"Regions","Custom6_Dark");
                settings.Custom7_Dark = skinBoolXmlRead(root,"Regions","Custom7_Dark");
                settings.Custom8_Dark = skinBoolXmlRead(root,"Regions","Custom8_Dark");
                settings.Custom9_Dark = skinBoolXmlRead(root,"Regions","Custom9_Dark");
                settings.Custom10_Dark = skinBoolXmlRead(root,"Regions","Custom10_Dark");
                // Indexer assignment adds a new key or overwrites an existing one, which is how a
                // folder skin replaces an embedded skin of the same name.
                skinSettings[skinName] = settings;
                }
            /// <summary>
            /// Fills skinSettings once per application domain, before any widget can read it: first
            /// the skins embedded in this assembly (loader form), as SkinSelector lists them, then
            /// the skin_* folders of the assets folder that hold configuration/settings.xml (folder
            /// form), so a folder skin replaces an embedded one of the same name. The assets folder
            /// is the AssetPath app setting, or "assets/", under the application's physical path;
            /// outside a web application only the embedded skins are read. A behavior file in the
            /// assets folder's all/scripts sets the matching externalJavaScriptFile flag.
            /// </summary>
            static WidgetWithSkin() {
                Int32 loop,start;
                String str,skinName,appPath;
                XmlElement root;
                // Built here rather than in the field initialiser, so the table exists before any
                // skinXmlRead call below stores into it.
                skinSettings = new Hashtable();
                String[] res = Assembly.GetExecutingAssembly().GetManifestResourceNames();
                for(loop = 0;loop < res.Length;loop++) {
                    // Only resource names that contain ".skin_" and end with the settings file
                    // suffix count as skins. Other embedded resources (images, scripts,
                    // stylesheets) are passed over.
                    if (res[loop].IndexOf(".skin_") != -1 && res[loop].EndsWith(".configuration.settings.xml")) {
                        // start points at the first character after ".skin_".
                        start = res[loop].IndexOf(".skin_") + ".skin_".Length;
                        // The skin name runs up to the next dot. Example:
                        // "X.Y.skin_blue.configuration.settings.xml" gives start just after
                        // "skin_" and the name "blue". An embedded skin name therefore cannot
                        // contain a dot.
                        skinName = res[loop].Substring(start,res[loop].IndexOf(".",start) - start);
                        root = OpenInternalSettingsFile(skinName,res);
                        // These are loaded before the folder skins, so a folder of the same name
                        // overwrites the embedded entry.
                        if (root != null) skinXmlRead(skinName,root,true);
                        }
                    }
                // HttpRuntime.AppDomainAppPath is null when the type is loaded outside a hosted
                // web application; the whole folder scan is then skipped.
                appPath = HttpRuntime.AppDomainAppPath;
                if (appPath != null) {
                    // An empty or missing app setting falls back to the default asset path.
                    // Path.Combine joins it to the physical application path whether or not it
                    // ends in a separator.
                    str = _S.StringUtils.WebConfigAppSettings(GlobalConstants.configurationFileAssetPathKey);
                    if (str == null || str.Length == 0) str = GlobalConstants.defaultAssetPath;
                    System.IO.DirectoryInfo assets = new System.IO.DirectoryInfo(System.IO.Path.Combine(appPath,str));
                    if (assets.Exists) {
                        // Only subfolders matching skin_* are examined, and one without
                        // configuration/settings.xml is silently ignored.
                        foreach(System.IO.DirectoryInfo dir in assets.GetDirectories("skin_*")) {
                            root = OpenExternalSettingsFile(dir);
                            // Substring(5) drops the five characters of "skin_": folder
                            // "skin_blue" becomes skin "blue". false marks it as a folder skin.
                            if (root != null) skinXmlRead(dir.Name.Substring(5),root,false);
                            }
                        // Each flag is true only if its own file exists, and both are checked only
                        // when the assets folder exists. Otherwise both stay false and the header
                        // links the embedded scripts.
                        externalJavaScriptFile = System.IO.File.Exists(System.IO.Path.Combine(assets.FullName,"all/scripts/gardetra_ui_behavior.js"));
                        externalJavaScriptFile_commented = System.IO.File.Exists(System.IO.Path.Combine(assets.FullName,"all/scripts/gardetra_ui_behavior_commented.js"));
                        }
                    }
                // Taken after both passes, so a folder skin that replaced an embedded one is
                // counted once.
                skinCount = skinSettings.Count;
                }
        #endregion
        #region Commented JavaScript Switching Control
            /// <summary>
            /// The fields in each region below follow one pattern: a got flag marks that the app
            /// setting has been read. After that the cached var value is returned for the rest of
            /// the application domain, and later config changes are not seen.
            /// </summary>
            private static Boolean varInternal_UseCommentedJSFile = false;
            private static Boolean gotInternal_UseCommentedJSFile = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            private static Boolean Static_UseCommentedJSFile {
                get {
                    String str;
                    // Short-circuits every call after the first. The config is read at most once
                    // per domain, apart from concurrent first calls that all compute the same
                    // value.
                    if (gotInternal_UseCommentedJSFile) return varInternal_UseCommentedJSFile;
                    str = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.UseCommentedJSFile");
                    if (str != null && str.Length != 0) {
                        if (str.ToLower() == "true" || str.ToLower() == "yes") varInternal_UseCommentedJSFile = true;
                        else                                                   varInternal_UseCommentedJSFile = false;
                        }
                    gotInternal_UseCommentedJSFile = true;
                    return varInternal_UseCommentedJSFile;
                    }
                }
        #endregion
        #region Page Wait Indicator
            private static Int32 varPageWaitSecs = 0;
            private static Boolean gotPageWaitSecs = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            private static Int32 Static_PageWaitSecs {
                get {
                    String str;
                    if (gotPageWaitSecs) return varPageWaitSecs;
                    str = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.PageWaitSecs");
                    // A non-numeric value makes Convert.ToInt32 throw here, before the got flag is
                    // set, so every later call tries again and throws again.
                    if (str != null && str.Length != 0) varPageWaitSecs = Convert.ToInt32(str);
                    else                                varPageWaitSecs = 5;
                    gotPageWaitSecs = true;
                    // Example: "-3" parses to -3 and is replaced by 5; "0" stays 0.
                    if (varPageWaitSecs < 0) varPageWaitSecs = 5;
                    return varPageWaitSecs;
                    }
                }
        #endregion
        #region Page Excess Delay Indicator
            private static Int32 varExcessDelaySecs = 0;
            private static Boolean gotExcessDelaySecs = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            private static Int32 Static_ExcessDelaySecs {
                get {
                    String str;
                    if (gotExcessDelaySecs) return varExcessDelaySecs;
                    str = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.ExcessDelaySecs");
                    if (str != null && str.Length != 0) varExcessDelaySecs = Convert.ToInt32(str);
                    else                                varExcessDelaySecs = 10;
                    gotExcessDelaySecs = true;
                    // The negative check runs after the got flag is set. It still completes before
                    // the value is returned, so callers never see a negative number.
                    if (varExcessDelaySecs < 0) varExcessDelaySecs = 10;
                    return varExcessDelaySecs;
                    }
                }
        #endregion
        #region Language Support
        #region Text For Go
            private static String varTextForGo = null;
            private static Boolean gotTextForGo = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public static String Static_TextForGo {
                get {
                    if (gotTextForGo) return varTextForGo;
                    varTextForGo = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextForGo");
                    if (varTextForGo == null || varTextForGo.Length == 0) varTextForGo = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextforGo");
                    // Reached when both spellings are missing or empty.
                    if (varTextForGo == null || varTextForGo.Length == 0) varTextForGo = "Go";
                    gotTextForGo = true;
                    return varTextForGo;
                    }
                }
        #endregion
        #region Text For Please Wait
            private static String varTextForPleaseWait = null;
            private static Boolean gotTextForPleaseWait = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public static String Static_TextForPleaseWait {
                get {
                    if (gotTextForPleaseWait) return varTextForPleaseWait;
                    varTextForPleaseWait = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextForPleaseWait");
                    if (varTextForPleaseWait == null || varTextForPleaseWait.Length == 0) varTextForPleaseWait = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextforPleaseWait");
                    if (varTextForPleaseWait == null || varTextForPleaseWait.Length == 0) varTextForPleaseWait = "Please Wait";
                    gotTextForPleaseWait = true;
                    return varTextForPleaseWait;
                    }
                }
        #endregion
        #region Text For Of
            private static String varTextForOf = null;
            private static Boolean gotTextForOf = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public static String Static_TextForOf {
                get {
                    if (gotTextForOf) return varTextForOf;
                    varTextForOf = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextForOf");
                    if (varTextForOf == null || varTextForOf.Length == 0) varTextForOf = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextforOf");
                    if (varTextForOf == null || varTextForOf.Length == 0) varTextForOf = "of";
                    gotTextForOf = true;
                    return varTextForOf;
                    }
                }
        #endregion
        #region Text For Character Search Tip
            private static String varTextForCharSearchTip = null;
            private static Boolean gotTextForCharSearchTip = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public static String Static_TextForCharSearchTip {
                get {
                    if (gotTextForCharSearchTip) return varTextForCharSearchTip;
                    varTextForCharSearchTip = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextForCharSearchTip");
                    if (varTextForCharSearchTip == null || varTextForCharSearchTip.Length == 0) varTextForCharSearchTip = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextforCharSearchTip");
                    if (varTextForCharSearchTip == null || varTextForCharSearchTip.Length == 0) varTextForCharSearchTip = "To search across pages, type the first character of the requested item.";
                    gotTextForCharSearchTip = true;
                    return varTextForCharSearchTip;
                    }
                }
        #endregion
        #region Text For Open
            private static String varTextForOpen = null;
            private static Boolean gotTextForOpen = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            private static String Static_TextForOpen {
                get {
                    if (gotTextForOpen) return varTextForOpen;
                    varTextForOpen = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextForOpen");
                    if (varTextForOpen == null || varTextForOpen.Length == 0) varTextForOpen = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextforOpen");
                    if (varTextForOpen == null || varTextForOpen.Length == 0) varTextForOpen = "Open";
                    gotTextForOpen = true;
                    return varTextForOpen;
                    }
                }
        #endregion
        #region Text For Open In New Window
            private static String varTextForOpenInNewWindow = null;
            private static Boolean gotTextForOpenInNewWindow = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            private static String Static_TextForOpenInNewWindow {
                get {
                    if (gotTextForOpenInNewWindow) return varTextForOpenInNewWindow;
                    varTextForOpenInNewWindow = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextForOpenInNewWindow");
                    if (varTextForOpenInNewWindow == null || varTextForOpenInNewWindow.Length == 0) varTextForOpenInNewWindow = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextforOpenInNewWindow");
                    if (varTextForOpenInNewWindow == null || varTextForOpenInNewWindow.Length == 0) varTextForOpenInNewWindow = "Open in New Window";
                    gotTextForOpenInNewWindow = true;
                    return varTextForOpenInNewWindow;
                    }
                }
        #endregion
        #region Text For Stop Instructions
            private static String varTextForStopInstructions = null;
            private static Boolean gotTextForStopInstructions = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            private static String Static_TextForStopInstructions {
                get {
                    if (gotTextForStopInstructions) return varTextForStopInstructions;
                    varTextForStopInstructions = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextForStopInstructions");
                    if (varTextForStopInstructions == null || varTextForStopInstructions.Length == 0) varTextForStopInstructions = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextforStopInstructions");
                    // The default already holds an HTML entity and a br tag, so it is written as
                    // markup inside the dialogue cell.
                    if (varTextForStopInstructions == null || varTextForStopInstructions.Length == 0) varTextForStopInstructions = "To cancel the request, press the browser &#039;Stop&#039; button.<br/>(Twice may be necessary)";
                    gotTextForStopInstructions = true;
                    return varTextForStopInstructions;
                    }
                }
        #endregion
        #region Text For Excessive Delay
            private static String varTextForExcessiveDelay = null;
            private static Boolean gotTextForExcessiveDelay = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            private static String Static_TextForExcessiveDelay {
                get {
                    if (gotTextForExcessiveDelay) return varTextForExcessiveDelay;
                    varTextForExcessiveDelay = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextForExcessiveDelay");
                    if (varTextForExcessiveDelay == null || varTextForExcessiveDelay.Length == 0) varTextForExcessiveDelay = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextforExcessiveDelay");
                    if (varTextForExcessiveDelay == null || varTextForExcessiveDelay.Length == 0) varTextForExcessiveDelay = "There seems to be an excessive delay on the client running the browser.<br/><br/>Consult the release documentation for potential remedies to this problem.";
                    gotTextForExcessiveDelay = true;
                    return varTextForExcessiveDelay;
                    }
                }
        #endregion
        #region Text For Hide Dialogue
            private static String varTextForHideDialogue = null;
            private static Boolean gotTextForHideDialogue = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            private static String Static_TextForHideDialogue {
                get {
                    if (gotTextForHideDialogue) return varTextForHideDialogue;
                    varTextForHideDialogue = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextForHideDialogue");
                    if (varTextForHideDialogue == null || varTextForHideDialogue.Length == 0) varTextForHideDialogue = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextforHideDialogue");
                    if (varTextForHideDialogue == null || varTextForHideDialogue.Length == 0) varTextForHideDialogue = "Hide this dialogue in future.";
                    gotTextForHideDialogue = true;
                    return varTextForHideDialogue;
                    }
                }
        #endregion
        #region Text For Close Dialogue
            private static String varTextForCloseDialogue = null;
            private static Boolean gotTextForCloseDialogue = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            private static String Static_TextForCloseDialogue {
                get {
                    if (gotTextForCloseDialogue) return varTextForCloseDialogue;
                    varTextForCloseDialogue = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextForCloseDialogue");
                    if (varTextForCloseDialogue == null || varTextForCloseDialogue.Length == 0) varTextForCloseDialogue = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextforCloseDialogue");
                    if (varTextForCloseDialogue == null || varTextForCloseDialogue.Length == 0) varTextForCloseDialogue = "Close";
                    gotTextForCloseDialogue = true;
                    return varTextForCloseDialogue;
                    }
                }
        #endregion
        #region Text For Cache Warning
            private static String varTextForCacheWarning = null;
            private static Boolean gotTextForCacheWarning = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            private static String Static_TextForCacheWarning {
                get {
                    if (gotTextForCacheWarning) return varTextForCacheWarning;
                    varTextForCacheWarning = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextForCacheWarning");
                    if (varTextForCacheWarning == null || varTextForCacheWarning.Length == 0) varTextForCacheWarning = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextforCacheWarning");
                    if (varTextForCacheWarning == null || varTextForCacheWarning.Length == 0) varTextForCacheWarning = "Cached Version Warning";
                    gotTextForCacheWarning = true;
                    return varTextForCacheWarning;
                    }
                }
        #endregion
        #region Text For Widgets Version
            private static String varTextForWidgetsJavaScriptVer = null;
            private static Boolean gotTextForWidgetsJavaScriptVer = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            private static String Static_TextForWidgetsJavaScriptVer {
                get {
                    if (gotTextForWidgetsJavaScriptVer) return varTextForWidgetsJavaScriptVer;
                    varTextForWidgetsJavaScriptVer = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextForWidgetsJavaScriptVer");
                    if (varTextForWidgetsJavaScriptVer == null || varTextForWidgetsJavaScriptVer.Length == 0) varTextForWidgetsJavaScriptVer = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextforWidgetsJavaScriptVer");
                    if (varTextForWidgetsJavaScriptVer == null || varTextForWidgetsJavaScriptVer.Length == 0) varTextForWidgetsJavaScriptVer = "Widgets JavaScript File Version";
                    gotTextForWidgetsJavaScriptVer = true;
                    return varTextForWidgetsJavaScriptVer;
                    }
                }
        #endregion
        #region Text For Widgets Version
            private static String varTextForWidgetsAssemblyVer = null;
            private static Boolean gotTextForWidgetsAssemblyVer = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            private static String Static_TextForWidgetsAssemblyVer {
                get {
                    if (gotTextForWidgetsAssemblyVer) return varTextForWidgetsAssemblyVer;
                    varTextForWidgetsAssemblyVer = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextForWidgetsAssemblyVer");
                    if (varTextForWidgetsAssemblyVer == null || varTextForWidgetsAssemblyVer.Length == 0) varTextForWidgetsAssemblyVer = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextforWidgetsAssemblyVer");
                    if (varTextForWidgetsAssemblyVer == null || varTextForWidgetsAssemblyVer.Length == 0) varTextForWidgetsAssemblyVer = "Widgets .Net Assembly Version";
                    gotTextForWidgetsAssemblyVer = true;
                    return varTextForWidgetsAssemblyVer;
                    }
                }
        #endregion
        #region Text For Cache Remedy
            private static String varTextForCacheRemedy = null;
            private static Boolean gotTextForCacheRemedy = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            private static String Static_TextForCacheRemedy {
                get {
                    if (gotTextForCacheRemedy) return varTextForCacheRemedy;
                    varTextForCacheRemedy = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextForCacheRemedy");
                    if (varTextForCacheRemedy == null || varTextForCacheRemedy.Length == 0) varTextForCacheRemedy = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.TextforCacheRemedy");
                    // "\\n" in this C# literal yields a backslash followed by n. Once inside the
                    // quoted JavaScript string in the header, the browser reads that pair as a
                    // newline escape.
                    if (varTextForCacheRemedy == null || varTextForCacheRemedy.Length == 0) varTextForCacheRemedy = "Possible Solutions\\n1) Try Browser Refresh.\\n2) Using the Tools menu, clear the Browser Cache.\\n\\n(Closing the browser will not clear the cache)";
                    gotTextForCacheRemedy = true;
                    return varTextForCacheRemedy;
                    }
                }
        #endregion
        #endregion
        #region Script Calls
        #region Internal_GlobalJavaScriptFunctionNameCalledOnItemChange
            private static String varInternal_GlobalJavaScriptFunctionNameCalledOnItemChange = null;
            private static Boolean gotInternal_GlobalJavaScriptFunctionNameCalledOnItemChange = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public static String Internal_GlobalJavaScriptFunctionNameCalledOnItemChange {
                get {
                    if (gotInternal_GlobalJavaScriptFunctionNameCalledOnItemChange) return varInternal_GlobalJavaScriptFunctionNameCalledOnItemChange;
                    varInternal_GlobalJavaScriptFunctionNameCalledOnItemChange = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.JavaScriptFunctionNameCalledOnItemChange");
                    if (varInternal_GlobalJavaScriptFunctionNameCalledOnItemChange == null || varInternal_GlobalJavaScriptFunctionNameCalledOnItemChange.Length == 0) varInternal_GlobalJavaScriptFunctionNameCalledOnItemChange = "";
                    gotInternal_GlobalJavaScriptFunctionNameCalledOnItemChange = true;
                    return varInternal_GlobalJavaScriptFunctionNameCalledOnItemChange;
                    }
                }
        #endregion
        #region Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange
            private static String varInternal_GlobalJavaScriptFunctionNameCalledOnSubItemChange = null;
            private static Boolean gotInternal_GlobalJavaScriptFunctionNameCalledOnSubItemChange = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public static String Internal_GlobalJavaScriptFunctionNameCalledOnSubItemChange {
                get {
                    if (gotInternal_GlobalJavaScriptFunctionNameCalledOnSubItemChange) return varInternal_GlobalJavaScriptFunctionNameCalledOnSubItemChange;
                    varInternal_GlobalJavaScriptFunctionNameCalledOnSubItemChange = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.JavaScriptFunctionNameCalledOnSubItemChange");
                    if (varInternal_GlobalJavaScriptFunctionNameCalledOnSubItemChange == null || varInternal_GlobalJavaScriptFunctionNameCalledOnSubItemChange.Length == 0) varInternal_GlobalJavaScriptFunctionNameCalledOnSubItemChange = "";
                    gotInternal_GlobalJavaScriptFunctionNameCalledOnSubItemChange = true;
                    return varInternal_GlobalJavaScriptFunctionNameCalledOnSubItemChange;
                    }
                }
        #endregion
        #endregion
        #region Widgets Header String
            /// <summary>
            /// Builds the markup placed once per page by RegisterScripts. In order: a version
            /// comment; a script block declaring global variables for the version, image paths,
            /// postback state and cache-warning texts; the skin stylesheet and colour-scheme
            /// script; the behavior script; a check that the behavior script loaded; and, for IE,
            /// the HTC behavior hookup. All paths come from the static path helpers, so they
            /// reflect ctl's request and skin.
            /// </summary>
            private static String WidgetsHeaderString(Control ctl) {
                StringBuilder hd = new StringBuilder();
                Assembly[] asm = Thread.GetDomain().GetAssemblies();
                Assembly asmWidgets = null;
                Int32 i,c;
                c = asm.Length;
                // Scans every assembly loaded in the domain and keeps the last one whose simple
                // name compares equal, case-sensitively, to "WidgetsServerControls".
                for(i = 0;i < c;i++) if (String.Compare(asm[i].GetName().Name,"WidgetsServerControls") == 0) asmWidgets = asm[i];
                // The version is read from that assembly, so the header cannot be built under any
                // other assembly name.
                if (asmWidgets == null) throw new ApplicationException("Assembly name must be WidgetsServerControls.");
                hd.Append("\r\n<!-- Web Widgets ");
                // The [0] index requires the assembly to carry an AssemblyFileVersionAttribute.
                hd.Append(((AssemblyFileVersionAttribute)asmWidgets.GetCustomAttributes(typeof(AssemblyFileVersionAttribute),true)[0]).Version);
                hd.Append(" : Copyright(c) 2003");
                hd.Append("-");
                // The year range in the comment ends at the server's current year at render time.
                hd.Append(DateTime.Now.Year);
                hd.Append(" Obrefen Corporation. All rights reserved. -->\r\n");
                hd.Append("<!-- ====================================================================================== -->\r\n");
                hd.Append("\r\n<script type=\"text/javascript\">\r\n\r\n");
                hd.Append("\tvar WidgetsVersionNo=\"");
                hd.Append(((AssemblyFileVersionAttribute)asmWidgets.GetCustomAttributes(typeof(AssemblyFileVersionAttribute),true)[0]).Version);
                hd.Append("\";\r\n");
                // IPath is the skin image path and SPath the shared image path, both in loader or
                // folder form as the skin requires.
                hd.Append("\tvar IPath=\"");
                hd.Append(Static_ImagePath(ctl));
                hd.Append("\";\r\n");
                hd.Append("\tvar SPath=\"");
                hd.Append(Static_CommonImagePath(ctl));
                hd.Append("\";\r\n");
                hd.Append("\tvar WidgetsIsPostBack=");
                // Guards against a null Page, although RegisterScripts only calls this when Page
                // is set.
                hd.Append((ctl.Page != null && ctl.Page.IsPostBack) ? "true" : "false");
                hd.Append(";\r\n");
                hd.Append("\tvar TextForCacheWarning=\"");
                // Each text is appended between double quotes of a JavaScript string literal. The
                // last argument is the fallback AppendVariableText uses when a translation
                // contains its marker.
                AppendVariableText(ctl,hd,Static_TextForCacheWarning,"Cached Version Warning");
                hd.Append("\";\r\n");
                hd.Append("\tvar TextForWidgetsJavaScriptVer=\"");
                AppendVariableText(ctl,hd,Static_TextForWidgetsJavaScriptVer,"Widgets JavaScript File Version");
                hd.Append("\";\r\n");
                hd.Append("\tvar TextForWidgetsAssemblyVer=\"");
                AppendVariableText(ctl,hd,Static_TextForWidgetsAssemblyVer,"Widgets .Net Assembly Version");
                hd.Append("\";\r\n");
                hd.Append("\tvar TextForCacheRemedy=\"");
                // The verbatim @"..." literal keeps \n as two characters, matching the default
                // stored in Static_TextForCacheRemedy.
                AppendVariableText(ctl,hd,Static_TextForCacheRemedy,@"Possible Solutions\n1) Try Browser Refresh.\n2) Using the Tools menu, clear the Browser Cache.\n\n(Closing the browser will not clear the cache)");
                hd.Append("\";\r\n");
                hd.Append("\r\n</script>\r\n");
                hd.Append("\r\n<link type=\"text/css\" rel=\"stylesheet\" href=\"");
                // Stylesheet and colour-scheme script come from the skin's own path, so each skin
                // supplies its own copies.
                hd.Append(Static_StylePath(ctl));
                hd.Append("gardetra_style.css\"/>");
                hd.Append("\r\n<script type=\"text/javascript\" src=\"");
                hd.Append(Static_ScriptPath(ctl));
                hd.Append("gardetra_ui_color_scheme.js\"></script>");
                // Decision on the four combinations of files found on disk by the static
                // constructor. Both present: commented file if UseCommentedJSFile is set, else
                // plain. Only commented present: commented. Only plain present: plain. Neither
                // present: the embedded copy, commented or plain by the setting.
                if (externalJavaScriptFile || externalJavaScriptFile_commented) {
                    // When externalJavaScriptFile is false the commented file must be the one on
                    // disk, so it is chosen whatever the setting says.
                    if ((Static_UseCommentedJSFile && externalJavaScriptFile_commented) || externalJavaScriptFile == false) {
                        hd.Append("\r\n<script type=\"text/javascript\" src=\"");
                        // false selects the folder form all/scripts/ under the asset path, where
                        // the static constructor found the files.
                        hd.Append(Static_CommonScriptPath(ctl,false));
                        hd.Append("gardetra_ui_behavior_commented.js\"></script>");
                        }
                    else {
                        hd.Append("\r\n<script type=\"text/javascript\" src=\"");
                        hd.Append(Static_CommonScriptPath(ctl,false));
                        hd.Append("gardetra_ui_behavior.js\"></script>");
                        }
                    }
                else if (Static_UseCommentedJSFile) {
                    hd.Append("\r\n<script type=\"text/javascript\" src=\"");
                    hd.Append(Static_CommonScriptPath(ctl,true));
                    hd.Append("gardetra_ui_behavior_commented.js\"></script>");
                    }
                else {
                    hd.Append("\r\n<script type=\"text/javascript\" src=\"");
                    hd.Append(Static_CommonScriptPath(ctl,true));
                    hd.Append("gardetra_ui_behavior.js\"></script>");
                    }
                // Shows a browser alert when the behavior script did not define
                // WidgetsJsFile.version. This runs after all the script tags above, so a missing
                // or failed file is reported on page load.
                hd.Append("\r\n<script type=\"text/javascript\">if ((typeof WidgetsJsFile.version==\"undefined\")||(WidgetsJsFile.version==null))alert('The widgets JavaScript file is missing.');</script>");
                #region IE Behaviors
                    // Only for requests whose browser capability name is exactly "IE", and only
                    // when ExpandHtcBehaviors is off. ctl.Page is dereferenced here without a null
                    // test.
                    if (Internal_ExpandHtcBehaviors == false && ctl.Page.Request.Browser.Browser == "IE") {
                        // With ExpandRendering on, a style block binds each button and box class
                        // to its .htc file by URL. Otherwise only the script path is passed to the
                        // client-side Render.Htc call.
                        if (Internal_ExpandRendering) {
                            hd.Append("\r\n<style type=\"text/css\">\r\n\r\n");
                            hd.Append("\t.BehaveSysButtonMouse   { behavior: url(");
                            hd.Append(Static_CommonScriptPath(ctl,true));
                            hd.Append("BehaveSysButtonMouse.htc); }\r\n");
                            hd.Append("\t.BehaveSysButtonKey     { behavior: url(");
                            hd.Append(Static_CommonScriptPath(ctl,true));
                            hd.Append("BehaveSysButtonKey.htc); }\r\n\r\n");
                            hd.Append("\t.BehaveCmdButtonMouse   { behavior: url(");
                            hd.Append(Static_CommonScriptPath(ctl,true));
                            hd.Append("BehaveCmdButtonMouse.htc); }\r\n");
                            hd.Append("\t.BehaveCmdButtonKey     { behavior: url(");
                            hd.Append(Static_CommonScriptPath(ctl,true));
                            hd.Append("BehaveCmdButtonKey.htc); }\r\n\r\n");
                            hd.Append("\t.BehaveIconButtonMouse  { behavior: url(");
                            hd.Append(Static_CommonScriptPath(ctl,true));
                            hd.Append("BehaveIconButtonMouse.htc); }\r\n");
                            hd.Append("\t.BehaveIconButtonKey    { behavior: url(");
                            hd.Append(Static_CommonScriptPath(ctl,true));
                            hd.Append("BehaveIconButtonKey.htc); }\r\n\r\n");
                            hd.Append("\t.BehaveExtButtonMouse   { behavior: url(");
                            hd.Append(Static_CommonScriptPath(ctl,true));
                            hd.Append("BehaveExtButtonMouse.htc); }\r\n");
                            hd.Append("\t.BehaveExtButtonKey     { behavior: url(");
                            hd.Append(Static_CommonScriptPath(ctl,true));
                            hd.Append("BehaveExtButtonKey.htc); }\r\n\r\n");
                            hd.Append("\t.BehaveBoxButtonMouse   { behavior: url(");
                            hd.Append(Static_CommonScriptPath(ctl,true));
                            hd.Append("BehaveBoxButtonMouse.htc); }\r\n");
                            hd.Append("\t.BehaveBoxButtonKey     { behavior: url(");
                            hd.Append(Static_CommonScriptPath(ctl,true));
                            hd.Append("BehaveBoxButtonKey.htc); }\r\n\r\n");
                            hd.Append("\t.BehaveLinkButtonMouse  { behavior: url(");
                            hd.Append(Static_CommonScriptPath(ctl,true));
                            hd.Append("BehaveLinkButtonMouse.htc); }\r\n");
                            hd.Append("\t.BehaveLinkButtonKey    { behavior: url(");
                            hd.Append(Static_CommonScriptPath(ctl,true));
                            hd.Append("BehaveLinkButtonKey.htc); }\r\n\r\n");
                            hd.Append("\t.BehaveBoundBox         { behavior: url(");
                            hd.Append(Static_CommonScriptPath(ctl,true));
                            hd.Append("BehaveBoundBox.htc); }\r\n");
                            hd.Append("\t.BehaveBoundBoxTip      { behavior: url(");
                            hd.Append(Static_CommonScriptPath(ctl,true));
                            hd.Append("BehaveBoundBoxTip.htc); }\r\n\r\n");
                            hd.Append("</style>\r\n");
                            }
                        else {
                            hd.Append("\r\n<script type=\"text/javascript\">Render.Htc('");
                            hd.Append(Static_CommonScriptPath(ctl,true));
                            hd.Append("')</script>");
                            }
                        }
                #endregion
                // Returned uncompressed; RegisterScripts passes it through
                // CompressionWriter.CompressString before registering.
                return hd.ToString();
                }
        #endregion
        #region Popup Dialogues String
            /// <summary>
            /// Builds the hidden popup markup registered once per page as a startup script: the
            /// page_busy wait dialogue, the page_excess delay dialogue, and two context menus. The
            /// element ids are fixed, so the markup must appear only once per page, which the
            /// registration key ensures. Each dialogue is skipped when its seconds setting is 0.
            /// </summary>
            private static String PopupDialoguesString(Control ctl) {
                StringBuilder di = new StringBuilder();
                #region Please Wait Display Control
                // Static_PageWaitSecs is never negative, so only a configured 0 leaves out the
                // dialogue and its waitDelay assignment.
                if (Static_PageWaitSecs > 0) {
                    if (HtmlComments) di.Append("\r\n\r\n<!-- Page Wait Start -->\r\n<!-- =============== -->\r\n");
                    // Starts hidden at the top-left corner. The z-index of 122 puts it above the
                    // page_excess dialogue at 121.
                    di.Append("\r\n<div id=\"page_busy\" class=\"PopupDialogue\" style=\"position:absolute; left:0; top:0; z-index:122; display:none;");
                    // The shadow filter is added only for the "IE" browser name. Other browsers
                    // get the same div without it.
                    if (ctl.Page.Request.Browser.Browser == "IE") di.Append("filter:progid:DXImageTransform.Microsoft.Shadow(color=black,direction=135,strength=2);");
                    di.Append("\">\r\n");
                    di.Append("\t<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r\n");
                    di.Append("\t<tr><td class=\"pageTitle\">");
                    AppendVariableText(ctl,di,Static_TextForPleaseWait,"Please Wait");
                    di.Append("</td></tr>\r\n");
                    di.Append("\t<tr><td><img alt=\"\" src=\"" + Static_CommonImagePath(ctl) + "spacer.gif\" width=\"10px\" height=\"10px\"/></td></tr>");
                    // ctl must be a WidgetWithSkin or this cast throws. A WaitIndicatorType value
                    // not listed below adds no image row at all.
                    switch(((WidgetWithSkin)ctl).Internal_DefaultBusyType) {
                        // Each case writes the visible image with id page_busy_g, followed by a
                        // second hidden img of the same file.
                        case WaitIndicatorType.Vista:    di.Append("\r\n\t<tr><td><img alt=\"\" id=\"page_busy_g\" src=\"" + Static_ImagePath(ctl) +
                                                                     "BusyVista32.gif\" width=\"32px\" height=\"32px\"/><img alt=\"\" src=\"" + Static_ImagePath(ctl) +
                                                                     "BusyVista32.gif\" style=\"display:none;\"/></td></tr>"); break;
                        case WaitIndicatorType.Clock:    di.Append("\r\n\t<tr><td><img alt=\"\" id=\"page_busy_g\" src=\"" + Static_ImagePath(ctl) +
                                                                     "BusyClock32.gif\" width=\"32px\" height=\"32px\"/><img alt=\"\" src=\"" + Static_ImagePath(ctl) +
                                                                     "BusyClock32.gif\" style=\"display:none;\"/></td></tr>"); break;
                        case WaitIndicatorType.ClockFade:di.Append("\r\n\t<tr><td><img alt=\"\" id=\"page_busy_g\" src=\"" + Static_ImagePath(ctl) +
                                                                     "BusyClockFade32.gif\" width=\"32px\" height=\"32px\"/><img alt=\"\" src=\"" + Static_ImagePath(ctl) +
                                                                     "BusyClockFade32.gif\" style=\"display:none;\"/></td></tr>"); break;
                        case WaitIndicatorType.Gears:    di.Append("\r\n\t<tr><td><img alt=\"\" id=\"page_busy_g\" src=\"" + Static_ImagePath(ctl) +
                                                                     "BusyIndicator_58x32.gif\" width=\"58px\" height=\"32px\"/><img alt=\"\" src=\"" + Static_ImagePath(ctl) +
                                                                     "BusyIndicator_58x32.gif\" style=\"display:none;\"/></td></tr>"); break;
                        case WaitIndicatorType.Bar:      di.Append("\r\n\t<tr><td><img alt=\"\" id=\"page_busy_g\" src=\"" + Static_ImagePath(ctl) +
                                                                     "ActivityIndicator_200.gif\" width=\"200px\" height=\"18px\"/><img alt=\"\" src=\"" + Static_ImagePath(ctl) +
                                                                     "ActivityIndicator_200.gif\" style=\"display:none;\"/></td></tr>"); break;
                        }
                    di.Append("\r\n\t<tr><td><img alt=\"\" src=\"" + Static_CommonImagePath(ctl) + "spacer.gif\" width=\"10px\" height=\"10px\"/></td></tr>\r\n");
                    di.Append("\t<tr><td class=\"bodyReg\">");
                    AppendVariableText(ctl,di,Static_TextForStopInstructions,"To cancel the request, press the browser &#039;Stop&#039; button.<br/>(Twice may be necessary)");
                    di.Append("</td></tr>\r\n");
                    di.Append("\t</table>\r\n");
                    di.Append("</div>\r\n");
                    di.Append("<script type=\"text/javascript\">\r\n");
                    // Hands the configured seconds to the client-side WaitForPage object, which
                    // the behavior script must define.
                    di.Append("\tWaitForPage.waitDelay = " + Static_PageWaitSecs + ";\r\n");
                    di.Append("</script>\r\n");
                    if (HtmlComments) di.Append("\r\n<!-- Page Wait End -->\r\n<!-- ============= -->\r\n");
                    }
                #endregion
                #region Excessive Wait Display Control
                // Static_ExcessDelaySecs is never negative, so only a configured 0 removes this
                // dialogue.
                if (Static_ExcessDelaySecs > 0) {
                    if (HtmlComments) di.Append("\r\n\r\n<!-- Excessive Wait Start -->\r\n<!-- ==================== -->\r\n");
                    // Same hidden, absolutely positioned pattern as page_busy, one layer lower.
                    di.Append("\r\n<div id=\"page_excess\" class=\"PopupDialogue\" style=\"position:absolute; left:0; top:0; z-index:121; display:none;");
                    if (ctl.Page.Request.Browser.Browser == "IE") di.Append("filter:progid:DXImageTransform.Microsoft.Shadow(color=black,direction=135,strength=2);");
                    di.Append("\">\r\n");
                    di.Append("\t<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\" width=\"300px\">\r\n");
                    di.Append("\t<tr><td class=\"bodyReg\">");
                    AppendVariableText(ctl,di,Static_TextForExcessiveDelay,"There seems to be an excessive delay on the client running the browser.<br/><br/>Consult the release documentation for potential remedies to this problem.");
                    di.Append("</td></tr>\r\n");
                    di.Append("\t<tr><td><img alt=\"\" src=\"" + Static_CommonImagePath(ctl) + "spacer.gif\" width=\"10px\" height=\"10px\"/></td></tr>");
                    // The checkbox id page_excess_c and the PageLoad.SaveExcessWait handler belong
                    // to the client script.
                    di.Append("\r\n\t<tr><td class=\"bodyReg\"><input id=\"page_excess_c\" type=\"checkbox\" onclick=\"PageLoad.SaveExcessWait();\"/>");
                    di.Append("<img alt=\"\" src=\"" + Static_CommonImagePath(ctl) + "spacer.gif\" width=\"5px\" height=\"1px\"/>");
                    AppendVariableText(ctl,di,Static_TextForHideDialogue,"Hide this dialogue in future.");
                    di.Append("</td></tr>");
                    di.Append("\r\n\t<tr><td><img alt=\"\" src=\"" + Static_CommonImagePath(ctl) + "spacer.gif\" width=\"20px\" height=\"20px\"/></td></tr>\r\n");
                    di.Append("\t<tr><td align=\"center\">\r\n");
                    // The anchor gives keyboard access: a key press is passed to Clicking.Key with
                    // the id of the anchor's first child. A mouse click on the inner table calls
                    // PageLoad.CloseExcessWait.
                    di.Append("\r\n\t\t<a\thref=\"#gardetra\" class=\"NoUnder BehaveCmdButtonKey\"\r\n");
                    di.Append("\t\t\t\tonkeypress=\"Clicking.Key(event,firstChild.id)\" onmouseover=\"return true;\">\r\n");
                    di.Append("\t\t<table\tonclick=\"PageLoad.CloseExcessWait();\"\r\n");
                    di.Append("\t\t\t\toncontextmenu=\"return false;\"\r\n");
                    di.Append("\t\t\t\tid=\"page_excessClose\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\" class=\"BehaveCmdButtonMouse\">\r\n");
                    di.Append("\t\t<tr>\r\n");
                    // The L, C and R cells use the CmdLEnabled, CmdCEnabled and CmdREnabled
                    // classes, styled by the skin stylesheet.
                    di.Append("\t\t\t<td id=\"page_excessClose_L\" class=\"CmdLEnabled\" rowspan=\"2\"><img alt=\"\" height=\"22px\" width=\"10px\" src=\"" + Static_CommonImagePath(ctl) + "spacer.gif\" border=\"0\"/></td>\r\n");
                    di.Append("\t\t\t<td id=\"page_excessClose_C\" class=\"CmdCEnabled\" align=\"center\" valign=\"middle\" nowrap>");
                    AppendVariableText(ctl,di,Static_TextForCloseDialogue,"Close");
                    di.Append("</td>\r\n");
                    di.Append("\t\t\t<td id=\"page_excessClose_R\" class=\"CmdREnabled\" rowspan=\"2\"><img alt=\"\" height=\"22px\" width=\"10px\" src=\"" + Static_CommonImagePath(ctl) + "spacer.gif\" border=\"0\"/></td>\r\n");
                    di.Append("\t\t</tr>\r\n");
                    di.Append("\t\t<tr>\r\n");
                    di.Append("\t\t\t<td><img alt=\"\" src=\"" + Static_CommonImagePath(ctl) + "spacer.gif\" width=\"54px\" height=\"1px\"/>");
                    di.Append("<img alt=\"\" id=\"page_excessClose_EN\" src=\"" + Static_CommonImagePath(ctl) + "spacer.gif\" width=\"1px\" height=\"1px\" style=\"display:none;\"/></td>\r\n");
                    di.Append("\t\t</tr>\r\n");
                    di.Append("\t\t</table></a>\r\n");
                    // A hidden div holding the enabled, disabled and over images of the skin's
                    // left, centre and right button parts.
                    di.Append("\t\t<div style=\"display:none;\"><img alt=\"\" src=\"" + Static_ImagePath(ctl) + "Button_L_Enabled.gif\"/><img alt=\"\" src=\"" +
                              Static_ImagePath(ctl) + "Button_C_Enabled.gif\"/><img alt=\"\" src=\"" + Static_ImagePath(ctl) + "Button_R_Enabled.gif\"/><img alt=\"\" src=\"" +
                              Static_ImagePath(ctl) + "Button_L_Disabled.gif\"/><img alt=\"\" src=\"" + Static_ImagePath(ctl) + "Button_C_Disabled.gif\"/><img alt=\"\" src=\"" +
                              Static_ImagePath(ctl) + "Button_R_Disabled.gif\"/><img alt=\"\" src=\"" + Static_ImagePath(ctl) + "Button_L_Over.gif\"/><img alt=\"\" src=\"" +
                              Static_ImagePath(ctl) + "Button_C_Over.gif\"/><img alt=\"\" src=\"" + Static_ImagePath(ctl) + "Button_R_Over.gif\"/></div>\r\n");
                    di.Append("\t\t</td></tr>\r\n");
                    di.Append("\t</table>\r\n");
                    di.Append("</div>\r\n");
                    di.Append("<script type=\"text/javascript\">\r\n");
                    // Hands the seconds to PageLoad.excessiveDelay, mirroring waitDelay for the
                    // busy dialogue.
                    di.Append("\tPageLoad.excessiveDelay = " + Static_ExcessDelaySecs + ";\r\n");
                    di.Append("</script>\r\n");
                    if (HtmlComments) di.Append("\r\n<!-- Excessive Wait End -->\r\n<!-- ================== -->\r\n");
                    }
                #endregion
                #region Left Nav Context Menu Control
                // The context menus are always emitted, unlike the two dialogues, which depend on
                // their seconds settings.
                if (HtmlComments) di.Append("\r\n\r\n<!-- Context Menu Start -->\r\n<!-- ================== -->\r\n");
                // page_1_context offers only Open. Its "Open in New Window" row has the disabled
                // class and no handlers.
                di.Append("\r\n<div id=\"page_1_context\" class=\"ContextMenu\" style=\"position:absolute; left:0; top:0; z-index:5; display:none;");
                if (ctl.Page.Request.Browser.Browser == "IE") di.Append("filter:progid:DXImageTransform.Microsoft.Shadow(color=#504F48,direction=135,strength=2);");
                di.Append("\">\r\n");
                di.Append("\t<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r\n");
                di.Append("\t<tr onclick=\"ContextMenu.Item('page_1_open_','click')\"\r\n");
                di.Append("\t\tonmouseover=\"ContextMenu.Item('page_1_open_','over')\"\r\n");
                di.Append("\t\tonmouseout=\"ContextMenu.Item('page_1_open_','out')\">\r\n");
                di.Append("\t\t<td id=\"page_1_open_\" nowrap class=\"ContextMenu_Item\">");
                AppendVariableText(ctl,di,Static_TextForOpen,"Open");
                di.Append("</td>\r\n");
                di.Append("\t</tr>\r\n");
                di.Append("\t<tr><td nowrap class=\"ContextMenu_Item_Disabled\">");
                AppendVariableText(ctl,di,Static_TextForOpenInNewWindow,"Open in New Window");
                di.Append("</td>\r\n");
                di.Append("\t</tr>\r\n");
                di.Append("\t</table>\r\n");
                di.Append("</div>\r\n");
                // page_2_context wires both rows to ContextMenu.Item, with the ids page_2_open_
                // and page_2_window_ used as item keys.
                di.Append("\r\n<div id=\"page_2_context\" class=\"ContextMenu\" style=\"position:absolute; left:0; top:0; z-index:5; display:none;");
                if (ctl.Page.Request.Browser.Browser == "IE") di.Append("filter:progid:DXImageTransform.Microsoft.Shadow(color=#504F48,direction=135,strength=2);");
                di.Append("\">\r\n");
                di.Append("\t<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r\n");
                di.Append("\t<tr onclick=\"ContextMenu.Item('page_2_open_','click')\"\r\n");
                di.Append("\t\tonmouseover=\"ContextMenu.Item('page_2_open_','over')\"\r\n");
                di.Append("\t\tonmouseout=\"ContextMenu.Item('page_2_open_','out')\">\r\n");
                di.Append("\t\t<td id=\"page_2_open_\" nowrap class=\"ContextMenu_Item\">");
                AppendVariableText(ctl,di,Static_TextForOpen,"Open");
                di.Append("</td>\r\n");
                di.Append("\t</tr>\r\n");
                di.Append("\t<tr onclick=\"ContextMenu.Item('page_2_window_','click')\"\r\n");
                di.Append("\t\tonmouseover=\"ContextMenu.Item('page_2_window_','over')\"\r\n");
                di.Append("\t\tonmouseout=\"ContextMenu.Item('page_2_window_','out')\">\r\n");
                di.Append("\t\t<td id=\"page_2_window_\" nowrap class=\"ContextMenu_Item\">");
                AppendVariableText(ctl,di,Static_TextForOpenInNewWindow,"Open in New Window");
                di.Append("</td>\r\n");
                di.Append("\t</tr>\r\n");
                di.Append("\t</table>\r\n");
                di.Append("</div>\r\n");
                if (HtmlComments) di.Append("\r\n<!-- Context Menu End -->\r\n<!-- ================ -->\r\n");
                #endregion
                return di.ToString();
                }
            /// <summary>
            /// Appends one display text to script. With a page that implements ILangInfo (outside
            /// design mode), the text is first used as the key for getString; the result is then
            /// passed through HtmlEncode_Basic.
            /// </summary>
            private static void AppendVariableText(Control ctl,StringBuilder script,String variableText,String defaultText) {
                String encodedText = null;
                // Nothing is appended for null or empty text. The Static_Text getters never return
                // empty, so this applies only to other callers.
                if (variableText == null || variableText.Length == 0) return;
                // In design mode there is no request or page to ask, so the text is only encoded.
                if (InDesignMode) {
                    encodedText = GlobalUtilities.HtmlEncode_Basic(variableText);
                    }
                else {
                    // as yields null when the page does not implement ILangInfo, and the
                    // untranslated text is used.
                    ILangInfo i = ctl.Page as ILangInfo;
                    if (i == null) encodedText = GlobalUtilities.HtmlEncode_Basic(variableText);
                    else           encodedText = GlobalUtilities.HtmlEncode_Basic(i.getString(variableText));
                    }
                // If the encoded result contains "SDE_", defaultText replaces it as given, without
                // encoding. Example: getString returning a string with that marker makes the
                // header use "Close" instead.
                if (defaultText != null && encodedText.IndexOf("SDE_") != -1) encodedText = defaultText;
                script.Append(encodedText);
                }
        #endregion
        #region Register Scripts
            /// <summary>
            /// Adds the header block and the popup markup to ctl's page under the keys
            /// "WidgetsHeader" and "PopupDialogues". Each is built and registered only when its key
            /// is not yet registered, so the first widget to call this on a page decides the
            /// content and later calls cost one lookup each. A control with no Page adds nothing.
            /// </summary>
            public static void RegisterScripts(Control ctl) {
                if (ctl.Page != null) {
                    // The header is a client script block; the popups are a startup script.
                    if (!_S.StringUtils.IsClientScriptBlockRegistered(ctl.Page,"WidgetsHeader"))
                        _S.StringUtils.RegisterClientScriptBlock(ctl.Page,"WidgetsHeader",Obrefen.Gardetra.WidgetsServerControls.CompressionWriter.CompressString(WidgetsHeaderString(ctl)));
                    if (!_S.StringUtils.IsStartupScriptRegistered(ctl.Page,"PopupDialogues"))
                        _S.StringUtils.RegisterStartupScript(ctl.Page,"PopupDialogues",Obrefen.Gardetra.WidgetsServerControls.CompressionWriter.CompressString(PopupDialoguesString(ctl)));
                    }
                }
        #endregion
        #region Override For OnPreRender To Register Header Scripts
            /// <summary>
            /// Registration happens in PreRender, after properties and the control tree are settled
            /// for this request, so the skin and paths it uses are final.
            /// </summary>
            override protected void OnPreRender(EventArgs e) {
                base.OnPreRender(e);
                // this is a WidgetWithSkin, which meets the cast in PopupDialoguesString.
                RegisterScripts(this);
                }
        #endregion
        #region Skin Control
            /// <summary>
            /// Both pairs cache a value for the domain: the app-setting skin and the registry skin.
            /// The registry pair is public and reset by Internal_Skin when the stored name is
            /// unknown.
            /// </summary>
            private static String varConfigFileSkin = null;
            private static Boolean gotConfigFileSkin = false;
            public static String varRegistrySkin = null;
            public static Boolean gotRegistrySkin = false;
            /// <summary>
            /// Picks the skin name for ctl's request. Candidates are tried in order: the page's
            /// ISkinInfo, the per-application cookie, the per-user registry value, the Skin app
            /// setting, then a fixed default. Each non-empty candidate is accepted only if it
            /// equals lastLegalSkin or is a key in skinSettings. An unknown cookie or registry
            /// value is also removed.
            /// </summary>
            private static String Internal_Skin(Control ctl) {
                String strSkin = null;
                // In design mode the fixed default is returned at once, without touching
                // HttpContext.
                if (InDesignMode == false) {
                    ISkinInfo iSkin = ctl.Page as ISkinInfo;
                    #region Check ISkinInfo specified cookies first
                    // The page's own choice comes first. An unknown name here is not cleared; the
                    // lookup simply moves on.
                    if (iSkin != null) {
                        strSkin = iSkin.getSkin();
                        if (strSkin != null && strSkin.Length > 0) {
                            // The equality test saves a Hashtable lookup when the same skin keeps
                            // being requested.
                            if (lastLegalSkin == strSkin) return lastLegalSkin;
                            if (skinSettings.ContainsKey(strSkin)) { lastLegalSkin = strSkin; return lastLegalSkin; }
                            }
                        }
                    #endregion
                    #region Check Cookie
                        HttpCookieCollection cookiesCollection = HttpContext.Current.Request.Cookies;
                        // The cookie name is the application path plus "_GardetraSkin", so
                        // applications under one host keep separate choices. At the site root the
                        // name is "/_GardetraSkin".
                        HttpCookie cookieSettings = cookiesCollection[HttpContext.Current.Request.ApplicationPath + "_GardetraSkin"];
                        // When no cookie exists, strSkin still holds whatever ISkinInfo returned.
                        if (cookieSettings != null) strSkin = cookieSettings.Value;
                        if (strSkin != null && strSkin.Length > 0) {
                            if (lastLegalSkin == strSkin) return lastLegalSkin;
                            if (skinSettings.ContainsKey(strSkin)) { lastLegalSkin = strSkin; return lastLegalSkin; }
                            // An unknown skin in the cookie is overwritten in the response by an
                            // expired, empty cookie of the same name with path "/". The browser
                            // then drops it, and the next request falls through to the later
                            // sources.
                            HttpCookie clearCookie = new HttpCookie(HttpContext.Current.Request.ApplicationPath + "_GardetraSkin");
                            clearCookie.Expires = DateTime.Now;
                            clearCookie.Secure = false;
                            clearCookie.Path = "/";
                            clearCookie.Value = "";
                            HttpContext.Current.Response.Cookies.Add(clearCookie);
                            }
                    #endregion
                    #region Check Registry
                        // The registry is read only once per domain; after that varRegistrySkin is
                        // used, even if the key changes.
                        if (gotRegistrySkin == false) {
                            RegistryKey registryHandle = Registry.CurrentUser;
                            // ApplicationPath is lowercased and its leading "/" removed. Example:
                            // "/MyApp" becomes "myapp", under a fixed Software subkey of the
                            // current user's hive, which here is the account the web process runs
                            // as.
                            String strApplication = "Software\\Obrefen\\" + HttpContext.Current.Request.ApplicationPath.ToLower().Substring(1);
                            // CreateSubKey opens the key, or creates it empty when absent, so a
                            // first read can leave an empty key behind.
                            registryHandle = registryHandle.CreateSubKey(strApplication);
                            varRegistrySkin = (String)registryHandle.GetValue("Skin");
                            registryHandle.Close();
                            gotRegistrySkin = true;
                            }
                        strSkin = varRegistrySkin;
                        if (strSkin != null && strSkin.Length > 0) {
                            if (lastLegalSkin == strSkin) return lastLegalSkin;
                            if (skinSettings.ContainsKey(strSkin)) { lastLegalSkin = strSkin; return lastLegalSkin; }
                            RegistryKey registryHandle = Registry.CurrentUser;
                            String strApplication = "Software\\Obrefen\\" + HttpContext.Current.Request.ApplicationPath.ToLower().Substring(1);
                            // An unknown registry skin removes the whole per-application key, not
                            // just the Skin value. With gotRegistrySkin still true, the registry
                            // is not read again in this domain.
                            registryHandle.DeleteSubKeyTree(strApplication);
                            registryHandle.Close();
                            varRegistrySkin = null;
                            }
                    #endregion
                    #region Check Config File
                        // The Skin app setting is cached like the others. Unlike the cookie and
                        // registry, an unknown value here is left as it is.
                        if (gotConfigFileSkin == false) {
                            varConfigFileSkin = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.Skin");
                            gotConfigFileSkin = true;
                            }
                        // Reached when none of the earlier sources produced a known skin.
                        strSkin = varConfigFileSkin;
                        if (strSkin != null && strSkin.Length > 0) {
                            if (lastLegalSkin == strSkin) return lastLegalSkin;
                            if (skinSettings.ContainsKey(strSkin)) { lastLegalSkin = strSkin; return lastLegalSkin; }
                            }
                    #endregion
                    #region Use Default
                        // The fixed default is tried last.
                        strSkin = "obrefen1";
                        if (strSkin != null && strSkin.Length > 0) {
                            if (lastLegalSkin == strSkin) return lastLegalSkin;
                            if (skinSettings.ContainsKey(strSkin)) { lastLegalSkin = strSkin; return lastLegalSkin; }
                            }
                        // Returned even when the default is not a key in skinSettings. Lookups
                        // that use it then fall back to each getter's own default.
                        lastLegalSkin = "obrefen1";
                        return lastLegalSkin;
                    #endregion
                    }
                else return "obrefen1";
                }
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            virtual public String Skin {
                get{String val;
                    val = (String)ViewState["Skin"];
                    // An empty stored string counts as unset and triggers a new lookup.
                    if (val != null && val.Length != 0) return val;
                    val = Internal_Skin(this);
                    ViewState["Skin"] = val;
                    return val;
                    }
                }
        #endregion
        #region Internal: Resource Based Skins
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            virtual protected Boolean Internal_ResourceSkin {
                get{String skin = Skin;
                    if (skinSettings.ContainsKey(skin)) return ((skinSettingsType)skinSettings[skin]).ResourceSkin;
                    return true;
                    }
                }
            /// <summary>
            /// Static twin of Internal_ResourceSkin for the static path helpers. It goes through
            /// Internal_Skin, without ViewState, so it follows the current request's lookup.
            /// </summary>
            private static Boolean Static_ResourceSkin(Control ctl) {
                String skin = Internal_Skin(ctl);
                if (skinSettings.ContainsKey(skin)) return ((skinSettingsType)skinSettings[skin]).ResourceSkin;
                return true;
                }
        #endregion
        #region Internal: Tab Set Left Indent
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            virtual protected Int32 InternalSettings_TabSetLeftIndent {
                get{String skin = Skin;
                    if (skinSettings.ContainsKey(skin)) return ((skinSettingsType)skinSettings[skin]).TabSetLeftIndent;
                    return 7;
                    }
                }
        #endregion
        #region Internal: Region Dark
            /// <summary>
            /// Walks up from Parent and returns the region of the nearest ancestor that decides
            /// one, so inner containers win over outer ones. The walk stops at a PageLayout,
            /// HtmlForm or Page, or at the top of the tree, and then returns PageBody.
            /// </summary>
            private PageRegionType SearchForRegion() {
                Control ctl = Parent;
                // Because PageLayout ends the loop, a PageLayout ancestor yields PageBody through
                // the final return.
                while (ctl != null && !(ctl is PageLayout) && !(ctl is HtmlForm) && !(ctl is Page)) {
                    // A body or head piece is cast to its box type through Parent, so it must sit
                    // directly inside its BoundBox or LeftNavPanel, or the cast throws. A body
                    // counts only when its box is AllBoxed or ContentBoxed; otherwise the walk
                    // goes on upward.
                    if (ctl is BoundBox_Body) {
                        if (((BoundBox)ctl.Parent).BoxType == BoxSurroundType.AllBoxed || ((BoundBox)ctl.Parent).BoxType == BoxSurroundType.ContentBoxed)
                            return PageRegionType.BoundBoxBody;
                        }
                    // Headers and subheaders count only for AllBoxed boxes, since ContentBoxed
                    // boxes the content alone.
                    if (ctl is BoundBox_Head || ctl is BoundBox_SubHead) {
                        if (((BoundBox)ctl.Parent).BoxType == BoxSurroundType.AllBoxed)
                            return PageRegionType.BoundBoxHeader;
                        }
                    // LeftNavPanel parts map to the same BoundBoxBody and BoundBoxHeader regions
                    // as a BoundBox.
                    if (ctl is LeftNavPanel_Body) {
                        if (((LeftNavPanel)ctl.Parent).BoxType == BoxSurroundType.AllBoxed || ((LeftNavPanel)ctl.Parent).BoxType == BoxSurroundType.ContentBoxed)
                            return PageRegionType.BoundBoxBody;
                        }
                    if (ctl is LeftNavPanel_Head || ctl is LeftNavPanel_SubHead) {
                        if (((LeftNavPanel)ctl.Parent).BoxType == BoxSurroundType.AllBoxed)
                            return PageRegionType.BoundBoxHeader;
                        }
                    if (ctl is PageLayout)        return PageRegionType.PageBody;
                    if (ctl is PageLayout_Left)   return PageRegionType.PageLeftNav;
                    if (ctl is PageLayout_Head)   return PageRegionType.PageHeader;
                    if (ctl is PageLayout_Foot)   return PageRegionType.PageFooter;
                    if (ctl is ActionBox_Body)    return PageRegionType.BoundBoxBody;
                    if (ctl is ActionBox_Head)    return PageRegionType.BoundBoxHeader;
                    if (ctl is PageLayout_NavBar) return PageRegionType.GTopNavBar;
                    if (ctl is GTopNavBar_Tools)  return PageRegionType.GTopNavBar;
                    // A TabNav header or subheader maps to a region by the parent TabNav's Type. A
                    // Type other than Standard or PageHead matches none of these four tests and
                    // falls to the Tab_Body tests below it.
                    if (ctl is TabNav_HeadContent && ((TabNav)ctl.Parent).Type == TabNavType.Standard)    return PageRegionType.TabNavHead_Standard;
                    if (ctl is TabNav_SubHeadContent && ((TabNav)ctl.Parent).Type == TabNavType.Standard) return PageRegionType.TabNavSubHead_Standard;
                    if (ctl is TabNav_HeadContent && ((TabNav)ctl.Parent).Type == TabNavType.PageHead)    return PageRegionType.TabNavHead_PageHead;
                    if (ctl is TabNav_SubHeadContent && ((TabNav)ctl.Parent).Type == TabNavType.PageHead) return PageRegionType.TabNavSubHead_PageHead;
                    // The tab containers themselves, reached when the widget is in tab content
                    // rather than a tab header, map to Tab_Body.
                    if (ctl is TabNav)                                                                    return PageRegionType.Tab_Body;
                    if (ctl is TabSet)                                                                    return PageRegionType.Tab_Body;
                    if (ctl is TabSetOnClient)                                                            return PageRegionType.Tab_Body;
                    ctl = ctl.Parent;
                    }
                // No deciding ancestor found, so the widget is treated as being in the page body.
                return PageRegionType.PageBody;
                }
            [Bindable(true),Category("Appearance"),DefaultValue(PageRegionType.Auto),Description("The Page Region in which the Widget resides. Used to determine if the background color is light or dark.")]
            virtual public PageRegionType PageRegion {
                get{Object obj = ViewState["PageRegion"];
                    if (obj != null && (PageRegionType)obj != PageRegionType.Auto) return (PageRegionType)obj;
                    return SearchForRegion();
                    }
                // Storing Auto is allowed and has the same effect as never setting the property.
                set{ViewState["PageRegion"] = value;}
                }
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            virtual protected Boolean InternalSettings_RegionDark {
                get{return Internal_RegionDark(PageRegion);
                    }
                }
            /// <summary>
            /// Looks up the flag of region in the current skin's settings. An unknown skin, and any
            /// region with no field (Auto, for example), give false. Example: a Regions Setting
            /// TabNavHead_Standard_Dark with Value "Yes" makes TabNavHead_Standard return true.
            /// </summary>
            public Boolean Internal_RegionDark(PageRegionType region) {
                String skin = Skin;
                // Unknown skin names give false for every region, so content is treated as being
                // on a light background.
                if (skinSettings.ContainsKey(skin) == false) return false;
                if (region == PageRegionType.BoundBoxBody)          return ((skinSettingsType)skinSettings[skin]).BoundBoxBody_Dark;
                if (region == PageRegionType.BoundBoxHeader)        return ((skinSettingsType)skinSettings[skin]).BoundBoxHeader_Dark;
                if (region == PageRegionType.LeftNavPanelBody)      return ((skinSettingsType)skinSettings[skin]).LeftNavPanelBody_Dark;
                if (region == PageRegionType.LeftNavPanelHeader)    return ((skinSettingsType)skinSettings[skin]).LeftNavPanelHeader_Dark;
                if (region == PageRegionType.PageBody)              return ((skinSettingsType)skinSettings[skin]).PageBody_Dark;
                if (region == PageRegionType.PageLeftNav)           return ((skinSettingsType)skinSettings[skin]).PageLeftNav_Dark;
                if (region == PageRegionType.PageHeader)            return ((skinSettingsType)skinSettings[skin]).PageHeader_Dark;
                if (region == PageRegionType.PageFooter)            return ((skinSettingsType)skinSettings[skin]).PageFooter_Dark;
                if (region == PageRegionType.GTopNavBar)            return ((skinSettingsType)skinSettings[skin]).GTopNavBar_Dark;
                if (region == PageRegionType.Tab_Body)              return ((skinSettingsType)skinSettings[skin]).Tab_Body_Dark;
                if (region == PageRegionType.TabNavHead_Standard)   return ((skinSettingsType)skinSettings[skin]).TabNavHead_Standard_Dark;
                if (region == PageRegionType.TabNavSubHead_Standard)return ((skinSettingsType)skinSettings[skin]).TabNavSubHead_Standard_Dark;
                if (region == PageRegionType.TabNavHead_PageHead)   return ((skinSettingsType)skinSettings[skin]).TabNavHead_PageHead_Dark;
                if (region == PageRegionType.TabNavSubHead_PageHead)return ((skinSettingsType)skinSettings[skin]).TabNavSubHead_PageHead_Dark;
                if (region == PageRegionType.Custom1)               return ((skinSettingsType)skinSettings[skin]).Custom1_Dark;
                if (region == PageRegionType.Custom2)               return ((skinSettingsType)skinSettings[skin]).Custom2_Dark;
                if (region == PageRegionType.Custom3)               return ((skinSettingsType)skinSettings[skin]).Custom3_Dark;
                if (region == PageRegionType.Custom4)               return ((skinSettingsType)skinSettings[skin]).Custom4_Dark;
                if (region == PageRegionType.Custom5)               return ((skinSettingsType)skinSettings[skin]).Custom5_Dark;
                if (region == PageRegionType.Custom6)               return ((skinSettingsType)skinSettings[skin]).Custom6_Dark;
                if (region == PageRegionType.Custom7)               return ((skinSettingsType)skinSettings[skin]).Custom7_Dark;
                if (region == PageRegionType.Custom8)               return ((skinSettingsType)skinSettings[skin]).Custom8_Dark;
                if (region == PageRegionType.Custom9)               return ((skinSettingsType)skinSettings[skin]).Custom9_Dark;
                if (region == PageRegionType.Custom10)              return ((skinSettingsType)skinSettings[skin]).Custom10_Dark;
                // Reached for region values with no matching field.
                return false;
                }
        #endregion
        #region Internal: Button Options
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            virtual protected Boolean InternalSettings_CmdButtonOver_Dark {
                get{String skin = Skin;
                    if (skinSettings.ContainsKey(skin)) return ((skinSettingsType)skinSettings[skin]).CmdButtonOver_Dark;
                    return false;
                    }
                }
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            virtual protected Boolean InternalSettings_CmdButtonSelectable_Dark {
                get{String skin = Skin;
                    if (skinSettings.ContainsKey(skin)) return ((skinSettingsType)skinSettings[skin]).CmdButtonSelectable_Dark;
                    return false;
                    }
                }
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            virtual protected Boolean InternalSettings_BoxButtonOver_Dark {
                get{String skin = Skin;
                    if (skinSettings.ContainsKey(skin)) return ((skinSettingsType)skinSettings[skin]).BoxButtonOver_Dark;
                    return false;
                    }
                }
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            virtual protected Boolean InternalSettings_BoxButtonSelectable_Dark {
                get{String skin = Skin;
                    if (skinSettings.ContainsKey(skin)) return ((skinSettingsType)skinSettings[skin]).BoxButtonSelectable_Dark;
                    return false;
                    }
                }
        #endregion
        #region Asset Path Controls
            /// <summary>
            /// auto lets the current skin's ResourceSkin flag pick the URL form; resource forces
            /// the loader form and external forces the plain folder form.
            /// </summary>
            private enum resType { auto,resource,external };
            private static String varConfigFileAssetPath = null;
            private static Boolean gotConfigFileAssetPath = false;
            /// <summary>
            /// Builds a relative URL to the asset root for ctl's request. It takes one "../" per
            /// folder level below the application root, adds the AssetPath app setting or
            /// "assets/", and for the loader form appends "all/ld.aspx?x=", so that later path
            /// segments become the query value.
            /// </summary>
            private static String Internal_AssetPath(Control ctl,resType type) {
                String path=null,path_pre="",current,app;
                Int32 currentCount=0,appLength,loop;
                // In design mode path_pre stays empty and no request data is read.
                if (InDesignMode == false) {
                    current = HttpContext.Current.Request.Path.ToLower();
                    app = HttpContext.Current.Request.ApplicationPath.ToLower();
                    // Replace removes every occurrence of the application path, not only the
                    // leading one, and both strings are lowercased first. At the site root
                    // ApplicationPath is "/", and the request path is then kept whole.
                    if (app != "/") current = current.Replace(app,"");
                    currentCount = 0;
                    appLength = current.Length;
                    // Counts every slash left in the application-relative request path.
                    for(loop = 0;loop < appLength;loop++) if (current[loop] == '/') currentCount++;
                    // The first slash is the root, so levels are counts minus one. Example:
                    // request "/app/sub/page.aspx" with application "/app" leaves
                    // "/sub/page.aspx", two slashes, one "../". A page at "/app/page.aspx" gets no
                    // prefix.
                    if (currentCount > 1) for(loop = 1;loop < currentCount;loop++) path_pre += "../";
                    }
                // The app setting is cached for the domain, like the other settings.
                if (gotConfigFileAssetPath == false) {
                    varConfigFileAssetPath = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.AssetPath");
                    gotConfigFileAssetPath = true;
                    }
                path = varConfigFileAssetPath;
                if (path != null && path.Length != 0) {
                    // The setting is concatenated as it stands, so it needs its trailing slash for
                    // "all/..." and "skin_..." to join correctly here. The static constructor
                    // combines it with Path.Combine instead.
                    path = path_pre + path;
                    // Example: for an embedded skin the result becomes "assets/all/ld.aspx?x=",
                    // and Static_CommonImagePath then yields "assets/all/ld.aspx?x=all.images.".
                    if (type == resType.resource || (type == resType.auto && Static_ResourceSkin(ctl))) path += "all/ld.aspx?x=";
                    return path;
                    }
                // The same steps as above, with the built-in "assets/" folder.
                path = path_pre + "assets/";
                if (type == resType.resource || (type == resType.auto && Static_ResourceSkin(ctl))) path += "all/ld.aspx?x=";
                return path;
                }
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            private String AssetPath {
                get{String path = (String)ViewState["AssetPath"];
                    if (path != null && path.Length != 0) return path;
                    path = Internal_AssetPath(this,resType.auto);
                    ViewState["AssetPath"] = path;
                    return path;
                    }
                }
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            virtual protected String Internal_ImagePath {
                get{if (Internal_ResourceSkin) return AssetPath + "skin_" + Skin + ".images.";
                    return AssetPath + "skin_" + Skin + "/images/";
                    }
                }
            /// <summary>
            /// Static twin of Internal_ImagePath. It passes the form explicitly rather than auto,
            /// and re-resolves the skin without ViewState.
            /// </summary>
            private static String Static_ImagePath(Control ctl) {
                if (Static_ResourceSkin(ctl)) return Internal_AssetPath(ctl,resType.resource) + "skin_" + Internal_Skin(ctl) + ".images.";
                return Internal_AssetPath(ctl,resType.external) + "skin_" + Internal_Skin(ctl) + "/images/";
                }
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            virtual protected String Internal_ScriptPath {
                get{if (Internal_ResourceSkin) return AssetPath + "skin_" + Skin + ".scripts.";
                    return AssetPath + "skin_" + Skin + "/scripts/";
                    }
                }
            private static String Static_ScriptPath(Control ctl) {
                if (Static_ResourceSkin(ctl)) return Internal_AssetPath(ctl,resType.resource) + "skin_" + Internal_Skin(ctl) + ".scripts.";
                return Internal_AssetPath(ctl,resType.external) + "skin_" + Internal_Skin(ctl) + "/scripts/";
                }
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            virtual protected String Internal_StylePath {
                get{if (Internal_ResourceSkin) return AssetPath + "skin_" + Skin + ".stylesheets.";
                    return AssetPath + "skin_" + Skin + "/stylesheets/";
                    }
                }
            private static String Static_StylePath(Control ctl) {
                if (Static_ResourceSkin(ctl)) return Internal_AssetPath(ctl,resType.resource) + "skin_" + Internal_Skin(ctl) + ".stylesheets.";
                return Internal_AssetPath(ctl,resType.external) + "skin_" + Internal_Skin(ctl) + "/stylesheets/";
                }
            /// <summary>
            /// Shared images are always requested through the loader form, even for folder skins.
            /// </summary>
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            virtual public String Internal_CommonImagePath { get {return Internal_AssetPath(this,resType.resource) + "all.images.";} }
            private static String Static_CommonImagePath(Control ctl) {
                return Internal_AssetPath(ctl,resType.resource) + "all.images.";
                }
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            private static String Static_CommonScriptPath(Control ctl,Boolean resourceVersion) {
                if (resourceVersion) return Internal_AssetPath(ctl,resType.resource) + "all.scripts.";
                return Internal_AssetPath(ctl,resType.external) + "all/scripts/";
                }
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            virtual public String Internal_CustomIconImagePath {
                get{String skin = Skin;
                    // Unknown skins fail ContainsKey and reach the shared-folder return at the
                    // end.
                    if (skinSettings.ContainsKey(skin) && ((skinSettingsType)skinSettings[skin]).ResourceSkin == false) {
                        if (((skinSettingsType)skinSettings[skin]).CustomIconsSkinSpecific == true) {
                            if (InternalSettings_RegionDark) return AssetPath + "skin_" + Skin + "/CustomIconImages_Dark/";
                            return AssetPath + "skin_" + Skin + "/CustomIconImages_Light/";
                            }
                        // A folder skin without skin-specific icons gets the same shared folders
                        // as an embedded skin.
                        if (InternalSettings_RegionDark) return Internal_AssetPath(this,resType.external) + "all/CustomIconImages_Dark/";
                        return Internal_AssetPath(this,resType.external) + "all/CustomIconImages_Light/";
                        }
                    if (InternalSettings_RegionDark) return Internal_AssetPath(this,resType.external) + "all/CustomIconImages_Dark/";
                    return Internal_AssetPath(this,resType.external) + "all/CustomIconImages_Light/";
                    }
                }
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            virtual public String Internal_CustomSkinImagePath {
                get{String skin = Skin;
                    // Folder skins only. Embedded or unknown skins get null, so callers must test
                    // for null before building a URL.
                    if (skinSettings.ContainsKey(skin) && ((skinSettingsType)skinSettings[skin]).ResourceSkin == false) return AssetPath + "skin_" + Skin + "/CustomSkinImages/";
                    return null;
                    }
                }
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            virtual public String Internal_CustomSkinStyleSheetPath {
                get{String skin = Skin;
                    // Same rule as Internal_CustomSkinImagePath: a folder under the skin for
                    // folder skins, null otherwise.
                    if (skinSettings.ContainsKey(skin) && ((skinSettingsType)skinSettings[skin]).ResourceSkin == false) return AssetPath + "skin_" + Skin + "/CustomSkinStyleSheets/";
                    return null;
                    }
                }
        #endregion
        #region Design Mode Controls
            private static Boolean varDesignMode = false;
            private static Boolean gotDesignMode = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public static Boolean InDesignMode {
                get{if (gotDesignMode) return varDesignMode;
                    varDesignMode = false;
                    try {
                        // The value is discarded; only whether reading it throws matters.
                        String test = HttpContext.Current.Request.PhysicalApplicationPath;
                        }
                    catch {
                        varDesignMode = true;
                        }
                    gotDesignMode = true;
                    return varDesignMode;
                    }
                }
        #endregion
        #region JavaScript HTML Comment Control
            private static Boolean varHtmlComments = false;
            private static Boolean gotHtmlComments = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            protected static Boolean HtmlComments {
                get{String str;
                    if (gotHtmlComments) return varHtmlComments;
                    str = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.HtmlComments");
                    if (str != null && str.Length != 0) {
                        if (str.ToLower() == "true" || str.ToLower() == "yes") varHtmlComments = true;
                        else                                                   varHtmlComments = false;
                        }
                    else                                                       varHtmlComments = false;
                    gotHtmlComments = true;
                    return varHtmlComments;
                    }
                }
        #endregion
        #region Default Styled Label View State Control
            private static Boolean varDefaultStyledLabelViewState = false;
            private static Boolean gotDefaultStyledLabelViewState = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            protected static Boolean Internal_DefaultStyledLabelViewState {
                get{String str;
                    if (gotDefaultStyledLabelViewState) return varDefaultStyledLabelViewState;
                    str = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.DefaultStyledLabelViewState");
                    if (str != null && str.Length != 0) {
                        if (str.ToLower() == "false" || str.ToLower() == "no") varDefaultStyledLabelViewState = false;
                        else                                                   varDefaultStyledLabelViewState = true;
                        }
                    else                                                       varDefaultStyledLabelViewState = true;
                    gotDefaultStyledLabelViewState = true;
                    return varDefaultStyledLabelViewState;
                    }
                }
        #endregion
        #region Styled Label Ignore Blanks Control
            private static Boolean varStyledLabelIgnoreBlanks = false;
            private static Boolean gotStyledLabelIgnoreBlanks = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            protected static Boolean Internal_StyledLabelIgnoreBlanks {
                get{String str;
                    if (gotStyledLabelIgnoreBlanks) return varStyledLabelIgnoreBlanks;
                    str = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.StyledLabelIgnoreBlanks");
                    if (str != null && str.Length != 0) {
                        if (str.ToLower() == "false" || str.ToLower() == "no") varStyledLabelIgnoreBlanks = false;
                        else                                                   varStyledLabelIgnoreBlanks = true;
                        }
                    else                                                       varStyledLabelIgnoreBlanks = true;
                    gotStyledLabelIgnoreBlanks = true;
                    return varStyledLabelIgnoreBlanks;
                    }
                }
        #endregion
        #region Default Display Logo In Footer Control
            private static Boolean varDefaultDisplayLogoInFooter = false;
            private static Boolean gotDefaultDisplayLogoInFooter = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            protected static Boolean Internal_DefaultDisplayLogoInFooter {
                get{String str;
                    if (gotDefaultDisplayLogoInFooter) return varDefaultDisplayLogoInFooter;
                    str = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.DefaultDisplayLogoInFooter");
                    if (str != null && str.Length != 0) {
                        if (str.ToLower() == "false" || str.ToLower() == "no") varDefaultDisplayLogoInFooter = false;
                        else                                                   varDefaultDisplayLogoInFooter = true;
                        }
                    else                                                       varDefaultDisplayLogoInFooter = false;
                    gotDefaultDisplayLogoInFooter = true;
                    return varDefaultDisplayLogoInFooter;
                    }
                }
        #endregion
        #region Default Is Footer Centered Control
            private static Boolean varDefaultCenteredFooter = false;
            private static Boolean gotDefaultCenteredFooter = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            protected static Boolean Internal_DefaultCenteredFooter {
                get{String str;
                    if (gotDefaultCenteredFooter) return varDefaultCenteredFooter;
                    str = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.DefaultCenteredFooter");
                    if (str != null && str.Length != 0) {
                        if (str.ToLower() == "false" || str.ToLower() == "no") varDefaultCenteredFooter = false;
                        else                                                   varDefaultCenteredFooter = true;
                        }
                    else                                                       varDefaultCenteredFooter = false;
                    gotDefaultCenteredFooter = true;
                    return varDefaultCenteredFooter;
                    }
                }
        #endregion
        #region Default Boxed Control
            private static BoxSurroundType varDefaultBoxType;
            private static Boolean gotDefaultBoxType = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            protected BoxSurroundType Internal_DefaultBoxType {
                get{String str;
                    if (gotDefaultBoxType) return varDefaultBoxType;
                    str = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.DefaultBoxType");
                    if (str != null && str.Length != 0) {
                        // Matched case-insensitively against "contentboxed", "underlineonly" and
                        // "nobox"; anything else, or no value, gives AllBoxed.
                        if (str.ToLower() == "contentboxed") varDefaultBoxType = BoxSurroundType.ContentBoxed;
                        else if (str.ToLower() == "underlineonly") varDefaultBoxType = BoxSurroundType.UnderlineOnly;
                        else if (str.ToLower() == "nobox") varDefaultBoxType = BoxSurroundType.NoBox;
                        else                               varDefaultBoxType = BoxSurroundType.AllBoxed;
                        }
                    else                                   varDefaultBoxType = BoxSurroundType.AllBoxed;
                    gotDefaultBoxType = true;
                    return varDefaultBoxType;
                    }
                }
        #endregion
        #region Default Busy Control
            private static WaitIndicatorType varDefaultBusyType;
            private static Boolean gotDefaultBusyType = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            protected WaitIndicatorType Internal_DefaultBusyType {
                get{String str;
                    if (gotDefaultBusyType) return varDefaultBusyType;
                    str = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.DefaultBusyType");
                    if (str != null && str.Length != 0) {
                        // Recognised values, in any case: vista, clock, clockfade, gears and bar.
                        // Any other value, or none, gives Vista.
                        if (str.ToLower() == "vista") varDefaultBusyType = WaitIndicatorType.Vista;
                        else if (str.ToLower() == "clock") varDefaultBusyType = WaitIndicatorType.Clock;
                        else if (str.ToLower() == "clockfade") varDefaultBusyType = WaitIndicatorType.ClockFade;
                        else if (str.ToLower() == "gears") varDefaultBusyType = WaitIndicatorType.Gears;
                        else if (str.ToLower() == "bar") varDefaultBusyType = WaitIndicatorType.Bar;
                        else                              varDefaultBusyType = WaitIndicatorType.Vista;
                        }
                    else                                  varDefaultBusyType = WaitIndicatorType.Vista;
                    gotDefaultBusyType = true;
                    return varDefaultBusyType;
                    }
                }
        #endregion
        #region Default New Window For URL's Control
            private static NewWindowForURLsType varDefaultNewWindowForURLs;
            private static Boolean gotDefaultNewWindowForURLs = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            protected NewWindowForURLsType Internal_DefaultNewWindowForURLs {
                get{String str;
                    if (gotDefaultNewWindowForURLs) return varDefaultNewWindowForURLs;
                    str = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.DefaultNewWindowForURLs");
                    if (str != null && str.Length != 0) {
                        if (str.ToLower() == "topframeonly") varDefaultNewWindowForURLs = NewWindowForURLsType.TopFrameOnly;
                        else if (str.ToLower() == "off")     varDefaultNewWindowForURLs = NewWindowForURLsType.Off;
                        else                                 varDefaultNewWindowForURLs = NewWindowForURLsType.On;
                        }
                    else                                     varDefaultNewWindowForURLs = NewWindowForURLsType.On;
                    gotDefaultNewWindowForURLs = true;
                    return varDefaultNewWindowForURLs;
                    }
                }
        #endregion
        #region Display Pre-Loaded Images Control
            private static Boolean varDisplayPreloadedImages = false;
            private static Boolean gotDisplayPreloadedImages = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            protected Boolean Internal_DisplayPreloadedImages {
                get{String str;
                    if (gotDisplayPreloadedImages) return varDisplayPreloadedImages;
                    str = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.DisplayPreloadedImages");
                    if (str != null && str.Length != 0) {
                        if (str.ToLower() == "false" || str.ToLower() == "no") varDisplayPreloadedImages = false;
                        else                                                   varDisplayPreloadedImages = true;
                        }
                    else                                                       varDisplayPreloadedImages = false;
                    gotDisplayPreloadedImages = true;
                    return varDisplayPreloadedImages;
                    }
                }
        #endregion
        #region Expanded Rendering Control
            private static Boolean varExpandRendering = false;
            private static Boolean gotExpandRendering = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            protected static Boolean Internal_ExpandRendering {
                get{String str;
                    if (gotExpandRendering) return varExpandRendering;
                    str = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.ExpandRendering");
                    if (str != null && str.Length != 0) {
                        if (str.ToLower() == "true" || str.ToLower() == "yes") varExpandRendering = true;
                        else                                                   varExpandRendering = false;
                        }
                    else                                                       varExpandRendering = false;
                    gotExpandRendering = true;
                    return varExpandRendering;
                    }
                }
        #endregion
        #region Expanded HTC Behaviors Control
            private static Boolean varExpandHtcBehaviors = false;
            private static Boolean gotExpandHtcBehaviors = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            protected static Boolean Internal_ExpandHtcBehaviors {
                get{String str;
                    if (gotExpandHtcBehaviors) return varExpandHtcBehaviors;
                    str = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.ExpandHtcBehaviors");
                    if (str != null && str.Length != 0) {
                        if (str.ToLower() == "true" || str.ToLower() == "yes") varExpandHtcBehaviors = true;
                        else                                                   varExpandHtcBehaviors = false;
                        }
                    else                                                       varExpandHtcBehaviors = false;
                    gotExpandHtcBehaviors = true;
                    return varExpandHtcBehaviors;
                    }
                }
        #endregion
        #region Do HTML Encoding Control
            private static Boolean varDoHtmlEncoding = false;
            private static Boolean gotDoHtmlEncoding = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            protected static Boolean Internal_DoHtmlEncoding {
                get{String str;
                    if (gotDoHtmlEncoding) return varDoHtmlEncoding;
                    str = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.DoHtmlEncoding");
                    if (str != null && str.Length != 0) {
                        if (str.ToLower() == "true" || str.ToLower() == "yes") varDoHtmlEncoding = true;
                        else                                                   varDoHtmlEncoding = false;
                        }
                    else                                                       varDoHtmlEncoding = false;
                    gotDoHtmlEncoding = true;
                    return varDoHtmlEncoding;
                    }
                }
        #endregion
        #region Show Scroll Content On Load Control
            private static Boolean varShowScrollContentOnLoad = false;
            private static Boolean gotShowScrollContentOnLoad = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public static Boolean Internal_ShowScrollContentOnLoad {
                get{String str;
                    if (gotShowScrollContentOnLoad) return varShowScrollContentOnLoad;
                    str = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.ShowScrollContentOnLoad");
                    if (str != null && str.Length != 0) {
                        if (str.ToLower() == "true" || str.ToLower() == "yes") varShowScrollContentOnLoad = true;
                        else                                                   varShowScrollContentOnLoad = false;
                        }
                    else                                                       varShowScrollContentOnLoad = false;
                    gotShowScrollContentOnLoad = true;
                    return varShowScrollContentOnLoad;
                    }
                }
        #endregion
        #region Hide Images On Tabs Control
            private static Boolean varHideImagesOnTabs = false;
            private static Boolean gotHideImagesOnTabs = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            protected static Boolean Internal_HideImagesOnTabs {
                get{String str;
                    if (gotHideImagesOnTabs) return varHideImagesOnTabs;
                    str = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.HideImagesOnTabs");
                    if (str != null && str.Length != 0) {
                        if (str.ToLower() == "true" || str.ToLower() == "yes") varHideImagesOnTabs = true;
                        else                                                   varHideImagesOnTabs = false;
                        }
                    else                                                       varHideImagesOnTabs = false;
                    gotHideImagesOnTabs = true;
                    return varHideImagesOnTabs;
                    }
                }
        #endregion
        #region Hide Images In Accordion Control
            private static Boolean varHideImagesOnAccordion = false;
            private static Boolean gotHideImagesOnAccordion = false;
            [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            protected static Boolean Internal_HideImagesOnAccordion {
                get{String str;
                    if (gotHideImagesOnAccordion) return varHideImagesOnAccordion;
                    str = _S.StringUtils.WebConfigAppSettings("Obrefen.Gardetra.WidgetsServerControls.HideImagesOnAccordion");
                    if (str != null && str.Length != 0) {
                        if (str.ToLower() == "true" || str.ToLower() == "yes") varHideImagesOnAccordion = true;
                        else                                                   varHideImagesOnAccordion = false;
                        }
                    else                                                       varHideImagesOnAccordion = false;
                    gotHideImagesOnAccordion = true;
                    return varHideImagesOnAccordion;
                    }
                }
        #endregion
        /// <summary>
        /// Protected, so only derived widgets can be created. All skin and configuration state
        /// lives in statics set up by the static constructor and the getters, so there is nothing
        /// to initialise per instance.
        /// </summary>
        protected WidgetWithSkin() {
            }
        }
    }
