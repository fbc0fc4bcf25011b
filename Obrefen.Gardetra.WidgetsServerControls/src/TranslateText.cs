/*
 * Produces the HTML-ready text of a text widget. Null or empty input gives an empty string. Any
 * other text is encoded with HtmlEncode_Normal when the control's HtmlEncodeText is set, and with
 * HtmlEncode_Basic otherwise. Outside design mode the text first goes through the page's
 * ILangInfo.getString, but only when the page implements that interface and the control's
 * LocalizeText is set.
 */
using System;
using System.Resources;
using System.Web;
using System.Web.UI;

namespace Obrefen.Gardetra.WidgetsServerControls
{
    // translate plain text to language
    public class TranslateText
    {
        public static String getTranslation(Control ctl, String s)
        {
            String t = null;

            if (s == null || s.Length == 0)
            {
                t = "";
            }
            else if (WidgetWithSkin.InDesignMode)
            {
                // In design mode LocalizeText and the page are not consulted. ctl must be a
                // WidgetWithSkin_Text, or this cast throws.
                if (((WidgetWithSkin_Text)ctl).HtmlEncodeText)
                {
                    t = GlobalUtilities.HtmlEncode_Normal(s);
                }
                else
                {
                    t = GlobalUtilities.HtmlEncode_Basic(s);
                }
            }
            else
            {
                // as yields null for a page that does not implement ILangInfo, and that sends the
                // text through unlocalized.
                ILangInfo l = ctl.Page as ILangInfo;

                if (((WidgetWithSkin_Text)ctl).HtmlEncodeText)
                {
                    if (l == null || !((WidgetWithSkin_Text)ctl).LocalizeText)
                    {
                        t = GlobalUtilities.HtmlEncode_Normal(s);
                    }
                    else

                        t = GlobalUtilities.HtmlEncode_Normal(l.getString(s));
                }
                else
                {

                    if (l == null || !((WidgetWithSkin_Text)ctl).LocalizeText)
                    {
                        t = GlobalUtilities.HtmlEncode_Basic(s);
                    }
                    else
                    {
                        t = GlobalUtilities.HtmlEncode_Basic(l.getString(s));
                    }
                }
            }
            return t;
        }
    }
}
