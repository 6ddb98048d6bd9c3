namespace Datos.WTNT.Util
{
    /// <summary>
    /// Thrown when data is asked for before its data provider is initialized.
    /// </summary>
    public class WTDataNotReadyException : WTException
    {
        public WTDataNotReadyException(string message) : base(message) { }
    }
}
