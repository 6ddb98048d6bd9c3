using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Datos.WTNT.Util;

namespace Datos.ZendaVia
{
	/// <summary>
	/// Exceptions
	/// </summary>
	#region exceptions
#if LEFT_OUT_COPY
	public class WTCatalogException : ZendaViaException
	{
		public WTCatalogException(string msg) : base(msg) {}
		public WTCatalogException(string msg, Exception ex) : base(msg, ex) {}
	}
#endif
	#endregion

  ///<summary>
  ///Import, export and delete functions for catalogs
  ///</summary>
  public class Catalog : ICaller
  {
#region protected fields
    protected const string DEF_FILE_EXT = ".CAT";
    protected const string TEMPLATE_FILE = "Template.MDB";
    protected const string PRICES_TEMPLATE_FILE = "PricesTemplate.MDB";
    protected const string DEBUG_CAT_PATH = @"r:\WTUS\BRITETRO.CAT";  // used only for debugging purposes
    protected const string DEBUG_GENCAT_PATH = @"r:\WTUS\GENERATED.CAT";  // used only for debugging purposes
    protected const string DEBUG_PRICES_PATH = @"r:\WTUS\DATOS.PRI";  // used only for debugging purposes
    protected const string DEBUG_GENPRICES_PATH = @"r:\WTUS\GENERATED.PRI";  // used only for debugging purposes

    /// <summary>
    /// Marks that no owner has been chosen yet.
    /// </summary>
    private const int MISSED_OWNERNR = -1;

    protected const string groups_tblName = "Groups";
    protected const string groups_keyFieldName = "ID";
    protected const string link_prefix = "link_";

    private Datos.WTNT.Util.WTADODataProvider WTDPMainDB;
    protected Datos.WTNT.Util.WTADODataProvider WTDPCat;

    protected Datos.WTNT.Util.WTLanguage WTL;
    protected Datos.WTNT.Util.IProgressIndicator progressPrimary;
    protected Datos.WTNT.Util.IProgressIndicator progressSecondary;
    protected bool isNewer;
    // Used in scripts to not RequestUser selection for tables to import in dialogue window.
    protected bool BatchMode;

    /// <summary>
    /// These are cached for one InsertGroups run and shared by every Catalog instance. See
    /// InsertGroupLevel.
    /// </summary>
    private static string InsertQ = null;
    private static string UpdateQ = null;
#endregion

#region protected properties
    /// <summary>
    /// Subclasses may redirect all main-database access by overriding this. The setter does
    /// nothing.
    /// </summary>
    protected virtual Datos.WTNT.Util.WTDataProvider WTDP { get { return WTDPMainDB; } set { } }
    protected Datos.WTNT.Util.WTDataProvider LanriNorDP { get { return Datos.WTNT.Util.WTApplication.LanriNorDataProvider; } }

    private static readonly Datos.WTNT.Util.Logger log = Datos.WTNT.Util.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    public string FilePath { get; set; }
    public object Parent { get; set; } 
#endregion

#region protected methods
    protected int selectedOwnerNr = MISSED_OWNERNR;

    public Catalog()
    {
      this.FilePath = "";
      this.Parent = this;
    }
    ///<summary>
    ///Create instance and connect to target (=main) database
    ///</summary>
    public Catalog(Datos.WTNT.Util.WTDataProvider wtdp = null, Datos.WTNT.Util.IProgressIndicator progressIndicator = null, Datos.WTNT.Util.IProgressIndicator progressIndicatorSecondary = null,
      int _selectedOwnerNr = MISSED_OWNERNR, bool batchMode = false) : this()
    {
      WTDPMainDB = new Datos.WTNT.Util.WTADODataProvider(wtdp as Datos.WTNT.Util.WTOleDbDataProvider);

      WTDP.OpenConnection(true);

      Initialize(progressIndicator, progressIndicatorSecondary, _selectedOwnerNr, batchMode);
    }
    protected void Initialize(Datos.WTNT.Util.IProgressIndicator progressIndicator = null, Datos.WTNT.Util.IProgressIndicator progressIndicatorSecondary = null,
      int _selectedOwnerNr = MISSED_OWNERNR, bool batchMode = false)
    {
      WTL = Datos.WTNT.Util.WTLanguage.GetInstance("WTT");
      progressPrimary = progressIndicator ?? new Datos.WTNT.Util.DummyProgressIndicator();
      progressSecondary = progressIndicatorSecondary ?? new Datos.WTNT.Util.DummyProgressIndicator();
      selectedOwnerNr = _selectedOwnerNr;
      BatchMode = batchMode;
    }

    private void AskUserForFilePath(string title, string filter)
    {
      FilePath = Datos.WTNT.Util.WTForms.AskUserForOpenFilePath(Datos.WTNT.Util.WTDataPaths.Catalogs, title, filter);
      // The chosen folder becomes the default for the next catalog dialog.
      Datos.WTNT.Util.WTDataPaths.Catalogs = System.IO.Path.GetDirectoryName(FilePath) + System.IO.Path.DirectorySeparatorChar;
    }

    protected bool OpenMainCat()
    {
      if (this.FilePath.Length == 0)
      {
        try
        {
          this.AskUserForFilePath(this.WTL.GetMsgSafe(26, "Import Catalog"), "Catalog files (*.CAT)|*.cat");
        }
        catch (Datos.WTNT.Util.WTUserAbortException)
        {
          return false;
        }
      }
      this.OpenConnection();

      return WTDPCat.IsConnectionActive;
    }
    private void OpenConnection()
    {
      WTDPCat = new Datos.WTNT.Util.WTADODataProvider(this.FilePath);
      WTDPCat.OpenConnection(true);
    }
    private bool OpenPricesCat()
    {
      if (Datos.WTNT.Util.WTDebug.Is_alk_ws)
        this.FilePath = DEBUG_PRICES_PATH;

      if (this.FilePath == "")
      {
        try
        {
          this.AskUserForFilePath(this.WTL.GetMsgSafe(69, "Database with Prices"), "Prices databases (*.PRI)|*.pri");
        }
        catch (Datos.WTNT.Util.WTUserAbortException)
        {
          return false;
        }
      }
      this.OpenConnection();

      return WTDPCat.IsConnectionActive;
    }

#endregion

