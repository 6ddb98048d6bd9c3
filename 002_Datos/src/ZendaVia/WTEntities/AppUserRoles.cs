using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Collection of application user roles
    /// </summary>
    [ComVisible(false)]
    public class AppUserRoles : AppRoles
    {
        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="wtdp">wtdp</param>
        /// <param name="userId">userId</param>
        public AppUserRoles(WTNT.Util.WTDataProvider wtdp, int userId) : base(wtdp, userId)
        {
        }

        /// <summary>
        /// Query to load application user roles
        /// </summary>
        protected override string GetQuery()
        {
            // Roles are reached only through AppUserRoleLinks, so a role without a link row for
            // this user is not loaded. ParentId is an int, so concatenating it cannot inject text.
            return "SELECT AppUserRoles.* FROM AppUsers INNER JOIN (AppUserRoles INNER JOIN AppUserRoleLinks ON AppUserRoles.UserRoleId = AppUserRoleLinks.UserRoleId) ON AppUsers.AppUserId = AppUserRoleLinks.AppUserId WHERE (AppUsers.AppUserId=" + ParentId + ")";
        }

        /// <summary>
        /// Specialized DBAdd for application user roles
        /// </summary>
        public override void DBAdd(AppUserRole role)
        {
            // Only the link row is written, so the role must already be stored with its Nr. As in
            // DBRemove and DBRemoveAll, only AppUserRoleLinks changes and the role rows stay.
            base.Add(role);

            // add the relationship User-Role to the relationship table
            WTDP.ExecuteNonQuery("INSERT INTO AppUserRoleLinks (AppUserId, UserRoleId) VALUES (?, ?);",
                new string[] { "AppUserId", "UserRoleId" },
                new object[] { ParentId, role.Nr });
        }

        /// <summary>
        /// Specialized DBRemove for removing application user roles
        /// </summary>
        public override void DBRemove(AppUserRole role)
        {
            // remove the relationship User-Role from the relationship table
            WTDP.ExecuteNonQuery("DELETE * FROM AppUserRoleLinks WHERE AppUserId=? AND UserRoleId=?;",
                new string[] { "AppUserId", "UserRoleId" },
                new object[] { ParentId, role.Nr });

            // remove it also from this roles collection
            base.Remove(role);
        }

        /// <summary>
        /// Specialized DBRemoveAll for removing application user roles
        /// </summary>
        public override void DBRemoveAll()
        {
            // clear all roles
            base.Clear();

            // remove the relationship
            WTDP.ExecuteNonQuery("DELETE * FROM AppUserRoleLinks WHERE AppUserId=?;",
                new string[] { "AppUserId" },
                new object[] { ParentId });
        }

        /// <summary>
        /// Get a string containing the Roles of the user separated with a comma. Return "" if the user has no roles.
        /// This is applicable to application user.
        /// </summary>
        public override string ToString()
        {
            // order the roles without changing the order of the collection itself
            return Count > 0 ? this.OrderBy(role => role.DisplayName).Select((role) => role.DisplayName).Aggregate((current, next) => current + ", " + next) : "";
        }
    }
}
