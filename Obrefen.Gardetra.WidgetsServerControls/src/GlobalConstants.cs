/*
 * Gathers the configuration key names and fallback values that the widget controls use for skins,
 * cookies, asset paths, layout flags, timing, spacing and visible text. Most settings pair a key
 * string with a default const of the matching type, and every key string starts with the namespace
 * followed by a dot. Because every member is const, its value is compiled into each caller, so
 * code in another assembly keeps the old value until it is rebuilt.
 */
namespace Obrefen.Gardetra.WidgetsServerControls {

/// <summary>
/// All constants specific to the Widgets assembly are captured in this one place.
/// </summary>
public class GlobalConstants {  

	// Skin, Asset and other global values

	public const string configurationFileSkinKey="Obrefen.Gardetra.WidgetsServerControls.Skin";
	/// <summary>
	/// Fallback paired with configurationFileSkinKey; it is a plain skin name with no path
	/// separators.
	/// </summary>
	public const string defaultDesignSkin="obrefen1";
	/// <summary>
	/// Cookie name for the skin choice; cookieSkinExpiresDays beside it holds 365 as a whole
	/// number.
	/// </summary>
	public const string cookieSkinName="_GardetraSkin";
	public const int cookieSkinExpiresDays=365;

	/// <summary>
	/// A separate cookie name from the skin cookie, so the two values are stored in different
	/// cookies.
	/// </summary>
	public const string cookieSettingsName="UserPreferences";

	public const string configurationFileAssetPathKey="Obrefen.Gardetra.WidgetsServerControls.AssetPath";
	/// <summary>
	/// The default asset path is relative and ends in a slash, so a file name can be appended
	/// directly.
	/// </summary>
	public const string defaultAssetPath="assets/";

	/// <summary>
	/// Of the boolean defaults here, only the two StyledLabel ones,
	/// defaultDefaultStyledLabelViewState and defaultStyledLabelIgnoreBlanks, are true; all the
	/// others are false.
	/// </summary>
	public const string configurationFileDoHtmlEncodingKey="Obrefen.Gardetra.WidgetsServerControls.DoHtmlEncoding";		
	public const bool defaultDoHtmlEncoding=false;

	public const string configurationFileAddWhiteSpaceAfterLabelsKey="Obrefen.Gardetra.WidgetsServerControls.AddWhiteSpaceAfterLabels";
	public const bool defaultAddWhiteSpaceAfterLabels=false;		

	public const string configurationFileAddWhiteSpaceAfterHyperlinksKey="Obrefen.Gardetra.WidgetsServerControls.AddWhiteSpaceAfterHyperlinks";
	public const bool defaultAddWhiteSpaceAfterHyperlinks=false;		

	public const string configurationFileShowScrollContentOnLoadKey="Obrefen.Gardetra.WidgetsServerControls.ShowScrollContentOnLoad";
	/// <summary>
	/// DynamicResizing reads a flag of the same name,
	/// WidgetWithSkin.Internal_ShowScrollContentOnLoad, to choose display:block or display:none for
	/// percentage-sized scrolling divs.
	/// </summary>
	public const bool defaultShowScrollContentOnLoad=false;
		
	public const string configurationFileHideImagesOnTabsKey="Obrefen.Gardetra.WidgetsServerControls.HideImagesOnTabs";
	public const bool defaultHideImagesOnTabs=false;

	public const string configurationFileHideImagesOnAccordionKey="Obrefen.Gardetra.WidgetsServerControls.HideImagesOnAccordion";
	public const bool defaultHideImagesOnAccordion=false;


	public const string configurationFileDefaultStyledLabelViewStateKey="Obrefen.Gardetra.WidgetsServerControls.DefaultStyledLabelViewState";		
	public const bool defaultDefaultStyledLabelViewState=true; // For Backwards Compatibility
	public const string configurationFileStyledLabelIgnoreBlanksKey="Obrefen.Gardetra.WidgetsServerControls.StyledLabelIgnoreBlanks";		
	public const bool defaultStyledLabelIgnoreBlanks=true;		

