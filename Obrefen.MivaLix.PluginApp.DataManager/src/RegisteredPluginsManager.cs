#region using
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;

using Obrefen.MivaLix.PluginApp.Common;
#endregion using

namespace Obrefen.MivaLix.PluginApp.DataManager
{
	/// <summary>
	/// A manager class for the RegisteredPlugins table of the MivaLix DB.
	/// Provides methods for searching, updating ad deleting rows in the RegisteredPlugins table.
	/// </summary>
	public class RegisteredPluginsManager : DBBasicManager
	{
        /// <summary>
        /// The WHERE clause and sort column are spliced into this text, so every value that reaches
        /// it must already be escaped or come from a fixed list; an empty {0} lists all rows.
        /// </summary>
        private const string SELECT_FORMAT = "SELECT PluginID, Devices.DeviceName, Devices.DeviceAddress, Devices.DeviceID, Devices.Status as DevStatus, RP.Status FROM RegisteredPlugins RP INNER JOIN Devices ON RP.DeviceID = Devices.DeviceID {0} ORDER BY {1} {2}";
        /// <summary>
        /// Both placeholders take the same filter, so one value matches name or address; an empty
        /// filter becomes LIKE '%%' and keeps every device.
        /// </summary>
        private const string WHERE_DEVICE_FILTER_ONLY_FORMAT = "WHERE (Devices.DeviceName LIKE '%{0}%' OR Devices.DeviceAddress LIKE '%{0}%')";
        /// <summary>
        /// The application ID is compared exactly while the device filter is a substring match;
        /// both are quoted literals, so callers pass them through EscapeSqlLiteral first.
        /// </summary>
        private const string WHERE_APPLICATION_FILTER_FORMAT = "WHERE ((PluginID='{0}') AND (Devices.DeviceName LIKE '%{1}%' OR Devices.DeviceAddress LIKE '%{1}%'))";

        /// <summary>
        /// Default c'tor
        /// </summary>
        public RegisteredPluginsManager()
            : base()
        {
        }

        /// <summary>
        /// Count all registrations
        /// </summary>
        /// <returns>number of registrations</returns>
        public int CountAllRegistrations() 
        {
            int result = 0;
	  
            try 
            {
                // The count opens its own connection and the finally block closes it, so this
                // method holds nothing open once it returns.
                OpenConnection(true);
                // The cast assumes the procedure returns a non-null int; any other scalar type
                // throws InvalidCastException, which is logged and rethrown.
                result = (int)ExecuteScalar("RegPlugins_CountAll");
            } 
            catch (Exception e) 
            {
                Logger.LogError("RegisteredPluginsManager", "Error counting registrations: {0}", e.Message);
                // Rethrowing with "throw e" resets the stack trace to this line, so logs show
                // where it was rethrown rather than where it failed.
                throw e;
            } 
            finally 
            {
                CloseConnection();
            }
	  
            return result;
        }

        /// <summary>
        /// Count registrations for a device
        /// </summary>
        /// <param name="a_deviceID">device ID</param>
        /// <returns>number of registrations</returns>
        public int CountRegistrations(Guid a_deviceID) 
        {
            int result = 0;

            try 
            {
                OpenConnection(true);
                string sql = "RegPlugins_Count_By_Device";
                SqlParameter[] parameters = new SqlParameter[1];
                parameters[0] = CreateSqlParameter("@DeviceID", a_deviceID);
                result = (int)ExecuteScalar(sql, parameters);
            } 
            catch (Exception e) 
            {
                Logger.LogError("RegisteredPluginsManager", "Error counting registrations for device {0} : {1}", a_deviceID.ToString(), e.Message);
                throw e;
            } 
            finally 
            {
                CloseConnection();
            }
      
            return result;
        }

