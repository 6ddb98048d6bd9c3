/*
 * Names the calling method from a fresh stack trace, and with a larger depth that method's own
 * callers as well, joined into one string.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Data.OleDb;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public static class Reflection
    {
        public static String GetCallerProcName(int depth = 1)
        {
            String caller = "";
            StackTrace st = new StackTrace();
            // Frame 0 is this method, so frame 1 is its direct caller. Depth 2 gives
            // "Caller/CallersCaller", depth 0 or less gives "", and depth is capped at the last
            // frame.
            for (int i = 1; i < Math.Min(depth, st.FrameCount - 1) + 1; ++i)
            {
                StackFrame sf = st.GetFrame(i);
                caller += sf.GetMethod().Name + '/';
            }
            return caller.TrimEnd(new[] { '/' });
        }

        /// <summary>
        /// As GetCallerProcName(depth), joined by separator; withTypeName puts the declaring type
        /// before each method name, e.g. "WTToolExportApp.Main".
        /// </summary>
        public static String GetCallerProcName(int depth, bool withTypeName, char separator)
        {
            String caller = "";
            StackTrace st = new StackTrace();
            for (int i = 1; i < Math.Min(depth, st.FrameCount - 1) + 1; ++i)
            {
                System.Reflection.MethodBase m = st.GetFrame(i).GetMethod();
                // Each overload builds its own stack trace, so frame 1 here is also the direct
                // caller and not the other overload.
                caller += (withTypeName ? m.DeclaringType.Name + "." : "") + m.Name + separator;
            }
            return caller.TrimEnd(separator);
        }
    }
}
