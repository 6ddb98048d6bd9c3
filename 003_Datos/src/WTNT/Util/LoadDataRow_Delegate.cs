using System.Data;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// Fills one entity from one row of a WTDataBoundList query.
    /// </summary>
    public delegate void LoadDataRow_Delegate(DataRow dr, WTDataBound entity);
}
