using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using Datos.WTNT.Util;

#pragma warning disable 1591                 //disable warning: no document for publicly visible type X

namespace Datos.ZendaVia.WTEntities
{
    //Following classes all depend on the abstract base class WTEntity defined in WTEntity.cs: We need to deffer it to assembly compile.

    //--------------------------------------------------------------------------------------------------------
    /// <summary> Abstract base class for all revision controlled entities/DB models in LanriNor (e.g. ConfigItem). 
    /// Database classes for these entities inherit directlly from this class.
    /// </summary>
    /// <remarks> All data access is done to/from the underlying generic WTDataColumns. This will enable generic programming
    /// for similar client classes
    /// </remarks>
    public abstract class RevisionedEntity : WTEntity
    {
        public RevisionedEntity() : base() { }
        public RevisionedEntity(WTDataProvider _wtdp, long _activeNr) : base (_wtdp, _activeNr) { }

        /// <summary> The readable name of the entity type in the GUI (like in Spec.Pool gd screen save last filter dialogs). 
        /// A typical preset value is the name of the entity type.
        /// Typically user settable property (grid.captions.get/set, edt.displayedname.get/set).
        /// </summary>
        public override string DisplayedName { get { return GetRevisionEntityName(); } }

        public abstract string GetRevisionEntityName();
        public abstract string GetRevisionEntityDescription();
        public abstract RevisionBase GetRevisionInstance(WTDataProvider wtdp, int nr);
        public abstract string GetRevisionsTableName();
        public abstract string GetRevisionEntityFieldName();
        /// <summary> Value of GetRevisionEntityFieldName() in the revisions table (a Part's is its ID) </summary>
        protected virtual long RevisionEntityKey { get { return Nr; } }

        public abstract bool HasCascaded();
        public abstract DbCommand GetCascadedCommand();

        
        /// <summary> Get the LastRevisionState by looking in the Revisions table 
        /// </summary>
        public virtual RevisionStates GetLastRevisionState()
        {
            // The entity's Nr is formatted straight into the SQL; only the highest revision row's
            // target state is read.
            using (WTDataSet revRow = WTDP.OpenDataset(String.Format("SELECT TOP 1 ChangeToState AS State FROM {0} WHERE {1}={2} ORDER BY Revision DESC;",
                GetRevisionsTableName(), GetRevisionEntityFieldName(), RevisionEntityKey)))
            {
                // An entity with no revision rows is reported as being in the Edit state.
                if (revRow.IsEmpty()) return RevisionStates.Edit;

                return (RevisionStates)revRow.GetFieldValueAsInt("State");
            }
        }

        /// <summary>
        /// Static, so the state names are loaded once per process from whichever provider makes the
        /// first call, and they are shared by all entities.
        /// </summary>
        static Dictionary<int, String> RCStateNamesFromRCStatesTable;
        public String GetRevisionStateName(RevisionStates RevisionState)  //extended method for compatibility
        {
            if (RCStateNamesFromRCStatesTable == null)
            {
                RCStateNamesFromRCStatesTable = new Dictionary<int, String>();
                using (WTDataSet wtds = this.WTDP.OpenDataset("SELECT ID, Name FROM RCStates ORDER BY RCStates.ID"))
                {
                    // IDs are read as Int16, so RCStates IDs must fit in a short. A duplicate ID
                    // makes Add throw partway through, and the dictionary is then left half
                    // filled.
                    foreach (DataRow dr in wtds.GetRows()) { RCStateNamesFromRCStatesTable.Add(Convert.ToInt16(dr["ID"]), dr["Name"].ToString()); }
                }
            }

            String name;
            if (RCStateNamesFromRCStatesTable.TryGetValue((int)RevisionState, out name))
            {
                return name;
            }

            // An unknown state gives an empty string, not an exception.
            return String.Empty;
        }

        public String GetLastRevisionStateName()
        {
            return GetRevisionStateName(GetLastRevisionState());
        }

        /// <summary>
        /// Each read of this property runs a database query; it is not cached.
        /// </summary>
        public String RCStateName { get { return GetLastRevisionStateName(); } }
        public RevisionStates RCState { get { return GetLastRevisionState(); } }


        public virtual String GetMaxRevisionQuery()
        {
            // For example, with field "ItemNr", table "ItemRevs" and Nr 7, the query groups only
            // Nr 7's rows and returns its highest Revision.
            return String.Format("SELECT {0}, Max(Revision) AS MaxRevision FROM {1} WHERE {0}={2} GROUP BY {0};", GetRevisionEntityFieldName(), GetRevisionsTableName(), RevisionEntityKey);
        }

        public virtual int GetMaxRevision()
        {
            using (WTDataSet revRow = WTDP.OpenDataset(GetMaxRevisionQuery()))
            {
                // With no revision rows, 1 is returned, the same as an entity that has exactly
                // revision 1.
                if (revRow.IsEmpty()) return 1; //revision numbers start at 1

                return revRow.GetFieldValueAsInt("MaxRevision");
            }
        }
    }



}
