using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Xml;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using Obrefen.MivaLix.PluginApp.Common;

namespace Obrefen.MivaLix.PluginApp.DataManager
{
	/// <summary> Base class for all the *Management classes. Contains shared functionality</summary>
	public class DBBasicManager
	{
		/// <summary> connection strings </summary>
		private string readConnectionString;
		private string writeConnectionString;

		/// <summary> internal flags </summary>
		private bool insideTransaction = false;
		private bool connectionIsOpen = false;

		/// <summary> connection object </summary>
		private SqlConnection openConnection = null;

		/// <summary> current transaction object </summary>
		private SqlTransaction currentTransaction = null;

        /// <summary> maximum length in bytes allowed for exception data </summary>
        private static int exceptionFieldLength = 6000;

		/// <summary> default constructor </summary>
		protected DBBasicManager()
		{
			// take the database connect string from the registry
			RegistryManager rm = new RegistryManager("dbConnection");
			this.readConnectionString	= rm.ConnectStringDB;
			this.writeConnectionString  = rm.ConnectStringDB;
		}

		/// <summary>
		/// DBBasicManager constructor
		/// </summary>
		/// <param name="aConnectionString">connection string</param>
		protected DBBasicManager(string aConnectionString)
		{
			// connection string now as argu => both read and write
			this.readConnectionString	= aConnectionString;
			this.writeConnectionString  = aConnectionString;
		}

        /// <summary>
        /// DBBasicManager constructor
        /// </summary>
        /// <param name="aReadConnectionString">connection string for read operations</param>
        /// <param name="aWriteConnectionString">connection string for write operations</param>
        protected DBBasicManager(string aReadConnectionString, string aWriteConnectionString)
        {
            this.readConnectionString = aReadConnectionString;
            this.writeConnectionString = aWriteConnectionString;
        }

		/// <summary>
		/// DBBasicManager constructor
		/// </summary>
		/// <param name="mngr">another DBBasicManager</param>
		protected DBBasicManager(DBBasicManager mngr)
		{
            // get related connection string
            this.readConnectionString = mngr.readConnectionString;
            this.writeConnectionString = mngr.writeConnectionString;
		}
						
		// #### MANAGE CONNECTIONS - BEGIN ##############################################
		
		/// <summary> get an active connection </summary>
		protected System.Data.SqlClient.SqlConnection Connection
		{
			get
			{
				return this.openConnection;
			}
		}

		/// <summary>
		/// This function starts an explicit transaction
		/// </summary>
		/// <param name="isRead"></param>
		protected void BeginExtendedTransaction(bool isRead)
		{
            // open the connection
			this.OpenConnection(isRead);

			// now start an explicit transaction on this connection
			try
			{
				IsolationLevel il = IsolationLevel.ReadCommitted;
				// ReadCommitted is requested explicitly, and every command created afterwards
				// joins this transaction through CreateSqlCommand.
				this.currentTransaction = this.openConnection.BeginTransaction(il);
			}
			catch(Exception e)
			{
				Logger.LogException("BeginExtendedTransaction", e, "n/a");
				throw e;
			}

			// indicate a transaction
			this.insideTransaction = true;
		}

		/// <summary>
		/// This function closes the transaction with commit.
		/// </summary>
		protected void CommitExtendedTransaction()
		{
			EndExtendedTransaction(true);
		}

		/// <summary>
		/// This function closes the transaction with rollback.
		/// </summary>
		protected void RollbackExtendedTransaction()
		{
			EndExtendedTransaction(false);
		}

		/// <summary>
		/// This function ends an extended transaction
		/// </summary>
		/// <param name="performCommit">indicator if the transaction should commit work, otherwice rollback</param>
		private void EndExtendedTransaction(bool performCommit)
		{
			try
			{
				// When no transaction is active, commit and rollback do nothing, but the
				// connection is still closed in finally.
				if (this.insideTransaction == true)
				{
					try
					{
						if (this.currentTransaction != null)
						{
							if(performCommit)
								this.currentTransaction.Commit();
							else
								this.currentTransaction.Rollback();
						}
						this.currentTransaction = null;
						this.insideTransaction = false;
					}
					catch(Exception e)
					{
						Logger.LogException("EndTransaction", e, "n/a");
						// A failed commit is rethrown and leaves the transaction flags set. A
						// failed rollback is only logged and the state is cleared, so callers that
						// roll back inside a catch block do not get a second exception.
						if(performCommit)
						{
							throw e;
						}
						this.currentTransaction = null;
						this.insideTransaction = false;
					}
				}
			}
			finally
			{
				// The connection is closed on every exit path, so each extended transaction owns
				// its connection from Begin to Commit or Rollback.
				CloseConnection();
			}
		}

		/// <summary>
		/// This function closes the active connection.
		/// </summary>
		protected void CloseConnection()
		{
			try
			{
				// The flag is cleared before Close, so state stays consistent even if Close
				// throws, since that exception is only logged.
				this.connectionIsOpen = false;
				if (this.openConnection != null)
				{
					this.openConnection.Close();
				}
			}
			catch(Exception e)
			{
				Logger.LogException("CloseConnection", e, "n/a");
			}
		}

