using System;
using System.Collections;
using System.IO;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.DataManager;

namespace Obrefen.MivaLix.PluginApp.PreviewManager
{
    /// <summary>
    /// Singleton thing that keeps track of which preview jobs are being watched.
    /// </summary>
    public sealed class PreviewRequestManager
    {
        /// <summary>
        /// The single instance is created eagerly when the type is first used, so every caller
        /// shares one job table.
        /// </summary>
        public static readonly PreviewRequestManager Instance = new PreviewRequestManager();

        private const string MODULE_NAME = "PreviewRequestManager";

        private const string s_PreviewStatusFilename = "previewstatus.xml";

        // Hashtable of current preview job requests.  Entries are added as preview requests
        // come in, and removed when the job is complete or has expired.
        //
        private Hashtable _jobTbl = new Hashtable();

        // Matches things like     "-12.jpg", which signifies a preview file.  (other
        // filenames might end in a ".jpg"; for example PreviewStatus.xml, or 20010220-2.tif)
        //
        private System.Text.RegularExpressions.Regex _thumbnailFilenameExpr =
             new System.Text.RegularExpressions.Regex(@"-\d+.jpe?g$");

        /// <summary>
        /// Private constructor.
        /// </summary>
        private PreviewRequestManager()
        {
        }

        /// <summary>
        /// Adds a preview request.  If there is not already a request
        /// entry for the jobID, this will create one
        /// </summary>
        /// <param name="jobID">Preview job id</param>
        /// <param name="listener">Object to listen for preview firings. Can be null.</param>
        public void AddRequest(string jobID, PreviewEventHandler listener)
        {
			string moduleName = "PreviewRequestManager.AddRequest";

            if (jobID == null || jobID.Length == 0)
            {
                throw new ApplicationLogicException("Empty jobID");
            }

            // A second AddRequest for the same job keeps the existing entry, so its expiration
            // time is not pushed back and earlier listeners stay attached.
            if (!_jobTbl.ContainsKey(jobID))
            {
                _jobTbl[jobID] = new PreviewRequest(jobID);
            }

            PreviewRequest job = (PreviewRequest) _jobTbl[jobID];

            // The job entry is still created without a listener; it then counts as a live job for
            // cleanup until it expires.
            if (listener == null)
            {
                Logger.LogWarning(moduleName, "Added PreviewRequest job but no listener was provided");
                return;
            }
            Logger.LogVerbose(moduleName, "Adding listener to preview job: " + jobID);
            // register listener to preview job
            job.PreviewEventHandlers += listener;
        }

        /// <summary>
        /// Get the preview request instance for the given job.  Returns a reference to an object
        /// with which you can fire some firings, if the job is found.
        /// </summary>
        /// <param name="jobID"></param>
        /// <returns>Request object, or null if the given job is not found.</returns>
        internal PreviewRequest GetPreviewRequest(string jobID)
        {
            if (jobID == null)
            {
                return null;
            }

            if (_jobTbl.ContainsKey(jobID))
            {
                return (PreviewRequest) _jobTbl[jobID];
            }

            return null;
        }

        /// <summary>
        /// Deletes a preview request.
        /// </summary>
        /// <param name="jobID">ID of job request to delete.</param>
        public void DeleteRequest(string jobID)
        {
			string moduleName = "PreviewRequestManager.DeleteRequest";

            if (jobID == null || jobID.Length == 0)
            {
                throw new ApplicationLogicException("Empty jobID");
            }

            if (_jobTbl.ContainsKey(jobID))
            {
                Logger.LogVerbose(moduleName, "Removing preview job entry: " + jobID);
                PreviewRequest job = (PreviewRequest) _jobTbl[jobID];
                job.DeregisterListeners();
                _jobTbl.Remove(jobID);
            }
        }

