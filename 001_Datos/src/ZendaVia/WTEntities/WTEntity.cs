using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.Common;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
	/// <summary>
	/// WTEntity is base class for all DB entities, that has Nr 
	/// integer not null key auto increment.
	/// As db record has  an integer index value - Nr. Nr must be the key.
	/// </summary>
	[DBTable(KeyName = "ID")]
	public abstract class WTEntity : WTDataBound
    {
        private long _Nr;

        [DBFieldLong("Nr", Selectable = false, Copyable = false)]
        public virtual long Nr { get { return _Nr; } set { _Nr = value; } }

		/// <summary>
		/// Narrows Nr with Convert.ToInt32, which throws OverflowException when Nr is outside the
		/// int range instead of wrapping.
		/// </summary>
		public int NrAsInt { get { return Convert.ToInt32(Nr); } set { Nr = value; } }

		#region Constructors
		/// <summary>
		/// Default constructor.
		/// </summary>
		public WTEntity() : base() { }

		public WTEntity(WTDataProvider _wtdp) : base(_wtdp) {}
		
		/// <summary>
		/// Initiates the WTEntity with existing Nr value.
		/// </summary>
		/// <param name="_wtdp">Stays the WTDataProvider</param>
		/// <param name="activeNr">If active should keep the actual key for queries and updates</param>
		public WTEntity(WTDataProvider _wtdp, long activeNr) : base(_wtdp)
		{
			Nr = activeNr;
		}
		#endregion Constructors

		/// <summary>
		/// Sets the key first so that the fill that follows reads the record with this Nr.
		/// </summary>
		public virtual void FillData(long nr, bool beQuiet)
		{
			Nr = nr;
			FillData(beQuiet);
		}

		[Obsolete("Moved to WTDataBoundMetaDescriptor")]
        public override string GetSelectQuery()
        {
            return String.Format("SELECT {0} FROM {1} WHERE (({2}=@{2})) ORDER BY {2};",
                        DBMeta.GetFieldsAsString("", false, false), GetTableName(), GetKeyName());
        }

        public override string GetSelectAllQuery()
        {
            return String.Format("SELECT {2}, {0} FROM {1} ORDER BY {2};",
                        DBMeta.GetFieldsAsString("", false, false), GetTableName(), GetKeyName());
        }

        /// <summary>
        /// The key value goes straight into the SQL text, so this holds only for an integer key;
        /// the count is above zero exactly when the row exists.
        /// </summary>
        public virtual bool RecordExists(int nr)
        {
            string qry = String.Format(
            "SELECT COUNT({1}) AS cnt FROM {0} WHERE (({1}={2}));", GetTableName(), GetKeyName(), nr);
            using (WTDataSet _wts = WTDP.OpenDataset(qry))
            {
                return _wts.GetFieldValueAsLong("cnt") > 0;
            }
        }

        /// <summary>
        /// TOP 1 without ORDER BY takes whichever row the server returns first, which need not be
        /// the lowest key.
        /// </summary>
        public int GetFirstNr() =>
            GetFirstNr(this.WTDP, TableName, KeyName);

        public static int GetFirstNr(WTDataProvider wtdp, string tableName, string keyName = "Nr") =>
            GetSomeNr(wtdp, "TOP 1 {0}", tableName, keyName);

        public int GetMinNr() =>
            GetMinNr(WTDP, TableName, KeyName);

        public static int GetMinNr(WTDataProvider wtdp, string tableName, string keyName = "Nr") =>
            GetSomeNr(wtdp, "MIN({0})", tableName, keyName);

        public int GetMaxNr() =>
            GetMaxNr(this.WTDP, TableName, KeyName);

        public static int GetMaxNr(WTDataProvider wtdp, string tableName, string keyName = "Nr") =>
            GetSomeNr(wtdp, "MAX({0})", tableName, keyName);

        /// <summary>
        /// selectString is a format template with {0} for the key column, e.g. "MAX({0})" with key
        /// "Nr" gives "SELECT MAX(Nr) FROM Materials;". A null scalar raises
        /// WTRecordNotFoundException, and a non-null value is narrowed to int.
        /// </summary>
        public static int GetSomeNr(WTDataProvider wtdp, string selectString, string tableName, string keyName = "Nr")
        {
            selectString = string.Format(selectString, keyName);
            string qry = $"SELECT {selectString} FROM {tableName};";
            object obj = wtdp.ExecuteScalar(qry);
            if (obj == null || obj is DBNull)
                throw new WTRecordNotFoundException($"No records is found in {tableName} table.");
            else
                return Convert.ToInt32(obj);
        }

        //1. Insert current entity
        //2. Get last key inserted
        //3. Return with the key inserted

        #region Database operations
        /// <summary>
        /// Specifies insert operation for WTEntity
        /// Steps of inserting in Data Base
        /// 1. Insert
        /// 2. Get last inserted ID
        /// 3. Return with received ID
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public override long DBInsert(out int affected)
		{
            int _lastID = 0;
            // 0. Assign values
            AssignValuesToInsertParameters();
            // 1. Insert
            DbConnection conn = WTDP.GetConnection(true);
            // The insert and the read of the identity it generated run on the same connection and
            // transaction, so the key read back belongs to this insert.
            DbTransaction trans = conn.BeginTransaction();
            try
            {
                affected = WTDP.ExecuteNonQuery(InsertCommand, conn, trans);
                // 2. Get last inserted ID
                _lastID = GetLastKey("SELECT @@IDENTITY;", true, conn, trans, true);
            }
            catch
            {
                trans.Dispose();
                WTDP.ReleaseConnection(conn);
                throw;
            }
            WTDP.ReleaseConnection(conn);
            // Keeps the key the database assigned, so later updates and deletes address the new
            // row.
            Nr = _lastID;
			//3. Return with received ID
			return _lastID;
        }

        protected override void AssignValuesToDeleteParameters()
        {
            // The delete command is matched only on the key column, so Nr must already hold the
            // record's key.
            DeleteCommand.Parameters[WTDataBoundMetaDescriptor.FieldNameToParamName(GetKeyName())].Value = Nr;
        }
        #endregion Database operations
        public override string ToString()
        {
            return String.Format("{0}: Nr={1}", GetType().Name, Nr);
        }
        /// <summary>
        /// An id that is null or 0 clears the reference. A cached entity with the same Nr is
        /// reused, and any other id creates and fills a new T, so repeated calls with the same id
        /// hit the database once.
        /// </summary>
        public static T GetForeignRelation<T>(WTDataProvider wtdp, int? id, ref T entity) where T : WTEntity, new()
        {
            if (id.GetValueOrDefault() == 0)
                entity = default(T);
            else if (entity == null || id != entity.Nr)
            {
                entity = new T();
                entity.WTDP = wtdp;
                entity.Nr = id.Value;
                entity.FillData(false);
            }
            return entity;
        }
    }
}
