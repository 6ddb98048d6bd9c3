/*
 * Revision row in table RCToolLists keyed by ID, holding the number of the tool list it was filled
 * from.
 */
namespace Datos.ZendaVia.WTEntities
{
    using System.Runtime.InteropServices;

    using WTNT.Util;

    [DBTable("RCToolLists", KeyName = "ID")]
    [ComVisible(false)]
    public class ToolListRevision : RevisionBase
    {
        // Properties taken from ToolList

        [DBFieldInt]
        public int ToolListsNr { get; set; }

        public ToolListRevision()
            : base()
        {
        }

        public ToolListRevision(WTDataProvider wtdp, int nr)
            : base(wtdp, nr)
        {
        }

        public override void FillValuesFromEntity(WTDataBound entity)
        {
            // Casting to ToolListBase lets any type derived from it be passed in.
            this.ToolListsNr = (int)((ToolListBase)entity).Nr;
        }
    }
}
