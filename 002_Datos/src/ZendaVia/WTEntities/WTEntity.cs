using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;


namespace Datos.ZendaVia.WTEntities
{
	[DBTable(KeyName="ID"), ComVisible(false)]
	public abstract class WTEntity : WTDataBound
	{
		//
		// DBFields
		//
		private long _Nr;
		[DBFieldLong("Nr", Selectable=false, Copyable=false)]
		public virtual long Nr
		{
			get
			{
				return _Nr;
			}
			set
			{
				_Nr = value;
			}
		}

		/// <summary>
		/// Convert.ToInt32 throws OverflowException when Nr lies outside the int range.
		/// </summary>
		public int NrAsInt
		{
			get
			{
				return Convert.ToInt32(Nr);
			}
			set
			{
				Nr = value;
			}
		}
		//
		// Constructors
		//

		public WTEntity()
		{
		}
		public WTEntity(WTDataProvider _wtdp) : base(_wtdp)
		{
		}
		public WTEntity(WTDataProvider _wtdp, long activeNr) : base(_wtdp)
		{
			this.Nr = activeNr;
		}

		//
		// Retrievers
		//
		public virtual void FillData(long nr, bool beQuiet)
		{
			// Nr is set before the overload runs, so that call sees the new key.
			this.Nr = nr;
			FillData(beQuiet);
		}
		[Obsolete("Moved to WTDataBoundMetaDescriptor")]
		public override string GetSelectQuery()
		{
			return string.Format("SELECT {0} FROM {1} WHERE (({2}=@{2})) ORDER BY {2};", this.GetFieldsAsString(), this.GetTableName(), this.GetKeyName());
		}

		public override string GetSelectAllQuery()
		{
			return string.Format("SELECT {2}, {0} FROM {1} ORDER BY {2};", this.GetFieldsAsString(), this.GetTableName(), this.GetKeyName());
		}
		public virtual bool RecordExists(int nr)
		{
			string q = string.Format("SELECT COUNT({1}) AS cnt FROM {0} WHERE (({1}={2}));", this.GetTableName(), this.GetKeyName(), nr);
			using (var ds = this.WTDP.OpenDataset(q)) {
				return (ds.GetFieldValueAsLong("cnt") > 0);
			}
		}
		public int GetFirstNr()
		{
			// Throws WTRecordNotFoundException on an empty table rather than returning a default.
			using (var ds = this.WTDP.OpenDataset(string.Format("SELECT TOP 1 Nr FROM {0};", TableName)))
			{
				if (!ds.IsEmpty())
				{
					return ds.GetFieldValueAsInt("Nr");
				}
				else
				{
					throw new WTRecordNotFoundException(string.Format("No records is found in {0} table.", TableName));
				}
			}
		}
		public int GetMaxNr()
		{
			using (var ds = this.WTDP.OpenDataset(string.Format("SELECT MAX(Nr) AS MaxNr FROM {0};", TableName)))
			{
				if (!ds.IsEmpty())
				{
					return ds.GetFieldValueAsInt("MaxNr");
				}
				else
				{
					throw new WTRecordNotFoundException(string.Format("No records is found in {0} table.", TableName));
				}
			}
		}

		//
		// Modifiers
		//
		public override long DBInsert(out int affected)
		{
			long newKey = default(long);
			AssignValuesToInsertParameters();
			// The insert and the max-key read share one transaction, so the new row is visible to
			// the read before commit.
			OleDbTransaction myTransaction = WTDP.WTConnection.BeginTransaction();
			OleDbCommand trCommand = this.InsertCommand.Clone();
			trCommand.Transaction = myTransaction;
			try {
				affected = WTDP.ExecuteNonQuery(trCommand);
				// Reuses the cloned command, so it keeps the transaction. The new key is taken to
				// be the largest key in the table.
				trCommand.CommandText = "SELECT Max(" + this.GetKeyName() + ") AS MaxKey FROM " + this.GetTableName() + ";";
				newKey = GetLastKey(trCommand);
				myTransaction.Commit();
			} catch (Exception e) {
				// Any failure rolls back both steps and is rethrown as WTEntityException with the
				// command text.
				myTransaction.Rollback();
				string exMsg = string.Format("DBInsert transaction failed for {0},\n\t{1}", this, Diag.OleDbCommand2String(trCommand));
				throw new WTEntityException(exMsg, e);
			}
			// assign the Nr after commit
			this.Nr = newKey;
			return newKey;
		}
		//
		// Utilities
		//
		protected override void AssignValuesToDeleteParameters()
		{
			DeleteCommand.Parameters[GetKeyName()].Value = Nr;
		}
		public override string ToString()
		{
			return string.Format("{0}: Nr={1}", GetType().Name, Nr);
		}
		/// <summary>
		/// A null or 0 id clears the reference. A cached entity with the same Nr is reused without
		/// a query, for example id 5 with entity.Nr 5. Otherwise a new entity is created and
		/// loaded.
		/// </summary>
		public static T GetForeignRelation<T>(WTDataProvider wtdp, int? id, ref T entity) where T : WTEntity, new()
		{
			if (id.GetValueOrDefault() == 0) {
				entity = null;
			} else if (entity == null || id != entity.Nr) {
				entity = new T() { WTDP = wtdp, Nr = id.Value };
				entity.FillData(false);
			}
			return entity;
		}
	}

	/// <summary>
	/// List bound to two parent ids. The second is kept in ParentId2.
	/// </summary>
	[ComVisible(false)]
	public abstract class Foreign2XEntitiesList<T> : ForeignEntitiesList<T> where T : WTEntity, new()
	{
		protected int ParentId2;
		public Foreign2XEntitiesList(WTDataProvider wtdp, int parentId, int parentId2) : base(wtdp, parentId)
		{
			this.ParentId2 = parentId2;
		}
		public virtual void Load(int pId1, int pId2)
		{
			// Must precede base.Load so the load sees the second parent id.
			ParentId2 = pId2;
			base.Load(pId1);
		}
	}
}
