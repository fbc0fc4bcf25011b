using System.Security.Principal;

using Microsoft.Win32;

using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.DataManager;
using Obrefen.MivaLix.PluginApp.DSPWebAPIConnection;
using Obrefen.MivaLix.PluginApp.PreviewManager;

namespace Obrefen.MivaLix.PluginApp.ConfigurationLogic
{
    /// <summary>
    /// Methods to get and set MivaLix / Activity Customizer MFD and port settings
    /// </summary>
    public class ConfigureDevices
    {
        /// <summary>
        /// Holds no state; the constructor does nothing.
        /// </summary>
        public ConfigureDevices()
        {
        }
    }

}
