/*
 * Maps the RoleActionAccounts table, keyed by Nr, where each rule links an action type and a user
 * role to a target and a source account. The source account is created lazily and refilled on each
 * read. Deletion is checked against stored actions and the user's matching rules. Default captions
 * are proposed with a two-digit counter. The list type loads all rows plus a SQL suffix the caller
 * supplies.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Linq;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable(TableName = "RoleActionAccounts", KeyName = "Nr"), System.Runtime.InteropServices.ComVisible(false)]
    public class RoleActionAccount : WTEntity
    {
        private WTLanguage wtl;
        public Account _FromAccount;
        public bool Loaded = false;

        public RoleActionAccount() { }

        public RoleActionAccount(WTDataProvider wtdp) : base(wtdp) { }

        [DBFieldInt]
        public int ActionTypeNr { get; set; }
        [DBFieldInt]
        public int UserRoleId { get; set; }
        [DBFieldInt]
        public int AccountNrTo { get; set; }
        [DBFieldInt]
        public int AccountNrFrom { get; set; }
        [DBFieldString]
        public string Caption { get; set; }

        /// <summary>
        /// Created once from AccountNrFrom and refilled on every read. A later change to
        /// AccountNrFrom does not rebuild it.
        /// </summary>
        public Account FromAccount { get {
                if (_FromAccount == null)
                {
                    _FromAccount = new Account(WTDP);
                    _FromAccount.Nr = AccountNrFrom;
                }
                if (_FromAccount != null)
                    _FromAccount.FillData(false);
                return _FromAccount;
            }
        }

        /// <summary>
        /// Allowed when no action uses this type and account pair, or when the user has no roles.
        /// Otherwise it is refused only when exactly one rule with this combination belongs to one
        /// of the user's roles.
        /// </summary>
        public bool CanBeDeleted(AppUser appUser)
        {
            // Prüfen, ob nicht bereits Aktionen mit dieser account combi angelegt wurde.
            // Wenn ja, soll ein Löschen der Regel nicht mehr erlaubt sein.
            using (DataTable dtAcc = WTDP.OpenDataTable(String.Format("SELECT Actions.Nr FROM Actions WHERE (ActionTypeNr={0}) AND (AccountNrTo={1}) AND (AccountNrFrom={2})", ActionTypeNr, AccountNrTo, AccountNrFrom)))
            {
                if (dtAcc.Rows.Count > 0)
                {
                    // One (UserRoleId=n) term per role of the user, later joined with OR into the
                    // second query.
                    var roles = from au in appUser.AppUserRoles select (String.Format("(UserRoleId={0})", au.UserRoleId));
                    if (!roles.Any())
                        return true;
                    using (DataTable dtRAA = WTDP.OpenDataTable(String.Format("SELECT RoleActionAccounts.Nr FROM RoleActionAccounts WHERE (ActionTypeNr={0}) AND (AccountNrTo={1}) AND (AccountNrFrom={2}) AND ({3})", ActionTypeNr, AccountNrTo, AccountNrFrom, String.Join(" OR ", roles.ToArray()))))
                    {
                        // Zero or several matching rules allow deletion; exactly one forbids it.
                        return (dtRAA.Rows.Count != 1);
                    }
                }
                return true;
            }
        }

        public string NewDefaultCaption()
        {
            wtl = WTApplication.WTLang;
            string DefName = wtl.GetMsg(187);
            try {
                DataTable dt = WTDP.OpenDataTable(String.Format("SELECT Nr, Caption FROM RoleActionAccounts WHERE Caption LIKE '{0}' ORDER BY Caption", DefName.Replace("'", "''") + '%'));
                if (dt.Rows.Count == 0)
                    return DefName;
                // The alphabetically last caption decides the next suffix. For example, "03" at
                // the end gives "04".
                string lastName = dt.Rows[dt.Rows.Count - 1].Field<string>("Caption");
                if (lastName == DefName)
                    return DefName + " 01";
                string numBerDesc = (lastName.Length < 2) ? "" : lastName.Substring(lastName.Length - 2);
                int numOfBerDesc;
                if (Int32.TryParse(numBerDesc, out numOfBerDesc))
                    return DefName + " " + (numOfBerDesc + 1).ToString("00");
                // Used when the last caption does not end in two digits: the table's highest Nr
                // plus one.
                return DefName + " " + (WTDP.OpenDataTable("SELECT MAX(Nr) AS MaxNr FROM RoleActionAccounts").Rows[0].Field<int>("MaxNr") + 1).ToString();
            }
            catch (Exception ex) { throw ex; }
        }

        #region FillData
        public override void FillData(bool beQuiet)
        {
            base.FillData(beQuiet);
            Loaded = true;
        }
        #endregion
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public class RoleActionAccountList : EntitiesList<RoleActionAccount>
    {
        public string Filter = null;

        public RoleActionAccountList(WTDataProvider wtdp) : base(wtdp) { }

        protected override string GetQuery()
        {
            // Filter is appended verbatim, so a null Filter selects every row.
            return "SELECT * FROM RoleActionAccounts" + Filter;
        }
    }

}
