using System;
using System.Configuration;
using Obrefen.MivaLix.PluginApp.Common;


namespace Obrefen.MivaLix.PluginApp.DataManager
{
    /// <summary>
    /// A class which provides access to the IIS persisted settings.
    /// </summary>
    public class Settings
    {
        // config file AppSettings Ids referenced by this class
        protected static string Cfg_VendorNameKey = "Obrefen.EIP.MivaLix.VendorName";

        // Setting table keys referenced by this class
        protected static string id_MivaLixURL = "MivaLixURL";
        protected static string id_CustomLogo = "CustomLogo";
        protected static string id_MivaLixSSLRequired = "MivaLixSSLRequired";
        protected static string id_TrustCertName = "TrustCertName";
        protected static string id_TrustCertAuthority = "TrustCertAuthority";
        protected static string id_TrustCertExpiration = "TrustCertExpiration";
        protected static string id_PreviewInboxPath = "Obrefen.EIP.MivaLix.Preview.Path";
        protected static string id_PreviewInboxVdir = "Obrefen.EIP.MivaLix.Preview.Vdir";
        protected static string id_PreviewToolPath = "Obrefen.EIP.MivaLix.PreviewTool.Path";
        public static string id_MaintenanceMode = "MaintenanceMode";
        public static string id_IsLoggingEnabled = "Obrefen.EIP.MivaLix.Log.Enabled";
        public static string id_NumDaysToKeepLogs = "Obrefen.EIP.MivaLix.Log.Days";
        public static string id_LogPath = "Obrefen.EIP.MivaLix.Log.Path";
        public static string id_LogLevel = "Obrefen.EIP.MivaLix.Log.Level";
        protected static string id_NumPreviewPages = "NumPreviewPages";
        protected static int default_NumPreviewPages = 20;
        protected static string id_SnippetGenToolPath = "Obrefen.EIP.MivaLix.SnippetTool.Path";

        protected static string id_JobExpirMinutes = "JobExpirMinutes";
        protected static int default_JobExpirMinutes = 1440;
        protected static string id_JobExpirTimerMinutes = "JobExpirTimerMinutes";
        protected static int default_JobExpirTimerMinutes = 15;
        protected static string id_UserAdminSpecified = "UserAdminSpecified";
        protected static string id_UserNameDefault = "UserNameDefault";
        protected static string id_UserDomainDefault = "UserDomainDefault";
        protected static string id_UserPasswordDefault = "UserPasswordDefault";
        protected static string id_webConfig_Version = "Obrefen.EIP.MivaLix.Version";
        protected static string id_Setting_ServerURL = "ServerURL";
        protected static string id_DestinationsMax = "DestinationsMax";
        protected static string default_DestinationsMax = "5000";
        protected static string id_RegistrationsMax = "RegistrationsMax";
        protected static string default_RegistrationsMax = "1000000";
        protected static string id_DefaultOcrFormat = "DefaultOcrFormat";
        protected static OcrFormat default_defaultOcrFormat = OcrFormat.AdobePDFwithimageontext;
        protected static string id_AppWorkflowsCreated = "AppWorkflowsCreated";
        protected static string id_FolderAccessOkay = "FolderAccessOkay";
       
        protected static string Cfg_AppIDListKey = "Obrefen.EIP.MivaLix.ApplicationList";
        protected const char c_AppIDSplitterChar = '|';

        protected static string id_OrchURLConfigKey = "Obrefen.EIP.MivaLix.Orchestration.Path";
        protected static string id_WfMgmtRootURLConfigKey = "Obrefen.EIP.MivaLix.WorkflowManagementWebServicesRoot.Path";

        #region members

        protected string applicationID;
        protected string ownerID;
        internal SettingsManager settingsMan;

        #endregion members

        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public Settings() : this("*", "*")
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public Settings(string applicationID) : this(applicationID, "*")
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public Settings(string applicationID, string ownerID)
        {
            this.applicationID = applicationID;
            this.ownerID = ownerID;
            this.settingsMan = new SettingsManager();
        }

        #endregion constructors

        #region public methods

