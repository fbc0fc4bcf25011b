using System;

namespace Obrefen.MivaLix.PluginApp.Common
{
	[Serializable]
	public class NamedLocationData
	{
		/// <summary>
		/// Values are stored as given, with no checks, and every property stays settable
		/// afterwards. Because of [Serializable], renaming the private fields changes the binary
		/// form.
		/// </summary>
		public NamedLocationData(string displayName, string serviceID, string serviceName, string handle, bool isFile, string applicationID) 
		{
			this.displayName = displayName;
			this.serviceID = serviceID;
			this.serviceName = serviceName;
			this.handle = handle;
			this.isFile = isFile;
            this.applicationID = applicationID;
		}
		/// <summary>
		/// End point for location display name property
		/// </summary>
		public string DisplayName
		{
			get { return this.displayName; }
			set { this.displayName = value; }
		}

		/// <summary>
		/// End point for location service ID property
		/// </summary>
		public string ServiceID
		{
			get { return this.serviceID; }
			set { this.serviceID = value; }
		}

		/// <summary>
		/// End point for location service name property
		/// </summary>
		public string ServiceName
		{
			get { return this.serviceName; }
			set { this.serviceName = value; }
		}

		
		/// <summary>
		/// End point for location handle property
		/// </summary>
		public string Handle
		{
			get { return this.handle; }
			set { this.handle = value; }
		}

		/// <summary>
		/// End point for file type property
		/// </summary>
		public bool IsFile
		{
			get { return this.isFile; }
			set { this.isFile = value; }
		}

        /// <summary>
        /// End point for application ID property
        /// </summary>
        public string ApplicationID
        {
            get { return this.applicationID; }
            set { this.applicationID = value; }
        }

		// Attributes
		private string displayName;
		private string serviceID;
		private string serviceName;
		private string handle;
		/// <summary>
		/// The initializer is always overwritten by the constructor.
		/// </summary>
		private bool isFile = false;
        private string applicationID;
	}
}
