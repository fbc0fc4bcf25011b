/*
 * Defines the pages a browse session can be on, the files-or-folders browse mode, and the delegate
 * signature for scan-start events.
 */
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.DataManager;
using Obrefen.MivaLix.PluginApp.LocationManager;
using Obrefen.MivaLix.PluginApp.PreviewManager;

namespace Obrefen.MivaLix.PluginApp.BrowseLogic
{
	public enum BrowsePageID
	{
		None = 0,
		Unknown,
		Startup,
		Login,
		SelectLocation,
		Preview,
		Options,
		LargePreview,
		GetLocationCredentials
	}
	public enum BrowseTypeID
	{
		/// <summary>
		/// Files and folders have explicit values 1 and 2, and None is 0.
		/// </summary>
		None = 0,
		BrowseFiles = 1,
		BrowseFolders = 2,
	}
	public delegate void StartScanEventDelegate(object sender, ScanEventArgs e);
}
