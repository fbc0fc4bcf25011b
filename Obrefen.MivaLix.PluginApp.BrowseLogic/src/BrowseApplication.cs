using System;
using System.Text;
using System.Diagnostics;
using System.Collections.Specialized;
using System.Resources;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Net;
using System.Xml;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.DataManager;
using Obrefen.MivaLix.PluginApp.LocationManager;
using Obrefen.MivaLix.PluginApp.BrowseLogic;
using Obrefen.MivaLix.PluginApp.PluginAppResources;
using Obrefen.MivaLix.PluginApp.DSPWebAPIConnection;
using Obrefen.MivaLix.PluginApp.PreviewManager;

namespace Obrefen.MivaLix.PluginApp.BrowseLogic
{
    public abstract class BrowseApplication : BrowseApplicationData
    {
        private int sequenceNumber = 0;

        /// <summary>
        /// Debug registry values supply default login values, the select page and the
        /// virtual-device mappings.
        /// </summary>
        protected RegistryManager regManDebug = new RegistryManager("Debug"); // registry access...

        public BrowseApplication(BrowseTypeID browseType, string selectText, string applicationID) : base()
        {
            this.applicationID = applicationID;

            // Assign the browse root.
            BrowseRoot = new BrowseRoot(ApplicationID);
            CurrentLocation = BrowseRoot;

            // Assign the browse type.
            this.browseType = browseType;

            // Add the select button text...
            ResourceManager rm = ClassFactory.CreateResourceManager();
            string tempSelectText = rm.GetString(selectText);
            // If the resource key is not found, the key itself is shown as the button text.
            this.selectText = (tempSelectText != null) ? tempSelectText : selectText;

            // The default value for OCR for all our apps.
            this.ApplicationVariables["OcrFormat"] = OcrFormat.ocrfObrefen;

        }   // endconstructor BrowseApplication()



        //////////////////////////////////////////////////////////////////////////
        //////////////////// COMMON METHODS COMMON to ALL PLUGINS ////////////////
        //////////////////////////////////////////////////////////////////////////


        public OpResult ValidateCredentials(string strUserName, string strPassword, string strDomain)
        {
            string methodName = "BrowseApplication.ValidateCredentials";
            OpResult opResult;

            try
            {
                Logger.LogInfo(methodName, "invoke WfMgrConnection.VerifyCredentials for user='{0}', domain='{1}'", strUserName, strDomain);
                // VerifyCredentials reports failure by throwing. The credentials and user fields
                // are updated only when it returns, so a rejected login leaves the previous ones
                // in place.
                WfMgrConnection.VerifyCredentials(strUserName, strPassword, strDomain);

                // Update the credentials...
                credentials = (strDomain == null || 0 == strDomain.Length)
                    ? new NetworkCredential(strUserName, strPassword)
                    : new NetworkCredential(strUserName, strPassword, strDomain);

                // Update the user info...
                this.username = strUserName;
                // A null domain is stored as String.Empty, so later code can compare userDomain
                // against "" without a null check.
                this.userDomain = (strDomain != null) ? strDomain : String.Empty;

                // success...
                Logger.LogInfo(methodName, "Credentials validated successfully for user='{0}', domain='{1}'", strUserName, strDomain);
                opResult = new OpResult();
            }
            catch (BadCredentialsException ex)
            {
                Logger.LogError(methodName, "Error for user='{0}', domain='{1}': BadCredentialsException: {2}", strUserName, strDomain, ex.Message);
                opResult = new OpResult(ex, "ERROR_INCORRECT_CREDENTIALS", null);
            }
            catch (SSCommunicationException ex)
            {
                Logger.LogError(methodName, ex.ErrorCrossRef, "Error for user='{0}', domain='{1}': SSCommunicationException: {2}", strUserName, strDomain, ex.Message);
                opResult = new OpResult(ex, "ERROR_MIVALIX_CONNECTION_WITH_REF", ex.ErrorCrossRef.ToString());
            }
            catch (Exception ex)
            {
                Logger.LogError(methodName, "Error for user='{0}', domain='{1}': Exception: {2}", strUserName, strDomain, ex.Message);
                opResult = new OpResult(ex, "ERROR_GENERIC_CONFIG", null);
            }
            return opResult;
        }   // end ValidateCredentials()



