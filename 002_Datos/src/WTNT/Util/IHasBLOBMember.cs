using System.Data;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// An entity with a BLOB column whose size WTDataBound.IsBLOBSizeAcceptable checks: the two
    /// columns that describe a row, and the listing of rows with too large BLOBs.
    /// </summary>
    public interface IHasBLOBMember
    {
        string BLOBDescriptionName1 { get; }
        string BLOBDescriptionName2 { get; }
        bool DisplayingOfAllBLOBEntriesRequested();
        bool DisplayOneBLOBEntry(DataRow drow);
    }
}
