/*
 * Holds a catalog name that starts empty and can be set, and a version table name that is empty
 * here. Both are virtual, so subclasses can return values specific to their database.
 */
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public class DataDbSpecificInfo
    {

        private string _Catalog;

        public DataDbSpecificInfo()
        {
            this.Catalog = "";
        }

        public virtual string Catalog
        {
            get
            {
                return _Catalog;
            }

            set
            {
                _Catalog = value;
            }
        }

        public virtual string WTVersionTableName
        {
            get
            {
                return "";
            }
        }

    }
}