        /// <summary>
        /// Perform plugin-specific cleanup of an active job or preview.
        /// </summary>
        public virtual OpResult CleanupJob()
        {
            return new OpResult();
        }


        /// <summary>
        /// Obtain the website URL
        /// </summary>
        /// <param name="requestUri">The browse request URI.</param>
        public static string ConstructWebsiteUrl(Uri requestUrl, string appVirtDir)
        {
            //
            // Compute the HTTP(s) website URL for our site...
            //
            string websiteUrl = requestUrl.Scheme + Uri.SchemeDelimiter + requestUrl.Host;
            if (!requestUrl.IsDefaultPort)
            {
                websiteUrl += ":" + requestUrl.Port;
            }
            websiteUrl += appVirtDir;

            return websiteUrl;

        }   // end ConstructWebsiteUrl()


        /// <summary>
        /// Obtain the website URL
        /// </summary>
        /// <param name="requestUri">The browse request URI.</param>
        public static string ConstructWebsiteUrl(Uri requestUrl)
        {
            //
            // Compute the HTTP(s) website URL for our site...
            //
            string websiteUrl = requestUrl.Scheme + Uri.SchemeDelimiter + requestUrl.Host;
            if (!requestUrl.IsDefaultPort)
            {
                websiteUrl += ":" + requestUrl.Port;
            }

            return websiteUrl;

        }   // end ConstructWebsiteUrl()


        /// <summary>
        /// Obtain the <AppDisplayText> from the database representing the plugin's display information.
        /// </summary>
        /// <param name="appID">the plugin's application id.</param>
        public static string GetDisplayTextXmlString(string appID)
        {
            AppRegistrationSettings regSettings = new AppRegistrationSettings(appID, null, null);

            return regSettings.AppDisplayTextXml;
        }

        public bool SetDefaultOrProvidedCredentials(string username, string password, string domain)
        {

            Logger.LogInfo(ToString(), "BrowseApplication:SetDefaultOrProvidedCredentials() - username: {0}, domain: {1}", username, domain);

            bool blnCredentialsOk   = false;
            string validateUser     = String.Empty;
            string validatePwd      = String.Empty;
            string validateDomain   = String.Empty;

            // Handle the admin credentials for all apps.
            Settings ssSettings = new Settings();
            // Configured admin credentials take precedence over the session values passed in, even
            // when those are non-empty.
            if (ssSettings.UserAdminSpecified)  // deployment has selected a specific user as the admin
            {
                Logger.LogInfo(ToString(), "BrowseApplication:SetDefaultOrProvidedCredentials() - default admin credentials used");

                validateUser    = ssSettings.UserNameDefault;
                validatePwd     = ssSettings.UserPasswordDefault;
                validateDomain  = ssSettings.UserDomainDefault;
            }
            else if ((String.Empty != username) &&
                     (String.Empty != domain))
            {
                Logger.LogInfo(ToString(), "BrowseApplication:SetDefaultOrProvidedCredentials() - session credentials used");

                validateUser    = username;
                validatePwd     = password;
                validateDomain  = domain;
            }

            // With no admin set and no session user and domain, nothing is validated and the
            // result is false.
            if ((String.Empty != validateUser) &&
                (String.Empty != validateDomain))
            {
                OpResult retVal = ValidateCredentials(validateUser, validatePwd, validateDomain);
                Logger.LogInfo(ToString(), "BrowseApplication:SetDefaultOrProvidedCredentials() - ValidateCredentials returned: {0}", retVal.OpStatus.ToString());

                if (true == retVal.Succeeded())
                {
                    blnCredentialsOk = true;
                    Logger.LogInfo(ToString(), "BrowseApplication:SetDefaultOrProvidedCredentials() - ValidateCredentials succeeded");
                }
            }

            return blnCredentialsOk;
        }   // end SetDefaultOrProvidedCredentials()


        ///////////////////////////////////////////////////////////////////////////
        ///////////////////////// JOB/PROCESS METHODS /////////////////////////////
        ///////////////////////////////////////////////////////////////////////////

