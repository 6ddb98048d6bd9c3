using System.Runtime.InteropServices;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities;

/// <summary>
/// An <see cref="OwnersPricesDefinition">extension to the OwnerPricesDefinition table entity</see>, with data pertaining to the Owner whose properties were set to update from catalog.
/// </summary>
[ComVisible(false)]
[DBTable("Owner", KeyName = "Nr")]
public class OwnersPricesDefinitionExt : OwnersPricesDefinition, IUpdatableFromCat
{
    #region CONSTRUCTORS

    /// <summary>
    /// Constructor with existing record keys.
    /// </summary>
    /// <param name="_wtdp">a WTDataProvider instance</param>
    /// <param name="_activeNr">
    /// the key value for which to read the record.
    /// <b>In case the key value is invalid (&lt; 1), the instance will be blank and
    /// not pointing to any existing record (<see cref="WTDataBound.ActiveNr" /> = 0).</b>
    /// </param>
    public OwnersPricesDefinitionExt(WTDataProvider _wtdp, int _activeNr)
        : base(_wtdp, _activeNr)
    {
    }
    #endregion

    /// <summary>
    /// Returns a new instance of this class, with a particular record key already configured.
    /// </summary>
    /// <param name="wtdp">an open WTDataProvider instance</param>
    /// <param name="keyvalue">the record key code for which to retrieve the record</param>
    /// <returns>an instance of this class, pointing to the record with key <paramref name="keyvalue" /></returns>
    public WTDataBound GetWTDataBoundInstance(WTDataProvider wtdp, int keyvalue)
    {
        // A new OwnersPricesDefinitionExt is returned rather than the base type, so callers of
        // IUpdatableFromCat receive the extended Owner data for the given key.
        return new OwnersPricesDefinitionExt(wtdp, keyvalue);
    }

}