        /// <summary>
        /// Sets the value of the settings that matches the application ID, owner ID and setting ID.
        /// </summary>
        /// <param name="settingID">The ID of the setting to replace.</param>
        /// <param name="settingValue">The new value of the setting.</param>
        public void Set(string settingID, string settingValue)
        {
            SettingData setting = new SettingData(applicationID, ownerID, settingID, "*", settingValue, "");
            settingsMan.Set(setting);
        }

        public string Get(string settingID)
        {
            string retVal = null;
            try
            {
                SettingData setting = settingsMan.Get(applicationID, ownerID, settingID, "*");
                if (setting != null)
                {
                    retVal = setting.SettingValue;
                }
            }
            catch { }
            return retVal;
        }

        #endregion public methods

        #region public properties

        /// <summary>
        /// Get the vendor name
        /// </summary>
        public string VendorName
        {
            get
            {
                return GetCfgSetting(Cfg_VendorNameKey, String.Empty);
            }
        }
        /// <summary>
        /// Get or set the custom logo.
        /// </summary>
        public string CustomLogo
        {
            get
            {
                string value = Get(id_CustomLogo);
                return ((value != null) ? value : String.Empty);
            }

            set { Set(id_CustomLogo, value); }
        }

        /// <summary>
        /// Get or set the MivaLix URL.
        /// </summary>
        public string MivaLixURL
        {
            get
            {
                string value = Get(id_MivaLixURL);
                return ((value != null) ? value : String.Empty);
            }

            set { Set(id_MivaLixURL, value); }
        }

        public bool MivaLixSSLRequired
        {
            get { return GetBoolSetting(id_MivaLixSSLRequired, false); }
            set { SetBoolSetting(id_MivaLixSSLRequired, value); }
        }

        /// <summary>
        /// Get or set the whether to trust the certificate common name.
        /// </summary>
        public bool TrustCertName
        {
            get { return GetBoolSetting(id_TrustCertName, false); }
            set { SetBoolSetting(id_TrustCertName, value); }
        }

        /// <summary>
        /// Get or set the whether or not to trust the certificate authority.
        /// </summary>
        public bool TrustCertAuthority
        {
            get { return GetBoolSetting(id_TrustCertAuthority, false); }
            set { SetBoolSetting(id_TrustCertAuthority, value); }
        }

        /// <summary>
        /// Get or set whether or not to trust certificates that have expired.
        /// </summary>
        public bool TrustCertExpiration
        {
            get { return GetBoolSetting(id_TrustCertExpiration, false); }
            set { SetBoolSetting(id_TrustCertExpiration, value); }
        }

        /// <summary>
        /// Gets the Inbox virtual directory
        /// </summary>
        public string PreviewInboxVdir
        {
            get { return ConfigurationSettings.AppSettings[id_PreviewInboxVdir]; }
        }

        /// <summary>
        /// Gets the Preview Inbox directory
        /// </summary>
        public string PreviewInboxPath
        {
            get { return ConfigurationSettings.AppSettings[id_PreviewInboxPath]; }
        }

        /// <summary>
        /// Gets the Preview Gen Tool executable path
        /// </summary>
        public string PreviewGenToolPath
        {
            get { return ConfigurationSettings.AppSettings[id_PreviewToolPath]; }
        }

        /// <summary>
        /// Gets the Snippet Gen Tool executable path
        /// </summary>
        public string SnippetGenToolPath
        {
            get { return ConfigurationSettings.AppSettings[id_SnippetGenToolPath]; }
        }

        /// <summary>
        /// Gets or sets the max number of preview pages
        /// </summary>
        public int NumPreviewPages
        {
            get
            {
                string value = Get(id_NumPreviewPages);
                if (value == null || value.Length == 0)
                    return default_NumPreviewPages;

                try
                {
                    return Int32.Parse(value);
                }
                catch (Exception e)
                {
                    Logger.LogError("Settings.NumPreviewPages", "Could not parse {0} as an Int32.  Returning default expiration {1}.  Error: {2}", new string[] { value, default_NumPreviewPages.ToString(), e.Message });
                    return default_NumPreviewPages;
                }
            }

            set { Set(id_NumPreviewPages, value.ToString()); }
        }