		/// <summary>
		/// This function opens a database connection
		/// </summary>
		/// <param name="isRead"></param>
		protected void OpenConnection(bool isRead)
		{
			bool true_value = true;

			try
			{
				// Reopening while a connection or transaction is active only logs a warning. The
				// old connection object is replaced without being closed.
				if (this.connectionIsOpen == true_value || this.insideTransaction == true)
				{
					Logger.LogWarning(
                        "DBBasicManager Connection",
                        "Debug assertion:Try to open connection without closing previous");
				}
				
				 
				if (isRead)
				{
					this.openConnection = new SqlConnection(this.readConnectionString);
				}
				else
				{
					this.openConnection = new SqlConnection(this.writeConnectionString);
				}
				this.openConnection.Open();

				// set internal variablebs
				this.connectionIsOpen = true;
			}
			catch(Exception e)
			{
				// A failed Open is only logged, not rethrown. The error surfaces later, when a
				// command uses the unopened connection.
				Logger.LogException(
                    "DBBasicManager Connection", 
                    e, "Unable to open connection.Exception.");
			}
			
			// If the SqlConnection constructor itself threw, openConnection may be null or stale
			// here.
			if( (this.openConnection.State != ConnectionState.Open) ||
				(this.openConnection.ConnectionString == null) ||
				(this.openConnection.ConnectionString == String.Empty) )
			{
				Logger.LogWarning(
                    "DBBasicManager Connection",
                    "Connection possibly wasn't open succesfully");
			}
		}
		// #### MANAGE CONNECTIONS - END     ##############################################


		// #### MANAGE EXCEPTIONS - BEGIN ##############################################
		
		/// <summary>
		/// This function returns a generic DBFailed exception.
		/// </summary>
		/// <param name="e"></param>
		/// <returns></returns>
		protected virtual DataException DBFailedHerculesException (Exception e)
		{
			// DataExceptions are returned unchanged, so a DataException is not wrapped twice and
			// is not logged again.
			if(e is DataException)
			{
				return (DataException) e;
			}

			Logger.LogException("DBBasicManager", e, "Database exception:");
			TraceSqlExceptionInfo(e);
			
			// Other exceptions are logged with their SqlError details and wrapped with a fixed
			// message key.
			return new DataException ("ERROR_DBCOMMAND_FAILED", e);
		}

		/// <summary>
		/// This function writes out info of a given SQLSERVER exception
		/// </summary>
		/// <param name="e"></param>
		protected void TraceSqlExceptionInfo(Exception e)
		{
			try
			{
				if(e is System.Data.SqlClient.SqlException)
				{
					foreach(SqlError se in ((System.Data.SqlClient.SqlException) e).Errors)
					{
						Logger.LogError(
							"Restore", 
							"Details: message {0}, state {1}, line {2}, class {3}, number {4}, procedure {5}.", 
							se.Message,
							se.State.ToString(),
							se.LineNumber.ToString(),
							se.Class.ToString(),
							se.Number.ToString(),
							se.Procedure);
					}
				}
			}
			catch {}
		}

		// #### MANAGE EXCEPTIONS - END ##############################################
		
		// #### MANAGE SQL COMMANDS - BEGIN ##############################################
		
		#region ExecuteNonQuery

		/// <summary>
		/// Executes a SQL Command not returning anything
		/// </summary>
		/// <param name="commandText"> text with command</param>
		/// <param name="commandType"> type of command</param>
		/// <param name="commandParameters"> list of parameters</param>
		/// <returns> Int with the number of affected rows </returns>
		protected int ExecuteNonQuery(string commandText, CommandType commandType, params SqlParameter[] commandParameters)
		{
			SqlCommand sqlCommand = null;
			
			try
			{
				sqlCommand = CreateSqlCommand(commandText, commandType);
				
				if (commandParameters != null)
				{
					AttachParameters(sqlCommand, commandParameters);
				}
							
				return sqlCommand.ExecuteNonQuery();
				
			}
			catch(Exception e)
			{
				TraceLog ("ExecuteNonQuery", sqlCommand, e);
				throw e;
			}			
		} // ExecuteNonQuery 2xx
		
		/// <summary>
		/// Executes a stored procedure not returning anything
		/// </summary>
		/// <param name="commandText"> text with command</param>
		/// <param name="commandParameters">list of parameters</param>
		/// <returns> Int with the number of affected rows</returns>
		protected int ExecuteNonQuery(string commandText, params SqlParameter[] commandParameters)
		{
			return ExecuteNonQuery(commandText, CommandType.StoredProcedure, commandParameters);
		} // ExecuteNonQuery 3xx
		
		/// <summary>
		/// Executes a stored procedure not returning anything
		/// </summary>
		/// <param name="commandText"> text with command</param>
		/// <returns> Int with the number of affected rows</returns>
		protected int ExecuteNonQuery(string commandText)
		{
			return ExecuteNonQuery(commandText, CommandType.StoredProcedure, null);
		} // ExecuteNonQuery 4xx
		
		/// <summary>
		/// Executes a SQL Command not returning anything
		/// </summary>
		/// <param name="commandText">text with command</param>
		/// <param name="commandType"> type of command</param>
		/// <returns> Int with the number of affected rows</returns>
		protected int ExecuteNonQuery(string commandText, CommandType commandType)
		{
			return ExecuteNonQuery(commandText, commandType, null);
		} //ExecuteNonQuery 5xx

		#endregion

		#region ExecuteReader
		
