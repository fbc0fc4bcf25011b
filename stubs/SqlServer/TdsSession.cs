// Stand-in for SQL Server over PostgreSQL: one client connection. Answers PRELOGIN without
// encryption, logs the SQL login in as the PostgreSQL role of that name, and runs SQL batches,
// RPC calls (a stored procedure, called with its named parameters; sp_executesql runs
// parameterized text) and transaction-manager requests on that role's PostgreSQL connection,
// answering with SQL Server's tokens (MS-TDS 2.2.7). The T-SQL itself runs in TdsSession.TSql.cs.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using Npgsql;
using NpgsqlTypes;

namespace MivaLix.Stubs.SqlServer
{
	public partial class TdsSession
	{
		// DONE status bits
		private const int DoneMore = 0x0001;
		private const int DoneError = 0x0002;
		private const int DoneCount = 0x0010;
		private const int DoneAttn = 0x0020;
		private const int CurCmdSelect = 0xC1;

		// SQL_Latin1_General_CP1_CI_AS
		private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

		private readonly TcpClient client;
		private readonly StandInOptions options;
		private readonly int spid;
		private PacketStream io;

		private string user;
		private string password;
		private string loginDatabase;
		private string currentDatabase;
		private NpgsqlConnection pg;

		private bool inTransaction;
		private long transactionDescriptor;
		private long lastDescriptor;

		public TdsSession(TcpClient client, StandInOptions options, int spid)
		{
			this.client = client;
			this.options = options;
			this.spid = spid;
		}

		public void Run()
		{
			try
			{
				io = new PacketStream(client.GetStream());
				io.Spid = spid;
				while (true)
				{
					TdsMessage message = io.Read();
					if (message == null)
						break;
					if (!Handle(message))
						break;
				}
			}
			catch (IOException)
			{
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("session {0}: {1}", spid, e);
			}
			finally
			{
				ClosePg();
				client.Close();
			}
		}

		/// <summary>Answers one message; false ends the connection.</summary>
		private bool Handle(TdsMessage message)
		{
			switch (message.Type)
			{
				case PacketType.PreLogin:
					io.Write(PacketType.TabularResult, PreLoginResponse());
					return true;
				case PacketType.Login7:
					return Login(message.Data);
				case PacketType.Attention:
					{
						TokenWriter w = new TokenWriter();
						// This only acknowledges the cancel. A request is handled to completion
						// before the next message is read, so nothing is stopped. SQL Server halts
						// the running batch before it sends DONE with the attention bit.
						Done(w, 0xFD, DoneAttn, 0, 0);
						io.Write(PacketType.TabularResult, w.ToArray());
						return true;
					}
			}

			if (pg == null && user == null)
				return false;

			TokenWriter tokens = new TokenWriter();
			if ((message.Status & 0x18) != 0)
				ResetConnection(tokens, (message.Status & 0x10) != 0);
			try
			{
				switch (message.Type)
				{
					case PacketType.SqlBatch:
						SqlBatch(tokens, message.Data);
						break;
					case PacketType.Rpc:
						Rpc(tokens, message.Data);
						break;
					case PacketType.TransactionManager:
						TransactionManager(tokens, message.Data);
						break;
					default:
						Error(tokens, 50000, 16, "The SQL Server stand-in does not handle TDS message type " + message.Type + ".", "");
						Done(tokens, 0xFD, DoneError, 0, 0);
						break;
				}
			}
			catch (Exception e) when (!(e is IOException))
			{
				Console.Error.WriteLine("session {0}: {1}", spid, e);
				Error(tokens, 50000, 16, e.Message, "");
				Done(tokens, 0xFD, DoneError, 0, 0);
			}
			io.Write(PacketType.TabularResult, tokens.ToArray());
			return true;
		}

		#region login

		private static byte[] PreLoginResponse()
		{
			// options: VERSION, ENCRYPTION (NOT_SUP), INSTOPT, THREADID, MARS (off)
			byte[][] values =
			{
				new byte[] { 13, 0, 0x0F, 0xA0, 0, 0 },
				new byte[] { 0x02 },
				new byte[] { 0x00 },
				new byte[0],
				new byte[] { 0x00 },
			};
			int offset = values.Length * 5 + 1;
			TokenWriter w = new TokenWriter();
			for (int i = 0; i < values.Length; i++)
			{
				w.Byte(i);
				w.Byte(offset >> 8);
				w.Byte(offset & 0xFF);
				w.Byte(values[i].Length >> 8);
				w.Byte(values[i].Length & 0xFF);
				offset += values[i].Length;
			}
			w.Byte(0xFF);
			foreach (byte[] v in values)
				w.Bytes(v);
			return w.ToArray();
		}

