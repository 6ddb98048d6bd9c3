/*
 * Wraps ResourceManager so that string lookups turn each literal backslash-n pair in the stored
 * text into a real line break.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Text;
using System.Resources;
using System.Globalization;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public class WTAppResourceManager : ResourceManager
    {
        public WTAppResourceManager(string baseName, Assembly assembly) : base(baseName, assembly) { }

        public override string GetString(string name)
        {
            // For example, stored text A\nB (a backslash then n) comes back as two lines, A and B.
            return base.GetString(name).Replace(@"\n", "\n");
        }

        public override string GetString(string name, CultureInfo ci)
        {
            // Lookups for an explicit culture get the same conversion.
            return base.GetString(name, ci).Replace(@"\n", "\n");
        }
    }
}
