/*
 * Provides a light tool part item that holds display values and loads the full tool part entity
 * only on demand. Also provides a list of tool part entities filled from a query the caller
 * supplies.
 */
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data.OleDb;
using System.Windows.Forms;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ActionToolPartItem
    {
        private WTDataProvider WTDP;
        private ActionToolPart _ActionToolPart;

        public ActionToolPartItem(WTDataProvider wtdp, int id)
        {
            WTDP = wtdp;
            ID = id;
        }

        public short Nbr { get; set; }
        public int ID { get; set; }
        public int? UNr { get; set; }
        public string Descript { get; set; }

        /// <summary>
        /// Built and filled on first access only. Later reads return the cached entity without
        /// reloading, even if ID has been changed since.
        /// </summary>
        public ActionToolPart ActionToolPart { get {
                if (_ActionToolPart == null) {
                    _ActionToolPart = new ActionToolPart(WTDP, ID);
                    _ActionToolPart.FillData(false);
                }
                return _ActionToolPart;
            }
        }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public class ActionToolPartList : EntitiesList<ActionToolPart>
    {
        public string Select = null;
        public bool Loaded = false;

        public ActionToolPartList(WTDataProvider wtdp) : base(wtdp) { }

        /// <summary>
        /// Returns Select unchanged, so Select must hold a complete query before Load runs.
        /// </summary>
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