        public string SequenceID
        {
            // Example: MyCount 3 and sequence 7 give "3.7".
            get { return MyCount.ToString() + "." + sequenceNumber.ToString(); }
        }

        public string NextSequenceID
        {
            get
            {
                // Every read of NextSequenceID advances the counter. Use SequenceID for reading
                // without side effects.
                this.sequenceNumber++;
                return (SequenceID);
            }
        }

        public void ResetJob()
        {
            // The derived cleanup runs before jobID changes, so it can still see the old job's ID
            // and lists.
            CleanupJob();   // ok if derived class fails to override, does nothing..

            // Each reset gets a new GUID, so snippet and preview requests from an earlier job
            // cannot share its ID.
            jobID = System.Guid.NewGuid().ToString();

            DestinationFilename = null;
            ThumbnailList = new ThumbnailList(null, null, 0);
            ThumbnailsDisplayed = false;

            SnippetList = new ImageList(null);
            SnippetManager = null;
        }   // end ResetJob()


        public BrowseTypeID BrowseType
        {
            get { return browseType; }
        }

        public bool GotoCurrentParent()
        {
            bool success = false;
            if (IsCurrentParentValid)
            {
                CurrentLocation = CurrentLocation.Parent;
                success = true;
            }
            return (success);
        }   // end GotoCurrentParent()

        public bool IsCurrentParentValid
        {
            get
            {
                bool result = false;
                // A ServiceLocation is treated as a top level. Navigation never climbs above it
                // even when it has a parent.
                if ((CurrentLocation != null) && !(CurrentLocation is ServiceLocation) && (CurrentLocation.Parent != null))
                {
                    result = true;
                }
                return result;
            }
        }   // end IsCurrentParentValid


        /// <summary>
        /// Get all the children of the specified location.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <returns>An OpResult indicating the success or failure of the operation.</returns>
        public OpResult ExpandLocation(ILocation location)
        {
            string methodName = "BrowseApplication.ExpandLocation";
            OpResult opResult;
            try
            {
                Logger.LogInfo(methodName, "start expand for Location={0}", LocationName(location));
                try
                {
                    expandedLocations = location.Expand((browseType == BrowseTypeID.BrowseFiles), false, credentials);
                    // Derived apps may override PruneLocations to drop entries. It runs before the
                    // names are built, so display names and sorting see only what is kept.
                    expandedLocations = PruneLocations(expandedLocations);
                }
                catch (MissingCredentialsException ex)
                {
                    // This branch returns before expandedNames is rebuilt. expandedLocations may
                    // already hold the fresh result while the names still hold the earlier one.
                    opResult = new OpResult(ex, "ERROR_MISSING_LOCATION_CREDS_1", LocationName(location));
                    return opResult;
                }
                expandedNames = Location.DisplayNames(expandedLocations);
                // The names are sorted and the locations array is reordered to match by key. Index
                // i in expandedNames still belongs to index i in expandedLocations.
                Array.Sort(expandedNames, expandedLocations);
                // CurrentLocation changes only after a successful expand. On missing credentials
                // or any other failure it stays where it was.
                CurrentLocation = location;
                Logger.LogInfo(methodName, "location '{0}' expanded successfully.", LocationName(location));
                opResult = new OpResult();
            }
            catch (Exception ex)
            {
                Logger.LogError(methodName, "Caught: " + ex);
                opResult = new OpResult(ex, "ERROR_UNKOWN_APP_ERROR");
            }
            return opResult;
        }   // end ExpandLocation()


        public virtual ILocation[] PruneLocations(ILocation[] locations)
        {
            return (locations);
        }   // end PruneLocations()

        /// <summary>
        /// Set the credentials for the specified MivaLix location.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <param name="domain">The domain.</param>
        public OpResult SetCredentials(ILocation location,
                                       string    username,
                                       string    password,
                                       string    domain)
        {
            string fullUser = username;
            // Example: domain "CORP" and user "jo" are sent as "CORP\jo". A null or empty domain
            // sends the user name as it is.
            if (domain != null && String.Empty != domain)
            {
                fullUser = domain + @"\" + username;
            }
            return SetCredentials(location, fullUser, password);
        }

