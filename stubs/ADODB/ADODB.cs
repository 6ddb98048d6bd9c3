// Stand-in for the ADODB COM interop (ADO 2.x) on the Jet stand-in (JetDatabase: a SQLite file, Mono.Data.Sqlite):
// Connection/ConnectionClass, Recordset, Fields, Field, Error, the enums and the RecordsetEvents interface and delegates
// that 003_Datos/src/ADODB/RecordsetEvents_SinkHelper.cs implements. Only the members the code calls.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using Mono.Data.Sqlite;

namespace ADODB
{
	public enum ObjectStateEnum { adStateClosed = 0, adStateOpen = 1 }
	public enum ExecuteOptionEnum { adAsyncFetchNonBlocking = 0x40, adExecuteNoRecords = 0x80 }
	/// <summary>
	/// These enums have no members here, unlike ADO's, which define the status and reason values.
	/// </summary>
	public enum EventStatusEnum { }
	public enum EventReasonEnum { }

	public class Error { }

	public class Connection
	{
		internal JetDatabase Db;
		string userId, password;

		public string ConnectionString { get; private set; } = "";
		public int State => (int)(Db == null ? ObjectStateEnum.adStateClosed : ObjectStateEnum.adStateOpen);

		/// <summary>Jet's errors (missing file, wrong account, ...) come as COMException with Jet's HRESULT, as from ADO.</summary>
		public void Open(string ConnectionString = "", string UserID = "", string Password = "", int Options = -1)
		{
			if (!string.IsNullOrEmpty(ConnectionString)) this.ConnectionString = ConnectionString;
			// An already open connection is simply reopened here; ADO raises an error when Open is
			// called on a connection that is open.
			try { Db = JetDatabase.Open(this.ConnectionString, UserID, Password); }
			catch (JetException e) { throw new COMException(e.Message, e.ErrorCode); }
			userId = UserID;
			password = Password;
		}

		/// <summary>Another session on the open database, as ADOX takes one from the connection.</summary>
		internal JetDatabase Session() => Db == null ? throw new COMException("Operation is not allowed when the object is closed.", -2146824584)
			: JetDatabase.Open(ConnectionString, userId, password);

		public void Close()
		{
			if (Db == null) throw new COMException("Operation is not allowed when the object is closed.", -2146824584);
			Db.Dispose();
			Db = null;
		}

		/// <summary>Runs Jet SQL; a query gives its rows as a Recordset (read at once), adExecuteNoRecords gives none.</summary>
		public Recordset Execute(string CommandText, out object RecordsAffected, int Options = -1)
		{
			if (Db == null) throw new COMException("Operation is not allowed when the object is closed.", -2146824584);
			try {
				using (SqliteCommand cmd = Db.Command(CommandText, new object[0])) {
					if (Options != -1 && (Options & (int)ExecuteOptionEnum.adExecuteNoRecords) != 0) {
						RecordsAffected = cmd.ExecuteNonQuery();
						return null;
					}
					using (SqliteDataReader r = cmd.ExecuteReader()) {
						var rs = new Recordset(r);
						RecordsAffected = r.RecordsAffected;
						return rs;
					}
				}
			}
			catch (JetException e) { throw new COMException(e.Message, e.ErrorCode); }
			catch (SqliteException e) { throw new COMException(e.Message, JetException.E_FAIL); }
		}
	}

	public class ConnectionClass : Connection { }

	/// <summary>A static snapshot of a query's rows; the current record is the first one.</summary>
	public class Recordset
	{
		internal readonly string[] Names;
		internal readonly List<object[]> Rows = new List<object[]>();

		internal Recordset(IDataReader r)
		{
			Names = Enumerable.Range(0, r.FieldCount).Select(r.GetName).ToArray();
			while (r.Read()) Rows.Add(Enumerable.Range(0, r.FieldCount).Select(i => JetDatabase.JetValue(r.GetValue(i))).ToArray());
		}

		public Fields Fields => new Fields(this);

		/// <summary>The rows as values[field, row], ADO's order.</summary>
		public object GetRows(int Rows = -1)
		{
			// An empty recordset gives an empty array here, and the current record never moves;
			// ADO raises an error when there is no current record and moves past the rows it
			// returns.
			int n = Rows < 0 ? this.Rows.Count : Math.Min(Rows, this.Rows.Count);
			var res = new object[Names.Length, n];
			for (int r = 0; r < n; r++)
				for (int f = 0; f < Names.Length; f++) res[f, r] = this.Rows[r][f];
			return res;
		}

