/*
 * Builds OLE DB and ODBC connection strings for SQL Server from the wrapper's Datasource,
 * credentials and the catalog held in DbSpecificInfo, and lists SQL Server instance names from the
 * registry and, optionally, from the network. Init parses a connection string through the base and
 * copies its database into DbSpecificInfo, so subclasses that want their own info object assign it
 * before calling Init. DBM_Datasource uses the DBM-compatible string with quoted credentials,
 * while the plain string omits credentials, which Open passes separately. Instance names pass
 * through UnifySQLServerName, so local aliases become the machine name and duplicates merge as
 * dictionary keys.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data;
using System.Reflection;
using NLog;

namespace Datos.WTNT.Util
{
    using global::Datos.WTNT;
    using Microsoft.Win32;
    using System.Data.Sql;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A data source connection wrapper which accesses data in MS SQLServer format, 
    /// using the SQLServerOleDbProvider for its connections.
    /// </summary>
    [ComVisible(false)]
    public class MSSQLADOConnectionWrapper : WTADOConnectionWrapper
    {
        public override string Provider
        {
            get
            {
                // Every read overwrites the base value with the SQL Server provider and then
                // returns it.
                base.Provider = MSSQLOleDbProvider;
                return base.Provider;
            }
        }

        /// <summary>
        /// DBManager only Datasource overload.
        /// </summary>
        public override string DBM_Datasource
        {
            get
            {
                // This always uses the DBM form, which carries the user and password inside the
                // string when integrated security is off.
                return GetConnectionString(true);
            }
        }

        /// <summary>
        /// This constructor does not call Init, so subclasses can assign DbSpecificInfo first and
        /// then call Init themselves.
        /// </summary>
        public MSSQLADOConnectionWrapper()
        {
        }

        public MSSQLADOConnectionWrapper(string datasource)
        {
            Init(datasource);
        }

        public MSSQLADOConnectionWrapper(ConnectionData sourceConnectionData)
            : base(sourceConnectionData)
        {
        }

        /// <summary>
        /// The catalog of the parsed source is copied into DbSpecificInfo; subclasses that set
        /// their own info before this runs keep that object, and its default catalog when the
        /// source names none.
        /// </summary>
        protected override GenericDataSource Init(string connectionString)
        {
            GenericDataSource gds = base.Init(connectionString);
            // A default info object is created only when none exists, so one a subclass assigned
            // before Init survives.
            if (DbSpecificInfo == null)
            {
                DbSpecificInfo = new DataDbSpecificInfo();
            }
            // An empty or missing database name keeps the catalog already in the info object.
            if (!string.IsNullOrEmpty(gds.Database))
                DbSpecificInfo.Catalog = gds.Database;
            return gds;
        }

        public override void Open()
        {
            if (UseIntegratedSecurity)
            {
                // With integrated security, empty credentials are passed; otherwise the stored
                // UserId and Password are used.
                Open("", "", true);
            }
            else
            {
                Open(UserId, Password, false);
            }
        }

        public override string GetConnectionString(bool DBM_compatibility_on)
        {
            OleDbConnectionStringBuilder cst = new OleDbConnectionStringBuilder();
            cst.Provider = MSSQLOleDbProvider;
            cst.DataSource = Datasource;

            // Default trusted authentication on local machine
            if (UseIntegratedSecurity)
            {
                // The DBM form writes Trusted_Connection=yes, and the normal form writes
                // Integrated Security=SSPI.
                if (DBM_compatibility_on)
                {
                    cst["Trusted_Connection"] = "yes";
                }
                else
                {
                    cst["Integrated Security"] = "SSPI";
                }
            }
            else if (DBM_compatibility_on)
            {
                // The values are wrapped in single quotes, so UserId sa gives User ID='sa';
                // without DBM compatibility, no credentials enter the string.
                cst["User ID"] = string.Format("'{0}'", UserId);
                cst["Password"] = string.Format("'{0}'", Password);
            }

            if (DbSpecificInfo != null)
            {
                // DbSpecificInfo must be a DataDbSpecificInfo here, since the as-cast gives null
                // for other types and Catalog is then read from it.
                cst["Initial Catalog"] = (DbSpecificInfo as DataDbSpecificInfo).Catalog;
            }
            return cst.ConnectionString;
        }

        public override string GetConnectionString()
        {
            return GetConnectionString(false);
        }

        public override string GetLinkProviderString
        {
            get
            {
                // The ODBC; prefix is put before the builder output, giving
                // ODBC;Driver=...;SERVER=...;DATABASE=... in that form.
                string getLinkProviderString = "ODBC;";
                OdbcConnectionStringBuilder cst = new OdbcConnectionStringBuilder();
                cst.Driver = MSSQLODBCDriver;

                cst["SERVER"] = this.Datasource;
                // There is no null check here, so DbSpecificInfo must already be set and must be a
                // DataDbSpecificInfo.
                cst["DATABASE"] = (DbSpecificInfo as DataDbSpecificInfo).Catalog;

                // Default trusted authentication on local machine
                if (UseIntegratedSecurity)
                {
                    cst["Trusted_Connection"] = "yes";
                }
                else
                {
                    cst["Uid"] = UserId;
                    cst["Pwd"] = Password;
                }

                // WSID and APP tell the server which client machine and application opened the
                // connection.
                cst["WSID"] = Environment.MachineName;
                cst["APP"] = "LanriNor";

                getLinkProviderString += cst.ConnectionString;
                // The password is masked in the builder only after the returned string has been
                // built, so the caller gets the real Pwd and the log shows asterisks.
                string loggedString = getLinkProviderString;
                if (!UseIntegratedSecurity)
                {
                    cst["Pwd"] = "*****";
                    loggedString = "ODBC;" + cst.ConnectionString;
                }
                log.Info("Got Link Provider String for {0}: '{1}'", GetType().Name, loggedString);
                return getLinkProviderString;
            }
        }

        /// <summary>
        /// "Alias" or "(local)" names are not accepted by SQLOleDbEnumerator
        /// </summary>
        /// <param name="serverName"></param>
        /// <returns></returns>
        public static string UnifySQLServerName(string serverName)
        {
            string machineName = Environment.MachineName;
            // serverName must not be null, because Trim is called on it.
            string srv = serverName.Trim();
            // Comparisons are case-sensitive; on machine PC1, an empty name gives PC1, but pc1
            // falls through to the last branch and gives PC1\pc1.
            if (srv.Length == 0 || srv == machineName)
            {
                srv = machineName;
            }
            else if (srv == "." || srv.StartsWith(@".\") || srv.Contains("(local)") || srv.Contains("localhost"))
            {
                // A leading dot is replaced by the machine name, and (local) or localhost are
                // substituted, so on PC1 .\SQLEXPRESS becomes PC1\SQLEXPRESS and (local) becomes
                // PC1.
                srv = (srv == "." || srv.StartsWith(@".\") ? machineName + srv.Substring(1) : srv).Replace("(local)", machineName).Replace("localhost", machineName);
            }
            else if (!srv.Contains(@"\"))
            {
                // A bare name without a backslash is taken as an instance on this machine, so
                // SQLEXPRESS on PC1 becomes PC1\SQLEXPRESS.
                srv = string.Format(@"{0}\{1}", machineName, srv);
            }
            // Trailing backslashes are dropped, so PC1\ ends as PC1.
            return srv.TrimEnd(new char[] { '\\' });
        }

        public static List<string> GetSQLServerInstances(bool alsoUseNetworkSearch)
        {
            // The keys act as a set and the values are unused, so the same name from the registry
            // and the network is listed once.
            Dictionary<string, object> sqlServers = new Dictionary<string, object>();

            RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server");
            // A missing key, or a value that is not a string array, leaves instances null and
            // skips the registry step.
            string[] instances = rk != null ? rk.GetValue("InstalledInstances") as string[] : null;
            if (instances != null && instances.Length > 0)
            {
                foreach (string inst in instances)
                {
                    // MSSQLSERVER is the default instance, which is addressed by the machine name
                    // alone.
                    if (inst == "MSSQLSERVER")
                    {
                        sqlServers[UnifySQLServerName(Environment.MachineName)] = null;
                    }
                    else
                    {
                        sqlServers[UnifySQLServerName(inst)] = null;
                    }
                }
            }

            // this also errors if SSRP listener service is off
            if (alsoUseNetworkSearch)
            {
                SqlDataSourceEnumerator instance = SqlDataSourceEnumerator.Instance;
                DataTable table = instance.GetDataSources();

                foreach (DataRow dr in table.Rows)
                {
                    string serverName = WTDataProvider.GetFieldValueAsString(dr, "ServerName");
                    // A row with an empty InstanceName gives an empty suffix.
                    string extName = WTDataProvider.GetFieldValueAsString(dr, "InstanceName").Length > 0 ? @"\" + WTDataProvider.GetFieldValueAsString(dr, "InstanceName") : "";

                    string srv = serverName + extName;
                    // Default instances keep the bare server name, only trimmed, with no
                    // unification, so another host stays SRV2; named instances go through
                    // UnifySQLServerName.
                    sqlServers[extName.Length > 0 ? UnifySQLServerName(srv) : srv.Trim()] = null;
                }
            }

            // No sorting is applied to the returned names.
            return new List<string>(sqlServers.Keys);
        }

        public override void SetSequenceSeed(string tableName, string colName, int newSeedValue)
        {
            // Single quotes are doubled because the name sits inside a quoted literal, so O'Brien
            // becomes 'O''Brien'.
            string safeTableName = (tableName ?? "").Replace("'", "''");
            // RESEED sets the table's current identity value to newSeedValue; for example, Orders
            // and 100 give DBCC CHECKIDENT('Orders',  RESEED, 100);.
            string sqlCode = string.Format("DBCC CHECKIDENT('{0}',  RESEED, {1});", safeTableName, newSeedValue);
            this.ExecuteNonQuery(sqlCode);
        }

        static private readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }

    [ComVisible(false)]
    public class WNCDataSQLADOConnectionWrapper : MSSQLADOConnectionWrapper
    {
        public WNCDataSQLADOConnectionWrapper()
        {
            // Assigning this before any Init call means the base Init keeps this object and only
            // fills its Catalog.
            DbSpecificInfo = new WNCDataDbSpecificInfo();
        }

        public WNCDataSQLADOConnectionWrapper(string datasource)
            : base()
        {
            // Because this comes before Init, Init finds the info non-null and copies only the
            // parsed database name into its Catalog.
            DbSpecificInfo = new WNCDataDbSpecificInfo();
            Init(datasource);
        }

        public WNCDataSQLADOConnectionWrapper(ConnectionData sourceConnectionData)
            : base(sourceConnectionData)
        {
            // Assigned after the base constructor, this replaces any info object set during base
            // construction.
            DbSpecificInfo = new WNCDataDbSpecificInfo();
        }

        static private readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }

    [ComVisible(false)]
    public class WTDataSQLADOConnectionWrapper : MSSQLADOConnectionWrapper
    {
        public WTDataSQLADOConnectionWrapper()
        {
            DbSpecificInfo = new WTDataDbSpecificInfo();
        }

        public WTDataSQLADOConnectionWrapper(string datasource)
            : base()
        {
            // The order matches the other subclass: info first, then Init, so the parsed database
            // lands in this object.
            DbSpecificInfo = new WTDataDbSpecificInfo();
            Init(datasource);
        }

        public WTDataSQLADOConnectionWrapper(ConnectionData sourceConnectionData)
            : base(sourceConnectionData)
        {
            // This replaces any DbSpecificInfo the base constructor left, so later connection
            // strings read this object's Catalog.
            DbSpecificInfo = new WTDataDbSpecificInfo();
        }

        static private readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
