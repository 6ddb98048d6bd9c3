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

        /// <summary>
        /// A date as SQL takes it inside its date delimiters, whatever the user's culture, e.g.
        /// "2026-12-14 13:05:00".
        /// </summary>
        public static string ToSQLString(System.DateTime d)
        {
            return d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
