using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Web.Services;
using System.Web.Services.Protocols;

using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.DataManager;


namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection
{
    /// <summary>
    /// Base class for connections to the workflow management web services.
    /// </summary>
    public class DSPWebAPIConnection
    {
        /// <summary>
        /// Derived connections cast this to their own stub type. It holds the Url and credentials
        /// set in the constructor.
        /// </summary>
        internal SoapHttpClientProtocol _stub;

        /// <summary>
        /// class ctor - points the stub at the configured web services root and sets its credentials
        /// </summary>
        internal DSPWebAPIConnection(ICredentials credentials, SoapHttpClientProtocol stub, string WebAPIUrlEndpoint)
        {
            // The call fails early when MivaLixURL is unset, before any stub is touched. Empty
            // and null are treated the same.
            string mivalixUrl = new Settings().MivaLixURL;
            if (mivalixUrl == null || mivalixUrl.Length == 0)
                throw new DBConfigurationException("MivaLixURL");

            stub.Url = new Settings().WorkflowManagementWebServicesRootURL + "/" + WebAPIUrlEndpoint;
            // These credentials are sent on every call made through this stub.
            stub.Credentials = credentials;
            _stub = stub;
        }

        /// <summary>
        /// Collects the fault strings found in the detail of a SOAP exception.
        /// </summary>
        internal static string ParseSoapException(SoapException soapExc)
        {
            try
            {
                XmlDocument detailDoc = new XmlDocument();
                // The detail node belongs to another document, so it must be imported before XPath
                // can run on it.
                detailDoc.AppendChild(detailDoc.ImportNode(soapExc.Detail, true));
                XmlNamespaceManager nsMgr = new XmlNamespaceManager(detailDoc.NameTable);
                // The prefix is bound here so the XPath below matches Fault elements in the SOAP
                // envelope namespace, whatever prefix the service used.
                nsMgr.AddNamespace("soap-env", "http://schemas.xmlsoap.org/soap/envelope/");

                StringBuilder msg = new StringBuilder();
                // The search uses the descendant axis, so nested faults anywhere inside the detail
                // are also collected, one line each.
                XmlNodeList faultNodes = detailDoc.SelectNodes("//soap-env:Fault", nsMgr);
                // With no detail faults, the top-level message is returned as it stands, without
                // the brace replacement.
                if (faultNodes == null || faultNodes.Count == 0)
                    return soapExc.Message;

                foreach (XmlElement faultNode in faultNodes)
                {
                    // If a Fault has no faultstring, InnerText throws here. The catch below then
                    // returns the whole top-level message instead of any partial text.
                    XmlElement faultString = (XmlElement)faultNode.SelectSingleNode("faultstring");
                    msg.Append(faultString.InnerText + Environment.NewLine);
                }
                // Braces become brackets so that service text cannot be read as a placeholder by
                // the format-style logger calls.
                return msg.ToString().Replace("{", "[").Replace("}", "]");
            }
            catch (Exception)
            {
                // Any parse failure, including a null Detail, falls back to the exception message.
                return soapExc.Message.Replace("{", "[").Replace("}", "]");
            }
        }

        /// <summary>
        /// Logs the exception and converts it to the matching application exception.
        /// </summary>
        internal static Exception ProcessException(Exception exc, string logLabel)
        {
            // A null label is logged as empty.
            if (logLabel == null)
                logLabel = "";

            // The same ErrorRef goes into both the log entry and the returned exception, which
            // lets the two be matched.
            ErrorRef errRef = new ErrorRef();
            // The order of these checks matters. SoapException and WebException both derive from
            // SystemException, so testing SystemException first would hide them.
            if (exc is SoapException)
            {
                string msg = ParseSoapException((SoapException)exc);
                Logger.LogError(logLabel, errRef, msg);
                return new SSCommunicationException(msg, errRef);
            }
            if (exc is WebException)
            {
                Logger.LogError(logLabel, errRef, "SS web service call threw " + exc);
                return new SSCommunicationException(exc.Message, errRef);
            }
            // This covers every other framework exception.
            if (exc is SystemException)
            {
                Logger.LogError(logLabel, errRef, "Error: " + exc);
                return new ApplicationLogicException(exc.Message);
            }
            // Exceptions outside SystemException are reported as configuration errors.
            Logger.LogError(logLabel, errRef, "Error: " + exc);
            return new ConfigurationException(exc.Message);
        }

        /// <summary>
        /// Returns the SOAP exception message with braces replaced by brackets.
        /// </summary>
        internal static string FixSoapMsgString(SoapException soapExc)
        {
            // For null input this returns null rather than throwing.
            if (soapExc == null || soapExc.Message == null)
                return null;
            return soapExc.Message.Replace("{", "[").Replace("}", "]");
        }
    }

	/// <summary>
	/// This class defines constant values that are referenced by various Mivalix classes. 
	/// </summary>
	public struct CONSTANTS
	{
		public const string DocuShareServiceID = "DocuShare";
		public const string NetworkFolderServiceID = "NetworkFolder";
		public const string SharePointServiceID = "SharePoint";
		public const string SharePoint2K3ServiceID = "SharePoint2003";

        // Preview service
		public const string PreviewServiceID = "Preview";

		// Properties used by DSP and other components
		public const string ReposUrlRuntimePropID = "reposUrlProp"; // repository URL

		/// <summary>
		/// This must match the data namespace used in the stubs' XmlType attributes.
		/// </summary>
		public const string DspDataNamespaceUri = "http://www.obrefen.com/office/dsp/api-data";  // data object namespace

		// PrevGen executable path reference
        public const string PrevGenExecutablePathRef = "^^PREV_GEN_EXECUTABLE_PATH";

        // properties common to multiple services...
        public const string PreviewInboxPropID = "previewInboxProp";
        public const string PreviewSubfolderPropID = "previewSubfolderProp";
        public const string PreviewFirstPagePropID = "previewFirstPageProp";
        public const string PreviewLastPagePropID = "previewLastPageProp";       

        // values for parameters to the destream-validate action plugins
        public const string DocTitleReplaceString = "DOC_TITLE";

        /// <summary>
        /// The approved Store Workflows names list
        /// </summary>
        public static string[] AppWorkflowNames = new string[] 
        { WfMgrConnection.GetStoreWfName(CONSTANTS.PreviewServiceID)
        };
    }

    /// <summary>
    /// This class interacts with the registered service web API.
    /// </summary>
    public class RepositoryConnection : DSPWebAPIConnection
    {
        private const string MODULE_NAME = "RepositoryConnection";
        /// <summary>
        /// This is relative to the web services root and is joined with "/" by the base
        /// constructor.
        /// </summary>
        private const string SVC_URL_ENDPT = "WorkflowManagementWebServices/RegisteredServiceAPI.asmx";

        private RegServiceStub.RegisteredServiceAPI _svcAPI = null;

        /// <summary>
        /// class ctor
        /// </summary>
        /// <param name="credentials"></param>
        public RepositoryConnection(ICredentials credentials)
            : base(credentials, new RegServiceStub.RegisteredServiceAPI(), SVC_URL_ENDPT)
        { _svcAPI = (RegServiceStub.RegisteredServiceAPI)_stub; }


        /// <summary>
        /// provides a simple view of the service node hierarchy
        /// </summary>
        /// <param name="nodeToBrowse"></param>
        /// <param name="findCollections">true = return any subordinate nodes that reference
        /// hierarchic collections (e.g., folders or sites).</param>
        /// <param name="findLeaves">true = return any subordinate nodes that reference
        /// hierarchic leaf nodes (e.g., documents or files).</param>
        /// <returns></returns>
        public SSServiceNodeData[] ExpandServiceNode(SSServiceNodeAccessor nodeToBrowse,
            bool findCollections, bool findLeaves)
        {
            const string methodName = MODULE_NAME + "." + "ExpandServiceNode";
            // A null node is logged and returns null, not an empty array. Callers must check for
            // both.
            if (nodeToBrowse == null)
            {
                Logger.LogError(methodName, "method invoked with null nodeToBrowse argument");
                return null;
            }

            Logger.LogInfo(methodName, "expand node '{0}'; find collections = {1}; find leaves = {2}",
                nodeToBrowse.ToXmlString(), findCollections.ToString(), findLeaves.ToString());

            RegServiceStub.ServiceNodeExpansionFilter expFilter = new RegServiceStub.ServiceNodeExpansionFilter();

            // Each combination of flags maps to one list type. When both flags are false, the
            // service is never called.
            if (findCollections && findLeaves)
                expFilter.listType = RegServiceStub.ListType.DocumentsAndCollections;
            else if (findCollections)
                expFilter.listType = RegServiceStub.ListType.Collections;
            else if (findLeaves)
                expFilter.listType = RegServiceStub.ListType.Documents;
            else
            {
                Logger.LogWarning(methodName, "method invoked with !findcollections and !FindLeaves");
                // An empty array is returned here so that callers can iterate without a null
                // check.
                return new SSServiceNodeData[0];
            }

            // XmlSerializer leaves listType out of the request unless this flag is true.
            expFilter.listTypeSpecified = true;

            expFilter.nodeCount = -1;

            expFilter.startIx = 1;

            RegServiceStub.ServiceNode[] nodeList = null;
            try
            {
                nodeList = _svcAPI.ExpandServiceNode(
                    nodeToBrowse.ServiceID,
                    nodeToBrowse.NodeHandleXml,
                    expFilter);

                Logger.LogInfo(methodName, "node '{0}' expanded successfully; found {1} nodes.", nodeToBrowse.ToXmlString(),
                    (nodeList == null) ? "null" : nodeList.Length.ToString());
            }
            catch (System.Web.Services.Protocols.SoapException soapExc)
            {
                // The fault code is a qualified name, and its string form includes the namespace.
                // Matching on the end ignores that prefix.
                if (soapExc.Code.ToString().EndsWith("Client.CredentialsError"))
                {
                    Logger.LogError(methodName,
                        "SS threw missing credentials error: " + FixSoapMsgString(soapExc));
                    // An exception thrown inside this catch is not caught by the sibling catch
                    // below. It reaches the caller unconverted.
                    throw new MissingCredentialsException(FixSoapMsgString(soapExc));
                }
                else
                    throw ProcessException(soapExc, methodName);
            }
            catch (Exception exc)
            {
                // Every other failure, such as network or cast errors, is logged and converted.
                throw ProcessException(exc, methodName);
            }

            // A null list from the service is treated as having no child nodes.
            if (nodeList == null)
                return new SSServiceNodeData[0];

            // copy the web service nodes into local node data
            ArrayList localList = new ArrayList(nodeList.Length);
            // Nodes whose handle is a URL handle get the UrlNodeData subtype. The array is typed
            // on the base class, so both kinds fit in it.
            foreach (RegServiceStub.ServiceNode wsNode in nodeList)
              if(SSServiceNodeData.IsUrlHandle(wsNode.nodeHandleXml))
                 localList.Add(new UrlNodeData(wsNode));  
              else
                 localList.Add(new SSServiceNodeData(wsNode));

            return (SSServiceNodeData[])localList.ToArray(typeof(SSServiceNodeData));
        }
    }
}
