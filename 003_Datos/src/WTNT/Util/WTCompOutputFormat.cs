namespace Datos.WTNT.Util
{
    /// <summary>Image format a stored WTComp BLOB is converted to (WTComp.WTCompConvert).</summary>
    public enum WTCompOutputFormat
    {
        Jpg,
        Png
    }
}
