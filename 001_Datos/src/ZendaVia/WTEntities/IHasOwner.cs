using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>An entity keyed by its owner: ID = OwnerNr * FKOwner.OwnerNrFactor + Nr (see FKOwner.SetNewKeys).</summary>
    public interface IHasOwner
    {
        short OwnerNr { get; set; }
        int ID { get; set; }
        int NrAsInt { get; set; }
        string TableName { get; }
        WTDataProvider WTDP { get; }
    }
}
