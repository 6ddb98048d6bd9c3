/*
 * Maps rows of the Addresses table, keyed on Nr, to a read-only entity with string fields, and
 * proposes the next default caption for a new address. NewDefaultCaption takes a base caption from
 * message 187 of the application language and reads every existing caption that starts with it. It
 * then builds a numbered suffix from the last of those captions in sort order.
 */
using System;
using System.Data;
using Datos.WTNT.Util;
using System.Data.SqlClient;


namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Summary description for AddressType.
    /// </summary>
    [DBTable("Addresses", KeyName = "Nr")]
    public class AddressType : WTReadOnlyEntity
    {
        /// <summary>
        /// Set on each call of NewDefaultCaption from WTApplication.WTLang; no other member of this
        /// class reads it.
        /// </summary>
        private WTLanguage wtl;

        [DBFieldString()]
        public string Caption
        {
            get;
            set;
        }
        [DBFieldString()]
        public string Address
        {
            get;
            set;
        }
        [DBFieldString()]
        public string Tel
        {
            get;
            set;
        }
        [DBFieldString()]
        public string Fax
        {
            get;
            set;
        }
        [DBFieldString()]
        public string EMail
        {
            get;
            set;
        }
        /// <summary>
        /// The column name is bracketed so that Text is quoted in the generated SQL.
        /// </summary>
        [DBFieldString(DBFieldName = "[Text]")]
        public string Text
        {
            get;
            set;
        }
        [DBFieldString()]
        public string Rem
        {
            get;
            set;
        }

        #region Constructors
        /// <summary>
        /// Creates a new instance of the AddressType class
        /// </summary>
        public AddressType() { }
        /// <summary>
        /// Creates a new instance of the AddressType class as a part of the parent
        /// <param name = "_wtdp">The WTDataProvider that handles database connection</param>
        /// <param name = "_activeNr">The number of the entity to load</param>
        /// </summary>
        public AddressType(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr) { }
        #endregion

        public override string ToString()
        {
            return string.Format(
                "AddressType instance: Nr={0}, Caption='{1}', Address='{2}', Tel={3}, Fax={4}...,\nquery='{5}'",
                Nr, Caption, Address, Tel, Fax, SelectCommand.CommandText);
        }
        public string NewDefaultCaption()
        {
            wtl = WTApplication.WTLang;
            string sDefaultBaseCaption = wtl.GetMsg(187);
            DataTable dt;
            string sResult;
            try
            {
                // Single quotes in the base caption are doubled so it can sit inside the SQL
                // literal; a null base caption is treated as empty, and the LIKE then matches
                // every caption.
                dt = WTDP.OpenDataTable("SELECT Caption FROM Addresses WHERE Caption LIKE '" + (sDefaultBaseCaption ?? "").Replace("'", "''") + "%' ORDER BY Caption");
                if (dt.Rows.Count == 0)
                {
                    sResult = sDefaultBaseCaption;
                }
                else
                {
                    // Rows are ordered by Caption, so the last row holds the alphabetically
                    // highest match.
                    string sLastTemplateUsed = dt.Rows[dt.Rows.Count - 1].Field<string>("Caption");

                    if (sLastTemplateUsed == sDefaultBaseCaption)
                    {
                        sResult = sDefaultBaseCaption + " 01";
                    }
                    else
                    {
                        int last2digits;
                        // Example with base 'Address': a last caption of 'Address 07' parses to 7
                        // and gives 'Address 08'. 'Address 7' also works, because the leading
                        // space in ' 7' is allowed by TryParse. Past 99 all digits are kept, as in
                        // 'Address 100'.
                        if (int.TryParse((sLastTemplateUsed.Length >= 2 ? sLastTemplateUsed.Substring(sLastTemplateUsed.Length - 2) : ""), out last2digits))
                        {
                            sResult = sDefaultBaseCaption + " " + (last2digits + 1).ToString("00");
                        }
                        else
                        {
                            // Reached when the last two characters are not a number. For example,
                            // 'Address B' ends in ' B'; with MAX(Nr) at 42 the result is 'Address
                            // 43'.
                            sResult = sDefaultBaseCaption + " " + (WTDP.OpenDataTable("SELECT MAX(Nr) AS MaxNr FROM Addresses").Rows[0].Field<int>("MaxNr") + 1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return sResult;
        }
    }
}
