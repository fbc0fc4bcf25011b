using System;
using System.Collections;
using System.Data.SqlClient;
using Obrefen.MivaLix.PluginApp.Common;

namespace Obrefen.MivaLix.PluginApp.DataManager
{
	/// <summary>
	/// Handles manipulating the data store pertaining to MivaLix Devices
	/// </summary>
    public class DeviceDataManager : DBBasicManager
	{		
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public DeviceDataManager() {}

        #endregion

        #region Public Methods

        /// <summary>
		/// Remove a device from the database.
		/// </summary>
        /// <param name="deviceID">device identifier</param>
		/// <exception cref="DBException">Thrown when there is a problem accessing the database</exception>
        public bool Delete(Guid deviceID) 
		{		
            bool bRetVal = true;
            try 
            {
                // The delete runs in a transaction, which is rolled back on any failure before the
                // exception is rethrown.
                BeginExtendedTransaction(false);
                ExecuteNonQuery("Device_Delete", CreateSqlParameter("@DeviceID", deviceID));
                CommitExtendedTransaction();
            }
            catch (Exception e) 
            {
                bRetVal = false;
                RollbackExtendedTransaction();
                Logger.LogError("DeviceDataManager", e.Message);
                // The exception is rethrown after logging, so callers get either true or an
                // exception; false never reaches them.
                throw e;
            }
            return bRetVal;
		}

        /// <summary>
        /// Returns DeviceData from ID.
        /// </summary>
        /// <param name="deviceID">device identifier</param>
        public DeviceData Get(Guid deviceID)
        {
            DeviceData device = null;

            try 
            {
                OpenConnection(true);
                SqlDataReader dr;
                dr = ExecuteReader("Device_Get", CreateSqlParameter("@DeviceID", deviceID)); 
                // Only the first row is used. When no row comes back the method returns null.
                if (dr.Read()) 
                    device = new DeviceData(GetGuid(dr, "DeviceID"), GetGuid(dr, "MivaLixDeviceID"), GetString(dr, "DeviceName"), GetString(dr, "DeviceAddress"), GetInt(dr, "Status"));
                dr.Close(); 
            }
            catch (Exception e) 
            {
                Logger.LogError("DeviceDataManager", e.Message);
                throw e;
            }
            finally 
            {
                // The connection is closed on both the success and the failure path.
                CloseConnection();
            }
            return device;
        }

        /// <summary>
        /// Returns list of DeviceData given the device name.
        /// </summary>
        /// <param name="deviceName">device name</param>
        public DeviceData[] GetDeviceByName(string deviceName) 
        {
            SortedList list = new SortedList();
            SqlDataReader dr;

            try
            {
                OpenConnection(true);
                dr = ExecuteReader("Device_Get_By_Name", CreateSqlParameter("@DeviceName", deviceName)); 
                list = ReadDevices(dr);
                dr.Close();
            } 
            catch (Exception e) 
            {
                Logger.LogError("DeviceDataManager", e.Message);
                throw e;
            }
            finally 
            {
                CloseConnection();
            }

            // Returns an empty array, never null, when nothing matches. The order follows
            // SortedList's key order by DeviceID, not the row order from the reader.
            DeviceData[] deviceList = new DeviceData[list.Count];
            if (list.Count > 0)
                list.Values.CopyTo(deviceList, 0);
            
            return deviceList;
        }

        /// <summary>
        /// Returns the list of DeviceData
        /// </summary>
        /// <param name="active">list of active devices</param>
        public DeviceData[] GetList(bool active) 
        {
            SortedList list = new SortedList();
            SqlDataReader dr;

            try
            {
                OpenConnection(true);
                dr = ExecuteReader("Device_Get_All"); 
                list = ReadDevices(dr);
                dr.Close();
            } 
            catch (Exception e) 
            {
                Logger.LogError("DeviceDataManager", e.Message);
                throw e;
            }
            finally 
            {
                CloseConnection();
            }

            // The same rules apply here: an empty array when there are no rows, and entries
            // ordered by DeviceID.
            DeviceData[] deviceList = new DeviceData[list.Count];
            if (list.Count > 0)
                list.Values.CopyTo(deviceList, 0);
            
            return deviceList;
        }
     
        /// <summary>
        /// Sets the given device data
        /// </summary>
        /// <param name="deviceID">device Id</param>
        /// <param name="idMivaLixDevice">MivaLix device Id</param>
        /// <param name="deviceName">device name</param>
        /// <param name="deviceAddress">device address</param>
        /// <param name="status">device status</param>
        public bool Set(Guid deviceID, Guid idMivaLixDevice, string deviceName, string deviceAddress, int status) 
        {
            DeviceData deviceData = new DeviceData(deviceID, idMivaLixDevice, deviceName,deviceAddress, status);
            return Set(deviceData);
        }
        
        /// <summary>
        /// Inserts or updates devices from the data store.
        /// </summary>
        /// <param name="device">device data</param>
        public bool Set(DeviceData device) 
        {
            bool bRetVal = true;

            try 
            {
                BeginExtendedTransaction(false); 
                ExecuteNonQuery("Device_Set", CreateSqlParameter("@DeviceID", device.DeviceID), CreateSqlNullableParameter("@MivaLixDeviceID", device.MivaLixDeviceID), CreateSqlParameter("@DeviceName", device.DeviceName), CreateSqlParameter("@DeviceAddress", device.DeviceAddress), CreateSqlParameter("@Status", device.Status));                  
                CommitExtendedTransaction();
            }
            catch (Exception e)
            {
                // Unlike Delete and the getters, a failure here is rolled back, logged and
                // reported as false, and the exception is not rethrown.
                bRetVal = false;
                RollbackExtendedTransaction();
                Logger.LogError("DeviceDataManager", e.Message);
            }
            return bRetVal;
        }

        /// <summary>
        /// Reads data results and packages them in a sorted list
        /// </summary>
        /// <param name="dr">database reader</param>
        SortedList ReadDevices(SqlDataReader dr) 
        {
            SortedList list = new SortedList();
            
            while (dr.Read()) 
            {
                DeviceData device = new DeviceData(GetGuid(dr, "DeviceID"), GetGuid(dr, "MivaLixDeviceID"), GetString(dr, "DeviceName"), GetString(dr, "DeviceAddress"), GetInt(dr, "Status"));
                // SortedList.Add throws ArgumentException on a duplicate key. If two rows share a
                // DeviceID, the calling method logs the error and rethrows it.
                list.Add(device.DeviceID, device);
            }
            return list;
        }

        #endregion
	}
}
