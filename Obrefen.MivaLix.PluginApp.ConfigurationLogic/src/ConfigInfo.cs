/*
 * Exposes the plugin's configuration values as typed properties. Most properties pass straight
 * through to one Settings instance the class creates and holds, so every read and write goes to
 * the same object. A few properties substitute defaults. The log path and log level come from the
 * application config file instead. One setter turns a failed write into a logged warning.
 * NumPreviewPages and DefaultNumPreviewPages read and write the same Settings value.
 */
namespace Obrefen.MivaLix.PluginApp.ConfigurationLogic
{
    using System;
    using System.Diagnostics;
    using TraceLevel = System.Diagnostics.TraceLevel;

    using Obrefen.MivaLix.PluginApp.Common;
    using Obrefen.MivaLix.PluginApp.DataManager;

    public class ConfigInfo
    {
        /// <summary>
        /// Created with the object and never replaced; every Settings-backed property below shares
        /// this one instance.
        /// </summary>
        private Settings settings = new Settings();

        public string VersionNumber 
        {
            get { return settings.VersionNumber; }
        }

        public string VendorName 
        {
            get { return settings.VendorName; }
        }

        public int NumPreviewPages
        {
            get { return settings.NumPreviewPages; }
            set { settings.NumPreviewPages = value; }
        }

        public string CustomLogo 
        {
            // Only an exact empty string is replaced by the packaged default image path; any other
            // stored value, null included, comes back unchanged.
            get { string logo = settings.CustomLogo;
                // if logo is empty replace with defaults
                if (logo == string.Empty)
                    logo = "~\\app\\images\\MivaLixSmaller.gif";
                return logo; 
            }
            set { settings.CustomLogo = value; }
        }

        public string MivaLixURL
        {
            get { return settings.MivaLixURL; }
            set { settings.MivaLixURL = value; }
        }

        public int NumDaysToKeepLogs 
        {
            // These two go through Settings' generic id-keyed accessors rather than dedicated
            // properties, passing 5 and true as the default arguments.
            get { return settings.GetIntSetting(Settings.id_NumDaysToKeepLogs, 5); }
            set { settings.SetIntSetting(Settings.id_NumDaysToKeepLogs, value); }
        }


        public bool IsLoggingEnabled 
        {
            get { return settings.GetBoolSetting(Settings.id_IsLoggingEnabled, true); }
            set { settings.SetBoolSetting(Settings.id_IsLoggingEnabled, value); }
        }

        public String LogPath
        {
            get 
            {
                // Read-only and taken from the application config file's appSettings, keyed by the
                // Settings id string, not from Settings; a missing key yields null.
                return System.Configuration.ConfigurationSettings.AppSettings[Settings.id_LogPath];
            }
        }

        public TraceLevel LogLevel 
        {
            get 
            {
                // Verbose is the fallback: a missing key makes Enum.Parse throw on null, and an
                // unknown name throws too, both swallowed below. Parsing is case-sensitive and
                // accepts names or numbers, so "Info" gives TraceLevel.Info, "2" gives Warning,
                // and "info" falls back to Verbose.
                TraceLevel result = TraceLevel.Verbose;

                try
                {
                    result = (TraceLevel)Enum.Parse(typeof(TraceLevel) , System.Configuration.ConfigurationSettings.AppSettings[Settings.id_LogLevel]);
                }
                catch
                {
                }

                return result; 
            }
        }

        public bool MaintenanceMode 
        { 
            get { return settings.MaintenanceMode; }
            set { settings.MaintenanceMode = value; }
        }


        /// <summary>
        /// DefaultDocumentFormat
        ///
        /// Define default document format used when converting file formats, and 
        /// when creating thumbnails.
        /// </summary>
        public string DefaultDocumentFormat
        {
            get { return string.Empty; }
            // Ignore incoming values as the document format is no longer user configurable.
            set{}
        }

        #region Password

        /// <summary>
        /// UserAdminSpecified
        /// </summary>
        public bool UserAdminSpecified
        {
            get { return settings.UserAdminSpecified; }
            set { settings.UserAdminSpecified = value; }
        }
        /// <summary>
        /// UserNameDefault
        /// </summary>
        public string UserNameDefault
        {
            get { return settings.UserNameDefault; }
            set { settings.UserNameDefault = value; }
        }
        /// <summary>
        /// UserDomainDefault
        /// </summary>
        public string UserDomainDefault
        {
            get { return settings.UserDomainDefault; }
            set { settings.UserDomainDefault = value; }
        }
        /// <summary>
        /// UserPasswordDefault
        /// </summary>
        public string UserPasswordDefault
        {
            get { return settings.UserPasswordDefault; }
            set { settings.UserPasswordDefault = value; }
        }

        #endregion Password

		#region Only used by webgui, not by ConfigTool

        #region CertificatPolicy Settings

        public bool TrustCertificateExpiration
        {
            // The three trust flags are read-only here; ConfigureDB.CreateDB writes all three as
            // false when it builds a new database.
            get { return settings.TrustCertExpiration; }
        }

	    public bool TrustCertificateAuthority
	    {
		    get { return settings.TrustCertAuthority; }
	    }

        public bool TrustCertificateName
        {
            get { return settings.TrustCertName; }
        }
        #endregion
		#endregion
        
        #region OCR Settings

        /// <summary>
        ///  Default OCR Settings
        /// </summary>
        public OcrFormat DefaultOcrFormat
        {
            get { return settings.DefaultOcrFormat; }
            set 
            { 
                // If the value can not be written it is logged
                // and no value is set.
                try
                {
                    settings.DefaultOcrFormat = value; 
                }
                catch (Exception exp)
                {
                    // The exception is caught and logged but not rethrown, so a caller cannot tell
                    // from the setter whether the write took effect.
                    Logger.LogWarning( "ConfigureDB.DefaultOcrFormat setter", "Failed to set value {0} as the default OcrFormat. No value has been set.  Caught: " + exp );
                }
            }
        }
       #endregion

		#region PrintPreview
		
		/// <summary>
        /// The number of pages to convert when generating a preview of the scanned documents.
        /// </summary>
		public int DefaultNumPreviewPages
        {
            // Same Settings value as NumPreviewPages above, so writing either changes what both
            // return.
            get { return settings.NumPreviewPages; }
            set { settings.NumPreviewPages = value; }
        }

        #endregion PrintPreview
    }
}
