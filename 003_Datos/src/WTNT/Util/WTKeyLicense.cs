namespace Datos.WTNT.Util
{
    /// <summary>
    /// Licence level of a key. WTLicense.BestLicense takes the higher underlying value as the
    /// better licence, so Professional comes after Compact.
    /// </summary>
    public enum WTKeyLicense
    {
        Compact,
        Professional
    }
}
