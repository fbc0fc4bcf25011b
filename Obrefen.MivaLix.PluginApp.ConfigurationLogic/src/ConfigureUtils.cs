using System;
using System.Net;
using System.Security.Principal;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.DataManager;
using Obrefen.MivaLix.PluginApp.LogCoordinator;

namespace Obrefen.MivaLix.PluginApp.ConfigurationLogic
{
	public class ConfigureUtils
	{
		public static OpResult InitAppServer(string  ssUrlFromSession)
        {
            string CLASS_NAME = "InitAppServer";
            Logger.LogInfo(CLASS_NAME, "Start");

			OpResult opRes;

            ConfigureDB oConfDB = new ConfigureDB();
			bool bInit = InitDB.Start(new Settings().ConnectService, true);

            Logger.LogInfo(CLASS_NAME, "InitDB.Start={0}", bInit.ToString());

			// The database is created only when it is not installed yet; an existing database is
			// left as it is.
			if (!oConfDB.InstalledDB)
			{
                string ss2008SPURL = ssUrlFromSession;
				// An empty or null URL from the session falls back to the URL stored in the
				// database configuration.
				if( (ss2008SPURL == null) || (ss2008SPURL == string.Empty))
				{
					ss2008SPURL = oConfDB.MivaLixURL;
				}

                Logger.LogInfo("InitAppServer", "CreateDB {0}", ss2008SPURL);

				opRes = oConfDB.CreateDB(ss2008SPURL);

				if (opRes.Succeeded() == false)
					{
						Logger.LogException(CLASS_NAME, opRes.InternalException );
						return opRes;
					}
			}

            ConfigInfo cInfo = new ConfigInfo();
            
            if (System.IO.Directory.Exists(cInfo.LogPath) == false)
            {
                System.IO.Directory.CreateDirectory(cInfo.LogPath);
            }

			//Create folders and set access
			ConfigureFolders folders = new ConfigureFolders();
			opRes = folders.SetFolderAccess();
			// Folder-access failure aborts setup here, before logging starts and before workflows
			// are created.
			if (opRes.Succeeded() == false)
				{
					Logger.LogException(CLASS_NAME, opRes.InternalException );
					return opRes;
				}

             //////////////////////////////////////////////////////
            // Begin logging & write startup info to the log file
            RotatingLog.StartLogging("Web", cInfo.LogPath, cInfo.NumDaysToKeepLogs, cInfo.IsLoggingEnabled, cInfo.LogLevel);

            // Five identical separator lines make each startup easy to spot in the log.
            for (int i = 0; i < 5; i++)
            {
                RotatingLog.Info("InitAppServer", "============== {0} ==============", DateTime.Now);
            }
			
			/////////////////////////////////
			// create web apps workflows
			ConfigureWorkflows oConfigureWorkflows = new ConfigureWorkflows(null);
			opRes = oConfigureWorkflows.CreateAppWorkflows();
			if (opRes.Succeeded() == false)
			{
				Logger.LogException(CLASS_NAME, opRes.InternalException );
				return opRes;
			}

			Logger.LogInfo(CLASS_NAME, "Done successfully");
			return new OpResult();
		}

