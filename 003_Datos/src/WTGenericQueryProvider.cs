/*
 * Builds SQL text for parts, stock, tools, locations, NC files, jobs and data paths, leaving
 * dialect-specific fragments to the subclasses that GetInstance chooses from the data provider's
 * type. Each public S_ method returns text only and runs nothing. Shared pieces such as
 * rcStateQPart, toolSizeQPart and the various iif or dbmsSpecific arguments are spliced into base
 * templates by String.Format. Several results end in a literal "{0}" so a caller can format a
 * filter or WHERE clause into them a second time. Others use named parameters such as @PlaceId or
 * @AppUserId, which the caller must bind. The only use of the stored data provider is reading
 * column types for the BLOB size query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Odbc;
using System.Data.OleDb;
using System.IO;

using Datos.WTNT.Util;


namespace Datos
{
    public abstract class WTGenericQueryProvider
    {
        /// <summary>
        /// Data provider this query builder was created for; S_BuildBLOBSizeSQLString reads column
        /// metadata through it.
        /// </summary>
        protected WTDataProvider wtdp;

        /// <summary>
        /// Single shared builder for the process; it is replaced only when a provider of a
        /// different kind asks for one.
        /// </summary>
        private static WTGenericQueryProvider instance = null;

        /// <summary>
        /// Returns the shared builder, creating a new one only when none exists or the existing one
        /// belongs to the other dialect. When the kind already matches, the existing instance and
        /// its original wtdp are returned, and the provider passed on this call is not stored. Any
        /// provider that is neither kind throws WTException.
        /// </summary>
        public static WTGenericQueryProvider GetInstance(WTDataProvider forWTDP)
        {
            if (forWTDP is WTMSSQLDataProvider)
            {
                if (instance == null || !(instance is WTMSSQLDialectQueryProvider))
                {
                    instance = new WTMSSQLDialectQueryProvider()
                    {
                        wtdp = forWTDP
                    };
                }
            }
            else if (forWTDP is WTOleDbDataProvider)
            {
                if (instance == null || !(instance is WTOleDbDialectQueryProvider))
                {
                    instance = new WTOleDbDialectQueryProvider()
                    {
                        wtdp = forWTDP
                    };
                }
            }
            else
            {
                throw new WTException("Usage of WTDataProvider without existing QueryProvider detected!");
            }

            return instance;
        }

        /// <summary>
        /// Each dialect supplies its own expression and forwards to S_StockUpdaterTable_Query.
        /// </summary>
        public abstract String S_StockUpdaterTable(int stockAccountNr);

        /// <summary>
        /// For every part with UDisp &gt; 0, totals the Value of actions leaving the account
        /// (OutStock) and entering it (InStock); StockDiff is InStock minus OutStock. For example,
        /// in 7 and out 2 gives StockDiff 5. Parts whose UDisp already equals the dialect
        /// expression are filtered out. The union keeps Nr in each row so two otherwise identical
        /// actions are not merged by UNION.
        /// </summary>
        protected String S_StockUpdaterTable_Query(String iifQueryPart,int stockAccountNr)
        {
            return String.Format(
@"SELECT ID, UDisp, StockDiff, InStock, OutStock, UDisp - ({0}) as insertIntoStock FROM Parts Left Join
(
SELECT DiffTable.PartID, Sum(DiffTable.toStock) - Sum(DiffTable.fromStock) AS StockDiff, Sum(DiffTable.fromStock) AS OutStock, Sum(DiffTable.toStock) AS InStock From
                        ( SELECT Nr, PartID, Value as fromStock, 0 as toStock FROM Actions WHERE AccountNrFrom = {1} Union
                        SELECT Nr,  PartID, 0 as fromStock, Value as toStock FROM Actions WHERE AccountNrTo = {1} ) AS DiffTable GROUP BY DiffTable.PartID
) AS SummedDiffTable

ON Parts.ID = SummedDiffTable.PartID Where (UDisp > 0) AND (UDisp <> ({0}))", iifQueryPart, stockAccountNr);
        }

        public String S_AllCutDataForTool(int toolNr)
        {
            return string.Format(
@"SELECT Nr FROM CutData WHERE CutData.ToolNr = {0}", toolNr);

        }

        protected abstract String S_BuildBLOBSizeSQLString_token_tpl { get; }

        /// <summary>
        /// Yields one query returning the largest combined size of all byte-array columns in the
        /// table.
        /// </summary>
        public String S_BuildBLOBSizeSQLString(String tableName)
        {
            // Formatting "{0}" into the template keeps a literal placeholder, e.g. "SELECT
            // MAX({0}) AS MaxLen FROM T;", which is filled on the final line.
            String queryTemplate = String.Format(@"SELECT MAX({0}) AS MaxLen FROM {1};", "{0}", tableName);
            List<String> blobColumns = wtdp.GetColumnsByType(tableName, dc => dc.DataType == typeof(Byte[]));
            String[] blobLenCalcs = new String[blobColumns.Count];
            for (int i = 0; i < blobColumns.Count; i++)
            {
                // The dialect's token template wraps one column name in its size function.
                blobLenCalcs[i] = String.Format(S_BuildBLOBSizeSQLString_token_tpl, blobColumns[i]);
            }
            // For columns A and B this gives "tokA+tokB", so the result is MAX(tokA+tokB). With no
            // byte-array columns the joined text is empty.
            String concatFormat = String.Join("+", blobLenCalcs);
            return String.Format(queryTemplate, concatFormat);
        }

        public abstract String S_PartListQuery(long toolNr);

        public String S_PartsOfGroupByRCAndAllAccounts()
        {
            // The inner derived table keeps only each part's highest Revision from RCParts, so
            // RCState reflects the latest revision. DSum, AccountNr and State are constants here,
            // and a fresh "{0}" is appended after formatting for the caller's filter.
            return string.Format(
@"SELECT Parts.ID as ID, RCState, 0 as DSum, KeyWord, Descript, Design, Sort, Adapt, Rem1, Rem2, Parts.MID, OwnerNr, UNorm, UClass, GroupID, 1 as AccountNr, 1 as State, Owner.OName as OName, DMC, CLength, CRadius, CMainArc, Length, ZConflict, UNr FROM Owner INNER JOIN ((Parts LEFT OUTER JOIN (
		SELECT ID, PartID, Revision, {0} as RCState 
		FROM RCParts, (SELECT PartID AS pid, MAX(Revision) AS maxrevision FROM RCParts GROUP BY PartID) as maxrevst 
		WHERE RCParts.PartID=pid AND Revision=maxrevision) AS revparts 
        ON Parts.ID=revparts.PartID)) ON Parts.OwnerNr=Owner.Nr", rcStateQPart()) + "{0}";
        }

        public String S_PartsOfGroupByRCAndNotOnStock()
        {
            // AccountParts lists each part once per target account that is not of type 1, summing
            // Debit over actions with State 2 and keeping totals above 0. A part on several such
            // accounts therefore yields several rows. The trailing "{0}" sits after the Owner
            // join, so a caller's WHERE lands before ORDER BY.
            return string.Format(
	        @"SELECT Parts.ID as ID, RCState, KeyWord, Descript, Design, Sort, Adapt, Rem1, Rem2, Parts.MID, OwnerNr, UNorm, " +
            @"UClass, GroupID, AccountParts.AccountNr, Owner.OName as OName, DMC, CLength, CRadius, CMainArc, Length, ZConflict, UNr " +
	        @"FROM Owner INNER JOIN " +
		        @"((Parts LEFT OUTER JOIN (" +
	            @"        SELECT ID, PartID, Revision, {0} as RCState " +
		        @"    FROM RCParts, (SELECT PartID AS pid, MAX(Revision) AS maxrevision FROM RCParts GROUP BY PartID) as maxrevst " +
		        @"    WHERE RCParts.PartID=pid AND Revision=maxrevision) AS revparts " +
	            @"        ON Parts.ID=revparts.PartID) " +
                    @"INNER JOIN (SELECT Parts.ID AS PartID,AccountNrTo AS AccountNr," +
                          @"SUM(Debit) AS AmountOnAccount " +
                  @" FROM   (Parts " +
                           @"INNER JOIN Actions " +
                             @"ON Actions.PartID = Parts.ID) " +
                          @"INNER JOIN Accounts " +
                            @"ON Accounts.Nr = Actions.AccountNrTo " +
                  @" WHERE  Accounts.AccountTypeNr <> 1 " +
                        @"  AND Actions.State = 2 " +
                  @"  Group  BY Parts.ID,AccountNrTo " +
                  @" HAVING SUM(Debit) > 0) AS AccountParts " +
         @"ON Parts.ID = AccountParts.PartID ) ", this.rcStateQPart()) +  
	    @"ON Parts.OwnerNr=Owner.Nr{0} ORDER BY KeyWord, Descript, Design, Parts.ID";
        }

        public String S_PartsOfGroupByRCAndOnStock()
        {
            // The balance per part and type-1 account is incoming Value minus outgoing Value; for
            // example, 10 in and 4 out keeps 6, while 3 in and 3 out is dropped by HAVING. UNION
            // ALL is needed because plain UNION would collapse two identical incoming rows of 5
            // into one and report 5 instead of 10.
            return string.Format(
	        @"SELECT Parts.ID as ID, RCState, KeyWord, Descript, Design, Sort, Adapt, Rem1, Rem2, Parts.MID, OwnerNr, UNorm, " +
            @"UClass, GroupID, Owner.OName as OName, AccountParts.AccountNr, DMC, CLength, CRadius, CMainArc, Length, ZConflict, UNr " +
	        @"FROM Owner INNER JOIN " +
		        @"((Parts LEFT OUTER JOIN (" +
	            @"        SELECT ID, PartID, Revision, {0} as RCState " +
		        @"    FROM RCParts, (SELECT PartID AS tnr, MAX(Revision) AS maxrevision FROM RCParts GROUP BY PartID) as maxrevst " +
		        @"    WHERE RCParts.PartID=tnr AND Revision=maxrevision) AS revparts " +
	            @"        ON Parts.ID=revparts.PartID) " +
                @"INNER JOIN (SELECT PartID,AccountNr,SUM(PosNegVal) AS AmountOnAccount " +
                  @" FROM   (SELECT PartID,AccountNrTo AS AccountNr, Value AS " +
                                 @" PosNegVal " +
                          @" FROM   Actions " +
                                 @" INNER JOIN Accounts " +
                                   @" ON Accounts.Nr = Actions.AccountNrTo " +
                          @" WHERE  Accounts.AccountTypeNr = 1 " +
                          @" UNION ALL " +
                          @" SELECT PartID,AccountNrFrom AS AccountNr, " +
                                 @" Value * -1 AS PosNegVal " +
                          @" FROM   Actions " +
                                 @" INNER JOIN Accounts " +
                                   @" ON Accounts.Nr = Actions.AccountNrFrom " +
                          @" WHERE  Accounts.AccountTypeNr = 1) AS UnionQuery " +
                  @" GROUP  BY PartID,AccountNr " +
                  @" HAVING Sum(PosNegVal) > 0) AS AccountParts " +
         @"ON Parts.ID = AccountParts.PartID ) ", this.rcStateQPart()) +
	    @"ON Parts.OwnerNr=Owner.Nr{0} ORDER BY KeyWord, Descript, Design, Parts.ID";
        }

        public String S_ToolsByMatClassAndRCState()
        {
            // RCToolTable takes ChangeToState from each tool's highest RCTools revision. The inner
            // join to CutData keeps only tools that have cut data, and DISTINCT removes the
            // repeats that several CutData rows per tool would cause.
            return string.Format(@"SELECT DISTINCT Tools.Nr as ID, Tools.Nr, Tools.DMC AS DMC, CLength, CRadius, CMainArc, LColl, " +
        @"Descript, Design, OldName, Sort, ClassNr, " +
        @"MachineNr, Preferred, KeyWord, [T-Number] AS TNo, {0} AS RCState " +
        @"FROM (Tools " +
            @"LEFT JOIN " +
            @"( SELECT RCTools.ToolsNr, RCTools.ChangeToState AS RCState " +
            @"FROM (SELECT ToolsNr, Max(RCTools.Revision) AS MaxRCTRev " +
              @"FROM RCTools GROUP BY ToolsNr) AS RCMaxRevTable " +
              @"INNER JOIN RCTools ON RCTools.ToolsNr = RCMaxRevTable.ToolsNr " +
              @"AND RCTools.Revision = RCMaxRevTable.MaxRCTRev) AS RCToolTable " +
              @"ON Tools.Nr = RCToolTable.ToolsNr) " +
    @"INNER JOIN CutData ON CutData.ToolNr=Tools.Nr", this.rcStateQPart()) + "{0}";
        }

        public String S_ToolsByRCState()
        {
            // Same tool columns and latest-revision state as S_ToolsByMatClassAndRCState, but
            // without the CutData join, so tools lacking cut data are included.
            return string.Format(@"SELECT DISTINCT Tools.Nr as ID, Tools.Nr, Tools.DMC AS DMC, CLength, CRadius, CMainArc, LColl, " +
        @"Descript, Design, OldName, Sort, ClassNr, " +
        @"MachineNr, Preferred, KeyWord, [T-Number] AS TNo, {0} AS RCState " +
        @"FROM (Tools " +
            @"LEFT JOIN " +
            @"( SELECT RCTools.ToolsNr, RCTools.ChangeToState AS RCState " +
            @"FROM (SELECT ToolsNr, Max(RCTools.Revision) AS MaxRCTRev " +
              @"FROM RCTools GROUP BY ToolsNr) AS RCMaxRevTable " +
              @"INNER JOIN RCTools ON RCTools.ToolsNr = RCMaxRevTable.ToolsNr " +
              @"AND RCTools.Revision = RCMaxRevTable.MaxRCTRev) AS RCToolTable " +
              @"ON Tools.Nr = RCToolTable.ToolsNr)", this.rcStateQPart()) + "{0}";
        }

        protected abstract String rcStateQPart();

        protected abstract String toolSizeQPart();

        public System.String S_DuploOccupiesPlace()
        {
            // LocationPlacesWhere is the place given by @PlaceId. Joining it on LocationId returns
            // every place in that same location, each with the chosen place's dimensions (lpwD1 to
            // lpwD3), the duplo currently there, if any, and its tool size.
            return string.Format(
@"SELECT LocationPlaces.ID, LocationPlaces.Dim1, LocationPlaces.Dim2, LocationPlaces.Dim3, Locations.Dimensions, {0} AS TSize, 
Locations.LocationId, LocationPlacesWhere.Dim1 AS lpwD1, LocationPlacesWhere.Dim2 AS lpwD2, LocationPlacesWhere.Dim3 AS lpwD3,
ToolDuplos.Id AS DuploId 
FROM (((Locations INNER JOIN LocationPlaces ON LocationPlaces.LocationId = Locations.LocationId) 
INNER JOIN LocationPlaces AS LocationPlacesWhere ON Locations.LocationId = LocationPlacesWhere.LocationId) 
LEFT JOIN ToolDuplos ON ToolDuplos.CurPlace = LocationPlaces.ID) LEFT JOIN Tools ON Tools.Nr = ToolDuplos.ToolNr 
WHERE LocationPlacesWhere.Id = @PlaceId 
ORDER BY LocationPlaces.Dim1, LocationPlaces.Dim2, LocationPlaces.Dim3;", this.toolSizeQPart());
        }

        public abstract String S_NCOFMultiUse(String fullFileName);

        /// <summary>
        /// Matches either the exact file name, or the name without extension plus the dialect
        /// expression compared with the extension. For "C:\nc\prog.mpf" the values are 'prog.mpf',
        /// 'prog' and '.mpf', since Path.GetExtension keeps the dot. Each value is quote-escaped
        /// before insertion.
        /// </summary>
        protected String S_NCOFMultiUse_Query(String fullFileName, String iifQueryPart)
        {
            return String.Format(
@"SELECT NCObjectsFiles.* FROM (((NCObjectsFiles INNER JOIN NCObjectTypes ON NCObjectTypes.Nr = NCObjectsFiles.NCObjectTypeNr) INNER JOIN NCFolders ON NCFolders.Nr = NCObjectsFiles.NCFolderNr) INNER JOIN NCMachinePath ON NCMachinePath.NCObjectTypeNr = NCObjectTypes.Nr AND NCMachinePath.NCMachineNr = NCFolders.NCMachineNr) WHERE FileName = '{0}' OR (FileName = '{1}' AND {3} = '{2}')", EscapeSqlLiteral(Path.GetFileName(fullFileName)), EscapeSqlLiteral(Path.GetFileNameWithoutExtension(fullFileName)), EscapeSqlLiteral(Path.GetExtension(fullFileName)), iifQueryPart);
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a '...' literal, e.g. O'Neil becomes
        /// O''Neil. Null stays null, which String.Format inserts as empty text.
        /// </summary>
        private static String EscapeSqlLiteral(String value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public abstract String S_LocationsTreeView();

        protected String S_LocationsTreeView_Query(String iifQueryPart)
        {
            // The dialect expression supplies the parent location column under the alias UpLocId.
            return String.Format("SELECT LocationId, Name, {0} AS UpLocId, LocationTypeId FROM Locations ORDER BY Name, UpLocationId, LocationId", iifQueryPart);
        }

        public System.String S_HasSpaceLeft()
        {
            // The left joins keep a location with no duplos, giving a single row whose summed tool
            // size is NULL rather than no row at all.
            return String.Format(
@"SELECT LocationTypeId, RealPlaces, Overload, Sum({0}) AS TotalToolSize FROM (Locations LEFT JOIN ToolDuplos ON Locations.LocationId = ToolDuplos.CurLoc) LEFT JOIN Tools ON ToolDuplos.ToolNr = Tools.Nr WHERE LocationId = @LocationId GROUP BY LocationTypeId, RealPlaces, Overload;", this.toolSizeQPart());
        }

        public System.String S_FindToolDuplo()
        {
            // The right joins keep every ToolDuplos row even when its tool, place or location is
            // missing; those columns then come back NULL.
            return String.Format(
@"SELECT ToolDuplos.Id, ToolDuplos.ToolNr, ToolDuplos.DuploNr, ToolDuplos.T, Tools.Descript, CurLocations.Name AS CurLocation, LocationPlaces.Name AS CurPlace, {0} AS TSize FROM (LocationPlaces RIGHT JOIN (Locations AS PrevLocations RIGHT JOIN (Tools RIGHT JOIN ToolDuplos ON Tools.Nr = ToolDuplos.ToolNr) ON PrevLocations.LocationId = ToolDuplos.PrevLoc) ON LocationPlaces.Id = ToolDuplos.CurPlace) LEFT JOIN Locations AS CurLocations ON ToolDuplos.CurLoc = CurLocations.LocationId ORDER BY ToolDuplos.ToolNr, ToolDuplos.DuploNr;", this.toolSizeQPart());
        }

        protected abstract String S_NCObjectsFilesList_Cases();

        public string S_NCFFilePanel(int NCFolderNr)
        {
            // Lists all files of the folder without the server-type or exclusion filters.
            return S_NCObjectsFilesList(NCFolderNr);
        }

        public string S_NCFFileSelect(int NCFolderNr, int IntServerType, int NotNCOFNr)
        {
            return S_NCObjectsFilesList(NCFolderNr, IntServerType, NotNCOFNr);
        }

        protected System.String S_NCObjectsFilesList(int NCFolderNr, int? IntServerType = null, int? NotNCOFNr = null)
        {
            // The dialect cases {0} must produce the DisplayName, Version, RCState and Status
            // columns, because the outer SELECT names them. For (5, 2, 17) the tail reads
            // "NCFolderNr = 5 AND NCObjectTypes.InternalServerType = 2) AS NCOFTable WHERE Nr <>
            // 17"; a null argument drops its filter.
            return string.Format(
            "SELECT Nr,NCOTNr,NCObjectTypeCaption,DisplayName,Version,RCState,Status,UserIDModified,DateModified,Comment "+
            "FROM   (SELECT NCObjectsFiles.Nr,NCObjectTypes.Nr AS NCOTNr,NCObjectTypes.Caption AS NCObjectTypeCaption, {0},UserIDModified,DateModified,Comment "+
            "        FROM   (((NCObjectsFiles "+
                  "                  INNER JOIN NCObjectTypes "+
                    "                  ON NCObjectsFiles.NCObjectTypeNr = NCObjectTypes.Nr) "+
                 "                 LEFT JOIN ToolLists "+
                   "                 ON ToolLists.Nr = NCObjectsFiles.ToolListNr) "+
                "                LEFT JOIN ((SELECT ID,NCObjectsFilesNr,Revision, {1} AS RCState "+
                           "                 FROM   RCNCObjectsFiles,(SELECT NCObjectsFilesNr AS NCOFNr,MAX(Revision) AS MaxRevision "+
                                  "                                    FROM   RCNCObjectsFiles "+
                                  "                                    GROUP  BY NCObjectsFilesNr) AS MaxRevsT "+
                           "                 WHERE  RCNCObjectsFiles.NCObjectsFilesNr = NCOFNr "+
                                  "                        AND Revision = MaxRevision) AS RevNCOFs "+
                           "                LEFT JOIN RCStates "+
                             "                 ON RCStates.ID = RevNCOFs.RCState) "+
                  "                  ON NCObjectsFiles.Nr = RevNCOFs.NCObjectsFilesNr) "+
         "         WHERE  NCObjectsFiles.NCFolderNr = {2} {3}) AS NCOFTable {4} "+
        "ORDER  BY NCObjectTypeCaption,DisplayName,Nr ", this.S_NCObjectsFilesList_Cases(),
                                                         this.rcStateQPart(),
                                                         NCFolderNr,
                                                         IntServerType.HasValue ? 
                                                             String.Format("AND NCObjectTypes.InternalServerType = {0}", IntServerType) :
                                                                           "",
                                                         NotNCOFNr.HasValue    ? 
                                                             String.Format("WHERE Nr <> {0}",NotNCOFNr) : "");
        }

        public abstract System.String S_NCGetObjectType();

        protected String S_NCGetObjectType_Query(String iifQueryPart)
        {
            // Returns object types that any role of @AppUserId may use with @VerbNr on @MachineNr,
            // together with that machine's template name. GROUP BY collapses the duplicates
            // produced when several roles grant the same verb.
            return String.Format(
                "SELECT NCObjectTypes.Nr, NCObjectTypes.Caption, NCMachinePath.TemplateName FROM " +
                "	(((NCObjectTypes " +
                "		   INNER JOIN NCObjectTypeVerbs " +
                "		     ON NCObjectTypes.Nr = NCObjectTypeVerbs.NCObjectTypeNr) " +
                "		  INNER JOIN " +
                "		NCRoleObjectTypeVerbs " +
                "		    ON NCObjectTypeVerbs.Nr = NCRoleObjectTypeVerbs.NCObjectTypeVerbNr) " +
                "		 INNER JOIN AppUserRoleLinks " +
                "		   ON AppUserRoleLinks.UserRoleId = NCRoleObjectTypeVerbs.UserRoleId) " +
                "		INNER JOIN NCMachinePath " +
                "		  ON NCMachinePath.NCObjectTypeNr = NCObjectTypes.Nr WHERE " +
                "	AppUserRoleLinks.AppUserId = @AppUserId " +
                "		AND NCObjectTypeVerbs.NCObjectVerbNr = @VerbNr " +
                "		AND NCMachinePath.NCMachineNr = @MachineNr " +
                "		AND  {0}" +
                "GROUP BY NCObjectTypes.Nr, NCObjectTypes.Caption, NCMachinePath.TemplateName ORDER BY NCObjectTypes.Caption, NCObjectTypes.Nr ", iifQueryPart);
        }

        public abstract System.String S_FindJob();

        protected String S_FindJob_Query(String dbmsSpecific)
        {
            // Left joins keep jobs that lack a location, job master, tool list or NC folder; the
            // dialect part adds extra selected columns.
            return String.Format(@"SELECT Jobs.Id, OrderNo, ToolLists.Ident, ToolLists.Descript, NCFolders.Name AS NCFolderName, {0}, EndDate, Locations.Name AS MLocation 
FROM (((Jobs LEFT JOIN Locations ON Jobs.MLocationId = Locations.LocationId) LEFT JOIN JobMaster ON JobMaster.Id = Locations.JobMasterId) LEFT JOIN ToolLists ON Jobs.ToolListNr = ToolLists.Nr) LEFT JOIN NCFolders ON Jobs.NCFolderNr = NCFolders.Nr ", dbmsSpecific);
        }

        public abstract System.String S_FindJobMaster();

        protected String S_FindJobMaster_Query(String dbmsSpecific)
        {
            return String.Format(
@"SELECT Id, Name, {0}, ToolListReport FROM JobMaster", dbmsSpecific);
        }

        public System.String S_DataPaths(Int32 WorkstationId)
        {
            // Top-level paths get position Pos*100, and children get parent Pos*100 plus their own
            // Pos, so parent 3 (300) is followed by its child 2 (302). This ordering holds only
            // while child Pos stays below 100. Children of the 'Local' path appear only for the
            // given workstation.
            return string.Format(
@"SELECT Nr, DPName, IsDataPath, DisplayName, DataPath, DataPath AS OrgPath FROM ( SELECT Nr, Pos * 100 AS DPPos,  DPName, IsDataPath, DisplayName, DataPath FROM DataPaths WHERE UpNr IS NULL UNION SELECT SubDP.Nr AS Nr, UpDP.Pos * 100 + SubDP.Pos AS DPPos, SubDP.DPName, SubDP.IsDataPath, SubDP.DisplayName, SubDP.DataPath FROM DataPaths AS SubDP INNER JOIN DataPaths AS UpDP ON SubDP.UpNr = UpDP.Nr WHERE UpDp.DPName <> 'Local' OR SubDP.WorkstationId = {0} ) AS DPSubQuery ORDER BY DPPos ", WorkstationId);
        }

        public abstract System.String S_ExpertSelectForm();

        protected String S_ExpertSelection_Query(String dbmsSpecific)
        {
            // The dialect text is the complete WHERE condition on Owner.
            return String.Format(@"SELECT * FROM Owner WHERE {0} ORDER BY Owner.Nr", dbmsSpecific);
        }
        
        public abstract System.String S_OldWTID(System.String OldPTS);

        protected String S_OldWTID_Query(String dbmsSpecific)
        {
            // Deletes WTDIDList rows whose PTS is below the dialect's rendering of the old
            // timestamp.
            return string.Format(@"DELETE FROM WTDIDList WHERE PTS < {0};", dbmsSpecific);
        }

    }
}
