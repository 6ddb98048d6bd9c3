/*
 * Builds Jet OLE DB connection strings for Access-format data files and adds counter reseeding on
 * top of WTADOConnectionWrapper. The instance connection string combines Datasource with SystemDB,
 * which each constructor sets, and Open passes the Admin user with an empty password to the base
 * Open. The two subclasses differ only in the DbSpecificInfo object they assign after the base
 * constructor has run.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using System.Reflection;
using NLog;

namespace Datos.WTNT.Util
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// A data source connection wrapper which accesses data in MS Access format,
    /// using the MS JET OleDB Provider for its connections.
    /// </summary>
    [ComVisible(false)]
    public class MSJetADOConnectionWrapper : WTADOConnectionWrapper
    {
        public override string Provider
        {
            get
            {
                // The getter writes the Jet provider into the base property before reading it
                // back, so every read returns the Jet provider whatever was stored earlier.
                base.Provider = MSJetOleDbProvider;
                return base.Provider;
            }
        }

        public virtual string SystemDB { get; set; }

        private MSJetADOConnectionWrapper(string datasource)
            : base(datasource)
        {
            // SystemDB starts empty, so the connection string has no system database key unless
            // the public constructor overwrites it.
            this.SystemDB = "";
        }

        public MSJetADOConnectionWrapper(string datasource, string sysDb)
            : this(datasource)
        {
            // sysDb must not be null, because GetConnectionString reads its Length.
            this.SystemDB = sysDb;
        }

        public MSJetADOConnectionWrapper(ConnectionData sourceConnectionData, string sysDb)
            : base(sourceConnectionData)
        {
            this.SystemDB = sysDb;
        }

        static private Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Instance version.
        /// </summary>
        public override string GetConnectionString()
        {
            return GetConnectionString(this.Datasource, this.SystemDB);
        }

        public override void Open()
        {
            Open("Admin", "", true);
        }

        /// <summary>
        /// Static version.
        /// </summary>
        public static string GetConnectionString(string datasource, string systemDB)
        {
            OleDbConnectionStringBuilder connBuilder = new OleDbConnectionStringBuilder();
            connBuilder.Provider = MSJetOleDbProvider;
            connBuilder.DataSource = datasource;
            // An empty systemDB leaves the key out, so the string holds only Provider and Data
            // Source; a null one throws here.
            if (systemDB.Length > 0)
            {
                connBuilder.Add("Jet OLEDB:System Database", systemDB);
            }
            return connBuilder.ConnectionString;
        }

        public static string GetConnectionString(string datasource)
        {
            return GetConnectionString(datasource, "");
        }

        public override void SetSequenceSeed(string tableName, string colName, int newSeedValue)
        {
            // Closing brackets are stripped because each name is wrapped in [ ] in the statement,
            // so a table named a]b becomes [ab]; null names become empty.
            string safeTableName = (tableName ?? "").Replace("]", "");
            string safeColName = (colName ?? "").Replace("]", "");
            // COUNTER(seed, 1) restarts the counter at newSeedValue with step 1; for example,
            // table Orders, column Id and seed 100 give ALTER TABLE [Orders] ALTER COLUMN [Id]
            // COUNTER(100, 1).
            string sqlCode = string.Format("ALTER TABLE [{0}] ALTER COLUMN [{1}] COUNTER({2}, 1)", safeTableName, safeColName, newSeedValue);
            this.ExecuteNonQuery(sqlCode);
        }
    }

    [ComVisible(false)]
    public class WNCDataJetADOConnectionWrapper : MSJetADOConnectionWrapper
    {
        private WNCDataJetADOConnectionWrapper(string datasource, string sysDb)
            : base(datasource, sysDb)
        {
            // This is assigned after the base constructor, so it replaces any DbSpecificInfo set
            // during base construction.
            DbSpecificInfo = new WNCDataDbSpecificInfo();
        }

        public WNCDataJetADOConnectionWrapper(ConnectionData sourceConnectionData, string sysDb)
            : base(sourceConnectionData, sysDb)
        {
            DbSpecificInfo = new WNCDataDbSpecificInfo();
        }
    }

    [ComVisible(false)]
    public class WTDataJetADOConnectionWrapper : MSJetADOConnectionWrapper
    {
        private WTDataJetADOConnectionWrapper(string datasource, string sysDb)
            : base(datasource, sysDb)
        {
            DbSpecificInfo = new WTDataDbSpecificInfo();
        }

        public WTDataJetADOConnectionWrapper(ConnectionData sourceConnectionData, string sysDb)
            : base(sourceConnectionData, sysDb)
        {
            DbSpecificInfo = new WTDataDbSpecificInfo();
        }
    }
}