    public void ImportPrices()
    {
      if (!this.OpenPricesCat())
        return;

      WTEntities.OwnersPricesDefinition price_info = new WTEntities.OwnersPricesDefinition(WTDPCat, 0);
      try
      {
        // A price file may hold several owner price rows. Only the one with the last key is read.
        price_info.Nr = price_info.GetLastKey(selectQuery: null, forceRefresh: true);
        price_info.FillData(false);
      }
      catch (WTNT.Util.WTRecordNotFoundException)
      {
        WTNT.Util.WTForms.ShowErrorMessageBox(WTL.GetBoxMsgSafe(36, "Error executing the function! Reason unknown."), WTL);
         
        CloseCatConnection();
        return;
      }

      if (!WTNT.Util.WTDebug.Is_alk_local && DialogResult.OK != WTNT.Util.WTForms.ShowInfoOKCancelMessageBox(
          string.Format("{0}\n\n{1}\n{2}\n{3}", 
              WTL.GetMsgSafe(267, "Load the following price list file?"), 
              price_info.Description,
              price_info.PriceDate.ToShortDateString(),
              price_info.Currency
              ), 
          WTL.GetMessageHeader()))
      {
        CloseCatConnection();
        return;
      }
      try
      {
        Cursor.Current = Cursors.WaitCursor;
        this.progressPrimary.Show();
        this.progressPrimary.Init(3);
        this.progressPrimary.SetText(this.WTL.GetMsgSafe(420, "Initialization"));
        this.progressPrimary.PerformStep();
        this.progressPrimary.SetText(string.Format(this.WTL.GetMsgSafe(421, "Importing {0}"), this.WTL.GetMsgSafe(431, "Owner price information")));

        WTEntities.Owner owner = new Datos.ZendaVia.WTEntities.Owner(this.WTDP, price_info.Nr);
        try
        {
          owner.FillData();
        }
        catch (WTNT.Util.WTRecordNotFoundException)
        {
          WTNT.Util.WTForms.ShowErrorMessageBox(WTL.GetBoxMsgSafe(61, "Catalog data for this price list is not available in the database."), WTL);
          // This return still runs the finally block, so the cursor is reset and the catalog
          // connection is closed.
          return;
        }

        // при успешном обновлении цен ЗАМЕНЯЕМ данные в Owner на данные из прайса
        // т.е. перебигаем данные Нового каталога со Старым
        owner.Currency = price_info.Currency;
        // Price dates earlier than the application's minimum date are clamped up to that minimum
        // before being stored on the owner.
        owner.PriceDate = price_info.PriceDate < WTNT.Util.WTConst.DATETIME_MIN_VALUE ? WTNT.Util.WTConst.DATETIME_MIN_VALUE : price_info.PriceDate;
        owner.DBUpdate();
        this.progressPrimary.PerformStep();

        string[] linkedTables = { "link_Parts" };
        string[] localNames = { "Parts" };

        this.progressPrimary.SetText(string.Format(this.WTL.GetMsgSafe(421, "Importing {0}"), this.WTL.GetMsgSafe(433, "Prices")));

        WTNT.Util.GenericDataSource ds = new WTNT.Util.GenericDataSource(WTDP.ConnectionString);

        using (Datos.WTNT.Util.LinkedTablesAction lta = Datos.WTNT.Util.LinkedTablesAction.GetInstance(this.WTDPCat.ADOConnWrapper, linkedTables,
          ds.OdbcConnectionString, localNames))
        {
          // The key for the price update is the owner number already selected, not price_info.Nr.
          // price_info.Nr is used above only to check that the owner exists in the main database.
          object keyValue = selectedOwnerNr;
          ImportTableData(this.WTDPCat, "link_Parts", "PartsPrices", 
            updateQuery: CatalogProperties.Prices_SQL_UpdateQuery, 
            updateIncludeFields: CatalogProperties.Prices_Update_IncludeFields, 
            keyValue: keyValue);
        }
        progressPrimary.PerformStep();
      }
      finally
      {
        Cursor.Current = Cursors.Default;
        this.progressPrimary.Hide();
        CloseCatConnection();
      }
    }
    public void ImportCat()
    {
        try
        {
            if (Datos.WTNT.Util.WTDebug.Is_alk_local)
                this.FilePath = DEBUG_CAT_PATH;

            if (!this.OpenMainCat())
                throw new Datos.WTNT.Util.WTUserAbortException(this.WTL.GetMsgSafe(40, "Catalog file selection failed"));

            // The size check needs the catalog connection open, because it reads
            // WTDPCat.Datasource.
            if (!this.DBSizeAndCatSizeSumOK())
                throw new WTCatalogException("Catalog is too big for current database") { SuppressMsg = true };

            if (!BatchMode && !Datos.WTNT.Util.WTDebug.Is_alk_local &&
              DialogResult.OK != Datos.WTNT.Util.WTForms.ShowResultMessageBox(this.WTL.GetMsgSafe(87, "Depending on the catalog size, the import may take a long time." +
                                      " Start this function only if there is enough time."), WTL))
                throw new WTCatalogException("User aborted the operation") { SuppressMsg = true };

            if (!this.CatSuitsByVersion())
                throw new WTCatalogException("Catalog doesn't suit by version") { SuppressMsg = true };

            // Batch runs take the owner from the catalog without a dialog. Interactive runs
            // require the user to pick one, and cancelling aborts the import.
            if (BatchMode || Datos.WTNT.Util.WTDebug.Is_alk_local)
                this.GetOwnerNrFromCat();
            else
                if (!this.GetUserSelectedOwnerNr())
                throw new WTCatalogException("User aborted catalog selection") { SuppressMsg = true };

            List<string> tblsToImport = WTDPCat.ExcludeMissingTables(new string[] { "Owner", "MatchCodes", "Groups", "PartPics", "Parts", "Masks", "MasksSub" });
            

            try
            {
                this.ImportTables(tblsToImport);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                this.progressPrimary.Hide();
            }
        }
        catch (Datos.WTNT.Util.WTUserAbortException)
        {
            throw;
        }
        catch (WTCatalogException wtex)
        {
            Datos.WTNT.Util.WTDebug.Exception2Console(wtex);
            throw;
        }
        catch (System.Exception ex)
        {
            Datos.WTNT.Util.WTDebug.Exception2Console(ex);
            throw new WTCatalogException(string.Format(this.WTL.GetMsgSafe(45, "An error occured while importing a catalog{0}"),
                (FilePath.Length > 0 ? (": " + FilePath) : "")), ex);
        }
        finally
        {
            CloseCatConnection();
        }
    }
    private void GetOwnerNrFromCat()
    {
      int ownersCount = Convert.ToInt32(WTDPCat.ExecuteScalar("SELECT COUNT(*) AS owners FROM Owner;",
        WTDPCat.WTConnection));
      string sql;
      // When the catalog holds several owners, owner 1 is skipped and the first other owner number
      // returned by the query is used. If owner 1 is the only one, it is taken.
      if (ownersCount == 1)
        sql = "SELECT Nr FROM Owner;";
      else
        sql = "SELECT Nr FROM Owner WHERE Nr <> 1;";

      // With an empty Owner table the scalar is null and Convert.ToInt32 gives 0.
      this.selectedOwnerNr = Convert.ToInt32(WTDPCat.ExecuteScalar(sql, WTDPCat.WTConnection));
    }
    protected internal virtual void ImportTables(List<string> tbls)
    {
      string[] linkedTbls = Datos.WTNT.Util.StringExtensions.PrefixNames(link_prefix, tbls.ToArray());

      Datos.WTNT.Util.WTDebug.StartWatch(this.GetType());

      Cursor.Current = Cursors.WaitCursor;
      this.progressPrimary.Show();
      // The total is one initialization step plus one per table. The PartPics branch advances two
      // steps, so the bar can overrun by one.
      this.progressPrimary.Init(tbls.Count + 1);
      this.progressPrimary.SetText(this.WTL.GetMsgSafe(420, "Initialization"));
      this.progressPrimary.PerformStep();
      Datos.WTNT.Util.WTDebug.MarkLap(false);
      log.Debug("=================== Starting import");
      try
      {
        try
        {
          this.WTDPMainDB.ADOConnWrapper.Open();

          using (Datos.WTNT.Util.LinkedTablesAction lta = Datos.WTNT.Util.LinkedTablesAction.GetInstance(this.WTDPMainDB.ADOConnWrapper, linkedTbls, this.WTDPCat.Datasource, tbls.ToArray()))
          {
            if (tbls.Contains("Owner"))
            {
              // The comparison uses this catalog owner's ODate against owner 1 in the main
              // database. The result later decides whether the Datos match codes and pictures are
              // updated.
              this.isNewer = IsCatNewer(this.WTDPCat, this.WTDP);
              this.progressPrimary.SetText(string.Format(this.WTL.GetMsgSafe(421, "Importing {0}"), this.WTL.GetMsgSafe(424, "Owner")));
              InsertOwner();
              this.progressPrimary.PerformStep(); 
              log.Debug("=================== Owners imported for {0}ms", Datos.WTNT.Util.WTDebug.MarkLap(false));
            }
            if (tbls.Contains("MatchCodes"))
            {
              this.progressPrimary.SetText(string.Format(this.WTL.GetMsgSafe(421, "Importing {0}"), this.WTL.GetMsgSafe(425, "MatchCodes")));
              InsertMatchCodes();
              this.progressPrimary.PerformStep();
              log.Debug("=================== MatchCodes imported for {0}ms", Datos.WTNT.Util.WTDebug.MarkLap(false));
            }
            // The steps run in a fixed order: owner, match codes, groups, pictures, masks, parts.
            // Groups are inserted before the pictures and parts that import after them.
            if (tbls.Contains(groups_tblName))
            {
              this.progressPrimary.SetText(string.Format(this.WTL.GetMsgSafe(421, "Importing {0}"), this.WTL.GetMsgSafe(426, groups_tblName)));
              InsertGroups(this.WTDP, "link_Groups", groups_tblName);
              this.progressPrimary.PerformStep();
              log.Debug("=================== Groups imported for {0}ms, finishing", Datos.WTNT.Util.WTDebug.MarkLap(false));
            }
            if (tbls.Contains("PartPics"))
            {
              this.progressPrimary.SetText(string.Format(this.WTL.GetMsgSafe(421, "Importing {0}"), this.WTL.GetMsgSafe(428, "Pictures")));
              InsertPartPics();
              this.progressPrimary.PerformStep();

              this.progressPrimary.SetText(string.Format(this.WTL.GetMsgSafe(421, "Importing {0}"), this.WTL.GetMsgSafe(429, "New Datos Pictures")));
              InsertNewDatosPartPics();
              this.progressPrimary.PerformStep();
              log.Debug("=================== PartPics imported for {0}ms", Datos.WTNT.Util.WTDebug.MarkLap(false));
            }
            if (tbls.Contains("Masks"))
            {
              this.progressPrimary.SetText(string.Format(this.WTL.GetMsgSafe(421, "Importing {0}"), this.WTL.GetMsgSafe(435, "Masks")));

              // Masks are only imported from a catalog whose selected owner is 1. Other catalogs
              // still advance the progress step.
              if (selectedOwnerNr == WTEntities.Owner.DATOS_OWNERNR)
                InsertMasks(tbls.Contains("MasksSub"));
              this.progressPrimary.PerformStep();
              log.Debug("=================== Masks/MasksSub imported for {0}ms", Datos.WTNT.Util.WTDebug.MarkLap(false));
            }
            if (tbls.Contains("Parts"))
            {
              this.progressPrimary.SetText(string.Format(this.WTL.GetMsgSafe(421, "Importing {0}"), this.WTL.GetMsgSafe(427, "Components")));

              // UIDs are copied only when the catalog has UID values and the INI setting
              // TransferUID is "1". Otherwise UID stays excluded from both the update and the
              // insert.
              if (CatPartsHasUIDData() && WTApplication.IniFile.ReadValue("TransferUID", "0").Equals("1"))
                InsertParts(true);
              else
                InsertParts(false);
              this.progressPrimary.PerformStep();
              log.Debug("=================== Parts imported for {0}ms", Datos.WTNT.Util.WTDebug.MarkLap(false));
            }
          }
        }
        catch (System.Exception ex)
        {
          Datos.WTNT.Util.WTDebug.Exception2Console(ex);
          throw ex;
        }
      }
      finally
      {
        // в методе возле "WaitCursor.Current = Cursors.Default" могут случиться исключения,
        // из-за них соединение не будет закрыто
        if (WTDPMainDB.ADOConnWrapper.IsOpened)
          this.WTDPMainDB.ADOConnWrapper.Close();
        log.Debug("=================== Catalog import finished for {0}ms", Datos.WTNT.Util.WTDebug.StopWatch(false));
      }
    }
    protected void CloseCatConnection()
    {
      if (WTDPCat != null)
        WTDPCat.CloseConnection();
    }

