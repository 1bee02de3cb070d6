// Stand-in for SQL Server as the host of the project's CLR procedure: SqlCommand, SqlDataReader,
// SqlDataAdapter and SqlCommandBuilder of System.Data.SqlClient on SQLite. A command runs its T-SQL,
// translated by TSql, on the SQLite connection of its SqlConnection; @name parameters are SQLite's own.
// The adapter fills through its command; its Update and the builder's commands are Mono.Data.Sqlite's.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
	public sealed class SqlCommand : DbCommand
	{
		private readonly SqliteCommand inner = new SqliteCommand();
		private SqlConnection connection;

		public SqlCommand(string cmdText, SqlConnection connection)
		{
			CommandText = cmdText;
			this.connection = connection;
			CommandTimeout = 30;
		}

		public override string CommandText { get; set; }
		public override int CommandTimeout { get; set; }
		public override CommandType CommandType { get { return CommandType.Text; } set { } }
		public override bool DesignTimeVisible { get; set; }
		public override UpdateRowSource UpdatedRowSource { get; set; }
		protected override DbConnection DbConnection { get { return connection; } set { connection = (SqlConnection)value; } }
		protected override DbTransaction DbTransaction { get { return null; } set { } }
		public new SqliteParameterCollection Parameters { get { return inner.Parameters; } }
		protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }
		protected override DbParameter CreateDbParameter() { return new SqliteParameter(); }

		internal SqliteCommand Prepared()
		{
			if (connection == null || connection.Inner == null) throw new InvalidOperationException("ExecuteReader requires an open and available Connection. The connection's current state is closed.");
			inner.Connection = connection.Inner;
			inner.CommandText = TSql.Translate(CommandText, connection);
			inner.CommandTimeout = CommandTimeout;
			return inner;
		}

		public override int ExecuteNonQuery() { return Prepared().ExecuteNonQuery(); }
		public override object ExecuteScalar() { return Prepared().ExecuteScalar(); }
		/// <summary>Reads the whole result at once, so that further commands (a DROP TABLE too) can run on the
		/// connection while the reader is open, as the procedure does; SQLite refuses a DROP while a read is pending.</summary>
		public new SqlDataReader ExecuteReader()
		{
			DataTable rows = new DataTable();
			using (DbDataReader r = Prepared().ExecuteReader()) rows.Load(r);
			return new SqlDataReader(rows.CreateDataReader());
		}
		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return Prepared().ExecuteReader(behavior); }
		public override void Cancel() { inner.Cancel(); }
		public override void Prepare() { }
		protected override void Dispose(bool disposing)
		{
			if (disposing) inner.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>The rows of a query, read forward.</summary>
	public sealed class SqlDataReader
	{
		private readonly DbDataReader r;

		internal SqlDataReader(DbDataReader r) { this.r = r; }

		public bool Read() { return r.Read(); }
		public object this[int ordinal] { get { return r[ordinal]; } }
		public object this[string name] { get { return r[name]; } }
		public void Close() { r.Close(); }
	}

	public sealed class SqlDataAdapter : DbDataAdapter
	{
		// Saves the rows through the commands that a SqlCommandBuilder generates on it.
		internal readonly SqliteDataAdapter Inner = new SqliteDataAdapter();

		public SqlDataAdapter(string selectCommandText, SqlConnection selectConnection)
		{
			base.SelectCommand = new SqlCommand(selectCommandText, selectConnection);
		}

		public new SqlCommand SelectCommand { get { return (SqlCommand)base.SelectCommand; } set { base.SelectCommand = value; } }

		protected override int Update(DataRow[] dataRows, DataTableMapping tableMapping)
		{
			Inner.SelectCommand = SelectCommand.Prepared();
			return Inner.Update(dataRows);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) Inner.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>Generates the insert, update and delete commands of an adapter from its select command.</summary>
	public sealed class SqlCommandBuilder
	{
		private readonly SqliteCommandBuilder inner;

		public SqlCommandBuilder() { inner = new SqliteCommandBuilder(); }
		public SqlCommandBuilder(SqlDataAdapter adapter) { inner = new SqliteCommandBuilder(adapter.Inner); }

		public string QuoteIdentifier(string unquotedIdentifier) { return inner.QuoteIdentifier(unquotedIdentifier); }
	}
}
