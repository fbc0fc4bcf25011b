/*
 * Runs a scan-to-folder job by preparing a scan template for the device and then storing the
 * result in the selected location. In a preview session, GeneratePreviewImages creates a preview
 * publication, registers HandlePreviewEvent with the shared preview request manager and pushes the
 * template; LaunchJob then submits the scanned image to the chosen folder as a store job. Outside
 * preview, LaunchJob creates a store publication and pushes its template itself. PushTemplate
 * records the template name and sets ReadyToScan, PrepareForScan hands that name out once, and
 * CleanupJob deletes it. GeneratePreviewImages and LaunchJob log failures and return them as
 * OpResult error codes instead of throwing.
 */
using System;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.DataManager;
using Obrefen.MivaLix.PluginApp.DSPWebAPIConnection;
using Obrefen.MivaLix.PluginApp.MFDConnection;
using Obrefen.MivaLix.PluginApp.PreviewManager;
using System.Threading;

namespace Obrefen.MivaLix.PluginApp.BrowseLogic
{
    /// <summary>Provides the application logic for the Store and Scan application.</summary>
    public class ScanApplication : BrowseApplication
    {
        private const string MODULE_NAME = "ScanApplication";
        /// <summary>
        /// Passed to the base constructor together with the folder browse type and the "SCAN"
        /// string.
        /// </summary>
        public const string c_AppID = "Obrefen.EIP.MivaLix.ScanBrowseStore";

        #region Public Properties

        /// <summary>
        /// Lets a caller poll a PingTemplateSvc call that runs on another thread. IsPingSuccessful
        /// is meaningful only once this returns true.
        /// </summary>
        public bool IsPingComplete
        {
            get { return pingComplete; }
        }
        public bool IsPingSuccessful
        {
            get { return pingSuccessful; }
        }

        #endregion Public Properties

        #region Protected Fields

        /// <summary>
        /// Volatile because PingTemplateSvc writes these flags on its own thread while the
        /// properties are read on another. pingComplete is written last, in a finally block, so a
        /// reader that sees it true also sees the final pingSuccessful.
        /// </summary>
        protected volatile bool pingComplete = false;
        protected volatile bool pingSuccessful = false;

        #endregion Protected Fields

        #region Public Methods

        /// <summary>
        /// Every instance starts in preview mode. The OCR format variable is seeded from the
        /// default settings, and LaunchJob later unboxes it as an OcrFormat.
        /// </summary>
        public ScanApplication()
            : base(BrowseTypeID.BrowseFolders, "SCAN", c_AppID)
        {
            IsPreviewSession = true;
            ApplicationVariables[ApplicationVariableKeys.OcrFormatKey] = new Settings().DefaultOcrFormat;
            Logger.LogInfo(MODULE_NAME, "Constructor");
        }

