/*
 * Writes the display-text XML for an application ID as a text/xml response. When the lookup
 * returns null or an empty string, a fixed document is written instead, so the caller always
 * receives XML.
 */
using System;
using System.Web;
using Obrefen.MivaLix.PluginApp.BrowseLogic;
using Obrefen.MivaLix.PluginApp.Common;


namespace Obrefen.MivaLix.PluginApp.Web
{
    /// <summary>
    /// Summary description for DisplayTextCodebehind.
    /// </summary>
    public class DisplayTextCodebehind
    {
        /// <summary>
        /// Fallback document with the same root element but an empty label and description, so a
        /// client parsing the response still gets well-formed XML.
        /// </summary>
        private const String DEFAULT_DISPLAYTEXT = "<displayText xmlns=\"http://schemas.obrefen.com/office/cui/displaytext/1\">"
                                                  + "<label></label>"
                                                  + "<description></description>"
                                                  + "</displayText>";

        public void ProcessRequest(HttpContext context, String appID)
        {
            String strbBuffString = BrowseApplication.GetDisplayTextXmlString(appID);
            // Null and empty are treated alike; a whitespace-only string is passed through
            // unchanged.
            if (strbBuffString == null || strbBuffString.Length == 0)
            {
                strbBuffString = DEFAULT_DISPLAYTEXT;
            }


            context.Response.ContentType = "text/xml";
            context.Response.Write(strbBuffString);

        }

        public bool IsReusable
        {
            get { return false; }
        }
    }
}
