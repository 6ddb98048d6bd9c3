/*
 * Grid that binds the owners list for catalogs and makes its first two columns share the width
 * equally.
 */
using System;
using System.Windows.Forms;
using Datos.WTNT.Util;
using Datos.WTNT.Controls;

using Datos.ZendaVia.WTEntities;

namespace Datos.ZendaVia
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class OwnersDataGridView : WTDataBoundDataGridView
    {
        public override void LoadData(WTDataProvider wtdp)
        {
            OwnersForCatalogs Entities = new OwnersForCatalogs(wtdp);
            Entities.Load();
            // RemoveDatos is applied only when more than one owner was loaded.
            if (Entities.Count > 1)
            {
                Entities.RemoveDatos();
            }
            this.DataSource = Entities;
            ForceResize();
        } // LoadData

        public OwnerBase SelectedOwner { get { return (OwnerBase)SelectedWTDataBoundEntity; } }

        protected override void OnSizeChanged(EventArgs e)
        {
            if (Columns.Count > 1)
            {
                // For example, Width 349 gives 174.5, which Convert.ToInt32 rounds to the even
                // 174; column 1 then gets 174 minus PadRight.
                Columns[0].Width = Convert.ToInt32(Width * 0.5);
                Columns[1].Width = Convert.ToInt32(Width * 0.5) - PadRight;
            }
            base.OnSizeChanged(e);
        } // OnSizeChanged

    } // OwnersDataGridView
}
