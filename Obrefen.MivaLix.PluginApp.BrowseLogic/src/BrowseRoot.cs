namespace Obrefen.MivaLix.PluginApp.BrowseLogic
{
	using System;
	using System.Collections;
	using Obrefen.MivaLix.PluginApp.Common;
	using Obrefen.MivaLix.PluginApp.LocationManager;
	using Obrefen.MivaLix.PluginApp.DataManager;

	//
	// SUMMARY: Root node of the browse tree.
	// DESIGN NOTES: There is only one instance of this node, and the browse
	//               controller constructs the class using a Null parent collection.
	//               The root node is needed to provide the special Expand-function
	//               of this node. This object does not correspond to any name space 
	//               in any way. Directly under this object, come application-level 
	//               name spaces.
	//
	public class BrowseRoot : Location
	{
		private string _applicationID;

		/// <summary>
		/// The root has no parent, so Parent is null and a parent entry is never added to its list.
		/// </summary>
		public BrowseRoot(string applicationID) : base(null,false, false)
		{			
			this.ApplicationID = applicationID;
		}

		private string ApplicationID
		{
			get 
			{
				return _applicationID;
			}
			set
			{
				_applicationID = value;
			}
		}

		public override string DisplayName 
		{
			get
			{
				// A fixed name, because the root matches no namespace of its own.
				return "BrowseRoot";
			}
		}

		public override string DisplayFullName
		{
			get
			{
				return this.DisplayName;
			}
		}

		public override ServiceNodeAccessor Accessor
		{
			get
			{
				// The root has no service node, so callers must handle a null accessor.
				return null;
			}
		}
		/// <summary>
		/// Lists one ServiceLocation per service. A null service list is treated as empty.
		/// </summary>
		public ILocation[] ExpandOld(bool includeFiles, bool includeParent,System.Net.ICredentials credentials)
		{
			ServiceManager servicesManager = new ServiceManager();
			ServiceData[] services = servicesManager.GetServices(true);

			if( services == null )
			{
				Logger.LogWarning("BrowseRoot.ExpandOld", "ServiceManager.GetServices returned null.  Resetting to empty list instaed.");
				services = new ServiceData[0];
			}

			Location[] locations = new Location[services.Length];

			int i = 0;
			foreach (ServiceData service in services)
			{
				locations[i] = new ServiceLocation(this,service.ServiceID, service.DisplayName);
				i++;
			}

			return locations;
		}

		//
		// SUMMARY: Constructs all the current root locations.
		// 
		// DESIGN NOTES: Note the difference between "IsFile" and "includeFiles" 
		//               It is not entirely obvious what this difference is all about.
		//               IsFile does not correspond to the file-concept you think of on a
		//               standard PC. "IsFile" is representing a virtual URL-object. I.e.
		//               a web page is considered a file. Why are we
		//               calling it a file? Because the object is not a sub-directory. The object
		//               is terminating the expansion in a URL-context. That is why it is called
		//               a file. So File is NOT a file you think of on a standard PC.
		//               
		//               "includeFiles" is telling the method whether to include locations which
		//               are of IsFile=True - or not. Again, since file is not a file on a PC, the 
		//               same logic holds for those locations. So from a subdirectory point
		//               of view include all Subdirectories.
		//
		public override ILocation[] Expand(bool includeFiles, bool includeParent, System.Net.ICredentials credentials)
		{			
			ArrayList results = new ArrayList();

			ILocation[] allNamedLocations = GetLocations(includeFiles, includeParent, credentials);
			
			foreach( ILocation iLoc in allNamedLocations )
			{
				// Entries with IsFile set are web pages or other URL end points rather than
				// subfolders; they are kept only when includeFiles is true.
				if( includeFiles || (!iLoc.IsFile) )
				{
					results.Add(iLoc);
				}
			}
			return (ILocation[])results.ToArray(typeof(ILocation));
		}

		//
		// SUMMARY: Returns root locations for application or parent
		//
		private ILocation[] GetLocations(bool includeFiles, bool includeParent, System.Net.ICredentials credentials)
		{
			//Set up named location manager and retrieve data
			NamedLocationManager namedLocationManager = new NamedLocationManager();
			// Only destinations configured for this application ID appear under the root. A null
			// result is treated as none.
			NamedLocationData[] namedLocations = namedLocationManager.GetNamedLocationsByApplication(this.ApplicationID);
			
			if(namedLocations == null)
			{
				Logger.LogWarning("BrowseRoot.GetLocations", "Expand found no named locations for application {0}.", this.ApplicationID);
				namedLocations = new NamedLocationData[0];
			}
			
			//Create an ArrayList big enough to hold everything
			ArrayList results = new ArrayList(namedLocations.Length+1);

			//Create named locations for each named location

			foreach (NamedLocationData namedLocationData in namedLocations)
			{
				Location location;
				// A destination that fails to build is logged and skipped, so one bad entry cannot
				// hide the others.
				try
				{
					location = Location.CreateLocation(this, namedLocationData.DisplayName, namedLocationData.Handle, namedLocationData.IsFile);
				}
				catch( Exception  e )
				{
					Logger.LogError("BrowseRoot.GetLocations", "Swallowing Exception from Location.CreateLocation: " + e );
					continue;
				}
					
				//Make the named location
				NamedLocation namedLocation = new NamedLocation(this, namedLocationData.DisplayName, location, namedLocationData.IsFile);
					
				//Add it to results
				results.Add(namedLocation);
			}

			//Make a parent location if requested
			if (includeParent && this.Parent !=  null )
			{
				results.Add(new ParentLocation(this.Parent));
			}

			//Convert it to an array and return
			return (Location[])results.ToArray(typeof(Location));
		
		}
	
	} // Class: BrowseRoot

} //Namespace

// END OF FILE //
