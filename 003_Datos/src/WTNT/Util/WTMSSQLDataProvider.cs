/*
 * A SQL Server implementation of WTDataProvider. It builds a SqlConnection from server, catalog,
 * credentials, application name and workstation id, and creates SqlClient commands, parameters and
 * adapters. It converts between DbType, SqlDbType and SQL type names through three lists whose
 * positions line up. Each GetConnection call hands out a fresh connection, which ReleaseConnection
 * closes unless told otherwise. INSERT commands are rewritten so explicit values can go into
 * identity columns. Instances come from GetInstance, which passes a construction lambda to
 * WTDataProvider.GetInstance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace Datos.WTNT.Util
{
    public class WTMSSQLDataProvider : WTDataProvider
    {
        /// <summary>
        /// These feed GetConnectionString(). Changing them after construction does not alter
        /// WTConnection, whose connection string the constructor fixes.
        /// </summary>
        public string Catalog;
        public string ApplicationName, WorkstationID;

        /// <summary>
        /// When false, GetConnection writes Password back into the connection string it derives
        /// from WTConnection.
        /// </summary>
        private bool IntegratedSecurity;

        protected override string CONN_STRING_REGISTRY_KEYNAME => "SqlConnectionString";

        /// <summary>
        /// Index i here matches index i in WTDataProvider.DbTypesList and SqlDbTypeNamesList.
        /// Binary sits at both 12 and 14, so IndexOf(SqlDbType.Binary) always finds 12.
        /// </summary>
        static List<SqlDbType> SqlDbTypesList = new List<SqlDbType>(new SqlDbType[]
        {
            // int
            SqlDbType.Int, SqlDbType.TinyInt, SqlDbType.SmallInt,
            // boolean
            SqlDbType.Bit,
            // float
            SqlDbType.Real, SqlDbType.Float,
            // varchar
            SqlDbType.VarChar, SqlDbType.NText, SqlDbType.Text, SqlDbType.NVarChar,
            // datetime
            SqlDbType.Date, SqlDbType.DateTime,
            // binary
            SqlDbType.Binary, SqlDbType.VarBinary, SqlDbType.Binary, SqlDbType.Image,
            // currency
            SqlDbType.Money,
            // guid
            SqlDbType.UniqueIdentifier,
            // decimal
            SqlDbType.Decimal
        });

        /// <summary>
        /// Entries are lowercase because GetFieldTypeByName lowercases its input before searching.
        /// "binary" appears at 12 and 14, so lookups resolve to position 12.
        /// </summary>
        static List<string> SqlDbTypeNamesList = new List<string>(new string[]
        {
            // int
             "int", "tinyint", "smallint",
            // boolean
            "bit",
            // float
            "real", "float",
            // varchar
            "varchar", "ntext", "text", "nvarchar",
            // datetime
            "date", "datetime",
            // binary
            "binary", "varbinary", "binary", "image",
            // currency
            "money",
            // guid
            "uniqueidentifier",
            // decimal
            "decimal"
        });

        /// <summary>
        /// The connection string is built from the arguments themselves rather than from the
        /// properties just assigned. The StateChange handler comes from the base class.
        /// </summary>
        protected WTMSSQLDataProvider(string serverPath, string catalog="WTData", string wtUser = "", string password = "", bool integratedSecurity = true, string appName="", string wsId="")
        {
            ServerPath = serverPath;
            Catalog = catalog;
            UserId = wtUser;
            Password = password;
            ApplicationName = appName;
            WorkstationID = wsId;
            IntegratedSecurity = integratedSecurity;

            this.WTConnection = new SqlConnection(GetConnectionString(serverPath, catalog, wtUser, password, integratedSecurity, appName, wsId));
            WTConnection.StateChange += WTConnection_StateChange;
        }

        /// <summary>
        /// The parameter order differs from the constructor: appName and wsId come before
        /// integratedSecurity. The result is cast with as, so it is null if the base returns an
        /// instance of another type.
        /// </summary>
        public static WTMSSQLDataProvider GetInstance(string serverPath, string catalog = "WTData", string wtUser = "", string password = "", string appName="", string wsId="", bool integratedSecurity= true, bool openConnectionImmediately = true)
        {
                
            return WTDataProvider.GetInstance<WTMSSQLDataProvider>(serverPath, wtUser, 
                () => new WTMSSQLDataProvider(serverPath, catalog, wtUser, password, integratedSecurity, appName, wsId), openConnectionImmediately) as WTMSSQLDataProvider;
        }


        /// <summary>
        /// Reads server, database, credentials and the integrated-security flag from a linked-table
        /// connection string. Application name and workstation id are left empty.
        /// </summary>
        internal static WTMSSQLDataProvider GetInstanceFromLink(string linkConnString, bool openConnectionImmediately = true)
        {

            var gds = new GenericDataSource(linkConnString);          

            return GetInstance(gds.Datasource, gds.Database, gds.UserId, gds.Password, "", "", gds.IsIntegratedSecurity, openConnectionImmediately);
        }

        /// <summary>
        /// A null or non-SQL connection or transaction becomes null through the as casts, so the
        /// command is created without one.
        /// </summary>
        public override DbCommand GetCommand(string sql, DbConnection conn = null, DbTransaction transaction = null)
        {
            SqlTransaction sqlTransaction = transaction as SqlTransaction;

            return new SqlCommand(sql, conn as SqlConnection, sqlTransaction);
        }

        /// <summary>
        /// The DbType is translated to a SqlDbType by its position in the parallel lists.
        /// </summary>
        public override DbParameter GetDbParameter(string name, DbType dataType, int size, string srcColumn)
        {
            return new SqlParameter(name, CastFromDbType(dataType), size, srcColumn);
        }

        public override DbParameter GetDbParameter(string name, object value)
        {
            return new SqlParameter(name, value);
        }

        /// <summary>
        /// A DbType missing from DbTypesList gives IndexOf -1, and the list indexer then throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private SqlDbType CastFromDbType(DbType dbtype) => SqlDbTypesList[DbTypesList.IndexOf(dbtype)];

        /// <summary>
        /// This is the reverse mapping. A duplicated SqlDbType such as Binary resolves to its first
        /// position.
        /// </summary>
        private DbType CastFromSqlDbType(SqlDbType sqlDbType) => DbTypesList[SqlDbTypesList.IndexOf(sqlDbType)];

        /// <summary>
        /// Example: "NVarChar" becomes "nvarchar", found at index 9, so the result is
        /// DbTypesList[9]. An unknown name gives -1 and throws.
        /// </summary>
        public override DbType GetFieldTypeByName(string typeName) => WTDataProvider.DbTypesList[SqlDbTypeNamesList.IndexOf(typeName.ToLowerInvariant())];

        /// <summary>
        /// The provider type must arrive as a SQL type-name string. Any other boxed type fails the
        /// cast.
        /// </summary>
        public override DbType GetFieldTypeByProviderDbType(object providerDbType) => GetFieldTypeByName((string)providerDbType);

        /// <summary>
        /// "YES" or "yes" gives true. Null or any other text gives false, because the instance
        /// Equals is called on the literal.
        /// </summary>
        public override bool IsNullableField(object metaIsNullable) => "yes".Equals((string)metaIsNullable, StringComparison.OrdinalIgnoreCase);

        public override DbDataAdapter GetDbDataAdapter(DbCommand dbCmd)
        {
            return new SqlDataAdapter(dbCmd as SqlCommand);
        }

        /// <summary>
        /// Each call returns a new SqlConnection built from WTConnection's connection string. An
        /// opened SqlConnection can report its connection string without the password, so for SQL
        /// logins the password is put back.
        /// </summary>
        public override DbConnection GetConnection(bool openConnection = true, bool enforceNewConnection=false)
        {
            var builder = new SqlConnectionStringBuilder(this.WTConnection.ConnectionString);
            if (!IntegratedSecurity)
                builder.Password = Password;
            DbConnection conn = new SqlConnection(builder.ConnectionString);

            if (openConnection)
                conn.Open();

            return conn;
        }

        /// <summary>
        /// A null flag means close. This suits the per-call connections GetConnection creates; pass
        /// false to keep one open.
        /// </summary>
        public override void ReleaseConnection(DbConnection conn, bool? enforceCloseConnection = null)
        {
            if (enforceCloseConnection ?? true)
                conn.Close();
        }

        public override DbConnectionStringBuilder GetDbConnectionStringBuilder(string connString) => new SqlConnectionStringBuilder(connString);

        /// <summary>
        /// The builder escapes each value, so the parts are combined without hand-written
        /// separators.
        /// </summary>
        private static string GetConnectionString(string datasource, string catalog="", string userId="", string password="", bool integratedSecurity=true, string appName="", string wsId="")
        {
            var builder = new SqlConnectionStringBuilder()
            {
                DataSource = datasource,
                InitialCatalog = catalog,
                UserID = userId,
                Password = password,
                ApplicationName = appName,
                WorkstationID = wsId,
                IntegratedSecurity = integratedSecurity
            };

            return builder.ConnectionString;
        }

        /// <summary>
        /// This uses WTUser as the user id, together with the current values of the other
        /// properties.
        /// </summary>
        public override string GetConnectionString() => GetConnectionString(Datasource, Catalog, WTUser, Password, IntegratedSecurity, ApplicationName, WorkstationID);

        /// <summary>
        /// Wraps commands that start with INSERT so explicit values can go into identity columns.
        /// If GetTokenAfter yields Tools, the text becomes "SET IDENTITY_INSERT Tools ON; INSERT
        /// INTO Tools ...; SET IDENTITY_INSERT Tools OFF;", each SET run only when Tools has an
        /// identity column. The same command object is changed in
        /// place, and other commands return untouched.
        /// </summary>
        public override DbCommand WrapInsertCommand(DbCommand insertCommand)
        {
            // Logic for MSSQL - table identities require special treatment as they cannot be explicitly set...
            if(insertCommand.CommandText.StartsWith("INSERT", StringComparison.OrdinalIgnoreCase))
            {
                // Once wrapped, the text starts with "IF", so a second call leaves the command
                // unchanged instead of wrapping it again.
                var tableName = insertCommand.CommandText.GetTokenAfter("INSERT INTO");
                var prefix = $"IF OBJECTPROPERTY(OBJECT_ID('{tableName}'), 'TableHasIdentity') = 1 SET IDENTITY_INSERT {tableName} ON; ";
                var suffix = $"; IF OBJECTPROPERTY(OBJECT_ID('{tableName}'), 'TableHasIdentity') = 1 SET IDENTITY_INSERT {tableName} OFF;";

                insertCommand.CommandText = $"{prefix}{insertCommand.CommandText}{suffix}";
            }


            // The caller gets back the same object it passed in, whether or not the text changed.
            return insertCommand;

        }
    }
}
