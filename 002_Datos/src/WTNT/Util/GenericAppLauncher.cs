using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util {
    // Most generic launcher: specifies the file path.
    [ComVisible(false)]
    public class GenericAppLauncher : AppLauncher
    {
        /// <summary>
        /// Adds nothing to AppLauncher and passes the file path through unchanged.
        /// </summary>
        public GenericAppLauncher(string associatedFile) : base(associatedFile) { }
    }
}
