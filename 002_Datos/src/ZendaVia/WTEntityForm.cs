/*
 * A base Windows Forms editor for one data-bound entity record. It holds the current entity, and
 * its header buttons (new, copy, delete, save, close, print) call insert, update and delete on
 * that entity, then rebind the controls through Refresh. Search forms registered through
 * CallSearchForm or EnterEntityPreviewMode send record ids back through SearchDataChanged, which
 * saves pending edits before calling LoadData. The footer's prev/next buttons step through
 * whichever search form is current. When the user closes the form, it is hidden rather than
 * disposed, and outside preview mode its registered search forms are closed first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities;
using Datos.WTNT.Controls;
using System.Diagnostics;
using Datos.ZendaVia.WTQ;

namespace Datos.ZendaVia
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class WTEntityForm : WTMasterDataForm
    {
        /// <summary>
        /// Backing field for CurrentEntity; assigning it directly skips the CurrentEntityChanged
        /// event.
        /// </summary>
        protected WTDataBound _CurrentEntity;
        private static readonly Logger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Search forms this editor has subscribed to. An entry is removed when that form raises
        /// Hidden, and the whole list is cleared when the user closes this form.
        /// </summary>
        protected List<WTSearchForm> searchForms = new List<WTSearchForm>();

		/// <summary>
		/// Setting any of these three to 0 skips the confirmation dialog for create, copy or
		/// delete. Only MsgCopy also selects the prompt text; the create and delete prompts always
		/// use message numbers 2 and 7.
		/// </summary>
		public int MsgCreate = 2;
		public int MsgCopy = 4;
		public int MsgDelete = 7;
		public static WTNT.Util.WTLanguage ZendaViaLang
		{
			// Looked up by key "WTT" on every access, not cached in a field.
			get { return Datos.WTNT.Util.WTLanguage.GetInstance("WTT"); }
		}
		protected override string DefaultHeaderCaption
		{
			// Message 6 of ZendaViaLang, with the base caption passed as the default text.
			get {return ZendaViaLang.GetMsgSafe(6,base.DefaultHeaderCaption);}
		}

        /// <summary>
        /// The setter raises CurrentEntityChanged only when the reference differs. Reassigning the
        /// same instance raises nothing, so code that edits the entity in place must call Refresh
        /// itself.
        /// </summary>
        public virtual WTDataBound CurrentEntity
        {
            get { return _CurrentEntity; }
            set
            {
                if (value != _CurrentEntity)
                {
                    _CurrentEntity = value;
                    OnCurrentEntityChanged(new WTDataBoundEventArgs(_CurrentEntity));
                }
            }
        }
        public event EventHandler<WTDataBoundEventArgs> CurrentEntityChanged;
        protected virtual void OnCurrentEntityChanged(WTDataBoundEventArgs e)
        {
            // The delegate is copied to a local so that a handler removed between the null check
            // and the call cannot cause a NullReferenceException.
            EventHandler<WTDataBoundEventArgs> handler = CurrentEntityChanged;
            if (handler != null) handler(this, e);
        }

        private WTSearchForm currentSearchForm;

        /// <summary>
        /// The setter shows the footer prev/next buttons only while a search form is current;
        /// assigning null hides them.
        /// </summary>
        protected WTSearchForm CurrentSearchForm
        {
            get { return currentSearchForm; }
            set
            {
                currentSearchForm = value;
                wtMasterDataFooter.ViewPrevNextControls(null != currentSearchForm);
            }
        }

        /// <summary>
        /// Subscribes to DataApplied, DataChanged and Hidden only on first registration, so
        /// repeated calls do not add duplicate handlers. The form becomes current only once it
        /// raises DataApplied.
        /// </summary>
        protected virtual void CallSearchForm(WTSearchForm f)
        {
            f.Caller = this;
            if (!searchForms.Contains(f))
            {
                searchForms.Add(f);
                f.DataApplied += SearchDataApplied;
                f.DataChanged += SearchDataChanged;
                f.Hidden += SearchForm_Hidden;
            }
            f.Show();
            f.Activate();
        }
        protected bool InEntityPreviewMode = false;
        /// <summary>
        /// Unlike CallSearchForm, this listens to NextOrPrevClicked rather than
        /// DataApplied/DataChanged and makes f current at once. The preview flag is set only when f
        /// is newly registered.
        /// </summary>
        public virtual void EnterEntityPreviewMode(WTSearchForm f)
        {
            if (!searchForms.Contains(f))
            {
                searchForms.Add(f);
                f.NextOrPrevClicked += SearchDataChanged;
                f.Hidden += SearchForm_Hidden;
                InEntityPreviewMode = true;
            }

            CurrentSearchForm = f;

            this.BringToFront();
        }
        public virtual void SearchDataChanged(object sender, SearchValueEventArgs<object> e)
        {
            // The current record is saved before the next one is loaded, so edits are not lost
            // when stepping; a failed save keeps the current record.
            if (CurrentEntity != null && EntityIsSaveable && CurrentEntity.Changed && !SaveData(false)) return;
            // The base LoadData does nothing; a subclass override performs the loading for this
            // id.
            LoadData(e.ValueAsInt);
            this.BringToFront();
        }
        
        /// <summary>
        /// Saves current entity if its Changed property shows positive
        /// </summary>
        protected void SaveCurrentEntity()
        {
            // The result of SaveData is ignored, so a failed save does not stop the caller: new,
            // copy, print and closing all continue afterwards.
            if (CurrentEntity != null && EntityIsSaveable)
            {
                SaveData(false);
            }
        }
		/// <summary>
		/// An override returning false stops the automatic saves in SaveCurrentEntity and
		/// SearchDataChanged. The Save button path does not consult it.
		/// </summary>
		protected virtual bool EntityIsSaveable
		{
			get{return true;}
		}
        private void SearchDataApplied(object sender, SearchValueEventArgs<object> e)
        {
            WTSearchForm f = sender as WTSearchForm;
            // Moves the Hidden subscription from the previous current form to the sender before
            // making the sender current.
            if (CurrentSearchForm != null) CurrentSearchForm.Hidden -= SearchForm_Hidden;
            CurrentSearchForm = f;
            CurrentSearchForm.Hidden += SearchForm_Hidden;
            // Loads the applied value the same way as a plain data change, including the save of
            // pending edits.
            SearchDataChanged(sender, e);
            this.BringToFront();
        }
        /// <summary>
        /// Removes every subscription that either registration path may have added; removing a
        /// handler that was never added is a no-op in C#. The preview flag is cleared whichever
        /// form was hidden.
        /// </summary>
        private void SearchForm_Hidden(object sender, EventArgs e)
        {
            WTSearchForm f = sender as WTSearchForm;
            f.DataApplied -=  SearchDataApplied;
            f.DataChanged -= SearchDataChanged;
            f.NextOrPrevClicked -= SearchDataChanged;
            f.Hidden -= SearchForm_Hidden;
            if (f == CurrentSearchForm) CurrentSearchForm = null;
            if (searchForms.Contains(f)) searchForms.Remove(f);
            InEntityPreviewMode = false;
        }
        private void wtMasterDataFooter_PrevButtonClick(object sender, EventArgs e)
        {
            // With no current search form, the footer clicks do nothing.
            if (CurrentSearchForm!= null) CurrentSearchForm.goPrev();
        }
        private void wtMasterDataFooter_NextButtonClick(object sender, EventArgs e)
        {
            if (CurrentSearchForm != null) CurrentSearchForm.goNext();
        }

        /// <summary>
        /// Every constructor funnels into InitializeInstance. The two-argument overload builds a
        /// new WTLanguage with key "WTT" for the base class.
        /// </summary>
        protected WTEntityForm()
		{
			InitializeInstance();
		}

        protected WTEntityForm(Caller _caller, WTNT.Util.WTDataProvider wtdp)
            : base(_caller, wtdp, new WTNT.Util.WTLanguage(wtdp, "WTT"))
		{
			InitializeInstance();
		}

        protected WTEntityForm(Caller _caller, WTNT.Util.WTDataProvider wtdp, WTNT.Util.WTLanguage wtl)
			: base(_caller, wtdp, wtl)
		{
			InitializeInstance();
		}

        private void InitializeInstance()
        {
            // Must run first: it creates pnlRCStatusColor and lays out the header and footer
            // before any handlers are attached to them.
            InitializeComponent();

            // The field is already null, so the setter raises nothing here. The explicit
            // OnCurrentEntityChanged call below is what announces the initial null entity.
            CurrentEntity = null;

            wtMasterDataHeader.SaveButtonClick += new EventHandler(wtMasterDataHeader_SaveButtonClick);
            wtMasterDataHeader.NewButtonClick += new EventHandler(wtMasterDataHeader_NewButtonClick);
            wtMasterDataHeader.CloseButtonClick += new EventHandler(wtMasterDataHeader_CloseButtonClick);
            wtMasterDataHeader.CopyButtonClick += new EventHandler(wtMasterDataHeader_CopyButtonClick);
            wtMasterDataHeader.DeleteButtonClick += new EventHandler(wtMasterDataHeader_DeleteButtonClick);
            this.CurrentEntityChanged += new EventHandler<WTDataBoundEventArgs>(WTEntityForm_CurrentEntityChanged);

            WTLicense.WTLicenseChanged += InvokeLicenseChanged;
            // Because this runs inside the base constructor, an override of OnCurrentEntityChanged
            // executes before the derived constructor body.
            OnCurrentEntityChanged(new WTDataBoundEventArgs(CurrentEntity));
            wtMasterDataFooter.PrevButtonClick += wtMasterDataFooter_PrevButtonClick;
            wtMasterDataFooter.NextButtonClick += wtMasterDataFooter_NextButtonClick;

            this.Text = "WTEntityForm";
            InEntityPreviewMode = false;
        }

        private void InvokeLicenseChanged(WTKeyLicense newLicenseStatus)
        {
            // The license notification is passed through SafeInvoke with this form as d, and only
            // then is LicenseChanged run.
            this.SafeInvoke(d => d.LicenseChanged(newLicenseStatus));
        }

        private void LicenseChanged(WTKeyLicense newLicenseStatus)
        {
            // Response to the event invoke is being done ONLY ON VISIBLE FORM
            if (!this.IsDisposed && this.Visible)
            {
                // Controls are enabled only while an entity is loaded.
                EnableControls(null != CurrentEntity);
            }
        }

        public virtual void LoadData(int id)
        {
        }

        private void WTEntityForm_CurrentEntityChanged(object sender, WTDataBoundEventArgs e)
        {
        }

        protected void wtMasterDataHeader_DeleteButtonClick(object sender, EventArgs e)
		{
            if (CurrentEntity != null)
            {
                    // The prompt text comes from ZendaViaLang (message 7), not WTLang.
                    if (MsgDelete == 0 || WTNT.Util.WTForms.ShowResultMessageBox(ZendaViaLang.GetMsgSafe(7, "Delete this record?"), DefaultHeaderCaption) == DialogResult.OK)
                    {
                        DeleteData();
                    }            
            }
        }
        protected virtual void DeleteData()
        {
            // DeleteData does not call CheckBeforeDelete. Clearing CurrentEntity raises the change
            // event, and Refresh then disables the controls because no entity remains.
            CurrentEntity.DBDelete();
            CurrentEntity = null;
            this.Refresh();            
        }
        protected virtual bool CheckBeforeDelete(string tableName, string lookupValueFieldName, long lookupValue, string displayedValueFieldName, int WTLangNonDeleteRefMsgNr, int WTLangFieldMsgNr)
        {
            // Instance overload that supplies this form's WTLang and header caption.
            return WTEntityForm.CheckBeforeDelete(tableName, lookupValueFieldName, lookupValue, displayedValueFieldName, WTLang,
                this.DefaultHeaderCaption, WTLangNonDeleteRefMsgNr, WTLangFieldMsgNr);
        }
		public static bool CheckBeforeDelete(string tableName, string lookupValueFieldName, long lookupValue, string displayedValueFieldName, WTNT.Util.WTLanguage WTL, string headerCaption, int WTLangNonDeleteRefMsgNr, int WTLangFieldMsgNr)
		{
            // Returns true only when nothing references the record. Otherwise it offers to show
            // the referencing rows and returns false either way.
            List<string> recordsReferingToThisOne = WTDataProvider.GetInstance().ListOfReferences(tableName, lookupValueFieldName, lookupValue, displayedValueFieldName);
            if (recordsReferingToThisOne.Count == 0) return true;

            // The "$" in the message is replaced with message WTLangFieldMsgNr, passing the table
            // name as its default text.
            if (WTForms.ShowInfoOKCancelMessageBox(WTL.GetMsgSafe(WTLangNonDeleteRefMsgNr, "Current entity refers to some related data records ($),\nso the operation is being cancelled.\nContinue with displaying these records info?")
                .Replace("$", WTL.GetMsgSafe(WTLangFieldMsgNr, tableName)), headerCaption) == DialogResult.OK)
            {
                // The list is capped at 22 lines. With 25 references, "..." goes in at index 20
                // and "Total:25" at index 21 (no space is added), and GetRange keeps 20 names plus
                // those two lines.
                if (recordsReferingToThisOne.Count > 20)
                {
                    int total = recordsReferingToThisOne.Count;
                    recordsReferingToThisOne.Insert(20, "...");
                    recordsReferingToThisOne.Insert(21, ZendaViaLang.GetMsgSafe(33, "Total:") + total);
                    recordsReferingToThisOne = recordsReferingToThisOne.GetRange(0, 22);
                }
                WTForms.ShowInfoMessageBox(displayedValueFieldName + ":\n" + string.Join("\n", recordsReferingToThisOne.ToArray()), headerCaption);
            }
            return false;
		}
        protected void wtMasterDataHeader_CopyButtonClick(object sender, EventArgs e)
        {
            if (CurrentEntity != null)
            {
                // MsgCopy == 4 ? 4 : MsgCopy yields MsgCopy in every case, so the prompt is always
                // message MsgCopy of WTLang.
                if (this.MsgCopy == 0 || WTNT.Util.WTForms.ShowResultMessageBox(this.WTLang.GetMsgSafe(this.MsgCopy == 4 ? 4 : this.MsgCopy, "Copy record?"), DefaultHeaderCaption) == DialogResult.OK)
                {
                    // CopyData alters this same instance, so saving first stores the original
                    // record's pending edits before PrepareThisForCopy changes it.
                    SaveCurrentEntity();
                    CopyData();
                }
            }
        }
        protected virtual void CopyData()
        {
            // the_copy is the same reference as CurrentEntity, not a clone. When AddNewEntity
            // assigns it back, the setter sees no change and raises no event, but Refresh still
            // rebinds the controls.
            WTDataBound the_copy = CurrentEntity;
            the_copy.PrepareThisForCopy();
            this.AddNewEntity(the_copy);

        }        
        protected void wtMasterDataHeader_CloseButtonClick(object sender, EventArgs e)
        {
            Close();
        }

        protected virtual WTDataBound GetEntityInstance()
        {
            // Subclasses must override this for the New button. The exception is thrown while
            // AddNewEntity's argument is evaluated, outside AddNewEntity's try block.
            throw new WTEntityException("Method is not implemented yet");
        }
        protected void wtMasterDataHeader_NewButtonClick(object sender, EventArgs e)
		{
            // Whatever MsgCreate holds, the prompt text is always message 2.
            if (this.MsgCreate == 0 || WTNT.Util.WTForms.ShowResultMessageBox(WTLang.GetMsgSafe(2, "Create new record?"), DefaultHeaderCaption) == DialogResult.OK)
            {
                SaveCurrentEntity();
                AddNewEntity(GetEntityInstance());
            }
        }

        protected virtual bool SaveData(bool ignoreEntityChanged)
        {           
            // Returns true only when DBUpdate ran without throwing. It returns false for a null
            // entity, for an unchanged entity when ignoreEntityChanged is false, and on failure.
            // Errors are logged and shown to the user, never rethrown.
            bool retVal = false;
            if (CurrentEntity != null)
            {
                try
                { 
                    if (!ignoreEntityChanged && !CurrentEntity.Changed) { log.Info("Skipping saving of the UNCHANGED current entity"); }

                    if (ignoreEntityChanged || CurrentEntity.Changed)
                    {
                        log.Info("Saving current entity {0}",CurrentEntity);
                        CurrentEntity.DBUpdate();
                        retVal = true;
                    }
                }
                catch (Exception e)
                {
                    log.Error("An error has occured while saving the entity", e);
                    WTNT.Util.WTForms.ShowErrorMessageBox(WTLang.GetMsgSafe(314, "An error while saveing a record has occured"), DefaultHeaderCaption);
                }
            }
            return retVal;
        }
        protected virtual bool SaveData()
        {
            return SaveData(false);                        
        }

        protected void wtMasterDataHeader_SaveButtonClick(object sender, EventArgs e)
		{
			if (CurrentEntity != null)
			{
                SaveDataBySaveButton();
            }
        }
        protected virtual void SaveDataBySaveButton()
        {
            // Forces DBUpdate even when Changed is false, and does not check EntityIsSaveable.
            SaveData(true);
        }

        protected virtual void AddNewEntity(WTDataBound newEntity)
        {
            // A null entity is ignored without any message.
            if (newEntity != null)
            {
                try
                {
                    // The insert runs before the assignment, so for a freshly created entity a
                    // failed insert leaves CurrentEntity untouched.
                    newEntity.DBInsert();
                    CurrentEntity = newEntity;
                    this.Refresh();                    
                }
                catch (System.Exception ex)
                {
                    log.Error("An error while adding a new record has occured", ex);
                    WTNT.Util.WTForms.ShowErrorMessageBox(WTLang.GetMsgSafe(3, "An error while adding a new record has occured"), DefaultHeaderCaption);
                }
            }
        }

        /// <summary>
        /// An empty default; the print handler passes this value as the report name.
        /// </summary>
        protected virtual string ReportTreeLocation { get { return ""; } }

        #region  Текущие методы-утилиты, которые не нужно использовать, но объявлять нужно ( так как вызываем из других объявленных методов-обработчиков-событий, унаследованных от базового) 
        public override void Refresh()
        {
            // When no entity is loaded, binding is skipped, so existing bindings are not removed
            // here.
            EnableControls(CurrentEntity != null);
            if (CurrentEntity != null)
            {
                // Unbinding comes first so that controls are not bound twice when the same or a
                // new entity is rebound.
                UnBindData();
                BindData();
            }

            base.Refresh();
        }
        protected virtual void BindData()
        {
            // Combos are bound before the other controls, and UnBindData releases them in the
            // reverse order.
            BindCombos();

            WTNT.Util.WTForms.BindControls(CurrentEntity, BindingFormats);
        }
        protected virtual void UnBindData()
        {
            WTNT.Util.WTForms.UnBindControls(BindingFormats);
            UnBindCombos();
        }
        protected virtual void BindCombos() {}
        /// <summary>
        /// if binding was done manually than unbinding should be as well
        /// </summary>
        protected virtual void UnBindCombos() {}
        #endregion  //Текущие методы-утилиты
        /// <summary>
        /// Fills the client area behind the header and footer; TDRCColorizeBorder sets its color
        /// and visibility.
        /// </summary>
        protected System.Windows.Forms.Panel pnlRCStatusColor;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.pnlRCStatusColor = new System.Windows.Forms.Panel();
            this.SuspendLayout();

            this.wtMasterDataFooter.Location = new System.Drawing.Point(0, 407);
            this.wtMasterDataFooter.Size = new System.Drawing.Size(639, 31);

            this.wtMasterDataHeader.PrintButtonClick += new EventHandler(wtMasterDataHeader_PrintButtonClick);

            this.pnlRCStatusColor.BackColor = System.Drawing.SystemColors.Control;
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
            this.FormClosing += new FormClosingEventHandler(WTEntityForm_FormClosing);
            this.Controls.SetChildIndex(this.pnlRCStatusColor, 0);
            this.Controls.SetChildIndex(this.wtMasterDataHeader, 0);
            this.Controls.SetChildIndex(this.wtMasterDataFooter, 0);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// For a RevisionedEntity, shows the panel and colors it by the last revision state.
        /// In_work is yellow when the flag is true and white otherwise, Approved is green, Rejected
        /// red and Archived black; any other state keeps the current color.
        /// </summary>
        public void TDRCColorizeBorder(bool yellowByLicenseOrRight)
        {
            #region TABLEDOCTOR - проверка на владение статусом и последним статусом
            System.Drawing.Color pnlRCStatusColor_BackColor_BAK = this.pnlRCStatusColor.BackColor;
            bool pnlRCStatusColor_Visible_BAK = this.pnlRCStatusColor.Visible;
            if (CurrentEntity is RevisionedEntity)
            {
                try
                {
                    var revEntity = CurrentEntity as RevisionedEntity;
                    this.pnlRCStatusColor.Visible = true;
                    RevisionStates revState;
                    revState = revEntity.GetLastRevisionState();
                    switch (revState)
                    {
                        case RevisionStates.In_work:
                            if (yellowByLicenseOrRight) pnlRCStatusColor.BackColor = System.Drawing.Color.Yellow;
                            else pnlRCStatusColor.BackColor = System.Drawing.Color.White;
                            break;
                        case RevisionStates.Approved:
                            pnlRCStatusColor.BackColor = System.Drawing.Color.Green;
                            break;
                        case RevisionStates.Rejected:
                            pnlRCStatusColor.BackColor = System.Drawing.Color.Red;
                            break;
                        case RevisionStates.Archived:
                            pnlRCStatusColor.BackColor = System.Drawing.Color.Black;
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception)
                {
                    // On any exception, the panel's previous color and visibility are restored.
                    pnlRCStatusColor.BackColor = pnlRCStatusColor_BackColor_BAK;
                    pnlRCStatusColor.Visible = pnlRCStatusColor_Visible_BAK;
                }
            }
            else { if (CurrentEntity == null) this.pnlRCStatusColor.Visible = false; }
            #endregion //TABLEDOCTOR - проверка на владение статусом и последним статусом
        }

        private void wtMasterDataHeader_PrintButtonClick(object sender, EventArgs e)
        {
            if (CurrentEntity != null)
            {
                SaveCurrentEntity();
                var reportName = ReportTreeLocation;
                // The record is identified by the value of its KeyName field.
                WTPrint.Print(WTDP, CurrentEntity.GetFieldOrPropertyValueByName(CurrentEntity.KeyName), reportName);
            }
        }
        #endregion //Windows Form Designer generated code

        private void WTEntityForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // saving current entity before closing
            SaveCurrentEntity();
            if (CloseReason.UserClosing == e.CloseReason)
            {
                // A user close is cancelled and the form is hidden instead, so the instance can be
                // shown again.
                e.Cancel = true;
                if (!InEntityPreviewMode)
                {
                    // The loop runs from the end so that, if closing a search form removes it from
                    // searchForms, the indices still to be visited do not shift.
                    for (int i = searchForms.Count - 1; i >= 0; i--)
                    {
                        Form f = searchForms[i];
                        if (null != f && !f.Disposing && !f.IsDisposed)
                        {
                            f.Close();
                        }
                    }
                }
                // In preview mode, the search forms stay open but are still dropped from the list.
                searchForms.Clear();
                this.Hide();
            }
        }
    } // class WTEntityForm
} // namespace Datos.ZendaVia
