using System;
using System.Configuration;
using System.Web;
using System.Web.UI;
namespace Obrefen.Gardetra.WidgetsServerControls
{
    /// <summary>
    /// Static pass-throughs to the Page script registration members and appSettings, so controls
    /// reach them through one class.
    /// </summary>
    public class StringUtils
    {
        /// <summary>
        /// Inserts a place holder in the HTML. Place this in all of your Custom Server Controls (CSC's) which
        /// require startup scripts. This method will also insert the placeholder ONLY once. The placeholder
        /// will be displayed hidden in the HTML at the bottom of the page.
        /// </summary>
        /// <param name="String"></param>
        /// <returns>The method will return true the first time inserted, the second time someone calls it, and all there
        /// after the method will just return false.
        /// </returns>
        public static bool IncludePreloadImages(Page pg, String key)
        {
            // if null, return immediately
            if (pg == null) return false;

            // on postback or when already registered, return false
            if (pg.IsPostBack || pg.IsStartupScriptRegistered(key))
            {
                // Also false on every postback, even when the key was never registered during that
                // request.
                return false;
            }

            // register it
            pg.RegisterStartupScript(key, "");
            // The empty startup script only claims the key; later calls with the same key in this
            // request find it and return false.
            return true;
        }
        
        /// <summary>
        /// This wrapper and the ones below have no null check, so a null page throws
        /// NullReferenceException.
        /// </summary>
        public static bool IsClientScriptBlockRegistered(Page pg, String key)
        {
            return pg.IsClientScriptBlockRegistered(key);
        }
        
        public static void RegisterClientScriptBlock(Page pg, String key, String script)
        {
            pg.RegisterClientScriptBlock(key, script);
        }
        
        public static bool IsStartupScriptRegistered(Page pg, String key)
        {
            return pg.IsStartupScriptRegistered(key);
        }
        
        public static void RegisterStartupScript(Page pg, String key, String script)
        {
            pg.RegisterStartupScript(key, script);
        }

        /// <summary>
        /// Translate web.config AppSetting setting 
        /// </summary>
        /// <param name="String"></param>
        /// <returns>value</returns>
        public static String WebConfigAppSettings(String key)
        {
            // Null when the key is absent from appSettings.
            return ConfigurationSettings.AppSettings[key];
        }
    }
}