        /// <summary>
        /// Creates a preview publication, registers the job for the preview callback, then pushes
        /// the template to the device. When the session is not a preview session, it returns an
        /// empty OpResult without doing anything. Each failing step maps to its own error code.
        /// </summary>
        public override OpResult GeneratePreviewImages(string websiteUrl)
        {
            string methodName = MODULE_NAME + ".GeneratePreviewImages";
            if (!IsPreviewSession)
            {
                Logger.LogInfo(methodName, "ignoring call to GeneratePreviewImages for job='{0}; user='{1}' since !IsPreviewSession",
                                           JobID, username);
                return new OpResult();
            }
            try
            {
                Logger.LogInfo(methodName, "start method for job='{0}; user='{1}'.", JobID, username);
                // Whether the device UI supports color decides the color mode handed to the
                // preview publication.
                bool colorMode = deviceUISupportsColor;

                WfMgrConnection wfMgr = new WfMgrConnection(credentials);
                string ssPubName = string.Empty;
                try
                {
                    #region see if we can create publication
                    try
                    {
                        ssPubName = wfMgr.CreateScan2PreviewPub(JobID, MfdData, colorMode);
                        // An empty name counts as a publication failure. A newly generated
                        // cross-reference is both logged and returned, so the log entry and the
                        // result can be matched.
                        if (ssPubName == string.Empty)
                        {
                            ErrorRef errorCrossRef = new ErrorRef();
                            string logMsg = String.Format("For job='{0}; user='{1}; colorMode='{2}'', CreateScan2PreviewPub returned null template name", JobID, username, colorMode);
                            Logger.LogError(methodName, errorCrossRef, logMsg);
                            SSCommunicationException ex = new SSCommunicationException(logMsg, errorCrossRef);
                            return new OpResult(ex, ErrorCodes.ERROR_MIVALIX_PUBLISH_WITH_REF, errorCrossRef.ToString());
                        }

                        Logger.LogVerbose(methodName, "For job='{0}; user='{1}', MivaLix pub '{2}' created", JobID, username, ssPubName);
                    }
                    #region catch SSCommunicationException
                    catch (SSCommunicationException ex)
                    {
                        Logger.LogError(methodName, ex.ErrorCrossRef, "For job='{0}'; user='{1}': SSCommunicationException: {2}", JobID, username, ex.Message);
                        return new OpResult(ex, ErrorCodes.ERROR_MIVALIX_PUBLISH_WITH_REF, ex.ErrorCrossRef.ToString());
                    }
                    #endregion
                    #endregion

                    // WebsiteUrl is stored only after the publication exists, so an early failure
                    // leaves it unchanged.
                    WebsiteUrl = websiteUrl;

                    // Add the job to the global Preview update queue. The preview listener
                    // will call us back when the preview is available.
                    PreviewRequestManager.Instance.AddRequest(JobID, new PreviewEventHandler(HandlePreviewEvent));
                    Logger.LogVerbose(methodName, "Job {0} added to Preview listener.", JobID);

                    try
                    {
                        // Push failures get their own codes. Communication errors carry the
                        // publication name and the exception's cross-reference, and template pool
                        // errors use the pool push code.
                        PushTemplate(ssPubName, wfMgr);
                    }
                    #region catch execptions
                    catch (SSCommunicationException ex)
                    {
                        Logger.LogError(methodName, ex.ErrorCrossRef, "For job='{0}'; user='{1}': SSCommunicationException: {2}", JobID, username, ex.Message);
                        return new OpResult(ex, ErrorCodes.ERROR_MIVALIX_GET_TEMPLATE_WITH_REF,
                                            ssPubName, ex.ErrorCrossRef.ToString());
                    }
                    catch (MFDTemplatePoolException ex)
                    {
                        Logger.LogError(methodName, "For job='{0}'; user='{1}': {2} : {3}", JobID, username, ex.GetType().Name, ex.Message);
                        return new OpResult(ex, ErrorCodes.ERROR_MFD_TEMPLATE_POOL_PUSH);
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    // Any other exception from publication, registration or push is reported as a
                    // generic configuration error. The outer catch only sees failures outside this
                    // block, such as creating the workflow connection.
                    Logger.LogError(methodName, "For job='{0}'; user='{1}': Exception: {2}", JobID, username, ex.Message);
                    return new OpResult(ex, ErrorCodes.ERROR_GENERIC_CONFIG);
                }

                Logger.LogInfo(methodName, "done for job='{0}; user='{1}'.", JobID, username);
                return new OpResult();
            }
            #region catch exceptions
            catch (Exception ex)
            {
                Logger.LogError(methodName, "For job='{0}'; user='{1}': Exception: {2}", JobID, username, ex.Message);
                return new OpResult(ex, ErrorCodes.ERROR_UNKOWN_APP_ERROR);
            }
            #endregion

        }

        /// <summary>
        /// In a preview session, this submits the already scanned image to the selected document
        /// folder as a store job with the stored OCR format. Otherwise it creates a store
        /// publication for the selected location and pushes its template to the device. It returns
        /// an empty OpResult on success.
        /// </summary>
        public override OpResult LaunchJob()
        {
            string methodName = MODULE_NAME + ".LaunchJob";
            OpResult rc;

            try
            {
                WfMgrConnection wfMgr = new WfMgrConnection(credentials);
                if (IsPreviewSession)
                {
                    Logger.LogInfo(methodName, "start method for job='{0}'; user='{1}'", JobID, username);
                    string imageUri = ThumbnailList.SourceImageUri;  // Base scanned image UNC path

                    #region extract data

                    ILocation currentLocation = SelectedLocation;
                    // A store job can go only to a non-null location that is a document folder.
                    // Both checks fail with the unknown application error code before anything is
                    // submitted.
                    if (currentLocation == null)
                    {
                        string logMessage = string.Format("for job='{0}'; user='{1}:  Selected Location is null.", JobID, username);
                        Logger.LogError(methodName, logMessage);
                        return new OpResult(new ApplicationLogicException(logMessage), ErrorCodes.ERROR_UNKOWN_APP_ERROR);
                    }

                    if (!currentLocation.IsDocumentFolder)
                    {
                        string logMessage = string.Format("for job='{0}'; user='{1}:  Selected Location is not a folder.  Location: {2}.", JobID, username, currentLocation.Accessor.ToXmlString());
                        Logger.LogError(methodName, logMessage);
                        return new OpResult(new ApplicationLogicException(logMessage), ErrorCodes.ERROR_UNKOWN_APP_ERROR);
                    }
                    string deviceAddr = MfdData.DeviceAddress;

                    JobSubmitter submitter = new JobSubmitter(credentials);
                    // Unboxes the value the constructor stored. A missing entry or a non-OcrFormat
                    // value throws here, outside the inner try, and the outer catch reports it as
                    // an unknown application error.
                    OcrFormat format = (OcrFormat)ApplicationVariables[ApplicationVariableKeys.OcrFormatKey];
                    #endregion

                    #region submit store job
                    try
                    {
                        // An accessor that is not an SSServiceNodeAccessor makes the cast throw
                        // inside this try, and the catch-all below reports it with the generic
                        // configuration code.
                        submitter.SubmitStoreJob(imageUri, (SSServiceNodeAccessor)currentLocation.Accessor, deviceAddr, JobID,
                                                 format, DestinationFilename, currentLocation.DisplayFullName);
                    }
                    #region catch
                    catch (SSCommunicationException ex)
                    {
                        Logger.LogError(methodName, ex.ErrorCrossRef, "For job='{0}'; user='{1}': SSCommunicationException: {2}", JobID, username, ex.Message);
                        return new OpResult(ex, ErrorCodes.ERROR_MIVALIX_STORE_WITH_REF, ex.ErrorCrossRef.ToString());
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError(methodName, "For job='{0}'; user='{1}': Exception: {2}", JobID, username, ex.Message);
                        return new OpResult(ex, ErrorCodes.ERROR_GENERIC_CONFIG);
                    }
                    #endregion
                    #endregion
                }
                #region else part
                else
                {
                    #region extract data
                    string ssPubName = string.Empty;
                    #endregion
                    #region create pub
                    try
                    {
                        // A null SelectedLocation, or an accessor that is not an
                        // SSServiceAccessor, throws here and ends in the catch-all below with the
                        // generic configuration code.
                        ssPubName = wfMgr.CreateScan2StorePub(JobID, MfdData, (SSServiceAccessor)SelectedLocation.Accessor);
                        if (ssPubName == string.Empty)
                        {
                            ErrorRef errorCrossRef = new ErrorRef();
                            string logMessage = string.Format("For job='{0}; user='{1}', CreateScan2StorePub returned null pub name", JobID, username);
                            Logger.LogError(methodName, errorCrossRef, logMessage);
                            SSCommunicationException ex = new SSCommunicationException(logMessage, errorCrossRef);
                            return new OpResult(ex, ErrorCodes.ERROR_MIVALIX_PUBLISH_WITH_REF, errorCrossRef.ToString());
                        }
                        PushTemplate(ssPubName, wfMgr);
                    }
                    #region catch Exceptions
                    catch (SSCommunicationException ex)
                    {
                        // This branch logs and returns a newly generated cross-reference rather
                        // than the exception's own. It uses the publication error code even when
                        // the failure came from PushTemplate, because both calls share this try.
                        ErrorRef errorCrossRef = new ErrorRef();
                        Logger.LogError(methodName, errorCrossRef, "For job='{0}'; user='{1}': SSCommunicationException: {2}",
                                        JobID, username, ex.Message);
                        return new OpResult(ex, ErrorCodes.ERROR_MIVALIX_PUBLISH_WITH_REF, errorCrossRef.ToString());
                    }
                    catch (MFDTemplatePoolException ex)
                    {
                        Logger.LogError(methodName, "For job='{0}'; user='{1}': {2} : {3}", JobID, username, ex.GetType().Name, ex.Message);
                        return new OpResult(ex, ErrorCodes.ERROR_MFD_TEMPLATE_POOL_PUSH);
                    }
                    #endregion
                    #endregion
                    #region catch Top Level Exception
                    catch (Exception ex)
                    {
                        Logger.LogError(methodName, "For job='{0}'; user='{1}': Exception: {2}", JobID, username, ex.Message);
                        return new OpResult(ex, ErrorCodes.ERROR_GENERIC_CONFIG);
                    }
                    #endregion
                }
                #endregion
                // Reached only when neither branch returned early, so the result is success.
                Logger.LogInfo(methodName, "successful for job='{0}'; user='{1}'", JobID, username);
                rc = new OpResult();
            }
            #region catch Top Level Exception
            catch (Exception ex)
            {
                Logger.LogError(methodName, "For job='{0}'; user='{1}': Exception: {2}", JobID, username, ex.Message);
                rc = new OpResult(ex, ErrorCodes.ERROR_UNKOWN_APP_ERROR);
            }
            #endregion
            return rc;
        } //end launchjob

        /// <summary>
        /// Overrides the base class method to provide application-specific "cleanup" activities.
        /// In the case of scan jobs, deletes the transient local template created for this job
        /// (if any) via the MFD Template Pool Service.
        /// </summary>
        /// <returns><see cref="Obrefen.MivaLix.PluginApp.Common.OpResult"/></returns>
        public override OpResult CleanupJob()
        {
            // Starts as success. Only a template pool failure during deletion turns it into
            // completed with warnings, naming the template.
            OpResult rc = new OpResult();
            // PushTemplate sets ScanTemplateName only for a non-virtual device whose pool returned
            // a non-empty name; an empty name skips deletion entirely.
            if (ScanTemplateName != String.Empty)
            {
                MFDConnection.MFDConnection mfd = new MFDConnection.MFDConnection(MfdData, credentials);
                Logger.LogInfo("ScanApplication.DeleteTemplate", "templateName {0}, devName {1}, devAdd {2}",
                               ScanTemplateName, MfdData.DeviceName, MfdData.DeviceAddress);
                try
                {
                    mfd.DeleteTemplate(ScanTemplateName);
                }
                catch (MFDTemplatePoolException ex)
                {
                    // Only MFDTemplatePoolException is caught here; any other exception from
                    // creating the connection or deleting the template leaves this method.
                    Logger.LogError("ScanApplication.DeleteTemplate", "DeleteTemplate {0} : {1}", ex.GetType().Name, ex.Message);
                    rc = new OpResult(OpStatus.CompletedWithWarnings,
                                      ex,
                                      ErrorCodes.WARN_MFD_TEMPLATE_POOL_DELETE,
                                      ScanTemplateName);
                }
            }
            return rc;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Fetches the template content, adjusts it for preview, and either pushes it into the
        /// device's template pool or, for a virtual device, hands it to VirtualScan. It sets
        /// ReadyToScan on success. It throws on an empty publication name and lets connection
        /// exceptions reach its callers, which map them to error codes.
        /// </summary>
        private void PushTemplate(string publicationName, WfMgrConnection wfMgr)
        {
            string methodName = MODULE_NAME + ".PushTemplate";
            Logger.LogVerbose(methodName, "started for pub '{0}'.", publicationName);
            if (publicationName == String.Empty)
            {
                Logger.LogVerbose(MODULE_NAME + ".PushTemplate", "Cancelled due to empty pub name.");
                throw new Exception("Could not create the publication");
            }

            string templateContent = wfMgr.GetNsaTemplate();
            Logger.LogVerbose(MODULE_NAME + ".PushTemplate", "Got template content from SS.");

            if (IsPreviewSession)
            {
                // In preview sessions, the template's document format is switched from PDF to
                // TIFF_V6 by exact text match; a template that spells this line differently is
                // left unchanged. VirtualScan.UpdateTemplate later looks for that TIFF_V6 text.
                templateContent = templateContent.Replace("enum_docformat DocumentFormat = PDF;", "enum_docformat DocumentFormat = TIFF_V6;");

            }

            if (!IsDeviceVirtual)
            {

                MFDConnection.MFDConnection mfd = new MFDConnection.MFDConnection(MfdData, credentials);
                Logger.LogInfo("PushTemplate", "devUrl {0}, devName {1}, devAdd {2}",
                               MfdData.DeviceURL,
                               MfdData.DeviceName, MfdData.DeviceAddress);
                String templateName = mfd.PushTemplate(publicationName, templateContent);
                Logger.LogVerbose(MODULE_NAME + ".PushTemplate", "template '{0}' pushed to local template pool.", templateName);

                // An empty name from the pool leaves both ScanTemplateName and ReadyToScan
                // unchanged.
                if (String.Empty != templateName)
                {
                    ScanTemplateName = templateName;
                    ReadyToScan = true;
                }

            }
            else
            {
                // The virtual path passes the content to VirtualScan under a fixed base file name
                // and marks the job ready without recording a template name, so CleanupJob has no
                // pool template to delete for it.
                VirtualScan virtualScan = new VirtualScan(templateContent, "testIt");
                virtualScan.Submit();
                ReadyToScan = true;
            }

            Logger.LogVerbose(methodName, "ReadyToScan={0}, IsDeviceVirtual={1}",
                ReadyToScan.ToString(), IsDeviceVirtual.ToString());
        } //end pushTemplate

        #endregion Private Methods

        /// <summary>
        /// This method pings SSTemplateSvc for liveness.
        /// It expects that it is running on a separate thread from Ping.aspx's response.
        /// </summary>
        public void PingTemplateSvc()
        {
            Logger.LogInfo("PingTemplateSvc", "Start");
            // The flags are reset first, so a poller sees the ping as in progress. pingSuccessful
            // becomes true only if the no-op call returns without throwing.
            pingComplete = false;
            pingSuccessful = false;
            try
            {
                try
                {
                    MFDConnection.MFDConnection mfd = new MFDConnection.MFDConnection(MfdData, credentials);
                    mfd.TemplateSvcNoOp();
                    pingSuccessful = true;
                }
                catch (Exception ex)
                {
                    // A failed ping is only logged as a warning; the caller learns of it through
                    // IsPingSuccessful staying false.
                    Logger.LogWarning(MODULE_NAME + ".PingTemplateSvc", "Caught: {0} (ignoring)", ex.Message);
                }
            }
            finally
            {
                // Set in finally so that a waiting poller is released whatever happened in the
                // try.
                pingComplete = true;
            }

            Logger.LogInfo("PingTemplateSvc", "End");
        }

        public override bool IsNextPageAvailable
        {
            get
            {
                // there is never another page but we still want to say yes
                // so the enumerate method will be called again
                BrowsePageID page = pageID;
                return (true);
            }
        }

        /// <summary>
        /// Hands out the pushed template name once and clears ReadyToScan, so the next call returns
        /// an empty string until PushTemplate runs again. For example, after a push that returned
        /// name T, the first call returns T and the second returns empty. On a virtual device, the
        /// result is empty in both cases.
        /// </summary>
        public override string PrepareForScan()
        {
            string scanTemplateName = string.Empty;
            if (ReadyToScan && ScanTemplateName != string.Empty)
            {
                Logger.LogVerbose(MODULE_NAME + ".PrepareForScan", "Ready to scan using template '{0}'.", ScanTemplateName);
                scanTemplateName = ScanTemplateName;
                ReadyToScan = false;

                // Virtual Scan fix.  For scan tests, the template needs to pass through
                // here unaltered - the URL doesn't work here.
                if (IsDeviceVirtual)
                    scanTemplateName = string.Empty;
            }

            Logger.LogVerbose(MODULE_NAME + ".PrepareForScan", "Returning JSTemplateName '{0}'.", scanTemplateName);
            return scanTemplateName;
        }
    }

    /// <summary>
    /// Carries a template name as event data; the name is fixed at construction.
    /// </summary>
    public class ScanEventArgs : EventArgs
    {
        private string templateName;

        public ScanEventArgs(string templateName)
        {
            this.templateName = templateName;
        }

        public string TemplateName
        {
            get { return this.templateName; }
        }
    }

    /// <summary>
    /// Imitates a scan by writing the template and a copy of a sample image into an inbox folder,
    /// both under one base file name. The two paths come from the Debug registry settings, and a
    /// lock directory exists while the files are being written.
    /// </summary>
    public class VirtualScan
    {
        /// <summary>
        /// Supplies the inbox folder and sample image paths that Copy reads.
        /// </summary>
        RegistryManager regManDebug = new RegistryManager("Debug");

        private string templateContent;
        private string baseFileName;

        public VirtualScan(string templateContent, string baseFileName)
        {

            this.templateContent = templateContent;
            this.baseFileName = baseFileName;
        }

        private void UpdateTemplate()
        {
            // Every occurrence of "TIFF_V6;" gets a DocumentObjectName line naming the base file.
            // With base name testIt, that line sets DocumentObjectName to "testIt". A template
            // without that text is written unchanged.
            string match = String.Format("TIFF_V6;\n     string DocumentObjectName = \"{0}\";", baseFileName);
            templateContent = templateContent.Replace("TIFF_V6;", match);
        }

        private void Copy()
        {
            // There are two files that need to be copied to the MivaLix inbox:
            // So lets declare their destination paths

            string destDirectory = regManDebug.Read("mivalixInbox", @"C:\ApolloDSP\hercules\PlatformServices\Data\inbox");
            string virtualScanImage = regManDebug.Read("virtualScanImage", @"C:\Indiana\Data\TestImages\doc.tif");
            // Lock Directory - Directory  

            string lokDir = System.IO.Path.Combine(destDirectory, baseFileName + ".lck");
            // The .lck directory is created before either file is written and removed after both,
            // so it marks the base name as still being written.
            System.IO.Directory.CreateDirectory(lokDir);
            // Document Template File - NewTestImage.tif.xst
            string xst = System.IO.Path.Combine(destDirectory, baseFileName + ".xst");
            // StreamWriter replaces any existing .xst file with the same base name.
            System.IO.TextWriter writer = new System.IO.StreamWriter(xst);
            writer.Write(templateContent);
            writer.Close();

            // Document File - testDocument.tif 
            string tif = System.IO.Path.Combine(destDirectory, baseFileName + System.IO.Path.GetExtension(virtualScanImage));
            // The image keeps its own extension but takes the base file name, and the overwrite
            // flag replaces any earlier copy. For example, doc.tif becomes testIt.tif.
            System.IO.File.Copy(virtualScanImage, tif, true);

            // now remove the lock file - should be last
            System.IO.Directory.Delete(lokDir);

        }

        public void Submit()
        {
            // Null or empty content makes Submit do nothing, so no files are written.
            // UpdateTemplate runs before Copy so that the written template already contains the
            // object name.
            if (templateContent != null && String.Empty != templateContent)
            {
                UpdateTemplate();
                Copy();
            }
        }
    } //end class virtualScan

}
