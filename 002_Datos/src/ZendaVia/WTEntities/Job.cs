/*
 * Maps one row of the Jobs table, keyed by ID, to an entity whose persisted properties raise
 * OnPropertyChanged only when a new value differs from the stored one. Setting a foreign-key
 * number (MLocationId, ToolListNr or NCFolderNr) immediately builds the related entity from the
 * same data provider, and for a non-null number it loads that entity through FillData, so these
 * setters reach the database. The S00 to S80 date and user pairs record each stage of job control.
 * DBInsert stamps the creation date and user before the base insert, and a database load ends with
 * Changed reset to false.
 */
using System;
using Datos.WTNT.Util;
using System.Runtime.InteropServices;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Summary description for Jobs.
    /// </summary>
    [DBTable("Jobs", KeyName="ID"), ComVisible(false)]
    public class Job : WTDataBoundWithNumNoAutoKey
    {
        /// <summary>
        /// Backing field for the key; the constructor that takes an id sets it through the
        /// property.
        /// </summary>
        private long _ID;
        [DBFieldLong(Selectable=false)]
        public long ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public int IDAsInt
        {
            // Convert.ToInt32 throws OverflowException for IDs outside the int range, for example
            // 3,000,000,000; the setter widens the int to long.
            get { return System.Convert.ToInt32(ID); }
            set { ID = value; }
        }

        /// <summary>
        /// </summary>
        private string _OrderNo;

        [DBFieldString]
        public string OrderNo
        {
            get { return _OrderNo; }
            set
            {
                // Assigning the value already stored raises no notification; the same check guards
                // every notifying setter below.
                if (value != _OrderNo)
                {
                    _OrderNo = value;
                    this.OnPropertyChanged("OrderNo");
                }
            }
        }



        /// <summary>
        /// point of origin of job
        /// </summary>
        private int? _MLocationId;
        /// <summary>
        /// Replaced whenever MLocationId changes: null for a null id, otherwise a Location loaded
        /// for that id.
        /// </summary>
        public Location MLocation;

        // Foreign Key: MLocationID Related to Location Table
        [DBFieldNullableLong]
        public int? MLocationId
        {
            get { return _MLocationId; }
            set
            {
                if (value != _MLocationId)
                {
                    _MLocationId = value;

                    // Fill the MLocation Entity binded to MLocationId foreign key
                    if (!_MLocationId.HasValue)
                        MLocation = null;
                    else
                    {
                        // Uses the provider from the base class, so the job has to be built with a
                        // data provider before this id is set.
                        MLocation = new Location(base.WTDP, MLocationId.Value);
                        MLocation.FillData(true);
                    }
                    // Raised after the related Location is in place, so handlers see MLocation
                    // matching the new id.
                    this.OnPropertyChanged("MLocationId");
                }
            }
        }

        /// <summary>
        /// preparation date
        /// </summary>
        private DateTime _PrepDate;
        [DBFieldDateTime]
        public DateTime PrepDate
        {
            get { return _PrepDate; }
            set
            {
                // DateTime is compared by value, so assigning an equal date raises nothing.
                if (value != _PrepDate)
                {
                    _PrepDate = value;
                    this.OnPropertyChanged("PrepDate");
                }
            }
        }

        /// <summary>
        /// end date
        /// </summary>
        private DateTime _EndDate;
        [DBFieldDateTime]
        public DateTime EndDate
        {
            get { return _EndDate; }
            set
            {
                if (value != _EndDate)
                {
                    _EndDate = value;
                    this.OnPropertyChanged("EndDate");
                }
            }
        }

        /// <summary>
        /// comment
        /// </summary>
        private string _Rem;
        [DBFieldString]
        public string Rem
        {
            get { return _Rem; }
            set
            {
                if (value != _Rem)
                {
                    _Rem = value;
                    this.OnPropertyChanged("Rem");
                }
            }
        }

        /// <summary>
        /// date of modification
        /// </summary>
        [DBFieldDateTime(Copyable = false)]
        public DateTime MDate { get; set; }

        /// <summary>
        /// User of modification
        /// </summary>       
        [DBFieldString(Copyable = false)]
        public string MUser { get; set; }

        /// <summary>
        /// Number of sheets to process
        /// </summary>
        private int _Qty;
        /// <summary>
        /// Number of sheets, stored as an int column.
        /// </summary>
        [DBFieldInt]
        public int Qty
        {
            get { return _Qty; }
            set
            {
                if (value != _Qty)
                {
                    _Qty = value;
                    this.OnPropertyChanged("Qty");
                }
            }
        }

        // Creation date
        private DateTime _GDate;
        /// <summary>
        /// DBInsert overwrites this with the current time.
        /// </summary>
        [DBFieldDateTime(Copyable = false)]
        public DateTime GDate
        {
            get { return _GDate; }
            set
            {
                if (value != _GDate)
                {
                    _GDate = value;
                    this.OnPropertyChanged("GDate");
                }
            }
        }

        // Creator
        private string _GUser;
        /// <summary>
        /// DBInsert overwrites this with the application user's name.
        /// </summary>
        [DBFieldString(Copyable = false)]
        public string GUser
        {
            get { return _GUser; }
            set
            {
                if (value != _GUser)
                {
                    _GUser = value;
                    this.OnPropertyChanged("GUser");
                }
            }
        }

        /// <summary>
        /// status of the job
        /// </summary>
        private int _Status;
        [DBFieldInt(Copyable = false)]
        public int Status
        {
            get { return _Status; }
            set
            {
                if (value != _Status)
                {
                    _Status = value;
                    this.OnPropertyChanged("Status");
                }
            }
        }

        /// <summary>
        /// TOOLS2 ID related to ToolLists table
        /// </summary>
        private int? _ToolListNr;
        /// <summary>
        /// Public field, rebuilt by the ToolListNr setter.
        /// </summary>
        public ToolListBase toolList;
        [DBFieldNullableLong]
        public int? ToolListNr
        {
            get { return _ToolListNr; }
            set
            {
                if (value != _ToolListNr)
                {
                    _ToolListNr = value;
                    
                    // Unlike MLocation, clearing the number leaves a ToolListBase with number 0
                    // that is never filled, not null, so the ToolList getters read from that
                    // unfilled object.
                    if (!_ToolListNr.HasValue)
                        toolList = new ToolListBase(base.WTDP, 0);
                    else
                    {
                        toolList = new ToolListBase(base.WTDP, _ToolListNr.Value);
                        // FillData(true) loads the tool list now, which is where ToolListIdent and
                        // ToolListDescript get their values.
                        toolList.FillData(true);
                    }

                    this.OnPropertyChanged("ToolListNr");
                }
            }
        }

        /// <summary>
        /// Get the tool list ident. Concat ident, revision, index0, index1, index2, index3
        /// </summary>
        public string ToolListIdent
        {
            get
            {
                // Null only while ToolListNr has never changed from its initial null, for example
                // on a new job.
                if (toolList == null)
                    return string.Empty;
                else
                    return toolList.Ident;
                    
            }
        }

        /// <summary>
        /// Get the tool list Descript with editiondate
        /// </summary>
        public string ToolListDescript
        {
            get
            {
                if (toolList == null)
                    return string.Empty;
                else
                    return toolList.Descript;
            }
        }

        // TOOLS.Nr of presetting list
        private long? _PSToolListNr;
        /// <summary>
        /// Typed long? unlike the other foreign numbers, and no related object is loaded for it.
        /// </summary>
        [DBFieldNullableLong(Copyable = false)]
        public long? PSToolListNr
        {
            get { return _PSToolListNr; }
            set
            {
                if (value != _PSToolListNr)
                {
                    _PSToolListNr = value;
                    this.OnPropertyChanged("PSToolListNr");
                }
            }
        }

        /// <summary>
        /// the NCFolderNr that belongs to this job
        /// </summary>
        private int? _NCFolderNr;
        /// <summary>
        /// Private; reached only through the NCFolder getters below.
        /// </summary>
        private NCFolder ncFolder;
        [DBFieldNullableLong]
        public int? NCFolderNr
        {
            get { return _NCFolderNr; }
            set
            {
                if (value != _NCFolderNr)
                {
                    _NCFolderNr = value;
                    // As with ToolListNr, clearing the number leaves an unfilled NCFolder with
                    // number 0 instead of null.
                    if (!_NCFolderNr.HasValue)
                        ncFolder = new NCFolder(base.WTDP, 0);
                    else
                    {
                        ncFolder = new NCFolder(base.WTDP, _NCFolderNr.Value);
                        ncFolder.FillData(true);
                    }
                    this.OnPropertyChanged("NCFolderNr");
                }
            }
        }

        /// <summary>
        /// Only the (provider, id) constructor and a changed NCFolderNr create ncFolder, so a job
        /// made by the other constructors has none until NCFolderNr is set to a number. Until
        /// then these getters return empty strings and 0.
        /// </summary>
        public string NCFolderName
        {
            get { return ncFolder == null ? string.Empty : ncFolder.Name; }
        }

        public string NCFolderDescript1
        {
            get { return ncFolder == null ? string.Empty : ncFolder.Descript1; }
        }

        public int NCFolderNCMachineNr
        {
            // With no folder object this returns 0, so 0 cannot be told apart from a folder whose
            // machine number is 0.
            get { return ncFolder == null ? 0 : ncFolder.NCMachineNr; }
        }

        /// <summary>
        /// the total time this job needs to complete
        /// </summary>
        private long _Effort;
        /// <summary>
        /// Total time as a long; the unit is not set here.
        /// </summary>
        [DBFieldLong]
        public long Effort
        {
            get { return _Effort; }
            set
            {
                if (value != _Effort)
                {
                    _Effort = value;
                    this.OnPropertyChanged("Effort");
                }
            }
        }

        #region quit control
        /// <summary>
        /// Start of the make job status control
        /// </summary>
        private DateTime? _S00Date;
        /// <summary>
        /// Nullable with a null default, so a job starts with no date for this stage.
        /// </summary>
        [DBFieldDateTime(DefaultValue = null, Copyable = false)]
        public DateTime? S00Date
        {
            get { return _S00Date; }
            set
            {
                // Nullable comparison: null against a date counts as a change, and two nulls do
                // not.
                if (value != _S00Date)
                {
                    _S00Date = value;
                    this.OnPropertyChanged("S00Date");
                }
            }
        }

        /// <summary>
        /// User who has done start job confirmation
        /// </summary>
        private string _S00User;
        [DBFieldString(Copyable = false)]
        public string S00User
        {
            get { return _S00User; }
            set
            {
                if (value != _S00User)
                {
                    _S00User = value;
                    this.OnPropertyChanged("S00User");
                }
            }
        }

        /// <summary>
        /// NC-list status control: Date
        /// </summary>
        private DateTime? _S10Date;
        /// <summary>
        /// Same nullable pattern as S00Date, with S10User alongside it.
        /// </summary>
        [DBFieldDateTime(DefaultValue = null, Copyable = false)]
        public DateTime? S10Date
        {
            get { return _S10Date; }
            set
            {
                if (value != _S10Date)
                {
                    _S10Date = value;
                    this.OnPropertyChanged("S10Date");
                }
            }
        }

        /// <summary>
        /// NC-list status control: User
        /// </summary>
        private string _S10User;
        [DBFieldString(Copyable = false)]
        public string S10User
        {
            get { return _S10User; }
            set
            {
                if (value != _S10User)
                {
                    _S10User = value;
                    this.OnPropertyChanged("S10User");
                }
            }
        }

        /// <summary>
        /// Material preparation status control: Date
        /// </summary>
        private DateTime? _S20Date;
        /// <summary>
        /// Same nullable pattern as S00Date, with S20User alongside it.
        /// </summary>
        [DBFieldDateTime(DefaultValue = null, Copyable = false)]
        public DateTime? S20Date
        {
            get { return _S20Date; }
            set
            {
                if (value != _S20Date)
                {
                    _S20Date = value;
                    this.OnPropertyChanged("S20Date");
                }
            }
        }

        /// <summary>
        /// Material preparation status control: User
        /// </summary>
        private string _S20User;
        [DBFieldString(Copyable = false)]
        public string S20User
        {
            get { return _S20User; }
            set
            {
                if (value != _S20User)
                {
                    _S20User = value;
                    this.OnPropertyChanged("S20User");
                }
            }
        }

        /// <summary>
        /// preparation status control: Date
        /// </summary>
        private DateTime? _S30Date;
        /// <summary>
        /// Same nullable pattern as S00Date, with S30User alongside it.
        /// </summary>
        [DBFieldDateTime(DefaultValue = null, Copyable = false)]
        public DateTime? S30Date
        {
            get { return _S30Date; }
            set
            {
                if (value != _S30Date)
                {
                    _S30Date = value;
                    this.OnPropertyChanged("S30Date");
                }
            }
        }

        /// <summary>
        /// preparation status control: User
        /// </summary>
        private string _S30User;
        [DBFieldString(Copyable = false)]
        public string S30User
        {
            get { return _S30User; }
            set
            {
                if (value != _S30User)
                {
                    _S30User = value;
                    this.OnPropertyChanged("S30User");
                }
            }
        }

        /// <summary>
        /// machining status control: Date
        /// </summary>
        private DateTime? _S40Date;
        /// <summary>
        /// Same nullable pattern as S00Date, with S40User alongside it.
        /// </summary>
        [DBFieldDateTime(DefaultValue = null, Copyable = false)]
        public DateTime? S40Date
        {
            get { return _S40Date; }
            set
            {
                if (value != _S40Date)
                {
                    _S40Date = value;
                    this.OnPropertyChanged("S40Date");
                }
            }
        }

        /// <summary>
        /// machining status control: User
        /// </summary>
        private string _S40User;
        [DBFieldString(Copyable = false)]
        public string S40User
        {
            get { return _S40User; }
            set
            {
                if (value != _S40User)
                {
                    _S40User = value;
                    this.OnPropertyChanged("S40User");
                }
            }
        }

        /// <summary>
        /// unloading status control: Date
        /// </summary>
        private DateTime? _S50Date;
        /// <summary>
        /// Same nullable pattern as S00Date, with S50User alongside it.
        /// </summary>
        [DBFieldDateTime(DefaultValue = null, Copyable = false)]
        public DateTime? S50Date
        {
            get { return _S50Date; }
            set
            {
                if (value != _S50Date)
                {
                    _S50Date = value;
                    this.OnPropertyChanged("S50Date");
                }
            }
        }

        /// <summary>
        /// unloading status control: User
        /// </summary>
        private string _S50User;
        [DBFieldString(Copyable = false)]
        public string S50User
        {
            get { return _S50User; }
            set
            {
                if (value != _S50User)
                {
                    _S50User = value;
                    this.OnPropertyChanged("S50User");
                }
            }
        }

        /// <summary>
        /// quality control status control: Date
        /// </summary>
        private DateTime? _S60Date;
        /// <summary>
        /// Same nullable pattern as S00Date, with S60User alongside it.
        /// </summary>
        [DBFieldDateTime(DefaultValue = null, Copyable = false)]
        public DateTime? S60Date
        {
            get { return _S60Date; }
            set
            {
                if (value != _S60Date)
                {
                    _S60Date = value;
                    this.OnPropertyChanged("S60Date");
                }
            }
        }

        /// <summary>
        /// quality control status control: User
        /// </summary>
        private string _S60User;
        [DBFieldString(Copyable = false)]
        public string S60User
        {
            get { return _S60User; }
            set
            {
                if (value != _S60User)
                {
                    _S60User = value;
                    this.OnPropertyChanged("S60User");
                }
            }
        }

        /// <summary>
        /// tooling status control: Date
        /// </summary>
        private DateTime? _S70Date;
        /// <summary>
        /// Same nullable pattern as S00Date, with S70User alongside it.
        /// </summary>
        [DBFieldDateTime(DefaultValue = null, Copyable = false)]
        public DateTime? S70Date
        {
            get { return _S70Date; }
            set
            {
                if (value != _S70Date)
                {
                    _S70Date = value;
                    this.OnPropertyChanged("S70Date");
                }
            }
        }

        /// <summary>
        /// tooling status control: User
        /// </summary>
        private string _S70User;
        [DBFieldString(Copyable = false)]
        public string S70User
        {
            get { return _S70User; }
            set
            {
                if (value != _S70User)
                {
                    _S70User = value;
                    this.OnPropertyChanged("S70User");
                }
            }
        }

        /// <summary>
        /// making verification: Date
        /// </summary>
        private DateTime? _S80Date;
        /// <summary>
        /// Same nullable pattern as S00Date, with S80User alongside it; this is the last stage
        /// pair.
        /// </summary>
        [DBFieldDateTime(DefaultValue = null, Copyable = false)]
        public DateTime? S80Date
        {
            get { return _S80Date; }
            set
            {
                if (value != _S80Date)
                {
                    _S80Date = value;
                    this.OnPropertyChanged("S80Date");
                }
            }
        }

        /// <summary>
        /// making verification: User
        /// </summary>
        private string _S80User;
        /// <summary>
        /// String comparison is ordinal through !=, so values that differ only in case count as a
        /// change.
        /// </summary>
        [DBFieldString(Copyable = false)]
        public string S80User
        {
            get { return _S80User; }
            set
            {
                if (value != _S80User)
                {
                    _S80User = value;
                    this.OnPropertyChanged("S80User");
                }
            }
        }
        #endregion

        /// <summary>
        /// No provider and no ncFolder, so the NCFolder getters return empty values until
        /// NCFolderNr changes.
        /// </summary>
        public Job()
        {
        }

        /// <summary>
        /// ID stays 0 and ncFolder stays null.
        /// </summary>
        public Job(WTDataProvider _wtdp)
            : base(_wtdp)
        {
        }

        public Job(WTDataProvider _wtdp, long id) : base(_wtdp)
        {
            ID = id;
            // Creates an unfilled NCFolder with number 0, so the NCFolder getters read from that
            // object instead of falling back to empty values.
            this.ncFolder = new NCFolder(this.WTDP, 0);
        }

        protected override void FillDataFromWTDataSet(WTDataSet wtds)
        {
            base.FillDataFromWTDataSet(wtds);
            // Runs after the base load, so a job just read from the database starts as unchanged.
            this.Changed = false;
        }

        public override long DBInsert()
        {
            // Local time; any GDate or GUser set before the insert is overwritten.
            this.GDate = DateTime.Now;
            // Needs ZendaViaApplication.appUser to be set before the insert.
            this.GUser = ZendaViaApplication.appUser.Name;
            return base.DBInsert();
        } // end of DBInsert

        public override string ToString()
        {
            // toolList is formatted through its own ToString, and a null list prints as empty.
            return string.Format("{0} instance: Id={1}, MLocationId='{2}', ToolList={3}...",
                                    GetType().Name, ID, MLocationId, toolList);
        }
    }
}
