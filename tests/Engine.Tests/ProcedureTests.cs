using System;
using System.Diagnostics;
using System.IO;
using Mono.Data.Sqlite;
using Xunit;

// The SQL Server procedure AggregateTableGenerator.GenerateTable, run by the SQL Server stand-in's host on
// copies (in bin/data/procedure-tests) of bin/data/sdm.mdf and SDMMGT.mdf beside it (tests/data/sdm.sql, sdmmgt.sql).
public class ProcedureTests
{
	private static string CopyOfSample()
	{
		string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "procedure-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		foreach (string file in new[] { "sdm.mdf", "SDMMGT.mdf" })
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", file), Path.Combine(dir, file));
		return Path.Combine(dir, "sdm.mdf");
	}

	private static string Host(out int status, params string[] args)
	{
		ProcessStartInfo start = new ProcessStartInfo("mono", "SqlServer.exe \"" + string.Join("\" \"", args) + "\"")
		{
			WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
			UseShellExecute = false,
			RedirectStandardOutput = true
		};
		using (Process host = Process.Start(start))
		{
			string output = host.StandardOutput.ReadToEnd();
			host.WaitForExit();
			status = host.ExitCode;
			return output.Replace("\r", "");
		}
	}

	[Fact]
	public void GenerateTableSavesARowPerMapUnitOfTheAreaWithEachColumnRated()
	{
		// Drainage class: the tie of 302 (45 % each) goes to the lower sequence of the domain (tiebreakrule -1).
		// Clay: 0 to 30 cm. Dwellings: the #sdvmain route. Corn yield: the constraints. Hydric: the map unit percent.
		int status;
		Assert.Equal("mukey | drclassdcd | claytotal | dwb | nirrcornyld | hydricpct\n"
			+ "301 | Well drained | 24.1 | Somewhat limited | 157 | 30\n"
			+ "302 | Well drained | 19 | Very limited | 120 | 10\n"
			+ "303 | null | null | Not rated | null | 0\n",
			Host(out status, CopyOfSample(), "exec GenerateTable muaggatt, 'CC003'", "select * from muaggatt order by mukey"));
		Assert.Equal(0, status);
	}

	[Fact]
	public void AColumnWhoseAttributeIsMissingStopsTheProcedureAndNothingIsSaved()
	{
		string database = CopyOfSample();
		using (SqliteConnection sdmmgt = new SqliteConnection("Data Source=" + Path.Combine(Path.GetDirectoryName(database), "SDMMGT.mdf")))
		{
			sdmmgt.Open();
			new SqliteCommand("insert into aggtabcol (TablePhysicalName, ColumnPhysicalName, attributename, algorithmname) values ('muaggatt', 'dwb', 'No Such Attribute', 'dominant condition')", sdmmgt).ExecuteNonQuery();
		}
		int status;
		string output = Host(out status, database, "exec GenerateTable muaggatt, CC003", "select count(*) as saved from muaggatt");
		// The procedure ends with an error status, so its caller sees the table was not filled.
		Assert.Equal(1, status);
		Assert.StartsWith("SDV attribute name not found: No Such Attribute\n", output);
		Assert.EndsWith("saved\n0\n", output);
	}
}
