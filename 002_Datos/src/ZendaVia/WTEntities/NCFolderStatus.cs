/*
 * Represents one row of NCFolderStati: a folder status with a signed position and a description.
 * It comes with a list type that orders statuses by that position. The entity always queries
 * through the provider returned by WTDataProvider.GetInstance, fills itself by hand from a
 * DataRow, and can insert itself with a generated description. Other queries find a user's default
 * status through role links and tell whether any NC folder still uses a status.
 */
using System;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;
using System.Data;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("NCFolderStati", KeyName = "Nr")]
    [ComVisible(false)]
    public class NCFolderStatus : WTEntity
    {
        #region Private Members

        private SByte _Pos;
        private String _Descript;

        #endregion Private Members

        #region Public Properties

        public override WTDataProvider WTDP
        {
            // The getter ignores whatever the setter stored in the base, so every query in this
            // class goes to the shared instance.
            get
            {
                return WTDataProvider.GetInstance();
            }
            set
            {
                base.WTDP = value;
            }
        }

        /// <summary>
        /// Pos is a signed byte, so positions range from -128 to 127, and Convert.ToSByte throws
        /// OverflowException for a stored value outside that range.
        /// </summary>
        [DBFieldShort("Pos")]
        public SByte Pos
        {
            get { return _Pos; }
            set
            {
                if (value != _Pos)
                {
                    _Pos = value;
                    this.OnPropertyChanged("Pos");
                }
            }
        }

        [DBFieldString("Descript")]
        public String Descript
        {
            get { return _Descript; }
            set
            {
                if (value != _Descript)
                {
                    _Descript = value;
                    this.OnPropertyChanged("Descript");
                }
            }
        }

        #endregion Public Properties

        #region Public Methods

        override protected void FillDataFromDataRow(DataRow dr) 
        {
            // Values are assigned through the properties, so loading raises PropertyChanged for
            // Pos and Descript when they differ. A DBNull Descript becomes an empty string.
            Nr = Convert.ToInt32(dr["Nr"]);
            Pos = Convert.ToSByte(dr["Pos"]);
            Descript = dr["Descript"].ToString();
        }
        
        public long DBInsert(bool generateDescriptIfEmpty = false)
        {
            // Insert the record itself
            base.DBInsert();
            // Runs after the insert so the new Nr can be appended to the language message. The
            // change is then written with a second update, and the method returns the new Nr.
            if ( generateDescriptIfEmpty && (Descript??"").Length==0) {
               Descript = WTLanguage.GetInstance("NC").GetMsg(106) + Nr;
               DBUpdate();
            }
            return Nr;
        }
        #endregion Public Methods

        public override string ToString()
        {
            return string.Format("{0}(Nr={1}, Pos={2}, Descript='{3}');",this.GetType().Name, Nr, Pos, Descript);
        }
        
        public Boolean HasNCFoldersAttached
        {
            get
            {
                // TOP 1 stops at the first matching folder, because only existence matters here.
                return (WTDP.OpenDataTable("SELECT TOP 1 * FROM NCFolders WHERE NCFolderStatusNr = {0}", Nr).Rows.Count > 0);
            }
        }

        public static Int32 GetDefaultStatusNr(WTDataProvider wtdp, int AppUserId)
        {
            // Joins the statuses to the roles of the given user and orders them by Pos, then takes
            // the first row returned. For example, if the user's roles allow statuses at Pos 3 and
            // Pos 1, the Pos 1 status is returned.
            using (WTDataSet ds = wtdp.OpenDataset(String.Format("SELECT Nr " +
                                                                 "FROM (NCFolderStati INNER JOIN NCRoleFolderStati ON NCFolderStati.Nr = NCRoleFolderStati.NCFolderStatusNr) " +
                                                                 "INNER JOIN AppUserRoleLinks ON NCRoleFolderStati.UserRoleId = AppUserRoleLinks.UserRoleId " +
                                                                 "WHERE AppUserRoleLinks.AppUserId = {0} " +
                                                                 "ORDER BY NCFolderStati.Pos", AppUserId)))
            {
                if (!ds.IsEmpty())
                    return ds.GetFieldValueAsInt("Nr");
                else
                {
                    // The user record is loaded only to put its name into the exception message.
                    AppUser user = new AppUser(wtdp, AppUserId);
                    user.FillData(false);
                    throw new WTRecordNotFoundException(String.Format("No status defined for user {0}.", user.Name));
                }
            }

        }

    }

    [ComVisible(false)]
    public class NCFolderStatusList : WTDataBoundList<NCFolderStatus>
    {
        #region Constructors

        public NCFolderStatusList(WTDataProvider wtdp)
            : base(wtdp)
        { }

        #endregion Constructors

        public override void DefaultSort()
        {
            SortByPos();
        }

        public void SortByPos()
        {
            // Sorts ascending by Pos, lowest first; DefaultSort uses this order.
            this.Sort(delegate(NCFolderStatus e1, NCFolderStatus e2)
            {
                return e1.Pos.CompareTo(e2.Pos);
            }
                      );
        }

    }

}
