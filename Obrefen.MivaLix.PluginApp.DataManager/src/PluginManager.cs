using System;
using System.Data.SqlClient;
using System.Collections;

using Obrefen.MivaLix.PluginApp.Common;

namespace Obrefen.MivaLix.PluginApp.DataManager
{
	/// <summary>
	/// This class contains all the methods to access DB content related to PluginApp
	/// </summary>
	public class PluginManager : DBBasicManager
	{
		/// <summary>
		/// Public constructor for this class
		/// </summary>
		public PluginManager()
		{
		}

		/// <summary>
		/// This function is intended to get plugins from DB.
		/// </summary>
		/// <param name="active"> active plugins only</param>
		/// <returns></returns>
		public PluginData[] GetList(bool active)
		{
			// DB data exchange variables
			SortedList list = new SortedList(new PluginNameComparer());

			try
			{
				OpenConnection(true);
				SqlDataReader reader = ExecuteReader("Plugin_Get_All");
				
				while(reader.Read())
				{
					PluginData pd = new PluginData(
						GetString(reader, "PluginID"),
						GetString(reader, "ResourceID"),
						GetString(reader, "DisplayName"),
						GetBool(reader, "Active"));

					if(!active || pd.Active)
					{
						// The list is keyed by DisplayName, so results are sorted by name. Plugins
						// sharing a name are ordered by PluginID and all kept.
						list.Add(pd, pd);
					}
				}
				reader.Close();
			}
			catch(Exception e)
			{
				// Read failures are only logged, and an empty or partial array is returned
				// instead.
				Logger.LogError("PluginManager", e.Message);
			}
			finally
			{
				CloseConnection();
			}

			// build the plugin array
			PluginData[] pluginList = new PluginData[list.Count];
			
			if(list.Count > 0)
			{
				list.Values.CopyTo(pluginList, 0);
			}

			return pluginList;
		}

		/// <summary>
		/// Adds a new plugin.
		/// </summary>
		/// <param name="pluginID"></param>
		/// <param name="resourceID"></param>
		/// <param name="displayName"></param>
		/// <param name="active"></param>
		/// <returns></returns>
		public bool Set(
			string pluginID,
			string resourceID,
			string displayName,
			bool active)
		{
			PluginData plugin = new PluginData(
				pluginID, resourceID, displayName, active);

			return Set(plugin);
		}

		/// <summary>
		/// Updates plugin.
		/// </summary>
		/// <param name="plugin"></param>
		/// <returns></returns>
		public bool Set(PluginData plugin)
		{
			bool success = true;

			try
			{
				// A write connection is used even for a single procedure call so that any failure
				// can be rolled back.
				BeginExtendedTransaction(false);
				ExecuteNonQuery(
					"Plugin_Set",
					CreateSqlParameter("@PluginID", plugin.PluginID),
					CreateSqlParameter("@ResourceID", plugin.ResourceID),
					CreateSqlParameter("@DisplayName", plugin.DisplayName),
					CreateSqlParameter("@Active", plugin.Active));
				CommitExtendedTransaction();
			}
			catch(Exception e)
			{
				success = false;
				// Rollback also closes the connection, and its own failure is not rethrown, so the
				// method reports false instead of throwing.
				RollbackExtendedTransaction();
				Logger.LogError("PluginManager", e.Message);
			}

			return success;
		}

		/// <summary>
		/// Orders plugins by DisplayName, then by PluginID.
		/// </summary>
		private class PluginNameComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				PluginData a = (PluginData)x;
				PluginData b = (PluginData)y;
				int result = Comparer.Default.Compare(a.DisplayName, b.DisplayName);
				if(result == 0)
				{
					result = Comparer.Default.Compare(a.PluginID, b.PluginID);
				}
				return result;
			}
		}
	}
}
