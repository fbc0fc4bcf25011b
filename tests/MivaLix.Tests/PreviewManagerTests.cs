/*
 * Drives the process-wide PreviewRequestManager against the preview inbox read from Settings. Each
 * test registers a listener for a new job, creates the job folder under a _TMP name and renames it
 * so it appears complete. Then it either fires the preview event by hand or starts the watcher and
 * waits for the listener. Dispose stops the manager and removes the requests and folders.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using TraceLevel = System.Diagnostics.TraceLevel;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.DataManager;
using Obrefen.MivaLix.PluginApp.LogCoordinator;
using Obrefen.MivaLix.PluginApp.PreviewManager;
using Xunit;

namespace MivaLix.Tests
{
	/// <summary>
	/// The preview manager (PreviewManager) in this process, on the preview inbox of App.config (Preview.Path,
	/// the app's): job folders written there as PreviewGenerator leaves them reach their listeners,
	/// whose failures on the watcher's thread are logged.
	/// </summary>
	public class PreviewManagerTests : IDisposable
	{
		private readonly string inbox;
		private readonly ArrayList jobs = new ArrayList();

		public PreviewManagerTests()
		{
			// The call runs MonoConfig's static constructor, which restores the test configuration
			// before Settings reads the inbox path from it.
			MonoConfig.Ensure();
			inbox = new Settings().PreviewInboxPath;
			Directory.CreateDirectory(inbox);
		}

		public void Dispose()
		{
			PreviewRequestManager.Stop();
			foreach (string job in jobs)
			{
				PreviewRequestManager.Instance.DeleteRequest(job);
				// An IOException, which covers a folder already gone or still in use, is ignored
				// so the remaining jobs are still cleaned up.
				try { Directory.Delete(Path.Combine(inbox, job), true); } catch (IOException) { }
			}
		}

		/// <summary>
		/// A job with its listener, whose folder is written as [job]_TMP and renamed to [job].
		/// </summary>
		private string Job(PreviewEventHandler listener)
		{
			string job = Guid.NewGuid().ToString();
			jobs.Add(job);
			PreviewRequestManager.Instance.AddRequest(job, listener);
			string tmp = Path.Combine(inbox, job + "_TMP");
			Directory.CreateDirectory(tmp);
			File.WriteAllText(Path.Combine(tmp, "scan.tif"), "");
			File.WriteAllText(Path.Combine(tmp, "scan-000.jpeg"), "");
			// The rename comes last so the folder shows up under the job name with both files
			// already in place.
			Directory.Move(tmp, Path.Combine(inbox, job));
			return job;
		}

		[Fact]
		public void ThePreviewEventNamesTheFilesOfTheJobFolderByFileUri()
		{
			ThumbnailList thumbnails = null;
			string job = Job(delegate(object sender, PreviewEventArgs e) { thumbnails = e.PreviewImages; });
			PreviewRequestManager.Instance.FirePreviewEvent(job, PreviewEventType.PreviewPagesAvailable);
			// LocalPath turns the file URI back into a path so it can be compared with the folder
			// built here.
			Assert.Equal(Path.Combine(inbox, job, "scan.tif"), new Uri(thumbnails.SourceImageUri).LocalPath);
			Assert.Equal(Path.Combine(inbox, job, "scan-000.jpeg"), new Uri(thumbnails.GetImage(0)).LocalPath);
		}

		[Fact]
		public void AListenerFailingOnTheWatcherThreadIsCaughtAndLogged()
		{
			string logs = Path.Combine(Path.GetTempPath(), "mivalix-log-" + Guid.NewGuid().ToString("N"));
			RotatingLog.StartLogging("Preview", logs, 1, true, TraceLevel.Info);
			string job;
			try
			{
				PreviewRequestManager.Start(false);
				ManualResetEvent called = new ManualResetEvent(false);
				job = Job(delegate { called.Set(); throw new InvalidOperationException("listener failed"); });
				Assert.True(called.WaitOne(10000), "the listener was not called");
				// After the listener sets the event it still throws, and the watcher thread needs
				// time to log that before logging is stopped.
				Thread.Sleep(500);
			}
			finally
			{
				RotatingLog.StopLogging();
			}
			string text = File.ReadAllText(Directory.GetFiles(logs)[0]);
			Directory.Delete(logs, true);
			Assert.Contains("Preview event for entry '" + job + "' failed: System.InvalidOperationException: listener failed", text);
		}
	}
}
