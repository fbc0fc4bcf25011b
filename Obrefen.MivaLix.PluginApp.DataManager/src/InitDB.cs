#region using
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Reflection;

using Obrefen.MivaLix.PluginApp.Common;
#endregion using

namespace Obrefen.MivaLix.PluginApp.DataManager
{
	/// <summary>
	/// Manager to initialize the database.
	/// </summary>
	public class InitDB : DBBasicManager
	{
        /// <summary>
        /// Database version
        /// </summary>
        public static readonly string dbVersion = "1.2";

        /// <summary>
        /// Stored procedures version
        /// </summary>
        public static readonly string dbProcVersion = "1.3";

        /// <summary>
        /// Together with SLEEP_TIME this gives about 120 polls one second apart, so Start and Stop
        /// wait roughly two minutes.
        /// </summary>
        private const int MAX_WAIT_CYCLE = 120;  // seconds
        private const int SLEEP_TIME = 1000;     // milliseconds

		/// <summary>
		/// Default constructor.
		/// </summary>
        public InitDB() : base() {}

        /// <summary>
		/// Constructor that uses a specific connection string
		/// </summary>
        public InitDB(string connection) : base(connection) {}

		/// <summary>
		/// Create a database
		/// </summary>
		/// <param name="dbServerInit">Connection to optimum master DB</param>
		/// <param name="dbName">name of MivaLix DB</param>
		/// <param name="dbPath">name of the db directory</param>
		/// <param name="dbServerUser">DB admin userid</param>
		public void CreateDatabase(string dbServerInit, string dbName, string dbPath, string dbServerUser) 
		{
            Logger.LogInfo("CreateDatabase", "Start {0}", "");

            // The data directory must exist before CreateDatabase.sql places files in it.
            if (!Directory.Exists(dbPath))
                Directory.CreateDirectory(dbPath);
	  
            // If files exist, delete them
            try 
            {
                // Old data and log files with the same names are deleted first so the create
                // script can make new ones; a failed delete is only logged and creation goes on.
                string mdfName = Path.Combine(dbPath, dbName + "_Data.MDF");
                if (File.Exists(mdfName)) File.Delete(mdfName);
                 
                string ldfName = Path.Combine(dbPath, dbName + "_Log.LDF");
                if (File.Exists(ldfName)) File.Delete(ldfName);
            } 
            catch (Exception e)
            {
                Logger.LogException("CreateDatabase", e, "Delete database files");
            }
	  
            // The login and its password are set, and the connection string stored, before the
            // scripts that build the database.
            CreateUsersAndPasswords (dbServerUser, dbName);

            Logger.LogInfo("CreateDatabase", "RunInstallScript {0}", "CreateDatabase");
            // Script order matters: create the database, then the auto script, then tables, then
            // procedures that use them, then the version stamp last.
            RunInstallScript("CreateDatabase.sql", dbPath, dbPath, dbName);

            Logger.LogInfo("CreateDatabase", "RunInstallScript {0}", "autoscript");
            RunInstallScript("autoscript.sql", dbName);

            Logger.LogInfo("CreateDatabase", "RunInstallScript {0}", "CreateDevicePluginTables");
            RunInstallScript("CreateDevicePluginTables.sql", dbName);

            Logger.LogInfo("CreateDatabase", "RunInstallScript {0}", "CreateStoredProcs");
            RunInstallScript("CreateStoredProcs.sql", dbName);

            Logger.LogInfo("CreateDatabase", "RunInstallScript {0}", "VersionStamp");
            // Procedure version and database version are passed in this order as placeholders {1}
            // and {2} after the database name.
            RunInstallScript("VersionStamp.sql", dbName, dbProcVersion, dbVersion);
            Logger.LogInfo("CreateDatabase", "Done {0}","");
        }

		/// <summary>
		/// Create and set passwords
		/// </summary>
		/// <param name="dbServerUser">DB admin user</param>
		/// <param name="dbName">name of MivaLix DB</param>
		public void CreateUsersAndPasswords(string dbServerUser,string dbName) 
		{
            // Generate a password for the DB user
            RegistryManager pr = new RegistryManager("dbConnection");
            // The password is made again on each call, so it always replaces the one stored
            // earlier.
            string dbServerUserPassword = GenerateUniquePassword();   // dbConnectUserPwd
            // Placeholder numbers do not follow argument order: {3} is the database name and {0}
            // is the server argument.
            string dbConnect =
               string.Format("database={3};server={0};User ID={1};Password={2}",
                                dbServerUser,   // dbServer
                                "PluginUser",   // dbConnectUser
                                dbServerUserPassword,  // dbConnectUserPwd
                                dbName  // database name
                                );

            // Update DB with new password
            Logger.LogInfo("CreateUsersAndPasswords", "RunInstallScript {0}", "SetPassword");
            // The same password fills both placeholders of SetPassword.sql.
            RunInstallScript("SetPassword.sql", dbServerUserPassword, dbServerUserPassword);

            // Write the new user and password
            Logger.LogInfo("CreateUsersAndPasswords", "dbConnectUser {0}", dbConnect.Replace("Password=" + dbServerUserPassword, "Password=****"));
            // The connection string is stored encrypted only after the SQL password change has
            // worked, so a script failure leaves the old string in place.
            pr.ConnectStringDB = dbConnect;
		}	// CreateUsersAndPasswords

