using System.Runtime.InteropServices;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities;

/// <summary>
/// The basic entity to store in the IDList table.
/// </summary>
[ComVisible(false)]
[DBTable("IDList", KeyName = "ID")]
public class IDListEntry : WTDataBoundWithNoAutoKey
{
    /// <summary>
    /// The ID
    /// </summary>
    [DBFieldLong("ID", Selectable = false)]
    public long ID { get; set; }

    /// <summary>
    /// Some parameter stored for some ID
    /// </summary>
    [DBFieldString(DefaultValue = " ")]
    public string Param1 { get; set; }

    #region CONSTRUCTORS

    /// <summary>
    ///     Default constructor.
    /// </summary>
    public IDListEntry()
    {
    }

    /// <summary>
    ///     Constructor with existing record keys.
    /// </summary>
    /// <param name="_wtdp">a WTDataProvider instance</param>
    /// <param name="_activeNr">
    ///     the key value for which to read the record.
    ///     <b>In case the key value is invalid (&lt; 1), the instance will be blank and
    ///     not pointing to any existing record (<see cref="WTDataBound.ActiveNr" /> = 0).</b>
    /// </param>
    public IDListEntry(WTDataProvider _wtdp, long _activeNr)
        : base(_wtdp)
    {
        // Only the key is stored; this constructor reads no other field, so Param1 keeps whatever
        // the base left in it until it is loaded.
        ID = _activeNr;
    }

    #endregion

    /// <summary>
    /// A string displaying the IDListEntry data
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // Param1 is quoted so that a blank default of a single space can still be seen in the
        // output.
        return $"IDListEntry instance: ID={ID}, Param1='{Param1}'; ";
    }
}
