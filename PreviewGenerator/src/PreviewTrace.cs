/*
 * Info and Error pass the module name, message and format arguments unchanged to a shared static
 * logger.
 */
namespace PreviewGenerator
{
    public class PreviewTrace
    {
        /// <summary>
        /// Start and Stop have empty bodies, so calling them has no effect on logging.
        /// </summary>
        public static void Start()
        {

        }

        public static void Stop()
        {

        }

        public static void Info(string moduleName, string logMsg, params string[] fmtArgs)
        {
            Obrefen.MivaLix.PluginApp.LogCoordinator.StaticLog.LogInfo(moduleName, logMsg, fmtArgs);
        }

        public static void Error(string moduleName, string logMsg, params string[] fmtArgs)
        {
            Obrefen.MivaLix.PluginApp.LogCoordinator.StaticLog.LogError(moduleName, logMsg, fmtArgs);
        }
    }
}
