using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Data.Common;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Diagnostics;

namespace Datos.WTNT.Util {
#if LEFT_OUT_COPY
    [ComVisible(false)]
    public class WTDataProvider : ConnectionData, IDisposable {
        private static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private const string CONN_STRING_REGISTRY_KEYNAME = "OleDBConnectionString";
        public const string CONN_JET_PROVIDER_TOKEN = "Microsoft.Jet.OLEDB.4.0";
        public const string CONN_SYSDB_TOKEN = "Jet OLEDB:System Database";
        public const string CONN_PATH_TOKEN = "Data Source";
        public const string CONN_SERVER_TOKEN = "Server";
		public const string CONN_USERID_TOKEN = "User ID";
		public const string CONN_PASSWORD_TOKEN = "Password";
		public const string CONN_CATALOG_TOKEN = "Initial Catalog";
		public const string CONN_TRUSTED_TOKEN = "Integrated Security";
        private const char CONN_TOKEN_CLOSING_CHAR = '\'';
		private const char CONN_STRING_CLOSING_CHAR = ';';
        /// <summary>
        /// Jet SQL uses * in LIKE patterns, while SQL Server uses %.
        /// </summary>
        public const char WILDCARD_CHAR_MSSQL = '%';
        public const char WILDCARD_CHAR_MSACCESS = '*';
        public const string TABLE_NAME = "WTTable";
		
        // Member Variabeln
        public OleDbConnection WTConnection;

