using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Specialized;
using System.Threading;

namespace Obrefen.MivaLix.PluginApp.LogCoordinator {
	/// <summary>
	/// This class implement a simple rotating log function. Configuration changes are signalled to the
	/// logging thread through a global event.
	/// </summary>
	public class RotatingLog {
		//	Lengths of these constants are important for the output formatting.
		private const string INFO    = "Info:     ";
		private const string WARN    = "Warning:  ";
		private const string ERROR   = "Error:    ";
		private const string DEFAULT_SWITCH = "TraceSwitch"; //The default TraceSwitch

		public const string LOGGING_CONFIG_CHANGED_EVENT = @"Global\ObrefenLoggingConfigChangedEvent";
		private static readonly TraceSwitch m_TraceSwitch = new TraceSwitch(DEFAULT_SWITCH, "switch for displaying trace messages");
		private static readonly ListDictionary _extraSwitches = new ListDictionary(); //The Name-based TraceSwitches.

		private static AutoResetEvent _loggingShutdownEvent = new AutoResetEvent(false);
		private static Thread _loggingThread = null;
		private static volatile bool running = false;

		public static void Info(String a_strModule, String a_strValue) {
			if(m_TraceSwitch.TraceInfo)
				WriteTrace(INFO, a_strModule, a_strValue);
		}
		
		public static void Info(String a_strModule, String a_strFormat, params object[] a_args) {
			if(m_TraceSwitch.TraceInfo)
				WriteTrace(INFO,a_strModule,a_strFormat,a_args);
		}

		public static void InfoNamed(string switchName, string moduleName, string Value) {
			if(SwitchEnabled(switchName, TraceLevel.Info))
				WriteTrace(INFO, moduleName, Value);
		}
		
		public static void InfoNamed(string switchName, String moduleName, String format, params object[] args) {
			if(SwitchEnabled(switchName, TraceLevel.Info))
				WriteTrace(INFO, moduleName, format, args);
		}
		
		public static void Warn(String a_strModule, String a_strValue) {
			if(m_TraceSwitch.TraceWarning)
				WriteTrace(WARN, a_strModule, a_strValue);
		}
		
		public static void Warn(String a_strModule, String a_strFormat, params object[] a_args) {
			if(m_TraceSwitch.TraceWarning)
				WriteTrace(WARN, a_strModule, a_strFormat, a_args);
		}

		public static void WarnNamed(string switchName, string moduleName, string Value) {
			if(SwitchEnabled(switchName, TraceLevel.Warning))
				WriteTrace(WARN, moduleName, Value);
		}
		
		public static void WarnNamed(string switchName, String moduleName, String format, params object[] args) {
			if(SwitchEnabled(switchName, TraceLevel.Warning))
				WriteTrace(WARN, moduleName, format, args);
		}

		public static void Error(String a_strModule, String a_strValue) {
			if(m_TraceSwitch.TraceError)
				WriteTrace(ERROR, a_strModule, a_strValue);
		}
		
		public static void Error(String a_strModule, String a_strFormat, params object[] a_args) {
			if(m_TraceSwitch.TraceError)
				WriteTrace(ERROR, a_strModule, a_strFormat, a_args);
		}
		
		public static void ErrorNamed(string switchName, string moduleName, string Value) {
			if(SwitchEnabled(switchName, TraceLevel.Error))
				WriteTrace(ERROR, moduleName, Value);
		}
		
		public static void ErrorNamed(string switchName, String moduleName, String format, params object[] args) {
			if(SwitchEnabled(switchName, TraceLevel.Error))
				WriteTrace(ERROR, moduleName, format, args);
		}
		

		private static void WriteTrace(String a_strLevel, String a_strModule, String a_strValue) {
			try {
				System.DateTime now = System.DateTime.Now;
				System.Text.StringBuilder builder = new System.Text.StringBuilder(now.ToString("MM-dd-yy HH:mm:ss."));
				builder.Append(now.Millisecond);
				builder.Append("\t");
				builder.Append(a_strModule);
				builder.Append("\t");
				builder.Append(a_strLevel);
				builder.Append(a_strValue);
				Trace.WriteLine(builder.ToString());
			}
			catch {
			}
		}
		
