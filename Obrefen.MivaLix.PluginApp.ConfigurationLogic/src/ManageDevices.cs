/*
 * Keeps a process-wide cache of MFDData records fetched from the device registry and answers
 * lookups, substring searches and sorts over it. List fetches the records with the instance's
 * credentials and rebuilds two indexes, one keyed by device name and one by device address. Find,
 * Get and IsConfigured call List only when no array has been cached yet, then read the cache and
 * indexes. Because the cache and indexes are static, a List call from any instance refreshes what
 * every other instance sees, whatever credentials that instance was created with.
 */
namespace Obrefen.MivaLix.PluginApp.ConfigurationLogic
{
    using System;
    using System.Collections;
    using System.Net;

    using Obrefen.MivaLix.PluginApp.Common;
    using Obrefen.MivaLix.PluginApp.DSPWebAPIConnection;
    
    /// <summary>
    /// ManageDevices class controls CRUD operations with devices in the MivaLix Device Registry
    /// </summary>
    public class ManageDevices
    {
        #region structors
        /// <summary>
        /// Per-instance credentials, left as the process default credentials unless the constructor
        /// receives a non-null value; only List uses them.
        /// </summary>
        private ICredentials m_adminCredentials = CredentialCache.DefaultCredentials;

        /// <summary>
        /// ManageDevices is created using the specified user credentials.  Required User
        /// is member of MivaLix Users Group.  MivaLix default user credentials are used
        /// if the specified parameter is NULL.
        /// </summary>
        public ManageDevices(ICredentials adminCredentials)
        {
            if (null != adminCredentials)
            {
                m_adminCredentials = adminCredentials;
            }
        }
        #endregion structors

        #region Private members

        /// <summary>
        /// Static, so shared by all instances; null means nothing has been loaded yet, and each
        /// lazy caller retries List while it stays null.
        /// </summary>
        private static MFDData[] m_deviceArray = null;
        private MFDData[] MivaLixDeviceArray
        {
            set
            {
                m_deviceArray = value;
            }

            get
            {
                return m_deviceArray;
            }
        }

        /// <summary>
        /// Index from device name to the devices bearing it; the code reads each key's value as an
        /// ArrayList and uses its first element. List rebuilds it together with the address index.
        /// </summary>
        private static MultiValueCollection m_devNamesCollection = new MultiValueCollection();
        private MultiValueCollection DeviceNamesCollection
        {
            set
            {
                m_devNamesCollection = value;
            }

            get
            {
                return m_devNamesCollection;
            }
        }

        private static MultiValueCollection m_devAddrCollection = new MultiValueCollection();
        private MultiValueCollection DeviceAddressesCollection
        {
            set
            {
                m_devAddrCollection = value;
            }

            get
            {
                return m_devAddrCollection;
            }
        }
        #endregion Private members

        #region Public methods

        /// <summary>
        /// Find returns an array of devices which match the specified filter text.
        /// </summary>
        public MFDData[] Find(string a_strDeviceFilter)
        {
            MFDData[] devices = new MFDData[0];
            ArrayList itemList = new ArrayList();

            // The cache is loaded on first use, as in Get; nothing matches if no devices could be loaded.
            if (null == MivaLixDeviceArray)
            {
                List();
            }

            foreach (MFDData dev in (MivaLixDeviceArray ?? new MFDData[0]))
            {
                if (-1 != dev.DeviceName.IndexOf(a_strDeviceFilter))
                {
                    itemList.Add(dev);
                }
                else if (-1 != dev.DeviceAddress.IndexOf(a_strDeviceFilter))
                {
                    itemList.Add(dev);
                }
            }

            // When nothing matches, the zero-length array created above is returned, never null.
            if (0 < itemList.Count)
            {
                devices = new MFDData[itemList.Count];
                itemList.CopyTo(devices, 0);
            }

            return devices;
        }

        /// <summary>
        /// Returns a device by name or IP address
        /// </summary>
        public MFDData Get(string a_strDevice)
        {
            MFDData device = null;

            if (null == MivaLixDeviceArray)
            {
                List();
            }

            // Only the argument is trimmed; keys are stored exactly as the registry returned them.
            // A name match wins over an address match, and when several devices share a key,
            // element 0 of that key's list is returned.
            string strDev = a_strDevice.Trim();

            // Find device, check name first
            if (DeviceNamesCollection.ContainsKey(strDev))
            {
                ArrayList devList = (ArrayList)DeviceNamesCollection[strDev];

                if (0 < devList.Count)
                {
                    device = (MFDData)devList[0];
                }
            }                
            else if  (DeviceAddressesCollection.ContainsKey(strDev))
            {
                ArrayList devList = (ArrayList)DeviceAddressesCollection[strDev];

                if (0 < devList.Count)
                {
                    device = (MFDData)devList[0];
                }                
            }

            // Null when neither index contains the trimmed text.
            return device;
        }

