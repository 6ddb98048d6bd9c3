// Stand-in for System.Data.OleDb's OleDbConnection, OleDbTransaction, OleDbException, OleDbSchemaGuid and
// OleDbConnectionStringBuilder with the provider Microsoft.Jet.OLEDB.4.0 (Mono's OleDb is not implemented): the Jet database
// is a SQLite file, opened through ADODB.JetDatabase (stubs/ADODB) on Mono.Data.Sqlite. Only the members the code calls.
using System.Data.Common;
using ADODB;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbConnection : DbConnection
	{
		string connectionString = "";
		internal JetDatabase Db;

		public OleDbConnection() { }
		public OleDbConnection(string connectionString) { ConnectionString = connectionString; }

		public override string ConnectionString { get => connectionString; set => connectionString = value ?? ""; }
		public override string Database => "";
		public override string DataSource => new OleDbConnectionStringBuilder(connectionString).DataSource;
		/// <summary>
		/// A fixed string, given even while the connection is closed, unlike OleDb, which asks the
		/// provider and needs an open connection.
		/// </summary>
		public override string ServerVersion => "04.00.0000";
		public override ConnectionState State => Db == null ? ConnectionState.Closed : ConnectionState.Open;

		/// <summary>A missing or foreign file, a missing workgroup file or a wrong account raise OleDbException with Jet's code.</summary>
		public override void Open()
		{
			if (Db != null) throw new InvalidOperationException("The connection is already open.");
			try { Db = JetDatabase.Open(connectionString); }
			catch (JetException e) { throw new OleDbException(e.Message, e.ErrorCode, e); }
			OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
		}

		public override void Close()
		{
			if (Db == null) return;
			Db.Dispose();
			Db = null;
			OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) Close();
			base.Dispose(disposing);
		}

		public override void ChangeDatabase(string databaseName) => throw new NotSupportedException("Jet has no other databases in a file.");

		internal JetDatabase OpenDb => Db ?? throw new InvalidOperationException("The connection's current state is closed.");

		public new OleDbTransaction BeginTransaction() => (OleDbTransaction)BeginDbTransaction(IsolationLevel.ReadCommitted);
		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			OpenDb.RefreshLinks();
			// The isolation level asked for is not passed on, and SQLite begins its default
			// transaction, unlike OleDb, which hands the level to the provider.
			return new OleDbTransaction(this, Db.Sqlite.BeginTransaction());
		}

		public new OleDbCommand CreateCommand() => new OleDbCommand(null, this);
		protected override DbCommand CreateDbCommand() => CreateCommand();

		/// <summary>Tables, Views and Columns rowsets, answered from SQLite's catalogue.</summary>
		public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
		{
			if (schema == OleDbSchemaGuid.Columns) return OpenDb.Columns(restrictions);
			if (schema == OleDbSchemaGuid.Views) return OpenDb.Tables(new object[] { null, null, restrictions?.Length > 2 ? restrictions[2] : null, "VIEW" });
			if (schema == OleDbSchemaGuid.Tables) return OpenDb.Tables(restrictions);
			// Any other rowset throws here, unlike OleDb, which answers every rowset the provider
			// supports.
			throw new NotSupportedException($"Schema rowset {schema} is not supported.");
		}

		public override DataTable GetSchema(string collectionName) => GetSchema(collectionName, null);

		/// <summary>"Tables" and "Columns" as the OleDb rowsets; other collections (e.g. "DataTypes") as SQLite gives them.</summary>
		public override DataTable GetSchema(string collectionName, string[] restrictionValues)
		{
			if (string.Equals(collectionName, "Tables", StringComparison.OrdinalIgnoreCase))
				return GetOleDbSchemaTable(OleDbSchemaGuid.Tables, restrictionValues);
			if (string.Equals(collectionName, "Columns", StringComparison.OrdinalIgnoreCase))
				return GetOleDbSchemaTable(OleDbSchemaGuid.Columns, restrictionValues);
			return restrictionValues == null ? OpenDb.Sqlite.GetSchema(collectionName) : OpenDb.Sqlite.GetSchema(collectionName, restrictionValues);
		}
	}

	public sealed class OleDbTransaction : DbTransaction
	{
		readonly OleDbConnection connection;
		internal readonly SqliteTransaction Inner;

		internal OleDbTransaction(OleDbConnection connection, SqliteTransaction inner) { this.connection = connection; Inner = inner; }

		public new OleDbConnection Connection => connection;
		protected override DbConnection DbConnection => connection;
		public override IsolationLevel IsolationLevel => Inner.IsolationLevel;
		public override void Commit() => Inner.Commit();
		public override void Rollback() => Inner.Rollback();

		protected override void Dispose(bool disposing)
		{
			if (disposing) Inner.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>ErrorCode is Jet's HRESULT, e.g. -2147467259 (E_FAIL: file missing or unreadable) or -2147217843 (wrong account).</summary>
	public sealed class OleDbException : DbException
	{
		internal OleDbException(string message, int errorCode, Exception inner = null) : base(message, inner) { HResult = errorCode; }
	}

	public sealed class OleDbSchemaGuid
	{
		public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
		public static readonly Guid Columns = new Guid("c8b52214-5cf3-11ce-ade5-00aa0044773d");
		public static readonly Guid Views = new Guid("c8b5222c-5cf3-11ce-ade5-00aa0044773d");
	}

	public sealed class OleDbConnectionStringBuilder : DbConnectionStringBuilder
	{
		public OleDbConnectionStringBuilder() { }
		public OleDbConnectionStringBuilder(string connectionString) { ConnectionString = connectionString; }

		public string Provider { get => Get("Provider"); set => this["Provider"] = value; }
		public string DataSource { get => Get("Data Source"); set => this["Data Source"] = value; }

		string Get(string key) => TryGetValue(key, out object v) ? Convert.ToString(v) : "";
	}
}
