/*
 * Revision row in table RCNCObjectsFiles keyed by ID, holding the number of the NCObjectFile it
 * was filled from.
 */
namespace Datos.ZendaVia.WTEntities
{
    using System.Runtime.InteropServices;

    using WTNT.Util;

    [DBTable("RCNCObjectsFiles", KeyName = "ID")]
    [ComVisible(false)]
    public class NCObjectFileRevision : RevisionBase
    {
        // Properties taken from NCObjectFile

        [DBFieldInt]
        public int NCObjectsFilesNr { get; set; }

        public NCObjectFileRevision()
            : base() { }

        public NCObjectFileRevision(WTDataProvider wtdp, int nr)
            : base(wtdp, nr) { }

        public override void FillValuesFromEntity(WTDataBound entity)
        {
            // Accepts only an NCObjectFile; its Nr is cast to int when copied.
            this.NCObjectsFilesNr = (int)((NCObjectFile)entity).Nr;
        }
    }
}
