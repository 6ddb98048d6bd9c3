using System;
using System.Drawing;

namespace Datos.WTNT.Controls
{
    /// <summary>
    /// Text box that sets its criterion to the text typed; a text the criterion does not take turns the box pink
    /// (the criterion is reset).
    /// </summary>
    public class CriterionTextBox : EnterTextBox
    {
        public Criterion Criterion { get; set; }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            ApplyTextChanges();
        }

        /// <summary>Sets the criterion to the current text.</summary>
        public void ApplyTextChanges()
        {
            if (Criterion == null) return;
            try
            {
                Criterion.Set(Text);
                BackColor = SystemColors.Window;
            }
            catch (ArgumentException)
            {
                BackColor = Color.Pink;
            }
            Criterion.OnFilterChanged();
        }
    }
}
