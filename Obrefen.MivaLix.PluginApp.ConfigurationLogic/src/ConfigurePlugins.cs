namespace Obrefen.MivaLix.PluginApp.ConfigurationLogic
{
    using Obrefen.MivaLix.PluginApp.DataManager;
    using Obrefen.MivaLix.PluginApp.Common;
    using Obrefen.MivaLix.PluginApp.MFDConnection;
    

    /// <summary>
    /// Class for configuring install'd plugins (DLLs)
    /// </summary>
    public class ConfigurePlugins
    {
        private PluginManager pMgr = new PluginManager();
  
        #region Constructors...
        public ConfigurePlugins()
        {
        }
        #endregion

        #region Public Interface...

        /// <summary>
        /// Get a list of installed plugins
        /// </summary>
        /// <param name="active">specifies whether to get a list of active, or inactive plugins</param>
        /// <returns>array of PluginData objects ... length = 0 if none found</returns>
        public PluginData[] GetPlugins(bool active)
        {
            // The array comes from the plugin manager without any filtering or copying.
            PluginData[] plugins = pMgr.GetList(active);
            return plugins;
        }

        #endregion
    }
}
