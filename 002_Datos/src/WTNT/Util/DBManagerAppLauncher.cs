/*
 * Passes the database manager program path straight to the AppLauncher base and adds no behaviour
 * of its own.
 */
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public class DBManagerAppLauncher : AppLauncher
    {
        public DBManagerAppLauncher(string dbManagerPath)
            : base(dbManagerPath) { }
    }
}
