/*
 * Shows part pictures joined with their owner's name in a grid, sorted by Name1, and reports the
 * ID of the selected row.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Datos.ZendaVia.Controls
{
    using Datos.WTNT.Controls;
    using Datos.WTNT.Util;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class WTPartPicsDataGridView : WTDGVCriteriaSetDataGridView
    {
        private const string GenericPartPicsQuery = "select PartPics.ID, PartPics.OwnerNr, PartPics.Name1, PartPics.Name2, Owner.OName from PartPics INNER JOIN Owner ON Owner.Nr=PartPics.OwnerNr ORDER BY Name1;";

        static private readonly Logger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public WTPartPicsDataGridView() : base()
        {
            // The grid's rows come from this fixed query, which is handed to the base class.
            SQL = GenericPartPicsQuery;
        }

        public int CurrentPartPicID
        {
            get
            {
                if (IsItemSelected())
                {
                    // A return of 0 means no row is selected; a DBNull cell makes Convert.ToInt32
                    // throw InvalidCastException.
                    return Convert.ToInt32(CurrentRow.Cells["colID"].Value);
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
