// Stand-in for the WTCOMPLib coclass WTCompClass (the drawing component): keeps the BLOB and the display settings
// the actions give it; WTComp_ActionClass renders and converts that BLOB.
using System.Collections.Generic;

namespace WTCOMPLib
{
    public class WTCompClass : WTComp
    {
        /// <summary>Settings given by the configuration (ACTIVEX_DISPLAY) actions run on this object.</summary>
        internal readonly Dictionary<string, object> Config = new Dictionary<string, object>(System.StringComparer.OrdinalIgnoreCase);

        public object value { get; set; }

        public void putBLOB(object blob) { value = blob; }

        /// <summary>True when a BLOB with content is held.</summary>
        public bool isDrawing() { return value is byte[] b && b.Length > 0; }
    }
}
