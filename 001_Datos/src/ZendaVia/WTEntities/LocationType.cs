namespace Datos.ZendaVia.WTEntities
{
    /// <summary>Kind of a location (Locations.LocationTypeId, row Nr of LocationTypes).</summary>
    public enum LocationType
    {
        Group,
        ToolCrib
    }
}
