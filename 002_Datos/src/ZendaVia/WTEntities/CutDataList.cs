using System;
using System.Data.OleDb;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
	[System.Runtime.InteropServices.ComVisible(false)]public class CutDataList :ForeignEntitiesList <CutData>
	{
		public CutDataList(WTDataProvider wtdp, long toolPartId) : base(wtdp, Convert.ToInt32(toolPartId)) 
		{
		}

        /// <summary>
        /// Adds to the in-memory list before inserting, so a failed insert leaves the item listed
        /// but not stored.
        /// </summary>
        public override void DBAdd(CutData cutData)
        {
            Add(cutData);
            cutData.DBInsert();
        }

        /// <summary>
        /// Deletes from the database first; if that throws, the item stays in the list.
        /// </summary>
        public override void DBRemove(CutData cutData)
        {
            cutData.DBDelete();
            Remove(cutData);
        }

        /// <summary>
        /// Clears memory, then deletes every CutData row whose parent column equals the parent id,
        /// including rows never loaded.
        /// </summary>
        public override void DBRemoveAll()
        {
            Clear();
            WTDP.ExecuteNonQuery("DELETE * FROM CutData WHERE " + GetParentKeyName() + "=?;", new string[] { GetParentKeyName() }, new Object[] { ParentId });
        }

        /// <summary>
        /// The CutData column that holds ParentId: the tool and part lists name theirs.
        /// </summary>
        protected virtual string GetParentKeyName() { return GetItemKeyName(); }
    }

    #region CutDataList10
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CutDataList10 : ForeignEntitiesList<CutData10>
    {
        public CutDataList10(WTDataProvider wtdp, long toolPartId)
            : base(wtdp, Convert.ToInt32(toolPartId))
        {
        }

        /// <summary>
        /// Adds before inserting, so a failed insert leaves the item listed but not stored.
        /// </summary>
        public override void DBAdd(CutData10 cutData)
        {
            Add(cutData);
            cutData.DBInsert();
        }

        /// <summary>
        /// Deletes from the database first; on failure the list is unchanged.
        /// </summary>
        public override void DBRemove(CutData10 cutData)
        {
            cutData.DBDelete();
            Remove(cutData);
        }

        /// <summary>
        /// Clears memory, then deletes all rows whose parent column holds the parent id.
        /// </summary>
        public override void DBRemoveAll()
        {
            Clear();
            WTDP.ExecuteNonQuery("DELETE * FROM CutData WHERE " + GetParentKeyName() + "=?;", new string[] { GetParentKeyName() }, new Object[] { ParentId });
        }

        /// <summary>
        /// The CutData column that holds ParentId: the tool and part lists name theirs.
        /// </summary>
        protected virtual string GetParentKeyName() { return GetItemKeyName(); }
    }
    #endregion
}
