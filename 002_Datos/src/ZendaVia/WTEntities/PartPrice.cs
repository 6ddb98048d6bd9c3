/*
 * Maps rows of the Parts table, keyed by ID, onto price entities through the DB attributes on
 * their properties. PartPrice holds the ID, Nr, price and stock, and PartPriceExt adds identifying
 * and grouping columns. FillDataFromCatalog copies a catalog DataRow by setting the keys first and
 * then passing the price and stock columns to ReplaceDataFromCatalog. FillData loads a record from
 * the database by key, and GetWTDataBoundInstance creates new instances of each class's own type.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("Parts", KeyName = "ID")]
    [ComVisible(false)]
    public class PartPrice : Datos.WTNT.Util.WTEntity, IUpdatableFromCat
    {
        [DBFieldLong]
        public override long Nr { get => base.Nr; set => base.Nr = value; }

        [DBFieldInt(Autonumber = true, Copyable = false)]
        public virtual int ID { get;  set; } = 0;

        [DBFieldDouble]
        public double OPrice { get; set; }
        [DBFieldString]
        public string OStock { get; set; } = null;

        public PartPrice(WTDataProvider wtdp, int id) : base(wtdp)
        {
            ID = id;   // Va aquí, porque override requiere que esté asignado para usarlo en Fill...
        }
        public override String ToString()
        {
            return string.Format("{0}, ID={1}, OPrice={2}, OStock='{3}'",
                base.ToString(), this.ID, this.OPrice, this.OStock);
        }

        /// <summary>
        /// Factory that returns a new entity bound to the given provider and key. The subclass
        /// overrides it so that the instances it creates are of the derived type.
        /// </summary>
        public virtual WTDataBound GetWTDataBoundInstance(WTDataProvider wtdp, int keyvalue)
        {
            return new PartPrice(wtdp, keyvalue);
        }

        /// <summary>
        /// Sets ID and Nr before copying the remaining columns. ReplaceDataFromCatalog can also be
        /// called on its own to refresh price and stock without changing the keys.
        /// </summary>
        public virtual void FillDataFromCatalog(DataRow dr)
        {
            ID      = WTDataProvider.GetFieldValueAsInt(dr, "ID");
            Nr      = WTDataProvider.GetFieldValueAsLong(dr, "Nr");
            ReplaceDataFromCatalog(dr);
        }
        public virtual void ReplaceDataFromCatalog(DataRow dr)
        {
            // OPrice is a double and is read at double precision; a null value gives 0.
            object oPrice = WTDataProvider.GetFieldValue(dr, "OPrice");
            OPrice      = oPrice is DBNull ? 0 : Convert.ToDouble(oPrice);
            OStock      = WTDataProvider.GetFieldValueAsString(dr, "OStock");
        }
        /// <summary>
        /// Llena los datos en este registro a partir de la información extraída de la base de datos, usando
        /// el ID.
        /// </summary>
        public override void FillData(Int64 nr, Boolean beQuiet)
        {
            // Convert.ToInt32 throws OverflowException when nr is outside the int range, for
            // example 3000000000. ID is set before FillData(beQuiet) because that load looks up
            // the record by ID.
            this.ID = Convert.ToInt32(nr);
            FillData(beQuiet);
        }
    } // Fin PartPrice

    [DBTable("Parts", KeyName = "ID")]
    [ComVisible(false)]
    public class PartPriceExt : PartPrice
    {
        /// <summary>
        /// Unlike the base property, this attribute does not set Autonumber.
        /// </summary>
        [DBFieldInt(Copyable = false)]
        public override int ID { get; set; } = 0; // Forzar escritura del ID si ha cambiado.

        [DBFieldString]
        public string MID { get; set; } = null;
        [DBFieldShort(DefaultValue = null)]
        public short OwnerNr { get; set; } = 0;
        [DBFieldInt(DefaultValue = null)]
        public int GroupID { get; set; } = 0;
        [DBFieldInt(DefaultValue = null)]
        public int? UNr { get; set; } = null;
        [DBFieldInt(DefaultValue = null)]
        public int? UClass { get; set; } = null;

        public PartPriceExt(WTDataProvider wtdp, Int32 id) : base(wtdp, id) { }
        public override String ToString()
        {
            return string.Format(
                "{0}, MID={1}, OwnerNr={2}, GroupID={3}, UNr={4}, UClass={5}",
                base.ToString(), this.MID, this.OwnerNr, this.GroupID, this.UNr, this.UClass);
        }
        public override WTDataBound GetWTDataBoundInstance(WTDataProvider wtdp, int keyvalue)
        {
            return new PartPriceExt(wtdp, keyvalue);
        }
        /// <summary>
        /// The base call fills ID, Nr, OPrice and OStock, and then MID, OwnerNr and GroupID are
        /// read from the same row.
        /// </summary>
        public override void FillDataFromCatalog(DataRow dr)
        {
            base.FillDataFromCatalog(dr);

            MID = WTDataProvider.GetFieldValueAsString(dr, "MID");
            OwnerNr = WTDataProvider.GetFieldValueAsShort(dr, "OwnerNr");
            GroupID = WTDataProvider.GetFieldValueAsInt(dr, "GroupID");
        }
    }
}
