namespace Datos.ZendaVia
{
    /// <summary>Texts of ZendaViaApplication.</summary>
    public enum MsgIds
    {
        UserNotFound
    }
}
