/*
 * Wraps the WTComp ActiveX control so that a general-configuration action runs before every value
 * assignment. The bitmap and group variants send the same action and differ only in the
 * ActiveXDisplay_Flags number they set.
 */
using Marshal = WTCOMPLib.ComObjects;
using WTCOMPLib;
using System.Windows.Forms;
using System.Runtime.InteropServices; 
namespace Datos.WTNT.Util.Controls
{    
    [ComVisible(false)]
    public class AxBitmapWTComp : AxWTComp
    {
        public override object Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                // Configuration is sent before the base setter, so the new value is already
                // displayed with these settings.
                SetConfig();
                base.Value = value;
            }
        }

        /// <summary>
        /// Builds a general-config action, sets the display flags and turns off forced metafile
        /// conversion, then runs it on the control. Any failure is swallowed, so assigning a value
        /// still goes ahead, and the action is released in the finally block.
        /// </summary>
        public virtual void SetConfig()
        {
            WTComp_Action action = null;
            try
            {
                action = new WTComp_ActionClass();
                new WTCompClass();

                action.type(tagWTCompActionType.wtaGeneralConfig);
                action.set("ActiveXDisplay_Flags", 5);
                action.set("BLOB_ForceConvertMetafile", false);
                axWTCompObject.run(action);
            }
            catch { }
            finally { Marshal.ReleaseComObject(action); }
        }
    }

    [ComVisible(false)]
    public class AxGroupBitmapWTComp : AxBitmapWTComp
    {
        /// <summary>
        /// Identical to the base except that ActiveXDisplay_Flags is 6.
        /// </summary>
        public override void SetConfig()
        {
            WTComp_Action action = null;
            try
            {
                action = new WTComp_ActionClass();
                new WTCompClass();

                action.type(tagWTCompActionType.wtaGeneralConfig);
                action.set("ActiveXDisplay_Flags", 6);
                action.set("BLOB_ForceConvertMetafile", false);
                axWTCompObject.run(action);
            }
            catch { }
            finally { Marshal.ReleaseComObject(action); }
        }
    }
}
