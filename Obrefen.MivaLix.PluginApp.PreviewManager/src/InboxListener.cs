using System;
using System.IO;
using System.Threading;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.DataManager;

namespace Obrefen.MivaLix.PluginApp.PreviewManager
{
    /// <summary>
    /// Singleton that watches for new entries in the preview inbox.
    /// Calls code to remove expired inbox entries.
    /// </summary>
    internal sealed class InboxListener
    {
        /// <summary>
        /// The single listener owns one watcher and one cleanup timer for the whole process.
        /// </summary>
        public static readonly InboxListener Instance = new InboxListener();

        // General constants
        //
        private const string MODULE_NAME = "InboxListener";

        // Private data members
        //
        private FileSystemWatcher   _inboxWatcher = null;
        private Timer               _inboxCleanoutTimer = null;

        private InboxListener()
        {
        }

        /// <summary>
        /// Gets the preview inbox from the DB DataProperties instance, or throws an exception.
        /// </summary>
		internal string InboxPath
        {
            get
            {
                // The setting is read again on every access, so a changed inbox path applies to
                // later reads without a restart.
                string inboxPath = new Settings().PreviewInboxPath;
                if (inboxPath == null || inboxPath.Length == 0)
                {
                    Logger.LogError(MODULE_NAME, "Unable to get an inbox path from the DB (configuration needed?)");
                    throw new DBConfigurationException(String.Format("Unable to find DB setting '{0}'", "PreviewInboxPath"));
                }
                
                return inboxPath;
            }
        }

        /// <summary>
        /// Start this preview service.
        /// </summary>
        /// <param name="successRequired">True - if anything here fails, the subsequent exception 
        /// which will be thrown needs to be handled.  False - if a failure occurs, the failure 
        /// is quietly logged and disregarded.</param>
        internal void Start(bool successRequired)
        {
            // Stop all cleanup activities
            //
            Stop();

            // The watcher starts before the cleanup timer. A watcher failure always throws, even
            // when success is not required, so cleanup then does not start.
            StartInboxWatcher(successRequired);
            StartInboxCleanup(successRequired);

        } // end Start()

        /// <summary>
        /// Start inbox watcher (listening for filesystem changes).
        /// </summary>
        /// <param name="successRequired"></param>
        private void StartInboxWatcher(bool successRequired)
        {
            string moduleName = "InboxListener.StartInboxWatcher";

            
            Logger.LogInfo(moduleName, "start starting inbox watcher");
            string inboxPath = null;

            try
            {
                inboxPath = InboxPath;
            }
            catch (Exception dbError)
            {
                if (successRequired)
                {
                    Logger.LogError(moduleName, "attempt to read inbox path caught: "  + dbError);
                    // The path could not be read, so no path is given to the exception.
                    throw new FileWatcherStartException("?");
                }
                else
                {
                    // Configuration is allowed to be absent - just quietly return.
                    // This allows managers to startup if the UI has not been used yet to
                    // configure items.
                    Logger.LogInfo(moduleName, "unable to find inbox path, but not currently required so just returning.");
                    return;
                }
            }

            try
            {
                _inboxWatcher = new FileSystemWatcher(inboxPath);
                // Only renames are watched; the job folder is expected to appear in the inbox
                // under its job id through a rename, so created or changed events never fire a
                // preview.
                _inboxWatcher.Renamed += new RenamedEventHandler(OnInboxEntryRenamed);
                _inboxWatcher.EnableRaisingEvents = true;
                Logger.LogInfo(moduleName, "Inbox watcher started");
            }
            catch (Exception e)
            {
                Logger.LogError(moduleName, "Caught Exception: " + e);
                throw new FileWatcherStartException(inboxPath);
            }    	
        }

