/*
 * Starts RCTool.exe from the folder that holds the database, using the WTAppLauncher base for
 * everything except the program path.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public class WTRCToolAppLauncher : WTAppLauncher
    {
        public WTRCToolAppLauncher(string dbpath) : base(dbpath) { }
        protected override string AppPath
        {
            get
            {
                return (Path.GetDirectoryName(DBPath) + Path.DirectorySeparatorChar + "RCTool.exe");
            }
        }
    }
}
