// Stand-in for SQL Server as the host of the project's CLR procedure: System.Data.SqlClient.SqlConnection
// on SQLite through Mono.Data.Sqlite. Kept as source and compiled into the engine, so it wins over the
// framework's type (CS0436). "context connection=true" opens the database of the procedure's caller, whose
// file the host names in the application domain's data "SqlServer.ContextDatabase". Another database
// named in a three-part name (SDMMGT.dbo.x) is the file beside it with the same extension (SDMMGT.mdf),
// attached when a command first names it.
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
	public sealed class SqlConnection : DbConnection
	{
		private string connectionString;
		internal SqliteConnection Inner;
		// The reader last opened on this connection: none other runs until it is closed.
		internal SqlDataReader Reader;
		private readonly HashSet<string> attached = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		// T-SQL's left() is registered as Jet's is (TSql hands the shared rules to the Jet stand-in).
		static SqlConnection() { JetSql.RegisterFunctions(); }

		public SqlConnection(string connectionString) { this.connectionString = connectionString; }

		public override string ConnectionString { get { return connectionString; } set { connectionString = value; } }
		public override string Database { get { return Path.GetFileNameWithoutExtension(DataSource); } }
		public override string DataSource
		{
			get
			{
				if (!Regex.IsMatch(connectionString ?? "", @"(?:^|;)\s*context connection\s*=\s*true", RegexOptions.IgnoreCase))
					throw new NotSupportedException("Only the context connection is served here.");
				return (string)AppDomain.CurrentDomain.GetData("SqlServer.ContextDatabase") ?? "";
			}
		}
		public override string ServerVersion { get { return Inner == null ? "" : Inner.ServerVersion; } }
		public override ConnectionState State { get { return Inner == null ? ConnectionState.Closed : ConnectionState.Open; } }

		public override void Open()
		{
			if (Inner != null) throw new InvalidOperationException("The connection is already open.");
			SqliteConnection c = new SqliteConnection("Data Source=" + DataSource + ";FailIfMissing=True");
			c.Open();
			Inner = c;
		}

		/// <summary>Attaches the database of a three-part name once: the file of that name beside this one.</summary>
		internal void Attach(string database)
		{
			if (!attached.Add(database)) return;
			using (SqliteCommand attach = new SqliteCommand("attach database @file as [" + database + "]", Inner))
			{
				attach.Parameters.AddWithValue("@file", Path.Combine(Path.GetDirectoryName(DataSource), database + Path.GetExtension(DataSource)));
				attach.ExecuteNonQuery();
			}
		}

		public override void Close()
		{
			if (Inner != null) Inner.Dispose();
			Inner = null;
			attached.Clear();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) Close();
			base.Dispose(disposing);
		}

		public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }
		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { throw new NotSupportedException(); }
		protected override DbCommand CreateDbCommand() { return new SqlCommand(null, this); }
	}
}
