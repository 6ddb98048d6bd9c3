namespace WTCOMPLib
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Dispatch-only source interface: the component fires events through IDispatch::Invoke, so
    /// each member is matched by its DispId, not by vtable order.
    /// </summary>
    [GuidAttribute("4AE14D34-CF0E-11D3-88A5-C2FF83000000"), InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch), TypeLibTypeAttribute(TypeLibTypeFlags.FDispatchable)]
    [ComImport()]
    public interface _IWTCompEvents
    {
        
        /// <summary>
        /// DispId 1 must stay as declared; changing it stops progress events from reaching this
        /// method.
        /// </summary>
        [DispIdAttribute(1), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void progressInfo([InAttribute()] int id, [InAttribute()] int pos, [InAttribute()] int total);
    }
    
    [ComVisible(false)]
    public delegate void _IWTCompEvents_progressInfoEventHandler([InAttribute()] int id, [InAttribute()] int pos, [InAttribute()] int total);
    
#if LEFT_OUT_COPY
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
        
        wtaConfig = 16,
        
        wtaExternal = 17,
        
        /// <summary>
        /// wtaLast shares 17 with wtaExternal, marking the highest action id rather than a separate
        /// action.
        /// </summary>
        wtaLast = 17,
    }
    
    public enum tagWTCompConfig_DisplayFlags
    {
        
        wtcActiveXDisplay_Zoomed = 1,
        
        wtcActiveXDisplay_Stretched = 2,
        
        wtcActiveXDisplay_NoFrame = 4,
        
        /// <summary>
        /// Interaction flags reuse bits 1 and 2 of the display flags, so test them only against a
        /// value known to be interaction flags.
        /// </summary>
        wtcInteraction_NoPopUpMenu = 1,
        
        wtcInteraction_ChangesNotAllowed = 2,
    }
#endif
}