	public const string configurationFileDefaultDisplayLogoInFooterKey="Obrefen.Gardetra.WidgetsServerControls.DefaultDisplayLogoInFooter";		
	public const bool defaultDefaultDisplayLogoInFooter=false; // For Backwards Compatibility

	public const string configurationFileDefaultCenteredFooterKey="Obrefen.Gardetra.WidgetsServerControls.DefaultCenteredFooter";		
	public const bool defaultDefaultCenteredFooter=false; // For Backwards Compatibility
		
	public const string configurationFileDefaultBoxTypeKey="Obrefen.Gardetra.WidgetsServerControls.DefaultBoxType";		
	/// <summary>
	/// These consts are enum-typed, which C# allows because an enum value is a compile-time
	/// constant of its underlying integer type; renumbering BoxSurroundType, WaitIndicatorType or
	/// NewWindowForURLsType members changes what callers compiled against these consts hold.
	/// </summary>
	public const BoxSurroundType defaultDefaultBoxType=BoxSurroundType.AllBoxed;
		
	public const string configurationFileDefaultBusyTypeKey="Obrefen.Gardetra.WidgetsServerControls.DefaultBusyType";		
	public const WaitIndicatorType defaultDefaultBusyType=WaitIndicatorType.Vista;

	public const string configurationFileDefaultNewWindowForURLsKey="Obrefen.Gardetra.WidgetsServerControls.DefaultNewWindowForURLs";		
	public const NewWindowForURLsType defaultDefaultNewWindowForURLs=NewWindowForURLsType.On;


	/// <summary>
	/// This key and the three spacer keys below are named configuration... rather than
	/// configurationFile..., but their strings use the same namespace prefix as the rest; the four
	/// int defaults are 5, 10, 10 and 5.
	/// </summary>
	public const string configurationPageWaitSecsKey="Obrefen.Gardetra.WidgetsServerControls.PageWaitSecs";		
	public const int defaultPageWaitSecs=5;

	public const string configurationExcessDelaySecsKey="Obrefen.Gardetra.WidgetsServerControls.ExcessDelaySecs";		
	public const int defaultExcessDelaySecs=10;

	/// <summary>
	/// The only default here with no matching configuration key, so no key from this class can
	/// override it.
	/// </summary>
	public const int defaultTabSetLeftIndent=7;

	/// <summary>
	/// A key with no default const, so callers get no fallback value from this class when it is
	/// absent.
	/// </summary>
	public const string configurationFileExcludedSkinsKey="Obrefen.Gardetra.WidgetsServerControls.ExcludedSkins";

	// Code Formatting options
	
	public const string configurationFileHtmlCommentsKey="Obrefen.Gardetra.WidgetsServerControls.HtmlComments";		
	/// <summary>
	/// All six formatting options in this group default to false.
	/// </summary>
	public const bool defaultHtmlComments=false;

	public const string configurationFilePrettySpacingKey="Obrefen.Gardetra.WidgetsServerControls.PrettySpacing";		
	public const bool defaultPrettySpacing=false;

	public const string configurationFileUseCommentedJSFileKey="Obrefen.Gardetra.WidgetsServerControls.UseCommentedJSFile";		
	public const bool defaultUseCommentedJSFile=false;

	public const string configurationFileExpandRenderingKey="Obrefen.Gardetra.WidgetsServerControls.ExpandRendering";		
	public const bool defaultExpandRendering=false;

	public const string configurationFileExpandHtcBehaviorsKey="Obrefen.Gardetra.WidgetsServerControls.ExpandHtcBehaviors";		
	public const bool defaultExpandHtcBehaviors=false;

	public const string configurationFileDisplayPreloadedImagesKey="Obrefen.Gardetra.WidgetsServerControls.DisplayPreloadedImages";		
	public const bool defaultDisplayPreloadedImages=false;

