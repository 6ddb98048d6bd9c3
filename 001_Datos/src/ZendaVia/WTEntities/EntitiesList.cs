using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    public class EntitiesList<T> : WTDataBoundList<T> where T:WTEntity, new()
    {
        public EntitiesList(WTDataProvider wtdp) : base(wtdp) { }

        /// <summary>
        /// The key is read by the entity's own KeyName before the base mapping runs, because Nr is
        /// declared not selectable and the base mapping would not set it.
        /// </summary>
        protected override void LoadDataRow(DataRow dr, WTDataBound entity)
        {
            ((WTEntity)entity).Nr = WTDataProvider.GetFieldValueAsInt(dr, entity.KeyName);
            base.LoadDataRow(dr, entity);
        }

        /// <summary>
        /// Linear search by Nr; returns null when no item matches.
        /// </summary>
        public virtual T GetItemById(int id)
        {
            foreach (T t in this)
            {
                if (t.Nr == id) return t;
            }
            return null;
        }
        /// <summary>
        /// In addition to the base procedure inserts in DB 
        /// </summary>
        /// <param name="foreignObject"></param>
        /// <returns></returns>
        public virtual long DBAdd(T foreignObject, out int affected)
        {
            Add(foreignObject);
            return foreignObject.DBInsert(out affected);
        }
    }

    public abstract class ForeignEntitiesList<T> : EntitiesList<T>, IValueDependent where T : WTEntity, new()
    {
        public int ParentId { get; set; } = 0;        

        private bool parentLoaded = false;

        public ForeignEntitiesList(WTDataProvider wtdp, int parentId) : base(wtdp) => ParentId = parentId;

        public virtual void Load(int pId)
        {
            ParentId = pId;
            Load();
            parentLoaded = true;
        }

        /// <summary>
        /// Reloads only when the parent differs, or when no load by parent id has happened yet.
        /// </summary>
        public virtual void LoadIfParentChanged(int pId)
        {
            if (ParentId != pId || !parentLoaded)
                Load(pId);
        }
    }

    /// <summary>
    /// Abstract class which can be Loaded with two parameters
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class Foreign2XEntitiesList<T> : ForeignEntitiesList<T> where T : WTEntity, new()
    {
        protected int ParentId2 = 0;

        public Foreign2XEntitiesList(WTDataProvider wtdp, int parentId, int parentId2) : base(wtdp, parentId) => ParentId2 = parentId2;

        /// <summary>
        /// The extra key is stored before base.Load so the query built by Load sees both values.
        /// </summary>
        public virtual void Load(int pId1, int pId2)
        {
            ParentId2 = pId2;
            base.Load(pId1);
        }
    }

    /// <summary>
    /// Abstract class which can be Loaded with three  parameters
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class Foreign3XEntitiesList<T> : Foreign2XEntitiesList<T> where T : WTEntity, new()
    {
        protected int ParentId3 = 0;

        public Foreign3XEntitiesList
            (WTDataProvider wtdp, int parentId, int parentId2, int parentId3) 
            : base(wtdp, parentId, parentId2) => ParentId3 = parentId3;

        /// <summary>
        /// Sets the third key, then passes the other two down the same chain.
        /// </summary>
        public virtual void Load(int pId1, int pId2, int pId3)
        {
            ParentId3 = pId3;
            base.Load(pId1, pId2);
        }
    }
}
