using System;
using System.Net;
using System.IO;
using System.Xml;
using System.Web;
using System.Text;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Resources;
using System.Collections.Specialized;

using PubMgrStub = Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.PubMgrStub;
using WfMgrStub = Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.WfMgrStub;
using PluginAppResources = Obrefen.MivaLix.PluginApp.PluginAppResources;
using DataManager = Obrefen.MivaLix.PluginApp.DataManager;
using CommonServices = Obrefen.MivaLix.PluginApp.Common;
using Logger = Obrefen.MivaLix.PluginApp.Common.Logger;

namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection
{
	/// <summary>
	/// Wraps the workflow manager and publication manager web services. GetWorkflowData,
	/// CreateWorkflow and CreatePub fill the cached workflow ID, publication ID and device, and
	/// GetNsaTemplate needs all three set.
	/// </summary>
	public class WfMgrConnection: DSPWebAPIConnection
	{
		private const string MODULE_NAME = "WfMgrConnection";
		private const string WFMGR_SVC_URL_ENDPT = "WorkflowManagementWebServices/WorkflowManager.asmx";
		private const string PUBMGR_SVC_URL_ENDPT = "WorkflowManagementWebServices/PublicationManager.asmx";
		private WfMgrStub.WorkflowManager _wfMgr = null;
		private PubMgrStub.PublicationManager _pubMgr = null;
    private Guid _context_wfID = Guid.Empty;
    private string _context_pubId = null;
    private PubMgrStub.DeviceIdentifier _context_device = null;
    /// <summary>
    /// Captures the whole quoted dummy description token (group 1), its resource key (group 2) and
    /// the version after the whitespace (group 3). The key group stops at the first whitespace.
    /// </summary>
    private static Regex
      S_WFDescExpr   = new Regex("\"(\\^\\^WF_DESCRIPTION_RES=([^\\s]+))\\s+([\\d.]+)\"");
    /// <summary>
    /// Matches the trailing run of digits and dots, so a description ending "Store 2.1.0" gives
    /// "2.1.0". A description that ends in anything else gives an empty string.
    /// </summary>
    private static Regex S_WFVersionExpr = new Regex(@"([\d.]+)$");
    public WfMgrConnection(ICredentials credentials) : base(credentials, new WfMgrStub.WorkflowManager(), WFMGR_SVC_URL_ENDPT)
    {
      // The base constructor builds the stub and sets it up from the credentials and endpoint, so
      // the cast only recovers the typed workflow manager.
      _wfMgr = (WfMgrStub.WorkflowManager)_stub;
 			// A second base instance is built only to get a publication manager stub set up the
 			// same way. Only its stub is kept.
 			DSPWebAPIConnection dummyDSPWebAPIConn = 
				new DSPWebAPIConnection(credentials, new PubMgrStub.PublicationManager(),
					PUBMGR_SVC_URL_ENDPT);
			_pubMgr = (PubMgrStub.PublicationManager)dummyDSPWebAPIConn._stub;
		}
    #region Misc. Public utility methods

    /// <summary>
    /// Compare the embedded workflow version to the SS workflow version.
    /// </summary>
    /// <param name="wfName">the workflow name to compare</param>
    /// <returns>-1 if the SS version is greater (OK to replace)
    ///			 0 if the SS version is equal to embedded (no need to replace)
    ///		     1 if the SS version is less than embedded (need to replace)
    ///			-2 for any error condition (Consider deleting?)</returns>
    public int CompareSSWorkflowVersion(string wfName)
    {
      // Get SS workflow version.
      string ssVersion = GetSSWorkflowVersion(wfName);

      // Get embedded workflow version.
      string embeddedVersion = GetEmbeddedWorkflowVersion(wfName);

      // Convert SS version to version object
      try
      {
        // A null or empty version string makes the Version constructor throw, so a missing
        // workflow on either side ends in -2.
        Version ver1 = new Version(embeddedVersion);
        Version ver2 = new Version(ssVersion);

        // Comparing embedded to server gives 1 when the embedded copy is newer. For example,
        // embedded "2.1" against server "2.0" returns 1.
        return ver1.CompareTo(ver2);
      }
      catch (Exception ex)
      {
        Logger.LogWarning("WfMgrConnection.CompareSSWorkflowVersion",
                          "Caught {0}. Returning -2", ex.Message);
        return -2;
      }
    }
    /// <summary>
    /// Gets the version of the supplied SS workflow.
    /// </summary>
    /// <param name="wfName">The SS workflow.</param>
    /// <returns>The current version as a string or null for non-existant/unparsable versions.</returns>
    private string GetSSWorkflowVersion(string wfName)
    {
      // Get SS workflow version.
      WfMgrStub.WorkflowData objWFData = GetWorkflowData(wfName);

      // Determine the appropriate version
      if (objWFData == null || objWFData.workflowDescription == null ||
          objWFData.workflowDescription.Length == 0 )
      {
        Logger.LogWarning("WfMgrConnection.GetWorkflowVersion",
                          "Failed to find workflow {0} or else it has no description.  Returning version 0.0",
                          wfName);
        // Returns null even though the log text says 0.0. The caller's Version parse then fails
        // and the comparison returns -2.
        return null;
      }

      return ParseWorkflowVersion(objWFData.workflowDescription);
    }
    /// <summary>
    /// Gets the version of the supplied workflow from its embedded XML.
    /// </summary>
    /// <param name="wfName">The workflow to load as an embedded resource file.</param>
    /// <returns>The version as a string or null for any error including an unparsable version number.</returns>
    private string GetEmbeddedWorkflowVersion(string wfName)
    {
      try 
      {
        // Passing null substitutes loads the workflow without placeholder replacement, which is
        // enough to read its version.
        WfMgrStub.Workflow wf = GetEmbeddedWorkflow(wfName, null);
        if (wf == null || wf.workflowMetadata == null)
          return null;

        return ParseWorkflowVersion(wf.workflowMetadata.description);
      }
      catch (Exception ex)
      {
        Logger.LogError("WfMgrConnection.GetEmbeddedWorkflowVersion",
                        "Unable to get embedded workflow {0}.  Caught: {1}",
                        wfName, ex.Message);
        return null;
      }
    }
    /// <summary>
    /// Parses the version from the supplied workflow description string.
    /// </summary>
    /// <param name="wfDescription"></param>
    /// <returns>The version or "0.0" on error.</returns>
    private string ParseWorkflowVersion(string wfDescription)
    {
      try
      {
        Match match = S_WFVersionExpr.Match(wfDescription);
        // With no match, group 1 is an empty string rather than null. That empty value then fails
        // Version parsing in the comparison.
        return match.Groups[1].Value;
      }
      catch (Exception e)
      {
        Logger.LogWarning("WfMgrConnection.GetWorkflowVersion",
          "Caught exception {0} for workflow {1}", e.Message);
        // Only a null description throws here. The logging call has two placeholders but a single
        // argument.
        return "0.0";
      }
    }
    /// <summary>
    /// Create a MivaLix publication of the Store workflow from the specified ServiceAccessor instance.
    /// </summary>
    /// <param name="jobID">Required by MivaLix for all publications and MPS jobs.</param>
    /// <param name="mfdData">Information about the MFD requesting the publication and job</param>
    /// <param name="ssAccessor">The destination service accessor.</param>
    /// <returns>the MivaLix generated unique publication ID.</returns>
    /// <exception cref="ConfigurationException">if the workflow stored in MivaLix is out of date or missing.</exception>
    public string CreateScan2StorePub(string jobID, CommonServices.MFDData mfdData,
                                     CommonServices.SSServiceAccessor ssAccessor)
    {
			// An unknown service ID gives "", and the lookup in CreatePub then fails with
			// ConfigurationException.
			string wfName = GetStoreWfName(ssAccessor.ServiceID);

			PubMgrStub.TemplatePublicationOptions opts = new PubMgrStub.TemplatePublicationOptions();
			opts.expirationPeriod = PubMgrStub.ExpirationPeriod.OneDay;
			opts.isOneTimeUse = true;
			// This element is null when the accessor carries no repository URL, and the array is
			// still sent with that null in it.
			opts.propertyUpdate = new PubMgrStub.Property[] { CreateReposUrlPropUpdate(ssAccessor) };

      return CreatePub(jobID, mfdData, wfName, opts);
    }
    /// <summary>
    /// Create a MivaLix publication of the "Preview" workflow (a.k.a. __PI2PREV).
    /// </summary>
    /// <param name="jobID">Required by MivaLix for all publications and MPS jobs.</param>
    /// <param name="mfdData">Information about the MFD requesting the publication and job</param>
    /// <returns>the MivaLix generated unique publication ID.</returns>
    /// <exception cref="ConfigurationException">if the workflow stored in MivaLix is out of date or missing.</exception>
    public string CreateScan2PreviewPub(string jobID, CommonServices.MFDData mfdData, bool colorMode)
    {
      // Always resolves to "__PI2PREV".
      string wfName = GetStoreWfName("Preview");
      
      PubMgrStub.TemplatePublicationOptions opts = new PubMgrStub.TemplatePublicationOptions();
      opts.expirationPeriod = PubMgrStub.ExpirationPeriod.OneDay;
      opts.isOneTimeUse = true;

      // Build up the property list
      opts.propertyUpdate = new PubMgrStub.Property[4];

      // Set the preview inbox path.    
      opts.propertyUpdate[0] = CreateProp("previewInboxProp",
                                      new DataManager.Settings().PreviewInboxPath);

      // If the path contains a space, then quote it.
      if ( ((string)opts.propertyUpdate[0].value).IndexOf(" ") >= 0 )
      {
        // Quoting is applied after CreateProp, so the stored property value itself carries the
        // quotes.
        opts.propertyUpdate[0].value = "\"" + (string)opts.propertyUpdate[0].value + "\"";
      }
      
      // Set the preview subfolder name to the job id.  This should be unique.
      opts.propertyUpdate[1] = CreateProp("previewSubfolderProp", jobID); 
      
      // Set the preview first page to 1 since we will only ever support preview multi-page tiffs,
      // not individual pages of a multi-page tiff.
      opts.propertyUpdate[2] = CreateProp("previewFirstPageProp", "1"); 

      // Set the number of pages in the preview aperature.
      int numPages = new DataManager.Settings().NumPreviewPages;

      // Set the last page in the last preview page.  
      opts.propertyUpdate[3] = CreateProp("previewLastPageProp", numPages.ToString());  

      // Set up color mode
      if( colorMode )
      {
        // Scan settings are only sent for color. Otherwise opts.scanSettings stays null, and the
        // workflow's own scan settings are the only ones given.
        opts.scanSettings = new PubMgrStub.ScanInputOptions();

        opts.scanSettings.outputcolor = PubMgrStub.OutputColor.FULLCOLOR;
        opts.scanSettings.originaltype = PubMgrStub.OriginalType.TEXT;
        opts.scanSettings.resolution = PubMgrStub.Resolution.RES_300X300;
        Logger.LogInfo("CreatScan2PreviewPub", "Set outputcolor to fullcolor, text");
      }

      return CreatePub(jobID, mfdData, wfName, opts);
    }
    /// <summary>
    /// Create a MivaLix publication of the specified workflow.
    /// </summary>
    /// <param name="jobID">Required by MivaLix for all publications and MPS jobs.</param>
    /// <param name="mfdData">Information about the MFD requesting the publication and job</param>
    /// <param name="wfName">the workflow to publish.</param>
    /// <returns>the MivaLix generated unique publication ID.</returns>
    /// <exception cref="ConfigurationException">if the workflow stored in MivaLix is out of date or missing.</exception>
    public string CreatePub(string jobID, CommonServices.MFDData mfdData, string wfName, PubMgrStub.TemplatePublicationOptions opts)
    {
      string fcnName = "WfMgrConnection.CreatePub";

      try
      {
        Logger.LogInfo(fcnName, "starting CreatePub for job {0}; workflow '{1}'; device '{2}'",
          jobID, wfName, mfdData.ToString());
        
        // Cleared first so that a failed publish leaves no stale device. The publication ID and
        // workflow ID are not cleared here.
        _context_device = null;

        // Initialize device identifier struct
        PubMgrStub.DeviceIdentifier deviceID = new PubMgrStub.DeviceIdentifier();
        deviceID.DNSname = mfdData.DeviceName;
        deviceID.IPaddress = mfdData.DeviceAddress;

        // Just to be sure MivaLix has a version which username/pwd will work with.
        if( GetWorkflowData(wfName) == null )
        {
          string msg = String.Format("MivaLix server is missing Workflow '{0}'", wfName);
          Logger.LogError(fcnName, msg);
          throw new CommonServices.ConfigurationException(msg);
        }
        
        // The name to be publish is derived from the jobid and the workflow name.
        string pubName = CreatePubName(jobID, wfName);

        // Create and return the pub.
        _context_pubId = _pubMgr.PublishNsaTemplateByWFName(wfName, pubName, new PubMgrStub.DeviceIdentifier[]{deviceID}, opts);
        // Set only after PublishNsaTemplateByWFName succeeds. The method returns the name it
        // built, not the publication ID the server returned.
        _context_device = deviceID;
        
        Logger.LogInfo(fcnName, "publication successful.");

        return pubName;
      }
      catch ( Exception e )
      {
        throw ProcessException(e, fcnName);
      }
    }
    /// <summary>
    /// Get the nsa template for this job from SS.
    /// </summary>
    /// <returns></returns>
    public string GetNsaTemplate()
    {
      string fcnName = "WfMgrConnection.GetNsaTemplate";
      
      // Needs a prior successful CreatePub in this instance, which also caches the workflow ID
      // through GetWorkflowData.
      if ( _context_wfID.Equals(Guid.Empty) || _context_pubId == null || _context_device == null)
      {
        string msg = "GetNsaTemplate called with no Workflow and/or publication and/or device set on the WfMgrConenction object";
        Logger.LogWarning(fcnName, msg);
        throw new CommonServices.ApplicationLogicException(msg);
      }

      Logger.LogInfo(fcnName, "Get template for workflow '{0}', publication '{1}', device '{2}'",
        _context_wfID.ToString(), _context_pubId, DeviceIdToString(_context_device));

      try
      {
        byte[] nsaTplByteArray = _pubMgr.GetNsaTemplate(_context_wfID, _context_pubId, _context_device);
        if ( nsaTplByteArray == null )
        {
          Logger.LogError(fcnName, "GetNsaTemplate call on MivaLix returned null. ");
          return null;
        }

        // ASCII decoding turns any byte above 127 into '?'.
        string nsaTemplate = Encoding.ASCII.GetString(nsaTplByteArray);
        Logger.LogInfo(fcnName, "Get template succeeded for workflow '{0}', publication '{1}', device '{2}'",
           _context_wfID.ToString(), _context_pubId, DeviceIdToString(_context_device)); 

        return nsaTemplate;
      }
      catch ( Exception e )
      {
        throw ProcessException(e, fcnName);
      }
    }
#endregion Misc. Public utility methods

#region WfMgr calls

    /// <summary>
    /// Gets the workflow data structure for the specified workflow.
    /// </summary>
    ///
    /// <param name="wfName">The (unique) name of the desired workflow.</param>
    /// <returns>The workflow descriptor or null if it is not installed in MivaLix.</returns>
    internal WfMgrStub.WorkflowData GetWorkflowData(string wfName)
    {
      WfMgrStub.WorkflowData[] wfArray = null;
      try
      {
        // Any fault, including a network or credential failure, is logged and treated as "not
        // installed".
        wfArray = _wfMgr.ListWorkflows();
      }
      catch (Exception ex)
      {
        Logger.LogWarning("WfMgrconnection.GetWorkflowData",
                          "ListWorkflows call in SS API threw '{0}'.  Returning null.", ex.Message);
        wfArray = null;
      }

      // If found, cache the ID and return the data.
      if (wfArray != null)
      {
        foreach( WfMgrStub.WorkflowData wf in wfArray )
        {
          // Uses an exact, case-sensitive name match, and the first match wins. A workflow with a
          // null name throws out of the loop.
          if( wf.workflowName.Equals(wfName) )
          {
            _context_wfID = wf.workflowID;			// Cache the wfID...
            return wf;							// and return the WorkflowData
          }
        }
      }

      return null;
    }

		/// <summary>
		/// Get a Workflow ID given the Workflow name. This allows callers to
		/// determine if MivaLix has a workflow installed or not. 
		/// </summary>
		/// <param name="wfName">The name of the Workflow</param>
		/// <returns>The Guid of the installed Workflow, Guid.Empty if it is not found</returns>
    public Guid GetWorkflowID(string wfName)
		{
			try
			{
				return _wfMgr.GetWorkflowID(wfName);
			}
			catch(Exception ex)
			{
				Logger.LogWarning("WfMgrConnection.GetWorkflowID", "get ID for workflow '{0}' caught: {1}.  Returning Guid.Empty",
					wfName, ex.Message);
				return Guid.Empty;
			}
		}
    /// <summary>
    /// A common function that actually does the work of calling the Workflow Manager
    /// web service to create the desired workflow.
    /// </summary>
    /// <param name="wfName"></param>
    /// <param name="substitutes">set of strings to replace in the wf xml.</param>
    /// <exception cref="DocRepository::Exception">passthru of wire/server exception when SS Exc is not availible.</exception>
    public void CreateWorkflow(string wfName, NameValueCollection substitutes)
    {
      string fcnRef = "WfMgrConnection.CreateWorkflow";
      try
      {
        Logger.LogInfo(fcnRef, "start Create workflow '{0}'", wfName);

        WfMgrStub.Workflow wf = GetEmbeddedWorkflow(wfName, substitutes);

        _wfMgr.SaveWorkflow(wf);
        // Uses the ID inside the embedded XML, not an ID returned by the server.
        _context_wfID = GrepWfID(wf);
        Logger.LogInfo(fcnRef, "workflow '{0}' created successfully.", wfName);
      }
      catch ( Exception ex )
      {
        throw ProcessException(ex, fcnRef);
      }
    }

    private WfMgrStub.Workflow GetEmbeddedWorkflow(string wfName, NameValueCollection substitutes)
    {
      // Read the XML from the embedded resource file.
      string fcnRef = "WfMgrConnection.GetEmbeddedWorkflow";
      Logger.LogInfo(fcnRef, "start for workflow '{0}'", wfName);
      // The resource name is built as "<namespace>.Workflows.WF<name>.xml". A missing resource
      // gives a null stream, and Load then throws.
      Stream wfStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(
        GetType().Namespace + ".Workflows.WF" + wfName + ".xml");
      XmlDocument wfDoc = new XmlDocument();
      wfDoc.Load(wfStream);
      string wfXml = wfDoc.OuterXml;

      // Replace the WF description with whatever the local resource file says is the best
      // wf description.
      // The workflow XML carries a dummy description holding the resource key of the
      // workflow description; replace that dummy with its translated version from this running
      // installation.
      // The translation should be in the "current" locale file.
      try
      {
        ResourceManager rm = PluginAppResources.ClassFactory.CreateResourceManager();
        // With no match, the groups are empty and GetString("") is not attempted in a meaningful
        // way. A missing key makes Replace throw, and this block logs the failure and goes on with
        // the XML unchanged.
        Match match = S_WFDescExpr.Match(wfXml);
        string wfDesc = match.Groups[2].Value;
        string msgBody = rm.GetString(wfDesc);
        // Replaces group 1, the text inside the quotes, so the surrounding quotes stay and the
        // version after it is kept.
        wfXml = wfXml.Replace(match.Groups[1].Value, msgBody);
      }
      catch ( Exception ex )
      {
        Logger.LogError("WfMgrConnection.CreateWorkflow",
          "Failed to find a workflow description resource string in the Workflow XML for WF \"{0}\". Ignoring. Exception: {1}",
          wfName, ex.Message);
      }

      if ( substitutes != null )
      {
        // Replacements are plain text over the whole XML in key order. A later key can therefore
        // match text that an earlier substitution inserted.
        foreach ( string key in substitutes.Keys )
        {
          wfXml = wfXml.Replace(key, substitutes[key]);
        }
      }

      // Deserialize the raw XML to u Workflow object.
      wfDoc = new XmlDocument();
      wfDoc.LoadXml(wfXml);
      return (WfMgrStub.Workflow)WorkflowXmlUtil.Deserialize(wfDoc.DocumentElement, typeof(WfMgrStub.Workflow), WorkflowXmlUtil.WorkflowTypes); 
    }
#endregion WfMgr calls


#region private methods
    /// <summary>
    /// Clears all three cached values that GetNsaTemplate checks.
    /// </summary>
    private void ResetContext()
    {
      _context_pubId = null;
      _context_wfID = Guid.Empty;
      _context_device = null;
    }
    private PubMgrStub.Property CreateReposUrlPropUpdate(CommonServices.SSServiceAccessor ssAccessor)
		{
			string reposUrl = GrepUrl(ssAccessor);
			if ( reposUrl == null )
			{
				Logger.LogWarning(MODULE_NAME, "CreateReposUrlPropUpdate returning null; unable to find a url in the current location");
				return null;
			}
			return CreateProp("reposUrlProp", reposUrl);
		}
		private PubMgrStub.Property CreateProp(string propID, string propValue)
		{
			PubMgrStub.Property prop = new PubMgrStub.Property();
			prop.id = propID;

			// Every property is sent as read-only so it cannot be changed at the device.
			prop.presentation = new PubMgrStub.FFSSPropertyPresentation();
			((PubMgrStub.FFSSPropertyPresentation)prop.presentation).isEditable = false;

			prop.value = propValue;

			return prop;
		}
    /// <summary>
    /// Converts the supplied DeviceIdentifier to a string.
    /// Only used for logging purposes.
    /// </summary>
    /// <param name="devID"></param>
    /// <returns></returns>
    private string DeviceIdToString(PubMgrStub.DeviceIdentifier devID)
    {
      if ( devID == null )
        return "";

      if ( devID.DNSname != null && devID.DNSname.Length > 0 )
        return devID.DNSname;

      return devID.IPaddress;
    }
#endregion private methods

#region static methods
    /// <summary>
    /// Test the supplied username/password/domain combo against the DSP WebAPI web service.
    /// </summary>
    /// <param name="username"></param>
    /// <param name="password"></param>
    /// <param name="domain"></param>
    /// <exception cref="BadCredentialsException">if SS is OK, but the username/pwd is not right.</exception>
    /// <exception cref="BadServerURLException">if SS seems not there, or the URL is busted.</exception>
    public static void VerifyCredentials(string username, string password, string domain)
    {
      // A domain is optional, but username and password are required. The password itself is never
      // logged, only "empty" or "set".
      if ( username == null || username.Length == 0 ||
           password == null || password.Length == 0 )
      {
        Logger.LogError("WfMgrConnection.VerifyCredentials",
                        "VerifyCredentials called with empty username ({0}) and/or password ({1}).",
                        username, (password == null || password.Length == 0 ? "empty" : "set"));
        throw new CommonServices.ApplicationLogicException("Empty credentials info.");
      }

      NetworkCredential cred =
         (domain == null || domain.Length == 0 ?
           new NetworkCredential(username, password) :
           new NetworkCredential(username, password, domain));

      VerifyCredentials(cred);
    }
    /// <summary>
    /// The real workhorse implementation of credential test.
    /// </summary>
    /// <param name="credentials"></param>
    private static void VerifyCredentials(ICredentials credentials)
    {
      string fcnName = "WfMgrConnection.VerifyCredentials";

      if ( credentials == null )
      {
        Logger.LogError(fcnName,
                        "VerifyCredentials called with empty credentials argument.");
        throw new CommonServices.ApplicationLogicException("Empty credentials info.");
      }

      try
      {
        WfMgrStub.WorkflowManager wfMgr = new WfMgrStub.WorkflowManager();

        // Only checks that MivaLixURL is configured. The URL actually used comes from the root
        // URL read on the next call.
        string dspssURL = new DataManager.Settings().MivaLixURL;
        if ( dspssURL == null || dspssURL.Length == 0 )
        {
          throw new CommonServices.DBConfigurationException("MivaLixURL");
        }

        dspssURL = new DataManager.Settings().WorkflowManagementWebServicesRootURL;
        // Appends the endpoint with exactly one slash between the root and the path.
        if ( dspssURL.EndsWith("/") )
          dspssURL += WFMGR_SVC_URL_ENDPT;
        else
          dspssURL += "/" + "WorkflowManagementWebServices/WorkflowManager.asmx";

        wfMgr.Url = dspssURL;

        wfMgr.Credentials = credentials;

        Logger.LogInfo(fcnName, "Testing WebAPI connection \"{0}\" for user \"{1}\".",
          wfMgr.Url, (credentials is NetworkCredential ? ((NetworkCredential)credentials).UserName : "(unknown user)"));

        // This call is made only to check that the request authenticates. Its result is not used.
        wfMgr.GetSoapHeader();

        Logger.LogInfo(fcnName, "Test succeeded for WebAPI connection \"{0}\" for user \"{1}\".",
          wfMgr.Url, (credentials is NetworkCredential ? ((NetworkCredential)credentials).UserName : "(unknown user)"));
      }
      catch ( WebException we )
      {
        if ( we.Response is HttpWebResponse )
        {
          // Tests the HTTP status of the response. A 401 means bad credentials, a 404 means a bad
          // server URL, and anything else is logged and rethrown.
          if ( ((HttpWebResponse)we.Response).StatusCode == HttpStatusCode.Unauthorized )
          {
            throw new CommonServices.BadCredentialsException(we.Message);
          }

          if ( ((HttpWebResponse)we.Response).StatusCode == HttpStatusCode.NotFound )
          {
            throw new CommonServices.BadServerUrlException(we.Message);
          }
        }
        Logger.LogError(fcnName, "Caught WebException of unknown cause: {0}", we.Message);
        throw we;
      }
      catch ( Exception e )
      {
        throw ProcessException(e, fcnName);
      }
    }
    
		/// <summary>
		/// Get the Store workflow name for the supplied destination servicd id.
		/// </summary>
		/// <param name="svcID"></param>
		/// <returns>The workflow name</returns>
		internal static string GetStoreWfName(string svcID)
		{
			switch ( svcID )
			{
				case "DocuShare":
					return "__PI2DS";
        case "NetworkFolder":
          return "__PI2NWF";
				case "SharePoint":
					return "__PI2SP";
				case "SharePoint2003":
					return "__PI2SP2K3";
				case "Preview":
					return "__PI2PREV";

				default:
					Logger.LogError("WfMgrConnection.GetStoreWfName",
							      "Unknown Service ID: " + svcID);
					return "";
			}
		}
		/// <summary>
		/// Creates the publication name from the jobID and workflow name.
		/// </summary>
		/// <param name="jobID"></param>
		/// <param name="wfName"></param>
		/// <returns></returns>
		private static string CreatePubName(string jobID, string wfName)
		{
			// Takes the first 8 characters of the job ID and drops the 4-character "__PI" prefix.
			// For example, job "1a2b3c4d-..." with "__PI2DS" gives "1a2b3c4d2DS".
			return jobID.Substring(0, 8) +
				wfName.Substring(4); // Skip the leading "__PI"
		}
    /// <summary>
    /// Gets the workflow ID from the supplied Workflow object.
    /// </summary>
    /// <param name="wfObj">The workflow obj whose ID is to be retrieved</param>
    /// <returns>The workflow ID</returns>
    private static Guid GrepWfID(WfMgrStub.Workflow wfObj)
    {
      if ( wfObj == null || wfObj.workflowMetadata == null  )
        return Guid.Empty;

      return wfObj.workflowMetadata.workflowID;
    }
		/// <summary>
		/// Gets the resource URL from the node handle XML of the supplied accessor.
		/// </summary>
		/// <param name="ssAccessor">expects a node accessor whose handle is the XML element:<br/>
		///		  &lt;U_I2DNodeHandle&gt;<br/>
		///		  &lt;url xmlns="http://www.obrefen.com/office/dsp/api-data"&gt;<br/>
		///				url string <br/>
		///		  &lt;/url&gt;<br/>
		///		  &lt;/U_I2DNodeHandle&gt;</param>
		/// <returns>The url</returns>
		private static string GrepUrl(CommonServices.SSServiceAccessor ssAccessor)
		{
			if ( !(ssAccessor is CommonServices.SSServiceNodeAccessor) )
			{
				Logger.LogWarning(MODULE_NAME, "GrepUrl called on an accessor that is not a SSServiceNodeAccessor");
				return null;
			}

			CommonServices.SSServiceNodeAccessor accessor = (CommonServices.SSServiceNodeAccessor)ssAccessor;
	
			if ( accessor.NodeHandleXml == null  )
			{
				Logger.LogWarning(MODULE_NAME, "GrepUrl called on an accessor containing a null handle");
				return null;
			}

			try
			{
				XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(new XmlDocument().NameTable);
				xmlnsManager.AddNamespace("dspdata", "http://www.obrefen.com/office/dsp/api-data");

				// If the url element is missing, SelectSingleNode returns null, and the resulting
				// exception is caught below so the method returns null.
				return accessor.NodeHandleXml.SelectSingleNode("dspdata:url", xmlnsManager).InnerText;
			}
			catch ( Exception ex )
			{
				Logger.LogWarning(MODULE_NAME,
					"GrepUrl caught: " + ex);
				return null;
			}
		}
#endregion static methods
	}
}