		private static void WriteTrace(String a_strLevel, String a_strModule, String a_strFormat, params object[] a_args) {
			try {
				string strStr = String.Format(a_strFormat, a_args);
				WriteTrace(a_strLevel, a_strModule, strStr);
			}
			catch {
			}
		}
		
		private static bool SwitchEnabled( string switchName, TraceLevel level ) {
			TraceSwitch traceSwitch = (TraceSwitch) _extraSwitches[switchName];
			if( traceSwitch == null ) {
				traceSwitch = new TraceSwitch(switchName, "switch for displaying trace messages");
				_extraSwitches[switchName] = traceSwitch;
			}
			switch( level ) {
			case TraceLevel.Error:
				return traceSwitch.TraceError;
			case TraceLevel.Info:
				return traceSwitch.TraceInfo;
			case TraceLevel.Verbose:
				return traceSwitch.TraceVerbose;
			case TraceLevel.Warning:
				return traceSwitch.TraceWarning;
			}
			return false;
		}		

		public static void SetTraceLevel(TraceLevel newLevel) {
			m_TraceSwitch.Level = newLevel;
		}

		public static void SetNamedTraceLevel(string switchName, TraceLevel newLevel) {
			bool unUsed = SwitchEnabled(switchName, newLevel);
			TraceSwitch traceSwitch = (TraceSwitch) _extraSwitches[switchName];
			traceSwitch.Level = newLevel;
		}

		/// <summary>
		/// Start the logging thread
		/// </summary>
		/// <param name="process">The process writing the log files</param>
		/// <param name="logRoot">The root directory of the log files</param>
		/// <param name="saveDays">The amount of days to save the logs</param>
		/// <param name="enabled">Logging status</param>
		/// <param name="traceLevel">The trace level</param>
		public static void StartLogging(string process, string logRoot, int saveDays, bool enabled, TraceLevel traceLevel) {
			if(!running) {
				running = false;
				LoggingThread log = new LoggingThread(process, _loggingShutdownEvent, logRoot, saveDays, enabled, traceLevel);
				_loggingThread = new Thread(new ThreadStart(log.LoggingProc));
				_loggingThread.Start();
				int wait = 30;
				while(!running && wait-- > 0)
					Thread.Sleep(100);
			}
		}

		/// <summary>
		/// Stop the logging thread
		/// </summary>
		public static void StopLogging() {
			if(running) {
				_loggingShutdownEvent.Set();
				int wait = 100;
				while(running && wait-- > 0)
					Thread.Sleep(100);
			}
		}
		
		/// <summary>
		/// Notify the logging thread that the configuration was changed
		/// </summary>
		public static void NotifyConfigChange() {
			try {
				GlobalEvent.SetEvent(LOGGING_CONFIG_CHANGED_EVENT);
			}
			catch {
			}
		}

		private class LoggingThread {
			private String _logRoot;
			private AutoResetEvent _shutdownEvent;
			private IntPtr _configChangedEvent;
			private String _process;
			private TraceLevel _traceLevel;
			private TextWriterTraceListener _currentListener = null;
			private String _currentLogFile = null;
			private bool _enabled = false;
			private int _saveDays = 5; //Keep 5 days of logs, NOT including today's log

			/// <summary>
			/// Initialize the thread
			/// </summary>
			/// <param name="process">The process writing the log files</param>
			/// <param name="shutdownEvent">The AutoResetEvent that gets set when it's time to exit</param>
			/// <param name="logRoot">The root directory of the log files</param>
			/// <param name="saveDays">The amount of days to save the logs</param>
			/// <param name="enabled">Logging status</param>
			/// <param name="traceLevel">The trace level</param>
			public LoggingThread(string process, AutoResetEvent shutdownEvent, string logRoot, int saveDays, bool enabled, TraceLevel traceLevel) {
				_process = process;
				_shutdownEvent = shutdownEvent;
				_configChangedEvent = GlobalEvent.CreateEvent(LOGGING_CONFIG_CHANGED_EVENT);

				// create log directory
				try {
					if (!System.IO.Directory.Exists(logRoot))
						System.IO.Directory.CreateDirectory(logRoot);
				}
				catch {} // nothing we can do, just try to continue
				_logRoot = logRoot;
				_saveDays = saveDays;
				_enabled = enabled;
				_traceLevel = traceLevel;
			}

