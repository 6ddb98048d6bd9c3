using System.Runtime.InteropServices;
using System.Windows.Forms;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Non-conformity object, kept in a NC folder and of a NC object type.
    /// </summary>
    [DBTable("NCObjects", KeyName = "Nr")]
    [ComVisible(false)]
    public class NCObject : WTEntity
    {
        /// <summary>NC folder number where the object is</summary>
        [DBFieldInt]
        public int NCFolderNr;

        /// <summary>NC folder object</summary>
        NCFolder _ncFolder;

        /// <summary>NC object type number</summary>
        [DBFieldInt]
        public int NCObjectTypeNr;

        /// <summary>NC object type object</summary>
        NCObjectTypeBase _ncObjectType;

        /// <summary>NC folder</summary>
        public NCFolder ncFolder
        {
            // Folder number 0 means no folder: the cache is dropped and null returned. Otherwise
            // the folder is reloaded whenever NCFolderNr no longer matches the cached one.
            get
            {
                // lazy load
                if (NCFolderNr == 0) 
                    _ncFolder = null;
                else if (_ncFolder == null || NCFolderNr != _ncFolder.Nr)
                {
                    _ncFolder = new NCFolder(WTDP, NCFolderNr);
                    // Each change of NCFolderNr costs one database read on the next access.
                    _ncFolder.FillData(false);
                }
                return _ncFolder;
            }
        }

        /// <summary>NC object type</summary>
        public NCObjectTypeBase ncObjectType
        {
            // Type number 0 means no type and gives null. Any other change of NCObjectTypeNr
            // reloads the type from the database on the next access.
            get
            {
                // lazy load
                if (NCObjectTypeNr == 0)
                    _ncObjectType = null;
                else if (_ncObjectType == null || NCObjectTypeNr != _ncObjectType.Nr)
                {
                    _ncObjectType = new NCObjectTypeBase(WTDP, NCObjectTypeNr);
                    _ncObjectType.FillData(false);
                }
                return _ncObjectType;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="wtdp"></param>
        /// <param name="activeNr">NC object number</param>
        public NCObject(WTDataProvider wtdp, long activeNr)
            : base(wtdp, activeNr)
        {
            EntityName = "NCObject";
        }
    }
}
