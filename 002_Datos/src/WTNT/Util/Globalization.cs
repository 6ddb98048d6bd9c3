/*
 * Gives the short date pattern of a new DateTimeFormatInfo, which is culture-invariant, so the
 * pattern is the same whatever the user's regional settings are.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Data.OleDb;
using System.Globalization;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public static class Globalization
    {
        public static string ShortDatePattern
        {
            get
            {
                return DateTimeFmtInfo.ShortDatePattern;            }
        }
        private static DateTimeFormatInfo DateTimeFmtInfo = new DateTimeFormatInfo();
    }
}
