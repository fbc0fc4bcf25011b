/*
 * Wraps two SOAP web services on a device: one that adds, reads, updates, deletes and lists
 * application registrations, and one that stores and deletes templates. Each manager creates its
 * generated stub in the constructor, and every later method shares that stub and its URL. Each
 * call validates where needed, logs, fills a request object, calls the stub, and turns a
 * SoapException into a typed exception by reading the root element name of the fault detail XML.
 * Any other failure becomes a generic unknown exception. Update and delete send a checksum, which
 * the matching GetCurrentState method reads from the device and returns as 0 if the read fails.
 */
using System;
using System.Collections;
using System.Net;
using System.Xml;
using System.Web.Services.Protocols;

using Obrefen.MivaLix.PluginApp.Common;



namespace Obrefen.MivaLix.PluginApp.MFDConnection
{



    /// <summary>
    /// Manager class for CUI Registration API
    /// </summary>
    internal class CuiRegistrationManager
    {
        // registration management service URL
        private const string RegistrationAPI_RDir = "webservices/office/cuiregistration/1/";

        /// <summary>
        /// Constructor that sets WebService administrator's credentials and target URL
        /// </summary>
        /// <param name="deviceUrl">URL for device</param>
        /// <param name="creds">device admin credentials</param>
        internal CuiRegistrationManager(string deviceUrl, ICredentials creds)
        {
            // The stub is created once and kept in svc, so every method of this instance talks to
            // the same device URL with the same credentials and security header.
            svc = new cuiRegistrationStub.CUIRegistrationService();
            svc.Url = deviceUrl.EndsWith("/") ? deviceUrl + RegistrationAPI_RDir : deviceUrl + "/" + RegistrationAPI_RDir;
            
            // associate device admin credentials to service requests    
            svc.Credentials = (creds == null)?  CredentialCache.DefaultCredentials : creds;

            // Disable all proxies
            svc.Proxy = GlobalProxySelection.GetEmptyWebProxy();

            // set the UsernameToken header because builtin is not supported
            NetworkCredential nCreds = (NetworkCredential)creds;
            // The WS-Security settings are put on the stub's request SOAP context here, in the
            // constructor, and not in each service method.
            Microsoft.Web.Services2.SoapContext context = svc.RequestSoapContext;
            // With MustUnderstand set to false, the Security header is not flagged as one the
            // receiver is required to process.
            context.Security.MustUnderstand = false;
            // creds must be null or a NetworkCredential, because the cast above fails on any other
            // ICredentials type. When it is null, HTTP falls back to the default credentials and
            // no UsernameToken is added to the header.
            if (nCreds != null)
            {
                // SendHashed puts a digest of the password into the UsernameToken instead of the
                // plain password text.
                Microsoft.Web.Services2.Security.Tokens.UsernameToken userTok = new 
                    Microsoft.Web.Services2.Security.Tokens.UsernameToken(nCreds.UserName, 
                    nCreds.Password, Microsoft.Web.Services2.Security.Tokens.PasswordOption.SendHashed);
                // The token is added to the context's token collection, so it goes into the
                // Security header of the outgoing requests.
                context.Security.Tokens.Add(userTok);
            }
            // set the timestamp response
            context.Security.Timestamp.TtlInSeconds = 168000; 

            return;
        }



        //////////
        // PUBLIC SERVICE METHODS
        //////////