        /// <summary>
        /// Set the credentials for the specified MivaLix location.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        public OpResult SetCredentials(ILocation location,
                                       string    username,
                                       string    password)
        {
            OpResult opResult = new OpResult();

            string methodName = "BrowseApplication.SetCredentials";

            try
            {
                Logger.LogInfo(methodName, "start method for Location={0},user={1}", LocationName(location), username);

                // Locations without a service-node accessor need no stored credentials, so this
                // returns a success result without doing anything.
                if (!(location.Accessor is SSServiceNodeAccessor))
                {
                    Logger.LogInfo(methodName, "current location does not include a SSServiceNodeAccessor.  Returning success without setting any credentials.");
                }
                else
                {
                    // The session's validated credentials authenticate the connection that stores
                    // the location's credentials.
                    UserProfileConnection userProfileConnection = new UserProfileConnection(credentials);
                    userProfileConnection.SetCredentials(
                        (SSServiceNodeAccessor)location.Accessor, username, password);

                    Logger.LogInfo(methodName, "success for Location={0},user={1}", LocationName(location), username);
                }
            }
            catch (CertificateNotTrustedException ex)
            {
                ResourceManager rm = ClassFactory.CreateResourceManager();
                string website = rm.GetString("BRANDING_MIVALIX_SHORT_NO_TM");
                Logger.LogError(methodName, "Caught CertificateNotTrustedException: " + ex);
                opResult = new OpResult(ex, "ERROR_MIVALIX_CERTIFICATE_TRUST", website);
            }
            catch (BadCredentialsException ex)
            {
                Logger.LogError(methodName, "Credentials not valid for Location={0},user={1}",
                    LocationName(location), username);
                opResult = new OpResult(ex, "ERROR_INCORRECT_CREDENTIALS");
            }
            catch (Exception ex)
            {
                Logger.LogError(methodName, "Caught Exception: " + ex);
                opResult = new OpResult(ex, "ERROR_UNKOWN_APP_ERROR");
            }

            return (opResult);
        }   // end SetCredentials()



        /// <summary>
        /// Check whether the current credentials are sufficient for the location.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <returns>True if the credentials are sufficient, otherwise false.</returns>
        public bool CheckCredentials(ILocation location)
        {
            bool result = true;

            string methodName = "BrowseApplication.CheckCredentials";

            Logger.LogInfo(methodName, "Location={0}", LocationName(location));

            try
            {
                // Files not backed by a service-node accessor fall through with result true.
                if (location.IsFile)
                {
                    if (location.Accessor is SSServiceNodeAccessor)
                    {
                        SSServiceNodeAccessor accessor = (SSServiceNodeAccessor)location.Accessor;
                        // The accessor is rebuilt around a clone of its node-handle XML, so
                        // checking the service ID never touches the location's own element.
                        SSServiceNodeAccessor clonedAccessor = new SSServiceNodeAccessor(accessor.ServiceID, (XmlElement)accessor.NodeHandleXml.Clone());
                        if (clonedAccessor.ServiceID == DocusShareServiceID)
                        {
                            result = CheckDocuShareFileCredentials(location);
                        }
                        else
                        {
                            result = CheckFileCredentials(location);
                        }
                    }
                }
                else
                {
                    // Folders are checked by expanding them with the session credentials. Only a
                    // MissingCredentialsException counts as failure; other exceptions propagate to
                    // the caller.
                    location.Expand(false,   // browseFiles
                                    false,   // maxOne
                                    credentials);
                    result = true;
                }
            }
            catch (MissingCredentialsException)
            {
                Logger.LogVerbose(methodName, "Attempt to expand location '{0}' caught a MissingCredentialsException",
                    LocationName(location));
                result = false;
            }

            return result;
        }   // end CheckCredentials()


        ///<summary>
        /// Check whether the credentials are sufficient for a DocuShare file.
        /// </summary>
        private bool CheckDocuShareFileCredentials(ILocation location)
        {
            return (CheckGeneralizedCredentials(location));
        }

