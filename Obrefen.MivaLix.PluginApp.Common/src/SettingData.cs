namespace Obrefen.MivaLix.PluginApp.Common
{
	/// <summary>
	/// Very simple data structure to hold settings from MivaLix.
	/// </summary>
	

	public class SettingData
	{
		/// <summary>
		/// Values are stored as given, with no checks. The three IDs are read-only afterwards,
		/// while language, value and metadata can still be changed.
		/// </summary>
		public SettingData(string applicationID, string ownerID, string settingID, string langCode, string settingValue, string metadata)
		{
			this.applicationID = applicationID;
			this.ownerID = ownerID;
			this.settingID = settingID;
			this.langCode = langCode;
			this.settingValue = settingValue;
			this.metadata = metadata;
		}

		/// <summary>
		/// Get the setting APP ID.
		/// </summary>
		public string ApplicationID
		{
			get { return this.applicationID; }
		}

		/// <summary>
		/// Get the OwnerID.
		/// </summary>
		public string OwnerID
		{
			get { return this.ownerID; }
		}

        /// <summary>
        /// Get the Setting ID.
        /// </summary>
        public string SettingID
        {
            get { return this.settingID; }
        }

		/// <summary>
		/// Get/Set the language code.
		/// </summary>
		public string LangCode
		{
			get { return this.langCode; }
			set { this.langCode = value; }
		}


        /// <summary>
        /// Get/Set the setting value.
        /// </summary>
        public string SettingValue
        {
            get { return this.settingValue; }
            set { this.settingValue = value; }
        }

		/// <summary>
		/// Get/Set the setting metadata.
		/// </summary>
		public string Metadata
        {
            get { return this.metadata ; }
            set { this.metadata = value; }
        }


        private string applicationID;
        private string ownerID;
        private string settingID;
        private string settingValue;
        private string langCode;
        private string metadata;
	}
}
