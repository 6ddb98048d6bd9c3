/*
 * Revision row in table RCTools keyed by ID, recording the Nr of the Tool it was filled from.
 */
namespace Datos.ZendaVia.WTEntities
{
    using System.Runtime.InteropServices;

    using WTNT.Util;

    [DBTable("RCTools", KeyName = "ID")]
    [ComVisible(false)]
    public class ToolRevision : RevisionBase
    {
        // Properties taken from Tool

        [DBFieldInt]
        public int ToolsNr { get; set; }

        public ToolRevision()
            : base()
        {
        }

        public ToolRevision(WTDataProvider wtdp, int nr)
            : base(wtdp, nr)
        {
        }

        public override void FillValuesFromEntity(WTDataBound entity)
        {
            // The entity must be a Tool; its Nr is cast to int.
            this.ToolsNr = (int)((Tool)entity).Nr;
        }
    }
}