		private static string LoginString(byte[] data, int field)
		{
			int offset = BitConverter.ToUInt16(data, field);
			int length = BitConverter.ToUInt16(data, field + 2);
			return Encoding.Unicode.GetString(data, offset, length * 2);
		}

		private bool Login(byte[] data)
		{
			int packetSize = BitConverter.ToInt32(data, 8);
			byte optionFlags2 = data[25];
			byte optionFlags3 = data[27];
			string host = LoginString(data, 36);
			user = LoginString(data, 40);
			int pwOffset = BitConverter.ToUInt16(data, 44);
			int pwLength = BitConverter.ToUInt16(data, 46);
			byte[] pw = new byte[pwLength * 2];
			for (int i = 0; i < pw.Length; i++)
			{
				// the client swaps each byte's nibbles and XORs it with 0xA5
				int b = data[pwOffset + i] ^ 0xA5;
				pw[i] = (byte)(((b & 0x0F) << 4) | (b >> 4));
			}
			password = Encoding.Unicode.GetString(pw);
			string database = LoginString(data, 68);
			if (string.IsNullOrEmpty(database))
				database = "master";

			TokenWriter w = new TokenWriter();
			if ((optionFlags2 & 0x80) != 0 || user.Length == 0)
			{
				Error(w, 18456, 14, "Login failed. The SQL Server stand-in takes SQL logins only (User ID and Password), not integrated security.", "");
				Done(w, 0xFD, DoneError, 0, 0);
				io.Write(PacketType.TabularResult, w.ToArray());
				user = null;
				return false;
			}

			try
			{
				pg = OpenPg(database);
			}
			catch (PostgresException e) when (e.SqlState == "3D000")
			{
				Error(w, 4060, 11, string.Format("Cannot open database \"{0}\" requested by the login. The login failed.", database), "");
				Error(w, 18456, 14, string.Format("Login failed for user '{0}'.", user), "");
				Done(w, 0xFD, DoneError, 0, 0);
				io.Write(PacketType.TabularResult, w.ToArray());
				user = null;
				return false;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("session {0}: login of {1} from {2} failed: {3}", spid, user, host, e.Message);
				Error(w, 18456, 14, string.Format("Login failed for user '{0}'.", user), "");
				Done(w, 0xFD, DoneError, 0, 0);
				io.Write(PacketType.TabularResult, w.ToArray());
				user = null;
				return false;
			}
			loginDatabase = database;
			currentDatabase = database;

			EnvChange(w, 1, database, "master");
			Info(w, 5701, string.Format("Changed database context to '{0}'.", database));
			EnvChangeBytes(w, 7, Collation, new byte[0]);
			EnvChange(w, 2, "us_english", "");
			Info(w, 5703, "Changed language setting to us_english.");
			if (packetSize < 512 || packetSize > 32767)
				packetSize = 4096;
			EnvChange(w, 4, packetSize.ToString(CultureInfo.InvariantCulture), "4096");
			w.LengthPrefixed(0xAD, t =>
			{
				t.Byte(1);
				t.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
				t.BVarChar("Microsoft SQL Server");
				t.Bytes(new byte[] { 13, 0, 0x0F, 0xA0 });
			});
			if ((optionFlags3 & 0x10) != 0)
			{
				// FEATUREEXTACK: no optional feature is taken up
				w.Byte(0xAE);
				w.Byte(0xFF);
			}
			Done(w, 0xFD, 0, 0, 0);
			io.Write(PacketType.TabularResult, w.ToArray());
			io.PacketSize = packetSize;
			return true;
		}

		/// <summary>The PostgreSQL database a SQL Server database name stands for.</summary>
		private string PgDatabase(string database)
		{
			if (database.Equals("master", StringComparison.OrdinalIgnoreCase))
				return options.MasterDatabase;
			// unquoted names are folded to lower case by PostgreSQL, case-insensitive in SQL Server
			return database.ToLowerInvariant();
		}

