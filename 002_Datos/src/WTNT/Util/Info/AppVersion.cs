/*
 * Reports the version parts of the assembly that contains this class. GetExecutingAssembly refers
 * to this library's assembly, not necessarily the running application's.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util.Info
{
    [ComVisible(false)]
    public static class AppVersion
    {
        public static int Major
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.Major;
            }
        }

        public static int Minor
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.Minor;
            }
        }

        public static int Build
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.Build;
            }
        }

        public static int Revision
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.Revision;
            }
        }

        public static string ToString()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