	// Text Strings used in widgets

	public const string configurationFileTextForGoKey1="Obrefen.Gardetra.WidgetsServerControls.TextForGo";		
	public const string configurationFileTextForGoKey2="Obrefen.Gardetra.WidgetsServerControls.TextforGo";		
	public const string defaultTextForGo="Go";

	public const string configurationFileTextForPleaseWaitKey1="Obrefen.Gardetra.WidgetsServerControls.TextForPleaseWait";		
	public const string configurationFileTextForPleaseWaitKey2="Obrefen.Gardetra.WidgetsServerControls.TextforPleaseWait";		
	public const string defaultTextForPleaseWait="Please Wait";

	public const string configurationFileTextForOfKey1="Obrefen.Gardetra.WidgetsServerControls.TextForOf";		
	public const string configurationFileTextForOfKey2="Obrefen.Gardetra.WidgetsServerControls.TextforOf";		
	public const string defaultTextForOf="of";

	public const string configurationFileTextForCharSearchTipKey1="Obrefen.Gardetra.WidgetsServerControls.TextForCharSearchTip";		
	public const string configurationFileTextForCharSearchTipKey2="Obrefen.Gardetra.WidgetsServerControls.TextforCharSearchTip";		
	public const string defaultTextForCharSearchTip="To search across pages, type the first character of the requested item.";

	public const string configurationFileTextForOpenKey1="Obrefen.Gardetra.WidgetsServerControls.TextForOpen";		
	public const string configurationFileTextForOpenKey2="Obrefen.Gardetra.WidgetsServerControls.TextforOpen";		
	public const string defaultTextForOpen="Open";

	public const string configurationFileTextForOpenInNewWindowKey1="Obrefen.Gardetra.WidgetsServerControls.TextForOpenInNewWindow";		
	public const string configurationFileTextForOpenInNewWindowKey2="Obrefen.Gardetra.WidgetsServerControls.TextforOpenInNewWindow";		
	public const string defaultTextForOpenInNewWindow="Open in New Window";

	public const string configurationFileTextForCopyrightKey1="Obrefen.Gardetra.WidgetsServerControls.TextForCopyright";		
	public const string configurationFileTextForCopyrightKey2="Obrefen.Gardetra.WidgetsServerControls.TextforCopyright";		
	/// <summary>
	/// Contains a {0} placeholder, which stays literal unless the text is passed through
	/// string.Format with one argument.
	/// </summary>
	public const string defaultTextForCopyright="Copyright © 1996-{0} Obrefen Corporation. All rights reserved.";

	public const string configurationFileTextForStopInstructionsKey1="Obrefen.Gardetra.WidgetsServerControls.TextForStopInstructions";		
	public const string configurationFileTextForStopInstructionsKey2="Obrefen.Gardetra.WidgetsServerControls.TextforStopInstructions";		
	/// <summary>
	/// Already holds HTML markup, a numeric character reference for the apostrophe and a br tag, so
	/// HTML-encoding it on output would show the markup as text.
	/// </summary>
	public const string defaultTextForStopInstructions="To cancel the request, press the browser &#039;Stop&#039; button.<br/>(Twice may be necessary)";

	public const string configurationFileTextForExcessiveDelayKey1="Obrefen.Gardetra.WidgetsServerControls.TextForExcessiveDelay";		
	public const string configurationFileTextForExcessiveDelayKey2="Obrefen.Gardetra.WidgetsServerControls.TextForExcessiveDelay";		
	/// <summary>
	/// Contains br tags, so it shows as intended only when written out without HTML encoding.
	/// </summary>
	public const string defaultTextForExcessiveDelay="There seems to be an excessive delay on the client running the browser.<br/><br/>Consult the release documentation for potential remedies to this problem.";

	public const string configurationFileTextForHideDialogueKey1="Obrefen.Gardetra.WidgetsServerControls.TextForHideDialogue";		
	public const string configurationFileTextForHideDialogueKey2="Obrefen.Gardetra.WidgetsServerControls.TextforHideDialogue";		
	public const string defaultTextForHideDialogue="Hide this dialogue in future.";

