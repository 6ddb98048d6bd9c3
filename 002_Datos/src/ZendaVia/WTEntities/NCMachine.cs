/*
 * Maps a row of the NCMachines table, keyed by an autonumbered Nr, to an object whose string
 * properties raise change notifications. Inserting can fill in a generated name and replace it
 * with a numbered one once the key is known. Other methods test for folders tied to the machine,
 * delete those folders and their files, and clear the machine's rows in four link tables and its
 * links in Locations, all by the current Nr.
 */
using System;

namespace Datos.ZendaVia.WTEntities
{
    using Datos.WTNT.Util;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    [DBTable("NCMachines", KeyName = "Nr")]
    public class NCMachine : WTEntity
    {
        [DBFieldLong("Nr", Selectable = true, Copyable = false, Autonumber = true)]
        public override long Nr { get => base.Nr; set => base.Nr = value; }

        private string _Name;
        [DBFieldString(DefaultValue = null)]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                // Notifies only on a real change, so assigning the same value raises no event;
                // every other setter here follows this rule.
                if (value != _Name)
                {
                    _Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        private string _Descript;
        [DBFieldString(DefaultValue = null)]
        public string Descript
        {
            get
            {
                return _Descript;
            }
            set
            {
                if (value != _Descript)
                {
                    _Descript = value;
                    OnPropertyChanged("Descript");
                }
            }
        }

        private string _CommandExe;
        [DBFieldString(DefaultValue = null)]
        public string CommandExe
        {
            get
            {
                return _CommandExe;
            }
            set
            {
                if (value != _CommandExe)
                {
                    _CommandExe = value;
                    OnPropertyChanged("CommandExe");
                }
            }
        }

        private string _CommandParams;
        [DBFieldString(DefaultValue = null)]
        public string CommandParams
        {
            get
            {
                return _CommandParams;
            }
            set
            {
                if (value != _CommandParams)
                {
                    _CommandParams = value;
                    OnPropertyChanged("CommandParams");
                }
            }
        }

        private string _CommandToolTip;
        [DBFieldString(DefaultValue = null)]
        public string CommandToolTip
        {
            get
            {
                return _CommandToolTip;
            }
            set
            {
                if (value != _CommandToolTip)
                {
                    _CommandToolTip = value;
                    OnPropertyChanged("CommandToolTip");
                }
            }
        }


        public NCMachine() : base()
        {
        }

        public NCMachine(WTDataProvider _wtdp, int mpID = 0)
            : base(_wtdp)
        {
            Nr = mpID;
        }

        public long DBInsert(bool generateNameIfEmpty=false)
        {
            int result;
            string genName = null;
            if (generateNameIfEmpty)
            {
                // A GUID without dashes is 32 hex digits; the first 20 make a temporary name
                // unlikely to clash, used only when Name is null or empty.
                Guid g = Guid.NewGuid();
                genName = g.ToString().Replace("-", "").Substring(0, 20);
                if (String.IsNullOrEmpty(this.Name))
                {
                    this.Name = genName;
                }
            }

            // result carries the insert outcome; only a positive value lets the renaming below
            // run.
            this.DBInsert(out result);

            // The rename runs only if the generated name was actually used, so a name the caller
            // set is kept; with Nr 15 the name becomes message 32 of the NC language followed by
            // 15, saved by DBUpdate.
            if (result > 0 && generateNameIfEmpty && this.Name==genName)
            {
                this.Name = WTLanguage.GetInstance("NC").GetMsg(32) + this.Nr;
                this.DBUpdate();
            }
            // Nr is returned whatever the outcome of the insert.
            return this.Nr;
        }

        /// <summary>
        /// Verifies the machine does have attached folders to it
        /// </summary>
        /// <returns>true if it does</returns>
        public bool HasNCFoldersAttached
        {
            get
            {
                // TOP 1 stops at the first matching folder, since only existence matters.
                return WTDP.OpenDataTable(@"SELECT TOP 1 * FROM NCFolders WHERE NCMachineNr = {0}",this.Nr).Rows.Count > 0;
            }
        }

        /// <summary>
        /// Removes all folders attached to this machine
        /// </summary>
        public void RemoveAttachedNCFolders()
        {
            // Files go first because this subquery finds them through their folders; deleting the
            // folders first would leave their files unreachable by this join.
            WTDP.ExecuteNonQuery(@"DELETE FROM NCObjectsFiles WHERE Nr IN (SELECT NCObjectsFiles.Nr FROM NCFolders INNER JOIN NCObjectsFiles ON NCFolders.Nr = NCObjectsFiles.NCFolderNr WHERE NCFolders.NCMachineNr=?);", commandParams: new string[] { "MachineNr" }, paramsValues: new object[] { this.Nr });
            WTDP.ExecuteNonQuery(@"DELETE FROM NCFolders WHERE NCMachineNr=?;", commandParams: new string[] { "MachineNr" }, paramsValues: new object[] { this.Nr });
        }

        public void RemoveReferences()
        {
            // Only these fixed table names are formatted into the SQL; the machine number itself
            // goes in as a parameter.
            string[] refTables = new string[] { "NCMachineEditors", "NCMachinePath", "NCPorts", "NCRoleMachines" };
            foreach (string table in refTables)
            {
                WTDP.ExecuteNonQuery(String.Format("DELETE FROM {0} WHERE NCMachineNr=@NCMachineNr", table),
                    new string[] { "@NCMachineNr" }, new object[] { this.Nr });
            }

            // Locations rows are kept and only unlinked, by setting NCMachineNr to NULL.
            WTDP.ExecuteNonQuery("UPDATE Locations SET NCMachineNr=NULL WHERE NCMachineNr=@NCMachineNr",
                new string[] { "@NCMachineNr" }, new object[] { this.Nr });
        }
    }
}
