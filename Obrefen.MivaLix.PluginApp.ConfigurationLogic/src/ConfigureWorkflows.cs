/*
 * Creates, checks, updates and deletes the app workflows named in CONSTANTS.AppWorkflowNames on
 * the server. DSPAdminConnection does the creating and deleting, and WfMgrConnection compares
 * versions and looks up workflow IDs. Each method builds new connections with the credentials
 * fixed at construction. The Settings.AppWorkflowsCreated flag is state shared across calls:
 * create, update and delete clear it before any work, and only create and update set it again,
 * after every step succeeds. The check clears it when a version differs. Create, update and delete
 * run under one lock on the DSPAdminConnection type, while the check runs without it.
 */
namespace Obrefen.MivaLix.PluginApp.ConfigurationLogic
{
    using System;
    using System.Net;

    using Obrefen.MivaLix.PluginApp.Common;
    using Obrefen.MivaLix.PluginApp.DataManager;
    using Obrefen.MivaLix.PluginApp.DSPWebAPIConnection;


    /// <summary>
    /// Class to perform workflow operations
    /// </summary>
    public class ConfigureWorkflows
    {
        // Use default window credentials if none are provided...
        private ICredentials _adminCredentials = CredentialCache.DefaultCredentials;


        #region Constructors...
        /// <summary>
        /// Constructor that takes credentials to access MivaLix web admin web service.
        /// </summary>
        /// <param name="adminCredentials">credentials to access the server</param>
        public ConfigureWorkflows(ICredentials adminCredentials)
        {
            // A null argument keeps the process default credentials set by the field initializer.
            if (null != adminCredentials)
                _adminCredentials = adminCredentials;
        }
        #endregion

        #region Public Interface...

        /// <summary>
        /// Create All App Workflows.
        /// </summary>
        /// <returns>OpResult</returns>
        public OpResult CreateAppWorkflows()
        {
            String csMethodName = "ConfigureWorkflows.CreateAppWorkflows";

            try
            {
                Logger.LogInfo(csMethodName, "start.");

                // Ensure preview generation tool exists.
                string previewGenToolPath = new Settings().PreviewGenToolPath;
                // This runs before the lock or any server call, so a missing tool fails without
                // touching workflows. The new ErrorRef is written to the log and placed in the
                // returned result, so both carry the same reference.
                if ( !System.IO.File.Exists(previewGenToolPath) )
                {
                    ErrorRef error = new ErrorRef();
                    Logger.LogError( csMethodName, error, "Configuration setting Obrefen.EIP.MivaLix.PreviewTool.Path does not specify a valid filename." );
                    System.IO.FileNotFoundException fileError = new System.IO.FileNotFoundException( "Configuration setting Obrefen.EIP.MivaLix.PreviewTool.Path", previewGenToolPath );
                    return new OpResult( fileError, "ERROR_CREATE_WORKFLOW_WITH_REF", error.ToString() );
                }

                // The lock is on a Type object, so create, update and delete are serialized across
                // every instance in the process, not just this one.
                lock (typeof(DSPAdminConnection))
                {
                    DSPAdminConnection dspConn = new DSPAdminConnection(_adminCredentials);
                    // Create All App Workflows.
                    Settings settings = new Settings();
                    // The flag is cleared first, so it stays false if CreateAllAppWorkflows
                    // throws. It becomes true only after that call returns.
                    settings.AppWorkflowsCreated = false;
                    dspConn.CreateAllAppWorkflows(true);
                    // Remember that we created the workflows.
                    settings.AppWorkflowsCreated = true;
                }

                Logger.LogInfo(csMethodName, "App workflows created successfully.");
                return new OpResult();
            }
            catch (SSCommunicationException ex)
            {
                // The exception supplies its own ErrorCrossRef, which is used in the log and the
                // result the same way as the preview-tool branch.
                Logger.LogError( csMethodName, ex.ErrorCrossRef, "Caught SSCommunicationException: {0}", ex.Message );
                return new OpResult( ex, "ERROR_CREATE_WORKFLOW_WITH_REF", ex.ErrorCrossRef.ToString() );
            }
            catch (Exception ex)
            {
                Logger.LogError(csMethodName, "Caught Exception: {0}", ex.Message);
                return new OpResult(ex, "ERROR_GENERIC_CONFIG", null);
            }
        }

        /// <summary>
        /// Check if all App Workflows are present, and check that they are the correct version.
        /// </summary>
        /// <returns>OpResult</returns>
        public OpResult CheckAppWorkflows()
        {
            String csMethodName = "ConfigureWorkflows.CheckAppWorkflows";

            Logger.LogInfo(csMethodName, "start.");

            WfMgrConnection wfConn = new WfMgrConnection(_adminCredentials);

            // The loop returns at the first workflow whose comparison is nonzero, so any
            // difference counts as out of date. There is no try/catch here, so exceptions from
            // WfMgrConnection reach the caller.
            foreach (string wfName in CONSTANTS.AppWorkflowNames)
            {
                int result = wfConn.CompareSSWorkflowVersion(wfName);
                if (result != 0)
                {
                    // Remember that app workflows are not present
                    Settings settings = new Settings();
                    // The flag is only ever cleared here. A passing check does not set it back to
                    // true.
                    settings.AppWorkflowsCreated = false;
                    return new OpResult(new Exception(string.Format("Workflow {0} version out-of-date", wfName)), "RES_WORKFLOWS_CHECK_BAD");
                }
            }

            Logger.LogInfo(csMethodName, "App workflows check okay.");
            return new OpResult();
        }

