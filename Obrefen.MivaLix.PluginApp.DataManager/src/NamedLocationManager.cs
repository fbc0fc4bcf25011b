using System;
using System.Data;
using System.Data.SqlClient;
using Obrefen.MivaLix.PluginApp.Common;
using System.Collections;

namespace Obrefen.MivaLix.PluginApp.DataManager
{
    /// <summary>
    /// Named locations are joined to Services. A location whose ServiceID has no matching service
    /// row is left out of the list queries built from SELECT_FROM_CLAUSE.
    /// </summary>
    public class NamedLocationManager : DBBasicManager
    {
        //
        // This select clause fragment is identical for all "get" operations that 
        // return multiple NamedLocationData records.  It provides for the join
        // operation which obtains the service display names as well as IDs.
        // 
        private const string SELECT_FROM_CLAUSE = 
            "FROM NamedLocations NL INNER JOIN Services as S ON NL.ServiceID = S.ServiceID";

        //
        // String constant representing the wildcard ApplicationID used to represent NamedLocations
        // which apply to all plugin destinations, even those without an AppID.  This type of
        // namedlocation is typically used for SMB and FTP file system paths which can be applied
        // to FTP and SMB scans.
        //
        public string ALL_APPLICATIONS_ID = "*";

        /// <summary>
        /// Constructor for NamedLocationManager
        /// </summary>
        public NamedLocationManager()
        {
        }

        /// <summary>
        /// Gets all named locations.
        /// </summary>
        /// <returns>NamedLocationData[]</returns>
        public NamedLocationData[] GetNamedLocations()
        {
            // The default order is by location display name, ascending.
            return GetNamedLocations(NamedLocationOrderBy.DisplayName, true);
        }

        /// <summary>
        /// Gets all named locations.
        /// </summary>
        /// <returns>NamedLocationData[]</returns>
        public NamedLocationData[] GetNamedLocations(NamedLocationOrderBy a_iOrderBy, bool a_bAscending)
        {
            NamedLocationData[] locations = null;
            try
            {
                OpenConnection(true);

                // Get the count
                string strSql = string.Format(
                    "SELECT Count(*) {0}",
                    SELECT_FROM_CLAUSE);

                // The count uses the same FROM clause as the list query below, so both see the
                // same joined rows. If a row is added between the two queries, indexing past count
                // throws, and the catch then returns null.
                int count = (int)ExecuteScalar(strSql, CommandType.Text);
                locations = new NamedLocationData[count];

                // Get the list
                string strDBOrdery = "NL.DisplayName";
                // The ORDER BY text is taken only from these fixed strings and never from caller
                // input, so the concatenated SQL stays fixed. An unlisted enum value falls back to
                // NL.DisplayName.
                switch( a_iOrderBy )
                {
                case NamedLocationOrderBy.DisplayName:
                    strDBOrdery = "NL.DisplayName";
                    break;
                case NamedLocationOrderBy.ServiceName:
                    // This is the aliased S.DisplayName column defined in the select list below.
                    strDBOrdery = "ServiceName";
                    break;
                }

                string strDBAsDesc = "ASC";
                if( false == a_bAscending )
                {
                    strDBAsDesc = "DESC";
                }

                strSql = string.Format(
                    "SELECT NL.DisplayName, NL.ServiceID, S.DisplayName as ServiceName, NL.Handle, NL.IsFile, NL.PluginID {0} ORDER BY {1} {2}",
                    SELECT_FROM_CLAUSE,
                    strDBOrdery,
                    strDBAsDesc);

                SqlDataReader dr = ExecuteReader(strSql, CommandType.Text);
                int iIndex = 0;
                while (dr.Read()) 
                {
                    // Unlike the count-bounded loops elsewhere, this loop has no upper bound. A
                    // row beyond count throws IndexOutOfRangeException, which is logged and
                    // returns null.
                    locations[iIndex] = new NamedLocationData(
                        GetString(dr,"DisplayName"),
                        GetString(dr,"ServiceID"), 
                        GetString(dr,"ServiceName"), 
                        GetString(dr,"Handle"), 
                        GetBool(dr,"IsFile"),
                        GetString(dr,"PluginID"));
                    iIndex++;
                }
                try {dr.Close();} catch{}
            }
            catch (Exception e)
            {
                Logger.LogError("NamedLocationManager", "Error getting all locations: {0}", e.Message);
                // Any failure yields null rather than a partly filled array.
                locations = null;
            }
            finally
            {            
                CloseConnection();
            }
            return locations;
        }