    protected bool IsCatNewer(Datos.WTNT.Util.WTDataProvider cat, Datos.WTNT.Util.WTDataProvider wt)
    {
      bool isNewer = false;
      using (Datos.WTNT.Util.WTDataSet ownerSet = cat.OpenDataset(string.Format("SELECT ODate FROM Owner WHERE Nr={0}", selectedOwnerNr)))
      {
        using (Datos.WTNT.Util.WTDataSet userOwnerSet = wt.OpenDataset("SELECT ODate FROM Owner WHERE Nr=1"))
        {
          isNewer = ownerSet.GetFieldValueAsDateTime("ODate") > userOwnerSet.GetFieldValueAsDateTime("ODate");
        }
      }
      return isNewer;
    }
    protected bool RequestUserIfAddAndReplaceMasks()
    {
      return BatchMode ||
        Datos.WTNT.Util.WTDebug.Is_alk_local ||
        DialogResult.OK == Datos.WTNT.Util.WTForms.ShowResultMessageBox(WTL.GetMsgSafe(24, "Should the text in the user interface be replaced?"), WTL);     
    }
    private ulong InsertMasks(bool importMasksSub)
    {
      ulong recordsCounter = 0;
      bool addAndReplace = RequestUserIfAddAndReplaceMasks();

      // Time for Masks import
      recordsCounter = ImportTableData(this.WTDP, "Masks", "link_Masks",
        updateQuery: addAndReplace ? CatalogProperties.Masks_SQL_UpdateQuery : "",
        updateIncludeFields: "",
        updateExcludeFields: MaskUserFields(addAndReplace),
        insertQuery: CatalogProperties.Masks_SQL_InsertQuery,
        insertIncludeFields: "",
        insertExcludeFields: "",
        keyFieldName: "Nr");

      // Additionally import data to MasksSub, if requenstful.
      if(importMasksSub)
        recordsCounter += ImportTableData(this.WTDP, "MasksSub", "link_MasksSub",
          updateQuery: addAndReplace ? CatalogProperties.MasksSub_SQL_UpdateQuery : "",
          updateIncludeFields: "",
          updateExcludeFields: "",
          insertQuery: CatalogProperties.MasksSub_SQL_InsertQuery,
          insertIncludeFields: "",
          insertExcludeFields: "",
          keyFieldName: "Nr");

      return recordsCounter;
    }
    protected string MaskUserFields(bool addAndReplace)
    {
      string UserFieldExcludeFields = CatalogProperties.Masks_Update_ExcludeFields;
      if (addAndReplace && !BatchMode &&
        DialogResult.No == MessageBox.Show(this.WTL.GetMsgSafe(28, "Should the text in the userfields U1Cmt to U9Cmt be replaced?"), this.WTL.AppName,
          MessageBoxButtons.YesNo, MessageBoxIcon.Question))
      {
        // Do not replace user fields of the table Masks and MasksSub, if user has said so.
        UserFieldExcludeFields += (" " + CatalogProperties.Masks_Update_ExcludeUserFields);
      }
      return UserFieldExcludeFields.Trim();
    }
    private void InsertParts(bool dontExcludeUIDField)
    {
      string updateExcludeFields = dontExcludeUIDField ?
        RemoveFieldExclusion(CatalogProperties.Parts_Update_ExcludeFields, "UID") : CatalogProperties.Parts_Update_ExcludeFields;
      string insertExcludeFields = dontExcludeUIDField ?
        RemoveFieldExclusion(CatalogProperties.Parts_Insert_ExcludeFields, "UID") : CatalogProperties.Parts_Insert_ExcludeFields;
      
      object keyValue = selectedOwnerNr;
      ImportTableData(this.WTDP, "Parts", "link_Parts",
          updateQuery: CatalogProperties.Parts_SQL_UpdateQuery,
          updateIncludeFields: "",
          updateExcludeFields: updateExcludeFields,
          insertQuery: CatalogProperties.Parts_SQL_InsertQuery,
          insertIncludeFields: "",
          insertExcludeFields: insertExcludeFields,
          keyFieldName: groups_keyFieldName,
          keyValue: keyValue);

      // now update the UMDate field
      keyValue = 0;
      ImportTableData(this.WTDP, "Parts", "link_Parts",
          updateQuery: CatalogProperties.Parts_UMDate_SQL_UpdateQuery,
          updateIncludeFields: CatalogProperties.Parts_UMDate_Update_IncludeFields,
          keyValue: keyValue);
    }
    protected string RemoveFieldExclusion(string fields, string fieldToRemove)
    {
      // Padding with spaces makes the match exact on whole tokens, case-insensitive. With fields
      // "ID UID Nr", the padded text " ID UID Nr " finds " UID " at 3. Removing 4 characters from
      // index 4 leaves " ID Nr ", which trims to "ID Nr".
      int idx = (" " + fields + " ").IndexOf(" " + fieldToRemove + " ", StringComparison.InvariantCultureIgnoreCase);
      if (idx > -1)
        fields = (" " + fields + " ").Remove(idx + 1, fieldToRemove.Length + 1);
      return fields.Trim();
    }
    private void InsertPartPics()
    {
      object keyValue = selectedOwnerNr;
      ImportTableData(this.WTDP, "PartPics", "link_PartPics",
        updateQuery: CatalogProperties.PartPics_SQL_UpdateQuery,
        updateIncludeFields: CatalogProperties.PartPics_UpdateFields,
        insertQuery: CatalogProperties.PartPics_SQL_InsertQuery,
        keyFieldName: groups_keyFieldName,
        keyValue: keyValue);
    }
    private void InsertNewDatosPartPics()
    {
      object keyValue = selectedOwnerNr;
      ImportTableData(this.WTDP, "PartPics", "link_PartPics",
        updateQuery: "",
        updateIncludeFields: CatalogProperties.PartPics_UpdateFields,
        insertQuery: CatalogProperties.PartPics_DatosPartPics_InsertQuery,
        keyFieldName: groups_keyFieldName,
        keyValue: keyValue);

      if (isNewer)
      {
        keyValue = selectedOwnerNr;
        ImportTableData(this.WTDP, "PartPics", "link_PartPics",
          updateQuery: CatalogProperties.MCPP_Datos_UpdateQuery,
          updateIncludeFields: CatalogProperties.PartPics_UpdateFields,
          keyFieldName: groups_keyFieldName,
          keyValue: keyValue);
      }
    }

