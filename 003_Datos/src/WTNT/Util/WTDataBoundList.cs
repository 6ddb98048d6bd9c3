using System;
using System.Collections.Generic;
using System.Data;
using System.Timers;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Datos.WTNT.Util
{
	/// <summary>
	/// By convention, the first field of the query  should be the primary key, and the second the data that we see in the list
	/// This implies that the returned values/objects may be of type: (type-of-key, string-representation-of-the-value)
	/// </summary>
	[ComVisibleAttribute(false)]
	public class WTDataBoundList<T> : List<T>, IWTDataBoundList, IWTDataBoundCompatible where T:WTDataBound, new()
	{

		protected WTDataProvider WTDP;

		public WTDataBoundList(WTDataProvider wtdp)
		{
			WTDP=wtdp;
		}
		
		protected virtual string GetItemKeyName()
		{
			T item=new T();
			return item.GetKeyName();
		}

		public virtual T GetItemInstance()
		{
			T item=new T();
			item.WTDP=this.WTDP;
			return item;
		}

		/// <summary>
		/// Key first, then the other selectable fields, ordered by key, as the class convention
		/// requires.
		/// </summary>
		protected virtual string GetQuery()
		{
			T item=GetItemInstance();
			return string.Format(@"SELECT {0}, {1} FROM {2} ORDER BY {0};", 
				item.KeyName, 
				item.DBMeta.GetFieldsAsString(skipKeyField: true), 
				item.TableName);
		}

		protected virtual void LoadDataRow(DataRow dr, WTDataBound entity)
		{
			entity.FillDataFromWTDataSet(dr);
		}
		
		public virtual void Load()
		{
			Load(this.LoadDataRow);
		}

		/// <summary>
		/// The list is cleared first, so a failing query leaves it empty; each row gets a new item
		/// sharing this list's provider.
		/// </summary>
		protected void Load(LoadDataRow_Delegate loadDataRow)
		{
			this.Clear();
			using (WTDataSet wtds=WTDP.OpenDataset(GetQuery())) {
				foreach (DataRow dr in wtds.DefaultTable.Rows) {
					T entity=GetItemInstance();
					loadDataRow(dr, entity);
					this.Add(entity);
				}
			}
		}

		/// <summary>
		/// The item is added before the insert, so it stays in the list if the insert throws.
		/// </summary>
		public virtual void DBAdd(T foreignObject)
		{
			base.Add(foreignObject);
			foreignObject.DBInsert();
		}

		/// <summary>
		/// Deletes first, so the item stays in the list if the delete throws.
		/// </summary>
		public virtual void DBRemove(T foreignObject)
		{
			foreignObject.DBDelete();
			base.Remove(foreignObject);
		}

		/// <summary>
		/// Each record is deleted before its item leaves the list, so if DBDelete throws, the
		/// remaining items stay in the list.
		/// </summary>
		public virtual void DBRemoveAll()
		{
			for (int i = Count - 1; i >= 0; i--) {
				this[i].DBDelete();
				base.RemoveAt(i);
			}
		}

		#region IWTDataBoundList implementation
		
		/// <summary>
		/// The cast throws InvalidCastException when the object is not a T.
		/// </summary>
		void IWTDataBoundList.DBAdd(WTDataBound foreignObject)
		{
			this.DBAdd((T) foreignObject);
		}

		void IWTDataBoundList.DBRemove(WTDataBound foreignObject)
		{
			this.DBRemove((T) foreignObject);
		}

		#endregion

		#region IWTDataBoundCompatible implementation

		public WTDataBound GetWTDataBoundInstance()
		{
			return GetItemInstance();
		}

		#endregion

		/// <summary>
		/// Orders by ToString with culture-sensitive comparison.
		/// </summary>
		public virtual void DefaultSort()
		{
			this.Sort((e1, e2) => e1.ToString().CompareTo(e2.ToString()));
		}
		
	}
}