		/// <summary>
		/// Cleanup leftovers from uninstall and tries to repair the app server
		/// </summary>
		/// <returns>Repair result</returns>
		public static OpResult RepairAppServer(string  ssUrlFromSession)
		{
			string CLASS_NAME = "RepairAppServer";
            Logger.LogInfo(CLASS_NAME, "Start");

			ConfigureDB oConfDB = new ConfigureDB();
			Settings cSettings = new Settings();
			OpResult opRes = new OpResult();

			// The database is initialised only when it is not already installed; InstalledDB is
			// read again afterwards because this step may change it.
			if (oConfDB.InstalledDB == false)
			{
				// try to repair possible damages in the DB, ignore the result
				bool bInit = InitDB.Start(cSettings.ConnectService, true);

                Logger.LogInfo(CLASS_NAME, "InitDB.Start={0}", bInit.ToString());
			}

			// first determine that we have DB installed
			if (oConfDB.InstalledDB == false)
			{
				// cannot repair, try to create the DB
				opRes = InitAppServer(ssUrlFromSession);
			}
			else if (oConfDB.IsDatabaseAvailable == false)
			{
				// update the database connection for local users and groups checking
				opRes = oConfDB.UpdateConnectionString();
	
			}

            ConfigInfo cInfo = new ConfigInfo();

            //////////////////////////////////////////////////////
            // Begin logging & write startup info to the log file
            RotatingLog.StartLogging("Web", cInfo.LogPath, cInfo.NumDaysToKeepLogs, cInfo.IsLoggingEnabled, cInfo.LogLevel);

            for (int i = 0; i < 5; i++)
            {
                RotatingLog.Info("RepairAppServer", "============== {0} ==============", DateTime.Now);
            }


			// opRes reports only the database step at this point; folder access and workflow
			// creation are attempted only when it succeeded.
			if (opRes.Succeeded() == true)
			{
				Settings cCurrentSettings = new Settings();

				// Create folders and set access.  If this fails, we'll log the failure but still allow the IIS redirect.
				ConfigureFolders folders = new ConfigureFolders();
				opRes = folders.SetFolderAccess();

				// A folder-access failure is logged but does not stop workflow creation; its
				// result is still returned unless workflow creation also fails.
				if (opRes.Succeeded() == false)
				{
					Logger.LogException(CLASS_NAME, opRes.InternalException );
				}

				if (cCurrentSettings.AppWorkflowsCreated == false)
				{
					/////////////////////////////////
					// create web apps workflows
					ConfigureWorkflows oConfigureWorkflows = new ConfigureWorkflows(null);
					OpResult opResWa = oConfigureWorkflows.CreateAppWorkflows();

					if (opResWa.Succeeded() == false)
					{
						Logger.LogException(CLASS_NAME, opResWa.InternalException );
					}

					// A workflow failure replaces the folder-access result, so the caller sees the
					// later error when both steps fail.
					if (opResWa.Succeeded() == false)
					{
						opRes = opResWa;
					}
				}
			}

			Logger.LogInfo(CLASS_NAME, "Done");
			return opRes;
		}


		public static OpResult CheckAppServerState(IPrincipal a_user, bool a_bCheckAdminRights)
		{
			// The user is checked only when the caller asks for it; otherwise a successful result
			// is always returned.
			if (a_bCheckAdminRights && !HasAdminRights(a_user))
			{
				// A null user is reported as "?" so the message can still be built.
				string strUser = (a_user == null) ? "?" : a_user.Identity.Name;
				string strMessage = String.Format("User {0} requires admin rights to access the requested page.", strUser);
				Exception e = new AccessDeniedException(strMessage);
				return new OpResult(e, "RES_INSUFFICIENT_PRIVILEGES_DESCRIPTION");
			}

			return new OpResult();
		}

		public static bool HasAdminRights(IPrincipal a_user)
		{
			bool bResult = false;

			try
			{
				// Only a WindowsPrincipal can be checked for the Administrator role; any other
				// principal, or null, counts as not an administrator.
				WindowsPrincipal winPrincipal = a_user as WindowsPrincipal;
				if (winPrincipal != null)
				{
					bResult = winPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
				}
			}
			catch(Exception e)
			{
                // When the role check throws, the user is treated as not an administrator and
                // false is returned.
                Logger.LogError("ConfigureUtils.HasAdminRights", "Could not determine if user {0} is an administrator.  Exception:  {1}.", a_user.Identity.Name, e.Message);
			}

			return bResult;
		}

        /// <summary>
        /// Checks whether 2 IP address are equivalent or not.
        /// For echample  127.0.0.1 and  127.1 are equivalent IP address.
        /// But still these IP addresses are represented in a different way.
        /// </summary>
        ///
        /// <param name="a_strAddr1">IP address 1</param>
        /// <param name="a_strAddr2">IP address 2</param>
        public static bool AddressMatch(string a_strAddr1, string a_strAddr2)
        {
            bool bEquals = false;

            try
            {
                // Parse throws on null or malformed input; the catch then leaves the result false,
                // so an unparsable address never matches.
                IPAddress ip1 = IPAddress.Parse(a_strAddr1);
                IPAddress ip2 = IPAddress.Parse(a_strAddr2);
                bEquals = ip1.Equals(ip2);
            }
            catch ( Exception e )
            {
                const string CLASS_NAME = "ConfigureUtils::AddressMatch";
                Logger.LogException( CLASS_NAME , e, "Error checking address match for {0} and {1}", a_strAddr1, a_strAddr2);
            }
            return bEquals;
        }

	}//end of class
}