        /// <summary>
        /// Gets or sets the job expiration period in minutes
        /// </summary>
        public int JobExpirMinutes
        {
            get
            {
                string value = Get(id_JobExpirMinutes);
                if (value == null || value.Length == 0)
                    return default_JobExpirMinutes;

                try
                {
                    return Int32.Parse(value);
                }
                catch (Exception e)
                {
                    Logger.LogError("Settings.JobExpirMinutes", "Could not parse {0} as an Int32.  Returning default expiration {1}.  Error: {2}", new string[] { value, default_JobExpirMinutes.ToString(), e.Message });
                    return default_JobExpirMinutes;
                }
            }

            set { Set(id_JobExpirMinutes, value.ToString()); }
        }

        /// <summary>
        /// Gets or sets the job expiration checking period in minutes
        /// </summary>
        public int JobExpirTimerMinutes
        {
            get
            {
                string value = Get(id_JobExpirTimerMinutes);
                if (value == null || value.Length == 0)
                    return default_JobExpirTimerMinutes;

                try
                {
                    return Int32.Parse(value);
                }
                catch (Exception e)
                {
                    Logger.LogError("Settings.JobExpirTimerMinutes", "Could not parse {0} as an Int32.  Returning default expiration {1}.  Error: {2}", new string[] { value, default_JobExpirTimerMinutes.ToString(), e.Message });
                    return default_JobExpirTimerMinutes;
                }
            }

            set { Set(id_JobExpirTimerMinutes, value.ToString()); }
        }

        /// <summary>
        /// Get or set whether or not user admin settings are configured.
        /// </summary>
        public bool UserAdminSpecified
        {
            get { return GetBoolSetting(id_UserAdminSpecified, false); }
            set { SetBoolSetting(id_UserAdminSpecified, value); }
        }

        /// <summary>
        /// Get or set the default user name.
        /// </summary>
        public string UserNameDefault
        {
            get
            {
                string value = Get(id_UserNameDefault);
                return ((value != null) ? value : String.Empty);
            }
            set { Set(id_UserNameDefault, value); }
        }

        /// <summary>
        /// Get or set the default domain name.
        /// </summary>
        public string UserDomainDefault
        {
            get
            {
                string value = Get(id_UserDomainDefault);
                return ((value != null) ? value : String.Empty);
            }
            set { Set(id_UserDomainDefault, value); }
        }

        /// <summary>
        /// Get or set the default password.
        /// </summary>
        public string UserPasswordDefault
        {
            get
            {
                string password = String.Empty;
                try
                {
                    string encryptedPassword = UserPasswordDefaultRaw;
                    if (encryptedPassword != String.Empty)
                    {
                        // Decrypt the password
                        CryptoHelper cryptoHelper = new CryptoHelper();
                        byte[] encryptedPasswordBytes = (byte[])SerializeHelper.DeserializeObject(encryptedPassword, typeof(byte[]));
                        password = cryptoHelper.DesDecryptToString(encryptedPasswordBytes);
                    }
                }
                catch { }
                return password;
            }
            set
            {
                CryptoHelper cryptoHelper = new CryptoHelper();
                byte[] encryptedValue = cryptoHelper.DesEncrypt(value);
                string serializedValue = SerializeHelper.SerializeObject(encryptedValue, typeof(byte[]));
                UserPasswordDefaultRaw = serializedValue;
            }
        }

        /// <summary>
        /// Gets or sets the serialized encrypted default password string.
        /// </summary>
        public string UserPasswordDefaultRaw
        {
            get
            {
                string value = Get(id_UserPasswordDefault);
                return ((value != null) ? value : String.Empty);
            }
            set { Set(id_UserPasswordDefault, value); }
        }

        /// <summary>
        /// Gets or sets the configured maximum devices
        /// </summary>
        public int DestinationsMax
        {
            get
            {
                string value = Get(id_DestinationsMax);
                if (value == null || value.Length == 0)
                    value = default_DestinationsMax;

                int i = Int32.Parse(value);
                return i;
            }
            set { Set(id_DestinationsMax, value.ToString()); }
        }

        /// <summary>
        /// Gets or sets the configured maximum registrations
        /// </summary>
        public int RegistrationsMax
        {
            get
            {
                string value = Get(id_RegistrationsMax);
                if (value == null || value.Length == 0)
                    value = default_RegistrationsMax;

                int i = Int32.Parse(value);
                return i;
            }
            set { Set(id_RegistrationsMax, value.ToString()); }
        }

