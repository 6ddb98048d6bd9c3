namespace Datos.ZendaVia.WTEntities
{
    /// <summary>Communication handling of an NC port (NCPorts.CommHandling).</summary>
    public enum COMM_HANDLING
    {
    }
}
