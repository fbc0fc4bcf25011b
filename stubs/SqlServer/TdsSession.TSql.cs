// Stand-in for SQL Server over PostgreSQL: the T-SQL a batch, a stored procedure or sp_executesql
// runs. Statements end at ';' or at the ELSE or END of their block. What PostgreSQL runs as it is
// (SELECT, INSERT, UPDATE, DELETE, GRANT on a table) goes through SqlTranslator; the rest is
// mapped here:
//   IF cond stmt [ELSE stmt], BEGIN ... END, USE, EXEC proc [@p =] value, ...
//   CREATE TABLE             SQL Server's types as PostgreSQL's (nvarchar and ntext as citext)
//   CREATE/ALTER PROCEDURE   a function of the database returning sqlserver.tsql_procedure (the
//                            procedure's T-SQL), its parameters those of the procedure; calling it
//                            checks EXECUTE and the parameters, then its T-SQL runs here
//   CREATE/ALTER FUNCTION    a scalar function whose body is RETURN expression: a SQL function
//   DROP PROCEDURE/FUNCTION, CREATE/DROP DATABASE (without its files), ALTER DATABASE SET
//   SINGLE_USER WITH ROLLBACK IMMEDIATE, CREATE/ALTER LOGIN (a role that logs in), CREATE USER
//   (CONNECT on the database), GRANT ... ON SCHEMA::dbo
// Objects are made without rights for PUBLIC, as SQL Server makes them. OBJECT_ID, DB_ID,
// SUSER_ID and USER_ID are functions of compat.sql.
using System;
using System.Collections.Generic;
using System.Text;
using Npgsql;
using NpgsqlTypes;

namespace MivaLix.Stubs.SqlServer
{
	public partial class TdsSession
	{
		private class TSqlException : Exception
		{
			public readonly int Number;

			public TSqlException(int number, string message) : base(message)
			{
				Number = number;
			}
		}

		private enum TokKind { Word, Variable, Name, String, Number, Symbol }

		private class Tok
		{
			public TokKind Kind;
			public string Text;   // a name without its brackets, a string without its quotes
			public int Start;
			public int End;

			public bool Is(string word)
			{
				return Kind == TokKind.Word && Text.Equals(word, StringComparison.OrdinalIgnoreCase);
			}

			public bool IsSymbol(string symbol)
			{
				return Kind == TokKind.Symbol && Text == symbol;
			}
		}

		/// <summary>A parameter or variable: its value and the PostgreSQL type it is cast to (none: as sent).</summary>
		private class Binding
		{
			public object Value;
			public NpgsqlDbType Type = NpgsqlDbType.Text;
			public string PgType;
		}

		private class Scope
		{
			public readonly Dictionary<string, Binding> Variables = new Dictionary<string, Binding>(StringComparer.OrdinalIgnoreCase);
			public bool InProcedure;
		}

		/// <summary>The statements a batch, a procedure and sp_executesql run.</summary>
		private class TSqlText
		{
			public string Text;
			public List<Tok> Toks;
			public int Count { get { return Toks.Count; } }
			public Tok this[int i] { get { return Toks[i]; } }

			public string Slice(int from, int to)
			{
				if (from >= to)
					return "";
				return Text.Substring(Toks[from].Start, Toks[to - 1].End - Toks[from].Start);
			}
		}

		#region lexer