        private DBMetaConfigReader _DBMetaCfg;
        private Version _Version;
        private DateTime _DBDate;
        private string _Language;
        private Version _WTVersion;
        public virtual string ServerPath {
            get {return this.Datasource;}
            set {this.Datasource = value;}
        }
        public virtual string SysDBPath {
            get;
            set;
        }
        public string CurrentConnectionString {
            get { return WTConnection.ConnectionString; }
        }
        public string WTUser {
            get {return UserId;}
            set {UserId = value;}
        }
        public DBMetaConfigReader DBMetaCfg {
            get {
                if (this._DBMetaCfg == null) {
                    // Created on first use, bound to this provider.
                    this._DBMetaCfg = new DBMetaSchemaConfigReader(this);
                }
                return this._DBMetaCfg;
            }
        }
        public bool IsOracle {
            get;
            set;
        }
        public Version Version {
            get {
                if (this._Version == null) {
                    GetVersionDateAndLanguage();
                }
                return this._Version;
            }
        }
        /// <summary>
        /// Filled only as a side effect of reading Version or Language; before that it holds
        /// DateTime's default.
        /// </summary>
        public DateTime DBDate {
            get {return this._DBDate;}
        }
        public string Language {
            get {
                if (this._Language == null) {
                    GetVersionDateAndLanguage();
                }
                return this._Language;
            }
        }
        /// <summary>
        /// Every failure here is swallowed. Version becomes 0.0, DBDate keeps DateTime's default
        /// and Language becomes empty. Because the fields are set anyway, the query is not run
        /// again on later reads.
        /// </summary>
        private void GetVersionDateAndLanguage() {
            var mainV = 0;
            var versionV = 0;
            var releaseD = new DateTime();
            var langT = String.Empty;
            try {
                if (!IsConnectionActive()) {
                    OpenConnection();
                }
                using (WTDataSet wtDataSet = OpenDataset("SELECT MainVersion, Version, Release, [Language] FROM WTData")) {
                    mainV = wtDataSet.GetFieldValueAsInt("MainVersion");
                    versionV = wtDataSet.GetFieldValueAsInt("Version");
                    releaseD = wtDataSet.GetFieldValueAsDateTime("Release");
                    langT = wtDataSet.GetFieldValueAsString("Language");
                }
            } catch {}
            this._Version = new Version(mainV, versionV);
            this._DBDate = releaseD;
            this._Language = langT;
        }
        public Version WTVersion {
            get {
                // Same caching as Version, but read from LanriNor; a failed read is kept as 0.0.
                if (this._WTVersion == null) {
                    var mainV = 0;
                    var versionV = 0;
                    try {
                        if (!IsConnectionActive()) {
                            OpenConnection();
                        }
                        using (WTDataSet wtDataSet = OpenDataset("SELECT MainVersion, Version FROM LanriNor")) {
                            mainV = wtDataSet.GetFieldValueAsInt("MainVersion");
                            versionV = wtDataSet.GetFieldValueAsInt("Version");
                        }
                    } catch {}
                    this._WTVersion = new Version(mainV, versionV);
                }
                return this._WTVersion;
            }
        }
		/// <summary>
		/// A failed version read gives Major 0, so this is then false.
		/// </summary>
		public bool IsWT2010AndAbove {
			get { return this.Version.Major >= 6; }
		}
        #region ctors
        public WTDataProvider(string serverPath, string sysDBPath) : this(serverPath, sysDBPath, "", ""){}
        public WTDataProvider(string serverPath, string sysDBPath, string wtUser) : this(serverPath, sysDBPath, wtUser, "") { }
        private string linkSource = "";
        public WTDataProvider(string serverPath, string sysDBPath, string wtUser, string password) {
            ServerPath = serverPath;
            SysDBPath = sysDBPath;
            UserId = wtUser;
            Password = password;
            // The connection is created here but not opened.
            this.WTConnection = new OleDbConnection(GetConnectionString(serverPath, sysDBPath, wtUser, password));
        }
        #endregion
        #region Stringish methods
        public override string ToString() {
			// Example output: "WTDataProvider: 'C:\db.mdb', User='admin', ConnectionState=Open".
			const string outputFormat = "{0}: '{1}', User='{2}', ConnectionState={3}";return String.Format(outputFormat, this.GetType().Name, this.ServerPath, this.WTUser, this.WTConnection.State);
        }
        /// <summary>
        /// Old method to read password from registry to return working connString.
        /// </summary>
        private string getRegistryConnectionString(string defaultConnString) {
            // Returns the default string unless the registry value names the same data source. A
            // value containing the password token is deciphered, and if deciphering fails the
            // default is kept. Any other error, a malformed stored string included, also falls
            // back to the default.
            string connString = defaultConnString;
            try {
                string fullpathConnString = (string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\Datos\\WT-Technology", CONN_STRING_REGISTRY_KEYNAME, defaultConnString);

                if (fullpathConnString != String.Empty)
                {
                    if (getDataSourcePath(defaultConnString) == getDataSourcePath(fullpathConnString))
                    {
                        if (fullpathConnString.Contains(CONN_PASSWORD_TOKEN))
                        {
                            try
                            {
                                connString = DecryptPassword(fullpathConnString);
                            }
                            catch
                            {
                            }
                        }
                        else
                            connString = fullpathConnString;
                    }
                }
            }
            catch (Exception) { }
            return connString;
        }
        /// <summary>
        /// Method to extract datasource from oledb connection string.
        /// </summary>
        public static string getDataSourcePath(string oleDBConnString) {
            // Throws ArgumentException for a string the builder cannot parse.
            OleDbConnectionStringBuilder oleDBConnectionStringBuilder = new OleDbConnectionStringBuilder(oleDBConnString);
            return oleDBConnectionStringBuilder.DataSource;
        }
        #endregion
        #region OpenConnection
        /// <summary>
        /// Opens the connection to the database specified by userId.
        ///<para>Password will be read from registry.</para> 
        /// </summary>
        /// <param name="username"></param>
        public void OpenConnection(string username) {
            WTLogin logonForm = null;
            string connStringToSave = "";
            WTUser = username;
            // The remembered string replaces the current one before the first attempt, but only if
            // it names the same data source.
            WTConnection.ConnectionString = this.getRegistryConnectionString(WTConnection.ConnectionString);
            // Four passes in all. A wrong login shows the dialog after each of the first three
            // failures only. On the fourth failure the loop ends and the "maximum number of logon
            // attempts" exception is thrown, so the user sees at most three prompts.
            for (byte retryCounter = 0; retryCounter < 4; retryCounter++) {
                try {
                    OpenConnection();
                } catch (OleDbException oleEx) {
                    if (IsConnectionActive()) {
                        CloseConnection();
                    }
                    if (oleEx.ErrorCode == -2147467259) //"Unrecognized Database." prompt in is the native language whithout opening WT data.
                    {
                        // The passwordless fallback is tried only once. If the passwordless string
                        // itself fails with this error, the exception names whichever file is
                        // missing, checking the system database first.
                        if (WTConnection.ConnectionString == this.GetPasswordlessConnString()) {
                            if (!File.Exists(this.SysDBPath)) {
                                throw new WTDataProviderException("System database file " + this.SysDBPath + " cannot be found in the LanriNor installation path.");
                            } else if (!File.Exists(this.ServerPath)) {
                                throw new WTDataProviderException("Database file " + this.ServerPath + " cannot be found in the LanriNor installation path.");
                            } else {
                                throw new WTDataProviderException("Opening database connection failed.");
                            }
                        }
                        // Otherwise retry without credentials, and keep that string so it is
                        // written to the registry if the retry opens.
                        WTConnection.ConnectionString = connStringToSave = this.GetPasswordlessConnString();
                    } else if (oleEx.ErrorCode == -2147217843) { //Wrong username/password.
                        if (retryCounter + 1 == 4) {
                            break;
                        }
                        if (logonForm == null) {
                            logonForm = new WTLogin(new LoginFormCaller(this), username);
                        }
                        logonForm.StartPosition = FormStartPosition.CenterParent;
                        logonForm.ShowDialog();

                        if (logonForm.DialogResult == System.Windows.Forms.DialogResult.OK) {
                            // Both empty means a login without credentials. This yields exactly
                            // the string that the unrecognized-database branch compares against.
                            if (UserId == "" & Password == "") {
                                WTConnection.ConnectionString = connStringToSave = this.GetPasswordlessConnString();
                            } else {
                                WTConnection.ConnectionString = GetConnectionString(this.ServerPath, this.SysDBPath, UserId, Password);
                                // The registry copy gets the ciphered password while the live
                                // connection uses the plain one. getRegistryConnectionString
                                // deciphers it again at the next logon.
                                connStringToSave = GetConnectionString(this.ServerPath, this.SysDBPath, UserId, SymmetricCipher.Cipher(Password));
                            }
                        } else {
                            throw new WTUserAbortException("User cancelled DB logon procedure");
                        }
                    }
                } catch (System.Exception systemEx) {
                    // Exceptions thrown inside the OleDbException handler above are not caught
                    // here. WTDataProviderException and WTUserAbortException therefore reach the
                    // caller unwrapped, and only errors other than OleDbException get wrapped.
                    throw new WTDataProviderException("Error while opening connection has occured:" + systemEx.ToString(), systemEx);
                }
                if (IsConnectionActive()) {
                    // Empty means the first attempt succeeded with the string already in place, so
                    // the registry is left as it is. Failures while writing the registry are
                    // ignored, and the connection stays open.
                    if (connStringToSave != "") {
                        try {
                            Registry.SetValue("HKEY_CURRENT_USER\\Software\\Datos\\WT-Technology", CONN_STRING_REGISTRY_KEYNAME, connStringToSave);
                        } catch {}
                    }
                    IsOracle = this.DBMetaCfg.IsOracle;
                    return;
                }
            }
            throw new WTDataProviderException("User exceeded the maximum number of logon attempts");
        }
        private string DecryptPassword(string connStringWithEncryptedPassword) {
            OleDbConnectionStringBuilder oleDBConnectionStringBuilder = new OleDbConnectionStringBuilder(connStringWithEncryptedPassword);

            oleDBConnectionStringBuilder[CONN_PASSWORD_TOKEN] = SymmetricCipher.Decipher((string)oleDBConnectionStringBuilder[CONN_PASSWORD_TOKEN]);

            return oleDBConnectionStringBuilder.ConnectionString;
        }
		/// <summary>
		/// Same as GetConnectionString, just without login credentials.
		/// </summary>
		/// <returns>Connection-string.</returns>
		public string GetPasswordlessConnString() {
			return GetConnectionString(this.ServerPath, this.SysDBPath, "", "");
		}
		public static string GetConnectionString(string datasource, string sysDB, string userId, string password) {
			var oleDBConnectionStringBuilder = new OleDbConnectionStringBuilder();
			oleDBConnectionStringBuilder.Provider = CONN_JET_PROVIDER_TOKEN;
			oleDBConnectionStringBuilder.DataSource = datasource;
            oleDBConnectionStringBuilder.Add(CONN_SYSDB_TOKEN, sysDB);
			// Credentials are added only when either one is non-empty, so ("", "") gives exactly
			// GetPasswordlessConnString's result.
			if (!(userId.Length == 0) || !(password.Length == 0)) {
                oleDBConnectionStringBuilder.Add(CONN_USERID_TOKEN, userId);
                oleDBConnectionStringBuilder.Add(CONN_PASSWORD_TOKEN, password);
            }
            return oleDBConnectionStringBuilder.ConnectionString;
        }
        /// <summary>
        /// Closes the connection to the database.
        /// </summary>
        public void CloseConnection() {
            try {
                // Skipped when already closed, so repeated calls do nothing.
                if (this.WTConnection.State != ConnectionState.Closed) {
                    this.WTConnection.Close();
                }
            } catch (Exception ex) {
                throw ex;
            }
        }
        /// <summary>
        /// Opens the connection to the database using the connection string contained in WTConnection.
        /// </summary>
        public void OpenConnection() {
            try {
                this.WTConnection.Open();
                // Every successful open refreshes IsOracle. DBMetaCfg is created on first use and
                // then reused.
                IsOracle = this.DBMetaCfg.IsOracle;
            } catch (Exception ex) {
                throw ex;
            }
        }
        /// <summary>
        /// Opens the connection to the database specified by userId.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="password"></param>
        public void OpenConnection(string userId, string password) {
            // The string is replaced before opening. If Open throws, the new string stays, but
            // WTUser and Password keep their old values.
            WTConnection.ConnectionString = GetConnectionString(Datasource, SysDBPath, userId, password);
            OpenConnection();
            if (this.IsConnectionActive()) {
                this.WTUser = userId;
                this.Password = password;
            }
        }

        /// <summary>
        /// Checks if a connection to the database is active.
        /// </summary>
        /// <returns></returns>
        public bool IsConnectionActive() {
            return this.WTConnection.State == ConnectionState.Open;
        }

        public string getLinkSource() {
            // An empty result is not cached, so the lookup runs again on the next call.
            if (linkSource == "") {
                linkSource = WTADOExtensions.GetTableLink(Datasource, "WTData");
            }
            return linkSource;
        }
        #endregion
		#region SQL stuff - querying & retrieving
		public int ExecuteNonQuery(string query) {
			return this.ExecuteNonQuery(query, new string[]{}, new object[]{});
		}
		public int ExecuteNonQuery(string query, string[] fields, object[] values) {
			var cmd = new OleDbCommand(query, WTConnection);
			// fields and values are parallel, and values needs at least as many entries. OLE DB
			// binds parameters by position to ? markers, so their order must match the query;
			// names are not matched.
			for (int idx = 0; idx < fields.GetLength(0); idx++) {
				cmd.Parameters.Add(new OleDbParameter(fields[idx], values[idx]));
			}
			return ExecuteNonQuery(cmd);
		}
        public int ExecuteNonQuery(OleDbCommand cmd) {
            // Opens the command's connection when needed and leaves it open afterwards.
            if (cmd.Connection.State != ConnectionState.Open) {
                cmd.Connection.Open();
            }

            int rowsAffected;
            try {
                rowsAffected = cmd.ExecuteNonQuery();
            } catch (Exception ex) {
                throw new WTDataBoundException("Error happened when executing query: " + cmd.HumanReadableToString(), ex);
            }
            return rowsAffected;
        }
        /// <summary>
        /// Open a query on the WTDatabase and return a WTDataset with the result.
        /// A call to GetRows will return a dot.net datatable containing the requested results.
        /// </summary>
        /// <param name="queryString">Query to open</param>
        /// <param name="args">Arguments to format the query with using String.Format</param>
        /// <returns>The result of opening SQL WTQueryString</returns>
        public WTDataSet OpenDataset(string queryString, params object[] args) {
            // args are inserted into the SQL text by String.Format, not bound as parameters.
            // Literal braces in the query must be doubled, e.g. "{{".
            return OpenDataset(String.Format(queryString, args));
        }
        /// <summary>
        /// Open a query on the WTDatabase and return a WTDataset with the result.
        /// </summary>
        /// <param name="queryString">Query to open</param>
        /// <returns>The result of opening SQL WTQueryString</returns>
        public WTDataSet OpenDataset(string queryString) {
            OleDbCommand dbSelectCommand = new OleDbCommand(queryString, WTConnection);
            return OpenDataset(dbSelectCommand);
        }
		/// <summary>
        /// Open a query on the WTDatabase and return a WTDataset with the result.
        /// A call to GetRows will return a dot.net datatable containing the requested results.
        /// <para>NOTE: only first table in result will be saved; use OpenDataset for all tables.</para>
		/// </summary>
		/// <param name="query">Query to open</param>
		/// <returns>The result of opening SQL WTQueryString</returns>
		public DataTable OpenDataTable(string query, params object[] args) {
            // Logs the query before args are applied.
            log.Debug("Loading query {0}", query);
            using (WTDataSet wtDataSet = this.OpenDataset(query, args)) {
                return wtDataSet.GetDefaultTable();
            }
        }
        /// <summary>
        /// COUNT on a field skips rows where that field is null. With the default "Nr", rows whose
        /// Nr is null are not counted.
        /// </summary>
        public int GetAllRecordsCount(string tableName, string fieldName = "Nr") {
            using (var wtDataSet = OpenDataset(String.Format("SELECT COUNT({0}) AS records FROM {1};", fieldName, tableName))) {
                return wtDataSet.GetFieldValueAsInt("records");
            }
        }
        public WTDataSet OpenDataset(string queryString, QueryParametersDefinition[] queryParameters) {
            OleDbCommand dbSelectCommand = new OleDbCommand(queryString, WTConnection);
            foreach (QueryParametersDefinition qpd in queryParameters) {
                // Bound by position as well, so the array order must follow the ? markers.
                dbSelectCommand.Parameters.Add(qpd.Name, qpd.Type, qpd.Length, qpd.ColumnName).Value = qpd.Value;
            }
            return OpenDataset(dbSelectCommand);
        }
        /// <summary>
        /// Open a query on the WTDatabase with the given OleDbCommand and return a WTDataset with the result.
        /// A call to GetRows will return a dot.net datatable containing the requested results.
        /// </summary>
        /// <param name="selectCommand">The OleDbcommand to use for querying</param>
        /// <returns>A WTDataset of the opening of SQL WTQueryString</returns>
        public WTDataSet OpenDataset(OleDbCommand selectCommand) {
            WTDataSet wtDataSet = new WTDataSet();
            wtDataSet.DataAdapter = new OleDbDataAdapter(selectCommand);
            // The builder attaches itself to the adapter and derives its insert, update and delete
            // commands from the select. The local variable is not read again.
            OleDbCommandBuilder commandBuilder = new OleDbCommandBuilder(wtDataSet.DataAdapter);

            // Skipped when the command carries a transaction; Decimal columns then stay Decimal.
            if (this.IsOracle) {
				if (selectCommand.Transaction == null) {
					oracleCustomTypeCast(wtDataSet, selectCommand);
				}
			}
            try {
                wtDataSet.FillDataset();
            } catch (Exception ex) {
                // The outer message is fixed; the query text travels in the inner exception.
                throw new WTDataProviderException("An error has occured while filling DataSet", new WTDataProviderException("An error has occured while filling DataSet, query used:\n" + selectCommand.CommandText, ex));
            }
            return wtDataSet;
        }
        /// <summary>
        /// Open a query on the WTDatabase and return a WTDataset with the result.
        /// A call to GetRows will return a datatable containing the requestet results.
        /// </summary>
        /// <param name="queryString">SQL queryString to execute</param>
        /// <param name="dt">DataTable for the dataset.Load method, specifying the table that receives the data from the source.</param>
        /// <returns>The result of opening SQL WTQueryString</returns>
        public WTDataSet OpenDataset(string queryString, DataTable dt) {
            OleDbCommand dbSelectCommand = new OleDbCommand(queryString, WTConnection);
            return OpenDataset(dbSelectCommand, dt);
        }

        /// <summary>
        /// Open a query on the WTDatabase and return a WTDataset with the result.
        /// A call to GetRows will return a datatable containing the requestet results.
        /// </summary>
        /// <param name="selectCommand">SQL OleDbCommand to execute</param>
        /// <param name="dt">DataTable for the dataset.Load method, specifying the table that receives the data from the source.</param>
        /// <returns>The result of opening SQL WTQueryString</returns>
        public WTDataSet OpenDataset(OleDbCommand selectCommand, DataTable dt) {
            WTDataSet wtDataSet = new WTDataSet();
            wtDataSet.DataAdapter = new OleDbDataAdapter(selectCommand);
            OleDbCommandBuilder commandBuilder = new OleDbCommandBuilder(wtDataSet.DataAdapter);

            if (this.IsOracle) {
				if (selectCommand.Transaction == null) {
					oracleCustomTypeCast(wtDataSet, selectCommand);
				}
			}
            try {
                wtDataSet.FillDataset(dt);
            } catch (SystemException se) {
                throw se;
            }
            return wtDataSet;
        }
        /// <summary>
        /// Reads only the schema of the select, on a separate passwordless connection. It builds a
        /// table named TABLE_NAME with typed columns for every Decimal of scale 0. For example,
        /// precision 1 becomes Boolean, and precision 10 or 3 becomes Int32.
        /// </summary>
        private void oracleCustomTypeCast(WTDataSet wtDataSet, OleDbCommand selectCommand) {
            var connection = new OleDbConnection(this.GetPasswordlessConnString());
            connection.Open();
            
            var dbSelectCommand = new OleDbCommand(selectCommand.CommandText, connection);
            dbSelectCommand.Connection = connection;
            // Parameters are cloned because an OleDbParameter can sit in only one command's
            // collection at a time.
            foreach (OleDbParameter p in selectCommand.Parameters)
                dbSelectCommand.Parameters.Add((OleDbParameter)((ICloneable)p).Clone());
            
            var additionalTable = new DataTable(TABLE_NAME);
            var flagSet = false; //set to true, when a filelds has to be cast to bool/int type
            DataTable schemaTable = dbSelectCommand.ExecuteReader(CommandBehavior.KeyInfo).GetSchemaTable();
            if (schemaTable != null) {
                foreach (DataRow schemaRow in schemaTable.Rows) {// table of list of fields
                    if (schemaRow["NumericScale"].ToString().Equals("0") & schemaRow["DataType"].ToString().Equals("System.Decimal")) {
                        flagSet = true; //value {DataType = System.Decimal, {NumericPrecesion = (10/3/1), NumericScale = 0}}
                        var column = new DataColumn(schemaRow["ColumnName"].ToString());
                        if (schemaRow["NumericPrecision"].ToString().Equals("1")) { //boolean
                            column.DataType = typeof(System.Boolean);
                        } else { //integer
                            column.DataType = typeof(System.Int32);
                        }
                        additionalTable.Columns.Add(column);
                    }
                }
            }
            // Added only when at least one column qualifies. An adapter filling into an existing
            // table keeps the types of the columns already defined there.
            if (flagSet) wtDataSet.DataSet.Tables.Add(additionalTable);
            dbSelectCommand.Connection.Close();
        }
        public WTDataSet OpenDataset(OleDbCommand[] commands) {
            WTDataSet wtDataSet = new WTDataSet();
            // Needs at least four commands, in the order select, update, delete, insert.
            wtDataSet.DataAdapter.SelectCommand = commands[0];
            wtDataSet.DataAdapter.UpdateCommand = commands[1];
            wtDataSet.DataAdapter.DeleteCommand = commands[2];
            wtDataSet.DataAdapter.InsertCommand = commands[3];
            wtDataSet.FillDataset();       
            return wtDataSet;
        }
        public static DataTable GetTable(WTDataSet wtds) {
            return GetTable(wtds.DataSet);
        }
        public static DataTable GetTable(DataSet ds) {
            return GetTable(ds, "");
        }
        public static DataTable GetTable(DataSet ds, string tableName) {
            // An empty name falls back to TABLE_NAME. An unknown name gives null.
            if (tableName != "") {
                return ds.Tables[tableName];
            }
            return ds.Tables[TABLE_NAME];
        }
        public static object GetFieldValue(DataSet ds, string fieldName) {
            // Needs a table named TABLE_NAME. Only the first row is read, and the result is null
            // when there are no rows.
            DataTable wtdt = ds.Tables[TABLE_NAME];
            if (wtdt.Rows.Count > 0) {
                return GetFieldValue(wtdt.Rows[0], fieldName);
            }
            return null; //row was empty, nothing to return
        }
        public static object GetFieldValue(DataRow dr, string fieldName) {
            return dr[fieldName];
        }
        public static string GetFieldValueAsString(DataRow dr, string fieldName) {
            object wtFieldValue = dr[fieldName];
            // Any value that is not a string gives "". That covers DBNull, and a numeric field
            // also yields "" rather than its digits.
            string stringValue = wtFieldValue as string;
            if (stringValue == null)
                stringValue = "";
            return stringValue;
        }
        public static short GetFieldValueAsShort(DataRow dr, string fieldName) {
            object wtFieldValue = WTDataProvider.GetFieldValue(dr, fieldName);
            if (wtFieldValue is System.DBNull) {
                return 0;
            }
            // DBNull gives 0. Out-of-range values throw OverflowException, e.g. 40000 for Int16.
            return Convert.ToInt16(wtFieldValue);
        }
        public static int GetFieldValueAsInt(DataRow dr, string fieldName) {
            object wtFieldValue = WTDataProvider.GetFieldValue(dr, fieldName);
            if (wtFieldValue is System.DBNull) {
                return 0;
            }
            // Convert rounds fractional values to the nearest even integer, so 2.5 gives 2 and 3.5
            // gives 4.
            return Convert.ToInt32(wtFieldValue);
        }
        public static int? GetFieldValueAsNullableInt(DataRow dr, string fieldName) {
            object wtFieldValue = WTDataProvider.GetFieldValue(dr, fieldName);
            // Unlike GetFieldValueAsInt, DBNull gives null, so a missing value can be told apart
            // from 0.
            if (wtFieldValue is System.DBNull) { return null; } return Convert.ToInt32(wtFieldValue);
        }
        public static long GetFieldValueAsLong(DataRow dr, string fieldName) {
            object wtFieldValue = WTDataProvider.GetFieldValue(dr, fieldName);
            if (wtFieldValue is System.DBNull) {
                return 0;
            }
            return Convert.ToInt64(wtFieldValue);
        }
        public static bool GetFieldValueAsBool(DataRow dr, string fieldName) {
            object wtFieldValue = WTDataProvider.GetFieldValue(dr, fieldName);
            if (wtFieldValue is System.DBNull) {
                return false;
            }
            return Convert.ToBoolean(wtFieldValue);
        }
        public static DateTime GetFieldValueAsDateTime(DataRow dr, string fieldName) {
            object wtFieldValue = WTDataProvider.GetFieldValue(dr, fieldName);
            if (wtFieldValue is System.DBNull) {
                // DBNull gives DateTime.MinValue.
                return DateTime.MinValue;
            }
            return Convert.ToDateTime(wtFieldValue);
        }
        public static float GetFieldValueAsFloat(DataRow dr, string fieldName) {
            object wtFieldValue = WTDataProvider.GetFieldValue(dr, fieldName);
            if (wtFieldValue is System.DBNull) {
                return 0.0F;
            }
            return Convert.ToSingle(wtFieldValue);
        }
        public static int GetFieldValueAsInt(DataSet ds, string fieldName) {
            DataTable dataTable = ds.Tables[TABLE_NAME];
            // No rows gives 0, the same as DBNull.
            if (dataTable.Rows.Count <= 0) { return 0; }
            return WTDataProvider.GetFieldValueAsInt(dataTable.Rows[0], fieldName);
        }
        public static float GetFieldValueAsFloat(DataSet ds, string fieldName) {
            DataTable dataTable = ds.Tables[TABLE_NAME];
            if (dataTable.Rows.Count <= 0) { return 0.0f; }
            return WTDataProvider.GetFieldValueAsFloat(dataTable.Rows[0], fieldName);
        }
        public static string GetFieldValueAsString(DataSet ds, string fieldName) {
            DataTable wtdt = ds.Tables[TABLE_NAME];
            if (wtdt.Rows.Count <= 0) { return ""; }
            return WTDataProvider.GetFieldValueAsString(wtdt.Rows[0], fieldName);
        }
        public static void WTCompConvert(DataTable dTable, List<BlobFieldDescription> wtCompFields, WTCompOutputFormat outputFormat, IProgressIndicator progressIndicator) {
            Exception wtCompConvertException = null;  //catches any exception to throw them after progressIndicator.Hide method (called by progressIndicator.Show);
            // With no fields it returns before the progress indicator is shown.
            if (wtCompFields.Count == 0) { return; }
            var wtComp_conv = new WTComp();
            if (dTable.Rows.Count > 0) {
                progressIndicator.Show();
                // One step per row, so 250 rows give a range of 1 to 250.
                progressIndicator.Init(1, dTable.Rows.Count, 1, 1);
                foreach (DataRow dr in dTable.Rows) {
                    foreach (BlobFieldDescription blobField in wtCompFields) {
                        // Fields are converted in place, so each column must accept byte[]. A
                        // field that fails keeps its original bytes, and the loop goes on with the
                        // remaining fields and rows.
                        if (dr[blobField.Name] != DBNull.Value) {
                            try {
                                wtComp_conv.set_bin_data((byte[])(dr[blobField.Name]));
                                switch (outputFormat) {
                                    case WTCompOutputFormat.Jpg:
                                        dr[blobField.Name] = wtComp_conv.get_jpeg(blobField.Width, blobField.Height, 100);  // 100 = best quality    
                                        break;
                                    case WTCompOutputFormat.Png:
                                        dr[blobField.Name] = wtComp_conv.get_png(blobField.Width, blobField.Height, 100);  // 100 = best quality
                                        break;
                                }
                            } catch (System.Exception wtCompEx) {
                                // Only the last failure is kept; it is rethrown once all rows are
                                // done.
                                wtCompConvertException = wtCompEx;
                            }
                        }
                    }
                    progressIndicator.PerformStep();
                }
                progressIndicator.Hide();
            }
            if (wtCompConvertException != null) {
                throw wtCompConvertException;
            }
        }
        public static byte[] WTCompConvert(byte[] WTComp_object, WTCompOutputFormat outputFormat) {
            byte[] wtCompConv = new byte[0];
            WTComp wtComp_conv = new WTComp();
            try {
                wtComp_conv.set_bin_data(WTComp_object);
                switch (outputFormat) {
                    case WTCompOutputFormat.Jpg:
                        wtCompConv = wtComp_conv.get_jpeg(0, 0, 100);  // 100 = best quality    
                        break;
                    case WTCompOutputFormat.Png:
                        // This overload uses fixed sizes. Any format other than Jpg or Png returns
                        // an empty array.
                        wtCompConv = wtComp_conv.get_png(91, 69, 100);  // 100 = best quality
                        break;
                    default:
                        break;
                }
            } catch (System.Exception wtCompEx) {
                throw wtCompEx;
            }
            return wtCompConv;
        }
		/// <returns>The empty array in case of null</returns>
        public static byte[] GetFieldValueAsByteArray(DataRow dr, string fieldName) {
            object wtFieldValue = WTDataProvider.GetFieldValue(dr, fieldName);
            if (wtFieldValue is System.DBNull) {
                return new byte[] { };
            }
			return (byte[])wtFieldValue;
        }
        #endregion
        #region WTDatabase query methods (JET/ANSI - specific SQL functions are not allowed)
        /// <summary>
        /// Checks whether a table holds at least one row whose field has the given value.
        /// </summary>
        public bool HasReferences(string tableName, string fieldName, long fieldValue) {
			// Names go into the SQL text unquoted, and the value is numeric. TOP 1 stops at the
			// first match.
			using (WTDataSet wtds = OpenDataset(String.Format("SELECT TOP 1 {0}.[{1}] FROM {0} WHERE {1}={2};", tableName, fieldName, fieldValue))) {
                return !wtds.IsEmpty();
            }
        }
        /// <summary>
        /// Counts the rows of a table whose field has the given value.
        /// </summary>
        public int NumberOfReferences(string tableName, string fieldName, long fieldValue) {
			// The WHERE clause excludes nulls in the field, so counting it equals counting the
			// matching rows.
			using (WTDataSet wtds = OpenDataset(String.Format("SELECT Count({1}) AS records FROM {0} WHERE {1}={2};", tableName, fieldName, fieldValue))) {
				return wtds.GetFieldValueAsInt("records");
			}
        }
		/// <summary>
		/// WARNING: CARELESS USE OF THIS METHOD MAY CAUSE PERFORMANCE DECREASE!
		/// </summary>
        public List<string> ListOfReferences(string tableName, string lookupValueFieldName, long lookupValue, string returnedValueFieldName) {
            List<string> refList = new List<string>();
			// One entry per matching row, with duplicates kept. A DBNull value becomes "".
			using (WTDataSet wtds = OpenDataset(String.Format("SELECT {0}.{3} FROM {0} WHERE {1}={2};", tableName, lookupValueFieldName, lookupValue, returnedValueFieldName))) {
				if (!wtds.IsEmpty()) {
					foreach (DataRow dr in wtds.GetRows()) {
						refList.Add(Convert.ToString(GetFieldValue(dr, returnedValueFieldName)));
					}
				}
			}
			return refList;
		}
        #endregion
        #region Utility methods for accessing general database information
        /// <summary>
        /// Gets the wtdatabase connection factory.
        /// The factory provides connections to the WTDatabase as well as miscellaneuos information about the database structure, version and contents.
        /// </summary>
        /// <returns>The database WTDataProvider</returns>
        public static WTDataProvider GetInstance() {
            return WTApplication.WTDP;
        }
        /// <summary>
        /// Gets the columns contained in a specific table as datacolumncollection
        /// </summary>
        /// <param name="TableName">Tablename as shown in the "GetAllTableNames()"-list</param>
        /// <returns>The collection of columns contained in the table</returns>
        public DataColumnCollection GetColumns(string tableName) {
            // TOP 1 * returns the column set even when the table has no rows.
            using (WTDataSet wtds = OpenDataset(String.Format("SELECT TOP 1 * FROM {0}", tableName))) {
                return wtds.GetDefaultTable().Columns;
            }
        }
        /// <summary>
        /// Checks for the existence of a given table.
        /// </summary>
        /// <param name="TableName">Name of table</param>
        /// <returns></returns>
        public bool TableExists(string TableName) {
            if (!this.IsConnectionActive()) {
                this.OpenConnection();
            }
            // A link is listed even when its target cannot be reached, so it counts only if
            // querying it succeeds. Local tables are checked after links.
            if (this.CheckSchemaTable(TableName, this.WTConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "LINK" }))) {
                try {
                    GetColumns(TableName);
                } catch (Exception) {
                    return false;
                }
                return true;
            }
            return this.CheckSchemaTable(TableName, this.WTConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" }));
        }
        /// <summary>
        /// Checks for the existence of a given table by iterating through rows in schemaTable.
        /// </summary>
        /// <param name="TableName">Name of table</param>
        /// <returns></returns>
        private bool CheckSchemaTable(string TableName, DataTable schemaTable) {
            foreach (DataRow dataRow in schemaTable.Rows) {
                // Names compare case-insensitively.
                if (dataRow["TABLE_NAME"].ToString().Equals(TableName, StringComparison.InvariantCultureIgnoreCase)) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Checks for the existence of a given view.
        /// </summary>
        /// <param name="ViewName">Name of view</param>
        /// <returns></returns>
        public bool ViewExists(string ViewName) {

            if (!this.IsConnectionActive()) {
                this.OpenConnection();
            }
            DataTable schemaTable = this.WTConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Views, new object[] { null, null, null });
            return this.CheckSchemaTable(ViewName, schemaTable);
        }
        /// <summary>
        /// Gets the columns two datatables share in their collections of columns.
        /// <remarks>Row contents are ignored and only the columns are compared.</remarks>
        /// </summary>
        /// <param name="cols1">Collection of columns of a datatable 1</param>
        /// <param name="cols2">Collection of columns of a datatable 2</param>
        /// <returns>List of column names the two datatables have</returns>
        public static List<string> GetSameColumns(DataColumnCollection cols1, DataColumnCollection cols2) {
            List<string> colsum = new List<string>();
            foreach (DataColumn col1 in cols1) {
                // The result follows the column order of cols1.
                if (cols2.Contains(col1.ColumnName)) {
                    colsum.Add(col1.ColumnName);
                }
            }
            return colsum;
        }
		public static DataTable AddRow(DataTable dt, string[] columnNames, object[] columnValues) {
			DataRow row = dt.NewRow();
			// columnNames and columnValues are parallel, and values needs at least as many
			// entries. The table is changed in place and returned.
			for (int i = 0; i < columnNames.Length; i++) {
				row[columnNames[i]] = columnValues[i];
			}
			dt.Rows.Add(row);
			return dt;
		}
		public void Dispose() {
			// Only closes the connection. A second call on a closed provider has no effect.
			if (this.IsConnectionActive()) {
				this.CloseConnection();
			}
		}
        #endregion
    }
#endif

