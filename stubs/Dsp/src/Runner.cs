// Stand-in for the DSP back-end server: the services its workflows and jobs run. A repository
// service stores a document in the folder a URL names and produces the document a URL names; the
// Preview service runs the preview generator (under mono) on a scanned image; printing spools the
// document for the device in spool/<device address>/.
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;

using WfMgrStub = Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.WfMgrStub;

namespace MivaLix.DspStandIn
{
	internal sealed class Runner
	{
		private Runner()
		{
		}

		/// <summary>
		/// Runs the steps of a publication's workflow on a scanned image.
		/// </summary>
		internal static void RunScan(Publication pub, string image, string documentName)
		{
			WfMgrStub.Workflow wf = Workflows.Find(pub.workflowID);
			if (wf == null)
				throw new InvalidOperationException("workflow " + pub.workflowID + " of publication " + pub.id + " is gone");
			foreach (WfMgrStub.OrchestrationStep step in wf.orchestration.step)
			{
				// the publication's values, by the names the step binds them to
				Hashtable input = new Hashtable();
				if (step.assignments != null)
					foreach (WfMgrStub.Assignment assignment in step.assignments)
						if (assignment is WfMgrStub.RuntimePropAssignment)
							input[((WfMgrStub.RuntimePropAssignment)assignment).toElement] = pub[((WfMgrStub.RuntimePropAssignment)assignment).propID];
				if (step.serviceID == "Preview")
				{
					Preview(input, image);
				}
				else if (step.action == WfMgrStub.ServiceActions.StoreDocument && DspState.IsService(step.serviceID))
				{
					Store(step.serviceID, (string)input["destinationUrl"], File.ReadAllBytes(image),
						documentName + Path.GetExtension(image));
				}
				else
				{
					throw new InvalidOperationException("service '" + step.serviceID + "' cannot run step '" + step.label + "'");
				}
				DspState.Log("scan {0}: step '{1}' of '{2}' done", Path.GetFileName(image), step.label, wf.workflowMetadata.name);
			}
		}

		/// <summary>
		/// PreviewGenerator [source file URI] [master folder] [job folder name] [first page] [last page]
		/// </summary>
		private static void Preview(Hashtable input, string image)
		{
			string[] args = new string[] { new Uri(image).AbsoluteUri, (string)input["masterFolder"], (string)input["jobFolder"],
				(string)input["firstPage"], (string)input["lastPage"] };
			StringBuilder command = new StringBuilder(Quote((string)input["executablePath"]));
			foreach (string arg in args)
				command.Append(" " + Quote(arg));
			ProcessStartInfo psi = new ProcessStartInfo("mono", command.ToString());
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			using (Process proc = Process.Start(psi))
			{
				proc.ErrorDataReceived += delegate { };
				proc.BeginErrorReadLine();
				proc.StandardOutput.ReadToEnd();
				if (!proc.WaitForExit(300000))
				{
					proc.Kill();
					throw new TimeoutException("the preview generator did not end");
				}
				if (proc.ExitCode != 0)
					throw new InvalidOperationException("the preview generator ended with " + proc.ExitCode + ": mono " + command);
			}
		}

		/// <summary>
		/// One argument for mono's command line; the application may have quoted a path already.
		/// </summary>
		private static string Quote(string arg)
		{
			if (arg == null)
				arg = "";
			if (arg.Length >= 2 && arg.StartsWith("\"") && arg.EndsWith("\""))
				arg = arg.Substring(1, arg.Length - 2);
			return "\"" + arg.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
		}

		/// <summary>
		/// Stores a document in the folder a repository URL names; a name in use gets a number.
		/// </summary>
		internal static string Store(string serviceID, string url, byte[] content, string name)
		{
			string folder = Repositories.PathOf(serviceID, url);
			if (folder == null || !Directory.Exists(folder))
				throw new DirectoryNotFoundException("no folder '" + url + "' in " + serviceID);
			name = DspState.FileName(name);
			string file = Path.Combine(folder, name);
			for (int i = 1; File.Exists(file); i++)
				file = Path.Combine(folder, Path.GetFileNameWithoutExtension(name) + "-" + i + Path.GetExtension(name));
			File.WriteAllBytes(file, content);
			DspState.Log("stored {0} in {1} '{2}'", Path.GetFileName(file), serviceID, url);
			return file;
		}

