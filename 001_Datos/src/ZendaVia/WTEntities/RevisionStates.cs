namespace Datos.ZendaVia.WTEntities
{
    /// <summary>Revision state of a revisioned entity: the ID of its row in RCStates (1 = Edit, also taken for no revision row).</summary>
    public enum RevisionStates
    {
        Edit = 1,
        Release = 2,
        Lock = 3,
        Archive = 4
    }
}