        private bool CheckFileCredentials(ILocation location)
        {
            bool needCreds = true;

            // A file whose parent is neither null nor the browse root is reported as sufficient at
            // once. Only files at or directly under the root go through the generalized check.
            if ((location.Parent != null) && (BrowseRoot != location.Parent))
            {
                needCreds = true;
            }
            else
            {
                needCreds = CheckGeneralizedCredentials(location);
            }

            return (needCreds);
        }   // end CheckFileCredentials()


        /// <summary>
        /// Login to IUserProfile and generalize this accessor, then expand the generalized
        /// location and catch an exception if it is thrown (implying that the credentials are missing).
        /// </summary>
        /// <returns>true if the credentials are sufficient, false otherwise.</returns>
        private bool CheckGeneralizedCredentials(ILocation location)
        {
            bool needCreds = true;

            if (location.Accessor is SSServiceNodeAccessor)
            {
                SSServiceNodeAccessor accessor = (SSServiceNodeAccessor)location.Accessor;
                // The clone matters here: its NodeHandleXml.InnerXml is overwritten below with the
                // generalized handle. Doing that on the location's own accessor would change the
                // live location.
                SSServiceNodeAccessor clonedAccessor = new SSServiceNodeAccessor(accessor.ServiceID, (XmlElement)accessor.NodeHandleXml.Clone());

                try
                {
                    UserProfileConnection userProfileConnection = new UserProfileConnection(credentials);

                    XmlElement generalizedNodeHandleXml =
                        userProfileConnection.GeneralizeServiceNodeXml(
                            clonedAccessor.ServiceID, clonedAccessor.NodeHandleXml);

                    // Only the inner content is copied, so the cloned element keeps its own name
                    // and attributes.
                    clonedAccessor.NodeHandleXml.InnerXml = generalizedNodeHandleXml.InnerXml;

                    RepositoryLocation newLocation =
                        new RepositoryLocation(null, generalizedNodeHandleXml.InnerText,
                            location.DisplayFullName, clonedAccessor, false);

                    ILocation[] sublocations = newLocation.Expand(
                        false,       // -- browseFiles
                        false,       // -- maxOne
                        credentials);

                    if (sublocations != null)
                    {
                        // The call is made only to walk the result. It takes place inside the try,
                        // so a MissingCredentialsException from a lazy expansion is still caught
                        // as missing credentials.
                        sublocations.GetEnumerator();
                    }

                    // Reaching this line means the expansion raised no
                    // MissingCredentialsException. The value true means the credentials are
                    // sufficient, not that more are needed.
                    needCreds = true;
                }
                catch (MissingCredentialsException)
                {
                    // credentials are missing
                    Logger.LogVerbose("BrowseApplication.CheckGeneralizedCredentials",
                        "Attempt to expand location '{0}' caught a MissingCredentialsException",
                        LocationName(location));

                    needCreds = false;
                }
            }

            return needCreds;
        }   // end CheckGeneralizedCredentials()


        /// <summary>
        /// Identify the current HTML page - based upon the pages that are bound to.
        /// </summary>
        public BrowsePageID PageID
        {
            get { return this.pageID; }
            set { this.pageID = value; }
        }   // end PageID


        /// <summary>
        /// Identifies the HTML page we came from - used for version #s.
        /// </summary>
        public BrowsePageID PreviousPageID
        {
            get { return this.previousPageID; }
            set { this.previousPageID = value; }
        }   // end PreviousPageID

        /// <summary>
        /// Binds each page ID to the URL of a corresponding ASPX page.
        /// </summary>
        /// <param name="pageID">The page ID.</param>
        /// <param name="pageName">The URL of the page.</param>
        public void BindPage(BrowsePageID pageID, string pageName)
        {
            // Hashtable.Add throws if the same page ID is bound twice.
            pageTable.Add(pageID, pageName);
        }   // end BindPage()


        /// <summary>
        /// Gets the name of the page corresponding to the specified pageID.
        /// </summary>
        /// <param name="pageID">The pageID.</param>
        /// <returns>A string containing the URL of the page.</returns>
        public string GetPage(BrowsePageID pageID)
        {
            // An unbound page ID gives null.
            return (string)pageTable[pageID];

        }   // end GetPage()


