namespace Datos.WTNT.Util
{
    /// <summary>
    /// The kind of connection a GenericDataSource connection string describes.
    /// </summary>
    public enum ConnectionTypes
    {
        MSJet,
        ODBC,
        OleDb,
        SQLClient,
        Oracle
    }
}
