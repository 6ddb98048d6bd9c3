using System;
using System.Windows.Forms;

namespace Datos.WTNT.Controls
{
    /// <summary>Check box that sets its criterion to its checked state (the opposite with ReverseLogic).</summary>
    public class CriterionCheckBox : CheckBox
    {
        public Criterion Criterion { get; set; }

        public bool ReverseLogic { get; set; }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            if (Criterion == null) return;
            Criterion.Set(Checked != ReverseLogic);
            Criterion.OnFilterChanged();
        }
    }
}
