/*
 * Maps the OwnerPrices table, holding a key plus a price date, currency and description. Its
 * select command reads the whole table, and two catalog methods copy a DataRow into the object,
 * one including the key and one without it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Windows.Forms;

using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities;
using Datos.WTNT.WTDefineEnums;
using System.Runtime.InteropServices;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("OwnerPrices", KeyName = "Nr")]
    [ComVisible(false)]
    public class OwnersPricesDefinition : WTDataBound
    {
        /// <summary>
        /// Unlike OwnerBase.Nr, this key is not marked Autonumber, so its value comes from the
        /// constructor or from the catalog row.
        /// </summary>
        [DBFieldInt]
        public int Nr { get; set; }
        [DBFieldDateTime]
        public DateTime PriceDate;
        [DBFieldString(DBFieldName = "[Currency]")]
        public string Currency;
        [DBFieldString]
        public string Description;

        //Constructor
        public OwnersPricesDefinition(WTDataProvider _wtdp, int _activeNr)
            : base(_wtdp)
        {
            this.Nr = _activeNr;
        }

        //override
        public override OleDbCommand SelectCommand
        {
            get
            {
                // Returns a new command on every get, selecting all rows of TableName with no
                // filter on Nr.
                return new OleDbCommand(String.Format("SELECT * FROM {0};", this.TableName), WTDP.WTConnection);
            }
        }

        //Rellena los datos del ownerPrices desde el WTDataSet
        public virtual void FillDataFromCatalog(DataRow dr)
        {
            Nr = WTDataProvider.GetFieldValueAsInt(dr, "Nr");
            // Copies the key and then reuses ReplaceDataFromCatalog for the rest, so overriding
            // that method also changes this one.
            ReplaceDataFromCatalog(dr);
        }

        //Rellena los datos del ownerPrices desde el WTDataSet
        public virtual void ReplaceDataFromCatalog(DataRow dr)
        {
            PriceDate = WTDataProvider.GetFieldValueAsDateTime(dr, "PriceDate");
            Currency = WTDataProvider.GetFieldValueAsString(dr, "Currency");
            Description = WTDataProvider.GetFieldValueAsString(dr, "Description");
        }

        public override string ToString()
        {
            return string.Format("{0}, PriceDate={1}, Currency='{2}', Description='{3}'",
                base.ToString(), PriceDate, Currency, Description);
        }


    }
}