		private NpgsqlConnection OpenPg(string database)
		{
			NpgsqlConnectionStringBuilder b = new NpgsqlConnectionStringBuilder();
			b.Host = options.PgHost;
			b.Port = options.PgPort;
			b.Username = user.ToLowerInvariant();
			b.Password = password;
			b.Database = PgDatabase(database);
			b.Pooling = false;
			b.Timeout = 15;
			b.CommandTimeout = 0;
			b.ApplicationName = "sqlserver-stand-in";
			b.SearchPath = "public, sqlserver";
			b.ServerCompatibilityMode = ServerCompatibilityMode.NoTypeLoading;
			NpgsqlConnection c = new NpgsqlConnection(b.ConnectionString);
			try
			{
				c.Open();
			}
			catch
			{
				c.Dispose();
				throw;
			}
			return c;
		}

		private void ClosePg()
		{
			if (pg != null)
			{
				try { pg.Dispose(); } catch { }
				pg = null;
			}
		}

		private bool PgUsable
		{
			get { return pg != null && pg.State == ConnectionState.Open && (pg.FullState & ConnectionState.Broken) == 0; }
		}

		/// <summary>A pooled connection taken up again: back to the login's database, no open transaction.</summary>
		private void ResetConnection(TokenWriter w, bool keepTransaction)
		{
			// Only the open transaction and the current database are reset here. SQL Server's
			// connection reset also drops temporary tables and restores SET options, which this
			// stub does not do.
			if (inTransaction && !keepTransaction)
			{
				try { Exec("ROLLBACK"); } catch { }
				inTransaction = false;
				transactionDescriptor = 0;
			}
			if (PgUsable)
			{
				// its database may have been dropped while the connection sat in the client's pool
				try { Exec("SELECT 1"); } catch (Exception) { ClosePg(); }
			}
			if (!PgUsable || !string.Equals(currentDatabase, loginDatabase, StringComparison.OrdinalIgnoreCase))
			{
				ClosePg();
				try
				{
					pg = OpenPg(loginDatabase);
					currentDatabase = loginDatabase;
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("session {0}: reset could not reconnect: {1}", spid, e.Message);
				}
			}
			EnvChangeBytes(w, 18, new byte[0], new byte[0]);
		}

		/// <summary>Before a request: a connection PostgreSQL dropped (say, its database was dropped) is opened again.</summary>
		private void EnsurePg()
		{
			if (PgUsable)
				return;
			ClosePg();
			inTransaction = false;
			pg = OpenPg(currentDatabase);
		}

		#endregion

		#region requests

		private void SqlBatch(TokenWriter w, byte[] data)
		{
			PayloadReader r = new PayloadReader(data, 0);
			r.AllHeaders();
			string text = r.Chars(r.Remaining / 2);
			try
			{
				EnsurePg();
				RunTSql(w, text, new Scope());
				Done(w, 0xFD, 0, 0, 0);
			}
			catch (Exception e) when (e is NpgsqlException || e is InvalidOperationException || e is NotSupportedException || e is TSqlException)
			{
				PgError(w, e, "");
				Done(w, 0xFD, DoneError, 0, 0);
			}
		}

		private void UseDatabase(TokenWriter w, string database)
		{
			if (inTransaction)
				throw new TSqlException(226, "USE statement not allowed within multi-statement transaction.");
			NpgsqlConnection next;
			try
			{
				next = OpenPg(database);
			}
			catch (Exception)
			{
				throw new TSqlException(911, string.Format("Database '{0}' does not exist. Make sure that the name is entered correctly.", database));
			}
			ClosePg();
			pg = next;
			string old = currentDatabase;
			currentDatabase = database;
			EnvChange(w, 1, database, old);
			Info(w, 5701, string.Format("Changed database context to '{0}'.", database));
			Done(w, 0xFD, DoneMore, 0, 0);
		}

		private class RpcParameter
		{
			public string Name;
			public object Value;
			public NpgsqlDbType Type;
		}

