/*
 * Search dialog listing owners in an OwnersDataGridView; the value it returns is the Nr of the
 * selected owner.
 */
using System.ComponentModel;
using System.Windows.Forms;


using Datos.WTNT.Util;
using Datos.WTNT.Controls;

using Datos.ZendaVia.WTEntities;
using System.Data.SqlClient;


namespace Datos.ZendaVia
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class SelectOwnerForm : WTSearchForm
    {
        public SelectOwnerForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }



        /// <summary>
        /// The base form receives a language instance built from wtl and the string WTT, not wtl
        /// itself.
        /// </summary>
        public SelectOwnerForm(ICaller _caller, WTDataProvider wtdp, WTLanguage wtl)
            : base(_caller, wtdp, WTLanguage.GetInstance(wtl, "WTT"))
        {
            // Required for Windows Form Designer support
            InitializeComponent();
        }
    }
}