        /// <summary>
        /// Starts the timer that periodically removes expired job entries from the inbox.
        /// </summary>
        /// <param name="successRequired"></param>
        private void StartInboxCleanup(bool successRequired)
        {
            string moduleName = "InboxListener.StartInboxCleanup";

            Logger.LogInfo(moduleName, "start starting inbox cleanup timer");

            // Turn off the inbox cleanup timer imediately if the debug setting 
            // is present in the registry and is "off".
            //
            string cleanupFlag = "true";

            try
            {
                cleanupFlag = 
                    new RegistryManager("Debug").Read("runPreviewCleanup", "true").ToLower();
            }
            catch (Exception)
            {
                // Ignore all errors (default is 'true' anyway).
            }

            // Only "false" or "off" disable cleanup, in any letter case after ToLower; any other
            // value, or a read failure, leaves it on.
            if (cleanupFlag != null && 
				(cleanupFlag.Equals("false") || cleanupFlag.Equals("off")))
            {
                Logger.LogInfo(moduleName, "inbox cleanup timer not started because registry debug setting 'runPreviewCleanup' has inbox cleanup turned off.");
                return;
            }


            try
            {
                // copy the value so we can expose the intervalMsecs as a parameter
                // and start/stop the timer when the setting is changed
                int intervalMsecs = new Settings().JobExpirTimerMinutes * 60000;

                // Create a timer to fire cleanup at the configured interval, with first time starting after 30 second delay.
                //
                _inboxCleanoutTimer =  new Timer(new TimerCallback(TimeToCleanup),
                                                 new TimerState(intervalMsecs), 
                                                 30000,  // wait 30 seconds to get started
                                                 intervalMsecs
                                                 );               
                Logger.LogInfo(moduleName, "inbox cleanup timer started.");
            }
            catch (Exception e)
            {
                if (successRequired)
                {
                    Logger.LogError(moduleName, "Caught Exception: " + e);
                    throw new InboxCleanupTimerException();
                }
                else
                {
                    // The format string has no argument supplied, so {0} is logged as written.
                    Logger.LogInfo(moduleName, "Caught Exception: {0}; ignoring, since succcess not required.");
                }
            }
            }

        /// <summary>
        /// This gets called whenever a move or rename event occurs in the inbox watcher directory.
        /// The renamed entry is named after the jobID, so when this is called, the
        /// PreviewRequestManager is notified that a preview is available.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void OnInboxEntryRenamed(object source, RenamedEventArgs e)
        {
            Logger.LogVerbose(MODULE_NAME, "Got renamed event for entry " + e.FullPath);
            // e.Name is the path relative to the watched folder, which equals the job id only for
            // entries directly in the inbox. This runs on the watcher's thread, where nothing else
            // would catch or log a listener's failure, so it is caught and logged here.
            try
            {
                PreviewRequestManager.Instance.FirePreviewEvent(e.Name, PreviewEventType.PreviewPagesAvailable);
            }
            catch (Exception ex)
            {
                Logger.LogError(MODULE_NAME, "Preview event for entry '{0}' failed: {1}", e.Name, ex.ToString());
            }
        }

