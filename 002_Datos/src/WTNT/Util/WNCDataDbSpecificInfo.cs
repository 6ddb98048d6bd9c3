using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// Holds information (considered constant within a specific program version) about an specific database (like WTData in the WinNT product line).
    /// </summary>
    [ComVisible(false)]  //Only to be used inside one VSTO / WinNC user control library, comVisible false
    public class WNCDataDbSpecificInfo : DataDbSpecificInfo
    {
        /// <summary>
        /// Only the catalog differs from the base; everything else comes from DataDbSpecificInfo.
        /// </summary>
        public WNCDataDbSpecificInfo() : base()
        {
            Catalog = "WNCData";
        }

        /// <summary>
        /// The name of the table that holds the database version on WinNT databases.
        /// </summary>
        public override string WTVersionTableName
        {
            // Differs from the catalog name, so the version table cannot be derived from Catalog
            // for this database.
            get
            {
                return "WinNC";
            }
        }
    }

}
