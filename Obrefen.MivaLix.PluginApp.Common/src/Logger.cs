/*
 * Provides static wrappers that forward a module name, a message and format arguments to
 * RotatingLog. Verbose messages are written at Info level, and all exception output is written at
 * Warn level. LogException writes each piece as its own entry: the caller's message (skipped when
 * empty), the exception message, the immediate inner exception's message, and the stack trace.
 */
using System;

using Obrefen.MivaLix.PluginApp.LogCoordinator;


namespace Obrefen.MivaLix.PluginApp.Common
{
	/// <summary>
	/// Provides interface for event logging, calling RotatingLog methods
	/// </summary>
	public class Logger
	{
		public static void LogInfo( string moduleName, string logMsg, params string [] fmtArgs )
		{
			// The (object[]) cast passes the string array as the params array itself, so each
			// string is a separate format argument rather than one argument.
			RotatingLog.Info( moduleName, logMsg, (object[]) fmtArgs );
		}

		public static void LogWarning( string moduleName, string logMsg, params string [] fmtArgs )
		{
			RotatingLog.Warn( moduleName, logMsg, (object[]) fmtArgs );
		}

		public static void LogError( string moduleName, string logMsg, params string [] fmtArgs )
		{
			RotatingLog.Error( moduleName, logMsg, (object[]) fmtArgs );
		}

        public static void LogError( string moduleName, ErrorRef errorRef, string logMsg, params string [] fmtArgs )
        {
            // Prepends the reference's ToString text, giving "[Error Ref: <ref>] <message>" before
            // formatting.
            RotatingLog.Error( moduleName, "[Error Ref: " + errorRef.ToString() + "] " + logMsg, (object[]) fmtArgs );
        }

		public static void LogVerbose( string moduleName, string logMsg, params string [] fmtArgs )
		{
			// Log verbose messages as informational for plugins...
			RotatingLog.Info( moduleName, logMsg, (object[]) fmtArgs );
		}

		public static void LogException( string moduleName,	Exception e,	string logMsg, params string [] fmtArgs )
		{
			// Log the caller's message
			if( logMsg != String.Empty ) 
				RotatingLog.Warn( moduleName, logMsg, (object[]) fmtArgs );

			// Log exception message and stack trace...
			RotatingLog.Warn( moduleName, e.Message );
			// Only one level of inner exception is logged; deeper nested exceptions add nothing.
			if( e.InnerException != null )
				RotatingLog.Warn( moduleName, e.InnerException.Message );
			RotatingLog.Warn( moduleName, e.StackTrace );
		}

        public static void LogException( string moduleName, Exception e )
        {
            // An empty message makes the overload skip the caller line and log only the exception
            // details.
            LogException( moduleName, e, string.Empty, string.Empty );
        }

	}

	public enum TraceLevel
	{
		ERROR,
		WARN,
		INFO,
		VERBOSE,
		EXCEPTION,
	}
}