        /// <summary>
        /// Callback for timer when preview expires
        /// </summary>
        /// <param name="state">Timer State</param>
        private void TimeToCleanup(Object state)
        {
            string moduleName = "InboxListener.TimeToCleanup";

            Logger.LogInfo(moduleName, "Starting");

            string inboxPath = null;
            try
            {
                inboxPath = InboxPath;
            }
            catch (Exception)
            {
                Logger.LogWarning(moduleName, "Failed to find an inbox path to clean up.");
                inboxPath = null;
            }

            // Iterate through all the directories in the preview inbox
            //
            if (inboxPath != null)
            {
                try
                {
                    string[] jobDirs = Directory.GetDirectories(inboxPath);
                    if (jobDirs == null || jobDirs.Length == 0)
                    {
                        Logger.LogInfo(moduleName, "Found no directories in inbox.");
                    }
                    else
                    {
                        foreach (string jobDirName in jobDirs)
                        {
                            DirectoryInfo job = new DirectoryInfo(jobDirName);

                            string jobID = job.Name;

                            PreviewRequest previewReq = PreviewRequestManager.Instance.GetPreviewRequest(jobID);

                            bool expired = false;

                            // Folders with no job in memory, for example after a restart clears
                            // the table, are deleted on the first run.
                            if (previewReq == null)
                            {
                                Logger.LogWarning(moduleName, "Found directory '{0}' in preview inbox with no corresponding job in-memory.  This directory will be deleted.", jobID);

                                expired = true;
                            }
                            else
                            {
                                DateTime jobExpiration = previewReq.ExpirationTime;


                                expired = (DateTime.Now.CompareTo(jobExpiration) > 0);
                            }
                            if (expired)
                            {
                                // The entry is removed before the folder is deleted, so a failed
                                // delete leaves the folder as an orphan to retry on the next run.
                                PreviewRequestManager.Instance.DeleteRequest(job.Name);
                                try
                                {
                                    Directory.Delete(jobDirName, true);
                                    Logger.LogVerbose(moduleName, "Deleted directory '{0}'", jobDirName);
                                }
                                catch (IOException e)
                                {
                                    Logger.LogError(moduleName, "Delete job directory '{0}' failed: " + e, jobDirName);
                                }
                                catch (UnauthorizedAccessException e)
                                {
                                    Logger.LogError(moduleName, "Delete job directory '{0}' failed: " + e, jobDirName);
                                }
                            } // exipred
                            else
                            {
                                Logger.LogVerbose(moduleName, "Found job {0} in inbox, but it has not expired.", job.Name);
                            }
                        }
                        
                    }
                }
                catch (IOException e)
                {
                    Logger.LogError(moduleName, "Caught IOException while trying to find/clean out the preview inbox: " + e);
                }
                catch (System.Exception e)
                {

                    Logger.LogError(moduleName, "Caught Exception while trying to find/clean out the preview inbox: : " + e);
                }
            }

            // Check the expiration period app setting, or we need the timer
            // to cancel and then restart.
            //
            try
            {
                if (_inboxCleanoutTimer != null)
                {
                    // If we found a new dbTimerInterval value, cancel and restart our
                    // preview cleanup task.
                    //
                    int dbTimerInterval = new Settings().JobExpirTimerMinutes * 60000;
                    // The interval is held in the timer's state object because the timer does not
                    // report its current period.
                    int localTimerInterval = ((TimerState)state).timerIntervalMsecs;

                    if (dbTimerInterval != localTimerInterval)
                    {
                        Logger.LogInfo(moduleName, "Updating expiration timer interval from {0} minutes to {1} minutes.", 
									   (localTimerInterval/60000).ToString(),
									   (dbTimerInterval/60000).ToString());
                        ((TimerState)state).timerIntervalMsecs = dbTimerInterval;
                        // The next run comes one full new interval after this change, not after
                        // the 30 second start delay.
                        _inboxCleanoutTimer.Change(dbTimerInterval, dbTimerInterval);
                    }
                }
            }
            catch (System.Exception e)
            {
                Logger.LogError(moduleName, "Caught Exception while trying to check for timer update: " + e);
            }

            Logger.LogInfo(moduleName, "Done.");
            
        } // end TimeToCleanup

        /// <summary>
        /// Stop this preview service.
        /// </summary>
        internal void Stop()
        {
            if (_inboxWatcher != null)
            {
                _inboxWatcher.EnableRaisingEvents = false;
            }

            if (_inboxCleanoutTimer != null)
            {
                _inboxCleanoutTimer.Dispose();
            }
            // Cleared even when already null, so a second Stop or a restart starts from a clean
            // state; the watcher is only disabled, not disposed.
            _inboxCleanoutTimer = null;
        }

    } // end class InboxListener


    /// <summary>
    /// Timer state keeps track of the state of the interval
    /// being used to clean out previews
    /// </summary>
    internal class TimerState
    {
        /// <summary>
        /// The interval in milliseconds the timer is currently running with; the cleanup run
        /// compares it with the setting to spot changes.
        /// </summary>
        public int timerIntervalMsecs;

        public TimerState(int intervalMsecs)
        {
            timerIntervalMsecs = intervalMsecs;
        }
    }	

} // end namespace
