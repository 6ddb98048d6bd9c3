/*
 * Maps rows of the Masks table onto Mask objects, which add 73 string comment columns to what
 * MaskBase holds, and declares typed list classes for MaskBase and Mask. Data-set rows and catalog
 * rows load the same way. FillDataFromCatalog forwards to FillDataFromWTDataSet, which lets
 * MaskBase fill its part and then calls ReplaceDataFromCatalog. That method runs the MaskBase
 * version first and then reads each comment column by name from the same DataRow.
 * GetWTDataBoundInstance makes a new Mask tied to a provider and key number but reads no row, so
 * the caller must run a fill method before the properties hold data.
 */
using System.Data;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// ComVisible(false) keeps Mask out of what the assembly exposes to COM, and DBTable ties the
    /// class to the Masks table with Nr as its key column.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    [DBTable("Masks", KeyName = "Nr")]
    public class Mask : MaskBase, IUpdatableFromCat
    {
        /// <summary>Numbers of the masks whose cutting data take one tooth (CutData.Teeth).</summary>
        public const int ManualInput = 5, MachineRunning = 6, ToolData = 7;

        #region Properties
        /// <summary>
        /// Each DBFieldString property is named the same as its Masks column and is set only in
        /// ReplaceDataFromCatalog, by a string literal of that name. To add a column, add both the
        /// property here and its assignment there, or the row read will never set it. The
        /// properties are in alphabetical order, as are the assignments, which makes a missing pair
        /// easy to spot.
        /// </summary>
        [DBFieldString] public string AdaptCmt { get; set; }
        [DBFieldString] public string AdapterCmt { get; set; }
        [DBFieldString] public string AddOnCmt { get; set; }
        [DBFieldString] public string AdjArcCmt { get; set; }
        [DBFieldString] public string AdjDMCmt { get; set; }
        [DBFieldString] public string AdjZCmt { get; set; }
        [DBFieldString] public string ArcInfluenceCmt { get; set; }
        [DBFieldString] public string AutoZCmt { get; set; }
        [DBFieldString] public string CArcCmt { get; set; }
        [DBFieldString] public string CFreeArcCmt { get; set; }
        [DBFieldString] public string ChipCmt { get; set; }
        [DBFieldString] public string CLengthCmt { get; set; }
        [DBFieldString] public string ClutchCmt { get; set; }
        [DBFieldString] public string CMainArcCmt { get; set; }
        /// <summary>
        /// The column literal in ReplaceDataFromCatalog has this same spelling, so renaming only
        /// the property would break the match between the property and its column.
        /// </summary>
        [DBFieldString] public string CoolentCmt { get; set; }
        [DBFieldString] public string CRadiusCmt { get; set; }
        [DBFieldString] public string CutterCmt { get; set; }
        [DBFieldString] public string CWidthCmt { get; set; }
        [DBFieldString] public string DescriptCmt { get; set; }
        [DBFieldString] public string DesignCmt { get; set; }
        [DBFieldString] public string DINNormCmt { get; set; }
        [DBFieldString] public string DMCCmt { get; set; }
        [DBFieldString] public string DMChangeCmt { get; set; }
        [DBFieldString] public string DMConflictCmt { get; set; }
        [DBFieldString] public string DMMaxCmt { get; set; }
        [DBFieldString] public string DMMinCmt { get; set; }
        [DBFieldString] public string DMNoseCmt { get; set; }
        [DBFieldString] public string ISONormCmt { get; set; }
        [DBFieldString] public string IsUniqueCmt { get; set; }
        [DBFieldString] public string KeyWordCmt { get; set; }
        [DBFieldString] public string LengthCmt { get; set; }
        [DBFieldString] public string Link1Cmt { get; set; }
        [DBFieldString] public string Link2Cmt { get; set; }
        [DBFieldString] public string MatchCCmt { get; set; }
        [DBFieldString] public string MatchMCmt { get; set; }
        [DBFieldString] public string MIDCmt { get; set; }
        [DBFieldString] public string MultiCCmt { get; set; }
        [DBFieldString] public string NameGivingCmt { get; set; }
        [DBFieldString] public string NeckDiaCmt { get; set; }
        [DBFieldString] public string NMControlCmt { get; set; }
        [DBFieldString] public string NonMetricCmt { get; set; }
        [DBFieldString] public string SenseCmt { get; set; }
        [DBFieldString] public string SortCmt { get; set; }
        [DBFieldString] public string SpinArcCmt { get; set; }
        [DBFieldString] public string SpinDirCmt { get; set; }
        [DBFieldString] public string StandardCmt { get; set; }
        [DBFieldString] public string TeethCmt { get; set; }
        /// <summary>
        /// U1Cmt to U9Cmt are nine separate columns, each read by its own literal, so adding a
        /// tenth needs a new property and a new assignment.
        /// </summary>
        [DBFieldString] public string U1Cmt { get; set; }
        [DBFieldString] public string U2Cmt { get; set; }
        [DBFieldString] public string U3Cmt { get; set; }
        [DBFieldString] public string U4Cmt { get; set; }
        [DBFieldString] public string U5Cmt { get; set; }
        [DBFieldString] public string U6Cmt { get; set; }
        [DBFieldString] public string U7Cmt { get; set; }
        [DBFieldString] public string U8Cmt { get; set; }
        [DBFieldString] public string U9Cmt { get; set; }
        [DBFieldString] public string UActivCmt { get; set; }
        [DBFieldString] public string UClassCmt { get; set; }
        [DBFieldString] public string UFocusCmt { get; set; }
        [DBFieldString] public string UNormCmt { get; set; }
        [DBFieldString] public string UNrCmt { get; set; }
        [DBFieldString] public string UPlaceCmt { get; set; }
        [DBFieldString] public string UPriceCmt { get; set; }
        [DBFieldString] public string URemCmt { get; set; }
        [DBFieldString] public string UseLengthCmt { get; set; }
        [DBFieldString] public string UTextCmt { get; set; }
        [DBFieldString] public string XInfluenceCmt { get; set; }
        [DBFieldString] public string ZAdaptCmt { get; set; }
        [DBFieldString] public string ZConflictCmt { get; set; }
        [DBFieldString] public string ZInfluenceCmt { get; set; }
        [DBFieldString] public string ZMaxCmt { get; set; }
        [DBFieldString] public string ZMinCmt { get; set; }
        [DBFieldString] public string ZNoseCmt { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// An auto-implemented string property starts as null, so every comment field is null until
        /// one of the fill methods runs on a row.
        /// </summary>
        public Mask() { }

        /// <summary>
        /// Hands the provider and key number to MaskBase, which keeps them. This is the constructor
        /// GetWTDataBoundInstance calls, and the comment fields stay null until a fill runs.
        /// </summary>
        public Mask(WTDataProvider _wtdp, int _activeNr)
            : base(_wtdp, _activeNr){}
        #endregion

        #region Methods

        /// <summary>
        /// Order matters: MaskBase fills its own fields first, and only then are the Mask comment
        /// columns read from the same row.
        /// </summary>
        public override void FillDataFromWTDataSet(DataRow dr)
        {
            // The base call comes first, so the Mask comment values are set last.
            base.FillDataFromWTDataSet(dr);
            // ReplaceDataFromCatalog is an override, so this call reaches Mask's version, which in
            // turn runs base.ReplaceDataFromCatalog before reading the comment columns.
            ReplaceDataFromCatalog(dr);
        }

        /// <summary>
        /// Acts as a factory: it returns a new, unfilled Mask bound to wtdp with keyvalue as its
        /// active number. The result is typed as WTDataBound, so callers must cast it to reach the
        /// comment properties.
        /// </summary>
        public WTDataBound GetWTDataBoundInstance(WTDataProvider wtdp, int keyvalue)
        {
            return new Mask(wtdp, keyvalue);
        }

        /// <summary>
        /// Catalog rows take the same path as data-set rows, so the base fields and all comment
        /// columns are read here too.
        /// </summary>
        public void FillDataFromCatalog(DataRow dr)
        {
            FillDataFromWTDataSet(dr);
        }

        /// <summary>
        /// Refreshes fields from a row without going through FillDataFromWTDataSet. The base part
        /// runs first, and then each comment column is read with
        /// WTDataProvider.GetFieldValueAsString, keyed by the literal column name.
        /// </summary>
        public override void ReplaceDataFromCatalog(DataRow dr)
        {
            // Without this call, a catalog replace on a Mask would refresh only the comment
            // columns and leave the MaskBase fields as they were.
            base.ReplaceDataFromCatalog(dr);
            // Each literal must match a column name in the DataRow passed in. The properties are
            // set one after another in the same order as they are declared.
            AdaptCmt                = WTDataProvider.GetFieldValueAsString(dr, "AdaptCmt");
            AdapterCmt              = WTDataProvider.GetFieldValueAsString(dr, "AdapterCmt");
            AddOnCmt                = WTDataProvider.GetFieldValueAsString(dr, "AddOnCmt");
            AdjArcCmt               = WTDataProvider.GetFieldValueAsString(dr, "AdjArcCmt");
            AdjDMCmt                = WTDataProvider.GetFieldValueAsString(dr, "AdjDMCmt");
            AdjZCmt                 = WTDataProvider.GetFieldValueAsString(dr, "AdjZCmt");
            ArcInfluenceCmt         = WTDataProvider.GetFieldValueAsString(dr, "ArcInfluenceCmt");
            AutoZCmt                = WTDataProvider.GetFieldValueAsString(dr, "AutoZCmt");
            CArcCmt                 = WTDataProvider.GetFieldValueAsString(dr, "CArcCmt");
            CFreeArcCmt             = WTDataProvider.GetFieldValueAsString(dr, "CFreeArcCmt");
            ChipCmt                 = WTDataProvider.GetFieldValueAsString(dr, "ChipCmt");
            CLengthCmt              = WTDataProvider.GetFieldValueAsString(dr, "CLengthCmt");
            ClutchCmt               = WTDataProvider.GetFieldValueAsString(dr, "ClutchCmt");
            CMainArcCmt             = WTDataProvider.GetFieldValueAsString(dr, "CMainArcCmt");
            CoolentCmt              = WTDataProvider.GetFieldValueAsString(dr, "CoolentCmt");
            CRadiusCmt              = WTDataProvider.GetFieldValueAsString(dr, "CRadiusCmt");
            CutterCmt               = WTDataProvider.GetFieldValueAsString(dr, "CutterCmt");
            CWidthCmt               = WTDataProvider.GetFieldValueAsString(dr, "CWidthCmt");
            DescriptCmt             = WTDataProvider.GetFieldValueAsString(dr, "DescriptCmt");
            DesignCmt               = WTDataProvider.GetFieldValueAsString(dr, "DesignCmt");
            DINNormCmt              = WTDataProvider.GetFieldValueAsString(dr, "DINNormCmt");
            DMCCmt                  = WTDataProvider.GetFieldValueAsString(dr, "DMCCmt");
            DMChangeCmt             = WTDataProvider.GetFieldValueAsString(dr, "DMChangeCmt");
            DMConflictCmt           = WTDataProvider.GetFieldValueAsString(dr, "DMConflictCmt");
            DMMaxCmt                = WTDataProvider.GetFieldValueAsString(dr, "DMMaxCmt");
            DMMinCmt                = WTDataProvider.GetFieldValueAsString(dr, "DMMinCmt");
            DMNoseCmt               = WTDataProvider.GetFieldValueAsString(dr, "DMNoseCmt");
            ISONormCmt              = WTDataProvider.GetFieldValueAsString(dr, "ISONormCmt");
            IsUniqueCmt             = WTDataProvider.GetFieldValueAsString(dr, "IsUniqueCmt");
            KeyWordCmt              = WTDataProvider.GetFieldValueAsString(dr, "KeyWordCmt");
            LengthCmt               = WTDataProvider.GetFieldValueAsString(dr, "LengthCmt");
            Link1Cmt                = WTDataProvider.GetFieldValueAsString(dr, "Link1Cmt");
            Link2Cmt                = WTDataProvider.GetFieldValueAsString(dr, "Link2Cmt");
            MatchCCmt               = WTDataProvider.GetFieldValueAsString(dr, "MatchCCmt");
            MatchMCmt               = WTDataProvider.GetFieldValueAsString(dr, "MatchMCmt");
            MIDCmt                  = WTDataProvider.GetFieldValueAsString(dr, "MIDCmt");
            MultiCCmt               = WTDataProvider.GetFieldValueAsString(dr, "MultiCCmt");
            NameGivingCmt           = WTDataProvider.GetFieldValueAsString(dr, "NameGivingCmt");
            NeckDiaCmt              = WTDataProvider.GetFieldValueAsString(dr, "NeckDiaCmt");
            NMControlCmt            = WTDataProvider.GetFieldValueAsString(dr, "NMControlCmt");
            NonMetricCmt            = WTDataProvider.GetFieldValueAsString(dr, "NonMetricCmt");
            SenseCmt                = WTDataProvider.GetFieldValueAsString(dr, "SenseCmt");
            SortCmt                 = WTDataProvider.GetFieldValueAsString(dr, "SortCmt");
            SpinArcCmt              = WTDataProvider.GetFieldValueAsString(dr, "SpinArcCmt");
            SpinDirCmt              = WTDataProvider.GetFieldValueAsString(dr, "SpinDirCmt");
            StandardCmt             = WTDataProvider.GetFieldValueAsString(dr, "StandardCmt");
            TeethCmt                = WTDataProvider.GetFieldValueAsString(dr, "TeethCmt");
            U1Cmt                   = WTDataProvider.GetFieldValueAsString(dr, "U1Cmt");
            U2Cmt                   = WTDataProvider.GetFieldValueAsString(dr, "U2Cmt");
            U3Cmt                   = WTDataProvider.GetFieldValueAsString(dr, "U3Cmt");
            U4Cmt                   = WTDataProvider.GetFieldValueAsString(dr, "U4Cmt");
            U5Cmt                   = WTDataProvider.GetFieldValueAsString(dr, "U5Cmt");
            U6Cmt                   = WTDataProvider.GetFieldValueAsString(dr, "U6Cmt");
            U7Cmt                   = WTDataProvider.GetFieldValueAsString(dr, "U7Cmt");
            U8Cmt                   = WTDataProvider.GetFieldValueAsString(dr, "U8Cmt");
            U9Cmt                   = WTDataProvider.GetFieldValueAsString(dr, "U9Cmt");
            UActivCmt               = WTDataProvider.GetFieldValueAsString(dr, "UActivCmt");
            UClassCmt               = WTDataProvider.GetFieldValueAsString(dr, "UClassCmt");
            UFocusCmt               = WTDataProvider.GetFieldValueAsString(dr, "UFocusCmt");
            UNormCmt                = WTDataProvider.GetFieldValueAsString(dr, "UNormCmt");
            UNrCmt                  = WTDataProvider.GetFieldValueAsString(dr, "UNrCmt");
            UPlaceCmt               = WTDataProvider.GetFieldValueAsString(dr, "UPlaceCmt");
            UPriceCmt               = WTDataProvider.GetFieldValueAsString(dr, "UPriceCmt");
            URemCmt                 = WTDataProvider.GetFieldValueAsString(dr, "URemCmt");
            UseLengthCmt            = WTDataProvider.GetFieldValueAsString(dr, "UseLengthCmt");
            UTextCmt                = WTDataProvider.GetFieldValueAsString(dr, "UTextCmt");
            XInfluenceCmt           = WTDataProvider.GetFieldValueAsString(dr, "XInfluenceCmt");
            ZAdaptCmt               = WTDataProvider.GetFieldValueAsString(dr, "ZAdaptCmt");
            ZConflictCmt            = WTDataProvider.GetFieldValueAsString(dr, "ZConflictCmt");
            ZInfluenceCmt           = WTDataProvider.GetFieldValueAsString(dr, "ZInfluenceCmt");
            ZMaxCmt                 = WTDataProvider.GetFieldValueAsString(dr, "ZMaxCmt");
            ZMinCmt                 = WTDataProvider.GetFieldValueAsString(dr, "ZMinCmt");
            ZNoseCmt                = WTDataProvider.GetFieldValueAsString(dr, "ZNoseCmt");
        }

        #endregion
    }

    /// <summary>
    /// A list typed to MaskBase items, for callers that need only the shared MaskBase fields.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class MaskBaseList : WTDataBoundList<MaskBase>
    {
        /// <summary>
        /// The only constructor takes the provider, which it passes to WTDataBoundList.
        /// </summary>
        public MaskBaseList(WTDataProvider wtdp) : base(wtdp) {}
    }

    /// <summary>
    /// A list typed to Mask items, so that entries expose the comment properties as well.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class MaskList : WTDataBoundList<Mask>
    {
        /// <summary>
        /// Like MaskBaseList, this is built from a provider alone, and the list logic is inherited
        /// from WTDataBoundList.
        /// </summary>
        public MaskList(WTDataProvider wtdp) : base(wtdp) {}
    }
}
