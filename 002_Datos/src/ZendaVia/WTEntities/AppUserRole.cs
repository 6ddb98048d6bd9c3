using System;
using System.Data;
using System.Data.OleDb;
using System.Runtime.InteropServices;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Encaphulate access control for application users in terms of roles.
    /// </summary>
    [DBTable("AppUserRoles", KeyName = "UserRoleId")]
    [ComVisible(false)]
    public class AppUserRole : WTEntity
    {
        /// <summary>list of rights the for user role</summary>
        AppUserRights appUserRights;
        
        /// <summary>user role id</summary>
        [DBFieldInt(Autonumber = true)]
        public int UserRoleId
        {
            get { return NrAsInt; }
            set { NrAsInt = value; }
        }

        /// <summary>user role</summary>
        [DBFieldString(Copyable = false)]
        public string UserRole { get; set; }

        /// <summary>UI display name</summary>
        [DBFieldString]
        public string DisplayName { get; set; }

        /// <summary>description</summary>
        [DBFieldString]
        public string Description { get; set; }

        /// <summary>rights of the user role</summary>
        public AppUserRights AppUserRights
        {
            get
            {
                // A new collection is built and loaded whenever UserRoleId differs from the id the
                // rights were loaded for.
                if (appUserRights == null || appUserRights.ParentId != UserRoleId)
                {
                    appUserRights = new AppUserRights(WTDP, 0);
                    appUserRights.Load(UserRoleId);
                }
                return appUserRights;
            }
        }

        /// <summary>
        /// Standard constructor
        /// </summary>
        public AppUserRole()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AppUserRole(WTDataProvider wtdp, int nr)
            : base(wtdp, nr)
        { }

        protected override void AssignValuesToCommandParameters(OleDbCommand cmd)
        {
            cmd.Parameters["UserRole"].Value = UserRole;
            cmd.Parameters["DisplayName"].Value = DisplayName;
            cmd.Parameters["Description"].Value = Description;
        }

        /// <summary>
        /// Each read of a role also loads its rights, so filling a role costs one more query.
        /// </summary>
        protected override void FillDataFromWTDataSet(WTDataSet wtds)
        {
            UserRole = wtds.GetFieldValueAsString("UserRole");
            DisplayName = wtds.GetFieldValueAsString("DisplayName");
            Description = wtds.GetFieldValueAsString("Description");

            // load all rights assigned(!) to the current user role
            AppUserRights.Load(UserRoleId);
        }

        /// <summary>
        /// Set private class data by evaluating given DataRow object
        /// </summary>
        /// <param name="dr">DataRow object</param>
        public override void FillDataFromWTDataSet(DataRow dr)
        {
            UserRole = WTDataProvider.GetFieldValueAsString(dr, "UserRole");
            DisplayName = WTDataProvider.GetFieldValueAsString(dr, "DisplayName");
            Description = WTDataProvider.GetFieldValueAsString(dr, "Description");

            // load all rights assigned(!) to the current user role
            AppUserRights.Load(UserRoleId);
        }

        /// <summary>
        /// Find a user role by name
        /// </summary>
        /// <param name="wtdp"></param>
        /// <param name="roleName">role name to find</param>
        public static AppUserRole GetRoleByName(WTDataProvider wtdp, string roleName)
        {
            // Single quotes are doubled, so a role name like O'Brien matches literally; a null
            // name is searched as an empty string.
            using (WTDataSet wtds = wtdp.OpenDataset("SELECT UserRoleId FROM AppUserRoles WHERE UserRole = '" + (roleName ?? "").Replace("'", "''") + "'"))
            {
                if (wtds.IsEmpty())
                    return null;

                AppUserRole aur = new AppUserRole(wtdp, wtds.GetFieldValueAsInt("UserRoleId"));
                aur.FillData(false);
                return aur;
            }
        }

        /// <summary>
        /// Refine DBDelete to remove all Rights and AppRoleUsers first
        /// </summary>
        public override int DBDelete()
        {
            // Reloading first makes DBRemoveAll act on the rights currently stored for this role,
            // not a stale cached list.
            AppUserRights.Load(UserRoleId);
            AppUserRights.DBRemoveAll();

            // Role-user rows are removed after the rights and before the role row, so nothing
            // still refers to the deleted role.
            AppRoleUsers appRoleUsers = new AppRoleUsers(WTDP, Nr);
            appRoleUsers.DBRemoveAll();

            return base.DBDelete();
        }
    }
}
