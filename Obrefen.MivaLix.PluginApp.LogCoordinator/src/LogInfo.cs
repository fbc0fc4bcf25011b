using System;
using System.Configuration;

namespace Obrefen.MivaLix.PluginApp.LogCoordinator{
	/// <summary>
	/// This data is pulled from the managed code's configuration file
	/// </summary>
	public class LogInfo
	{
		public static string id_LogName = "RotatingLog.Name";
		public static string id_IsLoggingEnabled = "RotatingLog.Enabled";
		public static string id_NumDaysToKeepLogs = "RotatingLog.Days";
		public static string id_LogPath = "RotatingLog.Path";
		public static string id_LogLevel = "RotatingLog.Level";

		public static string LogName
		{
			get
			{
				// Returns null when the key is absent from appSettings.
				return ConfigurationSettings.AppSettings[id_LogName];
			}
		}

		public static int NumDaysToKeepLogs
		{
			get
			{ 
				// Falls back to 5 when the key is missing or is not an integer, since Int32.Parse
				// throws on both and the exception is swallowed.
				int iNumDaysToKeepLogs = 5;
				try
				{
					iNumDaysToKeepLogs = Int32.Parse( ConfigurationSettings.AppSettings[id_NumDaysToKeepLogs]);
				}
				catch{}

				return iNumDaysToKeepLogs;
			}
		}

		public static bool IsLoggingEnabled
		{
			get
			{ 
				// A missing or unparseable value leaves logging enabled.
				bool bIsLoggingEnabled = true;
				try
				{
					bIsLoggingEnabled = Boolean.Parse( ConfigurationSettings.AppSettings[id_IsLoggingEnabled]);
				}
				catch{}
				return bIsLoggingEnabled;
			}
		}

		public static string LogPath
		{
			get
			{
				return ConfigurationSettings.AppSettings[id_LogPath];
			}
		}

		public static System.Diagnostics.TraceLevel LogLevel
		{
			get
			{
				System.Diagnostics.TraceLevel logLevel = System.Diagnostics.TraceLevel.Verbose;
				try
				{
					// Enum.Parse here is case-sensitive and also accepts numbers, so "2" gives
					// Info. Anything it rejects, such as "verbose", falls back to Verbose.
					logLevel = (System.Diagnostics.TraceLevel) System.Enum.Parse( typeof(System.Diagnostics.TraceLevel), ConfigurationSettings.AppSettings[id_LogLevel]);
				}
				catch{}
				return logLevel;
			}
		}

	}//class

}

/*
Here's a template.  Place these tags in a managed application's configuration file


  <appSettings> 
    <!-- the power tool logging values -->
    <add key="RotatingLog.Name" value="ext.log" />
    <add key="RotatingLog.Path" value="c:\logs\" />
    <add key="RotatingLog.Enabled" value="true" />
    <add key="RotatingLog.Days" value="10" />
    <add key="RotatingLog.Level" value="Verbose" />
  </appSettings>

*/
