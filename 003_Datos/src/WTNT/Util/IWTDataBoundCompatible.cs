namespace Datos.WTNT.Util
{
    /// <summary>
    /// Hands out a new instance of the WTDataBound type a list or table holds.
    /// </summary>
    public interface IWTDataBoundCompatible
    {
        WTDataBound GetWTDataBoundInstance();
    }
}
