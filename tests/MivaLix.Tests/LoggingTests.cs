/*
 * Starts the rotating log in a fresh temp folder, writes through the static Logger before and
 * after a config-change notice, then stops logging and checks that one file holds both messages. A
 * second start and stop under another name shows that the writer thread ended and can be brought
 * up again.
 */
using System;
using TraceLevel = System.Diagnostics.TraceLevel;
using System.IO;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.LogCoordinator;
using Xunit;

namespace MivaLix.Tests
{
	public class LoggingTests
	{
		[Fact]
		public void LoggerWritesThroughRotatingLogAndStopEndsTheThread()
		{
			string root = Path.Combine(Path.GetTempPath(), "mivalix-log-" + Guid.NewGuid().ToString("N"));
			RotatingLog.StartLogging("Test", root, 5, true, TraceLevel.Info);
			try
			{
				Logger.LogInfo("LoggingTests", "hello {0}", "log");
				RotatingLog.NotifyConfigChange();
				Logger.LogError("LoggingTests", "after config change");
			}
			finally
			{
				RotatingLog.StopLogging();
			}
			// The log file name carries the name given to StartLogging. Assert.Single shows that
			// the config change kept writing to the same file instead of starting another.
			string[] logs = Directory.GetFiles(root, "*-Ext-Test-*.log");
			Assert.Single(logs);
			string text = File.ReadAllText(logs[0]);
			Assert.Contains("hello log", text);
			Assert.Contains("after config change", text);
			// the thread has ended: a second start brings up a new one
			RotatingLog.StartLogging("Test2", root, 5, true, TraceLevel.Info);
			RotatingLog.StopLogging();
			Assert.Single(Directory.GetFiles(root, "*-Ext-Test2-*.log"));
		}
	}
}
