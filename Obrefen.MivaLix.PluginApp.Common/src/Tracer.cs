using System;
using System.Diagnostics;
using System.Collections.Specialized;

namespace Obrefen.MivaLix.PluginApp.Common
{
	public class Tracer
	{
		/// <summary>
		/// LogHandler: chokepoint logging for all tracing.
		/// </summary>
		/// <param name="level">Trace level</param>
		/// <param name="moduleName">The module writing to trace.</param>
		/// <param name="logMsg">The formatted message string</param>
		/// <param name="fmtArgs">Sequence of string options.</param>
		internal static void LogHandler (TraceLevel level, string moduleName, string logMsg, params String[] fmtArgs)
		{
			// Formatting happens only when arguments are passed, so a message with literal braces
			// and no arguments is written as-is instead of throwing FormatException.
			string fmtedMsg = ( fmtArgs == null || fmtArgs.Length == 0 ? logMsg : String.Format (logMsg, fmtArgs)) ;

			switch (level)
			{
				case TraceLevel.ERROR:
					if (m_TraceSwitch.TraceError)
					{
						WriteTrace (level, moduleName, fmtedMsg);
					}
					break;
				// EXCEPTION shares the warning threshold and is written labeled as WARN.
				case TraceLevel.EXCEPTION:
				case TraceLevel.WARN:
					if (m_TraceSwitch.TraceWarning)
					{
						WriteTrace (TraceLevel.WARN, moduleName, fmtedMsg);
					}
					break;
				case TraceLevel.INFO:
					if (m_TraceSwitch.TraceInfo)
					{
						WriteTrace (level, moduleName, fmtedMsg);
					}
					break;
				case TraceLevel.VERBOSE:
					if (m_TraceSwitch.TraceVerbose)
					{
						WriteTrace (level, moduleName, fmtedMsg);
					}
					break;
				// Any other level is dropped without output.
				default:
					break;
			}
		}

		/// <summary>
		/// WriteTrace: writes a time-stamped trace line.
		/// </summary>
		/// <param name="level">Trace severity level.</param>
		/// <param name="moduleName">The module writing to trace.</param>
		/// <param name="fmtedMsg">The formatted message string</param>
		private static void WriteTrace (TraceLevel level, string moduleName, string fmtedMsg)
		{
			if (fmtedMsg == null)
			{
				return;
			}

			// Any failure while building or writing the line is swallowed, so tracing never throws
			// into the caller.
			try
			{
				DateTime now = DateTime.Now;
				// Milliseconds are appended without zero padding, so 7 ms prints as ".7" and 70 ms
				// as ".70".
				System.Text.StringBuilder traceString = new System.Text.StringBuilder (
					now.ToString("MM-dd-yy HH:mm:ss."));
				// Append ms.
				traceString.Append(now.Millisecond); 
				traceString.Append("\t");

				// Append the severity level.
				traceString.Append(level.ToString());
				traceString.Append("\t");

				// Append the module name.
				traceString.Append(moduleName);
				traceString.Append(":  ");

				// Append the trace message.
				traceString.Append(fmtedMsg);

				// Display the string.
				Trace.WriteLine(traceString.ToString());
			}
			catch
			{}
		}

		private const string DEFAULT_SWITCH = "TraceSwitch";
		/// <summary>
		/// The level comes from the configured switch named "TraceSwitch"; when none is configured
		/// the switch is Off and nothing is written.
		/// </summary>
		private static TraceSwitch m_TraceSwitch = new TraceSwitch (DEFAULT_SWITCH, "switch for displaying trace messages");
		private static ListDictionary _extraSwitches = new ListDictionary();
	}
}
