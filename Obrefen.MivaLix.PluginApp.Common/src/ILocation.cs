using System.Net;

using Obrefen.MivaLix.PluginApp.PluginAppResources;

namespace Obrefen.MivaLix.PluginApp.Common
{
	/// <summary>
	/// Interface that allows IScanAPI's to represent DocumentFolders and DocumentFiles 
	/// while browsing the MivaLix client repository.
	/// </summary>
	public interface ILocation
	{
		/// <summary>
		/// Returns true if the object describes a document file; 
		/// otherwise false (i.e., is a document folder)
		/// </summary>
		bool IsFile { get; }

		/// <summary>
		/// This is separate from IsFile, and the shown code never uses it. PruneLocations relies on
		/// IsFile alone.
		/// </summary>
		bool IsDocumentFolder { get; }

		/// <summary>
		/// Returns the parent location to this location.  If this is the root
		/// then the caller should be able to call RootLocation to get the 
		/// top-level location.
		/// </summary>
		ILocation Parent { get; }

		/// <summary>
		/// Returns a localized name, if possible; otherwise proper name is returned
		/// </summary>
		string DisplayName { get; }
		
		/// <summary>
		/// Returns the URI containing this object
		/// </summary>
		string ValueName { get; }

		/// <summary>
		/// Returns the URI preceeding this object
		/// </summary>
		string ValuePrefix { get; }

		/// <summary>
		/// Returns the display name...
		/// </summary>
		string DisplayFullName { get; }

		/// <summary>
		/// Returns the accessor for the containing service node.  
		/// </summary>
		ServiceNodeAccessor Accessor { get; }

		/// <summary>
		/// Parses the URI of this object to return an ILocation[] that represents 
		/// the contents of this object.
		/// </summary>
		/// <param name="includeFiles">If true then a listing of the containing objects 
		/// (files in a document folder) will be returned; if false then a listing of the 
		/// document folders will be returned.</param>
		/// <param name="includeParent">Set to true to include a reference to the 
		/// containing node as the first item in the array.
		/// </param>
		/// <returns></returns>
		ILocation[] Expand( bool includeFiles, bool includeParent );

		/// <summary>
		/// Parses the URI of this object to return an ILocation[] that represents 
		/// the contents of this object.
        /// This version passes credentials to scanServer.
		/// </summary>
		/// <param name="includeFiles">If true then a listing of the containing objects 
		/// (files in a document folder) will be returned; if false then a listing of the 
		/// document folders will be returned.</param>
		/// <param name="includeParent">Set to true to include a reference to the 
		/// containing node as the first item in the array.
		/// </param>
        /// <param name="credentials">Credentials to be passed to the Scan Server</param>
        /// <returns></returns>
        ILocation[] Expand( bool includeFiles, bool includeParent, ICredentials credentials );
	}
}
