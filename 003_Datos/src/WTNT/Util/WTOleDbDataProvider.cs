/*
 * An OLE DB implementation of WTDataProvider for file databases with an optional system database.
 * Its connection string combines data source, system database and credentials. GetConnection
 * normally returns the shared WTConnection, opening it when needed, and creates a separate
 * connection only when forced. ReleaseConnection leaves connections open unless closing is
 * requested. Type conversion uses position-aligned lists like the SQL Server provider. When a
 * connection fails, the provider checks first that the database files exist.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Linq;
using System.IO;

using Microsoft.Win32;

namespace Datos.WTNT.Util
{
    public class WTOleDbDataProvider : WTDataProvider
    {
        /// <summary>
        /// The constructor fills this in, using a default beside the database file when none is
        /// given.
        /// </summary>
        public virtual string SysDBPath { get; set; } = null;

        protected override string CONN_STRING_REGISTRY_KEYNAME => "OleDbConnectionString";

        /// <summary>
        /// Index i here matches DbTypesList and OleDbTypeNamesList. VarBinary sits at 13 and 15, so
        /// CastFromOleDbType(OleDbType.VarBinary) returns DbTypesList[13].
        /// </summary>
        static List<OleDbType> OleDbTypesList = new List<OleDbType>(new OleDbType[]
        {
            // int
            OleDbType.Integer, OleDbType.TinyInt, OleDbType.SmallInt,
            // boolean
            OleDbType.Boolean,
            // float
            OleDbType.Single, OleDbType.Double,
            // varchar (Access does not have ntext or nvarchar)
            OleDbType.VarChar, OleDbType.LongVarWChar, OleDbType.LongVarChar, OleDbType.WChar,
            // datetime
            OleDbType.Date, OleDbType.DBDate,
            // binary
            OleDbType.Binary, OleDbType.VarBinary, OleDbType.LongVarBinary, OleDbType.VarBinary,
            // currency
            OleDbType.Currency,
            // guid
            OleDbType.Guid,
            // decimal
            OleDbType.Decimal
        });

        /// <summary>
        /// "wchar" sits at 7 and 9. GetFieldTypeByName("WChar") therefore finds 7 and returns
        /// DbTypesList[7].
        /// </summary>
        static List<string> OleDbTypeNamesList = new List<string>(new string[]
        {
            // int
             "long", "byte", "short",
            // boolean
            "bit",
            // float
            "single", "double",
            // varchar
            "varchar", "wchar", "longtext", "wchar",
            // datetime
            "date", "datetime",
            // binary
            "binary", "varbinary", "longbinary", "varbinary",
            // currency
            "currency",
            // guid
            "guid",
            // decimal
            "decimal"
        });

        protected WTOleDbDataProvider(string serverPath, string sysDBPath = null, string wtUser = "", string password = "") 
        {
            ServerPath = serverPath;
            // With no sysDBPath, a serverPath of "db\\wt.mdb" gives "db\\system.mdw". These
            // setters are virtual, so subclasses such as WTADODataProvider see each assignment.
            SysDBPath = sysDBPath ?? Path.Combine(Path.GetDirectoryName(serverPath), "system.mdw");
            UserId = wtUser;
            Password = password;

            // The shared connection is created here but not opened; GetConnection opens it on
            // demand.
            this.WTConnection = new OleDbConnection(this.GetConnectionString());
            WTConnection.StateChange += WTConnection_StateChange;
        }

        public override DbCommand GetCommand(string sql, DbConnection conn=null, DbTransaction transaction=null)
        {
            OleDbTransaction oleDbTransaction = transaction as OleDbTransaction;
            return new OleDbCommand(sql, conn as OleDbConnection, oleDbTransaction);
        }
        
        /// <summary>
        /// When no source column is given, the parameter name is used as the source column.
        /// </summary>
        public override DbParameter GetDbParameter(string name, DbType dataType, int size, string srcColumn=null)
        {
            return new OleDbParameter(name, CastFromDbType(dataType), size, srcColumn??name);
        }

        private OleDbType CastFromDbType(DbType dbtype) => OleDbTypesList[DbTypesList.IndexOf(dbtype)];

        private DbType CastFromOleDbType(OleDbType oleDbType) => DbTypesList[OleDbTypesList.IndexOf(oleDbType)];

        public override DbType GetFieldTypeByName(string typeName) => WTDataProvider.DbTypesList[OleDbTypeNamesList.IndexOf(typeName.ToLowerInvariant())];

        /// <summary>
        /// The metadata value must be a boxed OleDbType; anything else throws InvalidCastException.
        /// </summary>
        public override DbType GetFieldTypeByProviderDbType(object providerDbType) => CastFromOleDbType((OleDbType)providerDbType);

        /// <summary>
        /// OLE DB schema metadata gives nullability as a boxed bool, which is cast directly.
        /// </summary>
        public override bool IsNullableField(object metaIsNullable) => (bool)metaIsNullable;

        public override DbParameter GetDbParameter(string name, object value)
        {
            return new OleDbParameter(name, value);
        }

        public override DbDataAdapter GetDbDataAdapter(DbCommand dbCmd)
        {
            return new OleDbDataAdapter(dbCmd as OleDbCommand);
        }
        /// <summary>
        /// A forced new connection is independent of WTConnection. Because ReleaseConnection does
        /// not close by default, pass true to close it.
        /// </summary>
        public override DbConnection GetConnection(bool openConnection = true, bool enforceNewConnection=false)
        {
            DbConnection conn;
            if (enforceNewConnection)
            {
                conn = new OleDbConnection(this.WTConnection.ConnectionString);

                if(openConnection)
                    conn.Open();
            }
            else
            {
                conn = WTConnection;
                // The shared connection is opened too when asked for an open one.
                if (openConnection && conn.State == System.Data.ConnectionState.Closed)
                    conn.Open();
            }

            return conn;
        }
        /// <summary>
        /// A null flag means keep open, so the shared WTConnection survives routine release calls.
        /// </summary>
        public override void ReleaseConnection(DbConnection conn, bool? enforceCloseConnection = null)
        {
            if (enforceCloseConnection ?? false)
                conn.Close();
        }
        
        public override DbConnectionStringBuilder GetDbConnectionStringBuilder(string connString) => new OleDbConnectionStringBuilder(connString);

        /// <summary>
        /// The new modifier hides the base GetInstance, so callers typed as this class get the OLE
        /// DB overload.
        /// </summary>
        public static new WTOleDbDataProvider GetInstance(string serverPath, string sysDBPath=null, string wtUser = "", string password = "", bool openConnectionImmediately = true)
        {
            return WTDataProvider.GetInstance<WTOleDbDataProvider>(serverPath, wtUser, () => {
                var wtdp = new WTOleDbDataProvider(serverPath, sysDBPath, wtUser, password);
                
                return wtdp;
            }, openConnectionImmediately) as WTOleDbDataProvider;
        }

        /// <summary>
        /// The system database path is taken from the link's SystemDb entry.
        /// </summary>
        internal static WTOleDbDataProvider GetInstanceFromLink(string linkConnString, bool openConnectionImmediately=true)
        {
            var gds = new GenericDataSource(linkConnString);
            return GetInstance(gds.Datasource, gds.SystemDb, gds.UserId, gds.Password, openConnectionImmediately);
        }

        public override string GetConnectionString() => GetConnectionString(Datasource, SysDBPath, WTUser, Password);

        /// <summary>
        /// User id and password are added as a pair whenever either is non-empty. For example, user
        /// "admin" with an empty password still adds both keys. The system database key is added
        /// only when a path is given.
        /// </summary>
        private static string GetConnectionString(string datasource, string sysDb="", string userId="", string password="")
        {
            var builder = new OleDbConnectionStringBuilder();
            builder.Provider = CONN_OLEDB_PROVIDER_TOKEN;
            builder.DataSource = datasource;

            if(!string.IsNullOrEmpty(sysDb))
                builder.Add(CONN_SYSDB_TOKEN, sysDb);

            if ((userId.Length!=0)|| (password.Length != 0))
            {
                builder.Add(CONN_USERID_TOKEN, userId);
                builder.Add(CONN_PASSWORD_TOKEN, password);
            }

            return builder.ConnectionString;

        }        

        /// <summary>
        /// The system database file is checked before the data file, so when both are missing the
        /// error names the system database.
        /// </summary>
        protected override void HandleConnectionError()
        {
            if(!File.Exists(SysDBPath))
                throw new WTDataProviderException($"System database file '{SysDBPath}' cannot be found in the LanriNor installation path.");
            if (!File.Exists(ServerPath))
                throw new WTDataProviderException($"Database file '{ServerPath}' cannot be found.");

            base.HandleConnectionError();
        }        
    }
}