        /// <summary>
        /// Method to place a registration request for the specified appURL
        /// </summary>
        /// <param name="registrationID">Device-wide registration ID</param>
        /// <param name="appUrl">Fully qualified URL for MivaLix application</param>
        /// <param name="descriptionUrl">URL for MivaLix description</param>
        /// <param name="isDisabled">Whether the smartseend application should be disabled</param>
        /// <param name="largeIconUrl">URL for MivaLix large icon</param>
        /// <param name="smallIconUrl">URL for MivaLix small icon</param>
        /// <param name="vendorName">vendor name</param>
        /// <param name="adminDesc">Description in Admin section of CUI</param>
        internal void RegisterApplication(string registrationID, string appUrl, 
            string descriptionUrl, bool isDisabled, string largeIconUrl, 
            string smallIconUrl, string vendorName, string adminDesc)
        {
            // This tag names the source in every log entry this method writes.
            const string METHOD = "CuiRegistrationManager.RegisterApplication";
            Logger.LogInfo(METHOD, "Add registration '{0}' to device '{1}'.", 
                registrationID, svc.Url);
            
            // The argument checks run after the first log line, so a rejected call is still
            // logged. The exception message is just the parameter name.
            if ((registrationID == null) || (registrationID.Length == 0))
            {
                throw new System.ArgumentException("registrationID");
            }
            // appUrl is required here. The other string inputs are optional.
            if ((appUrl == null) || (appUrl.Length == 0))
            {
                throw new System.ArgumentException("appUrl");
            }
            // Optional strings are turned from null into "", so the registration never carries
            // null for the description, the description URL or either icon URL.
            cuiRegistrationStub.Registration reg = new cuiRegistrationStub.Registration();
            reg.Description = ( adminDesc == null ) ?  "" : adminDesc;
            reg.DescriptionUrl = ( descriptionUrl == null ) ?  "" : descriptionUrl;
            reg.IsDisabled = isDisabled;
            // XmlSerializer writes a value-type field only when its matching Specified flag is
            // true. Without this, IsDisabled would be left out of the request even when it is
            // false.
            reg.IsDisabledSpecified = true;
            reg.LargeIconUrl = ( largeIconUrl == null ) ?  "" : largeIconUrl;
            reg.Name = registrationID;
            // Each registration made here declares one Provides entry, of type xeSERVICE with
            // MustProvide set to true. UpdateRegistration does not set Provides.
            cuiRegistrationStub.RegistrationProvides provide = new cuiRegistrationStub.RegistrationProvides();
            provide.Type = cuiRegistrationStub.ApplicationType.xeSERVICE;
            provide.MustProvide = true;
            reg.Provides = new cuiRegistrationStub.RegistrationProvides[] { provide };
            reg.SmallIconUrl = ( smallIconUrl == null ) ?   "" : smallIconUrl;
            reg.Url = appUrl;
            // vendorName is the one optional string that is not normalized, so a null value goes
            // through as null.
            reg.VendorName = vendorName; 
                       
            // Every field is logged before the call, so the exact values sent are on record even
            // if the call fails.
            Logger.LogInfo(METHOD, 
                "Registration request on device {0}:  ID={1} AppUrl='{2}' " +
                "Description='{3}' DescriptionUrl='{4}' isDisabled={5} LgIcon='{6}' SmIcon='{7}' " +
                "Vendor='{8}'", svc.Url, reg.Name, reg.Url, reg.Description, reg.DescriptionUrl, reg.IsDisabled.ToString(),
                reg.LargeIconUrl, reg.SmallIconUrl,
                reg.VendorName );
            // Only the request building and the service call are inside the try. The argument
            // checks above throw ArgumentException directly and are not wrapped.
            try
            {

                cuiRegistrationStub.PutRegistrationRequest request =  new Obrefen.MivaLix.PluginApp.MFDConnection.cuiRegistrationStub.PutRegistrationRequest();
                // The whole Registration object goes in the entry field of the put request.
                request.entry = reg;

                // actual interface call
                svc.PutRegistration(request);
                // This success line is written only when PutRegistration returns without throwing.
                Logger.LogInfo(METHOD, "Registration of ID {0} on device '{1}' successful.", reg.Name, svc.Url);
                
            } 
            catch (SoapException soapEx)
            {
                Logger.LogError(METHOD, "Call on device '{0}' registration API caught: {1}", svc.Url, MFDConnection.FixSoapMsgString(soapEx));
                // ParseSoapException builds the exception and returns it, and it is thrown here.
                // registrationID is passed along so that exceptions such as
                // RegistrationExistsException can name the entry.
                throw ParseSoapException(soapEx, registrationID);
            }
            catch (Exception ex)
            {
                Logger.LogError(METHOD, "Call on device '{0}' registration API caught: {1}", svc.Url, ex.Message);
                // Non-SOAP failures, such as transport errors, are wrapped. Only the message text
                // is carried into the UnknownRegistrationException.
                throw new UnknownRegistrationException(ex.Message);
            }
        }


