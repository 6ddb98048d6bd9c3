/*
 * Lists of users, roles and rights loaded by fixed SQL, with ParentId choosing the user or role
 * whose links are read. The link lists pair each in-memory change with a write to AppUserRoleLinks
 * or AppRoleRightLinks. Adds update the list before the INSERT, single removals delete the row
 * before updating the list, and removing all clears the list first. AppUserRoleNILUsers returns
 * the users not yet linked to a role, the counterpart of AppUserRoleUsers.
 */
using System;
using System.Linq;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    public class AppUsers : EntitiesList<AppUser>
    {
        public AppUsers(WTDataProvider wtdp) : base(wtdp) { }

        protected override string GetQuery()
        {
            // PHash is selected so the loaded users carry their hashes; rows come ordered by Name.
            return "SELECT AppUserId, Name, Comment, PHash FROM AppUsers ORDER BY Name";
        }
    }

    public class AppRoles : ForeignEntitiesList<AppUserRole>
    {
        public AppRoles(WTDataProvider wtdp) : base(wtdp, 0) { }

        public AppRoles(WTDataProvider wtdp, int pId) : base(wtdp, pId) { }

        protected override string GetQuery()
        {
            // This query ignores ParentId and returns every role, ordered by DisplayName.
            return "SELECT UserRoleId, UserRole, DisplayName, Description FROM AppUserRoles ORDER BY DisplayName";
        }

        public void DBAddRightToAll(AppUserRight aur)
        {
            // Links the right to every role that does not have it yet. Example: roles 1, 2 and 3,
            // where only role 2 has right 9, gain the rows (1, 9) and (3, 9).
            var query = String.Format("INSERT INTO AppRoleRightLinks (UserRoleId, AppRightId) SELECT UserRoleId, {0} FROM AppUserRoles Where UserRoleId NOT IN (SELECT DISTINCT UserRoleId FROM AppRoleRightLinks WHERE AppRightId = {0})", aur.Nr);
            WTDP.ExecuteNonQuery(query);
        }
    }

    public class AppUserRoles : AppRoles
    {
        /// <summary>
        /// userId becomes ParentId, which GetQuery places in the WHERE clause.
        /// </summary>
        public AppUserRoles(WTDataProvider wtdp, int userId) : base(wtdp, userId) { }

        protected override string GetQuery()
        {
            return "SELECT AppUserRoles.* FROM AppUsers INNER JOIN (AppUserRoles INNER JOIN AppUserRoleLinks ON AppUserRoles.UserRoleId = AppUserRoleLinks.UserRoleId) ON AppUsers.AppUserId = AppUserRoleLinks.AppUserId WHERE (AppUsers.AppUserId="+ ParentId+")";
        }

        /// <summary>
        /// role.Nr must already hold the stored key. The role joins the list before the link row is
        /// written, so a failing INSERT leaves it in the list.
        /// </summary>
        public override void DBAdd(AppUserRole role)
        {
            Add(role);
            WTDP.ExecuteNonQuery("INSERT INTO AppUserRoleLinks (AppUserId, UserRoleId) VALUES (@AppUserId, @UserRoleId);", new string[] { "@AppUserId", "@UserRoleId" }, new object[] { this.ParentId, role.Nr });
        }

        public override void DBRemove(AppUserRole role)
        {
            WTDP.ExecuteNonQuery("DELETE FROM AppUserRoleLinks WHERE AppUserId=@AppUserId AND UserRoleId=@UserRoleId;", new string[] { "@AppUserId", "@UserRoleId" }, new object[] { this.ParentId, role.Nr });
            Remove(role);
        }

        /// <summary>
        /// Clears the list, then deletes every role link of the user in one statement.
        /// </summary>
        public override void DBRemoveAll()
        {
            Clear();
            WTDP.ExecuteNonQuery("DELETE FROM AppUserRoleLinks WHERE AppUserId=@AppUserId;", new string[] { "@AppUserId" }, new object[] { this.ParentId });
        }

        public override string ToString()
        {
            if (Count > 0)
            {
                // Display names are sorted and joined, for example "Admins, Editors". The Count
                // check avoids Aggregate, which throws on an empty sequence.
                return this.OrderBy(role => role.DisplayName).Select(role => role.DisplayName).Aggregate((current, next) => current + ", " + next);
            }
            else
            {
                return "";
            }
        }
    }

    public class AppUserRoleUsers : ForeignEntitiesList<AppUser>
    {
        public AppUserRoleUsers(WTDataProvider wtdp) : base(wtdp, 0) { }

        public AppUserRoleUsers(WTDataProvider wtdp, int pId) : base(wtdp, pId) { }

        protected override string GetQuery()
        {
            // Users linked to the role given by ParentId, ordered by Name.
            return "SELECT AppUsers.AppUserId, AppUsers.Name, AppUsers.Comment, AppUsers.PHash FROM AppUsers INNER JOIN AppUserRoleLinks ON AppUsers.AppUserId = AppUserRoleLinks.AppUserId WHERE AppUserRoleLinks.UserRoleId = " + ParentId + " ORDER BY [Name]";
        }

        /// <summary>
        /// Writes the same link table as AppUserRoles, but from the role side: the user's Nr and
        /// the role's ParentId.
        /// </summary>
        public override void DBAdd(AppUser user)
        {
            Add(user);
            WTDP.ExecuteNonQuery("INSERT INTO AppUserRoleLinks (AppUserId, UserRoleId) VALUES (@AppUserId, @UserRoleId);", new string[] { "@AppUserId", "@UserRoleId" }, new object[] { user.Nr, this.ParentId });
        }

        public override void DBRemove(AppUser user)
        {
            WTDP.ExecuteNonQuery("DELETE FROM AppUserRoleLinks WHERE AppUserId=@AppUserId AND UserRoleId=@UserRoleId;", new string[] { "@AppUserId", "@UserRoleId" }, new object[] { user.Nr, this.ParentId });
            Remove(user);
        }
    }

    public class AppUserRoleNILUsers : ForeignEntitiesList<AppUser>
    {
        public AppUserRoleNILUsers(WTDataProvider wtdp) : base(wtdp, 0) { }

        public AppUserRoleNILUsers(WTDataProvider wtdp, int pId) : base(wtdp, pId) { }

        protected override string GetQuery()
        {
            // Users with no link to the role ParentId, ordered by Name.
            return "SELECT AppUserId, Name, Comment, PHash FROM AppUsers WHERE AppUsers.AppUserId NOT IN (SELECT AppUserRoleLinks.AppUserId FROM AppUserRoleLinks WHERE UserRoleId = " + ParentId + ") ORDER BY [Name]";
        }
    }

    public class AppRoleUsers : ForeignEntitiesList<AppUserRole>
    {
        /// <summary>
        /// Convert.ToInt32 throws OverflowException when roleId is outside the int range. Only
        /// DBRemoveAll is overridden; it deletes every user link to the role and is called when a
        /// role is deleted.
        /// </summary>
        public AppRoleUsers(WTDataProvider wtdp, long roleId) : base(wtdp, Convert.ToInt32(roleId)) { }

        public override void DBRemoveAll()
        {
            Clear();
            WTDP.ExecuteNonQuery("DELETE FROM AppUserRoleLinks WHERE UserRoleId=@UserRoleId;", new string[] { "@UserRoleId" }, new object[] { this.ParentId });
        }
    }

    public class AppUserRights : ForeignEntitiesList<AppUserRight>
    {
        /// <summary>
        /// roleId becomes ParentId, and GetQuery finds the rights through AppRoleRightLinks.
        /// </summary>
        public AppUserRights(WTDataProvider wtdp, int roleId) : base(wtdp, roleId) { }

        protected override string GetQuery()
        {
            return "SELECT AppUserRights.* FROM AppUserRoles INNER JOIN (AppUserRights INNER JOIN AppRoleRightLinks ON AppUserRights.AppRightId = AppRoleRightLinks.AppRightId) ON AppUserRoles.UserRoleId = AppRoleRightLinks.UserRoleId WHERE (AppUserRoles.UserRoleId=" + ParentId + ");";
        }

        public override void DBAdd(AppUserRight right)
        {
            // right.Nr must already be the stored key; the right joins the list before the link
            // row is inserted.
            Add(right);
            WTDP.ExecuteNonQuery("INSERT INTO AppRoleRightLinks (UserRoleId, AppRightId) VALUES (@UserRoleId, @AppRightId);", new string[] { "@UserRoleId", "@AppRightId" }, new object[] { this.ParentId, right.Nr });
        }

        public override void DBRemove(AppUserRight right)
        {
            WTDP.ExecuteNonQuery("DELETE FROM AppRoleRightLinks WHERE UserRoleId=@UserRoleId AND AppRightId=@AppRightId;", new string[] { "@UserRoleId", "@AppRightId" }, new object[] { this.ParentId, right.Nr });
            Remove(right);
        }

        /// <summary>
        /// Clears the list, then deletes every right link of the role.
        /// </summary>
        public override void DBRemoveAll()
        {
            Clear();
            WTDP.ExecuteNonQuery("DELETE FROM AppRoleRightLinks WHERE UserRoleId=@UserRoleId;", new string[] { "@UserRoleId" }, new object[] { this.ParentId });
        }
    }
}
