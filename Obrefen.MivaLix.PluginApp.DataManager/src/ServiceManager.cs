using System;
using System.Data.SqlClient;

using Obrefen.MivaLix.PluginApp.Common;

namespace Obrefen.MivaLix.PluginApp.DataManager
{
	/// <summary>
	/// Data access for destination services. Each public method logs any exception and reports it
	/// as a null array or a false result; nothing is rethrown.
	/// </summary>
	public class ServiceManager : DBBasicManager
	{
		/// <summary>
		/// Constructor for ServiceManager
		/// </summary>
		public ServiceManager()
		{
		}

		/// <summary>
		/// Loads all Services
		/// </summary>
		/// <param name="active">active Services if true, otherwise all Services</param>
		/// <returns>new ServiceData[] containing all Services</returns>
		public ServiceData[] GetServices(bool active)
		{
			ServiceData[] services = null;
			try
			{
				OpenConnection(true);

				int count = 0;
				SqlDataReader dr;
				if (active)
				{
					count = (int)ExecuteScalar("Services_Active_Count");
					dr = ExecuteReader("Get_Active_Services");
				}
				else
				{
					count = (int)ExecuteScalar("Services_All_Count");
					dr = ExecuteReader("Get_All_Services");
				}
				// The array is sized from a separate count query. If the reader returns fewer
				// rows, the trailing slots stay null. If it returns more, the extra rows are
				// ignored because the loop stops at count.
				services = new ServiceData[count];
                for (int i=0; ((i < count) && (dr.Read())); i++)
                {                       
                    services[i] = new ServiceData(
                        GetString(dr, "DisplayName"), 
                        GetString(dr, "ServiceID"), 
                        GetString(dr, "ServiceXML"), 
                        string.Empty, 
                        GetBool(dr, "Active"));
                    // ExampleURI column may not exist in older database versions
                    try
                    {
                        // A missing column only skips ExampleURI. The rest of the service row is
                        // still stored with an empty ExampleURI.
                        services[i].ExampleURI = GetString(dr, "ExampleURI");
                    }
                    catch {}
                }
                try {dr.Close();} catch{}
			}
			catch (Exception e)
			{
                // On failure the result may be null, or a partly filled array if the error came
                // after allocation.
                Logger.LogError("ServiceManager", e.Message);
			}
			finally
			{
				CloseConnection();
			}
			return services;
		}

		/// <summary>
		/// Updates the Service  
		/// </summary>
		/// <param name="serviceID">Service's identifier</param>
		/// <param name="active">true if active, otherwise false</param>
		/// <returns>true if successful; false otherwise</returns>
		public bool Set(string displayName, string serviceID, string serviceXML, string exampleURI, bool active)
		{
			ServiceData service = new ServiceData(displayName, serviceID, serviceXML, exampleURI, active);
			return Set(service);
		}

		/// <summary>
		/// Updates the Service  
		/// </summary>
		/// <param name="service">Service information</param>
		/// <returns>true if successful; false otherwise</returns>
		public bool Set(ServiceData service)
		{
			bool success = true;
			try
			{
				// The write runs inside a transaction, so a failed Service_Set is rolled back
				// before false is returned.
				BeginExtendedTransaction(false);
				string strSql = "Service_Set";
				SqlParameter[] paramArray = 
				{
                    CreateSqlParameter("@ServiceID", service.ServiceID),
					CreateSqlParameter("@ServiceXML", service.ServiceXML),
					CreateSqlParameter("@DisplayName", service.DisplayName),
					CreateSqlParameter("@ExampleURI", service.ExampleURI),
					CreateSqlParameter("@Active", service.Active)
				};
				ExecuteNonQuery(strSql, paramArray);
				CommitExtendedTransaction();
			}
			catch (Exception e)
			{
				success = false;
				RollbackExtendedTransaction();
				Logger.LogError("ServiceManager", e.Message);
			}
			return success;
		}
	}
}
