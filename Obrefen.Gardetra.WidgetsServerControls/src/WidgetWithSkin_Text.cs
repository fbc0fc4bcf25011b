/*
 * Abstract widget base that keeps text and tooltip settings in ViewState and renders them. Text
 * can be localized through a page that implements ILangInfo, filled with TextFormatArgs split on
 * the delimiter characters, and HTML-encoded through GlobalUtilities at a level chosen by
 * HtmlEncodeText. Tooltips are written as a quoted value, or as a bare null when empty, with
 * optional br-to-&#13; conversion for title attributes.
 */
using System;
using System.ComponentModel;
using System.Web.UI;


namespace Obrefen.Gardetra.WidgetsServerControls
{
	[DefaultEvent("Click"), DefaultProperty("Text"), ParseChildren(false)] 
	public abstract class WidgetWithSkin_Text : WidgetWithSkin 
	{   


		[Bindable(true), Category("Appearance"), DefaultValue(""), Description("Text on the Widget.")]
		virtual public string Text 
		{
			get {  string s =  (string)ViewState["Text"]; return ( s == null ) ? String.Empty : s; }
			set {  ViewState["Text"] = value; }
		}

		[Bindable(true), Category("Appearance"), DefaultValue(""), Description("The Arguments {0}, {1} ... in the Text String.")]
		virtual public string TextFormatArgs 
		{
			get {  string s =  (string)ViewState["TextFormatArgs"]; return ( s == null ) ? String.Empty : s;}
			set {  ViewState["TextFormatArgs"] = value; }
		}

		[Bindable(true), Category("Appearance"), DefaultValue(","), Description("Delimeters for the Arguments {0}, {1} ... in the Text String. Default is Comma.")]
		virtual public string TextFormatArgDelimiters 
		{ 
			// When unset, arguments split on a comma.
			get {  string s =  (string)ViewState["TextFormatArgDelimiters"]; return ( s == null ) ? "," : s; }
			set {  ViewState["TextFormatArgDelimiters"] = value; }
		}

		[Bindable(true), Category("Behavior"), DefaultValue(""), Description("The Text of the tooltip displayed on the Widget.")]
		virtual public string ToolTip 
		{
			get {  string s =  (string)ViewState["ToolTip"]; return ( s == null ) ? String.Empty : s; }
			set {  ViewState["ToolTip"] = value; }
		}

		[Bindable(true), Category("Behavior"), DefaultValue(true), Description("Whether the Text is HTML Encoded. {true, false}. Default is DoHtmlEncoding Config Switch.")]
		virtual public bool HtmlEncodeText 
		{
			// When unset, follows Internal_DoHtmlEncoding rather than a fixed value.
			get { object pieceOfState =  ViewState["HtmlEncodeText"]; return (pieceOfState == null) ? Internal_DoHtmlEncoding : (bool)pieceOfState; }
			set { ViewState["HtmlEncodeText"]  = value; }
		}

		[Bindable(true), Category("Behavior"), DefaultValue(true), Description("Whether to Localize Text. {true, false}. Default is True.")]
		virtual public bool LocalizeText 
		{
			get { object pieceOfState =  ViewState["LocalizeText"]; return (pieceOfState == null) ? true : (bool)pieceOfState; }
			set { ViewState["LocalizeText"]  = value; }
		}

		[Bindable(true), Category("Behavior"), DefaultValue(true), Description("Whether to Localize Tooltip. {true, false}. Default is True.")]
		virtual public bool LocalizeToolTip 
		{
			get { object pieceOfState =  ViewState["LocalizeToolTip"]; return (pieceOfState == null) ? true : (bool)pieceOfState; }
			set { ViewState["LocalizeToolTip"]  = value; }
		}

		[Bindable(true), Category("Behavior"), DefaultValue(false), Description("Whether to Localize the TextFormatArgs. {true, false}. Default is False.")]
		virtual public bool LocalizeTextFormatArgs 
		{
			get { object pieceOfState =  ViewState["LocalizeTextFormatArgs"]; return (pieceOfState == null) ? false : (bool)pieceOfState; }
			set { ViewState["LocalizeTextFormatArgs"]  = value; }
		}


		/// <summary>
		/// Formats the text with custom values using their position (i.e. - {0}, {1} ...).
		/// </summary>
		/// <param name="formatString">The format string.</param>
		/// <param name="defaultText">The default text.</param>
		private string AddTextArgs(string formatString, string defaultText) 
		{
			if (defaultText != null && formatString.IndexOf("SDE_") != -1) 
				formatString = defaultText;
			if (TextFormatArgs == null || TextFormatArgs.Length < 1) return formatString;
			// Each character is a separate delimiter, so ";," splits on either one.
			char[] args = TextFormatArgDelimiters.ToCharArray();
			// Empty entries are kept, so "a,,b" yields three arguments.
			string[] formatArgs = TextFormatArgs.Split(args); // Split them individually
			ILangInfo temp = Page as ILangInfo;
			if (LocalizeTextFormatArgs && temp != null) 
			{
				int iMax = formatArgs.Length;
				for (int i = 0; i < iMax; i++) 
				{
					// Each argument is translated on its own, after splitting.
					formatArgs[i] = temp.getString(formatArgs[i]);
				}
			} 
			return String.Format(formatString, formatArgs);
		}



		virtual public void RenderText(HtmlTextWriter writer) { this.RenderText(writer,null); }

