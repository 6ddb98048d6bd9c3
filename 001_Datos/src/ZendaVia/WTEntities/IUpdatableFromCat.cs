namespace Datos.ZendaVia.WTEntities
{
    /// <summary>An entity that a catalog import fills or replaces from a catalog row.</summary>
    public interface IUpdatableFromCat
    {
    }
}
