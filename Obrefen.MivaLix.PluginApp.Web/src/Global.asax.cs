using System;
using System.Web;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.ConfigurationLogic;
using Obrefen.MivaLix.PluginApp.LogCoordinator;
using Obrefen.MivaLix.PluginApp.PreviewManager;

namespace Obrefen.MivaLix.PluginApp.Web
{
	/// <summary>
	/// Starts what the pages rely on: the log, the certificate policy and the preview manager
	/// (whose state the device pages read under WebAppUtils.IsFileWatcherStartedKey).
	/// </summary>
	public class Global : System.Web.HttpApplication
	{
		protected void Application_Start(object sender, EventArgs e)
		{
			ConfigInfo cInfo = new ConfigInfo();
			RotatingLog.StartLogging("Web", cInfo.LogPath, cInfo.NumDaysToKeepLogs, cInfo.IsLoggingEnabled, cInfo.LogLevel);
			RotatingLog.Info("Global", "============== Application start {0} ==============", DateTime.Now);

			ConfigureDB.ApplyCurrentCertificateSettings();

			bool bFileWatcherStarted = false;
			try
			{
				ConfigureDB.StartPreviewManager(true);
				bFileWatcherStarted = true;
			}
			catch (Exception ex)
			{
				Logger.LogException("Global.Application_Start", ex, "The preview manager did not start.");
			}
			Application[WebAppUtils.IsFileWatcherStartedKey] = bFileWatcherStarted;
		}

		protected void Application_End(object sender, EventArgs e)
		{
			PreviewRequestManager.Stop();
			RotatingLog.StopLogging();
		}
	}
}
