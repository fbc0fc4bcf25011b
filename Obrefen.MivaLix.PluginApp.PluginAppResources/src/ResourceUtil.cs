using System;
using System.Resources;

namespace Obrefen.MivaLix.PluginApp.PluginAppResources
{
	/// <summary>
	/// Resource Management Class Wrapper.
	/// </summary>
	public class ResourceUtil
	{
        /// <summary>Application string resource file name.</summary>
        public static string AppStrings = "PluginAppStrings";

        /// <summary>Return String Resource value based on resource file and key.</summary>
        /// <param name="resourceName">Resource file name.</param>
        /// <param name="resourceKey">Resource key identifier.</param>
        /// <returns>string resource value assoiated with the resourceKey specification.</returns>
		public static string GetResourceString(string resourceName, string resourceKey)
		{
            // Locate appropriate resource manager
			ResourceManager manager = ClassFactory.CreateResourceManager(resourceName);

			// GetString returns null when the key is absent from every culture, so callers must
			// handle a null result.
			return manager.GetString(resourceKey);
		}
        /// <summary>
        /// Return String Resource value based on resource file and key. <b />
        /// Overloaded to accept additional string formatting context.
        /// </summary>
        /// <param name="resourceName">Resource file name.</param>
        /// <param name="resourceKey">Resource key identifier.</param>
        /// <param name="args">Format control parameters for string formatting.</param>
        /// <returns>string resource value assoiated with the resourceKey specification.</returns>
        public static string GetResourceString(string resourceName, string resourceKey, params object[] args)
        {
           // An unknown resourceName still yields a manager here; the failure only shows when
           // GetString runs.
           ResourceManager manager = ClassFactory.CreateResourceManager(resourceName);
           // A missing key makes GetString return null, and String.Format then throws
           // ArgumentNullException; a placeholder index beyond args throws FormatException.
           return String.Format(manager.GetString(resourceKey), args);
        }
	}
}