		private static TSqlText Lex(string text)
		{
			List<Tok> toks = new List<Tok>();
			int i = 0;
			int n = text.Length;
			while (i < n)
			{
				char c = text[i];
				int start = i;
				if (char.IsWhiteSpace(c))
				{
					i++;
					continue;
				}
				if (c == '-' && i + 1 < n && text[i + 1] == '-')
				{
					int end = text.IndexOf('\n', i);
					i = end < 0 ? n : end + 1;
					continue;
				}
				if (c == '/' && i + 1 < n && text[i + 1] == '*')
				{
					int end = text.IndexOf("*/", i + 2, StringComparison.Ordinal);
					i = end < 0 ? n : end + 2;
					continue;
				}
				Tok t = new Tok();
				t.Start = start;
				if ((c == 'N' || c == 'n') && i + 1 < n && text[i + 1] == '\'')
				{
					i++;
					c = '\'';
				}
				if (c == '\'' || c == '"' || c == '[')
				{
					char close = c == '[' ? ']' : c;
					StringBuilder sb = new StringBuilder();
					i++;
					while (i < n)
					{
						if (text[i] == close)
						{
							if (i + 1 < n && text[i + 1] == close)
							{
								sb.Append(close);
								i += 2;
								continue;
							}
							break;
						}
						sb.Append(text[i++]);
					}
					i = Math.Min(i + 1, n);
					t.Kind = c == '\'' ? TokKind.String : TokKind.Name;
					t.Text = sb.ToString();
				}
				else if (char.IsLetter(c) || c == '_' || c == '#' || c == '@')
				{
					i++;
					while (i < n && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '$' || text[i] == '#' || text[i] == '@'))
						i++;
					t.Kind = c == '@' ? TokKind.Variable : TokKind.Word;
					t.Text = text.Substring(start, i - start);
				}
				else if (char.IsDigit(c))
				{
					while (i < n && (char.IsDigit(text[i]) || text[i] == '.'))
						i++;
					t.Kind = TokKind.Number;
					t.Text = text.Substring(start, i - start);
				}
				else
				{
					i += (c == ':' && i + 1 < n && text[i + 1] == ':') ? 2 : 1;
					t.Kind = TokKind.Symbol;
					t.Text = text.Substring(start, i - start);
				}
				t.End = i;
				toks.Add(t);
			}
			TSqlText result = new TSqlText();
			result.Text = text;
			result.Toks = toks;
			return result;
		}

		#endregion

		#region statements

		/// <summary>Runs T-SQL, writing what each statement gives.</summary>
		private void RunTSql(TokenWriter w, string text, Scope scope)
		{
			TSqlText t = Lex(text);
			int i = 0;
			while (i < t.Count)
				Statement(w, t, ref i, scope, true);
		}

		/// <summary>One statement from toks[i]; it runs only when run is true, else it is passed over.</summary>
		private void Statement(TokenWriter w, TSqlText t, ref int i, Scope scope, bool run)
		{
			Tok first = t[i];
			if (first.IsSymbol(";"))
			{
				i++;
				return;
			}
			string word = first.Kind == TokKind.Word ? first.Text.ToUpperInvariant() : "";
			string next = i + 1 < t.Count && t[i + 1].Kind == TokKind.Word ? t[i + 1].Text.ToUpperInvariant() : "";
			switch (word)
			{
				case "IF":
					If(w, t, ref i, scope, run);
					return;
				case "BEGIN":
					i++;
					while (i < t.Count && !t[i].Is("END"))
						Statement(w, t, ref i, scope, run);
					i++;
					return;
				case "USE":
					{
						string database = t[i + 1].Text;
						i = End(t, i);
						if (run)
							UseDatabase(w, database);
						return;
					}
				case "EXEC":
				case "EXECUTE":
					ExecStatement(w, t, ref i, scope, run);
					return;
				case "CREATE":
				case "ALTER":
					if (next == "PROC" || next == "PROCEDURE" || next == "FUNCTION")
					{
						// the rest of the batch
						if (run)
							Define(t, i, word == "ALTER", next == "FUNCTION");
						i = t.Count;
						return;
					}
					if (next == "DATABASE" || next == "LOGIN" || next == "USER" || next == "TABLE")
					{
						int end = End(t, i);
						if (run)
							Create(w, t, i, end, word == "ALTER", next, scope);
						i = end;
						return;
					}
					break;
				case "DROP":
					if (next == "PROC" || next == "PROCEDURE" || next == "FUNCTION" || next == "DATABASE")
					{
						int end = End(t, i);
						if (run)
						{
							int j = i + 2;
							string name = ObjectName(t, ref j);
							Exec(next == "DATABASE"
								? "DROP DATABASE " + QuoteIdent(PgDatabase(name))
								: "DROP FUNCTION " + QuoteIdent(name.ToLowerInvariant()));
							Done(w, Token(scope), DoneMore, 0, 0);
						}
						i = end;
						return;
					}
					break;
				case "GRANT":
					{
						int on = Find(t, i, End(t, i), "ON");
						if (on > 0 && t[on + 1].Is("SCHEMA") && t[on + 2].IsSymbol("::"))
						{
							int end = End(t, i);
							if (run)
								GrantOnSchema(w, t, i, on, end, scope);
							i = end;
							return;
						}
						break;
					}
			}
			int stop = StatementEnd(t, i);
			string sql = t.Slice(i, stop);
			i = End(t, i);
			if (run)
				Execute(w, sql, scope);
		}

