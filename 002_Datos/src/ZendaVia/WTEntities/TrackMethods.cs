namespace Datos.ZendaVia.WTEntities
{
    /// <summary>Revision tracking method: the stored AppSettings.TrackMode read as a method.</summary>
    public enum TrackMethods
    {
    }
}
