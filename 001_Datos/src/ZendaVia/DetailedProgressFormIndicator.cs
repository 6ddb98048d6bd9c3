using System.Windows.Forms;
using Datos.WTNT.Util;

namespace Datos.ZendaVia
{
    /// <summary>
    /// A progress window with a second bar and text below the first: the overall progress and the
    /// progress of the current step (GetSecondProgressIndicator), shown together.
    /// </summary>
    public class DetailedProgressFormIndicator : ProgressFormIndicator
    {
        private readonly ProgressBarWithText second;

        public DetailedProgressFormIndicator(Form owner) : base(owner)
        {
            ProgressBar bar = new ProgressBar { Dock = DockStyle.Bottom, Visible = false };
            Label text = new Label { Dock = DockStyle.Bottom, Visible = false };
            progressForm.Controls.Add(bar);
            progressForm.Controls.Add(text);
            progressForm.Height += bar.Height + text.Height;
            second = new ProgressBarWithText(bar, text);
        }

        public IProgressIndicator GetSecondProgressIndicator()
        {
            return second;
        }
    }
}
