/*
 * Maps an owner's price definition, made of the key Nr, PriceDate, Currency and Description.
 * FillDataFromCatalog sets Nr and then passes the row to ReplaceDataFromCatalog, so a replace
 * copies the three value fields and leaves the key unchanged. OwnersPricesDefinitionExt maps the
 * same properties to the "Owner" table and adds the IUpdatableFromCat factory.
 */
using System;
using Datos.WTNT.Util;
using System.Data.Common;
using System.Data;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("OwnerPrices", KeyName = "Nr")]
    public class OwnersPricesDefinition : WTDataBound
    {
        [DBFieldInt]
        public int Nr { get; set; }


        [DBFieldDateTime]
        public DateTime PriceDate { get; set; }

        [DBFieldString(DBFieldName = "[Currency]")]
        public string Currency { get; set; }

        [DBFieldString]
        public string Description { get; set; }

        /// <summary>
        /// The key goes into Nr here rather than being passed on to the base constructor.
        /// </summary>
        public OwnersPricesDefinition(WTDataProvider _wtdp, int _activeNr)
            : base(_wtdp)
        {
            Nr = _activeNr;
        }

        public override DbCommand SelectCommand
        {
            // Selects every row and column of TableName with no key filter.
            get { return WTDP.GetCommand(string.Format("SELECT * FROM {0};", TableName)); }
        }

        public virtual void FillDataFromCatalog(DataRow dr)
        {
            Nr = WTDataProvider.GetFieldValueAsInt(dr, "Nr");
            ReplaceDataFromCatalog(dr);
        }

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



    /// <summary>
    /// The attribute points this subclass at the "Owner" table, while its base class names
    /// "OwnerPrices".
    /// </summary>
    [DBTable("Owner", KeyName = "Nr")]
    public class OwnersPricesDefinitionExt : OwnersPricesDefinition, IUpdatableFromCat
    {
        public OwnersPricesDefinitionExt(WTDataProvider _wtdp, int _activeNr)
            : base(_wtdp, _activeNr)
        { }

        #region Members required by IUpdatableFromCat

        public WTDataBound GetWTDataBoundInstance(WTDataProvider wtdp, int keyvalue)
        {
            return new OwnersPricesDefinitionExt(wtdp, keyvalue);
        }
        #endregion
    }
}
