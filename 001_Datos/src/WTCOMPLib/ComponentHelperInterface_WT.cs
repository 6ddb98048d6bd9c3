/*
 * Declares two COM-visible integer enums: action kind codes from 1 to 0x11 with alias names, and
 * display and interaction bit flags whose two groups reuse the same bit values.
 */
namespace WTCOMPLib
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum tagWTCompActionType
    {
        wtaDXFImport = 1,
        wtaDXFExport = 2,
        wtaShapeFilter = 3,
        wtaTool = 4,
        wtaConfigIniLoad = 5,
        wtaInformation = 6,
        wtaGeneralConfig = 7,
        wtaImageImport = 8,
        wtaImageExport = 9,
        wtaModule = 10,
        wtaLicense = 11,
        wtaBLOBInfo = 12,
        wtaImageStreamExport = 13,
        wtaClipboard = 14,
        wtaBinaryStream = 15,
        wtaConfig = 0x10,
        wtaExternal = 0x11,
        /// <summary>
        /// wtaLast shares 0x11 with wtaExternal, so it names the highest action code instead of
        /// adding a new value.
        /// </summary>
        wtaLast = 0x11,
        // The newer names of the values above (the WTNT WTComp wrapper calls these).
        WTCompActionType_DXF_IMPORT = wtaDXFImport,
        WTCompActionType_DXF = wtaDXFExport,
        WTCompActionType_METAFILE = wtaShapeFilter,
        WTCompActionType_ASSEMBLE = wtaTool,
        WTCompActionType_ACTIVEX_DISPLAY = wtaGeneralConfig,
        /// <summary>
        /// WTComp_Set and the alias above it both equal 7, so converting 7 back to a name may yield
        /// either one.
        /// </summary>
        WTComp_Set = wtaGeneralConfig,
        WTCompActionType_PICTURE = wtaImageImport,
        WTCompActionType_PNG = wtaImageExport,
        WTCompActionType_LOAD = wtaLicense,
        WTCompActionType_TYPE = wtaBLOBInfo,
        WTCompActionType_JPEG = wtaImageStreamExport,
        WTCompActionType_INTERCHANGE = wtaClipboard,
        WTCompActionType_XML_CONFIG_LOAD = wtaConfig
    }

    [ComVisible(true)]
    public enum tagWTCompConfig_DisplayFlags
    {
        wtcActiveXDisplay_Stretched = 2,
        wtcActiveXDisplay_Zoomed = 1,
        wtcActiveXDisplay_NoFrame = 4,
        /// <summary>
        /// Interaction flags restart at 1 and 2, overlapping Zoomed and Stretched. A stored value
        /// only has meaning when the caller knows which group it belongs to.
        /// </summary>
        wtcInteraction_NoPopUpMenu = 1,
        wtcInteraction_ChangesNotAllowed = 2,
        /// <summary>Interaction that leaves only the highlighting: no pop-up menu, no changes.</summary>
        WTComp_Int_Highlight = wtcInteraction_NoPopUpMenu | wtcInteraction_ChangesNotAllowed
    }
}
