/*
 * Keeps Workstation entities in a list whose default order is by name.
 */
using System;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// General list of Workstations
    /// </summary>
    /// <see cref="Workstation"/>
    [ComVisible(false)]
    public class WorkstationsList : WTDataBoundList<Workstation>
    {
        public override void DefaultSort()
        {
            SortByName();
        }

        public void SortByName()
        {
            Sort(delegate(Workstation e1, Workstation e2)
            {
                // Null names count as empty, so they sort before any named workstation instead of
                // causing an exception.
                string name1 = e1.Name ?? "";
                string name2 = e2.Name ?? "";
                return name1.CompareTo(name2);
            });
        }

        public WorkstationsList(WTDataProvider wtdp) : base(wtdp) {}
    }
}
