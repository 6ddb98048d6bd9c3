namespace Datos.ZendaVia.WTEntities
{
    /// <summary>Revision tracking mode (AppSettings.TrackMode): FDA mode requires Windows authorization.</summary>
    public enum TrackModes
    {
        None,
        ISO,
        FDA
    }
}
