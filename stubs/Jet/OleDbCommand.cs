// Stand-in for System.Data.OleDb's OleDbCommand, OleDbParameter, OleDbParameterCollection, OleDbType and OleDbDataReader
// with the provider Microsoft.Jet.OLEDB.4.0: the Jet SQL is translated and run on SQLite (ADODB.JetDatabase, stubs/ADODB);
// parameters bind by position to the markers, as with OleDb. Only the members the code calls.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using ADODB;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public sealed class OleDbCommand : DbCommand, ICloneable
	{
		string commandText;
		readonly OleDbParameterCollection parameters = new OleDbParameterCollection();

		public OleDbCommand() { }
		public OleDbCommand(string cmdText, OleDbConnection connection) { commandText = cmdText; Connection = connection; }
		public OleDbCommand(string cmdText, OleDbConnection connection, OleDbTransaction transaction) : this(cmdText, connection) { Transaction = transaction; }

		public override string CommandText { get => commandText ?? ""; set => commandText = value; }
		/// <summary>
		/// The timeout is kept but never applied to a statement, unlike OleDb, which hands it to
		/// the provider.
		/// </summary>
		public override int CommandTimeout { get; set; } = 30;
		/// <summary>
		/// The command type is stored but Run never reads it, so the text always goes to SQLite as
		/// SQL, unlike OleDb, which also runs StoredProcedure and TableDirect commands.
		/// </summary>
		public override CommandType CommandType { get; set; } = CommandType.Text;
		public override bool DesignTimeVisible { get; set; }
		public override UpdateRowSource UpdatedRowSource { get; set; } = UpdateRowSource.Both;

		public new OleDbConnection Connection { get; set; }
		protected override DbConnection DbConnection { get => Connection; set => Connection = (OleDbConnection)value; }
		public new OleDbTransaction Transaction { get; set; }
		protected override DbTransaction DbTransaction { get => Transaction; set => Transaction = (OleDbTransaction)value; }
		public new OleDbParameterCollection Parameters => parameters;
		protected override DbParameterCollection DbParameterCollection => parameters;

		/// <summary>
		/// Does nothing, so a running statement is not stopped, unlike OleDb, which asks the
		/// provider to cancel it.
		/// </summary>
		public override void Cancel() { }
		/// <summary>
		/// Does nothing, unlike OleDb, which prepares the statement on the provider.
		/// </summary>
		public override void Prepare() { }
		public new OleDbParameter CreateParameter() => new OleDbParameter();
		protected override DbParameter CreateDbParameter() => CreateParameter();

		/// <summary>Runs the statement on the connection's SQLite file; SQLite's errors come out as OleDbException.</summary>
		T Run<T>(Func<SqliteCommand, T> run)
		{
			if (Connection == null || Connection.State != ConnectionState.Open)
				throw new InvalidOperationException("The command needs an open and available Connection. The connection's current state is closed.");
			SqliteCommand cmd = null;
			try {
				// Only each parameter's Value goes to SQLite, in collection order. Direction, type
				// and Size are not passed, and no output value is written back, unlike OleDb's
				// output and return-value parameters.
				cmd = Connection.OpenDb.Command(CommandText, parameters.Cast<OleDbParameter>().Select(p => p.Value).ToList(), Transaction?.Inner);
				return run(cmd);
			}
			catch (JetException e) { throw new OleDbException(e.Message, e.ErrorCode, e); }
			catch (SqliteException e) { throw new OleDbException(e.Message, JetException.E_FAIL, e); }
		}

		public override int ExecuteNonQuery() => Run(c => { using (c) return c.ExecuteNonQuery(); });
		public override object ExecuteScalar() => Run(c => { using (c) return JetDatabase.JetValue(c.ExecuteScalar()); });
		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => Run(c => new OleDbDataReader(c.ExecuteReader(behavior), c));

		public OleDbCommand Clone()
		{
			var c = new OleDbCommand(commandText, Connection, Transaction) { CommandTimeout = CommandTimeout, CommandType = CommandType, UpdatedRowSource = UpdatedRowSource };
			foreach (OleDbParameter p in parameters) c.Parameters.Add(p.Clone());
			return c;
		}
		object ICloneable.Clone() => Clone();
	}

	/// <summary>The OleDbType values (their OLE DB numbers) the code names.</summary>
	public enum OleDbType
	{
		SmallInt = 2, Integer = 3, Single = 4, Double = 5, Currency = 6, Date = 7, Boolean = 11, Decimal = 14, TinyInt = 16,
		UnsignedTinyInt = 17, BigInt = 20, Guid = 72, Binary = 128, WChar = 130, DBDate = 133, VarChar = 200, LongVarChar = 201,
		VarWChar = 202, LongVarWChar = 203, VarBinary = 204, LongVarBinary = 205,
	}

	public sealed class OleDbParameter : DbParameter, ICloneable
	{
		OleDbType? oleDbType;
		object value;

		public OleDbParameter() { }
		public OleDbParameter(string name, object value) { ParameterName = name; Value = value; }
		public OleDbParameter(string name, OleDbType dataType, int size = 0, string srcColumn = null)
		{
			ParameterName = name; OleDbType = dataType; Size = size; SourceColumn = srcColumn ?? "";
		}

		/// <summary>OleDbType <-> DbType, first match either way (as OleDb maps them).</summary>
		static readonly KeyValuePair<OleDbType, DbType>[] Map = {
			P(OleDbType.Integer, DbType.Int32), P(OleDbType.SmallInt, DbType.Int16), P(OleDbType.TinyInt, DbType.SByte),
			P(OleDbType.UnsignedTinyInt, DbType.Byte), P(OleDbType.BigInt, DbType.Int64), P(OleDbType.Boolean, DbType.Boolean),
			P(OleDbType.Single, DbType.Single), P(OleDbType.Double, DbType.Double), P(OleDbType.Currency, DbType.Currency),
			P(OleDbType.Decimal, DbType.Decimal), P(OleDbType.Date, DbType.DateTime), P(OleDbType.DBDate, DbType.Date),
			P(OleDbType.VarWChar, DbType.String), P(OleDbType.WChar, DbType.StringFixedLength), P(OleDbType.VarChar, DbType.AnsiString),
			P(OleDbType.LongVarWChar, DbType.String), P(OleDbType.LongVarChar, DbType.AnsiString), P(OleDbType.VarBinary, DbType.Binary),
			P(OleDbType.Binary, DbType.Binary), P(OleDbType.LongVarBinary, DbType.Binary), P(OleDbType.Guid, DbType.Guid),
		};
		static KeyValuePair<OleDbType, DbType> P(OleDbType o, DbType d) => new KeyValuePair<OleDbType, DbType>(o, d);

		/// <summary>Without a type set, the type follows the value (string -> VarWChar, int -> Integer, ...).</summary>
		public OleDbType OleDbType
		{
			get => oleDbType ?? (value == null || value is DBNull ? OleDbType.VarWChar : Map.First(m => m.Value == Inferred(value)).Key);
			set => oleDbType = value;
		}

		static DbType Inferred(object v)
		{
			switch (Type.GetTypeCode(v.GetType())) {
				case TypeCode.Int32: return DbType.Int32;
				case TypeCode.Int16: return DbType.Int16;
				case TypeCode.Byte: return DbType.Byte;
				case TypeCode.SByte: return DbType.SByte;
				case TypeCode.Int64: return DbType.Int64;
				case TypeCode.Boolean: return DbType.Boolean;
				case TypeCode.Single: return DbType.Single;
				case TypeCode.Double: return DbType.Double;
				case TypeCode.Decimal: return DbType.Decimal;
				case TypeCode.DateTime: return DbType.DateTime;
				// Unsigned integers, char, TimeSpan and any other type fall to String here, so
				// such a value becomes VarWChar. OleDb infers a type of its own for these; UInt16,
				// for instance, gives UnsignedSmallInt.
				default: return v is byte[] ? DbType.Binary : v is Guid ? DbType.Guid : DbType.String;
			}
		}

		public override DbType DbType
		{
			get => Map.First(m => m.Key == OleDbType).Value;
			// A DbType missing from Map, such as Object or UInt32, throws
			// InvalidOperationException from First, unlike OleDb, which maps them (Object to
			// Variant).
			set => oleDbType = Map.First(m => m.Value == value).Key;
		}
		public override void ResetDbType() => oleDbType = null;
		public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
		public override bool IsNullable { get; set; }
		public override string ParameterName { get; set; } = "";
		public override int Size { get; set; }
		public override string SourceColumn { get; set; } = "";
		public override bool SourceColumnNullMapping { get; set; }
		public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
		public override object Value { get => value; set => this.value = value; }

		public OleDbParameter Clone() => (OleDbParameter)MemberwiseClone();
		object ICloneable.Clone() => Clone();
		public override string ToString() => ParameterName;
	}

	public sealed class OleDbParameterCollection : DbParameterCollection
	{
		readonly List<OleDbParameter> items = new List<OleDbParameter>();

		public OleDbParameter Add(OleDbParameter value) { items.Add(value); return value; }
		public OleDbParameter Add(string name, OleDbType dataType, int size, string sourceColumn) => Add(new OleDbParameter(name, dataType, size, sourceColumn));
		public OleDbParameter AddWithValue(string name, object value) => Add(new OleDbParameter(name, value));
		public new OleDbParameter this[int index] { get => items[index]; set => items[index] = value; }
		public new OleDbParameter this[string name] { get => items[Find(name)]; set => items[Find(name)] = value; }

		int Find(string name)
		{
			int i = IndexOf(name);
			if (i < 0) throw new IndexOutOfRangeException($"An OleDbParameter with ParameterName '{name}' is not contained by this OleDbParameterCollection.");
			return i;
		}

		/// <summary>
		/// A null is added without the ArgumentNullException OleDb raises. A parameter already held
		/// by another collection is added without OleDb's ArgumentException, so one parameter can
		/// sit in several collections.
		/// </summary>
		public override int Add(object value) { items.Add((OleDbParameter)value); return items.Count - 1; }
		public override void AddRange(Array values) { foreach (object v in values) Add(v); }
		public override void Clear() => items.Clear();
		public override bool Contains(object value) => items.Contains(value);
		public override bool Contains(string value) => IndexOf(value) >= 0;
		public override void CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);
		public override int Count => items.Count;
		public override IEnumerator GetEnumerator() => items.GetEnumerator();
		protected override DbParameter GetParameter(int index) => items[index];
		protected override DbParameter GetParameter(string parameterName) => this[parameterName];
		public override int IndexOf(object value) => items.IndexOf((OleDbParameter)value);
		public override int IndexOf(string parameterName) => items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
		public override void Insert(int index, object value) => items.Insert(index, (OleDbParameter)value);
		public override void Remove(object value) => items.Remove((OleDbParameter)value);
		public override void RemoveAt(int index) => items.RemoveAt(index);
		public override void RemoveAt(string parameterName) => items.RemoveAt(Find(parameterName));
		protected override void SetParameter(int index, DbParameter value) => items[index] = (OleDbParameter)value;
		protected override void SetParameter(string parameterName, DbParameter value) => items[Find(parameterName)] = (OleDbParameter)value;
		public override object SyncRoot => ((ICollection)items).SyncRoot;
	}

	/// <summary>SQLite's reader, with Jet's types: integers as Int32 (Jet has no 64-bit integer).</summary>
	public sealed class OleDbDataReader : DbDataReader
	{
		readonly SqliteDataReader r;
		readonly SqliteCommand cmd;

		internal OleDbDataReader(SqliteDataReader reader, SqliteCommand command) { r = reader; cmd = command; }

		public override object this[int ordinal] => GetValue(ordinal);
		public override object this[string name] => GetValue(GetOrdinal(name));
		public override int Depth => 0;
		public override int FieldCount => r.FieldCount;
		public override bool HasRows => r.HasRows;
		public override bool IsClosed => r.IsClosed;
		public override int RecordsAffected => r.RecordsAffected;
		public override bool Read() => r.Read();
		public override bool NextResult() => r.NextResult();
		public override string GetName(int ordinal) => r.GetName(ordinal);
		public override int GetOrdinal(string name) => r.GetOrdinal(name);
		public override string GetDataTypeName(int ordinal) => r.GetDataTypeName(ordinal);
		public override Type GetFieldType(int ordinal) => JetDatabase.JetType(r.GetFieldType(ordinal));
		public override object GetValue(int ordinal) => JetDatabase.JetValue(r.GetValue(ordinal));
		public override bool IsDBNull(int ordinal) => r.IsDBNull(ordinal);
		public override int GetValues(object[] values)
		{
			int n = Math.Min(values.Length, FieldCount);
			for (int i = 0; i < n; i++) values[i] = GetValue(i);
			return n;
		}
		public override bool GetBoolean(int ordinal) => Convert.ToBoolean(GetValue(ordinal));
		public override byte GetByte(int ordinal) => Convert.ToByte(GetValue(ordinal));
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => r.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
		public override char GetChar(int ordinal) => Convert.ToChar(GetValue(ordinal));
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => r.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
		public override DateTime GetDateTime(int ordinal) => Convert.ToDateTime(GetValue(ordinal));
		public override decimal GetDecimal(int ordinal) => Convert.ToDecimal(GetValue(ordinal));
		public override double GetDouble(int ordinal) => Convert.ToDouble(GetValue(ordinal));
		public override float GetFloat(int ordinal) => Convert.ToSingle(GetValue(ordinal));
		public override Guid GetGuid(int ordinal) => r.GetGuid(ordinal);
		public override short GetInt16(int ordinal) => Convert.ToInt16(GetValue(ordinal));
		public override int GetInt32(int ordinal) => Convert.ToInt32(GetValue(ordinal));
		public override long GetInt64(int ordinal) => Convert.ToInt64(GetValue(ordinal));
		public override string GetString(int ordinal) => Convert.ToString(GetValue(ordinal));
		public override IEnumerator GetEnumerator() => new DbEnumerator(this);

		public override DataTable GetSchemaTable()
		{
			DataTable st = r.GetSchemaTable();
			foreach (DataRow row in st.Rows)
				if (row["DataType"] is Type t) row["DataType"] = JetDatabase.JetType(t);
			return st;
		}

		public override void Close()
		{
			r.Close();
			cmd.Dispose();
		}
	}
}
