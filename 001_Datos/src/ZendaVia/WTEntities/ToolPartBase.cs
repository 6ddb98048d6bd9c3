/*
 * Holds the columns and behaviour shared by tools and parts: mapped fields with change
 * notification, two lazily loaded cutting-data lists, a cutter slot, catalog import, inserts that
 * generate a key, and lookup of the active tool or part. Subclasses supply CutDataListParentValue.
 * Both list getters compare it with the loaded ParentId to decide when to reload, and after a
 * reload they copy this object's MaskNr onto every entry. Inserts that need a new key read the
 * current last key, add one, and insert within a transaction on a provider connection, then
 * release that connection. GetCurrentToolPart reads the active numbers from the TempSettings
 * singleton and fills the chosen entity.
 */
using System;
using System.Data;
using System.Data.Common;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    public abstract class ToolPartBase : RevisionedEntity
    {
        private short _MaskNr;
        [DBFieldShort]
        public virtual short MaskNr
        {
            get { return _MaskNr; }
            set
            {
                if (value != _MaskNr)
                {
                    _MaskNr = value;
                    OnPropertyChanged("MaskNr");
                }
            }
        }

        private string _Design;
        [DBFieldString(DefaultValue = null)]
        public string Design
        {
            get { return _Design; }
            set
            {
                if (value != _Design)
                {
                    _Design = value;
                    OnPropertyChanged("Design");
                }
            }
        }

        private string _Sort;
        [DBFieldString(DefaultValue = null)]
        public string Sort
        {
            get { return _Sort; }
            set
            {
                if (value != _Sort)
                {
                    _Sort = value;
                    OnPropertyChanged("Sort");
                }
            }
        }

        private float _DMC;
        [DBFieldFloat]
        public float DMC
        {
            get { return _DMC; }
            set
            {
                if (value != _DMC)
                {
                    _DMC = value;
                    OnPropertyChanged("DMC");
                }
            }
        }

        private float _CLength;
        [DBFieldFloat]
        public float CLength
        {
            get { return _CLength; }
            set
            {
                if (value != _CLength)
                {
                    _CLength = value;
                    OnPropertyChanged("CLength");
                }
            }
        }

        private float _CRadius;
        [DBFieldFloat]
        public float CRadius
        {
            get { return _CRadius; }
            set
            {
                if (value != _CRadius)
                {
                    _CRadius = value;
                    OnPropertyChanged("CRadius");
                }
            }
        }

        private float _CWidth;
        [DBFieldFloat]
        public float CWidth
        {
            get { return _CWidth; }
            set
            {
                if (value != _CWidth)
                {
                    _CWidth = value;
                    OnPropertyChanged("CWidth");
                }
            }
        }

        private string _Descript;
        [DBFieldString(DefaultValue = null)]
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

        private short _Teeth;
        [DBFieldShort]
        public short Teeth
        {
            get { return _Teeth; }
            set
            {
                if (value != _Teeth)
                {
                    _Teeth = value;
                    OnPropertyChanged("Teeth");
                }
            }
        }

        private bool _NonMetric;
        [DBFieldBool]
        public virtual bool NonMetric
        {
            get { return _NonMetric; }
            set
            {
                if (value != _NonMetric)
                {
                    _NonMetric = value;
                    OnPropertyChanged("NonMetric");
                }
            }
        }

        protected CutDataList _CutDataList;
        public virtual CutDataList CutDataList
        {
            get
            {
                if (_CutDataList == null)
                    _CutDataList = new CutDataList(WTDP, 0L); // new instance needed because TP.Nr is not known yet.


                // The list reloads whenever its loaded parent differs from the current one, so a
                // changed key causes a fresh load on the next read. For example, a list created
                // with 0L for parent 42 fails the check (0 ≠ 42), so Load(42) runs and then each
                // entry receives MaskNr.
                if (_CutDataList.ParentId != CutDataListParentValue)
                {
                    _CutDataList.Load(CutDataListParentValue); //lazy load when needed
                    foreach (CutData cd in CutDataList)
                        cd.MaskNr = MaskNr;
                }
                return _CutDataList;
            }
        }

        protected CutDataList10 _CutDataList10;
        public virtual CutDataList10 CutDataList10
        {
            get
            {
                if (_CutDataList10 == null)
                    _CutDataList10 = new CutDataList10(WTDP, 0L); // new instance needed because TP.Nr is not known yet.

                // Same reload rule as CutDataList, applied to the CutData10 list.
                if (_CutDataList10.ParentId != CutDataListParentValue)
                {
                    _CutDataList10.Load(CutDataListParentValue); //lazy load when needed
                    foreach (CutData10 cd in CutDataList10)
                        cd.MaskNr = MaskNr;
                }
                return _CutDataList10;
            }
        }

        /// <summary>
        /// The key the cutting-data lists are loaded for; each subclass decides which of its
        /// numbers to use.
        /// </summary>
        protected abstract int CutDataListParentValue { get; }

        protected Cutter _TPCutter;
        /// <summary>
        /// The base only stores the cutter; Tool's override creates and fills one on first read.
        /// </summary>
        public virtual Cutter TPCutter
        {
            get { return _TPCutter; }
            set { _TPCutter = value; }
        }

        public virtual string CutDataWTReportingLocation
        {
            // Empty in the base; Tool overrides it with its own location string.
            get { return ""; }
        }

        public ToolPartBase() { }

        public ToolPartBase(WTDataProvider _wtdp, long _activeNr)
            : base(_wtdp, _activeNr)
        {
        }

        /// <summary>
        /// A plain insert never switches to a new key: it calls DBInsert(false), so a failed insert
        /// is rethrown.
        /// </summary>
        public override long DBInsert()
        {
            return DBInsert(false);
        }

        /// <summary>
        /// First tries a normal insert and returns the key read back through the key property. If
        /// that throws WTDataBoundException and insertNewIfExists is true, it retries with last key
        /// + 1; otherwise the exception is rethrown. For example, with a last key of 120 the retry
        /// inserts 121 and returns 121.
        /// </summary>
        public virtual long DBInsert(bool insertNewIfExists)
        {
            long lastnr=0;
            try
            {
                base.DBInsert();
                lastnr = Convert.ToInt64(this.GetFieldOrPropertyValueByName(GetKeyName()));
            }
            catch (WTDataBoundException wdbe)   // data already exists
            {
                // Every WTDataBoundException from the first attempt reaches this branch, not only
                // ones caused by existing data.
                if (insertNewIfExists)
                {
                    DbConnection connection = WTDP.GetConnection(true);
                    DbTransaction trans = connection.BeginTransaction();

                    try
                    {
                        // The last key is read on the same connection and transaction as the
                        // insert that follows, so key lookup and insert form one unit.
                        lastnr = GetLastKey(null, true, connection, trans) + 1;
                        SetKeyValue(lastnr);
                        AssignValuesToInsertParameters();
                        WTDP.ExecuteNonQuery(InsertCommand, connection, trans, true);
                    }
                    catch (Exception ex)
                    {
                        // On failure the transaction is disposed and the connection released
                        // before the wrapped exception is thrown, with the original exception as
                        // its inner exception.
                        trans.Dispose();
                        WTDP.ReleaseConnection(connection);
                        throw new WTDataBoundException(string.Format("DBInsertNew transaction failed for {0}", this), ex);
                    }
                    WTDP.ReleaseConnection(connection);
                }
                else
                    throw wdbe;
            }
            return lastnr;
        }

        /// <summary>
        /// Always inserts under a newly computed key, last key + 1, in place of the current key. It
        /// returns that key and passes out the row count reported by ExecuteNonQuery.
        /// </summary>
        public override long DBInsert(out int affected)
        {
            DbConnection connection = WTDP.GetConnection(true);
            DbTransaction trans = connection.BeginTransaction();
            long lastnr;

            try
            {
                lastnr = GetLastKey(null, true, connection, trans) + 1;
                SetKeyValue(lastnr);
                AssignValuesToInsertParameters();
                affected = WTDP.ExecuteNonQuery(InsertCommand, connection, trans, true);
            }
            catch (Exception ex)
            {
               trans.Dispose();
               WTDP.ReleaseConnection(connection);
               throw new WTDataBoundException(string.Format("DBInsertNew transaction failed for {0}", this), ex);
            }
            WTDP.ReleaseConnection(connection);
            return lastnr;
        }

        public override string ToString()
        {
            // Metric is printed as !NonMetric, which for a Tool goes through its inverted
            // override.
            return String.Format("{0}, Metric={1}, DMC={2}, Teeth={3}, CWidth={4}, MaskNr={5}",
                base.ToString(), !NonMetric, DMC, Teeth, CWidth, MaskNr);
        }

        public OperationTypes GetOperationType()
        {
            // Groups MaskNr values into operation types. Masks 8 to 12, values below 1 and values
            // above 15 fall to default(OperationTypes); for example, MaskNr 6 gives
            // Drill_Profile_SpecialGrinding.
            switch (MaskNr)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    return OperationTypes.Drill_Finish_MillFinish_Profile_Look_LookAlternate_DrillAdvanced_AndSpecialGrinding;

                case 5:
                case 6:
                    return OperationTypes.Drill_Profile_SpecialGrinding;

                case 7:
                    return OperationTypes.Screw;

                case 13:
                case 14:
                    return OperationTypes.Slot_Advanced_Look_LookAlternate;

                case 15:
                    return OperationTypes.Lathe;

                default:
                    return default(OperationTypes);
            }
        }

        /// <summary>
        /// Copies catalog columns through the property setters, so each value that changes raises
        /// its notification. The key is not touched, and NonMetric goes through any override, which
        /// for Tool stores the inverse.
        /// </summary>
        public virtual void ReplaceDataFromCatalog(DataRow dr)
        {
            MaskNr = WTDataProvider.GetFieldValueAsShort(dr, "MaskNr");
            Design = WTDataProvider.GetFieldValueAsString(dr, "Design");
            Sort = WTDataProvider.GetFieldValueAsString(dr, "Sort");
            DMC = WTDataProvider.GetFieldValueAsFloat(dr, "DMC");
            CLength = WTDataProvider.GetFieldValueAsFloat(dr, "CLength");
            CRadius = WTDataProvider.GetFieldValueAsFloat(dr, "CRadius");
            CWidth = WTDataProvider.GetFieldValueAsFloat(dr, "CWidth");
            Descript = WTDataProvider.GetFieldValueAsString(dr, "Descript");
            Teeth = WTDataProvider.GetFieldValueAsShort(dr, "Teeth");
            NonMetric = WTDataProvider.GetFieldValueAsBool(dr, "NonMetric");
        }

		/// <summary>
		/// Text used to describe this entity's cutting data: the number and description separated
		/// by a space.
		/// </summary>
		public virtual string CutDataEntityDescription { get { return string.Format("{0} {1}", Nr, Descript); } }

        /// <summary>
        /// Builds the active Tool or Part from TempSettings. Returns null for an unknown entityName
        /// or when FillData finds no record or throws WTDataBoundException.
        /// </summary>
        public static ToolPartBase GetCurrentToolPart(string entityName, WTDataProvider wtdp)
        {
            TempSettings ts = TempSettings.GetInstance();
            ToolPartBase curr = null;

            // entityName must not be null, because Equals is called on it, and the match is
            // ordinal and case-sensitive.
            if (entityName.Equals("Menu"))
            {
                // For "Menu" a Tool is built first and is replaced by a Part only when no tool is
                // active and the part id is non-zero. For example, ActiveToolNr null with
                // ActivePartID 7 gives Part 7.
                curr = new Tool(wtdp, ts.ActiveToolNr ?? 0);
                if ((ts.ActiveToolNr ?? 0) == 0 && ts.ActivePartID != null && ts.ActivePartID != 0)
                    curr = new Part(wtdp, (long)ts.ActivePartID.Value);
            }
            else if (entityName.Equals("Tool"))
            {
                curr = new Tool(wtdp, ts.ActiveToolNr ?? 0);
            }
            else if (entityName.Equals("Part"))
            {
                curr = new Part(wtdp, ts.ActivePartID ?? 0);
            }
            else
                return null;
            try
            {
                // FillData(false) loads the record. A missing record or a data-bound failure
                // yields null, and any other exception propagates to the caller.
                curr.FillData(false);
            }
            catch (WTRecordNotFoundException)
            {
                return null;
            }
            catch (WTDataBoundException)
            {
                return null;
            }
            return curr;
        }
    }
}
