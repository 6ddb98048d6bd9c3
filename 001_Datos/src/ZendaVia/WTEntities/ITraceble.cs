namespace Datos.ZendaVia.WTEntities
{
    /// <summary>A trace of file operations (e.g. OperationTrace), one formatted line per operation.</summary>
    public interface ITraceble
    {
        void Add(string trace, params object[] args);
    }
}
