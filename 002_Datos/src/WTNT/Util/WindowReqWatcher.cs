/*
 * Watches a named integer value under the current user's LanriNor WindowReq key in HKEY_USERS.
 * ReloadForm takes the value as its argument: a nonzero value calls the supplied delegate and then
 * resets the value to 0, so the next request can be seen as a change. StopWatcher has the
 * FormClosing handler signature so it can be attached to a form.
 */
using System;
using System.Management;
using System.Windows.Forms;
using System.Security.Principal;

namespace Datos.WTNT.Util
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class WindowReqWatcher : WTRegistryValueWatcher
    {
        public WindowReqWatcher(string WindowReqValueName, ShowAndLoadActiveEntityDelegate FormLoadDelagate = null)
        {
            this.WatchedValueName = WindowReqValueName;
            this.ShowAndLoadActiveEntity = FormLoadDelagate;
        }

        public delegate void ShowAndLoadActiveEntityDelegate();
        public ShowAndLoadActiveEntityDelegate ShowAndLoadActiveEntity;

        override protected string RegistryRoot
        {
            get { return "HKEY_USERS"; }
        }

        override protected string KeyPath
        {
            get
            {
                WindowsIdentity id = WindowsIdentity.GetCurrent();
                // User is the account's security identifier, whose string form names the per-user
                // branch of HKEY_USERS.
                return id.User + @"\SOFTWARE\DATOS\LanriNor\WindowReq";
            }
        }
        public void ReloadForm(int id)
        {
            // Zero means no pending request, including after this method's own reset.
            if (id != 0)
            {
                try
                {
                    if (ShowAndLoadActiveEntity != null) { ShowAndLoadActiveEntity(); }
                }
                catch (Exception e)
                { log.Error("Error while loading " + this.WatchedValueName, e); }
                finally
                {
                    // Runs even when the delegate throws, so a failed load still clears the
                    // request.
                    this.ResetWatchedValue();
                }
            }
        }

        public void StopWatcher(object o, FormClosingEventArgs e) { this.StopWatching(); }
    }
}