        /// <summary>
        /// Delete an existing registration
        /// </summary>
        /// <param name="registrationID">registration identifier</param>
        /// <param name="currentState">registration state</param>
        internal void DeleteRegistration(string registrationID, int currentState)
        {
            // Unlike RegisterApplication, this method checks its argument before it logs anything.
            if ((registrationID == null) || (registrationID.Length == 0))
            {
                throw new System.ArgumentException("registrationID");
            }
            const string METHOD = "CuiRegistrationManager.DeleteRegistration";
            Logger.LogInfo(METHOD, "Delete registration '{0}' on device '{1}'.", registrationID, svc.Url);
            try
            {
                cuiRegistrationStub.DeleteRegistrationRequest request = new Obrefen.MivaLix.PluginApp.MFDConnection.cuiRegistrationStub.DeleteRegistrationRequest();
                // currentState goes to the service as the checksum of the entry. If the service
                // rejects it with an InvalidChecksumException detail, the caller receives an
                // InconsistentRegistrationStateException.
                request.checksum = currentState;
                request.name = registrationID;

                // actual interface call
                svc.DeleteRegistration(request);
                Logger.LogInfo(METHOD, "Registration '{0}' on device '{1}' successfully deleted.", registrationID, svc.Url);
            } 
            catch (SoapException soapEx)
            {
                Logger.LogError(METHOD, "Call on device '{0}' registration API caught: {1}", svc.Url, MFDConnection.FixSoapMsgString(soapEx));
                // SOAP faults are mapped in the same way as in every other registration call,
                // using the registration name for the messages.
                throw ParseSoapException(soapEx, registrationID);
            }
            catch (Exception ex)
            {
                Logger.LogError(METHOD, "Call on device '{0}' registration API caught: {1}", svc.Url, ex.Message);
                throw new UnknownRegistrationException(ex.Message);
            }
            return;
        }

        /// <summary>
        /// Fetches an existing registration
        /// </summary>
        /// <param name="registrationID">registration identifier</param>
        /// <returns>Fetched registration</returns>
        internal cuiRegistrationStub.GetRegistrationResponse GetRegistration(string registrationID)
        {
            if((registrationID == null) || (registrationID.Length == 0))
            {
                throw new System.ArgumentException("registrationID");
            }
            const string METHOD = "CuiRegistrationManager.GetRegistration";
            Logger.LogInfo(METHOD, "Get registration '{0}' on device '{1}'.", registrationID, svc.Url);
            try
            {
                // The request carries only the registration name.
                cuiRegistrationStub.GetRegistrationRequest request = new Obrefen.MivaLix.PluginApp.MFDConnection.cuiRegistrationStub.GetRegistrationRequest();
                request.name = registrationID;

                // actual interface call
                cuiRegistrationStub.GetRegistrationResponse response = svc.GetRegistration(request);
                Logger.LogInfo(METHOD, "Registration '{0}' on device '{1}' successfully fetched.", 
                    registrationID, svc.Url);
                // The raw stub response is returned unchanged, so callers read its fields,
                // including checksum, themselves.
                return response;
            } 
            catch (SoapException soapEx)
            {
                Logger.LogError(METHOD, "Call on device '{0}' registration API caught: {1}", svc.Url, MFDConnection.FixSoapMsgString(soapEx));
                // A missing entry comes back as RegistrationNotFoundException if the fault
                // detail's root element is named RegistrationNotFoundException.
                throw ParseSoapException(soapEx, registrationID);
            }
            catch (Exception ex)
            {
                Logger.LogError(METHOD, "Call on device '{0}' registration API caught: {1}", svc.Url, ex.Message);
                throw new UnknownRegistrationException(ex.Message);
            }
        }

