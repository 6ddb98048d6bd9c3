using System.Runtime.InteropServices;

using Datos.WTNT.Util;


namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Eine WTDataBoundList, die alle Bilder aus der Tabelle PartPics repräsentiert.
    /// </summary>
    [ComVisible(false)]
    public class AllPartPics : WTDataBoundList<PartPicBase>
    {
        /// <summary>
        /// Erstellt ein neues AllPartPics-Objekt.
        /// </summary>
        /// <param name="wtdp">Der WTDataProvider.</param>
        public AllPartPics(WTDataProvider wtdp) : base(wtdp) { }

        /// <summary>
        /// SELECT-Abfrage, die die Daten liefert. 
        /// </summary>
        /// <returns>SQL-Abfrage.</returns>
        protected override string GetQuery()
        {
            // The inner join leaves out pictures whose OwnerNr has no matching Owner row. The list
            // is sorted by Name1, then Name2, not by ID.
            return "SELECT PartPics.ID, PartPics.Name1, PartPics.Name2, " +
      "PartPics.Nr As Nr, Owner.Nr AS OwnerNr, Owner.OName AS OName " +
      "FROM Owner INNER JOIN PartPics ON Owner.Nr = PartPics.OwnerNr " +
      "ORDER BY Name1, Name2;";
        }

        /// <summary>
        /// Such-Methode.
        /// </summary>
        /// <param name="id">ID des Part-Bildes.</param>
        /// <returns>Das PartPic-Objekt; oder null.</returns>
        public PartPicBase GetItemByID(int id)
        {
            // This is a linear scan over the loaded list, so it only finds pictures that were
            // loaded by the last query.
            foreach (PartPicBase ppic in this)
                if (ppic.ID == id)
                    return ppic;

            // Returns null when no picture has this ID, including when the list is empty.
            return null;
        }
    }
}
