// Stand-in for Marshal.ReleaseComObject on the WTCOMPLib COM objects: the stand-in objects are plain .NET objects
// (Marshal.ReleaseComObject refuses them), so releasing one drops no COM reference. Like the original, an object
// that is not one of the component's objects (e.g. null) is refused with ArgumentException.
using System;

namespace WTCOMPLib
{
    public static class ComObjects
    {
        /// <returns>the references left: 0</returns>
        public static int ReleaseComObject(object o)
        {
            if (!(o is WTComp || o is WTComp_Action || o is WTComp_Collection))
                throw new ArgumentException("Value must be a Com object.", "o");
            return 0;
        }
    }
}