		/// <summary>
		/// Executes a SQL command and returns a SqlDataReader
		/// </summary>
		/// <param name="commandText">text with command</param>
		/// <param name="commandType"> type of command</param>
		/// <param name="commandParameters"> list of parameters</param>
		/// <returns> SqlDataReader</returns>
		protected SqlDataReader ExecuteReader(string commandText, CommandType commandType, params SqlParameter[] commandParameters)
		{
			SqlCommand sqlCommand = null;
			
			try
			{
				sqlCommand = CreateSqlCommand(commandText, commandType);
				
				if (commandParameters != null)
				{
					AttachParameters(sqlCommand, commandParameters);
				}
							
				// The reader depends on the open connection. It must be read and closed before
				// CloseConnection is called.
				SqlDataReader reader = sqlCommand.ExecuteReader();
				return reader;
				
			}
			catch(Exception e)
			{
				TraceLog ("ExecuteReader", sqlCommand, e);
				throw e;
			}			
		} // ExecuteReader 2xx
		
		/// <summary>
		/// Executes a stored procedure returning a SqlDataReader
		/// </summary>
		/// <param name="commandText"> text with command</param>
		/// <param name="commandParameters">list of parameters</param>
		/// <returns> SqlDataReader</returns>
		protected SqlDataReader ExecuteReader(string commandText, params SqlParameter[] commandParameters)
		{
			return ExecuteReader(commandText, CommandType.StoredProcedure, commandParameters);
		} // ExecuteReader 3xx
		
		/// <summary>
		///  Executes a stored procedure returning a SqlDataReader
		/// </summary>
		/// <param name="commandText"> text with command</param>
		/// <returns> SqlDataReader</returns>
		protected SqlDataReader ExecuteReader(string commandText)
		{
			return ExecuteReader(commandText, CommandType.StoredProcedure, null);
		} // ExecuteReader 4xx
		
		/// <summary>
		///  Executes a SQL Command returning a SqlDataReader
		/// </summary>
		/// <param name="commandText"> text with command</param>
		/// <param name="commandType">type of command</param>
		/// <returns> SqlDataReader</returns>
		protected SqlDataReader ExecuteReader(string commandText, CommandType commandType)
		{
			return ExecuteReader(commandText, commandType, null);
		} //ExecuteReader 5xx

		#endregion

		#region ExecuteScalar

		/// <summary>
		/// Executes a SQL command and returns the first value
		/// </summary>
		/// <param name="commandText">text with command</param>
		/// <param name="commandType"> type of command</param>
		/// <param name="commandParameters"> list of parameters</param>
		/// <returns> first found value</returns>
		protected object ExecuteScalar(string commandText, CommandType commandType, params SqlParameter[] commandParameters)
		{
			SqlCommand sqlCommand = null;
			
			try
			{
				sqlCommand = CreateSqlCommand(commandText, commandType);
				if (commandParameters != null)
				{
					AttachParameters(sqlCommand, commandParameters);
				}
							
				return sqlCommand.ExecuteScalar();
			}
			catch(Exception e)
			{
				TraceLog ("ExecuteScalar", sqlCommand, e);
				throw e;
			}
      
		} // ExecuteScalar 2xx
		
		/// <summary>
		///  Executes a stored procedure returning the first value
		/// </summary>
		/// <param name="commandText"> text with command</param>
		/// <param name="commandParameters">list of parameters</param>
		/// <returns> first found value</returns>
		protected object ExecuteScalar(string commandText, params SqlParameter[] commandParameters)
		{
			return ExecuteScalar(commandText, CommandType.StoredProcedure, commandParameters);
		} // ExecuteScalar 3xx
		
		/// <summary>
		///  Executes a stored procedure returning the first value
		/// </summary>
		/// <param name="commandText"> text with command</param>
		/// <returns> first found value</returns>
		protected object ExecuteScalar(string commandText)
		{
			return ExecuteScalar(commandText, CommandType.StoredProcedure, null);
		} // ExecuteScalar 4xx
		
		/// <summary>
		///  Executes a SQL Command returning the first value
		/// </summary>
		/// <param name="commandText"> text with command</param>
		/// <param name="commandType">type of command</param>
		/// <returns> first found value</returns>
		protected object ExecuteScalar(string commandText, CommandType commandType)
		{
			return ExecuteScalar(commandText, commandType, null);
		} //ExecuteScalar 5xx

		#endregion

		#region ExecuteDataset

		/// <summary>
		/// Executes a SQL command returns a Dataset
		/// </summary>
		/// <param name="dataSet">Dataset used</param>
		/// <param name="tableName">Tablename used</param>
		/// <param name="commandText">text with command</param>
		/// <param name="commandType"> type of command</param>
		/// <param name="timeout">command timeout -1 for default</param>
		/// <param name="commandParameters"> list of parameters</param>
		/// <returns> DataSet</returns>
		protected DataSet ExecuteDataset(DataSet dataSet, string tableName, string commandText, CommandType commandType, int timeout, params SqlParameter[] commandParameters)
		{
			SqlCommand sqlCommand = null;
			
			try
			{
				sqlCommand = CreateSqlCommand(commandText, commandType);
				
				// A negative timeout keeps the command's default timeout, and 0 means no limit.
				if (timeout >= 0)
				{
					sqlCommand.CommandTimeout = timeout;
				}

				if (commandParameters != null)
				{
					AttachParameters(sqlCommand, commandParameters);
				}

				SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
				sqlDataAdapter.Fill(dataSet, tableName);
				return dataSet;
				
			}
			catch(Exception e)
			{
				TraceLog ("ExecuteDataset", sqlCommand, e);
				throw e;
			}
            
		} // ExecuteDataset 2xx
		
