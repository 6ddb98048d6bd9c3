/*
 * Represents one copy of a tool, numbered by DuploNr within its ToolNr. It records where the copy
 * is now (CurLoc, CurPlace), where it was (PrevLoc, PrevPlace), its default place, its offsets and
 * its life. Each tracked setter ORs Changed with whether the value differs, so these setters can
 * raise the flag but never clear it, and the creator and modifier stamps do not touch it. Setting
 * ToolNr, PrevLoc, PrevPlace or CurPlace immediately loads the related Tool, Location or
 * LocationPlace from WTDP for the read-only display properties. GetNewInstance and
 * PrepareThisForCopy both go through ReadyNewInstance, which sets ToolNr first because Replace and
 * T read the loaded tool.
 */
using System;
using System.Data;
using Datos.WTNT.Util;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("ToolDuplos")]
    public class ToolDuplo : WTEntity
    {
        // Key
        [DBFieldLong(Autonumber = true)]
        public long ID { get { return Nr; } set { Nr = value; } }

        /// <summary>
        /// Convert.ToInt32 throws OverflowException when Nr is outside the int range; the setter
        /// widens the int back into Nr.
        /// </summary>
        public int IDAsInt { get { return Convert.ToInt32(Nr); } set { Nr = value; } }

        // Fields
        private int _ToolNr;
        [DBFieldInt]
        public int ToolNr 
        { 
            get { return _ToolNr; } 
            set 
            {
                // Changed is only ever raised. Assigning the old value leaves the flag as it was,
                // and after a different value it stays true.
                Changed |= _ToolNr != value;
                _ToolNr = value;

                // The Tool is reloaded on every assignment, even when the number is unchanged. A
                // value of 0 or less leaves no tool, which ToolText shows as an empty string.
                if (_ToolNr > 0)
                {
                    tool = new Tool(WTDP, value);
                    tool.FillData(true);
                }
                else
                {
                    tool = null;
                }
            } 
        }
        private Tool tool;

        public string ToolText
        {
            // Joins the description and design with ", " when a tool is loaded.
            get { return (tool != null) ? tool.Descript + ", " + tool.Design : "";  }
        }

        public Single ToolsToolLife
        {
            // Reads through tool directly, so it requires a positive ToolNr to have been set; with
            // no tool loaded, this throws NullReferenceException.
            get { return tool.ToolLife ; }
        }

        private int _DuploNr;
        /// <summary>
        /// PrepareThisForCopy assigns a fresh value through ReadyNewInstance, one above the largest
        /// DuploNr for the tool.
        /// </summary>
        [DBFieldInt(Copyable=false)]
        public int DuploNr
        {
            get { return _DuploNr; }
            set
            {
                Changed |= _DuploNr != value;
                _DuploNr = value;
            }
        }

        private int? _PrevLoc;
        [DBFieldInt(Copyable=false, DefaultValue = null)]
        public int? PrevLoc
        {
            get { return _PrevLoc; }
            set
            {
                Changed |= _PrevLoc != value;
                _PrevLoc = value;

                // null clears the Location. Any other value loads it at once with FillData(false),
                // so PrevLocName reflects the new number as soon as it is set.
                if (value == null)
                {
                    PrevLocation = null;
                }
                else
                {
                    PrevLocation = new Location(WTDP, Convert.ToInt64(value));
                    PrevLocation.FillData(false);
                }
            }
        }
        private Location PrevLocation;

        public string PrevLocName
        {
            get { return (PrevLocation != null) ? PrevLocation.Name : ""; }
        }

        private int? _PrevPlace;
        [DBFieldInt(Copyable=false, DefaultValue = null)]
        public int? PrevPlace
        {
            get { return _PrevPlace; }
            set
            {
                Changed |= _PrevPlace != value;
                _PrevPlace = value;

                // Same loading rule as PrevLoc, here for the LocationPlace behind the PPlace
                // display properties.
                if (value == null)
                {
                    PrevLocationPlace = null;
                }
                else
                {
                    PrevLocationPlace = new LocationPlace(WTDP, Convert.ToInt64(value));
                    PrevLocationPlace.FillData(false);
                }
            }
        }
        private LocationPlace PrevLocationPlace;
        
        public int PPlaceD1
        {
            // These four properties return 0 for each dimension and an empty name when no previous
            // place is set.
            get { return (PrevLocationPlace != null) ? PrevLocationPlace.Dim1 : 0; }
        }

        public int PPlaceD2
        {
            get { return (PrevLocationPlace != null) ? PrevLocationPlace.Dim2 : 0; }
        }

        public int PPlaceD3
        {
            get { return (PrevLocationPlace != null) ? PrevLocationPlace.Dim3 : 0; }
        }

        public string PPlaceName
        {
            get { return (PrevLocationPlace != null) ? PrevLocationPlace.Name : ""; }
        }

        /// <summary>
        /// Unlike the place numbers, CurLoc is a plain long with no object loaded behind it.
        /// </summary>
        private long _CurLoc;
        [DBFieldLong]
        public long CurLoc
        {
            get { return _CurLoc; }
            set
            {
                Changed |= _CurLoc != value;
                _CurLoc = value;
            }
        }
        
        private int? _CurPlace;
        [DBFieldInt(DefaultValue = null)]
        public int? CurPlace
        {
            get { return _CurPlace; }
            set
            {
                Changed |= _CurPlace != value;
                _CurPlace = value;

                // Same loading rule as PrevPlace, here feeding the CPlace display properties.
                if (value == null)
                {
                    CurLocationPlace = null;
                }
                else
                {
                    CurLocationPlace = new LocationPlace(WTDP, Convert.ToInt64(value));
                    CurLocationPlace.FillData(false);
                }
            }
        }
        private LocationPlace CurLocationPlace;
        
        public int CPlaceD1
        {
            // These four properties return 0 for each dimension and an empty name when CurPlace is
            // null.
            get { return (CurLocationPlace != null) ? CurLocationPlace.Dim1 : 0; }
        }

        public int CPlaceD2
        {
            get { return (CurLocationPlace != null) ? CurLocationPlace.Dim2 : 0; }
        }

        public int CPlaceD3
        {
            get { return (CurLocationPlace != null) ? CurLocationPlace.Dim3 : 0; }
        }

        public string CPlaceName
        {
            get { return (CurLocationPlace != null) ? CurLocationPlace.Name : ""; }
        }

        private int? _DefPlace;
        /// <summary>
        /// Stored without loading any LocationPlace.
        /// </summary>
        [DBFieldInt(DefaultValue = null)]
        public int? DefPlace
        {
            get { return _DefPlace; }
            set
            {
                Changed |= _DefPlace != value;
                _DefPlace = value;
            }
        }

        private int _Station;
        [DBFieldInt]
        public int Station
        {
            get { return _Station; }
            set
            {
                Changed |= _Station != value;
                _Station = value;
            }
        }
 
        private int _T;
        [DBFieldInt]
        public int T
        {
            get { return _T; }
            set
            {
                Changed |= _T != value;
                _T = value;
            }
        }

        private Int64 _ToolLife;
        [DBFieldLong(Copyable=false)]
        public Int64 ToolLife
        {
            get { return _ToolLife; }
            set
            {
                Changed |= _ToolLife != value;
                _ToolLife = value;
            }
        }
        
        private int _D1;
        [DBFieldInt]
        public int D1
        {
            get { return _D1; }
            set
            {
                Changed |= _D1 != value;
                _D1 = value;
            }
        }
        
        private double _D1val;
        [DBFieldFloat]
        public double D1val
        {
            get { return _D1val; }
            set
            {
                Changed |= _D1val != value;
                _D1val = value;
            }
        }
        
        private int _H1;
        [DBFieldInt]
        public int H1
        {
            get { return _H1; }
            set
            {
                Changed |= _H1 != value;
                _H1 = value;
            }
        }
        
        private double _H1val;
        [DBFieldFloat]
        public double H1val
        {
            get { return _H1val; }
            set
            {
                Changed |= _H1val != value;
                _H1val = value;
            }
        }
        
        private int _D2;
        [DBFieldInt]
        public int D2
        {
            get { return _D2; }
            set
            {
                Changed |= _D2 != value;
                _D2 = value;
            }
        }
        
        private double _D2val;
        [DBFieldFloat]
        public double D2val
        {
            get { return _D2val; }
            set
            {
                Changed |= _D2val != value;
                _D2val = value;
            }
        }
        
        private int _H2;
        [DBFieldInt]
        public int H2
        {
            get { return _H2; }
            set
            {
                Changed |= _H2 != value;
                _H2 = value;
            }
        }
        
        private double _H2val;
        [DBFieldFloat]
        public double H2val
        {
            get { return _H2val; }
            set
            {
                Changed |= _H2val != value;
                _H2val = value;
            }
        }
        
        private int _D3;
        [DBFieldInt]
        public int D3
        {
            get { return _D3; }
            set
            {
                Changed |= _D3 != value;
                _D3 = value;
            }
        }
        
        private double _D3val;
        [DBFieldFloat]
        public double D3val
        {
            get { return _D3val; }
            set
            {
                Changed |= _D3val != value;
                _D3val = value;
            }
        }
        
        private int _H3;
        [DBFieldInt]
        public int H3
        {
            get { return _H3; }
            set
            {
                Changed |= _H3 != value;
                _H3 = value;
            }
        }
        
        private double _H3val;
        [DBFieldFloat]
        public double H3val
        {
            get { return _H3val; }
            set
            {
                Changed |= _H3val != value;
                _H3val = value;
            }
        }

        private DateTime? _Measured;
        [DBFieldDateTime(DefaultValue = null)]
        public DateTime? Measured
        {
            get { return _Measured; }
            set
            {
                // Comparison of nullable values: null against null counts as equal, and null
                // against a date counts as different.
                Changed |= _Measured != value;
                _Measured = value;
            }
        }

        private DateTime? _LastUsed;
        [DBFieldDateTime(DefaultValue = null, Copyable=false)]
        public DateTime? LastUsed
        {
            get { return _LastUsed; }
            set
            {
                Changed |= _LastUsed != value;
                _LastUsed = value;
            }
        }

        private bool _Locked;
        [DBFieldBool(Copyable=false)]
        public bool Locked
        {
            get { return _Locked; }
            set
            {
                Changed |= _Locked != value;
                _Locked = value;
            }
        }

        //*** Other internal fields ***

        private DateTime _GDate;
        /// <summary>
        /// The four stamp setters (GDate, GUser, MDate, MUser) assign without touching Changed, so
        /// Replace and UpdateModified alone do not mark the instance as changed.
        /// </summary>
        [DBFieldDateTime(Copyable = false)]
        public DateTime GDate
        {
            get { return _GDate; }
            set
            {
                _GDate = value;
            }
        }

        private string _GUser;
        [DBFieldString(Copyable = false)]
        public string GUser
        {
            get
            {
                return _GUser;
            }
            set
            {
                _GUser = value;
            }
        }

        private DateTime _MDate;
        [DBFieldDateTime(Copyable = false)]
        public DateTime MDate
        {
            get { return _MDate; }
            set
            {
                _MDate = value;
            }
        }

        private string _MUser;
        [DBFieldString(Copyable = false)]
        public string MUser
        {
            get { return _MUser; }
            set
            {
                _MUser = value;
            }
        }

        /// <summary>
        /// Shows the last modifying user only while the duplo is locked; assignments are discarded.
        /// </summary>
        public string LUser { get { return (Locked)?MUser:"" ; } set { } }

        /// <summary>
        /// Standard constructor
        /// </summary>
        public ToolDuplo()
        {
        }

        /// <summary>
        /// Starting constructor
        /// </summary>
        public ToolDuplo(WTDataProvider _wtdp, long _activeNr)
            : base(_wtdp, _activeNr)
        {
        }

        // ----------------------------------------------------------------------------------
        override public string ToString()
        {
            return string.Format("{0} instance: Id={1}, ToolNr='{2}', DuploNr={3}, MDate={4} ...", GetType().Name, ID, ToolNr, DuploNr, MDate);
        }

        /// <summary>
        /// Prepare this instance for insertion to the database after Copy operation
        /// </summary>
        public override void PrepareThisForCopy()
        {
            // The base step runs first and ReadyNewInstance afterwards, so the DuploNr, T,
            // ToolLife, stamps and CurLoc set there are the values the copy keeps.
            base.PrepareThisForCopy();

            ReadyNewInstance(ToolNr);
        }

        /// <summary>
        /// Factory method: Get new instance of entity with new unused number.
        /// </summary>
        public static ToolDuplo GetNewInstance(WTDataProvider wtdp, int toolNr)
        {
            // Nr 0 is passed to the base constructor; the record values are then filled in by
            // ReadyNewInstance.
            ToolDuplo instance = new ToolDuplo(wtdp, 0);
            instance.ReadyNewInstance(toolNr);
            return instance;
        }

        /// <summary>
        /// Sets unloaded instance after loading to initial state
        /// </summary>
        public void ReadyNewInstance(int toolNr)
        {
            // ToolNr must come first: its setter loads the tool that Replace and the T assignment
            // read. A toolNr of 0 or less leaves no tool for them.
            ToolNr = toolNr;
            Replace();

            // Example: existing duplos 1, 2 and 3 for the tool give a maximum of 3 and a new
            // DuploNr of 4.
            DuploNr = GetMaxDuploNr(WTDP, toolNr) + 1;
            T = tool.TNumber;
            // The per-user registry value wins over the lowest tool-crib location id; a missing
            // registry key also falls back to that id.
            object toolCrib = Registry.GetValue("HKEY_CURRENT_USER\\Software\\Datos\\WT-Process", "ToolCrib", null);
            // Convert.ToInt64 on the registry object throws if the stored value is not numeric.
            CurLoc = (toolCrib != null) ? Convert.ToInt64(toolCrib) : LocationBase.GetMinLocationIdOfLocationType(WTDP, LocationType.ToolCrib);
        }

        /// <summary>
        /// Preparing of new object instance (all System fields)
        /// </summary>
        public void Replace()
        {
            // Convert.ToInt64 rounds the tool's float life to the nearest integer, with halves
            // going to even: 12.5 becomes 12.
            ToolLife = Convert.ToInt64(tool.ToolLife);
            // Creator and modifier get the same user name and the same DateTime.Now reading, so a
            // fresh record has equal G and M stamps.
            MUser = GUser = ZendaViaApplication.appUser.Name;
            MDate = GDate = DateTime.Now;
        }

        /// <summary>
        /// Just utility routine
        /// </summary>
        private static int GetMaxDuploNr(WTDataProvider wtdp, int toolNr)
        {
            // Starts at 1 and keeps that value when the dataset has no rows, so the DuploNr
            // derived from it is then 2. Otherwise the value of the MaxOfDuploNr column is
            // returned.
            int maxNr = 1;
            using (WTDataSet wtds = wtdp.OpenDataset(String.Format("SELECT Max(ToolDuplos.DuploNr) AS MaxOfDuploNr FROM ToolDuplos WHERE ToolNr = {0};", toolNr)))
            {
                if (!wtds.IsEmpty())
                {
                    maxNr = wtds.GetFieldValueAsInt("MaxOfDuploNr");
                }
            }
            return maxNr;
        }

        public void UpdateModified()
        {
            // Only the modification stamps change; GDate and GUser keep their creation values.
            MDate = DateTime.Now;
            MUser = ZendaViaApplication.appUser.Name;
        }
    }
}
