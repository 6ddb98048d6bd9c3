using System;
using System.Runtime.InteropServices;

using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Eine Liste von allen NC-Ports, die zu einem bestimmten Arbeitsplatz, einer NC-Maschine 
    /// und einem NC-Objekttyp gehören.
    /// </summary>
    [ComVisible(false)]
    public class NCPortsByWksMachineObjectType : Foreign3XEntitiesList<NCPort> 
    {
        /// <summary>
        /// Erstellt ein neues <c>NCPortsByWksMachineObjectType</c>-Objekt.
        /// </summary>
        /// <param name="wtdp">Der verwendete WTDataProvider.</param>
        /// <param name="WorkstationId">Der Arbeitsplatz, zu dem die NC-Ports gehören sollen.</param>
        /// <param name="NCMachineNr">Die NC-Maschine, zu der die NC-Ports gehören sollen.</param>
        /// <param name="NCObjectTypeNr">Der NC-Objekttyp, zu dem die NC-Ports gehören sollen.</param>
        public NCPortsByWksMachineObjectType(WTDataProvider wtdp, int WorkstationId, 
            int NCMachineNr, int NCObjectTypeNr)
            : base(wtdp, WorkstationId, NCMachineNr, NCObjectTypeNr)
        {

        }

        /// <summary>
        /// Lädt die NC-Ports.
        /// </summary>
        /// <param name="WorkstationId">Der Arbeitsplatz, zu dem die NC-Ports gehören sollen.</param>
        /// <param name="NCMachineNr">Die NC-Maschine, zu der die NC-Ports gehören sollen.</param>
        /// <param name="NCObjectTypeNr">Der NC-Objekttyp, zu dem die NC-Ports gehören sollen.</param>
        public override void Load(int WorkstationId, int NCMachineNr, int NCObjectTypeNr)
        {
            // The IDs are passed on unchanged, so GetQuery reads them back as ParentId, ParentId2
            // and ParentId3.
            base.Load(WorkstationId, NCMachineNr, NCObjectTypeNr);
        }

        /// <summary>
        /// Erzeugt die SELECT-Query, die die Daten liefert. 
        /// </summary>
        /// <returns>SQL-Abfrage.</returns>
        protected override string GetQuery()
        {
            // This instance is only used to get the field list and the table name for the query.
            WTEntity prototype = GetItemInstance();
            // The three parent IDs are formatted into the SQL as integers, so all three filters
            // must match. For example, 4, 7 and 2 give "WorkstationId = 4 AND NCMachineNr = 7 AND
            // NCObjectTypeNr = 2". Nr is selected separately, ahead of the fields from DBMeta.
            return String.Format(
                "SELECT Nr, {0} FROM {1} WHERE WorkstationId = {2} AND NCMachineNr = {3} AND NCObjectTypeNr = {4}",
                prototype.DBMeta.GetFieldsAsString(), prototype.TableName, ParentId, ParentId2, ParentId3);
        }
    }
}
