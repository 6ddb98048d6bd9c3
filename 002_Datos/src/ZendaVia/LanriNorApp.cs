/*
 * Holds application-wide static state: three language objects created on first use from the codes
 * WTUS, PCS and NC, a settable Workstation, and product details read afresh from the entry
 * assembly's attributes on each access.
 */
namespace Datos.ZendaVia
{
    using Datos.WTNT.Util;
    using Datos.ZendaVia.WTEntities;
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class LanriNorApp : Datos.ZendaVia.ZendaViaApplication
    {
        private static WTLanguage _WTLangUS;
        private static WTLanguage _WTLangPCS;
        private static WTLanguage _NCLang;

        public static WTLanguage WTLangUS
        {
            get
            {
                WTLanguage wtLangUS;
                // The instance is created only on the first read and the cached one is returned on
                // every later read; the other two language properties follow the same pattern.
                if (_WTLangUS == null)
                {
                    _WTLangUS = WTLanguage.GetInstance("WTUS");
                }
                wtLangUS = _WTLangUS;
                return wtLangUS;
            }
        }
        public static WTLanguage WTLangPCS
        {
            get
            {
                WTLanguage wtLanguage;
                if (_WTLangPCS == null)
                {
                    _WTLangPCS = WTLanguage.GetInstance("PCS");
                }

                wtLanguage = _WTLangPCS;
                return wtLanguage;
            }
        }
        public static WTLanguage NCLang
        {
            get
            {
                WTLanguage nCLang;
                if (_NCLang == null)
                {
                    _NCLang = WTLanguage.GetInstance("NC");
                }
                nCLang = _NCLang;
                return nCLang;
            }
        }

        /// <summary>
        /// Plain static slot with no default value, so it stays null until some caller assigns it.
        /// </summary>
        public static Workstation Workstation { get; set; }

        /// <summary>
        /// Each of these four reads its attribute on every call; if the entry assembly lacks the
        /// attribute, the cast yields null and the property throws NullReferenceException.
        /// </summary>
        public static string Title => ((AssemblyTitleAttribute)Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(), typeof(AssemblyTitleAttribute))).Title;
        public static string Copyright => ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(), typeof(AssemblyCopyrightAttribute))).Copyright;
        public static string CompanyName => ((AssemblyCompanyAttribute)Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(), typeof(AssemblyCompanyAttribute))).Company;
        /// <summary>
        /// The description text is parsed as a date under current-culture rules, so text that is
        /// not a date throws FormatException.
        /// </summary>
        public static DateTime ReleaseDate => Convert.ToDateTime(((AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(), typeof(AssemblyDescriptionAttribute))).Description);
    }
}
