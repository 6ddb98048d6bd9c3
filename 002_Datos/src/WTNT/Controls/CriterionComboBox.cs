using System;
using System.Windows.Forms;
using Datos.WTNT.Util;

namespace Datos.WTNT.Controls
{
    /// <summary>
    /// Combo box that sets its criterion to the selected value, keeps the selection as the application user's
    /// selection (the AppUserSelections property named SelPropertyName) and is disabled while its MasterCheckBox
    /// ("all") is checked. Subclasses load their list in LoadData.
    /// </summary>
    public abstract class CriterionComboBox : WTComboBox, IAppUserSelectable
    {
        public Criterion Criterion { get; set; }

        public bool AppUserSelectionOperationsEnabled { get; set; }

        public string SelPropertyName { get; set; } = "";

        /// <summary>Whether no selection (null) is a value of its own.</summary>
        public bool NullValueEnabled { get; set; }

        private CheckBox _MasterCheckBox;

        public CheckBox MasterCheckBox
        {
            get { return _MasterCheckBox; }
            set
            {
                if (_MasterCheckBox != null) _MasterCheckBox.CheckedChanged -= MasterCheckBox_CheckedChanged;
                _MasterCheckBox = value;
                if (value != null) value.CheckedChanged += MasterCheckBox_CheckedChanged;
            }
        }

        private void MasterCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Enabled = !_MasterCheckBox.Checked;
        }

        public abstract void LoadData(WTDataProvider wtdp);

        protected override void OnSelectedValueChanged(EventArgs e)
        {
            base.OnSelectedValueChanged(e);
            if (Criterion != null && ValueMember.Length > 0)
            {
                Criterion.Set(SelectedValue ?? 0);
                Criterion.OnFilterChanged();
            }
        }

        protected override void OnSelectionChangeCommitted(EventArgs e)
        {
            base.OnSelectionChangeCommitted(e);
            if (AppUserSelectionOperationsEnabled && SelPropertyName.Length > 0 && SelectedValue != null)
                AppUserSelections.GetInstance().SetSetting(SelPropertyName, SelectedValue);
        }

        public void RestoreAppUserSelection()
        {
            if (AppUserSelectionOperationsEnabled && SelPropertyName.Length > 0)
            {
                object selections = AppUserSelections.GetInstance();
                SelectedValue = selections.GetType().GetProperty(SelPropertyName).GetValue(selections, null);
            }
        }
    }
}
