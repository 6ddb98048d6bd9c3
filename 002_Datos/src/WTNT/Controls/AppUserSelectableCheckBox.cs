/*
 * A check box that saves its checked state into the shared AppUserSelections instance under the
 * name in SelPropertyName, and reads it back from the property of that name. Saving happens on
 * every click and on SetCheckedAndSave. Restoring happens only when RestoreAppUserSelection is
 * called. Both do nothing while AppUserSelectionOperationsEnabled is false or the name is null or
 * empty.
 */
using System;
using System.Windows.Forms;

using Datos.WTNT.Util;

namespace Datos.WTNT.Controls
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class AppUserSelectableCheckBox : CriterionCheckBox, IAppUserSelectable
    {
        private static readonly Logger log =
             LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public bool AppUserSelectionOperationsEnabled { get; set; }

        public AppUserSelectableCheckBox()
        {
            AppUserSelectionOperationsEnabled = true;

            // Clicks save the state, but assigning Checked in code raises no Click, so a restore
            // never writes its value back.
            this.Click += new EventHandler(AppUserSelectableCheckBox_Click);
        }

        private void AppUserSelectableCheckBox_Click(object sender, EventArgs e)
        {
            this.SaveAppUserSelection();
        }

        public virtual string SelPropertyName { get; set; }

        /// <summary>
        /// Needed for changes made in code: they raise no Click, so without this call they would
        /// not be saved.
        /// </summary>
        public void SetCheckedAndSave(bool _checked)
        {
            this.Checked = _checked;
            this.SaveAppUserSelection();
        }

        public void SaveAppUserSelection()
        {
            if (this.AppUserSelectionOperationsEnabled && !string.IsNullOrEmpty(this.SelPropertyName))
            {
                log.Debug("Saving AppUserSelection value: {0}={1}", this.SelPropertyName, this.Checked);
                AppUserSelections.GetInstance().SetSetting(this.SelPropertyName, this.Checked);
            }
        }

        public void RestoreAppUserSelection()
        {
            if (this.AppUserSelectionOperationsEnabled && !string.IsNullOrEmpty(this.SelPropertyName))
            {
                try
                {
                    bool _val = this.Checked;

                    object selections = AppUserSelections.GetInstance();
                    // Reads the property named by SelPropertyName through reflection. If no such
                    // property exists, GetProperty returns null, and the exception that follows is
                    // logged and rethrown below.
                    this.Checked =
                        Convert.ToBoolean(selections.GetType().GetProperty(SelPropertyName).GetValue(selections, null));

                    log.Debug("AppUserSelection value restored: {0}={1}", SelPropertyName, Checked);

                    // Manually raise event, in case the restored AppUserSelection value is equal to the current value
                    if (this.Checked == _val)
                        base.OnCheckedChanged(EventArgs.Empty);
                }
                catch (Exception e)
                {
                    log.Debug("Error happened when restoring AppUserSelection for {0}, see exception details below:", this.Name);
                    WTDebug.Exception2Console(e);
                    throw e;
                }
            }
        }
    }

}
