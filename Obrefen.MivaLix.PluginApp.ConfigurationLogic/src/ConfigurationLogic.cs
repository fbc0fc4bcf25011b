using System;
using System.Xml.XPath;
using System.Net;

using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.DataManager;
using Obrefen.MivaLix.PluginApp.DSPWebAPIConnection;
using Obrefen.MivaLix.PluginApp.PreviewManager;

namespace Obrefen.MivaLix.PluginApp.ConfigurationLogic
{
	/// <summary>
	/// Configuration Logic for Applications. Serves administrator GUI
	/// application management pages.
	/// 
	/// PRE / POST:
	/// 
	/// Constructor takes no parameters.
	/// 
	/// ListApplications:
	///    Returns an array of ApplicationDisplayData filling in the application ID,
	///    application default label, application label and enabled for ALL applications
	///    
	/// SetApplications:
	///    Pass in application ID
	///    Updates Application Label and Application Enabled flag
	/// </summary>
	public class ConfigureApplications
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ConfigureApplications()
		{
		}

		/// <summary>
		/// List all applications or just the enabled applications.
		/// 
		/// Fills in the application ID, application default label, application label and enabled for ALL applications
		/// 
		/// When the flag is true, only return the application data for the enabled applications
		/// This flag is used by the Preview UI to just return enabled application for the application chooser
		/// </summary>
		/// <param name="a_bActive"> flag whether all applications are returned or just the enabled applications</param>
		/// <returns>array of application display data</returns>
		public ApplicationDisplayData[] List( bool a_bActive )
		{
			// Stays null if an exception is thrown before the array is created, so callers must
			// handle a null result.
			ApplicationDisplayData[] exportedApplications = null;

			// Any failure is logged and swallowed; the caller gets either null or the array filled
			// up to the failing entry.
			try
			{
				// List all applications IDs
				string[] applications = Settings.ListApplicationIDs();

				// Create arrays
				if( a_bActive == false )
				{
					// Return all applications
					exportedApplications = new ApplicationDisplayData[applications.Length];
				}
				else
				{
					// Return a subset of applications - just the enabled ones
					int numEnabledApplications = 0;

					// First pass only counts enabled applications so the result array can be sized
					// exactly before the second pass fills it.
					foreach( string strApplicationID in applications )
					{
						// Read the registration settings
						AppRegistrationSettings appSetting = new AppRegistrationSettings( strApplicationID, null, null );
						if( appSetting.Enabled )
						{
							// Found an enabled application
							numEnabledApplications += 1;
						}
					}

					// Create Application Data array for all enabled applications
					exportedApplications = new ApplicationDisplayData[numEnabledApplications];
				}

				//Enumerate over all applications
				int x = 0;
				// Second pass re-reads each application's settings rather than reusing the first
				// pass, so each application's settings are loaded twice when only enabled ones are
				// wanted.
				foreach( string strApplicationID in applications )
				{
					// Stays null for a disabled application in enabled-only mode, which is how
					// that application is skipped below.
					ApplicationDisplayData appData = null;

					// Read the full registration settings
					AppRegistrationSettings appSettings = new AppRegistrationSettings( strApplicationID, null, null );
					if( a_bActive == false )
					{
						// Create application data entries for ALL applications
						appData = new ApplicationDisplayData( appSettings.AppID, appSettings.DefaultAppLabel, appSettings.AppLabel, appSettings.Enabled );
					}
					else
					{
						// Only create application data entry for enabled applications
						if( appSettings.Enabled )
						{
							appData = new ApplicationDisplayData( appSettings.AppID, appSettings.DefaultAppLabel, appSettings.AppLabel, appSettings.Enabled );
						}
					}

					// Save application data in results array
					if( appData != null )
					{
						// x only advances when an entry is stored, so stored entries are packed
						// from index 0 in registry order. For example, with applications A
						// (enabled), B (disabled), C (enabled), the enabled-only result is [A, C].
						exportedApplications[x] = appData;
						x += 1;
					}
				}
			}
			catch( Exception e )
			{
				Logger.LogException( "ConfigureApplications", e, "Error listing applications: {0}", new string[] {e.Message} );
			}

			return exportedApplications;
		}

