/*
 * Severity levels and the handler signature StaticLog uses to pass messages to subscribers.
 */
namespace Obrefen.MivaLix.PluginApp.LogCoordinator
{
	public enum CustomTraceLevel
	{
		ERROR = 0,
		WARN = 1,
		INFO = 2,
		VERBOSE = 3,
		EXCEPTION = 4
	}

	public delegate void LogHandler(CustomTraceLevel level, string moduleName, string logMsg, params string[] fmtArgs);
}
