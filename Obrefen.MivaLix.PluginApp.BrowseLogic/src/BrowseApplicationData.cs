/*
 * Holds the state of one browse job: the location tree position, page navigation, scan and device
 * flags, credentials, and preview thumbnails. The constructor sets defaults, gives the job a
 * GUID-based ID, reads a debug registry value for the virtual-device flag, and numbers the
 * instance from a static counter under a type-wide lock. The location setters log the new and old
 * values through LocationName, which accepts null. HandlePreviewEvent has an event-handler
 * signature. When pages are available, it replaces the thumbnail list and rewrites its image URIs
 * using the WebsiteUrl current at that moment.
 */
namespace Obrefen.MivaLix.PluginApp.BrowseLogic
{
	using System;
	using System.Collections;

	//
	// SUMMARY: Application-specific values to be used
	//          during Browse Services.
	//
	public class BrowseApplicationData
	{
		public const String DocusShareServiceID = "DocuShare";

		// PRIVATE DATA //
		private int myCount ;
		private Obrefen.MivaLix.PluginApp.Common.ILocation currentLocation;
		/// <summary>
		/// These arrays are assigned through properties whose setters log the array's Length, so
		/// callers must not assign null.
		/// </summary>
		protected Obrefen.MivaLix.PluginApp.Common.ILocation[] expandedLocations;
		protected string[] expandedNames;
		private Obrefen.MivaLix.PluginApp.Common.ILocation browseRoot;
		private Obrefen.MivaLix.PluginApp.Common.ILocation selectedLocation;
		// Desktop section
		public BrowsePageID pageID;
		/// <summary>
		/// Starts as None while pageID starts as Unknown, so the first page change can be told
		/// apart from later ones.
		/// </summary>
		public BrowsePageID previousPageID;
		public BrowseTypeID browseType;
		/// <summary>
		/// A SortedList keeps its entries ordered by key, whatever order they are added in.
		/// </summary>
		public SortedList pageTable;
		public bool greenButtonPressed;
		private bool gettingBrowseCredentials;
		private bool browseCredentialsCorrect;
		
		// Embedded section
		private Obrefen.MivaLix.PluginApp.Common.MFDData mfdData;
		private bool readyToScan;
		private string scanTemplateName;
		private bool isDeviceVirtual;
		protected bool deviceUISupportsColor;
		
		// COMMON DATA //
		// Credentials
		public System.Net.NetworkCredential credentials;
		public string username;
		public string userDomain;

		protected string applicationID;
		protected string jobID;
		private string destinationFilename;
		private int numberOfCopies;
		private string websiteUrl;
		protected string selectText;
		private string documentName;

		protected Obrefen.MivaLix.PluginApp.Common.ThumbnailList thumbnailList;
		protected bool thumbnailsDisplayed;
		protected Obrefen.MivaLix.PluginApp.PreviewManager.SnippetRequestManager snippetManager;
		protected Obrefen.MivaLix.PluginApp.Common.ImageList snippetList;

		/// <summary>
		/// Not set in the constructor, so it starts false until IsPreviewSession is assigned.
		/// </summary>
		protected bool _isPreviewSession;
		
		// STATIC DATA //
		private static int globalCount = 0;
		
		//
		// Application-specific values needing to be carried
		// throughout a Browse Service job.
		//
		public Hashtable ApplicationVariables;

