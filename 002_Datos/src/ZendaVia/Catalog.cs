/*
 * Copies catalog data between the main database and separate catalog (.CAT) and price (.PRI)
 * files, in both directions, and deletes an imported catalog from the main database. Import and
 * export share one path. First a provider is opened for the file and its tables are linked into
 * the main connection under cat_-prefixed names. Then ImportTableData fills a CatalogProperties
 * SQL template with the columns both tables share and runs its update and/or insert. The selected
 * owner number scopes most queries, and groups form a tree, so they are copied and deleted by
 * recursive walks from their root rows.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities;
using System.Data;
using System.Reflection;

namespace Datos.ZendaVia{
	/// <summary>
	/// Implements ICaller, which lets the owner-selection dialog and other callers hand back a
	/// chosen owner number through Update.
	/// </summary>
	[ComVisibleAttribute(false)]
	public class Catalog : ICaller {
        private static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Compared with the upper-cased extension of the export path chosen by the user.
        /// </summary>
        private const string DEF_FILE_EXT = ".CAT";
        private const string TEMPLATE_FILE = "Template.MDB";
        private const string PRICES_TEMPLATE_FILE = "PricesTemplate.MDB";
		private const string DEBUG_CAT_PATH = @"r:\WTUS\URMA-D.CAT";
		private const string DEBUG_GENCAT_PATH = @"r:\WTUS\GENERATED.CAT";
        private const string DEBUG_PRICES_PATH = @"r:\WTUS\DATOS.PRI";
        private const string DEBUG_GENPRICES_PATH = @"r:\WTUS\GENERATED.PRI";

        /// <summary>
        /// Cached group queries reused throughout InsertGroupLevel's recursion. They are static, so
        /// every Catalog instance shares them. InsertGroups resets them to null on each call
        /// because import and export swap the source and target tables.
        /// </summary>
        private static string InsertQ = null;
        private static string UpdateQ = null;

		private const string groups_tblName = "Groups";
		/// <summary>
		/// Key column for groups. It is also the default key field for every ImportTableData call
		/// made with nine arguments.
		/// </summary>
		private const string groups_keyFieldName = "ID";
		/// <summary>
		/// Prefix of the link names for file tables. During import the catalog's Parts is read as
		/// cat_Parts; during export the local Parts is written into cat_Parts.
		/// </summary>
		private const string link_prefix = "cat_";

		/// <summary>
		/// Global provider to remote database
		/// </summary>
		private WTADODataProvider WTDP;
		/// <summary>
		/// Dataprovider for the source catalog
		/// </summary>
		private WTADODataProvider WTDPCat;

		protected WTLanguage WTL;

		/// <summary>
		/// Receives Init, SetText and PerformStep calls; each operation calls Init with the number
		/// of steps it plans to report.
		/// </summary>
		private IProgressIndicator progress;

		#region Properties
		/// <summary>
		/// Filename
		/// </summary>
		public string FilePath{get;set;}

		/// <summary>
		/// Makes C# not implement certain calls to COM: PutRef, e.g.
		/// </summary>
		public object Parent{get;set;}
        #endregion

		#region Constructors
		/// <summary>
		/// Leaves WTDP, WTDPCat, WTL and progress null, so the operations need one of the other
		/// constructors. An empty FilePath is the signal for the open methods to ask the user for a
		/// file.
		/// </summary>
		public Catalog(){
			FilePath="";
			Parent = this;
		}

		/// <summary>
		/// Wraps the given provider in a WTADODataProvider for the main database and fetches the
		/// language instance used for every message. The catalog provider is created later, when a
		/// file is opened.
		/// </summary>
		public Catalog(WTDataProvider wtdp, IProgressIndicator progressIndicator):this(){
			this.WTDP = new WTADODataProvider(wtdp);
			WTL = WTLanguage.GetInstance("WTT");
			progress = progressIndicator;
		}


		/// <summary>
		/// Presets the owner that export and deletion work on; without it selectedOwnerNr stays -1
		/// until an owner is selected.
		/// </summary>
		public Catalog(WTDataProvider wtdp, IProgressIndicator progressIndicator, int _selectedOwnerNr) : this(wtdp, progressIndicator) {
			selectedOwnerNr = _selectedOwnerNr;
		}
		#endregion

        private void AskUserForFilePath(string title, string filter){
			FilePath = WTForms.AskUserForOpenFilePath(WTDP.ServerPath, title, filter);
		}

		/// <summary>
		/// -1 means no owner has been chosen yet. It is set by the third constructor or through
		/// SetSelectedOwnerNr, which also records it in AppUserSelections.
		/// </summary>
		private int selectedOwnerNr = -1;

		/// <summary>
		/// Asks for a catalog file only when no path is set, then opens it. A false result, meaning
		/// no active connection, makes ImportCat throw a user-abort exception.
		/// </summary>
		private bool OpenMainCat(){
			if(FilePath==""){
				AskUserForFilePath(WTL.GetMsgSafe(Messages.X26_ImportCatalog,"Import Catalog"),"Catalog files (*.CAT)|*.cat");
			}
			OpenConnection();

            return WTDPCat.IsConnectionActive();
		}

		/// <summary>
		/// Replaces WTDPCat with a new provider for FilePath, using the main database's system
		/// database path and user id, and opens it unless it is already active.
		/// </summary>
		private void OpenConnection() {
			WTDPCat = new WTADODataProvider(FilePath, WTDP.SysDBPath, WTDP.UserId);
			if(!WTDPCat.IsConnectionActive()){
				WTDPCat.OpenConnection();
			}
		}

		/// <summary>
		/// Works like OpenMainCat but for a .PRI price file. When WTDebug.Is_alk_local is set, a
		/// fixed path overrides FilePath, so no dialog appears.
		/// </summary>
		private bool OpenPricesCat(){
            if (WTDebug.Is_alk_local){
                FilePath = DEBUG_PRICES_PATH;
            }

			if(FilePath == ""){
                AskUserForFilePath(WTL.GetMsgSafe(Messages.X69_PriceList, "Database with Prices"), "Prices databases (*.PRI)|*.pri");
            }

            OpenConnection();

            return WTDPCat.IsConnectionActive();
		}

        /// <summary>
        /// Imports a price file in three stages: it reads the file's price definition and asks for
        /// confirmation, stores currency and price date on the matching owner in the main database,
        /// and then updates Parts from the file's PartsPrices table. Every exit after the file is
        /// opened closes the catalog connection.
        /// </summary>
        public void ImportPrices() {
            if (!OpenPricesCat()){
                return;
            }

			// Reads the price definition record with key 0 from the file. If the record is
			// missing, an error box appears and the import stops before anything is written.
			Datos.ZendaVia.WTEntities.OwnersPricesDefinition OPD = new Datos.ZendaVia.WTEntities.OwnersPricesDefinition(this.WTDPCat, 0);
            try {
                OPD.FillData(false);
            }
            catch (WTRecordNotFoundException) {
                WTForms.ShowErrorMessageBox(WTL.GetBoxMsgSafe(Messages.B36_ErrorReasonUnknown, "Error executing the function! Reason unknown."), WTL);
                CloseCatConnection();
                return;
            }

            // The confirmation shows description, price date and currency on separate lines. Any
            // answer other than OK closes the file and returns without changes.
            if (!WTDebug.Is_alk_local) {
                if ((int)DialogResult.OK != (int)WTForms.ShowWarningMessageBox(String.Format("{0}\n\n{1}\n{2}\n{3}",
                        WTL.GetMsgSafe(Messages.X267_Loadfollowingpricelistfile, "Load the following price list file?"),
                        OPD.Description,
                        OPD.PriceDate,
                        OPD.Currency), WTL)
                    ) {
                    CloseCatConnection();
                    return;
                }
            }

            try {
                Cursor.Current = Cursors.WaitCursor;
                progress.Show();
                // Three steps: initialization, owner price information and prices.
                progress.Init(3);

                progress.SetText(WTL.GetMsgSafe(Messages.X420_Initialization, "Initialization"));
                progress.PerformStep();
                
				progress.SetText(string.Format(WTL.GetMsgSafe(Messages.X421_Importing, "Importing {0}")
						,WTL.GetMsgSafe(Messages.X431_PriceList, "Owner price information")));
				// The owner number comes from the price file, so that owner must already exist in
				// the main database; otherwise the user is told its catalog data is missing. The
				// return below still passes through the finally block, which hides progress and
				// closes the file.
				Owner owner = new Owner(WTDP, OPD.Nr);
                try{
                    owner.FillData(false);
                }catch(WTRecordNotFoundException){
                    WTForms.ShowErrorMessageBox(WTL.GetBoxMsgSafe(Messages.B61_PricesErr, "Catalog data for this price list is not available in the database."), WTL);
                    return;
                }
                // Currency and price date are saved before the part prices are copied, so a
                // failure during the price copy leaves the owner row already updated.
                owner.Currency  = OPD.Currency;
                owner.PriceDate = OPD.PriceDate;
                owner.DBUpdate();

                progress.PerformStep();

				// The file's PartsPrices table is linked as cat_Parts, so the generic import can
				// read it like a catalog Parts table.
				string[] fromParts = new string[] {"cat_Parts"};
				string[] toParts = new string[] {"PartsPrices"};
			
				progress.SetText(string.Format(WTL.GetMsgSafe(Messages.X421_Importing, "Importing {0}")
						,WTL.GetMsgSafe(Messages.X433_Prices, "Prices")));
				LinkedTablesAction linkTables = LinkedTablesAction.GetInstance(WTDP.ADOConnWrapper, 
						fromParts, WTDPCat.Datasource, toParts);

                using (linkTables){
					// Update-only call: the insert template is empty, so no parts are added and
					// only the include-field list is copied. With nine arguments the key field is
					// the default ID and the key value is selectedOwnerNr.
					ImportTableData("Parts", "cat_Parts", 
						CatalogProperties.Prices_SQL_UpdateQuery, CatalogProperties.Prices_Update_IncludeFields, "", 
						"", "", "", selectedOwnerNr);
				} 

                progress.PerformStep();
            }catch{
                throw;
            }finally{
                Cursor.Current = Cursors.Default;
                progress.Hide();
                CloseCatConnection();
            }
		}

		/// <summary>
		/// Runs the full catalog import. Before anything is written, it opens a file, checks that
		/// the size fits the database, asks the user to confirm, compares versions and gets an
		/// owner. User aborts propagate unchanged, other exceptions are wrapped in a
		/// WTCatalogException, and the finally block closes the catalog connection.
		/// </summary>
		public void ImportCat(){
            try {
                if (WTDebug.Is_alk_local){
                    FilePath = DEBUG_CAT_PATH;
                }

                if (!OpenMainCat()){
                    throw new WTUserAbortException("Catalog file selection failed");
                }

                if (!DBSizeAndCatSizeSumOK()){
                    throw new WTCatalogException("Catalog is too big for current database");
                }

                if (!WTDebug.Is_alk_local) {
                    if (DialogResult.OK != WTForms.ShowResultMessageBox(WTL.GetMsgSafe(Messages.X87_ImportNotification, "Depending on the catalog size, the import may take a long time. Start this function only if there is enough time."), WTL)) {
                        throw new WTUserAbortException("User aborted the operation");
                    }
                }

                if (!this.CatSuitsByVersion()) {
                    throw new WTCatalogException("Catalog doesn't suit by version");
                }

                // With WTDebug.Is_alk_local the owner is set through the ICaller callback instead
                // of the selection dialog.
                if (WTDebug.Is_alk_local) {
                    Update(3);
                }
                else {
                    if (!GetUserSelectedOwnerNr()) {
                        throw new WTUserAbortException("User aborted the operation");
                    }
                }
                
                // The returned list is used as the set of tables present in the catalog file. Each
                // later step checks it, so a file without, for example, Masks simply skips that
                // step.
                List<string> availableCatTables;
                using (ADOConnectionAction cnAction =
                    ADOConnectionAction.GetInstance(WTDPCat.ADOConnWrapper, false, false)) {
                    availableCatTables = WTDPCat.ADOConnWrapper.RemoveLackingTables(new string[] {
                    "Owner",
                    "MatchCodes",
                    groups_tblName,
                    "PartPics",
                    "Parts",
                    "Masks",
                    "MasksSub"});
                }

                // Link names are built with the cat_ prefix and paired by position with the
                // catalog tables, e.g. Owner with cat_Owner.
                string[] fromTables = StringExtensions.PrefixNames(link_prefix, availableCatTables.ToArray());
                try {
                    Cursor.Current = Cursors.WaitCursor;
                    progress.Show();
                    // One step per available table plus one for initialization.
                    progress.Init(availableCatTables.Count + 1);

                    progress.SetText(WTL.GetMsgSafe(Messages.X420_Initialization, "Initialization"));
                    progress.PerformStep();

                    // The main connection is opened for the whole import, and the finally block
                    // closes it if it is still open.
                    WTDP.ADOConnWrapper.Open();

                    // The links exist for the lifetime of this using block. Every Insert call
                    // below reads the catalog through cat_ names, so all of them must run inside
                    // it.
                    using (LinkedTablesAction linkTables = LinkedTablesAction.GetInstance(WTDP.ADOConnWrapper, fromTables, WTDPCat.Datasource, availableCatTables.ToArray())) {
                        if (availableCatTables.Contains("Owner")){
                            progress.SetText(string.Format(WTL.GetMsgSafe(Messages.X421_Importing, "Importing {0}"),WTL.GetMsgSafe(Messages.X424_Owner, "Owner")));
                            InsertOwner();
                            progress.PerformStep();
                        }

                        if (availableCatTables.Contains("MatchCodes")){
                            progress.SetText(string.Format(WTL.GetMsgSafe(Messages.X421_Importing, "Importing {0}"), WTL.GetMsgSafe(Messages.X425_MatchCodes, "MatchCodes")));
                            InsertMatchCodes();
                            progress.PerformStep();
                        }

                        if (availableCatTables.Contains(groups_tblName)){
                            progress.SetText(string.Format(WTL.GetMsgSafe(Messages.X421_Importing, "Importing {0}"), WTL.GetMsgSafe(Messages.X426_PartGroup, groups_tblName)));
                            // Groups use the recursive tree copy, reading cat_Groups and writing
                            // Groups, instead of a single ImportTableData call.
                            InsertGroups("cat_" + groups_tblName, groups_tblName);
                            progress.PerformStep();
                        }

                        // Pictures are imported in two passes from the same linked table: the
                        // normal upsert, then an insert with the Datos picture template.
                        if (availableCatTables.Contains("PartPics")) {
                            progress.SetText(string.Format(WTL.GetMsgSafe(Messages.X421_Importing, "Importing {0}"), WTL.GetMsgSafe(Messages.X428_Pictures, "Pictures")));
                            InsertPartPics();
                            progress.PerformStep();

                            progress.SetText(string.Format(WTL.GetMsgSafe(Messages.X421_Importing, "Importing {0}"), WTL.GetMsgSafe(Messages.X429_DatosPictures, "New Datos Pictures")));
                            InsertNewDatosPartPics();
                            progress.PerformStep();
                        }

                        if (availableCatTables.Contains("Parts")){
                            progress.SetText(string.Format(WTL.GetMsgSafe(Messages.X421_Importing , "Importing {0}"), WTL.GetMsgSafe(Messages.X427_Parts, "Components")));
                            // UID values are copied only when the catalog has at least one
                            // non-empty UID and the ini setting TransferUID is "1". Otherwise UID
                            // stays in the excluded fields.
                            if (CatPartsHasUIDData() && WTApplication.IniFile.ReadValue("TransferUID", "0").Equals("1")){
                                InsertParts(true);
                            }else{
                                InsertParts(false);
                            }
                            progress.PerformStep();
                        }

                        if (availableCatTables.Contains("Masks")){
                            progress.SetText(string.Format(WTL.GetMsgSafe(Messages.X421_Importing, "Importing {0}"), WTL.GetMsgSafe(Messages.X435_Masks, "Masks")));
                            // Masks are written only when the selected owner is 1; for other
                            // owners the step is still counted, but nothing is imported.
                            if (selectedOwnerNr == 1){
                                InsertMasks(availableCatTables.Contains("MasksSub"));
                            }
                            progress.PerformStep();
                        }
                    }
                } catch {
                    throw;
                }
                finally {
                    Cursor.Current = Cursors.Default;
                    progress.Hide();
                    if(WTDP.ADOConnWrapper.IsOpened){
                        WTDP.ADOConnWrapper.Close();
                    }
                }
            }catch (WTUserAbortException){
                throw;
            }catch (Exception e){
                throw new WTCatalogException("Catalog exception happened. See inner exception for details.", e);
            }finally{
                CloseCatConnection();
            }
		}

		/// <summary>
		/// Does nothing when no catalog provider was ever created.
		/// </summary>
		private void CloseCatConnection(){
			if(WTDPCat!=null){
				WTDPCat.CloseConnection();
			}
		}

		/// <summary>
		/// Imports Masks and, if requested, MasksSub, keyed by Nr with a null key value, and
		/// returns the summed affected-row counts. When the user declines replacing interface
		/// texts, empty update templates are passed, so existing masks stay unchanged and only
		/// inserts run.
		/// </summary>
		private ulong InsertMasks(bool importMasksSub){
			ulong affectedRecordCount = 0;
			
			bool addAndReplace = true;
		
			if(!WTDebug.Is_alk_local){
				addAndReplace = (DialogResult.OK==WTForms.ShowResultMessageBox(WTL.GetMsgSafe(Messages.X24_ReplaceTextUserInterface, "Should the text in the user interface be replaced?"), WTL));
			}
			
			affectedRecordCount = ImportTableData("Masks", "cat_" + "Masks", 
				addAndReplace? CatalogProperties.Masks_SQL_UpdateQuery : "", "", MaskUserFields(addAndReplace), 
				CatalogProperties.Masks_SQL_InsertQuery, "", "", "Nr", null);
			
			if(importMasksSub){
				affectedRecordCount += ImportTableData("MasksSub", "cat_" + "MasksSub", 
					addAndReplace? CatalogProperties.MasksSub_SQL_UpdateQuery : "", "", "", 
					CatalogProperties.MasksSub_SQL_InsertQuery, "", "", "Nr", null);
			}

			return affectedRecordCount;
		}

		/// <summary>
		/// Starts from the standard mask exclusion list. When replacing is on and the user answers
		/// No, it also excludes the user-comment fields, so those texts survive the update. Trim
		/// removes the leading space left when the base list is empty.
		/// </summary>
		private string MaskUserFields(bool addAndReplace){
			string result = CatalogProperties.Masks_Update_ExcludeFields;
			if(addAndReplace && DialogResult.No == MessageBox.Show(WTL.GetMsgSafe(Messages.X28_ReplaceUserFieldsTexts
					,"Should the text in the userfields U1Cmt to U9Cmt be replaced?"), 
				WTL.AppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question)){
				result += " " + CatalogProperties.Masks_Update_ExcludeUserFields;
			}
			return result.Trim();
		}

		/// <summary>
		/// Upserts parts for the selected owner, then runs a second, update-only pass with key
		/// value 0. When dontExcludeUIDField is true, UID is taken out of both exclusion lists, so
		/// the catalog's UID values are copied.
		/// </summary>
		private void InsertParts(bool dontExcludeUIDField){
			string update_ExcludeFields = "";
			string insert_ExcludeFields = "";
			
			if(!dontExcludeUIDField){
				update_ExcludeFields = CatalogProperties.Parts_Update_ExcludeFields;
				insert_ExcludeFields=CatalogProperties.Parts_Insert_ExcludeFields;
			}else{
				update_ExcludeFields=RemoveFieldExclusion(CatalogProperties.Parts_Update_ExcludeFields, "UID");
				insert_ExcludeFields=RemoveFieldExclusion(CatalogProperties.Parts_Insert_ExcludeFields, "UID");
			}

			// Insert all parts
			ImportTableData("Parts", "cat_Parts", 
				CatalogProperties.Parts_SQL_UpdateQuery, "", update_ExcludeFields,
				CatalogProperties.Parts_SQL_InsertQuery, "", insert_ExcludeFields, 
				selectedOwnerNr);

			// Update UM Date for all parts in all owners
			ImportTableData("Parts", "cat_Parts", 
				CatalogProperties.Parts_UMDate_SQL_UpdateQuery, CatalogProperties.Parts_UMDate_Update_IncludeFields, "",
				"", "", "", 0);
		}

		/// <summary>
		/// Splits the space-separated list, drops every entry equal to fieldToRemove ignoring case,
		/// and rejoins the rest with single spaces. Example: "ID uid Nr" with "UID" gives "ID Nr".
		/// </summary>
		private string RemoveFieldExclusion(string fields, string fieldToRemove){
			List <string> fieldList = new List<string>(fields.Trim().Split(' '));
			fieldList.RemoveAll(f=>f.Equals(fieldToRemove, StringComparison.InvariantCultureIgnoreCase));
			string[] strArray = new string[fieldList.Count];
			fieldList.CopyTo(strArray, 0);

			return string.Join(" ",strArray);
		}

		/// <summary>
		/// Upserts pictures for the selected owner; the update copies only the
		/// PartPics_UpdateFields columns.
		/// </summary>
		private void InsertPartPics(){
			ImportTableData("PartPics", "cat_PartPics", 
				CatalogProperties.PartPics_SQL_UpdateQuery, CatalogProperties.PartPics_UpdateFields, "", 
				CatalogProperties.PartPics_SQL_InsertQuery, "", "", selectedOwnerNr);
		}

		/// <summary>
		/// The update template is empty, so only the insert runs and the update-field list goes
		/// unused.
		/// </summary>
		private void InsertNewDatosPartPics(){
			ImportTableData("PartPics", "cat_PartPics", 
				"", CatalogProperties.PartPics_UpdateFields, "", 
				CatalogProperties.PartPics_DatosPartPics_InsertQuery, "", "", selectedOwnerNr);
		}

		/// <summary>
		/// This is in principle a generic part for all tables with hierarchical data
		/// </summary>
		/// <param name="fromGroupsTbl"></param>
		/// <param name="toGroupsTbl"></param>
		private void InsertGroups(string fromGroupsTbl, string toGroupsTbl){
			UpdateQ = null;
			InsertQ = null;
			using(ADOConnectionAction cnAction = ADOConnectionAction.GetInstance(WTDP.ADOConnWrapper, false, false)){
				// Root groups of the selected owner are its rows without a parent; ORDER BY ID
				// processes them in a stable order.
				string query = string.Format("SELECT ID, GroupID FROM {0} WHERE OwnerNr={1} AND GroupID Is Null ORDER BY ID;",fromGroupsTbl, selectedOwnerNr);
				using(WTDataSet ds = WTDP.OpenDataset(query)){
					DataRowCollection rows =  ds.GetRows();
					if(rows.Count>0){
						string sqlUpdate = "";
						string sqlInsert = "";
						int autonulbased;
						// Counts root groups already in the target table and uses the Upper
						// templates if there are any, the NotUpper ones otherwise. The key value 0
						// is fixed in the query text, while each row's ID is bound as @ID when the
						// query runs.
						using(WTDataSet dsGroup = WTDP.OpenDataset("SELECT ID FROM " + toGroupsTbl + " WHERE GroupID Is Null;")){
							autonulbased = dsGroup.GetRows().Count;
							if(autonulbased>0){
								sqlUpdate = BuildUpdateQuery(WTDP, CatalogProperties.Groups_SQL_UpdateUpperQuery, toGroupsTbl, fromGroupsTbl, 
										StringAsList(CatalogProperties.Groups_UpdateFields), StringAsList(""), groups_keyFieldName, 0);
							}else{
								sqlUpdate = BuildUpdateQuery(WTDP, CatalogProperties.Groups_SQL_UpdateNotUpperQuery, toGroupsTbl, fromGroupsTbl, 
										StringAsList(CatalogProperties.Groups_UpdateFields), StringAsList(""), groups_keyFieldName, 0);
							}
						}
						// Each root is upserted: the update runs first, and when it touches no
						// row, the insert for that ID runs. The insert query is built once, on the
						// first miss. Each root's whole subtree is copied before the next root, so
						// parents always exist before their children.
						foreach(DataRow row in rows){
							if(WTDP.ExecuteNonQuery(sqlUpdate, new string[] { "@ID" }, new object[] { row[groups_keyFieldName] })==0){
								if(sqlInsert=="" || sqlInsert==null){
									if(autonulbased>0){
										sqlInsert = BuildInsertQuery(WTDP, CatalogProperties.Groups_SQL_InsertUpperQuery, toGroupsTbl, fromGroupsTbl, 
											StringAsList(CatalogProperties.Groups_InsertFields), StringAsList(""), groups_keyFieldName, 0);
									}else{
										sqlInsert = BuildInsertQuery(WTDP, CatalogProperties.Groups_SQL_InsertNotUpperQuery, toGroupsTbl, fromGroupsTbl, 
											StringAsList(CatalogProperties.Groups_InsertFields), StringAsList(""), groups_keyFieldName, 0);
									}
								}

								WTDP.ExecuteNonQuery(sqlInsert, new string[] { "@ID" }, new object[] { row[groups_keyFieldName] });
							}

							InsertGroupLevel(WTDataProvider.GetFieldValueAsInt(row, groups_keyFieldName), fromGroupsTbl, toGroupsTbl );
						}
					}
				}
			}
		}

		// Recursive routine
		private void InsertGroupLevel(int group_id, string fromGroupsTbl, string toGroupsTbl){
			// Copies every child of group_id, meaning each row whose GroupID equals it, with the
			// same update-then-insert rule, then recurses depth-first into each child. Children
			// are found by parent id alone, not by owner. The walk keeps no visited set, so the
			// GroupID links must form a tree.
			string query = string.Format("SELECT ID, GroupID FROM {0} WHERE GroupID={1} ORDER BY ID;", fromGroupsTbl, group_id);
			using(WTDataSet ds = WTDP.OpenDataset(query)){
				DataRowCollection rows =  ds.GetRows();
				if(rows.Count>0){
					// Children always use the NotUpper templates, built on first use and cached in
					// the static fields.
					if(UpdateQ==null){
						UpdateQ = BuildUpdateQuery(WTDP, CatalogProperties.Groups_SQL_UpdateNotUpperQuery, toGroupsTbl, fromGroupsTbl,
							StringAsList(CatalogProperties.Groups_UpdateFields), StringAsList(""), groups_keyFieldName, 0);
					}
					foreach(DataRow row in rows){
						if(WTDP.ExecuteNonQuery(UpdateQ, new string[] { "@ID" }, new object[] { row[groups_keyFieldName] })==0){
							if(InsertQ==null){
								InsertQ = BuildInsertQuery(WTDP, CatalogProperties.Groups_SQL_InsertNotUpperQuery, toGroupsTbl, fromGroupsTbl,
									StringAsList(CatalogProperties.Groups_InsertFields), StringAsList(""), groups_keyFieldName, 0);
							}

							WTDP.ExecuteNonQuery(InsertQ, new string[] { "@ID" }, new object[] { row[groups_keyFieldName] });
						}
						InsertGroupLevel(WTDataProvider.GetFieldValueAsInt(row, groups_keyFieldName), fromGroupsTbl, toGroupsTbl);
					}
				}
			}
		}

		/// <summary>
		/// Upserts the selected owner's row keyed by Nr, copying only the listed update and insert
		/// fields.
		/// </summary>
		private void InsertOwner(){
			ImportTableData("Owner", "cat_Owner", 
				CatalogProperties.Owner_SQL_UpdateQuery, CatalogProperties.Owner_UpdateFields, "", 
				CatalogProperties.Owner_SQL_InsertQuery, CatalogProperties.Owner_InsertFields, "", "Nr", selectedOwnerNr);
		}

		/// <summary>
		/// Upserts match codes for the selected owner, keyed by the default ID field.
		/// </summary>
		private void InsertMatchCodes(){
			ImportTableData("MatchCodes", "cat_MatchCodes", 
				CatalogProperties.MatchCodes_SQL_UpdateQuery, CatalogProperties.MatchCodes_UpdateFields, "", 
				CatalogProperties.MatchCodes_SQL_InsertQuery, CatalogProperties.MatchCodes_InsertFields, "", selectedOwnerNr);
		}
		

		
		//===============================================================
		// qryUpdate and qryInsert
		//===============================================================

		private ulong ImportTableData( string toName, string fromTable, string uQuery, string uInclFields, string uExclFields, 
			string iQuery, string iInclFields, string iExclFields, object keyValue){
			// Shorthand that uses ID as the key field name. Calls with nine arguments land here;
			// calls with an explicit key name use the ten-argument overload.
			return ImportTableData(toName, fromTable, uQuery, uInclFields, uExclFields, iQuery, iInclFields,
				iExclFields, groups_keyFieldName, keyValue);
		}

		/// <summary>
		/// Fills the update and insert templates, each only if non-empty, with tables, key and
		/// shared column list, runs them on the main connection, and returns inserted plus updated
		/// rows. Callers pass an empty template to get insert-only or update-only behaviour.
		/// Placeholders: {0} target, {1} source, {2} key field, {3} field list, {4} key value, {5}
		/// cat.-prefixed field list.
		/// </summary>
		private ulong ImportTableData( string toTable, string fromTable, string uQuery, string uInclFields, string uExclFields, 
			string iQuery, string iInclFields, string iExclFields, string keyFieldName, object keyValue){
			uint recordsInserted=0;
			uint recordsUpdated=0;

			using(ADOConnectionAction cnAction = ADOConnectionAction.GetInstance(WTDP.ADOConnWrapper, false, false)){
				// Waits until the source table is visible before the query builders look up its
				// columns.
				WaitUntilTableExists(fromTable);


				// The update always runs before the insert.
				if(uQuery.Length!=0){
					recordsUpdated = (uint)WTDP.ADOConnWrapper.ExecuteNonQuery(
						BuildUpdateQuery(WTDP, uQuery, toTable, fromTable, StringAsList(uInclFields), 
						StringAsList(uExclFields), keyFieldName, keyValue)
					);
				}

				if(iQuery.Length!=0){
					recordsInserted = (uint)WTDP.ADOConnWrapper.ExecuteNonQuery(
						BuildInsertQuery(WTDP, iQuery, toTable, fromTable, StringAsList(iInclFields), 
						StringAsList(iExclFields), keyFieldName, keyValue)
					);
				}
			}

			log.Debug(string.Format("Copying data from {0} to {1}: {2} records inserted, {3} updated",
				fromTable, toTable,
				recordsInserted, recordsUpdated
				));

			// Each count is cast to uint before being summed into the ulong result.
			return recordsInserted+recordsUpdated;
		}

		/// <summary>
		/// Polls every 100 ms while the table is missing, for at most 101 sleeps (about 10 s), then
		/// returns silently whether or not the table appeared. A table that already exists costs no
		/// sleep.
		/// </summary>
		private void WaitUntilTableExists(string fromTable){
			int i=0;
			while(!WTDP.TableExists(fromTable) && 100>=i++){
				System.Threading.Thread.Sleep(100);
			}
		}

		/// <summary>
		/// list with tokens, completely trimmed
		/// </summary>
		/// <param name="tokens">must not be null, but may be empty</param>
		private List<string> StringAsList(string tokens){
			// Empty input gives an empty list, which GetQueryFields reads as "no filter".
			// Otherwise the string is split on single spaces: "A B" gives [A, B].
			if(tokens.Length==0) {
				return new List<string>(0);
			}
			return new List<string>(tokens.Split(' '));
		}

		/// <summary>
		/// Filters fields that can be inserted or updated based on includedFields and excludedFields.
		/// </summary>
		/// <param name="includedFields">Fields to be included in the query. If empty, all are included.</param>
		/// <param name="excludedFields">Fields to be excluded. Has precedency over included fields</param>
		private static string BuildInsertQuery (WTDataProvider wtdp, string queryTpl, string toTable, string fromTable, 
			List<string> includedFields, List<string> excludedFields, string keyFieldName, object keyValue){

			// Example: shared fields [Nr, Name] give "[Nr],[Name]" for {3} and
			// "cat.[Nr],cat.[Name]" for {5}, with trailing commas trimmed. With no shared fields,
			// both strings are empty.
			List<string> fields = GetQueryFields(wtdp, toTable, fromTable, includedFields, excludedFields);

			// Prepare fields
			string queryFieldsFormatted="";
			string queryPrefixedFieldsFormatted="";
			foreach(string field in fields){
				queryFieldsFormatted += string.Format("[{0}],", field);
				queryPrefixedFieldsFormatted += string.Format("cat.[{0}],", field);
			}

			return GetTransferQuery(queryTpl, toTable, fromTable, keyFieldName, queryFieldsFormatted.TrimEnd(','), 
				queryPrefixedFieldsFormatted.TrimEnd(','), keyValue);
		}

		/// <summary>
		/// Filters fields that can be inserted or updated based on includedFields and excludedFields.
		/// </summary>
		/// <param name="includedFields">Fields to be included in the query. If empty, all are included.</param>
		/// <param name="excludedFields">Fields to be excluded. Has precedency over included fields</param>
		private static string BuildUpdateQuery (WTDataProvider wtdp, string queryTpl, string toTable, string fromTable, 
			List<string> includedFields, List<string> excludedFields, string keyFieldName, object keyValue){

			// Builds the assignment list; fields [Nr, Name] give "wt.[Nr]=cat.[Nr],
			// wt.[Name]=cat.[Name]". Templates must therefore alias the target as wt and the
			// source as cat. No separator follows the last field.
			List<string> fields = GetQueryFields(wtdp, toTable, fromTable, includedFields, excludedFields);

			// Prepare fields
			string queryFieldsFormatted="";
			for(int i=0; i<fields.Count; i++){
				queryFieldsFormatted += string.Format("wt.[{0}]=cat.[{0}]", fields[i]);
				queryFieldsFormatted += (i<fields.Count-1)? ", " : "";
			}
			
			return GetTransferQuery(queryTpl, toTable, fromTable, keyFieldName, queryFieldsFormatted, keyValue);
		}

		/// <summary>
		/// Argument order matters because templates refer to these values as {0} to {5}. A null
		/// keyValue is formatted as an empty string.
		/// </summary>
		private static string GetTransferQuery(string queryTemplate, string toTable, string fromTable, string keyFieldName,
			string queryFieldsFormatted, string queryPrefixedFieldsFormatted, object keyValue){
			return string.Format(queryTemplate, toTable, fromTable, keyFieldName, 
				queryFieldsFormatted, keyValue, queryPrefixedFieldsFormatted);
		}

		/// <summary>
		/// Update variant that passes an empty prefixed-field list as {5}.
		/// </summary>
		private static string GetTransferQuery(string queryTemplate, string toTable, string fromTable, string keyFieldName,
			string queryFieldsFormatted, object keyValue){
			return GetTransferQuery(queryTemplate, toTable, fromTable, keyFieldName,
				queryFieldsFormatted, "", keyValue);
		}


		/// <summary>
		/// Starts from the common columns that GetSameColumns returns for both tables. Walking
		/// backwards, so removals don't shift unvisited indexes, it drops every excluded column
		/// and, when the include list is non-empty, every column not in it. Matching is exact.
		/// Example: shared [ID, Nr, UID], include [], exclude [UID] gives [ID, Nr].
		/// </summary>
		private static List<string> GetQueryFields (WTDataProvider wtdp, string table1Name, string table2Name, 
			List<string> includedFields, List<string> excludedFields){

			List<string> result = WTDataProvider.GetSameColumns(
				wtdp.GetColumns(table1Name),
				wtdp.GetColumns(table2Name)
			);

			// leave only included
			for(int i=result.Count-1; i>-1; i--){
				if (	excludedFields.Contains(result[i]) 
					|| 	(includedFields.Count>0 && !includedFields.Contains(result[i]))){
					result.RemoveAt(i);
				}
			} 

			return result;
		}

        /// <summary>
        /// True only when the catalog's Parts has a UID column and at least one value in it is
        /// neither null nor empty.
        /// </summary>
        private bool CatPartsHasUIDData(){
            if (this.WTDPCat.GetColumns("Parts").Contains("UID")){
                WTDataSet UIDdataSet = WTDPCat.OpenDataset("SELECT Parts.UID FROM Parts WHERE (((Parts.UID) Is Not Null)) AND (((Parts.UID)<>''))");
                return !UIDdataSet.IsEmpty();
            }

            return false;
        }

		/// <summary>
		/// Shows the owner dialog over the catalog's data. The chosen number arrives through the
		/// DataChanged handler, not through the return value. Returns false unless the dialog
		/// closes with OK.
		/// </summary>
		private bool GetUserSelectedOwnerNr(){
			ICaller getOwner = this;

			SelectOwnerForm SOF = new SelectOwnerForm(getOwner, WTDPCat, WTL);
			SOF.DataChanged += OwnerSelected;
			
			return (DialogResult.OK == SOF.ShowDialog());
		}
		
		private void OwnerSelected(object sender, Datos.WTNT.Util.SearchValueEventArgs<object> e) {
			SetSelectedOwnerNr(e.ValueAsInt);
		}

        /// <summary>
        /// Reads version data from the catalog file and from the main database, then calls the
        /// static check with the language set, so any refusal is shown to the user.
        /// </summary>
        internal bool CatSuitsByVersion(){
            Datos.ZendaVia.WTEntities.WTData cat_WTD = new Datos.ZendaVia.WTEntities.WTData(WTDPCat);
            cat_WTD.FillData(false);
			Datos.ZendaVia.WTEntities.LanriNorWTData WTD = new LanriNorWTData(WTDP);
            WTD.FillData(false);
            return CatSuitsByVersion(WTD, cat_WTD, WTL);
        }

        /// <summary>
        /// A catalog with a higher main version is refused. A lower main version is accepted unless
        /// it is 1.x below 1.15. Equal main versions need catalog minor ≤ database minor. With
        /// database 2.3: catalog 3.0 is refused, 1.14 refused, 1.15 accepted, 2.5 refused and 2.1
        /// accepted. A null wtl makes the check silent.
        /// </summary>
        public static bool CatSuitsByVersion(WTEntities.WTData wtd, WTEntities.WTData cat_wtd, WTLanguage  wtl){
            bool dontComunicateToUser = (wtl == null);
            
            if (wtd.MainVersion < cat_wtd.MainVersion){
                if (!dontComunicateToUser){
                    WTForms.ShowErrorMessageBox(wtl.GetBoxMsgSafe(Messages.B67_NotSupotrted, "The catalog version is newer than the LanriNor version. Get an new LanriNor version.")
						, wtl);
                }

                return false;
            }else if (wtd.MainVersion > cat_wtd.MainVersion){
                if ((cat_wtd.MainVersion == 1) && (cat_wtd.Version < 15)){ // Check for 1.x releases compatibility
                    if (!dontComunicateToUser){
						WTForms.ShowErrorMessageBox(wtl.GetBoxMsgSafe(Messages.B23_CatTooOld, "The catalog version is outdated. Please get an updated version.\r\n\r\nRequirement: Structure version 1.15")
							, wtl);
                    }

                    return false;
                }
            }else{ // Equal
                if (wtd.Version < cat_wtd.Version){
                    if (!dontComunicateToUser){
                        WTForms.ShowErrorMessageBox(wtl.GetBoxMsgSafe(Messages.B67_NotSupotrted, "The catalog version is newer than the LanriNor version. Get an new LanriNor version.")
							, wtl);
                    }

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true when the current database size plus the catalog file size, converted from
        /// bytes by dividing by 1024 three times, stays strictly below the database's maximum.
        /// Example: a 536,870,912-byte file adds 0.5, so size 1.2 with maximum 2 passes and 1.6
        /// fails. On failure the user sees the database type and the supported platforms.
        /// </summary>
        public bool DBSizeAndCatSizeSumOK() {
            DataSourceDBInfo dbInfo = new DataSourceDBInfo(WTDP);
            float dbSize = 0f;
            float dbMaxSize = 0f;
            string[] supportedPlatforms = new string[0];
            // A failed size read and a missing catalog file both throw instead of returning false.
            if (!dbInfo.SizeInfo(ref dbSize, ref dbMaxSize, ref supportedPlatforms)){
                throw new WTDataException("Error while reading DB info of datasource");
            }

            string catPath = WTDPCat.Datasource;
            if (!File.Exists(catPath)){
                throw new WTDataException("Catalog file '" + catPath + "' doesn't exist");
            }

            FileInfo catFile = new FileInfo(catPath);
            if (dbSize + catFile.Length / 1024f / 1024f / 1024f < dbMaxSize){
                return true;
            }

            WTForms.ShowErrorMessageBox(
            string.Format(WTL.GetBoxMsgSafe(Messages.X68_DBTooFull, 
                    "The {0} database doesn't have enough free space to import the catalog.\n\n" +
                    "To create free space, you can\n" +
                    "- delete unused catalogs or\n" +
                    "- migrate the database to {1}"), 
                    dbInfo.TypeAsString(), String.Join(" / ", supportedPlatforms)), WTL);
            return false;
        }


        /// <summary>
        /// ICaller callback; the result must convert to an int owner number.
        /// </summary>
        public void Update(object result){
            SetSelectedOwnerNr(Convert.ToInt32(result));
        }

        /// <summary>
        /// The chained assignment stores the owner number both here and in the application-wide
        /// AppUserSelections instance.
        /// </summary>
        protected void SetSelectedOwnerNr(int ownerNr){
            selectedOwnerNr = AppUserSelections.GetInstance().SelOwnerNr = ownerNr;
        }

		/// <summary>
		/// Deletes the selected owner's catalog from the main database. It refuses with
		/// WTOperationDeniedException while machines, tool parts or actions still refer to the
		/// owner's value range. Otherwise it deletes parts, pictures, the group tree, match codes
		/// and finally the owner row. It opens no catalog file.
		/// </summary>
		public void DeleteCat(){
            int owner = selectedOwnerNr;

            if (!WTDebug.Is_alk_local && DialogResult.OK != WTForms.ShowWarningMessageBox(WTL.GetMsgSafe(Messages.X88_DeleteNotification, "Depending on the catalog size, deleting may take a long time. Start this function only if there is enough time."), WTL)){
                throw new WTUserAbortException();
            }

            // Try to find Owner references in Machines, ToolParts and Actions
            if (CatRefsFound(owner, "Machines", "Clutch", "Name")){
                throw new WTOperationDeniedException("Operation denied as catalog references found in Machines.Clutch");
            }

            if (CatRefsFound(owner, "Machines", "MatchC", "Name")) {
                throw new WTOperationDeniedException("Operation denied as catalog references found in Machines.MatchC");
            }

            if (CatRefsFound(owner, "ToolParts", "PartID", "ToolNr")) {
                throw new WTOperationDeniedException("Operation denied as catalog references found in ToolParts.PartID");
            }

            if (CatRefsFound(owner, "Actions", "PartID", "Nr")) {
                throw new WTOperationDeniedException("Operation denied as catalog references found in Actions.PartID");
            }

            // One named parameter shared by every owner-scoped delete below.
            string[] keys = new string[1] { "@OwnerNr" };
            object[] parms = new object[1] { owner };


            try {
                Cursor.Current = Cursors.WaitCursor;
                this.progress.Show();
                // Six steps: initialization plus one per deleted table.
                this.progress.Init(6);
                this.progress.SetText(this.WTL.GetMsgSafe(Messages.X420_Initialization, "Initialization"));

                this.progress.PerformStep();
                this.progress.SetText(string.Format(this.WTL.GetMsgSafe(Messages.X423_Delete, "Deleting {0}"), this.WTL.GetMsgSafe(Messages.X427_Parts, "Components")));
                log.Info("Parts: {0} records deleted", this.WTDP.ExecuteNonQuery("DELETE * FROM Parts WHERE OwnerNr=@OwnerNr;", keys, parms));

                this.progress.PerformStep();
                this.progress.SetText(string.Format(this.WTL.GetMsgSafe(Messages.X423_Delete, "Deleting {0}"), this.WTL.GetMsgSafe(Messages.X428_Pictures, "Pictures")));
                log.Info("PartPics: {0} records deleted", this.WTDP.ExecuteNonQuery("DELETE * FROM PartPics WHERE OwnerNr=@OwnerNr;", keys, parms));

                this.progress.PerformStep();
                this.progress.SetText(string.Format(this.WTL.GetMsgSafe(Messages.X423_Delete, "Deleting {0}"), this.WTL.GetMsgSafe(Messages.X426_PartGroup, "Groups")));
                // Groups are removed through the recursive walk, which returns the summed row
                // count.
                log.Info("Groups: {0} records deleted", this.DeleteGroups(owner));

                this.progress.PerformStep();
                this.progress.SetText(string.Format(this.WTL.GetMsgSafe(Messages.X423_Delete, "Deleting {0}"), this.WTL.GetMsgSafe(Messages.X425_MatchCodes, "MatchCodes")));
                log.Info("MatchCodes: {0} records deleted", WTDP.ExecuteNonQuery("DELETE * FROM MatchCodes WHERE OwnerNr=@OwnerNr;", keys, parms));

                this.progress.PerformStep();
                this.progress.SetText(string.Format(this.WTL.GetMsgSafe(Messages.X423_Delete, "Deleting {0}"), this.WTL.GetMsgSafe(Messages.X424_Owner, "Owner")));
                // delete owner
                log.Info("Owner: {0} records deleted", WTDP.ExecuteNonQuery("DELETE * FROM Owner WHERE Nr=@OwnerNr;", keys, parms));

                this.progress.PerformStep();
            }
            catch {
                throw;
            }
            finally {
                Cursor.Current = Cursors.Default;
                this.progress.Hide();
            }
        }

		/// <summary>
		/// Finds the owner's root groups, deletes each root's descendants depth-first, then deletes
		/// the roots themselves, and returns the total rows deleted. Children are always deleted
		/// before their parents.
		/// </summary>
		private int DeleteGroups (int ownerNr){
			int countResult=0;
			// query top group
			using(WTDataSet ds = WTDP.OpenDataset(
					string.Format("SELECT ID, GroupID FROM Groups WHERE (OwnerNr = {0} " +
						" AND GroupID IS NULL)", ownerNr))){
				if(!ds.IsEmpty()){
					foreach(DataRow row in ds.GetRows()){
						countResult+=DeleteGroupsLevel (WTDataProvider.GetFieldValueAsInt(row, groups_keyFieldName));
					}
				}
			}
			
			return countResult + WTDP.ExecuteNonQuery(
				string.Format("DELETE * FROM Groups WHERE (OwnerNr = {0} " +
						" AND GroupID IS NULL)", ownerNr));
		}
		
		/// <summary>
		/// Recurses into each child of groupId first, then deletes every row whose GroupID is
		/// groupId. Counts are added up from the bottom of the tree upward.
		/// </summary>
		private int DeleteGroupsLevel(int groupId){
			int countResult=0;
			using(WTDataSet ds = WTDP.OpenDataset(
					string.Format("SELECT ID, GroupID FROM Groups WHERE GroupID = {0}", groupId))){
				if(!ds.IsEmpty()){
					foreach(DataRow row in ds.GetRows()){
						countResult+=DeleteGroupsLevel (WTDataProvider.GetFieldValueAsInt(row, groups_keyFieldName));
					}
				}
			}
			
			return countResult + WTDP.ExecuteNonQuery(
				"DELETE * FROM Groups WHERE GroupID = @groupId", new string[] { "GroupID" }, new object[] { groupId });
		}
		
		/// <summary>
		/// Looks for rows whose refFieldName lies between ownerNr*65536-32768 and
		/// ownerNr*65536+32767; for owner 3 that is 163840 to 229375. It returns true whenever such
		/// rows exist, whatever the user answers. The user may page through them one message box at
		/// a time, and Cancel ends the listing.
		/// </summary>
		private bool CatRefsFound(int ownerNr, string tableName, string refFieldName, string descriptionFieldName){
			int lowValue = ownerNr * 65536 + -32768;
			int highValue = ownerNr * 65536 + 32767;

			using(WTDataSet ds = WTDP.OpenDataset(string.Format("SELECT {0}, {1} FROM {2} WHERE {0}>={3} AND {0}<={4}", 
					refFieldName, descriptionFieldName, tableName, lowValue, highValue))){
				
				if(ds.IsEmpty()){
					return false;
				}
				
				string msg = WTL.GetMsgSafe(Messages.X25_CatRefFound
						, "Catalog can not be deleted, there are {0} records \nin the folder \"- {1} -\" referring to it."
						 + "\n\nDo you want to view these records?");
				string tblName = tableName;
				// Parts and tool tables get a translated display name; other table names are shown
				// as given.
				if(tableName.ToUpper() == "PARTS"){
					tblName = WTL.GetMsgSafe(Messages.X20_Parts, tableName);
				}else if(tableName.ToUpper() == "TOOLPARTS" || tableName.ToUpper() == "TOOLS"){
					tblName = WTL.GetMsgSafe(Messages.X21_ToolParts, tableName);
				}
				if(DialogResult.OK == WTForms.ShowResultMessageBox(string.Format(msg, ds.GetRows().Count, tblName), WTL)){
					foreach(DataRow row in ds.GetRows()){
						if(DialogResult.Cancel == WTForms.ShowResultMessageBox(string.Format(@"{0}: {1}", 
								descriptionFieldName, row[descriptionFieldName]),WTL))
							break;
					}
				}
				
				return true;
			}
		}

        /// <summary>
        /// Save-dialog counterpart of AskUserForFilePath.
        /// </summary>
        private void AskUserForOutFilePath(string title, string filter){
			FilePath = WTForms.AskUserForSaveFilePath(WTDP.ServerPath, title, filter);
		}

		/// <summary>
		/// Calls open connection when successful
		/// </summary>
		/// <returns></returns>
        private bool OpenExportCat(string title, string filter, string fileExtension, string templateFilePath){
			// Asks for a target path only when none is set, then requires its extension to equal
			// fileExtension ignoring case: "out.cat" passes for ".CAT", "out.mdb" fails. The
			// template from the server path's directory overwrites the target; an empty template
			// name creates a blank database instead. Any error is shown and yields false.
			if(FilePath==""){
				AskUserForOutFilePath(title, filter);
			}
			if(FilePath == "" || Path.GetExtension(FilePath).ToUpper() != fileExtension){
				WTForms.ShowErrorMessageBox(WTL.GetBoxMsgSafe(Messages.B21_InvalidFilename, "File name is not valid."), WTL);
				return false;
			}
			try{
				if(templateFilePath.Length>0){
					File.Copy(Path.Combine(Path.GetDirectoryName(WTDP.ServerPath), templateFilePath), FilePath, true);
				}else{
					WTADOExtensions.CreateMdb(FilePath);
				}
				OpenConnection();
				return true;
			}catch (Exception e){
				WTForms.ShowErrorMessageBox(WTL.GetMsgSafe(Messages.X400_Error, "An error has occured: ") + "\n\n" + e.Message, WTL);
				return false;
			}
		}

        /// <summary>
        /// Export target for catalogs: .CAT extension and Template.MDB as starting file.
        /// WTDebug.Is_alk_local forces a fixed path.
        /// </summary>
        private bool OpenExportCat() {
            if (WTDebug.Is_alk_local) {
                FilePath = DEBUG_GENCAT_PATH;
            }

            return OpenExportCat(WTL.GetMsgSafe(Messages.X27_GenerateCat, "Generate Catalog"), "Catalog files (*.CAT)|*.cat", DEF_FILE_EXT, TEMPLATE_FILE);
        }

        /// <summary>
        /// Export target for prices: .PRI extension and PricesTemplate.MDB as starting file.
        /// </summary>
        private bool OpenExportPricesCat() {
            if (WTDebug.Is_alk_local) {
                FilePath = DEBUG_GENPRICES_PATH;
            }

            return OpenExportCat(WTL.GetMsgSafe(Messages.X69_PriceList, "Database with Prices"), "Prices files (*.PRI)|*.pri", ".PRI", PRICES_TEMPLATE_FILE);
        }
    
		/// <summary>
		/// The Gen methods reverse the import direction: the local table is the source, the linked
		/// cat_ table is the target, and only inserts run. Sub masks are keyed by Nr with a null
		/// key value.
		/// </summary>
		private void GenMaskSub(){
			ImportTableData("cat_" + "MasksSub", "MasksSub", "", "", "", 
				CatalogProperties.MasksSub_SQL_InsertQuery, "", "", "Nr", null);
		}
		
		/// <summary>
		/// Masks are likewise keyed by Nr with a null key value, not by the selected owner.
		/// </summary>
		private void GenMasks(){
			ImportTableData("cat_" + "Masks", "Masks", "", "", "",
				CatalogProperties.Masks_SQL_InsertQuery, "", "", "Nr", null);
		}
		
		/// <summary>
		/// Exports match codes for the selected owner, restricted to the insert-field list.
		/// </summary>
		private void GenMatchCodes(){
			ImportTableData("cat_MatchCodes", "MatchCodes", "", "", "", 
				CatalogProperties.MatchCodes_SQL_InsertQuery, CatalogProperties.MatchCodes_InsertFields, "", selectedOwnerNr);
		}
		
		/// <summary>
		/// Inserts the selected owner's row keyed by Nr; for any other owner, owner 1's row is also
		/// inserted with its own field list.
		/// </summary>
		private void GenOwner(){
			string fromTable = "Owner";
			ImportTableData("cat_"+fromTable, fromTable, "", "", "", 
				CatalogProperties.GenOwner_SQL_InsertQuery, CatalogProperties.Owner_InsertFields, "", "Nr", selectedOwnerNr);

			// match codes of universal catalog are supposed to be always available in every production catalog
			if(selectedOwnerNr != 1) {
				ImportTableData("cat_"+fromTable, fromTable, "", "", "", 
					CatalogProperties.GenOwner_SQL_InsertQuery, CatalogProperties.DatosOwner_InsertFields, "", "Nr", 1);
			} 
		}
		
		/// <summary>
		/// Exports the WTData row keyed by Release, with the selected owner as key value.
		/// </summary>
		private void GenWTData(){
			ImportTableData("cat_WTData", "WTData", "", "", "", 
				CatalogProperties.WTData_SQL_InsertQuery, CatalogProperties.WTData_InsertFields, "", "Release", selectedOwnerNr);
		}

		/// <summary>
		/// Exports the group tree with the same recursive copy as import, with source and target
		/// swapped. A BLOB size check on Pic for this owner runs first. If the check fails, the
		/// user can continue anyway; otherwise groups are skipped.
		/// </summary>
		private void GenGroups(){
			LanriNorEntity ent = new Group(WTDP, 0);
			if(ent.IsBLOBSizeAcceptable("Pic", "OwnerNr = " + selectedOwnerNr) 
				|| DialogResult.OK == WTForms.ShowResultMessageBox(WTL.GetMsgSafe(Messages.X91_ContinueAnyway, "Continue anyway?"), WTL)){
				InsertGroups(groups_tblName, "cat_" + groups_tblName);
			}
		}
		
		private void GenPartPics(){
			LanriNorEntity ent= new PartPic(WTDP, 0);
			// The single & operators evaluate all three size checks. Because & binds tighter than
			// ||, the prompt appears only when at least one check fails, and OK exports anyway.
			if(	(ent.IsBLOBSizeAcceptable("PicDetail", "OwnerNr = " + selectedOwnerNr)) & 
				(ent.IsBLOBSizeAcceptable("PicDraft1", "OwnerNr = " + selectedOwnerNr)) & 
				(ent.IsBLOBSizeAcceptable("PicDraft2", "OwnerNr = " + selectedOwnerNr)) || 
				DialogResult.OK == WTForms.ShowResultMessageBox(WTL.GetMsgSafe(Messages.X91_ContinueAnyway, "Continue anyway?"), WTL)){
				ImportTableData("cat_" + "PartPics", "PartPics", "", "", "", 
					CatalogProperties.PartPics_SQL_InsertQuery, "", "", selectedOwnerNr);
			}
		}

		/// <summary>
		/// Insert-only pass with the Datos picture template; ExportCat calls it only when the
		/// selected owner is not 1.
		/// </summary>
		private void GenDatosPartPics(){
			ImportTableData("cat_PartPics", "PartPics", "", "", "", 
				CatalogProperties.PartPics_GenDatosPartPics_InsertQuery, "", "", selectedOwnerNr);
		}

		/// <summary>
		/// Insert-only export of parts. UID is removed from the exclusion list when
		/// dontExcludeUIDField is true.
		/// </summary>
		private void GenParts(bool dontExcludeUIDField){
			string insert_ExcludeFields;
			if (!dontExcludeUIDField){
				insert_ExcludeFields = CatalogProperties.Parts_Insert_ExcludeFields;
			}else{
				insert_ExcludeFields = RemoveFieldExclusion(CatalogProperties.Parts_Insert_ExcludeFields, "UID");
			}

			ImportTableData("cat_Parts", "Parts", "", "", "", 
				CatalogProperties.Parts_SQL_InsertQuery, "", insert_ExcludeFields, selectedOwnerNr);
		}

		/// <summary>
		/// Counterpart of CatPartsHasUIDData that checks the main database, limited to the selected
		/// owner's parts.
		/// </summary>
		private bool OwnerPartsHaveUIDData(){
			if (this.WTDP.GetColumns("Parts").Contains("UID")){
				WTDataSet UIDdataSet = WTDP.OpenDataset("SELECT Parts.UID FROM Parts WHERE ((Parts.UID Is Not Null) AND (Parts.UID <> '')) AND Parts.OwnerNr = " + selectedOwnerNr);
				return !UIDdataSet.IsEmpty();
			}

			return false;
		}

        /// <summary>
        /// Exports the selected owner's catalog to a new file. It starts from the template and
        /// links all eight file tables under cat_ names. It then inserts WTData, owner, groups,
        /// match codes, masks, sub masks, pictures and parts, in that order. Without a valid path
        /// only an error box appears. User aborts propagate, other errors are wrapped, and the file
        /// connection is closed in every case.
        /// </summary>
        public void ExportCat(){
            try {
                if (OpenExportCat()){
                    List<string> links = new List<string>(new string[]{
                        "WTData",
                        "Owner", 
                        "MatchCodes", 
                        groups_tblName,
                        "PartPics", 
                        "Parts",
                        "Masks", 
                        "MasksSub"
                    });

                    string[] toTables = links.ToArray();
                    string[] fromTables = StringExtensions.PrefixNames(link_prefix, toTables);
                    try{
                        Cursor.Current = Cursors.WaitCursor;
                        progress.Show();
                        // Ten steps: initialization plus nine export steps; the Datos pictures
                        // step is counted even when it is skipped.
                        progress.Init(10);

                        progress.SetText(WTL.GetMsgSafe(Messages.X420_Initialization, "Initialization"));
                        progress.PerformStep();

                        // All Gen calls write through these links, so they must stay inside this
                        // using block.
                        using (LinkedTablesAction linkTables = LinkedTablesAction.GetInstance(WTDP.ADOConnWrapper, fromTables, WTDPCat.Datasource, toTables)){
                            progress.SetText(string.Format(WTL.GetMsgSafe(Messages.X422_Exporting, "Exporting {0}"), WTL.GetMsgSafe(Messages.X432_WTData, "WTData")));
                            GenWTData();
                            progress.PerformStep();

                            progress.SetText(string.Format(WTL.GetMsgSafe(Messages.X422_Exporting, "Exporting {0}"), WTL.GetMsgSafe(Messages.X424_Owner, "Owner")));
                            GenOwner();
                            progress.PerformStep();

                            progress.SetText(string.Format(WTL.GetMsgSafe(Messages.X422_Exporting, "Exporting {0}"), WTL.GetMsgSafe(Messages.X426_PartGroup, groups_tblName)));
                            GenGroups();
                            progress.PerformStep();

                            progress.SetText(string.Format(WTL.GetMsgSafe(Messages.X422_Exporting, "Exporting {0}"), WTL.GetMsgSafe(Messages.X425_MatchCodes, "MatchCodes")));
                            GenMatchCodes();
                            progress.PerformStep();

                            progress.SetText(string.Format(WTL.GetMsgSafe(Messages.X422_Exporting, "Exporting {0}"), WTL.GetMsgSafe(Messages.X435_Masks, "Masks")));
                            GenMasks();
                            progress.PerformStep();

                            progress.SetText(string.Format(WTL.GetMsgSafe(Messages.X422_Exporting, "Exporting {0}"), WTL.GetMsgSafe(Messages.X436_MasksSub, "MasksSub")));
                            GenMaskSub();
                            progress.PerformStep();

                            progress.SetText(string.Format(WTL.GetMsgSafe(Messages.X422_Exporting, "Exporting {0}"), WTL.GetMsgSafe(Messages.X428_Pictures, "Pictures")));
                            GenPartPics();
                            progress.PerformStep();

                            progress.SetText(string.Format(WTL.GetMsgSafe(Messages.X422_Exporting, "Exporting {0}"), WTL.GetMsgSafe(Messages.X430_DatosPictures, "Datos Pictures")));
                            if (selectedOwnerNr != 1) {
                                GenDatosPartPics();
                            }
                            progress.PerformStep();

                            progress.SetText(string.Format(WTL.GetMsgSafe(Messages.X422_Exporting, "Exporting {0}"), WTL.GetMsgSafe(Messages.X427_Parts, "Components")));
                            // Same UID rule as in import, but checked against the owner's parts in
                            // the main database.
                            if (OwnerPartsHaveUIDData() && WTApplication.IniFile.ReadValue("TransferUID", "0").Equals("1")){
                                GenParts(true);
                            }else{
                                GenParts(false);
                            }

                            progress.PerformStep();
                        }
                    }catch {
                        throw;
                    }finally{
                        Cursor.Current = Cursors.Default;
                        progress.Hide();
                    }
                }
            }catch (WTUserAbortException){
                throw;
            }catch (Exception e){
                throw new WTCatalogException("Catalog error happened. See inner exception for details.", e);                
            }finally {
                CloseCatConnection();
            }
        }

        /// <summary>
        /// Writes the owner's price information from Owner into the file's OwnerPrices table, keyed
        /// by Nr.
        /// </summary>
        private void GenOwnerPriceInfo() {
            ImportTableData("cat_OwnerPrices", "Owner",
                "", "", "", CatalogProperties.GenOwnerInfo_SQL_InsertQuery, CatalogProperties.GenOwnerInfo_InsertFields, "", "Nr", selectedOwnerNr);
        }

        /// <summary>
        /// Copies the owner's part prices from Parts into the file's PartsPrices table, insert
        /// only.
        /// </summary>
        private void GenPartsPrices() {
            ImportTableData("cat_PartsPrices", "Parts", "", "", "", CatalogProperties.GenPartsPrices_SQL_InsertQuery,
               CatalogProperties.GenPartsPrices_InsertFields, "", selectedOwnerNr);
        }
    
        /// <summary>
        /// Exports the selected owner's price information into a new .PRI file built from
        /// PricesTemplate.MDB, using two linked tables and three progress steps. Failures are
        /// logged before they are wrapped, and the file connection is closed at the end.
        /// </summary>
        public void ExportPrices() {
            log.Info(" === Prices export requested");
            try {
                if (OpenExportPricesCat()){
                    log.Info(" === Exporting prices to {0}", this.WTDPCat.Datasource);
                    // Linked as cat_OwnerPrices and cat_PartsPrices, the names GenOwnerPriceInfo
                    // and GenPartsPrices write to.
                    string[] toTables = new string[] { "OwnerPrices", "PartsPrices", };
					string[] fromTables = StringExtensions.PrefixNames(link_prefix, toTables);

                    try {
                        Cursor.Current = Cursors.WaitCursor;
                        progress.Show();
                        progress.Init(3);
                        progress.SetText(WTL.GetMsgSafe(Messages.X420_Initialization, "Initialization"));
                        progress.PerformStep();

                        using (LinkedTablesAction linkTables = LinkedTablesAction.GetInstance(
                            this.WTDP.ADOConnWrapper, fromTables, this.WTDPCat.Datasource, toTables)) {
                            log.Info(" === Exporting Owner price information");
                   			progress.SetText(string.Format(WTL.GetMsgSafe(Messages.X422_Exporting, "Exporting {0}"), WTL.GetMsgSafe(Messages.X431_PriceList, "Owner price information")));
                            GenOwnerPriceInfo();
                            progress.PerformStep();

                            log.Info(" === Exporting Parts prices");
			                progress.SetText(string.Format(WTL.GetMsgSafe(Messages.X422_Exporting, "Exporting {0}"), WTL.GetMsgSafe(Messages.X434_PartPrices, "Prices of Components")));
                            GenPartsPrices();
                            progress.PerformStep();

                            log.Info(" === Prices exported succesfully");

                        }
                    }catch {
                        throw;
                    }finally {
                        Cursor.Current = Cursors.Default;
                        progress.Hide();
                    }
                }
            }catch (WTUserAbortException){
                throw;
            }catch (Exception e){
                log.Error(" === Prices export operation failed, re-throwing the exception", e);
                throw new WTCatalogException("Catalog exception happened. See inner exception for details.", e);
            }finally{
                CloseCatConnection();
            }
        }
    }
}
