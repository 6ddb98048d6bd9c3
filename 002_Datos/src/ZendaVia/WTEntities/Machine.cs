/*
 * Maps machine-type rows of the Machines table to objects: MachineBase carries the key, name,
 * remark and two disable flags, Machine adds the limits, tool numbering, preset and comment
 * columns, and Machines loads the base columns of every row sorted by name. The DB attributes on
 * each member give the column type and default used by the entity layer, while
 * FillDataFromWTDataSet reads the four base columns by hand. A machine inserted without a name
 * gets one generated from the highest key in use before the base insert runs.
 */
using System;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Maps the class to the Machines table, keyed by the Nr column.
    /// </summary>
    [DBTable("Machines", KeyName="Nr")]
    [ComVisible(false)]
    public class MachineBase : WTEntity
    {
        /// <summary>
        /// Name is flagged Copyable=false, unlike the other columns here; an empty Name is filled
        /// in by DBInsert.
        /// </summary>
        [DBFieldString(Copyable=false)]
        public string Name { get { return _Name; } set { _Name = value; } }
        [DBFieldString]
        public string Rem { get { return _Rem; } set { _Rem = value; } }
        [DBFieldBool]
        public bool DisableTools { get; set; }
        [DBFieldBool]
        public bool DisableToolLists { get; set; }

        private string _Name;
        private string _Rem;
        /// <summary>
        /// Message source for the generated default name; only the two-argument constructor sets
        /// it, so GetNewName needs an instance built that way.
        /// </summary>
        private WTLanguage wtl;

        public MachineBase() { }

        public MachineBase(WTDataProvider _wtdp, long _activeNr) :
            base(_wtdp, _activeNr)
        {
            // Loads the message set named WTT, which GetNewName reads from.
            wtl = WTLanguage.GetInstance("WTT");
        }

        /// <summary>
        /// Returns the default name for a new machine type
        /// </summary>
        /// <param name="newNr">number appended to the name</param>
        /// <returns>the generated name</returns>
        public string GetNewName(long newNr)
        {
            // Joins the text for message id 1 (with "New machine type" passed as the fallback) and
            // the number with one space, e.g. newNr 13 gives "<message> 13".
            return wtl.GetMsgSafe(1, "New machine type") + " " + newNr.ToString();
        }

        public override long DBInsert()
        {
            // Null or empty Name only: a throwaway Machine with key 0 asks for the highest key in
            // use and one is added, so a last key of 12 yields a name ending in 13. The name is
            // set before base.DBInsert so it is written with the new row.
            if (String.IsNullOrEmpty(Name))
                Name = GetNewName(new Machine(WTDP, 0).GetLastKey() + 1);
            return base.DBInsert();
        }


        public override string ToString()
        {
            // The type name comes first although it is argument {3}, e.g. "Machine instance: Nr=5,
            // Name='M1', Rem=''"; Machine.ToString appends to this text.
            return String.Format("{3} instance: Nr={0}, Name='{1}', Rem='{2}'",
                Nr, Name, Rem, GetType().Name);
        }

        /// <summary>
        /// Sets only the four base columns; the Machine-only columns are left as they were.
        /// </summary>
        public override void FillDataFromWTDataSet(System.Data.DataRow dr)
        {
            Name = WTDataProvider.GetFieldValueAsString(dr, "Name");
            Rem = WTDataProvider.GetFieldValueAsString(dr, "Rem");
            DisableToolLists = WTDataProvider.GetFieldValueAsBool(dr, "DisableToolLists");
            DisableTools = WTDataProvider.GetFieldValueAsBool(dr, "DisableTools");
        }

    }

    [ComVisible(false)]
    public class Machine : MachineBase
    {
        /// <summary>
        /// FMax, SMax and PMax carry 999999 as their column default, Stability carries 1.
        /// </summary>
        [DBFieldFloat(DefaultValue = 999999)]
        public float FMax { get { return _FMax; } set { _FMax = value; } }
        private float _FMax;
        [DBFieldFloat(DefaultValue = 999999)]
        public float SMax { get { return _SMax; } set { _SMax = value; } }
        private float _SMax;
        [DBFieldFloat(DefaultValue = 999999)]
        public float PMax { get { return _PMax; } set { _PMax = value; } }
        private float _PMax;
        [DBFieldFloat(DefaultValue = 1)]
        public float Stability { get { return _Stability; } set { _Stability = value; } }
        private float _Stability;
        [DBFieldInt]
        public int ToolsNrPrefix { get { return _ToolsNrPrefix; } set { _ToolsNrPrefix = value; } }
        private int _ToolsNrPrefix;
        [DBFieldInt]
        public int TDigits { get { return _TDigits; } set { _TDigits = value; } }
        private int _TDigits;
        [DBFieldInt]
        public int Places { get { return _Places; } set { _Places = value; } }
        private int _Places;
        [DBFieldString]
        public string PresetAdapter { get { return _PresetAdapter; } set { _PresetAdapter = value; } }
        private string _PresetAdapter;
        [DBFieldString]
        public string PresetPP { get { return _PresetPP; } set { _PresetPP = value; } }
        private string _PresetPP;
        [DBFieldString]
        public string C1Cmt { get { return _C1Cmt; } set { _C1Cmt = value; } }
        private string _C1Cmt;
        [DBFieldString]
        public string C2Cmt { get { return _C2Cmt; } set { _C2Cmt = value; } }
        private string _C2Cmt;
        [DBFieldString]
        public string C3Cmt { get { return _C3Cmt; } set { _C3Cmt = value; } }
        private string _C3Cmt;
        [DBFieldString]
        public string C4Cmt { get { return _C4Cmt; } set { _C4Cmt = value; } }
        private string _C4Cmt;
        [DBFieldString]
        public string C5Cmt { get { return _C5Cmt; } set { _C5Cmt = value; } }
        private string _C5Cmt;
        [DBFieldString]
        public string C6Cmt { get { return _C6Cmt; } set { _C6Cmt = value; } }
        private string _C6Cmt;

        [DBFieldString]
        public string C7Cmt { get { return _C7Cmt; } set { _C7Cmt = value; } }
        private string _C7Cmt;
        [DBFieldString]
        public string C8Cmt { get { return _C8Cmt; } set { _C8Cmt = value; } }
        private string _C8Cmt;
        [DBFieldString]
        public string C9Cmt { get { return _C9Cmt; } set { _C9Cmt = value; } }
        private string _C9Cmt;
        [DBFieldString]
        public string C10Cmt { get { return _C10Cmt; } set { _C10Cmt = value; } }
        private string _C10Cmt;
        [DBFieldString]
        public string C11Cmt { get { return _C11Cmt; } set { _C11Cmt = value; } }
        private string _C11Cmt;
        [DBFieldString]
        public string C12Cmt { get { return _C12Cmt; } set { _C12Cmt = value; } }
        private string _C12Cmt;
        [DBFieldString]
        public string C13Cmt { get { return _C13Cmt; } set { _C13Cmt = value; } }
        private string _C13Cmt;
        [DBFieldString]
        public string C14Cmt { get { return _C14Cmt; } set { _C14Cmt = value; } }
        private string _C14Cmt; 
        [DBFieldString]
        public string C15Cmt { get { return _C15Cmt; } set { _C15Cmt = value; } }
        private string _C15Cmt;
        [DBFieldBool]
        public bool TRelation { get { return _TRelation; } set { _TRelation = value; } }
        private bool _TRelation;
        [DBFieldBool]
        public bool Chip { get { return _Chip; } set { _Chip = value; } }
        private bool _Chip;
        [DBFieldBool(DefaultValue=false)]
        public bool ShowFS { get { return _ShowFS; } set { _ShowFS = value; } }
        private bool _ShowFS;
        /// <summary>
        /// Invers, OverHead, StartAngle and the two ToolNrScope bounds are mapped as public fields
        /// rather than properties.
        /// </summary>
        [DBFieldBool]
        public bool Invers;
        [DBFieldBool(DefaultValue=true)]
        public bool RotTool { get { return _RotTool; } set { _RotTool = value; } }
        private bool _RotTool;
        [DBFieldBool]
        public bool FSSynchro { get { return _FSSynchro; } set { _FSSynchro = value; } }
        private bool _FSSynchro;
        [DBFieldBool(DefaultValue=true)]
        public bool OriginL { get { return _OriginL; } set { _OriginL = value; } }
        private bool _OriginL;
        [DBFieldBool]
        public bool OverHead;
        [DBFieldFloat]
        public float StartAngle;
        [DBFieldInt(DefaultValue=null)]
        public int? MatchC { get { return _MatchC; } set { if (value == 0 || !value.HasValue) _MatchC = null; else _MatchC = value; } }
        private int? _MatchC;
        [DBFieldInt(DefaultValue = null)]
        public int? Clutch { get; set; }
        [DBFieldInt]
        public int ToolNrScopeStart;
        [DBFieldInt]
        public int ToolNrScopeEnd;
        /// <summary>
        /// The default is a single space, not an empty string or null.
        /// </summary>
        [DBFieldString(DefaultValue=" ")]
        public string PresetFileDef { get { return _PresetFileDef; } set { _PresetFileDef = value; } }
        private string _PresetFileDef;
        
        public Machine() {}

        public Machine(WTDataProvider _wtdp, long _activeNr) : 
            base (_wtdp, _activeNr)
        {
        }

        public override string ToString()
        {
            // Extends the base text, e.g. "Machine instance: Nr=5, Name='M1', Rem='', SMax=60000,
            // Clutch(Parts.ID)=, MatchC(MatchCodes.ID)=..."; a null nullable value prints as
            // nothing.
            return String.Format("{0}, SMax={1}, Clutch(Parts.ID)={2}, MatchC(MatchCodes.ID)={3}...",
                base.ToString(), SMax, Clutch, MatchC);
        }

        /// <summary>
        /// Sets only SMax, to 60000, which differs from its 999999 attribute default; every other
        /// member keeps its current value.
        /// </summary>
        public void SetDefault()
        {
            this.SMax = 60000;
        }

    }

    /// <summary>
    /// Holds MachineBase items, not Machine, so list entries carry only the base columns.
    /// </summary>
    [ComVisible(false)]
    public class Machines : EntitiesList<MachineBase>
    {
        public Machines(WTDataProvider wtdp) : base(wtdp) { }

        protected override string GetQuery()
        {
            // The five selected columns are exactly the ones MachineBase.FillDataFromWTDataSet
            // reads; the Machine-only columns are not fetched.
            return "SELECT Nr, Name, Rem, DisableTools, DisableToolLists FROM Machines ORDER BY Name;";
        }

    }

}