        /// <summary>
        /// Update all App Workflows.
        /// </summary>
        /// <returns>OpResult</returns>
        public OpResult UpdateAppWorkflows()
        {
			String csMethodName = "ConfigureWorkflows.UpdateAppWorkflows";

			try
			{
				Logger.LogInfo(csMethodName, "start.");

				lock (typeof(DSPAdminConnection))
				{
					// Create All out-of-date App Workflows.
					DSPAdminConnection dspConn = new DSPAdminConnection(_adminCredentials);

					WfMgrConnection wfConn = new WfMgrConnection(_adminCredentials);

					// Remember that app workflows are not present
					Settings settings = new Settings();
					// The flag is cleared up front, so any early return below leaves it false.
					// Workflows recreated before that failure stay recreated.
					settings.AppWorkflowsCreated = false;

					foreach (string wfName in CONSTANTS.AppWorkflowNames)
					{
						// Only mismatched workflows are recreated. For example, with three names
						// where only the second differs, just the second is created and the others
						// are left as they are.
						int result = wfConn.CompareSSWorkflowVersion(wfName);
						if (result != 0)
						{
							try
							{
								dspConn.CreateAppWorkflow(wfName, true);
							}
							catch (SSCommunicationException ex)
							{
								Logger.LogError( csMethodName, ex.ErrorCrossRef, "Caught SSCommunicationException: {0}", ex.Message);
								// Returning from inside the lock is allowed because the lock
								// statement releases it when control leaves the block.
								return new OpResult( ex, "ERROR_CREATE_WORKFLOW_WITH_REF", ex.ErrorCrossRef.ToString() );
							}
							catch (Exception ex)
							{
								Logger.LogError(csMethodName, "Caught Exception: {0}", ex.Message);
								return new OpResult(ex, "ERROR_GENERIC_CONFIG", null);
							}
						}
					}
					// Remember that we created the workflows.
					settings.AppWorkflowsCreated = true;
				}

				Logger.LogInfo(csMethodName, "App workflows updated successfully.");
				return new OpResult();
			}
			catch (Exception ex)
			{
				// This outer handler catches failures from building the connections or comparing
				// versions, which the inner catches do not cover.
				Logger.LogError(csMethodName, "Caught Exception: {0}", ex.Message);
				return new OpResult(ex, "ERROR_GENERIC_CONFIG", null);
			}
        }

        /// <summary>
        /// Delete all App Workflows.
        /// </summary>
        /// <returns>OpResult</returns>
        public OpResult DeleteAppWorkflows()
        {
			String csMethodName = "ConfigureWorkflows.DeleteAppWorkflows";
			Logger.LogInfo(csMethodName, "start.");
 
			// The connections are built outside any try, so a constructor exception goes straight
			// to the caller.
			DSPAdminConnection dspConn = new DSPAdminConnection(_adminCredentials);
            WfMgrConnection wfConn = new WfMgrConnection(_adminCredentials);
            OpResult deleteResult = new OpResult();

            lock (typeof(DSPAdminConnection))
            {
                // Remember that app workflows are not present
                Settings settings = new Settings();
                // Delete clears the flag and never sets it again, whatever the outcome.
                settings.AppWorkflowsCreated = false;

                foreach (string wfName in CONSTANTS.AppWorkflowNames)
                {
                    try
                    {
                        Guid wfID = wfConn.GetWorkflowID(wfName);
                        // An empty Guid means the workflow was not found. It is logged and
                        // skipped, and deleteResult is left unchanged.
                        if (wfID.Equals( Guid.Empty))
                        {
                            Logger.LogInfo(csMethodName, "Workflow '{0}' not deleted because not found.", wfName);
                        }
                        else
                        {
                            dspConn.DeleteWorkflow(wfID);
                        }
                    }
                    catch (SSCommunicationException ex)
                    {
                        Logger.LogError( csMethodName, ex.ErrorCrossRef, "Caught SSCommunicationException: {0}", ex.Message);
                        // A failure does not stop the loop. Each failure overwrites deleteResult,
                        // so if the first and third workflows fail, only the third is returned and
                        // the first appears only in the log.
                        deleteResult = new OpResult( ex, "ERROR_UNABLE_TO_DELETE_WORKFLOWS");
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError(csMethodName, "Caught Exception: {0}", ex.Message);
                        deleteResult = new OpResult(ex, "ERROR_GENERIC_CONFIG", null);
                    }
                }
            }
            Logger.LogInfo(csMethodName, "Done.");
            return deleteResult;
        }

        #endregion

    }
}
