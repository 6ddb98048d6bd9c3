/*
 * Formats floats with the invariant culture, so the decimal separator is always '.'.
 */
using System.Globalization;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public static class Invariant
    {
        public static string ToStr(float f)
        {
            return f.ToString(CultureInfo.InvariantCulture);
        }
    }
}
