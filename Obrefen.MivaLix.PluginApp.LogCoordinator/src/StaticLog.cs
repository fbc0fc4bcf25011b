/*
 * Gives callers static logging calls that tag a message with a CustomTraceLevel and hand it to
 * Log, which invokes each handler in the multicast loggerHandlers delegate. The static constructor
 * subscribes Tracer.LogHandler, so messages reach Trace filtering by default. Others can join or
 * leave through the LoggerHandlers event. Formatting with fmtArgs is left to the handlers.
 */
using System;

namespace Obrefen.MivaLix.PluginApp.LogCoordinator
{
	public class StaticLog : System.EventArgs
	{
		#region LogHandler

		private static Obrefen.MivaLix.PluginApp.LogCoordinator.LogHandler loggerHandlers;
		public static event Obrefen.MivaLix.PluginApp.LogCoordinator.LogHandler LoggerHandlers
		{
			// Synchronized on a static accessor locks the type, so concurrent subscribe and
			// unsubscribe calls do not lose updates.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { loggerHandlers += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { loggerHandlers -= value; }
		}

		static StaticLog()
		{
			loggerHandlers += new Obrefen.MivaLix.PluginApp.LogCoordinator.LogHandler(Tracer.LogHandler);
		}

		#endregion

		#region LogInfo

		public static void LogInfo(string moduleName, string logMsg, params string[] fmtArgs)
		{
			Log(CustomTraceLevel.INFO, moduleName, logMsg, fmtArgs);
		}

		#endregion

		#region LogWarning

		public static void LogWarning(string moduleName, string logMsg, params string[] fmtArgs)
		{
			Log(CustomTraceLevel.WARN, moduleName, logMsg, fmtArgs);
		}

		#endregion

		#region LogError

		public static void LogError(string moduleName, string logMsg, params string[] fmtArgs)
		{
			Log(CustomTraceLevel.ERROR, moduleName, logMsg, fmtArgs);
		}

		#endregion

		#region LogVerbose

		public static void LogVerbose(string moduleName, string logMsg, params string[] fmtArgs)
		{
			Log(CustomTraceLevel.VERBOSE, moduleName, logMsg, fmtArgs);
		}

		#endregion

		#region LogException

		public static void LogException(string moduleName, System.Exception e, string logMsg, params string[] fmtArgs)
		{
			// Only a non-empty caller message gets its own entry; the two-argument overload passes
			// string.Empty to skip it.
			if(logMsg != string.Empty)
			{
				Log(CustomTraceLevel.EXCEPTION, moduleName, logMsg, fmtArgs);
			}
			// The exception's message, one level of inner message and the stack trace follow as
			// separate EXCEPTION entries.
			Log(CustomTraceLevel.EXCEPTION, moduleName, e.Message);

			if ( e.InnerException != null )
			Log(CustomTraceLevel.EXCEPTION, moduleName, e.InnerException.Message);

			Log(CustomTraceLevel.EXCEPTION, moduleName, e.StackTrace);
		}

		public static void LogException(string moduleName, System.Exception e)
		{
			LogException(moduleName, e, string.Empty);
		}

		#endregion

		#region Log

		public static void Log(CustomTraceLevel level, string moduleName, string logMsg, params string[] fmtArgs)
		{
			if(loggerHandlers != null)
			{
				loggerHandlers(level, moduleName, logMsg, fmtArgs);
			}
		}

		#endregion
	}
}
