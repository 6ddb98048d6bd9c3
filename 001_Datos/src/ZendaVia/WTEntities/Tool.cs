/*
 * Maps an assembled tool in the Tools table, keyed by Nr, on top of the shared tool and part base.
 * It adds tool-only fields whose setters raise change notification only when the value actually
 * differs. The constructor chooses the cutting-data list type from the provider's major version,
 * and the base class then loads that list lazily for NrAsInt; the cutter is likewise created and
 * filled on first read. The revision members name the revision table and entity, and they query
 * Parts, ToolParts and RCParts to find this tool's parts that have no revision, and to list each
 * part at its latest revision.
 */
using System.Data;
using System.Data.Common;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("Tools", KeyName = "Nr")]
    public class Tool : ToolPartBase
    {
        /// <summary>
        /// Nr is redeclared to attach Copyable = false and to raise a "Nr" notification on change.
        /// The value itself is stored by the base.
        /// </summary>
        [DBFieldLong(Copyable = false)]
        public override long Nr
        {
            get { return base.Nr; }
            set
            {
                if (value != Nr)
                {
                    base.Nr = value;
                    OnPropertyChanged("Nr");
                }
            }
        }

        private float _ToolLife;
        [DBFieldFloat]
        public float ToolLife
        {
            get { return _ToolLife; }
            set
            {
                if (value != _ToolLife)
                {
                    _ToolLife = value;
                    OnPropertyChanged("ToolLife");
                }
            }
        }

        private int _TNumber;
        /// <summary>
        /// The column name contains a hyphen, so it is given explicitly in brackets.
        /// </summary>
        [DBFieldInt(DBFieldName = "[T-Number]")]
        public int TNumber
        {
            get { return _TNumber; }
            set
            {
                if (value != _TNumber)
                {
                    _TNumber = value;
                    OnPropertyChanged("TNumber");
                }
            }
        }

        private int? _CoolentType;
        [DBFieldInt(DefaultValue = null)]
        public int? CoolentType
        {
            get { return _CoolentType; }
            set
            {
                if (value != _CoolentType)
                {
                    _CoolentType = value;
                    OnPropertyChanged("CoolentType");
                }
            }
        }

        /// <summary>
        /// This property is the inverse of the base flag. The setter stores !value and the getter
        /// negates it back, so a read returns what was written, but the base backing field holds
        /// the opposite. For example, setting true stores false in the base, and the base's change
        /// check and notification act on that stored value.
        /// </summary>
        [DBFieldBool]
        public override bool NonMetric
        {
            get { return !base.NonMetric; }
            set
            {
                base.NonMetric = !value;
            }
        }

        protected override int CutDataListParentValue
        {
            // A tool's cutting data is keyed by NrAsInt. The base list getters reload whenever
            // this differs from the ParentId of the loaded list.
            get { return NrAsInt; }
        }

        public override Cutter TPCutter
        {
            get
            {
                // The cutter is created and filled on first read only. After that, the stored
                // cutter is returned even if Nr changes later, unless the setter replaces it.
                if (base.TPCutter == null)
                {
                    base.TPCutter = new ToolCutter(WTDP, Nr);
                    ((ToolCutter)this._TPCutter).FillData(true);
                }
                return base.TPCutter;
            }
            set { base.TPCutter = value; }
        }

        public override string CutDataWTReportingLocation
        {
            get { return "2-Tools"; }
        }

        public Tool() { }

        public Tool(WTDataProvider wtdp, long activeNr)
            : base(wtdp, activeNr)
        {
            EntityName = "Tool";
            // Only the list that matches the provider version is created here; the other stays
            // null, and its base getter would build a plain base list on demand. The list is
            // created with 0L, so a later read with a different parent value triggers a load.
            if (wtdp.Version.Major < 6)
                _CutDataList = new ToolCutDataList(WTDP, 0L);
            else
                _CutDataList10 = new ToolCutDataList10(WTDP, 0L);
        }

        #region IRevisioned Member
        public override string GetRevisionEntityFieldName() { return "ToolsNr"; }
        public override string GetRevisionEntityName() { return "AssembledTool"; }
        public override string GetRevisionEntityDescription() { return Nr.ToString() + "   " + Descript; }
        public override string GetRevisionsTableName() { return new ToolRevision().GetTableName(); }
        public override RevisionBase GetRevisionInstance(WTDataProvider wtdp, int nr) { return new ToolRevision(wtdp, nr); }

        /// <summary>
        /// Returns true when at least one part linked to this tool has no RCParts row.
        /// </summary>
        public override bool HasCascaded()
        {
            // The LEFT JOIN leaves RCParts.Revision null for parts without a revision row, and the
            // WHERE keeps only those rows for this tool. Nr is a long and is inserted into the SQL
            // text as digits.
            using (WTDataSet ds = WTDP.OpenDataset(
                 "SELECT Parts.ID, RCParts.Revision " +
                 "FROM (Parts " +
                    "INNER JOIN ToolParts ON Parts.ID = ToolParts.PartID) LEFT JOIN RCParts ON Parts.ID = RCParts.PartID " +
                 "WHERE ToolParts.ToolNr=" + Nr.ToString() + " AND RCParts.Revision IS NULL ORDER BY RCParts.Revision;"))
            {
                return !ds.IsEmpty();
            }
        }

        public override DbCommand GetCascadedCommand()
        {
            // For each part of the tool, MaxRev supplies the highest revision. The WHERE keeps the
            // RCParts row at that revision, or the bare part row when no revision exists, taking
            // ID and State from RCParts.
            DbCommand com = WTDP.GetCommand(
                "SELECT RCParts.ID, Parts.MID, Parts.UNr, Parts.Descript, MaxRev.MaxRevision AS Revision, " +
                   "RCParts.ChangeToState AS State " +
                "FROM (RCParts RIGHT JOIN Parts ON RCParts.PartID = Parts.ID) INNER JOIN (ToolParts LEFT JOIN " +
                    "(SELECT RCParts.PartID, Max(RCParts.Revision) AS MaxRevision " +
                      "FROM RCParts GROUP BY RCParts.PartID) AS MaxRev ON ToolParts.PartID = MaxRev.PartID) ON Parts.ID = ToolParts.PartID " +
                "WHERE (((RCParts.Revision)=[MaxRev].[MaxRevision] Or (RCParts.Revision) Is Null) AND ((ToolParts.ToolNr)=@ToolNr)) ORDER BY RCParts.ID;"
                );
            // The tool number is bound through @ToolNr, a parameter declared as Int32, and is
            // assigned from the long Nr.
            DbParameter par = WTDP.GetDbParameter("ToolNr", DbType.Int32, 0, "ToolNr");
            par.Value = Nr;
            com.Parameters.Add(par);
            return com;
        }
        #endregion IRevisioned Members
    }
}
