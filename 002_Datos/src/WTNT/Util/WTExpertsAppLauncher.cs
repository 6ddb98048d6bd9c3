/*
 * Starts WTExperts.exe from the folder that holds the database: a DBPath of dir\db.mde gives
 * dir\WTExperts.exe.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public class WTExpertsAppLauncher : WTAppLauncher
    {
        public WTExpertsAppLauncher(string dbpath) : base(dbpath) { }
        protected override string AppPath
        {
            get
            {
                return (Path.GetDirectoryName(DBPath) + Path.DirectorySeparatorChar + "WTExperts.exe");
            }
        }
    }
}
