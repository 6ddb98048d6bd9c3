/*
 * Revision row mapped to table RCNCFolders with key ID; filling it from an NCFolder copies that
 * folder's Nr into NCFoldersNr.
 */
namespace Datos.ZendaVia.WTEntities
{
    using System.Runtime.InteropServices;

    using WTNT.Util;
	
    [DBTable("RCNCFolders", KeyName = "ID")]
    [ComVisible(false)]
    public class NCFolderRevision : RevisionBase
    {
        // Properties taken from NCFolder

        [DBFieldInt]
        public int NCFoldersNr { get; set; }

        public NCFolderRevision()
            : base() { }

        public NCFolderRevision(WTDataProvider wtdp, int nr)
            : base(wtdp, nr) { }

        public override void FillValuesFromEntity(WTDataBound entity)
        {
            // The entity must be an NCFolder, or the cast throws.
            this.NCFoldersNr = (int)((NCFolder)entity).Nr;
        }
    }
}
