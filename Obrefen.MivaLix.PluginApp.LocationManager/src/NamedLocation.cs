using System;
using System.Net;
using Obrefen.MivaLix.PluginApp.Common;

namespace Obrefen.MivaLix.PluginApp.LocationManager
{
    /// <summary>
    /// Summary description for NamedLocation.
    /// </summary>
    public class NamedLocation : Location
    {
        private const string _MODULENAME = "NamedLocation";

        /// <summary>
        /// Constructor.
        /// </summary>
        public NamedLocation(ILocation parent, string displayName, ILocation location, bool isFile):base(parent, isFile,true)
        {
            // Network and repository nodes are always created as document folders.
            this.displayName=displayName;
            this.innerLocation = location;
        }

        private string displayName;
        private ILocation innerLocation;

        /// <summary>
        /// Inner Location indicator
        /// </summary>
        public ILocation InnerLocation
        {
            get{ return innerLocation;}
        }

        /// <summary>
        /// Short display name
        /// </summary>
        public override string DisplayName
        {
            get{ return this.displayName;}
        }

        /// <summary>
        /// Long display name
        /// </summary>
        public override string DisplayFullName
        {
            // This throws if innerLocation is null, unlike Accessor and Expand, which guard
            // against it.
            get{ return this.innerLocation.DisplayFullName;}
        }

        /// <summary>
        /// Acccessor
        /// </summary>
        public override ServiceNodeAccessor Accessor
        {
            get
            {
                if(this.innerLocation == null)
                {
                    return null;
                }
                return this.InnerLocation.Accessor;
            }
        }

        /// <summary>
        /// Expand the named location
        /// </summary>
        /// <param name="includeFiles">Whether to expand files</param>
        /// <param name="includeParent">Whether to include a "back" navigation item</param>
        /// <param name="credentials">Credentials</param>
        public override ILocation[] Expand(Boolean includeFiles, Boolean includeParent, ICredentials credentials)
        {
            if(innerLocation == null)
            {
                return new Location[0];
            }
            ILocation[] retVal;
            // The inner node is expanded without its own back entry, because the back entry added
            // below points to this node's parent instead.
            ILocation[] children = innerLocation.Expand(includeFiles, false, credentials);  // Force the innerLocation to NOT expand its parent.  This should never happen anyway...
            if(children == null)
            {
                children = new Location[0];
            }

            // The back entry goes first, ahead of the children, matching the ordering the other
            // Expand methods use.
            if(includeParent && Parent != null)
            {
                retVal = new Location[children.Length+1];
                retVal[0] = new ParentLocation(Parent);
                for(int c=0;c<children.Length;c++)
                {
                    retVal[c+1] = children[c];
                }
            }
            else
            {
                // With no back entry, the inner array is returned as it came, without being
                // copied.
                retVal = children;
            }

            return retVal;
          }
    }
}