		/// <summary>
		/// Sets language independent applicationDisplayName and active for a given application
		/// </summary>
		/// <param name="strApplicationID">application id value</param>
		/// <param name="strDisplayName">language independent display name</param>
		/// <param name="bActive">whether the application is enabled</param>
		/// <returns></returns>
		public OpResult Set( string strApplicationID, string strDisplayName, bool bActive )
		{
			OpResult res = new OpResult();
			try
			{
				// The settings object is loaded by ID and updated through its properties; no
				// separate save call is made here.
				AppRegistrationSettings appSettings = new AppRegistrationSettings( strApplicationID, null, null );
				// The label is assigned before the enabled flag, so if this assignment throws, the
				// enabled flag is left unchanged.
				appSettings.AppLabel = strDisplayName;
				appSettings.Enabled = bActive;
			}
			catch( Exception e )
			{
				Logger.LogException( "ConfigureApplications", e, "Could not update data for {0}", new string[] { strApplicationID } );
				// A failed update is reported as ERROR_DATABASE_UPDATE with no message arguments;
				// success returns a default OpResult.
				res = new OpResult( e, "ERROR_DATABASE_UPDATE", new string[0] );
			}
			return res;
		}


		/// <summary>
		/// Validates the format of application display name passed. Always returns a successful OpResult.
		/// </summary>
		/// <param name="strDisplayName"></param>
		/// <returns>OpResult</returns>
		public OpResult ValidateDisplayNameFormat( string strDisplayName )
		{
			// No format rule is applied; every display name is accepted.
			OpResult res = new OpResult();
			return res;
		}

