// Stand-in for System.Data.OleDb.OleDbCommand, OleDbDataAdapter and OleDbDataReader (Mono's OleDb throws
// NotImplementedException). A command runs its Jet SQL, translated by JetSql, on the SQLite connection of
// its OleDbConnection; '?' parameters are bound by position.
using System.Collections;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbCommand : DbCommand
	{
		private readonly SqliteCommand inner = new SqliteCommand();
		private OleDbConnection connection;

		public OleDbCommand(string cmdText, OleDbConnection connection)
		{
			CommandText = cmdText;
			this.connection = connection;
			CommandTimeout = 30;
		}

		public override string CommandText { get; set; }
		public override int CommandTimeout { get; set; }
		/// <summary>
		/// CommandType always reads Text and a set is dropped, unlike the real OleDbCommand, where
		/// StoredProcedure and TableDirect change how the text is run.
		/// </summary>
		public override CommandType CommandType { get { return CommandType.Text; } set { } }
		public override bool DesignTimeVisible { get; set; }
		public override UpdateRowSource UpdatedRowSource { get; set; }
		protected override DbConnection DbConnection { get { return connection; } set { connection = (OleDbConnection)value; } }
		/// <summary>
		/// Transactions are not kept: the getter gives null and a set is dropped, whereas the real
		/// command holds the transaction it is given.
		/// </summary>
		protected override DbTransaction DbTransaction { get { return null; } set { } }
		/// <summary>Positional parameters: AddWithValue("?", value) binds the next '?'.</summary>
		public new SqliteParameterCollection Parameters { get { return inner.Parameters; } }
		protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }
		protected override DbParameter CreateDbParameter() { return new SqliteParameter(); }

		private SqliteCommand Prepared()
		{
			if (connection == null || connection.Inner == null) throw new InvalidOperationException("The connection's current state is closed.");
			inner.Connection = connection.Inner;
			inner.CommandText = JetSql.Translate(CommandText);
			inner.CommandTimeout = CommandTimeout;
			return inner;
		}

		public override int ExecuteNonQuery()
		{
			try { return Prepared().ExecuteNonQuery(); }
			catch (SqliteException e) { throw new OleDbException(e.Message, e); }
		}

		public override object ExecuteScalar()
		{
			try { return Prepared().ExecuteScalar(); }
			catch (SqliteException e) { throw new OleDbException(e.Message, e); }
		}

		public new OleDbDataReader ExecuteReader() { return (OleDbDataReader)ExecuteDbDataReader(CommandBehavior.Default); }

		/// <summary>
		/// Only CloseConnection is honoured. SingleRow, SchemaOnly, KeyInfo and the other
		/// behaviours never reach SQLite, unlike the real command.
		/// </summary>
		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			try { return new OleDbDataReader(Prepared().ExecuteReader(), (behavior & CommandBehavior.CloseConnection) != 0 ? connection : null); }
			catch (SqliteException e) { throw new OleDbException(e.Message, e); }
		}

		public override void Cancel() { inner.Cancel(); }
		/// <summary>
		/// Prepare does nothing here, where the real command creates a prepared version of the
		/// statement on the data source.
		/// </summary>
		public override void Prepare() { }
		protected override void Dispose(bool disposing)
		{
			if (disposing) inner.Dispose();
			base.Dispose(disposing);
		}
	}

	public sealed class OleDbDataAdapter : DbDataAdapter
	{
		public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
		{
			base.SelectCommand = new OleDbCommand(selectCommandText, selectConnection);
		}

		public new OleDbCommand SelectCommand { get { return (OleDbCommand)base.SelectCommand; } set { base.SelectCommand = value; } }
	}

	/// <summary>Reads the rows of a SQLite reader; closing it closes the connection when the command asked so.</summary>
	public sealed class OleDbDataReader : DbDataReader
	{
		private readonly DbDataReader r;
		private readonly OleDbConnection closeWith;

		internal OleDbDataReader(DbDataReader r, OleDbConnection closeWith) { this.r = r; this.closeWith = closeWith; }

		public override void Close()
		{
			r.Close();
			if (closeWith != null) closeWith.Close();
		}

		public override int Depth { get { return r.Depth; } }
		public override int FieldCount { get { return r.FieldCount; } }
		public override bool HasRows { get { return r.HasRows; } }
		public override bool IsClosed { get { return r.IsClosed; } }
		public override int RecordsAffected { get { return r.RecordsAffected; } }
		public override object this[int ordinal] { get { return r[ordinal]; } }
		public override object this[string name] { get { return r[name]; } }
		public override bool Read() { return r.Read(); }
		public override bool NextResult() { return r.NextResult(); }
		public override DataTable GetSchemaTable() { return r.GetSchemaTable(); }
		public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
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
	}
}
