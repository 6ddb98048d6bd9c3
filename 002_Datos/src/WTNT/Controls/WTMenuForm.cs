using System;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;

using Datos.WTNT.Util;

namespace Datos.WTNT.Controls {
#if LEFT_OUT_COPY
    [System.Runtime.InteropServices.ComVisible( false )]
    public partial class WTMenuForm : WTMenuBaseForm {

        /// <summary>
        /// Default constructor. Don't forget to call Initialize() later on.
        /// </summary>

        public WTMenuForm() : base() {
            // ShowRuntimeInfo must come after InitializeComponent, because the labels are created
            // there.
            InitializeComponent();
            this.ShowRuntimeInfo();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public WTMenuForm( WTDataProvider wtdp, WTLanguage wtlang ) : base( wtdp, wtlang ) {
            InitializeComponent();
            ShowRuntimeInfo();
        }

        /// <summary>
        /// Shows the running Assembly name and the username of the WinDomain user.
        /// </summary>
        private void ShowRuntimeInfo() {
          try {
            // If the entry assembly cannot be read, lblAppName keeps its designer text.
            lblAppName.Text = Assembly.GetEntryAssembly().GetName().Name;
          } catch { }
          lblWinUser.Text = WindowsIdentity.GetCurrent().Name;
        }
    }
#endif

    [System.Runtime.InteropServices.ComVisible( false )]
    public class EnterTextBox : System.Windows.Forms.TextBox {
        public EnterTextBox() {
            this.KeyDown += new KeyEventHandler( EnterTextBox_KeyDown );

        }

        public event EventHandler EnterPressed;

        protected virtual void OnEnterPressed() {
            if ( EnterPressed != null ) {
                // EventArgs is passed as null, so handlers must not use e.
                EnterPressed( this, null );
            }
        }

        private void EnterTextBox_KeyDown( object sender, KeyEventArgs e ) {
            // Keys.Return is the same key as Keys.Enter.
            if ( e.KeyCode == Keys.Return ) {
                OnEnterPressed();
            }
        }
    }
}
