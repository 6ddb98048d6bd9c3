/*
 * Maps rows of the Parts table, keyed by ID, to price and stock values that can be loaded from a
 * catalog DataRow. A catalog import gets a fresh keyed object from GetWTDataBoundInstance.
 * FillDataFromCatalog then sets the key fields and hands off to ReplaceDataFromCatalog for price
 * and stock, and ReplaceDataFromCatalog can also be called alone to refresh those two values.
 * PartPriceExt maps the same table with more identifying columns, and it declares ID without the
 * Autonumber flag.
 */
using System;
using System.Data;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("Parts", KeyName = "ID")]
    public class PartPrice : WTDataBoundWithNumNoAutoKey, IUpdatableFromCat
    {
        [DBFieldLong]
        public long Nr { get; set; }
        /// <summary>
        /// ID carries Autonumber and Copyable = false, yet the constructor and FillDataFromCatalog
        /// still assign it directly.
        /// </summary>
        [DBFieldInt(Autonumber = true, Copyable = false)]
        public virtual int ID { get; set; }
        [DBFieldDouble]
        public double OPrice { get; set; }
        [DBFieldString]
        public string OStock { get; set; }

        public PartPrice(WTDataProvider wtdp, int id)
            : base(wtdp) { ID = id; }

        public override string ToString()
        {
            return string.Format("{0}, ID={1}, OPrice={2}, OStock='{3}'",
                base.ToString(), ID, OPrice, OStock);
        }

        #region IUpdatableFromCat Members
        /// <summary>
        /// Virtual so that each subclass returns its own type; PartPriceExt overrides it to build a
        /// PartPriceExt for the same key.
        /// </summary>
        public virtual WTDataBound GetWTDataBoundInstance(WTDataProvider wtdp, int keyvalue)
        {
            return new PartPrice(wtdp, keyvalue);
        }

        public virtual void FillDataFromCatalog(DataRow dr)
        {
            // The key fields come from the row before the shared price and stock step runs, so a
            // filled object is fully keyed from the catalog row.
            ID = WTDataProvider.GetFieldValueAsInt(dr, "ID");
            Nr = WTDataProvider.GetFieldValueAsLong(dr, "Nr");
            // Because this is a virtual call, an override would also run here; PartPriceExt does
            // not override it, so only OPrice and OStock are refreshed.
            ReplaceDataFromCatalog(dr);
        }

        public virtual void ReplaceDataFromCatalog(DataRow dr)
        {
            // OPrice is a double and is read at double precision; a null value gives 0.
            object oPrice = WTDataProvider.GetFieldValue(dr, "OPrice");
            OPrice = oPrice is DBNull ? 0 : Convert.ToDouble(oPrice);
            OStock = WTDataProvider.GetFieldValueAsString(dr, "OStock");
        }
        #endregion IUpdatableFromCat Members
    }

    [DBTable("Parts", KeyName = "ID")]
    public class PartPriceExt : PartPrice
    {
        /// <summary>
        /// ID is redeclared with Copyable = false but without Autonumber = true, so this type's ID
        /// carries different mapping attributes from PartPrice's.
        /// </summary>
        [DBFieldInt(Copyable = false)]
        public override int ID { get; set; }
        [DBFieldString]
        public string MID { get; set; }
        [DBFieldShort(DefaultValue = null)]
        public short OwnerNr { get; set; }
        [DBFieldInt(DefaultValue = null)]
        public int GroupID { get; set; }
        [DBFieldInt(DefaultValue = null)]
        public int? UNr { get; set; }
        [DBFieldInt(DefaultValue = null)]
        public int? UClass { get; set; }

        public PartPriceExt(WTDataProvider wtdp, int id)
            : base(wtdp, id) { }

        public override string ToString()
        {
            return string.Format("{0}, MID={1}, OwnerNr={2}, GroupID={3}, UNr={4}, UClass={5}",
                base.ToString(), MID, OwnerNr, GroupID, UNr, UClass);
        }

        #region IUpdatableFromCat Members
        public override WTDataBound GetWTDataBoundInstance(WTDataProvider wtdp, int keyvalue)
        {
            return new PartPriceExt(wtdp, keyvalue);
        }
        public override void FillDataFromCatalog(DataRow dr)
        {
            // The base call sets ID, Nr, OPrice and OStock first, and the lines below add MID,
            // OwnerNr and GroupID. UNr and UClass are not read here and keep their current values.
            base.FillDataFromCatalog(dr);
            MID = WTDataProvider.GetFieldValueAsString(dr, "MID");
            OwnerNr = WTDataProvider.GetFieldValueAsShort(dr, "OwnerNr");
            GroupID = WTDataProvider.GetFieldValueAsInt(dr, "GroupID");
        }
        #endregion IUpdatableFromCat Members
    }
}
