/*
 * Base tool-list entity on the ToolLists table. It holds the identifier, the description and the
 * nullable numbers of the linked material class, material and machine. It also supplies the
 * revision settings RevisionedEntity asks for: the entity name and description, the RCToolLists
 * table, its foreign-key column, and ToolListRevision as the revision type. Machine lazily loads
 * and caches the linked machine, and ShowFS and PresetFileDef read through it with fixed
 * fallbacks. HasCascaded and GetCascadedCommand query the tools attached to this list through the
 * ToolList link table, together with their RCTools revision rows.
 */
using System;
using Datos.WTNT.Util;
using System.Data.OleDb;
using System.Runtime.InteropServices;

namespace Datos.ZendaVia.WTEntities
{
    // table name is in DBTable attribute because of static constructor
    [DBTable("ToolLists", KeyName = "Nr")]
    [ComVisible(false)]
    public class ToolListBase : RevisionedEntity
    {
        #region Base Members ------------------------------------------------
        private string _Ident;
        [DBFieldString]
        public string Ident
        {
            get { return _Ident; }
            set
            {
                if (value != _Ident)
                {
                    _Ident = value;
                    OnPropertyChanged("Ident");
                }
            }
        }

        private string _Descript;
        [DBFieldString]
        public string Descript
        {
            get { return _Descript; }
            set
            {
                if (value != _Descript)
                {
                    _Descript = value;
                    OnPropertyChanged("Descript");
                }
            }
        }

        private Int32? _MatClassNr;
        [DBFieldInt(DefaultValue = null)]
        public Int32? MatClassNr
        {
            get { return _MatClassNr; }
            set
            {
                if (value != _MatClassNr)
                {
                    _MatClassNr = value;
                    OnPropertyChanged("MatClassNr");
                }
            }
        }

        private Int32? _MaterialNr;
        [DBFieldInt(DefaultValue = null)]
        public Int32? MaterialNr
        {
            get { return _MaterialNr; }
            set
            {
                if (value != _MaterialNr)
                {
                    _MaterialNr = value;
                    OnPropertyChanged("MaterialNr");
                }
            }
        }

        private Int32? _MachineNr;
        [DBFieldInt(DefaultValue = null)]
        public Int32? MachineNr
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

        /// <summary>
        /// Holds the MachineNr the cached machine was loaded for, and stays null while no existing
        /// machine is cached.
        /// </summary>
        private Int32? machineNr = null;
        private Machine machine;

        public Machine Machine
        {
            get
            {
                // Reloads only when MachineNr differs from this key. With MachineNr 5, Machine(5)
                // is loaded once and reused. If it does not exist, both fields return to null, so
                // every later read queries again. A null MachineNr with nothing cached returns
                // null without loading. Machine(0) is built only when MachineNr becomes null after
                // a machine was cached.
                if (machineNr != MachineNr)
                {
                    machine = new Machine(WTDP, MachineNr ?? 0);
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

        public bool ShowFS
        {
            get
            {
                // Falls back to false, and PresetFileDef falls back to "", when no existing
                // machine resolves.
                if (Machine != null)
                    return Machine.ShowFS;
                return false;
            }
        }

        public string PresetFileDef
        {
            get
            {
                if (Machine != null)
                    return Machine.PresetFileDef;
                return "";
            }
        }

        #endregion Base Members


        #region Construction ------------------------------------------------
        public ToolListBase() :
            base()
        {
        }

        public ToolListBase(WTDataProvider wtdp, Int64 activeNr) :
            base(wtdp, activeNr)
        {
            this.EntityName = "ToolList";
        }
        #endregion Construction

        public override string GetRevisionEntityName()
        {
            return "ToolList";
        }

        public override string GetRevisionEntityDescription()
        {
            // Separates the two values with three spaces, so Ident "T1" and Descript "D" give "T1
            // D".
            return Ident + "   " + Descript;
        }

        public override RevisionBase GetRevisionInstance(WTDataProvider wtdp, Int32 nr)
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


        #region Cascaded
        public override bool HasCascaded()
        {
            // The inner join keeps the tools linked to this list, the left join attaches their
            // RCTools rows, and the IS NULL filter keeps tools with no revision row. A true result
            // means at least one tool on the list has never been revisioned. The using block
            // disposes the dataset.
            using (WTDataSet wtds = WTDP.OpenDataset
                ("SELECT Tools.Nr, RCTools.Revision " +
                "FROM (Tools INNER JOIN ToolList ON Tools.Nr = ToolList.ToolNr) " +
                "LEFT JOIN RCTools ON Tools.Nr = RCTools.ToolsNr " +
                "WHERE ToolList.ToolListNr=" + Nr + " AND RCTools.Revision IS NULL " +
                "ORDER BY RCTools.Revision;"))
            {
                return !(wtds.IsEmpty());
            }
        }

        public override OleDbCommand GetCascadedCommand()
        {
            // The MaxRev derived table, written in the Jet/Access "[...]. AS" form, finds each
            // tool's highest revision. The filter then keeps the RCTools row at that revision. A
            // tool with no revisions still yields one row, with null ID, Revision and State.
            OleDbCommand cmd = new OleDbCommand("SELECT RCTools.ID, ToolList.ToolNr, Tools.Descript, MaxRev.MaxRevision AS Revision, RCTools.ChangeToState AS State FROM (RCTools RIGHT JOIN Tools ON RCTools.ToolsNr = Tools.Nr) INNER JOIN (ToolList LEFT JOIN [SELECT RCTools.ToolsNr AS ToolNr, Max(RCTools.Revision) AS MaxRevision FROM RCTools GROUP BY RCTools.ToolsNr]. AS MaxRev ON ToolList.ToolNr = MaxRev.ToolNr) ON Tools.Nr = ToolList.ToolNr WHERE (((RCTools.Revision)=[MaxRev].[MaxRevision] OR (RCTools.Revision) Is Null) AND (ToolList.ToolListNr=?)) ORDER BY RCTools.ToolsNr;", WTDP.WTConnection);
            // OleDb binds parameters by position, so this value fills the single ? placeholder
            // whatever its name. The command is returned unexecuted on WTDP.WTConnection, and the
            // caller runs and disposes it.
            OleDbParameter prmTLNr = new OleDbParameter("ToolListNr", OleDbType.Integer, 0, "ToolListNr");
            prmTLNr.Value = Nr;
            cmd.Parameters.Add(prmTLNr);
            return cmd;
        }
        #endregion


        public override int DBUpdate()
        {
            // Saves " T1 " as "T1". ToolList.DBUpdate reaches this only after stamping the
            // modification.
            Ident = Ident.Trim();
            return base.DBUpdate();
        }
    }
}