		/// <summary>
		///  Executes a SQL Command returning a Dataset
		/// </summary>
		/// <param name="dataSet">Dataset used</param>
		/// <param name="tableName">Tablename used</param>
		/// <param name="commandText"> text with command</param>
		/// <param name="commandType">type of command</param>
		/// <param name="commandParameters"> list of parameters</param>
		/// <returns> DataSet</returns>
		protected DataSet ExecuteDataset(DataSet dataSet, string tableName, string commandText, CommandType commandType, params SqlParameter[] commandParameters)
		{
			return ExecuteDataset(dataSet, tableName, commandText, commandType, -1, commandParameters);
		} // ExecuteDataset 3xx
		
		/// <summary>
		///  Executes a stored procedure returning a Dataset
		/// </summary>
		/// <param name="dataSet">Dataset used</param>
		/// <param name="tableName">Tablename used</param>
		/// <param name="commandText"> text with command</param>
		/// <param name="commandParameters"> list of parameters</param>
		/// <returns> DataSet</returns>
		protected DataSet ExecuteDataset(DataSet dataSet, string tableName, string commandText, params SqlParameter[] commandParameters)
		{
			return ExecuteDataset(dataSet, tableName, commandText, CommandType.StoredProcedure, -1, commandParameters);
		} // ExecuteDataset 4xx
		
		/// <summary>
		///  Executes a stored procedure returning a Dataset
		/// </summary>
		/// <param name="dataSet">Dataset used</param>
		/// <param name="tableName">Tablename used</param>
		/// <param name="commandText"> text with command</param>
		/// <returns> DataSet</returns>
		protected DataSet ExecuteDataset(DataSet dataSet, string tableName, string commandText)
		{
			return ExecuteDataset(dataSet, tableName, commandText, CommandType.StoredProcedure, -1, null);
		} // ExecuteDataset 5xx
		
		/// <summary>
		///  Executes a SQL Command returning a Dataset
		/// </summary>
		/// <param name="dataSet">Dataset used</param>
		/// <param name="tableName">Tablename used</param>
		/// <param name="commandText"> text with command</param>
		/// <param name="commandType">type of command</param>
		/// <returns> DataSet</returns>
		protected DataSet ExecuteDataset(DataSet dataSet, string tableName, string commandText, CommandType commandType)
		{
			return ExecuteDataset(dataSet, tableName, commandText, commandType, -1, null);
		} //ExecuteDataset 5xx

		
		/// <summary>
		/// Executes a SQL command returns a Dataset, using a longer timeout
		/// </summary>
		/// <param name="dataSet">Dataset used</param>
		/// <param name="tableName">Tablename used</param>
		/// <param name="commandText">text with command</param>
		/// <param name="commandType"> type of command</param>
		/// <param name="commandParameters"> list of parameters</param>
		/// <returns> DataSet</returns>
		protected DataSet ExecuteBigDataset(DataSet dataSet, string tableName, string commandText, CommandType commandType, params SqlParameter[] commandParameters)
		{
			// The timeout is 600 seconds.
			return ExecuteDataset(dataSet, tableName, commandText, commandType, 600, commandParameters);
		} 

		#endregion

		#region ExecuteXmlReader

		/// <summary>
		///  Executes a SQL Command and returns an XmlReader
		/// </summary>
		/// <param name="commandText">text with command</param>
		/// <param name="commandType">type of command</param>
		/// <param name="commandParameters">list of parameters</param>
		/// <returns>XmlReader</returns>
		protected XmlReader ExecuteXmlReader(string commandText, CommandType commandType, params SqlParameter[] commandParameters)
		{
			SqlCommand sqlCommand = null;
			
			try
			{
				sqlCommand = CreateSqlCommand(commandText, commandType);
				
				if (commandParameters != null)
				{
					AttachParameters(sqlCommand, commandParameters);
				}
							
				XmlReader retVal = sqlCommand.ExecuteXmlReader();
				return retVal;
			}
			catch(Exception e)
			{
				TraceLog ("ExecuteXmlReader", sqlCommand, e);
				throw e;
			}
		} // ExecuteXmlReader 2xx
		
		/// <summary>
		///  Executes a stored procedure returning an XmlReader 
		/// </summary>
		/// <param name="commandText"> text with command</param>
		/// <param name="commandParameters">list of parameters</param>
		/// <returns> XmlReader</returns>
		protected XmlReader ExecuteXmlReader(string commandText, params SqlParameter[] commandParameters)
		{
			return ExecuteXmlReader(commandText, CommandType.StoredProcedure, commandParameters);
		} // ExecuteXmlReader 3xx
		
		/// <summary>
		///  Executes a stored procedure returning an XmlReader 
		/// </summary>
		/// <param name="commandText"> text with command</param>
		/// <returns> XmlReader</returns>
		protected XmlReader ExecuteXmlReader(string commandText)
		{
			return ExecuteXmlReader(commandText, CommandType.StoredProcedure, null);
		} // ExecuteXmlReader 4xx
		
		/// <summary>
		///  Executes a SQL Command returning an XmlReader 
		/// </summary>
		/// <param name="commandText"> text with command</param>
		/// <param name="commandType">type of command</param>
		/// <returns> XmlReader</returns>
		protected XmlReader ExecuteXmlReader(string commandText, CommandType commandType)
		{
			return ExecuteXmlReader(commandText, commandType, null);
		} //ExecuteXmlReader 5xx

		#endregion

		/// <summary>
		/// Creates a command bound to the open connection and the current transaction
		/// </summary>
		/// <param name="commandText">text with command</param>
		/// <param name="commandType">type of command</param>
		/// <returns>SqlCommand</returns>
		protected SqlCommand CreateSqlCommand(string commandText, CommandType commandType)
		{
			SqlCommand sqlCommand = new SqlCommand(commandText);
			// Commands use whatever connection and transaction are current. Callers must call
			// OpenConnection or BeginExtendedTransaction first, or execution fails.
			sqlCommand.Connection = this.openConnection;
			sqlCommand.Transaction = this.currentTransaction;
			sqlCommand.CommandType = commandType;
			return sqlCommand;
		}

