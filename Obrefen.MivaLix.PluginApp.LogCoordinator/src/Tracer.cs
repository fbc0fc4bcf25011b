/*
 * Formats and filters messages handed over by StaticLog. LogHandler applies string.Format when
 * arguments are present and checks the level against the TraceSwitch named "TraceSwitch".
 * WriteTrace then writes one timestamped, tab-separated line to System.Diagnostics.Trace, which
 * reaches whatever listeners are registered, such as the one RotatingLog adds.
 */
using System;
using System.Diagnostics;
using System.Collections.Specialized;

namespace Obrefen.MivaLix.PluginApp.LogCoordinator
{
	///<summary>
	/// Static Class
	/// Performs logging on TRUE state of a TraceSwitch.
	///</summary>
	public class Tracer
	{
		#region private members

		private const string DEFAULT_SWITCH = "TraceSwitch";

		#endregion

		internal static void LogHandler(CustomTraceLevel level, string moduleName, string logMsg, params string[] fmtArgs)
		{
			// Braces in logMsg are only parsed when arguments are given, so a message like "{x}"
			// without arguments passes through unchanged.
			string fmtedMsg = (fmtArgs == null || fmtArgs.Length == 0)? logMsg : string.Format(logMsg, fmtArgs);
			switch (level)
			{
				case CustomTraceLevel.ERROR:
					if (m_TraceSwitch.TraceError)
					{
						WriteTrace(CustomTraceLevel.ERROR, moduleName, fmtedMsg);
					}
					break;		
				case CustomTraceLevel.EXCEPTION:
				// EXCEPTION entries share the warning threshold and are written with the WARN
				// label.
				case CustomTraceLevel.WARN:
					if (m_TraceSwitch.TraceWarning)
					{
						WriteTrace(CustomTraceLevel.WARN, moduleName, fmtedMsg);
					}
					break;		
				case CustomTraceLevel.INFO:
					if (m_TraceSwitch.TraceInfo)
					{		
						WriteTrace(CustomTraceLevel.INFO, moduleName, fmtedMsg);
					}
					break;
				case CustomTraceLevel.VERBOSE:
					if (m_TraceSwitch.TraceInfo)
					{		
						WriteTrace(CustomTraceLevel.VERBOSE, moduleName, fmtedMsg);
					}
					break;	
			}
		}

		private static void WriteTrace(CustomTraceLevel level, string moduleName, string fmtedMsg)
		{
			if(fmtedMsg == null)
			{
				return;
			}
			try
			{
				System.DateTime now = System.DateTime.Now;
				// Milliseconds are appended without padding, so 7 ms shows as ".7" and 70 ms as
				// ".70".
				System.Text.StringBuilder builder = new System.Text.StringBuilder(now.ToString("MM-dd-yy HH:mm:ss."));
				builder.Append(now.Millisecond);
				builder.Append("\t");
				builder.Append(level.ToString());
				builder.Append("\t");
				builder.Append(moduleName);
				builder.Append(":  ");
				builder.Append(fmtedMsg);
				System.Diagnostics.Trace.WriteLine(builder.ToString());
			}
			catch
			{
			}
		}

		//The default TraceSwitch
        private readonly static TraceSwitch m_TraceSwitch = new TraceSwitch(DEFAULT_SWITCH, "switch for displaying trace messages");

		//The Name-based TraceSwitches.
        private readonly static ListDictionary _extraSwitches = new ListDictionary();

	}
}
