/*
 * COM-visible wrapper around WTLanguage: a COM client creates it without arguments, calls
 * Initialize with a database path to bind the data provider and application name, then reads
 * messages or entries, entries flattened into a string array.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Datos.WTNT.Util.COMInterop
{
    [Guid("4CAAB9E7-8140-4a87-B837-AE7155F92F91")]
    [ClassInterface(ClassInterfaceType.None)]
    public class WTLanguageDotNet : WTLanguage, IComInteropWTLanguage
    {
        public WTLanguageDotNet()
        {
        }

        public bool Initialize(string dbpath, string user, string appName)
        {
            try
            {
                // The workgroup file is taken from beside the database, e.g. C:\data\app.mdb gives
                // C:\data\system.mdb.
                WTDataProvider wtdp = WTDataProvider.GetInstance(dbpath, System.IO.Path.GetDirectoryName(dbpath) + System.IO.Path.DirectorySeparatorChar + "system.mdw");
                this.Initialize(wtdp, appName);
            }
            catch
            {
                // Any exception reaches the COM caller only as false.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Provides a message from WTLang.mdb with the current application-filter. Throws an Exception if the value was not found.
        /// </summary>
        /// <param name="msgNo"></param>
        /// <returns></returns>
        public new string GetMsg(int msgNo)
        {
            return base.GetMsg(msgNo);
        }

        string[] IComInteropWTLanguage.GetEntry(string application, string obj, string name)
        {
            WTLanguageEntry entry = this.GetEntry(application, obj, name);
            // Order is caption, tooltip, then the help context id as text.
            return new string[] { entry.Caption, entry.ToolTip, entry.HelpContextId.ToString() };
        }
    }
}
