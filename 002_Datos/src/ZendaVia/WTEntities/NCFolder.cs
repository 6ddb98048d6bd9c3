/*
 * Represents one row of the NCFolders table, keyed by Nr, as a revisioned entity linked to an NC
 * machine through NCMachineNr. Most setters store a value only when it differs from the current
 * one and then raise OnPropertyChanged with the property name, so listeners hear only real
 * changes. DateModified, UserIDModified and StoredName are plain auto-properties and raise
 * nothing. The revision overrides tell RevisionedEntity which names, table and revision class to
 * use, and declare that no cascaded command exists. Three helpers query through WTDP: the highest
 * folder No for a machine, a free folder name built from a number, and whether a file path is
 * already held by this folder.
 */
using System;
using System.Linq;
using System.Data.OleDb;
using System.Runtime.InteropServices;

using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    //---------------------------
    [DBTable("NCFolders", KeyName = "Nr")]
    [ComVisible(false)]
    public class NCFolder : RevisionedEntity
    {
        private int _NCMachineNr;
        /// <summary>
        /// Cache for the related machine; ncMachine passes it by ref so GetForeignRelation can fill
        /// it and later reads can reuse it.
        /// </summary>
        private NCMachine _ncMachine;
        private string _Name;
        private int _No;
        private string _Descript1;
        private string _Descript2;
        private string _Descript3;
        private string _Info1;
        private string _Info2;
        private string _Info3;
        private string _Info4;
        private string _Rem;
        private int _NCFolderStatusNr;

        private byte[] _Picture;
        private string _DrawingIdx;
        private string _WorkSeq;

        private DateTime? _DateInserted;
        private string _UserIDInserted;

        [DBFieldInt]
        public int NCMachineNr
        {
            get { return _NCMachineNr; }
            set
            {
                if (value != _NCMachineNr)
                {
                    _NCMachineNr = value;
                    OnPropertyChanged("NCMachineNr");
                }
            }
        }

        public NCMachine ncMachine
        {
            // Resolves the machine from the current NCMachineNr value, handing over the cache
            // field rather than a local.
            get { return GetForeignRelation(WTDP, NCMachineNr, ref _ncMachine); }
        }


        /// <summary>
        /// The column names are written in brackets so the generated SQL quotes them as
        /// identifiers.
        /// </summary>
        [DBFieldString(Copyable = false, DBFieldName = "[Name]")]
        public string Name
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

        // this property is UNMAPPED
        // She is not updated by any DB Query
        public string StoredName
        {
            get;
            set;
        }

        [DBFieldInt(Copyable = false, DBFieldName = "[No]")]
        public int No
        {
            get { return _No; }
            set
            {
                if (value != _No)
                {
                    _No = value;
                    OnPropertyChanged("No");
                }
            }
        }

        [DBFieldString(DefaultValue = null)]
        public string Descript1
        {
            get { return _Descript1; }
            set
            {
                if (value != _Descript1)
                {
                    _Descript1 = value;
                    OnPropertyChanged("Descript1");
                }
            }
        }

        [DBFieldString(DefaultValue = null)]
        public string Descript2
        {
            get { return _Descript2; }
            set
            {
                if (value != _Descript2)
                {
                    _Descript2 = value;
                    OnPropertyChanged("Descript2");
                }
            }
        }

        [DBFieldString(DefaultValue = null)]
        public string Descript3
        {
            get { return _Descript3; }
            set
            {
                if (value != _Descript3)
                {
                    _Descript3 = value;
                    OnPropertyChanged("Descript3");
                }
            }
        }

        [DBFieldString(DefaultValue = null)]
        public string Info1
        {
            get { return _Info1; }
            set
            {
                if (value != _Info1)
                {
                    _Info1 = value;
                    OnPropertyChanged("Info1");
                }
            }
        }

        [DBFieldString(DefaultValue = null)]
        public string Info2
        {
            get { return _Info2; }
            set
            {
                if (value != _Info2)
                {
                    _Info2 = value;
                    OnPropertyChanged("Info2");
                }
            }
        }

        [DBFieldString(DefaultValue = null)]
        public string Info3
        {
            get { return _Info3; }
            set
            {
                if (value != _Info3)
                {
                    _Info3 = value;
                    OnPropertyChanged("Info3");
                }
            }
        }

        [DBFieldString(DefaultValue = null)]
        public string Info4
        {
            get { return _Info4; }
            set
            {
                if (value != _Info4)
                {
                    _Info4 = value;
                    OnPropertyChanged("Info4");
                }
            }
        }

        [DBFieldString(DefaultValue = null)]
        public string Rem
        {
            get { return _Rem; }
            set
            {
                if (value != _Rem)
                {
                    _Rem = value;
                    OnPropertyChanged("Rem");
                }
            }
        }

        [DBFieldInt]
        public int NCFolderStatusNr
        {
            get { return _NCFolderStatusNr; }
            set
            {
                if (value != _NCFolderStatusNr)
                {
                    _NCFolderStatusNr = value;
                    OnPropertyChanged("NCFolderStatusNr");
                }
            }
        }

        [DBFieldBLOB(DefaultValue = null)]
        public byte[] Picture
        {
            get { return _Picture; }
            set
            {
                // The comparison is by array reference. A new array with identical bytes still
                // raises PropertyChanged, while editing the held array in place raises nothing.
                if (value != _Picture)
                {
                    _Picture = value;
                    OnPropertyChanged("Picture");
                }
            }
        }

        [DBFieldString(DefaultValue = null)]
        public string DrawingIdx
        {
            get { return _DrawingIdx; }
            set
            {
                if (value != _DrawingIdx)
                {
                    _DrawingIdx = value;
                    OnPropertyChanged("DrawingIdx");
                }
            }
        }

        [DBFieldString(DefaultValue = null)]
        public string WorkSeq
        {
            get { return _WorkSeq; }
            set
            {
                if (value != _WorkSeq)
                {
                    _WorkSeq = value;
                    OnPropertyChanged("WorkSeq");
                }
            }
        }

        [DBFieldDateTime(DefaultValue = null)]
        public DateTime? DateInserted
        {
            get { return _DateInserted; }
            set
            {
                // Nullable comparison treats null and null as equal, so assigning null to an
                // already null date raises nothing.
                if (value != _DateInserted)
                {
                    _DateInserted = value;
                    OnPropertyChanged("DateInserted");
                }
            }
        }

        [DBFieldString(DefaultValue = null)]
        public string UserIDInserted
        {
            get { return _UserIDInserted; }
            set
            {
                if (value != _UserIDInserted)
                {
                    _UserIDInserted = value;
                    OnPropertyChanged("UserIDInserted");
                }
            }
        }

        /// <summary>
        /// Unlike the fields above, these two are auto-properties, and setting them raises no
        /// change notification.
        /// </summary>
        [DBFieldDateTime(DefaultValue = null)]
        public DateTime? DateModified
        {
            get;
            set;
        }

        [DBFieldString(DefaultValue = null)]
        public string UserIDModified
        {
            get;
            set;
        }

        public NCFolder()
            : base()
        { EntityName = "NCFolder"; }

        /// <summary>
        /// Passes the provider and record number to RevisionedEntity, then sets EntityName exactly
        /// as the parameterless constructor does.
        /// </summary>
        public NCFolder(WTDataProvider wtdp, long activeNr)
            : base(wtdp, activeNr)
        {
            EntityName = "NCFolder";
        }


        //---------------------------------------------------------------------
        #region Revisioned Interface Implementations

        public override String GetRevisionEntityFieldName()
        {
            // This column name is handed to the revision machinery and is spelled with the plural
            // table form, not the entity name.
            return "NCFoldersNr";
        }

        public override String GetRevisionEntityName()
        {
            return "NCFolder";
        }

        public override String GetRevisionEntityDescription()
        {
            // Joins the two parts with three spaces. Concatenation treats a null part as empty, so
            // a folder with no Descript1 yields its Name followed by three spaces.
            return this.Name + "   " + this.Descript1;
        }

        public override String GetRevisionsTableName()
        {
            // Creates a throwaway NCFolderRevision only to ask it for its table name, so the name
            // is taken from that class instead of a literal here.
            return new NCFolderRevision().GetTableName();
        }

        public override RevisionBase GetRevisionInstance(WTDataProvider wtdp, int nr)
        {
            return new NCFolderRevision(wtdp, nr);
        }

        public override Boolean HasCascaded()
        {
            // Because this is false, GetCascadedCommand below throws unconditionally, so any
            // caller has to check HasCascaded first.
            return false;
        }

        public override OleDbCommand GetCascadedCommand()
        {
            throw new WTEntityException("Error! NCFolder: the method must not be ever called!");
        }
        #endregion Revisioned Interface Implementations

        public int GetMaxNo(int NCMachineNr)
        {
            // The parameter shadows the NCMachineNr property, so the filter uses the argument, not
            // this folder's own machine. An aggregate without GROUP BY returns one row even when
            // nothing matches, with a null MaxNo, so the empty branch is not what signals a
            // machine with no folders; how that null converts is left to GetFieldValueAsInt.
            using (WTDataSet ods = WTDP.OpenDataset(String.Format("SELECT MAX([No]) AS MaxNo FROM {0} WHERE NCMachineNr = {1};", TableName, NCMachineNr)))
            {
                if (ods.IsEmpty())
                    throw new WTRecordNotFoundException(String.Format("No records is found in {0} table.", TableName));
                else
                    return ods.GetFieldValueAsInt("MaxNo");
            }
        }

        public string GetNewFolderName(long FolderNr)
        {
            int i = 0;
            // Tries the bare number first, then appends -1, -2 and so on until no row has that
            // Name. For 57, with rows named 57 and 57-1 present, the loop runs twice and 57-2 is
            // returned.
            WTDataSet ds = WTDP.OpenDataset(String.Format("SELECT Name FROM {0} WHERE Name = \"{1}\"", TableName, FolderNr));

            while (!ds.IsEmpty())
            {
                i = i + 1;
                // Each dataset is disposed before the variable is replaced by the next query, and
                // the last one is disposed after the loop.
                ds.Dispose();
                ds = WTDP.OpenDataset(String.Format("SELECT Name FROM {0} WHERE Name = \"{1}\"", TableName, (FolderNr.ToString() + "-" + i.ToString())));
            }
            ds.Dispose();

            // i stays 0 only when the bare number was already free, so no suffix is added.
            if (i != 0)
                return (FolderNr.ToString() + "-" + i.ToString());
            else
                return FolderNr.ToString();
        }

        public bool ContainsFile(string FullFilePath)
        {
            // Builds the file list for this folder's Nr and loads it. The paths are then compared
            // by exact, case-sensitive string equality, and a folder with no files gives false.
            NCObjectFiles ncFiles = new NCObjectFiles(WTDP, Nr);

            ncFiles.Load();

            return ncFiles.Any(ncof=> ncof.FullFilePath == FullFilePath);
        }
    }
}
