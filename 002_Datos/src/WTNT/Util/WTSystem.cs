/*
 * Reports whether the current process runs under WOW64 and how much physical memory is free.
 */
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public static class WTSystem
    {
        public static bool Is64Bit()
        {
            int Wow64;

            NativeMethods.IsWow64Process(NativeMethods.GetCurrentProcess(),
                                             out Wow64);

            // IsWow64Process sets a nonzero value only for a 32-bit process running on 64-bit
            // Windows.
            return (Wow64 != 0);
        }

        /// <summary>
        /// Free physical memory in bytes.
        /// </summary>
        public static ulong GetAvailableMemory()
        {
            return new Microsoft.VisualBasic.Devices.ComputerInfo().AvailablePhysicalMemory;
        }
    }       
}
