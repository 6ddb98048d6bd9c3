/*
 * Looks up translated messages from WTLanguage by numeric id and falls back to defaults registered
 * with AddMsg when that lookup fails.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Runtime.InteropServices; 

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public class WTLanguageHelper<T>
    {
        private WTLanguage WTLang;
        /// <summary>
        /// Static, so the defaults are shared by every instance with the same T; the first AddMsg
        /// for an id wins and later ones are ignored.
        /// </summary>
        static private Dictionary<T, string> DefaultMsgs = new Dictionary<T, string>();

        public WTLanguageHelper(WTLanguage wtl)
        {
            this.WTLang = wtl;
        }

        public void AddMsg(T msgId, string msg)
        {
            if (!DefaultMsgs.ContainsKey(msgId))
            {
                DefaultMsgs.Add(msgId, msg);
            }
        }

        public string GetMsg(T msgId)
        {
            string msg;
            try
            {
                // The id is converted to int, so enum ids work. Any failure uses the default, and
                // an id with no default then throws KeyNotFoundException.
                msg = this.WTLang.GetMsg(Convert.ToInt32(msgId));
            }
            catch
            {
                msg = DefaultMsgs[msgId];
            }
            return msg;
        }
    }
}