	public const string configurationFileTextForCloseDialogueKey1="Obrefen.Gardetra.WidgetsServerControls.TextForCloseDialogue";		
	public const string configurationFileTextForCloseDialogueKey2="Obrefen.Gardetra.WidgetsServerControls.TextforCloseDialogue";		
	public const string defaultTextForCloseDialogue="Close";

	public const string configurationFileTextForTimedActionKey1="Obrefen.Gardetra.WidgetsServerControls.TextForTimedAction";		
	public const string configurationFileTextForTimedActionKey2="Obrefen.Gardetra.WidgetsServerControls.TextforTimedAction";		
	/// <summary>
	/// The {m} and {s} tokens are not positional placeholders, so passing this text to
	/// string.Format would throw a FormatException; they have to be replaced as plain text.
	/// </summary>
	public const string defaultTextForTimedAction="{m}:{s}";

	public const string configurationFileTextForCacheWarningKey1="Obrefen.Gardetra.WidgetsServerControls.TextForCacheWarning";		
	public const string configurationFileTextForCacheWarningKey2="Obrefen.Gardetra.WidgetsServerControls.TextforCacheWarning";		
	public const string defaultTextForCacheWarning="Cached Version Warning";

	public const string configurationFileTextForWidgetsJavaScriptVerKey1="Obrefen.Gardetra.WidgetsServerControls.TextForWidgetsJavaScriptVer";		
	public const string configurationFileTextForWidgetsJavaScriptVerKey2="Obrefen.Gardetra.WidgetsServerControls.TextForWidgetsJavaScriptVer";		
	public const string defaultTextForWidgetsJavaScriptVer="Widgets JavaScript File Version";

	public const string configurationFileTextForWidgetsAssemblyVerKey1="Obrefen.Gardetra.WidgetsServerControls.TextForWidgetsAssemblyVer";		
	public const string configurationFileTextForWidgetsAssemblyVerKey2="Obrefen.Gardetra.WidgetsServerControls.TextForWidgetsAssemblyVer";		
	public const string defaultTextForWidgetsAssemblyVer="Widgets .Net Assembly Version";

	public const string configurationFileTextForCacheRemedyKey1="Obrefen.Gardetra.WidgetsServerControls.TextForCacheRemedy";		
	public const string configurationFileTextForCacheRemedyKey2="Obrefen.Gardetra.WidgetsServerControls.TextforCacheRemedy";		
	/// <summary>
	/// The doubled backslashes leave a backslash followed by n in the string, which works as a
	/// newline escape only inside a JavaScript string literal and appears literally anywhere else.
	/// </summary>
	public const string defaultTextForCacheRemedy="Possible Solutions\\n1) Try Browser Refresh.\\n2) Using the Tools menu, clear the Browser Cache.\\n\\n(Closing the browser will not clear the cache)";

	public const string configurationBottomSpacerKey="Obrefen.Gardetra.WidgetsServerControls.BottomSpacer";		
	public const int defaultBottomSpacer=10;

	public const string configurationFootNoteSpacerKey="Obrefen.Gardetra.WidgetsServerControls.FootNoteSpacer";		
	public const int defaultFootNoteSpacer=5;

	public const string configurationFileJavaScriptFunctionNameCalledOnItemChangeKey="Obrefen.Gardetra.WidgetsServerControls.JavaScriptFunctionNameCalledOnItemChange";		
	public const string defaultJavaScriptFunctionNameCalledOnItemChange="";		

	public const string configurationFileJavaScriptFunctionNameCalledOnSubItemChangeKey="Obrefen.Gardetra.WidgetsServerControls.JavaScriptFunctionNameCalledOnSubItemChange";		
	public const string defaultJavaScriptFunctionNameCalledOnSubItemChange="";		


}

}