        public string ConnectServer
        {
            get
            {
                return ConfigurationSettings.AppSettings["Obrefen.EIP.MivaLix.DB.Server"];
            }
        }

        public string ConnectService
        {
            get
            {
                return ConfigurationSettings.AppSettings["Obrefen.EIP.MivaLix.DB.Service"];
            }
        }

        public string ConnectDB
        {
            get
            {
                return ConfigurationSettings.AppSettings["Obrefen.EIP.MivaLix.DB.Name"];
            }
        }

        public string ConnectPath
        {
            get
            {
                return ConfigurationSettings.AppSettings["Obrefen.EIP.MivaLix.DB.Path"];
            }
        }

        public string VersionNumber
        {
            get { return ConfigurationSettings.AppSettings[id_webConfig_Version]; }
        }

        /// <summary>
        /// Gets or sets the server URL.
        /// </summary>
        public string ServerURL
        {
            get
            {
                string value = Get(id_Setting_ServerURL);
                return ((value != null) ? value : String.Empty);
            }
            set
            {
                //make sure this ends with "/"  
                if (value != null && value.EndsWith("/"))
                    Set(id_Setting_ServerURL, value);
                else
                    Set(id_Setting_ServerURL, value + "/");
            }
        }

        /// <summary>
        /// Sets or gets the default OCR format
        /// </summary>
        public OcrFormat DefaultOcrFormat
        {
            set { Set(id_DefaultOcrFormat, value.ToString()); }

            get
            {
                OcrFormat value = default_defaultOcrFormat;
                string defaultOcrFormat = Get(id_DefaultOcrFormat);
                if (defaultOcrFormat != null)
                {
                    try
                    {
                        value = (OcrFormat)Enum.Parse(typeof(OcrFormat), defaultOcrFormat);
                    }
                    catch
                    {
                        value = Settings.default_defaultOcrFormat;
                    }
                }

                return value;
            }
        }

        /// <summary>
        /// Gets or sets whether or not the MivaLix applicatin template workflows have been created.
        /// </summary>
        public bool AppWorkflowsCreated
        {
            get { return GetBoolSetting(id_AppWorkflowsCreated, false); }
            set { SetBoolSetting(id_AppWorkflowsCreated, value); }
        }

        /// <summary>
        /// Gets or sets whether we successfully validated folder access.
        /// </summary>
        public bool FolderAccessOkay
        {
            get { return GetBoolSetting(id_FolderAccessOkay, false); }
            set { SetBoolSetting(id_FolderAccessOkay, value); }
        }

        /// <summary>
        /// Gets or sets whether the IIS host is in maintenance mode
        /// </summary>
        public bool MaintenanceMode
        {
            get { return GetBoolSetting(id_MaintenanceMode, false); }
            set { SetBoolSetting(id_MaintenanceMode, value); }
        }
        #endregion public properties


        #region public helpers

        /// <summary>
        /// Read a setting presumed to be stored with a boolean</summary>
        /// <param name="settingID">setting to retrieve, eg one of the constants defined in this class</param>
        /// <param name="defaultValue">value to be returned if requested setting value does not exist
        /// in the database, or there is an error reading it.</param>
        public bool GetBoolSetting(string settingID, bool defaultValue)
        {
            string sVal = Get(settingID);
            if (null == sVal)
                return defaultValue;
            bool bval;
            try
            {
                bval = Boolean.Parse(sVal);
            }
            catch
            {
                bval = defaultValue;
            }
            return bval;
        }

        public void SetBoolSetting(string settingID, bool value)
        {
            Set(settingID, value.ToString());
        }

        // Helpers
        public int GetIntSetting(string settingID, int defaultValue)
        {
            string sVal = Get(settingID);
            if (null == sVal)
                return defaultValue;

            int intVal;

            try
            {
                intVal = Int32.Parse(sVal);
            }
            catch
            {
                intVal = defaultValue;
            }
            return intVal;
        }

        public void SetIntSetting(string settingID, int value)
        {
            Set(settingID, value.ToString());
        }
        #endregion

        #region static methods

