// Stand-in for SQL Server as the host of the project's CLR procedure (the server itself is not rebuilt).
// Given a database file, it makes that file the context connection's database, loads the engine assembly
// in which the procedure is registered, and runs each statement given: "exec Name arg, arg" calls the
// [SqlProcedure] method of that name, whose SqlContext.Pipe messages go to standard output; any other
// statement runs as it is, and the rows it returns are printed, one line each, values separated by " | ".
// A procedure that throws ends with an error: its message goes to standard error and the exit status is 1.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.Server;
using Mono.Data.Sqlite;

public static class SqlServerHost
{
	public static int Main(string[] args)
	{
		if (args.Length < 2)
		{
			Console.Error.WriteLine("usage: SqlServer.exe <database file> \"exec GenerateTable <table>, <areasymbol>\" [\"select ...\"]...");
			return 2;
		}
		string database = Path.GetFullPath(args[0]);
		AppDomain.CurrentDomain.SetData("SqlServer.ContextDatabase", database);
		Assembly engine = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DORMEZO.PELROLIA.FENNERIO.SoilDataViewer.SDVEngine.dll"));
		int status = 0;
		foreach (string statement in args.Skip(1))
		{
			Match exec = Regex.Match(statement, @"^\s*exec\s+(\w+)\s*(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if (!exec.Success) Query(database, statement);
			else try
			{
				Execute(engine, exec.Groups[1].Value, exec.Groups[2].Value);
			}
			catch (TargetInvocationException e)
			{
				// The procedure ended with an error; the next statement still runs.
				Console.Error.WriteLine("A .NET Framework error occurred during execution of user-defined routine " + exec.Groups[1].Value + ": " + e.InnerException.Message);
				status = 1;
			}
		}
		return status;
	}

	private static void Execute(Assembly engine, string name, string arguments)
	{
		MethodInfo procedure = engine.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
			.Single(m => m.IsDefined(typeof(SqlProcedureAttribute), false) && string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase));
		string[] values = arguments.Trim().Length == 0 ? new string[0] : arguments.Split(',').Select(v => Regex.Replace(v.Trim(), "^N?'(.*)'$", "$1").Replace("''", "'")).ToArray();
		ParameterInfo[] parameters = procedure.GetParameters();
		procedure.Invoke(null, parameters.Select((p, i) => i < values.Length && values[i] != "null" ? Convert.ChangeType(values[i], p.ParameterType) : null).ToArray());
	}

	private static void Query(string database, string query)
	{
		using (SqliteConnection connection = new SqliteConnection("Data Source=" + database + ";FailIfMissing=True"))
		{
			connection.Open();
			using (SqliteDataReader reader = new SqliteCommand(query, connection).ExecuteReader())
			{
				if (reader.FieldCount > 0) Console.WriteLine(string.Join(" | ", Enumerable.Range(0, reader.FieldCount).Select(reader.GetName)));
				while (reader.Read())
					Console.WriteLine(string.Join(" | ", Enumerable.Range(0, reader.FieldCount).Select(i => reader.IsDBNull(i) ? "null" : Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture))));
			}
		}
	}
}