		virtual protected void RenderText(HtmlTextWriter writer,string defaultText) 
		{
			// Throws when the widget is not inside a server form.
			if (Page != null) Page.VerifyRenderingInServerForm(this); 
			if (Text == null || Text.Length == 0) return;
			if (InDesignMode) 
			{
				if (HtmlEncodeText) 
					writer.Write(GlobalUtilities.HtmlEncode_Normal(AddTextArgs(Text,defaultText))); 
				else 
					writer.Write(GlobalUtilities.HtmlEncode_Basic(AddTextArgs(Text,defaultText)));
			} 
			else 
			{
				ILangInfo temp = Page as ILangInfo;
				if (HtmlEncodeText) 
				{
					if ( temp == null || ! this.LocalizeText) writer.Write(GlobalUtilities.HtmlEncode_Normal(AddTextArgs(Text,defaultText))); 
					else writer.Write(GlobalUtilities.HtmlEncode_Normal(AddTextArgs(temp.getString(Text),defaultText)));
				} 
				else 
				{
					if ( temp == null || ! this.LocalizeText) writer.Write(GlobalUtilities.HtmlEncode_Basic(AddTextArgs(Text,defaultText))); 
					else writer.Write(GlobalUtilities.HtmlEncode_Basic(AddTextArgs(temp.getString(Text),defaultText)));
				} 
			} 
		}

		virtual protected void RenderUnencodedText(HtmlTextWriter writer) { RenderUnencodedText(writer,null); }

		/// <summary>
		/// Always uses Basic encoding, whatever HtmlEncodeText is set to.
		/// </summary>
		virtual protected void RenderUnencodedText(HtmlTextWriter writer,string defaultText) 
		{
			if (Text == null || Text.Length == 0) return;
			if (InDesignMode) 
			{
				writer.Write(GlobalUtilities.HtmlEncode_Basic(AddTextArgs(Text,defaultText)));
			} 
			else 
			{
				ILangInfo temp = Page as ILangInfo;
				if ( temp == null || ! this.LocalizeText) writer.Write(GlobalUtilities.HtmlEncode_Basic(AddTextArgs(Text,defaultText))); 
				else writer.Write(GlobalUtilities.HtmlEncode_Basic(AddTextArgs(temp.getString(Text),defaultText)));
			} 
		}

		/// <summary>
		/// Writes a title attribute only when a tooltip exists, so nothing is emitted otherwise.
		/// </summary>
		virtual protected void RenderTooltipTitle(HtmlTextWriter writer) 
		{
			if (ToolTip != null && ToolTip.Length > 0) 
			{
				writer.Write(" title=");
				// Double-quoted attribute with br tags turned into &#13; line breaks. Double
				// encoding is never used here.
				RenderTooltip(writer, '"',true,false); 
			}
		}	

		/// <summary>
		/// Single-quoted, with no br conversion and encoding allowed; an empty tooltip writes a
		/// bare null instead of a quoted string.
		/// </summary>
		virtual public void RenderTooltip(HtmlTextWriter writer) { RenderTooltip(writer, '\'',false,true); }

		/// <summary>
		/// Double encoding is used only when both HtmlEncodeText and encodeHTML are true; otherwise
		/// Normal encoding is used. In design mode, localization and br replacement are skipped.
		/// </summary>
		virtual protected void RenderTooltip(HtmlTextWriter writer, char quoteCharacter, bool replaceBr, bool encodeHTML) 
		{
			if (InDesignMode) 
			{
				if (ToolTip == null || ToolTip.Length == 0)
					writer.Write("null"); 
				else 
				{
					writer.Write(quoteCharacter);
					if (HtmlEncodeText && encodeHTML!=false) 
						writer.Write(GlobalUtilities.HtmlEncode_Double(ToolTip)); 
					else 
						writer.Write(GlobalUtilities.HtmlEncode_Normal(ToolTip));
					writer.Write(quoteCharacter);
				} 
			} 
			else 
			{
				ILangInfo temp = Page as ILangInfo;
				// The ToolTip getter never returns null, so Length is safe here.
				if (ToolTip.Length == 0)
					writer.Write("null"); 
				else 
				{
					writer.Write(quoteCharacter);
					// br tags are replaced in the already-encoded output.
					if (replaceBr) 
					{
						if (HtmlEncodeText && encodeHTML!=false) 
						{
							if ( temp == null || ! this.LocalizeToolTip) writer.Write(GlobalUtilities.HtmlEncode_Double(ToolTip).Replace("<br/>","&#13;").Replace("<br>","&#13;")); 
							else writer.Write(GlobalUtilities.HtmlEncode_Double(temp.getString(ToolTip)).Replace("<br/>","&#13;").Replace("<br>","&#13;"));
						} 
						else 
						{
							if ( temp == null || ! this.LocalizeToolTip) writer.Write(GlobalUtilities.HtmlEncode_Normal(ToolTip).Replace("<br/>","&#13;").Replace("<br>","&#13;")); 
							else writer.Write(GlobalUtilities.HtmlEncode_Normal(temp.getString(ToolTip)).Replace("<br/>","&#13;").Replace("<br>","&#13;"));
						} 
					} 
					else 
					{
						if (HtmlEncodeText && encodeHTML!=false) 
						{
							if ( temp == null || ! this.LocalizeToolTip) writer.Write(GlobalUtilities.HtmlEncode_Double(ToolTip)); 
							else writer.Write(GlobalUtilities.HtmlEncode_Double(temp.getString(ToolTip)));
						} 
						else 
						{
							if ( temp == null || ! this.LocalizeToolTip) writer.Write(GlobalUtilities.HtmlEncode_Normal(ToolTip)); 
							else writer.Write(GlobalUtilities.HtmlEncode_Normal(temp.getString(ToolTip)));
						}
					}
					writer.Write(quoteCharacter);
				} 
			} 
		}




	}
}
