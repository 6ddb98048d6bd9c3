/*
 * Maps a row of the Accounts table, keyed by Nr, to an account with a type number and a caption.
 * It also proposes a new default caption: a localized base text, followed by a number one higher
 * than the last existing caption's number.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data.OleDb;
using System.Windows.Forms;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable(TableName = "Accounts", KeyName = "Nr"), System.Runtime.InteropServices.ComVisible(false)]
    public class Account : WTEntity
    {
        private WTLanguage wtl;

        public Account(WTDataProvider wtdp) : base(wtdp) { }

        public string NewDefaultCaption()
        {
            wtl = WTApplication.WTLang;
            string DefName = wtl.GetMsg(187);
            try
            {
                // Finds every caption that starts with the base text, doubling quotes for the SQL
                // literal. ORDER BY puts the alphabetically last caption in the final row.
                DataTable dt = WTDP.OpenDataTable(String.Format("SELECT Caption FROM Accounts WHERE Caption LIKE '{0}' ORDER BY Caption", DefName.Replace("'", "''") + '%'));
                if (dt.Rows.Count == 0)
                    return DefName;
                string lastName = dt.Rows[dt.Rows.Count - 1].Field<string>("Caption");
                if (lastName == DefName)
                    return DefName + " 01";
                // Example: a last caption ending in "07" parses to 7, so the result ends in "08".
                // A suffix of 99 yields "100".
                string numBerDesc = (lastName.Length < 2) ? "" : lastName.Substring(lastName.Length - 2);
                int numOfBerDesc;
                if (Int32.TryParse(numBerDesc, out numOfBerDesc))
                    return DefName + " " + (numOfBerDesc + 1).ToString("00");
                // Used when the last two characters are not digits: the suffix becomes the table's
                // highest Nr plus one.
                return DefName + " " + (WTDP.OpenDataTable("SELECT MAX(Nr) AS MaxNr FROM Accounts").Rows[0].Field<int>("MaxNr") + 1).ToString();
            } catch(Exception ex) { throw ex; }
        }

        [DBFieldInt(DefaultValue = null)]
        public int AccountTypeNr { get; set; }
        [DBFieldString]
        public string Caption { get; set; }
    }
}
