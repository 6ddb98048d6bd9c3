/*
 * Holds a DataSet filled through a DbDataAdapter, with every operation working on one table named
 * WTTable. FillDataset loads or reloads that table, and the typed getters read fields of its first
 * row through WTDataProvider. Update and MergeRecords write changes back through the same adapter.
 * BLOBLenDataSet builds a set listing only the rows whose binary field exceeds a size limit.
 * Dispose frees both the DataSet and the adapter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Reflection;

namespace Datos.WTNT.Util
{
    public class WTDataSet : IDisposable
    {
		public DataSet DataSet;
        private DbDataAdapter _DataAdapter;
		public DbDataAdapter DataAdapter
        {
            get { return _DataAdapter; }
            protected set { _DataAdapter = value; }
        }

        public WTDataSet(DbDataAdapter dataAdapter)
        {
            DataAdapter = dataAdapter;
            DataSet = new DataSet();            
        }
        
        private static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public void FillDataset(DbConnection conn = null)
        {
            try
            {
                // Existing rows are cleared first because Fill adds to a table that already
                // exists, so a refill could otherwise append the rows a second time. If Fill then
                // fails, the table stays empty.
                if(!IsEmpty())
                    DefaultTable.Clear();
                // With no connection given, the default provider's connection is borrowed and
                // released in finally even if Fill throws. A caller's connection is used as it is
                // and left to the caller.
                if (conn == null) // открыть свой набор данных
                {
                    conn = WTDataProvider.GetDefaultInstance().GetConnection();
                    try
                    {
                        DataAdapter.SelectCommand.Connection = conn;
                        DataAdapter.Fill(DataSet, "WTTable");
                    }
                    finally
                    {
                        WTDataProvider.GetDefaultInstance().ReleaseConnection(conn);
                    }
                }
                else// или открыть с заданным контекстом
                {                    
                    DataAdapter.SelectCommand.Connection = conn;
                    DataAdapter.Fill(DataSet, "WTTable");
                }
            }
            catch(SystemException rE)
            {
                // Only SystemException is wrapped: its message goes into the new text and the
                // exception is kept as the inner one.
                throw new WTDataBoundException("Filling DataTable: an error has occured, root cause:" + "\n\t" + rE.Message, rE);                
            }            
        }

        public void Update()
        {            
            // Sends pending row changes of WTTable through the adapter's insert, update and delete
            // commands.
            DataAdapter.Update(DataSet, "WTTable");
        }

        public bool IsEmpty()
        {
            // Also true before the first fill, because WTTable does not exist until Fill creates
            // it.
            return DefaultTable == null || DefaultTable.Rows.Count == 0;
        }

        public void Dispose()
        {
            DataSet.Dispose();
            if(DataAdapter != null) DataAdapter.Dispose();
        }

		public object GetFieldValue(string fieldName)
		{
			if(!IsEmpty()) {
				// Reads from the first row only; returns null when there are no rows or no table.
				return WTDataProvider.GetFieldValue(GetRows()[0], fieldName);
			};
			return null;
		}

		public Int32 GetFieldValueAsInt(string fieldName)
		{
			// Unlike GetFieldValue, the typed getters need WTTable to exist already. With an empty
			// table each returns a fixed default: 0, false, a DateTime of zero ticks, an empty
			// string or an empty byte array.
			var t = DefaultTable;
			return t.Rows.Count > 0 ? WTDataProvider.GetFieldValueAsInt(t.Rows[0], fieldName) : 0;
		}

		public Boolean GetFieldValueAsBool(string fieldName)
		{
			var t = DefaultTable;
			return t.Rows.Count > 0 ? WTDataProvider.GetFieldValueAsBool(t.Rows[0], fieldName) : false;
		}

		public DateTime GetFieldValueAsDateTime(string fieldName)
		{
			var t = DefaultTable;
			return t.Rows.Count > 0 ? WTDataProvider.GetFieldValueAsDateTime(t.Rows[0], fieldName) : new DateTime(0);
		}

		public float GetFieldValueAsFloat(string fieldName)
		{
			var t = DefaultTable;
			return t.Rows.Count > 0 ? WTDataProvider.GetFieldValueAsFloat(t.Rows[0], fieldName) : 0.0f;
		}

		public String GetFieldValueAsString(string fieldName)
		{
			var t = DefaultTable;
			return t.Rows.Count > 0 ? WTDataProvider.GetFieldValueAsString(t.Rows[0], fieldName) : "";
		}

		public Int64 GetFieldValueAsLong(string fieldName)
		{
			var t = DefaultTable;
			return t.Rows.Count > 0 ? WTDataProvider.GetFieldValueAsLong(t.Rows[0], fieldName) : 0;
		}
		public UInt64 GetFieldValueAsULong(string fieldName)
		{
			var t = DefaultTable;
			return t.Rows.Count > 0 ? WTDataProvider.GetFieldValueAsULong(t.Rows[0], fieldName) : 0;
		}
		public Byte[] GetFieldValueAsByteArray(string fieldName)
		{
			var t = DefaultTable;
			return t.Rows.Count > 0 ? WTDataProvider.GetFieldValueAsByteArray(t.Rows[0], fieldName) : new Byte[0];
		}

        public DataRowCollection GetRows()
		{
            // Needs WTTable to exist; before any fill DefaultTable is null.
            return DefaultTable.Rows;
		}

		public DataTable DefaultTable
		{
			get {
				// Null until a fill has created WTTable.
				return DataSet.Tables["WTTable"];
			}
		}
		public DataTable GetDefaultTable()
		{
            return DefaultTable;
		}

        public static WTDataSet BLOBLenDataSet(WTDataProvider wtdp, string tableName, string _BLOBFieldName, string descriptionFieldName1, string descriptionFieldName2, int BLOBSizeLimit, string wherePart)
        {
            // The names and wherePart are joined into the SQL by string formatting, so each must
            // already be valid SQL text. An empty wherePart drops the WHERE clause.
            string queryStr = String.Format("SELECT {0}, {1}, {2} FROM {3} {4};",
                                        _BLOBFieldName, descriptionFieldName1, descriptionFieldName2, tableName, wherePart == "" ? "" : "WHERE " + wherePart);

            var result = wtdp.OpenDataset(queryStr);
            
            // Extra column, not part of the query, holding each row's byte length.
            result.DefaultTable.Columns.Add("BLOBLen", typeof(int));

            var rows = result.GetRows();
            // Walks backwards so removing a row does not shift the rows still to be visited. With
            // a limit of 1024, a 1024-byte value is removed and a 1025-byte value kept. Remove
            // takes the row out of the collection instead of marking it deleted, so an Update
            // would not delete it in the database.
            for (int i = rows.Count - 1; i > -1; i--)
            {
                var row = rows[i];
                row["BLOBLen"] = WTDataProvider.GetFieldValueAsByteArray(row, _BLOBFieldName).Length;
                if (WTDataProvider.GetFieldValueAsInt(row, "BLOBLen") <= BLOBSizeLimit)
                    rows.Remove(row);
            }

            return result;
        }

        public void MergeRecords(DataTable dtFrom)
        {            
            // Rows from dtFrom overwrite current values because preserveChanges is false, and
            // columns absent here are ignored. Update then writes the merged changes out at once.
            DefaultTable.Merge(dtFrom, false, MissingSchemaAction.Ignore);
            Update(); 
        }
    }	
}
