/*
 * Supports entities whose key the database does not generate. The descriptor's INSERT field list
 * puts the non-key fields first and appends the key field. WTDataBoundWithNumNoAutoKey assigns a
 * numeric key: DBInsert() sets it and tries the base insert, and on a WTDataBoundException it
 * retries through DBInsert(out affected), which reads the last key and inserts on one connection
 * inside a transaction.
 */
using System;
using System.Data.Common;
using System.Windows.Forms;
using Datos.WTNT.Controls;

namespace Datos.WTNT.Util
{
	public class WTDataBoundWithNoAutoKeyMetaDescriptor :  WTDataBoundMetaDescriptor 
	{
		public WTDataBoundWithNoAutoKeyMetaDescriptor(WTDataProvider wtdp) : base(wtdp)	{ }

		internal protected override string GetInsertFieldsAsString() 
		{
			return GetFieldsAsString(skipKeyField: true)+
				", "+
				GetFieldsAsString(KeyName); 
		}
	}

	public class WTDataBoundWithNumNoAutoKey : WTDataBoundWithNoAutoKey {

		public WTDataBoundWithNumNoAutoKey() : base() { }

		public WTDataBoundWithNumNoAutoKey(WTDataProvider wtdp) : base(wtdp) { }

		public override long DBInsert() 
		{
			// The new key is the last key plus one, so a last key of 41 gives 42.
			SetFieldOrPropertyValueByName(GetKeyName(), GetLastKey(selectQuery: null, forceRefresh: false, useProvidedTransaction: null) + 1);
			return DBInsert(insertNewIfExists: true);
		}

		public virtual long DBInsert(bool insertNewIfExists) 
		{
			int newKey = 0;
			try {
				base.DBInsert();
				newKey = Convert.ToInt32(GetFieldOrPropertyValueByName(GetKeyName()));
			}
			catch (WTDataBoundException wdbe) {
				if (insertNewIfExists) {
					int affected;
					newKey = Convert.ToInt32(DBInsert(out affected));
					// A retry that inserts no row becomes a failure instead of returning a key.
					if (affected < 1) {
						throw new WTDataBoundException(string.Format("{0}: DBInsert failed, 0 records inserted", this));
					}
				}
				else {
					throw wdbe;
				}
			}
			return newKey;
		}

		public override long DBInsert(out int affected)
		{
			int newKey = 0;
			DbConnection cnn = WTDP.GetConnection(true);
			DbTransaction trn = cnn.BeginTransaction(); 
			try {
				newKey = GetLastKey(selectQuery: null, forceRefresh: false, useProvidedConnection: cnn, useProvidedTransaction: trn) + 1; // Use provided cnn in order to keep a unique lock
				SetKeyValue(newKey);
				AssignValuesToInsertParameters();
				affected = WTDP.ExecuteNonQuery(InsertCommand, cnn, trn, true);
			}
			catch {
				// On failure the transaction is disposed without being committed here, and the
				// connection is released before the exception is rethrown.
				trn.Dispose();
				WTDP.ReleaseConnection(cnn);
				throw;
			}
			WTDP.ReleaseConnection(cnn);
			return newKey;
		}
	}
}
