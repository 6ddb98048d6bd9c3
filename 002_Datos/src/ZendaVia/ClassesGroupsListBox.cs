/*
 * Base list box that binds an IWTDataBoundList showing Name with Nr as the value, and on
 * ReloadDataSource reloads the list and restores a selection; subclasses add selection by Nr.
 */
namespace Datos.ZendaVia
{
    using System;
    using System.Runtime.InteropServices;

    using Datos.WTNT.Controls;
    using Datos.WTNT.Util;

    [ComVisible(false)]
    public class ClassesGroupsListBox : WTListBox
    {
        public ClassesGroupsListBox()
            : base()
        {
        }

        public virtual void ApplyData(IWTDataBoundList cglist)
        {
            this.DataSource = null;

            cglist.Load();

            this.DisplayMember = "Name";
            this.ValueMember = "Nr";

            this.DataSource = cglist;
        }

        public override void ReloadDataSource(long selectedItemId)
        {
            // Zero means no id was given, so the current value is kept; Convert turns a null
            // SelectedValue into 0 when nothing is selected.
            if (selectedItemId == 0)
            {
                selectedItemId = Convert.ToInt64(this.SelectedValue);
            }

            ((IWTDataBoundList)this.DataSource).Clear();

            // ApplyData unbinds and rebinds the same list, which drops the selection that is
            // restored below.
            this.ApplyData((IWTDataBoundList)this.DataSource);

            this.SelectedValue = selectedItemId;
        }

        internal virtual void SetSelectedItemByNr(int nr)
        {
        }
    }
}
