using System.Configuration;
using System.Web;
using System.Security.Principal;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.ConfigurationLogic;
using Obrefen.MivaLix.PluginApp.BrowseLogic;

namespace Obrefen.MivaLix.PluginApp.Web 
{
    /// <summary>
    /// WebAppUtils contains a collection of utility functions commonly used 
    /// by the plugin web UI  that have some dependency on the aspx plugin 
    /// architecture and thusly should be centered in the WebUI assembly.
    /// </summary>
    public class WebAppUtils
    {
        public const string IsFileWatcherStartedKey = "IsFileWatcherStarted";
        
        /// <summary>
        /// Check that the configuration pages are ready for display
        /// </summary>
        /// <returns>OpResult object containing display or deny information</returns>
        public static Obrefen.MivaLix.PluginApp.Common.OpResult CheckConfigPageReady(IPrincipal a_user,
                                                                                bool a_bCheckAdminRights, 
                                                                                System.Web.HttpApplicationState a_appState)
        {
            // a_appState is not consulted; the decision rests only on the user and the
            // admin-rights flag.
            Obrefen.MivaLix.PluginApp.Common.OpResult opr = ConfigureUtils.CheckAppServerState(a_user, a_bCheckAdminRights);
                
            return opr;
        }

        /// <summary>
        /// Check that the browsing pages are ready for display
        /// </summary>
        /// <returns>OpResult object containing display or deny information</returns>
        public static Obrefen.MivaLix.PluginApp.Common.OpResult CheckAppPageReady(System.Web.HttpApplicationState a_appState, string appID)
        {
            // The unboxing cast requires the application state to hold a bool under this key. A
            // missing entry gives null and throws NullReferenceException, and a value of another
            // type throws InvalidCastException.
            bool bFileWatcherStarted = (bool) a_appState[IsFileWatcherStartedKey];

            return Obrefen.MivaLix.PluginApp.BrowseLogic.BrowseApplication.CheckAppServerState(bFileWatcherStarted, appID); // only app-ID required.
        }

        /// <summary>
        /// Perform simple application check that's required to place the page in a safe state.
        /// </summary>
        public static void ConfigPageAppStateCheck(System.Web.UI.Page callingPage)
        {
            // Admin rights are always checked for configuration pages.
            Obrefen.MivaLix.PluginApp.Common.OpResult opr = CheckConfigPageReady(callingPage.User, true, callingPage.Application);

            if (!opr.Succeeded())
            {
                Logger.LogException("WebAppUtils.ConfigPageAppStateCheck", opr.InternalException);
                // Only access-denied and file-watcher start failures stop the page, rethrown with
                // the localized message. Every other failure is logged and the page is shown
                // anyway.
                if ((opr.InternalException is AccessDeniedException) || (opr.InternalException is FileWatcherStartException))
                {
                    throw new Common.ConfigurationException(opr.LocalizedErrorMessage);
                }
                return;
            }
        }
      
    } // end WebAppUtils class
} // end namespace