		private void Rpc(TokenWriter w, byte[] data)
		{
			PayloadReader r = new PayloadReader(data, 0);
			r.AllHeaders();
			while (!r.AtEnd)
			{
				string name = null;
				int procId = -1;
				ushort nameLength = r.UShort();
				if (nameLength == 0xFFFF)
					procId = r.UShort();
				else
					name = r.Chars(nameLength);
				r.UShort(); // option flags
				List<RpcParameter> parameters = new List<RpcParameter>();
				while (!r.AtEnd && r.Peek() != 0x80 && r.Peek() != 0xFF && r.Peek() != 0xFE)
				{
					RpcParameter p = new RpcParameter();
					p.Name = r.BVarChar();
					r.Byte(); // status flags
					p.Value = ReadValue(r, out p.Type);
					parameters.Add(p);
				}

				string shown = name ?? ("#" + procId);
				try
				{
					EnsurePg();
					if (procId == 10 || (name != null && NormalizeProcName(name) == "sp_executesql"))
						ExecuteSql(w, parameters);
					else if (name != null)
						ExecuteProcedure(w, name, parameters);
					else
					{
						Error(w, 2812, 16, "Could not find stored procedure " + shown + " (the SQL Server stand-in runs sp_executesql and the database's own procedures).", shown);
						Done(w, 0xFE, DoneError, 0, 0);
					}
				}
				catch (Exception e) when (e is NpgsqlException || e is InvalidOperationException || e is NotSupportedException || e is TSqlException)
				{
					PgError(w, e, shown);
					Done(w, 0xFE, DoneError, 0, 0);
				}

				if (!r.AtEnd)
					r.Byte(); // batch separator
			}
		}

		private static string NormalizeProcName(string name)
		{
			string[] parts = name.Split('.');
			string last = parts[parts.Length - 1].Trim();
			if (last.StartsWith("[") && last.EndsWith("]"))
				last = last.Substring(1, last.Length - 2);
			return last.ToLowerInvariant();
		}

		/// <summary>sp_executesql: @stmt, @params, then the named values.</summary>
		private void ExecuteSql(TokenWriter w, List<RpcParameter> parameters)
		{
			string statement = parameters.Count > 0 ? Convert.ToString(parameters[0].Value) : "";
			Scope scope = new Scope();
			scope.InProcedure = true;
			for (int i = 2; i < parameters.Count; i++)
				scope.Variables[parameters[i].Name] = new Binding { Value = parameters[i].Value, Type = parameters[i].Type };
			RunTSql(w, statement, scope);
			ReturnStatus(w, 0);
			Done(w, 0xFE, 0, 0, 0);
		}

		private class ProcedureInfo
		{
			public string Name;
			public List<string> InputNames = new List<string>();
			public List<string> InputTypes = new List<string>();
		}

		/// <summary>The function that stands for a stored procedure (see TdsSession.TSql.cs).</summary>
		private ProcedureInfo FindProcedure(string name)
		{
			const string sql =
				"SELECT p.proname, COALESCE(p.proargnames, ARRAY[]::text[]), " +
				"ARRAY(SELECT format_type(t.oid_, NULL) FROM unnest(p.proargtypes::oid[]) WITH ORDINALITY AS t(oid_, n) ORDER BY t.n) " +
				"FROM pg_proc p WHERE lower(p.proname) = $1 AND p.prorettype = 'sqlserver.tsql_procedure'::regtype " +
				"AND pg_function_is_visible(p.oid) LIMIT 1";
			using (NpgsqlCommand cmd = new NpgsqlCommand(sql, pg))
			{
				cmd.Parameters.Add(new NpgsqlParameter { Value = name });
				using (NpgsqlDataReader reader = cmd.ExecuteReader())
				{
					if (!reader.Read())
						return null;
					ProcedureInfo info = new ProcedureInfo();
					info.Name = reader.GetString(0);
					info.InputNames.AddRange(reader.GetFieldValue<string[]>(1));
					info.InputTypes.AddRange(reader.GetFieldValue<string[]>(2));
					return info;
				}
			}
		}

		/// <summary>A stored procedure called by RPC, its parameters passed by name.</summary>
		private void ExecuteProcedure(TokenWriter w, string name, List<RpcParameter> parameters)
		{
			List<KeyValuePair<string, Binding>> args = new List<KeyValuePair<string, Binding>>();
			foreach (RpcParameter p in parameters)
				args.Add(new KeyValuePair<string, Binding>(string.IsNullOrEmpty(p.Name) ? null : p.Name, new Binding { Value = p.Value, Type = p.Type }));
			CallProcedure(w, NormalizeProcName(name), args);
			// The return status is always 0 in this stub. In SQL Server it carries the value of
			// the procedure's RETURN statement.
			ReturnStatus(w, 0);
			Done(w, 0xFE, 0, 0, 0);
		}

		private static string QuoteIdent(string name)
		{
			return "\"" + name.Replace("\"", "\"\"") + "\"";
		}

