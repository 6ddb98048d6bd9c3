/*
 * Holds one ToolDuplos row linked to a tool by ToolNr. The row carries previous, current and
 * default places, a T number, a tool life, three D/H value pairs and creation and modification
 * stamps. Every tracked setter ORs a difference check into the inherited Changed flag. The ToolNr,
 * PrevLoc, PrevPlace and CurPlace setters also load the related Tool, Location or LocationPlace,
 * which the read-only display properties read for names and dimensions. ReadyNewInstance prepares
 * new rows through WTDP: it loads the tool, copies its life, stamps the user and time, numbers the
 * row one past the highest DuploNr and picks a starting location.
 */
using System;
using System.Windows.Forms;
using System.Data;
using Datos.WTNT.Util;
using Microsoft.Win32;
using WT = Datos.ZendaVia.WTEntities;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("ToolDuplos")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ToolDuplo : WTEntity
    {
        // private Fields
        //
        private int _ToolNr;
        /// <summary>
        /// Loaded by the ToolNr setter and null while ToolNr is zero or negative. ReadyNewInstance
        /// and Replace read it without a null check.
        /// </summary>
        private Tool tool;
        private int _DuploNr;

        private int? _PrevLoc;
        /// <summary>
        /// Loaded by the PrevLoc setter; PrevLocName reads it and falls back to an empty string
        /// when it is null.
        /// </summary>
        private WT.Location PrevLocation;
        private int? _PrevPlace;
        /// <summary>
        /// Loaded by the PrevLoc and PrevPlace setters; the PPlace properties read it and fall back
        /// to 0 or an empty string when it is null.
        /// </summary>
        private WT.LocationPlace PrevLocationPlace;
        /// <summary>
        /// Kept only as a number; unlike CurPlace, no related object is loaded for it.
        /// </summary>
        private long _CurLoc;

        private int? _CurPlace;
        /// <summary>
        /// Loaded by the CurPlace setter and read by the CPlace properties.
        /// </summary>
        private WT.LocationPlace CurLocationPlace;
        /// <summary>
        /// Kept only as a number, like CurLoc, with no object loaded.
        /// </summary>
        private int? _DefPlace;

        private int _Station;
        private int _T;
        private long _ToolLife;
        private int _D1;
        private double _D1val;
        private int _H1;
        private double _H1val;
        private int _D2;
        private double _D2val;
        private int _H2;
        private double _H2val;
        private int _D3;
        private double _D3val;
        private int _H3;
        private double _H3val;
        private DateTime? _Measured;
        private DateTime? _LastUsed;
        private bool _Locked;
        private DateTime _GDate;
        private string _GUser;
        private DateTime _MDate;
        private string _MUser;






        // Fields accessible by the user
        //

        [DBFieldLong(Autonumber = true)]
        public long ID
        {
            // Maps straight to the inherited Nr.
            get { return Nr; }
            set { Nr = value; }
        }

        public int IDAsInt
        {
            // Convert.ToInt32 throws OverflowException when Nr is outside the int range.
            get { return System.Convert.ToInt32(Nr); }
            set { Nr = value; }
        }

        [DBFieldInt()]
        public int ToolNr
        {
            get { return _ToolNr; }
            set
            {
                // Because of the ||, once Changed is true the comparison is skipped and the flag
                // stays true, and nothing in this class clears it. Assigning the same number again
                // leaves Changed alone but still reloads the tool.
                Changed = Changed || System.Convert.ToInt32(_ToolNr) != System.Convert.ToInt32(value);
                _ToolNr = value;
                // Only a positive number loads a tool, through FillData(true). Zero or less clears
                // the tool, so ToolText becomes empty and ToolsToolLife becomes 0.
                if (_ToolNr > 0)
                {
                    tool = new Tool(WTDP, value);
                    tool.FillData(true);
                }
                else
                    tool = null;
            }
        }



        public string ToolText
        {
            get
            {
                // For example, Descript "Drill" and Design "8mm" give "Drill, 8mm".
                if (tool != null)
                    return tool.Descript + ", " + tool.Design;
                else
                    return "";
            }
        }



        public float ToolsToolLife
        {
            get
            {
                // A missing tool and a tool whose ToolLife is null both give 0.
                if (tool != null)
                    return tool.ToolLife == null
                                ? 0F
                                : (float)tool.ToolLife;
                else
                    return 0;
            }
        }



        // DuploNr --- Pos 1
        //
        [DBFieldInt(Copyable = false)]
        public int DuploNr
        {
            get { return _DuploNr; }
            set
            {
                Changed = Changed || System.Convert.ToInt32(_DuploNr) != System.Convert.ToInt32(value);
                _DuploNr = value;
            }
        }



        // PrevLoc  --- Pos 2
        //
        [DBFieldInt(Copyable = false, DefaultValue = null)]
        public int? PrevLoc
        {
            get { return _PrevLoc; }
            set
            {
                // This is a lifted nullable comparison: null against null counts as equal, and
                // null against a number counts as different.
                Changed = Changed || (_PrevLoc != value);
                _PrevLoc = value;
                // A value is unwrapped to int and widened to long for the Location constructor,
                // then FillData(false) loads it. The object is rebuilt on every assignment, even
                // of the same number.
                if (value == null)
                    PrevLocation = null;
                else
                {
                    PrevLocation = new WT.Location(WTDP, (long)(int)value);
                    PrevLocation.FillData(false);
                }
            }
        }

        public string PrevLocName
        {
            get
            {
                if (PrevLocation != null)
                    return PrevLocation.Name;
                else
                    return "";
            }
        }

        // PrevPlace --- Pos 3
        //
        [DBFieldInt(Copyable = false, DefaultValue = null)]
        public int? PrevPlace
        {
            get { return _PrevPlace; }
            set
            {
                // Same pattern as PrevLoc, but it loads a LocationPlace that the PPlace properties
                // read.
                Changed = Changed || (_PrevPlace != value);
                _PrevPlace = value;
                if (value == null)
                    PrevLocationPlace = null;
                else
                {
                    PrevLocationPlace = new WT.LocationPlace(WTDP, (long)(int)value);
                    PrevLocationPlace.FillData(false);
                }
            }
        }

        public int PPlaceD1
        {
            get
            {
                // With no place loaded, the dimension properties return 0 and the name properties
                // return an empty string, so a null place never throws here.
                if (PrevLocationPlace != null)
                    return PrevLocationPlace.Dim1;
                else
                    return 0;
            }
        }

        public int PPlaceD2
        {
            get
            {
                if (PrevLocationPlace != null)
                    return PrevLocationPlace.Dim2;
                else
                    return 0;
            }
        }

        public int PPlaceD3
        {
            get
            {
                if (PrevLocationPlace != null)
                    return PrevLocationPlace.Dim3;
                else
                    return 0;
            }
        }

        public string PPlaceName
        {
            get
            {
                if (PrevLocationPlace != null)
                    return PrevLocationPlace.Name;
                else
                    return "";
            }
        }

        // CurLoc --- Pos 4
        //
        [DBFieldLong]
        public long CurLoc
        {
            get { return _CurLoc; }
            set
            {
                Changed = Changed || (_CurLoc != value);
                _CurLoc = value;
            }
        }

        // CurPlace --- Pos 5
        //
        [DBFieldInt(DefaultValue=null)]
        public int? CurPlace
        {
            get { return _CurPlace; }
            set
            {
                Changed = Changed || (_CurPlace != value);
                _CurPlace = value;
                // Same pattern as PrevPlace, feeding CurLocationPlace and the CPlace properties.
                if (value == null)
                    CurLocationPlace = null;
                else
                {
                    CurLocationPlace = new WT.LocationPlace(WTDP, (long)(int)value);
                    CurLocationPlace.FillData(false);
                }
            }
        }

        public int CPlaceD1
        {
            get
            {
                if (CurLocationPlace != null)
                    return CurLocationPlace.Dim1;
                else
                    return 0;
            }
        }

        public int CPlaceD2
        {
            get
            {
                if (CurLocationPlace != null)
                    return CurLocationPlace.Dim2;
                else
                    return 0;
            }
        }

        public int CPlaceD3
        {
            get
            {
                if (CurLocationPlace != null)
                    return CurLocationPlace.Dim3;
                else
                    return 0;
            }
        }

        public string CPlaceName
        {
            get
            {
                if (CurLocationPlace != null)
                    return CurLocationPlace.Name;
                else
                    return "";
            }
        }

        // DefPlace --- Pos 6
        //
        [DBFieldInt(DefaultValue = null)]
        public int? DefPlace
        {
            get { return _DefPlace; }
            set
            {
                Changed = Changed || (_DefPlace != value);
                _DefPlace = value;
            }
        }

        // Station --- Pos 7
        //
        [DBFieldInt()]
        public int Station
        {
            get { return _Station; }
            set
            {
                Changed = Changed || System.Convert.ToInt32(_Station) != System.Convert.ToInt32(value);
                _Station = value;
            }
        }

        // T --- Pos 8
        //
        [DBFieldInt()]
        public int T
        {
            get { return _T; }
            set
            {
                Changed = Changed || System.Convert.ToInt32(_T) != System.Convert.ToInt32(value);
                _T = value;
            }
        }

        // ToolLife --- Pos 9
        //
        [DBFieldLong(Copyable = false)]
        public long ToolLife
        {
            get { return _ToolLife; }
            set
            {
                Changed = Changed || System.Convert.ToInt64(_ToolLife) != System.Convert.ToInt64(value);
                _ToolLife = value;
            }
        }

        // D1 --- Pos 10
        [DBFieldInt()]
        public int D1
        {
            get { return _D1; }
            set
            {
                Changed = Changed || System.Convert.ToInt32(_D1) != System.Convert.ToInt32(value);
                _D1 = value;
            }
        }

        // D1val --- Pos 11
        [DBFieldFloat()]
        public double D1val
        {
            get { return _D1val; }
            set
            {
                // The double properties compare with exact equality, so any bit difference in the
                // value marks the entity changed.
                Changed = Changed || System.Convert.ToDouble(_D1val) != System.Convert.ToDouble(value);
                _D1val = value;
            }
        }

        // H1 --- Pos 12
        [DBFieldInt()] 
        public int H1
        {
            get { return _H1; }
            set
            {
                Changed = Changed || System.Convert.ToInt32(_H1) != System.Convert.ToInt32(value);
                _H1 = value;
            }
        }

        // H1val --- Pos 13
        [DBFieldFloat()]
        public double H1val
        {
            get { return _H1val; }
            set
            {
                Changed = Changed || System.Convert.ToDouble( _H1val) != System.Convert.ToDouble(value);
                _H1val = value;
            }
        }

        // D2 --- Pos 14
        [DBFieldInt()]
        public int D2
        {
            get { return _D2; }
            set
            {
                Changed = Changed || System.Convert.ToInt32(_D2) != System.Convert.ToInt32(value);
                _D2 = value;
            }
        }

        // D2val --- Pos 15
        [DBFieldFloat()]
        public double D2val
        {
            get { return _D2val; }
            set
            {
                Changed = Changed || System.Convert.ToDouble(_D2val) != System.Convert.ToDouble(value);
                _D2val = value;
            }
        }

        // H2 --- Pos 16
        [DBFieldInt()]
        public int H2
        {
            get { return _H2; }
            set
            {
                Changed = Changed || System.Convert.ToInt32(_H2) != System.Convert.ToInt32(value);
                _H2 = value;
            }
        }

        // H2val --- Pos 17
        [DBFieldFloat()]
        public double H2val
        {
            get { return _H2val; }
            set
            {
                Changed = Changed || System.Convert.ToDouble(_H2val) != System.Convert.ToDouble(value);
                _H2val = value;
            }
        }

        // D3 --- Pos 18
        [DBFieldInt()]
        public int D3
        {
            get { return _D3; }
            set
            {
                Changed = Changed || System.Convert.ToInt32(_D3) != System.Convert.ToInt32(value);
                _D3 = value;
            }
        }

        // D3val --- Pos 19
        [DBFieldFloat()]
        public double D3val
        {
            get { return _D3val; }
            set
            {
                Changed = Changed || System.Convert.ToDouble(_D3val) != System.Convert.ToDouble(value);
                _D3val = value;
            }
        }

        // H3 --- Pos 20
        [DBFieldInt()]
        public int H3
        {
            get { return _H3; }
            set
            {
                Changed = Changed || System.Convert.ToInt32(_H3) != System.Convert.ToInt32(value);
                _H3 = value;
            }
        }

        // H3val --- Pos 21
        [DBFieldFloat()]
        public double H3val
        {
            get { return _H3val; }
            set
            {
                Changed = Changed || System.Convert.ToDouble( _H3val) != System.Convert.ToDouble(value);
                _H3val = value;
            }
        }

        // Measured --- Pos 22
        [DBFieldDateTime(DefaultValue = null)]
        public DateTime? Measured
        {
            get { return _Measured; }
            set
            {
                // Null and a date differ here, so clearing a set date marks the entity changed.
                Changed = Changed || (_Measured != value);
                _Measured = value;
            }
        }

        // LastUsed --- Pos 23
        [DBFieldDateTime(DefaultValue = null, Copyable = false)]
        public DateTime? LastUsed
        {
            get { return _LastUsed; }
            set
            {
                Changed = Changed || (_LastUsed != value);
                _LastUsed = value;
            }
        }

        // Locked --- Pos 24
        [DBFieldBool(Copyable = false)]
        public bool Locked
        {
            get { return _Locked; }
            set
            {
                Changed = Changed || _Locked != value;
                _Locked = value;
            }
        }

        // GDate --- Pos 25
        [DBFieldDateTime(Copyable = false)]
        public DateTime GDate
        {
            get { return _GDate; }
            // The GDate, GUser, MDate and MUser setters never touch Changed, so setting stamps on
            // their own does not mark the entity as modified.
            set { _GDate = value; }
        }

        // GUser --- Pos 26
        [DBFieldString(Copyable = false)]
        public string GUser
        {
            get { return _GUser; }
            set { _GUser = value; }
        }

        // MDate --- Pos 27
        [DBFieldDateTime(Copyable = false)]
        public DateTime MDate
        {
            get { return _MDate; }
            set { _MDate = value; }
        }

        // MUser --- Pos 28
        [DBFieldString(Copyable = false)]
        public string MUser
        {
            get { return _MUser; }
            set { _MUser = value; }
        }



        // Extra Columns
        //
        public string LUser
        {
            // Returns MUser only while Locked is true, and an empty string otherwise. The setter
            // throws the value away.
            get { return Locked == false ? "" : MUser; }
            set { }
        }

        // Constructors
        //
        public ToolDuplo() : base()
        {
        }

        public ToolDuplo(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr)
        {
        }



        // Overrides
        //
        public override string ToString()
        {
            // For example: "ToolDuplo instance: Id=5, ToolNr='17', DuploNr=2, MDate=..." followed
            // by the date in the current culture's format.
            return (string.Format("{0} instance: Id={1}, ToolNr='{2}', DuploNr={3}, MDate={4} ...",
                this.GetType().Name, this.ID, this.ToolNr, this.DuploNr, this.MDate));
        }

        public override void PrepareThisForCopy()
        {
            // The base preparation runs first. ReadyNewInstance then overwrites the values derived
            // from the tool, so the copy gets a new DuploNr, the tool's life, new stamps and the
            // default current location, whatever the source held.
            base.PrepareThisForCopy();

            this.ReadyNewInstance(this.ToolNr);
        }



        // Static Methods
        //
        public static ToolDuplo GetNewInstance(WTDataProvider wtdp, int toolNr)
        {
            // Built with Nr 0 and then filled by ReadyNewInstance. Nothing is written to the
            // database here.
            ToolDuplo toolDuplo = new ToolDuplo(wtdp, 0);

            toolDuplo.ReadyNewInstance(toolNr);

            return toolDuplo;
        }



        // Real Methods
        //
        public void ReadyNewInstance(int toolNr)
        {
            // ToolNr must be set first, because its setter loads tool and both Replace and the T
            // assignment read it. A toolNr of zero or less leaves tool null, and Replace then
            // throws NullReferenceException.
            ToolNr = toolNr;
            Replace();

            // Example: existing rows numbered 1 to 3 give a maximum of 3, so this row gets 4. If
            // the query returns no row, GetMaxDuploNr yields 1 and this row gets 2.
            DuploNr = GetMaxDuploNr(WTDP, toolNr) + 1;
            // Taken from the tool's TNumber every time, replacing any T already set.
            T = System.Convert.ToInt32(tool.TNumber);

            object defaultToolCrib = LocationBase.GetMinLocationIdOfLocationType(WTDP, LocationType.ToolCrib); // use constant ID if not found in registry
            // Registry.GetValue returns null when the key is absent, which the ?? catches, and
            // returns the fallback when only the value name is absent. The (int) unbox works only
            // when the result is a boxed int, such as a DWORD registry value, and the int is then
            // widened to long.
            CurLoc = (int)(Registry.GetValue( // get entry from registry if available
                @"HKEY_CURRENT_USER\Software\Datos\WT-Process", "ToolCrib",
                defaultToolCrib
                ) ?? defaultToolCrib);
        }

        public void Replace()
        {
            // Convert.ToInt64 turns a null tool life into 0.
            ToolLife = System.Convert.ToInt64(tool.ToolLife);
            // GDate and MDate come from one DateTime.Now, so creation and modification stamps
            // start out equal and name the same user.
            MUser = GUser = ZendaViaApplication.appUser.Name;
            MDate = GDate = DateTime.Now;
        }

        private static int GetMaxDuploNr(WTDataProvider wtdp, int toolNr)
        {
            // Starts at 1 and keeps that value when the dataset has no row.
            int maxDuploNr = 1;
            string statement = "SELECT Max(ToolDuplos.DuploNr) AS MaxOfDuploNr"
                + " FROM ToolDuplos"
                + " WHERE ToolNr = " + toolNr + ";";

            using (WTDataSet ds = wtdp.OpenDataset(statement))
            {
                if (!ds.IsEmpty())
                    maxDuploNr = ds.GetFieldValueAsInt("MaxOfDuploNr");
            }
            return maxDuploNr;
        }

        public void UpdateModified()
        {
            // Only the modification stamps change. GDate and GUser keep their creation values, and
            // Changed is not set.
            MDate = DateTime.Now;
            MUser = ZendaViaApplication.appUser.Name;
        }
    }
}
