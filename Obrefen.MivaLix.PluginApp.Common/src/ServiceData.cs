/*
 * Describes one service of a device: display name, id, service XML, example URI and an active
 * flag. DisplayName and DisplayExampleURI treat their raw value as a resource key and look it up
 * in a shared ResourceManager. When the raw value contains a '|', the lookup instead uses a
 * manager created from the text after it. If no string is found, both fall back to the raw value.
 * Available depends only on the XML being non-empty, and ToString builds the label from that and
 * Active.
 */
using System;
using System.Resources;

using Obrefen.MivaLix.PluginApp.PluginAppResources;


namespace Obrefen.MivaLix.PluginApp.Common
{
	/// <summary>
	/// Definition of a service contained in an MFD
	/// </summary>
	[Serializable()]
	public class ServiceData
	{
		//serivice metaData
		private string displayName;
        private string serviceID;
		private string serviceXML;
        private string exampleURI;
		private bool active;

        /// <summary>
        /// Shared by all instances and created on first use by either display getter.
        /// </summary>
        private static ResourceManager rm = null;

        public ServiceData(string displayName, string serviceID, string serviceXML, string exampleURI, bool active)
        {
				this.displayName	= displayName;
				this.serviceID		= serviceID;
				this.serviceXML		= serviceXML;
				this.exampleURI		= exampleURI;
				this.active			= active;
        }

        public string DisplayName
        {
            get
            {
                string localizedString = string.Empty;

                if( rm == null )
                    rm = ClassFactory.CreateResourceManager();

                ResourceManager overrideRM = rm;
                // For "svcKey|Other" the key is "svcKey" and "Other" is passed to
                // CreateResourceManager. Without a '|', the single element is the key and the
                // shared manager is used. Text after a second '|' is ignored, and a null display
                // name throws at Split.
                string[] splitDisplayName = displayName.Split( '|' );
                if( splitDisplayName.Length > 1 )
                    overrideRM = ClassFactory.CreateResourceManager( splitDisplayName[1] );

                localizedString = overrideRM.GetString( splitDisplayName[0] );
                
                // The fallback returns the whole raw string, including any '|' suffix.
                if( localizedString == null || localizedString == string.Empty )
                    localizedString = displayName;

                return localizedString;
            }
            set
            {
                displayName = value;
            }
        }

        public string DisplayExampleURI
        {
            get
            {
                string localizedString = string.Empty;

                if( rm == null )
                    rm = ClassFactory.CreateResourceManager();

                ResourceManager overrideRM = rm;
                // The same key|manager split as DisplayName, applied to the example URI, so a null
                // example URI throws here too.
                string[] splitDisplayName = exampleURI.Split( '|' );
                if( splitDisplayName.Length > 1 )
                    overrideRM = ClassFactory.CreateResourceManager( splitDisplayName[1] );

                localizedString = overrideRM.GetString( splitDisplayName[0] );

                if( localizedString == null || localizedString == string.Empty )
                    localizedString = exampleURI;

                return localizedString;
            }
        }
        
        public string ExampleURI
        {
            // Returns the raw, unlocalized value, unlike DisplayExampleURI.
            get { return exampleURI; }
            set { exampleURI = value; }
        }

        public string ServiceID
        {
            get { return serviceID; }
        }

        public bool Active
        {
            get { return active; }
            set { active = value; }
        }
        
        public bool Available
        {
            // Null and empty XML both count as unavailable; Active is tracked separately and does
            // not affect this.
            get { return (serviceXML != null && serviceXML != string.Empty); }
        }

        public string ServiceXML
        {
            get { return serviceXML; }
            set { serviceXML = value; }
        }

		public string TextLabel
		{
			get { return this.ToString(); }
		}

        public override string ToString()
        {
			string label;

			// With XML present, the label reads "Name(id) is active" or "is not active" depending
			// on Active. Without XML, it reads "is not available" whatever Active holds. Name is
			// the localized DisplayName.
			if( serviceXML != null && serviceXML != string.Empty )
			{
				if( Active )
					label = String.Format( "{0}({1}) is active", DisplayName, serviceID, serviceXML );
				else
					label = String.Format( "{0}({1}) is not active", DisplayName, serviceID, serviceXML );
			}
			else
				label = String.Format( "{0}({1}) is not available", DisplayName, serviceID );

            return label;
        }
	}
}
