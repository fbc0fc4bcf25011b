namespace Obrefen.MivaLix.PluginApp.DataManager
{
    using System;
    using System.Collections.Specialized;
    using System.IO;
    using System.ServiceProcess;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Resources;
    
    using Obrefen.MivaLix.PluginApp.Common;
    using Obrefen.MivaLix.PluginApp.PluginAppResources;

    /// <summary>
    /// Helper class to access application registration settings from the database. Each instance of 
    /// this class has an associated application ID and provides access to the well-known 
    /// XML settings keyed by that application ID.
    /// </summary>
    public class AppRegistrationSettings
    {
        #region private data members
        private const string C_ModuleName = "AppRegistrationSettings";

        private const string Cfg_AppGrpKey = "ApplicationConfigurations";
        private const string Cfg_DispTextHandlerRDirKey = "DisplayTextHandler_RDir";
        private const string Cfg_DefLabelResKey = "DefaultLabelResourceString";
        private const string Cfg_AppVersionKey = "ApplicationVersion";
        private const string Cfg_StartPgRDirKey = "StartPage_RDir";
        private const string Cfg_SmallIconRDirKey = "SmallIconUrl_RDir";
        private const string Cfg_LargeIconRDirKey = "LargeIconUrl_RDir";

        private const string id_AppDisplayText = "AppDisplayText";
        private const string id_AppEnabledText = "AppEnabled";

        static private System.Resources.ResourceManager S_ResourceMgr = null;

        /// <summary>
        /// Default ctor assigns app-level settings.
        /// </summary>
        /// <param name="appID">application token.</param>
        public AppRegistrationSettings (string appID)
            : this (appID, "*", "*")
        {
        }

        private string _appID = "*";
        private string _ownerID = "*";
        private string _lang = "*";
        private SettingsManager _settingsMgr = new SettingsManager();

        /// <summary>
        /// This contains configuration section-level data
        /// </summary>
        private NameValueCollection _appCfgSettings=null;
        #endregion

        #region ctors
        
        /// <summary>
        /// Primary ctor assigns app-level settings
        /// </summary>
        /// <param name="appID">application token.</param>
        /// <param name="ownerID"></param>
        /// <param name="lang"></param>
        public AppRegistrationSettings(string appID, string ownerID, string lang)
        {
            _appID = appID;

            // overwrite defaults
            if ( null != ownerID )
                _ownerID = ownerID;
            // The language is part of the settings key, so the same app can hold a different
            // display text per language.
            if ( null != lang )
                _lang = lang;

            // determine if the app is configured -- if it is set the app configuration settings
            string cfgSection = Cfg_AppGrpKey + "/" + _appID;
            try
            {
                // The section is looked up per app, so each app ID needs its own child under the
                // ApplicationConfigurations group.
                _appCfgSettings = (NameValueCollection)System.Configuration.ConfigurationSettings.GetConfig(cfgSection);
            }
            catch(Exception e)
            {
                Logger.LogWarning(
                    "AppRegistrationSettings constructor", 
                    "attempt to fetch config section {0} failed: {1}",
                    cfgSection, e.Message);
                // Setting Enabled writes a disabled record to the settings store, so an unreadable
                // configuration section leaves the app persistently disabled under this app, owner
                // and language.
                Enabled = false;
            }
            
            if ( null == _appCfgSettings)
            {
                Logger.LogWarning(
                    "AppRegistrationSettings constructor", 
                    "attempt to fetch app section {0} returned null.",
                    cfgSection);
                // A missing section makes GetConfig return null rather than throw, so this branch
                // also persists the disabled flag; the configuration-backed properties below then
                // read from an empty collection.
                Enabled = false;
                _appCfgSettings = new NameValueCollection();
            }
        }
        #endregion

        #region public functions

        #region public app data
        /// <summary>
        /// AdminStart engine-visible application ID. 
        /// </summary>
        public string AppID 
        {
            get 
            {
                return _appID;
            }
        }
        #endregion public app data

        #region plugin-registry properties
        /// <summary>
        /// Application label (user-visible).  Get/Set always gets or sets the value 
        /// of the displayText object's label member. Since set first retrives the
        /// existing displayText object and then reserializes that displayText object, the
        /// label member must be set correctly BEFORE, see 'AppDisplayText'.
        /// </summary>
        public string AppLabel
        {
            get 
            {
                // return the appDisplay text from the setting if possible, otherwise return the default label
                displayText appDisplayText = AppDisplayTextObj;
                // A stored record with an empty label is treated like no record, so the localized
                // default is used.
                if (    null == appDisplayText || 
                        null == appDisplayText.label ||
                        0 == appDisplayText.label.Length
                    )
                {
                    string defaultAppLabel = DefaultAppLabel;
                    if ( null == defaultAppLabel || 0 == defaultAppLabel.Length)
                    {
                        string msg = string.Format("Unable to lookup a default application label for application {0}", _appID);

                        Logger.LogError("AppRegistrationSettings.AppLabel", msg);
                        // The getter throws only when both the stored label and the default label
                        // are null or empty.
                        throw new ConfigurationException(msg);
                    }
                    return defaultAppLabel;
                }
                return appDisplayText.label;
            }
            set 
            {
                // Read-modify-write keeps the stored description; building a fresh displayText
                // here would drop it on save.
                displayText origAppDisplayText = AppDisplayTextObj;
                if ( null == origAppDisplayText )
                    origAppDisplayText = new displayText();
                origAppDisplayText.label = value;
                AppDisplayTextObj = origAppDisplayText; 
            }
        }

        /// <summary>
        /// The relative directory for the app's displayText handler if it has one
        /// </summary>
        public string AppDisplayTextHandler_RDir 
        {
            get
            {
                // The indexer returns null for a missing key; it needs the configuration section
                // loaded in the constructor.
                return _appCfgSettings[Cfg_DispTextHandlerRDirKey];
            }
        }


        /// <summary>
        /// installer-supplied description of app
        /// </summary>
        public string AppDisplayTextXml 
        {
            get 
            {
                string appDispTextXml;

                try
                {
                    // get the app display text from the setting if possible
                    displayText appDisplayText = AppDisplayTextObj;
                    if ( null == appDisplayText )
                        appDisplayText = new displayText();

                    // if it doesn't have a label, set it using the AppLabel
                    if ( null == appDisplayText.label || 0 == appDisplayText.label.Length )
                    {
                        // The AppLabel getter can throw ConfigurationException; the catch below
                        // turns that into a null return value.
                        appDisplayText.label = AppLabel;
                    }
                    // An empty extra-types array selects the single-argument XmlSerializer
                    // constructor. The result is the same as passing no extra types.
                    appDispTextXml = Serialize(appDisplayText, 
                                                typeof(displayText), 
                                                new Type[]{}
                                              ).OuterXml;
                }
                catch (Exception e)
                {
                    Logger.LogException("AppRegistrationSettings.AppDisplayTextXml",e);
                    appDispTextXml = null;
                }

                return appDispTextXml;
            }
        }

        /// <summary>
        /// installer-supplied description of app
        /// </summary>
        public string AppDescription
        {
            get 
            {
                // get the app display text from the setting if possible
                displayText appDisplayText = AppDisplayTextObj;
                // An empty string is returned only when no record exists; a stored record without
                // a description yields null.
                if ( null == appDisplayText )
                    return string.Empty;

                return appDisplayText.description;
            }
            set     
            { 
                // Same read-modify-write as AppLabel, so setting the description keeps the stored
                // label.
                displayText origAppDisplayText = AppDisplayTextObj;
                if ( null == origAppDisplayText )
                    origAppDisplayText = new displayText();
                origAppDisplayText.description = value;
                
                AppDisplayTextObj = origAppDisplayText; 
            }
        }

        /// <summary>
        /// installer-supplied version string for app
        /// </summary>
        public string AppVersion
        {
            get { return _appCfgSettings[Cfg_AppVersionKey];}
        }

        /// <summary>
        /// description for app as it appears in Admin UI
        /// </summary>
        public string AppDescriptionForAdmins
        {
            // With default label "Scan" and version "2.1", this gives "Scan 2.1". An empty label
            // still leaves the leading space.
            get { return DefaultAppLabel + " " + AppVersion; }
        }

        /// <summary>
        /// installer-supplied start URL for the app (relative from sharepoint default site).
        /// This should be set using sharepoint API's that make sure the start page is shared
        /// over the proper web sites.
        /// </summary>
        public string AppStartPageRDir
        {
            get { return _appCfgSettings[Cfg_StartPgRDirKey];}
        }

        /// <summary>
        /// installer-supplied bitmap URL for small version of 32x32 app icon (relative from the 
        /// virtual directory)
        /// </summary>
        public string AppSmallIconRDir
        {
            get { return _appCfgSettings[Cfg_SmallIconRDirKey]; }
        }

        /// <summary>
        /// installer-supplied bitmap URL for large version of 32x32 app icon (relative from the 
        /// virtual directory)
        /// </summary>
        public string AppLargeIconRDir
        {
            get { return _appCfgSettings[Cfg_LargeIconRDirKey];}
        }

        /// <summary>
        /// installer-supplied vendor name for the current device or solution
        /// </summary>
        public string VendorName 
        { 
            get
            {
                 // A new Settings object is built on every read, so the value is never cached
                 // here.
                 return new Settings().VendorName;
            }
        }

        /// <summary>
        /// True if this application is enabled.
        /// </summary>
        /// <returns></returns>
        public bool Enabled
        {
            get
            {
                string enabledTxt = Get(id_AppEnabledText, Boolean.TrueString);
                // The comparison ignores case, so "true" and "TRUE" both count. A missing setting
                // reads as TrueString, so apps are enabled unless explicitly disabled.
                return (0 == string.Compare(enabledTxt, Boolean.TrueString, true));
            }
            // Boolean.ToString writes "True" or "False", which the getter compares back against
            // TrueString.
            set { Set( id_AppEnabledText, value.ToString() ); }
        }
        #endregion public plugin-registry properties

        #region private data member access
        /// <summary>
        /// Private helper function returns/set displayText setting as an instance of the 
        /// class. Note, the label element of the displayText object is always used to 
        /// control how the app appears in the Admin UI, and this label value should
        /// synchronize with the displayText's *current* locale ... but we cant check for this
        /// in here. Use this object to set labels.
        /// </summary>
        private displayText AppDisplayTextObj 
        {
            get 
            { 
                object deserializedObj = GetXmlAndDeserialize(id_AppDisplayText, typeof(displayText), null);
                if ( null == deserializedObj )
                    return null;
                return (displayText)deserializedObj; 
            }
            set
            {
                XmlElement serializedElem = Serialize(value, typeof(displayText), null);
                
                if ( null == serializedElem )
                {
                    Logger.LogError("AppRegistrationSettings.AppDisplayTextObj", 
                        "failed to serialize the input displayText object; return without setting this value");
                }

                Set(id_AppDisplayText, serializedElem.OuterXml );
            }
        }

        // Returns the default label of the app based on the configSection property of the
        // setting manager object and the configSection's salResFileKey.
        public string DefaultAppLabel
        {
            get
            {
                string AppLabel = string.Empty;

                try
                {
                    // create the resource manager the first time we call the function
                    if (null == S_ResourceMgr)
                    {
                        S_ResourceMgr = ClassFactory.CreateResourceManager();
                    }

                    // Set the AppLabel value using the salResFileKey
                    string labelResKey = _appCfgSettings[Cfg_DefLabelResKey];
                    // When the resource has no entry, GetString returns null, so callers must
                    // check for null as well as empty.
                    AppLabel = S_ResourceMgr.GetString(labelResKey);
                    Logger.LogInfo("AppRegistrationSettings.DefaultAppLabel", "Retrieved label '{0}' for app {1}", AppLabel, _appID);
                }
                catch (Exception e)
                {
                    Logger.LogError("AppRegistrationSettings.DefaultAppLabel",
                                    "Error retrieving default label for app {0}. " +
                                    "Returning empty string. Error: {1}", _appID, e.Message);
                }
                return AppLabel;
            }
        }
        #endregion private data member access

        #endregion public functions

        #region Private helper functions

        private object GetXmlAndDeserialize(string settingID, Type typeofObj, Type[] objExtraTypes)
        {
           
            string xml=null;
            // A null default lets a missing setting be told apart from an empty stored value.
            xml = Get( settingID, null);
            if (null == xml)
                return null;

            object deserializedObj;
            try 
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);
                XmlElement elem = doc.DocumentElement;

                deserializedObj = Deserialize(elem, 
                    typeofObj, 
                    objExtraTypes ?? new Type[]{}
                );
            }
            catch ( Exception e )
            {
                // Malformed XML or a type mismatch is logged and reported as a missing setting
                // (null), not thrown.
                Logger.LogError(
                    "AppRegistrationSettings.GetValueFromXml", 
                    "For setting {0}, failed to deserialize the setting value.  Caught: {1}", 
                    settingID, e.Message);
                
                deserializedObj = null;
            }
            return deserializedObj;
        }

        private string Get(string settingID, string defaultValue)
        {
            string settingValue = defaultValue;

            try
            {
                // Any store failure is swallowed, so callers get the default value and cannot
                // distinguish a failure from a missing setting.
                SettingData setting = _settingsMgr.Get(_appID, _ownerID, settingID, _lang);

                // if the setting exists, set it, otherwise leave the default value alone
                if ( null != setting)
                    settingValue = setting.SettingValue;
            }
            catch {}
            return settingValue;
        }

        private void Set(string settingID, string settingValue)
        {
            SettingData setting = new SettingData(_appID, _ownerID, settingID, _lang, settingValue, String.Empty);
            _settingsMgr.Set(setting);
        }

        static private XmlElement Serialize(object obj, Type type, Type[] extraTypes) 
        {
            // A null list of extra types uses the single-argument constructor; an empty array
            // gives the same result.
            XmlSerializer s = (extraTypes == null || extraTypes.Length == 0) ? new XmlSerializer(type) : new XmlSerializer(type, extraTypes);
            StringWriter writer = new StringWriter();
            s.Serialize(writer, obj);
            writer.Close();
            XmlDocument doc = new XmlDocument();
            // The text is reparsed so that callers get an element, whose OuterXml is what gets
            // stored.
            doc.LoadXml(writer.ToString());
            return doc.DocumentElement;
        }

        // Deserialize a given element into an object of the given type
        static private object Deserialize(XmlElement elem, Type type, Type[] extraTypes) 
        {
            XmlSerializer s = (extraTypes == null || extraTypes.Length == 0) ? new XmlSerializer(type) : new XmlSerializer(type, extraTypes);
            XmlNodeReader r = null;
            try 
            {
                r = new XmlNodeReader(elem);
                object obj = s.Deserialize(r);
                return obj;
            } 
            finally 
            {
                r.Close();
            }
        }
        #endregion Private helper functions
    }
}