    private void InsertGroups(Datos.WTNT.Util.WTDataProvider targetWTDP, string fromGroupsTbl, string toGroupsTbl)
    {
				using(Datos.WTNT.Util.WTDataSet ds = targetWTDP.OpenDataset(string.Format("SELECT ID, GroupID FROM {0} WHERE OwnerNr={1} AND GroupID Is Null ORDER BY ID;", fromGroupsTbl, this.selectedOwnerNr)))
				{
          try
          {
            DataRowCollection rows = ds.GetRows();
            if (rows.Count > 0)
            {
              string updateUpperLevelQ = "";
              string insertUpperLevelQ = null;
              Queue<int> allAvailablePositions = null;
              int upperLevelRecords;

              // Calculate update query
              using (Datos.WTNT.Util.WTDataSet upperRowDS = targetWTDP.OpenDataset(string.Format("SELECT ID FROM {0} WHERE GroupID Is Null;", toGroupsTbl)))
              {
                upperLevelRecords = upperRowDS.GetRows().Count;

                if (upperLevelRecords > 0)
                {
                  // There are already some records at top level.
                  updateUpperLevelQ = BuildUpdateQuery(targetWTDP, CatalogProperties.Groups_SQL_UpdateUpperQuery, toGroupsTbl, fromGroupsTbl,
                    StringAsList(CatalogProperties.Groups_UpdateFields), StringAsList(""), groups_keyFieldName, 0);
                }
                else
                {
                  updateUpperLevelQ = BuildUpdateQuery(targetWTDP, CatalogProperties.Groups_SQL_UpdateNotUpperQuery, toGroupsTbl, fromGroupsTbl,
                    StringAsList(CatalogProperties.Groups_UpdateFields), StringAsList(""), groups_keyFieldName, 0);
                }
              }


              foreach (System.Data.DataRow row in rows)
              {
                // Update upper level
                if (targetWTDP.ExecuteNonQuery(updateUpperLevelQ, new string[] { "@ID" }, new object[] { row[groups_keyFieldName] }) == 0) // not updated
                {
                  // The insert query and the position queue are built lazily. This happens on the
                  // first row the update did not touch, so a catalog whose groups all exist
                  // already never asks for positions.
                  if (insertUpperLevelQ == "" || insertUpperLevelQ == null)
                  {
                    if (upperLevelRecords > 0)
                    {
                      insertUpperLevelQ = BuildInsertQuery(targetWTDP, CatalogProperties.Groups_SQL_InsertUpperQuery, toGroupsTbl, fromGroupsTbl,
                        StringAsList(CatalogProperties.Groups_InsertFields), StringAsList(""), groups_keyFieldName, 0);
                      // Top-level inserts into a table that already has top-level groups each take
                      // the next free position from this queue, one per inserted row. Dequeue
                      // throws if the import brings more new top-level groups than there are free
                      // positions.
                      allAvailablePositions = new Queue<int>(WTEntities.Group.GetAllAvailablePositions().Select(intw => intw.Value));
                    }
                    else
                    {
                      insertUpperLevelQ = BuildInsertQuery(targetWTDP, CatalogProperties.Groups_SQL_InsertNotUpperQuery, toGroupsTbl, fromGroupsTbl,
                        StringAsList(CatalogProperties.Groups_InsertFields), StringAsList(""), groups_keyFieldName, 0);
                      allAvailablePositions = null;
                    }
                  }
                  if (allAvailablePositions != null)
                    targetWTDP.ExecuteNonQuery(insertUpperLevelQ, new string[] { "@Pos", "@ID" },
                      new object[] { allAvailablePositions.Dequeue(), row[groups_keyFieldName] });
                  else
                    targetWTDP.ExecuteNonQuery(insertUpperLevelQ, new string[] { "@ID"}, new object[] { row[groups_keyFieldName] });
                }
                // Group the below group levels of the current group
                InsertGroupLevel(targetWTDP, Datos.WTNT.Util.WTDataProvider.GetFieldValueAsInt(row, groups_keyFieldName), fromGroupsTbl, toGroupsTbl);
              }
            }
          }
          finally
          {
            // Resetting the cached position list here runs even when the import throws. Otherwise
            // the next group import or delete would dequeue positions computed against an older
            // table state. The cached level queries are dropped for the same reason.
            WTEntities.Group.GetAllAvailablePositions(null, true);
            UpdateQ = null;
            InsertQ = null;
          }
				}
    }

    private void InsertGroupLevel(Datos.WTNT.Util.WTDataProvider targetWTDP, int group_id, string fromGroupsTbl, string toGroupsTbl)
    {
				// Children are matched by GroupID alone with no owner filter. The set of groups
				// comes from the roots selected for the owner in InsertGroups.
				using(Datos.WTNT.Util.WTDataSet ds = targetWTDP.OpenDataset(string.Format("SELECT ID, GroupID FROM {0} WHERE GroupID={1} ORDER BY ID;", fromGroupsTbl, group_id)))
				{
          DataRowCollection rows = ds.GetRows();
          if (rows.Count > 0)
          {
            // UpdateQ and InsertQ are static and built only once per InsertGroups run, from the
            // first table pair and field lists seen. Later calls in that run reuse that first
            // text, so they stay correct only while the table names and columns are the same.
            if (UpdateQ == null) // Init @UpdateQ by static field
            {
              // Calculate update query
              UpdateQ = BuildUpdateQuery(targetWTDP, CatalogProperties.Groups_SQL_UpdateNotUpperQuery, toGroupsTbl, fromGroupsTbl,
                StringAsList(CatalogProperties.Groups_UpdateFields), StringAsList(""), groups_keyFieldName, 0);
            }

            foreach (System.Data.DataRow row in rows)
            {
              // Update
              if (targetWTDP.ExecuteNonQuery(UpdateQ, new string[] { "@ID" }, new object[] { row[groups_keyFieldName] }) == 0) // not updated
              {
                if (InsertQ == null) // Init @InsertQ by static field
                {
                  // Calculate insert query
                  InsertQ = BuildInsertQuery(targetWTDP, CatalogProperties.Groups_SQL_InsertNotUpperQuery, toGroupsTbl, fromGroupsTbl,
                    StringAsList(CatalogProperties.Groups_InsertFields), StringAsList(""), groups_keyFieldName, 0);
                }
                targetWTDP.ExecuteNonQuery(InsertQ, new string[] { "@ID" }, new object[] { row[groups_keyFieldName] });
              }
              // Group the below group levels of the current group
              InsertGroupLevel(targetWTDP, Datos.WTNT.Util.WTDataProvider.GetFieldValueAsInt(row, groups_keyFieldName), fromGroupsTbl, toGroupsTbl);
            }
          }
				}
    }
    private void InsertOwner()
    {
      ImportTableData(this.WTDP, "Owner", "link_Owner",
        updateQuery: CatalogProperties.Owner_SQL_UpdateQuery,
        updateIncludeFields: CatalogProperties.Owner_UpdateFields,
        insertQuery: CatalogProperties.Owner_SQL_InsertQuery,
        insertIncludeFields: CatalogProperties.Owner_InsertFields,
        keyFieldName: "Nr",
        keyValue: selectedOwnerNr);
    }
    private void InsertMatchCodes()
    {
      object keyValue = selectedOwnerNr;
      ImportTableData(this.WTDP, "MatchCodes", "link_MatchCodes",
        updateQuery: CatalogProperties.MatchCodes_SQL_UpdateQuery,
        updateIncludeFields: CatalogProperties.MatchCodes_UpdateFields,
        insertQuery: CatalogProperties.MatchCodes_SQL_InsertQuery,
        insertIncludeFields: CatalogProperties.MatchCodes_InsertFields,
        keyFieldName: groups_keyFieldName,
        keyValue: keyValue);

      if (isNewer)
      {
        keyValue = selectedOwnerNr;
        ImportTableData(this.WTDP, "MatchCodes", "link_MatchCodes",
          updateQuery: CatalogProperties.MCPP_Datos_UpdateQuery,
          updateIncludeFields: CatalogProperties.MatchCodes_UpdateFields,
          keyFieldName: groups_keyFieldName,
          keyValue: keyValue);
      }
    }