		#region  Create parameters
        //  -------------------- Create parameters ----------------------
        /// <summary>
        /// Create a nullable SQL parameter using value or typeForNull if value == null
        /// Used mostly for int,guid.
        /// </summary>
        /// <param name="parameterName"></param>
        /// <param name="parameterValue"></param>
        /// <param name="typeForNull"></param>
        /// <param name="serializeIt"></param>
        /// <returns></returns>
        protected static SqlParameter CreateSqlNullableParameter(string parameterName, object parameterValue, SqlDbType typeForNull, bool serializeIt)
        {
            // if parameter is null we cannot use the CreateSqlParameter && generic SqlParameter(name, value) 
            // because typeForNull will no default to the right type and will raise a Sql exception
            // (error 1026)
            if (parameterValue == null)
            {
                SqlParameter param = null;
                param = new SqlParameter(parameterName, typeForNull);
                param.Value = DBNull.Value;
                return param;
            }

            return CreateSqlParameter(parameterName, parameterValue, serializeIt);
        }

        /// <summary>
        /// Create a nullable SQL parameter using value or typeForNull if value == null.
        /// Used mostly for int,guid.
        /// </summary>
        /// <param name="parameterName"></param>
        /// <param name="parameterValue"></param>
        /// <param name="typeForNull"></param>
        /// <returns></returns>
        protected static SqlParameter CreateSqlNullableParameter(string parameterName, object parameterValue, SqlDbType typeForNull)
        {
            return CreateSqlNullableParameter(parameterName, parameterValue, typeForNull, false);
        }


        /// <summary>
        /// Create a nullable SQL parameter using value or sql image null if value == null
        /// Used mostly for exception, bynary and other serialized.
        /// </summary>
        /// <param name="parameterName"></param>
        /// <param name="parameterValue"></param>
        /// <param name="serializeIt"></param>
        /// <returns></returns>
        protected static SqlParameter CreateSqlNullableParameter(string parameterName, object parameterValue, bool serializeIt)
        {
            // Null here defaults to Image, which matches serialized columns.
            return CreateSqlNullableParameter(parameterName, parameterValue, SqlDbType.Image, serializeIt);
        }


        /// <summary>
        /// Create a nullable SQL parameter using value or sql image for null.
        /// </summary>
        /// <param name="parameterName"></param>
        /// <param name="parameterValue"></param>
        /// <returns></returns>
        protected static SqlParameter CreateSqlNullableParameter(string parameterName, object parameterValue)
        {
            return CreateSqlNullableParameter(parameterName, parameterValue, false);
        }


        /// <summary>
        /// Create a SQL parameter using value (normal serialization).
        /// </summary>
        /// <param name="parameterName"></param>
        /// <param name="parameterValue"></param>        
        protected static SqlParameter CreateSqlParameter(string parameterName, object parameterValue)
        {
            return CreateSqlParameter(parameterName, parameterValue, false);
        }


        /// <summary>
        /// Create a SQL parameter using value.
        /// </summary>
        /// <param name="parameterName"></param>
        /// <param name="parameterValue"></param>
        /// <param name="serializeIt"></param>
        /// <returns></returns>
        protected static SqlParameter CreateSqlParameter(string parameterName, object parameterValue, bool serializeIt)
        {
            SqlParameter param = null;
			byte[] buffer = null;

            // With serializeIt set, even null, strings and DateTime go through BinaryFormatter as
            // an Image parameter, ahead of every other rule below.
            if(serializeIt)
            {
                // at user's request we serialize even basic types like datetime or int.
                // Used for deserialization retrocompatibilty.
                buffer = SerializeByteArray(parameterValue, 0);
                param = new SqlParameter(parameterName, SqlDbType.Image, buffer.Length);
                param.Value = buffer;
                return param;
            }
			
            // guard against null
			if(parameterValue is DBNull || parameterValue == null)
			{
				param = new SqlParameter(parameterName, DBNull.Value);
				return param;
			}

			// SPECIAL HANDLING BEFORE TYPESWITCH
			if(parameterValue is Exception)
			{
                buffer = SerializeByteArray(parameterValue, exceptionFieldLength);
				param = new SqlParameter(parameterName, SqlDbType.VarBinary, buffer.Length);
				param.Value = buffer;
				return param;
			}

            // FAVORITE SCENARIO string
            string typeName = parameterValue.GetType().ToString();
            // The switch matches the exact runtime type name, so subclasses of the listed types
            // fall through to the default parameter. A string breaks out here to that same
            // default.
            switch(typeName)
			{
                case "System.String":
                    break;

                // cases that we need to use binary serialize
				case "System.Collections.Specialized.NameValueCollection":
				case "System.Collections.ArrayList":
				case "Obrefen.Gemini.Core.Job":
				case "Obrefen.Gemini.Core.Task":
				case "Obrefen.Gemini.Core.Field":
				case "Obrefen.Gemini.Core.MetadataField":
				case "Obrefen.Gemini.Core.MetadataProfile":
				// A Type instance reports its runtime type name as "System.RuntimeType", so both
				// names are listed.
				case "System.Type":
				case "System.RuntimeType":
                    buffer = SerializeByteArray(parameterValue, 0);
                    param = new SqlParameter(parameterName, SqlDbType.Image, buffer.Length);
					param.Value = buffer;
					return param;

				// case for SQL's uniqueidentifier
                case "System.Guid":
			        param = new SqlParameter(parameterName, SqlDbType.UniqueIdentifier);
					param.Value = parameterValue;
					return param;

				// case for datetime range
                case "System.DateTime":
			        param = new SqlParameter(parameterName, SqlDbType.DateTime);

					// bug 142712: out of range values are invalid, sql will consider this into overflow inner buffer mgmt
					if(DateTime.Compare((DateTime)parameterValue, new DateTime(1753, 1, 1, 12, 0, 0)) < 0)
					{ // parameterValue < DBSqlMinDate
						param.Value = DBNull.Value;
					}
					else
					{
						// Values later than the upper bound are clamped to it rather than nulled.
						// Only ticks beyond the last whole second can reach this branch.
						if(DateTime.Compare((DateTime)parameterValue, new DateTime(9999, 12, 31, 23, 59, 59)) > 0)
						{ // parameterValue > DBSqlMaxDate
							param.Value = new DateTime(9999, 12, 31, 23, 59, 59);
						}
						else
						{
							param.Value = parameterValue;
						}
					}
					return param;
			}

            // ****** DEFAULT WILL COVER THE REST ********
            // added bits of clarity to note why we have fallen out of typesafe switch handling
			param = new SqlParameter(parameterName, parameterValue);
			return param;
        }


