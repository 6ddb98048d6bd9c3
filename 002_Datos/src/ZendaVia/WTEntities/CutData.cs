/*
 * Holds one row of cutting data and keeps its values consistent. Properties with DBField
 * attributes map to columns of the CutData table, and Calc recomputes S, F, fz, Vc or tc after one
 * input changes. Material, material class, coolant type and, in CutData10, type of cut are looked
 * up by number through WTDP and cached until that number changes. Flipping the Metric flag
 * rescales the stored lengths and speeds in place, so both loaders and FillFromCutter assign
 * Metric before anything else.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Reflection;

using Datos.WTNT.Util;
using Datos.WTMaterial;
using System.ComponentModel;
using Datos.WTPlant;
using Datos.WTTool;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Unattributed properties such as Threads, Inch, DMC, Material or MatDescription are derived
    /// or looked up and are not columns of this table.
    /// </summary>
    [DBTable("CutData", KeyName = "Nr")]
    [ComVisible(false)]
    public class CutData : WTEntity
    {
        /// <summary>
        /// Calc matches this name, not "S", for a change of S, so callers must pass "SAsSingle" to
        /// get Vc and fz recomputed.
        /// </summary>
        public const string S_DataMemberName = "SAsSingle";

        private int _Teeth;
        private bool _Metric;
        /// <summary>
        /// Read only inside the Teeth setter: values 5, 6 and 7 force Teeth to 1. Set it before
        /// Teeth, because changing it later does not re-clamp an already stored Teeth.
        /// </summary>
        public int MaskNr;
        private int? _MaterialNr;

        /// <summary>
        /// Cache behind Material; replaced whenever MaterialNr no longer equals its Nr.
        /// </summary>
        private Material _Material;
        private long _MatClassNr;
        private MatClass _MatClass;
        /// <summary>
        /// Filled eagerly by the CoolentType setter, unlike Material and MatClass, which load on
        /// first read.
        /// </summary>
        private CoolentType _CoolentTypeInstance;
        private int? _ToolNr;
        private int? _PartId;
        /// <summary>
        /// Static and private, so CutData10 instances log through this same CutData logger.
        /// </summary>
        private static readonly Logger log
            = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        [DBFieldFloat()]
        public float Vc { get; set; }

        [DBFieldFloat()]
        public float ap { get; set; }

        [DBFieldFloat()]
        public float ae { get; set; }

        [DBFieldFloat()]
        public float DM { get; set; }

        [DBFieldFloat()]
        public float fz { get; set; }

        /// <summary>
        /// Reciprocal of fz, e.g. fz 0.25 gives 4; returns 0 for zero or negative fz instead of
        /// dividing.
        /// </summary>
        public float Threads
        {
            get
            {
                if (fz > 0)
                {
                    return 1 / fz;
                }
                return 0;
            }
        }

        [DBFieldFloat(DBFieldName = "[Time]")]
        public float Time { get; set; }

        [DBFieldFloat()]
        public float P { get; set; }

        [DBFieldFloat()]
        public float F { get; set; }

        [DBFieldFloat()]
        public float L { get; set; }

        [DBFieldFloat()]
        public float tc { get; set; }

        /// <summary>
        /// Once assigned, never below 1: 0 or a negative value stores 1, and so does any value
        /// while MaskNr is 5, 6 or 7 (setting 4 with MaskNr 6 stores 1).
        /// </summary>
        [DBFieldInt()]
        public int Teeth {
            get { return _Teeth; }
            set
            {
                _Teeth = value;
                if (value <= 0)
                {
                    _Teeth = 1;
                } 
                if (MaskNr == 5 
                      | MaskNr == 6 
                      | MaskNr == 7)
                {
                    _Teeth = 1;
                }
            }
        }

        [DBFieldInt()]
        public int S { get; set; }

        /// <summary>
        /// Float view of S. Setting rounds to the nearest integer with ties to even, so 2.5 stores
        /// 2 and 3.5 stores 4; assigning it does not run Calc.
        /// </summary>
        public float SAsSingle { get { return S; } set { S = Convert.ToInt32(value); } }


        /// <summary>
        /// True means inch mode: IsMetric returns the negation of this flag, and Inch returns the
        /// same flag.
        /// </summary>
        [DBFieldBool()]
        public bool Metric
        {
            get { return _Metric; }
            set
            {
                // Converts only on a real change, so reassigning the current mode never scales
                // twice. The flag is stored before CalcInchMetricValues, which reads it to pick
                // the direction.
                if (_Metric != value)
                {
                    log.Debug("Changing Metric value and recalculating all CutData accordingly");
                    _Metric = value;
                    CalcInchMetricValues();
                }
            }
        }

        public bool Inch
        {
            get { return Metric; }
            set { Metric = value; }
        }

        [DBFieldString()]
        public string Rem { get; set; }

        /// <summary>
        /// Proxies the material class's DMC. Returns "" when MatClassNr is 0, and a set is ignored
        /// then. Edits go to the cached MatClass and are no longer seen once MatClassNr changes and
        /// a fresh one is loaded.
        /// </summary>
        public string DMC
        {
            get
            {
                if (MatClass != null)
                {
                    return MatClass.DMC;
                }
                return "";
            }
            set
            {
                if (MatClass != null)
                {
                    MatClass.DMC = value;
                }
            }
        }

        /// <summary>
        /// Name of the Material member behind MatNorm1: the user's MaterialField1 setting, or
        /// "StNr" when that setting is null or empty.
        /// </summary>
        public string GetMatNorm1Name()
        {
            if (String.IsNullOrEmpty(AppUserSettings.GetInstance().MaterialField1))
            {
                return "StNr";
            }
            else
            {
                return AppUserSettings.GetInstance().MaterialField1;
            }
        }
        /// <summary>
        /// Looks the member up by name on every access, so a changed MaterialField1 setting takes
        /// effect immediately; with the default name it mirrors StNr.
        /// </summary>
        public string MatNorm1
        {
            get
            {
                if (Material != null)
                {
                   return Material.GetFieldOrPropertyValueByName(GetMatNorm1Name()).ToString();
                }
                return "";
            }
            set
            {
                if (Material != null)
                {
                    Material.SetFieldOrPropertyValueByName(GetMatNorm1Name(), value);
                }
            }
        }

        public string StNr
        {
            get
            {
                if (Material != null)
                {
                    return Material.StNr;
                }
                return "";
            }
            set
            {
                if (Material != null)
                {
                    Material.StNr = value;
                }
            }
        }

        [DBFieldInt(DefaultValue = null)]
        public int? MaterialNr
        {
            get
            {
                return _MaterialNr;
            }
            set
            {
                _MaterialNr = value;
            }
        }

        /// <summary>
        /// A null MaterialNr clears the cache and yields null. Otherwise a new Material is filled
        /// through WTDP whenever there is no cache or its Nr differs, so assigning MaterialNr alone
        /// switches material on the next read.
        /// </summary>
        public Material Material
        {
            get 
            {
                if (MaterialNr == null)
                {
                    _Material = null;
                    return _Material;
                }

                if (_Material == null || MaterialNr != _Material.Nr)
                {
                    Material mtmp = new Material(WTDP, Convert.ToInt64(MaterialNr));
                    mtmp.FillData(false);
                    _Material = mtmp;                    
                }
                return _Material; 
            }
        }

        [DBFieldLong()]
        public long MatClassNr
        {
            get
            {
                return _MatClassNr;
            }
            set
            {
                _MatClassNr = value;
            }
        }
            
        /// <summary>
        /// Same caching as Material, except that MatClassNr 0, not null, means no class.
        /// </summary>
        public MatClass MatClass
        {
            get
            {
                if (MatClassNr == 0)
                {
                    _MatClass = null;
                    return _MatClass;
                }

                if (_MatClass == null || MatClassNr != _MatClass.Nr)
                {
                    MatClass mtmp = new MatClass(WTDP, MatClassNr);
                    mtmp.FillData(false);
                    _MatClass = mtmp;
                }
                return _MatClass;            
            }
        }

        /// <summary>
        /// Prefers the material class over the material and falls back to ""; the setter is empty,
        /// so assigned values are discarded.
        /// </summary>
        public string MatDescription {
            get
            {
                if (MatClass != null)
                {
                    return MatClass.Description;
                }
                if (Material != null)
                {
                    return Material.Description;
                }
                return "";
            }
            set { }
        }

        /// <summary>
        /// Same lookup order and discarded setter as MatDescription.
        /// </summary>
        public string MatQuality
        {
            get
            {
                if (MatClass != null)
                {
                    return MatClass.Quality;
                }
                if (Material != null)
                {
                    return Material.Quality;
                }
                return "";
            }
            set {}
        }

        /// <summary>
        /// 0 means no coolant and drops the instance. Any other number loads a CoolentType through
        /// WTDP at assignment time when it differs from the cached one.
        /// </summary>
        [DBFieldInt()]
        public int CoolentType {
            get
            {
                return _CoolentType;
            }
            set
            {
                _CoolentType = value;
                if (_CoolentType == 0)
                {
                    _CoolentTypeInstance = null;
                }
                else if (_CoolentTypeInstance == null || _CoolentType != _CoolentTypeInstance.Nr)
                {
                    _CoolentTypeInstance = new CoolentType(WTDP, _CoolentType);
                    _CoolentTypeInstance.FillData(false);
                }
            }
        }
        protected int _CoolentType;


        protected CoolentType CoolentTypeInstance
        {
            get
            {
                return _CoolentTypeInstance;
            }
        }

        /// <summary>
        /// "-" when no coolant instance is held, which is also what ToString shows.
        /// </summary>
        public string CoolentTypeName
        {
            get
            {
                if (CoolentTypeInstance == null)
                {
                    return "-";
                }
                return CoolentTypeInstance.CoolentName;
            }
        }

        /// <summary>
        /// 0 is stored as null, so loaders that read the column as a plain int still end up with no
        /// tool.
        /// </summary>
        [DBFieldInt(DefaultValue = null)]
        public int? ToolNr
        {
            get
            {
                return _ToolNr;
            }
            set
            {
                if (value == 0)
                {
                    _ToolNr = null;
                }
                else
                {
                    _ToolNr = value;
                }
            }
        }

        /// <summary>
        /// Same 0-to-null mapping as ToolNr.
        /// </summary>
        [DBFieldInt(DefaultValue = null)]
        public int? PartId
        {
            get
            {
                return _PartId;
            }
            set
            {
                if (value == 0)
                {
                    _PartId = null;
                }
                else
                {
                    _PartId = value;
                }
            }
        }


        ////////////////////////////////////////////
        // Constructors and methods
        ////////////////////////////////////////////

        public CutData() : base() { }

        public CutData(WTDataProvider wtdp) : base(wtdp) { }

        public CutData(WTDataProvider wtdp, long nr) : base(wtdp, nr) { }

        /// <summary>
        /// String.Format prints null MaterialNr, ToolNr or PartId as empty text.
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0} instance: Nr={1}, Rem={2}, Teeth={3}, Metric={4}, MaterialNr={5}, MatClassNr={6}, ToolNr={7}, PartID={8}, CoolentTypeName='{9}'",
                GetType().Name,
                Nr,
                Rem,
                Teeth,
                Metric,
                MaterialNr,
                MatClassNr,
                ToolNr,
                PartId,
                CoolentTypeName);
        }

        /// <summary>
        /// Assigns through the property setters, so Teeth clamping, the 0-to-null mapping and the
        /// coolant lookup all apply, while Calc is not run and stored derived values are kept.
        /// Metric comes first: a change rescales the current values, and the stored ones then
        /// overwrite them. Nr is not read here.
        /// </summary>
        protected override void FillDataFromWTDataSet(WTDataSet wtds)
        {
            Metric = wtds.GetFieldValueAsBool("Metric");
            Vc = wtds.GetFieldValueAsFloat("Vc");
            ap = wtds.GetFieldValueAsFloat("ap");
            ae = wtds.GetFieldValueAsFloat("ae");
            Teeth = wtds.GetFieldValueAsInt("Teeth");
            DM = wtds.GetFieldValueAsFloat("DM");
            fz = wtds.GetFieldValueAsFloat("fz");
            Time = wtds.GetFieldValueAsFloat("Time");
            P = wtds.GetFieldValueAsFloat("P");
            S = wtds.GetFieldValueAsInt("S");
            F = wtds.GetFieldValueAsFloat("F");
            L = wtds.GetFieldValueAsFloat("L");
            tc = wtds.GetFieldValueAsFloat("tc");
            Rem = wtds.GetFieldValueAsString("Rem");
            // Read with the nullable helper from the first row of the default table, so a missing
            // material stays null; the table must have at least one row.
            MaterialNr = WTDataProvider.GetFieldValueAsNullableInt(wtds.GetDefaultTable().Rows[0], "MaterialNr");
            MatClassNr = wtds.GetFieldValueAsLong("MatClassNr");
            PartId = wtds.GetFieldValueAsInt("PartId");
            ToolNr = wtds.GetFieldValueAsInt("ToolNr");
            CoolentType = wtds.GetFieldValueAsInt("CoolentType");
        }


        /// <summary>
        /// Same order and setters as the WTDataSet overload, but also copies Nr from the row.
        /// </summary>
        public override void FillDataFromWTDataSet(DataRow dr)
        {
            Metric = WTDataProvider.GetFieldValueAsBool(dr, "Metric");
            Nr = WTDataProvider.GetFieldValueAsLong(dr, "Nr");
            Vc = WTDataProvider.GetFieldValueAsFloat(dr, "Vc");
            ap = WTDataProvider.GetFieldValueAsFloat(dr, "ap");
            ae = WTDataProvider.GetFieldValueAsFloat(dr, "ae");
            Teeth = WTDataProvider.GetFieldValueAsInt(dr, "Teeth");
            DM = WTDataProvider.GetFieldValueAsFloat(dr, "DM");
            fz = WTDataProvider.GetFieldValueAsFloat(dr, "fz");
            Time = WTDataProvider.GetFieldValueAsFloat(dr, "Time");
            P = WTDataProvider.GetFieldValueAsFloat(dr, "P");
            S = WTDataProvider.GetFieldValueAsInt(dr, "S");
            F = WTDataProvider.GetFieldValueAsFloat(dr, "F");
            L = WTDataProvider.GetFieldValueAsFloat(dr, "L");
            tc = WTDataProvider.GetFieldValueAsFloat(dr, "tc");
            Rem = WTDataProvider.GetFieldValueAsString(dr, "Rem");
            MaterialNr = WTDataProvider.GetFieldValueAsNullableInt(dr, "MaterialNr");
            MatClassNr = WTDataProvider.GetFieldValueAsLong(dr, "MatClassNr");
            PartId = WTDataProvider.GetFieldValueAsInt(dr, "PartId");
            ToolNr = WTDataProvider.GetFieldValueAsInt(dr, "ToolNr");
            CoolentType = WTDataProvider.GetFieldValueAsInt(dr, "CoolentType");
        }

        /// <summary>
        /// Recomputes one level of dependents for the changed field. For example, "DM" updates S
        /// and then F but leaves tc alone, because only "L" recomputes tc. Unknown names do
        /// nothing, and any exception is rethrown as CalculationException carrying the original
        /// message and inner exception.
        /// </summary>
        public void Calc(string fieldName)
        {
            try
            {
                log.Info(String.Format("Changed: {0}", fieldName));
                switch (fieldName)
                {
                    //Let the calculations start if fields L, DM, Teeth, Vc, fz, S or F changed                    
                    case "L":
                        Calc_tc();
                        break;

                    // S must come before F because Calc_F uses the new S. Metric example: Vc 100
                    // and DM 10 give S = 100*1000/(π*10) ≈ 3183; then fz 0.1 and Teeth 4 give F ≈
                    // 1273.2.
                    case "DM":
                        Calc_S();
                        Calc_F();
                        break;

                    case "Teeth":
                        Calc_F();
                        break;

                    case "Vc":
                        Calc_S();
                        Calc_F();
                        break;

                    // Calc_S does not read fz, so S only changes if Vc or DM changed since it was
                    // last computed; F then picks up the new fz.
                    case "fz":
                        Calc_S();
                        Calc_F();
                        break;

                    // Reverse direction: Vc is rebuilt from DM and S, and fz from F, Teeth and S,
                    // while F itself is kept. Metric DM 10 with S 3183 gives Vc ≈ 99.99.
                    case S_DataMemberName:
                        Calc_Vc();
                        Calc_fz();
                        break;

                    case "F":
                        Calc_fz();
                        break;

                }
            }
            catch (Exception ex)
            {
                throw new CalculationException("Calculation failed.\n" + ex.Message, ex);
            }

        }


        private bool AreCalculationsAllowed()
        {
            return true;
        }

        /// <summary>
        /// tc = L*60/F; L 100 and F 1273.2 give about 4.71. A zero or negative F leaves tc
        /// unchanged.
        /// </summary>
        private void Calc_tc() // L -> tc
        {
            log.Info("Calculating tc");
            if (F > 0)
            {
                tc = (L * 60) / F;
            }
            else
            {
                log.Info("              ...skipped (F == 0)");
            }
        }

        /// <summary>
        /// The result is rounded to an integer. Inch example: Vc 300 and DM 0.5 give 300*12/(π*0.5)
        /// ≈ 2291.8, stored as 2292. A zero or negative DM leaves S unchanged.
        /// </summary>
        private void Calc_S() // Vc -> S
        {
            log.Info("Calculating S");
            if (DM > 0)
            {
                S = Convert.ToInt32((Vc * GetRotationCoeff()) / (Math.PI * DM));
            }
            else
            {
                log.Info("             ...skipped (DM == 0)");
            }
        }
        
        /// <summary>
        /// Unguarded: a zero fz, Teeth or S yields F 0, after which Calc_tc skips.
        /// </summary>
        private void Calc_F() // S Teeth fz -> F
        {
            log.Info("Calculating F");
            F = fz * Teeth * S;
        }

        /// <summary>
        /// Divides only by the constant 1000 or 12, so no guard is needed; DM 0 yields Vc 0.
        /// </summary>
        private void Calc_Vc() // S -> Vc
        {
            log.Info("Calculating Vc");
            Vc = Convert.ToSingle(Math.PI * DM * S / GetRotationCoeff());
        } 

        /// <summary>
        /// Divides the float F by the integer Teeth*S; e.g. F 1273.2, Teeth 4 and S 3183 give fz ≈
        /// 0.1.
        /// </summary>
        private void Calc_fz() // F -> fz
        {
            log.Info("Calculating fz");
            if (Teeth > 0 && S > 0)
            {
                fz = F / (Teeth * S);
            }
            else
            {
                log.Info("               ...skipped (Teeth or S == 0)");
            }
        }

        /// <summary>
        /// True when the Metric flag is false.
        /// </summary>
        public bool IsMetric()
        {
            return !Metric;
        }

        /// <summary>
        /// Runs after the mode has switched. Going to metric multiplies ap, ae, DM, F, fz and L by
        /// 25.4 (2 becomes 50.8) and divides Vc by 3.28084 (328.084 becomes 100); going to inch does
        /// the reverse. S and tc are left unchanged.
        /// </summary>
        private void CalcInchMetricValues()
        {
            try
            {
                // Reads the flag the Metric setter has just stored, so the new mode picks the
                // direction.
                if (IsMetric())
                {
                    ap *= WTConst.WTmmPerInch;
                    ae *= WTConst.WTmmPerInch;
                    DM *= WTConst.WTmmPerInch;
                    F *= WTConst.WTmmPerInch;
                    fz *= WTConst.WTmmPerInch;
                    Vc /= WTConst.WTfeetPerMeter;
                    L *= WTConst.WTmmPerInch;
                }
                else
                {
                    ap /= WTConst.WTmmPerInch;
                    ae /= WTConst.WTmmPerInch;
                    DM /= WTConst.WTmmPerInch;
                    F /= WTConst.WTmmPerInch;
                    fz /= WTConst.WTmmPerInch;
                    Vc *= WTConst.WTfeetPerMeter;
                    L /= WTConst.WTmmPerInch;                    
                }
            }
            catch (Exception ex)
            {
                // Values scaled before a failure stay scaled; the error is logged and then
                // rethrown.
                log.Error("An error while applying Metric/Inch mode has occured", ex);                
                throw new CalculationException("An error while applying Metric/Inch mode has occured", ex);
            }
        }

        /// <summary>
        /// 1000 in metric mode and 12 in inch mode. Calc_S divides by π*DM and Calc_Vc multiplies
        /// by it with the same factor, so Calc_Vc undoes Calc_S up to the rounding of S.
        /// </summary>
        private int GetRotationCoeff()
        {
            return IsMetric() ? 1000 : 12;          
        }

        /// <summary>
        /// Always throws in this class; only overrides such as CutData10's actually store anything.
        /// </summary>
        public virtual void StoreActiveCutDataNrPT()
        {
            throw new NotImplementedException("CutData.StoreActiveCutDataNrPT() must not ever be called");
        }

        /// <summary>
        /// Metric is taken from the cutter's NonMetric, matching the true-means-inch flag. It is
        /// assigned first so any rescaling hits the old values, which the cutter's values then
        /// replace unchanged. Teeth still goes through its clamp. S, F and Vc are not recalculated.
        /// </summary>
        public void FillFromCutter(Cutter cutter)
        {
            Metric = cutter.NonMetric;
            DM = cutter.DMC;
            Teeth = cutter.Teeth;
            ap = cutter.ap;
            ae = cutter.ae;
            fz = cutter.fz; 
        }

    }





    /// <summary>
    /// This extension of CutData class is specific to the second version of 
    /// the WTMake (the one that works over the new NT-version tables) and 
    /// so it contains the more new version of the field's set (full with TypeOfCut
    /// field)
    /// </summary>
    [DBTable("CutData", KeyName = "Nr")]
    [ComVisible(false)]
    public class CutData10 : CutData
    {
        protected int _TypeOfCut;
        private TypeOfCut _TypeOfCutInstance;

        /// <summary>
        /// Unlike CoolentType, 0 is not treated as "none": the first assignment, or any value
        /// differing from the cached Nr, creates and fills a TypeOfCut through WTDP.
        /// </summary>
        [DBFieldInt()]
        public int TypeOfCut
        {
            get
            {
                return _TypeOfCut;
            }
            set
            {
                _TypeOfCut = value;
                if (_TypeOfCutInstance == null || _TypeOfCut != _TypeOfCutInstance.Nr)
                {
                    _TypeOfCutInstance = new TypeOfCut(WTDP, _TypeOfCut);
                    _TypeOfCutInstance.FillData(false);
                }
            }
        }

        protected TypeOfCut TypeOfCutInstance
        {
            get
            {
                return _TypeOfCutInstance;
            }
        }

        /// <summary>
        /// "" only while TypeOfCut has never been assigned.
        /// </summary>
        public string TypeOfCutName
        {
            get
            {
                if (TypeOfCutInstance == null)
                {
                    return "";
                }
                return TypeOfCutInstance.Name;
            }
        }


        /// <summary>
        /// Base columns load first, including Nr, then TypeOfCut.
        /// </summary>
        public override void FillDataFromWTDataSet(DataRow dr)
        {
            base.FillDataFromWTDataSet(dr);
            this.TypeOfCut = WTDataProvider.GetFieldValueAsInt(dr, "TypeOfCut");
        }

        /// <summary>
        /// Base columns load first, then TypeOfCut; Nr is not read here, as in the base overload.
        /// </summary>
        protected override void FillDataFromWTDataSet(WTDataSet wtds)
        {
            base.FillDataFromWTDataSet(wtds);
            this.TypeOfCut = wtds.GetFieldValueAsInt("TypeOfCut");
        }

        public override string ToString()
        {
            return String.Format("{0} instance: Nr={1}, Rem={2}, Teeth={3}, Metric={4}, MaterialNr={5}, MatClassNr={6}, ToolNr={7}, PartID={8}, CoolentTypeName='{9}', TypeOfCutName='{10}'",
                GetType().Name,
                Nr,
                Rem,
                Teeth,
                Metric,
                MaterialNr,
                MatClassNr,
                ToolNr,
                PartId,
                CoolentTypeName,
                TypeOfCutName);
        }


        ////////////////////////////////////////////
        // Constructors and methods
        ////////////////////////////////////////////

        public CutData10() : base() { }

        public CutData10(WTDataProvider wtdp) : base(wtdp) { }

        public CutData10(WTDataProvider wtdp, long nr) : base(wtdp, nr) { }

        /// <summary>
        /// Records this row's NrAsInt as ActiveCutDataNrT in the TempSettings singleton, replacing
        /// whatever was stored there.
        /// </summary>
        public override void StoreActiveCutDataNrPT()
        {
            TempSettings ts = TempSettings.GetInstance();
            ts.ActiveCutDataNrT = NrAsInt;
        }

    }


}
