/*
 * Maps NCFolderStati rows to NCFolderStatus entities, each with a position and a description, and
 * provides a list type that sorts them by position. A setter raises change notification only when
 * it receives a different value. HasNCFoldersAttached and GetDefaultStatusNr query NCFolders and
 * the role link tables directly. GetDefaultStatusNr picks the lowest-positioned status that any of
 * a user's roles can reach.
 */
using Datos.WTNT.Util;
using System;
using System.Data;
using System.Data.Common;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("NCFolderStati", KeyName = "Nr")]
    public class NCFolderStatus: WTEntity
    {
        /// <summary>
        /// The getter always returns WTDataProvider.GetDefaultInstance(), so every query this
        /// entity runs through WTDP uses the default provider. A value assigned here is passed to
        /// the base, but this getter does not return it.
        /// </summary>
        public override WTDataProvider WTDP
        {
            get
            {
                return WTDataProvider.GetDefaultInstance();
            }
            set
            {
                base.WTDP = value;
            }
        }

        private Int16 _Pos;
        [DBFieldShort("Pos")]
        public Int16 Pos
        {
            get { return _Pos; }
            set
            {
                if (value != _Pos)
                {
                    _Pos = value;
                    OnPropertyChanged("Pos");
                }
            }
        }

        private String _Descript;
        [DBFieldString("Descript")]
        public String Descript
        {
            get { return _Descript; }
            set
            {
                if (value != _Descript)
                {
                    _Descript = value;
                    OnPropertyChanged("Descript");
                }
            }
        }

        #region Construction and initialization

        /// <summary>
        /// Convert.ToInt32 and Convert.ToInt16 throw on a DBNull Nr or Pos, while a DBNull Descript
        /// becomes an empty string. Values go through the setters, so change notifications are
        /// raised.
        /// </summary>
        protected override void FillDataFromDataRow(DataRow dr)
        {
            Nr = Convert.ToInt32(dr["Nr"]);
            Pos = Convert.ToInt16(dr["Pos"]);
            Descript = dr["Descript"].ToString();
        }

        /// <summary>
        /// The insert runs first so that Nr is known. With the flag set and a null or empty
        /// Descript, the text of message 106 followed by Nr is stored in a second write. For Nr 12
        /// the description becomes that message text plus "12".
        /// </summary>
        public long DBInsert(bool generateDescriptIfEmpty = false)
        {
            base.DBInsert();

            if (generateDescriptIfEmpty)
            {
                if ((Descript ?? "").Length == 0)
                {
                    Descript = WTLanguage.GetInstance("NC", false).GetMsg(106) + Nr;
                    this.DBUpdate();
                }
            }

            return Nr;
        }

        #endregion Construction and initialization

        public override string ToString()
        {
            return String.Format("{0}(Nr={1}, Pos={2}, Descript='{3}');", this.GetType().Name, this.Nr, this.Pos, this.Descript);
        }

        public bool HasNCFoldersAttached
        {
            get
            {
                // TOP 1 reads at most one row, so the result only says whether at least one folder
                // uses this status.
                return WTDP.OpenDataTable("SELECT TOP 1 * FROM NCFolders WHERE NCFolderStatusNr = {0}", new object[] { Nr }).Rows.Count > 0;
            }
        }

        public static int GetDefaultStatusNr(WTDataProvider wtdp, int AppUserId)
        {
            // Rows are ordered by Pos, so the first row read is the lowest-positioned status
            // linked to any role of the user.
            using (WTDataSet wtds = wtdp.OpenDataset(String.Format("SELECT Nr FROM (NCFolderStati INNER JOIN NCRoleFolderStati ON NCFolderStati.Nr = NCRoleFolderStati.NCFolderStatusNr) INNER JOIN AppUserRoleLinks ON NCRoleFolderStati.UserRoleId = AppUserRoleLinks.UserRoleId WHERE AppUserRoleLinks.AppUserId = {0} ORDER BY NCFolderStati.Pos", AppUserId)))
            {
                if (!wtds.IsEmpty())
                {
                    return wtds.GetFieldValueAsInt("Nr");
                }
                else
                {
                    // The user is loaded only to put its name into the exception message.
                    AppUser user = new AppUser(wtdp, AppUserId);
                    user.FillData();
                    throw new WTRecordNotFoundException(String.Format("No status defined for user {0}.", user.Name));
                }
            }
        }
    }

    public class NCFolderStatusList : WTDataBoundList<NCFolderStatus>
    {
        public NCFolderStatusList(WTDataProvider wtdp) : base(wtdp) { }

        public override void DefaultSort()
        {
            SortByPos();
        }

        public void SortByPos()
        {
            this.Sort(delegate(NCFolderStatus e1, NCFolderStatus e2)
            {
                return e1.Pos.CompareTo(e2.Pos);
            }
            );
        }
    }
}
