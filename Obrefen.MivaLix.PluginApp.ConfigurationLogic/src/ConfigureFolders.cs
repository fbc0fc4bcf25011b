using System;
using System.Security.Principal;

using Microsoft.Win32.Security;

using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.DataManager;

namespace Obrefen.MivaLix.PluginApp.ConfigurationLogic
{
    /// <summary>
    /// Configure folders to match the preferences set in the file and the registry
    /// </summary>
    public class ConfigureFolders
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigureFolders()
        {
        }

        /// <summary>
        /// Sets the folder access rights based on current data in Settings
        /// </summary>
        public OpResult SetFolderAccess()
        {
            // Grants the web service account modify rights on the preview inbox and the
            // log folder, then records the outcome in Settings.
            Settings settings = new Settings();
            OpResult opResult = new OpResult();

            ConfigInfo ci = new ConfigInfo();

            //==========================================================================
            // Set access properly for the folders so that scan to applications can 
            // function properly.
            //==========================================================================
            Sid user = null;

            // Windows Server 2003 and later run ASP.NET as Network Service.
            OperatingSystem os = Environment.OSVersion;
            // Any 5.2 or newer version, or a major version above 5, selects Network Service; 5.0
            // and 5.1 fall back to the local ASPNET account.
            if (os.Version.Minor > 1 || os.Version.Major > 5) {
                user = Sids.NetworkService;
                Logger.LogInfo("SetFolderAccess", "Setting access for Network Service", new string[] { });           
            } else {
                user = new Sid("ASPNET");
                Logger.LogInfo("SetFolderAccess", "Setting access for ASPNet", new string[] { });     
            }
            
            // Both branches assign a Sid, so the else branch only runs if that assignment is
            // changed.
            if (user != null)
            {
                // A failure here is recorded but does not stop the log folder step; a later log
                // folder failure overwrites this result.
                try
                {
                    // Preview folders - need this access for scans received and deleted.
                    Logger.LogInfo("SetFolderAccess", "{0}", new string[] { settings.PreviewInboxPath });
                    AccessUtils.SetFileAccess(settings.PreviewInboxPath, user, (AccessType.GenericRead | AccessType.GenericWrite | AccessType.GenericExecute | AccessType.Delete));
                }
                catch (Exception ex)
                {
                    Logger.LogException("SetPreviewFolderAccess", ex);
                    opResult = new OpResult(OpStatus.Failed, ex, "ERROR_AUTHORIZATION_FAILURE_ACCESSING", new string[] { settings.PreviewInboxPath });
                }
            }
            else
            {
                Logger.LogError("SetFolderAccess", "No ASPNet user idenitified.  Access not set to {0}", new string[] { settings.PreviewInboxPath });
                opResult = new OpResult(OpStatus.Failed, null, "ERROR_GENERIC_BAD_INPUT", new string[] { });
            }
            // Runs whatever happened to the preview folder, so both folders are always attempted.
            try
            {
                // Log folders - all apps (WinNT/IIS/aspnet & WinNT/IIS/localsystem) need access
                Logger.LogInfo("SetFolderAccess", "{0}", new string[] { ci.LogPath });
                // The web service account is granted access; LocalSystem already has full access
                // by default.
                AccessUtils.SetFileAccess(ci.LogPath, user, (AccessType.GenericRead | AccessType.GenericWrite | AccessType.GenericExecute | AccessType.Delete));
            }
            catch (Exception ex)
            {
                Logger.LogException("SetFolderAccess", ex);
                opResult = new OpResult(OpStatus.Failed, ex, "ERROR_AUTHORIZATION_FAILURE_ACCESSING", new string[] { ci.LogPath });
            }

            // Persists success only when neither grant failed, since each failure replaces
            // opResult.
            settings.FolderAccessOkay = opResult.Succeeded();

            Logger.LogInfo("SetFolderAccess", "result={0}", new string[] { opResult.OpStatus.ToString() });
            return opResult;

        }
    }
}
