/*
 * Holds action entities loaded by whatever query the caller places in Select before calling Load.
 * Loaded becomes true once the base load has returned.
 */
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data.OleDb;
using System.Windows.Forms;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ActionList : EntitiesList<ActionBase>
    {
        public string Select = null;
        public bool Loaded = false;

        public ActionList(WTDataProvider wtdp) : base(wtdp) { }

        protected override string GetQuery()
        {
            return Select;
        }

        #region Load
        public override void Load()
        {
            base.Load();
            Loaded = true;
        }
        #endregion
    }

}
