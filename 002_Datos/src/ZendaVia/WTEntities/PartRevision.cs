/*
 * Revision row in table RCParts keyed by ID, storing a part's ID, UID and MID copied from a Part
 * entity.
 */
namespace Datos.ZendaVia.WTEntities
{
    using System.Runtime.InteropServices;

    using WTNT.Util;

    [DBTable("RCParts", KeyName = "ID")]
    [ComVisible(false)]
    public class PartRevision : RevisionBase
    {
        // Properties taken from Part

        [DBFieldInt]
        public int PartID { get; set; }

        [DBFieldString]
        public string PartsUID { get; set; }

        [DBFieldString]
        public string PartsMID { get; set; }

        public PartRevision()
            : base() { }

        public PartRevision(WTDataProvider wtdp, int nr)
            : base(wtdp, nr) { }

        public override void FillValuesFromEntity(WTDataBound entity)
        {
            // Unlike the other revision types, this copies the part's ID and two string
            // identifiers rather than a Nr; the entity must be a Part.
            this.PartID = ((Part)entity).ID;
            this.PartsMID = ((Part)entity).MID;
            this.PartsUID = ((Part)entity).UID;
        }
    }
}
