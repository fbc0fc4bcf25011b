using System;

namespace Obrefen.MivaLix.PluginApp.Common
{
	public enum PreviewEventType
	{
		PreviewPagesAvailable,
		None,
	}

	public delegate void PreviewEventHandler( object sender, PreviewEventArgs e );
	
	/// <summary>
	/// The EventArgs data-type passed into PreviewEventHandler invocations
	/// (describes a Category 3 Job Submission event).
	/// </summary>
	public class PreviewEventArgs : System.EventArgs
	{
		/// <summary>
		/// None is the default, and it marks events that carry no pages.
		/// </summary>
		private PreviewEventType _previewEventType	= PreviewEventType.None;
		private string _jobID;
		/// <summary>
		/// The thumbnail list is passed in and shared; it may be null.
		/// </summary>
		private ThumbnailList _previewImages;

		public PreviewEventArgs( PreviewEventType eventType, string jobID, ThumbnailList previewImages )
		{
			_previewEventType = eventType;
			_jobID = jobID;
			_previewImages = previewImages;
		}
		
		/// <summary>
		/// Returns the type of preview event; used to determine if a job was submitted 
		/// properly or if there was a problem at the MivaLix server.
		/// </summary>
		public PreviewEventType PreviewEventType
		{
			get { return _previewEventType; }
		}

		public string JobID
		{
			get { return _jobID; }
		}

		public ThumbnailList PreviewImages
		{
			get { return _previewImages; }
		}
	}
}