		//
		// SUMMARY: Default constructor for the class.
		// PREMISE: When a job is started, the first thing to do is
		//          creating a new instance of client UI data for
		//          that given job.
		//
		public BrowseApplicationData()
		{
			// This placeholder is overwritten inside the lock below with the instance's sequence
			// number.
			myCount = 0;
			this.pageID = BrowsePageID.Unknown;
			this.previousPageID = BrowsePageID.None;
			this.browseType = BrowseTypeID.None;
			this.pageTable = new SortedList();
			this.greenButtonPressed = false;
			this.gettingBrowseCredentials = false;
			this.browseCredentialsCorrect = false;
			this.readyToScan = false;
			this.scanTemplateName = string.Empty;
			// Reads "VirtualDevice" under the "Debug" registry key, defaulting to "false".
			// Boolean.Parse accepts only true or false, ignoring case and surrounding spaces. Any
			// other stored text makes the constructor throw a FormatException.
			this.isDeviceVirtual = Boolean.Parse(new Obrefen.MivaLix.PluginApp.DataManager.RegistryManager("Debug").Read("VirtualDevice", "false"));
			this.deviceUISupportsColor = false;
			//
			//  Client Credential Section
			//
			this.username = string.Empty;
			this.userDomain = string.Empty;
			
			this.applicationID = string.Empty;
			Guid myID = System.Guid.NewGuid();
			// Each instance gets a fresh GUID string, such as 36 characters with hyphens, so two
			// jobs never share an ID.
			this.jobID = myID.ToString();
			// Unlike the other strings, this starts null rather than empty, so readers must check
			// for null.
			this.destinationFilename = null;
			this.numberOfCopies = 1;
			this.documentName = string.Empty;
			// An empty placeholder list. HandlePreviewEvent replaces it once preview pages arrive.
			this.thumbnailList = new Obrefen.MivaLix.PluginApp.Common.ThumbnailList(null,null,0);
			this.thumbnailsDisplayed = false;
			this.snippetManager = null;
			this.snippetList = new Obrefen.MivaLix.PluginApp.Common.ImageList(null);

			this.ApplicationVariables = new Hashtable();
			// Locking on the Type serializes all instances, so each gets a distinct number. The
			// first instance created gets 0, the next gets 1, and so on.
			lock(typeof(BrowseApplicationData))
			{
				myCount = globalCount;
				globalCount++;
			}
			Obrefen.MivaLix.PluginApp.Common.Logger.LogInfo("BrowseApplicationData", "myCount={0}",myCount.ToString());
		}

		public int MyCount { get { return myCount; } }

		// PUBLIC PROPERTIES //
		public Obrefen.MivaLix.PluginApp.Common.ILocation CurrentLocation
		{
			get { return this.currentLocation; }
			set 
			{  
				// The log line runs before assignment so that "was" shows the previous location.
				Obrefen.MivaLix.PluginApp.Common.Logger.LogVerbose("CurrentLocation", "={0} was {1}", LocationName(value), LocationName(this.currentLocation));
				this.currentLocation = value;
			}
		}
		public Obrefen.MivaLix.PluginApp.Common.ILocation[] ExpandedLocations
		{
			get { return this.expandedLocations; }
			set 
			{  
				// The value is stored first. A null array is therefore kept, and then the Length
				// call throws.
				this.expandedLocations = value;
				Obrefen.MivaLix.PluginApp.Common.Logger.LogVerbose("ExpandedLocations", "Length={0}", this.expandedLocations.Length.ToString());
			}
		}
		public string[] ExpandedNames 
		{ 
			get { return this.expandedNames; } 
			set 
			{  
				this.expandedNames = value; 
				Obrefen.MivaLix.PluginApp.Common.Logger.LogVerbose("ExpandedNames", "Length={0}", this.expandedNames.Length.ToString());
			} 
		}
		public Obrefen.MivaLix.PluginApp.Common.ILocation BrowseRoot
		{
			get { return this.browseRoot; }
			set 
			{  
				Obrefen.MivaLix.PluginApp.Common.Logger.LogVerbose("BrowseRoot", "={0} was {1}", LocationName(value), LocationName(this.browseRoot));
				this.browseRoot = value;
			}
		}
		public Obrefen.MivaLix.PluginApp.Common.ILocation SelectedLocation
		{
			get { return this.selectedLocation; }
			set 
			{  
				Obrefen.MivaLix.PluginApp.Common.Logger.LogVerbose("SelectedLocation", "={0} was {1}", LocationName(value), LocationName(this.selectedLocation));
				this.selectedLocation = value;
			}
		}