        /// <summary>
        /// Indicates if a device as represented by either a name or IP address is configured in MivaLix.
        /// </summary>
        public bool IsConfigured(string a_strDevice)
        {
            bool result = false;

            if (null == MivaLixDeviceArray)
            {
                List();
            }

            string strDev = a_strDevice.Trim();

            // Same lookup as Get, without fetching the device; true if the trimmed text is a known
            // name or address.
            if (DeviceNamesCollection.ContainsKey(strDev))
            {
                result = true;
            }
            else if  (DeviceAddressesCollection.ContainsKey(strDev))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// List returns an array of configured devices.
        /// </summary>
        public MFDData[] List()
        {
            try
            {
                DeviceRegistryConnection devRegConn = new DeviceRegistryConnection(m_adminCredentials);

                // If the fetch throws, this assignment never happens, so the previous cache is
                // kept and the indexes are rebuilt from it below; before any successful load that
                // leaves a null array and empty indexes.
                MivaLixDeviceArray = devRegConn.ListSSDevInfo();
            }
            catch (Exception exception)
            {
                Common.Logger.LogException("ConfigureDeviceRegistrations::GetDevices", exception, "Error getting devices: {0}", exception.Message);
            }

            // Cleared before refilling so devices no longer returned by the registry drop out of
            // both indexes.
            DeviceNamesCollection.Clear();
            DeviceAddressesCollection.Clear();

            if (null != MivaLixDeviceArray)
            {
                for (int i = 0; i < MivaLixDeviceArray.Length; i++)
                {
                    DeviceNamesCollection.Add(MivaLixDeviceArray[i].DeviceName, MivaLixDeviceArray[i]);
                    DeviceAddressesCollection.Add(MivaLixDeviceArray[i].DeviceAddress, MivaLixDeviceArray[i]);
                }
            }

            return MivaLixDeviceArray;
        }

        /// <summary>
        /// ListCached returns an array of configured devices from
        /// locally cached data;the array must be loaded using
        /// the List method at least once before calling
        /// this method.
        /// </summary>
        public MFDData[] ListCached()
        {
            // Returns the shared array without refreshing; null until some instance's List has
            // loaded devices.
            return MivaLixDeviceArray;
        }

        public MFDData[] Sort(MFDData[] a_inDevices, string a_strOrderBy, bool a_bAscending)
        {
            MFDData[] newArray = a_inDevices;

            // Output order is the order in which sortCollection.Keys enumerates. An a_strOrderBy
            // other than DeviceName or DeviceAddress (case-insensitive) adds nothing, leaving an
            // all-null result of the input's length.
            MultiValueCollection sortCollection = new MultiValueCollection(a_inDevices.Length);

            if (String.Compare(a_strOrderBy, "DeviceName", true) == 0)
            {
                foreach (MFDData dev in a_inDevices)
                {
                    sortCollection.Add(dev.DeviceName, dev);
                }
            }
            else if (String.Compare(a_strOrderBy, "DeviceAddress", true) == 0)
            {
                foreach (MFDData dev in a_inDevices)
                {
                    sortCollection.Add(dev.DeviceAddress, dev);
                }
            }

            newArray = new MFDData[a_inDevices.Length];

            if (a_bAscending)
            {
                int i = 0;
                foreach (string key in sortCollection.Keys)
                {
                    if (0 < ((ArrayList)sortCollection[key]).Count)
                    {
                        ArrayList devList = (ArrayList)sortCollection[key];
                        foreach(MFDData dev in devList)
                        {
                            newArray[i] = dev;
                            i ++;
                        }      
                    }
                }
            }
            else
            {
                newArray = new MFDData[a_inDevices.Length];

                // Descending walks the same keys but fills from the last slot back: devices
                // enumerated as A, B, C land in slots 2, 1, 0, giving C, B, A. Devices sharing a
                // key also end up reversed.
                int i = a_inDevices.Length-1;
                foreach (string key in sortCollection.Keys)
                {
                    if (0 < ((ArrayList)sortCollection[key]).Count)
                    {
                        ArrayList devList = (ArrayList)sortCollection[key];
                        foreach(MFDData dev in devList)
                        {
                            newArray[i] = dev;
                            i --;
                        }      
                    }
                }
            }

            return newArray;
        }
        #endregion Public methods
    }
}
