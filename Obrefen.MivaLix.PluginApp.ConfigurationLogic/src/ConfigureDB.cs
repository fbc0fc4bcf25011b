namespace Obrefen.MivaLix.PluginApp.ConfigurationLogic
{
    using System;
    using System.Net;
    using System.IO;
    using System.Threading;


    using Microsoft.Win32;

    using Obrefen.MivaLix.PluginApp.Common;
    using Obrefen.MivaLix.PluginApp.DataManager;
    using Obrefen.MivaLix.PluginApp.PreviewManager;

    // This class is used by Configtool and maybe also ClearSettingsDB, 
    // but SHOULD not be used by any web based code
    public class ConfigureDB
    {
        // Used to write to the registry
        private RegistryManager regManDB = new RegistryManager("dbConnection");
        /// <summary>
        /// Debug switches live under their own registry key, separate from the connection values
        /// kept by regManDB.
        /// </summary>
        private RegistryManager regManDebug = new RegistryManager("Debug");
        /// <summary>
        /// Both settings and servMan are replaced after CreateDB builds the database, so they must
        /// not be cached elsewhere across that call.
        /// </summary>
        private Settings settings = new Settings();
        private ServiceManager servMan = new ServiceManager();

        //
        // This is used to refresh / create service configuration data
        // after new DB creation.
        //
        private readonly String[] supportedServices = new String[] 
        {
            "DocuShare", 
            "NetworkFolder", 
            "SharePoint",
            "SharePoint2003" 
        };

        /// <summary>
        /// This function performs the steps to Create a database.
        /// </summary>
        // Create the database for this configuration
        public OpResult CreateDB(string mivalixURL)
        {
            try
            {
                // CreateDB keeps a fixed order: build the schema, reload the data objects, prove a
                // write works, then seed defaults and services.
                Logger.LogInfo( "CreateDB", "Start {0}", "" );

                // Initialize the database with the users, schemas and tables
                InitDB idb = GetInitDB();
                // The database is created through a connection to Master, because the target
                // database does not exist yet.
                idb.CreateDatabase(settings.ConnectServer, settings.ConnectDB, settings.ConnectPath, ConnectionStringServerName);

                // Refresh the Settings and ServiceManager objects so that the
                // data is pulled from the newly created database
                settings = new Settings();
                // The objects created before CreateDatabase ran point at the old state, so later
                // writes in this method must go through these new instances.
                servMan = new ServiceManager();

                Logger.LogInfo( "CreateDB", "mivalixURL {0}", mivalixURL );

                // Save the MivaLix URL
                string originalUrl = mivalixURL;

                // This setting is saved through the webservice.
                // That means that a postback needs to occur before we
                // can verify that we are done persisting the setting.
                settings.MivaLixURL = originalUrl;
                // The write is retried until it reads back equal to the value written, at most 300
                // times with 100 ms between tries, so roughly 30 seconds in total.
                int loop = 0;
                for (loop = 0; 
                     loop < 300 &&
                    settings.MivaLixURL != originalUrl;
                    loop++ )
                {
                    Thread.Sleep ( 100 );
                    // The value is written again on every pass, because an earlier write may have
                    // been lost while the new database was still coming up.
                    settings.MivaLixURL = originalUrl;
                }
                // The log records how many retries were needed; 0 means the first write stuck, and
                // 300 means the loop gave up.
                Logger.LogInfo( "CreateDB", "mivalixURL(i) {0}", loop.ToString() );

                // Verify that we were able to write to the database
                if (settings.MivaLixURL != originalUrl)
                {
                    // Every step after this depends on a working database, so creation stops here
                    // and is reported as ERROR_DATABASE_CREATE.
                    throw new Exception("Unable to write to database after initialization");
                }
                
                // In the future this may be made into a configuration option
                settings.TrustCertAuthority = false;
                settings.TrustCertName = false;
                settings.TrustCertExpiration = false;

                // We want to be able to create a server url based on the hostname 
                // We need to present URL to http://hostname/MivaLixEXT to users
                // who are doing internet enablement
                System.Net.IPHostEntry ipBase;
                // Dns.Resolve returns the host's canonical name, which may be a fully qualified
                // name rather than the short machine name.
                ipBase = System.Net.Dns.Resolve(System.Net.Dns.GetHostName());
                System.UriBuilder builder = new System.UriBuilder();
                builder.Scheme = System.Uri.UriSchemeHttp;
                builder.Host = ipBase.HostName;
                builder.Port = 80;
                builder.Path = "MivaLixEXT";

                // Save this path
                settings.ServerURL = builder.ToString();
                Logger.LogInfo( "CreateDB", "ServerURL {0}", builder.ToString() );

                // need to init PluginTable and RESPluginTable table here
                InitPluginTable();
                
                // create service node table record for each service
                foreach (string serviceId in this.supportedServices)
                {
                    Logger.LogInfo( "CreateDB", "servMan.Set {0}", serviceId );
                    // Each row starts out enabled with an empty server URL and placeholder
                    // resource keys, which service configuration fills in later.
                    this.servMan.Set(
                        "RES_DISPLAY_NAME_" + serviceId, // Seems to always be the same
                        serviceId,                       // Service ID
                        String.Empty,                    // Connection Server URL, update later
                        "RES_EXAMPLE_URI_" + serviceId,  // Connection Resource URL, update later
                        true);                           // isEnabled
                }

                // Configure the plugin services 
                // Most of the configuration data is subject to V1 legacy, 
                // however some importnat bits of info, like device causal account info are depricated.
                // The depricated data is left in existing columns.
                Logger.LogInfo( "CreateDB", "ConfigureServices {0}", CredentialCache.DefaultCredentials.ToString() );
                // Services are initialized with the credentials of the process running the
                // configuration tool.
                ConfigureServices svcConfigure = new ConfigureServices(null);
                svcConfigure.InitializeServices(CredentialCache.DefaultCredentials);
                    
                Logger.LogInfo( "CreateDB", "Done {0}", "" );

                return new OpResult();   // success
            }
            catch( Exception exception )
            {
                Logger.LogException( "CreateDB", exception );
                // Any failure in any step, including the DNS lookup, returns an error result and
                // never throws.
                return new OpResult(exception, "ERROR_DATABASE_CREATE", new string[] {});
            }
        } // CreateDB

        /// <summary>
        /// This function performs the steps to update the connection string for a configuration.
        /// </summary>
        public OpResult UpdateConnectionString()
        {
            Logger.LogInfo( "UpdateConnectionString", "Start" );
            
            OpResult retVal = new OpResult();
            try
            {
                InitDB idb = GetInitDB();
                // Only database logins are rebuilt here; the schema and the stored settings are
                // left unchanged.
                idb.CreateUsersAndPasswords(ConnectionStringServerName, settings.ConnectDB);
            }
            catch (Exception exp)
            {
                Logger.LogException( "UpdateConnectionString", exp );            
                retVal = new OpResult(exp, "ERROR_DATABASE_CREATE", new string[] { });
            }
            // This line is also reached on success, where it logs the default OpResult.
            Logger.LogInfo( "UpdateConnectionString", "result={0}, {1}", retVal.OpStatus.ToString(), retVal.LocalizedErrorMessage );
            return retVal;
        }

        public string ConnectionStringServerName
        {
            get
            {
                // The name is resolved again on every read, so each access makes a DNS call.
                System.Net.IPHostEntry ipBase = System.Net.Dns.Resolve(System.Net.Dns.GetHostName());
                string hostName = ipBase.HostName;
                // "(local)" is swapped for the real host name, so "(local)\SQLEXPRESS" becomes
                // "HOST\SQLEXPRESS" and the server can be reached by name.
                string dbServerUser = settings.ConnectServer.Replace("(local)", hostName);
                Logger.LogInfo( "ConnectionStringServerName", "hostName={0}, dbServerUser={1}", hostName, dbServerUser );
                return dbServerUser;
            }
        }

        /// <summary>
        /// This function performs the steps to Update a database as new features are added
        /// to an existing MivaLix configuration..
        /// The underlying sql script recognizes which portions are new and only applies
        /// the updates that are needed.
        /// To keep existing data the DB version number can not be changed,
        /// only features can be added. 
        /// </summary>
        public OpResult UpdateDB()
        {
            try
            {
                InitDB idb = GetInitDB();

                // The version is read before the update runs, so the switch below acts on the
                // version the database had before this update.
                String dbVersion = servMan.GetDbVersion();
                idb.UpdateDatabase(dbVersion, servMan.GetDbProcVersion(), settings.ConnectDB);

                // A fresh install will declare version 1.  
                // Version 1 should only ever be in our db 
                // scripts, since we do a fresh install we want to initialize
                // the plugins table and the RESPlugins table. 
                switch (dbVersion)
                {
                    // Only a database that reported version 1 before the update gets its plugin
                    // tables initialized.
                    case "1":
                        InitPluginTable();
                        break;
                    default:
                        break;
                }

                return new OpResult();   // success
            }
            catch (Exception exception)
            {
                Logger.LogException("UpdateDB", exception );
                return new OpResult(exception, "ERROR_DATABASE_UPDATE", new string[] {});
            }
        } // UpdateDB

        private void InitPluginTable()
        {
        } // InitPluginTables

        // Check to see if the configuration tool already has database information 
        // available to it.
        public bool HasConnectStringDB
        {
            get
            {
                RegistryManager regManDBTemp = new RegistryManager("dbConnection");
                // A new RegistryManager reads the current registry value on each call, rather than
                // going through the instance held in regManDB.
                return regManDBTemp.ConnectStringDB != String.Empty;
            }
        }

        #region Database Status / Verification
        public bool IsDatabaseAvailable
        {
            get
            {
                Logger.LogVerbose( "IsDatabaseAvailable", "Start", "" );
                bool bReturn = false;
                try
                {
                    String dbVersion = servMan.GetDbVersion();
                    // A null or empty version counts as unavailable, and so does any exception.
                    bReturn = ((dbVersion != null) && (dbVersion != String.Empty)); // success
                }
                catch (Exception exception)
                {
                    Logger.LogException( "IsDatabaseAvailable", exception );
                }
                Logger.LogVerbose( "IsDatabaseAvailable", "Done", bReturn.ToString() );
                return bReturn;
            }
        }   // IsDatabaseAvailable

        public bool IsDatabaseUpdated
        {
            get
            {
                bool bReturn = false;
                try
                {
                    String dbVersion = servMan.GetDbVersion();
                    // The database counts as up to date only when its schema version exactly
                    // equals the version this build expects.
                    bReturn = ((dbVersion != null) && (dbVersion != String.Empty)) && (dbVersion == InitDB.dbVersion); // success
                }
                catch { }
                return bReturn;
            }
        }   // IsDatabaseUpdated

        public bool IsDatabaseProcUpdated
        {
            get
            {
                bool bReturn = false;
                try
                {
                    string dbProcVersion = servMan.GetDbProcVersion();
                    // Stored procedures have their own version, checked separately from the schema
                    // version.
                    bReturn = ((dbProcVersion != null) && (dbProcVersion != String.Empty)) && (dbProcVersion == InitDB.dbProcVersion); // success
                }
                catch { }
                return bReturn;
            }
        }   // IsDatabaseUpdated
        #endregion Database Status / Verification

        #region Certificate Handling

        // Convenience overload, allows disabling all validation (or maybe enabling if we really wanted to)
        public void SetCertificateTrust( bool trustCertificates )
        {
            CertificatePolicyManager.TrustCertificates = trustCertificates;
        }

        // Allows the different certificate issues to be checked seperately
        public void SetCertificateTrust( bool trustCertExpir, bool trustCertAuth, bool trustCertName )
        {
            CertificatePolicyManager.SetCertificateTrust( trustCertExpir, trustCertAuth, trustCertName );
        }

        // This is a static method because we need to be able to call it 
        // when we have no instance of ConfigureDB to make the call repeatedly
        // during a secure operation
        public static void ApplyCurrentCertificateSettings()
        {
            // This can be called with no ConfigureDB instance, and can be called again before each
            // secure request.
            CertificatePolicyManager.ApplyCurrentCertificateSettings();
        }
        #endregion Certificate Handling

        #region Preview Management

        // This is a static method because we need the preview manager
        // to continue to run after we have closed this codebase.
        public static void StartPreviewManager( bool successRequired )
        {
            // The preview manager is started statically so that it keeps running after this object
            // is gone.
            PreviewRequestManager.Start( successRequired );
        }

        #endregion Preview Management

        // Returns the InitDB object used to execute scripts
        private InitDB GetInitDB()
        {
            string connectionString;
            // When ConnectExternal is true, SQL authentication is used with the username and
            // password stored in the registry; otherwise Windows authentication is used.
            if (ConnectExternal)
            {
                // connect external to the database using the specified username and password

                connectionString = string.Format("database=Master;server={0};User ID={1};Password={2}",
                    settings.ConnectServer,
                    ConnectUsername,
                    ConnectPassword);
            }
            else
            {
                connectionString = string.Format("database=Master;server={0};Trusted_Connection=true",
                    settings.ConnectServer);
            }
            return new InitDB(connectionString);
        } // GetInitDB


        #region Settings

        /// <summary>
        /// Whether SQL connection is through an external (non-trusted) connection
        /// </summary>
        public bool ConnectExternal
        {
            get
            {
                bool bResult = false;
                try
                {
                    String bExternal = regManDB.Read("External", "false");
                    // A missing registry value defaults to "false"; text that does not parse also
                    // gives false.
                    bResult = bool.Parse(bExternal);
                }
                catch{}

                return bResult;
            }
            set
            {
                regManDB.Write("External", value.ToString());
            }
        }

        /// <summary>
        /// Username for external connection
        /// </summary>
        public string ConnectUsername
        {
            // If no username is stored, it defaults to SA.
            get { return regManDB.Read("Username", "SA"); }
            set { regManDB.Write("Username", value); }
        }

        /// <summary>
        /// Password for external connection
        /// </summary>
        public string ConnectPassword
        {
            get { return regManDB.Read("Password", ""); }
            set { regManDB.Write("Password", value); }
        }

        /// <summary>
        /// Test to see if the database defined by ConnectDB and ConnectServer has been installed
        /// </summary>
        public bool InstalledDB
        {
            get
            {
                bool bReturnVal = false;
                try
                {
                    // The check connects to the target database itself, with the login GetInitDB
                    // chooses. It is not pooled: a pool keeps a failed open (no database yet) as its
                    // answer for up to a minute, past the moment the database is created.
                    string connectionString = String.Format( "database={0};server={1};Trusted_Connection=true;Pooling=false", settings.ConnectDB, settings.ConnectServer );
                    if (ConnectExternal)
                    {
                        connectionString = String.Format( "database={0};server={1};User ID={2};Password={3};Pooling=false", settings.ConnectDB, settings.ConnectServer, ConnectUsername, ConnectPassword );
                    }

                    Logger.LogInfo( "InstalledDB", "Check {0}", connectionString.Replace("Password=" + ConnectPassword, "Password=****") );

                    InitDB iDb = new InitDB(connectionString);
                    Logger.LogInfo( "InstalledDB", "InitDB {0}", (iDb != null).ToString() );
                    String dbVersion = iDb.GetDbVersion();
                    bReturnVal = ( (dbVersion != null) && (dbVersion != String.Empty) );   // success

                    // A null version is replaced with an empty string only so it can be logged.
                    if ( dbVersion == null )
                        dbVersion = string.Empty;

                    Logger.LogInfo( "InstalledDB", "dbVersion={0}, result={1}", dbVersion, bReturnVal.ToString() );
                }
                catch(Exception exception)
                {
                    Logger.LogException( "InstalledDB", exception );
                }

                return bReturnVal;
            }
        } // InstalledDB

        /// <summary>
        /// Location of web components (not web service)
        /// </summary>
        public string MivaLixURL
        {
            get
            {
                string mivalixURL = settings.MivaLixURL;

                if (mivalixURL == String.Empty)
                {
                    try
                    {
                        // fall back to registry
                        string baseKey = @"Software\Obrefen\FreeFlowDDS\Settings\Install";
                        RegistryKey softwareKey = Registry.LocalMachine.OpenSubKey(baseKey, false);
                        // If the key or the value is missing, the exception is swallowed and the
                        // fallback below is used.
                        mivalixURL = (string) softwareKey.GetValue("BaseUrl");
                    }
                    catch { }

                    // make sure we have something
                    if ((mivalixURL == null) || (mivalixURL == String.Empty))
                    {
                        // This is the last-resort default, used when both the database and the
                        // registry give nothing.
                        mivalixURL = "http://localhost/MivaLix";
                    }
                    else if (Path.GetFileName(mivalixURL).ToLower() == "web")
                    {
                        mivalixURL = mivalixURL.Substring(0, mivalixURL.Length - 4);
                    }
                }
                return mivalixURL;
            }
            set
            {
                settings.MivaLixURL = value;
            }
        }

        /// <summary>
        /// Folder where print files should be placed for processing
        /// </summary>
        public string PreviewInboxPath
        {
            get { return settings.PreviewInboxPath; }
        }

        /// <summary>
        /// Location of IPP Print Driver tool
        /// </summary>
        public string PreviewGenToolPath
        {
            get { return settings.PreviewGenToolPath; }
        }

        /// <summary>
        /// The amount of time after a job has been submitted that the hostname and guid should be checked for and fixed if incorrect.
        /// </summary>
        public int JobExpirMinutes
        {
            get { return settings.JobExpirMinutes; }
            set { settings.JobExpirMinutes = value; }
        }

        /// <summary>
        /// The amount of time from when this command is executed until JobIdExpiration starts checking for jobs that need to be fixed. This should only happen once every 24 hours, so if this is not zero, it will always be controlled by the UNIX cron job
        /// </summary>
        public int JobExpirTimerMinutes
        {
            get { return settings.JobExpirTimerMinutes; }
            set { settings.JobExpirTimerMinutes = value; }
        }


        #endregion Settings

        #region Debug Settings
        public string GetDebugString(string setting, string defaultResult)
        {
            string sResult = defaultResult;
            
            try
            {
                // Any failure reading the registry returns the caller's default.
                sResult = regManDebug.Read(setting, defaultResult);
            }
            catch{}

            return sResult;
        }

        public bool GetDebugBool(string setting, bool defaultResult)
        {
            bool bResult = defaultResult;
            
            try
            {
                String bSetting = regManDebug.Read(setting, defaultResult.ToString());
                // A stored value that is not exactly true or false, ignoring case, falls back to
                // the caller's default.
                bResult = bool.Parse(bSetting);
            }
            catch{}

            return bResult;
        }
        #endregion Debug Settings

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
    }
}
