/*
 * An abstract revisioned base for tools and parts. It holds geometry and description columns that
 * raise a property-changed notification on each real change. It loads its cut-data lists lazily,
 * for the parent id that a subclass supplies, and stamps the current MaskNr on every entry. Other
 * members insert with an optional next-key fallback, map MaskNr to an operation type and copy
 * values from a catalog row. GetCurrentToolPart builds and loads the active Tool or Part from
 * TempSettings.
 */
using System;
using System.Data;
using System.Data.OleDb;
using Datos.WTNT.Util;
using Datos.WTNT.Controls;
using System.Windows.Forms;
using Datos.ZendaVia.Controls;

namespace Datos.ZendaVia.WTEntities
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class ToolPartBase : RevisionedEntity
    {
        private short _MaskNr;
        [DBFieldShort]
        public virtual short MaskNr {
            get { return _MaskNr; }
            // OnPropertyChanged fires only when the value really differs. Assigning the same value
            // again, including the same float, raises nothing.
            set { if (value != _MaskNr) { _MaskNr = value; OnPropertyChanged("MaskNr"); } } }

        private string _Design;
        [DBFieldString(DefaultValue = null)]
        public string Design {
            get { return _Design; }
            set { if (value != _Design) { _Design = value; OnPropertyChanged("Design"); } } }

        private string _Sort;
        [DBFieldString(DefaultValue = null)]
        public string Sort {
            get { return _Sort; }
            set { if (value != _Sort) { _Sort = value; OnPropertyChanged("Sort"); } } }

        private float _DMC;
        [DBFieldFloat]
        public float DMC {
            get { return _DMC; }
            set { if (value != _DMC) { _DMC = value; OnPropertyChanged("DMC"); } } }

        private float _CLength;
        [DBFieldFloat]
        public float CLength {
            get { return _CLength; }
            set { if (value != _CLength) { _CLength = value; OnPropertyChanged("CLength"); } } }

        private float _CRadius;
        [DBFieldFloat]
        public float CRadius {
            get { return _CRadius; }
            set { if (value != _CRadius) { _CRadius = value; OnPropertyChanged("CRadius"); } } }

        private float _CWidth;
        [DBFieldFloat]
        public float CWidth {
            get { return _CWidth; }
            set { if (value != _CWidth) { _CWidth = value; OnPropertyChanged("CWidth"); } } }

        private string _Descript;
        [DBFieldString(DefaultValue = null)]
        public string Descript {
            get { return _Descript; }
            set { if (value != _Descript) { _Descript = value; OnPropertyChanged("Descript"); } } }

        private short _Teeth;
        [DBFieldShort]
        public short Teeth {
            get { return _Teeth; }
            set { if (value != _Teeth) { _Teeth = value; OnPropertyChanged("Teeth"); } } }

        private bool _NonMetric;
        [DBFieldBool]
        public virtual bool NonMetric {
            get { return _NonMetric; }
            set { if (value != _NonMetric) { _NonMetric = value; OnPropertyChanged("NonMetric"); } } }

        /// <summary>
        /// Supplied by the subclass as the parent id the cut-data lists are loaded for. If it
        /// changes, the next access to a list reloads it.
        /// </summary>
        protected abstract int CutDataListParentValue { get; }

        protected CutDataList _CutDataList;
        public virtual CutDataList CutDataList
        {
            get
            {
                // Created on first use with parent 0. The check below then loads it for the real
                // parent value.
                if(_CutDataList == null)
                    _CutDataList = new CutDataList(WTDP, 0L);
                // A reload happens only on a parent mismatch. A MaskNr change alone does not
                // restamp entries that are already loaded.
                if (_CutDataList.ParentId != CutDataListParentValue)
                {
                    _CutDataList.Load(CutDataListParentValue);
                    foreach (CutData cd in CutDataList)
                    {
                        cd.MaskNr = MaskNr;
                    }
                }
                return _CutDataList;
            }
        }

        protected CutDataList10 _CutDataList10;
        public virtual CutDataList10 CutDataList10
        {
            get
            {
                // Works the same way as CutDataList, for the CutData10 entries.
                if(_CutDataList10 == null)
                    _CutDataList10 = new CutDataList10(WTDP, 0L);
              if (_CutDataList10.ParentId != CutDataListParentValue)
              {
                _CutDataList10.Load(CutDataListParentValue);
                foreach (CutData10 cd in CutDataList10)
                {
                  cd.MaskNr = MaskNr;
                }
              }
              return _CutDataList10;
            }
        }

        protected Cutter _TPCutter;
        public virtual Cutter TPCutter {
            get { return _TPCutter; }
            set { _TPCutter = value; }
        }

        /// <summary>
        /// Empty by default, so subclasses override it to give a reporting location.
        /// </summary>
        public virtual string CutDataWTReportingLocation { get { return ""; } }

        public ToolPartBase()
        {
        }

        public ToolPartBase(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr) { }
        /// <summary>
        /// The plain insert never takes the next-key fallback, so a failure is rethrown.
        /// </summary>
        public override long DBInsert() { return DBInsert(false); }
        public virtual long DBInsert(bool insertNewIfExists)
        {
            long key = 0;
            try {
                base.DBInsert();
                // After a successful insert, the key is read back from the key member named by
                // GetKeyName.
                key = Convert.ToInt64(GetFieldOrPropertyValueByName(GetKeyName()));
            }
            catch (WTDataBoundException e)
            {
                // Only when the caller asks for it, a failed insert is retried under a newly
                // computed key.
                if (insertNewIfExists)
                {
                    OleDbTransaction transaction = WTDP.WTConnection.BeginTransaction();
                    try
                    {
                        OleDbCommand myCommand = GetLastKeyCommand();
                        myCommand.Transaction = transaction;
                        // The last key is read inside the same transaction as the insert. For
                        // example, a last key of 41 gives a new key of 42.
                        key = GetLastKey(myCommand) + 1;

                        SetKeyValue(key);
                        // The insert parameters are refreshed after SetKeyValue, so that they
                        // carry the new key.
                        AssignValuesToInsertParameters();

                        // The command is cloned, so the transaction is set on a copy and not on
                        // the shared InsertCommand.
                        myCommand = InsertCommand.Clone();
                        myCommand.Transaction = transaction;

                        myCommand.ExecuteNonQuery();
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Any failure undoes the transaction and is wrapped in a
                        // WTDataBoundException that names this entity.
                        transaction.Rollback();
                        throw new WTDataBoundException(string.Format("DBInsertNew transaction failed for {0}", this), ex);
                    }
                }
                else throw;
            }
            return key;
        }
        public override string ToString()
        {
            return String.Format("{0}, Metric={1}, DMC={2}, Teeth={3}, CWidth={4}, MaskNr={5}", base.ToString(), !NonMetric, DMC, Teeth, CWidth, MaskNr);
        }
        
        public OperationTypes GetOperationType()
        {
            // Masks 1–4 mean milling, 5–6 adapter, 7 screw, 13–14 broach and 15 lathe. Masks 8–12
            // and any other value give None.
            switch (MaskNr)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    return OperationTypes.Milling;
                case 5:
                case 6:
                    return OperationTypes.Adapter;
                case 7:
                    return OperationTypes.Screw;
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                    return OperationTypes.None;
                case 13:
                case 14:
                    return OperationTypes.Broach;
                case 15:
                    return OperationTypes.Lathe;
                default:
                    return OperationTypes.None;
            }
        }

        public virtual void ReplaceDataFromCatalog(DataRow dr)
        {
            // Each value goes through its property setter, so only the fields that actually change
            // raise notifications.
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
  
        public virtual string CutDataEntityDescription {
            get {
                // Example: Nr 120 with Descript "End mill" gives "120 End mill".
                return String.Format("{0} {1}", Nr, Descript);
            }
        }

        public static ToolPartBase GetCurrentToolPart(string entityName, WTDataProvider wtdp)
        {
            // The active tool and part ids come from the shared TempSettings instance. A null id
            // counts as 0.
            TempSettings ts = TempSettings.GetInstance();
            ToolPartBase wte;
            switch (entityName)
            {
                case ("Menu"):
                    wte = new Tool(wtdp, ts.ActiveToolNr ?? 0);
                    // For "Menu", a Tool is used unless there is no active tool. In that case a
                    // Part is built instead, when an active part id is set and non-zero.
                    if ((ts.ActiveToolNr ?? 0) == 0)
                        if (ts.ActivePartID != null)
                            if (ts.ActivePartID != 0 || ts.ActivePartID == null)
                                wte = new Part(wtdp, (int)ts.ActivePartID);
                    break;
                case ("Tool"):
                    wte = new Tool(wtdp, ts.ActiveToolNr ?? 0);
                    break;
                case ("Part"):
                    wte = new Part(wtdp, ts.ActivePartID ?? 0);
                    break;
                default:
                    // An unknown entity name returns null without loading anything.
                    return null;
            };

            try
            {
                wte.FillData(false); //dependent Cutter data are filled in next
                return wte;
            }
            catch (WTDataBoundException)
            {
                // A load failure returns null instead of throwing, so callers have to handle null.
                return null;
            }
        }
    }
}
