/*
 * Turns rows of the NCObjectVerbs table into entity objects and builds typed lists of entities,
 * each filled from the SQL text its GetQuery override returns. EntitiesList copies each row's key
 * into Nr before the base loader reads the other fields. It also offers lookup by id, and an add
 * that also inserts. ForeignEntitiesList keeps a parent id that its subclasses format into their
 * queries, and can skip reloading while that id stays the same. The concrete lists select all
 * verbs, the verbs reached through a user's role links for one object type, and the job steps of
 * one job master.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Datos.WTNT.Util;
using System.Windows.Forms;
using System.Data.OleDb;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("NCObjectVerbs", KeyName = "Nr")]
    [ComVisible(false)]
    public class NCObjectVerb : WTEntity
    {
        [DBFieldString(DefaultValue = null)] public string Name { get; set; }
        [DBFieldString(DefaultValue = null)] public string Descript { get; set; }


        public NCVerb Verb
        {
            // The key number is cast straight to NCVerb, so a row with Nr 3 gives (NCVerb)3. A key
            // with no matching enum member still casts, to an unnamed value.
            get { return (NCVerb)(int)Nr; }
        }

        public NCObjectVerb() { }
        public NCObjectVerb(WTDataProvider _wtdp, int VerbNr) : base(_wtdp) { Nr = VerbNr; }
    }


    [ComVisible(false)]
    public class EntitiesList<T> : WTDataBoundList<T> where T : WTEntity, new()
    {
        public EntitiesList(WTDataProvider wtdp) : base(wtdp) { }

        /// <summary>
        /// The key column named by KeyName is copied into Nr first, then the base class loads the
        /// remaining fields.
        /// </summary>
        protected override void LoadDataRow(DataRow dr, WTDataBound entity)
        {
            ((WTEntity)(object)entity).Nr = WTDataProvider.GetFieldValueAsInt(dr, entity.KeyName);
            base.LoadDataRow(dr, entity);
        }

        /// <summary>
        /// Linear scan that returns the first item whose Nr equals id, or null when none does.
        /// </summary>
        public virtual T GetItemById(int id)
        {
            foreach (T item in this)
                if (item.Nr == id)
                    return item;
            return null;
        }

        public virtual long DBAdd(T foreignObject, out int affected)
        {
            // The item joins the list before the insert runs, so it stays in the list whatever
            // DBInsert reports.
            this.Add(foreignObject);
            return foreignObject.DBInsert(out affected);
        }
    }

    [ComVisible(false)]
    public class NCObjectVerbsAll : EntitiesList<NCObjectVerb>
    {
        public NCObjectVerbsAll(WTDataProvider wtdp) : base(wtdp) { }

        protected override String GetQuery()
        {
            var emptyEntity = GetItemInstance();
            // {0} is the table, {1} the field list and {2} the key. The key column is appended
            // after the fields so that LoadDataRow can read it.
            return String.Format(
                "SELECT {1}, {0}.{2} FROM NCObjectVerbs ORDER BY NCObjectVerbs.Nr",
                emptyEntity.TableName, emptyEntity.DBMeta.GetFieldsAsString(), emptyEntity.KeyName);
        }
    }

    [ComVisible(false)]
    public abstract class ForeignEntitiesList<T> : EntitiesList<T>, IValueDependent where T : WTEntity, new()
    {
        public int ParentId { get; set; }

        /// <summary>
        /// Stays false until Load(int) has run, so the id given to the constructor never counts as
        /// loaded.
        /// </summary>
        private bool parentLoaded = false;

        public ForeignEntitiesList(WTDataProvider wtdp, int parentId) : base(wtdp) { ParentId = parentId; }

        public virtual void Load(int pId)
        {
            ParentId = pId;
            Load();
            // Set only after Load returns, so if Load throws, the next LoadIfParentChanged call
            // tries again.
            parentLoaded = true;
        }

        /// <summary>
        /// Reloads only when the parent id differs, or when no load by parent id has happened yet,
        /// so calling again with the same id keeps the current items.
        /// </summary>
        public virtual void LoadIfParentChanged(int pId)
        {
            if (ParentId != pId || !parentLoaded)
                Load(pId);
        }
    }

    [ComVisible(false)]
    public class NCObjectVerbsByUserIdAndObjectType : Foreign2XEntitiesList<NCObjectVerb>
    {
        /// <summary>
        /// Both ids are cast to int, so values outside the int range do not survive.
        /// </summary>
        public NCObjectVerbsByUserIdAndObjectType(WTDataProvider wtdp, Int64 UserId, Int64 ObjectTypeId)
            : base(wtdp, (int)UserId, (int)ObjectTypeId) { }

        protected override String GetQuery()
        {
            var emptyEntity = GetItemInstance();
            // {3} is the user id (ParentId) and {4} the object type (ParentId2). DISTINCT keeps a
            // verb that is reachable through several roles to a single row.
            return String.Format(
                "SELECT DISTINCT {1}, {0}.{2} " +
                "FROM (({0} INNER JOIN NCObjectTypeVerbs ON NCObjectVerbs.Nr = NCObjectTypeVerbs.NCObjectVerbNr) " +
                "INNER JOIN NCRoleObjectTypeVerbs ON NCRoleObjectTypeVerbs.NCObjectTypeVerbNr = NCObjectTypeVerbs.Nr) " +
                "INNER JOIN AppUserRoleLinks ON AppUserRoleLinks.UserRoleId = NCRoleObjectTypeVerbs.UserRoleId " +
                "WHERE NCObjectTypeNr = {4} AND AppUserRoleLinks.AppUserId = {3} " +
                "ORDER BY NCObjectVerbs.Nr",
                emptyEntity.TableName, emptyEntity.DBMeta.GetFieldsAsString(), emptyEntity.KeyName,
                ParentId, ParentId2);
        }
    }

    [ComVisible(false)]
    public class JobStepTypeMetaDescriptor : WTDataBoundMetaDescriptor
    {
        public JobStepTypeMetaDescriptor(WTDataProvider wtdp)
            : base(wtdp) { }

        public override String GetSelectQuery()
        {
            // The query uses the named parameters @JobMasterId and @JobStep, whose column names
            // GetSelectParamNames returns in that same order.
            return String.Format(
                "SELECT {0} FROM {1} WHERE ((JobMasterId=@JobMasterId) AND (JobStep=@JobStep)) ORDER BY {2};",
                GetFieldsAsString(), TableName, KeyName);
        }

        protected internal override string[] GetSelectParamNames()
        {
            return GetFieldsAsArray("JobMasterId, JobStep");
        }
    }

    [ComVisible(false)]
    public class SimplestJobStepsList : ForeignEntitiesList<SimplestJobStepType>
    {
        public SimplestJobStepsList(WTDataProvider wtdp, Int64 JobMasterId) : base(wtdp, (int)JobMasterId) { }

        protected override string GetQuery()
        {
            // Selects every column of JobStepType's table for ParentId. There is no ORDER BY, so
            // row order is not fixed.
            return String.Format(
                "SELECT * FROM {0} WHERE (JobMasterId={1});",
                new JobStepType().GetTableName(), ParentId);
        }

        public override void DBRemoveAll()
        {
            // delete Jobsteps
            base.Clear();
            // The in-memory list is cleared first. Then rows whose item key column equals ParentId
            // are deleted, with ParentId passed as the single positional parameter.
            WTDP.ExecuteNonQuery(
                "DELETE * FROM JobSteps WHERE " + GetItemKeyName() + "=?;",
                new string[] { GetItemKeyName() }, new Object[] { ParentId });
        }

        public SimplestJobStepType GetJobStepByJSId(int jobStepId)
        {
            // Matches on the JobStep number rather than Nr. Returns the first match, or null.
            foreach (SimplestJobStepType jobStep in this)
                if (jobStep.JobStep == jobStepId)
                    return jobStep;
            return null;
        }
    }
}
