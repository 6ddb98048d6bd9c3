/*
 * Provides a base Windows Forms editor for one data entity at a time, built on WTMasterDataForm:
 * header buttons create, copy, save, delete and print the entity, and footer buttons step through
 * records by way of an attached search form. Each change of CurrentEntity raises
 * CurrentEntityChanged, whose handler calls Refresh to enable the controls and rebind them to the
 * new entity. Search forms are tracked in searchForms, and their events feed record ids into
 * SearchDataChanged, which saves pending edits before LoadData fetches the next entity through the
 * overridable GetEntityInstance. Pending edits are also saved before create, copy, print and
 * close, and a user close only hides the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using Datos.WTNT.Util;
using Datos.WTNT.Controls;

namespace Datos.ZendaVia
{
    public class WTEntityForm : WTMasterDataForm
    {
        #region Properties

        /// <summary>
        /// Shared class logger; SaveData and AddNewEntity write to it.
        /// </summary>
        private static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Builds the language object for the "WTT" set on each access through
        /// WTLanguage.GetInstance; the delete prompt, the report total label and
        /// DefaultHeaderCaption read from it, while the other prompts use the inherited WTLang.
        /// </summary>
        public static WTLanguage ZendaViaLang
        {
            get
            {
                return WTLanguage.GetInstance("WTT", false);
            }
        }

        protected override string DefaultHeaderCaption
        {
            get
            {
                // Message 6 of ZendaViaLang, with the base caption passed as the fallback text;
                // every dialog in this class uses it as its title.
                return ZendaViaLang.GetMsgSafe(6, base.DefaultHeaderCaption);
            }
        }

        #endregion Properties

        #region Fields

        /// <summary>
        /// Backing field of CurrentEntity; writing it directly bypasses the change event and the
        /// Refresh that follows it.
        /// </summary>
        protected WTDataBound _CurrentEntity;
        /// <summary>
        /// Search forms this editor is subscribed to; a form is added once so its handlers are not
        /// attached twice, and SearchForm_Hidden removes it again.
        /// </summary>
        protected List<WTSearchForm> searchForms = new List<WTSearchForm>();
        /// <summary>
        /// Search form whose Prev/Next the footer drives; set it only through CurrentSearchForm so
        /// the footer controls follow it.
        /// </summary>
        private WTSearchForm currentSearchForm;
        /// <summary>
        /// True while a search form attached through EnterEntityPreviewMode is open; it stops a
        /// user close from closing the search forms.
        /// </summary>
        protected bool InEntityPreviewMode;
        protected System.Windows.Forms.Panel pnlRCStatusColor;

        /// <summary>
        /// Confirmation switches, where 0 skips the prompt. MsgCopy also chooses the message number
        /// shown, whereas create and delete always show messages 2 and 7.
        /// </summary>
        public int MsgCreate = 2;
        public int MsgCopy = 4;
        public int MsgDelete = 7;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// WTEntityForm constructor
        /// </summary>
        protected WTEntityForm()
            : base()
        {
            InitializeInstance();
        }

        /// <summary>
        /// WTEntityForm constructor
        /// </summary>
        protected WTEntityForm(Caller _caller, WTDataProvider wtdp)
            : base(_caller, wtdp, WTLanguage.GetInstance(wtdp, "WTT", "", "", false))
        {
            // Loads the "WTT" language for the given data provider and hands it to the base form.
            InitializeInstance();
        }

        /// <summary>
        /// WTEntityForm constructor
        /// </summary>
        protected WTEntityForm(Caller _caller, WTDataProvider wtdp, WTLanguage wtl)
            : base(_caller, wtdp, wtl)
        {
            InitializeInstance();
        }

        /// <summary>
        /// Initializing new instance
        /// </summary>
        private void InitializeInstance()
        {
            // Runs first so that pnlRCStatusColor exists and the print handler is attached before
            // anything below touches the form.
            InitializeComponent();

            // With _CurrentEntity still null, the base setter compares equal and raises no event.
            CurrentEntity = null;

            wtMasterDataHeader.SaveButtonClick += new System.EventHandler(this.wtMasterDataHeader_SaveButtonClick);
            wtMasterDataHeader.NewButtonClick += new System.EventHandler(this.wtMasterDataHeader_NewButtonClick);
            wtMasterDataHeader.CloseButtonClick += new System.EventHandler(this.wtMasterDataHeader_CloseButtonClick);
            wtMasterDataHeader.CopyButtonClick += new System.EventHandler(this.wtMasterDataHeader_CopyButtonClick);
            wtMasterDataHeader.DeleteButtonClick += new System.EventHandler(this.wtMasterDataHeader_DeleteButtonClick);

            // From here on, every CurrentEntity change triggers Refresh.
            CurrentEntityChanged += new EventHandler<WTDataBoundEventArgs>(WTEntityForm_CurrentEntityChanged);

            // isNCForm is virtual and is read during base construction, so a subclass override
            // runs before the subclass constructor body and must not depend on fields that
            // constructor sets. It decides which of the two license events drives LicenseChanged,
            // which is called through SafeInvoke on this form.
            if (!isNCForm)
            { WTLicense.WTLicenseChanged += (Lic) => InvocationExtensionMethods.SafeInvoke(this, d => d.LicenseChanged(Lic)); }
            else
            { WTLicense.NCLicenseChanged += (Lic) => InvocationExtensionMethods.SafeInvoke(this, d => d.LicenseChanged(Lic)); }

            wtMasterDataFooter.PrevButtonClick += wtMasterDataFooter_PrevButtonClick;
            wtMasterDataFooter.NextButtonClick += wtMasterDataFooter_NextButtonClick;
            wtMasterDataFooter.SWinButtonClick += wtMasterDataFooter_SWinButtonClick;
            this.Text = "WTEntityForm";
            this.InEntityPreviewMode = false;
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Fires when current entity is changed
        /// </summary>
        public event EventHandler<WTDataBoundEventArgs> CurrentEntityChanged;

        /// <summary>
        /// Raises the CurrentEntityChanged event
        /// </summary>
        /// <param name="e">WTDataBoundEventArgs</param>
        protected virtual void OnCurrentEntityChanged(WTDataBoundEventArgs e)
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // handler list if another thread unsubscribes in between.
            EventHandler<WTDataBoundEventArgs> handler = CurrentEntityChanged;
            if (handler != null)
            { handler(this, e); }
        }

        /// <summary>
        /// Subscribed in InitializeInstance, so every entity change rebinds the form.
        /// </summary>
        private void WTEntityForm_CurrentEntityChanged(object sender, WTDataBoundEventArgs e)
        {
            Refresh();
        }

        #endregion Events

        #region Methods

        /// <summary>
        /// Handles license change
        /// </summary>
        /// <param name="newLicenseStatus"></param>
        private void LicenseChanged(WTKeyLicense newLicenseStatus)
        {
            // Ignores disposed or hidden forms; otherwise it re-applies control enabling, which
            // depends only on whether an entity is loaded.
            if (!this.IsDisposed && this.Visible)
            {
                EnableControls(!(CurrentEntity == null));
            }
        }

        #region Properties

        /// <summary>
        /// Current data entity
        /// </summary>
        public virtual WTDataBound CurrentEntity
        {
            set
            {
                // An assignment that compares equal to the stored entity raises no
                // CurrentEntityChanged and therefore no Refresh.
                if (value != _CurrentEntity)
                {
                    _CurrentEntity = value;
                    OnCurrentEntityChanged(new WTDataBoundEventArgs(_CurrentEntity));
                }
            }
            get
            {
                return _CurrentEntity;
            }
        }
        protected WTSearchForm CurrentSearchForm {
            set
            {
                currentSearchForm = value;
                // The footer Prev/Next controls are shown only while a search form is attached.
                wtMasterDataFooter.ViewPrevNextControls(!(null == currentSearchForm));
            }
            get { return currentSearchForm; }
        }

        #endregion Properties

        #region Search Forms

        protected virtual WTSearchForm CallSearchForm(WTSearchForm f) {
                // Caller is set on every call, but events are subscribed only on the first call
                // for a given form, so repeated calls just show and activate it again.
                f.Caller = this;
                if (!searchForms.Contains(f))
                {
                    searchForms.Add(f);
                    f.DataApplied += new System.EventHandler<WTNT.Util.SearchValueEventArgs<object>>(this.SearchDataApplied);
                    f.DataChanged += new System.EventHandler<WTNT.Util.SearchValueEventArgs<object>>(this.SearchDataChanged);
                    f.Hidden += new System.EventHandler(SearchForm_Hidden);
                }
                f.Show();
                f.Activate();
                return f;
            }

        public virtual void EnterEntityPreviewMode(WTSearchForm f)
        {
            // Unlike CallSearchForm, only NextOrPrevClicked is routed to SearchDataChanged, and
            // preview mode is switched on only when the form is new to the list.
            if (!searchForms.Contains(f))
            {
                searchForms.Add(f);
                f.NextOrPrevClicked += new System.EventHandler<WTNT.Util.SearchValueEventArgs<object>>(this.SearchDataChanged);
                f.Hidden += new System.EventHandler(SearchForm_Hidden);
                
                InEntityPreviewMode = true;
            }
            // Making the form current shows the footer Prev/Next controls.
            CurrentSearchForm = f;
            this.BringToFront();
        }
        public virtual void SearchDataChanged(object sender, SearchValueEventArgs<object> e)
            {
                // An edited, saveable entity is saved first, and if SaveData reports failure the
                // load is abandoned so the edits stay on screen. Otherwise SaveCurrentEntity runs,
                // and for an unchanged entity SaveData(false) only logs the skip.
                if (CurrentEntity != null && EntityIsSaveable && CurrentEntity.Changed)
                { if (!SaveData()) { return; } }
                else
                { SaveCurrentEntity(); }
                // The search value's ValueAsInt is used as the record id.
                LoadData(e.ValueAsInt);
                this.BringToFront();
            }

        protected void SaveCurrentEntity()
        {
            if (CurrentEntity != null && EntityIsSaveable)
                { SaveData(); }
        }

        /// <summary>
        /// Subclasses return false to stop SearchDataChanged and SaveCurrentEntity, and so create,
        /// copy, print and close, from saving; the Save button does not consult it.
        /// </summary>
        protected virtual bool EntityIsSaveable { get { return true; } }

        protected virtual void SearchDataApplied(object sender, SearchValueEventArgs<object> e)
            {
                WTSearchForm f = sender as WTSearchForm;
                // The Hidden subscription moves from the previously current form to the one that
                // applied data, before the record is loaded through SearchDataChanged.
                if (CurrentSearchForm != null) {
                    CurrentSearchForm.Hidden -= SearchForm_Hidden;
                }
                CurrentSearchForm = f;
                CurrentSearchForm.Hidden += SearchForm_Hidden;
                SearchDataChanged(sender, e);
                this.BringToFront();
            }

        /// <summary>
        /// Undoes every subscription either attach path may have made. Removing a handler that was
        /// never added is a no-op in C#, so this one method serves forms from both CallSearchForm
        /// and EnterEntityPreviewMode. Preview mode ends when any tracked search form hides.
        /// </summary>
        private void SearchForm_Hidden(object sender, EventArgs e) {
            WTSearchForm f = sender as WTSearchForm;
            f.DataApplied -= SearchDataApplied;
            f.DataChanged -= SearchDataChanged;
            f.NextOrPrevClicked -= SearchDataChanged;
            f.Hidden -= SearchForm_Hidden;
            if (CurrentSearchForm == f) { CurrentSearchForm = null; }
            if (searchForms.Contains(f)) {searchForms.Remove(f); }
            InEntityPreviewMode = false;
        }

        #endregion Search Forms

        #region Buttons Events

        /// <summary>
        /// Does nothing when no search form is attached; otherwise the search form's own goPrev
        /// handles the step.
        /// </summary>
        private void wtMasterDataFooter_PrevButtonClick(object sender, System.EventArgs e)
        {
            if (CurrentSearchForm != null) { CurrentSearchForm.goPrev(); };
        }

        private void wtMasterDataFooter_NextButtonClick(object sender, System.EventArgs e)
        {
            if (CurrentSearchForm != null) { CurrentSearchForm.goNext(); };
        }
        /// <summary>
        /// Brings the attached search form forward so the user can pick a different record.
        /// </summary>
        private void wtMasterDataFooter_SWinButtonClick(object sender, System.EventArgs e)
        {
            if (CurrentSearchForm != null) {
                CurrentSearchForm.Focus();
                CurrentSearchForm.BringToFront();
            }
        }
        #endregion Buttons Events

        #region Loading

        /// <summary>
        /// GetEntityInstance must be overridden, because the base version throws. Assigning the new
        /// instance already triggers a Refresh before FillData runs.
        /// </summary>
        public virtual void LoadData(int id)
        {
            CurrentEntity = GetEntityInstance(id);
            try
            {
                CurrentEntity.FillData(false);
            }
            catch (WTRecordNotFoundException)
            {
                // A missing record clears the form instead of failing. Every other data error
                // propagates.
                CurrentEntity = null;
            }
            // Rebinds after FillData so the controls show the loaded values; when the record was
            // missing, the null assignment has already refreshed and this call repeats it.
            Refresh ();
        }

        #endregion Loading
        #region TD/SD Reports

        /// <summary>
        /// Subclasses override this to choose the report location passed to WTPrint.Print.
        /// </summary>
        protected virtual string ReportTreeLocation { get { return ""; } }
        /// <summary>
        /// Selects which license event InitializeInstance subscribes to, and is read during
        /// construction.
        /// </summary>
        protected virtual bool isNCForm { get { return false; } }

        #endregion TD/SD Reports
        #region Save/Delete/Copy/Add

        #region Delete Entity
        protected void wtMasterDataHeader_DeleteButtonClick(object sender, System.EventArgs e)
        {
            if (CurrentEntity != null)
            {
                // MsgDelete only switches the prompt: 0 deletes at once, and any other value shows
                // ZendaViaLang message 7.
                if (0 == MsgDelete
                    || Datos.WTNT.Util.WTForms.ShowResultMessageBox(ZendaViaLang.GetMsgSafe(7, "Delete this record?"), DefaultHeaderCaption) == System.Windows.Forms.DialogResult.OK)
                { DeleteData(); }
            }
        }

        /// <summary>
        /// Setting CurrentEntity to null after the database delete refreshes the form with
        /// EnableControls(false).
        /// </summary>
        protected virtual void DeleteData()
        {
            CurrentEntity.DBDelete();
            CurrentEntity = null;
        }

        /// <summary>
        /// Instance shortcut that supplies this form's language and header caption to the static
        /// overload.
        /// </summary>
        protected virtual bool CheckBeforeDelete (string tableName, string lookupValueFieldName ,
            long lookupValue, string displayedValueFieldName, int WTLangNonDeleteRefMsgNr, int WTLangFieldMsgNr)
        {
            return CheckBeforeDelete(tableName, lookupValueFieldName, lookupValue, displayedValueFieldName,
                    this.WTLang, this.DefaultHeaderCaption, WTLangNonDeleteRefMsgNr, WTLangFieldMsgNr);
        }

        /// <summary>
        /// Checks whether the record is referenced by other data records; if so, offers to display them.
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="lookupValueFieldName"></param>
        /// <param name="lookupValue"></param>
        /// <param name="displayedValueFieldName"></param>
        /// <param name="WTL"></param>
        /// <param name="headerCaption"></param>
        /// <param name="WTLangNonDeleteRefMsgNr"></param>
        /// <param name="WTLangFieldMsgNr"></param>
        /// <returns></returns>
        public static bool CheckBeforeDelete(string tableName, string lookupValueFieldName,
            long lookupValue, string displayedValueFieldName,
            WTLanguage WTL, string headerCaption, int WTLangNonDeleteRefMsgNr, int WTLangFieldMsgNr)
        {
            List<string> refsInfo = WTDataProvider.GetDefaultInstance().ListOfReferences(tableName, lookupValueFieldName,
                lookupValue, displayedValueFieldName);
            // No references means deletion may proceed; with any reference the method returns
            // false whether or not the user chooses to view them.
            if (refsInfo.Count == 0)
            { return true; }
            else
            {
                // The "$" in the template is replaced by message WTLangFieldMsgNr, with the table
                // name as the fallback text.
                if (DialogResult.OK == WTForms.ShowInfoOKCancelMessageBox(WTL.GetMsgSafe(WTLangNonDeleteRefMsgNr, "Current entity refers to some related data records ($),\nso the operation is being cancelled.\nContinue with displaying these records info?").Replace("$", WTL.GetMsgSafe(WTLangFieldMsgNr, tableName)), headerCaption))
                {
                    // Long lists are cut for the dialog. With 25 references, "..." goes in at
                    // index 20 and a total line at 21, then GetRange(0, 22) keeps the first 20
                    // names plus those two lines and drops the last five names.
                    if (refsInfo.Count > 20)
                    {
                        refsInfo.Insert(20, "...");
                        refsInfo.Insert(21, ZendaViaLang.GetMsgSafe(33, "Total:") + refsInfo.Count);
                        refsInfo = refsInfo.GetRange(0, 22);
                    }
                    // Each reference goes on its own line under the displayed field name.
                    WTForms.ShowInfoMessageBox(displayedValueFieldName + ":\n" + string.Join("\n", refsInfo.ToArray()), headerCaption);
                }
                return false;
            }
        }
        #endregion Delete Entity
        #region Copy Entity

        protected void wtMasterDataHeader_CopyButtonClick(object sender, System.EventArgs e)
        {
            if (CurrentEntity != null) {
                // MsgCopy both switches the prompt and picks the message: the conditional yields
                // MsgCopy for every value, and 0 copies without asking.
                if (0 == MsgCopy
                    || Datos.WTNT.Util.WTForms.ShowResultMessageBox(WTLang.GetMsgSafe(MsgCopy!=4?MsgCopy:4, "Copy record?"), DefaultHeaderCaption) == System.Windows.Forms.DialogResult.OK)
                {
                    // Pending edits are saved before the copy is prepared, since the copy is built
                    // from the current entity object.
                    SaveCurrentEntity();
                    CopyData();
                }
            }
        }

        protected virtual void CopyData()
        {
            // The cast is a reference conversion, so newEntity is the current entity itself;
            // PrepareThisForCopy is applied to that same object before AddNewEntity inserts it as
            // a new record.
            WTDataBound newEntity = (WTDataBound)this.CurrentEntity;
            newEntity.PrepareThisForCopy();
            AddNewEntity(newEntity);
        }

        #endregion Copy Entity
        #region Close Form

        protected void wtMasterDataHeader_CloseButtonClick(object sender, System.EventArgs e)
        {
            Close();
        }

        #endregion Close Form
        #region Create Entity

        /// <summary>
        /// Id 0 is what the New button passes to the subclass factory.
        /// </summary>
        protected virtual WTDataBound GetEntityInstance()
        {
            return GetEntityInstance(0);
        }

        /// <summary>
        /// Subclasses must override this, or LoadData and the New button fail with
        /// WTEntityException.
        /// </summary>
        protected virtual WTDataBound GetEntityInstance(int id)
        {
            throw new Datos.ZendaVia.WTEntities.WTEntityException("Method is not implemented yet");
        }

        protected void wtMasterDataHeader_NewButtonClick(object sender, System.EventArgs e)
        {
            // MsgCreate only switches the prompt, and message 2 is always the one shown. Unlike
            // copy and delete, a new record can be created with no entity loaded.
            if (MsgCreate == 0
                || Datos.WTNT.Util.WTForms.ShowResultMessageBox(WTLang.GetMsgSafe(2, "Create new record?"), DefaultHeaderCaption) == System.Windows.Forms.DialogResult.OK)
            {
                // Any pending edit is saved before the new record replaces it.
                SaveCurrentEntity();
                AddNewEntity(GetEntityInstance());
            }
        }

        #endregion Create Entity
        #region Save Entity

        /// <summary>
        /// ignoreEntityChanged forces a DBUpdate even when Changed is false. Exceptions are logged,
        /// reported in a dialog and turned into a false result, which SearchDataChanged uses to
        /// cancel a record switch.
        /// </summary>
        protected virtual bool SaveData(bool ignoreEntityChanged)
        {
            bool saved = false;
            if (CurrentEntity != null)
            {
                    try
                    {
                        if (!ignoreEntityChanged && !CurrentEntity.Changed)
                        { log.Info("Skipping saving of the UNCHANGED current entity"); }
                        if (ignoreEntityChanged || CurrentEntity.Changed)
                        {
                            log.Info("Saving current entity {0}", CurrentEntity);
                            CurrentEntity.DBUpdate();
                            saved = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Debug("An error has occured while saving the entity", ex);
                        Datos.WTNT.Util.WTForms.ShowErrorMessageBox(WTLang.GetMsgSafe(314, "An error while saveing a record has occured"), DefaultHeaderCaption);
                    }
            }
            // False for a null entity, a skipped unchanged entity or a failed update.
            return saved;
        }

        /// <summary>
        /// Saves only when the entity reports changes.
        /// </summary>
        protected virtual bool SaveData()
        {
            return SaveData(false);
        }

        protected void wtMasterDataHeader_SaveButtonClick(object sender, System.EventArgs e)
        {
            if (CurrentEntity != null)
            { SaveDataBySaveButton(); }
        }

        /// <summary>
        /// The Save button writes even an unchanged entity and does not consult EntityIsSaveable;
        /// subclasses override this to change that.
        /// </summary>
        protected virtual void SaveDataBySaveButton()
        {
            SaveData(true);
        }

        #endregion Save Entity

        /// <summary>
        /// The entity is inserted before it becomes current, so CurrentEntity is not reassigned
        /// when DBInsert throws. In the copy path newEntity already is CurrentEntity, so the setter
        /// sees an equal value and raises nothing, which is why Refresh is called here.
        /// </summary>
        protected virtual void AddNewEntity(WTDataBound newEntity)
        {
            if (newEntity != null)
            {
                try
                {
                    newEntity.DBInsert();
                    CurrentEntity = newEntity;
                    Refresh();
                }
                catch (Exception ex)
                {
                    log.Error("An error while adding a new record has occured", ex);
                    Datos.WTNT.Util.WTForms.ShowErrorMessageBox(WTLang.GetMsgSafe(3, "An error while adding a new record has occured"), DefaultHeaderCaption);
                }
            }
        }

        #endregion Save/Delete/Copy/Add


        #region Refresh and Binding

        /// <summary>
        /// Unbinding always runs first so that controls never keep bindings to a previous entity.
        /// Binding happens only when an entity is loaded, after the controls have been enabled or
        /// disabled to match.
        /// </summary>
        public override void Refresh()
        {
            EnableControls(!(CurrentEntity == null));
            UnBindData();
            if (CurrentEntity != null)
            { BindData(); }
            base.Refresh();
        }

        /// <summary>
        /// Combos are bound before the other controls, and UnBindData releases them in the reverse
        /// order.
        /// </summary>
        protected virtual void BindData()
        {
            BindCombos();
            Datos.WTNT.Util.WTForms.BindControls(CurrentEntity, BindingFormats);
        }

        protected virtual void UnBindData()
        {
            Datos.WTNT.Util.WTForms.UnBindControls(BindingFormats);
            UnBindCombos();
        }

        /// <summary>
        /// Empty hooks for subclasses that have combo boxes.
        /// </summary>
        protected virtual void BindCombos()
        {
            
        }

        protected virtual void UnBindCombos()
        {

        }
        #endregion Refresh and Binding
        #endregion Methods
        
        /// <summary>
        /// Shows the revision state of a revisioned entity as the colour of pnlRCStatusColor, which
        /// fills the form behind the header and footer. Edit is yellow when the argument is true
        /// and white otherwise, Release is green, Lock red and Archive black; other states keep the
        /// current colour. A null entity hides the panel, while any other non-revisioned entity
        /// leaves it untouched.
        /// </summary>
        public void TDRCColorizeBorder(bool yellowByLicenseOrRight)
        {
            // The prior colour and visibility are captured so that a failure while reading the
            // revision state can restore them.
            Color _BackColor = pnlRCStatusColor.BackColor;
            bool _Visible = pnlRCStatusColor.Visible;
            if (CurrentEntity is ZendaVia.WTEntities.RevisionedEntity)
            {
                try
                {
                    ZendaVia.WTEntities.RevisionedEntity AWTControl = CurrentEntity as ZendaVia.WTEntities.RevisionedEntity;
                    pnlRCStatusColor.Visible = true;
                    switch (AWTControl.GetLastRevisionState())
                    {
                        case ZendaVia.WTEntities.RevisionStates.Edit:
                            if (yellowByLicenseOrRight)
                                this.pnlRCStatusColor.BackColor = Color.Yellow;
                            else
                                this.pnlRCStatusColor.BackColor = Color.White;
                            break;
                        case ZendaVia.WTEntities.RevisionStates.Release:
                            this.pnlRCStatusColor.BackColor = Color.Green;
                            break;
                        case ZendaVia.WTEntities.RevisionStates.Lock:
                            this.pnlRCStatusColor.BackColor = Color.Red;
                            break;
                        case ZendaVia.WTEntities.RevisionStates.Archive:
                            this.pnlRCStatusColor.BackColor = Color.Black;
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception)
                {
                    // Restores the captured state, including the visibility that was set to true
                    // before the lookup.
                    this.pnlRCStatusColor.BackColor = _BackColor;
                    this.pnlRCStatusColor.Visible = _Visible;
                }
            }
            else if (CurrentEntity == null)
            {
                pnlRCStatusColor.Visible = false;
            }
        }

        #region Initializing Procedures

        private void InitializeComponent ()
        {
            // The panel is created before layout is suspended and is sized to the full client
            // area.
            this.pnlRCStatusColor = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // wtMasterDataFooter
            // 
            this.wtMasterDataFooter.Location = new System.Drawing.Point(0, 407);
            // The footer starts at y 407 and is 31 high, so it ends at 438, the client height, and
            // sits along the bottom edge.
            this.wtMasterDataFooter.Size = new System.Drawing.Size(639, 31);
            // 
            // wtMasterDataHeader
            // 
            this.wtMasterDataHeader.PrintButtonClick += new System.EventHandler (this.wtMasterDataHeader_PrintButtonClick);
            // 
            // pnlRCStatusColor
            // 
            this.pnlRCStatusColor.BackColor = System.Drawing.SystemColors.Control;
            // Dock Fill makes the panel cover the whole client area regardless of its Location and
            // Size.
            this.pnlRCStatusColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRCStatusColor.Location = new System.Drawing.Point(0, 0);
            this.pnlRCStatusColor.Name = "pnlRCStatusColor";
            this.pnlRCStatusColor.Size = new System.Drawing.Size(639, 438);
            this.pnlRCStatusColor.TabIndex = 3;
            // 
            // WTEntityForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(639, 438);
            this.Controls.Add(this.pnlRCStatusColor);
            this.Name = "WTEntityForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            // The FormClosing handler turns a user close into a hide.
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler (this.WTEntityForm_FormClosing);
            // Each SetChildIndex(..., 0) moves a control to the front, so after these three calls
            // the footer is frontmost, then the header, with the status panel behind both.
            this.Controls.SetChildIndex(this.pnlRCStatusColor, 0);
            this.Controls.SetChildIndex(this.wtMasterDataHeader, 0);
            this.Controls.SetChildIndex(this.wtMasterDataFooter, 0);
            this.ResumeLayout(false);
        }

        private void wtMasterDataHeader_PrintButtonClick (object sender, System.EventArgs e)
        {
            if (this.CurrentEntity != null) {
                SaveCurrentEntity();
                // The report is chosen by the entity's key value, read through KeyName, together
                // with ReportTreeLocation.
                WTPrint.Print(WTDP, CurrentEntity.GetFieldOrPropertyValueByName(CurrentEntity.KeyName), ReportTreeLocation);
            }
        }

        /// <summary>
        /// Saves pending edits on every close. A user close is cancelled and the form hidden so the
        /// same instance can be shown again; other close reasons let the form close.
        /// </summary>
        protected virtual void WTEntityForm_FormClosing (object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            SaveCurrentEntity();
            if (CloseReason.UserClosing == e.CloseReason)
            {
                e.Cancel = true;
                // A preview-mode search form is left open, but the list is emptied either way, so
                // this editor no longer closes it later.
                if (!InEntityPreviewMode) { CloseAllSearchForms(); };
                searchForms.Clear();
                this.Hide();
            }
        }

        protected void CloseAllSearchForms()
        {
            // An index loop is used because closing a search form can fire Hidden, which removes
            // it from this list. Walking backwards keeps a removal from shifting entries not yet visited.
            for (int i = searchForms.Count - 1; i >= 0; i--)
            {
                Form f = searchForms[i];
                if (f != null && !f.Disposing && !f.IsDisposed) { f.Close(); }
            }
        }

        /// <summary>
        /// Opens a popup editor for a note attached to Parent and writes the result back when the
        /// popup closes.
        /// </summary>
        protected void EditNote(WTEntities.NoteBase NoteEntity, Control Parent)
        {
            // Nr is read before FillData(true) and written back after it, so the note keeps this
            // id whatever the load assigns.
            var instance_id = NoteEntity.Nr;
            NoteEntity.FillData(true);
            NoteEntity.Nr = instance_id;
            var NoteEditor = new Datos.ZendaVia.Controls.NoteEditorPopup(NoteEntity.NoteText, Parent);
            NoteEditor.Popup.DropDownClosed += (s, e) =>
            {
                // A checkbox used to open the popup is unchecked when the popup closes.
                if (Parent is CheckBox)
                { (Parent as CheckBox).Checked = false; }
                if (NoteEditor.NoteTextChanged)
                {
                    NoteEntity.NoteText = NoteEditor.NoteText;
                    // Empty text on an existing note deletes it; any other text, or empty text on
                    // a note not yet stored, goes through DBUpdateOrInsert.
                    if (String.IsNullOrEmpty(NoteEntity.NoteText) && NoteEntity.Exists()) { NoteEntity.DBDelete(); } else { NoteEntity.DBUpdateOrInsert(); };
                }
            };
            
            // The write-back happens in the handler above, after this call has returned.
            NoteEditor.Popup.Show();
        }

        #endregion Initializing Procedures
    }
}
