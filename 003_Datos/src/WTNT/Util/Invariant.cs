using System.Globalization;

namespace Datos.WTNT.Util
{
    public static class Invariant
    {
        /// <summary>
        /// Formats with the invariant culture, so the decimal separator is always a dot.
        /// </summary>
        public static string ToStr(float f)
        {
            return f.ToString(CultureInfo.InvariantCulture);
        }
    }
}
