/*
 * Adds a Close and a Help button to WTForm menu forms; the designer part creates and wires them,
 * and these handlers close the form or open the inherited help page.
 */
using System;
using System.Windows.Forms;

using Datos.WTNT.Util;

namespace Datos.WTNT.Controls {
    [System.Runtime.InteropServices.ComVisible( false )]
    public partial class WTMenuBaseForm : WTForm {

        /// <summary>
        /// Default constructor. Don't forget to call Initialize() later on.
        /// </summary>
        public WTMenuBaseForm() : base() {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="wtdp">The WTDataProvider.</param>
        /// <param name="wtlang">The WTLanguage.</param>
        public WTMenuBaseForm( WTDataProvider wtdp, WTLanguage wtlang ) : base( wtdp, wtlang ) {
            // The base constructor sets the data provider and language before the buttons exist;
            // translation waits until Load.
            InitializeComponent();
        }

        #region ------------------------------- Eventhandler btnClose -> Close -------------------------------
        private void btnClose_Click( object sender, EventArgs e ) {
            // Close raises FormClosing, where WTForm saves the window position and closes child
            // forms.
            Close();
        }

        #endregion
        #region ------------------------------- Eventhandler btnHelp -> ShowHelpMessage -------------------------------

        private void btnHelp_Click( object sender, EventArgs e ) {
            // Same help as pressing F1; a help id below 10000 becomes 10000.
            ShowHelp();
        }

        #endregion
    }
}
