namespace Datos.ZendaVia.WTEntities
{
    /// <summary>Job type of a job master (JobMasters.JobType); each has its list of job steps.</summary>
    public enum JTNr
    {
        easy,
        brutto,
        netto,
        full
    }
}
