// Stand-in for the DSP back-end server: WorkflowManager.asmx (GetSoapHeader, which needs a signed-in
// user, ListWorkflows, GetWorkflowID, SaveWorkflow), PublicationManager.asmx
// (PublishNsaTemplateByWFName, GetNsaTemplate), DSPADmin.asmx (DeleteWorkflow with its
// publications) and PlatformServices/Orchestration.asmx (ProcessJob, one-way for the client: the
// outcome goes to jobs/<task id>.status and dsp.log).
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;

using WfMgrStub = Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.WfMgrStub;
using PubMgrStub = Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.PubMgrStub;
using DSPAdminStub = Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.DSPAdminStub;

namespace MivaLix.DspStandIn
{
	/// <summary>
	/// Four SOAP services share state kept on disk through Workflows, Publication and DspState. The
	/// workflow and publication managers set an out header with APIVersion 1.1 on each call.
	/// ListWorkflows hides OwnerOnly workflows from other users (names compared without case) and
	/// takes last use as the newest publication's creation time, never earlier than the file's last
	/// edit. GetNsaTemplate checks the publication's workflow, its device and the workflow's
	/// existence before building the ASCII template. DeleteWorkflow works under DspState.Lock and
	/// refuses a workflow that still has publications unless deletePublications is set, deleting
	/// publications before the workflow. ProcessJob unwraps a jobNode wrapper, takes the TaskId
	/// attribute or a new GUID, saves the job XML, runs it, and writes "completed" or "failed: "
	/// with the message to a .status file.
	/// </summary>
	[WebService(Namespace = WorkflowManagerService.Ns)]
	[XmlInclude(typeof(WfMgrStub.SelectionList))]
	[XmlInclude(typeof(WfMgrStub.FileNamePolicy))]
	[XmlInclude(typeof(WfMgrStub.Assignment))]
	public class WorkflowManagerService : WebService
	{
		internal const string Ns = "http://www.obrefen.com/webservices/office/dsp/workflowMgr";

		public WfMgrStub.DSPSoapHeader DSPSoapHeaderValue;

		private void SetHeader()
		{
			DSPSoapHeaderValue = new WfMgrStub.DSPSoapHeader();
			DSPSoapHeaderValue.APIVersion = 1.1M;
		}

