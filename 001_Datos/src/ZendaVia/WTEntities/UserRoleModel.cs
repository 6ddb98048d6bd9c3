/*
 * Defines the user, role and right entities over AppUsers, AppUserRoles and AppUserRights. A user
 * reaches its roles through AppUserRoleLinks, and a role reaches its rights through
 * AppRoleRightLinks. Both are loaded lazily through the list types and cached until the owning id
 * changes or the cache is flushed. GetRight and IsInAdminGroup walk these cached lists, and the
 * DBDelete overrides remove link and dependent rows before the entity row itself. AppUser adds the
 * stored password hash and builds it, and the no-login marker, from Nr, a fixed tag and the
 * lower-cased name.
 */
using Datos.WTNT.Util;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("AppUsers", KeyName = "AppUserId")]
    public class AppUserBase : WTEntity, IEquatable<AppUserBase>
    {
        /// <summary>
        /// Reads and writes the base NrAsInt, so AppUserId and the entity key stay the same value.
        /// </summary>
        [DBFieldInt(Autonumber = true)]
        public int AppUserId
        {
            get
            {
                return this.NrAsInt;
            }
            set
            {
                this.NrAsInt = value;
            }
        }

        [DBFieldString]
        public string Name { get; set; }

        [DBFieldString]
        public string Comment { get; set; }

        private AppUserRoles _AppUserRoles;
        /// <summary>
        /// The list is created with parent -1, and Load(AppUserId) runs whenever its ParentId
        /// differs from AppUserId. This covers the first access and any later change of AppUserId.
        /// </summary>
        public AppUserRoles AppUserRoles
        {
            get
            {
                if (_AppUserRoles == null)
                {
                    _AppUserRoles = new AppUserRoles(WTDP, -1);
                }
                if (_AppUserRoles.ParentId != this.AppUserId)
                {
                    _AppUserRoles.Load(this.AppUserId);
                }
                return this._AppUserRoles;
            }
            set { _AppUserRoles = value; }
        }

        #region constructors

        public AppUserBase() : base()
        {
        }

        public AppUserBase(WTDataProvider wtdp, int nr)
            : base(wtdp, nr)
        {
        }

        #endregion constructors 

        /// <summary>
        /// Each call may query the roles and their rights. The match is case-insensitive under the
        /// invariant culture, and the method returns true on the first matching right in any role.
        /// </summary>
        public bool GetRight(String rightName)
        {
            foreach (AppUserRole role in this.AppUserRoles)
            {
                foreach (AppUserRight right in role.AppUserRights)
                {
                    if (right.Name.Equals(rightName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Dropping the cached list makes the next AppUserRoles access build a new list and load it
        /// from the database.
        /// </summary>
        public void FlushRolesAndRights()
        {
            this._AppUserRoles = null;
        }

        public static AppUserBase GetUserByName(WTDataProvider wtdp, String userName)
        {
            // The name is passed as a parameter; null is returned when no row matches.
            using (WTDataSet objDS = wtdp.OpenDataset("SELECT AppUserId FROM AppUsers WHERE Name = @userName", new string[] { "@userName" }, new object[] { userName }))
            {
                if (!objDS.IsEmpty())
                {
                    AppUserBase user = new AppUserBase(wtdp, objDS.GetFieldValueAsInt("AppUserId"));
                    user.FillData(true);
                    return user;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The user's role links, selections and settings are removed before the AppUsers row
        /// itself.
        /// </summary>
        public override int DBDelete()
        {
            this.AppUserRoles.DBRemoveAll();
            AppUserSelections.GetInstance().DBRemoveAll(this.WTDP, this.AppUserId);
            AppUserSettings.GetInstance().DBRemoveAll(this.WTDP, this.AppUserId);
            return base.DBDelete();
        }

        public bool IsInAdminGroup
        {
            get
            {
                // True when the name is "admin" or any role's UserRole is "admins", both compared
                // case-insensitively. The role check may load the roles from the database.
                return Name.Equals("admin", System.StringComparison.InvariantCultureIgnoreCase) == true ||
                    AppUserRoles.Any(aur => aur.UserRole.Equals("admins", StringComparison.InvariantCultureIgnoreCase) == true);;
            }
        }

        #region IEquatable Impl
        /// <summary>
        /// Equality covers AppUserId, Name and Comment only.
        /// </summary>
        public bool Equals(AppUserBase other)
        {
            if (other == null)
                return false;
            return (
                this.AppUserId == other.AppUserId &&
                this.Name == other.Name &&
                this.Comment == other.Comment 
            );
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            // The as cast turns an object that is not an AppUserBase into null, which compares
            // unequal.
            return Equals(obj as AppUserBase);
        }
        #endregion IEquatable


    }
    [DBTable("AppUsers", KeyName = "AppUserId")]
    public class AppUser : AppUserBase, IEquatable<AppUser>
    {
        #region constructors

        public AppUser() : base()
        {
        }

        public AppUser(WTDataProvider wtdp, int nr)
            : base(wtdp, nr)
        {
        }

        #endregion constructors 
        #region User atrributes
        /// <summary>
        /// The base type maps no PHash field, so only AppUser reads and writes the password hash.
        /// </summary>
        [DBFieldString]
        public string PHash { get; set; }
        #endregion User attributes

        public static AppUser GetUserByName(WTDataProvider wtdp, String userName)
        {
            using (WTDataSet objDS = wtdp.OpenDataset("SELECT AppUserId FROM AppUsers WHERE Name = @userName", new string[] { "@userName" }, new object[] { userName }))
            {
                if (!objDS.IsEmpty())
                {
                    AppUser user = new AppUser(wtdp, objDS.GetFieldValueAsInt("AppUserId"));
                    user.FillData(true);
                    return user;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Below version 6.2 the user is loaded as AppUserBase, which maps no PHash; from 6.2 on
        /// the full AppUser is returned. Either way the caller receives the base type.
        /// </summary>
        public static AppUserBase GetUserByNameAndWTVersion(WTDataProvider wtdp, String userName)
        {
            if (wtdp.Version < new Version(6, 2))
            {
                return AppUserBase.GetUserByName(wtdp, userName);
            }
            else
            {
                return AppUser.GetUserByName(wtdp, userName);
            }
        }

        
        /// <summary>
        /// True only when the hash of Password equals PHash, and any exception yields false. When
        /// Password equals Hashing.GetDATOSSecurityCode(), a blank stored hash is replaced by the
        /// empty-password hash and the record is saved, but the result is still false.
        /// </summary>
        public bool IsPasswordValid(string Password)
        {
            try
            {
                if (PHash == CreatePasswordHash(Password)) return true;
                if (Password == Hashing.GetDATOSSecurityCode())
                {
                    if (PHash.Trim() == "") PHash = CreatePasswordHash("");
                    DBUpdate();
                    return false;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        public string CreatePasswordHash(string Password)
        {
            return Hashing.ComputeMD5ForString("#" + this.Nr + "//PWD://" + Password + "//" + this.Name.ToLower());
        }

        public string CreateNoLoginHash()
        {
            // Has the same shape as the password hash but puts a fixed tag where the password
            // would be; NameWithSign compares PHash against it.
            return Hashing.ComputeMD5ForString("#" + this.Nr + "//NOLOGIN://LoginDisallowed//" + this.Name.ToLower());
        }

        /// <summary>
        /// "! " marks a user whose PHash is the no-login hash, and "* " marks one whose password is
        /// empty; the no-login check runs first. A blocked user "bob" shows as "! bob".
        /// </summary>
        public String NameWithSign
        {
            get
            {
                if (PHash == CreateNoLoginHash())
                {
                    return "! " + this.Name;
                }
                if (PHash == CreatePasswordHash(""))
                {
                    return "* " + this.Name;
                }
                return this.Name;
            }
        }
        #region IEquatable Impl
        /// <summary>
        /// Adds PHash to the base comparison. Equals(object) casts to AppUser, so a plain
        /// AppUserBase instance is never equal to an AppUser here.
        /// </summary>
        public bool Equals(AppUser other)
        {
            if (other == null)
                return false;
            return (
                base.Equals(other) &&
                this.PHash == other.PHash
            );
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            return Equals(obj as AppUser);
        }
        #endregion IEquatable
    }

    [DBTable("AppUserRoles", KeyName = "UserRoleId")]
    public class AppUserRole : WTEntity
    {
        [DBFieldInt(Autonumber = true)]
        public int UserRoleId
        {
            get
            {
                return this.NrAsInt;
            }
            set
            {
                this.NrAsInt = value;
            }
        }

        /// <summary>
        /// UserRole is excluded from copying, while DisplayName and Description are copied.
        /// </summary>
        [DBFieldString(Copyable = false)]
        public String UserRole { get; set; }

        [DBFieldString]
        public String DisplayName { get; set; }

        [DBFieldString]
        public String Description { get; set; }

        //Every AppUserRole instance has zero, one, or more AppUserRights.
        private AppUserRights appUserRights;
        /// <summary>
        /// The list is rebuilt and loaded when missing or when its ParentId differs from
        /// UserRoleId, so a role whose id changes gets its own rights on the next access.
        /// </summary>
        public AppUserRights AppUserRights
        {
            get
            {
                if (this.appUserRights == null || this.appUserRights.ParentId != this.UserRoleId)
                {
                    this.appUserRights = new AppUserRights(this.WTDP, 0);
                    this.appUserRights.Load(this.UserRoleId);
                }
                return this.appUserRights;
            }
        }

        #region Constructor and initialization

        public AppUserRole() : base()
        {
        }

        public AppUserRole(WTDataProvider wtdp, int nr)
            : base(wtdp, (long)nr)
        {
        }

        #endregion Constructor and initialization

        /// <summary>
        /// Sets only these three parameters; FieldNameToParamName turns each field name into its
        /// command parameter name.
        /// </summary>
        protected override void AssignValuesToCommandParameters(DbCommand cmd)
        {
            cmd.Parameters[WTDataBoundMetaDescriptor.FieldNameToParamName("UserRole")].Value = this.UserRole;
            cmd.Parameters[WTDataBoundMetaDescriptor.FieldNameToParamName("DisplayName")].Value = this.DisplayName;
            cmd.Parameters[WTDataBoundMetaDescriptor.FieldNameToParamName("Description")].Value = this.Description;
        }

        /// <summary>
        /// Both fill methods also load the role's rights, which costs an extra query per role. The
        /// getter may load once, and the explicit Load then refreshes the list again.
        /// </summary>
        protected override void FillDataFromWTDataSet(WTDataSet wtds)
        {
            this.UserRole = wtds.GetFieldValueAsString("UserRole");
            this.DisplayName = wtds.GetFieldValueAsString("DisplayName");
            this.Description = wtds.GetFieldValueAsString("Description");
            this.AppUserRights.Load(this.UserRoleId);
        }

        public override void FillDataFromWTDataSet(DataRow dr)
        {
            this.UserRole = WTDataProvider.GetFieldValueAsString(dr, "UserRole");
            this.DisplayName = WTDataProvider.GetFieldValueAsString(dr, "DisplayName");
            this.Description = WTDataProvider.GetFieldValueAsString(dr, "Description");
            this.AppUserRights.Load(this.UserRoleId);
        }

        #region Static accessors

        /// <summary>
        /// Returns null when no role has that UserRole; otherwise the role is filled together with
        /// its rights.
        /// </summary>
        public static AppUserRole GetRoleByName(WTDataProvider wtdp, String roleName)
        {
            using (WTDataSet objDS = wtdp.OpenDataset("SELECT UserRoleId FROM AppUserRoles WHERE UserRole = @roleName", new string[] { "@roleName" }, new object[] { roleName }))
            {
                if (!objDS.IsEmpty())
                {
                    AppUserRole role = new AppUserRole(wtdp, objDS.GetFieldValueAsInt("UserRoleId"));
                    role.FillData();
                    return role;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The role's right links and user links are deleted before the AppUserRoles row.
        /// </summary>
        public override int DBDelete()
        {
            this.AppUserRights.Load(this.UserRoleId);
            this.AppUserRights.DBRemoveAll();
            AppRoleUsers users = new AppRoleUsers(this.WTDP, this.Nr);
            users.DBRemoveAll();
            return base.DBDelete();
        }

        #endregion Static accessors
    }

    [DBTable("AppUserRights", KeyName = "AppRightId")]
    public class AppUserRight : WTEntity
    {
        [DBFieldInt(Autonumber = true)]
        public int AppRightId
        {
            get
            {
                return this.NrAsInt;
            }
            set
            {
                this.NrAsInt = value;
            }
        }

        /// <summary>
        /// Carries no field attribute, so it is neither loaded nor stored with the right.
        /// </summary>
        public String UserRole;

        [DBFieldString]
        public string Name { get; set; }

        [DBFieldString]
        public string Description { get; set; }

        #region Constructors and initialization

        public AppUserRight() : base()
        {
        }

        public AppUserRight(WTDataProvider wtdp, int nr)
            : base(wtdp, (long)nr)
        {
        }

        /// <summary>
        /// Sets values in memory only, without touching the database.
        /// </summary>
        protected void Initialize(int rightId, String name, String descr)
        {
            this.Nr = rightId;
            this.Name = name;
            this.Description = descr;
        }

        #endregion Constructors and initialization

        /// <summary>
        /// Reads only Name and Description; the key must already be set on the entity.
        /// </summary>
        public override void FillDataFromWTDataSet(DataRow dr)
        {
            this.Name = WTDataProvider.GetFieldValueAsString(dr, "Name");
            this.Description = WTDataProvider.GetFieldValueAsString(dr, "Description");
        }

        public static AppUserRight GetRightByName(WTDataProvider wtdp, String rightName)
        {
            using (WTDataSet objDS = wtdp.OpenDataset("SELECT AppRightId FROM AppUserRights WHERE Name = @rightName", new string[] { "@rightName" }, new object[] { rightName }))
            {
                if (!objDS.IsEmpty())
                {
                    // Created with key 0 and then given the found AppRightId before FillData runs.
                    AppUserRight right = new AppUserRight(wtdp, 0);
                    right.AppRightId = objDS.GetFieldValueAsInt("AppRightId");
                    right.FillData(true);
                    return right;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Example: appCode "NC" and Name "NC_JCOpen" split into "NC" and "JCOpen", and dropping
        /// two characters sets JCStatus to "Open". Only the segment after the first underscore is
        /// used, so "NC_JCOpen_X" also gives "Open". JCStatus is left unchanged when the result is
        /// false.
        /// </summary>
        public bool IsJCRight(string appCode, ref string JCStatus)
        {
            if(this.Name.StartsWith(appCode + "_JC"))
            {
                JCStatus = this.Name.Split('_')[1].Substring(2);
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when Name ends with an uppercase "R".
        /// </summary>
        public bool IsR()
        {
            return this.Name.EndsWith("R");
        }
    }
}