		/// <summary>
		/// Returns the text "null" for a missing location, so the setters can log without
		/// dereferencing null.
		/// </summary>
		protected static string LocationName(Obrefen.MivaLix.PluginApp.Common.ILocation loc)
		{
			if (loc == null)
			{
				return "null";
			}
			else
			{
				return loc.DisplayFullName;
			}
		}

		public bool GettingBrowseCredentials   { get { return gettingBrowseCredentials; } set { this.gettingBrowseCredentials = value; } }
		public bool BrowseCredentialsCorrect   { get { return browseCredentialsCorrect; } set { this.browseCredentialsCorrect = value; } }
	
		public Obrefen.MivaLix.PluginApp.Common.MFDData MfdData   { get { return mfdData; } set { this.mfdData = value; } }
		public bool ReadyToScan   { get { return readyToScan; } set { this.readyToScan = value; } }
		public string ScanTemplateName   { get { return scanTemplateName; } set { this.scanTemplateName = value; } }
		public bool IsDeviceVirtual   { get { return isDeviceVirtual; } set { this.isDeviceVirtual = value; } }
		/// <summary>
		/// Read-only here. Only derived classes can change it through the protected field, which
		/// the constructor sets to false.
		/// </summary>
		public bool DeviceUISupportsColor   { get { return deviceUISupportsColor; } }
		
		/// <summary>
		/// Read-only and empty after construction, unless a derived class assigns the protected
		/// field.
		/// </summary>
		public string ApplicationID   { get { return applicationID; } }
		public string JobID { get { return this.jobID; } }
		public string DestinationFilename { get { return this.destinationFilename; } set { this.destinationFilename = value; } }
		public int NumberOfCopies   { get { return this.numberOfCopies; } set { this.numberOfCopies = value; } }
		public string WebsiteUrl   { get { return websiteUrl; } set { this.websiteUrl = value; } }
		public string SelectText { get { return this.selectText; } set { this.selectText = value; } }
		public string DocumentName   { get { return documentName; } set { this.documentName = value; } }
		public Obrefen.MivaLix.PluginApp.Common.ThumbnailList ThumbnailList   { get { return thumbnailList; } set { this.thumbnailList = value; } }
		public bool ThumbnailsDisplayed    { get { return this.thumbnailsDisplayed; } set { this.thumbnailsDisplayed = value; } }
		public Obrefen.MivaLix.PluginApp.PreviewManager.SnippetRequestManager SnippetManager   { get { return snippetManager; } set { this.snippetManager = value; } }
		public Obrefen.MivaLix.PluginApp.Common.ImageList SnippetList   { get { return snippetList; } set { this.snippetList = value; } }
		public bool IsPreviewSession    { get { return this._isPreviewSession; } set { this._isPreviewSession = value; } }
		
		public void HandlePreviewEvent(Object sender, Obrefen.MivaLix.PluginApp.Common.PreviewEventArgs e)
		{
			// Other preview event types are ignored, leaving the current thumbnails in place.
			if (e.PreviewEventType == Obrefen.MivaLix.PluginApp.Common.PreviewEventType.PreviewPagesAvailable)
			{
				Obrefen.MivaLix.PluginApp.Common.Logger.LogInfo("BrowseApplicationData.HandlePreviewEvent", "Got preview event for job {0}", this.jobID);
				// The whole list from the event replaces the placeholder, or any earlier list.
				ThumbnailList = e.PreviewImages;
				// A new Settings object is created on every event to read the preview inbox
				// virtual directory.
				String webDAVPrefix = new Obrefen.MivaLix.PluginApp.DataManager.Settings().PreviewInboxVdir;
				// Rebuilds the thumbnail image URIs from the site URL and the preview prefix.
				// WebsiteUrl must already be set when the event arrives, or the URIs are built
				// from whatever value it holds.
				ThumbnailList.ConvertFileImageUris( WebsiteUrl, webDAVPrefix );

				Obrefen.MivaLix.PluginApp.Common.Logger.LogInfo("BrowseApplicationData.HandlePreviewEvent", "Thumbnails now available for job {0}", this.jobID);
			}
		}
			
	}//End Class

}//End Namespace
