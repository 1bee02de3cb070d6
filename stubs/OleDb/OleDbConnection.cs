// Stand-in for System.Data.OleDb.OleDbConnection with the Jet 4.0 provider (Mono's OleDb throws
// NotImplementedException). Kept as source and compiled into each assembly that uses OleDb, so it wins
// over the framework's type (CS0436). "Data source=X.mdb" opens the SQLite file X.mdb through
// Mono.Data.Sqlite; a missing file fails as Jet does instead of being created.
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbConnection : DbConnection
	{
		private string connectionString;
		internal SqliteConnection Inner;

		static OleDbConnection() { JetSql.RegisterFunctions(); }

		public OleDbConnection(string connectionString) { this.connectionString = connectionString; }

		public override string ConnectionString { get { return connectionString; } set { connectionString = value; } }
		public override string Database { get { return ""; } }
		public override string DataSource
		{
			get
			{
				Match m = Regex.Match(connectionString ?? "", @"(?:^|;)\s*Data Source\s*=\s*([^;]*)", RegexOptions.IgnoreCase);
				// Paths joined with '\' reach the native library unchanged, so they are turned into '/' here.
				return m.Success ? m.Groups[1].Value.Trim().Replace('\\', Path.DirectorySeparatorChar) : "";
			}
		}
		public override string ServerVersion { get { return Inner == null ? "" : Inner.ServerVersion; } }
		public override ConnectionState State { get { return Inner == null ? ConnectionState.Closed : ConnectionState.Open; } }

		public override void Open()
		{
			if (Inner != null) throw new InvalidOperationException("The connection is already open.");
			SqliteConnection c = new SqliteConnection("Data Source=" + DataSource + ";FailIfMissing=True");
			try { c.Open(); }
			catch (SqliteException e) { c.Dispose(); throw new OleDbException(e.Message, e); }
			Inner = c;
		}

		public override void Close()
		{
			if (Inner != null) Inner.Dispose();
			Inner = null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) Close();
			base.Dispose(disposing);
		}

		public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }
		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { throw new NotSupportedException(); }
		protected override DbCommand CreateDbCommand() { return new OleDbCommand(null, this); }
	}

	/// <summary>The error a Jet query or open raises; carries the SQLite error as its inner exception.</summary>
	public sealed class OleDbException : DbException
	{
		internal OleDbException(string message, Exception inner) : base(message, inner) { }
	}
}
