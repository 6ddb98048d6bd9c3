namespace Datos.ZendaVia.WTEntities
{
    /// <summary>Internal server of an NC object type (NCObjectTypes.InternalServerType).</summary>
    public enum INTERNAL_SERVER_TYPE
    {
        UNDEFINED,
        NC_CODE,
        WZL
    }
}
