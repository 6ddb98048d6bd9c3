/*
 * Two SQL dialects for WTGenericQueryProvider. Each override passes the dialect's own expression
 * text into a shared query builder or returns a full query string. The OLE DB dialect uses IIF,
 * ISNULL, & for string concatenation, True/False literals and #-delimited values; the SQL Server
 * dialect uses CASE, IsNull, + with CAST, DATALENGTH and single-quoted literals. Where both sides
 * implement a method, the SQL text differs but the intent matches, so they can be switched by
 * provider.
 */
using System;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Data.SqlClient;
using System.Data.OleDb;
using Datos.WTNT.Util;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// OLE DB dialect: conditionals through IIF, concatenation through &amp;.
    /// </summary>
    public class WTOleDbDialectQueryProvider : WTGenericQueryProvider
    {
        /// <summary>
        /// A NULL StockDiff is read as 0.
        /// </summary>
        public override String S_StockUpdaterTable(Int32 stockAccountNr) => S_StockUpdaterTable_Query("IIF(StockDiff is null, 0,StockDiff)", stockAccountNr);
        /// <summary>
        /// Ensures a leading dot on the extension: "nc" becomes ".nc", ".nc" stays.
        /// </summary>
        public override String S_NCOFMultiUse(String fullFileName) => S_NCOFMultiUse_Query(fullFileName, "IIF(Left(FileExtension,1) = '.', FileExtension, '.' & FileExtension)");
        /// <summary>
        /// A location that lists itself as its parent is reported with -1 as its parent.
        /// </summary>
        public override String S_LocationsTreeView() => S_LocationsTreeView_Query("IIF(UpLocationId = LocationId, -1, UpLocationId)");
        public override String S_NCGetObjectType() => S_NCGetObjectType_Query("IIF(@FRCStateEdit, True, Not NCObjectTypes.EnableRCTool)");
        /// <summary>
        /// Prefixes the codes, e.g. JobType 3 and Status 12 give "T3" and "S12".
        /// </summary>
        public override String S_FindJob() => S_FindJob_Query("'T' & JobType AS JobType, 'S' & Status AS Status");
        public override String S_FindJobMaster() => S_FindJobMaster_Query("'T' & JobType AS JobType");

        /// <summary>
        /// Version is the revision as three digits, e.g. 7 gives "007" and 0 gives "001", and only
        /// when EnableRCTool is on; otherwise it is an empty string.
        /// </summary>
        protected override String S_NCObjectsFilesList_Cases() => @"Iif(Isnull(NCObjectsFiles.ToolListNr), NCObjectsFiles.FileName, ToolLists.Ident) AS DisplayName, Iif(EnableRCTool, Format(Iif(NCObjectsFiles.Revision > 0, NCObjectsFiles.Revision, 1), '000'), '') AS Version, Iif(EnableRCTool,RevNCOFs.RCState,0) AS RCState, Iif(EnableRCTool, Ucase(LEFT(RCStates.Name, 1)), '') AS Status";

        /// <summary>
        /// {0} is the column; NULL gives 0, otherwise twice the character count, e.g. LEN 5 gives
        /// 10.
        /// </summary>
        protected override String S_BuildBLOBSizeSQLString_token_tpl => "IIF(ISNULL({0}), 0, 2*LEN({0}))";

        /// <summary>
        /// A NULL target state is treated as 1.
        /// </summary>
        protected override String rcStateQPart() => "IIF(ISNULL(ChangeToState),1,ChangeToState)";
        /// <summary>
        /// A tool size of 0 is replaced by 1.
        /// </summary>
        protected override String toolSizeQPart() => "IIF(Tools.[Size]=0,1,Tools.[Size])";


        /// <summary>
        /// The number is formatted straight into the SQL; being Int64, it can only add digits and a
        /// sign. Parts with MaskNr 17 or 18 report DMC and CLength as 0, and XInfluence takes the
        /// adjusted value whenever it is non-zero.
        /// </summary>
        public override String S_PartListQuery(Int64 toolNr) => String.Format(@"SELECT ToolParts.AdjDMVal, ToolParts.AdjZVal, ToolParts.AdjArcVal, ToolParts.AdjXVal, Parts.ID, Parts.Cutter, Parts.AddOn, Parts.NameGiving, Parts.Adapter, IIf(Parts.Adapter,False,Parts.Clutch) AS Clutch, Parts.MeasurePoint, Parts.NonMetric, IIf([Parts].[MaskNr]=17 Or [Parts].[MaskNr]=18,0,[Parts].[DMC]) AS DMC, Parts.AdjDM, Parts.DMChange, Parts.DMMin, Parts.KeyWord,Parts.CRadius,Parts.MaskNr,Parts.CMainArc,Parts.CFreeArc,Parts.CArc,Parts.CWidth,Parts.DMNose,Parts.Teeth,Parts.Descript,Parts.Design,Parts.UClass,Parts.CenterCut,Parts.Sense,Parts.Sort,Parts.UNorm, IIf([Parts].[MaskNr]=17 Or [Parts].[MaskNr]=18,0,[Parts].[CLength]) AS CLength, Parts.Length, Parts.ZInfluence, IIf([adjxval]<>0,[adjxval],[Parts]![xinfluence]) AS XInfluence, IIf(ToolParts.AdjArcVal<>0,True,False) AS AdjArc, Parts.ArcInfluence, Parts.DMConflict, Parts.ZConflict, Parts.ZNose, Parts.Weight, Parts.OPrice, 0 AS AutoZ, PartPics.PicDraft1, PartPics.Ref1Z, PartPics.Ref1X, PartPics.Size1Z, PartPics.Size1X, PartPics.PicDraft2, PartPics.Ref2Z, PartPics.Ref2X, PartPics.Size2Z, PartPics.Size2X, PartPics.Nr, PartPics.ID FROM PartPics RIGHT JOIN (Tools INNER JOIN (Parts INNER JOIN ToolParts ON Parts.ID = ToolParts.PartID) ON Tools.Nr = ToolParts.ToolNr) ON PartPics.ID = Parts.PartPicID WHERE (((Tools.Nr)={0})) ORDER BY Tools.Nr, ToolParts.Pos;", toolNr);

        public override String S_ExpertSelectForm() => S_ExpertSelection_Query("(Owner.Expert = True)");

        /// <summary>
        /// Drops any # from the value and wraps it in #, e.g. "a#b" becomes "#ab#"; null becomes
        /// "##".
        /// </summary>
        public override String S_OldWTID(String OldPTS) => S_OldWTID_Query("#" + (OldPTS ?? "").Replace("#", "") + "#");
    }

    /// <summary>
    /// SQL Server dialect: conditionals through CASE, concatenation through + with explicit CAST.
    /// </summary>
    public class WTMSSQLDialectQueryProvider : WTGenericQueryProvider
    {
        public override String S_StockUpdaterTable(Int32 stockAccountNr) => S_StockUpdaterTable_Query("IsNull(StockDiff, 0)", stockAccountNr);
        public override String S_NCOFMultiUse(String fullFileName) => S_NCOFMultiUse_Query(fullFileName, "CASE WHEN Left(FileExtension,1) = '.' THEN FileExtension ELSE '.' + FileExtension END");
        public override String S_LocationsTreeView() => S_LocationsTreeView_Query("CASE WHEN UpLocationId = LocationId THEN -1 ELSE UpLocationId END");
        /// <summary>
        /// The bitwise NOT ~ flips the bit value of EnableRCTool, and the CASE result is compared
        /// with 1 to give a condition.
        /// </summary>
        public override String S_NCGetObjectType() => S_NCGetObjectType_Query("CASE WHEN @FRCStateEdit <> 0 THEN 1 ELSE ~NCObjectTypes.EnableRCTool END = 1");
        public override String S_FindJob() => S_FindJob_Query("'T' + CAST(JobType AS VARCHAR(1)) AS JobType, 'S' + CAST(Status AS VARCHAR(2)) AS Status");
        public override String S_FindJobMaster() => S_FindJobMaster_Query("'T' + CAST(JobType AS VARCHAR(1)) AS JobType");

        /// <summary>
        /// RIGHT('000' + ..., 3) pads the revision to three digits, e.g. 7 becomes "007".
        /// </summary>
        protected override String S_NCObjectsFilesList_Cases() => @"CASE WHEN NCObjectsFiles.ToolListNr IS NULL THEN NCObjectsFiles.FileName ELSE ToolLists.Ident END AS DisplayName, CASE WHEN EnableRCTool <> 0 THEN RIGHT('000' + CAST(CASE WHEN NCObjectsFiles.Revision > 0 THEN NCObjectsFiles.Revision ELSE 1 END AS VARCHAR(3)), 3) ELSE '' END AS Version, CASE WHEN EnableRCTool <> 0 THEN RevNCOFs.RCState ELSE 0 END AS RCState, CASE WHEN EnableRCTool <> 0 THEN UPPER(LEFT(RCStates.Name, 1)) ELSE '' END AS Status";

        /// <summary>
        /// DATALENGTH gives the stored size in bytes; NULL gives 0.
        /// </summary>
        protected override String S_BuildBLOBSizeSQLString_token_tpl => "(CASE WHEN {0} IS NULL THEN 0 ELSE DATALENGTH({0}) END)";

        protected override String rcStateQPart() => "IsNull(ChangeToState, 1)";
        protected override String toolSizeQPart() => "CASE WHEN Tools.[Size]=0 THEN 1 ELSE Tools.[Size] END";


        /// <summary>
        /// Parts.ID is aliased as [Parts.ID] so its name differs from the PartPics.ID column at the
        /// end; AutoZ sits at a different position than in the OLE DB query.
        /// </summary>
        public override String S_PartListQuery(Int64 toolNr) => String.Format(@"SELECT ToolParts.AdjDMVal, ToolParts.AdjZVal, ToolParts.AdjArcVal, ToolParts.AdjXVal, Parts.ID AS [Parts.ID], Parts.Cutter, Parts.AddOn, Parts.NameGiving, Parts.Adapter, CASE Parts.Adapter WHEN 0 THEN Parts.Clutch ELSE 0 END AS Clutch, Parts.MeasurePoint, Parts.NonMetric, CASE [Parts].[MaskNr] WHEN 17 THEN 0 WHEN 18 THEN 0 ELSE [Parts].[DMC] END AS DMC, Parts.AdjDM, Parts.DMChange, Parts.DMMin, Parts.KeyWord,Parts.CRadius,Parts.MaskNr,Parts.CMainArc,Parts.CFreeArc,Parts.CArc,Parts.CWidth,Parts.DMNose, 0 AS AutoZ, Parts.Teeth,Parts.Descript,Parts.Design,Parts.UClass,Parts.CenterCut,Parts.Sense,Parts.Sort,Parts.UNorm, CASE [Parts].[MaskNr] WHEN 17 THEN 0 WHEN 18 THEN 0 ELSE [Parts].[CLength] END AS CLength, Parts.Length, Parts.ZInfluence, CASE [adjxval] WHEN 0 THEN [Parts].XInfluence ELSE[adjxval] END AS XInfluence, CASE ToolParts.AdjArcVal WHEN 0 THEN 0 ELSE 1 END AS AdjArc, Parts.ArcInfluence, Parts.DMConflict, Parts.ZConflict, Parts.ZNose, Parts.Weight, Parts.OPrice, PartPics.PicDraft1, PartPics.Ref1Z, PartPics.Ref1X, PartPics.Size1Z, PartPics.Size1X, PartPics.PicDraft2, PartPics.Ref2Z, PartPics.Ref2X, PartPics.Size2Z, PartPics.Size2X, PartPics.Nr, PartPics.ID FROM PartPics RIGHT JOIN (Tools INNER JOIN (Parts INNER JOIN ToolParts ON Parts.ID = ToolParts.PartID) ON Tools.Nr = ToolParts.ToolNr) ON PartPics.ID = Parts.PartPicID WHERE (((Tools.Nr)={0})) ORDER BY Tools.Nr, ToolParts.Pos;", toolNr);

        public override String S_ExpertSelectForm() => S_ExpertSelection_Query("(Owner.Expert <> 0)");

        /// <summary>
        /// Wraps the value in single quotes and doubles any embedded quote, e.g. O'x becomes
        /// 'O''x'; null becomes ''.
        /// </summary>
        public override String S_OldWTID(String OldPTS) => S_OldWTID_Query("'" + (OldPTS ?? "").Replace("'", "''") + "'");
    }
}
