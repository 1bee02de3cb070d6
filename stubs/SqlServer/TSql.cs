// Part of the stand-in for SQL Server as the host of the project's CLR procedure: turns the T-SQL the
// engine sends into SQLite SQL by general rules. String literals stay as they are. "SELECT list INTO t
// FROM ..." becomes "CREATE TABLE t AS SELECT list FROM ..." (a TEMP table when t is a #name); #names are
// bracketed, since SQLite reads no '#' in a bare name; a three-part name db.schema.t becomes db.t, the
// database db attached to the connection; "IF OBJECT_ID('tempdb..#t') IS NOT NULL DROP TABLE #t" becomes
// "DROP TABLE IF EXISTS [#t]". What T-SQL shares with Jet SQL ('+' joining strings, left(),
// an ORDER BY after a UNION naming output columns) goes on to the Jet stand-in's translator (JetSql).
using System.Data.OleDb;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.SqlClient
{
	internal static class TSql
	{
		private static readonly Regex Token = new Regex(@"'(?:[^']|'')*'|\[[^\]]*\]|#\w+|([A-Za-z_]\w*)\.[A-Za-z_]\w*\.([A-Za-z_]\w*)\b|\binto\s+(#?\w+)\s*|;|[^'\[#;A-Za-z_]+|[A-Za-z_]\w*", RegexOptions.IgnoreCase | RegexOptions.Singleline);

		internal static string Translate(string sql, SqlConnection connection)
		{
			StringBuilder all = new StringBuilder(), statement = new StringBuilder();
			string into = null;
			foreach (Match m in Token.Matches(sql ?? ""))
			{
				string token = m.Value;
				if (token == ";")
				{
					all.Append(Statement(statement.ToString(), into)).Append("; ");
					statement.Clear();
					into = null;
				}
				else if (m.Groups[3].Success && statement.ToString().TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase))
				{
					into = Name(m.Groups[3].Value);
					statement.Append(' ');
				}
				else if (m.Groups[1].Success)
				{
					connection.Attach(m.Groups[1].Value);
					statement.Append(m.Groups[1].Value + "." + m.Groups[2].Value);
				}
				else statement.Append(Name(token));
			}
			return all.Append(Statement(statement.ToString(), into)).ToString();
		}

		private static string Name(string token) { return token.StartsWith("#") ? "[" + token + "]" : token; }

		private static string Statement(string statement, string into)
		{
			statement = Regex.Replace(statement, @"^\s*if\s+object_id\s*\(\s*'tempdb\.\.#\w+'\s*\)\s+is\s+not\s+null\s+drop\s+table\b", "drop table if exists", RegexOptions.IgnoreCase);
			if (into != null) statement = "create " + (into.StartsWith("[#") ? "temp " : "") + "table " + into + " as " + statement;
			return JetSql.Translate(statement);
		}
	}
}
