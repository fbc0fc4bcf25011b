using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security;
using System.Xml;

using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.DataManager;
using Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.OrchestrationStub;

namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection
{
	public class JobSubmitter
	{

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="userCredentials"> Credentials with which to submit jobs.  If null, the default
		/// credentials are used.</param>
		public JobSubmitter(ICredentials userCredentials)
		{
			// The URL is only validated here, never stored; a missing setting makes construction
			// fail early.
			string urlBase = (new Settings()).MivaLixURL;
			if (urlBase == null || urlBase.Equals(string.Empty))
			{
				throw new DBConfigurationException("MivaLixURL");
			}
			// With null credentials the field keeps its initializer, DefaultCredentials.
			if (userCredentials != null)
			{
				this._userCredentials = userCredentials;
			}

		}

		public void SubmitPrintJob(SSServiceNodeAccessor accessor, string devIP, string jobID, string docName)
		{
			string context = "JobSubmitter.SubmitPrintJob";
			// Load the job template from the embedded resources
			XmlDocument jobXml = new XmlDocument();
			try 
			{
				Logger.LogInfo(context, "start submit job '{0}'", jobID);

				Stream xmlSkel;
				// The skeleton is an embedded resource named after this type's namespace, so
				// moving or renaming the class changes the lookup name.
				string xmlResource = this.GetType().Namespace + ".JobSkeletons.RetrieveAndPrint.xml";
				xmlSkel = Assembly.GetExecutingAssembly().GetManifestResourceStream(xmlResource);
				jobXml.Load(xmlSkel);

				jobXml.DocumentElement.SetAttribute("TaskId", jobID);

				// Set owner to kerberos credentials user name
				if (this._userCredentials is NetworkCredential)
				{
					NetworkCredential netCred = (NetworkCredential)this._userCredentials;
					string ownerValue;

					ownerValue = netCred.Domain == null || netCred.Domain.Length == 0 
						? netCred.UserName
						: netCred.Domain + @"\" + netCred.UserName;
					jobXml.DocumentElement.SetAttribute("ActivationOwner", ownerValue);
				}

				// Set the device in nsa:jobLog element
				jobXml.DocumentElement.SetAttribute("Device", devIP);

				XmlNamespaceManager nsMgr = GetSSJobNsMgr(jobXml);

				// The selections in this method assume the skeleton holds each node; a missing
				// node leaves a null reference, and the resulting exception goes through
				// ProcessException.
				XmlElement jobLogElem = (XmlElement)jobXml.SelectSingleNode("//orchestration:data/nsa:jobLog", nsMgr);
				jobLogElem.SetAttribute("deviceAddress", devIP);

				// set the service-id of the intended service plugin
				XmlElement produceStep = (XmlElement)jobXml.SelectSingleNode("//orchestration:step/containers:ProduceDocument", nsMgr);
				produceStep.SetAttribute("implementation", accessor.ServiceID);

				// set the url for template location
				XmlElement tempLocElem = (XmlElement)jobXml.SelectSingleNode(
					"//orchestration:step/containers:ProduceDocument/containers:invoke/services:Template/repositories:Handle/repositories:url", nsMgr);
				XmlNamespaceManager urlNsMgr = new XmlNamespaceManager(new XmlDocument().NameTable);
				urlNsMgr.AddNamespace("dspdata","http://www.obrefen.com/office/dsp/api-data");
				// The template location is copied from the accessor's handle, so the handle must
				// contain a dspdata url element.
				string templateLocStr = ((XmlElement)accessor.NodeHandleXml.SelectSingleNode("//dspdata:url", urlNsMgr)).InnerText;
				tempLocElem.InnerText = templateLocStr;

				Logger.LogInfo(context, "job '{0}' xml is ready for submit to orchestrator", jobID);
			}
			catch (Exception e) 
			{
				throw DSPWebAPIConnection.ProcessException(e, context);
			}

			// XmlDocument.ToString gives the type name, not the job XML.
			Logger.LogInfo(context, "Print Job XML sent to SS: '{0}'", jobXml.ToString());

			// The submission sits outside the try because InvokeSSJob converts its own exceptions.
			this.InvokeSSJob(jobXml);
		}
		
		/// <param name="scannedDocUriString"> The URL of the document to store, which the caller expects the
		/// Orchestrator to have downloaded for local use.</param>
		/// <param name="accessor"></param>
		/// <param name="devIP">IP address of the device submitting this scan request.</param>
		/// <param name="jobID">unique ID of this scan request</param>
		/// <param name="ocrFmt">OCR format to apply to the stored document.</param>
		/// <param name="filenameToStore">name (less the file extension) to assign to the stored document.  If
		/// this is null or empty string, the last path segment of the scannedDocUriString will be used in its
		/// stead.</param>
		/// <param name="storeStepLabel">The result label that will be assigned to documents published to the connetcor.</param>
		public void SubmitStoreJob(string scannedDocUriString, SSServiceNodeAccessor accessor, 
			string devIP, string jobID, OcrFormat ocrFmt, string filenameToStore, string storeStepLabel)
		{
			string context = "JobSubmitter.SubmitStoreJob";

			// Load the job template from the embedded resources
			XmlDocument jobXml = new XmlDocument();
			try 
			{
				string msgTail = string.Format("start submit store job '{0}'; ocr format = '{1}'; filename to store = '{2}; store step label = '{3}'", jobID, ocrFmt.ToString(), filenameToStore, storeStepLabel);
				Logger.LogInfo(context, msgTail);

				Stream xmlSkel;
				// One skeleton exists per service ID, e.g. ID "X" loads
				// "...JobSkeletons.CuiInbox2X.xml"; an ID with no resource makes Load fail.
				string xmlResource = this.GetType().Namespace + ".JobSkeletons.CuiInbox2" + accessor.ServiceID + ".xml";
				xmlSkel = Assembly.GetExecutingAssembly().GetManifestResourceStream(xmlResource);
				jobXml.Load(xmlSkel);

				// Set the task id of the job
				jobXml.DocumentElement.SetAttribute("TaskId", jobID);

				// Set owner to kerberos credentials user name
				if (this._userCredentials is NetworkCredential)
				{
					NetworkCredential netCred = (NetworkCredential)this._userCredentials;
					string ownerValue;
					ownerValue = netCred.Domain == null || netCred.Domain.Length == 0 
						? netCred.UserName
						: netCred.Domain + @"\" + netCred.UserName;
					jobXml.DocumentElement.SetAttribute("ActivationOwner", ownerValue);
				}

				// Set the device in the nsa:jobLog element
				jobXml.DocumentElement.SetAttribute("Device", devIP);

				// Need this to nail down item location
				XmlNamespaceManager nsMgr = GetSSJobNsMgr(jobXml);

				// use body item for scanned document
				XmlElement scanDocBodyElem = (XmlElement)jobXml.SelectSingleNode(
					"//containers:documents/document:document/document:rendition[@id='ScannedRendition']", nsMgr);
				scanDocBodyElem.SetAttribute("src", scannedDocUriString);
	
				// Parsing comes after the src attribute is set, so a malformed URI throws with the
				// skeleton partly filled in; all of it is discarded with the exception.
				Uri scannedDocUri = new Uri(scannedDocUriString);

				XmlElement scannedDocElem = (XmlElement)jobXml.SelectSingleNode("//containers:documents/document:document[@id='ScannedDocument']", nsMgr);
				if (filenameToStore == null || filenameToStore.Length == 0) 
				{
					// With no name given, the last path segment without its extension is used,
					// e.g. ".../scan/abc.tif" gives "abc".
					filenameToStore =  Path.GetFileNameWithoutExtension(scannedDocUri.LocalPath);
				}
				// The name is escaped because it is spliced into raw inner XML; the baseName
				// attribute below is escaped by SetAttribute itself.
				scannedDocElem.InnerXml = scannedDocElem.InnerXml.Replace("DOC_TITLE", SecurityElement.Escape(filenameToStore));
				scannedDocElem.SetAttribute("baseName", filenameToStore);

				XmlElement storeStepEL = (XmlElement)jobXml.SelectSingleNode("//orchestration:step/containers:StoreDocument", nsMgr);
				storeStepEL.SetAttribute("groupName", storeStepLabel);

				// set the url for template location
				XmlElement tempLocElem = (XmlElement)jobXml.SelectSingleNode(
					"//orchestration:step/containers:StoreDocument/containers:invoke/services:Template/repositories:Handle/repositories:url", nsMgr);
				XmlNamespaceManager urlNsMgr = new XmlNamespaceManager(new XmlDocument().NameTable);
				urlNsMgr.AddNamespace("dspdata","http://www.obrefen.com/office/dsp/api-data");
				string templateLocStr = ((XmlElement)accessor.NodeHandleXml.SelectSingleNode("//dspdata:url", urlNsMgr)).InnerText;
				tempLocElem.InnerText = templateLocStr;

				string ocrFmtStr = OcrFormatUtil.Convert(ocrFmt);
				// An empty or null format string leaves the skeleton's OCR format unchanged, as
				// does a skeleton with no textFormat node.
				if (ocrFmtStr != null && ocrFmtStr.Length > 0)
				{
					XmlNode textFormatNode = jobXml.SelectSingleNode(
						"//ocr:recognizeText/ocr:textFormat", nsMgr);
					if (textFormatNode != null) 
					{
						textFormatNode.InnerText = ocrFmtStr;
					}
				}

				Logger.LogInfo(context, "job '{0}' xml is ready to store", jobID);

			}
			catch (Exception e) 
			{
				throw DSPWebAPIConnection.ProcessException(e, context);
			}
			
			this.InvokeSSJob(jobXml);
		}

		#region private utility members

		/// <summary>
		/// Default credentials apply until the constructor receives non-null credentials.
		/// </summary>
		private ICredentials _userCredentials = CredentialCache.DefaultCredentials;

		private void InvokeSSJob(XmlDocument jobXml)
		{
			try 
			{
				ObrefenJobOrchestrationService orchSvc = new ObrefenJobOrchestrationService();
				orchSvc.Credentials = this._userCredentials;
				// The orchestration URL is read from settings on every submission, so
				// configuration changes take effect without a new JobSubmitter.
				orchSvc.Url = (new Settings()).OrchestrationURL;
				orchSvc.ProcessJob(jobXml);
			}
			catch (Exception se) 
			{
				throw DSPWebAPIConnection.ProcessException(se, "JobSubmitter.InvokeSSJob");
			}
		}

		private XmlNamespaceManager GetSSJobNsMgr(XmlDocument jobXml)
		{
			// "orch" and "orchestration" map to the same URI, so either prefix matches the same
			// nodes in queries.
			XmlNamespaceManager nsMgr = new XmlNamespaceManager(jobXml.NameTable);
			nsMgr.AddNamespace("orch","http://www.obrefen.com/dsp/2002/orchestration");
			nsMgr.AddNamespace("nsa","http://www.obrefen.com/dsp/2004/nsaGateway");
			nsMgr.AddNamespace("orchestration","http://www.obrefen.com/dsp/2002/orchestration");
			nsMgr.AddNamespace("containers","http://www.obrefen.com/dsp/2002/containers");
			nsMgr.AddNamespace("services","http://www.obrefen.com/dsp/2002/services");
			nsMgr.AddNamespace("repositories","http://www.obrefen.com/dsp/2002/services/repositories");
			nsMgr.AddNamespace("document","http://www.obrefen.com/dsp/2002/document");
			nsMgr.AddNamespace("rendition-info","http://www.obrefen.com/dsp/2002/gemini/rendition-info");
			nsMgr.AddNamespace("ocr","http://www.obrefen.com/dsp/2002/services/transformation/ocr");
			return nsMgr;
		}

		// end of 'private utility members'
		#endregion

	}
}
