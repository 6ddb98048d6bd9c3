/*
 * Maps NCMachines rows to NCMachine entities holding a name, a description and command settings,
 * and offers an unsorted list and a name-sorted list. An insert can give an unnamed machine a name
 * built from a message text and its new Nr, which takes an insert followed by an update. Other
 * members query or delete rows in NCFolders, NCObjectsFiles and several tables that refer to the
 * machine through NCMachineNr.
 */
using System;
using Datos.WTNT;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("NCMachines", KeyName = "Nr")]
    public class NCMachine : WTEntity
    {
        /// <summary>
        /// Overridden only to attach the field attribute; the value is still kept by the base.
        /// </summary>
        [DBFieldLong("Nr", Selectable = true, Copyable = false, Autonumber = true)]
        public override long Nr
        {
            get { return base.Nr; }
            set { base.Nr = value; }
        }

        private String _Name;
        [DBFieldString(DefaultValue = null)]
        public String Name
        {
            get { return _Name; }
            set
            {
                if (value != _Name)
                {
                    _Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        private String _Descript;
        [DBFieldString(DefaultValue = null)]
        public String Descript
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

        private String _CommandExe;
        [DBFieldString(DefaultValue = null)]
        public String CommandExe
        {
            get { return _CommandExe; }
            set
            {
                if (value != _CommandExe)
                {
                    _CommandExe = value;
                    OnPropertyChanged("CommandExe");
                }
            }
        }

        private String _CommandParams;
        [DBFieldString(DefaultValue = null)]
        public String CommandParams
        {
            get { return _CommandParams; }
            set
            {
                if (value != _CommandParams)
                {
                    _CommandParams = value;
                    OnPropertyChanged("CommandParams");
                }
            }
        }

        private String _CommandToolTip;
        [DBFieldString(DefaultValue = null)]
        public String CommandToolTip
        {
            get { return _CommandToolTip; }
            set
            {
                if (value != _CommandToolTip)
                {
                    _CommandToolTip = value;
                    OnPropertyChanged("CommandToolTip");
                }
            }
        }

        #region Construction and initialization

        public NCMachine() : base() { }

        /// <summary>
        /// mpID defaults to 0 and is stored as Nr; no data is loaded here.
        /// </summary>
        public NCMachine(WTDataProvider _wtdp, int mpID = 0)
            : base(_wtdp)
        {
            this.Nr = mpID;
        }

        public long DBInsert(bool generateNameIfEmpty = false)
        {
            int rowsAffected = 0;
            string tempName = null;

            if (generateNameIfEmpty)
            {
                // The 32 hex digits of a Guid without dashes are cut to their first 20 characters.
                // This placeholder is kept only when Name is null or empty.
                tempName = Guid.NewGuid().ToString().Replace("-", "").Substring(0, 20);
                if (String.IsNullOrEmpty(Name))
                {
                    Name = tempName;
                }
            }

            base.DBInsert(out rowsAffected);

            // If no error in inserting new record
            if (rowsAffected > 0)
            {
                //We need to update the machine name but only if it was generated above
                if (generateNameIfEmpty && Name == tempName)
                {
                    // The placeholder gives the row a non-empty name at insert time, because the
                    // final name needs Nr, which exists only after the insert. Comparing against
                    // tempName leaves a name set by the caller untouched. For Nr 5 the name
                    // becomes the text of message 32 followed by "5".
                    Name =  WTLanguage.GetInstance("NC", false).GetMsg(32) + Nr;
                    DBUpdate();
                }
            }

            // Nr is returned even when no row was inserted; in that case the placeholder name
            // stays on the object.
            return Nr;
        }

        #endregion construction and initialization

        public bool HasNCFoldersAttached
        {
            get
            {
                // TOP 1 limits the check to whether any folder refers to this machine.
                return WTDP.OpenDataTable("SELECT TOP 1 * FROM NCFolders WHERE NCMachineNr = {0}", new Object[] { this.Nr }).Rows.Count > 0;
            }
        }

        /// <summary>
        /// Files are deleted before folders because the first statement finds the files through a
        /// join on NCFolders. In the reverse order the join would find nothing and the files would
        /// remain.
        /// </summary>
        public void RemoveAttachedNCFolders()
        {
            WTDP.ExecuteNonQuery("DELETE FROM NCObjectsFiles WHERE Nr IN (SELECT NCObjectsFiles.Nr FROM NCFolders INNER JOIN NCObjectsFiles ON NCFolders.Nr = NCObjectsFiles.NCFolderNr WHERE NCFolders.NCMachineNr=@MachineNr);", new string[] { "MachineNr" }, new object[] { this.Nr });
            WTDP.ExecuteNonQuery("DELETE FROM NCFolders WHERE NCMachineNr=@MachineNr;", new string[] { "MachineNr" }, new object[] { this.Nr });
        }

        public void RemoveReferences()
        {
            // Every row in these four tables that refers to the machine is deleted. Locations rows
            // are kept and only their NCMachineNr is set to NULL.
            string[] tables = new string[] { "NCMachineEditors", "NCMachinePath", "NCPorts", "NCRoleMachines" };
            foreach (string table in tables)
            {
                WTDP.ExecuteNonQuery(String.Format("DELETE FROM {0} WHERE NCMachineNr=@NCMachineNr", table), new string[] { "@NCMachineNr" }, new object[] { this.Nr });
            }
            WTDP.ExecuteNonQuery("UPDATE Locations SET NCMachineNr=NULL WHERE NCMachineNr=@NCMachineNr", new string[] { "@NCMachineNr" }, new object[] { this.Nr });
        }
    }

    /// <summary>
    /// Adds nothing to EntitiesList beyond fixing the element type and passing the provider on.
    /// </summary>
    public class NCMachinesAll : EntitiesList<NCMachine>
    {
        public NCMachinesAll(WTDataProvider wtdp) : base(wtdp) { }
    }

    public class NCMachinesList : WTDataBoundList<NCMachine>
    {
        public NCMachinesList(WTDataProvider wtdp) : base(wtdp) { }

        public override void DefaultSort()
        {
            SortByName();
        }

        public void SortByName()
        {
            this.Sort(delegate(NCMachine e1, NCMachine e2)
            {
                // A null Name compares as an empty string, so unnamed machines sort first;
                // String.CompareTo uses the current culture.
                return (e1.Name ?? "").CompareTo(e2.Name ?? "");
            }
            );
        }
    }
}