		private void TransactionManager(TokenWriter w, byte[] data)
		{
			PayloadReader r = new PayloadReader(data, 0);
			r.AllHeaders();
			ushort request = r.UShort();
			EnsurePg();
			switch (request)
			{
				case 5: // TM_BEGIN_XACT
					{
						byte isolation = r.Byte();
						r.BVarChar();
						if (!Begin(w, isolation))
							return;
						break;
					}
				case 7: // TM_COMMIT_XACT
				case 8: // TM_ROLLBACK_XACT
					{
						r.BVarChar();
						byte flags = r.AtEnd ? (byte)0 : r.Byte();
						if (!inTransaction)
						{
							Error(w, request == 7 ? 3902 : 3903, 16, request == 7
								? "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION."
								: "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.", "");
							Done(w, 0xFD, DoneError, 0, 0);
							return;
						}
						Exec(request == 7 ? "COMMIT" : "ROLLBACK");
						EnvChangeBytes(w, request == 7 ? 9 : 10, new byte[0], BitConverter.GetBytes(transactionDescriptor));
						inTransaction = false;
						transactionDescriptor = 0;
						if ((flags & 0x01) != 0)
						{
							byte isolation = r.Byte();
							r.BVarChar();
							if (!Begin(w, isolation))
								return;
						}
						break;
					}
				default:
					Error(w, 50000, 16, "The SQL Server stand-in does not handle transaction-manager request " + request + ".", "");
					Done(w, 0xFD, DoneError, 0, 0);
					return;
			}
			Done(w, 0xFD, 0, 0, 0);
		}

		private bool Begin(TokenWriter w, byte isolation)
		{
			if (inTransaction)
			{
				Error(w, 50000, 16, "A transaction is already open on this connection.", "");
				Done(w, 0xFD, DoneError, 0, 0);
				return false;
			}
			string level;
			switch (isolation)
			{
				// PostgreSQL runs READ UNCOMMITTED as READ COMMITTED, so the dirty reads SQL
				// Server allows at this level never happen here.
				case 1: level = "READ UNCOMMITTED"; break;
				case 3: level = "REPEATABLE READ"; break;
				case 4: level = "SERIALIZABLE"; break;
				case 5: level = "REPEATABLE READ"; break; // snapshot
				default: level = "READ COMMITTED"; break;
			}
			Exec("BEGIN ISOLATION LEVEL " + level);
			inTransaction = true;
			transactionDescriptor = ++lastDescriptor;
			EnvChangeBytes(w, 8, BitConverter.GetBytes(transactionDescriptor), new byte[0]);
			return true;
		}

		private void Exec(string sql)
		{
			using (NpgsqlCommand cmd = new NpgsqlCommand(sql, pg))
				cmd.ExecuteNonQuery();
		}

		#endregion

		#region results

		private enum Kind { Int1, Int2, Int4, Int8, Bit, Float4, Float8, Guid, DateTime, Binary, Text }

		/// <summary>
		/// Runs a command, writing each result set; returns the rows changed (-1 when none were).
		/// Every column comes as text and is converted by its type's OID, so types the server adds
		/// later (an extension's, say) read as text and nothing depends on cached type information.
		/// </summary>
		private long Run(TokenWriter w, NpgsqlCommand cmd, Dictionary<string, string> casing, int doneToken, out int results)
		{
			results = 0;
			cmd.AllResultTypesAreUnknown = true;
			using (NpgsqlDataReader reader = cmd.ExecuteReader())
			{
				do
				{
					if (reader.FieldCount == 0)
						continue;
					results++;
					Kind[] kinds = new Kind[reader.FieldCount];
					w.Byte(0x81);
					w.UShort(kinds.Length);
					for (int i = 0; i < kinds.Length; i++)
					{
						kinds[i] = KindOf(reader.GetDataTypeOID(i));
						string name = reader.GetName(i);
						string written;
						if (casing != null && name == name.ToLowerInvariant() && casing.TryGetValue(name, out written))
							name = written;
						if (name == "?column?")
							name = "";
						w.UInt(0);
						w.UShort(0x0009); // nullable, updatability unknown
						WriteTypeInfo(w, kinds[i]);
						w.BVarChar(name);
					}
					long rows = 0;
					while (reader.Read())
					{
						// a row is added whole, so an error part way leaves the stream well-formed
						TokenWriter row = new TokenWriter();
						row.Byte(0xD1);
						for (int i = 0; i < kinds.Length; i++)
							WriteValue(row, kinds[i], reader.IsDBNull(i) ? null : FromText(kinds[i], reader.GetString(i)));
						w.Bytes(row.ToArray());
						rows++;
					}
					Done(w, doneToken, DoneMore | DoneCount, CurCmdSelect, rows);
				}
				while (reader.NextResult());
				return reader.RecordsAffected;
			}
		}