        /// <summary>
        /// Updates an existing registration
        /// </summary>
        /// <param name="registrationID"></param>
        /// <param name="currentState"></param>
        /// <param name="appUrl"></param>
        /// <param name="descriptionUrl"></param>
        /// <param name="isDisabled"></param>
        /// <param name="largeIconUrl"></param>
        /// <param name="smallIconUrl"></param>
        /// <param name="adminDesc"></param>
        internal void UpdateRegistration(string registrationID, int currentState, string appUrl, 
            string descriptionUrl, bool isDisabled, string largeIconUrl, string smallIconUrl, string adminDesc)
        {
            // Only registrationID is checked. appUrl and the other strings go into the entry as
            // given, including null, unlike in RegisterApplication.
            if((registrationID == null) || (registrationID.Length == 0))
            {
                throw new System.ArgumentException("registrationID");
            }
            const string METHOD = "CuiRegistrationManager.UpdateRegistration";
            Logger.LogInfo(METHOD, "Update registration '{0}' on device '{1}'.", registrationID, svc.Url);
            // The entry is built from scratch, and VendorName and Provides are not set on it.
            cuiRegistrationStub.Registration reg =  new Obrefen.MivaLix.PluginApp.MFDConnection.cuiRegistrationStub.Registration();
            reg.Description = adminDesc;
            reg.DescriptionUrl = descriptionUrl;
            reg.IsDisabled = isDisabled;
            // This must be true so that IsDisabled is serialized, for the same reason as in
            // RegisterApplication.
            reg.IsDisabledSpecified = true;
            reg.LargeIconUrl = largeIconUrl;
            reg.Name = registrationID;
            reg.SmallIconUrl = smallIconUrl;
            reg.Url = appUrl;
            
            Logger.LogInfo(METHOD, 
                "Registration request on device {0}:  ID={1} AppUrl='{2}' " +
                "Description='{3}' DescriptionUrl='{4}' isDisabled={5} LgIcon='{6}' SmIcon='{7}' ", 
                svc.Url, reg.Name, reg.Url, reg.Description, reg.DescriptionUrl, reg.IsDisabled.ToString(),
                reg.LargeIconUrl, reg.SmallIconUrl);
            try
            {
                cuiRegistrationStub.UpdateRegistrationRequest request = new Obrefen.MivaLix.PluginApp.MFDConnection.cuiRegistrationStub.UpdateRegistrationRequest();
                // The checksum and the new entry are sent together, so the update is tied to the
                // state the caller last read.
                request.checksum = currentState;
                request.entry = reg;

                // actual interface call
                svc.UpdateRegistration(request);
                Logger.LogInfo(METHOD, "Registration '{0}' on device '{1}' successfully updated.",
                    registrationID, svc.Url);
            } 
            catch (SoapException soapEx)
            {
                Logger.LogError(METHOD, "Call on device '{0}' registration API caught: {1}",
                    svc.Url, MFDConnection.FixSoapMsgString(soapEx));
                // Faults are mapped the same way, so an InvalidChecksumException detail carries
                // the checksum parsed from the detail when one can be read.
                throw ParseSoapException(soapEx, registrationID);
            }
            catch (Exception ex)
            {
                Logger.LogError(METHOD, "Call on device '{0}' registration API caught: {1}", svc.Url, ex.Message);
                throw new UnknownRegistrationException(ex.Message);
            }
        }

        /// <summary>
        /// Gets the current state of the MivaLix registration  
        /// </summary>
        /// <returns>state checksum, or 0 if it could not be fetched</returns>
        /// <param name="registrationID">Device-wide registration ID</param> 
        internal int GetCurrentState(string registrationID)
        {
            // registrationID is not validated here. Any failure, including a SOAP fault, is caught
            // below.
            try
            {
                cuiRegistrationStub.GetRegistrationRequest request = new Obrefen.MivaLix.PluginApp.MFDConnection.cuiRegistrationStub.GetRegistrationRequest();
                request.name = registrationID;

                // interface call
                cuiRegistrationStub.GetRegistrationResponse response = svc.GetRegistration(request);
                Logger.LogInfo("CuiRegistrationManager.GetCurrentState", "returning current state: " + response.checksum.ToString());
                // The checksum from GetRegistration is what callers pass back as currentState to
                // UpdateRegistration or DeleteRegistration.
                return response.checksum;
            }
            catch ( Exception ex )
            {
                // Every exception is logged in full, by concatenating its ToString, and turned
                // into 0. A return value of 0 therefore comes both from a failure and from a
                // device that reports a checksum of 0.
                Logger.LogError("CuiRegistrationManager.GetCurrentState", "Returning 0 after catching error: " + ex);
                return 0;
            }
        }