        /// <summary>
        /// Serialize object into byte array and check is not too long.
        /// </summary>
        /// <param name="objToSerialize"></param>
        /// <param name="maxSizeAllowed"></param>
        /// <returns></returns>
        public static byte[] SerializeByteArray(
            object objToSerialize, int maxSizeAllowed)
        {
            try
            {
                MemoryStream mem = new MemoryStream();
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(mem, objToSerialize);
                byte[] bytes = mem.ToArray();
                
                // Check parameter size from max allowed limit
                if(maxSizeAllowed != 0 && bytes.Length > maxSizeAllowed)
                {                    
                    Logger.LogError(
                        "DB Serialize",
                        "Type {0} instance exceeded {1} limit.", 
                        objToSerialize.GetType().ToString(),
                        maxSizeAllowed.ToString());

                    throw new ArgumentOutOfRangeException();
                }

                return bytes;
            }
            catch (Exception exc)
            {
                Logger.LogException("SerializeByteArray", exc, "DB Serialize failed");
                throw exc;
            }
        }


        /// <summary>
        /// Deserialize byte array into object.
        /// </summary>
        /// <param name="byteField"></param>
        /// <returns></returns>
        public static object DeserializeByteArray(byte[] byteField)
        {
            try
            {
                MemoryStream mem = new MemoryStream(byteField);
                BinaryFormatter bf = new BinaryFormatter();
                return bf.Deserialize(mem);
            }
            catch (Exception exc)
            {
                Logger.LogException("DeserializeByteArray", exc, "DB Serialize failed");
                throw exc;
            }
        }