    private ulong ImportTableData(Datos.WTNT.Util.WTDataProvider wtdp, string toTable, string fromTable
      , string updateQuery = "", string updateIncludeFields = "", string updateExcludeFields = ""
      , string insertQuery = "", string insertIncludeFields = "", string insertExcludeFields = ""
      , string keyFieldName = "ID", object keyValue = null)
    {
      // The counts come from ExecuteNonQuery and are cast to uint. The sum returned is rows
      // updated plus rows inserted, so one row can be counted twice.
      uint insertedRecords = 0;
      uint updatedRecords = 0;

      // Linked tables may not be visible right away. This waits up to 100 polls of 100 ms, about
      // 10 seconds. It then goes on anyway, and the query fails if the table is still missing.
      WaitUntilTableExists(wtdp, fromTable);


      // An empty template skips that half of the transfer. Callers pass "" to get insert-only or
      // update-only behaviour.
      if (updateQuery.Length != 0)
      {
        updatedRecords = (uint)wtdp.ExecuteNonQuery(BuildUpdateQuery(wtdp, updateQuery, toTable, fromTable,
          StringAsList(updateIncludeFields),
          StringAsList(updateExcludeFields), keyFieldName, keyValue));
      }

      if (insertQuery.Length != 0)
      {
        insertedRecords = (uint)wtdp.ExecuteNonQuery(BuildInsertQuery(wtdp, insertQuery, toTable, fromTable,
            StringAsList(insertIncludeFields),
            StringAsList(insertExcludeFields), keyFieldName, keyValue));
      }
      System.Windows.Forms.Application.DoEvents();
      log.Debug(string.Format("Copying data from {0} to {1}: {2} records inserted, {3} updated", fromTable, toTable, insertedRecords, updatedRecords));
      return insertedRecords + updatedRecords;
    }
    private void WaitUntilTableExists(Datos.WTNT.Util.WTDataProvider wtdp, string fromTable, int timeOut = 100)
    {
      while (!wtdp.TableExists(fromTable, true) && timeOut > 0)
      {
        System.Threading.Thread.Sleep(100);
        System.Windows.Forms.Application.DoEvents();
        timeOut--;
      }
    }
    protected List<string> StringAsList(string tokens)
    {
      // Tokens split on spaces and commas, and square brackets are removed. For example, "[Nr],
      // Symbol" becomes Nr and Symbol. An empty string gives an empty list, which GetQueryFields
      // reads as "all fields".
      if (tokens.Length == 0) return new List<string>(0);

      string[] idf = tokens.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

      return idf.Select(token => token.UnwrapSquareBrackets()).ToList<string>();
    }
#region Sql Query Builders
		private static string BuildInsertQuery(Datos.WTNT.Util.WTDataProvider wtdp, string queryTpl, string toTable, string fromTable,
			List<string> includedFields, List<string> excludedFields, string keyFieldName, object keyValue)
		{
      List<string> sameFields = GetQueryFields(wtdp, toTable, fromTable, includedFields, excludedFields);

      // e.g. Fields="........Nr,Symbol,Name,........", FieldsFormatted="........[Nr],[Symbol],[Name],........"
      string fieldsFormatted = string.Join(",", sameFields.Select(fld => string.Format("[{0}]", fld)).ToArray());

      // columnName are taken from 'fromTable', and also these names are added to the formats `cat.[columnNames]`
      // e.g. FieldsToAppendPrefix="........cat.[Nr],cat.[Symbol],cat.[Name],........"
      string prefixedFieldsFormatted = string.Join(",", sameFields.Select(fld => string.Format("cat.[{0}]", fld)).ToArray());

			return GetTransferQuery(queryTpl, toTable, fromTable, keyFieldName, fieldsFormatted, prefixedFieldsFormatted, keyValue);
		}
		private static string BuildUpdateQuery(Datos.WTNT.Util.WTDataProvider wtdp, string queryTpl, string toTable, string fromTable,
			List<string> includedFields, List<string> excludedFields, string keyFieldName, object keyValue)
		{
      List<string> sameFields = GetQueryFields(wtdp, toTable, fromTable, includedFields, excludedFields);

      // Format is a string 'wt.FieldName=cat.FieldName'
      string fieldsFormatted = string.Join(",", sameFields.Select(fld => string.Format("wt.[{0}]=cat.[{0}]", fld)).ToArray());

      return GetTransferQuery(queryTpl, toTable, fromTable, keyFieldName, fieldsFormatted, keyValue);
		}
		private static string GetTransferQuery(string queryTemplate, string toTable, string fromTable, string keyFieldName,
			string queryFieldsFormatted, string queryPrefixedFieldsFormatted, object keyValue)
		{
			// Template placeholders: {0} is the target table, {1} the source table, {2} the key
			// field, {3} the field list, {4} the key value and {5} the cat.-prefixed field list.
			// Update queries pass "" for {5}.
			return string.Format(queryTemplate, toTable, fromTable, keyFieldName, queryFieldsFormatted, keyValue, queryPrefixedFieldsFormatted);
		}
		private static string GetTransferQuery(string queryTemplate, string toTable, string fromTable, string keyFieldName,
			string queryFieldsFormatted, object keyValue)
		{
			return GetTransferQuery(queryTemplate, toTable, fromTable, keyFieldName, queryFieldsFormatted, "", keyValue);
		}
		private static List<string> GetQueryFields(Datos.WTNT.Util.WTDataProvider wtdp, string table1Name, string table2Name,
			List<string> includedFields, List<string> excludedFields)
		{
			// Only columns present in both tables are transferred. The exclusion list wins over
			// the inclusion list, and matching ignores case.
			return Datos.WTNT.Util.WTDataProvider.GetSameColumns(
				wtdp.GetColumns(table1Name), wtdp.GetColumns(table2Name))
				.Where(fld =>
          (
            // Exclusion list
            !excludedFields.Contains(fld, StringComparison.InvariantCultureIgnoreCase)
          )
          &&
          (
            // Empty inclusion list takes all fields
            (0 == includedFields.Count) ||

            // ELSE inclusion list contains specific field names
            includedFields.Contains(fld, StringComparison.InvariantCultureIgnoreCase)
          )
        )
				.ToList<string>();
		}
#endregion 

		protected bool CatPartsHasUIDData()
		{
			if (!WTDPCat.GetColumns("Parts").Contains("UID"))
				return false;
			// With AND, only a row whose UID is neither null nor empty satisfies the condition.
			// Null comes back when no row matches.
			object commonCheck = WTDPCat.ExecuteScalar("SELECT TOP 1 Parts.UID FROM Parts WHERE (((Parts.UID) Is Not Null)) AND (((Parts.UID)<>''))");
			return (commonCheck != null);
		}

    protected bool GetUserSelectedOwnerNr()
    {
      SelectOwnerForm sof = new SelectOwnerForm(this, WTDPCat, this.WTL);
      sof.DataChanged += new EventHandler<WTNT.Util.SearchValueEventArgs<Object>>(OwnerSelected);
      return (sof.ShowDialog() == DialogResult.OK);
    }
    private void OwnerSelected(object sender, WTNT.Util.SearchValueEventArgs<Object> e)
    {
      SetSelectedOwnerNr(e.ValueAsInt);
    }
    internal bool CatSuitsByVersion()
    {
      WTEntities.WTData cat_wtd = new WTEntities.WTData(WTDPCat);
      cat_wtd.FillData();

      WTEntities.LanriNorWTData wtd = new WTEntities.LanriNorWTData(LanriNorDP);
      wtd.FillData();

      return CatSuitsByVersion(wtd, cat_wtd, this.WTL);
    }

