/*
 * Maps one row of the Parts table, keyed by ID, onto an entity with change-notifying properties,
 * each DBField attribute declaring a column and its default. Catalog rows flow in through
 * FillDataFromCatalog, which sets the key fields and then delegates to ReplaceDataFromCatalog for
 * the data columns. Inserts go through DBInsert, which fixes owner keys before binding parameters.
 * Revision support comes from overrides that name the PartRevision entity, table and key field;
 * the cutter and cut-data members key everything off ID. Parts never report cascaded children.
 */
using System;
using System.Data.Common;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("Parts", KeyName = "ID")]
    public class Part : ToolPartBase, IUpdatableFromCat, IHasOwner
    {
        public Part()
        { }

        /// <summary>
        /// The base is built with key 0 and activeNr is kept as ID instead; Convert.ToInt32 throws
        /// OverflowException if activeNr is outside the int range.
        /// </summary>
        public Part(WTDataProvider wtdp, long activeNr)
            : base(wtdp, 0)
        {
            ID = Convert.ToInt32(activeNr);
            UID = null;
            UNr = null;
            // Starts the modification date at the library's minimum date, so
            // ReplaceDataFromCatalog treats any real catalog UMDate as newer and copies it with
            // its USign.
            UMDate = WTConst.DATETIME_MIN_VALUE;
            EntityName = "Part";

            // Exactly one cut-data list is created, chosen by the provider's major version: below
            // 6 uses the older list type, 6 and above the "10" type, so the other field stays
            // unset.
            if (wtdp.Version.Major < 6)
                _CutDataList = new PartCutDataList(WTDP, 0);
            else
                _CutDataList10 = new PartCutDataList10(WTDP, 0);
        }

        #region EntityProperties
        [DBFieldLong(Copyable = false)]
        public override long Nr
        {
            get { return base.Nr; }
            set { base.Nr = value; }
        }

        /// <summary>
        /// Primary key of the Parts table; marked non-copyable like Nr, so copying an entity does
        /// not carry over its identity.
        /// </summary>
        [DBFieldInt(Copyable = false)]
        public int ID { get; set; }

        #region property ZMin
        private float _ZMin;
        [DBFieldFloat]
        public float ZMin
        {
            get { return _ZMin; }
            // Change notification fires only when the value actually differs, so assigning the
            // same value again raises nothing; the other wrapped properties follow the same
            // pattern, and for nullable ones null to null counts as no change.
            set
            {
                if (value != _ZMin)
                {
                    _ZMin = value;
                    OnPropertyChanged("ZMin");
                }
            }
        }
        #endregion

        #region property MID
        private string _MID;
        [DBFieldString]
        public string MID
        {
            get { return _MID; }
            set
            {
                if (value != _MID)
                {
                    _MID = value;
                    OnPropertyChanged("MID");
                }
            }
        }
        #endregion

        #region property Adapt
        private string _Adapt;
        [DBFieldString(DefaultValue = null)]
        public string Adapt
        {
            get { return _Adapt; }
            set
            {
                if (value != _Adapt)
                {
                    _Adapt = value;
                    OnPropertyChanged("Adapt");
                }
            }
        }
        #endregion

        #region property UID
        private string _UID;
        [DBFieldString(DefaultValue = null)]
        public string UID
        {
            get { return _UID; }
            set
            {
                if (value != _UID)
                {
                    _UID = value;
                    OnPropertyChanged("UID");
                }
            }
        }
        #endregion

        #region property UNr
        private int? _UNr;
        [DBFieldInt(DefaultValue = null)]
        public int? UNr
        {
            get { return _UNr; }
            set
            {
                if (value != _UNr)
                {
                    _UNr = value;
                    OnPropertyChanged("UNr");
                }
            }
        }
        #endregion

        #region property Cutter
        private bool _Cutter;
        [DBFieldBool]
        public bool Cutter
        {
            get { return _Cutter; }
            set
            {
                if (value != _Cutter)
                {
                    _Cutter = value;
                    OnPropertyChanged("Cutter");
                }
            }
        }
        #endregion

        #region property UMDate
        /// <summary>
        /// Auto-property, so unlike its neighbours setting it raises no OnPropertyChanged; the same
        /// holds for USign.
        /// </summary>
        [DBFieldDateTime(DefaultValue = null)]
        public DateTime? UMDate { get; set; }
        #endregion

        #region property USign
        [DBFieldString(DefaultValue = null)]
        public string USign { get; set; }
        #endregion

        #region property OwnerNr
        private short _OwnerNr;
        [DBFieldShort(DefaultValue = null)]
        public short OwnerNr
        {
            get { return _OwnerNr; }
            set
            {
                if (value != _OwnerNr)
                {
                    _OwnerNr = value;
                    OnPropertyChanged("OwnerNr");
                }
            }
        }
        #endregion

        #region property MeasurePoint
        private bool _MeasurePoint;
        [DBFieldBool]
        public bool MeasurePoint
        {
            get { return _MeasurePoint; }
            set
            {
                if (value != _MeasurePoint)
                {
                    _MeasurePoint = value;
                    OnPropertyChanged("MeasurePoint");
                }
            }
        }
        #endregion

        #region property SpinArc
        private float? _SpinArc;
        [DBFieldFloat(DefaultValue = null)]
        public float? SpinArc
        {
            get { return _SpinArc; }
            set
            {
                if (value != _SpinArc)
                {
                    _SpinArc = value;
                    OnPropertyChanged("SpinArc");
                }
            }
        }
        #endregion

        #region property SpinDir
        private short? _SpinDir;
        [DBFieldShort(DefaultValue = (short)1)]
        public short? SpinDir
        {
            get { return _SpinDir; }
            set
            {
                if (value != _SpinDir)
                {
                    _SpinDir = value;
                    OnPropertyChanged("SpinDir");
                }
            }
        }
        #endregion

        #region property Height
        private float? _Height;
        [DBFieldFloat(DefaultValue = null)]
        public float? Height
        {
            get { return _Height; }
            set
            {
                if (value != _Height)
                {
                    _Height = value;
                    OnPropertyChanged("Height");
                }
            }
        }
        #endregion

        #region property NeckDia
        private float? _NeckDia;
        [DBFieldFloat(DefaultValue = null)]
        public float? NeckDia
        {
            get { return _NeckDia; }
            set
            {
                if (value != _NeckDia)
                {
                    _NeckDia = value;
                    OnPropertyChanged("NeckDia");
                }
            }
        }
        #endregion

        #region property UseLength
        private float? _UseLength;
        [DBFieldFloat(DefaultValue = null)]
        public float? UseLength
        {
            get { return _UseLength; }
            set
            {
                if (value != _UseLength)
                {
                    _UseLength = value;
                    OnPropertyChanged("UseLength");
                }
            }
        }
        #endregion

        #region property InfoLink1
        private string _InfoLink1;
        [DBFieldString(DefaultValue = null)]
        public virtual string InfoLink1
        {
            get { return _InfoLink1; }
            set
            {
                if (value != _InfoLink1)
                {
                    _InfoLink1 = value;
                    OnPropertyChanged("InfoLink1");
                }
            }
        }
        #endregion

        #region property InfoLink2
        private string _InfoLink2;
        [DBFieldString(DefaultValue = null)]
        public virtual string InfoLink2
        {
            get { return _InfoLink2; }
            set
            {
                if (value != _InfoLink2)
                {
                    _InfoLink2 = value;
                    OnPropertyChanged("InfoLink2");
                }
            }
        }
        #endregion

        #region property WearPart
        private bool _WearPart;
        [DBFieldBool(DefaultValue = false)]
        public bool WearPart
        {
            get { return _WearPart; }
            set
            {
                if (value != _WearPart)
                {
                    _WearPart = value;
                    OnPropertyChanged("WearPart");
                }
            }
        }
        #endregion

        #region property PackageSize
        private short? _PackageSize;
        /// <summary>
        /// The attribute default is 1, while the backing field starts as null until a value is
        /// assigned or loaded.
        /// </summary>
        [DBFieldShort(DefaultValue = (short)1)]
        public short? PackageSize
        {
            get { return _PackageSize; }
            set
            {
                if (value != _PackageSize)
                {
                    _PackageSize = (short?)value;
                    OnPropertyChanged("PackageSize");
                }
            }
        }
        #endregion

        #region property IsUnique
        private bool _IsUnique;
        [DBFieldBool(DefaultValue = false)]
        public bool IsUnique
        {
            get { return _IsUnique; }
            set
            {
                if (value != _IsUnique)
                {
                    _IsUnique = value;
                    OnPropertyChanged("IsUnique");
                }
            }
        }
        #endregion

        #region property YInfluence
        private float? _YInfluence;
        [DBFieldFloat(DefaultValue = null)]
        public float? YInfluence
        {
            get { return _YInfluence; }
            set
            {
                if (value != _YInfluence)
                {
                    _YInfluence = value;
                    OnPropertyChanged("YInfluence");
                }
            }
        }
        #endregion

        #region property ArcInfluenceX
        private short? _ArcInfluenceX;
        [DBFieldShort(DefaultValue = null)]
        public short? ArcInfluenceX
        {
            get { return _ArcInfluenceX; }
            set
            {
                if (value != _ArcInfluenceX)
                {
                    _ArcInfluenceX = value;
                    OnPropertyChanged("ArcInfluenceX");
                }
            }
        }
        #endregion

        #region property ArcInfluenceZ
        private short? _ArcInfluenceZ;
        [DBFieldShort(DefaultValue = null)]
        public short? ArcInfluenceZ
        {
            get { return _ArcInfluenceZ; }
            set
            {
                if (value != _ArcInfluenceZ)
                {
                    _ArcInfluenceZ = value;
                    OnPropertyChanged("ArcInfluenceZ");
                }
            }
        }
        #endregion

        #region property MasksSubNr
        private short? _MasksSubNr;
        [DBFieldShort(DefaultValue = null)]
        public virtual short? MasksSubNr
        {
            get { return _MasksSubNr; }
            set
            {
                if (value != _MasksSubNr)
                {
                    _MasksSubNr = value;
                    OnPropertyChanged("MasksSubNr");
                }
            }
        }
        #endregion

        #region property InfoLink
        private string _InfoLink;
        [DBFieldString(DefaultValue = null)]
        public string InfoLink
        {
            get { return _InfoLink; }
            set
            {
                if (value != _InfoLink)
                {
                    _InfoLink = value;
                    OnPropertyChanged("InfoLink");
                }
            }
        }
        #endregion

        #region property UClass
        private int? _UClass;
        [DBFieldInt(DefaultValue = null)]
        public int? UClass
        {
            get { return _UClass; }
            set
            {
                if (value != _UClass)
                {
                    _UClass = value;
                    OnPropertyChanged("UClass");
                }
            }
        }
        #endregion

        #region property GroupID
        private int _GroupID;
        [DBFieldInt(DefaultValue = null)]
        public int GroupID
        {
            get { return _GroupID; }
            set
            {
                if (value != _GroupID)
                {
                    _GroupID = value;
                    OnPropertyChanged("GroupID");
                }
            }
        }
        #endregion

        #region property PartPicID
        private int? _PartPicID;
        [DBFieldInt(DefaultValue = null)]
        public virtual int? PartPicID
        {
            get { return _PartPicID; }
            set
            {
                if (value != _PartPicID)
                {
                    _PartPicID = value;
                    OnPropertyChanged("PartPicID");
                }
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Appends the ID column to the generated insert field list so that the insert statement
        /// includes it.
        /// </summary>
        [Obsolete("Base member is obsolete, so this one should be either")]
        protected override string GetInsertFieldsAsString()
        {
            return GetFieldsAsString("", true) + ", ID";
        }

        /// <summary>
        /// Binds all mapped fields first, then binds the extra ID parameter to null rather than to
        /// this object's ID property.
        /// </summary>
        protected override void AssignValuesToInsertParameters()
        {
            AssignValuesToCommandParameters(InsertCommand);
            AssignValueToCommandParameter(InsertCommand, "ID", null);
        }

        /// <summary>
        /// Makes the owner keys consistent, binds the insert parameters, runs the command and
        /// returns the ID property; any exception is wrapped in WTDataBoundException naming this
        /// entity via ToString.
        /// </summary>
        public override long DBInsert(out int affected)
        {
            DbConnection cn = WTDP.GetConnection(true);

            try
            {
                // When the owner keys don't agree, new keys are set from the current user
                // settings' MasterOwnerNr before the parameters are bound, so the inserted row
                // carries the corrected keys.
                if (!FKOwner.AreOwnerKeysConsistent(this))
                    FKOwner.SetNewKeys(this, AppUserSettings.GetInstance().MasterOwnerNr);
                AssignValuesToInsertParameters();
                affected = WTDP.ExecuteNonQuery(InsertCommand, cn);
            }
            catch (Exception ex)
            {
                throw new WTDataBoundException(String.Format("DBInsert transaction failed for {0}", this), ex);
            }

            WTDP.ReleaseConnection(cn);
            // The returned value is the in-memory ID; nothing here reads a key back from the
            // database.
            return ID;
        }

        /// <summary>
        /// Lazily builds the cutter: on first read it creates a PartCutter keyed by ID and fills it
        /// from this part, and later reads return the stored instance until the setter replaces it.
        /// </summary>
        public override Cutter TPCutter
        {
            get
            {
                if (base.TPCutter == null)
                {
                    base.TPCutter = new PartCutter(WTDP, ID);
                    ((PartCutter)_TPCutter).FillFromPart(this);
                }
                return base.TPCutter;
            }
            set
            {
                base.TPCutter = value;
            }
        }

        public override string CutDataWTReportingLocation
        {
            get { return "1-Parts"; }
        }

        /// <summary>
        /// Cut-data rows for a part are parented by its ID, not by Nr.
        /// </summary>
        protected override int CutDataListParentValue
        {
            get 
            {
                return ID;
            }
        }

        public override string ToString()
        {
            return String.Format("{0}, ID={1}, OwnerNr={2}, UNr={3}, UClass={4}, UID={5}, MID='{6}', GroupID={7}", 
                                 base.ToString(), ID, OwnerNr, UNr, UClass, UID, MID, GroupID);
        }

        public override string GetRevisionEntityFieldName()
        {
            return "PartID";
        }
        protected override long RevisionEntityKey { get { return ID; } }

        public override string GetRevisionEntityName()
        {
            return "Part";
        }

        /// <summary>
        /// Prefixes the description with UNr and a space unless UNr is 0; e.g. UNr=12,
        /// Descript="Drill" gives "12 Drill", and UNr=0 gives "Drill". A null UNr is not equal to
        /// 0, and null + " " yields " ", so the result then starts with a space.
        /// </summary>
        public override string CutDataEntityDescription
        {
            get 
            {
                return String.Format("{0}{1}", (UNr == 0) ? "" : UNr + " ", Descript);
            }
        }

        public override string GetRevisionEntityDescription()
        {
            return MID + "   " + Descript;
        }

        /// <summary>
        /// Creates a throwaway PartRevision only to ask it for its table name.
        /// </summary>
        public override string GetRevisionsTableName()
        {
            PartRevision pr = new PartRevision();
            return pr.GetTableName();
        }

        public override RevisionBase GetRevisionInstance(WTDataProvider wtdp, int nr)
        {
            return new PartRevision(wtdp, nr);
        }

        /// <summary>
        /// Parts have no cascaded children, so callers must check this before asking for the
        /// cascaded command, which always throws.
        /// </summary>
        public override bool HasCascaded()
        {
            return false;
        }

        public override DbCommand GetCascadedCommand()
        {
            throw new WTEntityException("Error! Part: the method GetCascadedCommand() must not ever be called!");
        }

        /// <summary>
        /// Loads from the first row of the default table; a table with no rows makes the Rows[0]
        /// access throw.
        /// </summary>
        protected override void FillDataFromWTDataSet(WTDataSet wtds)
        {
            FillDataFromWTDataSet(wtds.GetDefaultTable().Rows[0]);
        }

        /// <summary>
        /// Factory used when loading from the catalog: widens the int key to long and passes it to
        /// the constructor, which stores it as ID.
        /// </summary>
        public WTDataBound GetWTDataBoundInstance(WTDataProvider wtdp, int keyvalue)
        {
            return new Part(wtdp, Convert.ToInt64(keyvalue));
        }

        /// <summary>
        /// Sets the identity fields ID, Nr and OwnerNr, which ReplaceDataFromCatalog leaves
        /// untouched, so a later replace refreshes the data without changing which row this object
        /// is.
        /// </summary>
        public void FillDataFromCatalog(System.Data.DataRow dr)
        {
            ID = WTDataProvider.GetFieldValueAsInt(dr, "ID");
            Nr = WTDataProvider.GetFieldValueAsInt(dr, "Nr");
            OwnerNr = WTDataProvider.GetFieldValueAsShort(dr, "OwnerNr");

            ReplaceDataFromCatalog(dr);
        }

        /// <summary>
        /// Copies the catalog's data columns over the current values after the base class copies
        /// its own; each assignment goes through the setters, so only the values that actually
        /// change raise notifications.
        /// </summary>
        public override void ReplaceDataFromCatalog(System.Data.DataRow dr)
        {
            base.ReplaceDataFromCatalog(dr);
            MeasurePoint = WTDataProvider.GetFieldValueAsBool(dr, "MeasurePoint");
            SpinArc = WTDataProvider.GetFieldValueAsFloat(dr, "SpinArc");
            // SpinDir is read as a nullable int so that a database null stays null instead of
            // becoming a number before the narrowing to short.
            int? tmp = WTDataProvider.GetFieldValueAsNullableInt(dr, "SpinDir");
            SpinDir = tmp == null ? null :(short?)tmp;
            NeckDia = WTDataProvider.GetFieldValueAsFloat(dr, "NeckDia");
            UseLength = WTDataProvider.GetFieldValueAsFloat(dr, "UseLength");
            InfoLink1 = WTDataProvider.GetFieldValueAsString(dr, "InfoLink1");
            InfoLink2 = WTDataProvider.GetFieldValueAsString(dr, "InfoLink2");
            WearPart = WTDataProvider.GetFieldValueAsBool(dr, "WearPart");
            PackageSize = (short?) WTDataProvider.GetFieldValueAsInt(dr, "PackageSize");
            IsUnique = WTDataProvider.GetFieldValueAsBool(dr, "IsUnique");
            YInfluence = WTDataProvider.GetFieldValueAsFloat(dr, "YInfluence");
            ArcInfluenceX = (short?)WTDataProvider.GetFieldValueAsInt(dr, "ArcInfluenceX");
            ArcInfluenceZ = (short?)WTDataProvider.GetFieldValueAsInt(dr, "ArcInfluenceZ");
            MasksSubNr = (short?)WTDataProvider.GetFieldValueAsInt(dr, "MasksSubNr");
            GroupID = WTDataProvider.GetFieldValueAsInt(dr, "GroupID");
            PartPicID = WTDataProvider.GetFieldValueAsNullableInt(dr, "PartPicID");
            MID = WTDataProvider.GetFieldValueAsString(dr, "MID");
            // The catalog date and USign are taken only when the local UMDate is null or older:
            // with local UMDate null the lifted >= is false and the test passes, while with equal
            // dates nothing is copied.
            DateTime umDate = WTDataProvider.GetFieldValueAsDateTime(dr, "UMDate");
            if (!(UMDate >= umDate)) 
            {
                UMDate = umDate;
                USign = WTDataProvider.GetFieldValueAsString(dr, "USign");
            }
        }


        /// <summary>
        /// Sets UMDate on every Parts row of the given owner in one statement, sending DBNull when
        /// umDate is null, and returns the count reported by ExecuteNonQuery.
        /// </summary>
        public static int UpdateUMDateForOwnerParts(DateTime? umDate, short ownerNr)
        { 
            string cmdString = "UPDATE Parts SET UMDate=@UMDate WHERE OwnerNr=@OwnerNr;";
            return WTDataProvider.GetDefaultInstance().ExecuteNonQuery(
                        WTDataBound.GetWTDataProvider().GetCommand(cmdString,
                            new string[] { "@UMDate", "@OwnerNr" },
                            new object[] { (object)umDate ?? DBNull.Value, ownerNr }));
        }
    }
}
