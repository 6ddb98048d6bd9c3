/*
 * List box over a ClassesList that selects a Class by integer Nr; if several share the number, the
 * last one stays selected.
 */
namespace Datos.ZendaVia
{
    using System.Runtime.InteropServices;

    using Datos.ZendaVia.WTEntities;

    [ComVisible(false)]
    public class ClassesListBox : ClassesGroupsListBox
    {
        public ClassesListBox()
            : base()
        {
        }

        internal override void SetSelectedItemByNr(int nr)
        {
            foreach (Class cl in (DataSource as ClassesList))
                if (cl.NrAsInt == nr)
                    this.SelectedItem = cl;
        }
    }
}