    public static bool CatSuitsByVersion(WTEntities.WTData wtd, WTEntities.WTData cat_wtd, WTNT.Util.WTLanguage wtl)
    {
      // A null language object means no message boxes, so the check can run without UI.
      bool testing_mode = wtl == null;
      // Catalog main version newer than the program is rejected. An older main version is rejected
      // only when it is 1 with a minor version below 15. With equal main versions, only a newer
      // minor version is rejected.
      if (wtd.MainVersion < cat_wtd.MainVersion)
      {
        if (!testing_mode)
          Datos.WTNT.Util.WTForms.ShowErrorMessageBox(wtl.GetBoxMsgSafe(67, "The catalog version is newer than the LanriNor version. Get an new LanriNor version."), wtl);
        return false;
      }
      if (wtd.MainVersion > cat_wtd.MainVersion)
      {
        if (cat_wtd.MainVersion == 1 && cat_wtd.Version < 15)
        {
          if (!testing_mode)
            Datos.WTNT.Util.WTForms.ShowErrorMessageBox(wtl.GetBoxMsgSafe(23, "The catalog version is outdated. Please get an updated version.\r\n\r\nRequirement: Structure version 1.15"), wtl);
          return false;
        }
      }
      else
        if (wtd.Version < cat_wtd.Version)
      {
        if (!testing_mode)
          Datos.WTNT.Util.WTForms.ShowErrorMessageBox(wtl.GetBoxMsgSafe(67, "The catalog version is newer than the LanriNor version. Get an new LanriNor version."), wtl);
        return false;
      }
      return true;
    }
    public bool DBSizeAndCatSizeSumOK()
    {
      Datos.WTNT.Util.DataSourceDBInfo dsdbi = new Datos.WTNT.Util.DataSourceDBInfo(WTDP);

      float size = 0f, free_space = 0f;
      string[] catName = new string[0];

      if (!dsdbi.SizeInfo(ref size, ref free_space, ref catName))
        throw new Datos.WTNT.Util.WTDataException("Error while reading DB info of datasource");

      string catPath = WTDPCat.Datasource;

      if (!System.IO.File.Exists(catPath))
        throw new Datos.WTNT.Util.WTDataException("Catalog file '" + catPath + "' doesn't exist");

      System.IO.FileInfo catfi = new System.IO.FileInfo(catPath);

      // Both sizes are compared in gigabytes, as the file length is divided by 1024 three times.
      // The file size added to the current size must stay below the reported free space.
      if (size + catfi.Length / 1024f / 1024f / 1024f >= free_space)
      {
        Datos.WTNT.Util.WTForms.ShowErrorMessageBox(
          String.Format(WTL.GetBoxMsgSafe(68, "The {0} database doesn't have enough free space to import the catalog.\n\nTo create free space, you can\n- delete unused catalogs or\n- migrate the database to {1}"),
        dsdbi.TypeAsString(), String.Join(" / ", catName)), WTL);
        return false;
      }
      return true;
    }
    public void Update(object result)
    {
      SetSelectedOwnerNr(Convert.ToInt32(result));
    }
    protected void SetSelectedOwnerNr(int ownerNr)
    {
      // The selection is also stored in the shared user selections so that other parts of the
      // application see the same owner.
      selectedOwnerNr = Datos.WTNT.Util.AppUserSelections.GetInstance().SelOwnerNr = ownerNr;
    }
    public void DeleteCat()
    {
      // The owner number is captured before the confirmation, so a selection change during the
      // dialog does not affect this delete.
      int ownerNr = selectedOwnerNr;
      if (!Datos.WTNT.Util.WTDebug.Is_alk_local &&
        DialogResult.OK != Datos.WTNT.Util.WTForms.ShowWarningMessageBox(
        WTL.GetMsgSafe(88, "Depending on the catalog size, deleting may take a long time. Start this function only if there is enough time."), WTL))
        throw new Datos.WTNT.Util.WTUserAbortException();

      // All reference checks run before any row is deleted. The deletion order is parts, pictures,
      // groups, match codes, owner, so dependent rows go before the owner row.
      if (CatRefsFound(ownerNr, "Machines", "Clutch", "Name"))
        throw new Datos.WTNT.Util.WTOperationDeniedException("Operation denied as catalog references found in Machines.Clutch");
      if (CatRefsFound(ownerNr, "Machines", "MatchC", "Name"))
        throw new Datos.WTNT.Util.WTOperationDeniedException("Operation denied as catalog references found in Machines.MatchC");
      if (CatRefsFound(ownerNr, "ToolParts", "PartID", "ToolNr"))
        throw new Datos.WTNT.Util.WTOperationDeniedException("Operation denied as catalog references found in ToolParts.PartID");
      if (CatRefsFound(ownerNr, "Actions", "PartID", "Nr"))
        throw new Datos.WTNT.Util.WTOperationDeniedException("Operation denied as catalog references found in Actions.PartID");

      string[] ownerNrParam = { "@OwnerNr" };
      object[] ownerNrVal = { ownerNr };
      try
      {
        Cursor.Current = Cursors.WaitCursor;
        this.progressPrimary.Show();
        this.progressPrimary.Init(6);
        this.progressPrimary.SetText(WTL.GetMsgSafe(420, "Initialization"));
        this.progressPrimary.PerformStep();

        this.progressPrimary.SetText(string.Format(WTL.GetMsgSafe(423, "Deleting {0}"), WTL.GetMsgSafe(427, "Components")));
        log.Info(string.Format("Parts: {0} records deleted", WTDP.ExecuteNonQuery("DELETE FROM Parts WHERE OwnerNr=@OwnerNr;", ownerNrParam, ownerNrVal)));
        this.progressPrimary.PerformStep();
        this.progressPrimary.SetText(string.Format(WTL.GetMsgSafe(423, "Deleting {0}"), WTL.GetMsgSafe(428, "Pictures")));
        log.Info(string.Format("PartPics: {0} records deleted", WTDP.ExecuteNonQuery("DELETE FROM PartPics WHERE OwnerNr=@OwnerNr;", ownerNrParam, ownerNrVal)));
        this.progressPrimary.PerformStep();
        this.progressPrimary.SetText(string.Format(WTL.GetMsgSafe(423, "Deleting {0}"), WTL.GetMsgSafe(426, groups_tblName)));
        log.Info(string.Format("Groups: {0} records deleted", DeleteGroups(ownerNr)));
        // Group deletion frees top-level positions, so the cached list of free positions is
        // dropped.
        Datos.ZendaVia.WTEntities.Group.GetAllAvailablePositions(null, true);
        this.progressPrimary.PerformStep();
        this.progressPrimary.SetText(string.Format(WTL.GetMsgSafe(423, "Deleting {0}"), WTL.GetMsgSafe(425, "MatchCodes")));
        log.Info(string.Format("MatchCodes: {0} records deleted", WTDP.ExecuteNonQuery("DELETE FROM MatchCodes WHERE OwnerNr=@OwnerNr;", ownerNrParam, ownerNrVal)));
        this.progressPrimary.PerformStep();
        this.progressPrimary.SetText(string.Format(WTL.GetMsgSafe(423, "Deleting {0}"), WTL.GetMsgSafe(424, "Owner")));
        log.Info(string.Format("Owner: {0} records deleted", WTDP.ExecuteNonQuery("DELETE FROM Owner WHERE Nr=@OwnerNr;", ownerNrParam, ownerNrVal)));
        this.progressPrimary.PerformStep();
      }
      catch
      {
        throw;
      }
      finally
      {
        Cursor.Current = Cursors.Default;
        this.progressPrimary.Hide();
      }
    }

    private int DeleteGroups(int ownerNr)
    {
      int numLevelsDeleted = 0;

      using (Datos.WTNT.Util.WTDataSet ds = WTDP.OpenDataset(string.Format("SELECT ID, GroupID FROM Groups WHERE (OwnerNr = {0}  AND GroupID IS NULL)", ownerNr)))
      {
        if (!ds.IsEmpty())
        {
          foreach (System.Data.DataRow row in ds.GetRows())
          {
            numLevelsDeleted += DeleteGroupsLevel(Datos.WTNT.Util.WTDataProvider.GetFieldValueAsInt(row, groups_keyFieldName));
          }
        }
      }
      // Top-level groups are deleted only after all their descendants. Each count includes the
      // rows removed at every level below it.
      return numLevelsDeleted + WTDP.ExecuteNonQuery(string.Format("DELETE FROM Groups WHERE (OwnerNr = {0}  AND GroupID IS NULL)", ownerNr));
    }
    private int DeleteGroupsLevel(int groupId)
    {
      int numLevelsDeleted = 0;
      using (Datos.WTNT.Util.WTDataSet ds = WTDP.OpenDataset(string.Format("SELECT ID, GroupID FROM Groups WHERE GroupID = {0}", groupId)))
      {
        if (!ds.IsEmpty())
        {
          foreach (System.Data.DataRow row in ds.GetRows())
          {
            numLevelsDeleted += DeleteGroupsLevel(Datos.WTNT.Util.WTDataProvider.GetFieldValueAsInt(row, groups_keyFieldName));
          }
        }
      }
      // The SQL names @groupId but the parameter is passed as "GroupID". Binding depends on how
      // the provider matches names or positions.
      return numLevelsDeleted + WTDP.ExecuteNonQuery("DELETE FROM Groups WHERE GroupID = @groupId", new string[] { "GroupID" }, new object[] { groupId });
    }
    private bool CatRefsFound(int ownerNr, string tableName, string refFieldName, string descriptionFieldName)
    {
      // Owner numbers map to a 65536-wide reference band centred on ownerNr*65536, covering
      // offsets Int16.MinValue to Int16.MaxValue. For owner 2 that is 131072-32768 = 98304 up to
      // 131072+32767 = 163839. Any value in that band in the given column counts as a reference to
      // this catalog.
      int minRef = ownerNr * WTEntities.FKOwner.OwnerNrFactor + Int16.MinValue;
      int maxRef = ownerNr * WTEntities.FKOwner.OwnerNrFactor + Int16.MaxValue;
      string selectRefsQuery = string.Format("SELECT {0}, {1} FROM {2} WHERE {0}>={3} AND {0}<={4}",
        refFieldName, descriptionFieldName, tableName, minRef, maxRef);
      using (Datos.WTNT.Util.WTDataSet ds = WTDP.OpenDataset(selectRefsQuery))
      {
        if (ds.IsEmpty())
          return false;

        string msg_template = WTL.GetMsgSafe(25, "Catalog can not be deleted, there are {0} records \nin the folder \"- {1} -\" referring to it.\n\nDo you want to view these records?");
        string msg_tableName = tableName;
        if (tableName.ToUpper() == "PARTS")
          msg_tableName = WTL.GetMsgSafe(20, tableName);
        else if (tableName.ToUpper() == "TOOLPARTS" || tableName.ToUpper() == "TOOLS")
          msg_tableName = WTL.GetMsgSafe(21, tableName);

        if (DialogResult.OK == Datos.WTNT.Util.WTForms.ShowResultMessageBox(
          string.Format(msg_template, ds.GetRows().Count, msg_tableName), WTL))
        {
          // show records
          HashSet<string> descriptions = new HashSet<string>();
          foreach (System.Data.DataRow row in ds.GetRows())
          {
            descriptions.Add(row[descriptionFieldName].ToString());
          }
          Datos.WTNT.Util.WTForms.ShowInfoMessageBox(String.Format("{0}:\n{1}", descriptionFieldName, String.Join("\n", descriptions.ToArray())), WTL);
        }
        return true;
      }
    }


