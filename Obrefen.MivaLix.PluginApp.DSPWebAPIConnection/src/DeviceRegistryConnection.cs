/*
 * Reads the devices configured on the device-reader service and turns them into MFDData values,
 * each holding a DNS name and an IP address. The constructor gives the base class a new
 * ManagedDeviceReader and the service path, then keeps a typed handle to that proxy. ListSSDevInfo
 * calls the service once and sends call failures through ProcessException. It answers a null reply
 * with an empty array and skips entries that have no deviceID.
 */
namespace Obrefen.MivaLix.PluginApp.DSPWebAPIConnection
{
    using System;
    using System.Collections;
    using System.Net;

    using Obrefen.MivaLix.PluginApp.Common;

    using Obrefen.MivaLix.PluginApp.DSPWebAPIConnection.DevReaderStub;

    public class DeviceRegistryConnection : DSPWebAPIConnection
    {
        /// <summary>
        /// Constructor for device registry connection
        /// </summary>
        /// <param name="credentials">credentials for accessing service</param>
        public DeviceRegistryConnection(ICredentials credentials)
            : base (credentials, new ManagedDeviceReader(), SVC_URL_ENDPT)
        {
            // _stub is the proxy passed to the base constructor, so this cast recovers the
            // ManagedDeviceReader created in that call for typed method calls.
            _devRdrStub = (ManagedDeviceReader)_stub;
        }

        /// <summary>
        /// Returns a list of devices configured in SS
        /// </summary>
        /// <returns>device list configured in SS</returns>
        public MFDData[] ListSSDevInfo()
        {
            DevReaderStub.DeviceUserData[] deviceList = null;
            try
            {
#region call stub method
                deviceList = _devRdrStub.ListConfiguredDeviceUserData();
#endregion
            }
            catch(Exception exp)
            {
                // ProcessException returns an exception that is thrown here, so a failed call ends
                // the method with that exception instead of a result.
                throw ProcessException(exp, "DeviceRegistryConnection.ListSSDevInfo");
            }
            if (null == deviceList)
            {
                Logger.LogWarning("DeviceRegistryConnection.ListSSDevInfo",
                    "GetSSDevInfo got null device list from SS. Returning empty device list");
                // An empty array rather than null lets callers loop over the result without
                // checking it first.
                return new MFDData[ 0 ];
            }

            ArrayList aryMfdData = new ArrayList();
            foreach (DevReaderStub.DeviceUserData deviceUserData in deviceList)
            {
                if (null == deviceUserData.deviceID)
                {
                    Logger.LogWarning(MODULE_NAME, "GetSSDevInfo got a DeviceUserData with null deviceID.  Skipping it.");
                    continue;
                }
                // DNSname and IPaddress are copied as received and may be null; only a missing
                // deviceID causes an entry to be skipped.
                aryMfdData.Add(new MFDData(deviceUserData.deviceID.DNSname, deviceUserData.deviceID.IPaddress));
            }
            // ToArray with the element type yields a typed MFDData[]; for example, three entries
            // with one lacking a deviceID give an array of length 2.
            return (MFDData[])aryMfdData.ToArray(typeof(MFDData));
        }

        private const string MODULE_NAME = "DeviceRegistryConnection";

        /// <summary>
        /// URL part for ManagedDeviceReader Web Service.
        /// </summary>
        private const string SVC_URL_ENDPT = "WorkflowManagementWebServices/ManagedDeviceReader.asmx";

        /// <summary>
        /// Web service stub for this DSP component.
        /// </summary>
        private DevReaderStub.ManagedDeviceReader _devRdrStub = null;
    }
}
