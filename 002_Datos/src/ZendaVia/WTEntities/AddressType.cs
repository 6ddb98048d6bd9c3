using System;

using Datos.WTNT.Util;
using System.Data;
using System.Runtime.InteropServices;


namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Summary description for AddressType.
    /// </summary>
    [DBTable("Addresses", KeyName = "Nr"), ComVisible(false)]	
    public class AddressType : WTReadOnlyEntity
    {
        private WTLanguage wtl;

        /// <summary>
        /// AddressType's caption
        ///  Length: 255
        /// </summary>
        [DBFieldString]
        public string Caption
        {
            get;
            set;
        }

        /// <summary>
        /// the address
        /// Length: 850
        /// </summary>
        [DBFieldString]
        public string Address
        {
            get;
            set;
        }

        /// <summary>
        /// the phone number of the company
        /// Length: 25
        /// </summary>
        [DBFieldString]
        public string Tel
        {
            get;
            set;
        }

        /// <summary>
        /// the fax number of the company
        /// Length: 25
        /// </summary>
        [DBFieldString]
        public string Fax
        {
            get;
            set;
        }

        /// <summary>
        /// the email address of the company
        /// Length: 50
        /// </summary>
        [DBFieldString]
        public string EMail
        {
            get;
            set;
        }

        /// <summary>
        /// just text
        /// Length: 400
        /// </summary>
        [DBFieldString(DBFieldName = "[Text]")]
        public string Text
        {
            get;
            set;
        }

        /// <summary>
        /// a comment about this record
        /// Length: 100
        /// </summary>
        [DBFieldString]
        public string Rem
        {
            get;
            set;
        }       

        public AddressType()
        {
        }

        public AddressType(WTDataProvider _wtdp, long _activeNr)
            : base(_wtdp, _activeNr)
        {
        }


        public override string ToString()
        {
            return string.Format("AddressType instance: Nr={0}, Caption='{1}', Address='{2}', Tel={3}, Fax={4}...,\nquery='{5}'",
                                    Nr, Caption, Address, Tel, Fax, SelectCommand.CommandText);
        }


        /// <summary>
        /// Returns a default caption of address to be inserted in AddressType table
        /// </summary>
        /// <returns></returns>
        public string NewDefaultCaption()
        {
            wtl = Datos.WTNT.Util.WTApplication.WTLang;
            // The base caption is message 187 of the current application language. Only captions
            // starting with that text count toward the numbering.
            string @default = wtl.GetMsg(187);
            string caption;

            System.Data.DataTable dt;
            try
            {
                // 1) get existing caption starting with @default
                dt = this.WTDP.OpenDataTable(@"SELECT Caption FROM Addresses WHERE Caption LIKE '" + (@default ?? "").Replace("'", "''") + @"%' ORDER BY Caption");

                // Rows are sorted by Caption as text and the last one is treated as the highest.
                // With no match the bare base text is returned, and a bare match alone gives "
                // 01".
                if (dt.Rows.Count == 0)
                    caption = @default;
                else
                {
                    string lastlabelused = dt.Rows[dt.Rows.Count - 1].Field<string>("Caption");

                    if (lastlabelused == @default)
                        caption = @default + " 01";
                    else
                    {
                        // Only the last two characters are taken as the sequence. Example: with
                        // the last caption being the base text plus " 07", the next caption ends
                        // in " 08". The "00" format pads 1 to 9, and 99 plus one gives "100".
                        string origin = lastlabelused.Length < 2 ? "" : lastlabelused.Substring(lastlabelused.Length - 2);
                        int origin_int;

                        if (Int32.TryParse(origin, out origin_int))
                            caption = @default + " " + (origin_int + 1).ToString("00");
                        else
                        {
                            // Fallback when the last caption has no two-digit ending, including
                            // captions shorter than two characters. Example: a MaxNr of 42 gives
                            // the base text plus " 43".
                            dt = this.WTDP.OpenDataTable("SELECT MAX(Nr) AS MaxNr FROM Addresses");

                            caption = @default + " " + (dt.Rows[0].Field<Int32>("MaxNr") + 1).ToString();
                        }
                    }
                }//fin else
            }
            catch (Exception e)
            {
                throw e;
            }

            return caption;
        }

    }// end of AddressType (class)
}