		[WebMethod]
		[SoapHeader("DSPSoapHeaderValue", Direction = SoapHeaderDirection.Out)]
		[SoapDocumentMethod("GetSoapHeader", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
		public void GetSoapHeader()
		{
			SetHeader();
		}

		[WebMethod]
		[SoapHeader("DSPSoapHeaderValue", Direction = SoapHeaderDirection.Out)]
		[SoapDocumentMethod("ListWorkflows", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
		[return: XmlArray(Namespace = Ns)]
		[return: XmlArrayItem(Namespace = Ns)]
		public WfMgrStub.WorkflowData[] ListWorkflows()
		{
			SetHeader();
			string user = BasicAuthModule.Account(Context);
			ArrayList list = new ArrayList();
			foreach (WfMgrStub.Workflow wf in Workflows.All())
			{
				WfMgrStub.WorkflowMetadata md = wf.workflowMetadata;
				WfMgrStub.AccessType access = (md.accessInfo == null) ? WfMgrStub.AccessType.Public : md.accessInfo.accessType;
				if (access == WfMgrStub.AccessType.OwnerOnly && String.Compare(md.owner, user, true) != 0)
					continue;
				WfMgrStub.WorkflowData data = new WfMgrStub.WorkflowData();
				data.workflowID = md.workflowID;
				data.workflowName = md.name;
				data.workflowDescription = md.description;
				data.ownerName = md.owner;
				data.accessType = access;
				data.timeLastEdited = Workflows.Edited(md.workflowID);
				data.timeLastUsed = data.timeLastEdited;
				foreach (Publication pub in Publication.OfWorkflow(md.workflowID))
					if (pub.created > data.timeLastUsed)
						data.timeLastUsed = pub.created;
				data.templatePublicationCount = Publication.OfWorkflow(md.workflowID).Length;
				data.allPublicationCount = data.templatePublicationCount;
				data.workflowType = md.workflowType;
				data.workflowTypeSpecified = true;
				list.Add(data);
			}
			return (WfMgrStub.WorkflowData[])list.ToArray(typeof(WfMgrStub.WorkflowData));
		}

		/// <summary>
		/// The ID of the workflow of that name, Guid.Empty when there is none.
		/// </summary>
		[WebMethod]
		[SoapHeader("DSPSoapHeaderValue", Direction = SoapHeaderDirection.Out)]
		[SoapDocumentMethod("GetWorkflowID", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
		[return: XmlElement(Namespace = Ns)]
		public Guid GetWorkflowID([XmlElement(Namespace = Ns)] string workflowName)
		{
			SetHeader();
			WfMgrStub.Workflow wf = Workflows.FindByName(workflowName);
			return (wf == null) ? Guid.Empty : wf.workflowMetadata.workflowID;
		}

		[WebMethod]
		[SoapHeader("DSPSoapHeaderValue", Direction = SoapHeaderDirection.Out)]
		[SoapDocumentMethod("SaveWorkflow", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
		public void SaveWorkflow([XmlElement(Namespace = Repositories.ApiDataNs, IsNullable = true)] WfMgrStub.Workflow workflow)
		{
			SetHeader();
			Workflows.Add(workflow, BasicAuthModule.Account(Context));
		}
	}

	[WebService(Namespace = PublicationManagerService.Ns)]
	[XmlInclude(typeof(PubMgrStub.SelectionList))]
	[XmlInclude(typeof(PubMgrStub.Options))]
	[XmlInclude(typeof(PubMgrStub.Assignment))]
	[XmlInclude(typeof(PubMgrStub.FileNamePolicy))]
	public class PublicationManagerService : WebService
	{
		internal const string Ns = "http://www.obrefen.com/webservices/office/dsp/publicationMgr";

		public PubMgrStub.DSPSoapHeader DSPSoapHeaderValue;

		private void SetHeader()
		{
			DSPSoapHeaderValue = new PubMgrStub.DSPSoapHeader();
			DSPSoapHeaderValue.APIVersion = 1.1M;
		}

		/// <summary>
		/// Publishes the scan template of a workflow for some devices; gives the publication ID.
		/// </summary>
		[WebMethod]
		[SoapHeader("DSPSoapHeaderValue", Direction = SoapHeaderDirection.Out)]
		[SoapDocumentMethod("PublishNsaTemplateByWFName", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
		[return: XmlElement(Namespace = Ns)]
		public string PublishNsaTemplateByWFName([XmlElement(Namespace = Ns)] string workflowName, [XmlElement(Namespace = Ns)] string publicationName,
			[XmlArrayItem(Namespace = Ns)] [XmlArray(Namespace = Ns)] PubMgrStub.DeviceIdentifier[] deviceIds,
			[XmlElement(Namespace = Repositories.ApiDataNs)] PubMgrStub.TemplatePublicationOptions templatePublicationOptions)
		{
			SetHeader();
			WfMgrStub.Workflow wf = Workflows.FindByName(workflowName);
			if (wf == null)
				throw Faults.Failed("PublishNsaTemplateByWFName", "There is no workflow '{0}'.", workflowName);
			return Publication.Create(wf, publicationName, deviceIds, templatePublicationOptions, BasicAuthModule.Account(Context)).id;
		}

		[WebMethod]
		[SoapHeader("DSPSoapHeaderValue", Direction = SoapHeaderDirection.Out)]
		[SoapDocumentMethod("GetNsaTemplate", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
		[return: XmlElement(DataType = "base64Binary", Namespace = Ns)]
		public byte[] GetNsaTemplate([XmlElement(Namespace = Ns)] Guid workflowId, [XmlElement(Namespace = Ns)] string publicationId,
			[XmlElement(Namespace = Repositories.ApiDataNs)] PubMgrStub.DeviceIdentifier deviceIdentifier)
		{
			SetHeader();
			Publication pub = Publication.Find(publicationId);
			if (pub == null || pub.workflowID != workflowId)
				throw Faults.Failed("GetNsaTemplate", "Workflow {0} has no publication '{1}'.", workflowId, publicationId);
			if (!pub.IsFor(deviceIdentifier))
				throw Faults.Failed("GetNsaTemplate", "Publication '{0}' is not for device '{1}'.", publicationId,
					deviceIdentifier == null ? "" : deviceIdentifier.IPaddress + " " + deviceIdentifier.DNSname);
			WfMgrStub.Workflow wf = Workflows.Find(workflowId);
			if (wf == null)
				throw Faults.Failed("GetNsaTemplate", "There is no workflow {0}.", workflowId);
			return Encoding.ASCII.GetBytes(Templates.Build(pub, wf, deviceIdentifier));
		}
	}

	[WebService(Namespace = DSPAdminService.Ns)]
	public class DSPAdminService : WebService
	{
		internal const string Ns = "http://www.obrefen.com/webservices/office/dsp/dspAdmin";

		public DSPAdminStub.DSPSoapHeader DSPSoapHeaderValue;

		[WebMethod]
		[SoapHeader("DSPSoapHeaderValue", Direction = SoapHeaderDirection.Out)]
		[SoapDocumentMethod("DeleteWorkflow", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void DeleteWorkflow([XmlElement(Namespace = Ns)] Guid workflowId, [XmlElement(Namespace = Ns)] bool deletePublications)
		{
			DSPSoapHeaderValue = new DSPAdminStub.DSPSoapHeader();
			DSPSoapHeaderValue.APIVersion = 1.1M;
			lock (DspState.Lock)
			{
				WfMgrStub.Workflow wf = Workflows.Find(workflowId);
				if (wf == null)
					throw Faults.Failed("DeleteWorkflow", "There is no workflow {0}.", workflowId);
				Publication[] pubs = Publication.OfWorkflow(workflowId);
				if (pubs.Length > 0 && !deletePublications)
					throw Faults.Failed("DeleteWorkflow", "Workflow '{0}' has {1} publications.", wf.workflowMetadata.name, pubs.Length);
				foreach (Publication pub in pubs)
					Publication.Delete(pub.id);
				Workflows.Delete(workflowId);
				DspState.Log("workflow '{0}' ({1}) deleted with {2} publications", wf.workflowMetadata.name, workflowId, pubs.Length);
			}
		}
	}

	[WebService(Namespace = OrchestrationService.Ns)]
	public class OrchestrationService : WebService
	{
		internal const string Ns = "http://www.obrefen.com/dsp/2002/orchestrator";

		/// <summary>
		/// The client calls this one-way and reads no answer. It is not declared one-way here:
		/// Mono's web services never run a one-way method; this one runs the job, then answers.
		/// </summary>
		[WebMethod]
		[SoapDocumentMethod(Ns + "/ProcessJob", RequestNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void ProcessJob(XmlNode jobNode)
		{
			XmlElement job = (jobNode is XmlDocument) ? ((XmlDocument)jobNode).DocumentElement : (XmlElement)jobNode;
			if (job != null && job.LocalName == "jobNode" && job.FirstChild is XmlElement)
				job = (XmlElement)job.FirstChild;
			string taskID = (job == null || job.GetAttribute("TaskId").Length == 0) ? Guid.NewGuid().ToString() : job.GetAttribute("TaskId");
			string jobs = DspState.Dir("jobs");
			string status;
			try
			{
				File.WriteAllText(Path.Combine(jobs, DspState.FileName(taskID) + ".xml"), job.OuterXml);
				DspState.Log("job {0} '{1}' of {2}", taskID, job.GetAttribute("name"), job.GetAttribute("ActivationOwner"));
				Runner.RunJob(job);
				status = "completed";
			}
			catch (Exception e)
			{
				status = "failed: " + e.Message;
			}
			DspState.Log("job {0} {1}", taskID, status);
			File.WriteAllText(Path.Combine(jobs, DspState.FileName(taskID) + ".status"), status + Environment.NewLine);
		}
	}

	public class Global : HttpApplication
	{
		/// <summary>
		/// The inbox is watched from the application's start (its first request) on.
		/// </summary>
		protected void Application_Start(object sender, EventArgs e)
		{
			Inbox.Start();
		}
	}
}
