using System;
using System.Linq;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Base class for user being an external user of the WTStar platform.
    /// It has login rights to the application and performs work sessions against the platform
    /// access rights are managed based on role.
    /// </summary>
    [DBTable("AppUsers", KeyName = "AppUserId")]
    [ComVisible(false)]
    public class AppUserBase : WTEntity
    {
        /// <summary>Roles of the application user</summary>
        AppUserRoles _AppUserRoles;

        /// <summary>User id of the application user</summary>
        [DBFieldInt(Autonumber = true)]
        public int AppUserId
        {
            get { return NrAsInt; }
            set { NrAsInt = value; }
        }

        /// <summary>Application name of the application user</summary>
        [DBFieldString]
        public string Name { get; set; }

        /// <summary>Comment of the application user</summary>
        [DBFieldString]
        public string Comment { get; set; }

        /// <summary>Roles of the application user</summary>
        public AppUserRoles AppUserRoles
        {
            get
            {
                // Lazy load
                if (_AppUserRoles == null)
                {
                    // The -1 parent makes the check below load this user's roles on first access,
                    // unless AppUserId is itself -1.
                    _AppUserRoles = new AppUserRoles(WTDP, -1);
                }
                // Reloads whenever the collection was loaded for another id, e.g. after AppUserId
                // is reassigned, so roles of a different user are never returned.
                if (_AppUserRoles.ParentId != AppUserId)
                {
                    _AppUserRoles.Load(AppUserId);
                }
                return _AppUserRoles;
            }
            // A collection set here is still reloaded by the getter if its ParentId differs from
            // AppUserId.
            set { _AppUserRoles = value; }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public AppUserBase()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="wtdp"></param>
        /// <param name="nr">user number</param>
        public AppUserBase(WTDataProvider wtdp, int nr)
            : base(wtdp, nr)
        {
        }

        /// <summary>
        /// Check if user has right named rightName via assigned roles
        /// </summary>
        /// <param name="rightName">right name</param>
        /// <returns>true when user has right named rightName</returns>
        public bool GetRight(string rightName)
        {
            // Reading AppUserRoles may hit the database; the first matching right in any role
            // wins, and a user with no roles gets false.
            foreach (AppUserRole aur in AppUserRoles)
            {
                foreach (AppUserRight aRight in aur.AppUserRights)
                {
                    // Names match case-insensitively, so "Edit" and "EDIT" are the same right; a
                    // null rightName never matches.
                    if (aRight.Name.Equals(rightName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Flush roles and rights
        /// </summary>
        public void FlushRolesAndRights()
        {
            // The next AppUserRoles access builds and loads a fresh collection, so role and right
            // changes made elsewhere become visible.
            _AppUserRoles = null;
        }

        /// <summary>
        /// Find a user by name
        /// </summary>
        /// <param name="wtdp"></param>
        /// <param name="userName">user name to find</param>
        public static AppUserBase GetUserByName(WTDataProvider wtdp, string userName)
        {
            // Single quotes are doubled, so O'Neil is sent as 'O''Neil'; a null name is searched
            // as an empty string.
            using (WTDataSet wtds = wtdp.OpenDataset("SELECT AppUserId FROM AppUsers WHERE Name = '" + (userName ?? "").Replace("'", "''") + "'"))
            {
                if (wtds.IsEmpty())
                    return null;

                AppUserBase aur = new AppUserBase(wtdp, wtds.GetFieldValueAsInt("AppUserId"));
                aur.FillData(true);
                return aur;
            }
        }

        /// <summary>
        /// Refine DBDelete to remove AppUserRoles and some additional tables
        /// </summary>
        public override int DBDelete()
        {
            // Links and per-user selections and settings go before the user row, so no row is left
            // pointing at a deleted user.
            AppUserRoles.DBRemoveAll();

            AppUserSelections.GetInstance().DBRemoveAll(WTDP, AppUserId);

            AppUserSettings.GetInstance().DBRemoveAll(WTDP, AppUserId);

            LocalUserSettings.GetInstance().DBRemoveAll(WTDP, AppUserId);

            return base.DBDelete();
        }

        public bool IsInAdminGroup
        {
            get
            {
                // The user named "admin" counts as an admin in any letter case, whatever roles it
                // has.
                if (Name.Equals("admin", StringComparison.InvariantCultureIgnoreCase))
                {
                    return true; // admin super user
                }
                // Matches the role key UserRole, not DisplayName.
                return AppUserRoles.Any(aur => aur.UserRole.Equals("admins", StringComparison.InvariantCultureIgnoreCase));
            }
        }
    }
}
