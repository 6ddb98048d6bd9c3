/*
 * Holds one row of cutting data (Vc, ap, ae, DM, fz, Teeth, S, F, L, tc and related keys) and
 * keeps these values consistent with each other. Values arrive through either
 * FillDataFromWTDataSet overload or through FillFromCutter. Later edits go through Calc, which
 * takes the name of the changed field and recomputes the dependent values in a fixed order. The
 * Metric flag sets the unit mode: changing it rescales the length, feed and speed values in place,
 * and it also chooses the coefficient used by the speed formulas. Material and MatClass are loaded
 * from WTDP when first read, and the coolant type is loaded when CoolentType is set.
 */
using System;
using System.Xml.Serialization;
using Datos.WTNT.Util;
using Datos.ZendaVia;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Sub-entity of Cutter entity, contains the 'PT' cut data (default or applied)
    /// </summary>
    [DBTable("CutData", KeyName = "Nr")]
    public class CutData : WTEntity
    {
        /// <summary>
        /// Must match the field name passed to Calc for a change of S, because the switch there
        /// matches this constant and has no case for "S".
        /// </summary>
        public const string S_DataMemberName = "SAsSingle"; // used in case serialization

        private static readonly Logger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        // Ident. fields
        [DBFieldFloat]
        public float Vc { get; set; }

        [DBFieldFloat]
        public float ap { get; set; }

        [DBFieldFloat]
        public float ae { get; set; }

        [DBFieldFloat]
        public float DM { get; set; }

        [DBFieldFloat]
        public float fz { get; set; }

        /// <summary>
        /// More user-friendly alias for "fz"
        /// </summary>
        public float Threads
        {
            get
            {
                // A non-positive fz yields 0 instead of a division result; for example, fz = 0.25
                // gives 4, and fz = 0 gives 0.
                if (fz > 0.0f)
                    return 1.0f / fz;
                return 0.0f;
            }
        }

        [DBFieldFloat(DBFieldName = "[Time]")]
        public float Time { get; set; }

        [DBFieldFloat]
        public float P { get; set; }

        [DBFieldFloat]
        public float F { get; set; }
        
        [DBFieldFloat]
        public float L { get; set; }
        
        [DBFieldFloat]
        public float tc { get; set; }

        /// <summary>
        /// Public field read by the Teeth setter. Neither FillDataFromWTDataSet overload sets it,
        /// so it has to be assigned before Teeth for its override to apply.
        /// </summary>
        public int MaskNr;
        
        private int _Teeth;
        [DBFieldInt]
        public int Teeth
        {
            get { return _Teeth; }
            set
            {
                _Teeth = value;
                // A count of zero or less is stored as 1. When MaskNr is one of the three listed
                // masks, the count is forced to 1 whatever was passed; for example, value 4 with
                // MaskNr == ManualInput stores 1. The masks are checked only when Teeth is
                // assigned, so a later change of MaskNr leaves the stored count unchanged.
                if (value <= 0) 
                    _Teeth = 1;
                if ( 
                    (MaskNr == (int)Mask.ManualInput) | 
                    (MaskNr == (int)Mask.MachineRunning) |
                    (MaskNr == (int)Mask.ToolData)
                    ) 
                    _Teeth = 1;
            }
        }

        [DBFieldInt]
        public int S { get; set; }

        /// <summary>
        /// Wrapper property for serializing purposes
        /// </summary>
        public float SAsSingle
        {
            get { return (float)S; }
            // Convert.ToInt32 rounds to the nearest integer, and halves go to the even neighbour:
            // 2.5 becomes 2 and 3.5 becomes 4.
            set { S = Convert.ToInt32(value); }
        }

        private bool _Metric;
        [DBFieldBool]
        public bool Metric
        {
            get
            {
                return _Metric;
            }
            set
            {
                // Only a real change triggers the rescale. Assigning the current value again
                // leaves every value untouched, so the conversion is not applied twice for the
                // same state.
                if (_Metric != value)
                {
                    log.Debug("Changing Metric value and recalculating all CutData accordingly");
                    _Metric = value;
                    // Runs after _Metric has been updated, so the conversion sees the new mode
                    // through IsMetric().
                    CalcInchMetricValues();
                }
            }
        }
		
		/// <summary>
		/// Same flag as Metric under another name; setting it goes through the Metric setter and
		/// its rescale.
		/// </summary>
		public bool Inch
		{
			get
			{
				return Metric;
			}
			set
			{
				Metric = value;
			}
		}

        [DBFieldString]
        public string Rem { get; set; }

        public string DMC
        {
            get
            {
                // Without a loaded MatClass, the getter returns an empty string and the setter
                // discards the value.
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

        public string GetMatNorm1Name()
        {
            // The member name comes from the user settings; when that setting is null or empty,
            // "StNr" is used.
            return string.IsNullOrEmpty(AppUserSettings.GetInstance().MaterialField1) ? "StNr" : AppUserSettings.GetInstance().MaterialField1;
        }

        public string MatNorm1
        {
            get
            {
                // Looks up the member named by GetMatNorm1Name on the Material by name. Without a
                // Material, the getter yields an empty string and the setter does nothing.
                return (Material == null)?"":Material.GetFieldOrPropertyValueByName(GetMatNorm1Name()).ToString();
            }
            set
            {
                if (Material != null) Material.SetFieldOrPropertyValueByName(GetMatNorm1Name(), value);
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

        private int? _MaterialNr;
        [DBFieldInt(DefaultValue = null)]
        public int? MaterialNr
        {
            get { return _MaterialNr; }
            set
            {
                _MaterialNr = value;
            }
        }

        private Material _Material;
        public Material Material
        {
            get
            {
                // A null MaterialNr drops the cache and returns null. Otherwise the cache is
                // rebuilt whenever MaterialNr no longer matches the cached object's Nr, so a
                // changed MaterialNr takes effect on the next read.
                if (!MaterialNr.HasValue)
                {
                    _Material = null;
                }
                else if (_Material == null || MaterialNr != _Material.Nr)
                {
                    _Material = new Material(WTDP, Convert.ToInt64(MaterialNr));
                    _Material.FillData();
                }
                return _Material;
            }
        }

        private Int64 _MatClassNr;
        [DBFieldLong]
        public Int64 MatClassNr
        {
            get { return _MatClassNr; }
            set { _MatClassNr = value; }
        }

        private MatClass _MatClass;
        public MatClass MatClass
        {
            get
            {
                // MatClassNr 0 means no class. Any other value creates and fills a MatClass from
                // WTDP when nothing is cached or when the cached Nr differs.
                if (MatClassNr == 0)
                {
                    _MatClass = null;
                }
                else if (_MatClass == null || MatClassNr != _MatClass.Nr)
                {
                    _MatClass = new MatClass(WTDP, MatClassNr);
                    _MatClass.FillData();
                }
                return _MatClass;
            }
        }

        public string MatDescription
        {
            get
            {
                // MatClass takes precedence: Material is consulted only when no MatClass is
                // loaded, and an empty string is returned when neither is loaded.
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
            set { }
        }

        protected int _CoolentType;
        [DBFieldInt]
        public int CoolentType
        {
            get { return _CoolentType; }
            set
            {
                _CoolentType = value;
                // The coolant object is loaded here in the setter, not on read. A value of 0
                // clears it, and a number different from the loaded one creates and fills a new
                // CoolentType from WTDP.
                if (_CoolentType == 0)
                {
                    _CoolentTypeInstance = null;
                }
                else if (_CoolentTypeInstance == null || _CoolentType != _CoolentTypeInstance.Nr)
                {
                    _CoolentTypeInstance = new CoolentType(WTDP, _CoolentType);
                    _CoolentTypeInstance.FillData();
                }
            }
        }
        private CoolentType _CoolentTypeInstance;
        
        protected CoolentType CoolentTypeInstance
        {
            get { return _CoolentTypeInstance; }
        }
        
        public string CoolentTypeName
        {
            get
            {
                // Shows "-" when no coolant type is loaded, which is the case after CoolentType
                // was set to 0.
                return (CoolentTypeInstance == null) ? "-" : CoolentTypeInstance.CoolentName;
            }
        }

        private int? _ToolNr;
        [DBFieldInt(DefaultValue = null)]
        public int? ToolNr
        {
            get { return _ToolNr; }
            set
            {
                // 0 and null are both stored as null, so a zero read from the database comes back
                // as no tool.
                if (value == 0 || value == null)
                {
                    _ToolNr = null;
                }
                else
                {
                    _ToolNr = value;
                }
            }
        }

        private int? _PartId;
        [DBFieldInt(DefaultValue = null)]
        public int? PartId
        {
            get { return _PartId; }
            set
            {
                // Same rule as ToolNr: 0 becomes null.
                if (value == 0 || value == null)
                {
                    _PartId = null;
                }
                else
                {
                    _PartId = value;
                }
            }
        }

        /// <summary>
        /// Standard constructor
        /// </summary>
        public CutData()
        {
        }

        /// <summary>
        /// Starting constructor
        /// </summary>
        public CutData(WTDataProvider wtdp) : base(wtdp) { }

        /// <summary>
        /// Constructor
        /// </summary>
        public CutData(WTDataProvider wtdp, long nr) : base(wtdp, nr) { }

        /// <summary>
        /// String representation for debugging purposes
        /// </summary>
        override public string ToString()
        {
            return string.Format("{0} instance: Nr={1}, Rem={2}, Teeth={3}, Metric={4}, MaterialNr={5}, MatClassNr={6}, ToolNr={7}, PartID={8}, CoolentTypeName='{9}'", GetType().Name, Nr, Rem, Teeth, Metric, MaterialNr, MatClassNr, ToolNr, PartId, CoolentTypeName);
        }

        /// <summary>
        /// Fill all fields from the specified dataset with the only row (see WTDataBound.FillData(WTDataSet))
        /// Overriden method for CutData.
        /// </summary>
        protected override void FillDataFromWTDataSet(WTDataSet wtds)
        {
            // Metric is assigned first. Its setter rescales the values currently held, and the
            // values read afterwards are stored exactly as they are in the row.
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
            MaterialNr = WTDataProvider.GetFieldValueAsNullableInt(wtds.GetDefaultTable().Rows[0], "MaterialNr");
            MatClassNr = wtds.GetFieldValueAsLong("MatClassNr");
            // PartId and ToolNr go through their setters, which turn 0 into null.
            PartId = wtds.GetFieldValueAsInt("PartId");
            ToolNr = wtds.GetFieldValueAsInt("ToolNr");
            // Assigning CoolentType loads the coolant object from WTDP when the number is
            // non-zero.
            CoolentType = wtds.GetFieldValueAsInt("CoolentType");
        }

        public override void FillDataFromWTDataSet(System.Data.DataRow dr)
        {
            // Same field order as the dataset overload, with Metric first for the same reason;
            // this overload also sets Nr from the row.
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
        #region Calculations

        /// <summary>
        /// Do necessary calculations
        /// </summary>
        /// <param name="fieldName">Specifies the field that has triggered the calculations</param>
        public void Calc(string fieldName)
        {
            try
            {
                log.Info(string.Format("Changed: {0}", fieldName));
                // Each case recomputes only the values that depend on the changed field, in
                // dependency order. Where S and F are both recomputed, S comes first because
                // Calc_F multiplies by the new S. A field name that is not listed, such as "ap" or
                // "Time", changes nothing.
                switch (fieldName)
                {
                    case "L":
                        Calc_tc();
                        break;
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
                    case "fz":
                        Calc_S();
                        Calc_F();
                        break;
                    // A change of S arrives under the serialization name "SAsSingle", not "S". It
                    // recomputes Vc from S and DM, and fz from F, Teeth and S.
                    case S_DataMemberName:
                        Calc_Vc();
                        Calc_fz();
                        break;
                    case "F":
                        Calc_fz();
                        break;
                }
            }
            catch (Exception exc)
            {
                // Any failure in the calculation helpers is rethrown as CalculationException, with
                // the original exception as its inner exception.
                throw new CalculationException("Calculation failed.\n" + exc.Message, exc);
            }
        }

        private bool AreCalculationsAllowed()
        {
            return true;
        }

        private void Calc_tc()
        {
            log.Info("Calculating tc");
            // Worked example: L = 300 and F = 600 give tc = 300 * 60 / 600 = 30. An F of 0 or less
            // sets tc to 0.
            if (F > 0)
            {
                tc = L * 60 / F;
            }
            else
            {
                tc = 0;
                log.Info("              ...skipped (F == 0)");
            }
        }

        private void Calc_S()
        {
            log.Info("Calculating S");
            if (DM > 0)
            {
                // Example with the coefficient 1000 (IsMetric() true): Vc = 100 and DM = 10 give
                // 100 * 1000 / (π * 10) ≈ 3183.1, which rounds to S = 3183. A DM of 0 or less sets
                // S to 0.
                S = Convert.ToInt32(Vc * GetRotationCoeff() / (Math.PI * DM));
            }
            else
            {
                S = 0;
                log.Info("             ...skipped (DM == 0)");
            }
        }

        private void Calc_F()
        {
            log.Info("Calculating F");
            // There is no division here, so no guard is needed. Continuing the example, fz = 0.1,
            // Teeth = 4 and S = 3183 give F ≈ 1273.2.
            F = fz * Teeth * S;
        }

        private void Calc_Vc()
        {
            log.Info("Calculating Vc");
            // Inverse of Calc_S: π * 10 * 3183 / 1000 ≈ 99.997. A round trip through S therefore
            // returns Vc only up to the rounding of S. A DM of 0 yields Vc = 0.
            Vc = Convert.ToSingle(Math.PI * DM * S / GetRotationCoeff());
        }

        private void Calc_fz()
        {
            log.Info("Calculating fz");
            // Inverse of Calc_F: F = 1273.2, Teeth = 4 and S = 3183 give fz ≈ 0.1. If either
            // factor is 0, fz is set to 0 instead of dividing.
            if ((Teeth > 0) && (S > 0))
            {
                fz = F / (Teeth * S);
            }
            else
            {
                fz = 0;
                log.Info("               ...skipped (Teeth or S == 0)");
            }
        }

        /// <summary>
        /// Returns the negation of the Metric flag. When Metric (and Inch) is true this returns
        /// false, which selects the coefficient 12 and the division branch of the unit conversion.
        /// </summary>
        public bool IsMetric()
        {
            return !Metric;
        }

        private void CalcInchMetricValues()
        {
            try
            {
                // Called after the flag has changed, so this branch reflects the new mode. ap, ae,
                // DM, L, F and fz are scaled by WTmmPerInch, and Vc by WTfeetPerMeter in the
                // opposite direction; S, Teeth, tc, Time and P keep their values. Switching back
                // applies the exact inverse, so the values return to where they started, up to
                // float rounding.
                if (IsMetric())
                {
                    ap = ap * WTConst.WTmmPerInch;
                    ae = ae * WTConst.WTmmPerInch;
                    DM = DM * WTConst.WTmmPerInch;
                    F = F * WTConst.WTmmPerInch;
                    fz = fz * WTConst.WTmmPerInch;
                    Vc = Vc / WTConst.WTfeetPerMeter;
                    L = L * WTConst.WTmmPerInch;
                }
                else
                {
                    ap = ap / WTConst.WTmmPerInch;
                    ae = ae / WTConst.WTmmPerInch;
                    DM = DM / WTConst.WTmmPerInch;
                    F = F / WTConst.WTmmPerInch;
                    fz = fz / WTConst.WTmmPerInch;
                    Vc = Vc * WTConst.WTfeetPerMeter;
                    L = L / WTConst.WTmmPerInch;
                }
            }
            catch (Exception exc)
            {
                log.Error("An error while applying Metric/Inch mode has occured", exc);
                throw new CalculationException("An error while applying Metric/Inch mode has occured", exc);
            }
        }

        /// <summary>
        /// The multiplier in Calc_S and the divisor in Calc_Vc: 1000 when IsMetric() is true, 12
        /// otherwise (see the Calc_S example).
        /// </summary>
        private int GetRotationCoeff()
        {
            return (IsMetric()) ? 1000 : 12;
        }

        public virtual void StoreActiveCutDataNrPT()
        {
            throw new NotImplementedException("CutData.StoreActiveCutDataNrPT() must not ever be called");
        }
#endregion
        public void FillFromCutter(Cutter cutter)
        {
            // Metric is set before the other values, so its rescale acts on the old values, and
            // the cutter's DM, Teeth, ap, ae and fz are taken over unconverted. Vc, F, L and S are
            // left as they were, possibly rescaled.
            Metric = cutter.NonMetric;
            DM = cutter.DMC;
            Teeth = cutter.Teeth;
            ap = cutter.ap;
            ae = cutter.ae;
            fz = cutter.fz;
        }
    }
}