    /// <summary>
    /// Caller-class for the login hook. It only checks if password and username are the same as provided.
    /// </summary>
	[ComVisible(false)]
	public class LoginFormCaller : Caller {
		public UserLoginData userLoginData {get{return (UserLoginData)this.Parent;}}
        public LoginFormCaller(object parentObject) : base(parentObject) {}
        public override void Update(object result) {
            // result must be a UserLoginData, or the cast throws InvalidCastException.
            UserLoginData callerData = (UserLoginData)result;
			/* get values because in framework there is no other way than calling a properties get accessor to pass value back correctly */
			callerData.UserId = callerData.UserId;
			callerData.Password = callerData.Password;
        }
    }
#if LEFT_OUT_COPY
    /// <summary>
    /// Provides access to wtdatabase field properties. FieldProperties instance is created from table and fieldname provided.
    /// </summary>
	[ComVisible(false)]
	public class FieldProperties {
        private OleDbCommand _cmd;
        private DataRow _fieldSchema;

        /// <summary>
        /// Constructor that takes the wtdatabase WTDataProvider, the tablename and fieldname as input.
        /// </summary>
        /// <param name="wtdp">The wtdatabase connection factory.</param>
        /// <param name="TableName">The tablename.</param>
        /// <param name="FieldName">The fieldname.</param>
		public FieldProperties(WTDataProvider wtdp, string TableName, string FieldName) {
            _cmd = new OleDbCommand();
            _cmd.Connection = wtdp.WTConnection;
            _cmd.CommandText = "SELECT " + FieldName + " FROM " + TableName;
            // The provider's connection must already be open. Only the first schema row is kept,
            // so FieldName should name a single column.
            using (OleDbDataReader reader = _cmd.ExecuteReader(CommandBehavior.KeyInfo)) {
                _fieldSchema = reader.GetSchemaTable().Rows[0];
            }
        }

        /// <summary>
        /// Get the fieldname.
        /// </summary>
		public string ColumnName {
            get {
                return (string)_fieldSchema["ColumnName"];
            }
        }

        /// <summary>
        /// Get the column size.
        /// </summary>
		public int ColumnSize {
            get {
                return (int)_fieldSchema["ColumnSize"];
            }
        }
    }
    [ComVisible(false)]
    public class WTDataException: System.Exception {
        public WTDataException() : base("WTData processing error."){}
        public WTDataException(string msg) : base(msg){}
        public WTDataException(string msg, Exception innerException) : base(msg,innerException){}
    }
#endif
}