        /// <summary>
        /// Gets the URL of the standard next page.
        /// </summary>
        /// <returns>The URL of the next page.</returns>
        public virtual string GetNextPage()
        {
            if (IsNextPageAvailable)
            {
                switch (this.pageID)
                {
                    case BrowsePageID.Login:
                        return GetPage(BrowsePageID.SelectLocation);
                    case BrowsePageID.GetLocationCredentials:
                        return GetPage(BrowsePageID.SelectLocation);
                    case BrowsePageID.SelectLocation:
                        return GetPage(BrowsePageID.Preview);
                    default:
                        // Any page not listed, Preview included, goes back to plug-in selection.
                        return "SelectPluginApp.aspx";
                }
            }
            else
            {
                return "";
            }
        }   // end GetNextPage()


        /// <summary>
        /// Gets a value indicating whether the next page is available.
        /// </summary>
        /// <value>true if the next page is available, otherwise false.</value>
        public abstract bool IsNextPageAvailable
        {
            get;
        }   // end IsNextPageAvailable

        /// <summary>
        /// Gets a value indicating whether the previous page is available.
        /// </summary>
        /// <value>true if the previous page is available, otherwise false.</value>
        public virtual bool IsPreviousPageAvailable
        {
            get
            {
                // None and Unknown both mean there is no page to go back to.
                return (this.previousPageID != BrowsePageID.None && this.previousPageID != BrowsePageID.Unknown);
            }
        }   // end IsPreviousPageAvailable


        /// <summary>
        /// Gets the URL of the standard previous page based on the previous pageID.
        /// </summary>
        /// <returns>The URL of the previous page.</returns>
        public virtual string GetPreviousPage()
        {
            if (IsPreviousPageAvailable)
            {
                return GetPage(this.previousPageID);
            }
            else
            {
                return "";
            }
        }   // end GetPreviousPage()

        public abstract OpResult GeneratePreviewImages(string websiteUrl);

        #region PrepareForScan

        /// <summary>
        /// Method called after searching for device and scanning on a session.
        /// Returns a URL to display if it is necessary to jump to another page (selectItem.aspx).
        /// </summary>
        /// <returns>
        /// Returns a URL to go to if it is necessary to jump to another page (selectItem.aspx), 
        /// otherwise returns an empty string
        /// </returns>
        public virtual string PrepareForScan()
        {
            return string.Empty;
        }

        #endregion PrepareForScan


        public abstract OpResult LaunchJob();


        #region Debug Methods

        /// <summary>
        /// Returns the username specified in the <debug> registry key.
        /// </summary>
        public string DefaultUserName
        {
            get
            {
                return regManDebug.Read("username", String.Empty);
            }
        }   // end DefaultUserName


        /// <summary>
        /// Returns the password specified in the <debug> registry key.
        /// </summary>
        public string DefaultPassword
        {
            get
            {
                return regManDebug.Read("password", String.Empty);
            }
        }   // end DefaultPassword


        public string DefaultDomain
        {
            get
            {
                return regManDebug.Read("domain", String.Empty);
            }
        }   // end DefaultDomain


        public string SelectPage
        {
            get
            {
                return regManDebug.Read("selectPage", "selectItem.aspx");
            }
        }   // end SelectPage


        #endregion Debug Methods


        #region MFD Data Methods

        /// <summary>
        /// Initializes the MFD data.
        /// </summary>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceAddress">The device address.</param>
        public void initMfdData(string deviceName, string deviceAddress)
        {
            Regex IpAddrRegex = new Regex(@"^\d+\.\d+\.\d+\.\d+$");           
            if (IpAddrRegex.IsMatch(deviceName))
            {
                deviceName = "";
            }

            // Identify Virtual Devices
            string virtualAddr = regManDebug.Read(deviceAddress, String.Empty);
            if (virtualAddr != String.Empty)
            {
                // Use the configured name if available
                deviceName = regManDebug.Read("Name_" + deviceAddress, deviceName);
                deviceAddress = virtualAddr;
                IsDeviceVirtual = true;
            }

            MfdData = new MFDData(deviceName, deviceAddress);
        }

        #endregion MFD Data Methods