        /// <summary>
        /// Delete a device registration from the RegisteredPlugins table
        /// </summary>
        /// <param name="a_deviceID">unique device ID</param>
        /// <param name="a_strPluginID">unique plugin ID</param>
        /// <returns>true if successful</returns>
        public bool Delete(Guid a_deviceID, string a_strPluginID) 
        {
            // Only the catch sets this to false, and that branch always rethrows, so a returned
            // value is always true.
            bool bSuccess = true;

            try 
            {
                // Delete runs in its own transaction instead of a plain open connection, so a
                // failure rolls back before the exception leaves.
                BeginExtendedTransaction(false);
                string sql = "RegPlugins_Delete";
                SqlParameter[] parameters = new SqlParameter[2];
                parameters[0] = CreateSqlParameter("@DeviceID", a_deviceID);
                parameters[1] = CreateSqlParameter("@PluginID", a_strPluginID);
                ExecuteNonQuery(sql, parameters);
                CommitExtendedTransaction();
                Logger.LogInfo("RegisteredPluginsManager", "Registration {0} - {1} has been deleted.", a_deviceID.ToString(), a_strPluginID);
            } 
            catch (Exception e) 
            {
                bSuccess = false;
                // Rollback comes before logging and rethrowing so the transaction is never left
                // open when the caller sees the error.
                RollbackExtendedTransaction();
                Logger.LogError("RegisteredPluginsManager", "Error deleting registration {0} - {1}: {2}", a_deviceID.ToString(), a_strPluginID, e.Message);
                throw e;
            } 

            return bSuccess;
        }

        /// <summary>
        /// Get registrations that match the device filter and order
        /// </summary>
        /// <param name="a_strDeviceFilter">filter for device name or address</param>
        /// <param name="a_OrderBy">selected sort field</param>
        /// <param name="a_bAscending">true for ascending sort</param>
        /// <returns>array of device registration records</returns>
        public DeviceRegistrationData[] Find(string a_strDeviceFilter, RegistrationsOrderBy a_OrderBy, bool a_bAscending) 
        {
            // Unlike Count and Get, errors here are logged and swallowed, so callers get null on
            // failure and an empty array when nothing matches.
            DeviceRegistrationData[] results = null;

            try 
            {
                OpenConnection(true);
                
                // Single quotes in the filter are doubled before it is placed inside the quoted
                // LIKE literal; a null filter formats as empty text and matches all devices.
                string where_clause = string.Format(WHERE_DEVICE_FILTER_ONLY_FORMAT, EscapeSqlLiteral(a_strDeviceFilter));
                string order_by = BuildOrderByString(a_OrderBy);
                // The direction is picked from two constants and never taken from the caller, so
                // no user text reaches the ORDER BY.
                string order_direction = "ASC";
                if (!a_bAscending)
                    order_direction = "DESC";

                string sql = string.Format(SELECT_FORMAT, where_clause, order_by, order_direction);
                // The reader is closed right after reading because the connection is closed in the
                // finally block; any Close error is ignored.
                SqlDataReader dr = ExecuteReader(sql,CommandType.Text);

                results = ReadRegistrations(dr);
                // We always need to close dr after using it.
                try { dr.Close(); } catch {}
            } 
            catch (Exception e) 
            {
                Logger.LogError("RegisteredPluginsManager", "Error finding registrations: {0}", e.Message);
            } 
            finally 
            {
                CloseConnection();
            }

            return results;
        }

