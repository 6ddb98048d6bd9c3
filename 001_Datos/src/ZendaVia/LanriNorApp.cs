using System;
using System.Reflection;
using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities;


namespace Datos.ZendaVia
{
    /// <summary>
    /// Summary description for LanriNorApp.
    /// </summary>
    public class LanriNorApp : ZendaViaApplication
    {
        /// <summary>
        /// Stays null until WTLangUS is first read, and later reads reuse the cached instance;
        /// _WTLangPCS and _NCLang below follow the same pattern.
        /// </summary>
        private static WTLanguage _WTLangUS = null;
        public static WTLanguage WTLangUS
        {
            get 
            {
                if (_WTLangUS == null)
                {
                    _WTLangUS = WTLanguage.GetInstance("WTUS", false);
                }
                return _WTLangUS;
            }
        }

        private static WTLanguage _WTLangPCS = null;
        public static WTLanguage WTLangPCS
        {
            get
            {
                if (_WTLangPCS == null)
                {
                    _WTLangPCS = WTLanguage.GetInstance("PCS", false);
                }
                return _WTLangPCS;
            }
        }

        private static WTLanguage _NCLang = null;
        public static WTLanguage NCLang
        {
            get
            {
                if (_NCLang == null)
                {
                    _NCLang = WTLanguage.GetInstance("NC", false);
                }
                return _NCLang;
            }
        }

        public static Workstation Workstation { get; set; }

        /// <summary>
        /// Asks ModuleLicense on each read instead of caching the answer, so a change in license
        /// availability shows up on the next read.
        /// </summary>
        public static bool ModuleLicenseWT
        {
            get { return ModuleLicense.IsAvailable(ModuleLicense.licType.LanriNor_2012); }
        }

        public static bool ModuleLicenseNC
        {
            get { return ModuleLicense.IsAvailable(ModuleLicense.licType.CNC_Archive_2012); }
        }

        public static string Title => ((AssemblyTitleAttribute)Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(), typeof(AssemblyTitleAttribute))).Title;
        public static string Copyright => ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(), typeof(AssemblyCopyrightAttribute))).Copyright;
        public static string CompanyName => ((AssemblyCompanyAttribute)Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(), typeof(AssemblyCompanyAttribute))).Company;
        /// <summary>
        /// Parses the assembly description attribute as a date with the current culture, so the
        /// description must hold a date string; a missing attribute or text that is not a date
        /// throws.
        /// </summary>
        public static DateTime ReleaseDate => Convert.ToDateTime(((AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(), typeof(AssemblyDescriptionAttribute))).Description);
    }
}
