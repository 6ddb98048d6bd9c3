namespace Datos.ZendaVia.WTEntities
{
    /// <summary>Application that serves an NC object type (NCObjectTypes.ServerAppType).</summary>
    public enum SERVER_APP_TYPE
    {
        Internal
    }
}
