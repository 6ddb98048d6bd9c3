/*
 * Base form for search dialogs. It raises DataChanged, NextOrPrevClicked and SelectClicked, each
 * carrying a value, and gives subclasses two static settings singletons. A subclass overrides
 * SelectedValue and calls ChangeData, which sets DialogResult to OK and raises DataChanged with
 * that value. Quit then hides or closes the form depending on HideOnQuit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Datos.WTNT.Util;
using Datos.WTNT.Controls;

namespace Datos.WTNT.Controls
{
    public class WTSearchFormBase : Datos.WTNT.Util.WTForm
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Static, so both are fetched once when the type is first used and shared by all derived
        /// forms.
        /// </summary>
        protected static TempSettings gTS = TempSettings.GetInstance(); // needed by many searchforms, not only by layer searchforms
        protected static AppUserSelections AppUserSel = AppUserSelections.GetInstance(); // needed by most searchforms

        public bool HideOnQuit { get; set; }
        public event EventHandler<SearchValueEventArgs<Object>> DataChanged;
        protected void OnDataChanged(SearchValueEventArgs<Object> e)
        {
            if (DataChanged != null) DataChanged(this, e);
        }
        public event EventHandler<SearchValueEventArgs<Object>> NextOrPrevClicked;
        protected void OnNextOrPrevClicked(SearchValueEventArgs<Object> e)
        {
            if (NextOrPrevClicked != null) NextOrPrevClicked(this, e);
        }
        public event EventHandler<SearchValueEventArgs<Object>> SelectClicked;
        protected void OnSelectClicked(SearchValueEventArgs<Object> e)
        {
            if (SelectClicked != null) SelectClicked(this, e);
        }
        /// <summary>
        /// Returns null here, so ChangeData reports null unless a subclass overrides this.
        /// </summary>
        protected virtual Object SelectedValue
        {
            get { return null; }
        }


        public WTSearchFormBase() : base() { InitializeComponent(); }
        public WTSearchFormBase(WTDataProvider wtdp, WTLanguage wtl) : base(wtdp, wtl) { InitializeComponent(); }
        public WTSearchFormBase(ICaller _caller, WTDataProvider wtdp, WTLanguage wtl) : base(_caller, wtdp, wtl) { InitializeComponent(); }


        protected virtual void ChangeData()
        {
            // Sets the result before raising the event, so handlers already see OK. On a modal
            // dialog, setting DialogResult also closes it once the handlers return.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            OnDataChanged(new SearchValueEventArgs<Object>(SelectedValue));
        }

        protected void Quit()
        {
            // Hiding keeps the instance and its state for reuse; closing a modeless form disposes
            // it.
            if (HideOnQuit) this.Hide();
            else this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            //
            // WTSearchFormBase
            //
            this.ClientSize = new System.Drawing.Size(355, 248);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WTSearchFormBase";
            this.Tag = "/T";
            this.ResumeLayout(false);

        }
    }
}