        /// <summary>
        /// Get a registration record that matches device and plugin IDs
        /// </summary>
        /// <param name="a_deviceID">unique device ID</param>
        /// <param name="a_strPluginID">unique plugin ID</param>
        /// <returns>device registration record</returns>
        public DeviceRegistrationData Get(Guid a_deviceID, string a_strPluginID) 
        {
            DeviceRegistrationData result = null;

            try 
            {
                OpenConnection(true);
                string sql = "RegPlugins_Get";
                SqlParameter[] parameters = new SqlParameter[2];
                parameters[0] = CreateSqlParameter("@DeviceID", a_deviceID);
                parameters[1] = CreateSqlParameter("@PluginID", a_strPluginID);
                SqlDataReader dr = ExecuteReader(sql, parameters);

                // Only the first row is read; if none match, the result stays null rather than
                // throwing.
                if (dr.Read()) 
                {
                    String pluginID = GetString(dr, "PluginID");
                    // The label and enabled flag come from the application settings for the plugin
                    // ID, not from the database row.
                    AppRegistrationSettings registrationSettings = new AppRegistrationSettings(pluginID, null, null);
                    result =
                       new DeviceRegistrationData(
                            pluginID,
                            registrationSettings.AppLabel,
                            registrationSettings.Enabled,
                            GetString(dr, "DeviceName"),
                            GetString(dr, "DeviceAddress"),
                            GetGuid(dr, "DeviceID"),
                            GetInt(dr, "DevStatus"),
                            GetInt(dr, "Status")
                            );
                }

                // We always need to close dr after using it.
                try { dr.Close(); } catch {}
            } 
            catch (Exception e) 
            {
                // The message says counting although this method reads one registration.
                Logger.LogError("RegisteredPluginsManager", "Error counting registrations: {0}", e.Message);
                throw e;
            } 
            finally 
            {
                CloseConnection();
            }

            return result;
        }

        /// <summary>
        /// Get registrations for the specified application that match the device filter and order
        /// </summary>
        /// <param name="a_strApplicationID">selected application ID</param>
        /// <param name="a_strDeviceFilter">filter for device name or address</param>
        /// <param name="a_OrderBy">selected sort field</param>
        /// <param name="a_bAscending">true for ascending sort</param>
        /// <returns>array of device registration records</returns>
        public DeviceRegistrationData[] Find(string a_strApplicationID, string a_strDeviceFilter, RegistrationsOrderBy a_OrderBy, bool a_bAscending) 
        {
            DeviceRegistrationData[] results = null;

            try 
            {
                OpenConnection(true);
                
                // Both values are escaped because each ends up inside its own quoted literal in
                // WHERE_APPLICATION_FILTER_FORMAT.
                string where_clause = string.Format(WHERE_APPLICATION_FILTER_FORMAT, EscapeSqlLiteral(a_strApplicationID), EscapeSqlLiteral(a_strDeviceFilter));
                string order_by = BuildOrderByString(a_OrderBy);
                string order_direction = "ASC";
                if (!a_bAscending)
                    order_direction = "DESC";

                string sql = string.Format(SELECT_FORMAT, where_clause, order_by, order_direction);

                SqlDataReader dr = ExecuteReader(sql, CommandType.Text);

                results = ReadRegistrations(dr);
                // We always need to close dr after using it.
                try { dr.Close(); } catch {}
            } 
            catch (Exception e) 
            {
                Logger.LogError("RegisteredPluginsManager", "Error finding registrations: {0}", e.Message);
            } 
            finally 
            {
                CloseConnection();
            }

            return results;
        }
        /// <summary>
        /// Return all registrations in the order and direction specified
        /// </summary>
        /// <param name="a_OrderBy">device field to order by</param>
        /// <param name="a_bAscending">set true for ascending sort</param>
        /// <returns>array of device registration records</returns>
        public DeviceRegistrationData[] List(RegistrationsOrderBy a_OrderBy, bool a_bAscending) 
        {
            DeviceRegistrationData[] results = null;

            try 
            {
                OpenConnection(true);

                string order_by = BuildOrderByString(a_OrderBy);
                string order_direction = "ASC";
                if (!a_bAscending)
                    order_direction = "DESC";

                // An empty WHERE clause makes the shared SELECT return every registration, sorted
                // the same way as Find.
                string sql = string.Format(SELECT_FORMAT, string.Empty, order_by, order_direction);
                SqlDataReader dr = ExecuteReader(sql,CommandType.Text);

                results = ReadRegistrations(dr);
                // We always need to close dr after using it.
                try { dr.Close(); } catch {}
            } 
            catch (Exception e) 
            {
                Logger.LogError("RegisteredPluginsManager", "Error getting all registrations: {0}", e.Message);
            } 
            finally 
            {
                CloseConnection();
            }

            return results;
        }