			/// <summary>
			/// The logging procedure
			/// </summary>
			public void LoggingProc() {
				IntPtr[] events = _configChangedEvent != IntPtr.Zero ? new IntPtr[] {_shutdownEvent.Handle, _configChangedEvent} : new IntPtr[] {_shutdownEvent.Handle};
				const int WAIT_TIMEOUT = 0x00000102;
				int retval = WAIT_TIMEOUT;
				
				// Keep looping until the shutdown event is signaled
				do {
					ReadSettings();
					RegisterListener();
					CleanupOldLogs();
					
					RotatingLog.running = true;
					retval = GlobalEvent.WaitAny(events, CalculateTimeUntilMidnight());
				} while(retval != 0);

				GlobalEvent.CloseEvent(_configChangedEvent);
				if(_currentListener != null) {
					Trace.Listeners.Remove(_currentListener);
					_currentListener = null;
				}
				RotatingLog.running = false;
			}

			/// <summary>
			/// Manage the TextWriterTraceListener
			/// </summary>
			protected void RegisterListener() {
				try {
					String logPath = System.IO.Path.Combine(_logRoot, GenerateLogName(_process));
					// Log output is not enabled, stop the listener
					if (!_enabled) {
						if(_currentListener != null) {
							Trace.Listeners.Remove(_currentListener);
							_currentListener = null;
						}
						return;
					}
					
					// If the log path is the same as last time, don't do anything
					if(_currentLogFile != null && String.Compare(logPath, _currentLogFile, true) == 0) {
						return;
					}

					// Remove the old listener (and flush the data to the stream)
					if(_currentListener != null) {
						Trace.Listeners.Remove(_currentListener);
						_currentListener = null;
					}

					// Add a header to the file if we're creating the first entry for the day
					if(!File.Exists(logPath)) {
						AddLogHeader(logPath);
					}

					_currentListener = new TextWriterTraceListener(logPath);
					_currentLogFile = logPath;
					Trace.AutoFlush = true;
					Trace.Listeners.Add(_currentListener);
				}
				catch {
				}
			}

			/// <summary>
			/// Clean up and delete old log files
			/// </summary>
			protected void CleanupOldLogs() {
				// make sure that we have specified a log path previously
				if (_logRoot == null) return;

				// For each log file, take the date from the last three hyphen-separated parts
				// and delete the file if it's older than _saveDays
				String[] files;
				try {
					files = System.IO.Directory.GetFiles(_logRoot, "*.log");
				}
				catch {
					return;
				}
				foreach(String file in files) {
					try {
						string date = System.IO.Path.GetFileNameWithoutExtension(file);
						string[] parts = date.Split('-');
						int len = parts.Length;
						if (len >= 5) {
							string dateAsString = String.Format("{0}-{1}-{2}", parts[len-3], parts[len-2], parts[len-1]);
							System.DateTime logDate = System.DateTime.Parse(dateAsString);

							// if the logDate is older then the date passed in,
							if(logDate < System.DateTime.Today.Subtract(new System.TimeSpan(_saveDays,0,0,0))) {
								System.IO.File.Delete(file);
							}
						}
					}
					catch {
					}
				}
			}

			/// <summary>
			/// Calculate the time from now until midnight. This will construct a valid timeout in milliseconds for
			/// the WaitAny call.
			/// </summary>
			protected int CalculateTimeUntilMidnight() {
				System.DateTime midnight = System.DateTime.Today.AddDays(1);
				System.TimeSpan ts = midnight - System.DateTime.Now;
				return System.Convert.ToInt32(ts.TotalMilliseconds);
			}

			/// <summary>
			/// Apply the configured trace level
			/// </summary>
			protected void ReadSettings() {
				RotatingLog.SetTraceLevel(_traceLevel);
			}

			protected string GenerateLogName(string process) {
				string logname = String.Format("{0}-Ext-{1}-{2}.log", System.Environment.MachineName, process,
					System.DateTime.Now.ToString("yyyy-MM-dd"));
				return logname;
			}

			protected void AddLogHeader(string filename) {
				using(StreamWriter st = new StreamWriter(filename, true)) {
					st.WriteLine("********************************************");
					st.WriteLine("* Version: {0}", "1.0");
					st.WriteLine("* Build: {0}", "1.0.x.x");
					st.WriteLine("********************************************");
				}
			}
		}
	}
}