        /// <summary>
        /// Lists all registrations on the currently-connected device
        /// </summary>
        /// <exception cref="UnknownRegistrationException">on unknown soap exception</exception>
        internal string[] ListRegistrations()
        {
            try
            {
                // A new, empty ListRegistrationsRequest is sent, because listing takes no
                // parameters.
                cuiRegistrationStub.ListRegistrationsResponseElement[] regs = svc.ListRegistrations(new Obrefen.MivaLix.PluginApp.MFDConnection.cuiRegistrationStub.ListRegistrationsRequest());
                ArrayList outList = new ArrayList();
                // A null array from the stub gives an empty result array instead of an exception.
                if ( regs != null )
                {
                    foreach ( cuiRegistrationStub.ListRegistrationsResponseElement reg in regs )
                    {
                        // Entries with a null or empty name are skipped with a warning. Names "A",
                        // "" and "B" give {"A", "B"}.
                        if ( (reg.name == null) || ( reg.name.Length == 0 ) )
                        {
                            Logger.LogWarning("CuiRegistrationManager.ListRegistrations", "Found empty registration entry -- ignoring it.");
                            continue;
                        }
                        outList.Add(reg.name);
                    }
                }
                // ToArray with typeof(string) produces a typed string[] from the untyped
                // ArrayList.
                return(string[]) outList.ToArray(typeof(string));
            }
            catch ( SoapException soapEx )
            {
                Logger.LogError("CuiRegistrationManager.ListRegistrations", "Call on device '{0}' registration API caught: {1}", svc.Url,  MFDConnection.FixSoapMsgString(soapEx));
                // String.Empty is passed as the registration id because no single registration is
                // involved, so exceptions that name an entry get an empty name.
                throw ParseSoapException(soapEx, String.Empty);
            }
            catch ( Exception ex )
            {
                // Unlike the other methods, this catch-all does not log before it wraps the
                // exception.
                throw new UnknownRegistrationException(ex.Message); // catch-all error
            }
        }


        //////////
        // PRIVATE METHODS
        //////////
        /// <summary>
        /// convert SOAP exceptions with known details elements to SS exceptions
        /// </summary>
        /// <param name="soapEx"></param>
        /// <param name="regID">registration id (for use in exception messages)</param>
        /// <returns></returns>
        private static Exception ParseSoapException(SoapException soapEx, string regID)
        {
            // Builds the exception without throwing it, and every path returns exactly one
            // exception.
            Exception retEx;
            
            // check incoming message and see if we recognize it
            if ( (soapEx.Detail != null) && ( soapEx.Detail.InnerXml != null ) )
            {
                // convert to XML document
                XmlDocument detailsDoc;
                // The detail's inner XML must have a single root element. An empty string or
                // several sibling elements make LoadXml throw, which gives the unknown result
                // below.
                try
                {
                    detailsDoc = new XmlDocument();
                    detailsDoc.LoadXml(soapEx.Detail.InnerXml);
                }
                catch ( Exception )
                {
                    // can't interpret the inner xml as well formed XML, so just pass what we
                    // know along up the chain...
                    retEx = new UnknownRegistrationException(MFDConnection.FixSoapMsgString(soapEx));
                    // A detail that is not well-formed XML gives an UnknownRegistrationException
                    // that holds the SOAP message text.
                    return retEx;
                }

                // The match uses LocalName, so a namespace prefix is ignored. For example,
                // <ns:RegistryFullException xmlns:ns="..."/> matches RegistryFullExc.
                switch ( detailsDoc.DocumentElement.LocalName )
                {
                    case RegExistsExc:
                        retEx = new RegistrationExistsException(regID);
                        break;
                    
                    case RegistryFullExc:
                        retEx = new RegistryFullException();
                        break;
                   
                    case RegNotFoundExc:
                        retEx = new RegistrationNotFoundException(regID);
                        break;
                   
                    case UnsupportedArgExc:
                        // construct an UnsupportedApplicationType exception
                        ArrayList supportedTypes = new ArrayList();
                        // The text of every node that the query "ApplicationType" selects from the
                        // detail document goes into the supported-types array, in document order.
                        // The array is empty when nothing matches.
                        foreach ( XmlElement typeNode in detailsDoc.SelectNodes("ApplicationType") )
                        {
                            supportedTypes.Add(typeNode.InnerText);
                        }
                        retEx = new UnsupportedApplicationTypeException((String[]) supportedTypes.ToArray(typeof(String)));
                        break;
                   
                    case InvalidArgExc:
                        // An ArgumentException with no message is returned, so the detail contents
                        // are not passed on.
                        retEx = new ArgumentException();
                        break;
                    
                    case InconsistentStateExc:
                        // fetch the current checksum from the XML doc if we can
                        // (this value will not be valid in the case of a DeleteRegistration call)
                        try
                        {
                            // "//Checksum" takes the first element named Checksum at any depth.
                            // For example,
                            // <InvalidChecksumException><Checksum>42</Checksum></InvalidChecksumException>
                            // gives 42.
                            XmlNode checksumNode = detailsDoc.SelectSingleNode("//Checksum"); // any node anywhere that has this name
                            string checksum = checksumNode.InnerText;
                            int checksumVal = Int32.Parse(checksum);
                            retEx = new InconsistentRegistrationStateException(checksumVal);
                        }
                        catch ( Exception )
                        {
                            // A missing Checksum node, which fails on InnerText, or text that
                            // Int32.Parse rejects both end here, with a checksum of 0.
                            retEx = new InconsistentRegistrationStateException(0);  // let client retry
                        }
                        break;

                    case FailedAuthentication:
                        // map CUI FailedAuthentication Exception to SS AuthenticationFailedException class
                        retEx = new AuthenticationFailedException();
                        break;

                    default:
                        // For an unrecognized root element, the raw detail XML becomes the
                        // message, with curly braces swapped for square brackets, so "{x}" becomes
                        // "[x]" and the text holds no format placeholders.
                        retEx = new UnknownRegistrationException(soapEx.Detail.InnerXml.Replace("{", "[").Replace("}", "]"));
                        break;
                }
                return retEx;
            }



            // Reached only when the fault has no detail element, or its InnerXml is null.
            retEx = new UnknownRegistrationException(MFDConnection.FixSoapMsgString(soapEx));  // unknown soap error

            return retEx;
        }




