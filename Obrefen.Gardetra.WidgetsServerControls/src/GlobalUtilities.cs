using System;
using System.Text;
using System.Web;

namespace Obrefen.Gardetra.WidgetsServerControls
{
    /// <summary>
    /// Cookie and encoding helpers shared by the widgets.
    /// </summary>
    public class GlobalUtilities
    {
        /// <summary>
        /// Value stored under key in the settings cookie (GlobalConstants.cookieSettingsName) of
        /// the current request. Empty string, never null, when the cookie or key is absent, and
        /// always in design mode, where there is no request.
        /// </summary>
        public static String ReadCookieSetting(String key, Boolean inDesignMode)
        {
            if (inDesignMode || HttpContext.Current == null) return "";
            HttpCookie cookie = HttpContext.Current.Request.Cookies[GlobalConstants.cookieSettingsName];
            if (cookie == null) return "";
            String val = cookie[key];
            return (val == null) ? "" : val;
        }

        /// <summary>
        /// For text that may hold markup (HtmlEncodeText off): only the quotes are encoded, so the
        /// result can sit in a quoted attribute or script string. Entities and tags pass through.
        /// </summary>
        public static String HtmlEncode_Basic(String s)
        {
            if (s == null) return "";
            return s.Replace("\"", "&quot;").Replace("'", "&#039;");
        }

        /// <summary>
        /// Full encoding of &amp;, &lt;, &gt; and both quotes. Line-break tags (&lt;br&gt;,
        /// &lt;br/&gt;) are kept, so callers can still turn them into tooltip line breaks.
        /// </summary>
        public static String HtmlEncode_Normal(String s)
        {
            if (s == null) return "";
            StringBuilder sb = new StringBuilder(s.Length + 16);
            foreach (char c in s)
            {
                switch (c)
                {
                    case '&':  sb.Append("&amp;");  break;
                    case '<':  sb.Append("&lt;");   break;
                    case '>':  sb.Append("&gt;");   break;
                    case '"':  sb.Append("&quot;"); break;
                    case '\'': sb.Append("&#039;"); break;
                    default:   sb.Append(c);        break;
                }
            }
            return sb.Replace("&lt;br/&gt;", "<br/>").Replace("&lt;br&gt;", "<br>").ToString();
        }

        /// <summary>
        /// Encoded twice, for text that is decoded once as an attribute and again when script
        /// writes it into the page.
        /// </summary>
        public static String HtmlEncode_Double(String s)
        {
            return HtmlEncode_Normal(HtmlEncode_Normal(s));
        }

        /// <summary>
        /// Escapes single quotes for use inside a JavaScript '...' literal.
        /// </summary>
        public static String EscapeSingleQuotes(String s)
        {
            if (s == null) return "";
            return s.Replace("'", "\\'");
        }
    }
}