		/// <summary>
		/// Set or add a registration for the device and plugin
		/// </summary>
		/// <param name="deviceID">unique device ID</param>
		/// <param name="pluginID">unique plugin ID</param>
		/// <param name="status">reserved - bit field</param>
		/// <returns>true if successful</returns>
		public bool Set(Guid deviceID, string pluginID, int status) 
        {
	        // Unlike Delete, this method does not rethrow, so false is the only sign of failure.
	        bool bSuccess = true;
			
			try 
			{
				BeginExtendedTransaction(false);
				string sql = "RegPlugins_Set";
				SqlParameter[] parameters = new SqlParameter[3];
				parameters[0] = CreateSqlParameter("@DeviceID", deviceID);
				parameters[1] = CreateSqlParameter("@PluginID", pluginID);
				parameters[2] = CreateSqlParameter("@Status", status);
				ExecuteNonQuery(sql, parameters);
				CommitExtendedTransaction();
			} 
			catch (Exception ex) 
			{
				bSuccess = false;
				// The rollback must run before returning false so no half-applied change to the
				// registration stays in the open transaction.
				RollbackExtendedTransaction();
                Logger.LogError("RegisteredPluginsManager", ex.Message);
            } 
			
			return bSuccess;
		}

        private string BuildOrderByString(RegistrationsOrderBy a_OrderBy)
        {
            // Any enum value without its own case falls back to sorting by device name, so new
            // RegistrationsOrderBy members still yield a valid column.
            string order_by_clause = "Devices.DeviceName";

            switch (a_OrderBy)
            {
                case RegistrationsOrderBy.DeviceName:
                    order_by_clause = "Devices.DeviceName";
                    break;

                case RegistrationsOrderBy.DeviceAddress:
                    order_by_clause = "Devices.DeviceAddress";
                    break; 
            }

            return order_by_clause;
        }

        /// <summary>
        /// Doubles single quotes so a value can be placed inside a SQL string literal
        /// </summary>
        /// <param name="value">value to escape</param>
        /// <returns>escaped value</returns>
        private static string EscapeSqlLiteral(string value)
        {
            // Null is passed through, and string.Format writes it as empty text, so a null filter
            // acts like no filter.
            return value == null ? null : value.Replace("'", "''");
        }

		/// <summary>
		/// Read registration database records into an array
		/// </summary>
		/// <param name="dr">DB reader</param>
		/// <returns>array of device registration records</returns>
		private DeviceRegistrationData[] ReadRegistrations(SqlDataReader dr) 
		{
			DeviceRegistrationData[] results = null;
			// The ArrayList grows as rows are read because the row count is not known until the
			// reader is finished.
			ArrayList registrations = new ArrayList();
			
			while(dr.Read()) 
			{
                String pluginID = GetString(dr, "PluginID");
                AppRegistrationSettings registrationSettings = new AppRegistrationSettings(pluginID, null, null);
                DeviceRegistrationData data =  new DeviceRegistrationData(
                    pluginID,
                    registrationSettings.AppLabel,
                    registrationSettings.Enabled,
                    GetString(dr, "DeviceName"),
                    GetString(dr, "DeviceAddress"),
                    GetGuid(dr, "DeviceID"),
                    GetInt(dr, "DevStatus"),
                    GetInt(dr, "Status")
                    );

                registrations.Add(data);
			}
			
			// Copying to an exactly sized array means zero rows give an empty array, never null.
			results = new DeviceRegistrationData[registrations.Count];
			registrations.CopyTo(results);
			
			return results;
		}
	}
}