        //////////
        // PRIVATE FIELDS
        //////////

        private cuiRegistrationStub.CUIRegistrationService svc = null;   // service stub

        // constants used for detecting certain exception conditions that we know how to handle
        private const string FailedAuthentication   = "FailedAuthentication";
        /// <summary>
        /// Each constant below is compared with the root element's LocalName in ParseSoapException,
        /// and only an exact, case-sensitive match counts.
        /// </summary>
        private const string InvalidArgExc          = "InvalidArgumentException";
        /// <summary>
        /// The constant's name differs from its value: it matches the service's
        /// "InvalidChecksumException" detail.
        /// </summary>
        private const string InconsistentStateExc   = "InvalidChecksumException";
        private const string RegExistsExc           = "RegistrationExistsException";
        private const string RegNotFoundExc         = "RegistrationNotFoundException";
        private const string RegistryFullExc        = "RegistryFullException";
        /// <summary>
        /// A detail with this root element is mapped to UnsupportedApplicationTypeException, not to
        /// ArgumentException.
        /// </summary>
        private const string UnsupportedArgExc      = "UnsupportedArgumentException";


    } // end of class CuiRegistrationManager



    /// <summary>
    ///Manager class for TALRIRA Template Pool WebService 
    /// </summary>
    public class TalriraTemplateManager
    {
        // service url
        private const string TalriraTemplateMgmtSvcURL = "https://{0}/webservices/office/template_management/1/";

        public TalriraTemplateManager(string deviceAddress)
        {
            // The stub lives in svc, and every method of this instance uses it.
            svc = new templateManagementStub.TalriraTemplateManagementService();
            svc.Url = String.Format( TalriraTemplateMgmtSvcURL, deviceAddress );
            // Proxies are bypassed for every call on this stub, as they are for the registration
            // service.
            svc.Proxy = GlobalProxySelection.GetEmptyWebProxy();
            return;
        }


        /// <summary>
        /// Neither argument is checked, so null or empty names and contents go to the service as
        /// given.
        /// </summary>
        public void PutTemplate( string templateName, string templateContents )
        {
            const string METHOD = "TalriraTemplateManager.PutTemplate";
            Logger.LogInfo(METHOD, "Put template '{0}' on device '{1}'.", 
                templateName, svc.Url);
            // The request is built outside the try because filling its fields involves no service
            // call.
            templateManagementStub.PutTemplateRequest putReq = new Obrefen.MivaLix.PluginApp.MFDConnection.templateManagementStub.PutTemplateRequest();
            putReq.templateName = templateName;
            putReq.templateContent = templateContents;
            try
            {
                Logger.LogInfo(METHOD, "Ready to push template '{0}' on device '{1}'.",
                    templateName, svc.Url);
                svc.PutTemplate( putReq );
                Logger.LogInfo(METHOD, "successful for template '{0}' on device '{1}' succeeded.",
                    templateName, svc.Url);
            } 
            catch (SoapException soapEx)
            {
                Logger.LogError(METHOD, "Call on device '{0}' template pool API caught: {1}",
                    svc.Url, MFDConnection.FixSoapMsgString(soapEx));
                // -1 stands in as the checksum because a put has no prior state. An
                // InvalidChecksumException detail here would produce an exception that carries -1.
                throw ParseSoapException(soapEx,templateName,templateContents, -1);
            }
            catch (Exception ex)
            {
                Logger.LogError(METHOD, "Call on device '{0}' registration API caught: {1}",
                    svc.Url, ex.Message);
                // Non-SOAP failures become an UnknownMFDTemplatePoolException with only the
                // message text.
                throw new UnknownMFDTemplatePoolException(ex.Message);
            }
        }

