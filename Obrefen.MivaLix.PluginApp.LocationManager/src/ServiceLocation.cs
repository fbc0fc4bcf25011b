using System;
using System.Collections;
using System.Net;
using System.Runtime.Serialization;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.DataManager;

namespace Obrefen.MivaLix.PluginApp.LocationManager
{
    /// <summary>
    /// Implementation of the Location type for Service Locations.  Service Locations are nodes like Repository or Network
    /// types but are shortcuts to other Locations.  For example, when creating a repository service there is a default path
    /// for the DocumentSetPath on Server sources.  This default location is provided by part in a ServiceLocation object.
    /// </summary>
    public class ServiceLocation : Location
    {

	    private const string _MODULE_NAME = "ServiceLocation";
        private string displayName=null;
        private SSServiceAccessor serviceAccessor = null;

        /// <summary>
        /// Shortcuts are neither files nor document folders, so ValueName adds no prefix.
        /// </summary>
        public ServiceLocation(Location parent, string serviceID, string displayName):base(parent, false,false)
        {
            this.displayName=displayName;
            this.serviceAccessor = new SSServiceAccessor(serviceID);
        }

        public override string DisplayName
        {
            get{ return displayName;}
        }
        public override string DisplayFullName
        {
            get { return this.DisplayName;}
        }

        public override ServiceNodeAccessor Accessor
        {
            get{ return this.serviceAccessor;}
        }

        /// <summary>
        /// Expands the service location.  Service locations are considered as shortcuts so expanding
        /// a ServiceLocation object will expand the service location object (other locations...).  It should
        /// be noted that if the service configuration is correctly behaving that when a Service shortcut
        /// object is visible that the underlying service locations specified should also be visible.  In a large
        /// multi device at remote locations deploy it is possible that the above isn't true due to delayed replication
        /// the service pointed to by the service location doesn't exist.  In this case the Service Shortcut
        /// isn't expandable because the reference points to a nonexistant object.
        /// </summary>
        /// <param name="includeFiles"></param>
        /// <param name="includeParent"></param>
        /// <param name="credentials"></param>
        public override ILocation[] Expand(Boolean includeFiles, Boolean includeParent, ICredentials credentials)
        {
            const string expandTag = "ServiceLocation.Expand";
            try
            {

                NamedLocationManager namedLocationManager = new NamedLocationManager();
			    // Children come from the stored named locations for this service, not from
			    // browsing the service itself.
			    NamedLocationData[] namedLocations = namedLocationManager.GetNamedLocations(((SSServiceAccessor)this.Accessor).ServiceID);
                if(namedLocations == null)
                {
                    const string m = _MODULE_NAME;
                    const string t = "Expand found no named locations for service {0}.";
                    string[] p = new string[1];
                    p[0] = ((SSServiceAccessor)this.Accessor).ServiceID;
                    Logger.LogWarning(m, t, p);

                    // Missing data is logged and treated as an empty listing instead of failing.
                    namedLocations = new NamedLocationData[0];
                }

                ArrayList namedLocationsToReturn = new ArrayList(namedLocations.Length+1);

                foreach(NamedLocationData namedLocation in namedLocations)
                {
                    // Each stored handle is rebuilt through CreateLocation. An unknown handle type
                    // fails the whole expansion instead of being skipped.
                    Location location = CreateLocation(this, namedLocation.DisplayName, namedLocation.Handle, false);
                    if(location == null)
                    {
                        string eX = String.Format("Failed to create Location object from handle '{0}'",namedLocation.Handle);
                        Logger.LogError(expandTag, eX, new string[0]);
                        throw new ConfigurationException(eX);
                    }

                    // Use the namedlocation display name to position this location in the listing
                    NamedLocation outBoundLocation = new NamedLocation(this, namedLocation.DisplayName, location,namedLocation.IsFile);
                    namedLocationsToReturn.Add(outBoundLocation);
                }

                // Unlike the other Expand methods, the back entry is appended last here, not
                // placed first.
                if(includeParent && this.Parent != null)
                {
                    namedLocationsToReturn.Add(new ParentLocation(this.Parent));
                }
                

                return (Location[])namedLocationsToReturn.ToArray(typeof(Location));
            }
            catch(ConfigurationException confEx)
            {
                // Configuration errors, including the unknown-handle case above, pass through
                // unchanged. Serialization errors from bad handle XML are turned into
                // configuration errors.
                throw confEx;
            }
            catch(SerializationException srzXEx)
            {
                Logger.LogError(expandTag, "Caught SerializationException: " + srzXEx, new string[0]);
                throw new ConfigurationException(srzXEx.Message);
            }
            catch(Exception eX)
            {
                Logger.LogError(expandTag, "Caught Exception: " + eX, new string[0]);
                throw new ApplicationLogicException(eX.Message);
            }
        }
    }
}