		/// <summary>
		/// Update DB w/most recent version of MivaLix... stored procedures
		/// </summary>
		/// <param name="curVerDB">current version of database</param>
		/// <param name="curVerProc">current version of stored procedures</param>
		/// <param name="dbName">name of MivaLix DB</param>
		public void UpdateDatabase(string curVerDB, string curVerProc ,string dbName) 
		{
            bool writeStamp = false;

            // Only version "1" gets a schema update; any other value, including the current "1.2",
            // is left as it is.
            switch(curVerDB)
            {
                case "1":
                    // update the DB schemas
                    RunInstallScript("CreateDevicePluginTables.sql", dbName);
                    writeStamp = true;
                    break;
            }

            switch (curVerProc)
            {
                case "1":
                // Procedure versions "1" and "1.2" both reload the whole procedure script to reach
                // dbProcVersion "1.3".
                case "1.2":     //RT:2268
                    // update the stored procedures
                    RunInstallScript("CreateStoredProcs.sql", dbName);
                    writeStamp = true;
                    break;
            }


            // update the version stamps w/new versions
            if (writeStamp == true)
                RunInstallScript("VersionStamp.sql", dbName, dbProcVersion, dbVersion);
		}	// UpdateDatabase

		/// <summary>
		/// Generate a password consisting of 16 random lowercase letters
		///	followed by a random number below 10000.
		/// </summary>
		/// <returns>String with new unique password.</returns>
		private static string GenerateUniquePassword()
		{
			string sRandom="";

			using (RandomNumberGenerator objRandom = RandomNumberGenerator.Create())
			{
				// The loop runs sixteen times, i = 0 to 15, each adding a letter from 'a' (97) to 'z'
				// (97 + 25).
				for(int i=0;i<=15;i++)
				{
					sRandom += Convert.ToChar(97 + NextRandom(objRandom, 26));
				}		
				
				// The number is appended without padding, so it can be one to four digits, e.g.
				// "kqwz" + "42" gives "kqwz42".
				sRandom = sRandom + (NextRandom(objRandom, 10000).ToString());
			}

			return sRandom;
		}	// GenerateUniquePassword

		/// <summary>
		/// Returns a random number from 0 up to, but not including, the given maximum
		/// </summary>
		/// <param name="rng">random number generator</param>
		/// <param name="max">exclusive upper bound</param>
		/// <returns>random number</returns>
		private static int NextRandom(RandomNumberGenerator rng, int max)
		{
			byte[] bytes = new byte[4];
			rng.GetBytes(bytes);
			// Taking the remainder of a 32-bit value slightly favors small results when max does
			// not divide 2^32 evenly; max must be positive or this throws.
			return (int)(BitConverter.ToUInt32(bytes, 0) % (uint)max);
		}

		/// <summary>
		/// Starts a Windows service
		/// </summary>
		/// <param name="sqlServiceName">name of the service</param>
		/// <param name="waitForStartup">wait for startup if true</param>
		/// <returns>true if successful</returns>
		public static bool Start(string sqlServiceName, bool waitForStartup) 
		{
            bool bSuccess = true;

            Logger.LogVerbose("InitDB.Start", "sqlServiceName={0}, wait={1}", sqlServiceName, waitForStartup.ToString());

            try 
            {
                ServiceController sc = new ServiceController(sqlServiceName);
                // Start throws if the service is already running or missing; the catch turns that
                // into false.
                sc.Start();
                if (waitForStartup) 
                {
                    bool ready = false;
                    for (int i = 0; i < MAX_WAIT_CYCLE; i++)
                    {
                        // Refresh is needed every time because the controller caches Status and
                        // would otherwise never see the change.
                        sc.Refresh();
                        try 
                        {
                            ready = sc.Status == ServiceControllerStatus.Running;
                        }
                        catch
                        {
                            // might be oscillating or null while we try to start
                            ready = false;
                        }
                        if (ready)
                            break;

                        // Sleeping only after a failed check means a service that is already
                        // running returns without delay.
                        Thread.Sleep(SLEEP_TIME);
                    }

                    if (!ready)
                    { 
                        bSuccess = false;
                        Logger.LogWarning("InitDB.Start", "DB Service has not started in {0} seconds", MAX_WAIT_CYCLE.ToString());
                    }

                }
            } 
            catch (Exception e)
            {
                bSuccess = false;
                Logger.LogException("InitDB", e, "Start");
            }
	  
            return bSuccess;
        }	// Start

