/*
 * Menu form that puts the entry assembly's name in its header label and the current Windows
 * account name in the user info box.
 */
using System.Windows.Forms;
using System.Reflection;
using Datos.WTNT.Util;
using System.Security.Principal;

namespace Datos.WTNT.Controls
{
    using Util;

    public partial class WTMenuForm : WTMenuBaseForm
    {
        public WTMenuForm()
        {
            //needed only for VS2008 forms designer to preview
            InitializeComponent();
            ShowRuntimeInfo();
        }
        public WTMenuForm(WTDataProvider wtdp, WTLanguage wtlang)
            : base(wtdp, wtlang)
        {
            InitializeComponent();
            ShowRuntimeInfo();
        }

        private void ShowRuntimeInfo()
        {
            // Any failure here, such as a null entry assembly, keeps the designer caption
            // "Process".
            try
            {
                lblAppName.Text = System.Reflection.Assembly.GetEntryAssembly().GetName().Name;
            }
            catch { }
            lblWinUser.Text = WindowsIdentity.GetCurrent().Name;
        }
    }
}
