namespace Datos.WTNT.Util
{
    /// <summary>
    /// Kind of data source a user picked for a connection; Unknown until chosen.
    /// </summary>
    public enum DataSourceTypes
    {
        Unknown
    }
}