		/// <summary>SQL Server's type for a PostgreSQL built-in type (by its fixed OID); any other as nvarchar.</summary>
		private static Kind KindOf(uint oid)
		{
			switch (oid)
			{
				case 16: return Kind.Bit;          // bool
				case 20: return Kind.Int8;         // int8
				case 21: return Kind.Int2;         // int2
				case 23: return Kind.Int4;         // int4
				case 26: return Kind.Int8;         // oid
				case 700: return Kind.Float4;      // float4
				case 701: return Kind.Float8;      // float8
				// Numeric values reach the client as float, not as SQL Server's decimal type, so
				// digits beyond a double's precision are lost.
				case 1700: return Kind.Float8;     // numeric
				case 2950: return Kind.Guid;       // uuid
				case 1082: return Kind.DateTime;   // date
				case 1114: return Kind.DateTime;   // timestamp
				case 1184: return Kind.DateTime;   // timestamptz
				case 17: return Kind.Binary;       // bytea
				default: return Kind.Text;
			}
		}

		/// <summary>A value in PostgreSQL's text form as the .NET value of its kind.</summary>
		private static object FromText(Kind kind, string s)
		{
			CultureInfo inv = CultureInfo.InvariantCulture;
			switch (kind)
			{
				case Kind.Bit: return s == "t";
				case Kind.Int2: return short.Parse(s, inv);
				case Kind.Int4: return int.Parse(s, inv);
				case Kind.Int8: return long.Parse(s, inv);
				case Kind.Float4: return float.Parse(s, inv);
				case Kind.Float8: return double.Parse(s, inv);
				case Kind.Guid: return Guid.Parse(s);
				case Kind.DateTime:
					{
						// ISO DateStyle: "2020-05-06 07:08:09.123456" with "+02" after it for timestamptz
						int zone = s.IndexOfAny(new[] { '+', '-' }, 10);
						// The zone offset is cut off and the clock time is kept as written. Date
						// columns also arrive as datetime here, not as SQL Server's date type.
						if (zone > 0)
							s = s.Substring(0, zone);
						return DateTime.Parse(s, inv, DateTimeStyles.None);
					}
				case Kind.Binary:
					{
						// hex output: \x0a0b...
						string hex = s.StartsWith("\\x") ? s.Substring(2) : s;
						return Convert.FromHexString(hex);
					}
				default: return s;
			}
		}

		private static void WriteTypeInfo(TokenWriter w, Kind kind)
		{
			switch (kind)
			{
				case Kind.Int1: w.Byte(0x26); w.Byte(1); break;
				case Kind.Int2: w.Byte(0x26); w.Byte(2); break;
				case Kind.Int4: w.Byte(0x26); w.Byte(4); break;
				case Kind.Int8: w.Byte(0x26); w.Byte(8); break;
				case Kind.Bit: w.Byte(0x68); w.Byte(1); break;
				case Kind.Float4: w.Byte(0x6D); w.Byte(4); break;
				case Kind.Float8: w.Byte(0x6D); w.Byte(8); break;
				case Kind.Guid: w.Byte(0x24); w.Byte(16); break;
				case Kind.DateTime: w.Byte(0x6F); w.Byte(8); break;
				case Kind.Binary: w.Byte(0xA5); w.UShort(0xFFFF); break;
				default: w.Byte(0xE7); w.UShort(0xFFFF); w.Bytes(Collation); break;
			}
		}

		private static readonly DateTime SqlEpoch = new DateTime(1900, 1, 1);

		private static void WriteValue(TokenWriter w, Kind kind, object v)
		{
			if (kind == Kind.Binary)
			{
				w.Plp((byte[])v);
				return;
			}
			if (kind == Kind.Text)
			{
				w.Plp(v == null ? null : Encoding.Unicode.GetBytes((string)v));
				return;
			}
			if (v == null)
			{
				w.Byte(0);
				return;
			}
			switch (kind)
			{
				case Kind.Int1: w.Byte(1); w.Byte(Convert.ToByte(v)); break;
				case Kind.Int2: w.Byte(2); w.Bytes(BitConverter.GetBytes(Convert.ToInt16(v))); break;
				case Kind.Int4: w.Byte(4); w.Int(Convert.ToInt32(v)); break;
				case Kind.Int8: w.Byte(8); w.Long(Convert.ToInt64(v)); break;
				case Kind.Bit: w.Byte(1); w.Byte((bool)v ? 1 : 0); break;
				case Kind.Float4: w.Byte(4); w.Bytes(BitConverter.GetBytes((float)v)); break;
				case Kind.Float8: w.Byte(8); w.Bytes(BitConverter.GetBytes(Convert.ToDouble(v, CultureInfo.InvariantCulture))); break;
				case Kind.Guid: w.Byte(16); w.Bytes(((Guid)v).ToByteArray()); break;
				case Kind.DateTime:
					{
						DateTime dt = (DateTime)v;
						int days = (int)(dt.Date - SqlEpoch).TotalDays;
						long ticks = (long)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
						if (ticks >= 300L * 86400)
						{
							days++;
							ticks = 0;
						}
						w.Byte(8);
						w.Int(days);
						w.UInt((uint)ticks);
						break;
					}
			}
		}

