/*
 * Selects ClassGroup2 entries by integer Nr; binding and reload come from ClassesGroupsListBox.
 */
namespace Datos.ZendaVia
{
    using System.Runtime.InteropServices;

    using Datos.ZendaVia.WTEntities;
    using Datos.ZendaVia.Library;

    [ComVisible(false)]
    public class ClassGroups2ListBox : ClassesGroupsListBox
    {
        public ClassGroups2ListBox()
            : base()
        {
        }

        internal override void SetSelectedItemByNr(int nr)
        {
            // The loop runs to the end, so duplicates leave the last match selected, and no match
            // leaves the selection as it was.
            foreach (ClassGroup2 cl in (DataSource as ClassGroups2List))
                if (cl.NrAsInt == nr)
                    this.SelectedItem = cl;
        }
    }
}
