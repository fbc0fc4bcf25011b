using System;
using System.Xml;
using System.Net;
using System.Runtime.Serialization;
using Obrefen.MivaLix.PluginApp.Common;

namespace Obrefen.MivaLix.PluginApp.LocationManager
{
    /// <summary>
    /// Abstract Location class defines a storage location where a Document resides.  Derived classes 
    /// exist for RepositoryLocation, NetworkLocation, and ServiceLocation.  Locations encapsulate the
    /// expansion functionality needed to provide the capability to navigate back and forth across 
    /// locations to select a document file location destination for subsequent document processing.
    /// </summary>
    public abstract class Location : Obrefen.MivaLix.PluginApp.Common.ILocation
    {
        /// <summary>
        /// Accessor for Location
        /// </summary>
        public abstract ServiceNodeAccessor Accessor{get; }

        private bool isFile;

        /// <summary>
        /// Determines if this node is a physical file. This should always be false for document repositories
        /// and network shares that don't present files as nodes
        /// </summary>
        public bool IsFile
        {
            get { return isFile; }
        }

        /// <summary>
        /// Parent
        /// </summary>
        private Obrefen.MivaLix.PluginApp.Common.ILocation parent;

        /// <summary>
        /// Determines if this node contains files of any type. This should always be true for all
        /// repositories and network shares as they are a container for files that are not a node
        /// type
        /// </summary>
        private bool isDocumentFolder = false;
        public bool IsDocumentFolder
        { get { return isDocumentFolder; } }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="isFile"></param>
        /// <param name="isDocumentFolder"></param>
        public Location(ILocation parent, bool isFile, bool isDocumentFolder)
        {
            this.parent = parent;
            this.isFile = isFile;
            this.isDocumentFolder = isDocumentFolder;
        }
        

		/// <summary>
		/// Get the parent Location
		/// </summary>
        public ILocation Parent
        {
            get { return parent;}

        }

        /// <summary>
        /// Short friendly name
        /// This string will be used as the name to display in the UI
        /// </summary>
		public virtual string DisplayName
		{
			get
			{
				return "No Override for DisplayName";
			}
		}

        /// <summary>
        /// Value Name -
        /// The name in the format to be stored in the final configuration. This allows
        /// network share nodes to be distinguished from repository nodes and files vs. folders
        /// </summary>
        public virtual string ValueName
        {
            get
            {
                // The stored value is the prefix joined to the display name, so a file shown as
                // "a.pdf" is stored as "|a.pdf" and a share folder shown as "[docs]" as "*[docs]".
                return this.ValuePrefix + this.DisplayName;
            }
        }
        /// <summary>
        /// Value Prefix
        /// </summary>
        public virtual string ValuePrefix
        {
            get
            {
                // A file takes "|" and a document folder "*"; files are checked first, so a node
                // flagged as both still gets "|". Anything else has no prefix, which is how
                // service shortcuts stay distinguishable in the stored value.
                string prefix = "";
                if (this.IsFile)
                {
                    prefix = "|";
                }
                else if (this.isDocumentFolder) // Shares and repositories are document folders (i.e. can contain files)
                {
                    prefix = "*";
                }
                else
                {
                    prefix = "";
                }
                return prefix;
            }
        }

        /// <summary>
        /// Fully qualified display name 
        /// This string will be used as the name to display in 
        /// debugging contexts (i.e. stack traces)
        /// </summary>
        public virtual string DisplayFullName
        {
            get { return this.DisplayName; }
        }

        /// <summary>
        /// Expands the LocationTree to include children of this node
        /// </summary>
        /// <param name="includeFiles">Determines whether to navigate the location type
        /// to include Files</param>
        /// <param name="includeParent">Determines whether to include a node to the parent Location</param>
        public ILocation[] Expand(Boolean includeFiles, Boolean includeParent)
        {
            // Uses the process's default credentials; callers that need another identity must call
            // the three-argument overload.
            return this.Expand(includeFiles, includeParent, CredentialCache.DefaultCredentials);
        }

        /// <summary>
        /// Expands the LocationTree to include children of this node
        /// </summary>
        /// <param name="includeFiles">Determines whether to navigate the location type
        /// to include Files</param>
        /// <param name="includeParent">Determines whether to include a node to the parent Location</param>
        /// <param name="credentials">User name, password, and impersonation identity for this Login</param>
        public virtual ILocation[] Expand(Boolean includeFiles, Boolean includeParent, ICredentials credentials)
        {
            // Base nodes have no children, so expanding one returns an empty array rather than
            // null.
            return new Location[0];
        }

        /// <summary>
        /// Converts an array of locations to their respective diplay names (strings)
        /// </summary>
        /// <param name="locs">An array of Locations</param>
        /// <returns>An array of strings respresenting display names</returns>
        public static string[] DisplayNames(ILocation[] locs)
        {
            // A null array yields an empty result so callers can always iterate the names.
            if(locs == null)
            {
                return new String[0];
            }
            string[] otherDisplay = new string[locs.Length];
            for(int c=0;c<locs.Length;c++)
            {
                // Each element must be non-null; a null entry throws here.
                otherDisplay[c] = locs[c].DisplayName;
            }
            return otherDisplay;
        }

        /// <summary>
        /// Factory Method that creates a Location type object given its XML representation
        /// </summary>
        /// <param name="parent">The Location directly above this Location.  This parameter may be null</param>
        /// <param name="displayName">Displayed Name of the Location</param>
        /// <param name="accessorXmlString">XML representation for a Location, this is the same XML that
        /// is stored in the Location table on the DataStore for each record</param>
        /// <param name="isLeafNode">Whether this node represents a final larger location (i.e. the node can
        /// no longer be expanded because it contains no other BrowsableServices</param>
        /// <returns>The loaded Location, null if the XML describes an unknown Location type, else throws an
        /// exception if the XML cannot be loaded</returns>
        public static Location CreateLocation(Location parent, string displayName, string accessorXmlString, bool isLeafNode)
        {
            // Any load failure surfaces as a SerializationException, wrapping other exception
            // types so callers only need to handle one kind for bad XML.
            XmlDocument accessorXml = new XmlDocument();
            try
            {
                accessorXml.LoadXml(accessorXmlString);
            }
            catch(System.Runtime.Serialization.SerializationException eX)
            {
                throw eX;
            }
            catch(Exception eX)
            {
                throw new SerializationException(eX.Message, eX);
            }

            // The root element name selects the location type. An unrecognised root returns null
            // rather than throwing, so callers must check the result.
            switch(accessorXml.DocumentElement.LocalName)
            {
                case "ssServiceAccessor":
                    ServiceNodeAccessor accessor = new SSServiceAccessor(accessorXml, "ssServiceAccessor");
                    // Service shortcuts never take isLeafNode; they are always folder-like nodes.
                    return new ServiceLocation(parent, ((SSServiceAccessor)accessor).ServiceID, displayName);

                case "ssServiceNodeAccessor":
                    accessor = new SSServiceNodeAccessor(accessorXml, "ssServiceNodeAccessor");
                    // The display name is passed for both short and long names, but the
                    // RepositoryLocation constructor replaces the long one with the accessor's
                    // node handle text.
                    return new RepositoryLocation(parent, displayName, displayName, (SSServiceNodeAccessor)accessor, isLeafNode);

                case "networkPathAccessor":
                    NetworkLocationAccessor fileAccessor = new NetworkLocationAccessor(accessorXml);
                    // For network paths isLeafNode becomes the isFile flag.
                    return new NetworkLocation(parent, fileAccessor.NetworkPath, isLeafNode);

                default:
                    break;
            }
            return null;
        }

    }
}
