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
		/// <summary>
		/// CommandType always reads Text and a set is dropped, unlike SqlClient, where
		/// StoredProcedure makes the text a procedure name.
		/// </summary>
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
			if (connection.Reader != null && !connection.Reader.IsClosed) throw new InvalidOperationException("There is already an open DataReader associated with this Connection which must be closed first.");
			inner.Connection = connection.Inner;
			inner.CommandText = TSql.Translate(CommandText, connection);
			inner.CommandTimeout = CommandTimeout;
			return inner;
		}

		/// <summary>
		/// Errors leave as SqliteException here, not as the SqlException that SqlClient raises.
		/// </summary>
		public override int ExecuteNonQuery() { return Prepared().ExecuteNonQuery(); }
		public override object ExecuteScalar() { return Prepared().ExecuteScalar(); }
		/// <summary>Until the reader is closed, the context connection runs no other command, as on the server.</summary>
		public new SqlDataReader ExecuteReader() { return connection.Reader = new SqlDataReader(Prepared().ExecuteReader()); }
		/// <summary>
		/// Readers opened through DbCommand.ExecuteReader come back as SqliteDataReader, not
		/// SqlDataReader. They are not recorded in connection.Reader, so the one-open-reader check
		/// in Prepared does not see them.
		/// </summary>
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
	public sealed class SqlDataReader : DbDataReader
	{
		private readonly DbDataReader r;

		internal SqlDataReader(DbDataReader r) { this.r = r; }

		public override bool Read() { return r.Read(); }
		public override bool NextResult() { return r.NextResult(); }
		public override void Close() { r.Close(); }
		public override bool IsClosed { get { return r.IsClosed; } }
		public override int Depth { get { return r.Depth; } }
		public override int FieldCount { get { return r.FieldCount; } }
		public override bool HasRows { get { return r.HasRows; } }
		public override int RecordsAffected { get { return r.RecordsAffected; } }
		public override object this[int ordinal] { get { return r[ordinal]; } }
		public override object this[string name] { get { return r[name]; } }
		public override DataTable GetSchemaTable() { return r.GetSchemaTable(); }
		public override string GetName(int ordinal) { return r.GetName(ordinal); }
		public override int GetOrdinal(string name) { return r.GetOrdinal(name); }
		public override string GetDataTypeName(int ordinal) { return r.GetDataTypeName(ordinal); }
		public override Type GetFieldType(int ordinal) { return r.GetFieldType(ordinal); }
		public override object GetValue(int ordinal) { return r.GetValue(ordinal); }
		public override int GetValues(object[] values) { return r.GetValues(values); }
		public override bool IsDBNull(int ordinal) { return r.IsDBNull(ordinal); }
		public override bool GetBoolean(int ordinal) { return r.GetBoolean(ordinal); }
		public override byte GetByte(int ordinal) { return r.GetByte(ordinal); }
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return r.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override char GetChar(int ordinal) { return r.GetChar(ordinal); }
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return r.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override DateTime GetDateTime(int ordinal) { return r.GetDateTime(ordinal); }
		public override decimal GetDecimal(int ordinal) { return r.GetDecimal(ordinal); }
		public override double GetDouble(int ordinal) { return r.GetDouble(ordinal); }
		public override float GetFloat(int ordinal) { return r.GetFloat(ordinal); }
		public override Guid GetGuid(int ordinal) { return r.GetGuid(ordinal); }
		public override short GetInt16(int ordinal) { return r.GetInt16(ordinal); }
		public override int GetInt32(int ordinal) { return r.GetInt32(ordinal); }
		public override long GetInt64(int ordinal) { return r.GetInt64(ordinal); }
		public override string GetString(int ordinal) { return r.GetString(ordinal); }
		public override Collections.IEnumerator GetEnumerator() { return ((Collections.IEnumerable)r).GetEnumerator(); }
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

		/// <summary>
		/// The tableMapping argument is ignored. Rows go to whatever table and columns the
		/// builder's commands name, not through the adapter's mappings as in SqlClient.
		/// </summary>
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

		/// <summary>
		/// A builder made without an adapter is tied to none, and this stub has no DataAdapter
		/// property to attach one later.
		/// </summary>
		public SqlCommandBuilder() { inner = new SqliteCommandBuilder(); }
		public SqlCommandBuilder(SqlDataAdapter adapter) { inner = new SqliteCommandBuilder(adapter.Inner); }

		public string QuoteIdentifier(string unquotedIdentifier) { return inner.QuoteIdentifier(unquotedIdentifier); }
	}
}
