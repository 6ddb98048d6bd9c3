/*
 * Maps the Commissions table, keyed by Nr, to a commission with caption, subject, text, start and
 * end dates, state and an optional address. AddNew creates a commission whose caption is a
 * localized base text plus a zero-padded number. The caption is chosen so that it fits the caption
 * column and matches no stored caption. The list type selects all rows plus a SQL suffix the
 * caller supplies.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Linq;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable(TableName = "Commissions", KeyName = "Nr"), System.Runtime.InteropServices.ComVisible(false)]
    public class Commission : WTEntity
    {
        private WTLanguage wtl;
        public AddressType _Address;
        private int? _AddressNr;
        public bool Loaded = false;

        public Commission() { }

        public Commission(WTDataProvider wtdp) : base(wtdp) { }

        public static Commission AddNew(WTDataProvider wtdp)
        {
            Commission c = new Commission(wtdp);
            c.Caption = c.NewDefaultCaption();
            return c;
        }

        /// <summary>
        /// A len larger than the string returns the whole string. A negative len makes Substring
        /// throw.
        /// </summary>
        public string StrLeft(string str, int len)
        {
            return str.Substring(0, Math.Min(len, str.Length));
        }

        /// <summary>
        /// Returns at most len trailing characters, or the whole string when it is not longer than
        /// len.
        /// </summary>
        public string StrRight(string str, int len)
        {
            if (str.Length <= len)
                return str;
            return str.Substring(str.Length - len);
        }

        public string NewDefaultCaption()
        {
            wtl = WTApplication.WTLang;
            // The caption column's size is the upper limit for the generated name.
            int NameLen = new FieldProperties(WTDP, "Commissions", "Caption").ColumnSize;
            // Leaves room for a space and a three-digit number.
            string DefName = StrLeft(wtl.GetMsg(187), NameLen - 4);
            try {
                // Captions starting with the base text, sorted so the alphabetically last one is
                // in the final row.
                DataTable dt = WTDP.OpenDataTable(String.Format("SELECT Nr, Caption FROM Commissions WHERE Caption LIKE '{0}' ORDER BY Caption", DefName.Replace("'", "''") + '%'));
                int num = 0;
                int z;
                if (dt.Rows.Count == 0)
                {
                    num = 1;
                }
                else
                {
                    string lastName = dt.Rows[dt.Rows.Count - 1].Field<string>("Caption");
                    z = lastName.Length;
                    // Walks back over trailing digits, so z ends at the start of the digit run.
                    // Example: "Name 012" stops at z 5, and Substring(5) is "012".
                    for (; z >= 1; z--)
                    {
                        char c = lastName[z - 1];
                        int r;
                        if (!int.TryParse(c.ToString(), out r))
                        {
                            break;
                        }
                    }
                    // No trailing digits restarts at 1; otherwise the parsed number is
                    // incremented, so "012" gives 13. Convert.ToInt32 throws if the digits exceed
                    // the int range.
                    if (z == lastName.Length) num = 1;
                    else num = Convert.ToInt32(lastName.Substring(z)) + 1;
                }
                // Number width is three digits, or more when num is longer. Example: 13 becomes
                // "013" and 1234 stays "1234".
                z = 3;
                if (num.ToString().Length > 3) z = num.ToString().Length;
                // Cuts the base text so that base, space and number fit within NameLen.
                string name = StrLeft(DefName, NameLen - (z + 1)) + " ";
                name += StrRight("0000000000" + num.ToString(), z);
                // Increments until no stored caption matches exactly, since the alphabetically
                // last caption need not hold the highest number.
                while (WTDP.OpenDataTable("SELECT Caption FROM Commissions WHERE Caption = '" + name.Replace("'", "''") + "'").Rows.Count > 0)
                {
                    num = num + 1;
                    z = 3;
                    if (num.ToString().Length > 3) z = num.ToString().Length;
                    name = StrLeft(DefName, NameLen - (z+1)) + " ";
                    name += StrRight("0000000000" + num.ToString(), z);
                }

                return name;
            }
            catch (Exception ex) { throw ex; }
        }

        [DBFieldString(DefaultValue = null)]
        public string Caption { get; set; }
        [DBFieldString(DefaultValue = null)]
        public string Subject { get; set; }
        [DBFieldInt(DefaultValue = null)]
        public int? AddressNr { get; set; }
        [DBFieldString(DefaultValue = null, DBFieldName = "[Text]")]
        public string Text { get; set; }
        [DBFieldDateTime(DefaultValue = null)]
        public DateTime? DateStart { get; set; }
        [DBFieldDateTime(DefaultValue = null)]
        public DateTime? DateEnd { get; set; }
        [DBFieldShort(DBFieldName = "[State]")]
        public short StateNr { get; set; }

        /// <summary>
        /// Stays null while AddressNr is null. Otherwise it is created for the current AddressNr and
        /// refilled on every read.
        /// </summary>
        public AddressType Address { get {
                // _AddressNr records which number the cached object was built for, so any change
                // of AddressNr replaces it.
                if (_Address == null || _AddressNr != AddressNr)
                {
                    _Address = AddressNr != null ? new AddressType(WTDP, (long)AddressNr) : null;
                    _AddressNr = AddressNr;
                }
                if (_Address != null)
                    _Address.FillData(false);
                return _Address;
            }
        }

        #region FillData
        public override void FillData(bool beQuiet)
        {
            base.FillData(beQuiet);
            Loaded = true;
        }
        #endregion
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public class CommissionList : EntitiesList<Commission>
    {
        public string Filter = null;
        public bool Loaded = false;

        public CommissionList(WTDataProvider wtdp) : base(wtdp) { }

        protected override string GetQuery()
        {
            // Filter is appended verbatim, so it needs a leading space, as in " WHERE [State]=1".
            // A null Filter appends nothing and selects every row.
            return "SELECT * FROM Commissions" + Filter;
        }

        #region Load
        public override void Load()
        {
            base.Load();
            Loaded = true;
        }
        #endregion
    }

}