        /// <summary>
        /// Fire a notification to all registered end user services.
        /// </summary>
        /// <param name="jobID"></param>
        /// <param name="eventType">Type of preview event to send</param>
        public void FirePreviewEvent(string jobID, PreviewEventType eventType)
        {
            string moduleName = "PreviewRequestManager.FirePreviewEvent";

            if (jobID == null || jobID.Length == 0)
            {
                Logger.LogError(moduleName, "input jobID is empty.  Bailing out.");
                return;
            }
                
            // Events for folders nobody requested are dropped here; the cleanup timer later
            // deletes such folders as orphans.
            if (!_jobTbl.ContainsKey(jobID))
            {
                Logger.LogVerbose(moduleName, "No listeners notified:  the job '{0}' is not registered with the PreviewRequestManager", jobID);
                return;
            }

            PreviewRequest job = (PreviewRequest)_jobTbl[jobID];

            string[] allFilesInDir = null;
            // Listing is tried up to 3 times with a 2 second pause after each IOException, so a
            // locked folder can hold this call for about 6 seconds. Other exception types are not
            // caught and leave the method.
            int tries = 3;
            int i = 0;
            bool getFilesSuccess = false;

            while (i < tries && !getFilesSuccess)
            {
                try
                {
                    allFilesInDir = System.IO.Directory.GetFiles(InboxListener.Instance.InboxPath + Path.DirectorySeparatorChar + jobID);
                    getFilesSuccess = true;
                }
                catch (System.IO.IOException e)
                {
                    Logger.LogError(moduleName, "GetFiles Retry Number: " + i + " - Listing preview files for path '{0}' caught IOException: " + e, InboxListener.Instance.InboxPath + Path.DirectorySeparatorChar + jobID);
                    allFilesInDir = null;
                    i++;

                    // wait 2 seconds and try again
                    System.Threading.Thread.Sleep(2000);
                }
            }

            // Null here means all tries failed; an existing but empty folder yields an empty array
            // and carries on.
            if (allFilesInDir == null)
            {
                Logger.LogError(moduleName, string.Format("Unable to find any files in path '{0}'", InboxListener.Instance.InboxPath + Path.DirectorySeparatorChar + jobID));

                return;
            }

            ArrayList previewImageList = new ArrayList();
            // Fallback page count assumes the folder holds one source file and one status file
            // besides the thumbnails, e.g. 7 files gives 5 pages. A readable status file overrides
            // it.
            int numPages = System.Math.Max(allFilesInDir.Length - 2, 0);
					string sourceFileUri = "";
				// Any file that is neither a thumbnail nor the status file is taken as the source
				// file; if there are several, the last one listed wins.
				foreach (string filename in allFilesInDir)
				{
					// Is this a thumbnail file?  The Preview service composes filenames as a concatenation
					// of the original file name + "-" + thumbnail-0based-page-num + ".jpg"  so
					// look for a final number between a "-" and a ".jpg".
					//
					if (_thumbnailFilenameExpr.IsMatch(filename.ToLower()))
					{
						string imageUri = new Uri(filename).AbsoluteUri;
							previewImageList.Add(imageUri);
					}
					else if (filename.EndsWith(s_PreviewStatusFilename, StringComparison.OrdinalIgnoreCase))
					{
						// get number of pages from PreviewStatus file
						try
						{
							System.Xml.XmlDocument previewStatus = new System.Xml.XmlDocument();
							previewStatus.Load(filename);
							System.Xml.XmlElement npNode = (System.Xml.XmlElement)
								previewStatus.SelectSingleNode("//NumberOfPages");

							// A missing NumberOfPages node or a non-numeric value throws here and
							// is logged, leaving the fallback count in place.
							numPages = int.Parse(npNode.InnerText);
						}
						catch (Exception e)
						{
							Logger.LogError(moduleName, 
								"Error parsing status file '{0}' to get page count.  Caught: {1}", filename, e.Message);
						}

					}
					else
					{
						sourceFileUri = new Uri(filename).AbsoluteUri;
					}
				}
				// A missing source file is only logged; listeners are still notified with an empty
				// source URI.
				if (sourceFileUri == null || sourceFileUri.Length == 0)
				{
					Logger.LogError(moduleName, "Failed to find the source file for job '{0}'", jobID);
				}

                // sort the list alphabetically
                previewImageList.Sort();

                // Notify anybody interested that thumbnails and a full size file are ready

                ThumbnailList thumbnails = new ThumbnailList((string[])previewImageList.ToArray(typeof(string)), 
									   sourceFileUri,
									   numPages);
                Logger.LogVerbose(moduleName, 
                                  "Sending preview available notification to listeners on job '{0}'. '{1}' thumbnails available for preview.", 
                                  jobID, thumbnails.NumberOfImages.ToString());

                // Handlers run synchronously on the caller's thread, which for rename events is
                // the file watcher's thread.
                job.Notify(this, new PreviewEventArgs(eventType, jobID, thumbnails));
        } // end FirePreviewEvent

        /// <summary>
        /// Start this preview service.
        /// </summary>
        /// <param name="successRequired">True - if anything here fails, the subsequent exception 
        /// which will be thrown needs to be handled.  False - if a failure occurs, the failure 
        /// is quietly logged and disregarded.</param>
        public static void Start(bool successRequired)
        {
            // Starting also restarts, because the listener stops its current watcher and timer
            // first.
            InboxListener.Instance.Start(successRequired);
        }

        /// <summary>
        /// Stop this preview service.
        /// </summary>
        public static void Stop()
        {
            InboxListener.Instance.Stop();
        }



    } // end class 
}
