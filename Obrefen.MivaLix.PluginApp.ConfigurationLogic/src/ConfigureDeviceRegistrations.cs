namespace Obrefen.MivaLix.PluginApp.ConfigurationLogic
{
    using System;
    using System.Net;

    using Obrefen.MivaLix.PluginApp.DataManager;
    using Obrefen.MivaLix.PluginApp.Common;
    using Obrefen.MivaLix.PluginApp.MFDConnection;


    /// <summary>
    /// Class for configuring device registrations
    /// </summary>
    public class ConfigureDeviceRegistrations
    {
        /// <summary>
        /// Each instance holds its own device and registration managers, so the two Delete
        /// overloads and Register share them within one object.
        /// </summary>
        private DeviceDataManager        devMgr      = new DeviceDataManager();
        private RegisteredPluginsManager registerMgr = new RegisteredPluginsManager();

        /// <summary>
        /// Fixed once per instance at construction; a change to the setting only takes effect for
        /// objects created afterwards.
        /// </summary>
        private bool m_bIsVirtualRegistration;

        private bool IsVirtualRegistration { get { return m_bIsVirtualRegistration;} }
        #region Constructors...
        public ConfigureDeviceRegistrations()
        {
            // When the Debug setting virtualDeviceRegistration is true, device contact is skipped
            // and only the database records are changed.
            RegistryManager regToolsSettings = new RegistryManager("Debug");
            // bool.Parse throws on any text other than "true" or "false" (case-insensitive), so a
            // mistyped setting makes the constructor throw.
            m_bIsVirtualRegistration = bool.Parse(regToolsSettings.Read("virtualDeviceRegistration", "false"));
        }
        #endregion

        #region Public Interface...
        /// <summary>
        /// Removes a device from collection of registered devices.
        /// </summary>
        /// <param name="a_strApplicationID">ID of the application to unconfigure</param>
        /// <param name="a_deviceID">ID of the MFD device to be removed.</param>
        /// <param name="a_deviceAdminCredentials">credentials to access the device admin web service</param>
        /// <returns></returns>
        public OpResult Delete(String a_strApplicationID, Guid a_deviceID, ICredentials a_deviceAdminCredentials)
        {
            OpResult result = new OpResult();
            try
            {
                DeviceData deviceData = null;
                // If the device ID is unknown and Get returns null, the following line throws and
                // the catch below reports a database error.
                deviceData = devMgr.Get(a_deviceID);
                result = Delete(a_strApplicationID, a_deviceID, deviceData.DeviceName, deviceData.DeviceAddress, a_deviceAdminCredentials);
            }
            catch (Exception ex)
            {
                // Every failure here, including one from the inner Delete, is logged and returned
                // as ERROR_GENERIC_DB.
                Logger.LogError("ConfigureDeviceRegistrations::Delete", "Error getting device name and ip address {0}:  {1}.", a_deviceID.ToString(), ex.Message);
                result = new OpResult(ex, "ERROR_GENERIC_DB");
            }

            return result;
        }

        /// <summary>
        /// Removes a device from collection of registered devices.
        /// </summary>
        /// <param name="a_strApplicationID">ID of the application to unconfigure</param>
        /// <param name="a_deviceID">ID of the MFD device to be removed.</param>
        /// <param name="a_strDeviceName">display name of the device to remove</param>
        /// <param name="a_strDeviceIP">IP address of the device to remove</param>
        /// <param name="a_deviceAdminCredentials">credentials to access the device admin web service</param>
        /// <returns></returns>
        public OpResult Delete(String a_strApplicationID, Guid a_deviceID, string a_strDeviceName, string a_strDeviceIP, ICredentials a_deviceAdminCredentials)
        {
            OpResult    result = new OpResult();
            // When no credentials are passed, the process's default Windows credentials are used
            // against the device.
            ICredentials auth = CredentialCache.DefaultCredentials;
            if (null != a_deviceAdminCredentials)
            {
                auth = a_deviceAdminCredentials;
            }
            try
            {
                // Virtual registration leaves result as success, so the database records are
                // removed without ever contacting a device.
                if (!IsVirtualRegistration)
                {
                    // Attemp to remove the registration from the device...
                    MFDData      mfd     = new MFDData(a_strDeviceName, a_strDeviceIP, true);
                    MFDConnection mfdConn = new MFDConnection(mfd, null, null, auth);

                    // The server-match check means the device entry is removed only when it points
                    // back at this host; an entry owned by another server is left alone, but the
                    // local record is still deleted.
                    if (RegistrationExists(a_strApplicationID, mfdConn, true))
                    {
                        mfdConn.DeleteRegistration(a_strApplicationID);
                    }
                }
            }
            catch (RegistrationNotFoundException)
            {
                // This exception may be thrown if the application was removed
                // from the device out-of-band.
            }
            catch (AuthenticationFailedException ex)
            {
                // An authentication failure leaves result unsuccessful, so the database records
                // stay intact and the caller can retry with other credentials.
                result = new OpResult(ex, "ERROR_INCORRECT_CREDENTIALS");
            }
            catch (Exception ex)
            {
                Logger.LogException("ConfigureDeviceRegistrations", 
                    ex, "Error deleting registration {0} from device {1} - {2}: {3}", 
                    a_strApplicationID, a_strDeviceName, a_strDeviceIP, ex.Message);
                result = new OpResult(ex, "ERROR_GENERIC_CONTACT_DEVICE");
            }

            // Database records are removed only after the device side has succeeded or the
            // registration was already missing, so a device that could not be reached keeps its
            // record.
            if (result.Succeeded())
            {
                // The app was removed from the device, now delete the registration info...
                try
                {
                    // The device row is considered only when this registration row was actually
                    // deleted; a false result skips the cleanup without reporting an error.
                    if (registerMgr.Delete(a_deviceID, a_strApplicationID))
                    {
                        // Remove devices with no more registrations from database...
                        try
                        {
                            int nRegs = registerMgr.CountRegistrations(a_deviceID);
                            // A device row is kept for as long as any application is still
                            // registered on it; only the last registration removes it.
                            if (0 == nRegs)
                            {
                                devMgr.Delete(a_deviceID);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure in this cleanup is only a warning and does not change the
                            // successful result.
                            Logger.LogWarning("ConfigureDeviceRegistrations", "Could not determine if {0} - {1} should be removed from devices: {2}", a_strDeviceName, a_strDeviceIP, ex.Message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogException("ConfigureDeviceRegistrations", 
                        ex, "Error deleting registration record for {0} {1} - {2}: {3}", 
                        a_strApplicationID, a_strDeviceName, a_strDeviceIP, ex.Message);
                    result = new OpResult(ex, "ERROR_DATABASE_UPDATE");
                }
            }
            return result;
        }

        /// <summary>
        /// Get a list of device registrations that match a filter.
        /// </summary>
        /// <param name="a_strDeviceFilter">filter string to match against device name and IP address</param>
        /// <param name="a_strOrderBy">the property to sort on</param>
        /// <param name="a_bAscending">TRUE - sort in ascending order<br />FALSE - sort in descending order</param>
        /// <returns>array of DeviceRegistrationData objects that match the filter parameter ... length = 0 if none found</returns>
        public DeviceRegistrationData[] FindRegistrations(String a_strDeviceFilter, String a_strOrderBy, bool a_bAscending)
        {
            // An unrecognised or null order-by string falls back to sorting by device name.
            RegistrationsOrderBy orderBy = MapRegistrationOrderBy(a_strOrderBy);
            return registerMgr.Find(a_strDeviceFilter, orderBy, a_bAscending);
        }

        /// <summary>
        /// Get a list of device registrations that match a filter.
        /// </summary>
        /// <param name="a_strApplicationID">ID of the application to unconfigure</param>
        /// <param name="a_strDeviceFilter">filter string to match against device name and IP address</param>
        /// <param name="a_strOrderBy">the property to sort on</param>
        /// <param name="a_bAscending">TRUE - sort in ascending order<br />FALSE - sort in descending order</param>
        /// <returns>array of DeviceRegistrationData objects that match the filter parameter ... length = 0 if none found</returns>
        public DeviceRegistrationData[] FindRegistrations(string a_strApplicationID, string a_strDeviceFilter, string a_strOrderBy, bool a_bAscending)
        {
            RegistrationsOrderBy orderBy = MapRegistrationOrderBy(a_strOrderBy);
            return registerMgr.Find(a_strApplicationID, a_strDeviceFilter, orderBy, a_bAscending);
        }

        /// <summary>
        /// Gets all registered plugins sorted by device name
        /// </summary>
        /// <returns>array of DeviceRegistrationData objects ... length = 0 if none found</returns>
        public DeviceRegistrationData[] GetRegistrations()
        {
            // Same as GetRegistrations("DeviceName", true): all registrations, sorted by device
            // name in ascending order.
            return GetRegistrations("DeviceName", true);
        }

        /// <summary>
        /// Gets all registrations.
        /// </summary>
        /// <param name="a_strOrderBy">a string value of DeviceName or DeviceIPAddress</param>
        /// <param name="a_bAscending">TRUE - sort in ascending order<br />FALSE - sort in descending order</param>
        /// <returns>array of DeviceRegistrationData objects ... length = 0 if none found</returns>
        public DeviceRegistrationData[] GetRegistrations(string a_strOrderBy, bool a_bAscending)
        {
            RegistrationsOrderBy orderBy = MapRegistrationOrderBy(a_strOrderBy);
            return registerMgr.List(orderBy, a_bAscending);
        }

        /// <summary>
        /// Register a plugin with the Multifunction Device.
        /// </summary>
        /// <param name="a_strApplicationID">ID of the application to register</param>
        /// <param name="a_deviceData">MFD to register</param>
        /// <param name="a_deviceAdminCredentials">credentials to access the device admin web service</param>
        /// <returns></returns>
        public OpResult Register(string a_strApplicationID, MFDData a_deviceData, ICredentials a_deviceAdminCredentials)
        {
            OpResult result = new OpResult();

            ICredentials auth = CredentialCache.DefaultCredentials;
            if (null != a_deviceAdminCredentials)
            {
                auth = a_deviceAdminCredentials;
            }

            // Stays Guid.Empty when the device is not yet in the database; a new ID is generated
            // only after the device has been registered.
            Guid deviceID   = Guid.Empty;
            bool bSaveToDB  = false;
            MFDConnection mfdConn = null;
            
            try
            {
                // Looks up an existing device by name, and by address when there are several
                // matches; it returns true when the device must be inserted or its address
                // updated.
                bSaveToDB = ShouldDeviceBeUpdatedInDB(a_deviceData, out deviceID);
                {
                    // Existing device may already hold this registration; a new device holds none...
                    DeviceRegistrationData regData = (Guid.Empty != deviceID) ? registerMgr.Get(deviceID, a_strApplicationID) : null;
                    // The limit applies only to a new registration; re-registering an existing
                    // device/application pair is allowed even when the maximum has been reached.
                    if (null == regData)
                    {
                        // We want to add this device as a registration (checking max registration limit)...
                        Settings g = new Settings();
                        int regsMax = g.RegistrationsMax;
                        int regs = registerMgr.CountAllRegistrations();
                        // The check is against the total number of registrations across all
                        // devices; for example, with RegistrationsMax = 10 and 10 rows, the 11th
                        // is refused.
                        if (regs >= regsMax)
                        {
                            Logger.LogError("ConfigureDeviceRegistrations::Register",  "Could not set regisration for device {0} ({1}), application {2}.  Maximum registrations has been reached at {3}.",
                                            a_deviceData.DeviceName, a_deviceData.DeviceAddress, a_strApplicationID, regsMax.ToString());
                            ConfiguredLimitExceededException ex = new ConfiguredLimitExceededException("RegistrationsMax", regsMax);
                            result = new OpResult(ex, 
                                                  "ERROR_MAX_ENTRIES", 
                                                   regsMax.ToString());
                        }
                    }
                }

                // Once the limit is exceeded, result stays unsuccessful, so neither the device nor
                // the database is touched.
                if (result.Succeeded())
                {
                    if (!IsVirtualRegistration)
                    {

                        // Check if the device exists and the application is already registered...
                        mfdConn = new MFDConnection(a_deviceData, null, null, auth);
                        try
                        {
                            // The server is not matched here, so an existing entry is removed even
                            // when it points at another server before this one is added again.
                            if (RegistrationExists(a_strApplicationID, mfdConn, false))
                            {
                                // For now, we will try and remove the registration and have it added back...
                                try
                                {
                                    // Failures to remove the existing entry are ignored;
                                    // RegisterApplication below is left to fail on its own if the
                                    // entry is still there.
                                    mfdConn.DeleteRegistration(a_strApplicationID);
                                }
                                catch
                                {
                                }
                            }
                        }
                        catch (AuthenticationFailedException ex)
                        {
                            result = new OpResult(ex, "ERROR_INCORRECT_CREDENTIALS");
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError("ConfigureDeviceRegistrations::Register", "Error registering device {0} ({1}:  {2}.", a_deviceData.DeviceName, a_deviceData.DeviceAddress, ex.Message);
                            result = new OpResult(ex, "ERROR_GENERIC_CONTACT_DEVICE");
                        }

                        if (result.Succeeded())
                        {
                            Settings settings = new Settings();
                            AppRegistrationSettings appSettings = new AppRegistrationSettings(a_strApplicationID, null, null);

                            // Each URL is formed by plain concatenation, so the configured server
                            // URL and the relative paths must agree on the slash between them.
                            string mfdPluginServer  = this.ServerURL;
                            string appURL           = mfdPluginServer + appSettings.AppStartPageRDir;
                            string largeIconURL     = mfdPluginServer + appSettings.AppLargeIconRDir;
                            string smallIconURL     = mfdPluginServer + appSettings.AppSmallIconRDir;
                            String vendorName       = settings.VendorName;
                            String displayTextHandlerURL = appSettings.AppDisplayTextHandler_RDir;

                            mfdConn.RegisterApplication(a_strApplicationID, mfdPluginServer, appURL, displayTextHandlerURL, largeIconURL, smallIconURL, vendorName, appSettings.AppDescriptionForAdmins, false);
                        }
                    }
                }
            }
            catch (AuthenticationFailedException ex)
            {
                result = new OpResult(ex, "ERROR_INCORRECT_CREDENTIALS");
            }
            catch (RegistryFullException ex)
            {
                // Check if the app is registered and return success if it is...
                if (!RegistrationExists(a_strApplicationID, mfdConn, true))
                {
                    // mfdConn is null when virtual registration is on or the exception came before
                    // the connection was created; RegistrationExists returns false only in the
                    // virtual case, otherwise the null connection throws from this catch.
                    Logger.LogError("ConfigureDeviceRegistrations::Register", "Error registering device {0} ({1}:  {2}.", a_deviceData.DeviceName, a_deviceData.DeviceAddress, ex.Message);
                    result = new OpResult(ex, "ERROR_GENERIC_CONTACT_DEVICE");
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("ConfigureDeviceRegistrations::Register", "Error registering device {0} ({1}:  {2}.", a_deviceData.DeviceName, a_deviceData.DeviceAddress, ex.Message);
                result = new OpResult(ex, "ERROR_GENERIC_CONTACT_DEVICE");
            }

            if (result.Succeeded())
            {
                // The device row is written only after the device-side registration has succeeded,
                // so a failed attempt leaves no record behind.
                if (bSaveToDB)
                {
                    // Add to list of registered devices in the registry...
                    if (Guid.Empty == deviceID) deviceID = Guid.NewGuid();
                    // Called for a new device and also for an existing device whose address
                    // changed, where it updates the stored address.
                    if (devMgr.Set(deviceID, Guid.Empty, a_deviceData.DeviceName, a_deviceData.DeviceAddress, 0))
                    {
                        Logger.LogInfo("ConfigureDeviceRegistrations::Register", "Saved device data for {0} ({1}).", a_deviceData.DeviceName, a_deviceData.DeviceAddress);
                    }
                    else
                    {
                        result = new OpResult(null, "ERROR_DATABASE_UPDATE");
                        Logger.LogError("ConfigureDeviceRegistrations::Register", "Error saving device data for {0} ({1}).", a_deviceData.DeviceName, a_deviceData.DeviceAddress);
                    }
                }
            }

            // The registration row is written last; if the device row failed to save, this step is
            // skipped.
            if (result.Succeeded())
            {
                // Add to list of registered plugins in the registry...
                if (registerMgr.Set(deviceID, a_strApplicationID, 0))
                {
                    Logger.LogInfo("ConfigureDeviceRegistrations::Register", "Saved registration for {0} device on {1} ({2}).", a_strApplicationID, a_deviceData.DeviceName, a_deviceData.DeviceAddress);
                }
                else
                {
                    result = new OpResult(null, "ERROR_DATABASE_UPDATE");
                    Logger.LogError("ConfigureDeviceRegistrations::Register", "Error saving registration data for {0} on device {1} ({2}).", a_strApplicationID, a_deviceData.DeviceName, a_deviceData.DeviceAddress);
                }
            }

            return result;
        }

        /// <summary>
        /// Register a plugin with the Multifunction Device.
        /// </summary>
        /// <param name="a_strApplicationID">ID of the application to register</param>
        /// <param name="a_strDeviceName">MFD display name to register</param>
        /// <param name="a_strDeviceIP">MFD  IP address to register</param>
        /// <param name="a_deviceAdminCredentials">credentials to access the device admin web service</param>
        /// <returns></returns>
        public OpResult Register(string a_strApplicationID, string a_strDeviceName, string a_strDeviceIP, ICredentials a_deviceAdminCredentials)
        {
            // Create MFDData object using name and IP address and call Register ...
            MFDData mfdData = new MFDData(a_strDeviceName, a_strDeviceIP, true);
            return Register(a_strApplicationID, mfdData, a_deviceAdminCredentials);
        }

        /// <summary>
        /// Validates the server URL entered for the meta proxy server.
        /// </summary>
        /// <param name="a_strURL">Server URL to validatoe</param>
        /// <returns>True if valid</returns>
        public bool ValidateServerURL(String a_strURL)
        {
            bool bValid = true;
            try
            {
                // Relative or malformed strings throw and are treated as invalid; only absolute
                // http and https URLs pass.
                Uri url = new Uri(a_strURL);
                // The scheme comparison is case-insensitive.
                if (string.Compare(url.Scheme, Uri.UriSchemeHttps, true) != 0 &&
                    string.Compare(url.Scheme, Uri.UriSchemeHttp, true) != 0)
                {
                    bValid = false;
                }
            }
            catch
            {
                bValid = false;
            }

            return bValid;
        }

        /// <summary>
        /// Gets and sets plugin server address.
        /// </summary>
        public string ServerURL
        {
            get
            {
                Settings g = new Settings();
                // A new Settings object is created on each get and set, so nothing is cached in
                // this class.
                return g.ServerURL;
            }

            set
            {
                Settings g = new Settings();
                g.ServerURL = value;
            }
        }
        #endregion

        #region Private/Protected helper functions ...

        /// <summary>
        /// Map from registration order-by string to RegistrationsOrderBy.
        /// </summary>
        /// <param name="a_strOrderBy">a string value of DeviceName or DeviceIPAddress</param>
        /// <returns>a RegistrationsOrderBy value</returns>
        private RegistrationsOrderBy MapRegistrationOrderBy(string a_strOrderBy)
        {
            RegistrationsOrderBy orderBy = RegistrationsOrderBy.DeviceName;
            if (string.Compare(a_strOrderBy, "DeviceName", true) == 0)
            {
                orderBy = RegistrationsOrderBy.DeviceName;
            }
            else if (string.Compare(a_strOrderBy, "DeviceIPAddress", true) == 0)
            {
                orderBy = RegistrationsOrderBy.DeviceAddress;
            }
            return orderBy;
        }

        /// <summary>
        /// Determine whether the device data needs to be saved
        /// </summary>
        /// <param name="a_deviceData">device data</param>
        /// <param name="a_deviceID">[out] device ID, or empty</param>
        /// <returns>true if data needs to be updated in database</returns>
        private bool ShouldDeviceBeUpdatedInDB(MFDData a_deviceData, out Guid a_deviceID)
        {
            bool bAddToDB        = false;
            a_deviceID           = Guid.Empty;
            try
            {
                DeviceData[] devs = devMgr.GetDeviceByName(a_deviceData.DeviceName);
                if (0 == devs.Length)
                    bAddToDB = true;
                else if (1 == devs.Length)
                {
                    a_deviceID          = devs[0].DeviceID;
                    if (string.Compare(a_deviceData.DeviceAddress, devs[0].DeviceAddress, true) != 0)
                        bAddToDB = true;
                }
                else
                {
                    // more than one, find one with matching IP address...
                    foreach (DeviceData dev in devs)
                    {
                        // With several devices of the same name, the first one whose address
                        // matches wins.
                        if (ConfigureUtils.AddressMatch(dev.DeviceAddress, a_deviceData.DeviceAddress))
                        {
                            a_deviceID = dev.DeviceID;
                            break;
                        }
                    }

                    if (Guid.Empty == a_deviceID)
                    {
                        // Did not found an record with matching name and IP address...
                        bAddToDB = true;
                        // A name shared by several devices but with no matching address causes a
                        // new device row to be added.
                        Logger.LogWarning("ConfigureDeviceRegistrations::GetDeviceID", "Multiple name match");
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.LogException("ConfigureDeviceRegistrations::GetDeviceID", ex, "Exception {0}", ex.Message);
                // After a lookup failure a row is added only if no ID was found; an ID already
                // assigned is kept and no update is made.
                if (Guid.Empty == a_deviceID)
                    bAddToDB = true;
            }
            return bAddToDB;
        }

        /// <summary>
        /// Check if the given registration exists on the mfd device
        /// </summary>
        /// <param name="a_strApplicationID">application ID to check</param>
        /// <param name="a_mfdConn">MFD connection object</param>
        /// <param name="a_bMatchServer">if true and registration exists, check if it points to this server as well </param>
        /// <returns>true if registration exists</returns>
        private bool RegistrationExists(string a_strApplicationID, MFDConnection a_mfdConn, bool a_bMatchServer)
        {
            bool bExists = false;

            try
            {
                // With virtual registration this always reports false, without any call to the
                // device.
                if (!IsVirtualRegistration)
                {
                    // Check if the device exists and the application is already registered...
                    string[] regNames = a_mfdConn.ListRegistrations();
                    foreach (string strRegName in regNames)
                    {
                        // The match is ordinal and case-sensitive.
                        if (strRegName.Equals(a_strApplicationID))
                        {
                            if (a_bMatchServer)
                            {
                                // The local host is resolved only when the server must be matched,
                                // so the DNS call is skipped in other cases.
                                IPHostEntry thisHost = Dns.Resolve(Dns.GetHostName());
                                Obrefen.MivaLix.PluginApp.MFDConnection.cuiRegistrationStub.GetRegistrationResponse reg = a_mfdConn.GetRegistration(a_strApplicationID);
                                Uri regURL = new Uri(reg.entry.Url);
                                // An IP-address host is compared with every local address; any
                                // other host is compared with the local host name, ignoring case.
                                switch (regURL.HostNameType)
                                {
                                    case UriHostNameType.IPv4:
                                    case UriHostNameType.IPv6:
                                        foreach (IPAddress ipAddr in thisHost.AddressList)
                                        {
                                            if (ConfigureUtils.AddressMatch(regURL.Host, ipAddr.ToString()))
                                            {
                                                bExists = true;
                                                break;
                                            }
                                        }
                                        break;
                                    case UriHostNameType.Dns:
                                    case UriHostNameType.Basic:
                                    case UriHostNameType.Unknown:
                                    default:
                                        if (string.Compare(regURL.Host, thisHost.HostName, true) == 0)
                                        {
                                            bExists = true;
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                bExists = true;
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.LogException("ConfigureDeviceRegistrations::RegistrationExists", ex);
                // Rethrown so that callers can map authentication and other failures to their own
                // result codes; throw ex resets the stack trace.
                throw ex;
            }
            return bExists;
        }
        #endregion
    }
}