        /// <summary>
        /// currentState should come from GetCurrentState, and it is sent as priorChecksum.
        /// </summary>
        public void DeleteTemplate( string templateName, int currentState )
        {
            const string METHOD = "TalriraTemplateManager.DeleteTemplate";
            Logger.LogInfo(METHOD, "Delete template '{0}' on device '{1}'.", 
                templateName, svc.Url);
            try
            {
                templateManagementStub.DeleteTemplateRequest req = new Obrefen.MivaLix.PluginApp.MFDConnection.templateManagementStub.DeleteTemplateRequest();
                req.templateName = templateName;
                // priorChecksum ties the delete to the template state the caller last read.
                req.priorChecksum = currentState;
                svc.DeleteTemplate( req );
                Logger.LogInfo(METHOD, "successful for template '{0}' on device '{1}' succeeded.",
                    templateName, svc.Url);
            } 
            catch (SoapException soapEx)
            {
                Logger.LogError(METHOD, "Call on device '{0}' template pool API caught: {1}",
                    svc.Url, MFDConnection.FixSoapMsgString(soapEx));
                // The checksum that was sent, not one read from the fault, is what goes into an
                // InconsistentMFDTemplatePoolStateException. null is passed as the content because
                // a delete has none.
                throw ParseSoapException(soapEx,templateName,null, currentState);
            }
            catch (Exception ex)
            {
                Logger.LogError(METHOD, "Call on device '{0}' registration API caught: {1}",
                    svc.Url, ex.Message);
                throw new UnknownMFDTemplatePoolException(ex.Message);
            }
        }

        /// <summary>
        /// Calls GetInterfaceVersion and discards the response. It returns normally if the service
        /// answers and throws a mapped exception otherwise.
        /// </summary>
        public void TemplateSvcNoOp()
        {
            const string METHOD = "TalriraTemplateManager.TemplateSvcNoOp";
            Logger.LogInfo(METHOD, "TemplateSvcNoOp on device '{0}'.", svc.Url);
            try
            {
                templateManagementStub.GetInterfaceVersionRequest req = 
                    new Obrefen.MivaLix.PluginApp.MFDConnection.templateManagementStub.GetInterfaceVersionRequest();
                svc.GetInterfaceVersion( req );
                Logger.LogInfo(METHOD, "successful on device '{0}'.", svc.Url);

            }
            catch ( SoapException soapEx)
            {
                Logger.LogError(METHOD, "Call on device '{0}' template pool API caught: {1}",
                    svc.Url, MFDConnection.FixSoapMsgString(soapEx));
                // With null names and a checksum of -1, any exception that names a template or a
                // checksum carries those values.
                throw ParseSoapException(soapEx,null,null, -1);
            }
            catch (Exception ex)
            {
                Logger.LogError(METHOD, "Call on device '{0}' registration API caught: {1}",
                    svc.Url, ex.Message);
                throw new UnknownMFDTemplatePoolException(ex.Message);
            }

        }

        /// <summary>
        /// Gets the current state of the template 
        /// </summary>
        /// <returns>state checksum, or 0 if it could not be fetched</returns>
        internal int GetCurrentState(string templateName)
        {
            // Any failure, including a missing template, is logged and returned as 0, the same way
            // as in the registration GetCurrentState.
            try
            {
                templateManagementStub.GetTemplateRequest request = new Obrefen.MivaLix.PluginApp.MFDConnection.templateManagementStub.GetTemplateRequest();
                request.templateName = templateName;

                templateManagementStub.GetTemplateResponse response = svc.GetTemplate( request );
                Logger.LogInfo("TalriraTemplateManager.GetCurrentState", "returning current state: " + response.TemplateChecksum.ToString());
                // The template checksum is what callers pass as currentState to DeleteTemplate.
                return response.TemplateChecksum;
            }
            catch ( Exception ex )
            {
                Logger.LogError("TalriraTemplateManager.GetCurrentState", "Returning 0 after catching error: " + ex);
                return 0;
            }
        }