		/// <summary>
		/// Runs an orchestration job: its steps in order on the documents of its data.
		/// </summary>
		internal static void RunJob(XmlElement job)
		{
			XmlNamespaceManager ns = new XmlNamespaceManager(job.OwnerDocument.NameTable);
			ns.AddNamespace("orchestration", "http://www.obrefen.com/dsp/2002/orchestration");
			ns.AddNamespace("nsa", "http://www.obrefen.com/dsp/2004/nsaGateway");
			ns.AddNamespace("containers", "http://www.obrefen.com/dsp/2002/containers");
			ns.AddNamespace("repositories", "http://www.obrefen.com/dsp/2002/services/repositories");
			ns.AddNamespace("document", "http://www.obrefen.com/dsp/2002/document");
			ns.AddNamespace("ocr", "http://www.obrefen.com/dsp/2002/services/transformation/ocr");

			Hashtable contents = new Hashtable();
			Hashtable names = new Hashtable();
			foreach (XmlElement step in job.SelectNodes("orchestration:step/*", ns))
			{
				string service = step.GetAttribute("implementation");
				string docID = step.GetAttribute("document");
				XmlNode urlNode = step.SelectSingleNode("containers:invoke//repositories:url", ns);
				string url = (urlNode == null) ? null : urlNode.InnerText.Trim();
				switch (step.LocalName)
				{
					case "ProduceDocument":
						string produced;
						contents[docID] = Repositories.Fetch(service, url, out produced);
						names[docID] = produced;
						break;
					case "recognizeText":
						Load(job, ns, service, docID, contents, names);
						// no text recognition here: the scanned rendition goes on as it is
						DspState.Log("job {0}: text format '{1}' asked, rendition kept", job.GetAttribute("TaskId"),
							step.SelectSingleNode("ocr:textFormat", ns) == null ? "" : step.SelectSingleNode("ocr:textFormat", ns).InnerText);
						break;
					case "StoreDocument":
						Load(job, ns, service, docID, contents, names);
						XmlElement doc = (XmlElement)job.SelectSingleNode("orchestration:data/containers:documents/document:document[@id='" + docID + "']", ns);
						string baseName = (doc == null) ? "" : doc.GetAttribute("baseName");
						string name = (string)names[docID];
						Store(service, url, (byte[])contents[docID], baseName.Length > 0 ? baseName + Path.GetExtension(name) : name);
						break;
					case "PrintDocument":
						XmlElement log = (XmlElement)job.SelectSingleNode("orchestration:data/nsa:jobLog", ns);
						string device = (log != null && log.GetAttribute("deviceAddress").Length > 0) ? log.GetAttribute("deviceAddress") : job.GetAttribute("Device");
						string spooled = Path.Combine(DspState.Dir("spool", DspState.FileName(device)),
							DspState.FileName(job.GetAttribute("TaskId") + "-" + names[docID]));
						File.WriteAllBytes(spooled, (byte[])contents[docID]);
						DspState.Log("job {0}: {1} spooled for device {2}", job.GetAttribute("TaskId"), names[docID], device);
						break;
					default:
						throw new InvalidOperationException("unknown step " + step.Name);
				}
			}
		}

		/// <summary>
		/// Loads a document of the job's data from the source of its rendition.
		/// </summary>
		private static void Load(XmlElement job, XmlNamespaceManager ns, string service, string docID, Hashtable contents, Hashtable names)
		{
			if (contents.ContainsKey(docID))
				return;
			XmlElement rendition = (XmlElement)job.SelectSingleNode(
				"orchestration:data/containers:documents/document:document[@id='" + docID + "']/document:rendition", ns);
			if (rendition == null || rendition.GetAttribute("src").Length == 0)
				throw new InvalidOperationException("document '" + docID + "' has no rendition source");
			string name;
			contents[docID] = Repositories.Fetch(service, rendition.GetAttribute("src"), out name);
			names[docID] = name;
		}
	}
}
