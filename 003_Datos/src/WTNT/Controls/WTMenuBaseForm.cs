/*
 * Base menu form whose designer-built Close and Help buttons close the form and call the inherited
 * ShowHelp.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Datos.WTNT.Util;

namespace Datos.WTNT.Controls
{
    using Util;

    public partial class WTMenuBaseForm : WTForm
    {
        public WTMenuBaseForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes the provider and language to WTForm first, so both are set before
        /// InitializeComponent runs.
        /// </summary>
        public WTMenuBaseForm(WTDataProvider wtdp, WTLanguage wtlang)
            : base(wtdp, wtlang)
        {
            InitializeComponent();
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            ShowHelp();
        }
    }
}