        /// <summary>
        /// Gets a single NamedLocation.
        /// </summary>
        /// <param name="a_strDisplayName">The unique DisplayName for the NamedLocation.</param>
        /// <returns>NamedLocationData</returns>
        public NamedLocationData Get(string a_strDisplayName)
        {
            NamedLocationData location = null;
            try
            {
                OpenConnection(true);
                string strSql = "NamedLocation_Get";
                SqlParameter[] paramArray = 
                {
                    CreateSqlParameter("@DisplayName", a_strDisplayName),
                };
                SqlDataReader dr = ExecuteReader(strSql, paramArray);
                // Only the first row is read; the display name is expected to be unique. A null
                // result means not found or error.
                if (dr.Read())
                {
                    location = new NamedLocationData(
                        GetString(dr,"DisplayName"),
                        GetString(dr,"ServiceID"), 
                        GetString(dr,"ServiceName"), 
                        GetString(dr,"Handle"), 
                        GetBool(dr,"IsFile"),
                        GetString(dr,"PluginID"));
                }
                try {dr.Close();} catch{}
            }
            catch (Exception e)
            {
                Logger.LogError("NamedLocationManager", "Error in Get: {0}", e.Message);
            }
            finally
            {            
                CloseConnection();
            }        
            return location;
        }

        /// <summary>
        /// Gets the number of all NamedLocations.
        /// </summary>
        /// <returns>int</returns>
        public int GetAllCount()
        {
            int count = 0;
            try
            {
                OpenConnection(true);
                count = (int)ExecuteScalar("NamedLocation_CountAll");
            }
            catch (Exception e)
            {
                // On error 0 is returned, the same as an empty table.
                Logger.LogError("NamedLocationManager", "Error counting: {0}", e.Message);
            }
            finally
            {            
                CloseConnection();
            }        
            return count;
        }

        /// <summary>
        /// Gets all named locations for a given service.
        /// </summary>
        /// <param name="serviceID">Service ID</param>
        /// <returns>NamedLocationData[]</returns>
        public NamedLocationData[] GetNamedLocations(string serviceID)
        {
            NamedLocationData[] locations = null;
            try
            {
                OpenConnection(true);
                string strSql = "NamedLocation_Count";
                SqlParameter[] paramArray = 
                {
                    CreateSqlParameter("@ServiceID", serviceID)
                };
                // Same count-then-read pattern as GetServices: fewer rows than count leave null
                // slots, and more are ignored.
                int count = (int)ExecuteScalar(strSql, paramArray);

                strSql = "Get_NamedLocations";
                paramArray = new SqlParameter[] 
                {
                    CreateSqlParameter("@ServiceID", serviceID)
                };
                SqlDataReader dr = ExecuteReader(strSql, paramArray);

                locations = new NamedLocationData[count];
                for (int i=0; ((i < count) && (dr.Read())); i++)
                {                       
                    locations[i] = new NamedLocationData(
                        GetString(dr,"DisplayName"),
                        GetString(dr,"ServiceID"), 
                        GetString(dr,"ServiceName"), 
                        GetString(dr,"Handle"), 
                        GetBool(dr,"IsFile"),
                        GetString(dr,"PluginID"));
                }
                try {dr.Close();} catch{}
            }
            catch (Exception e)
            {
                // If the error comes after allocation, the caller may receive a partly filled
                // array.
                Logger.LogError("NamedLocationManager", e.Message);
            }
            finally
            {
                CloseConnection();
            }
            return locations;
        }

        /// <summary>
        /// Gets all named locations for a given plugin.
        /// </summary>
        /// <param name="strApplicationID">Plugin ID</param>
        /// <returns>NamedLocationData[]</returns>
        public NamedLocationData[] GetNamedLocationsByApplication(string strApplicationID)
        {
            NamedLocationData[] locations = null;
            try
            {
                OpenConnection(true);
                string strSql = "Get_NamedLocationsByPlugin";
                SqlParameter[] paramArray = 
                {
                    CreateSqlParameter("@PluginID", strApplicationID),
                    CreateSqlParameter("@AllPluginsID", ALL_APPLICATIONS_ID)
                };
                SqlDataReader dr = ExecuteReader(strSql, paramArray);
                // The list is sized from the rows actually read, so no separate count query is
                // needed and no null slots remain.
                locations = ReadNamedLocations(dr);
                try {dr.Close();} catch{}
            }
            catch (Exception e)
            {
                Logger.LogError("NamedLocationManager", e.Message);
            }
            finally
            {
                CloseConnection();
            }
            return locations;
        }