		public void Close() => Rows.Clear();
	}

	public class Fields
	{
		readonly Recordset rs;
		internal Fields(Recordset rs) { this.rs = rs; }

		public Field this[object Index]
		{
			get {
				int i = Index is string s ? Array.FindIndex(rs.Names, n => string.Equals(n, s, StringComparison.OrdinalIgnoreCase)) : Convert.ToInt32(Index);
				if (i < 0 || i >= rs.Names.Length)
					throw new COMException("Item cannot be found in the collection corresponding to the requested name or ordinal.", -2146825023);
				return new Field(rs, i);
			}
		}
	}

	public class Field
	{
		readonly Recordset rs;
		readonly int index;
		internal Field(Recordset rs, int index) { this.rs = rs; this.index = index; }

		/// <summary>
		/// The current record is always the first row, since this stub has no cursor movement;
		/// ADO's Value reads whichever record the cursor is on.
		/// </summary>
		public object Value => rs.Rows.Count > 0 ? rs.Rows[0][index]
			: throw new COMException("Either BOF or EOF is True, or the current record has been deleted. Requested operation requires a current record.", -2146825267);
	}

	public interface RecordsetEvents
	{
		void WillChangeField(int cFields, object Fields, ref EventStatusEnum adStatus, Recordset pRecordset);
		void FieldChangeComplete(int cFields, object Fields, Error pError, ref EventStatusEnum adStatus, Recordset pRecordset);
		void WillChangeRecord(EventReasonEnum adReason, int cRecords, ref EventStatusEnum adStatus, Recordset pRecordset);
		void RecordChangeComplete(EventReasonEnum adReason, int cRecords, Error pError, ref EventStatusEnum adStatus, Recordset pRecordset);
		void WillChangeRecordset(EventReasonEnum adReason, ref EventStatusEnum adStatus, Recordset pRecordset);
		void RecordsetChangeComplete(EventReasonEnum adReason, Error pError, ref EventStatusEnum adStatus, Recordset pRecordset);
		void WillMove(EventReasonEnum adReason, ref EventStatusEnum adStatus, Recordset pRecordset);
		void MoveComplete(EventReasonEnum adReason, Error pError, ref EventStatusEnum adStatus, Recordset pRecordset);
		void EndOfRecordset(ref bool fMoreData, ref EventStatusEnum adStatus, Recordset pRecordset);
		void FetchProgress(int Progress, int MaxProgress, ref EventStatusEnum adStatus, Recordset pRecordset);
		void FetchComplete(Error pError, ref EventStatusEnum adStatus, Recordset pRecordset);
	}

	public delegate void RecordsetEvents_WillChangeFieldEventHandler(int cFields, object Fields, ref EventStatusEnum adStatus, Recordset pRecordset);
	public delegate void RecordsetEvents_FieldChangeCompleteEventHandler(int cFields, object Fields, Error pError, ref EventStatusEnum adStatus, Recordset pRecordset);
	public delegate void RecordsetEvents_WillChangeRecordEventHandler(EventReasonEnum adReason, int cRecords, ref EventStatusEnum adStatus, Recordset pRecordset);
	public delegate void RecordsetEvents_RecordChangeCompleteEventHandler(EventReasonEnum adReason, int cRecords, Error pError, ref EventStatusEnum adStatus, Recordset pRecordset);
	public delegate void RecordsetEvents_WillChangeRecordsetEventHandler(EventReasonEnum adReason, ref EventStatusEnum adStatus, Recordset pRecordset);
	public delegate void RecordsetEvents_RecordsetChangeCompleteEventHandler(EventReasonEnum adReason, Error pError, ref EventStatusEnum adStatus, Recordset pRecordset);
	public delegate void RecordsetEvents_WillMoveEventHandler(EventReasonEnum adReason, ref EventStatusEnum adStatus, Recordset pRecordset);
	public delegate void RecordsetEvents_MoveCompleteEventHandler(EventReasonEnum adReason, Error pError, ref EventStatusEnum adStatus, Recordset pRecordset);
	public delegate void RecordsetEvents_EndOfRecordsetEventHandler(ref bool fMoreData, ref EventStatusEnum adStatus, Recordset pRecordset);
	public delegate void RecordsetEvents_FetchProgressEventHandler(int Progress, int MaxProgress, ref EventStatusEnum adStatus, Recordset pRecordset);
	public delegate void RecordsetEvents_FetchCompleteEventHandler(Error pError, ref EventStatusEnum adStatus, Recordset pRecordset);
}
