/*
 * Maps a row of ToolLists, keyed by Nr, as a revisioned entity with notifying properties and a
 * cached Machine loaded from MachineNr. The revision overrides name the ToolListRevision entity,
 * the RCToolLists table and its ToolListsNr key. The cascade members look through ToolList at the
 * listed Tools and their RCTools revisions, and DBUpdate trims Ident before delegating the save.
 */
using System;
using Datos.WTNT.Util;
using System.Data;
using System.Data.Common;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("ToolLists", KeyName = "Nr")]
    public class ToolListBase : RevisionedEntity
    {
        public ToolListBase()
        { }
        
        public ToolListBase(WTDataProvider wtdp, long activeNr) 
            : base(wtdp, activeNr)
        {
            EntityName = "ToolList";
        }

        #region props
        #region property Ident
        private string _Ident;
        [DBFieldString]
		public string Ident { get { return _Ident; } set { if (value != _Ident) { _Ident = value; OnPropertyChanged("Ident"); } } }
        #endregion

        #region property Descript
        private string _Descript;
        [DBFieldString]
		public string Descript { get { return _Descript; } set { if (value != _Descript) { _Descript = value; OnPropertyChanged("Descript"); } } }
        #endregion

        #region property MatClassNr
        private int? _MatClassNr;
        [DBFieldInt(DefaultValue = null)]
		public int? MatClassNr { get { return _MatClassNr; } set { if (value != _MatClassNr) { _MatClassNr = value; OnPropertyChanged("MatClassNr"); } } }
        #endregion

        #region property MaterialNr
        private int? _MaterialNr;
        [DBFieldInt(DefaultValue = null)]
		public int? MaterialNr { get { return _MaterialNr; } set { if (value != _MaterialNr) { _MaterialNr = value; OnPropertyChanged("MaterialNr"); } } }
        #endregion

        #region property MachineNr
        private int? _MachineNr;
        [DBFieldInt(DefaultValue = null)]
        public int? MachineNr
        {
            get { return _MachineNr; }
            set
            {
                if (value != _MachineNr)
                {
                    _MachineNr = value;
                    OnPropertyChanged("MachineNr");
                }
            }
        }
        #endregion

        /// <summary>
        /// Holds the MachineNr for which the cached machine was loaded; it is null when nothing is
        /// cached or the lookup found no machine.
        /// </summary>
        private int? machineNr = null;
        public Machine Machine
        {
            get
            {
                // Reloads when MachineNr differs from the cached key or ReloadMachine is set. With
                // MachineNr null and nothing cached, null equals null and null is returned without
                // a lookup. A MachineNr whose machine does not exist leaves the cache key null, so
                // every later read queries again.
                if (machineNr != MachineNr || ReloadMachine)
                {
                    ReloadMachine = false;
                    // A null MachineNr is looked up as machine 0.
                    machine = new Machine(WTDP, MachineNr.HasValue ? MachineNr.Value : 0);
                    if (machine.Exists())
                        machineNr = MachineNr;
                    else
                    { 
                        machineNr = null;
                        machine = null;
                    }
                }
                return machine;
            }
        }
        private Machine machine = null;
        /// <summary>
        /// Setting this forces the next Machine read to reload, and the getter clears it again.
        /// </summary>
        public bool ReloadMachine = false;

        /// <summary>
        /// Falls back to false when there is no machine; the second Machine read is served from the
        /// cache.
        /// </summary>
        public bool ShowFS
        {
            get { return Machine != null && Machine.ShowFS; }
        }

        public string PresetFileDef
        {
            get { return Machine != null ? Machine.PresetFileDef : ""; }
        }

        #endregion


        public override string GetRevisionEntityName()
        {
            return "ToolList";
        }

        public override string GetRevisionEntityDescription()
        {
            return Ident + "   " + Descript;
        }

        public override RevisionBase GetRevisionInstance(WTDataProvider wtdp, int nr)
        {
            return new ToolListRevision(wtdp, nr);
        }

        public override string GetRevisionsTableName()
        {
            return "RCToolLists";
        }

        public override string GetRevisionEntityFieldName()
        {
            return "ToolListsNr";
        }

        /// <summary>
        /// Reports true when at least one tool on this list has no RCTools row at all: the LEFT
        /// JOIN leaves Revision null only for those tools, and Nr is inserted into the SQL as a
        /// number.
        /// </summary>
        public override bool HasCascaded()
        {
            using (WTDataSet wtds = WTDP.OpenDataset("SELECT Tools.Nr, RCTools.Revision FROM (Tools INNER JOIN ToolList ON Tools.Nr = ToolList.ToolNr) LEFT JOIN RCTools ON Tools.Nr = RCTools.ToolsNr WHERE ToolList.ToolListNr=" 
                                                     + Nr + " AND RCTools.Revision IS NULL" + " ORDER BY RCTools.Revision;"))
            {
                return !wtds.IsEmpty();
            }
        }

        /// <summary>
        /// Lists each tool on this list together with its highest-revision RCTools row, or with
        /// nulls when the tool has no revision. The MaxRev subquery supplies each tool's maximum
        /// revision, and only the matching row passes the WHERE clause.
        /// </summary>
        public override DbCommand GetCascadedCommand()
        {
            DbCommand cmd = WTDP.GetCommand("SELECT RCTools.ID, ToolList.ToolNr, Tools.Descript, MaxRev.MaxRevision AS Revision, RCTools.ChangeToState AS State FROM " +
                                            "(RCTools RIGHT JOIN Tools ON RCTools.ToolsNr = Tools.Nr) " +
                                            "INNER JOIN (ToolList LEFT JOIN (SELECT RCTools.ToolsNr AS ToolNr, Max(RCTools.Revision) AS MaxRevision FROM RCTools GROUP BY RCTools.ToolsNr) AS MaxRev ON ToolList.ToolNr = MaxRev.ToolNr) ON Tools.Nr = ToolList.ToolNr " +
                                            "WHERE (((RCTools.Revision)=[MaxRev].[MaxRevision] OR (RCTools.Revision) Is Null) AND (ToolList.ToolListNr=@ToolListNr)) " +
                                            "ORDER BY RCTools.ToolsNr;");

            DbParameter param = WTDP.GetDbParameter("ToolListNr", DbType.Int32, 0, "ToolListNr");
            param.Value = Nr;
            cmd.Parameters.Add(param);

            return cmd;
        }

        /// <summary>
        /// Trims Ident before saving, so Ident must not be null here or the Trim call throws.
        /// </summary>
        public override int DBUpdate()
        {
            Ident = Ident.Trim();
            return base.DBUpdate();
        }
    }
}
