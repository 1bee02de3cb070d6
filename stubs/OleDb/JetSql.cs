// Part of the stand-in for System.Data.OleDb with the Jet 4.0 provider: turns the Jet SQL the project sends
// into SQLite SQL and registers the Jet functions SQLite lacks. SQLite already reads [bracketed names],
// '?' parameters, IIf and LTrim. Here: '+' between text operands becomes '||'; IsNull(), left() and
// format() (SQLite keywords or built-ins) are renamed to the Jet* functions below; Str() is registered;
// a UNION followed by ORDER BY is wrapped in an outer select so the ORDER BY names its output columns.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	internal sealed class JetSql
	{
		private static readonly Regex Token = new Regex(@"\s+|'(?:[^']|'')*'|""[^""]*""|(?:[A-Za-z_#][\w#]*|\[[^\]]*\])(?:\.(?:[A-Za-z_#][\w#]*|\[[^\]]*\]|\*))*|\d+(?:\.\d*)?|<>|<=|>=|\|\||.", RegexOptions.Singleline);
		private static readonly Dictionary<string, string> Renamed = new Dictionary<string, string> { { "isnull", "JetIsNull" }, { "left", "JetLeft" }, { "format", "JetFormat" } };
		private static readonly HashSet<string> TextFunctions = new HashSet<string> { "str", "ltrim", "rtrim", "trim", "left", "right", "mid", "format", "ucase", "lcase" };

		private readonly List<string> t = new List<string>();
		private readonly int[] match;

		internal static void RegisterFunctions()
		{
			SqliteFunction.RegisterFunction(typeof(JetIsNull));
			SqliteFunction.RegisterFunction(typeof(JetLeft));
			SqliteFunction.RegisterFunction(typeof(JetFormat));
			SqliteFunction.RegisterFunction(typeof(JetStr));
		}

		internal static string Translate(string sql) { return new JetSql(sql).ToString(); }

		// Tokens with runs of white space kept as one " ", and each bracket's partner.
		private JetSql(string sql)
		{
			foreach (Match m in Token.Matches(sql ?? "")) t.Add(m.Value.Trim().Length > 0 ? m.Value : " ");
			match = new int[t.Count];
			Stack<int> open = new Stack<int>();
			for (int i = 0; i < t.Count; i++)
			{
				if (t[i] == "(") open.Push(i);
				else if (t[i] == ")" && open.Count > 0) { match[i] = open.Peek(); match[open.Pop()] = i; }
			}
			bool[] done = new bool[t.Count];
			for (int i = 0; i < t.Count; i++)
			{
				if (t[i] != "+" || done[i]) continue;
				// The chain a + b + c at one level: all its '+' join text when any operand is text.
				List<int> plus = new List<int> { i };
				bool text = false;
				for (int p = i; ; )
				{
					int end = Prev(p);
					if (end < 0) break;
					int start = PrimaryStart(end);
					text |= IsText(start, end);
					p = Prev(start);
					if (p < 0 || t[p] != "+") break;
					plus.Add(p);
				}
				for (int p = i; ; )
				{
					int start = Next(p);
					if (start < 0) break;
					int end = PrimaryEnd(start);
					text |= IsText(start, end);
					p = Next(end);
					if (p < 0 || t[p] != "+") break;
					plus.Add(p);
				}
				foreach (int p in plus) { done[p] = true; if (text) t[p] = "||"; }
			}
		}

		// Jet matches an ORDER BY after a UNION to the output names; SQLite does that only for an outer query.
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			int depth = 0, lastUnion = -1;
			for (int i = 0; i < t.Count; i++)
			{
				string r, word = t[i].ToLowerInvariant();
				depth += t[i] == "(" ? 1 : t[i] == ")" ? -1 : 0;
				if (depth == 0 && word == "union") lastUnion = i;
				if (depth == 0 && word == "order" && lastUnion >= 0) sb.Insert(0, "select * from (").Append(") ");
				sb.Append(Renamed.TryGetValue(word, out r) && Next(i) >= 0 && t[Next(i)] == "(" ? r : t[i]);
			}
			return sb.ToString();
		}

		private int Prev(int i) { do i--; while (i >= 0 && t[i] == " "); return i; }
		private int Next(int i) { do i++; while (i < t.Count && t[i] == " "); return i < t.Count ? i : -1; }
		private bool IsWord(int i) { return char.IsLetter(t[i][0]) || t[i][0] == '_' || t[i][0] == '['; }

		private int PrimaryStart(int end)
		{
			if (t[end] != ")") return end;
			int p = Prev(match[end]);
			return p >= 0 && IsWord(p) ? p : match[end];
		}

		private int PrimaryEnd(int start)
		{
			if (t[start] == "(") return match[start];
			int n = Next(start);
			return IsWord(start) && n >= 0 && t[n] == "(" ? match[n] : start;
		}

		// A string literal, a text function, IIf with a text branch, or a bracketed text expression.
		private bool IsText(int start, int end)
		{
			if (t[start][0] == '\'') return true;
			if (t[start] == "(") return IsTextExpression(Next(start), Prev(end));
			if (!IsWord(start) || start == end) return false;
			string name = t[start].ToLowerInvariant();
			if (TextFunctions.Contains(name)) return true;
			if (name != "iif") return false;
			List<int> commas = new List<int> { Next(start) };
			for (int i = Next(Next(start)); i >= 0 && i < end; i = Next(i))
			{
				if (t[i] == "(") i = match[i];
				else if (t[i] == ",") commas.Add(i);
			}
			commas.Add(end);
			for (int a = 1; a < commas.Count - 1; a++) if (IsTextExpression(Next(commas[a]), Prev(commas[a + 1]))) return true;
			return false;
		}

		private bool IsTextExpression(int start, int end)
		{
			for (int i = start; i >= 0 && i <= end; i = Next(PrimaryEnd(i)))
				if (IsText(i, PrimaryEnd(i))) return true;
			return false;
		}
	}

	/// <summary>Jet IsNull(x): True (-1) when x is Null, else False (0).</summary>
	[SqliteFunction(Name = "JetIsNull", Arguments = 1, FuncType = FunctionType.Scalar)]
	internal sealed class JetIsNull : SqliteFunction
	{
		public override object Invoke(object[] args) { return args[0] == null || args[0] is DBNull ? -1L : 0L; }
	}

	/// <summary>Jet left(text, n): the first n characters.</summary>
	[SqliteFunction(Name = "JetLeft", Arguments = 2, FuncType = FunctionType.Scalar)]
	internal sealed class JetLeft : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			if (args[0] == null || args[0] is DBNull) return DBNull.Value;
			string s = Convert.ToString(args[0], CultureInfo.InvariantCulture);
			int n = Convert.ToInt32(args[1]);
			return s.Length > n ? s.Substring(0, n) : s;
		}
	}

	/// <summary>Jet Str(n): the number as text with a leading space when it is not negative.</summary>
	[SqliteFunction(Name = "Str", Arguments = 1, FuncType = FunctionType.Scalar)]
	internal sealed class JetStr : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			if (args[0] == null || args[0] is DBNull) return DBNull.Value;
			double d = Convert.ToDouble(args[0], CultureInfo.InvariantCulture);
			return (d < 0 ? "" : " ") + d.ToString("R", CultureInfo.InvariantCulture);
		}
	}

	/// <summary>Jet format(date, 'mm/dd/yyyy'): a date written with Jet's date pattern letters.</summary>
	[SqliteFunction(Name = "JetFormat", Arguments = 2, FuncType = FunctionType.Scalar)]
	internal sealed class JetFormat : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			if (args[0] == null || args[0] is DBNull) return DBNull.Value;
			DateTime d;
			if (!DateTime.TryParse(Convert.ToString(args[0], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return Convert.ToString(args[0], CultureInfo.InvariantCulture);
			// Jet: m = month, n = minute; .NET: M = month, m = minute.
			string pattern = Regex.Replace(Convert.ToString(args[1]), "m+|n+|h+", x => x.Value[0] == 'm' ? x.Value.ToUpperInvariant() : x.Value[0] == 'n' ? x.Value.Replace('n', 'm') : x.Value.ToUpperInvariant());
			return d.ToString(pattern, CultureInfo.InvariantCulture);
		}
	}
}
