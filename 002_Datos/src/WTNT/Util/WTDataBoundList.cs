using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using DNCLib;
using Microsoft.VisualBasic;
using System.Runtime.InteropServices;
using Datos.WTNT.Util.Collections;

namespace Datos.WTNT.Util
{
	using DataTable = System.Data.DataTable;
	/// <summary>
	/// A container to hold objects itself that derived from WTDataBound and WTDataProvider.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <remarks>
	/// <para>
	/// Supported/uncommented features in this class can save objects of derived type of T to (through) database
	/// and load back from database, you name it RAD.
	/// </para>
	/// <para>
	/// This class offers recomended abilities to operate on contained entities.
	/// The CRUD operations expressed in this class actually has a syntactic sugar.
	/// You add a *BOUND* type object(an object that derives from WTDataBound and associates with a database).
	/// The added object now has been bound to the (external) database by default, and the actual insertion operation occurs, users are transparent of the internal stuff.
	/// Similarly, when you remove the object you added from this *BOUND* list, the corresponding record in (external) database has been removed automatically.
	/// For most of the common operations, you do not need to use Remove/Add methods provided by System.Collections.Generic.List.
	/// </para>
	/// <para>
	/// Performance concern: IList is not directly bounded to the tuples in the database table. Loading back as collections,
	/// sometimes would be a relatively costly affair.
	/// </para>
	/// <para>
	/// Declaring a list object(that is, using current type) at Form level/global/module wide, is not recommended.
	/// Please do not rely on form.Unloaded/Disposed_Event event. Namely, it may be not an uncorrect design to keep lists that derived from WTDataProvider in mem. However, tons of lists -explicitly managed by developer- might flood the mem. An error 'out of memory' usually wouldn't near.
	/// </para>
	/// </remarks>
	/// <example>Read list from database table directly
	/// <code>
	/// // Fields' mapping are predefined in this object. To note that we bridge the database 
	/// // table with object itself, not the object list
	/// Cell myType = new Cell();
	/// myType.Load(); 
	/// </code>
	/// </example>
	/// <example>Read records from other query object(foreign table)
	/// <code>
	/// WTDataBoundList&lt;Cell&gt; myCells = new WTDataBoundList&lt;Cell&gt;();
	/// WTDataSet ds = NT.WTDP.OpenDataset(strQuery);
	/// // Might not be quite elegant
	/// foreach (DataRow dr in ds.GetDefaultTable().Rows)
	/// {
	/// Cell Cell1 = new Cell();
	/// Cell1.FillDataFromWTDataSet(dr);
	/// myCells.Add(Cell1);
	/// }
	/// </code> 
	/// Using generic LoadDataRow event declaration.
	/// <code>
	/// myFoo.Load(LoadDataRow);
	/// 
	/// // 'Bar' is the sub in which we operate.
	/// private void LoadDataRow(DataRow dr, WTDataBound instance)
	/// {
	/// // Defines logic that runs in a delegate.
	/// ((Bar)myType).FillDataFromWTDataSet(dr);
	/// }
	/// </code>
	/// </example>
	/// <example>Direct updating/inserting to the database
	/// <code>
	/// // Atomically insert an object to the table.
	/// Device device = new Device(WTDataProvider.GetInstance());
	/// device.DBInsert();
	/// 
	/// // Update $ALL$ fields to the database.
	/// device.DBUpdate();
	/// 
	/// // Delete an object from table
	/// device.DBDelete();
	/// </code>
	/// </example>
	/// <example>
	/// As the element declared of this generic type is kind of LOW LEVEL objects, much attention has paid on 
	/// TYPE-Safe(despite of syntax sugar, sometimes LATE BINDING can be really a nightmare). 
	/// For instance, you can currently not do the
	/// following(provided all objects in this list are derived from WTDataBound):
	/// <code>
	/// WTDataBoundList&lt;Device&gt; myFoo = new WTDataBoundList&lt;Device&gt;();
	/// myFoo.Load();
	/// // This is a upper-casting, but currently this system does not seem to support
	/// WTDataBoundList&lt;WTDataBound&gt; myBar = myFoo;
	/// </code>
	/// </example>
	[ComVisible(false)]
	public class WTDataBoundList<T> : List<T>, IWTDataBoundList, IWTDataBoundCompatible
		where T : WTDataBound, new()
	{
		// For the convenience of use, DO NOT BE overridden by a new object, otherwise each subclass
		// should override this property.
		protected WTDataProvider WTDP;
		public WTDataBoundList(WTDataProvider wtdp)
		{
			WTDP = wtdp;
		}
		/// <summary>
		/// Use *KEY_FIELD* to identify objects
		/// </summary>
		/// <remarks>InternalStuff</remarks>
		protected virtual string GetItemKeyName()
		{
			// T is a reference type.
			T item = new T();
			{
                // This instance has no provider and is used only to read the key name.
                return item.GetKeyName();
			}
		}

		/// <summary>
		/// Fake Generics
		/// </summary>
		public virtual T GetItemInstance()
		{
			T item = new T();
			item.WTDP = WTDP;
			return item;
		}

		protected virtual string GetQuery()
		{
			T item = GetItemInstance();
			// For key K, fields a, b and table T the text is: SELECT K, a, b FROM T ORDER BY K; so
			// rows arrive in key order.
			return string.Format("SELECT {0}, {1} FROM {2} ORDER BY {0};", item.KeyName, item.GetFieldsAsString(), item.TableName);
		}

		protected virtual void LoadDataRow(DataRow dr, WTDataBound entity)
		{
			entity.FillDataFromWTDataSet(dr);
		}

		/// <summary>
		/// Read all data tuples from it's linked database table.
		/// </summary>
		public virtual void Load()
		{
			// Each row is filled through LoadDataRow, which subclasses can override.
			Load(LoadDataRow);
		}

		/// <summary>
		/// Tricky, callback
		/// </summary>
		/// <param name="loadDataRow"></param>
		protected void Load(LoadDataRow_Delegate loadDataRow)
		{
			// Cleared first so that Load replaces the contents instead of appending. The dataset
			// is disposed once all rows are read.
			this.Clear();
			WTDataSet ds = WTDP.OpenDataset(GetQuery());
			using(ds)
			{
				foreach (DataRow dr in ds.GetDefaultTable().Rows)
				{
					// Each row gets a fresh item carrying this list's provider before the callback
					// fills it.
					T item = this.GetItemInstance();
					loadDataRow(dr, item);
					Add(item);
				}
			}
		}

		public virtual void DBAdd(T foreignObject)
		{
			// The item is added before DBInsert runs, so if DBInsert throws, it stays in the list.
			base.Add(foreignObject);
			foreignObject.DBInsert();
		}
		public virtual void DBRemove(T foreignObject)
		{
			// The record is deleted first, so if DBDelete throws, the item stays in the list.
			foreignObject.DBDelete();
			base.Remove(foreignObject);
		}
		public virtual void DBRemoveAll()
		{
			// Each record is deleted before its item leaves the list, so if DBDelete throws, the
			// remaining items stay in the list.
			for (int i = Count - 1; i >= 0; i--)
			{
				this[i].DBDelete();
				RemoveAt(i);
			}
		}

		void IWTDataBoundList.DBAdd(WTDataBound foreignObject)
		{
            // Throws InvalidCastException when the object is not a T.
            DBAdd((T) (foreignObject));
		}

        void IWTDataBoundList.DBRemove(WTDataBound foreignObject)
		{
			DBRemove((T)(foreignObject));
		}
        
		public WTDataBound GetWTDataBoundInstance()
		{
			return GetItemInstance();
		}

		public virtual void DefaultSort()
		{
			// Uses a culture-sensitive comparison of the ToString() text, and a null item throws.
			this.Sort(delegate(T e1, T e2) { return e1.ToString().CompareTo(e2.ToString()); }); 
		}
	}
}