        /// <summary>
        /// Return an array of all applications this instance of the plugin is designated to work with.
        /// </summary>
        /// <remarks>
        /// The IIS persisted settings database isn't used to keep track of which applications are 
        /// associated with which plugin or instance of a plugin, instead the application ids are held in the 
        /// plugin associated config file using the AppSettings key <see cref="Settings.Cfg_AppIDListKey"/>
        /// </remarks>
        public static string[] ListApplicationIDs()
        {
            Logger.LogVerbose("Settings.ListApplicationIDs", "start method");

            string[] appiDs;
            string appidlist = GetCfgSetting(Cfg_AppIDListKey);
            appiDs = appidlist.Split(c_AppIDSplitterChar);

            Logger.LogVerbose("Settings.ListApplicationIDs", "retrieved {0} app IDS: {1}", new string[] { appiDs.Length.ToString(), appidlist });

            return appiDs;
        }

        /// <summary>
        /// Helper method to read settings from config file.
        /// </summary>
        /// <param name="cfgSettingKey"> any key value defined as a static value in this class</param>
        /// <returns>value associated with the key in the AppSettings section of the config file</returns>
        /// <exception cref="Obrefen.MivaLix.PluginApp.Common.ConfigFileReadException">
        /// Thrown if the setting cannot be read or is null.
        /// </exception>
        internal static string GetCfgSetting(string cfgSettingKey)
        {
            string rval = null;

            try
            {
                rval = ConfigurationSettings.AppSettings[cfgSettingKey];
            }
            catch (Exception e)
            {
                Logger.LogError("Settings.GetCfgSetting", "attempt to fetch config setting {0} failed: {1}",
                        new string[] { cfgSettingKey, e.Message });
                throw new Obrefen.MivaLix.PluginApp.Common.ConfigFileReadException(cfgSettingKey);
            }
            if (rval == null)
            {
                Logger.LogError("Settings.GetCfgSetting", "attempt to fetch app setting {0} returned null.", new string[] { cfgSettingKey });
                throw new Obrefen.MivaLix.PluginApp.Common.ConfigFileReadException(cfgSettingKey);
            }
            return rval;
        }

        internal static string GetCfgSetting(string cfgSettingKey, string defaultValue)
        {
            string rval = defaultValue;
            try
            {
                rval = GetCfgSetting(cfgSettingKey);
                if (rval == null || rval.Length == 0)
                {
                    rval = defaultValue;
                }
            }
            catch (Exception)
            {
                rval = defaultValue;
            }
            return rval;
        }
        #endregion

        #region extended public properties

        /// <summary>
        /// Gets the full URL to the Orchestration web service.
        /// </summary>
        /// <remarks>This will be set in the IIS persisted settings database at the time the IIS hosted admin plugin is
        /// installed. An example sets this is "http://localhost/MivaLix/PlatformServices/Orchestration.asmx"
        /// </remarks>
        public string OrchestrationURL
        {
            get
            {
                string retVal = ConfigurationSettings.AppSettings[id_OrchURLConfigKey];
                if (retVal == null)
                {
                    string smURL = MivaLixURL;
                    if (!smURL.EndsWith("/"))
                    {
                        smURL += "/";
                    }
                    retVal = smURL + "PlatformServices/Orchestration.asmx";
                }
                return retVal;
            }
        }

        /// <summary>
        /// Gets the root URL to to the workflow mangement web services.
        /// </summary>
        /// <remarks>This is expected to match the URL up to the virtual directory in the URL to invoke the
        /// web service. Individual methods must append the specific path of the webservice to the root
        /// URL to form the full URL to the web service. For example the root URL may be "http://localhost/MivaLix/"
        /// and the resulting full URL that the PP must hit would by "http://localhost/MivaLix/WorkflowService.asmx".
        /// </remarks>
        public string WorkflowManagementWebServicesRootURL
        {
            get
            {
                string retVal = ConfigurationSettings.AppSettings[id_WfMgmtRootURLConfigKey];
                if (retVal == null)
                {
                    retVal = MivaLixURL;
                }
                return retVal;
            }
        }

        #endregion extended public properties

    }  // end class Settings
} // end namespace Obrefen.MivaLix.PluginApp.DataManager
