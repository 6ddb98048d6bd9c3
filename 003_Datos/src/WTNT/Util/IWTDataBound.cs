namespace Datos.WTNT.Util
{
    /// <summary>
    /// An object bound to one database row (implemented by WTDataBound).
    /// </summary>
    public interface IWTDataBound
    {
    }
}