        /// <summary>
        /// Extract deserialized nullable field
        /// </summary>
        /// <param name="dataRow"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static object DeserializeNullableField(IDataRecord dataRow, string fieldName)
        {
            try
            {
                int ordinal = dataRow.GetOrdinal(fieldName);

                // A NULL column yields null without deserializing. A non-NULL value must be a byte
                // array produced by SerializeByteArray.
                if (! dataRow.IsDBNull(ordinal))
                {
                    return DeserializeByteArray((byte[])dataRow[fieldName]);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception exc)
            {
                Logger.LogException("DeserializeNullableField", exc, "DB Serialize failed");
                throw exc;
            }
        }
	
        /// <summary>
        /// Extract nullable string from datarow.
        /// </summary>
        /// <param name="dataRow"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static string ReadNullableStringField(IDataRecord dataRow, string fieldName)
        {
            try
            {
                int ordinal = dataRow.GetOrdinal(fieldName);

                if (!dataRow.IsDBNull(ordinal))
                {
                    return (string)dataRow[fieldName];
                }
                else
                {
                    return null;
                }
            }
            catch (Exception exc)
            {
                Logger.LogException("ReadNullableStringField", exc, "DB Serialize failed");
                throw exc;
            }
        }

        /// <summary>
        /// Extract nullable DateTime from datarow.
        /// </summary>
        /// <param name="dataRow"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static DateTime ReadNullableDateTimeField(IDataRecord dataRow, string fieldName)
        {
            try
            {
                int ordinal = dataRow.GetOrdinal(fieldName);

                if (!dataRow.IsDBNull(ordinal))
                {
                    return (DateTime)dataRow[fieldName];
                }
                else
                {
                    // NULL maps to DateTime.MinValue, which CreateSqlParameter in turn sends back
                    // as NULL.
                    return DateTime.MinValue;
                }
            }
            catch (Exception exc)
            {
                Logger.LogException("ReadNullableDateTimeField", exc, "DB Serialize failed");
                throw exc;
            }
        }
        
        /// <summary>
        /// Extract nullable byte[] from datarow.
        /// </summary>
        /// <param name="dataRow"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static byte[] ReadNullableByteArray(IDataRecord dataRow, string fieldName)
        {
            try
            {
                int ordinal = dataRow.GetOrdinal(fieldName);

                if (!dataRow.IsDBNull(ordinal))
                {
                    return (byte[]) dataRow[fieldName];
                }
                else
                {
                    return null;
                }
            }
            catch (Exception exc)
            {
                Logger.LogException("ReadNullableByteArray", exc, "DB Serialize failed");
                throw exc;
            }
        }
        
        /// <summary>
        /// Copy source list into destination list using Add().
        /// </summary>
        /// <param name="destination"></param>
        /// <param name="source"></param>
		public static void AddList(IList destination, IList source)
		{
            if (source != null)
            {
                for (int i = 0; i < source.Count; i++)
                {
                    destination.Add(source[i]);
                }
            }
		}

        /// <summary>
        /// Copy source NameValueCollection into destination NameValueCollection using the indexer.
        /// </summary>
        /// <param name="destination"></param>
        /// <param name="source"></param>
		public static void AddNameValueCollection(NameValueCollection destination, NameValueCollection source)
		{
            if (source != null)
            {
                string[] keys = source.AllKeys;

                foreach (string key in keys)
                {
                    // The indexer overwrites keys already in destination, and values for repeated
                    // keys arrive comma-joined.
                    destination[key] = source[key];
                }
            }
		}
        
        #endregion
        //  -------------------- END Create parameters ----------------------

		/// <summary>
		/// This function attaches parameters to a command
		/// </summary>
		/// <param name="command"></param>
		/// <param name="commandParameters"></param>
		protected static void AttachParameters(SqlCommand command, SqlParameter[] commandParameters)
		{
			// A SqlParameter cannot belong to two commands, so parameter objects must not be
			// reused across calls.
			foreach (SqlParameter p in commandParameters)
			{
				command.Parameters.Add(p);
			}
		}

		/// <summary>
		/// Parse the given script, split into batches, ignore comments and return an IList of batches.
		/// </summary>
		/// <param name="sqlScript"></param>
		/// <returns></returns>
		public static IList ParseScript(string sqlScript)
		{
			try
			{
				IList commandList = new ArrayList();

				int iCurIndex = 0;

				while(iCurIndex < sqlScript.Length - 1)
				{
					string strQuery;

					// the lookup starts from the current index
					int iStartSearch = iCurIndex;
					int iGoIndex;

					bool bIsGo = true;

					do
					{
						// search for next occurence of the 'GO'
						iGoIndex = sqlScript.IndexOf("GO", iStartSearch);
						// IndexOf returns -1 when "GO" is absent, so the candidate falls back to
						// the script length, which ends the batch at the end of the script.
						if(iGoIndex < iStartSearch || iGoIndex > sqlScript.Length - 1)
						{
							//to the end of line
							iGoIndex = sqlScript.Length;
						}

						// search for next occurence of the different version of 'GO' :  'Go' 'go' 'gO'
						int iCurrentFound = sqlScript.IndexOf("Go", iStartSearch);
						// The candidate is the earliest of the four casings found from
						// iStartSearch. A casing that is absent returns -1 and is rejected by the
						// lower bound.
						if(iCurrentFound < iGoIndex && iCurrentFound >= iStartSearch)
						{
							iGoIndex = iCurrentFound;
						}

						iCurrentFound = sqlScript.IndexOf("go", iStartSearch);
						if(iCurrentFound < iGoIndex && iCurrentFound >= iStartSearch)
						{
							iGoIndex = iCurrentFound;
						}

						iCurrentFound = sqlScript.IndexOf("gO", iStartSearch);
						if(iCurrentFound < iGoIndex && iCurrentFound >= iStartSearch)
						{
							iGoIndex = iCurrentFound;
						}

						// A candidate at the script end is treated as a separator without any
						// checks, so the final batch always ends there.
						if(iGoIndex == sqlScript.Length)
						{
							bIsGo = true;
						}
						else
						{
							if(iGoIndex > 0)
							{  //look for a whitespace, line feed(0xA) ,horizontal tab(0x9) , vertical tab(0xA), form feed(0xC) and carriage return(0xD)
								// chracter before the "GO", we don't want to have characters, such as those in the words 
								bIsGo = Char.IsSeparator(sqlScript[iGoIndex - 1]) || sqlScript[iGoIndex - 1] == '\n' || sqlScript[iGoIndex - 1] == '\t' || sqlScript[iGoIndex - 1] == '\r';
							}
							// The character after the two-letter keyword is checked only when it
							// exists. A "GO" that ends the script is accepted on its left
							// neighbour alone.
							if(iGoIndex < sqlScript.Length - 2)
							{//look for the whitespace, '\n', '\t' and '\r' after the "GO"
								bIsGo = bIsGo && ( Char.IsSeparator(sqlScript[iGoIndex + 2]) || sqlScript[iGoIndex + 2] == '\n' || sqlScript[iGoIndex + 2] == '\t' || sqlScript[iGoIndex + 2] == '\r' );
							}
							if(bIsGo)
							{
								int iComment;
								//don't count the "GO" as "GO", if it is in a comment "/*" "*/"
								iComment = sqlScript.IndexOf("/*",iStartSearch,iGoIndex - iStartSearch);
								if(iComment != -1)
								{
									iComment = sqlScript.IndexOf("*/", iComment ,iGoIndex - iComment);
									if(iComment == -1)
									{
										bIsGo = false;
									}
								}

								int iLineComment = iGoIndex > iCurIndex ? sqlScript.LastIndexOf("--",iGoIndex - 1,iGoIndex - iCurIndex) : -1;
								if(iLineComment != -1)
								{
									// A "--" with no line break between it and the candidate means
									// the keyword sits on a commented line.
									iComment = sqlScript.IndexOf("\n", iLineComment ,iGoIndex - iLineComment);
									if(iComment == -1)
									{
										iComment = sqlScript.IndexOf("\r", iLineComment ,iGoIndex - iLineComment);
										if(iComment == -1)
										{

											bIsGo = false;
										}
									}
								}

							}
							// A rejected match restarts the search two characters later. iCurIndex
							// is unchanged, so the rejected text stays inside the same batch.
							if(!bIsGo)
							{
								//not found Write the query
								iStartSearch = iGoIndex + 2;
							}
						}
					} while(!bIsGo);

					// cut out the string
					strQuery = sqlScript.Substring(iCurIndex, iGoIndex - iCurIndex);

					// trim the string
					strQuery = strQuery.Trim();

					// check for empty content
					if(strQuery != String.Empty)
					{
						// if it isn't empty it will be added to the command list
						commandList.Add(strQuery);
					}

					// set a new start
					iCurIndex = iGoIndex + 2;
				}

				return commandList;
			}
			catch (Exception exc)
			{
				Logger.LogException("ParseScript", exc, "failed");
				throw exc;
			}
		}

		// #### MANAGE SQL COMMANDS - END     ##############################################

		// #### SPECIAL SCALAR FUNCTIONS - BEGIN ##############################################
		
		// LAUNCHPAD: COMMON FUNCTION GetDBVersion
		public string GetDbVersion()
		{
			string db_version = string.Empty;
			
			try
			{
				OpenConnection(true);

				// The result is cast straight to string. A non-string result throws and is
				// swallowed, leaving the initial empty string.
				db_version = (string) ExecuteScalar("select dbo.DbVersion()",CommandType.Text);
				
				if (db_version == null)
				{
					db_version = string.Empty;
				}
			}
			catch
			{}
			finally
			{
				CloseConnection();
			}
			
			return db_version;
		}

		// LAUNCHPAD: COMMON FUNCTION GetDBProcVersion
		public string GetDbProcVersion()
		{
			string db_version = string.Empty;
			
			try
			{
				OpenConnection(true);

				db_version = (string) ExecuteScalar("select dbo.DbProcVersion()",CommandType.Text);
				
				if (db_version == null)
				{
					db_version = string.Empty;
				}
			}
			catch
			{}
			finally
			{
				CloseConnection();
			}
			
			return db_version;
		}


		// #### SPECIAL SCALAR FUNCTIONS - END     ##############################################
		
		// #### COMMON FUNCTIONS - BEGIN ###########################################################

		/// <summary>
		/// Extracts a string from the supplied SqlDataReader, accounting for null DB values
		/// </summary>
		/// <param name="dr"></param>
		/// <param name="field"></param>
		/// <returns></returns>
		protected string GetString(SqlDataReader dr, string field)
		{
			// NULL becomes an empty string, and non-null values are trimmed.
			string f = "";
			if( System.DBNull.Value != dr[field] )
				f = ((string)dr[field]).Trim();
			return f;
		}

		/// <summary>
		/// Extracts a bool from the supplied SqlDataReader, accounting for null DB values
		/// </summary>
		/// <param name="dr"></param>
		/// <param name="field"></param>
		/// <returns></returns>
		protected bool GetBool(SqlDataReader dr, string field)
		{
			bool f = false;
			if( System.DBNull.Value != dr[field] )
				f = (bool)dr[field];
			return f;
		}

		/// <summary>
		/// Extracts a Guid from the supplied SqlDataReader, accounting for null DB values
		/// </summary>
		/// <param name="dr"></param>
		/// <param name="field"></param>
		/// <returns></returns>
		protected Guid GetGuid(SqlDataReader dr, string field)
		{
			Guid f = Guid.Empty;
			if( System.DBNull.Value != dr[field] )
				f = (Guid) dr[field];
			return f;
		}

		/// <summary>
		/// Extracts a int from the supplied SqlDataReader, accounting for null DB values
		/// </summary>
		/// <param name="dr"></param>
		/// <param name="field"></param>
		/// <returns></returns>
		protected int GetInt(SqlDataReader dr, string field)
		{
			int f = 0;
			if( System.DBNull.Value != dr[field] )
				f = (int) dr[field];
			return f;
		}

		/// <summary>
		///  This method logs simple verbose trace type messages
		/// </summary>
		/// <param name="message"></param>
		[Conditional("DEBUG")]
		protected static void DebugLog(string message)
		{
		}

		/// <summary>
		/// Logs a failed database command together with its exception.
		/// </summary>
		/// <param name="procName"></param>
		/// <param name="command"></param>
		/// <param name="e"></param>
		protected static void TraceLog(string procName, SqlCommand command, Exception e)
		{
			string commandText = "unknown";
			string exceptionText = "none";

			if(command != null)
			{
				if(command.CommandText != null)
				{
					commandText = command.CommandText;
				}
			}

			if(e != null)
			{
				if(e.Message != null)
				{
					exceptionText = e.Message;
				}
			}

            // The command text is included so that a failing procedure can be identified in the
            // log.
            Logger.LogException("DB " + procName, e, "Command {0} failed.", commandText);
		}

		/// <summary>
		///  This method logs simple verbose trace type messages
		/// </summary>
		/// <param name="sqlParameters"></param>
		[Conditional("DEBUG")]
		protected static void DebugSqlParameters(params SqlParameter[] sqlParameters)
		{
			foreach(SqlParameter param in sqlParameters)
			{
				string paramValueText;
				if(param.Value == DBNull.Value)
				{
					paramValueText = "DBNull";
				}
				else
				{
					paramValueText = param.Value.ToString();
				}
			}
		}

		// #### COMMON FUNCTIONS - END     ##############################################

	}
}
