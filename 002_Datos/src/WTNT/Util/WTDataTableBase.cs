using System;
using System.Linq;
using System.Data;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
	/// <summary>
	/// Abstracted base type of WTDataTable{T} type.
	/// </summary>
	/// <remarks>
	/// This class provides a way for the code that does not have information(or interest) on the entity type to 
	/// get the table even if the entity type is generic.
	/// <code>
	/// System.Data.DataTable dt = dDevice.GetWTDataBoundInstance(dr);
	/// </code>
	/// </remarks>
	[ComVisible(false)]
	public abstract class WTDataTableBase : DataTable
	{
		/// <summary>
		/// Lets code that does not know T get a typed entity from one of the table's rows.
		/// </summary>
		public abstract WTDataBound GetWTDataBoundInstance(DataRow dr);
		public abstract void Load();
	}

	/// <summary>
	/// WTDataTable moves users away from verbose and manual management of DataTable.
	/// </summary>
	/// <remarks>
	/// As a downcasting feature, WTDataTable can be cast to a typed interface(WTDataTableBase) that has a method
	/// of 'GetWTDataBoundInstance()'.
	/// </remarks>
	[ComVisible(false)]
    public class WTDataTable<T> : WTDataTableBase, IWTDataBoundList, IWTDataBoundCompatible
		 where T : WTDataBound, new()
	{
		// For the convenience of use, DO NOT BE overridden by a new object, otherwise each subclass
		// should override this property.
		protected WTDataProvider WTDP;

		public WTDataTable(WTDataProvider wtdp)
		{
			WTDP = wtdp;
		}
		public int Count
		{
			get
			{
				if (this.Rows != null)
				{
					return Rows.Count;
				}
				else
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// WTDataTable object is a private data cache, as demand, when entity level operation occurs, we should provide
		/// db CRUD  service against foreignObject.
		/// </summary>
		/// <param name="foreignObject"></param>
		/// <remarks>
		/// ERROR: DBAdd is unsupported. This is just a 'naive' cache object, that doesn't know existing bridge
		/// In a stateless/loosely coupled environment, object cache is optional. In a stateful environment,
		/// we need to design a more sophisticated cache mechanism.
		/// </remarks>
		public virtual void DBAdd(WTDataBound foreignObject)
		{
			// Always throws, so callers reaching a table through IWTDataBoundList cannot add or
			// remove records.
			throw new NotSupportedException();
		}

		public virtual void DBRemove(WTDataBound foreignObject)
		{
			throw new NotSupportedException();
		}

		public override void Load()
		{
			WTDataProvider wtdp = this.WTDP;
			
			// This instance is only used to get the SELECT text, and the rows are loaded into this
			// table.
			T myType = GetTypedItemInstance();
			string Query = myType.GetSelectAllQuery();
			
			// Load all data from current device group
			wtdp.OpenDataset(Query, this);
		}

		public virtual WTDataBound GetWTDataBoundInstance()
		{
			return GetTypedItemInstance();
		}

		public override WTDataBound GetWTDataBoundInstance(DataRow dr)
		{
			return GetTypedItemInstance(dr);
		}

		/// <summary>
		/// Fake generics implementation. Users can't instantiate generic type T directly.
		/// </summary>
		public virtual T GetTypedItemInstance()
		{
			T item = new T();
			// The item gets this table's provider before any filling happens.
			item.WTDP = WTDP;
			return item;
		}

		public virtual T GetTypedItemInstance(DataRow dr)
		{
			T item = GetTypedItemInstance();
			item.FillDataFromWTDataSet(dr);
			return item;
		}

		/// <summary>
		/// Does nothing for tables, whereas the list version sorts by ToString().
		/// </summary>
		public virtual void DefaultSort()
		{
		}
		void IWTDataBoundList.Clear()
		{
            // Routes to DataTable.Clear, which removes all rows and keeps the columns.
            Clear();
		}
	}
}
