using System;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// Result of a WTActivity. Results of dependencies are ORed: any Fail bit makes the whole
    /// result a failure, and a CriticalError is a failure that completes dependants at once.
    /// </summary>
    [Flags]
    public enum WTResult
    {
        Success = 0,
        Fail = 1,
        CriticalError = Fail | 2
    }
}