    private void AskUserForOutFilePath(string title, string filter)
    {
      FilePath = Datos.WTNT.Util.WTForms.AskUserForSaveFilePath(Datos.WTNT.Util.WTDataPaths.Catalogs, title, filter);
    }
    private bool OpenExportCat(string title, string filter, string fileExtension, string templateFilePath)
    {
      // An empty path asks the user. Cancelling or entering a name whose extension does not match,
      // compared in upper case, shows an error and returns false.
      if (this.FilePath == "")
        AskUserForOutFilePath(title, filter);

      if (this.FilePath == "" ||
        System.IO.Path.GetExtension(this.FilePath).ToUpper() != fileExtension)
      {
        Datos.WTNT.Util.WTForms.ShowErrorMessageBox(WTL.GetBoxMsgSafe(21, "File name is not valid."), WTL);
        return false;
      }

      try
      {
				// The template file overwrites any existing file at the chosen path. With no
				// template, an empty MDB is created instead.
				if (templateFilePath.Length > 0)
					System.IO.File.Copy(System.IO.Path.Combine(Datos.WTNT.Util.WTIO.CurrentLanriNorRootDirectory, templateFilePath), FilePath, true);
				else
					Datos.WTNT.Util.WTADOExtensions.CreateMdb(FilePath);

				OpenConnection();
        return true;
      }
      catch (Exception ex)
      {
        Datos.WTNT.Util.WTForms.ShowErrorMessageBox(WTL.GetMsgSafe(400, "An error has occured: ") + "\n\n" + ex.Message, WTL);
        return false;
      }
    }

    private bool OpenExportCat()
    {
      if (Datos.WTNT.Util.WTDebug.Is_alk_ws)
        this.FilePath = DEBUG_GENCAT_PATH;

      return this.OpenExportCat(WTL.GetMsgSafe(27, "Generate Catalog"), "Catalog files (*.CAT)|*.cat", DEF_FILE_EXT, TEMPLATE_FILE);
    }
    private bool OpenExportPricesCat()
    {
      if (Datos.WTNT.Util.WTDebug.Is_alk_ws)
        this.FilePath = DEBUG_GENPRICES_PATH;

      return this.OpenExportCat(WTL.GetMsgSafe(69, "Database with Prices"), "Prices files (*.PRI)|*.pri", ".PRI", PRICES_TEMPLATE_FILE);
    }

    private void GenMaskSub()
    {
      ImportTableData(this.WTDPCat, "MasksSub", "link_MasksSub",
        updateQuery: "",
        updateIncludeFields: "",
        updateExcludeFields: "",
        insertQuery: CatalogProperties.MasksSub_SQL_InsertQuery,
        insertIncludeFields: "",
        insertExcludeFields: "",
        keyFieldName: "Nr");

    }
    private void GenMasks()
    {
      ImportTableData(this.WTDPCat, "Masks", "link_Masks",
        updateQuery: "",
        updateIncludeFields: "",
        updateExcludeFields: "",
        insertQuery: CatalogProperties.Masks_SQL_InsertQuery,
        insertIncludeFields: "",
        insertExcludeFields: "",
        keyFieldName: "Nr");

    }

    private void GenMatchCodes()
    {
      ImportTableData(this.WTDPCat, "MatchCodes", "link_MatchCodes",
        updateQuery: "",
        updateIncludeFields: "",
        updateExcludeFields: "",
        insertQuery: CatalogProperties.MatchCodes_SQL_InsertQuery, 
        insertIncludeFields: CatalogProperties.MatchCodes_InsertFields, 
        insertExcludeFields: "",
        keyFieldName: groups_keyFieldName,
        keyValue: selectedOwnerNr);
    }
    private void GenOwner()
    {
      string db_tblName = "Owner";
      string link_db_tblName = link_prefix + db_tblName;

      ImportTableData(this.WTDPCat, db_tblName, link_db_tblName,
        updateQuery: "",
        updateIncludeFields: "",
        updateExcludeFields: "",
        insertQuery: CatalogProperties.GenOwner_SQL_InsertQuery,
        insertIncludeFields: CatalogProperties.Owner_InsertFields,
        insertExcludeFields: "",
        keyFieldName: "Nr",
        keyValue: selectedOwnerNr);

      // Exporting a non-Datos catalog also writes owner 1, using the Datos field list. That keeps
      // the Datos owner row present in the generated file.
      if (selectedOwnerNr != 1)
        ImportTableData(this.WTDPCat, db_tblName, link_db_tblName,
          updateQuery: "",
          updateIncludeFields: "",
          updateExcludeFields: "",
          insertQuery: CatalogProperties.GenOwner_SQL_InsertQuery,
          insertIncludeFields: CatalogProperties.DatosOwner_InsertFields,
          insertExcludeFields: "",
          keyFieldName: "Nr",
          keyValue: 1);
    }
    private void GenWTData()
    {
      ImportTableData(this.WTDPCat, "WTData", "link_WTData",
        updateQuery: "",
        updateIncludeFields: "",
        updateExcludeFields: "",
        insertQuery: CatalogProperties.WTData_SQL_InsertQuery,
        insertIncludeFields: CatalogProperties.WTData_InsertFields,
        insertExcludeFields: "",
        keyFieldName: "Release",
        keyValue: selectedOwnerNr);
    }

    private void GenGroups()
    {
      Datos.ZendaVia.WTEntities.Group g = new Datos.ZendaVia.WTEntities.Group(this.WTDP, 0);

      // If the blob sizes are too large and the user declines, nothing is exported. The empty
      // block is the "skip" branch.
      if (!g.IsBLOBSizeAcceptable("Pic", "OwnerNr = " + selectedOwnerNr) &&
        DialogResult.OK != Datos.WTNT.Util.WTForms.ShowResultMessageBox(WTL.GetMsgSafe(91, "Continue anyway?"), WTL))
      {}
      else
        this.InsertGroups(this.WTDPCat, "link_Groups", groups_tblName);
    }

    private void GenPartPics()
    {
      Datos.ZendaVia.WTEntities.PartPic pp = new Datos.ZendaVia.WTEntities.PartPic(this.WTDP, 0);

      // The non-short-circuit & checks all three picture columns, so each check runs even after
      // one fails.
      if (!(pp.IsBLOBSizeAcceptable("PicDetail", "OwnerNr = " + selectedOwnerNr) &
      pp.IsBLOBSizeAcceptable("PicDraft1", "OwnerNr = " + selectedOwnerNr) &
      pp.IsBLOBSizeAcceptable("PicDraft2", "OwnerNr = " + selectedOwnerNr)) &&
        DialogResult.OK != Datos.WTNT.Util.WTForms.ShowResultMessageBox(WTL.GetMsgSafe(91, "Continue anyway?"), WTL))
      {}
      else
      {
        object keyValue = selectedOwnerNr;
        ImportTableData(this.WTDPCat, "PartPics", "link_PartPics",
          updateQuery: "",
          updateIncludeFields: "",
          updateExcludeFields: "",
          insertQuery: CatalogProperties.PartPics_SQL_InsertQuery,
          insertIncludeFields: "",
          insertExcludeFields: "",
          keyFieldName: groups_keyFieldName,
          keyValue: keyValue);
      }
    }
    private void GenDatosPartPics()
    {
      object keyValue = selectedOwnerNr;
      ImportTableData(this.WTDPCat, "PartPics", "link_PartPics",
        updateQuery: "",
        updateIncludeFields: "",
        updateExcludeFields: "",
        insertQuery: CatalogProperties.PartPics_GenDatosPartPics_InsertQuery,
        insertIncludeFields: "",
        insertExcludeFields: "",
        keyFieldName: groups_keyFieldName,
        keyValue: keyValue);
    }