		/// <summary>
		/// Validates uniqueness of application name with passed in list of ApplicationData objects.
		/// Always returns true.
		/// </summary>
		/// <param name="strDisplayName">Name to validate uniqueness</param>
		/// <param name="applications">Array of All ApplicationData objects</param>
		/// <returns>true if unique name is passed in</returns>
		public bool ValidateUniqueDisplayName( string strDisplayName, ApplicationDisplayData[] applications )
		{
			// No comparison against the given list is made; every name is reported as unique.
			return true;
		}



	}
	
	public class ConfigureServices
	{
		ICredentials _adminCredentials = CredentialCache.DefaultCredentials;
		NamedLocationManager _nameMan = new NamedLocationManager();

		public ConfigureServices( ICredentials adminCredentials )
		{
			// A null argument keeps the process default credentials, so _adminCredentials is never
			// null.
			if( adminCredentials != null)
			{
				this._adminCredentials = adminCredentials;
			}
		}

		public NamedLocationData[] GetNamedLocations( string serviceID) //called by GUI, so all Apps
		{
			return this._nameMan.GetNamedLocations( serviceID );
		}

		public OpResult DeleteNamedLocations( string displayName, string serviceID) //called by GUI, so all Apps
		{
			if ( this._nameMan.Delete( displayName, serviceID ))
			{
				return new OpResult();
			}
			else
			{
				String errStr = String.Format( "Failed for displayname='{0}' serviceID='{1}'", displayName, serviceID );
				Logger.LogError( "ConfigureServices.DeleteNamedLocations", errStr );
				// Any false result from the manager is reported as ERROR_DATABASE_ACCESS; the
				// manager gives no finer reason.
				return new OpResult( new DBException( errStr), "ERROR_DATABASE_ACCESS", new string[0] );
			}
		}
  
		/// <summary>
		/// Overload of SetNamedLocation(displayName, serviceID, handle, isFile, strApplicationID).  Only difference
		/// is that '_nameMan.ALL_APPLICATIONS_ID' is assumed for the strApplicationID arg.
		/// </summary>
		/// <param name="displayName">displayname for location</param>
		/// <param name="serviceID">target service</param>
		/// <param name="handle">the exportHandle</param>
		/// <param name="isFile">is this a file</param>
		/// <returns>op result</returns>
		public OpResult SetNamedLocation( string displayName, string serviceID, string handle, bool isFile ) //called by GUI, so all Apps
		{
			// A location saved through this overload is stored for all applications, not for one
			// application.
			return SetNamedLocation( displayName, serviceID, handle, isFile, _nameMan.ALL_APPLICATIONS_ID );
		}

		public OpResult SetNamedLocation( string displayName, string serviceID, string handle, bool isFile, string strApplicationID )
		{
			string txt = "ConfigureServices.SetNamedLocation";
			Logger.LogInfo(txt, "starting to set location='{0}';serviceID='{1}' with handle='{2}';isFile={3}", new String[] {displayName, serviceID, handle, isFile.ToString()});

         // check DestinationsMax
         NamedLocationData loc = this._nameMan.Get( displayName );
         // The limit applies only when no location with this display name exists yet. Replacing an
         // existing name is always allowed, even at the limit: with DestinationsMax 10 and 10
         // stored, a new name is rejected but an existing one can still be overwritten.
         if (loc == null)
         {
            int max = new Settings().DestinationsMax;
            int count = this._nameMan.GetAllCount();
            // The lookup is by display name alone, while the count is over all locations of every
            // service and application.
            if (count >= max)
            {
               string error = String.Format
               (
                  "Error setting location='{0}';serviceID='{1}': Cannot exceed max number of Destinations ({2})", 
                  displayName, 
                  serviceID, 
                  max.ToString() 
               );
               Logger.LogError(txt, error);
               // The limit is passed as the single message argument so the GUI can show it in the
               // ERROR_MAX_ENTRIES text.
               return new OpResult( new ConfiguredLimitExceededException( "DestinationsMax", max ), "ERROR_MAX_ENTRIES", new string[] { max.ToString() } );
            }
         }

			// Wrap the handle in an ssServiceNodeAccessor element
			string XML = 
				"<ssServiceNodeAccessor serviceID=\"{0}\">" +
				"<dspdata:Handle xmlns:dspdata=\"http://www.obrefen.com/office/dsp/api-data\" xsi:type=\"dspdata:URLHandle\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">" +
				"<dspdata:url>{1}</dspdata:url>" +
				"</dspdata:Handle>" +
				"</ssServiceNodeAccessor>";
			// serviceID fills the attribute and handle becomes the url element text; both are
			// XML-escaped before insertion.
			string serviceHandleXML = String.Format( XML, System.Security.SecurityElement.Escape( serviceID ), System.Security.SecurityElement.Escape( handle ) );

			// Save the Named Location
			if( this._nameMan.Set( displayName, serviceID, serviceHandleXML, isFile, strApplicationID ) == false )
			{
				string error = String.Format( "Error setting location='{0}';serviceID='{1}': Unown database error", displayName, serviceID );
				Logger.LogError( txt, error );
            return new OpResult(new DBException(error), "ERROR_DATABASE_ACCESS", new string[0]);
			}
			
			Logger.LogInfo(txt, "Suceess for location='{0}';serviceID='{1}'", new String[]{displayName, serviceID});
			return new OpResult();
			
		}

		public void FillNamedLocations()
		{
			string xml = null;
			xml = "<ssServiceNodeAccessor serviceID=\"NetworkFolder\"><dspdata:Handle xmlns:dspdata=\"http://www.obrefen.com/office/dsp/api-data\" xsi:type=\"dspdata:URLHandle\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><dspdata:url>\\\\fileserver.example\\testshare</dspdata:url></dspdata:Handle></ssServiceNodeAccessor>";
			_nameMan.Set("Alex's(user=testuser,pw=<password>)","NetworkFolder", xml,false);

			xml = "<ssServiceNodeAccessor serviceID=\"DocuShare\"><dspdata:Handle xmlns:dspdata=\"http://www.obrefen.com/office/dsp/api-data\" xsi:type=\"dspdata:URLHandle\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><dspdata:url>http://docushare3.example/docushare/dsweb/View/Collection-33</dspdata:url></dspdata:Handle></ssServiceNodeAccessor>";
			_nameMan.Set("Jamie's Docushare 3","DocuShare", xml, false);

			xml = "<ssServiceNodeAccessor serviceID=\"DocuShare\"><dspdata:Handle xmlns:dspdata=\"http://www.obrefen.com/office/dsp/api-data\" xsi:type=\"dspdata:URLHandle\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><dspdata:url>http://docushare4.example/docushare/dsweb/View/Collection-58</dspdata:url></dspdata:Handle></ssServiceNodeAccessor>";
			_nameMan.Set("Jamie's Docushare 4","DocuShare", xml, false);

			xml = "<ssServiceNodeAccessor serviceID=\"NetworkFolder\"><dspdata:Handle xmlns:dspdata=\"http://www.obrefen.com/office/dsp/api-data\" xsi:type=\"dspdata:URLHandle\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><dspdata:url>\\\\devserver.example\\share</dspdata:url></dspdata:Handle></ssServiceNodeAccessor>";
			_nameMan.Set("Jamie's NW Folder","NetworkFolder", xml, false);

			xml = "<ssServiceNodeAccessor serviceID=\"SharePoint\"><dspdata:Handle xmlns:dspdata=\"http://www.obrefen.com/office/dsp/api-data\" xsi:type=\"dspdata:URLHandle\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><dspdata:url>http://sharepoint.example/2003back/documents/jamie</dspdata:url></dspdata:Handle></ssServiceNodeAccessor>";
			_nameMan.Set("Jamie's Sp 2001","SharePoint", xml, false);

			xml = "<ssServiceNodeAccessor serviceID=\"SharePoint2003\"><dspdata:Handle xmlns:dspdata=\"http://www.obrefen.com/office/dsp/api-data\" xsi:type=\"dspdata:URLHandle\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><dspdata:url>http://sharepoint.example/2003back/Documents/Jamie/2k3%20subfolder</dspdata:url></dspdata:Handle></ssServiceNodeAccessor>";
			_nameMan.Set("Jamie's Sp 2003","SharePoint2003", xml, false);
		}
		public ServiceData[] GetServices(bool active)
		{
			ServiceManager man = new ServiceManager();

			// Active-only or all services, depending on the flag passed through.
			ServiceData[] rv = man.GetServices(active);
			if (rv == null)
			{
				// A null result is turned into an empty array so callers can always iterate.
				Logger.LogWarning("ConfigureServices.GetServices", "ServiceManager.GetServices returned null. Converting to empty list and proceeding.");
				rv = new ServiceData[0];
			}

			return rv;
		}
		public bool SetService(string displayName, string serviceID, string exmapleURI, bool active )
		{
			// Stays empty when no stored service has this ID, so a new service is saved with an
			// empty accessor.
			string nodeAccessorXML = String.Empty;
			//Now, never delete a ServiceNodeAccessor
			ServiceManager man = new ServiceManager();

			// The existing accessor XML is carried over so that updating the name, example URI or
			// active flag does not discard it.
			ServiceData[] svcList = man.GetServices(false);
			foreach(ServiceData sd in svcList)
			{
				if( sd.ServiceID == serviceID )
				{
					// No break here, so if IDs repeat, the last match wins.
					nodeAccessorXML = sd.ServiceXML;
				}
			}
			return man.Set( displayName, serviceID, nodeAccessorXML, exmapleURI, active );
		}

		public void InitializeServices(ICredentials credentials)
		{
			ServiceManager man = new ServiceManager();
			// All services, active or not, are refreshed.
			ServiceData[] svcList = man.GetServices(false);
			if (svcList == null)
			{
				Logger.LogWarning("ConfigureServices.InitializeServices", "ServiceManager.GetServices returned null. Converting to empty list and proceeding.");
				svcList = new ServiceData[0];
			}
			// The registry is queried with the admin credentials set in the constructor.
			ServiceRegistryConnection srvReg = new ServiceRegistryConnection(this._adminCredentials);
			SSServiceData[] svdList;
			try
			{
				svdList = srvReg.ListBrowseableServices();
			}
			catch
			{
				// Any registry failure is treated as an empty registry, so the loop below clears
				// the accessor XML of every stored service.
				svdList = new SSServiceData[0];
			}

			//Set the ServiceNodeAccessor
			foreach(ServiceData sd in svcList)
			{
				// The accessor is reset before matching, so a service no longer listed by the
				// registry is saved with an empty accessor.
				sd.ServiceXML = "";
				foreach( SSServiceData ssd in svdList )
				{
					// Registry entries without a service ID are skipped, and only the first entry
					// whose ID matches is used.
					if( ssd.serviceID != null && sd.ServiceID == ssd.serviceID )
					{
						sd.ServiceXML = (new SSServiceAccessor( ssd.serviceID )).ToXmlString();
						break;
					}
				}
				// Every stored service is written back, whether or not its accessor changed.
				man.Set(sd);
			}
		}
	}
}
