using System;
using System.Resources;
using Obrefen.MivaLix.PluginApp.PluginAppResources;

namespace Obrefen.MivaLix.PluginApp.Common
{
	/// <summary>
	/// Very simple data structure to carry the primary attributes of a plugin (per scan application plugin).
	/// </summary>
	/// 

	[Serializable]
	public class PluginData
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="pluginID">GUID of plugin row in Plugin table.</param>
		/// <param name="pluginNameID">Name-based key (resource ID) of plugin row in Plugin table.</param>
		/// <param name="nameAtDevice">Location string override possibly stored at device.</param>
		/// <param name="active">Whether or not to make the plugin "active" -- too see hits from the plugin.</param>
		public PluginData(string pluginID, string pluginNameID, string nameAtDevice, bool active)
		{
			this.pluginID = pluginID;
			this.pluginNameID = pluginNameID;
			this.nameAtDevice = nameAtDevice;
			this.active = active;
		}

		/// <summary>
		/// End point for display name property
		/// </summary>
		public string DisplayName
		{
			get 
			{ 
				// Created on first read and kept in a static field, so every instance shares one
				// ResourceManager.
				if (PluginData.rm == null)
				{
					PluginData.rm = ClassFactory.CreateResourceManager();
				}
				String keyName = this.pluginNameID;

                // Looked up in the current UI culture. GetString returns null for an unknown key,
                // so DisplayName can be null.
                string retVal = rm.GetString(keyName);

				return retVal;
			}
		}


        public string NameAtDevice
        {
            get
            {
                // Only an exactly empty string falls back to DisplayName; a null nameAtDevice is
                // returned as null.
                if (nameAtDevice == String.Empty)
                {
                    return DisplayName;
                }
                else
                {
                    return nameAtDevice;
                }
            }
        }
		
		/// <summary>
		/// End point for plugin ID property
		/// </summary>
		public string PluginID
		{
			get { return this.pluginID; }
		}

		/// <summary>
		/// End point for plugin resource ID (name) property
		/// </summary>
		public string ResourceID
		{
			get { return this.pluginNameID; }
		}

		/// <summary>
		/// End point for plugin active property
		/// </summary>
		public bool Active
		{
			get { return this.active; }
			set { this.active = value; }
		}

		private string pluginID;
		private string pluginNameID;
		private string nameAtDevice;
		private bool active;
		/// <summary>
		/// Static, so it is not part of the serialized form and is rebuilt on first use after
		/// deserialization.
		/// </summary>
		private static ResourceManager rm = null;
	}
}
