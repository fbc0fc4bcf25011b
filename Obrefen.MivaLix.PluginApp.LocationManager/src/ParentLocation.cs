/*
 * Acts as the "[..]" back-navigation entry that wraps a location. Its own parent is the wrapped
 * location's parent, while its accessor and Expand are forwarded to the wrapped location, so
 * choosing it lists that location's children.
 */
using Obrefen.MivaLix.PluginApp.Common;

namespace Obrefen.MivaLix.PluginApp.LocationManager
{
    /// <summary>
    /// Summary description for ParentLocation.
    /// </summary>
    public class ParentLocation : Location
    {
        private ILocation innerLocation;
        /// <summary>
        /// Passing false for both flags leaves ValuePrefix empty, so ValueName is just "[..]".
        /// </summary>
        public ParentLocation(ILocation location):base(location.Parent, false, false)
        {
            this.innerLocation = location;

        }

        public override string DisplayName
        {
            get{ return "[..]";}
        }

        public override ServiceNodeAccessor Accessor
        {
            get
            {
                if(this.innerLocation == null)
                {
                    return null;
                }
                return innerLocation.Accessor;
            }

        }
        public ILocation InnerLocation
        {
            get
            {
                return innerLocation;
            }
        }

        public override ILocation[] Expand(bool includeFiles, bool includeParent, System.Net.ICredentials credentials)
        {
            if(this.innerLocation == null)
            {
                return new Location[0];
            }
            // The includeParent flag is passed through, so the listing can carry its own "[..]"
            // entry.
            return this.innerLocation.Expand(includeFiles, includeParent, credentials);
        }
    }
}
