namespace Datos.WTNT.Util
{
    /// <summary>
    /// The host application whose user-reports path WTReportingUtil reads.
    /// </summary>
    public enum hostApp
    {
        LanriNor,
        WinNC
    }
}
