/*
 * Copies catalog tables from the source provider WTDPCat into the SQL Server destination WTDP, one
 * table at a time and in a fixed order, while driving primary and secondary progress indicators.
 * ImportTables picks for each table the field lists, an owner filter and two MatchDataRows
 * predicates that decide whether a source row updates or inserts. ImportTable then reads the
 * source in primary-key chunks and loads the destination rows in the same key range. It merges
 * them through an UpdateDataTableProc, either the generic merge-join or the recursive group-tree
 * walker, and writes the result back through a DataAdapter that retries after repairing early
 * dates. Merge results are packed as inserted count in the high 32 bits plus updated count, and
 * the group walker shares the availableUpperPositions queue across its recursion.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using Datos.WTNT.Util;
using WTApp = Datos.WTNT.Util.WTApplication;

namespace Datos.ZendaVia
{
    /// <summary>
    /// Imports data from another catalog data source (i.e. shared catalog) to MS SQL sever.
    /// </summary>
    public class CatalogMSSQLTarget : Catalog
    {
        #region Members
        private static readonly Logger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Backing field for WTDP, the destination that rows are written to; WTDPCat is the source
        /// that is only read.
        /// </summary>
        private WTDataProvider _WTDP;
        /// <summary>
        /// Free top-level group positions, refilled at the start of each UpdateGroupsTable call and
        /// consumed by InsertGroupLevel as top-level groups get a new Pos.
        /// </summary>
        private Queue<int> availableUpperPositions;
        protected override WTDataProvider WTDP { get { return _WTDP; } set { _WTDP = value; } }
        #endregion

        #region Constructor
        /// <summary>
        /// The destination provider is assigned before Initialize runs, so it is already set during
        /// initialization.
        /// </summary>
        public CatalogMSSQLTarget(WTDataProvider wtdp = null, IProgressIndicator progressIndicator = null, IProgressIndicator progressIndicatorSecondary = null, int _selectedOwnerNr = 0, bool batchMode = false)
        {
            WTDP = wtdp;
            Initialize(progressIndicator, progressIndicatorSecondary, _selectedOwnerNr, batchMode);
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Import all tables required for operating LANRINOR within output catalog source.
        /// </summary>
        /// <param name="tbls">List of table names to import.</param>
        protected internal override void ImportTables(List<string> tbls)
        {
            WTDebug.StartWatch(GetType());

            Cursor.Current = Cursors.WaitCursor;
            progressPrimary.Show();

            // tbls.Length + UserInfo transfer (Init)  + Transfer finish (last step)
            progressPrimary.Init(tbls.Count + 2);
            // The primary bar gets one step per slot performed below, starting with this
            // initialization step.
            progressPrimary.SetText(WTL.GetMsgSafe(420, "Initialization"));
            progressPrimary.PerformStep();
            WTDebug.MarkLap();
            log.Debug("=================== Starting import");
            try
            {
                if (tbls.Contains("Owner"))
                {
                    // isNewer is assigned only when Owner is imported; the MatchCodes predicate
                    // reads it, so without Owner in the list it keeps its earlier value.
                    isNewer = IsCatNewer(WTDPCat,WTDP);
                    progressPrimary.SetText(string.Format(WTL.GetMsgSafe(421, "Importing {0}"), WTL.GetMsgSafe(424, "Owner")));
                    // Only the owner row whose Nr equals the selected owner is updated; a source
                    // row whose key does not match the destination row at the merge cursor is
                    // inserted.
                    ImportTable("Owner", CatalogProperties.Owner_UpdateFields, CatalogProperties.Owner_InsertFields, tobeUpdated: MatchPrimaryKeyAndSelectedNrOnly, tobeInserted: NotMatchPrimaryKey, primaryKeyName: "Nr");
                    log.Debug("=================== Owners imported for {0}ms", WTDebug.MarkLap());
                }
                progressPrimary.PerformStep();
                if (tbls.Contains("MatchCodes"))
                {
                    progressPrimary.SetText(string.Format(WTL.GetMsgSafe(421, "Importing {0}"), WTL.GetMsgSafe(425, "MatchCodes")));
                    // The where clause loads rows of the selected owner and of owner 1 on both
                    // sides; the predicate then decides which of the matched rows may overwrite.
                    ImportTable("MatchCodes", CatalogProperties.MatchCodes_UpdateFields, CatalogProperties.MatchCodes_InsertFields, tobeUpdated: MatchPrimaryKeyAnd_SelectedOwnerOrNewerDatos, tobeInserted: NotMatchPrimaryKey, primaryKeyName: groups_keyFieldName, where: string.Format("(OwnerNr={0} OR OwnerNr=1)", selectedOwnerNr));
                    log.Debug("=================== MatchCodes imported for {0}ms", WTDebug.MarkLap());

                }
                progressPrimary.PerformStep();
                if (tbls.Contains(groups_tblName))
                {
                    progressPrimary.SetText(string.Format(WTL.GetMsgSafe(421, "Importing {0}"), WTL.GetMsgSafe(426, groups_tblName)));
                    var relevantWhereClause = string.Format("(OwnerNr={0})", selectedOwnerNr);
                    UpdateDataTableProc relevantUpdateTableProc = UpdateGroupsTable;
                    // UpdateGroupsTable replaces the generic merge here, and it walks the tree
                    // without consulting the NoCheck predicates passed along.
                    ImportTable(groups_tblName, CatalogProperties.Groups_UpdateFields_MSSQL, CatalogProperties.Groups_InsertFields_MSSQL, "", "",
                        tobeUpdated: NoCheck, tobeInserted: NoCheck, primaryKeyName: groups_keyFieldName, where: relevantWhereClause, UpdateDataTable: relevantUpdateTableProc);
                    log.Debug("=================== Groups imported for {0}ms, finishing", WTDebug.MarkLap());
                }
                progressPrimary.PerformStep();
                if (tbls.Contains("PartPics"))
                {
                    ulong safetyOffset=700;
                    // The chunk size is half of available memory divided by the largest per-record
                    // BLOB total plus 700, e.g. 1,000,000,000 / (99,300 + 700) = 10,000, shifted
                    // right once to 5,000.
                    ulong maxSumBLOBSizePerRecord = WTDP.GetMaxSumBLOBSizePerRecord("PartPics") + safetyOffset;
                    var availableMemory = WTSystem.GetAvailableMemory();
                    // calculate roughly maximal chunk size based on memory usage per record and half the available memory:
                    int calculatedMaxChunkSize = (int) (availableMemory / maxSumBLOBSizePerRecord) >> 1;
                    progressPrimary.SetText(string.Format(WTL.GetMsgSafe(421, "Importing {0}"), WTL.GetMsgSafe(428, "Pictures")));
                    var relevantWhereClause = string.Format("(OwnerNr={0})", selectedOwnerNr);
                    // First pass: updates existing pictures of the selected owner; the insert
                    // field list is empty, so the fields come from the columns both databases
                    // share.
                    ImportTable("PartPics", CatalogProperties.PartPics_UpdateFields, "",
                                            tobeUpdated: MatchPrimaryKeyAndSelectedOwnerOnly, tobeInserted: NotMatchPrimaryKey,
                                            primaryKeyName: groups_keyFieldName, where: relevantWhereClause, chunk_size: calculatedMaxChunkSize);
                    
                    progressPrimary.PerformStep();

                    progressPrimary.SetText(string.Format(WTL.GetMsgSafe(421, "Importing {0}"), WTL.GetMsgSafe(429, "New Datos Pictures")));
                    // The literal "{0}" is kept as a placeholder so ImportTable can later put the
                    // prefixed field list there, while the owner number fills the query's {1}.
                    var  relevantSrcQuery = string.Format(CatalogProperties.PartPics_DatosPartPics_InsertQuery_MSSQL, "{0}", selectedOwnerNr);
                    // Second pass is insert-only: DisableOperation blocks every update, so only
                    // source rows whose key does not match the destination row at the cursor are
                    // added.
                    ImportTable("PartPics", "", "",
                                            tobeUpdated: DisableOperation, tobeInserted: NotMatchPrimaryKey,
                                            primaryKeyName: groups_keyFieldName, srcQuery: relevantSrcQuery, chunk_size: calculatedMaxChunkSize);

                    log.Debug("=================== PartPics imported for {0}ms", WTDebug.MarkLap());
                 }
                progressPrimary.PerformStep();
                if (tbls.Contains("Masks"))
                {
                    progressPrimary.SetText(string.Format(WTL.GetMsgSafe(421, "Importing {0}"), WTL.GetMsgSafe(435, "Masks")));
                    // Masks and MasksSub are written only when the selected owner is the Datos
                    // owner; for any other owner this block only logs.
                    if (selectedOwnerNr == WTEntities.Owner.DATOS_OWNERNR)
                    {
                        InsertMasks(tbls.Contains("MasksSub"));
                    }
                    log.Debug("=================== Masks/MasksSub imported for {0}ms", WTDebug.MarkLap());
                }
                progressPrimary.PerformStep();
                if (tbls.Contains("Parts"))
                {
                    progressPrimary.SetText(string.Format(WTL.GetMsgSafe(421, "Importing {0}"), WTL.GetMsgSafe(427, "Components")));

                    // UID values are carried over only when the ini key TransferUID is "1"
                    // (default "0") and the catalog's parts actually hold UID data.
                    if (WTApp.IniFile.ReadValue("TransferUID", "0").Equals("1") && CatPartsHasUIDData())
                    {
                        InsertParts(true);
                    }
                    else
                    {
                        InsertParts(false);
                    }
                    log.Debug("=================== Parts imported for {0}ms", WTDebug.MarkLap());
                }
                progressPrimary.PerformStep();

            }
            catch (Exception e)
            {
                WTDebug.Exception2Console(e);
                // The exception is written to the console and rethrown to the caller; the finally
                // block still logs the total elapsed time.
                throw e;
            }
            finally
            {
                log.Debug("=================== Catalog import finished for {0}ms", WTDebug.StopWatch());
            }
        }
        #endregion

        #region helper functions
        /// <summary>
        /// Imports Masks and, on request, MasksSub, returning the sum of their packed
        /// inserted/updated counts.
        /// </summary>
        private ulong InsertMasks(bool importMasksSub)
        {
            ulong affectedRecords = 0;
            var primaryKeyName = "Nr";
            // The user-dependent field set is passed as update exclusions; with no tobeInserted,
            // any mask whose key does not match is inserted.
            affectedRecords = ImportTable("Masks", "", "",
                                                  MaskUserFields(RequestUserIfAddAndReplaceMasks()), 
                                                  tobeUpdated: MatchPrimaryKey, primaryKeyName: primaryKeyName);
            if (importMasksSub)
            {
                // MasksSub uses fixed update exclusions and inserts only rows whose key does not
                // match the row at the merge cursor.
                affectedRecords += ImportTable("MasksSub", "", "",
                                                           CatalogProperties.MasksSub_Update_ExcludeFields, "", 
                                                           tobeUpdated: MatchPrimaryKey, tobeInserted: NotMatchPrimaryKey, primaryKeyName: primaryKeyName);
            }
            return affectedRecords;
        }


        /// <summary>
        /// Imports the selected owner's parts, keeping or excluding the UID column in both the
        /// update and the insert lists depending on the flag.
        /// </summary>
        private void InsertParts(bool dontExcludeUIDField)
        {
            // RemoveFieldExclusion drops UID from the exclusion list so UID becomes part of the
            // copied fields.
            string updateExcludedFields = dontExcludeUIDField ? RemoveFieldExclusion(CatalogProperties.Parts_Update_ExcludeFields, "UID") : CatalogProperties.Parts_Update_ExcludeFields;
            string insertExcludedFields = dontExcludeUIDField ? RemoveFieldExclusion(CatalogProperties.Parts_Insert_ExcludeFields, "UID") : CatalogProperties.Parts_Insert_ExcludeFields;
            var relevantWhereClause = string.Format("(OwnerNr={0})", selectedOwnerNr);
            // Update query differs from Insert query
            ImportTable("Parts", "", "",
                                 updateExcludedFields, insertExcludedFields,
                                 tobeUpdated: MatchPrimaryKeyAndSelectedOwnerOnly, primaryKeyName: groups_keyFieldName, where: relevantWhereClause);
        }

        #region updateDataTable methods
        /// <summary>
        /// Update the destination DataTable using source data, starting with the upper level groups.
        /// </summary>
        private ulong UpdateGroupsTable(DbDataAdapter da, DataTable src, DataTable dst, List<String> uFields, List<String> iFields, MatchDataRows tobeUpdated, MatchDataRows tobeInserted = null)
        {
            // Starts from the free top-level positions; the finally block below resets the
            // helper's stored position list so the next call starts fresh.
            availableUpperPositions = new Queue<int>(WTEntities.Group.GetAllAvailablePositions(null, false, null).Select(intw => intw.Value));
            ulong acctualyChanged = 0;
            try
            {
                //Group with GroupID==NULL is the upper level group - insert these records first coz of referential integrity constraint
                var dvsrc = src.AsDataView();
                // Only root groups start the walk; InsertGroupLevel descends into their children
                // itself, so each parent is handled before its children.
                dvsrc.RowFilter = "GroupID IS NULL";
                foreach (DataRowView gr in dvsrc)
                {
                    acctualyChanged += InsertGroupLevel(da, gr.Row, src, dst, uFields, iFields, tobeUpdated, tobeInserted);
                }
            }
            finally
            {//clean up the static collection of availablePositions InsertGroupLevel function
                WTEntities.Group.GetAllAvailablePositions(null, true, null);
            }
            // Unlike the generic merge, this returns a plain count of changed rows, not a packed
            // inserted/updated value.
            return acctualyChanged;
        }

        /// <summary>
        /// A group is top-level when its GroupID column holds DBNull.
        /// </summary>
        private bool IsUpperGroup(DataRow dr)
        {
            return dr["GroupID"] == DBNull.Value;
        }
        /// <summary>
        /// Handles one group and then recurses into its children depth-first, so a parent row
        /// exists in the database before any child refers to it. The destination lookup by key
        /// needs the primary key set on dst by ImportTable.
        /// </summary>
        private ulong InsertGroupLevel(DbDataAdapter da, DataRow srcDr, DataTable src, DataTable dst, List<string> uFields, List<string> iFields, MatchDataRows tobeUpdated, MatchDataRows tobeInserted = null)
        {
            ulong acctualyUpdatedOrInserted = 0;
            progressSecondary.PerformStep();
            //Table works half local half remotelly - to avoid checking if datarow exists in remote table we do it locally 
            DataRow dstDr = dst.Rows.Find(srcDr[0]);
            //Have to get this get before any update, coz after update any new inserted records have their GroupID fields set to correct value
            //and records would disappear from view!
            var dvsrc = src.AsDataView();
            // The filter embeds the key value as it is, so the key must format as a plain number;
            // the view is built before the update below so the child set stays fixed.
            dvsrc.RowFilter = string.Format("GroupID={0}", srcDr[0]);
            if (dstDr != null)
            {//record already exists in target db
                // An existing top-level group keeps its destination Pos; a group that becomes
                // top-level only now takes the next free position.
                if (IsUpperGroup(srcDr))
                {
                    if (IsUpperGroup(dstDr))
                    {
                        srcDr["Pos"] = dstDr["Pos"];
                    }
                    else
                    {
                        srcDr["Pos"] = availableUpperPositions.Dequeue();
                    }
                }
                // Changed fields are only marked in dst here; they reach the database when
                // ImportTable calls UpdateDataSource for the chunk.
                if (UpdateRow(srcDr, dstDr, uFields))
                {
                    acctualyUpdatedOrInserted++;
                }
            }
            else
            {//record doesn't exists in target db
                if (IsUpperGroup(srcDr))
                {
                    // Dequeue throws InvalidOperationException when no free position is left.
                    srcDr["Pos"] = availableUpperPositions.Dequeue();
                }
                InsertRow(srcDr, iFields, dst);
                acctualyUpdatedOrInserted++;
                // A new group is saved at once, before its children, so that the children's
                // GroupID references point to an existing row. The local copy of a saved row is
                // then removed so it is not sent again later; a row that failed stays pending.
                var newGroupRow = dst.Rows[dst.Rows.Count - 1];
                // InsertRow appends to dst, so the last row is the one just added and is sent to
                // the database on its own.
                da.Update(new DataRow[] { newGroupRow });
                if (!newGroupRow.HasErrors)
                    dst.Rows.RemoveAt(dst.Rows.Count - 1);
            }
            // Children are processed with the same arguments, so the whole subtree is done before
            // the next root group.
            foreach (DataRowView gr in dvsrc)
            {
                acctualyUpdatedOrInserted += InsertGroupLevel(da, gr.Row, src, dst, uFields, iFields, tobeUpdated, tobeInserted);
            }
            return acctualyUpdatedOrInserted;
        }

        /// <summary>
        /// Accepts any pair of rows.
        /// </summary>
        private bool NoCheck(DataRow srcDataRow, DataRow dstDataRow)
        {
            return true;
        }
        /// <summary>
        /// Rejects every pair, which turns the related operation off.
        /// </summary>
        private bool DisableOperation(DataRow srcDataRow, DataRow dstDataRow)
        {
            return false;
        }
        private bool EnableForAll(DataRow srcDataRow, DataRow dstDataRow)
        {
            return true;
        }
        /// <summary>
        /// Compares column 0, the primary key, by value; ImportTable sets column 0 as the key on
        /// both tables.
        /// </summary>
        private bool MatchPrimaryKey(DataRow srcDataRow, DataRow dstDataRow)
        {
            return srcDataRow[0].Equals(dstDataRow[0]);
        }
        private bool NotMatchPrimaryKey(DataRow srcDataRow, DataRow dstDataRow)
        {
            return !MatchPrimaryKey(srcDataRow, dstDataRow);
        }
        /// <summary>
        /// Uses a non-short-circuit &amp;, so OwnerNr is converted even when the keys differ;
        /// OwnerNr must convert to an integer.
        /// </summary>
        private bool MatchPrimaryKeyAndSelectedOwnerOnly(DataRow srcDataRow, DataRow dstDataRow)
        {
            return (MatchPrimaryKey(srcDataRow, dstDataRow) & Convert.ToInt32(srcDataRow["OwnerNr"]).Equals(selectedOwnerNr));
        }

        /// <summary>
        /// isNewer comes from ImportTables, where it is set only while the Owner table is imported.
        /// </summary>
        private bool MatchPrimaryKeyAnd_SelectedOwnerOrNewerDatos(DataRow srcDataRow, DataRow dstDataRow)
        {
            // Updates a match code when its key matches and it either belongs to the selected
            // owner, or belongs to owner 1 and the catalog is newer. The parentheses around the
            // && part give exactly this grouping.
            return (MatchPrimaryKey(srcDataRow, dstDataRow) & (Convert.ToInt32(srcDataRow["OwnerNr"]).Equals(selectedOwnerNr) | (isNewer && Convert.ToInt32(srcDataRow["OwnerNr"]).Equals(1)) ));
        }
        /// <summary>
        /// For the Owner table the row's own Nr is the owner number, so only the selected owner's
        /// record can be updated.
        /// </summary>
        private bool MatchPrimaryKeyAndSelectedNrOnly(DataRow srcDataRow, DataRow dstDataRow)
        {
            return (MatchPrimaryKey(srcDataRow, dstDataRow) & Convert.ToInt32(srcDataRow["Nr"]).Equals(selectedOwnerNr));
        }
        /// <summary>
        /// Catalog table import method to DBMS - adapted to make update operation faster
        /// by using ChunkCommandBuilder subclass.
        /// This method will recalculate optimal chunk size related to the table size to be able to import 
        /// huge catalogs (but still to few records to overcome the default limit of the 2100 sql command parameter limit)
        /// </summary>
        private ulong ImportTable(string tableName, string uFields, string iFields, string uExcludedFields = "",
                                  string iExcludedFields = "",
                                  MatchDataRows tobeUpdated = null, MatchDataRows tobeInserted = null, string primaryKeyName = "ID", string where = "",
                                  string srcQuery = "", UpdateDataTableProc UpdateDataTable = null, int chunk_size = 50000)
        {
            // Without a custom procedure the key-ordered merge of UpdateDataTableGeneric is used.
            if (UpdateDataTable == null)
                UpdateDataTable = UpdateDataTableGeneric;
            ulong acctualyUpdatedOrInserted = 0;
            // Fields present in both databases, filtered by the given includes and excludes; this
            // joined list drives the update command.
            var  updateFields = ListAsString(GetActualQueryFields(WTDP, WTDPCat, tableName, StringAsList(uFields), StringAsList(uExcludedFields), primaryKeyName));
            // variable WTDP is always available to all overriden functions - so no operation should use another (global)WTDP object but WTDP
            var insertFieldsList = GetActualQueryFields(WTDP, WTDPCat, tableName, StringAsList(iFields), StringAsList(iExcludedFields), primaryKeyName);
            var insertFields = ListAsString(insertFieldsList);
            // overriden GetChunkCommand in ChunkCommandBuilder overrides GetSelectCommand!<-this is a problem which is taken out via CatalogDbCommandBuilder.GetSelectCommand
            var maxChunkCommandBuilder = new WTCatalogChunksDbCommandBuilder(WTDPCat, tableName, insertFields, primaryKeyName: primaryKeyName) ;
            var insertCommandBuilder = new WTCatalogDbCommandBuilder(WTDP, tableName, insertFields, primaryKeyName: primaryKeyName);
            var insertCommand = insertCommandBuilder.GetInsertCommand();
            log.Debug("Set insert command to '{0}'", insertCommand.CommandText);
            // The builder's field list is switched to the update fields only while the UPDATE
            // command is built, then restored to the insert fields, which the per-chunk
            // destination SELECT is built with later.
            insertCommandBuilder.CsvFieldNames = updateFields;
            var updateCommand = insertCommandBuilder.GetUpdateCommand();
            log.Debug("Set update command to '{0}'", updateCommand.CommandText);
            insertCommandBuilder.CsvFieldNames = insertFields;

            // chunk_size is capped to the record count, so with 0 records it becomes 0 and the
            // loop below does not run.
            var allRecordsCountInCatalog = WTDPCat.GetAllRecordsCount(tableName, primaryKeyName);
            if (allRecordsCountInCatalog < chunk_size)
                chunk_size = allRecordsCountInCatalog;
            var startingRecord = 0;
            ulong importedUpdated = 0;
            log.Info("Starting data transfer for {0} using {1} records' chunk from {2} counted", tableName, chunk_size, allRecordsCountInCatalog);
            // Scale is three units per record plus one; the first step moves half a record count,
            // later steps come from row callbacks and merge steps.
            progressSecondary.Init(allRecordsCountInCatalog * 3 + 1);
            progressSecondary.Step = allRecordsCountInCatalog/2;
            progressSecondary.PerformStep();

            // One destination connection serves every chunk's SELECT, INSERT and UPDATE and is
            // released in the finally block.
            var dbConn = WTDP.GetConnection(true);
            try
            {
                // With 120,000 records and chunk_size 50,000 the offsets are 0, 50,000 and
                // 100,000, reading 50,000, 50,000 and 20,000 rows.
                while (startingRecord < allRecordsCountInCatalog)
                {
                    // A custom srcQuery receives the table-prefixed field list in its {0};
                    // otherwise the next page of the source is read by offset.
                    using (var srcDS = srcQuery.Length > 0 ? 
                                       ((WTDataProvider)WTDPCat).OpenDataset(string.Format(srcQuery, ListAsString(StringExtensions.PrefixNames(tableName + ".", insertFieldsList.ToArray())))) :
                                       WTDPCat.OpenDataset(maxChunkCommandBuilder.GetSelectCommand(where,chunk_size: Math.Min(chunk_size, allRecordsCountInCatalog - startingRecord), offset: startingRecord)))
                    {

                        var firstRecordIdInSrc = 0;
                        var lastRecordIdInSrc = 0;
                        String setFirstAndLastRecordCriteria = "0=1";
                        // The first and last keys give the range of this chunk, which assumes the
                        // source rows come ordered by ascending key.
                        var schema1 = srcDS.DefaultTable.Rows.Count; 
                        if (schema1>0) {
                            firstRecordIdInSrc = srcDS.GetFieldValueAsInt(primaryKeyName);
                            lastRecordIdInSrc = WTDataProvider.GetFieldValueAsInt(srcDS.GetRows()[schema1 - 1], primaryKeyName);//Datarow.IndexOf not implemented - getting last record id now
                            // For keys 101 to 150 the range reads (Nr>100 AND Nr<151), which
                            // includes both ends.
                            setFirstAndLastRecordCriteria = string.Format("({0}>{1} AND {0}<{2})", primaryKeyName, firstRecordIdInSrc -1 , lastRecordIdInSrc +1);
                        }
                        else {
                            // An empty chunk ends the whole transfer of this table, not only this
                            // iteration.
                            log.Info("No records loaded from catalog for {0}, skipping", tableName);
                            break;
                        }
                        // Loads only destination rows in the same key range, plus the caller's
                        // filter, so the merge sees just the rows this chunk can touch.
                        var selectCommand = insertCommandBuilder.GetSelectCommand(where + (where.Length>0?" AND ":"") + setFirstAndLastRecordCriteria);
                        using (var dstDS = WTDP.OpenDataset(selectCommand, dbConn)) {
                            progressSecondary.PerformStep();
                            progressSecondary.Step = 1;
                            // Failing rows are marked with errors instead of stopping Update,
                            // which lets UpdateDataSource count, repair and retry them.
                            dstDS.DataAdapter.ContinueUpdateOnError = true;
                            dstDS.DataAdapter.InsertCommand = insertCommand;//inserCommand get it's dbConn from insertCommandBuilder
                            dstDS.DataAdapter.InsertCommand.Connection = dbConn;//use dbConn for DataAdapter update 
                            dstDS.DataAdapter.UpdateCommand = updateCommand;
                            dstDS.DataAdapter.UpdateCommand.Connection = dbConn;//use dbConn for DataAdapter update 

                            // Column 0 is the primary key on both sides; Rows.Find and the merge
                            // predicates rely on it.
                            dstDS.DefaultTable.PrimaryKey = new[] {dstDS.DefaultTable.Columns[0]};
                            srcDS.DefaultTable.PrimaryKey = new[] { srcDS.DefaultTable.Columns[0] };

                            // Brackets are stripped so the names match the DataTable column names
                            // used for copying.
                            importedUpdated = UpdateDataTable(dstDS.DataAdapter, srcDS.DefaultTable, dstDS.DefaultTable, StringAsList(updateFields.Replace("[", "").Replace("]", "")), StringAsList(insertFields.Replace("[", "").Replace("]", "")), tobeUpdated, tobeInserted);
                            // The inserted count sits in the high 32 bits of the packed result and
                            // the updated count in the low part.
                            log.Info("DataTable's chunk ({2} records starting from {3} of {4}) processed: {0} inserted / {1} updated datarows", importedUpdated >> 32, importedUpdated & 0x0000FFFF, srcDS.DefaultTable.Rows.Count, startingRecord, allRecordsCountInCatalog);
                            acctualyUpdatedOrInserted += importedUpdated;
                            var recordsToBeUpdated = 0;
                            foreach (DataRow dr in dstDS.DefaultTable.Rows)
                                if (dr.RowState == DataRowState.Modified || dr.RowState == DataRowState.Added)
                                    recordsToBeUpdated++;
                            // The +1 keeps the divisor above zero: 1,000 source rows with 99
                            // pending changes gives a step of 10.
                            progressSecondary.Step = (srcDS.DefaultTable.Rows.Count / (recordsToBeUpdated+1)); //at least 1
                            var errorRows = 0;
                            // Any row still failing after the retries aborts the import with a
                            // WTCatalogException; with exactly one, the message also names the
                            // table, key column and the key value in row 0 of the destination
                            // table.
                            if ((errorRows=UpdateDataSource(dstDS, recordsToBeUpdated)) > 0)
                            {
                                var errorText = string.Format(WTL.GetMsgSafe(47, "Unrecoverable catalog data error.\n{0} row(s) in table '{1}' still contain corrupted data after recovering{2}. Aborting import."), errorRows,tableName, errorRows==1 ? string.Format(" ({2}.{0}={1})", primaryKeyName, dstDS.DefaultTable.Rows[0][primaryKeyName], tableName) : "");
                                log.Warn("Attention!!! "+errorText);
                                throw new WTCatalogException(errorText);
                            }
                        }
                    }
                    // Advances by the full chunk size; the last chunk was already shortened by the
                    // Math.Min above.
                    startingRecord += chunk_size;
                 }
            }
            finally
            {
                WTDP.ReleaseConnection(dbConn, null);
            }
            progressSecondary.Hide();
            // Lets the UI process pending messages once the table is done.
            Application.DoEvents();
            return acctualyUpdatedOrInserted;
        }

        /// <summary>
        /// Writes the pending rows and returns how many still fail; the adapter must be a
        /// SqlDataAdapter for the RowUpdated hook.
        /// </summary>
        private int UpdateDataSource(WTDataSet dstDS, int changed)
        {
            int updated = 0; //count how many records were updated/inserted and output via log
            var changesToCommit = changed;
            var retryCount = 0;
            // At most two write attempts, and none when nothing is pending.
            while (retryCount++ < 2 && changesToCommit > 0 )
            {
                try
                {
                    (dstDS.DataAdapter as SqlDataAdapter).RowUpdated += DataAdapter_RowUpdated;
                    // The handler is attached only for this call and removed in the finally block,
                    // so repeated attempts do not stack handlers.
                    updated += dstDS.DataAdapter.Update(dstDS.DefaultTable);
                }
                catch (Exception e)
                {
                    throw new WTCatalogException(String.Format(WTL.GetMsgSafe(46, "An error occured while updating table '{0}'"), dstDS.DefaultTable.TableName), e);
                }
                finally
                {
                    (dstDS.DataAdapter as SqlDataAdapter).RowUpdated -= DataAdapter_RowUpdated;
                }
                // Rows still holding changes after Update are the failed ones, because rows
                // written without error no longer count as changed.
                DataTable dtErrors = dstDS.DefaultTable.GetChanges() ;
                changesToCommit = dtErrors == null ? 0 : dtErrors.Rows.Count;
                if (changesToCommit > 0)
                {
                    // Early dates are repaired before the next attempt; after the second attempt
                    // the repair still runs but no further write follows.
                    FixCorruptedRowData(dstDS);
                }
            }
            log.Info("Actually updated {0} records on DataSource ", updated);

            // Zero means every pending row reached the database.
            return changesToCommit;
        }
        /// <summary>
        /// Replaces any non-null DateTime value before year 1900 with WTConst.DATETIME_MIN_VALUE,
        /// in every row and not only in the failed ones.
        /// </summary>
        private void FixCorruptedRowData(WTDataSet dstDS)
        {
            foreach (DataRow dr in dstDS.DefaultTable.Rows)
            {
                for (int colNr = 0; colNr < dstDS.DefaultTable.Columns.Count; colNr++)
                {//allways fix DateTime value but only Min_Value.!!
                    if (dstDS.DefaultTable.Columns[colNr].DataType == typeof(DateTime) && dr[colNr] != DBNull.Value)
                    {
                        if (((DateTime)dr[colNr]).Year < 1900) //DateTime is not MySQl or MSSQl supported value - replace it with the minimal value
                        {
                            dr[colNr] = WTConst.DATETIME_MIN_VALUE;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// On error/or warning just to output what is happening - cancelling update is done via UpdateDataSource
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataAdapter_RowUpdated(object sender, RowUpdatedEventArgs e)
        {
            // Moves the secondary bar once per row the adapter processes; the details are written
            // only for rows with errors.
            progressSecondary.PerformStep();
            if (e.Errors != null)
            {
                // Reads the Nr column, so the destination table needs a column of that name.
                Console.WriteLine("{0}: '{1}'", e.Row["Nr"], e.Command.CommandText);
                var paramsText = "";
                foreach (DbParameter param in e.Command.Parameters) {
                    // Commands whose text starts with "U" (UPDATE) list column=value pairs, others
                    // only values; string and date values are quoted.
                    if (e.Command.CommandText.StartsWith("U")) {
                        paramsText += string.Format(", {0}={1}, ", param.SourceColumn, param.DbType == DbType.String || param.DbType == DbType.Date || param.DbType == DbType.DateTime ? "'" + param.Value + "'" : param.Value);
                    } else {
                        paramsText += string.Format(", {1}", param.SourceColumn, param.DbType == DbType.String || param.DbType == DbType.AnsiString || param.DbType == DbType.Date || param.DbType == DbType.DateTime ? "'" + param.Value + "'" : param.Value);
                    }
                }
                // Substring(2) drops the leading ", " of the first entry.
                Console.WriteLine("{0}", paramsText.Substring(2));
                Console.WriteLine("Exception: '{0}'", e.Errors.Message);
            }
        }
        #endregion


        #region UpdateDataTable support functions

        /// <summary>
        /// Shape shared by UpdateDataTableGeneric and UpdateGroupsTable, letting ImportTable swap
        /// the merge strategy per table.
        /// </summary>
        internal delegate ulong UpdateDataTableProc(DbDataAdapter da, DataTable src, DataTable dst, List<String> uFields,
    List<String> iFields, MatchDataRows tobeUpdated, MatchDataRows tobeInserted);
        /// <param name="tobeInserted">If update is done for all records then this one could be ignored. By all records it is meant: updated and inserted
        /// </param>
        public ulong UpdateDataTableGeneric(DbDataAdapter da, DataTable src, DataTable dst, List<String> uFields, List<String> iFields, MatchDataRows tobeUpdated, MatchDataRows tobeInserted = null)
        {
            // Merge-join of two tables sorted ascending by an integer key in column 0. E.g. src
            // 1,2,4 against dst 2,3 with MatchPrimaryKey/NotMatchPrimaryKey: 1 meets dst 2 and is
            // inserted, 2 updates dst 2, and 4 passes 2 and 3 to the end and is inserted.
            ulong inserted = 0;
            ulong updated = 0;
            int dstRowCursorPos = 0;
            // The count is taken before the loop, so rows appended by InsertRow are not visited by
            // the cursor.
            int dstRowCount = dst.Rows.Count;

            try
            {
                foreach (DataRow srcDataRow in src.Rows)
                {
                    progressSecondary.PerformStep();
                    // src - could have some records missing from 
                    // dest - assuming src and dst have constraints based on Primary Key set
                    // so we can never go back to up write in dst after we have written in src 
                    while (dstRowCursorPos < dstRowCount && Convert.ToInt32(srcDataRow[0]) > Convert.ToInt32(dst.Rows[dstRowCursorPos][0])) dstRowCursorPos++;
                    // Update when the predicate accepts the row at the cursor; otherwise insert
                    // when there is no insert predicate, the cursor is past the end, or the insert
                    // predicate accepts.
                    if (dstRowCursorPos < dstRowCount && tobeUpdated(srcDataRow, dst.Rows[dstRowCursorPos]))
                    {
                        {
                            if (UpdateRow(srcDataRow, dst.Rows[dstRowCursorPos], uFields))
                            {
                                updated++;
                            }
                        }
                    }
                    else if (tobeInserted == null || (dstRowCursorPos == dstRowCount || tobeInserted(srcDataRow, dst.Rows[dstRowCursorPos])))
                    {
                        InsertRow(srcDataRow, iFields, dst);
                        inserted++;
                    }
                }
            }
            catch (IndexOutOfRangeException) { }
            
            // Packs the counts: 3 inserted and 5 updated gives (3 << 32) + 5 = 12,884,901,893. An
            // IndexOutOfRangeException ends the loop early and returns the counts reached so far.
            return (inserted << 32) + updated;
        }
        /// <summary>
        /// Returns true whenever any column differs, even if the differing columns are not in
        /// uFields.
        /// </summary>
        private bool UpdateRow(DataRow srcDr, DataRow dstDr, List<String> uFields)
        {
            OnUpdatingRow(new DataRowCopyEventArgs(srcDr, dstDr));
            // The UpdatingRow handlers run before the comparison, so any change they make is
            // included in it.
            var actualyUpdated = !DataRowComparer.Default.Equals(srcDr, dstDr);
            if (actualyUpdated)
            {
                // Only the update fields are copied; the destination keeps its other columns.
                foreach (String field in uFields) dstDr[field] = srcDr[field];
            }
            return actualyUpdated;
        }
        /// <summary>
        /// Appends a new destination row filled with the source values of the insert fields, after
        /// raising InsertingRow.
        /// </summary>
        private void InsertRow(DataRow srcDr, List<string> iFields, DataTable dstTable)
        {
            OnInsertingRow(new DataRowChangeEventArgs(srcDr, DataRowAction.Add));
            var fieldsValues = new List<object>(iFields.Count);
            foreach (String field in iFields) fieldsValues.Add(srcDr[field]);
            WTDataProvider.AddRow(dstTable, iFields.ToArray(), fieldsValues.ToArray());

        }
        /// <summary>
        /// Event data carrying both rows of a copy; the base Row is the destination row with action
        /// Change.
        /// </summary>
        private class DataRowCopyEventArgs : DataRowChangeEventArgs {
            internal readonly DataRow SrcRow;
            public DataRowCopyEventArgs(DataRow src, DataRow dst) : base(dst, DataRowAction.Change){
                this.SrcRow = src;
            }
            internal DataRow DstRow { get { return base.Row; } }
        }
        /// <summary>
        /// Predicate deciding, for a source row and the destination row at the merge position,
        /// whether an operation applies.
        /// </summary>
        public delegate bool MatchDataRows(DataRow srcDataRow, DataRow dstDataRow);
        /// <summary>
        /// Raised by UpdateRow before comparing and copying, with access to the source and
        /// destination rows.
        /// </summary>
        private event EventHandler<DataRowCopyEventArgs> UpdatingRow;

        /// <summary>
        /// Raises UpdatingRow only when a handler is attached.
        /// </summary>
        private void OnUpdatingRow(DataRowCopyEventArgs e)
        {
            if (UpdatingRow != null)
            {
                UpdatingRow(this, e);
            }
        }

        /// <summary>
        /// Raised by InsertRow before a destination row is added.
        /// </summary>
        private event EventHandler<DataRowChangeEventArgs> InsertingRow;

        private void OnInsertingRow(DataRowChangeEventArgs e)
        {
            if (InsertingRow != null)
            {
                InsertingRow(this, e);
            }
        }
        #endregion

        #region tables field list support functions
        /// <summary>
        /// Joins the tokens with commas by default.
        /// </summary>
        private string ListAsString(IEnumerable<string> listOfTokens, string separator = ",")
        {
            return String.Join(separator, listOfTokens.ToArray());
        }
        /// <summary>
        /// Wraps every field name of the list in place and returns the same list.
        /// </summary>
        /// <param name="tokens"></param>
        /// <returns></returns>
        private static List<string> WrapAll(List<string> tokens)
        {
            // Changes the list passed in, so callers see the wrapped names in their own list.
            for (int i = 0; i < tokens.Count; i++)
            {
                tokens[i] = DBMetaConfigReader.WrapFName(tokens[i]);
            }
            return tokens;
        }
        
        /// <summary>
        /// return a list of fields (names) available in both tables
        /// </summary>
        /// <param name="wtdp1">Destination database - pool for data read/write operations</param>
        /// <param name="wtdp2">Source database - pool for data read operations</param>
        /// <param name="tableName"></param>
        /// <param name="includedFields">List of fields that should be processed within the operation</param>
        /// <param name="excludedFields">List of fields that should be excluded from operation</param>
        /// <param name="primaryKeyName">Name of the single field/column that should be always on th first place in the list (optional)</param>
        /// <returns>List of query ready fields</returns>
        private static List<string> GetActualQueryFields(WTDataProvider wtdp1, WTDataProvider wtdp2, string tableName, List<String> includedFields, List<String> excludedFields, string primaryKeyName = "")
        {
            // Column names of both databases are wrapped first so the intersection and the lookups
            // below compare wrapped names.
            List<string> sameColumns = WTDataProvider.GetSameColumns(WrapAll(wtdp1.GetColumns(tableName, null)), WrapAll(wtdp2.GetColumns(tableName, null)));
            List<string> newProcessedOrSortedFieldList;
            // With an include list, its order is kept and the names stay unwrapped; no key is
            // moved to the front here, so the caller's order must put the key first.
            if (includedFields.Count > 0)//process included fields
            {
                newProcessedOrSortedFieldList = new List<string>();
                foreach (String fn in includedFields)
                    if (sameColumns.Contains(DBMetaConfigReader.WrapFName(fn)) && !excludedFields.Contains(fn))
                        newProcessedOrSortedFieldList.Add(fn);
            }
            else //exclude/process now excludedFields 
            {
                newProcessedOrSortedFieldList = sameColumns;
                // Excluded names are removed, and the primary key, when present, is moved to index
                // 0 where the merge and the PrimaryKey setup expect it.
                foreach (var excludedFN in excludedFields) newProcessedOrSortedFieldList.Remove(DBMetaConfigReader.WrapFName(excludedFN));
                //Move/add given primary key token at the beginning
                if (primaryKeyName.Length > 0 && newProcessedOrSortedFieldList.Remove(DBMetaConfigReader.WrapFName(primaryKeyName))) newProcessedOrSortedFieldList.Insert(0, DBMetaConfigReader.WrapFName(primaryKeyName));
            }
            // The result holds only fields found in both databases.
            return newProcessedOrSortedFieldList;
        }
        #endregion
        #endregion
    }
}