        /// <summary>
        /// This is internal static, so code elsewhere in the assembly can map template faults
        /// without an instance. It has the same structure as the registration parser.
        /// </summary>
        internal static Exception ParseSoapException(SoapException soapEx, string templateName, 
            string templateContent, int currentState)
        {
            Exception retEx;
            
            // check incoming message and see if we recognize it
            if ( (soapEx.Detail != null) && ( soapEx.Detail.InnerXml != null ) )
            {
                // convert to XML document
                System.Xml.XmlDocument detailsDoc;
                try
                {
                    detailsDoc =  new System.Xml.XmlDocument();
                    // Detail XML that is empty or has more than one root makes LoadXml throw, and
                    // the catch below then returns an unknown exception.
                    detailsDoc.LoadXml(soapEx.Detail.InnerXml);
                }
                catch ( Exception )
                {
                    // can't interpret the inner xml as well formed XML, so just pass what we
                    // know along up the chain...
                    retEx = new UnknownMFDTemplatePoolException( MFDConnection.FixSoapMsgString(soapEx) );
                    return retEx;
                }

                // The root element's LocalName picks the exception type, with namespace prefixes
                // ignored.
                switch ( detailsDoc.DocumentElement.LocalName )
                {
                    case UnauthorizedExc:
                        retEx = new MFDTemplatePoolAuthorizationException();
                        break;
                    
                    case TemplateExistsExc:
                        retEx = new TemplateExistsException(templateName);
                        break;
                    
                    case InvalidTemplateExc:
                        // The rejected template content is carried into BadTemplateException. It
                        // is null when the fault comes from DeleteTemplate or TemplateSvcNoOp.
                        retEx = new BadTemplateException(templateContent);
                        break;

                    case RepositoryFullExc:
                        retEx = new MFDTemplatePoolFullException();
                        break;
                    
                    case NoSuchTemplateExc:
                        retEx = new TemplateNotFoundException(templateName);
                        break;

                    case InvalidChecksumExc:
                        // Unlike the registration parser, this does not read a checksum from the
                        // detail. It reuses the currentState supplied by the caller.
                        retEx = new InconsistentMFDTemplatePoolStateException(currentState);
                        break;

                    default:
                        // For an unrecognized root element, the raw detail XML becomes the
                        // message, with "{" and "}" replaced by "[" and "]".
                        retEx = new UnknownMFDTemplatePoolException(soapEx.Detail.InnerXml.Replace("{", "[").Replace("}", "]"));
                        break;
                }
                return retEx;
            }

            // Soap message was not recognized, bubble up as an unknown exception
            retEx = new UnknownMFDTemplatePoolException(MFDConnection.FixSoapMsgString(soapEx)); 

            // Reached only when the fault has no detail element or its InnerXml is null.
            return retEx;
        }

        #region File Private

        /// <summary>
        /// This field has no access modifier, so it is private. The constructor sets it, and every
        /// method reads it.
        /// </summary>
        templateManagementStub.TalriraTemplateManagementService svc = null;
        
        // constants used for detecting certain exception conditions that we know how to handle
        private const string RepositoryFullExc = "RepositoryFullException";
        /// <summary>
        /// An UnauthorizedException detail becomes MFDTemplatePoolAuthorizationException.
        /// </summary>
        private const string UnauthorizedExc = "UnauthorizedException";
        private const string TemplateExistsExc = "TemplateExistsException";
        private const string InvalidTemplateExc = "InvalidTemplateException";
        private const string NoSuchTemplateExc = "NoSuchTemplateException";
        /// <summary>
        /// The same detail name the registration service uses for a checksum mismatch, here mapped
        /// to the template-pool exception.
        /// </summary>
        private const string InvalidChecksumExc = "InvalidChecksumException";
        #endregion

    } // end of class TalriraTemplateManager

}// end of namespace