		/// <summary>A parameter value (TYPE_INFO then the value) as .NET object; null for NULL.</summary>
		private static object ReadValue(PayloadReader r, out NpgsqlDbType type)
		{
			byte t = r.Byte();
			switch (t)
			{
				case 0x30: type = NpgsqlDbType.Smallint; return (short)r.Byte();
				case 0x34: type = NpgsqlDbType.Smallint; return (short)r.UShort();
				case 0x38: type = NpgsqlDbType.Integer; return r.Int();
				case 0x7F: type = NpgsqlDbType.Bigint; return (long)r.ULong();
				case 0x32: type = NpgsqlDbType.Boolean; return r.Byte() != 0;
				case 0x3E: type = NpgsqlDbType.Double; return BitConverter.Int64BitsToDouble((long)r.ULong());
				case 0x26: // INTN
					{
						r.Byte();
						int len = r.Byte();
						type = len == 8 ? NpgsqlDbType.Bigint : len == 4 ? NpgsqlDbType.Integer : NpgsqlDbType.Smallint;
						switch (len)
						{
							case 0: return null;
							case 1: return (short)r.Byte();
							case 2: return (short)r.UShort();
							case 4: return r.Int();
							default: return (long)r.ULong();
						}
					}
				case 0x68: // BITN
					{
						r.Byte();
						type = NpgsqlDbType.Boolean;
						int len = r.Byte();
						return len == 0 ? null : (object)(r.Byte() != 0);
					}
				case 0x6D: // FLTN
					{
						r.Byte();
						int len = r.Byte();
						type = NpgsqlDbType.Double;
						if (len == 0) return null;
						if (len == 4) return (double)BitConverter.ToSingle(r.Bytes(4), 0);
						return BitConverter.ToDouble(r.Bytes(8), 0);
					}
				case 0x24: // GUIDTYPE
					{
						r.Byte();
						type = NpgsqlDbType.Uuid;
						int len = r.Byte();
						return len == 0 ? null : (object)new Guid(r.Bytes(16));
					}
				case 0x6F: // DATETIMN
					{
						r.Byte();
						type = NpgsqlDbType.Timestamp;
						int len = r.Byte();
						if (len == 0) return null;
						if (len == 4)
						{
							int sdays = r.UShort();
							int minutes = r.UShort();
							return SqlEpoch.AddDays(sdays).AddMinutes(minutes);
						}
						int days = r.Int();
						uint ticks = r.UInt();
						return DateTime.SpecifyKind(SqlEpoch.AddDays(days).AddTicks(ticks * TimeSpan.TicksPerSecond / 300), DateTimeKind.Unspecified);
					}
				case 0x6A: // DECIMALN
				case 0x6C: // NUMERICN
					{
						r.Byte();
						r.Byte();
						int scale = r.Byte();
						type = NpgsqlDbType.Numeric;
						int len = r.Byte();
						if (len == 0) return null;
						bool positive = r.Byte() == 1;
						BigInteger magnitude = new BigInteger(r.Bytes(len - 1), isUnsigned: true);
						decimal value = (decimal)magnitude;
						for (int i = 0; i < scale; i++) value /= 10;
						return positive ? value : -value;
					}
				case 0xE7: // NVARCHAR
				case 0xEF: // NCHAR
				case 0xA7: // BIGVARCHAR
				case 0xAF: // BIGCHAR
					{
						int max = r.UShort();
						r.Skip(5);
						type = NpgsqlDbType.Text;
						byte[] bytes;
						if (max == 0xFFFF)
							bytes = r.Plp();
						else
						{
							int len = r.UShort();
							bytes = len == 0xFFFF ? null : r.Bytes(len);
						}
						if (bytes == null) return null;
						// Single-byte text is decoded as Latin-1 whatever collation the client
						// sent. SQL Server decodes it with the code page of that collation.
						return t == 0xE7 || t == 0xEF ? Encoding.Unicode.GetString(bytes) : Encoding.Latin1.GetString(bytes);
					}
				case 0xA5: // BIGVARBINARY
				case 0xAD: // BIGBINARY
					{
						int max = r.UShort();
						type = NpgsqlDbType.Bytea;
						if (max == 0xFFFF)
							return r.Plp();
						int len = r.UShort();
						return len == 0xFFFF ? null : r.Bytes(len);
					}
				case 0x22: // IMAGE
				case 0x23: // TEXT
				case 0x63: // NTEXT
					{
						r.Int();
						if (t != 0x22)
							r.Skip(5);
						int len = r.Int();
						if (t == 0x22)
						{
							type = NpgsqlDbType.Bytea;
							return len < 0 ? null : r.Bytes(len);
						}
						type = NpgsqlDbType.Text;
						if (len < 0) return null;
						byte[] bytes = r.Bytes(len);
						return t == 0x63 ? Encoding.Unicode.GetString(bytes) : Encoding.Latin1.GetString(bytes);
					}
				default:
					throw new NotSupportedException(string.Format("The SQL Server stand-in does not take parameters of TDS type 0x{0:X2}.", t));
			}
		}

