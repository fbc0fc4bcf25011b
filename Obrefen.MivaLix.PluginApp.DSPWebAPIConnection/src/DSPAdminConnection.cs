/*
 * Creates and deletes application workflows on the DSP server through two connections that share
 * one set of credentials: the base-class stub, cast to DSPAdmin, does deletion, and a
 * WfMgrConnection does lookup by name and creation. The public CreateAppWorkflow chooses
 * placeholder substitutions from the workflow name, then the internal overload looks up any
 * existing workflow with that name. It either stops, or deletes the existing one and then creates
 * the new one, depending on the overwrite flag. Deletion failures are rethrown through
 * ProcessException.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using System.Xml.Serialization;
using System.Web.Services;
using System.Web.Services.Protocols;

using Obrefen.MivaLix.PluginApp.DataManager;
using Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.DSPAdminStub;

using Obrefen.MivaLix.PluginApp.Common;

namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection
{
	/// <summary>
	/// Performs and encapsulates DSP DSPAdmin Web API functionality.  
	/// </summary>
	public class DSPAdminConnection : DSPWebAPIConnection
	{

		#region private utility members

		/// <summary>
		/// Service path handed to the base constructor together with the DSPAdmin stub.
		/// </summary>
		private const string DSPADMIN_SVC_URL_ENDPT = "WorkflowManagementWebServices/DSPADmin.asmx";

		private WfMgrConnection _wfMgrConnection = null;
		private DSPAdmin _dspAdmin = null;
		// end of '#region private utility members'
		#endregion


		#region constructors

		/// <summary>
		/// DSPAdminConnection constructor 
		/// </summary>
		public DSPAdminConnection(ICredentials credentials) : base(credentials, new DSPAdmin(), DSPADMIN_SVC_URL_ENDPT)
		{
			// The base class keeps the stub as _stub; the constructor passed a DSPAdmin there, so
			// this cast holds and gives typed access to DeleteWorkflow.
			this._dspAdmin = (DSPAdmin)this._stub;
			this._wfMgrConnection = new WfMgrConnection(credentials);
		}
		// end of '#region constructors'
		#endregion


		#region public methods

		public void CreateAllAppWorkflows(bool overwrite)
		{
			// Only the Preview store workflow is created here.
			this.CreateAppWorkflow(WfMgrConnection.GetStoreWfName("Preview"), overwrite);
		}

		public void CreateAppWorkflow(string wfName, bool overwrite)
		{
			NameValueCollection substitutes;
			// Example: a name equal to GetStoreWfName("Preview") gets a one-entry collection
			// mapping the placeholder token to the preview tool path from Settings; any other name
			// passes null substitutes.
			if (wfName.Equals(WfMgrConnection.GetStoreWfName("Preview")))
			{
				substitutes = new NameValueCollection(1);
				substitutes["^^PREV_GEN_EXECUTABLE_PATH"] = (new Settings()).PreviewGenToolPath;
			}
			else
			{
				substitutes = null;
			}

			this.CreateAppWorkflow(wfName, substitutes, overwrite);
		}

		internal void CreateAppWorkflow(string wfName, NameValueCollection substitutes, bool overwrite)
		{
			string context = "DSPADminConnection.CreateAppWorkflows";
			Logger.LogInfo(context, "start Create workflow '{0}' with overwrite = {1}", wfName, overwrite.ToString());

			Guid wfID = this._wfMgrConnection.GetWorkflowID(wfName);
			// Guid.Empty is treated as "no workflow with this name exists", so creation goes ahead
			// without a delete.
			if (!wfID.Equals(Guid.Empty)) 
			{
				if (!overwrite) 
				{
					Logger.LogInfo(context, "CreateWorkflow not overwriting existing SS Workflow named '{0}'.  No new workflow created.", wfName);
					return;
				}
				else 
				{
					Logger.LogInfo(context, "Overwriting existing SS Workflow named '{0}' with Guid {1}", wfName, wfID.ToString());
					// Runs before creation, so an exception here stops the new workflow from being
					// created.
					this.DeleteWorkflow(wfID);
				}
			}

			this._wfMgrConnection.CreateWorkflow(wfName, substitutes);
		}

		public void DeleteWorkflow(Guid wfID)
		{
			string context = "DSPAdminConnection.DeleteWorkflow";
			try 
			{
				Logger.LogInfo(context, "Deleting workflow {0}, including any publications.", wfID.ToString());
				this._dspAdmin.DeleteWorkflow(wfID, true);
				Logger.LogInfo(context, "Successfully deleted workflow {0}", wfID.ToString());
			}
			catch (Exception e) 
			{
				// Every failure in the call is wrapped by ProcessException with this method's
				// context before it leaves.
				throw DSPWebAPIConnection.ProcessException(e, context);
			}
		}


		// end of '#region public methods'
		#endregion

	}
}
