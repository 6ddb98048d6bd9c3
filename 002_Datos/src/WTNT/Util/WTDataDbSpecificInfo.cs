using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// Holds information (considered constant within a specific program version) about an specific database (like WTData in the WinNT product line).
    /// </summary>
    [ComVisible(false)]  //Only to be used inside one VSTO / WinNC user control library, comVisible false
    public class WTDataDbSpecificInfo : DataDbSpecificInfo
    {
        /// <summary>
        /// Only the catalog differs from the base; everything else comes from DataDbSpecificInfo.
        /// </summary>
        public WTDataDbSpecificInfo()
            : base()
        {
            Catalog = "WTData";
        }

        /// <summary>
        /// The name of the table that holds the database version on WinNT databases.
        /// </summary>
        public override string WTVersionTableName
        {
            // Here the version table name equals the catalog name, unlike the WNCData variant.
            get
            {
                return "WTData";
            }
        }
    }
}
