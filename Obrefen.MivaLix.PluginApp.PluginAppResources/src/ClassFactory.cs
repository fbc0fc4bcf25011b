using System.Resources;
using System.Collections.Specialized;

namespace Obrefen.MivaLix.PluginApp.PluginAppResources
{
	/// <summary>
	/// Resource Management Class Wrapper.
	/// </summary>
	public class ClassFactory
	{
        //Maintain Resource Manager cache list.
		private static ListDictionary _managerList = new ListDictionary();

        /// <summary>
        /// Used to return the ResourceManager associated with the PluginAppStrings.resx file. <B />
        /// This is an application wide resource function that can be used outside the Plugin_App
        /// namespace.
        /// </summary>
        /// <returns>ResourceManager object of the PluginAppStrings resource file.</returns>
        public static ResourceManager CreateResourceManager()
        {
            // Get the resource manager from the list
            ResourceManager manager = (ResourceManager)_managerList["PluginAppStrings"];
            
            // Test to see if the manager object is valid
            if (manager == null)
            {   // Create a resource manager within the appropriate namespace and from the correct assembly.
                // The base name must match the namespace-qualified name of the embedded
                // PluginAppStrings resource, or lookups throw MissingManifestResourceException
                // when GetString is called, not here.
                manager = new ResourceManager("Obrefen.MivaLix.PluginApp.PluginAppResources.PluginAppStrings",
                    typeof(ClassFactory).Assembly);
                // Both overloads share the "PluginAppStrings" key, so this manager is the one
                // later returned by CreateResourceManager("PluginAppStrings") too.
                _managerList["PluginAppStrings"] = manager;  // Put into cache list
            }
            return manager;
        }
        /// <summary>
        /// Overloaded Factory function - Creates a ResourceManager defaulting the Assembly and Namespace.
        /// </summary>
        /// <param name="resourceName">Resource file (.resx) name.</param>
        /// <returns>ResourceManager object of the resource file.</returns>
        public static ResourceManager CreateResourceManager(string resourceName)
        {
            // Get the resource manager from the list
            ResourceManager manager = (ResourceManager)_managerList[resourceName];
            
            // Test to see if the manager object is valid
            if (manager == null)
            {   // Valid Manager was not found in internal Manager List
                // For "PluginAppStrings" this gives
                // "Obrefen.MivaLix.PluginApp.PluginAppResources.PluginAppStrings", the same base
                // name the parameterless overload uses.
                string sResourceFile = typeof(ClassFactory).Namespace + "." + resourceName; // build namespace
                manager = new ResourceManager(sResourceFile, typeof(ClassFactory).Assembly);
                // ListDictionary is not thread-safe; two callers missing at once may each create a
                // manager and the last write wins.
                _managerList[resourceName] = manager;  // Put into cache list
            }
            return manager;
        }
	}
}
