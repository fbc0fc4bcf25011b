/*
 * Reads one setting through the Setting_Get stored procedure and writes one through Setting_Set,
 * with both methods logging errors instead of throwing them. Get works on a connection it opens
 * and closes itself, while Set runs its single call inside an extended transaction that it commits
 * or rolls back.
 */
using System;

using System.Data.SqlClient;
using Obrefen.MivaLix.PluginApp.Common;

namespace Obrefen.MivaLix.PluginApp.DataManager
{
	internal class SettingsManager : DBBasicManager
	{
		/// <summary>
		/// Constructor for SettingsManager
		/// </summary>
		public SettingsManager()
		{
		}

		/// <summary>
		/// Get single setting 
		/// </summary>
		public SettingData Get(string applicationID, 
        					   string ownerID, 
							   string settingID, 
							   string langCode)
		{
			SettingData setting = null;
            try
            {          
				OpenConnection(true);

                // Only the owner and setting IDs are trimmed, and the returned SettingData carries
                // these trimmed values. A null ownerID or settingID throws here, so Get logs the
                // error and returns null.
                ownerID   = ownerID.Trim();
                settingID = settingID.Trim();
                
                string strSql = "Setting_Get";
                SqlParameter[] paramArray = new SqlParameter[] 
                {
                    CreateSqlParameter("@ApplicationID", applicationID),
                    CreateSqlParameter("@OwnerID",       ownerID),
                    CreateSqlParameter("@SettingID",     settingID), 
					CreateSqlParameter("@LangCode",      langCode)  
				};
                
				SqlDataReader dr = ExecuteReader(strSql, paramArray);
                // Only the first row is used; when there are no rows, setting stays null.
                if (dr.Read())
                {
                    setting = new SettingData(applicationID, ownerID, settingID, langCode,
                        GetString(dr, "SettingValue"), GetString(dr, "Metadata"));
                }
                try {dr.Close();} catch {}
			}
            catch (Exception e)
            {            
                setting = null;
                Logger.LogError("SettingsManager", e.Message);
            }
            finally
            {
                // This runs on success and on failure, so the connection opened above never stays
                // open.
                CloseConnection();
            }

			return setting;
        } // Get

		/// <summary>
		/// Updates/Adds the setting
		/// </summary>
		/// <param name="setting">SettingData object that represents a setting</param>
		/// <returns>true if successful; false otherwise</returns>
		public bool Set(SettingData setting)
		{
			bool success = true;
			try
			{
				BeginExtendedTransaction(false);
				string strSql = "Setting_Set";
				SqlParameter[] paramArray = 
				{
					CreateSqlParameter("@ApplicationID",  setting.ApplicationID),
					CreateSqlParameter("@OwnerID",        setting.OwnerID),
					CreateSqlParameter("@SettingID",      setting.SettingID), 
					CreateSqlParameter("@LangCode",       setting.LangCode),
					CreateSqlParameter("@SettingValue",   setting.SettingValue), 
					CreateSqlParameter("@Metadata",       setting.Metadata)
				};
				ExecuteNonQuery(strSql, paramArray);
				// The commit is reached only if ExecuteNonQuery did not throw.
				CommitExtendedTransaction();
			}
			catch (Exception e)
			{
				success = false;
				// Any failure, including one from the commit itself, rolls back and is reported to
				// the caller only as false.
				RollbackExtendedTransaction();
				Logger.LogError("SettingsManager", e.Message);
			}
			return success;
		}
	}
}
