// Stand-in for the DSP back-end server: the saved workflows (workflows/<id>.xml) and the server's
// own scan-to-store workflows, written when missing: __PI2DS, __PI2NWF, __PI2SP, __PI2SP2K3 store
// the scan in the folder their publication's reposUrlProp names.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

using Obrefen.MivaLix.PluginApp.DSPWebAPIConnection;
using WfMgrStub = Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.WfMgrStub;

namespace MivaLix.DspStandIn
{
	/// <summary>
	/// Keeps workflows as XML files in the workflows directory, one per ID, read back in full on
	/// each All call, so Find and FindByName scan every file and return the first match. The first
	/// All call seeds four store workflows, skipping any whose name a file already has; each has
	/// one Store step binding the required reposUrlProp to destinationUrl. Add checks name, steps,
	/// services and bindings, fills a missing ID and owner, and fails under DspState.Lock if the ID
	/// or name is taken.
	/// </summary>
	internal sealed class Workflows
	{
		private static bool seeded = false;

		private Workflows()
		{
		}

		private static string FileOf(Guid id)
		{
			return Path.Combine(DspState.Dir("workflows"), id.ToString() + ".xml");
		}

		internal static WfMgrStub.Workflow[] All()
		{
			lock (DspState.Lock)
			{
				if (!seeded)
				{
					seeded = true;
					SeedStore("__PI2DS", "DocuShare");
					SeedStore("__PI2NWF", "NetworkFolder");
					SeedStore("__PI2SP", "SharePoint");
					SeedStore("__PI2SP2K3", "SharePoint2003");
				}
				ArrayList list = new ArrayList();
				foreach (string file in Directory.GetFiles(DspState.Dir("workflows"), "*.xml"))
					list.Add(DspState.Load(file, typeof(WfMgrStub.Workflow), WorkflowXmlUtil.WorkflowTypes));
				return (WfMgrStub.Workflow[])list.ToArray(typeof(WfMgrStub.Workflow));
			}
		}

		internal static WfMgrStub.Workflow Find(Guid id)
		{
			foreach (WfMgrStub.Workflow wf in All())
				if (wf.workflowMetadata.workflowID == id)
					return wf;
			return null;
		}

		internal static WfMgrStub.Workflow FindByName(string name)
		{
			foreach (WfMgrStub.Workflow wf in All())
				if (wf.workflowMetadata.name == name)
					return wf;
			return null;
		}

		internal static DateTime Edited(Guid id)
		{
			return File.GetLastWriteTime(FileOf(id));
		}

		/// <summary>
		/// Saves a new workflow. Its name and ID must be new, its steps must name registered
		/// services and its bindings defined properties.
		/// </summary>
		internal static void Add(WfMgrStub.Workflow wf, string owner)
		{
			if (wf == null || wf.workflowMetadata == null || wf.workflowMetadata.name == null || wf.workflowMetadata.name.Length == 0)
				throw Faults.Failed("SaveWorkflow", "The workflow has no name.");
			WfMgrStub.WorkflowMetadata md = wf.workflowMetadata;
			if (md.workflowID == Guid.Empty)
				md.workflowID = Guid.NewGuid();
			if (wf.orchestration == null || wf.orchestration.step == null || wf.orchestration.step.Length == 0)
				throw Faults.Failed("SaveWorkflow", "Workflow '{0}' has no steps.", md.name);
			foreach (WfMgrStub.OrchestrationStep step in wf.orchestration.step)
			{
				if (!DspState.IsService(step.serviceID))
					throw Faults.Failed("SaveWorkflow", "Step '{0}' of workflow '{1}' names the unknown service '{2}'.", step.label, md.name, step.serviceID);
				if (step.assignments != null)
					foreach (WfMgrStub.Assignment assignment in step.assignments)
						if (assignment is WfMgrStub.RuntimePropAssignment && Property(wf, ((WfMgrStub.RuntimePropAssignment)assignment).propID) == null)
							throw Faults.Failed("SaveWorkflow", "Step '{0}' of workflow '{1}' binds the undefined property '{2}'.", step.label, md.name, ((WfMgrStub.RuntimePropAssignment)assignment).propID);
			}
			if (md.owner == null || md.owner.Length == 0)
				md.owner = owner;
			lock (DspState.Lock)
			{
				if (Find(md.workflowID) != null || FindByName(md.name) != null)
					throw Faults.Failed("SaveWorkflow", "A workflow named '{0}' or with ID {1} exists already.", md.name, md.workflowID);
				DspState.Save(FileOf(md.workflowID), wf, typeof(WfMgrStub.Workflow), WorkflowXmlUtil.WorkflowTypes);
			}
			DspState.Log("workflow '{0}' ({1}) saved by {2}", md.name, md.workflowID, owner);
		}

		internal static void Delete(Guid id)
		{
			lock (DspState.Lock)
				File.Delete(FileOf(id));
		}

		internal static WfMgrStub.Property Property(WfMgrStub.Workflow wf, string id)
		{
			if (wf.runtimeProperty != null)
				foreach (WfMgrStub.Property prop in wf.runtimeProperty)
					if (prop != null && prop.id == id)
						return prop;
			return null;
		}

		/// <summary>
		/// The text of a property value: a string, a typed value, or the nodes the serializer keeps
		/// for a value of no known type.
		/// </summary>
		internal static string Text(object value)
		{
			if (value == null)
				return "";
			if (value is XmlNode[])
			{
				StringBuilder text = new StringBuilder();
				foreach (XmlNode node in (XmlNode[])value)
					if (!(node is XmlAttribute))
						text.Append(node.InnerText);
				return text.ToString();
			}
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		private static void SeedStore(string name, string serviceID)
		{
			foreach (string file in Directory.GetFiles(DspState.Dir("workflows"), "*.xml"))
				if (((WfMgrStub.Workflow)DspState.Load(file, typeof(WfMgrStub.Workflow), WorkflowXmlUtil.WorkflowTypes)).workflowMetadata.name == name)
					return;
			WfMgrStub.Workflow wf = new WfMgrStub.Workflow();
			wf.workflowMetadata = new WfMgrStub.WorkflowMetadata();
			wf.workflowMetadata.workflowID = Guid.NewGuid();
			wf.workflowMetadata.name = name;
			wf.workflowMetadata.description = "Scan to " + serviceID + " 1.0";
			wf.workflowMetadata.owner = Environment.UserName;
			wf.workflowMetadata.accessInfo = new WfMgrStub.AccessInfo();
			WfMgrStub.Property prop = new WfMgrStub.Property();
			prop.id = "reposUrlProp";
			prop.valueRequired = true;
			prop.value = "";
			wf.runtimeProperty = new WfMgrStub.Property[] { prop };
			WfMgrStub.OrchestrationStep step = new WfMgrStub.OrchestrationStep();
			step.label = "Store";
			step.stepID = Guid.NewGuid();
			step.action = WfMgrStub.ServiceActions.StoreDocument;
			step.serviceID = serviceID;
			WfMgrStub.RuntimePropAssignment binding = new WfMgrStub.RuntimePropAssignment();
			binding.propID = "reposUrlProp";
			binding.toElement = "destinationUrl";
			step.assignments = new WfMgrStub.Assignment[] { binding };
			wf.orchestration = new WfMgrStub.Orchestration();
			wf.orchestration.step = new WfMgrStub.OrchestrationStep[] { step };
			DspState.Save(FileOf(wf.workflowMetadata.workflowID), wf, typeof(WfMgrStub.Workflow), WorkflowXmlUtil.WorkflowTypes);
		}
	}
}