        /// <summary>
        /// Deletes a named location.
        /// </summary>
        /// <param name="displayName">DisplayName of the target location.</param>
        /// <param name="serviceID">ServiceID of the target service.</param>
        /// <returns>bool</returns>
        public bool Delete(string displayName, string serviceID)
        {
            bool success = true;
            try
            {
                BeginExtendedTransaction(false);

                string strSql = "NamedLocation_Delete";
                SqlParameter[] paramArray = 
                {
                    CreateSqlParameter("@ServiceID", serviceID),
                    CreateSqlParameter("@DisplayName", displayName)
                };
                ExecuteNonQuery(strSql, paramArray);
                CommitExtendedTransaction();
            }
            catch (Exception e)
            {
                success = false;
                RollbackExtendedTransaction();
                Logger.LogError("NamedLocationManager", e.Message);
            }

            return success;
        }

        /// <summary>
        /// Inserts/Updates a named location.
        /// </summary>
        /// <param name="displayName">DisplayName of the target location.</param>
        /// <param name="serviceID">ServiceID of the target service.</param>
        /// <param name="handle">Fully qualified network path or URL of the location.</param>
        /// <param name="isFile">Is this a local directory path?</param>
        /// <returns>bool</returns>
        public bool Set(string displayName, string serviceID, string handle, bool isFile)
        {
            // Without an application ID the location is stored under the "*" wildcard, which makes
            // it visible to every application through GetNamedLocationsByApplication.
            NamedLocationData namedLocation = new NamedLocationData(
                displayName, 
                serviceID, 
                string.Empty, 
                handle, 
                isFile,
                ALL_APPLICATIONS_ID);
            return Set(namedLocation);
        }

        /// <summary>
        /// Inserts/Updates a named location.
        /// </summary>
        /// <param name="displayName">DisplayName of the target location.</param>
        /// <param name="serviceID">ServiceID of the target service.</param>
        /// <param name="handle">Fully qualified network path or URL of the location.</param>
        /// <param name="isFile">Is this a local directory path?</param>
        /// <param name="applicationID">ApplicationID</param>
        /// <returns>bool</returns>
        public bool Set(string displayName, string serviceID, string handle, bool isFile, string applicationID)
        {
            NamedLocationData namedLocation = new NamedLocationData(
                displayName, 
                serviceID, 
                string.Empty, 
                handle, 
                isFile,
                applicationID);
            return Set(namedLocation);
        }

        /// <summary>
        /// Inserts/Updates a named location.
        /// </summary>
        /// <param name="namedLocation">NamedLocationData</param>
        /// <returns>bool</returns>
        public bool Set(NamedLocationData namedLocation)
        {
            bool success = true;
            try
            {
                // Insert or update runs in a transaction, and a failure is rolled back and
                // reported as false.
                BeginExtendedTransaction(false);
                string strSql = "NamedLocation_Set";
                SqlParameter[] paramArray = 
                {
                    CreateSqlParameter("@ServiceID", namedLocation.ServiceID),
                    CreateSqlParameter("@DisplayName", namedLocation.DisplayName),
                    CreateSqlParameter("@Handle", namedLocation.Handle),
                    CreateSqlParameter("@IsFile", namedLocation.IsFile),
                    CreateSqlParameter("@PluginID", namedLocation.ApplicationID)
                };
                ExecuteNonQuery(strSql, paramArray);
                CommitExtendedTransaction();
            }
            catch (Exception e)
            {
                success = false;
                RollbackExtendedTransaction();
                Logger.LogError("NamedLocationManager", e.Message);
            }
            return success;
        }

        /// <summary>
        /// Reads NamedLocations from a SqlDataReader
        /// </summary>
        /// <param name="dr">SqlDataReader containing NamedLocation records</param>
        /// <returns>NamedLocationData</returns>
        private NamedLocationData[] ReadNamedLocations(SqlDataReader dr)
        {
            NamedLocationData[] namedLocations = null;
            ArrayList al = new ArrayList();
           
            // -------------- Read location records ------------                                                  
            while (dr.Read())
            {
                NamedLocationData nl = new NamedLocationData(
                    GetString(dr,"DisplayName"),
                    GetString(dr,"ServiceID"), 
                    GetString(dr,"ServiceName"), 
                    GetString(dr,"Handle"), 
                    GetBool(dr,"IsFile"),
                    GetString(dr,"PluginID"));

                al.Add(nl);
            }
            // An empty reader gives a zero-length array, not null.
            namedLocations = new NamedLocationData[al.Count];
            al.CopyTo(namedLocations);
            
            return namedLocations;
        }
    }
}
