/*
 * Represents one node of a repository service, addressed by an SSServiceNodeAccessor. Expand opens
 * a RepositoryConnection with the given credentials, asks it to expand this node and turns each
 * returned SSServiceNodeData into a child RepositoryLocation. Collections become expandable
 * folders and other nodes become files. Exceptions of the known application types pass through
 * unchanged, while any other error is logged and rethrown as ConfigurationException.
 */
using System;
using System.Collections;
using System.Net;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.DSPWebAPIConnection;

namespace Obrefen.MivaLix.PluginApp.LocationManager
{
    /// <summary>
    /// Summary description for RepositoryLocation.
    /// </summary>
    public class RepositoryLocation : Location
    {
        private const string MODULE_NAME = "RepositoryLocation";

        private string _shortDisplayName = null;   // brief display name
        private string _longDisplayName = null;   // full path display name
        private SSServiceNodeAccessor _accessor = null;

        public override string DisplayName { get { return _shortDisplayName; } }
        public override string DisplayFullName { get { return _longDisplayName; } }
        public override ServiceNodeAccessor Accessor { get { return _accessor; } }

        /// <summary>
        /// isDocumentFolder is the negation of isFile, so a file node gets the "|" prefix and a
        /// folder node gets "*".
        /// </summary>
        public RepositoryLocation(Location parent, string shortDisplayName, string longDisplayName, SSServiceNodeAccessor accessor, Boolean isFile):base(parent,isFile,false==isFile)
        {
            // use the shortName to display; the full display name is the text of the accessor's node handle
            _shortDisplayName = shortDisplayName;
            _longDisplayName = accessor.NodeHandleXml.InnerText;
            _accessor = accessor;
        }

        /// <summary>
        /// Expand the repository location
        /// </summary>
        /// <param name="includeFiles">Whether to expand files</param>
        /// <param name="includeParent">Whether to include a "back" navigation item</param>
        /// <param name="credentials">Credentials</param>
        public override ILocation[] Expand(Boolean includeFiles, Boolean includeParent, ICredentials credentials)
        {
            const string METHOD_NAME =  "RepositoryLocation.Expand";
            try
            {
                SSServiceNodeData[] browses;
                // File nodes never contact the repository and produce at most the "[..]" entry.
                if(IsFile == false)
                {
					// Create connection, expand nodes
					RepositoryConnection conn = new RepositoryConnection(credentials);
                    browses = conn.ExpandServiceNode(this._accessor,true, includeFiles);

                    // A null result is logged and treated as an empty listing, so the caller still
                    // gets a valid array.
                    if(browses == null)
                    {
                        Logger.LogError(METHOD_NAME, "RepositoryConnection.BrowseService returned null", new string[0]);
                        browses = new SSServiceNodeData[0];
                    }
                }
                else
                {
                    Logger.LogInfo(METHOD_NAME, "Attempt to expand a file node; returning empty location list", new string[0]);
                    browses =  new SSServiceNodeData[0];
                }

                // Recreate the browses...
                ArrayList locationsToReturn = new ArrayList(browses.Length+1);
                // The "[..]" entry goes first, and the capacity of Length+1 leaves room for it.
                if(includeParent && this.Parent != null)
                {
                    locationsToReturn.Add(new ParentLocation(this.Parent));
                }
                foreach(SSServiceNodeData browse in browses)
                {
                    // Each child accessor reuses this node's ServiceID together with the child's
                    // own handle XML, so expanding the child queries the same service.
                    SSServiceNodeAccessor temp = new SSServiceNodeAccessor(_accessor.ServiceID, browse.nodeHandleXml);
                    RepositoryLocation rLoc = new RepositoryLocation(this,
                                                                     browse.nodeName,
                                                                     browse.longNodeName,
                                                                     temp,
                                                                     !browse.isCollection);
                    locationsToReturn.Add(rLoc);
                }

                // ToArray with typeof(Location) produces a Location[], which is returned as
                // ILocation[] through array covariance.
                return (Location[])locationsToReturn.ToArray(typeof(Location));
            }
            catch(MissingCredentialsException mcEx)
            {
                throw mcEx;
            }
            catch(ApplicationLogicException alEx)
            {
                throw alEx;
            }
            catch(SSCommunicationException commEx)
            {
                throw commEx;
            }
            catch(ConfigurationException confEx)
            {
                throw confEx;
            }
            catch(Exception eX)
            {
                // Any other failure, for example one raised while building a child accessor, is
                // logged in full and rethrown as ConfigurationException carrying only the original
                // message.
                Logger.LogError(METHOD_NAME, "Caught Exception: " + eX, new string[0]);
                throw new ConfigurationException(eX.Message);
            }            
        }
    }
}
