// Stand-in for SQL Server over PostgreSQL: maps the few things of SQL Server's dialect that the
// product's statements use and PostgreSQL spells otherwise: [bracketed] identifiers, dbo. names,
// N'unicode' literals, COUNT(...) being int, @named parameters and variables.
// String literals, quoted identifiers and comments are left as they are.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace MivaLix.Stubs.SqlServer
{
	public static class SqlTranslator
	{
		private static readonly Regex Identifier = new Regex(@"[A-Za-z_][A-Za-z0-9_]*");

		/// <summary>
		/// The spelling each identifier has in the text, so result columns PostgreSQL folded to lower
		/// case come back as the client wrote them (SQL Server keeps the case it was given).
		/// </summary>
		public static Dictionary<string, string> IdentifierCasing(string sql)
		{
			Dictionary<string, string> map = new Dictionary<string, string>();
			foreach (Match m in Identifier.Matches(sql))
				map[m.Value.ToLowerInvariant()] = m.Value;
			return map;
		}

		private static bool IsIdentChar(char c)
		{
			return char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#' || c == '@';
		}

		/// <summary>
		/// Translates a SQL Server text. parameter, if given, gives the text that stands for each
		/// @name met (its PostgreSQL position $n, say).
		/// </summary>
		public static string Translate(string sql, Func<string, string> parameter)
		{
			StringBuilder sb = new StringBuilder(sql.Length + 16);
			int i = 0;
			int n = sql.Length;
			while (i < n)
			{
				char c = sql[i];
				char prev = i > 0 ? sql[i - 1] : ' ';

				// comments
				if (c == '-' && i + 1 < n && sql[i + 1] == '-')
				{
					int end = sql.IndexOf('\n', i);
					if (end < 0) end = n;
					sb.Append(sql, i, end - i);
					i = end;
					continue;
				}
				if (c == '/' && i + 1 < n && sql[i + 1] == '*')
				{
					int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
					end = end < 0 ? n : end + 2;
					sb.Append(sql, i, end - i);
					i = end;
					continue;
				}
				// N'unicode' literal: the N is dropped, the literal copied below
				if ((c == 'N' || c == 'n') && i + 1 < n && sql[i + 1] == '\'' && !IsIdentChar(prev))
				{
					i++;
					continue;
				}
				// string literal or quoted identifier, copied as is ('' and "" stay inside)
				if (c == '\'' || c == '"')
				{
					int j = i + 1;
					while (j < n)
					{
						if (sql[j] == c)
						{
							if (j + 1 < n && sql[j + 1] == c) { j += 2; continue; }
							break;
						}
						j++;
					}
					j = Math.Min(j + 1, n);
					sb.Append(sql, i, j - i);
					i = j;
					continue;
				}
				// [bracketed identifier], not an array subscript (which follows a name or a bracket)
				if (c == '[' && !IsIdentChar(prev) && prev != ']' && prev != ')')
				{
					int end = sql.IndexOf(']', i + 1);
					if (end > i + 1)
					{
						string name = sql.Substring(i + 1, end - i - 1);
						i = end + 1;
						if (name.Equals("dbo", StringComparison.OrdinalIgnoreCase) && i < n && sql[i] == '.')
						{
							i++;
							continue;
						}
						sb.Append('"').Append(name.ToLowerInvariant().Replace("\"", "\"\"")).Append('"');
						continue;
					}
				}
				// @parameter of a parameterized text
				if (c == '@' && parameter != null && i + 1 < n && (char.IsLetter(sql[i + 1]) || sql[i + 1] == '_') && !IsIdentChar(prev))
				{
					int j = i + 1;
					while (j < n && IsIdentChar(sql[j])) j++;
					sb.Append(parameter(sql.Substring(i, j - i)));
					i = j;
					continue;
				}
				// words: dbo. prefix, COUNT(...)
				if ((char.IsLetter(c) || c == '_') && !IsIdentChar(prev))
				{
					int j = i;
					while (j < n && IsIdentChar(sql[j])) j++;
					string word = sql.Substring(i, j - i);
					if (word.Equals("dbo", StringComparison.OrdinalIgnoreCase) && j < n && sql[j] == '.' && prev != '.')
					{
						i = j + 1;
						continue;
					}
					if (word.Equals("count", StringComparison.OrdinalIgnoreCase) && prev != '.')
					{
						int k = j;
						while (k < n && char.IsWhiteSpace(sql[k])) k++;
						if (k < n && sql[k] == '(')
						{
							int close = MatchingParen(sql, k);
							if (close > 0)
							{
								// SQL Server's COUNT is int, PostgreSQL's bigint
								string inner = Translate(sql.Substring(k + 1, close - k - 1), parameter);
								sb.Append(word).Append('(').Append(inner).Append(")::int");
								i = close + 1;
								continue;
							}
						}
					}
					sb.Append(word);
					i = j;
					continue;
				}
				sb.Append(c);
				i++;
			}
			return sb.ToString();
		}

		private static int MatchingParen(string sql, int open)
		{
			int depth = 0;
			for (int i = open; i < sql.Length; i++)
			{
				char c = sql[i];
				if (c == '\'')
				{
					int j = sql.IndexOf('\'', i + 1);
					if (j < 0) return -1;
					i = j;
				}
				else if (c == '(') depth++;
				else if (c == ')')
				{
					depth--;
					if (depth == 0) return i;
				}
			}
			return -1;
		}
	}
}
