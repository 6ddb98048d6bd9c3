/*
 * Maps the ActionTypes table, keyed by Nr, with a caption and a color, and sets Loaded after
 * FillData. Two static lookups give the target and the source account type for each action type
 * number.
 */
using System.Drawing;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data.OleDb;
using System.Windows.Forms;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable(TableName = "ActionTypes", KeyName = "Nr"), System.Runtime.InteropServices.ComVisible(false)]
    public class ActionType : WTEntity
    {
        public bool Loaded = false;

        public ActionType(WTDataProvider wtdp) : base(wtdp) { }

        [DBFieldString]
        public string Caption { get; set; }
        [DBFieldInt]
        public int Color { get; set; }

        #region FillData
        public override void FillData(bool beQuiet)
        {
            base.FillData(beQuiet);
            Loaded = true;
        }
        #endregion

        #region ActionTypes / AccountType
        /// <summary>
        /// Target account type for action types 1 to 9. For example, type 1 gives 2, type 6 gives 5
        /// and type 7 gives 4. Any other number gives 0.
        /// </summary>
        public static int AccountsTo(int actionTypeNr) {
            switch (actionTypeNr)
            {
                case 1: return 2;
                case 2: return 1;
                case 3: return 3;
                case 4: return 1;
                case 5: return 1;
                case 6: return 5;
                case 7: return 4;
                case 8: return 1;
                case 9: return 1;
                default: return 0;
            }
        }
        /// <summary>
        /// Source account type for the same action types. For example, type 1 gives 1 and type 3
        /// gives 4, with 0 for unknown numbers.
        /// </summary>
        public static int AccountsFrom(int actionTypeNr) {
            switch (actionTypeNr)
            {
                case 1: return 1;
                case 2: return 2;
                case 3: return 4;
                case 4: return 3;
                case 5: return 4;
                case 6: return 1;
                case 7: return 3;
                case 8: return 4;
                case 9: return 1;
                default: return 0;
            }
        }
        #endregion
    }
}
