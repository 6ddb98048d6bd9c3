/*
 * Shows match codes joined with their owner's description and name in a grid, sorted by code, and
 * reports the ID of the selected row.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace Datos.ZendaVia.Controls
{
    using Datos.WTNT.Controls;
    using Datos.WTNT.Util;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class WTMatchCodesDataGridView : WTDGVCriteriaSetDataGridView
    {
        private const string GenericMatchCodesQuery = "SELECT MatchCodes.ID, MatchCodes.Nr As Nr, MatchCodes.Code, MatchCodes.Text, MatchCodes.OwnerNr, Owner.Description AS OwnerDescription, Owner.OName AS OName FROM Owner INNER JOIN MatchCodes ON Owner.Nr = MatchCodes.OwnerNr ORDER BY MatchCodes.Code;";

        static private readonly Logger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public WTMatchCodesDataGridView() : base()
        {
            // The grid's rows come from this fixed query, which is handed to the base class.
            SQL = GenericMatchCodesQuery;
        }

        public int CurrentMatchCodeID
        {
            get
            {
                if (IsItemSelected())
                {
                    // Callers get 0 when nothing is selected, so 0 means no selection; a DBNull
                    // cell makes Convert.ToInt32 throw InvalidCastException.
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
