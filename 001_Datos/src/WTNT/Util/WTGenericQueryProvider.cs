/*
 * Builds SQL text for a database of parts, tools, storage locations, jobs and NC files. The
 * abstract base holds each query's common skeleton, and each subclass supplies the
 * dialect-specific fragments such as null replacement, string concatenation and date literals.
 * Callers get a provider from GetInstance, which picks and caches the subclass that matches the
 * data provider's runtime type. Base methods then call protected hooks like rcStateQPart or
 * toolSizeQPart, or a subclass override passes its own fragment to a protected *_Query helper.
 * Some results keep a trailing {0} for a further string.Format by the caller, and others contain
 * @-named parameters that must be bound when the query runs.
 */
using System;
using System.Management;
using System.Collections.Generic;
using System.Data;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// This class provides DBMS specific parts of commonly used SQL-Query strings. 
    /// </summary>
    public abstract class WTGenericQueryProvider
    {
        /// <summary>
        /// Data provider this query provider belongs to; GetInstance sets it right after
        /// construction, and S_BuildBLOBSizeSQLString reads column types through it, so an instance
        /// built directly with the public constructor has it null.
        /// </summary>
        protected WTDataProvider wtdp;

        /// <summary>
        /// Single cached provider shared by all callers; GetInstance replaces it only when the
        /// requested dialect changes.
        /// </summary>
        private static WTGenericQueryProvider instance;

        /// <summary>
        /// Returns the cached provider when its subclass already matches the dialect of forWTDP,
        /// otherwise creates the matching subclass and caches it. Because a match is decided only
        /// by subclass, a later call with a different data provider of the same kind gets back the
        /// cached instance, still bound to the first provider.
        /// </summary>
        public static WTGenericQueryProvider GetInstance(WTDataProvider forWTDP)
        {
            if (forWTDP is WTMSSQLDataProvider)
            {
                // A new instance is made only when none exists yet or the cached one is of the
                // other dialect; switching back and forth between dialects rebuilds the instance
                // each time.
                if (instance == null ||
                    !(instance is WTMSSQLDialectQueryProvider))
                {
                    instance = new WTMSSQLDialectQueryProvider();
                    // wtdp is assigned only on this creation path, so it keeps the provider from
                    // the call that created the instance.
                    instance.wtdp = forWTDP;
                }
            }
            else if (forWTDP is WTOleDbDataProvider)
            {
                // Same cache check as the MSSQL branch, but for the OleDb dialect.
                if (instance == null ||
                    !(instance is WTOleDbDialectQueryProvider))
                {
                    instance = new WTOleDbDialectQueryProvider();
                    instance.wtdp = forWTDP;
                }
            }
            else
            {
                // Any other provider type has no matching dialect subclass and fails here instead
                // of returning a provider with the wrong syntax.
                throw new WTException("Usage of WTDataProvider without existing QueryProvider detected!");
            }

            // Returns the shared instance, which may be the one created by an earlier call.
            return instance;
        }

        #region abstract method declarations
        /// <summary>
        /// Dialect hooks: the public ones are full queries built by each subclass, and the
        /// protected ones are fragments that base-class methods splice into shared query text.
        /// </summary>
        public abstract string S_StockUpdaterTable(int stockAccountNr);
        protected abstract string S_BuildBLOBSizeSQLString_token_tpl { get; }
        public abstract string S_PartListQuery(long toolNr);
        protected abstract string rcStateQPart();
        protected abstract string toolSizeQPart();
        public abstract string S_NCOFMultiUse(string fullFileName);
        public abstract string S_LocationsTreeView();
        protected abstract string S_NCObjectsFilesList(int NCFolderNr, int? IntServerType = null, int? NotNCOFNr = null);
        public abstract string S_NCGetObjectType();
        public abstract string S_FindJob();
        public abstract string S_FindJobMaster();
        public abstract string S_ToolDuplosUsage();
        public abstract string S_OldWTID(string OldPTS);
        public abstract string S_ActionsDateRange(string StartDate, string EndDate);
        public abstract string U_ToolDuplosMeasured();
        public abstract string U_ToolDuplosLastUsed();
        #endregion

        #region virtual method implementations
        /// <summary>
        /// Computes each part's net stock movement on one account (incoming minus outgoing action
        /// values). It returns the parts whose UDisp is positive and differs from that net,
        /// together with the amount needed to match it. iifQueryPart must turn a null StockDiff
        /// into 0 for parts with no actions; otherwise UDisp - null is null and the WHERE test
        /// drops them. Example: UDisp 10, InStock 7, OutStock 3 gives StockDiff 4 and
        /// insertIntoStock 6.
        /// </summary>
        protected string S_StockUpdaterTable_Query(string iifQueryPart, int stockAccountNr)
        {
            // Nr is kept in both UNION branches so that the UNION, which removes duplicate rows,
            // does not merge two different actions that have the same part and value.
            return string.Format("SELECT ID, UDisp, StockDiff, InStock, OutStock, UDisp - ({0}) as insertIntoStock " +
                "FROM Parts Left Join " +
                "( SELECT DiffTable.PartID, Sum(DiffTable.toStock) - Sum(DiffTable.fromStock) AS StockDiff, Sum(DiffTable.fromStock) AS OutStock, Sum(DiffTable.toStock) AS InStock " +
                "From ( SELECT Nr, PartID, Value as fromStock, 0 as toStock FROM Actions WHERE AccountNrFrom = {1} " +
                "Union SELECT Nr,  PartID, 0 as fromStock, Value as toStock FROM Actions WHERE AccountNrTo = {1} ) AS DiffTable " +
                "GROUP BY DiffTable.PartID ) AS SummedDiffTable " +
                "ON Parts.ID = SummedDiffTable.PartID " +
                "Where (UDisp > 0) AND (UDisp <> ({0}))",
                iifQueryPart, 
                stockAccountNr);
        }

        /// <summary>
        /// toolNr is an int formatted straight into the text, so the result contains only digits at
        /// that position.
        /// </summary>
        public string S_AllCutDataForTool(int toolNr)
        {
            return string.Format("SELECT Nr FROM CutData WHERE CutData.ToolNr = {0}",
                toolNr);
        }

        /// <summary>
        ///  This function provides a SQL SELECT string which retrieves the size of the largest BLOB within a table.
        ///  Size results are in number of characters.
        /// </summary>
        /// <param name="tableName">name of DB-table to retrieve SQL-String for</param>
        /// <returns>SELECT string that retrieves size of largest BLOB in a table</returns>
        public string S_BuildBLOBSizeSQLString(string tableName)
        {
            // first replace common BLOB info with 2 place holders for string substitution
            string templ_String = string.Format(
                            "SELECT MAX({0}) AS MaxLen FROM {1};",
                            "{0}", tableName);

            // use System.Data.DataColumn.DataType to get BLOB columns
            // retrieves list of single BLOB columns for the requested table
            List<string> AllBlobs = wtdp.GetColumnsByType(tableName,
                (dc =>
                    dc.DataType == typeof(byte[])));

            // allocate an array to hold all selects for 
            // the single BLOB columns in this table
            String[] allSelects = new String[AllBlobs.Count];

            // Each byte[] column becomes one null-safe size expression from the dialect's token
            // template. For columns A and B, the OleDb result is SELECT MAX(IIF(ISNULL(A), 0,
            // 2*LEN(A))+IIF(ISNULL(B), 0, 2*LEN(B))) AS MaxLen FROM tableName;. With no byte[]
            // columns the join is empty and MAX gets no argument.
            for (int i = 0; i < AllBlobs.Count; i++)
            {
                allSelects[i] = string.Format(S_BuildBLOBSizeSQLString_token_tpl,
                    AllBlobs[i]);
            }

            // retrieve a string containing all BLOB columns separated by SQL "+" operator
            string bSize = String.Join("+", allSelects);

            // at last fill the located BLOB-columns sum result in place holder
            return string.Format(templ_String, bSize);
        }

        /// <summary>
        /// Lists every part with its latest release-control state, taken from the RCParts row with
        /// the highest Revision for that part. The owner name comes from the Owner join. DSum,
        /// AccountNr and State are fixed constants (0, 1, 1). The first Format fills the state
        /// expression, and the appended {0} is left for the caller to fill, for example with a
        /// condition, through a second string.Format.
        /// </summary>
        public string S_PartsOfGroupByRCAndAllAccounts()
        {
            // Parts without any RCParts row still appear because of the LEFT OUTER JOIN, and their
            // null RCState is replaced by the dialect's rcStateQPart expression.
            return string.Format(
                "SELECT Parts.ID as ID, {0} as RCState, 0 as DSum, "
                +"KeyWord, Descript, Design, Sort, Adapt, Rem1, Rem2, Parts.MID, "
                +"OwnerNr, UNorm, UClass, GroupID, "
                + "1 as AccountNr, 1 as State, Owner.OName as OName, "
                + "DMC, CLength, CRadius, CMainArc, Length, ZConflict, "
                + "UNr "
                + "FROM Owner INNER JOIN ("
                + "(Parts LEFT OUTER JOIN "
                    + "( SELECT ID, PartID, Revision, ChangeToState AS RCState FROM RCParts, "
                    + "(SELECT PartID AS pid, MAX(Revision) AS maxrevision FROM RCParts GROUP BY PartID) as maxrevst "
                    + "WHERE RCParts.PartID=pid AND Revision=maxrevision) AS revparts "
                    + "ON Parts.ID=revparts.PartID)"
                    + ") ON Parts.OwnerNr=Owner.Nr",
                    rcStateQPart()) + "{0}";
        }

        /// <summary>
        /// Returns one row per part and non-stock account (AccountTypeNr other than 1) whose summed
        /// Debit from actions in State 2 is positive. A part held on two such accounts therefore
        /// appears twice. The trailing {0} sits between the Owner join and ORDER BY and must be
        /// filled by the caller with a second string.Format.
        /// </summary>
        public string S_PartsOfGroupByRCAndNotOnStock()
        {
            return string.Format(
                "SELECT Parts.ID as ID, {0} as RCState, KeyWord, Descript, Design, Sort, Adapt, Rem1, Rem2, Parts.MID, "
                + "OwnerNr, UNorm, UClass, GroupID, AccountParts.AccountNr, "
                + "Owner.OName as OName, DMC, CLength, CRadius, CMainArc, Length, ZConflict, "
                + "UNr "
                + "FROM Owner INNER JOIN ((Parts LEFT OUTER JOIN ("
                + "\t        SELECT ID, PartID, Revision, ChangeToState as RCState "
                + "\t\t    FROM RCParts, (SELECT PartID AS pid, MAX(Revision) AS maxrevision FROM RCParts GROUP BY PartID) as maxrevst "
                + "\t\t    WHERE RCParts.PartID=pid AND Revision=maxrevision) AS revparts "
                + "\t        ON Parts.ID=revparts.PartID) "
                + "INNER JOIN (SELECT Parts.ID AS PartID,AccountNrTo AS AccountNr, "
                + "                         SUM(Debit) AS AmountOnAccount "
                + "                  FROM   (Parts "
                + "                          INNER JOIN Actions "
                + "                            ON Actions.PartID = Parts.ID) "
                + "                         INNER JOIN Accounts "
                + "                           ON Accounts.Nr = Actions.AccountNrTo "
                + "                  WHERE  Accounts.AccountTypeNr <> 1 "
                + "                         AND Actions.State = 2 "
                + "                   Group  BY Parts.ID,AccountNrTo "
                + "                  HAVING SUM(Debit) > 0) AS AccountParts "
                + "        ON Parts.ID = AccountParts.PartID ) ",
                rcStateQPart())
                + "ON Parts.OwnerNr=Owner.Nr{0} ORDER BY KeyWord, Descript, Design, Parts.ID";
        }

        /// <summary>
        /// Returns one row per part and stock account (AccountTypeNr 1) with a positive net
        /// balance, where incoming values count positive and outgoing values count negative. As
        /// with the other part queries, {0} after the Owner join is left for the caller.
        /// </summary>
        public string S_PartsOfGroupByRCAndOnStock()
        {
            // UNION ALL is needed here: with two identical inbound moves of 5 and one outbound
            // move of 3, a plain UNION would merge the two +5 rows and give a balance of 2 instead
            // of 7.
            return string.Format(
                "SELECT Parts.ID as ID, {0} as RCState, KeyWord, Descript, Design, Sort, Adapt, " +
                "Rem1, Rem2, Parts.MID, OwnerNr, UNorm, UClass, GroupID, " +
                "Owner.OName as OName, AccountParts.AccountNr, " +
                "DMC, CLength, CRadius, CMainArc, Length, ZConflict, " +
                "UNr " +
                "FROM Owner INNER JOIN ((Parts LEFT OUTER JOIN (" +
                "\t        SELECT ID, PartID, Revision, ChangeToState as RCState " +
                "\t\t    FROM RCParts, (SELECT PartID AS tnr, MAX(Revision) AS maxrevision FROM RCParts GROUP BY PartID) as maxrevst " +
                "\t\t    WHERE RCParts.PartID=tnr AND Revision=maxrevision) AS revparts " +
                "\t        ON Parts.ID=revparts.PartID) " +
                "INNER JOIN (SELECT PartID,AccountNr,SUM(PosNegVal) AS AmountOnAccount " +
                "                  FROM   (SELECT PartID,AccountNrTo AS AccountNr, Value AS " +
                "                                 PosNegVal " +
                "                          FROM   Actions " +
                "                                 INNER JOIN Accounts " +
                "                                   ON Accounts.Nr = Actions.AccountNrTo " +
                "                          WHERE  Accounts.AccountTypeNr = 1 " +
                "                          UNION ALL " +
                "                          SELECT PartID,AccountNrFrom AS AccountNr, " +
                "                                 Value * -1 AS PosNegVal " +
                "                          FROM   Actions " +
                "                                 INNER JOIN Accounts " +
                "                                   ON Accounts.Nr = Actions.AccountNrFrom " +
                "                          WHERE  Accounts.AccountTypeNr = 1) AS UnionQuery " +
                "                  GROUP  BY PartID,AccountNr " +
                "                  HAVING Sum(PosNegVal) > 0) AS AccountParts " +
                "        ON Parts.ID = AccountParts.PartID ) ",
                rcStateQPart()) +
                "ON Parts.OwnerNr=Owner.Nr{0} ORDER BY KeyWord, Descript, Design, Parts.ID";
        }


        /// <summary>
        /// Lists tools with their latest RCTools state, restricted by the INNER JOIN to tools that
        /// have at least one CutData row. DISTINCT collapses the duplicates a tool with several
        /// CutData rows would otherwise produce. {0} is appended for the caller.
        /// </summary>
        public string S_ToolsByMatClassAndRCState()
        {
            return string.Format(
                "SELECT DISTINCT Tools.Nr as ID, Tools.Nr, Tools.DMC AS DMC, " +
                "CLength, CRadius, CMainArc, LColl, " +
                "Descript, Design, " +
                "OldName, Sort, ClassNr, MachineNr, Preferred, " +
                "KeyWord, [T-Number] AS TNo, {0} AS RCState " +
                "FROM (Tools LEFT JOIN ( " +
                "SELECT RCTools.ToolsNr, RCTools.ChangeToState AS RCState " +
                "FROM (SELECT ToolsNr, Max(RCTools.Revision) AS MaxRCTRev " +
                "FROM RCTools " +
                "GROUP BY ToolsNr) AS RCMaxRevTable " +
                "INNER JOIN RCTools " +
                "ON RCTools.ToolsNr = RCMaxRevTable.ToolsNr " +
                "AND RCTools.Revision = RCMaxRevTable.MaxRCTRev) AS RCToolTable " +
                "ON Tools.Nr = RCToolTable.ToolsNr) " +
                "INNER JOIN CutData ON CutData.ToolNr=Tools.Nr",
                rcStateQPart()) + "{0}";
        }

        /// <summary>
        /// Same as S_ToolsByMatClassAndRCState but without the CutData join, so tools without cut
        /// data are included as well.
        /// </summary>
        public string S_ToolsByRCState()
        {
            return string.Format(
                "SELECT DISTINCT Tools.Nr as ID, Tools.Nr, Tools.DMC AS DMC, " +
                 "CLength, CRadius, CMainArc, LColl, " +
                 "Descript, Design, " +
                 "OldName, Sort, ClassNr, MachineNr, Preferred, " +
                 "KeyWord, [T-Number] AS TNo, {0} AS RCState " +
                 "FROM (Tools LEFT JOIN ( " +
                 "SELECT RCTools.ToolsNr, RCTools.ChangeToState AS RCState " +
                 "FROM (SELECT ToolsNr, Max(RCTools.Revision) AS MaxRCTRev " +
                 "FROM RCTools " +
                 "GROUP BY ToolsNr) AS RCMaxRevTable " +
                 "INNER JOIN RCTools " +
                 "ON RCTools.ToolsNr = RCMaxRevTable.ToolsNr " +
                 "AND RCTools.Revision = RCMaxRevTable.MaxRCTRev) AS RCToolTable " +
                 "ON Tools.Nr = RCToolTable.ToolsNr)",
                rcStateQPart()) + "{0}";
        }

        public string S_DuploOccupiesPlace()
        {
            return string.Format(
                "SELECT LocationPlaces.ID, LocationPlaces.Dim1, LocationPlaces.Dim2, LocationPlaces.Dim3, Locations.Dimensions, " +
                "{0} AS TSize, Locations.LocationId, LocationPlacesWhere.Dim1 AS lpwD1, LocationPlacesWhere.Dim2 AS lpwD2, LocationPlacesWhere.Dim3 AS lpwD3, ToolDuplos.Id AS DuploId " +
                "FROM (((Locations INNER JOIN LocationPlaces ON LocationPlaces.LocationId = Locations.LocationId) " +
                "INNER JOIN LocationPlaces AS LocationPlacesWhere ON Locations.LocationId = LocationPlacesWhere.LocationId) " +
                "LEFT JOIN ToolDuplos ON ToolDuplos.CurPlace = LocationPlaces.ID) LEFT JOIN Tools ON Tools.Nr = ToolDuplos.ToolNr " +
                "WHERE LocationPlacesWhere.Id = @PlaceId " +
                "ORDER BY LocationPlaces.Dim1, LocationPlaces.Dim2, LocationPlaces.Dim3;",
                toolSizeQPart());
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' SQL literal, for example O'Brien
        /// becomes O''Brien; null is returned unchanged.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Finds NC object files stored either under the exact file name with extension, or under
        /// the bare name with the extension held in a separate column. Only files whose type has a
        /// machine path for their folder's machine qualify. For "C:\nc\P100.h" the placeholders
        /// become 'P100.h', 'P100' and '.h'. iifQueryPart is SQL code, not a value, so it is
        /// spliced in unescaped.
        /// </summary>
        protected string S_NCOFMultiUse_Query(string fullFileName, string iifQueryPart)
        {
            return string.Format(
                "SELECT NCObjectsFiles.* " +
                  "FROM (((NCObjectsFiles " +
                  "INNER JOIN NCObjectTypes ON NCObjectTypes.Nr = NCObjectsFiles.NCObjectTypeNr) " +
                  "INNER JOIN NCFolders ON NCFolders.Nr = NCObjectsFiles.NCFolderNr) " +
                  "INNER JOIN NCMachinePath ON NCMachinePath.NCObjectTypeNr = NCObjectTypes.Nr " +
                  "AND NCMachinePath.NCMachineNr = NCFolders.NCMachineNr) " +
                  "WHERE FileName = '{0}' OR (FileName = '{1}' AND {3} = '{2}')",
                  EscapeSqlLiteral(System.IO.Path.GetFileName(fullFileName)),
                  EscapeSqlLiteral(System.IO.Path.GetFileNameWithoutExtension(fullFileName)),
                  EscapeSqlLiteral(System.IO.Path.GetExtension(fullFileName)),
                  iifQueryPart);
        }

        /// <summary>
        /// iifQueryPart supplies the UpLocId column; the OleDb version maps a location that points
        /// to itself as its parent to -1.
        /// </summary>
        protected string S_LocationsTreeView_Query(string iifQueryPart)
        {
            return string.Format(
                "SELECT LocationId, Name, {0} AS UpLocId, LocationTypeId " +
                "FROM Locations ORDER BY Name, UpLocationId, LocationId",
                iifQueryPart);
        }

        public string S_HasSpaceLeft()
        {
            return string.Format("SELECT LocationTypeId, RealPlaces, Overload, Sum({0}) AS TotalToolSize " +
                 "FROM (Locations LEFT JOIN ToolDuplos ON Locations.LocationId = ToolDuplos.CurLoc) " +
                 "LEFT JOIN Tools ON ToolDuplos.ToolNr = Tools.Nr" +
                 " WHERE LocationId = @LocationId " +
                 "GROUP BY LocationTypeId, RealPlaces, Overload;",
                 toolSizeQPart());
        }

        /// <summary>
        /// Lists all tool duplos, ordered by tool and duplo number, with the tool description,
        /// current location name, current place name and tool size. The RIGHT JOINs keep every
        /// ToolDuplos row even when the tool, place or previous location is missing.
        /// </summary>
        public string S_FindToolDuplo()
        {
            return string.Format("SELECT ToolDuplos.Id, ToolDuplos.ToolNr, ToolDuplos.DuploNr, ToolDuplos.T, Tools.Descript, " +
                 "CurLocations.Name AS CurLocation, LocationPlaces.Name AS CurPlace, {0} AS TSize " +
                "FROM (LocationPlaces RIGHT JOIN " +
                "(Locations AS PrevLocations RIGHT JOIN (Tools RIGHT JOIN ToolDuplos ON Tools.Nr = " +
                "ToolDuplos.ToolNr) ON PrevLocations.LocationId = ToolDuplos.PrevLoc) ON " +
                "LocationPlaces.Id = ToolDuplos.CurPlace) LEFT JOIN Locations AS CurLocations " +
                "ON ToolDuplos.CurLoc = CurLocations.LocationId " +
                "ORDER BY ToolDuplos.ToolNr, ToolDuplos.DuploNr;",
                toolSizeQPart());
        }

        /// <summary>
        /// Without the optional filters, this lists every NC object file in the folder.
        /// </summary>
        public string S_NCFFilePanel(int NCFolderNr)
        {
            return S_NCObjectsFilesList(NCFolderNr);
        }

        /// <summary>
        /// Adds both filters: only object types with the given internal server type, and the file
        /// numbered NotNCOFNr left out.
        /// </summary>
        public string S_NCFFileSelect(int NCFolderNr, int IntServerType, int NotNCOFNr)
        {
            return S_NCObjectsFilesList(NCFolderNr, IntServerType, NotNCOFNr);
        }

        protected string S_NCGetObjectType_Query(string iifQueryPart)
        {
            return string.Format(
                 "SELECT NCObjectTypes.Nr, NCObjectTypes.Caption, NCMachinePath.TemplateName " +
                   "FROM " +
                   "\t(((NCObjectTypes " +
                   "\t\t   INNER JOIN NCObjectTypeVerbs " +
                   "\t\t     ON NCObjectTypes.Nr = NCObjectTypeVerbs.NCObjectTypeNr) " +
                   "\t\t  INNER JOIN " +
                   "\tNCRoleObjectTypeVerbs " +
                   "\t\t    ON NCObjectTypeVerbs.Nr = NCRoleObjectTypeVerbs.NCObjectTypeVerbNr) " +
                   "\t\t INNER JOIN AppUserRoleLinks " +
                   "\t\t   ON AppUserRoleLinks.UserRoleId = NCRoleObjectTypeVerbs.UserRoleId) " +
                   "\t\tINNER JOIN NCMachinePath " +
                   "\t\t  ON NCMachinePath.NCObjectTypeNr = NCObjectTypes.Nr " +
                   "WHERE " +
                   "\tAppUserRoleLinks.AppUserId = @AppUserId " +
                   "\t\tAND NCObjectTypeVerbs.NCObjectVerbNr = @VerbNr " +
                   "\t\tAND NCMachinePath.NCMachineNr = @MachineNr " +
                   "\t\tAND  {0}" +
                   "GROUP BY NCObjectTypes.Nr, NCObjectTypes.Caption, NCMachinePath.TemplateName " +
                   "ORDER BY NCObjectTypes.Caption, NCObjectTypes.Nr ",
                   iifQueryPart);
        }

        /// <summary>
        /// dbmsSpecific is inserted into the select list as-is, so it must be one or more complete
        /// column expressions with their aliases; the OleDb override provides two, JobType and
        /// Status.
        /// </summary>
        protected string S_FindJob_Query(string dbmsSpecific)
        {
            return string.Format("SELECT Jobs.Id, OrderNo, ToolLists.Ident, ToolLists.Descript, NCFolders.Name AS NCFolderName, {0}, " +
                 "EndDate, Locations.Name AS MLocation " +
                 "FROM (((Jobs LEFT JOIN Locations ON Jobs.MLocationId = Locations.LocationId) LEFT JOIN JobMaster ON " +
                 "JobMaster.Id = Locations.JobMasterId) LEFT JOIN ToolLists ON Jobs.ToolListNr = ToolLists.Nr) LEFT " +
                 "JOIN NCFolders ON Jobs.NCFolderNr = NCFolders.Nr ",
                 dbmsSpecific);
        }

        /// <summary>
        /// dbmsSpecific must supply the JobType column with its alias, as in S_FindJob_Query.
        /// </summary>
        protected string S_FindJobMaster_Query(string dbmsSpecific)
        {
            return string.Format("SELECT Id, Name, {0}, ToolListReport FROM JobMaster", dbmsSpecific);
        }

        protected string S_ToolDuplosUsage_Query(string dbmsSpecific)
        {
            return string.Format(
                "SELECT Jobs.Id AS Id, Jobs.OrderNo AS OrderNo, {0} AS Status, ToolLists.Ident AS Ident, " +
                "Jobs.EndDate AS EndDate, Jobs.Qty AS Qty, JobMaster.JobType AS JobType FROM JobMaster " +
                "INNER JOIN (Locations INNER JOIN (ToolLists INNER JOIN (ToolDuplos INNER JOIN " +
                "(Jobs INNER JOIN JobDuplos ON Jobs.Id = JobDuplos.JobId) ON ToolDuplos.Id = " +
                "JobDuplos.DuploId) ON ToolLists.Nr = Jobs.ToolListNr) ON Locations.LocationId = " +
                "Jobs.MLocationId) ON JobMaster.Id = Locations.JobMasterId WHERE " +
                "(((JobDuplos.ToolListTool) Is Not Null) AND ((ToolDuplos.Id)=@Id));",
                dbmsSpecific);
        }

        /// <summary>
        /// Builds a two-level list of data paths ordered by DPPos. Top-level entries sort at
        /// Pos*100 and child entries at parent Pos*100 plus their own Pos, so parent 2 with
        /// children 1 and 3 gives 200, 201, 203. A child Pos of 100 or more would sort among the
        /// next parent's entries. Children of the entry named 'Local' are included only for the
        /// given WorkstationId.
        /// </summary>
        public string S_DataPaths(int WorkstationId)
        {
            return string.Format(
                "SELECT Nr, DPName, IsDataPath, DisplayName, DataPath, DataPath AS OrgPath " +
                "FROM ( " +
                "SELECT Nr, Pos * 100 AS DPPos,  DPName, IsDataPath, DisplayName, DataPath " +
                "FROM DataPaths " +
                "WHERE UpNr IS NULL " +
                "UNION " +
                "SELECT SubDP.Nr AS Nr, UpDP.Pos * 100 + SubDP.Pos AS DPPos, SubDP.DPName, " +
                "SubDP.IsDataPath, SubDP.DisplayName, SubDP.DataPath " +
                "FROM DataPaths AS SubDP INNER JOIN DataPaths AS UpDP ON SubDP.UpNr = UpDP.Nr " +
                "WHERE UpDp.DPName <> 'Local' OR SubDP.WorkstationId = {0} ) AS DPSubQuery " +
                "ORDER BY DPPos ",
                WorkstationId);
        }

        /// <summary>
        /// Returns all owners whose Expert field is non-zero, in owner number order.
        /// </summary>
        public string S_ExpertSelectForm()
        {
            return "SELECT * FROM Owner WHERE " +
               "(Owner.Expert <> 0) " +
               "ORDER BY Owner.Nr";
        }

        /// <summary>
        /// Deletes WTDIDList rows whose PTS is strictly older than the given literal; dbmsSpecific
        /// must already be a complete date literal in the dialect's syntax.
        /// </summary>
        protected string S_OldWTID_Query(string dbmsSpecific)
        {
            return string.Format("DELETE FROM WTDIDList WHERE PTS < {0};", dbmsSpecific);
        }

        /// <summary>
        /// Returns only a parenthesised condition with both bounds inclusive and no WHERE keyword,
        /// so callers embed it in their own query; both arguments must be ready-made date literals.
        /// </summary>
        protected string S_ActionsDateRange_Query(string StartDate, string EndDate)
        {
            return string.Format("((Actions.DateStart)>={0} And (Actions.DateStart)<={1})", StartDate, EndDate);
        }
        #endregion
    }

    /// <summary>
    /// A Query function specific for OleDb Query source strings. 
    /// </summary>
    /// <strong>Do not use directly!</strong> Provides OleDb specific string parts of a query. <br />
    /// Use WTGenericQuery::GetInstance<br />
    public class WTOleDbDialectQueryProvider : WTGenericQueryProvider
    {
        #region implementation of abstract methods declared in abstract base class
        /// <summary>
        /// IIF turns the null StockDiff of parts with no actions on the account into 0, so those
        /// parts compare their whole UDisp against zero.
        /// </summary>
        public override string S_StockUpdaterTable(int stockAccountNr)
        {
            return S_StockUpdaterTable_Query("IIF(StockDiff is null, 0,StockDiff)", stockAccountNr); 
        }

        /// <summary>
        /// Path.GetExtension includes the leading dot, so this expression adds a dot to stored
        /// extensions that lack one before comparing; an extension column holding "h" then matches
        /// ".h" as well.
        /// </summary>
        public override string S_NCOFMultiUse(string fullFileName)
        {
            return S_NCOFMultiUse_Query(
                fullFileName,
                "IIF(Left(FileExtension,1) = '.', FileExtension, '.' & FileExtension)");
        }

        /// <summary>
        /// A root location is stored with UpLocationId equal to its own LocationId; reporting it as
        /// -1 gives it a parent value that no real location has.
        /// </summary>
        public override string S_LocationsTreeView()
        {
            return S_LocationsTreeView_Query(
                "IIF(UpLocationId = LocationId, -1, UpLocationId)");              
        }

        /// <summary>
        /// Lists the folder's NC object files with type caption, display name, version, release
        /// state and status letter. The display name is the tool list's Ident when the file is
        /// linked to a tool list, otherwise the file name. When the type has EnableRCTool off,
        /// Version and Status are empty and RCState is 0. The IntServerType filter goes inside the
        /// inner WHERE; the NotNCOFNr filter becomes the outer query's WHERE.
        /// </summary>
        protected override string S_NCObjectsFilesList(int NCFolderNr, int? IntServerType = null, int? NotNCOFNr = null)
        {
            // Version is the latest revision in three digits, with revision 0 or below shown as 1,
            // so revision 7 becomes '007'. Status is the first letter of the RC state's name in
            // upper case.
            return string.Format(
                "SELECT Nr,NCOTNr,NCObjectTypeCaption,DisplayName,Version,RCState,Status,UserIDModified,DateModified,Comment " +
                "FROM   (SELECT NCObjectsFiles.Nr,NCObjectTypes.Nr AS NCOTNr,NCObjectTypes.Caption AS NCObjectTypeCaption, Iif(Isnull(NCObjectsFiles.ToolListNr), NCObjectsFiles.FileName, ToolLists.Ident) AS DisplayName, Iif(EnableRCTool, Format(Iif(NCObjectsFiles.Revision > 0, NCObjectsFiles.Revision, 1), '000'), '') AS Version, Iif(EnableRCTool,RevNCOFs.RCState,0) AS RCState, Iif(EnableRCTool, Ucase(LEFT(RCStates.Name, 1)), '') AS Status,UserIDModified,DateModified,Comment " +
                "        FROM   (((NCObjectsFiles " +
                "                  INNER JOIN NCObjectTypes " +
                "                    ON NCObjectsFiles.NCObjectTypeNr = NCObjectTypes.Nr) " +
                "                 LEFT JOIN ToolLists " +
                "                   ON ToolLists.Nr = NCObjectsFiles.ToolListNr) " +
                "                LEFT JOIN ((SELECT ID,NCObjectsFilesNr,Revision, IIF(ISNULL(ChangeToState),1,ChangeToState) AS RCState " +
                "                           FROM   RCNCObjectsFiles,(SELECT NCObjectsFilesNr AS NCOFNr,MAX(Revision) AS MaxRevision " +
                "                                   FROM   RCNCObjectsFiles " +
                "                                   GROUP  BY NCObjectsFilesNr) AS MaxRevsT " +
                "                           WHERE  RCNCObjectsFiles.NCObjectsFilesNr = NCOFNr " +
                "                                  AND Revision = MaxRevision) AS RevNCOFs " +
                "                           LEFT JOIN RCStates " +
                "                             ON RCStates.ID = RevNCOFs.RCState) " +
                "                  ON NCObjectsFiles.Nr = RevNCOFs.NCObjectsFilesNr) " +
                "        WHERE  NCObjectsFiles.NCFolderNr = {0} {1}) AS NCOFTable {2} " +
                "ORDER  BY NCObjectTypeCaption,DisplayName,Nr ", 
                NCFolderNr, 
                IntServerType.HasValue ? string.Format("AND NCObjectTypes.InternalServerType = {0}",
                IntServerType) : "",
                NotNCOFNr.HasValue ? string.Format("WHERE Nr <> {0}", 
                NotNCOFNr) : "");
        }

        /// <summary>
        /// This property only specifies how to retrieve string representation
        /// of (estimated) unicode byte buffer size for a BLOB column token.
        /// </summary>
        /// <see cref="WTGenericQueryProvider::S_BuildBLOBSizeSQLString(string tableName)"/>
        protected override string S_BuildBLOBSizeSQLString_token_tpl
        {
            get
            {
                // Counts each character as two bytes, so a 40-character value reports 80. A null
                // column counts as 0 so that, when columns are added up with +, one null BLOB does
                // not make the whole sum null.
                return "IIF(ISNULL({0}), 0, 2*LEN({0}))";
            }
        }

        protected override string rcStateQPart()
        {
            // Rows without a release-control record have a null RCState from the LEFT JOIN; they
            // are reported as state 1.
            return "IIF(ISNULL(RCState),1,RCState)";
        }

        protected override string toolSizeQPart()
        {
            // A tool with Size 0 is counted as one unit, so it still takes up space in
            // HasSpaceLeft and DuploOccupiesPlace.
            return "IIF(Tools.[Size]=0,1,Tools.[Size])";
        }
       
        /// <summary>
        /// Specifies a query that delivers a particular tool's partlist.
        /// </summary>
        /// <param name="toolNr">
        /// The tool number within WT we need the partlist for.
        /// </param>
        /// <returns>
        /// A valid SQL string.
        /// </returns>
        public override string S_PartListQuery(long toolNr)
        {
            // the query-string that eventually delivers us correct partlist
            return string.Format(
                 "SELECT ToolParts.AdjDMVal, ToolParts.AdjZVal, ToolParts.AdjArcVal, ToolParts.AdjXVal, " +
                  "Parts.ID, " +
                  "Parts.Cutter, Parts.AddOn, Parts.NameGiving, Parts.Adapter, IIf(Parts.Adapter,False,Parts.Clutch) AS Clutch, " +
                  "Parts.MeasurePoint, Parts.NonMetric, IIf([Parts].[MaskNr]=17 Or [Parts].[MaskNr]=18,0,[Parts].[DMC]) AS DMC, " +
                  "Parts.AdjDM, Parts.DMChange, Parts.DMMin, " +
                  "Parts.KeyWord,Parts.CRadius,Parts.MaskNr,Parts.CMainArc,Parts.CFreeArc,Parts.CArc,Parts.CWidth,Parts.DMNose,Parts.Teeth,Parts.Descript," +
                  "Parts.Design,Parts.UClass,Parts.CenterCut,Parts.Sense,Parts.Sort,Parts.UNorm, IIf([Parts].[MaskNr]=17 Or [Parts].[MaskNr]=18,0,[Parts].[CLength]) AS CLength, " +
                  "Parts.Length, Parts.ZInfluence, IIf([adjxval]<>0,[adjxval],[Parts]![xinfluence]) AS XInfluence, " +
                  "IIf(ToolParts.AdjArcVal<>0,True,False) AS AdjArc, Parts.ArcInfluence, Parts.DMConflict, Parts.ZConflict, Parts.ZNose, Parts.Weight, Parts.OPrice, 0 AS AutoZ, " +
                  "PartPics.PicDraft1, PartPics.Ref1Z, PartPics.Ref1X, PartPics.Size1Z, PartPics.Size1X, " +
                  "PartPics.PicDraft2, PartPics.Ref2Z, PartPics.Ref2X, PartPics.Size2Z, PartPics.Size2X, " +
                  "PartPics.Nr, PartPics.ID " +
                  "FROM PartPics RIGHT JOIN (Tools INNER JOIN (Parts INNER JOIN ToolParts ON Parts.ID = ToolParts.PartID) " +
                  "ON Tools.Nr = ToolParts.ToolNr) ON PartPics.ID = Parts.PartPicID " +
                  "WHERE (((Tools.Nr)={0})) ORDER BY Tools.Nr, ToolParts.Pos;",
                  toolNr);
        }
        
        /// <summary>
        /// &amp; concatenates text in this dialect, so status 3 becomes 'S3'.
        /// </summary>
        public override string S_ToolDuplosUsage()
        {
            return S_ToolDuplosUsage_Query("'S' & Jobs.Status");
        }
        
        public override string S_NCGetObjectType()
        {
            return S_NCGetObjectType_Query(@"IIF(@FRCStateEdit, True, Not NCObjectTypes.EnableRCTool)");
        }
        
        /// <summary>
        /// Prefixes the numeric codes with letters, so JobType 2 and Status 5 become 'T2' and 'S5'.
        /// </summary>
        public override string S_FindJob()
        {
            return S_FindJob_Query(
                "'T' & JobType AS JobType, " +
                "'S' & Status AS Status");
        }

        /// <summary>
        /// Uses the same 'T' prefix as S_FindJob, so job types read the same in both lists.
        /// </summary>
        public override string S_FindJobMaster()
        {
            return S_FindJobMaster_Query("'T' & JobType AS JobType");
        }

        /// <param name="OldPTS">
        /// The Timestamp, we wish to become the oldest WTID!
        /// </param>
        /// <returns></returns>
        public override string S_OldWTID(string OldPTS)
        {
            return S_OldWTID_Query(DateLiteral(OldPTS, "OldPTS"));
        }

        /// <summary>
        /// Both bounds go through DateLiteral, so a '#' in either one throws before any SQL is
        /// built.
        /// </summary>
        public override string S_ActionsDateRange(string StartDate, string EndDate)
        {
            return S_ActionsDateRange_Query(DateLiteral(StartDate, "StartDate"), DateLiteral(EndDate, "EndDate"));
        }

        /// <summary>
        /// Wraps the value in # delimiters, which mark date literals in this dialect. A value
        /// containing '#' could end the literal early, so it is rejected with an ArgumentException
        /// that names the caller's parameter.
        /// </summary>
        private static string DateLiteral(string value, string paramName)
        {
            if (value != null && value.IndexOf('#') >= 0)
            {
                throw new ArgumentException("A date value must not contain '#'.", paramName);
            }
            return "#" + value + "#";
        }

        public override string U_ToolDuplosMeasured()
        {
            return "UPDATE (((Jobs INNER JOIN JobDuplos ON JobDuplos.JobId = Jobs.Id) INNER JOIN ToolDuplos ON ToolDuplos.Id = JobDuplos.DuploId) INNER JOIN Tools ON Tools.Nr = ToolDuplos.ToolNr) INNER JOIN Locations ON Locations.LocationId = Jobs.MLocationId SET ToolDuplos.Measured = @MeasureDate WHERE (NOT JobDuplos.ToolListTool IS NULL) AND (ToolDuplos.PrevLoc <> ToolDuplos.CurLoc) AND (Jobs.Id = @JobId);";
        }

        public override string U_ToolDuplosLastUsed()
        {
            return "UPDATE Jobs INNER JOIN (ToolDuplos INNER JOIN JobDuplos ON ToolDuplos.Id = JobDuplos.DuploId) ON Jobs.Id = JobDuplos.JobId SET LastUsed = @LastUseDate WHERE (JobDuplos.ToolListTool Is Not Null) AND (Jobs.Id = @JobId);";
        }
        #endregion

        /// <summary>
        /// A provider built here has no data provider set; that is done only by GetInstance, so
        /// S_BuildBLOBSizeSQLString needs an instance obtained from there.
        /// </summary>
        public WTOleDbDialectQueryProvider() : base() { }
    }
}
