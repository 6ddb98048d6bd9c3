/*
 * Collects the ValueMember value of each grid row into a list and returns it. IDListEntry rows are
 * cleared first and, when loadIntoDB is true, one entry is inserted for each id.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using Datos.WTNT.Controls;
using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities;

namespace Datos.ZendaVia
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ZendaViaUtil
    {
        public static List<object> FillIdList(WTDataProvider wtdp, WTDataBoundDataGridViewBase dgv, bool loadIntoDB = true )
        {
            IDListEntry idListEntry = new IDListEntry(wtdp, 0L);
            // This runs even when loadIntoDB is false, so the stored id list ends up empty in that
            // case.
            idListEntry.DBDeleteAll();
            // Counter only presizes the list; the real count comes from dgv.Rows.
            List<object> idList = new List<object>(dgv.Counter);            
            foreach (DataGridViewRow row in dgv.Rows)
            {
                // Each row must be bound to a DataRowView; otherwise the as-cast gives null and
                // the indexer throws.
                object id = (row.DataBoundItem as DataRowView)[dgv.ValueMember];
                idList.Add(id);
                if(loadIntoDB)
                {
                    // One entry object is reused, with its ID overwritten before each insert.
                    // Convert.ToInt32 throws for a DBNull value or for text that is not a number.
                    idListEntry.ID=Convert.ToInt32(id);
                    idListEntry.DBInsert();
                }
            }
            return idList;
        }
    }
}