    private void GenParts(bool dontExcludeUIDField)
    {
      string insertExcludeFields = dontExcludeUIDField ?
        RemoveFieldExclusion(CatalogProperties.Parts_Insert_ExcludeFields, "UID") : CatalogProperties.Parts_Insert_ExcludeFields;

      object keyValue = selectedOwnerNr;
      ImportTableData(this.WTDPCat, "Parts", "link_Parts",
        updateQuery: "",
        updateIncludeFields: "",
        updateExcludeFields: "",
        insertQuery: CatalogProperties.Parts_SQL_InsertQuery,
        insertIncludeFields: "",
        insertExcludeFields: insertExcludeFields,
        keyFieldName: groups_keyFieldName,
        keyValue: keyValue);
    }
    private bool OwnerPartsHaveUIDData()
    {
			if (!WTDP.GetColumns("Parts").Contains("UID"))
				return false;
			// With AND, only a non-null, non-empty UID for this owner matches.
			Datos.WTNT.Util.WTDataSet ds = WTDP.OpenDataset("SELECT TOP 1 Parts.UID FROM Parts " +
        "WHERE ((Parts.UID Is Not Null) AND (Parts.UID <> '')) AND Parts.OwnerNr = " + selectedOwnerNr);
      return !ds.IsEmpty();
    }
    public void ExportCat()
    {
      try
      {
        if (this.OpenExportCat())
        {
					string db_tblName = "WTData";
          string[] localNames = { db_tblName, "Owner", "MatchCodes", groups_tblName, "PartPics", "Parts", "Masks", "MasksSub" };
          string[] linkedTables = Datos.WTNT.Util.StringExtensions.PrefixNames(link_prefix, localNames);
          try
          {
            Cursor.Current = Cursors.WaitCursor;
            this.progressPrimary.Show();
            // The bar has ten steps: initialization plus nine table exports.
            this.progressPrimary.Init(10);
            this.progressPrimary.SetText(this.WTL.GetMsgSafe(420, "Initialization"));
            this.progressPrimary.PerformStep();
            WTNT.Util.GenericDataSource ds = new WTNT.Util.GenericDataSource(WTDP.ConnectionString);

            using (Datos.WTNT.Util.LinkedTablesAction lta =
              Datos.WTNT.Util.LinkedTablesAction.GetInstance(this.WTDPCat.ADOConnWrapper, linkedTables, ds.OdbcConnectionString, localNames))
            {
              this.progressPrimary.SetText(string.Format(this.WTL.GetMsgSafe(422, "Exporting {0}"), this.WTL.GetMsgSafe(432, db_tblName)));
              GenWTData();
              progressPrimary.PerformStep();

              this.progressPrimary.SetText(string.Format(this.WTL.GetMsgSafe(422, "Exporting {0}"), this.WTL.GetMsgSafe(424, "Owner")));
              GenOwner();
              progressPrimary.PerformStep();
              this.progressPrimary.SetText(string.Format(this.WTL.GetMsgSafe(422, "Exporting {0}"), this.WTL.GetMsgSafe(426, groups_tblName)));
              GenGroups();
              progressPrimary.PerformStep();
              this.progressPrimary.SetText(string.Format(this.WTL.GetMsgSafe(422, "Exporting {0}"), this.WTL.GetMsgSafe(425, "MatchCodes")));
              GenMatchCodes();
              progressPrimary.PerformStep();
              this.progressPrimary.SetText(string.Format(this.WTL.GetMsgSafe(422, "Exporting {0}"), this.WTL.GetMsgSafe(435, "Masks")));
              GenMasks();
              progressPrimary.PerformStep();
              this.progressPrimary.SetText(string.Format(this.WTL.GetMsgSafe(422, "Exporting {0}"), this.WTL.GetMsgSafe(436, "MasksSub")));
              GenMaskSub();
              progressPrimary.PerformStep();
              this.progressPrimary.SetText(string.Format(this.WTL.GetMsgSafe(422, "Exporting {0}"), this.WTL.GetMsgSafe(428, "Pictures")));
              GenPartPics();
              progressPrimary.PerformStep();
              this.progressPrimary.SetText(string.Format(this.WTL.GetMsgSafe(422, "Exporting {0}"), this.WTL.GetMsgSafe(430, "Datos Pictures")));
              // Datos pictures are exported separately only for catalogs other than owner 1.
              if (selectedOwnerNr != 1)
                GenDatosPartPics();
              progressPrimary.PerformStep();
              this.progressPrimary.SetText(string.Format(this.WTL.GetMsgSafe(422, "Exporting {0}"), this.WTL.GetMsgSafe(427, "Components")));
              
              if (OwnerPartsHaveUIDData() && WTApplication.IniFile.ReadValue("TransferUID", "0").Equals("1"))
                GenParts(true);
              else
                GenParts(false);
              progressPrimary.PerformStep();
            }
          }
          catch (System.Exception ex)
          {
            Datos.WTNT.Util.WTDebug.Exception2Console(ex);
            throw ex;
          }
          finally
          {
            Cursor.Current = Cursors.Default;
            this.progressPrimary.Hide();
          }
        }
      }
      catch (Datos.WTNT.Util.WTUserAbortException)
      {
        throw;
      }
      catch (System.Exception ex)
      {
        throw new WTCatalogException("Catalog error happened. See inner exception for details.", ex);
      }
      finally
      {
        CloseCatConnection();
      }
    }

		private void GenOwnerPriceInfo()
		{
			// The price file's OwnerPrices is filled from the main Owner table, linked as
			// link_Owner.
			ImportTableData(this.WTDPCat, "OwnerPrices", "link_Owner",
				updateQuery: "",
				updateIncludeFields: "",
				updateExcludeFields: "",
				insertQuery: CatalogProperties.GenOwnerInfo_SQL_InsertQuery,
				insertIncludeFields: CatalogProperties.GenOwnerInfo_InsertFields,
				insertExcludeFields: "",
				keyFieldName: "Nr",
				keyValue: selectedOwnerNr);
		}

		private void GenPartsPrices()
		{
			ImportTableData(this.WTDPCat, "PartsPrices", "link_Parts",
				updateQuery: "",
				updateIncludeFields: "",
				updateExcludeFields: "",
				insertQuery: CatalogProperties.GenPartsPrices_SQL_InsertQuery,
				insertIncludeFields: CatalogProperties.GenPartsPrices_InsertFields,
				insertExcludeFields: "",
				keyFieldName: groups_keyFieldName,
				keyValue: selectedOwnerNr);
		}
		public void ExportPrices()
		{
      // The log wraps the prices export from start to end, and failures are rethrown wrapped in
      // WTCatalogException after they are logged.
      log.Info(" === Prices export requested");
      try
			{
				if (this.OpenExportPricesCat())
				{
          log.Info(" === Exporting prices to {0}", this.WTDPCat.Datasource);
					string[] tbls = { "Owner", "Parts" };
					string[] link_tbls = Datos.WTNT.Util.StringExtensions.PrefixNames(link_prefix, tbls);
					try
					{
						Cursor.Current = Cursors.WaitCursor;
						this.progressPrimary.Show();
						this.progressPrimary.Init(3);
						this.progressPrimary.SetText(this.WTL.GetMsgSafe(420, "Initialization"));
						this.progressPrimary.PerformStep();
						WTNT.Util.GenericDataSource ds = new WTNT.Util.GenericDataSource(WTDP.ConnectionString);

						using (Datos.WTNT.Util.LinkedTablesAction lta =
							Datos.WTNT.Util.LinkedTablesAction.GetInstance(this.WTDPCat.ADOConnWrapper, link_tbls, ds.OdbcConnectionString, tbls))
						{
              log.Info(" === Exporting Owner price information");
              this.progressPrimary.SetText(string.Format(this.WTL.GetMsgSafe(422, "Exporting {0}"), this.WTL.GetMsgSafe(431, "Owner price information")));
							GenOwnerPriceInfo();
							progressPrimary.PerformStep();

              log.Info(" === Exporting Parts prices");
              this.progressPrimary.SetText(string.Format(this.WTL.GetMsgSafe(422, "Exporting {0}"), this.WTL.GetMsgSafe(434, "Prices of Components")));
							GenPartsPrices();
							progressPrimary.PerformStep();
              log.Info(" === Prices exported succesfully");
            }
					}
					catch
					{
						throw;
					}
					finally
					{
						Cursor.Current = Cursors.Default;
						this.progressPrimary.Hide();
          }
				}
			}
			catch (Datos.WTNT.Util.WTUserAbortException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
        log.Error(" === Prices export operation failed, re-throwing the exception", ex);
        throw new WTCatalogException("Catalog exception happened. See inner exception for details.", ex);
      }
			finally
			{
				CloseCatConnection();
			}
		}
	}
}
