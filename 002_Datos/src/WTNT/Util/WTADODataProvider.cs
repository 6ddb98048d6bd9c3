using System;
using System.Data.OleDb;
using System.Resources;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
#if LEFT_OUT_COPY
    [ComVisible(false)]
    public class WTADODataProvider : WTDataProvider
    {
        /// <summary>
        /// Field initializers run before the base constructor, so the wrapper already exists if the
        /// base constructor assigns any of the overridden settings below.
        /// </summary>
        private WTADOConnectionWrapper _ADOConnWrapper = new MSJetADOConnectionWrapper("", "");

        public virtual WTADOConnectionWrapper ADOConnWrapper
        {
            get { return _ADOConnWrapper; }
            // Values already passed to the old wrapper are not copied to the new one, so assign a
            // wrapper before setting Datasource, SysDBPath, UserId or Password.
            set { _ADOConnWrapper = value; }
        }

        #region WtDataProvider Interface

        public override string Datasource
        {
            get { return base.Datasource; }
            set
            {
                // Update the ADOConnWrapper
                ADOConnWrapper.Datasource = value;
                base.Datasource = value;
            }
        }

        public override string SysDBPath
        {
            get { return base.SysDBPath; }
            set
            {
                // Update the ADOConnWrapper
                if (ADOConnWrapper is MSJetADOConnectionWrapper)
                {
                    ((MSJetADOConnectionWrapper)ADOConnWrapper).SystemDB = value;
                }

                base.SysDBPath = value;
            }
        }

        public override string UserId
        {
            get { return base.UserId; }
            set
            {
                // Update the ADOConnWrapper
                ADOConnWrapper.UserId = value;
                base.UserId = value;
            }
        }

        public override string Password
        {
            get { return base.Password; }
            set
            {
                // Update the ADOConnWrapper
                ADOConnWrapper.Password = value;
                base.Password = value;
            }
        }

        #endregion

        #region WtDataProvider Constructors

        /// <summary>
        /// A missing user or password becomes an empty string, never null.
        /// </summary>
        public WTADODataProvider(string serverPath, string sysDBPath) : this(serverPath, sysDBPath, "", "") 
        {
            return;
        }
        public WTADODataProvider(string serverPath, string sysDBPath, string wtUser) : this(serverPath, sysDBPath, wtUser, "")
        {
            return;
        }
        public WTADODataProvider(string serverPath, string sysDBPath, string wtUser, string password)
            : base(serverPath, sysDBPath, wtUser, password)
        {
            return;
        }
        /// <summary>
        /// Copies the four connection settings from another provider; a null argument throws before
        /// the base constructor runs.
        /// </summary>
        public WTADODataProvider(WTDataProvider wtdp)
            : this(wtdp.ServerPath, wtdp.SysDBPath, wtdp.WTUser, wtdp.Password)
        {
            return;
        }

        #endregion
    }
#endif

    /// <summary>
    /// A member takes at most one mapping of each kind, and derived classes inherit it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    [ComVisible(false)]
    public class DBFieldString : DBField
    {
        public DBFieldString() : base() { 
             DefaultValue = "";
        }
        public DBFieldString(string fieldName) : base(fieldName)
        {
            DefaultValue = "";
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    [ComVisible(false)]
    public class DBFieldShort : DBField
    {
        public DBFieldShort() : base() {
            DefaultValue = (Int16)0;
        }
        public DBFieldShort(string fieldName) : base(fieldName)
        {
            DefaultValue = 0;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    [ComVisible(false)]
    public class DBFieldInt : DBField
    {
        public DBFieldInt() : base() {
            DefaultValue = (Int32)0;
        }
        public DBFieldInt(string fieldName) : base(fieldName)
        {
            DefaultValue = (Int32)0;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    [ComVisible(false)]
    public class DBFieldLong : DBField
    {
        public DBFieldLong() : base() {
            DefaultValue = 0;
        }
        public DBFieldLong(string fieldName) : base(fieldName)
        {
            DefaultValue = 0;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    [ComVisible(false)]
    public class DBFieldNullableLong : DBField
    {
        public DBFieldNullableLong() : base() {
            // Null default, so an unset column stays empty instead of becoming zero.
            DefaultValue = null;
        }
        public DBFieldNullableLong(string fieldName) : base(fieldName)
        {
            DefaultValue = null;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    [ComVisible(false)]
    public class DBFieldFloat : DBField
    {
        public DBFieldFloat() : base() {
             DefaultValue = 0F;
        }
        public DBFieldFloat(string fieldName) : base(fieldName)
        {
            DefaultValue = 0F;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    [ComVisible(false)]
    public class DBFieldDouble : DBField
    {
        public DBFieldDouble() : base() {
            DefaultValue = 0.0;
        }
        public DBFieldDouble(string fieldName) : base(fieldName)
        {
            DefaultValue = 0.0;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    [ComVisible(false)]
    public class DBFieldBool : DBField
    {
        public DBFieldBool() : base() {
            DefaultValue = false;
        }
        public DBFieldBool(string fieldName) : base(fieldName)
        {
            DefaultValue = false;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    [ComVisible(false)]
    public class DBFieldDateTime : DBField
    {
        public DBFieldDateTime() : base() {
            // Reflection builds a new attribute instance on each lookup, so this default is the
            // time the attribute was read, not when a record was created.
            DefaultValue = DateTime.Now;        
        }
        public DBFieldDateTime(string fieldName)
            : base(fieldName)
        {
            DefaultValue = DateTime.Now;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    [ComVisible(false)]
    public class DBFieldBLOB : DBField
    {

        public DBFieldBLOB() : base() {
            // An empty array rather than null, so callers can read Length without a null check.
            DefaultValue = new Byte[0];
        }
        public DBFieldBLOB(string fieldName) : base(fieldName)
        {
            DefaultValue = new Byte[0];
        }
    }
}
