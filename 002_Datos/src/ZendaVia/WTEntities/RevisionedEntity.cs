/*
 * Reads the revision history of entities that keep one. The latest revision's state comes from a
 * revisions table that each subclass names, state IDs are turned into names through a cache filled
 * once from RCStates, and the highest revision number comes from a grouped query. Subclasses
 * supply the table, the key field, the display name and the revision objects through the abstract
 * members, and every query here combines those answers with Nr.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{

    /// <summary>
    ///     Class to be inherited from if a class has revisions.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class RevisionedEntity : WTEntity
    {
        // Private Fields
        // 

        private static Dictionary<int, string> RCStateNamesFromRCStatesTable;



        // Constructors
        //
        public RevisionedEntity()
            : base()
        {
        }

        public RevisionedEntity(WTDataProvider _wtdp, long _activeNr)
            : base(_wtdp, _activeNr)
        {
        }



        // Overrides for existing base class Members
        //
        public override string DisplayedName
        {
            get { return GetRevisionEntityName(); }
        }



        // Revisions
        //
        public virtual RevisionStates GetLastRevisionState()
        {
            // The placeholders take the revisions table, the key field and Nr. Sorting by Revision
            // descending and taking the top row gives the target state of the newest revision.
            string sql = "SELECT TOP 1 ChangeToState AS State FROM {0} " +
                         "WHERE {1}={2} " +
                         "ORDER BY Revision DESC;";
            using (WTDataSet dataSet = this.WTDP.OpenDataset(sql, GetRevisionsTableName(), GetRevisionEntityFieldName(), Nr))
            {
                // An entity that has no revision rows is reported as being in Edit.
                if (dataSet.IsEmpty())
                    return RevisionStates.Edit;

                return (RevisionStates)dataSet.GetFieldValueAsInt("State");
            }
        }

        public string GetRevisionStateName(RevisionStates RevisionState)
        {
            // The cache is loaded only on the first call, and later calls just read it. Each ID
            // goes through Int16, so an ID outside that range throws. A repeated ID makes Add
            // throw.
            if( RCStateNamesFromRCStatesTable==null)
            {
                RCStateNamesFromRCStatesTable = new Dictionary<int, string>();
                using (WTDataSet dataSet = this.WTDP.OpenDataset("SELECT ID, Name FROM RCStates ORDER BY RCStates.ID"))
                    foreach( System.Data.DataRow r in dataSet.GetRows() )
                        RCStateNamesFromRCStatesTable.Add(System.Convert.ToInt16(r["ID"]), r["Name"].ToString());
            }

            string stateName;
            // A state that RCStates does not list gives an empty string instead of an exception.
            if (RCStateNamesFromRCStatesTable.TryGetValue((int)RevisionState, out stateName))
                return stateName;
            else
                return string.Empty;
        }

        public string GetLastRevisionStateName()
        {
            return GetRevisionStateName(GetLastRevisionState());
        }

        /// <summary>
        /// Each read of this property or of RCState runs a fresh database query.
        /// </summary>
        public string RCStateName
        {
            get { return GetLastRevisionStateName(); }
        }

        public RevisionStates RCState
        {
            get { return GetLastRevisionState(); }
        }

        public virtual string GetMaxRevisionQuery()
        {
            // With Nr 12 the query keeps only rows whose key field equals 12. Grouping then gives
            // one row when revisions exist and no row when there are none.
            return string.Format("SELECT {0}, Max(Revision) AS MaxRevision FROM {1} WHERE {0}={2} GROUP BY {0};",
                                                            GetRevisionEntityFieldName(), GetRevisionsTableName(), Nr);
        }

        public virtual int GetMaxRevision()
        {
            using (WTDataSet dataSet = this.WTDP.OpenDataset(GetMaxRevisionQuery()))
            {
                // No row means there are no revisions, and 1 is returned in that case.
                if (dataSet.IsEmpty())
                    return 1;

                return dataSet.GetFieldValueAsInt("MaxRevision");
            }
        }



        // Abstract method Members
        //
        public abstract string GetRevisionEntityName();
        public abstract string GetRevisionEntityDescription();
        public abstract RevisionBase GetRevisionInstance(WTDataProvider wtdp, int nr);
        public abstract string GetRevisionsTableName();
        public abstract string GetRevisionEntityFieldName();
        public abstract bool HasCascaded();
        public abstract OleDbCommand GetCascadedCommand();
    }
}