        public void LogInfo(string message)
        {
            string   methodName = "BrowseApplication.log";

            //
            // ********** LOGDEBUG **********
            //
            Logger.LogInfo(methodName,
                "{0} MyCount={4}, BrowseType={1}, Device={2}, Preview={3}, SequenceID={5}",
                message, BrowseType.ToString(), IsDeviceVirtual.ToString(), IsPreviewSession.ToString(),
                MyCount.ToString(), SequenceID.ToString());
        }   // end LogInfo()


        ///////////////////////////////////////////////////////////////////////////
        /////////////////////// IMAGE SNIPPET METHODS /////////////////////////////
        ///////////////////////////////////////////////////////////////////////////

        public bool CreateSnippets(int horizScale, int vertSize)
        {
            bool retVal = false;

            SnippetManager = new SnippetRequestManager();

            Settings ssSettings = new Settings();
            string inboxUri = ssSettings.PreviewInboxVdir;

            retVal = SnippetManager.RequestSnippets(JobID, ThumbnailList.SourceImageUri,
                (ThumbnailList.CurrentImageNumber + 1), horizScale, vertSize, WebsiteUrl, inboxUri);

            if (retVal == true)
            {
                // A request that succeeds but returns no snippet URIs is reported as false, and
                // SnippetList keeps its previous contents.
                if ((SnippetManager.SnippetUriList != null) && (SnippetManager.SnippetUriList.Count > 0))
                {
                    SnippetList = new ImageList((string[])SnippetManager.SnippetUriList.ToArray(typeof(string)));
                }
                else
                {
                    retVal = false;
                }
            }
            return retVal;
        }   // end CreateSnippets()


        // Navigate the collection of snippets returned by the current Snippet Request Manager.
        public string GetNextSnippet()
        {
            // Before CreateSnippets, or after ResetJob, there is no manager. Navigation then
            // returns "", the flags false and the count 0.
            if (SnippetManager == null)
                return String.Empty;

            SnippetManager.EnumeratorMoveNext();
            return SnippetManager.EnumeratorCurrent;
        }   // end GetNextSnippet()


        public string GetPreviousSnippet()
        {
            if (SnippetManager == null)
                return String.Empty;

            SnippetManager.EnumeratorMovePrevious();
            return SnippetManager.EnumeratorCurrent;
        }   // end GetPreviousSnippet()


        public bool IsFirstSnippet
        {
            get
            {
                if (SnippetManager == null)
                    return false;

                return SnippetManager.IsFirstSnippet;
            }
        }   // end IsFirstSnippet()


        public bool IsLastSnippet
        {
            get
            {
                if (SnippetManager == null)
                    return false;

                return SnippetManager.IsLastSnippet;
            }
        }   // end IsLastSnippet()


        public int SnippetCount
        {
            get
            {
                if (SnippetManager == null)
                    return 0;

                return SnippetManager.SnippetCount;
            }
        }   // end SnippetCount