		/// <summary>
		/// Stops a Windows service
		/// </summary>
		/// <param name="sqlServiceName">name of the service</param>
		/// <param name="waitForShutdown">wait for shutdown if true</param>
		/// <returns>true if successful</returns>
		public static bool Stop(string sqlServiceName, bool waitForShutdown) 
		{
            bool bSuccess = true;


            Logger.LogVerbose("InitDB.Stop", "sqlServiceName={0}, wait={1}", sqlServiceName, waitForShutdown.ToString());

            try 
            {
                ServiceController sc = new ServiceController(sqlServiceName);
                // As with Start, stopping a service that is already stopped throws and returns
                // false.
                sc.Stop();
                if (waitForShutdown) 
                {
                    bool shutdown = false;
                    for(int i = 0; i < MAX_WAIT_CYCLE; i++)
                    {
                        sc.Refresh();
                        try 
                        {
                            shutdown = (sc.Status == ServiceControllerStatus.Stopped);
                        }
                        catch
                        {
                            // in case it is oscillating while it shuts down
                            shutdown = false;
                        }
                        if (shutdown)
                            break;
                        
                        Thread.Sleep(SLEEP_TIME);
                    }

                    if (!shutdown)
                    {
                        bSuccess = false;
                        Logger.LogWarning("InitDB.Stop", "DB Service has not stopped in {0} seconds", MAX_WAIT_CYCLE.ToString());
                    }
                }
            }
            catch (Exception e) 
            {
                bSuccess = false;
                Logger.LogException("InitDB", e, "Stop");
            }
	  
            return bSuccess;
        }	// Stop

		/// <summary>
		/// Use to run install/upgrade scripts which must succeed
		/// </summary>
		/// <param name="scriptFileName">name of the script to run</param>
		/// <param name="args">arguments to the script</param>
		private void RunInstallScript(string scriptFileName, params object[] args) 
		{
            // This wrapper turns a missing embedded script into an exception, so install steps
            // cannot be skipped without notice.
            bool bSuccess = RunInstallScriptIfFound(scriptFileName,args);
            if (!bSuccess)
                throw new InvalidOperationException("Script was not found in assembly");
        }

		/// <summary>
		/// Run install script, in particular, create database
		/// </summary>
		/// <param name="scriptFileName">name of the script to run</param>
		/// <param name="args">arguments to the script</param>
		/// <returns>true if successful</returns>
		private bool RunInstallScriptIfFound(string scriptFileName, params object[] args) 
		{
            try 
            {
                Assembly me = Assembly.GetExecutingAssembly();
                // Resources are named assembly name + "." + file name, so each script must be
                // embedded under that exact name.
                Stream stream = me.GetManifestResourceStream(me.GetName().Name + "." + scriptFileName);

                if (stream == null)
                    return false;

                StreamReader reader  = new StreamReader(stream);
                // The whole script is a format string: {0}, {1}... take args, so literal braces in
                // the SQL must be doubled.
                string script = string.Format(reader.ReadToEnd(), args);

                IList statements = ParseScript(script);
                // Statements run one by one on a plain connection, so a failure partway leaves
                // earlier statements applied.
                OpenConnection(false);

                for(int i=0; i<statements.Count; i++) 
                {
                    ExecuteNonQuery((string)statements[i], CommandType.Text);
                }
            }
            catch (Exception e)
            {
                Logger.LogException("InitDB.RunInstallScriptIfFound", e, "Error running script {0}: {1}", scriptFileName, e.Message);
                throw e;
            }
            finally
            {
                // The finally block closes the connection even on the early false return.
                CloseConnection();
            }

            return true;
        }	// RunInstallScriptIfFound

		/// <summary>
		/// Updates the MivaLixPlugin database or stored procedures as specified by 
		/// the input parameters.
		/// </summary>
		/// <param name="scriptFileName">name of the script to run</param>
		/// <param name="args">arguments to the script</param>
		/// <returns>true if successful</returns>
		/// <remarks>
		/// The statements of the script run within a single transaction, which is
		/// committed on success and rolled back on failure.
		/// </remarks>
		private bool RunTransactionalScriptIfFound(string scriptFileName, params object[] args) 
		{
            try 
            {
                Assembly me = Assembly.GetExecutingAssembly();
                Stream stream = me.GetManifestResourceStream(me.GetName().Name + "." + scriptFileName);

                if (stream == null)
                    return false;
                
                StreamReader reader  = new StreamReader(stream);
                string script = string.Format(reader.ReadToEnd(), args);

                IList statements = ParseScript(script);
                // All statements share one transaction, so a failure rolls back the whole script.
                BeginExtendedTransaction(false);

                for(int i=0; i<statements.Count; i++) 
                {
                    ExecuteNonQuery((string)statements[i], CommandType.Text);
                }

                CommitExtendedTransaction();
            }
            catch (Exception e)
            {
                RollbackExtendedTransaction();
                Logger.LogException("InitDB.RunTransactionalScriptIfFound", e, "Error running script {0}: {1}", scriptFileName, e.Message);
                throw e;
            }
            
            return true;
        }	// RunTransactionalScriptIfFound
	}
}