		/// <summary>The index of the token that ends the statement at toks[i] (';', ELSE, END or the end).</summary>
		private static int StatementEnd(TSqlText t, int i)
		{
			int depth = 0;
			int cases = 0;
			for (; i < t.Count; i++)
			{
				Tok k = t[i];
				if (k.IsSymbol("("))
					depth++;
				else if (k.IsSymbol(")"))
					depth--;
				else if (depth == 0)
				{
					if (k.IsSymbol(";"))
						break;
					if (k.Is("CASE"))
						cases++;
					else if (k.Is("END"))
					{
						if (cases == 0)
							break;
						cases--;
					}
					else if (k.Is("ELSE") && cases == 0)
						break;
				}
			}
			return i;
		}

		/// <summary>The index after the statement at toks[i] and its ';'.</summary>
		private static int End(TSqlText t, int i)
		{
			i = StatementEnd(t, i);
			return i < t.Count && t[i].IsSymbol(";") ? i + 1 : i;
		}

		private static int Find(TSqlText t, int from, int to, string word)
		{
			for (int i = from; i < to; i++)
				if (t[i].Is(word))
					return i;
			return -1;
		}

		private static readonly HashSet<string> StatementWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"BEGIN", "SELECT", "INSERT", "UPDATE", "DELETE", "CREATE", "ALTER", "DROP", "GRANT", "EXEC",
			"EXECUTE", "IF", "USE",
		};

		private void If(TokenWriter w, TSqlText t, ref int i, Scope scope, bool run)
		{
			int start = ++i;
			int depth = 0;
			while (i < t.Count && !(depth == 0 && t[i].Kind == TokKind.Word && StatementWords.Contains(t[i].Text)))
			{
				if (t[i].IsSymbol("("))
					depth++;
				else if (t[i].IsSymbol(")"))
					depth--;
				i++;
			}
			bool yes = run && (bool)Scalar("coalesce((" + t.Slice(start, i) + "), false)", scope);
			if (i < t.Count)
				Statement(w, t, ref i, scope, run && yes);
			while (i < t.Count && t[i].IsSymbol(";"))
				i++;
			if (i < t.Count && t[i].Is("ELSE"))
			{
				i++;
				Statement(w, t, ref i, scope, run && !yes);
			}
		}

		/// <summary>A T-SQL text as PostgreSQL's, each @variable a parameter cast to its type.</summary>
		private static string Bind(string sql, Scope scope, List<NpgsqlParameter> parameters)
		{
			Dictionary<string, int> positions = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
			return SqlTranslator.Translate(sql, name =>
			{
				Binding b;
				if (!scope.Variables.TryGetValue(name, out b))
					throw new TSqlException(137, string.Format("Must declare the scalar variable \"{0}\".", name));
				int position;
				if (!positions.TryGetValue(name, out position))
				{
					parameters.Add(ToParameter(b));
					position = parameters.Count;
					positions[name] = position;
				}
				return "$" + position + (b.PgType == null ? "" : "::" + b.PgType);
			});
		}

		/// <summary>A binding's value as a PostgreSQL parameter.</summary>
		private static NpgsqlParameter ToParameter(Binding b)
		{
			NpgsqlParameter p = new NpgsqlParameter();
			p.Value = b.Value ?? DBNull.Value;
			if (b.Value == null)
				p.NpgsqlDbType = b.Type;
			return p;
		}

		/// <summary>SELECT expression: its value.</summary>
		private object Scalar(string expression, Scope scope)
		{
			List<NpgsqlParameter> parameters = new List<NpgsqlParameter>();
			using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT " + Bind(expression, scope, parameters), pg))
			{
				cmd.Parameters.AddRange(parameters.ToArray());
				return cmd.ExecuteScalar();
			}
		}

		private static int Token(Scope scope)
		{
			return scope.InProcedure ? 0xFF : 0xFD;
		}

		/// <summary>A statement PostgreSQL runs as translated, with what it gives.</summary>
		private void Execute(TokenWriter w, string sql, Scope scope)
		{
			List<NpgsqlParameter> parameters = new List<NpgsqlParameter>();
			using (NpgsqlCommand cmd = new NpgsqlCommand(Bind(sql, scope, parameters), pg))
			{
				cmd.Parameters.AddRange(parameters.ToArray());
				int results;
				long affected = Run(w, cmd, SqlTranslator.IdentifierCasing(sql), Token(scope), out results);
				if (results == 0)
					Done(w, Token(scope), DoneMore | (affected >= 0 ? DoneCount : 0), 0, Math.Max(affected, 0));
			}
		}

		#endregion

		#region definitions

		/// <summary>[dbo].[Name], dbo.Name or Name at toks[j]: the name.</summary>
		private static string ObjectName(TSqlText t, ref int j)
		{
			string name = t[j++].Text;
			while (j + 1 < t.Count && t[j].IsSymbol(".") && (t[j + 1].Kind == TokKind.Word || t[j + 1].Kind == TokKind.Name))
			{
				name = t[j + 1].Text;
				j += 2;
			}
			return name;
		}

		/// <summary>SQL Server's type at toks[j] (with its length) as PostgreSQL's.</summary>
		private static string PgType(TSqlText t, ref int j)
		{
			string type = t[j++].Text;
			if (j < t.Count && t[j].IsSymbol("("))
			{
				while (j < t.Count && !t[j].IsSymbol(")"))
					j++;
				j++;
			}
			switch (type.ToLowerInvariant())
			{
				case "uniqueidentifier": return "uuid";
				case "nvarchar":
				case "ntext": return "citext";
				case "bit": return "boolean";
				case "int": return "integer";
				default: return type;
			}
		}

		private class Parameter
		{
			public string Name;
			public string PgType;
		}

		/// <summary>@name type, ... from toks[j] (in brackets or not) up to the word stop.</summary>
		private static List<Parameter> Parameters(TSqlText t, ref int j, string stop)
		{
			List<Parameter> list = new List<Parameter>();
			while (j < t.Count && !t[j].Is(stop))
			{
				if (t[j].Kind == TokKind.Variable)
				{
					Parameter p = new Parameter();
					p.Name = t[j].Text.ToLowerInvariant();
					j++;
					p.PgType = PgType(t, ref j);
					list.Add(p);
				}
				else
					j++;
			}
			return list;
		}

		private static string Signature(List<Parameter> parameters, bool withNames)
		{
			StringBuilder sb = new StringBuilder();
			foreach (Parameter p in parameters)
			{
				if (sb.Length > 0)
					sb.Append(", ");
				if (withNames)
					sb.Append(QuoteIdent(p.Name)).Append(' ');
				sb.Append(p.PgType);
			}
			return sb.ToString();
		}

		/// <summary>CREATE or ALTER PROCEDURE or FUNCTION at toks[i], the rest of the batch.</summary>
		private void Define(TSqlText t, int i, bool alter, bool function)
		{
			int j = i + 2;
			string name = ObjectName(t, ref j).ToLowerInvariant();
			List<Parameter> parameters = Parameters(t, ref j, function ? "RETURNS" : "AS");
			string returns;
			string body;
			if (function)
			{
				j++;
				returns = PgType(t, ref j);
				int begin = Find(t, j, t.Count, "BEGIN");
				int end = t.Count - 1;
				if (begin < 0 || !t[begin + 1].Is("RETURN") || !t[end].Is("END"))
					throw new TSqlException(50000, "The SQL Server stand-in takes scalar functions whose body is BEGIN RETURN expression END.");
				while (end > begin && t[end - 1].IsSymbol(";"))
					end--;
				string expression = SqlTranslator.Translate(t.Slice(begin + 2, end), v => QuoteIdent(v.ToLowerInvariant()));
				body = "SELECT CAST((" + expression + ") AS " + returns + ")";
			}
			else
			{
				returns = "sqlserver.tsql_procedure";
				body = "SELECT '" + t.Text.Substring(t[j + 1].Start).Replace("'", "''") + "'::sqlserver.tsql_procedure";
			}
			Exec(string.Format("{0} FUNCTION {1}({2}) RETURNS {3} LANGUAGE sql STABLE AS {4}", alter ? "CREATE OR REPLACE" : "CREATE",
				QuoteIdent(name), Signature(parameters, true), returns, "$tsql$" + body + "$tsql$"));
			if (!alter)
				Exec(string.Format("REVOKE ALL ON FUNCTION {0}({1}) FROM PUBLIC", QuoteIdent(name), Signature(parameters, false)));
		}

		/// <summary>CREATE or ALTER DATABASE, LOGIN, USER or TABLE in toks[i..end).</summary>
		private void Create(TokenWriter w, TSqlText t, int i, int end, bool alter, string what, Scope scope)
		{
			int j = i + 2;
			string name = ObjectName(t, ref j);
			string role = QuoteIdent(name.ToLowerInvariant());
			switch (what)
			{
				case "DATABASE":
					if (!alter)
						// the files (ON ..., LOG ON ...) are the server's own business here
						Exec("CREATE DATABASE " + QuoteIdent(PgDatabase(name)));
					else if (t[j].Is("SET") && t[j + 1].Is("SINGLE_USER") && Find(t, j, end, "IMMEDIATE") > 0)
					{
						// the others' connections are rolled back and closed
						using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT count(pg_terminate_backend(pid)) FROM pg_stat_activity WHERE datname = $1 AND pid <> pg_backend_pid()", pg))
						{
							cmd.Parameters.Add(new NpgsqlParameter { Value = PgDatabase(name) });
							cmd.ExecuteScalar();
						}
					}
					else
						throw new TSqlException(50000, "The SQL Server stand-in takes ALTER DATABASE ... SET SINGLE_USER WITH ROLLBACK IMMEDIATE only.");
					break;
				case "LOGIN":
					{
						int password = Find(t, j, end, "PASSWORD");
						if (password < 0 || !t[password + 1].IsSymbol("=") || t[password + 2].Kind != TokKind.String)
							throw new TSqlException(50000, "The SQL Server stand-in takes CREATE or ALTER LOGIN ... WITH PASSWORD = '...' only.");
						Exec(string.Format("{0} ROLE {1} {2}PASSWORD '{3}'", alter ? "ALTER" : "CREATE", role, alter ? "" : "LOGIN ",
							t[password + 2].Text.Replace("'", "''")));
						break;
					}
				case "USER":
					{
						int login = Find(t, j, end, "LOGIN");
						if (login > 0)
							role = QuoteIdent(t[login + 1].Text.ToLowerInvariant());
						Exec(string.Format("GRANT CONNECT ON DATABASE {0} TO {1}", QuoteIdent(PgDatabase(currentDatabase)), role));
						break;
					}
				case "TABLE":
					CreateTable(w, t, i, end, scope);
					return;
			}
			Done(w, Token(scope), DoneMore, 0, 0);
		}

		/// <summary>CREATE TABLE with its columns' types as PostgreSQL's; a bit's DEFAULT 0 or 1 as false or true.</summary>
		private void CreateTable(TokenWriter w, TSqlText t, int i, int end, Scope scope)
		{
			StringBuilder sql = new StringBuilder();
			int open = i;
			while (open < end && !t[open].IsSymbol("("))
				open++;
			int copied = i;
			int j = open + 1;
			while (j < end && !t[j - 1].IsSymbol(")"))
			{
				// one column or table constraint, up to its comma
				int item = j;
				int depth = 0;
				while (j < end && !(depth == 0 && (t[j].IsSymbol(",") || t[j].IsSymbol(")"))))
				{
					if (t[j].IsSymbol("("))
						depth++;
					else if (t[j].IsSymbol(")"))
						depth--;
					j++;
				}
				string head = t[item].Text.ToUpperInvariant();
				if (t[item].Kind != TokKind.Word || (head != "CONSTRAINT" && head != "PRIMARY" && head != "UNIQUE" && head != "FOREIGN" && head != "CHECK"))
				{
					int type = item + 1;
					sql.Append(' ').Append(t.Slice(copied, type)).Append(' ');
					int after = type;
					string pgType = PgType(t, ref after);
					sql.Append(pgType);
					copied = after;
					int def = Find(t, after, j, "DEFAULT");
					if (pgType == "boolean" && def > 0)
					{
						int value = t[def + 1].IsSymbol("(") ? def + 2 : def + 1;
						if (t[value].Kind == TokKind.Number)
						{
							sql.Append(' ').Append(t.Slice(copied, value)).Append(' ').Append(t[value].Text == "0" ? "false" : "true");
							copied = value + 1;
						}
					}
				}
				j++;
			}
			sql.Append(' ').Append(t.Slice(copied, StatementEnd(t, i)));
			Execute(w, sql.ToString(), scope);
		}

		/// <summary>GRANT rights ON SCHEMA::dbo TO principal: on its tables and procedures, now and later.</summary>
		private void GrantOnSchema(TokenWriter w, TSqlText t, int i, int on, int end, Scope scope)
		{
			List<string> table = new List<string>();
			bool execute = false;
			for (int j = i + 1; j < on; j++)
			{
				if (t[j].Is("EXECUTE"))
					execute = true;
				else if (t[j].Kind == TokKind.Word)
					table.Add(t[j].Text.ToUpperInvariant());
			}
			int to = Find(t, on, end, "TO");
			string role = QuoteIdent(t[to + 1].Text.ToLowerInvariant());
			if (table.Count > 0)
			{
				string rights = string.Join(", ", table);
				Exec(string.Format("GRANT {0} ON ALL TABLES IN SCHEMA public TO {1}", rights, role));
				Exec(string.Format("ALTER DEFAULT PRIVILEGES IN SCHEMA public GRANT {0} ON TABLES TO {1}", rights, role));
			}
			if (execute)
			{
				Exec(string.Format("GRANT EXECUTE ON ALL FUNCTIONS IN SCHEMA public TO {0}", role));
				Exec(string.Format("ALTER DEFAULT PRIVILEGES IN SCHEMA public GRANT EXECUTE ON FUNCTIONS TO {0}", role));
			}
			Done(w, Token(scope), DoneMore, 0, 0);
		}

		#endregion

		#region procedures

		/// <summary>EXEC proc [@p =] value, ...: each value a variable or an expression.</summary>
		private void ExecStatement(TokenWriter w, TSqlText t, ref int i, Scope scope, bool run)
		{
			int end = StatementEnd(t, i);
			int j = i + 1;
			string name = ObjectName(t, ref j);
			List<KeyValuePair<string, Binding>> args = new List<KeyValuePair<string, Binding>>();
			while (run && j < end)
			{
				string parameter = null;
				if (t[j].Kind == TokKind.Variable && j + 1 < end && t[j + 1].IsSymbol("="))
				{
					parameter = t[j].Text;
					j += 2;
				}
				int start = j;
				int depth = 0;
				while (j < end && !(depth == 0 && t[j].IsSymbol(",")))
				{
					if (t[j].IsSymbol("("))
						depth++;
					else if (t[j].IsSymbol(")"))
						depth--;
					j++;
				}
				Binding value;
				if (j == start + 1 && t[start].Kind == TokKind.Variable)
				{
					if (!scope.Variables.TryGetValue(t[start].Text, out value))
						throw new TSqlException(137, string.Format("Must declare the scalar variable \"{0}\".", t[start].Text));
				}
				else
				{
					// its text, cast to the parameter's type when the procedure is called
					object v = Scalar("(" + t.Slice(start, j) + ")::text", scope);
					value = new Binding();
					value.Value = v is DBNull ? null : v;
				}
				args.Add(new KeyValuePair<string, Binding>(parameter, value));
				j++;
			}
			i = End(t, i);
			if (run)
			{
				CallProcedure(w, name, args);
				ReturnStatus(w, 0);
				Done(w, 0xFE, DoneMore, 0, 0);
			}
		}

		/// <summary>A stored procedure, its arguments by name or in order: its function checks them and gives its T-SQL.</summary>
		private void CallProcedure(TokenWriter w, string name, List<KeyValuePair<string, Binding>> args)
		{
			ProcedureInfo info = FindProcedure(name.ToLowerInvariant());
			if (info == null)
				throw new TSqlException(2812, string.Format("Could not find stored procedure '{0}'.", name));
			Scope scope = new Scope();
			scope.InProcedure = true;
			StringBuilder call = new StringBuilder();
			using (NpgsqlCommand cmd = new NpgsqlCommand())
			{
				cmd.Connection = pg;
				for (int k = 0; k < args.Count; k++)
				{
					int index = args[k].Key == null ? k : info.InputNames.FindIndex(n => n.Equals(args[k].Key, StringComparison.OrdinalIgnoreCase));
					if (index < 0 || index >= info.InputNames.Count)
						throw new TSqlException(8145, string.Format("{0} is not a parameter for procedure {1}.", args[k].Key ?? "#" + (k + 1), name));
					Binding b = new Binding();
					b.Value = args[k].Value.Value;
					b.Type = args[k].Value.Type;
					b.PgType = info.InputTypes[index];
					scope.Variables[info.InputNames[index]] = b;
					cmd.Parameters.Add(ToParameter(b));
					call.Append(call.Length > 0 ? ", " : "").Append(QuoteIdent(info.InputNames[index])).Append(" => $")
						.Append(cmd.Parameters.Count).Append("::").Append(b.PgType);
				}
				cmd.CommandText = string.Format("SELECT {0}({1})::text", QuoteIdent(info.Name), call);
				RunTSql(w, (string)cmd.ExecuteScalar(), scope);
			}
		}

		#endregion
	}
}