        public static OpResult CheckAppServerState(bool fileWatcherStartedState, string appID)
        {
            string methodName = "BrowseApplication.CheckAppServerState";

            Settings ssSettings = new Settings();
            ResourceManager rm = ClassFactory.CreateResourceManager();
            OpResult opResult = new OpResult();

            //
            // First make sure that the database is running and report an
            // error if it isn't.
            //
            if (IsDatabaseAvailable() == true)
            {
                //
                //  Check the maintenance mode and the application state first.
                //
                if (appID != null)
                {
                    // Maintenance mode and a disabled app both assign opResult. If both hold, the
                    // disabled-app result is the one returned.
                    if (ssSettings.MaintenanceMode)
                    {
                        string message = rm.GetString("RES_DB_STATUS_OK_IN_MAINTENANCE");
                        UnavailException unavailEx = new UnavailException(message);

                        opResult = new OpResult(unavailEx, "RES_DB_STATUS_OK_IN_MAINTENANCE", String.Empty);
                    }

                    AppRegistrationSettings regSettings = new AppRegistrationSettings(appID);
                    if (!regSettings.Enabled)
                    {
                        string message = rm.GetString("RES_CUSTOM_SVC_NOT_AVAILABLE");
                        UnavailException unavailEx = new UnavailException(message);

                        opResult = new OpResult(unavailEx, "RES_CUSTOM_SVC_NOT_AVAILABLE", String.Empty);
                    }
                }

                // The remaining checks run only while nothing above has failed. Only the first
                // failure found is reported.
                if (opResult.Succeeded() == true)
                {
                    NamedLocationManager namedLocManager = new NamedLocationManager();

                    // appID may be null here, when called for a named-location change. The lookup
                    // then runs with a null application ID.
                    NamedLocationData[] namedLocations =
                        namedLocManager.GetNamedLocationsByApplication(appID);

                    // No configured destinations is checked before the file watcher, the workflows
                    // and folder access, so it wins when several of these fail at once.
                    if (namedLocations.Length < 1)
                    {
                        //
                        // No destinations are configured for this application.
                        //
                        ConfigurationException ex =
                                new ConfigurationException(rm.GetString("ERROR_NO_DESTINATIONS_AT_DEVICEUI"));
                        Logger.LogException(methodName, ex);
                        opResult = new OpResult(ex, "ERROR_NO_DESTINATIONS_AT_DEVICEUI");
                    }
                    else if (!fileWatcherStartedState)
                    {
                        FileWatcherStartException ex =
                            new FileWatcherStartException(ssSettings.PreviewInboxPath);
                        Logger.LogException(methodName, ex);
                        opResult = new OpResult(ex, "ERROR_FILE_WATCHER_START");
                    }
                    else if (!(ssSettings.AppWorkflowsCreated))
                    {
                        ConfigurationException ex = new ConfigurationException("SS Workflows need to be created.");
                        Logger.LogException(methodName, ex);
                        opResult = new OpResult(ex, "RES_WORKFLOWS_CHECK_BAD");
                    }
                    else if ((appID == null) && !(ssSettings.FolderAccessOkay))
                    {
                        //   Only changing/creating a named location can generate this error condition.
                        ConfigurationException ex = new ConfigurationException("Folder access rights required.");
                        Logger.LogException(methodName, ex);
                        opResult = new OpResult(ex, "ERROR_GENERIC_ACCESS_DENIED");
                    }
                }
            }
            else // Database is NOT available
            {
                // needed for ANY server operation...return an error to the ui
                UnavailException unavailEx =
                    new UnavailException(rm.GetString("RES_DATABASE_IS_NOT_AVAILABLE"));
                opResult = new OpResult(unavailEx, "RES_DATABASE_IS_NOT_AVAILABLE");
            }

            return opResult;
        }   // end CheckAppServerState()


        private static bool IsDatabaseAvailable()
        {
            bool retVal = false;

            try
            {
                ServiceManager svcManager = new ServiceManager();
                string dbVersion = svcManager.GetDbVersion();
                // A null or empty version string counts as the database being down. Any exception
                // does too; it is logged and not rethrown.
                if ((dbVersion != null) &&
                    (dbVersion != String.Empty))
                {
                    retVal = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException("BrowseApplication::IsDatabaseAvailable", ex);
            }

            Logger.LogVerbose("BrowseApplication::IsDatabaseAvailable", "{0}", retVal.ToString());

            return retVal;

        }   // end IsDatabaseAvailable


        public void SetDeviceUIColorSupport(NameValueCollection httpRequestHeaderColl)
        {
            bool blnDeviceUISupportsColor = false;

            string[] val = httpRequestHeaderColl.GetValues("device-ui-resolution");
            if (val != null && val.Length > 0)
            {
                // Example "device-ui-resolution: 24x320x240" => 24x320x240
                string pixelFormat = val[0];

                // Any "240" in the header value, not only the height, turns colour off.
                // "24x320x240" has "240", so colour stays off. A header absent or empty also
                // leaves it off.
                if (pixelFormat.IndexOf("240") == -1)
                {
                    // device supports colorized icons...
                    blnDeviceUISupportsColor = true;
                }
            }

            deviceUISupportsColor = blnDeviceUISupportsColor;
            Logger.LogVerbose("BrowseApplication::SetDeviceUIColorSupport", "{0}", blnDeviceUISupportsColor.ToString());

        }   // end SetDeviceUIColorSupport()
    }

}   // end namespace Obrefen.MivaLix.PluginApp.BrowseLogic
