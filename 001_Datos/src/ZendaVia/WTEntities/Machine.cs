/*
 * Machine extends MachineBase with the per-machine columns of the Machines table, such as feed,
 * speed and power limits, tool numbering and preset settings, and fifteen comment slots. Each
 * column is declared as a member tagged with a DBField attribute, which carries the column's type
 * and, where given, its default. MatchC is the only member with logic of its own. Machines loads
 * the list of machines with a query that selects only the columns MachineBase reads, so its items
 * are typed as MachineBase.
 */
using System;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    public class Machine : MachineBase
    {
        public Machine() { }
        public Machine(WTDataProvider _wtdp, Int64 _activeNr) : base(_wtdp, _activeNr) 
        {
        }

        #region Part specific attributes

        /// <summary>
        /// FMax, SMax and PMax all declare a default of 999999 in their mapping attributes.
        /// SetDefault overrides SMax only.
        /// </summary>
        private float _FMax;
        [DBFieldFloat(DefaultValue = 999999)]
        public float FMax { get { return _FMax; } set { _FMax = value; } }

        private float _SMax;
        [DBFieldFloat(DefaultValue = 999999)]
        public float SMax { get { return _SMax; } set { _SMax = value; } }
        
        private float _PMax;
        [DBFieldFloat(DefaultValue = 999999)]
        public float PMax { get { return _PMax; } set { _PMax = value; } }

        private float _Stability;
        /// <summary>
        /// Stability is the only float here whose declared default is 1.
        /// </summary>
        [DBFieldFloat(DefaultValue = 1)]
        public float Stability { get { return _Stability; } set { _Stability = value; } }

        private int _ToolsNrPrefix;
        [DBFieldInt()]
        public int ToolsNrPrefix { get { return _ToolsNrPrefix; } set { _ToolsNrPrefix = value; } }

        /// <summary>
        /// TDigits is an Int16, so it is tagged DBFieldShort rather than DBFieldInt.
        /// </summary>
        private Int16 _TDigits;
        [DBFieldShort()]
        public Int16 TDigits { get { return _TDigits; } set { _TDigits = value; } }

        private int _Places;
        [DBFieldInt()]
        public int Places { get { return _Places; } set { _Places = value; } }

        private string _PresetAdapter;
        [DBFieldString()]
        public string PresetAdapter { get { return _PresetAdapter; } set { _PresetAdapter = value; } }

        private string _PresetPP;
        [DBFieldString()]
        public string PresetPP { get { return _PresetPP; } set { _PresetPP = value; } }

        /// <summary>
        /// C1Cmt to C15Cmt are fifteen plain string columns with no default and no setter logic.
        /// </summary>
        private string _C1Cmt;
        [DBFieldString()]
        public string C1Cmt { get { return _C1Cmt; } set { _C1Cmt = value; } }

        private string _C2Cmt;
        [DBFieldString()]
        public string C2Cmt { get { return _C2Cmt; } set { _C2Cmt = value; } }

        private string _C3Cmt;
        [DBFieldString()]
        public string C3Cmt { get { return _C3Cmt; } set { _C3Cmt = value; } }

        private string _C4Cmt;
        [DBFieldString()]
        public string C4Cmt { get { return _C4Cmt; } set { _C4Cmt = value; } }

        private string _C5Cmt;
        [DBFieldString()]
        public string C5Cmt { get { return _C5Cmt; } set { _C5Cmt = value; } }

        private string _C6Cmt;
        [DBFieldString()]
        public string C6Cmt { get { return _C6Cmt; } set { _C6Cmt = value; } }

        private string _C7Cmt;
        [DBFieldString()]
        public string C7Cmt { get { return _C7Cmt; } set { _C7Cmt = value; } }

        private string _C8Cmt;
        [DBFieldString()]
        public string C8Cmt { get { return _C8Cmt; } set { _C8Cmt = value; } }

        private string _C9Cmt;
        [DBFieldString()]
        public string C9Cmt { get { return _C9Cmt; } set { _C9Cmt = value; } }

        private string _C10Cmt;
        [DBFieldString()]
        public string C10Cmt { get { return _C10Cmt; } set { _C10Cmt = value; } }

        private string _C11Cmt;
        [DBFieldString()]
        public string C11Cmt { get { return _C11Cmt; } set { _C11Cmt = value; } }

        private string _C12Cmt;
        [DBFieldString()]
        public string C12Cmt { get { return _C12Cmt; } set { _C12Cmt = value; } }

        private string _C13Cmt;
        [DBFieldString()]
        public string C13Cmt { get { return _C13Cmt; } set { _C13Cmt = value; } }

        private string _C14Cmt;
        [DBFieldString()]
        public string C14Cmt { get { return _C14Cmt; } set { _C14Cmt = value; } }

        private string _C15Cmt;
        [DBFieldString()]
        public string C15Cmt { get { return _C15Cmt; } set { _C15Cmt = value; } }

        private bool _TRelation;
        [DBFieldBool()]
        public bool TRelation { get { return _TRelation; } set { _TRelation = value; } }

        private bool _Chip;
        [DBFieldBool()]
        public bool Chip { get { return _Chip; } set { _Chip = value; } }

        private bool _ShowFS;
        [DBFieldBool(DefaultValue = false)]
        public bool ShowFS { get { return _ShowFS; } set { _ShowFS = value; } }

        /// <summary>
        /// Invers is a public field rather than a property, so assigning it runs no accessor code;
        /// the same holds for OverHead, StartAngle and the two ToolNrScope fields.
        /// </summary>
        [DBFieldBool]
        public bool Invers;

        private bool _RotTool;
        /// <summary>
        /// RotTool and OriginL declare a default of true, unlike the other flags.
        /// </summary>
        [DBFieldBool(DefaultValue = true)]
        public bool RotTool { get { return _RotTool; } set { _RotTool = value; } }

        private bool _OriginL;
        [DBFieldBool(DefaultValue = true)]
        public bool OriginL { get { return _OriginL; } set { _OriginL = value; } }

        [DBFieldBool]
        public bool OverHead;
        [DBFieldFloat]
        public float StartAngle;

        /// <summary>
        /// MatchC stores zero as null, so "no match code" has a single stored form.
        /// </summary>
        private Nullable<int> _MatchC;
        [DBFieldInt(DefaultValue = null)]
        public Nullable<int> MatchC
        {
            get { return _MatchC; }
            set
            {
                // Example: setting MatchC to 0 and then reading it gives null, and setting it to 5
                // gives 5.
                if (value == 0 || value == null)
                {
                    _MatchC = null;
                }
                else
                {
                    _MatchC = value;
                }
            }
        }

        /// <summary>
        /// Clutch has no such mapping, so a 0 assigned here stays 0 and does not become null.
        /// </summary>
        [DBFieldInt(DefaultValue = null)]
        public Nullable<int> Clutch { get; set; }

        /// <summary>
        /// ToolNrScopeStart and ToolNrScopeEnd are plain ints, and nothing here checks that the
        /// start is not above the end.
        /// </summary>
        [DBFieldInt]
        public int ToolNrScopeStart;
        [DBFieldInt]
        public int ToolNrScopeEnd;

        private string _PresetFileDef;
        /// <summary>
        /// The declared default is a single space, not an empty string.
        /// </summary>
        [DBFieldString(DefaultValue = " ")]
        public string PresetFileDef { get { return _PresetFileDef; } set { _PresetFileDef = value; } }

        private bool _FSSynchro;
        [DBFieldBool]
        public bool FSSynchro { get { return _FSSynchro; } set { _FSSynchro = value; } }
        #endregion  Part specific attributes

        /// <summary>
        /// ToString adds SMax and the two nullable link values to the base text (type, Nr, Name,
        /// Rem). A null Clutch or MatchC is formatted as empty text.
        /// </summary>
        override public string ToString()
        {
            return String.Format( "{0}, SMax={1}, Clutch(Parts.ID)={2}, MatchC(MatchCodes.ID)={3}...", base.ToString(),
                                    SMax,
                                    Clutch,
                                    MatchC
                                    );
        }

        /// <summary>
        /// SetDefault sets SMax to 60000, which is lower than the 999999 declared on the attribute.
        /// No other member is touched.
        /// </summary>
        public void SetDefault()
        {
            SMax = 60000;
        }
    }

    /// <summary>
    /// Machines is typed on MachineBase, not Machine. Its query returns only the base columns, so
    /// listed items carry no machine-specific values.
    /// </summary>
    public class Machines : EntitiesList<MachineBase>
    {
        public Machines(WTDataProvider wtdp) : base(wtdp) { }

        /// <summary>
        /// The five selected columns are the ones MachineBase.FillDataFromWTDataSet reads. Rows
        /// come back sorted by Name.
        /// </summary>
        override protected String GetQuery() { return "SELECT Nr, Name, Rem, DisableTools, DisableToolLists FROM Machines ORDER BY Name;"; }
    }
}
