using System;
using System.Runtime.CompilerServices;
using Obrefen.MivaLix.PluginApp.Common;


namespace Obrefen.MivaLix.PluginApp.PreviewManager
{
    /// <summary>
    /// Each preview request gets one of these initialized objects stored
    /// in the PreviewRequestManager singleton job Hashtable.  The job is identified
    /// by a unique job id value (which should be a String), passed to the 
    /// AddRequest() method.  Listener object passed to AddRequest()
    /// will be invoked when a preview is found.
    /// (Possibly more than once; a job may have pages which are loaded at differing
    /// times.)
    /// </summary>
    internal class PreviewRequest
    {
        // Static preview expiration value read from application settings.

        public static int EXPIR_MINUTES =
            new Obrefen.MivaLix.PluginApp.DataManager.Settings().JobExpirMinutes;

        // Private members
        private string                  _jobID = null;
        /// <summary>
        /// The start time is fixed at construction and expiration is derived once from it, so later
        /// setting changes do not affect jobs already tracked.
        /// </summary>
        private DateTime                _startTime;
        private DateTime                _expirationTime;
        private PreviewEventHandler     _previewHandler;
        
        /// <summary>
        /// Constructor.  
        /// </summary>
        /// <param name="jobID">Unique identifier for the preview job being tracked.</param>
        public PreviewRequest(string jobID)
        {
            _jobID = jobID;
            _startTime = DateTime.Now;
            // For example a start at 10:00 with 30 expiration minutes expires at 10:30; the
            // cleanup timer deletes the folder on its first run after that.
            _expirationTime = _startTime.AddMinutes((double)EXPIR_MINUTES);
        }


		/// <summary>
		/// Return the unique Job ID
		/// </summary>
		public string JobID
		{
			get { return _jobID; }
		}

		/// <summary>
		/// Return this job request's start time
		/// </summary>
		public DateTime StartTime
        {
            get 
            {
                return _startTime;
            }
        }

		/// <summary>
		/// Return the job's expiration time
		/// </summary>
		public DateTime ExpirationTime
        {
            get 
            {
                return _expirationTime;
            }
        }

        /// <summary>
		/// Fires a previewEventHandler if not null
		/// </summary>
		/// <param name="sender"></param>
        /// <param name="e"></param>
        internal void Notify(object sender, PreviewEventArgs e)
        {
            // Nothing happens when no listener was added or listeners were removed by
            // DeregisterListeners.
            if (_previewHandler != null)
            {
                _previewHandler(sender, e);
            }
        }

        /// <summary>
        /// De-register all preview event handlers.
        /// </summary>
        internal void DeregisterListeners()
        {
            // Dropping the delegate releases all listeners at once, so deleted jobs no longer keep
            // them referenced.
            _previewHandler = null;
        }

        /// <summary>
        /// Signature of callback function 
        /// </summary>
        public event PreviewEventHandler PreviewEventHandlers
        {
            // Add and remove lock on the instance so concurrent registrations do not lose handlers
            // when the delegate is combined.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _previewHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _previewHandler -= value; }
        }
        
    }
}
