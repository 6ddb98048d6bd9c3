/*
 * Maps one row of the NCFolders table, keyed by Nr, to a revisioned entity that belongs to an NC
 * machine through NCMachineNr. Most setters store a new value only when it differs from the
 * current one, and only then raise OnPropertyChanged with the property's name, so bound views
 * refresh only on real changes. The revision overrides tell the base class which column, entity
 * name and revisions table link this folder to its NCFolderRevision rows. The remaining methods
 * work through WTDP: one finds the highest No per machine, one derives a free folder name from a
 * number, and one checks whether a file is already among this folder's object files.
 */
using System;
using System.Linq;
using System.Data.Common;


using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("NCFolders", KeyName="Nr")]
    public class NCFolder: RevisionedEntity
	{
		[DBFieldInt]
		public int NCMachineNr 
		{
			get { return _NCMachineNr; }
			set 
			{
				if (value != _NCMachineNr) { 
					_NCMachineNr = value;
					OnPropertyChanged ("NCMachineNr");
				} 
			}
		}
		
		/// <summary>
		/// Resolved on first access through GetForeignRelation, which is given _ncMachine by
		/// reference to hold the loaded machine; the cast narrows its result to NCMachine.
		/// </summary>
		public NCMachine ncMachine 
		{
			get { return (NCMachine)GetForeignRelation<NCMachine>(WTDP, this.NCMachineNr, ref _ncMachine); }
		}		

		/// <summary>
		/// Name and No are both marked Copyable = false, and their column names are given in
		/// brackets as quoted SQL identifiers.
		/// </summary>
		[DBFieldString(Copyable = false, DBFieldName = "[Name]")]
		public string Name 
		{
			get { return _Name; }
			set 
			{
				if (value != _Name) { 
					_Name = value;
					OnPropertyChanged ("Name");
				} 
			}
		}
        /// <summary>
        /// Carries no DBField attribute, unlike the mapped properties around it, and raises no
        /// change notification.
        /// </summary>
        public String StoredName { get; set; }

		[DBFieldInt(Copyable = false, DBFieldName = "[No]")]
		public int No 
		{
			get { return _No; }
			set 
			{
				if (value != _No) { 
					_No = value;
					OnPropertyChanged ("No");
				} 
			}
		}

        [DBFieldString(DefaultValue = null)]
        public string Descript1
		{
			get { return _Descript1; }
			set 
			{ 
				if (value != _Descript1) { 
					_Descript1 = value;
					OnPropertyChanged ("Descript1");
				} 
			}
		}
        [DBFieldString(DefaultValue = null)]
        public string Descript2
		{
			get { return _Descript2; }
			set 
			{ 
				if (value != _Descript2) { 
					_Descript2 = value;
					OnPropertyChanged ("Descript2");
				} 
			}
		}
        [DBFieldString(DefaultValue = null)]
        public string Descript3
		{
			get { return _Descript3; }
			set 
			{ 
				if (value != _Descript3) { 
					_Descript3 = value;
					OnPropertyChanged ("Descript3");
				} 
			}
		}
        [DBFieldString(DefaultValue = null)]
        public string Info1
		{
			get { return _Info1; }
			set 
			{ 
				if (value != _Info1) { 
					_Info1 = value;
					OnPropertyChanged ("Info1");
				} 
			}
		}
        [DBFieldString(DefaultValue = null)]
        public string Info2
		{
			get { return _Info2; }
			set 
			{ 
				if (value != _Info2) { 
					_Info2 = value;
					OnPropertyChanged ("Info2");
				} 
			}
		}
        [DBFieldString(DefaultValue = null)]
        public string Info3
		{
			get { return _Info3; }
			set 
			{ 
				if (value != _Info3) { 
					_Info3 = value;
					OnPropertyChanged ("Info3");
				} 
			}
		}
        [DBFieldString(DefaultValue = null)]
        public string Info4
		{
			get { return _Info4; }
			set 
			{ 
				if (value != _Info4) { 
					_Info4 = value;
					OnPropertyChanged ("Info4");
				} 
			}
		}
        [DBFieldString(DefaultValue = null)]
        public string Rem
		{
			get { return _Rem; }
			set 
			{ 
				if (value != _Rem) { 
					_Rem = value;
					OnPropertyChanged ("Rem");
				} 
			}
		}

		[DBFieldInt]
		public int NCFolderStatusNr 
		{
			get { return _NCFolderStatusNr; }
			set 
			{
				if (value != _NCFolderStatusNr) { 
					_NCFolderStatusNr = value;
					OnPropertyChanged ("NCFolderStatusNr");
				} 
			}
		}

        /// <summary>
        /// DateModified and UserIDModified are plain auto-properties, so setting them raises no
        /// OnPropertyChanged.
        /// </summary>
        [DBFieldDateTime(DefaultValue=null)]
        public DateTime? DateModified { get; set; }

        [DBFieldString(DefaultValue = null)]
        public string UserIDModified { get; set; }

        [DBFieldBLOB(DefaultValue = null)]
        public byte[] Picture
        {
            get { return _Picture; }
            set
            {
                // The != test compares array references, not contents: assigning a new array with
                // the same bytes still raises the event, while changing bytes inside the current
                // array raises nothing.
                if (value != _Picture)
                {
                    _Picture = value;
                    OnPropertyChanged("Picture");
                }
            }
        }

        [DBFieldString(DefaultValue=null)]
        public string DrawingIdx
		{
			get { return _DrawingIdx; }
			set 
			{ 
				if (value != _DrawingIdx) { 
					_DrawingIdx = value;
					OnPropertyChanged ("DrawingIdx");
				} 
			}
		}

        [DBFieldString(DefaultValue = null)]
        public string WorkSeq
		{
			get { return _WorkSeq; }
			set 
			{ 
				if (value != _WorkSeq) { 
					_WorkSeq = value;
					OnPropertyChanged ("WorkSeq");
				} 
			}
		}

        [DBFieldDateTime(DefaultValue=null)]
        public DateTime? DateInserted
		{
			get { return _DateInserted; }
			set 
			{ 
				if (value != _DateInserted) { 
					_DateInserted = value;
					OnPropertyChanged ("DateInserted");
				} 
			}
		}

        [DBFieldString(DefaultValue = null)]
        public string UserIDInserted
		{
			get { return _UserIDInserted; }
			set 
			{ 
				if (value != _UserIDInserted) { 
					_UserIDInserted = value;
					OnPropertyChanged ("UserIDInserted");
				} 
			}
		}


		private int _NCMachineNr;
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
        private Byte[] _Picture;
        private string _DrawingIdx;
        private string _WorkSeq;
        private DateTime? _DateInserted;
        private string _UserIDInserted;

		public NCFolder ()
			: base()
		{
            // Both constructors set EntityName to the same value that GetRevisionEntityName
            // returns.
            EntityName = "NCFolder";
		}
		public NCFolder (
			WTDataProvider wtdp,
			long activeNr)
			: base (wtdp, activeNr)
		{
            EntityName = "NCFolder";
        }

        public override string GetRevisionEntityFieldName()
        {
            return "NCFoldersNr";
        }

        public override string GetRevisionEntityName()
        {
            return "NCFolder";
        }

		public override string GetRevisionEntityDescription ()
		{
			return Name + "   " + Descript1;
		}

        public override string GetRevisionsTableName()
        {
            // A throwaway NCFolderRevision instance is created only to read its table name.
            return new NCFolderRevision().GetTableName();
        }

        public override RevisionBase GetRevisionInstance(WTDataProvider wtdp, int nr)
        {
            return new NCFolderRevision(wtdp, nr);
        }

		public override bool HasCascaded()
		{
			return false;
		}

		/// <summary>
		/// HasCascaded returns false, so callers that check it first never reach this; a direct
		/// call throws WTEntityException.
		/// </summary>
		public override DbCommand GetCascadedCommand()
		{
			throw new WTEntityException(
				"Error! NCFolder: the method must not be ever called!");
		}

		/// <summary>
		/// Returns the largest No among rows whose NCMachineNr matches the argument, and throws
		/// WTRecordNotFoundException when the dataset comes back empty; the using block disposes
		/// the dataset on both paths.
		/// </summary>
		public int GetMaxNo(int NCMachineNr)
		{
			using (WTDataSet wt = WTDP.OpenDataset (string.Format(
				"SELECT MAX([No]) AS MaxNo FROM {0} WHERE NCMachineNr = {1};",
				TableName, NCMachineNr)))
			{
				if (wt.IsEmpty() == false)
				{
					return wt.GetFieldValueAsInt("MaxNo");
				}
				else
				{
					throw new WTRecordNotFoundException(string.Format(
						"No records is found in {0} table.", TableName));
				}
			}
		}

		/// <summary>
		/// Probes the Name column for FolderNr, then FolderNr-1, FolderNr-2 and so on, and returns
		/// the first candidate that no row has; for example, if 42 and 42-1 exist, the loop runs
		/// twice and returns 42-2, while if 42 is free it returns 42 with no suffix.
		/// </summary>
		public string GetNewFolderName(long FolderNr)
		{
			int i = 0;
			WTDataSet wt = WTDP.OpenDataset (string.Format(
				"SELECT Name FROM {0} WHERE Name = '{1}'",
				TableName, FolderNr));
			while(!wt.IsEmpty())
			{
				i++;
				// Each dataset is disposed before the next probe replaces it, and the last one is
				// disposed after the loop.
				wt.Dispose();
				wt = WTDP.OpenDataset (string.Format(
					"SELECT Name FROM {0} WHERE Name = '{1}'",
					TableName,FolderNr.ToString() +  "-" + i.ToString()));
			}
			wt.Dispose();
			if (i != 0)
				return FolderNr.ToString() +  "-" + i.ToString();
			else
				return FolderNr.ToString();
		}

        /// <summary>
        /// Applies only for this folder other entities may carry the same file in their own child-folders!
        /// </summary>
        /// <param name="FullFilePath"></param>
        /// <returns></returns>
        public bool ContainsFile(string FullFilePath)
        {
            // Loads every object file linked to this folder's Nr on each call, then matches the
            // full path ignoring case, so paths that differ only in letter case count as equal.
            NCObjectFiles folderFiles =  new NCObjectFiles(WTDP, this.Nr);
            folderFiles.Load();

            return folderFiles.Any(ncof => ncof.FullFilePath.Equals(FullFilePath, StringComparison.InvariantCultureIgnoreCase));
        }
	}
}
