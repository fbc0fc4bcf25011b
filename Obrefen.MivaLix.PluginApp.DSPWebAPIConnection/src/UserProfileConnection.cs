namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection
{
    using System;
    using System.IO;
    using System.Net;
    using System.Web.Services.Protocols;
    using System.Xml;

    using Obrefen.MivaLix.PluginApp.Common;
    using DataMgr = Obrefen.MivaLix.PluginApp.DataManager;

    using Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.UserProfStub;

    /// <summary>
    /// Client for the user profile web service; stores a user's credentials for a scan destination
    /// node on the workflow server.
    /// </summary>
    public class UserProfileConnection : DSPWebAPIConnection
    {
        /// <summary>
        /// Constructor providing credentials for building URL endpoint.
        /// </summary>
        public UserProfileConnection(ICredentials credentials)
            : base (credentials, new UserProfileManager(), SVC_URL_ENDPT)
        {
            // Keeps a typed reference to the same stub the base class holds in _stub, so changes
            // to _stub.Url (such as the switch to https) also apply to calls made through it.
            _userProfStub = (UserProfileManager)_stub;
            // Applies any saved https requirement before the first call, so a client that has
            // already switched once does not have to fail over again.
            this.SetupForSSL();
        }

        /// <summary>
        /// Set credentials directly.
        /// </summary>
        public void SetCredentials(
            SSServiceNodeAccessor accessor, string username, string password)
        {
            // Public entry point: starts with overwrite off and marks this as the first try, so
            // each retry path below can run at most once.
            this.SetCredentials(accessor, username, password, false, true);
        }

        /// <summary>
        /// Set credentials with options.
        /// </summary>
        /// <param name="firstTry"> true iff this is the first try. used for recursion logic. </param>
        private void SetCredentials(
            SSServiceNodeAccessor accessor,
            string username, string password,
            bool overwrite, bool firstTry)
        {
            // Tag used for every log entry and for the exceptions raised by this method.
            const string NODE = "UserProfileConnection.SetCredentials";
            try
            {
                Logger.LogInfo(NODE, "start SetCredentials for user '{0}'; node '{1}'; try #{2}",
                    username, accessor.ToXmlString(), firstTry ? "1" : "2");
                Logger.LogInfo(NODE, "Using url: '{0}'.", _stub.Url);

                CredentialInputData credInput = new CredentialInputData();
                // DocuShare nodes are stored under a generalized url, so one saved credential
                // covers every folder on that server.
                if ("DocuShare" ==
                    accessor.ServiceID)
                {
                    // strip off path component, we only need
                    // scheme and server to store for other services.
                    XmlElement nodeHandleEle =
                        this.GeneralizeServiceNodeXml(accessor.ServiceID, accessor.NodeHandleXml);

                    credInput.name = this.GrepUrlFromHandle(nodeHandleEle);
                    credInput.serviceNodeXml = nodeHandleEle.OuterXml;
                }
                else
                {
                    credInput.name = this.GrepUrlFromHandle(accessor.NodeHandleXml);
                    credInput.serviceNodeXml = accessor.NodeHandleXml.OuterXml;
                }
                // The password goes only into credInput; the log lines record the user name and
                // node, never the password.
                credInput.password = password;
                credInput.serviceID = accessor.ServiceID;
                credInput.username = username;

                #region call stub method
                _userProfStub.SaveCredentials(credInput, overwrite);
                #endregion
                Logger.LogInfo(NODE, "credential '{0}' successfully set for user '{1}'; node '{2}'",
                    credInput.name, username, credInput.serviceNodeXml);
            }
            catch (SoapException soapException)
            {
                // SoapException is thorwn when encounterring Web Service related problems.
                // for SecureConnectionRequiredError below, the https settings saved in
                // the registry have to be updated.

                if (firstTry
                    && soapException.Message != null
                    && soapException.Message.IndexOf("SecureConnectionRequiredError") >= 0)
                {
                    // Saves the https requirement in settings so that later connections start out
                    // on https.
                    new DataMgr.Settings().MivaLixSSLRequired = true;
                    // Rewrites the stub url to https before the retry; without this the second
                    // call would fail in the same way.
                    this.SetupForSSL();

                    Logger.LogWarning(NODE, "SetCredentials for user '{0}' failed on first try.  Try again using https", username);

                    // Retries once with firstTry false; a second secure-connection error then
                    // falls through to the later branches.
                    this.SetCredentials(accessor, username, password, overwrite, false);

                }
                else if (soapException.Message != null
                      && soapException.Message.IndexOf("is not consistent with argument \"overwrite = False\"") >= 0)
                {
                    Logger.LogWarning(NODE, "SetCredentials for user '{0}' failed due to overwrite flag.  Try again with overwrite=True", username);

                    // firstTry is passed on unchanged, so the https retry stays available. The
                    // retry passes overwrite true, so this branch does not repeat it unless the
                    // server returns the same message again.
                    this.SetCredentials(accessor, username, password, true, firstTry);
                }
                else if (   soapException.Message != null
                         && soapException.Message.IndexOf("CredentialsError: Validation failed.") >= 0)
                {
                    Logger.LogError(NODE, "credentials validation failed. SoapException: " + FixSoapMsgString(soapException));
                    // Failed validation is raised as its own exception type, separate from general
                    // service errors.
                    throw new BadCredentialsException(FixSoapMsgString(soapException));
                }
                else
                {
                    throw ProcessException(soapException, NODE);
                }
            }
            // CertificateNotTrustedException and AuthenticationException
            // are in-directly thrown from this web service during calling SaveCredentials.
            catch (WebException wEx)
            {
                // The status identifies a certificate trust failure.
                if (wEx.Status == WebExceptionStatus.TrustFailure)
                {
                    Logger.LogError(NODE, "Caught WebException for bad trust relationship: " + wEx);
                    throw new CertificateNotTrustedException(wEx.Message);
                }
                // else handle
                throw ProcessException(wEx, NODE);
            }
            catch (Exception ex)
            {
                throw ProcessException(ex, NODE);
            }
        }
        
        /// <summary>
        /// Set up service location aware object for SSL
        /// </summary>
        private void SetupForSSL()
        {
            // Reads the setting each time, so a value saved by another instance is picked up.
            bool sslRequired = new DataMgr.Settings().MivaLixSSLRequired;

            if (sslRequired && !_stub.Url.StartsWith("https"))
            {
                _stub.Url = "https" + _stub.Url.Substring(4);
            }
        }

        /// <summary>
        /// Overwrite "url" element value with part of it for Logon service.
        /// Path is stripped off in the url.  Only scheme and server are kept.
        /// </summary>
        public XmlElement GeneralizeServiceNodeXml(string serviceID, XmlElement serviceNodeHandleEle)
        {
            // Works on a clone and returns a new element; the element passed in is never changed.
            if (null == serviceNodeHandleEle)
            {
                return null;
            }

            XmlElement generalizedEle = (XmlElement)serviceNodeHandleEle.Clone();
            XmlNamespaceManager xmlnsManager = new XmlNamespaceManager((new XmlDocument()).NameTable);
            xmlnsManager.AddNamespace("dspdata", "http://www.obrefen.com/office/dsp/api-data");
            // The "//" expression searches the whole owning document for the first url node, not
            // only below this element.
            XmlNode urlNode = generalizedEle.SelectSingleNode("//dspdata:url", xmlnsManager);
            // If there is no url node, the url is treated as empty and the element is returned
            // otherwise unchanged.
            string origUrl = null == urlNode ? "" : urlNode.InnerText;

            switch (serviceID)
            {
                case "DocuShare":
                    // Auth logon token is at top level for DocuShare servers.
                    // Cut off addtional url segments below top level.
                    if (origUrl.ToLower().EndsWith(STR_DOCUSHARE_URL_END)
                        || origUrl.ToLower().EndsWith(STR_DOCUSHARE_URL_END_1SLASH))
                    {
                        // do nothing
                        // URL already is good enough for top-level auth logon
                    }
                    else if (-1 != origUrl.IndexOf(STR_DOCUSHARE_URL_END_2SLASHES))
                    {
                        // strip off trailing stuff after url end.  aka strip off extra parent folders
                        int iDsWebEnd = origUrl.IndexOf(STR_DOCUSHARE_URL_END_2SLASHES);
                        string genUrl = origUrl.Substring(0, iDsWebEnd + STR_DOCUSHARE_URL_END_2SLASHES.Length - 1);
                        origUrl = genUrl;
                        Logger.LogInfo("UserProfileConnection.GeneralizeServiceNodeXml",
                            "url '{0}' generalized to url '{1}' for node '{2}'",
                            origUrl, genUrl, serviceNodeHandleEle.OuterXml);
                    }
                    break;
                case "NetworkFolder":
                    {
                        // strip off file portion, not needed
                        string genUrl = Path.GetDirectoryName(origUrl);
                        origUrl = genUrl;
                        Logger.LogInfo("UserProfileConnection.GeneralizeServiceNodeXml",
                            "path '{0}' generalized to path '{1}' for node '{2}'",
                            origUrl, genUrl, serviceNodeHandleEle.OuterXml);
                    }
                    break;
                default:
                    // strip off path component, we only need scheme and server to store with password
                    int idxStart = origUrl.LastIndexOf("/");
                    if (-1 != idxStart && 0 != idxStart)
                    {
                        string partialUrl = origUrl.Substring(0, idxStart);
                        origUrl = partialUrl;
                        Logger.LogInfo("UserProfileConnection.GeneralizeServiceNodeXml",
                            "url '{0}' generalized to url '{1}' for node '{2}'",
                            origUrl, partialUrl, serviceNodeHandleEle.OuterXml);
                    }
                    break;
            }
            if (null != urlNode)
            {
                urlNode.InnerText = origUrl;
            }

            return generalizedEle;
        }

        /// <summary>
        /// Returns the text of the first url node, "" if there is none, or null if there is no
        /// element. The result is used as the credential name.
        /// </summary>
        private string GrepUrlFromHandle(XmlElement handleXml)
        {
            if (null == handleXml)
            {
                return null;
            }

            XmlNamespaceManager xmlnsManager = new XmlNamespaceManager((new XmlDocument()).NameTable);
            xmlnsManager.AddNamespace("dspdata", "http://www.obrefen.com/office/dsp/api-data");
            XmlNode urlNode = handleXml.SelectSingleNode("//dspdata:url", xmlnsManager);
            string origUrl = null == urlNode ? "" : urlNode.InnerText;

            return origUrl;
        }


        private const string MODULE_NAME = "UserProfileConnection";

        /// <summary>
        /// URL part for UserProfileManager Web Service.
        /// </summary>
        private const string SVC_URL_ENDPT = "WorkflowManagementWebServices/UserProfileManager.asmx";

        /// <summary>
        /// DocuShare server URL end part for building DocusShare auth service endpoint url. Used in GeneralizeServiceNodeXml.
        /// </summary>
        private const string STR_DOCUSHARE_URL_END = "dsweb";
        /// <summary>
        /// Variants of the DocuShare marker: the 1SLASH form counts as already top level, and the
        /// 2SLASHES form is where the url gets cut.
        /// </summary>
        private const string STR_DOCUSHARE_URL_END_1SLASH = "dsweb/";
        private const string STR_DOCUSHARE_URL_END_2SLASHES = "/dsweb/";
 

        /// <summary>
        /// Web service stub for this DSP component.
        /// </summary>
        private UserProfStub.UserProfileManager _userProfStub = null;
    }
}
