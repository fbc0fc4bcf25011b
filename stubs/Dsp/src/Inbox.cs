// Stand-in for the DSP back-end server: its scan inbox (inbox/ in the state folder, or the folder
// the appSetting DspInboxDir names). A device, or the application's virtual scan, writes a scan as
// [base].lck (a folder, made first), [base].xst (the scan template) and [base].[ext] (the image),
// then removes [base].lck. The inbox, polled every second, runs the workflow of the template's
// publication on the image (moved to a folder under work/), then removes both; a scan that fails
// goes to inbox-failed/.
using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Threading;

namespace MivaLix.DspStandIn
{
	internal sealed class Inbox
	{
		private static Timer timer = null;
		private static int busy = 0;

		private Inbox()
		{
		}

		internal static string Folder
		{
			get
			{
				string dir = ConfigurationManager.AppSettings["DspInboxDir"];
				if (dir == null || dir.Length == 0)
					return DspState.Dir("inbox");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		internal static void Start()
		{
			lock (typeof(Inbox))
			{
				if (timer == null)
					timer = new Timer(new TimerCallback(Poll), null, 0, 1000);
			}
			DspState.Log("inbox {0} watched", Folder);
		}

		private static void Poll(object state)
		{
			if (Interlocked.Exchange(ref busy, 1) == 1)
				return;
			try
			{
				string inbox = Folder;
				foreach (string template in Directory.GetFiles(inbox, "*.xst"))
				{
					string baseName = Path.GetFileNameWithoutExtension(template);
					if (Directory.Exists(Path.Combine(inbox, baseName + ".lck")))
						continue;
					string image = null;
					foreach (string file in Directory.GetFiles(inbox, baseName + ".*"))
						if (file != template && Path.GetFileNameWithoutExtension(file) == baseName)
							image = file;
					if (image != null)
						Run(template, image, baseName);
				}
			}
			catch (Exception e)
			{
				DspState.Log("inbox poll: {0}", e.Message);
			}
			finally
			{
				Interlocked.Exchange(ref busy, 0);
			}
		}

		/// <summary>
		/// Runs a scan in a work folder of its own, so that what the services leave beside the
		/// image goes with it.
		/// </summary>
		private static void Run(string template, string image, string baseName)
		{
			string work = DspState.Dir("work", Guid.NewGuid().ToString("N"));
			string scan = Path.Combine(work, Path.GetFileName(image));
			File.Move(image, scan);
			try
			{
				Hashtable values = Templates.Strings(File.ReadAllText(template));
				Publication pub = Publication.Find((string)values["PublicationID"]);
				if (pub == null)
					throw new InvalidOperationException("no publication '" + values["PublicationID"] + "'");
				string documentName = (string)values["DocumentObjectName"];
				Runner.RunScan(pub, scan, (documentName != null && documentName.Length > 0) ? documentName : baseName);
				if (pub.oneTimeUse)
					Publication.Delete(pub.id);
				File.Delete(template);
			}
			catch (Exception e)
			{
				DspState.Log("scan {0} failed: {1}", Path.GetFileName(image), e.Message);
				string failed = DspState.Dir("inbox-failed");
				foreach (string file in new string[] { template, scan })
				{
					string to = Path.Combine(failed, Path.GetFileName(file));
					if (File.Exists(to))
						File.Delete(to);
					File.Move(file, to);
				}
			}
			finally
			{
				Directory.Delete(work, true);
			}
		}
	}
}