		#endregion

		#region tokens

		private static void Done(TokenWriter w, int token, int status, int curCmd, long rows)
		{
			w.Byte(token);
			w.UShort(status);
			w.UShort(curCmd);
			w.Long(rows);
		}

		private static void ReturnStatus(TokenWriter w, int value)
		{
			w.Byte(0x79);
			w.Int(value);
		}

		private static void Message(TokenWriter w, byte token, int number, int severity, string text, string procedure)
		{
			w.LengthPrefixed(token, t =>
			{
				t.Int(number);
				// The state is always 1 here. SQL Server sets it per error.
				t.Byte(1);
				t.Byte(severity);
				t.UsVarChar(text);
				// The server name and the line number are fixed values in this stub. SQL Server
				// sends its instance name and the line of the batch that raised the message.
				t.BVarChar("SQLSTANDIN");
				t.BVarChar(procedure ?? "");
				t.Int(1);
			});
		}

		private static void Error(TokenWriter w, int number, int severity, string text, string procedure)
		{
			Message(w, 0xAA, number, severity, text, procedure);
		}

		private static void Info(TokenWriter w, int number, string text)
		{
			Message(w, 0xAB, number, 0, text, "");
		}

		/// <summary>A PostgreSQL error as the SQL Server error a client would get for it.</summary>
		private void PgError(TokenWriter w, Exception e, string procedure)
		{
			int number = e is TSqlException ? ((TSqlException)e).Number : 50000;
			PostgresException pe = e as PostgresException;
			if (pe != null)
			{
				switch (pe.SqlState)
				{
					case "42P01": number = 208; break;   // invalid object name
					case "42703": number = 207; break;   // invalid column name
					case "42883": number = 2812; break;  // no such procedure or function
					case "23505": number = 2627; break;  // unique key violation
					case "23503": number = 547; break;   // constraint conflict
					case "23502": number = 515; break;   // NULL into a NOT NULL column
					case "42501": number = 229; break;   // permission denied
					case "3D000": number = 911; break;   // no such database
					case "42P04": number = 1801; break;  // database exists
					case "42601": number = 102; break;   // syntax error
				}
			}
			// Every error goes out with severity 16 here, unlike SQL Server, where the severity
			// depends on the error.
			Error(w, number, 16, pe != null ? pe.MessageText : e.Message, procedure);
			if (pe != null && (pe.SqlState.StartsWith("08") || pe.SqlState == "57P01"))
				ClosePg();
		}

		private static void EnvChange(TokenWriter w, int type, string newValue, string oldValue)
		{
			w.LengthPrefixed(0xE3, t =>
			{
				t.Byte(type);
				t.BVarChar(newValue);
				t.BVarChar(oldValue);
			});
		}

		private static void EnvChangeBytes(TokenWriter w, int type, byte[] newValue, byte[] oldValue)
		{
			w.LengthPrefixed(0xE3, t =>
			{
				t.Byte(type);
				t.Byte(newValue.Length);
				t.Bytes(newValue);
				t.Byte(oldValue.Length);
				t.Bytes(oldValue);
			});
		}

		#endregion
	}
}
