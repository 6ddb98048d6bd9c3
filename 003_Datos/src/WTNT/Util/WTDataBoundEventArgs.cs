/*
 * Event data carrying the WTDataBound instance an event refers to.
 */
using System;

namespace Datos.WTNT.Util
{
    public class WTDataBoundEventArgs : EventArgs
    {
        public WTDataBound WTDB { get; set; }

        public WTDataBoundEventArgs(WTDataBound wtdb)
        {
            this.WTDB=wtdb;
        }
    }
}
