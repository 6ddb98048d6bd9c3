/*
 * Wraps an ADO.NET connection behind an abstract provider that concrete subclasses complete by
 * overriding the connection, command, parameter, adapter and connection-string factories, which
 * all throw here. Queries, commands and schema lookups share one pattern: when the caller passes
 * no connection, the method borrows one with GetConnection and hands it back with
 * ReleaseConnection; when it passes a transaction, that transaction's connection is used.
 * Instances are pooled per provider type, path and user by GetInstance<T>, which can run a login
 * loop that reads a saved connection string from the current-user registry key, prompts for
 * credentials and writes the working string back. Schema, column and link-source lookups are
 * cached per instance, and the database version and language are read lazily from the WTData
 * table. Static helpers turn DataRow and DataSet values into typed results and map DBNull to
 * defaults.
 */
using System;
using System.IO;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using Datos.WTNT.Util;


namespace Datos.WTNT.Util {
	/// <summary>
	/// Base for the concrete providers; it keeps the connection, its mirrored state and lazily
	/// loaded metadata, and requires a subclass to supply GetConnection, ReleaseConnection,
	/// GetCommand, GetDbParameter, GetDbDataAdapter, GetConnectionString and
	/// GetDbConnectionStringBuilder before any query method can run.
	/// </summary>
	public abstract class WTDataProvider : ConnectionData, IDisposable {

		#region Fields(1) 

	  /// <summary>
	  /// One logger shared by all providers, keyed by the declaring type that reflection reports
	  /// for this initializer.
	  /// </summary>
	  private static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
  
	/// <summary>
	/// Filled with the provider's DataTypes schema the first time DBMetaCfg is read, before the
	/// metadata reader is built.
	/// </summary>
	protected DataTable DataTypes;
    /// <summary>
    /// Copy of the connection's state; in this class it is assigned only in
    /// NotifyThatConnectionStateChanged, and IsConnectionActive reads it instead of asking the
    /// connection.
    /// </summary>
    protected ConnectionState ConnectionState;
    
    private DBMetaConfigReader _DBMetaCfg;
    private DbConnection _WTConnection;

    private Version _Version;
    private DateTime _DBDate;
    private string _Language;

    /// <summary>
    /// Static, so one value is shared by every provider in the process; SetWTVersion writes it once
    /// and later calls keep it.
    /// </summary>
    private static Version _WTVersion = null;

    private const char CONN_TOKEN_WRAPPER_CHAR = '\'';
    private const char CONN_TOKEN_CLOSING_CHAR = ';';

    /// <summary>
    /// Equals the number of entries in DbTypesList (19); the two must change together.
    /// </summary>
    protected const int DbTypesLen = 19;

    /// <summary>
    /// Several entries repeat (String and Binary each appear four times), so IndexOf on one of
    /// those DbType values returns only the first matching position.
    /// </summary>
    protected static List<System.Data.DbType> DbTypesList = new List<System.Data.DbType>{
      DbType.Int32,
      DbType.SByte,
      DbType.Int16,
      DbType.Boolean,
      DbType.Single,
      DbType.Double,
      DbType.String,
      DbType.String,
      DbType.String,
      DbType.String,
      DbType.Date,
      DbType.DateTime,
      DbType.Binary,
      DbType.Binary,
      DbType.Binary,
      DbType.Binary,
      DbType.Currency,
      DbType.Guid,
      DbType.Decimal
    };

    /// <summary>
    /// Links and Views resolve to the same "Tables" schema collection as Tables in GetSchema and
    /// are told apart by TABLE_TYPE in TableMetaExists; Indexes, PrimaryKeys and ForeignKeys are
    /// rejected by both methods.
    /// </summary>
    public enum DbSchemaTarget { DataTypes, Tables, Links, Views, Columns, Indexes, PrimaryKeys, ForeignKeys };

    #endregion Fields 

		#region Properties(8) 
     /// <summary>
     /// Table name the static DataSet helpers read from and the name oracleCustomTypeCast gives its
     /// pre-typed table.
     /// </summary>
     public const string TABLE_NAME = "WTTable";
		  public virtual string ServerPath {
			  get { return Datasource; }
			  set { this.Datasource = value; }
		  }
		  
		  /// <summary>
		  /// Value name under the current-user registry key where the connection string is stored;
		  /// subclasses can override it to keep separate entries.
		  /// </summary>
		  protected virtual string CONN_STRING_REGISTRY_KEYNAME {
			  get { return "DbConnectionString"; }
		  }

		  public const string CONN_OLEDB_PROVIDER_TOKEN = "Microsoft.Jet.OLEDB.4.0";
		  public const string CONN_SYSDB_TOKEN = "Jet OLEDB:System Database";
		  public const string CONN_PATH_TOKEN = "Data Source";
		  public const string CONN_SERVER_TOKEN = "Server";
		  public const string CONN_USERID_TOKEN = "User ID";
		  public const string CONN_PASSWORD_TOKEN = "Password";
		  public const string CONN_CATALOG_TOKEN = "Initial Catalog";
		  public const string CONN_TRUSTED_TOKEN = "Integrated Security";

		  public virtual string SqlWildcardString { get { return "%"; } } // For MS SQL it is '%'. Access also allows '_' as one-char wildcard

		public DbConnection WTConnection {
			get { return _WTConnection; }
			protected set { _WTConnection = value; }
		}
		  
		  public string ConnectionString {
			  get { return WTConnection.ConnectionString; }
		  }

		  /// <summary>
		  /// Set by GetInstanceForLink to the connection string resolved from the link, so a linked
		  /// provider records where it came from.
		  /// </summary>
		  public string ConnectionStringFromLinkSource { get; set; }
		  /// <summary>
		  /// The provider cannot keep or change open connection state out of the box - this can be achieved only by inheritors 
		  /// </summary>
		  public virtual DbConnection GetConnection(bool openConnection = true, bool enforceNewConnection = false) {
			  // Each data-access method in this class that gets no connection calls this, so a
			  // concrete provider must override it together with ReleaseConnection.
			  throw new NotImplementedException(string.Format("GetConnection must be implemented in {0}", this.GetType().Name));
		  }

		  /// <summary>
		  /// The provider cannot keep or change open connection state out of the box - this can be achieved only by inheritors 
		  /// </summary>
		  /// <param name="conn"></param>
		  /// <param name="enforceCloseConnection"> if null leaves opened connections opened, closes closed</param>
		  public virtual void ReleaseConnection(DbConnection conn, bool? enforceCloseConnection = null) {
			  throw new NotImplementedException(string.Format("ReleaseConnection must be implemented in {0}", this.GetType().Name));
		  }

		  public string WTUser {
			  get { return UserId; }
			  set { this.UserId = value; }
		  }

		/// <summary>
		/// Lazy: the first read loads the DataTypes schema into DataTypes and then builds the
		/// metadata reader from this provider, so it needs a working connection factory.
		/// OpenConnection reads it on every open.
		/// </summary>
		public DBMetaConfigReader DBMetaCfg {
			get {
				if (_DBMetaCfg == null) {
          DataTypes = GetSchema(DbSchemaTarget.DataTypes);
					_DBMetaCfg = new DBMetaSchemaConfigReader(this);
				}
				return _DBMetaCfg;
			}
		}

    /// <summary>
    /// Taken from the metadata reader after a successful open; OpenDataset uses it to decide
    /// whether to run the numeric-to-bool column cast.
    /// </summary>
    public bool IsOracle {get; set;}


    // Очевидно, проверка версии 
		public Version Version {
			get {
				// The first read runs the WTData query; if that fails the version becomes 0.0 and
				// stays cached, so no later read retries.
				if (_Version == null) GetVersionDateAndLanguage();
				return _Version;
			}
		}
		/// <summary>
		/// Not lazy: this stays the default DateTime until Version or Language has been read once.
		/// </summary>
		public DateTime DBDate {
			get { return _DBDate; }
		}

		public string Language {
			get {
				if (_Language == null) GetVersionDateAndLanguage();
				return _Language;
			}
		}
		/// <summary>
		/// Reads the first row of WTData into the three cached fields. Any failure, such as a
		/// missing table or column, is swallowed and leaves the values 0, 0, default date and "",
		/// so callers always get a non-null Version and Language.
		/// </summary>
		private void GetVersionDateAndLanguage() {
			int mainVersion = 0;
			int version = 0;
			DateTime dbDate = new DateTime();
			string language = "";
			try {
				// The dataset is disposed as soon as the four values are copied out.
				using (WTDataSet wtds = OpenDataset("SELECT MainVersion, Version, Release, [Language] FROM WTData")) {
					mainVersion = wtds.GetFieldValueAsInt("MainVersion");
					version = wtds.GetFieldValueAsInt("Version");
					dbDate = wtds.GetFieldValueAsDateTime("Release");
					language = wtds.GetFieldValueAsString("Language");
				}
			}
			catch { };
			// A failed read gives Version 0.0, which makes IsWT2010AndAbove false.
			_Version = new Version(mainVersion, version);
			_DBDate = dbDate;
			_Language = language;
		}

		public static Version WTVersion {
			get {
				// The static version is shared by all providers. It is set by SetWTVersion only
				// for a provider whose path ends in "LanriNor.mde"; reading it earlier throws.
				if (_WTVersion == null) throw (new WTWrongArgumentsException("WTVersion has not yet been initialized"));
				return _WTVersion;
			}
			set { _WTVersion = value; }
		}
    /// <summary>
    /// Case-sensitive suffix test on the server path; it decides whether GetInstance&lt;T&gt; calls
    /// SetWTVersion and whether SetWTVersion may run at all.
    /// </summary>
    internal bool IsLanriNor {
      get { return ServerPath.EndsWith("LanriNor.mde"); }
    }
    /// <summary>
    /// Loads the shared static version from the LanriNor table on the first call for a matching
    /// provider; later calls do nothing because _WTVersion is already set. A query failure is
    /// swallowed and stores 0.0. A provider whose path does not pass IsLanriNor throws.
    /// </summary>
    internal void SetWTVersion() {
      if (IsLanriNor) {
        if (_WTVersion == null) {
					int mainVersion = 0;
					int version = 0;
					try {
            using (WTDataSet wtds = OpenDataset("SELECT MainVersion, Version FROM LanriNor")) {
              mainVersion = wtds.GetFieldValueAsInt("MainVersion");
              version = wtds.GetFieldValueAsInt("Version");
            }
          }
          catch { };
          _WTVersion = new Version(mainVersion, version);
        }
      }
      else throw (new WTWrongArgumentsException("WTVersion retrieval is valid for 'LanriNor.mde' only"));
    }
    /// <summary>
    /// Compares only the major part; for example a WTData row with MainVersion 5 and Version 9
    /// gives 5.9, so this is false, while 6.0 gives true.
    /// </summary>
    public bool IsWT2010AndAbove { get { return Version.Major >= 6; } }

    /// <summary>
    /// Возвращает содержимое объекта запросов приложения
    /// </summary>
    public WTGenericQueryProvider GetQuery
    {
      get
      {
        // Asks the query provider for an instance bound to this provider on each read.
        return WTGenericQueryProvider.GetInstance(this);
      }
    }

    #endregion Properties 

    #region Constructors(1) 

    protected WTDataProvider() { }

    #endregion Constructors 

		#region Methods(58) 

		#region Methods (47) 
    /// <summary>
    /// Used in ExecuteNonQuery's error message to show type, path, user and current connection
    /// state.
    /// </summary>
    public override string ToString() {
      return string.Format("{0}: '{1}', User='{2}', ConnectionState={3}", this.GetType().Name, ServerPath, WTUser, WTConnection.State);
    }

		/// <summary>
		/// Ищет в реестре строку подключения. Ставит его вместо дефолтного, если путь к файлу тот же
		/// </summary>
		/// <param name="defaultConnString"></param>
		/// <returns></returns>
		private string GetRegistryConnectionString(string defaultConnString)
		{
			// Start from the caller's string; it is returned unchanged if the registry has no
			// value, the paths differ, decryption fails, or any registry access throws.
			string connString = defaultConnString;

			try
			{
				// GetValue returns the supplied default when the value name is missing and null
				// when the key itself is missing; both cases keep the default string.
				var registryConnString = (string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\Datos\\WT-Technology", CONN_STRING_REGISTRY_KEYNAME, defaultConnString);
				// A stored string is used only when it points at the same data source as the
				// default, so a saved login for another database file is ignored.
				if (!string.IsNullOrEmpty(registryConnString) &&
					getDataSourcePath(defaultConnString) == getDataSourcePath(registryConnString)) {
					// Plain substring test for the password keyword; a stored string holding it is
					// treated as having an encrypted password that must be deciphered before use.
					if (registryConnString.Contains(CONN_PASSWORD_TOKEN)) {
						try {
							connString = GetConnectionStringWithDecryptedPassword(registryConnString);
						} catch (Exception ex) {
							// A decryption failure only logs a warning and falls back to the
							// default string, which lets the login loop ask for credentials.
							log.Warn(string.Format("An error is occured while decrypting the stored password in '{0}' taken from '{1}'", getDataSourcePath(connString), @"HKEY_CURRENT_USER\Software\Datos\WT-Technology\" + CONN_STRING_REGISTRY_KEYNAME), ex);
						}
					}
					else {
						connString = registryConnString;
					}
				}
			} catch (Exception) {}
			return connString;
		}

		/// <summary>
		/// Stores the current connection string under the same value name that
		/// GetRegistryConnectionString reads, enciphering the password first when one is set so the
		/// reader's decryption step finds it.
		/// </summary>
		private void SetRegistryConnectionString() {
			string connString = GetConnectionString();
			if (! string.IsNullOrEmpty(Password)) {
				connString = GetConnectionStringWithEncryptedPassword(connString);
			}
			Registry.SetValue("HKEY_CURRENT_USER\\Software\\Datos\\WT-Technology", CONN_STRING_REGISTRY_KEYNAME, connString);
		}

		/// <summary>
		/// Parses the string with GenericDataSource and returns only its data-source part; used to
		/// compare a saved connection string with the current one.
		/// </summary>
		public static string getDataSourcePath(string dbConnString)
		{
			var conn = new GenericDataSource(dbConnString);
			return conn.Datasource;
		} 

		#region Connections

        /// <summary>
        /// Открывает соединение
        /// </summary>
        /// <param name="useConnectionPooling"></param>
        public void OpenConnection(bool useConnectionPooling = true)
        {
            try
            {
                WTConnection.Open();
                // The first open also builds DBMetaCfg, which loads the DataTypes schema.
                IsOracle = DBMetaCfg.IsOracle;
            }
            catch (Exception ex)
            {
                throw (ex);
            }
        }

        /// <summary>
        /// Если в реестре есть строка подключения да и путь из нее совпадает с defaultConnString, используем 
        /// сохраненные в реестре логин и пароль. В противном случае к ним обращается пользователь,
        /// после чего оба варианта строки подключения попадают в registry и используются в дальнейшем
        /// Делает до четырех попыток подключения
        /// Ставит законченного приемлемого connString
        /// </summary>
        private void TestConnection(string username, bool leaveConnectionOpened = false)
        {
            // Created on the first credential failure and reused on later attempts, so the handler
            // that copies the entered login into UserId and Password is attached once.
            WTLogin loginForm = null;
            bool connectionIsNew = false;
            // Keep WTUser before the registry lookup so the ToString output and the login form
            // show the intended user.
            WTUser = username;

            // A saved string for the same data source replaces the current one; otherwise the
            // current string is kept.
            WTConnection.ConnectionString = GetRegistryConnectionString(WTConnection.ConnectionString);     // Empty will not be set

            // At most four open attempts; credential prompts appear only between attempts, so the
            // last credential failure ends the loop without a dialog.
            for (byte i = 0; i < 4; i++)
            {
                try
                {
                    OpenConnection();
                }
                catch (DbException ex)
                {
                    // Any database error marks the login as new, so a later successful open writes
                    // the working string back to the registry.
                    connectionIsNew = true;
                    if (IsConnectionActive && !leaveConnectionOpened)
                    {
                        CloseConnection();
                    }
                    // The two ErrorCode values choose the path: the first calls
                    // HandleConnectionError when no password is set (the base version throws) and
                    // then Clear(); the second triggers a login prompt. Any other code aborts at
                    // once.
                    if (ex.ErrorCode == -2147467259)   // System.Data.Common.DbException, also OleDbException
                    {
                        if (IsPasswordless)
                        {
                            // HOTFIX! OleDbException Unspecified error only is thrown
                            HandleConnectionError();
                        }
                        Clear();
                    }
                    else if (ex.ErrorCode == -2147217843)      // ex.Number seems to be always 0, use ErrorCode instead
                    {
                        // On the fourth attempt the loop exits without a prompt and the method
                        // throws the maximum-attempts exception below.
                        if (i + 1 == 4) break;      // Mind the next problem!
                        if (loginForm == null)
                        {
                            loginForm = new WTLogin(username);
                            loginForm.DataCommitted += LoginForm_DataCommitted;
                        }
                        loginForm.StartPosition = FormStartPosition.CenterParent;
                        loginForm.ShowDialog();
                        if (loginForm.DialogResult != System.Windows.Forms.DialogResult.OK)
                        {
                            // Thrown inside a catch clause, so the sibling catch (Exception) below
                            // does not wrap it; it reaches the caller as a user abort.
                            throw new WTUserAbortException("User cancelled DB logon procedure");
                        }
                    }
                    else
                    {
                        throw new WTDataProviderException("Opening database connection failed.");
                    }
                }
                catch (Exception ex)
                {
                    // Non-database failures, for example a missing connection or metadata error,
                    // are wrapped with the full exception text.
                    throw new WTDataProviderException("Error while opening connection has occured:" + ex.ToString(), ex);
                }

                // Relies on ConnectionState, which only moves to Open if the connection's
                // StateChange event reaches WTConnection_StateChange.
                if (IsConnectionActive)
                {
                    // Only a login that needed at least one retry is saved; a first-try success
                    // leaves the registry as it is.
                    if (connectionIsNew)
                    {
                        try
                        {
                            SetRegistryConnectionString();
                        }
                        catch (Exception ex)
                        {
                            log.Warn("An error while writing to registry is occured.", ex);
                        }
                    }
                    // Re-read after a successful attempt so IsOracle matches the database that
                    // actually opened.
                    IsOracle = DBMetaCfg.IsOracle;
                    if (!leaveConnectionOpened)
                    {
                        CloseConnection();
                    }
                    return;
                }
                else
                {
                    // After a failed attempt the string is rebuilt from the current UserId and
                    // Password, which the login dialog may have just changed.
                    WTConnection.ConnectionString = GetConnectionString();  // HOTFIX! OleDbException Unspecified error needs restoring
                }
            }
            throw new WTDataProviderException("User exceeded the maximum number of logon attempts");
        }       
        /// <summary>
        /// The connection uses no password (e.g. Jet's default Admin account).
        /// </summary>
        protected bool IsPasswordless { get { return string.IsNullOrEmpty(Password); } }

        /// <summary>
        /// Copies the credentials entered in the login form into the provider; TestConnection then
        /// rebuilds the connection string from them.
        /// </summary>
        void LoginForm_DataCommitted(object sender, ValueEventArgs<UserLoginData> e) {
            UserId = e.Value.UserId;
            Password = e.Value.Password;
        }

        private string GetConnectionStringWithDecryptedPassword(string connStringWithEncryptedPassword) {
            return ReplaceConnectionStringToken(connStringWithEncryptedPassword, CONN_PASSWORD_TOKEN, SymmetricCipher.Decipher);
        }

        private string GetConnectionStringWithEncryptedPassword(string connStringWithDecryptedPassword) {
            return ReplaceConnectionStringToken(connStringWithDecryptedPassword, CONN_PASSWORD_TOKEN, SymmetricCipher.Cipher);
        }

        /// <summary>
        /// Parses the string with the subclass's builder, passes the named token's value through
        /// replaceFunc and rebuilds the string; the builder decides the final key order and
        /// quoting.
        /// </summary>
        private string ReplaceConnectionStringToken(string connectionString, string tokenName, Func<string, string> replaceFunc) {           
            var connStringBuilder = GetDbConnectionStringBuilder(connectionString);
            connStringBuilder[tokenName] = replaceFunc((string)connStringBuilder[tokenName]);
            return connStringBuilder.ConnectionString;
        }
        /// <summary>
        /// The base reaction to a failed open without a password is to throw; subclasses can
        /// override it to handle that case differently.
        /// </summary>
        protected virtual void HandleConnectionError() {
            throw new WTDataProviderException("Opening database connection failed.");
        }

        public void CloseConnection() {
            try {
                WTConnection.Close();
            }
            catch (Exception ex) {
                throw (ex);
            }
        }


        #endregion

		/// <summary>
		/// Подключение, изменение, отсоединение
		/// См. ConnectionState - документация
		/// http://msdn.microsoft.com/en-us/library/system.data.oledb.oledbconnection_events.aspx
		/// </summary>
		protected void WTConnection_StateChange(object sender, StateChangeEventArgs e) {
			// Mirrors each state change of the connection into ConnectionState; the sender and the
			// original state are not used for anything else.
			NotifyThatConnectionStateChanged(sender as DbConnection, e.OriginalState, e.CurrentState);
		}

		protected void NotifyThatConnectionStateChanged(DbConnection conn, ConnectionState fromState, ConnectionState toState) {
			// Only the new state is kept; IsConnectionActive compares it with Open.
			this.ConnectionState = toState;
		}

    /// <summary>
    /// Проверяет, установлено ли соединение с БД (Open == true)
    /// </summary>
		public bool IsConnectionActive {
			get { return ConnectionState == ConnectionState.Open; }
		}

    /// <summary>
    /// Cache of link sources keyed by "data source:::table name"; all reads and writes happen under
    /// a lock on the dictionary itself.
    /// </summary>
    private Dictionary<string, string> linkSources = new Dictionary<string, string>();
    public string getLinkSource(string tableName = "WTData") {
      string key;
      lock (linkSources) {
        // The key includes Datasource, so the same table name under different data sources is
        // cached separately.
        key = Datasource + ":::" + tableName;
        if (!linkSources.ContainsKey(key)) {
          // The link is resolved once per key while the lock is held, so concurrent callers for
          // any key wait for this lookup.
          linkSources[key] = WTADOExtensions.GetTableLink(Datasource, tableName);
        }
        return linkSources[key];
      }
    }
    /// <summary>
    /// Convenience overload with no parameters; it builds the command through the empty field and
    /// value arrays.
    /// </summary>
    public int ExecuteNonQuery(string query, DbConnection conn = null, DbTransaction transaction = null, bool commitTransaction = false) {
      return ExecuteNonQuery(query, new string[0], new object[0], conn, transaction, commitTransaction);
    }
    public int ExecuteNonQuery(string query, string[] fields, object[] values, DbConnection conn = null, DbTransaction transaction = null, bool commitTransaction = false) {
      return ExecuteNonQuery(GetCommand(query, fields, values), conn, transaction, commitTransaction);
    }
    public virtual DbCommand WrapInsertCommand(DbCommand insertCommand) {
      return insertCommand;
    }
    /// <summary>
    /// Выполняет нанесение изменений (INSERT, DELETE, UPDATE)
    /// при необходимости отменяет/комитит транзакцию
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="conn"></param>
    /// <param name="transaction"></param>
    /// <param name="commitTransaction"></param>
    /// <returns></returns>
    public int ExecuteNonQuery(DbCommand cmd, DbConnection conn = null, DbTransaction transaction = null, bool commitTransaction = false) {
      // Result of the command; only rows reported by the provider are counted.
      int result = 0;
      // Committing is possible only with a transaction; a true flag with no transaction becomes
      // false, so nothing is committed or rolled back.
      commitTransaction &= (transaction != null);
      // A transaction implies its connection, so the caller may pass the transaction alone.
      if (transaction != null && conn == null) conn = transaction.Connection;
      try {
        // With no connection the command runs on a borrowed connection with no transaction, and
        // the connection is handed back after execution.
        if (conn == null) {
          conn = GetConnection();
          cmd.Connection = conn;
          result = cmd.ExecuteNonQuery();
          ReleaseConnection(conn);
        } else {
          cmd.Connection = conn;
          cmd.Transaction = transaction;
          result = cmd.ExecuteNonQuery();
          // With commitTransaction false the caller keeps ownership of the transaction and must
          // commit or roll it back itself.
          if (commitTransaction) transaction.Commit();
        }
      }
      catch (Exception ex) {
        // Rollback happens only when this call was asked to commit; a caller-owned transaction is
        // left untouched and the message omits the rollback note.
        if (commitTransaction) transaction.Rollback();
        string exceptionMessage = string.Format("ExecuteNonQuery failed{2} for {0},\n\t{1}", this, cmd.HumanReadableToString(), transaction != null && commitTransaction != false ? " (transaction rolled back)" : "");
        throw new WTDataProviderException(exceptionMessage, ex);
      }
      return result;

    }

		/// <summary>
		/// Выполняет запрос, возвращая единственное значение
		/// </summary>
		/// <param name="query"></param>
		/// <returns></returns>
		public object ExecuteScalar(string query, DbConnection conn = null, DbTransaction transaction = null) {
			// Always passes false for committing, so a transaction passed here is used but never
			// committed by this call.
			return ExecuteScalar(GetCommand(query), conn, transaction, false);
		}
		/// <summary>
		/// Same connection and transaction rules as ExecuteNonQuery(DbCommand): the connection is
		/// borrowed when absent and the transaction is committed only when requested, rolled back
		/// on failure.
		/// </summary>
		public object ExecuteScalar(DbCommand cmd, DbConnection conn = null, DbTransaction transaction = null, bool commitTransaction = false) {
      commitTransaction &= (transaction != null);
      if (transaction != null && conn == null) conn = transaction.Connection;
      // Starts as a boxed zero but is always replaced by the command's result when execution
      // succeeds.
      object result = 0;
			try {
        if (conn == null) {
          conn = GetConnection();
          cmd.Connection = conn;
          result = cmd.ExecuteScalar();
          ReleaseConnection(conn);
        } else {
          cmd.Connection = conn;
          cmd.Transaction = transaction;
          result = cmd.ExecuteScalar();
          if (commitTransaction) transaction.Commit();
        }
			}
			catch (Exception ex) {
        if (commitTransaction) transaction.Rollback();
        throw new WTDataBoundException("ExecuteScalar: error happened when executing query: '" + cmd.HumanReadableToString() + (commitTransaction ? "', transaction is rolled back" : "'"), ex);
			}
			return result;
		}

		/// <summary>
		/// Присваивает запросу его параметры, создает датасет на основе запроса, вливает в него данные
		/// Возвращает WTDataSet
		/// </summary>
		/// <param name="query"></param>
		/// <param name="fields"></param>
		/// <param name="values"></param>
		/// <returns></returns>
    public WTDataSet OpenDataset(string query, string[] fields, object[] values, DbConnection conn = null, DbTransaction transaction = null) {
      return OpenDataset(GetCommand(query, fields, values), conn, transaction);
    }

    protected WTDataSet OpenDataset(string queryString, params object[] args) {
      return OpenDataset(string.Format(queryString, args));
    }

    public WTDataSet OpenDataset(string queryString, DbConnection conn = null, DbTransaction transaction = null) {
      return OpenDataset(GetCommand(queryString), conn, transaction);
    }

		/// <summary>
		/// Core dataset loader: the other OpenDataset overloads build a command and end here. The
		/// adapter comes from the subclass and the filled WTDataSet is returned to the caller, who
		/// is expected to dispose it.
		/// </summary>
		public WTDataSet OpenDataset(DbCommand selectCommand, DbConnection conn = null, DbTransaction transaction = null) {
      // As elsewhere, a transaction alone supplies its connection.
      if (transaction != null && conn == null) conn = transaction.Connection;
      selectCommand.Transaction = transaction;
			WTDataSet wtDataSet = new WTDataSet(GetDbDataAdapter(selectCommand));
			// The Oracle cast runs only outside a transaction, before filling, so the pre-typed
			// table already exists when the adapter loads the rows.
			if (IsOracle && selectCommand.Transaction == null) {
				oracleCustomTypeCast(wtDataSet, selectCommand);
      }
			try {
        if (conn == null) {
          conn = GetConnection();
          try {
            // The borrowed connection is handed back in finally, so a failed fill still releases
            // it.
            wtDataSet.FillDataset(conn);
          }
          finally {
            ReleaseConnection(conn);
          }
        } else {
          wtDataSet.FillDataset(conn);
        }
        // Logs the row count of the default table and the tables the command reads.
        log.Debug("{0} rows loaded from {1}", wtDataSet.DefaultTable.Rows.Count, selectCommand.AffectedTables());
			}
			catch (Exception ex) {
				throw new WTDataProviderException("An error has occured while filling DataSet", new WTDataProviderException("An error has occured while filling DataSet, query used:\n" + selectCommand.CommandText, ex));
			}
			return wtDataSet;
		}
		/// <summary>
		/// Open a query on the WTDatabase and load the rows into the given table dt (e.g. a WTDataTable).
		/// </summary>
		public WTDataSet OpenDataset(string queryString, DataTable dt) {
			// Unlike the other overloads, the rows go into the caller's table dt; the returned
			// WTDataSet only carries the adapter and command.
			WTDataSet wtDataSet = new WTDataSet(GetDbDataAdapter(GetCommand(queryString)));
			DbConnection conn = GetConnection();
			wtDataSet.DataAdapter.SelectCommand.Connection = conn;
			// Fill appends to dt, so rows already in dt remain unless the caller clears it.
			wtDataSet.DataAdapter.Fill(dt);
			ReleaseConnection(conn);
			return wtDataSet;
		}
		/// <summary>
		/// Runs the query once with KeyInfo to read its column schema, then builds a table named
		/// TABLE_NAME whose scale-0 decimal columns are typed bool (precision 1) or int (other
		/// precision). Adding that table to the dataset before filling lets the adapter load values
		/// into the existing columns with those types.
		/// </summary>
		private void oracleCustomTypeCast(WTDataSet wtDataSet, System.Data.Common.DbCommand selectCommand) {
			//Тип цифрового поля и поля Boolean в Oracle одинаковы. Это поле было определено в схеме как INT (NUMBER(0)).
			//Мы должнен проверить, присутствует ли поле типа Boolean, и если да, изменить тип столбца в DataTable на Boolean.
			//Невозможно определить вид столбца, представляющего поле запроса простым SELECT, потому что отссутствует информация,
			//представленная столбцом "Attributes" таблицы метаописания, где описаны данные типа Boolean.
			DbCommand schemaCmd = GetCommand(selectCommand.CommandText);
			// Parameters are cloned because one DbParameter cannot belong to two commands at once.
			foreach (DbParameter param in selectCommand.Parameters) {
				schemaCmd.Parameters.Add((DbParameter)((ICloneable)param).Clone());
			}
			DataTable dt = new DataTable(WTDataProvider.TABLE_NAME);
			bool hasBooleanCast = false;
			// Needs the command from GetCommand to already carry an open connection, because it is
			// executed here and its connection is closed at the end.
			DataTable schemaTable = schemaCmd.ExecuteReader(CommandBehavior.KeyInfo).GetSchemaTable();
			if (schemaTable != null) {
				foreach (System.Data.DataRow schemaRow in schemaTable.Rows) {
					// Example: a column with precision 1 and scale 0 reports System.Decimal and
					// becomes bool; precision 10 with scale 0 becomes int; any column with a
					// non-zero scale is left for the adapter to type.
					if (schemaRow["NumericScale"].ToString().Equals("0") & schemaRow["DataType"].ToString().Equals("System.Decimal")) {
						hasBooleanCast = true;
						DataColumn dtc = new DataColumn(schemaRow["ColumnName"].ToString());
						if (schemaRow["NumericPrecision"].ToString().Equals("1"))
							dtc.DataType = typeof(bool);
						else
							dtc.DataType = typeof(int);
						dt.Columns.Add(dtc);
					}
				}
			}
			// The table is added only if at least one column was re-typed, so queries without such
			// columns fill normally.
			if (hasBooleanCast) wtDataSet.DataSet.Tables.Add(dt);
			schemaCmd.Connection.Close();
		}

		/// <summary>
		/// fields and values are parallel arrays: field i gets value i, so values must be at least
		/// as long as fields; empty arrays give a command with no parameters.
		/// </summary>
		public DbCommand GetCommand(string query, string[] fields, object[] values, bool checkIfConnectionActive = false) {
			DbCommand cmd = GetCommand(query);
			for (int i = 0; i < fields.GetLength(0); i++) {
				cmd.Parameters.Add(GetDbParameter(fields[i], values[i]));
			}
			return cmd;
		}

		public ulong GetMaxSumBLOBSizePerRecord (string tableName) {
			// Runs the query text from GetQuery for the table and reads MaxLen from the first row;
			// no row or DBNull gives 0.
			using (WTDataSet wtds = OpenDataset(GetQuery.S_BuildBLOBSizeSQLString(tableName))) return wtds.GetFieldValueAsULong("MaxLen");
		}

		public ulong GetRecordDataLength(string tableName) {
			throw new NotImplementedException("GetRecordDataLength(string tableName) is not implemented yet");
		}
		#endregion Methods 

		#region Static Utility Methods(17) 

			// Дополнительные функции при работе с DataSet

			public static DataTable GetTable(WTDataSet wtds) {
				return wtds.DefaultTable;
			}

			/// <summary>
			/// Reads only the first row of the TABLE_NAME table; an empty table gives null.
			/// </summary>
			public static object GetFieldValue(DataSet ds, string fieldName) {
				DataTable dt = ds.Tables[WTDataProvider.TABLE_NAME];
				if (dt.Rows.Count > 0)
          return GetFieldValue(dt.Rows[0], fieldName);
				else
          return null;
			}
			public static object GetFieldValue(DataRow dr, string fieldName) {
				return dr[fieldName];
			}
			public static string GetFieldValueAsString(DataRow dr, string fieldName) {
				// Any value that is not a string, including DBNull or a number such as 42, yields
				// "" rather than being converted.
				return dr[fieldName] as string ?? "";
			}
			public static short GetFieldValueAsShort(DataRow dr, string fieldName) {
				object fieldValue = GetFieldValue(dr, fieldName);
				// DBNull maps to 0; other values go through Convert, which throws for values
				// outside the short range, such as 40000.
				return fieldValue is DBNull ? (short)0 : Convert.ToInt16(fieldValue);
			}
			public static int GetFieldValueAsInt(DataRow dr, string fieldName) {
				object fieldValue = GetFieldValue(dr, fieldName);
				return fieldValue is DBNull ? 0 : Convert.ToInt32(fieldValue);
			}
			public static int? GetFieldValueAsNullableInt(DataRow dr, string fieldName) {
				object fieldValue = GetFieldValue(dr, fieldName);
				return fieldValue is DBNull ? (int?)null : Convert.ToInt32(fieldValue);
			}
			public static long GetFieldValueAsLong(DataRow dr, string fieldName) {
				object fieldValue = GetFieldValue(dr, fieldName);
				return fieldValue is DBNull ? 0L : Convert.ToInt64(fieldValue);
			}
			public static ulong GetFieldValueAsULong(DataRow dr, string fieldName) {
				object fieldValue = GetFieldValue(dr, fieldName);
				return fieldValue is DBNull ? 0ul : Convert.ToUInt64(fieldValue);
			}
			public static bool GetFieldValueAsBool(DataRow dr, string fieldName) {
				object fieldValue = GetFieldValue(dr, fieldName);
				return fieldValue is DBNull ? false : Convert.ToBoolean(fieldValue);
			}
			public static DateTime GetFieldValueAsDateTime(DataRow dr, string fieldName) {
				object fieldValue = GetFieldValue(dr, fieldName);
				// A DBNull date becomes DateTime.MinValue, not null.
				return fieldValue is DBNull ? DateTime.MinValue : Convert.ToDateTime(fieldValue);
			}
			public static float GetFieldValueAsFloat(DataRow dr, string fieldName) {
				object fieldValue = GetFieldValue(dr, fieldName);
				return fieldValue is DBNull ? 0f : Convert.ToSingle(fieldValue);
			}

			/// <summary>
			/// No row gives 0, the same result as a DBNull value, so the two cannot be told apart.
			/// </summary>
			public static int GetFieldValueAsInt(DataSet ds, string fieldName) {
				DataTable dt = ds.Tables[WTDataProvider.TABLE_NAME];
				if (dt.Rows.Count > 0)
					return GetFieldValueAsInt(dt.Rows[0], fieldName);
				else
					return 0;
			}
			public static float GetFieldValueAsFloat(DataSet ds, string fieldName) {
				DataTable dt = ds.Tables[WTDataProvider.TABLE_NAME];
				if (dt.Rows.Count > 0)
					return GetFieldValueAsFloat(dt.Rows[0], fieldName);
				else
					return 0f;
			}
			public static string GetFieldValueAsString(DataSet ds, string fieldName) {
				DataTable dt = ds.Tables[WTDataProvider.TABLE_NAME];
				if (dt.Rows.Count > 0)
					return GetFieldValueAsString(dt.Rows[0], fieldName);
				else
					return "";
			}
			public static byte[] GetFieldValueAsByteArray(DataRow dr, string fieldName) {
				object fieldValue = GetFieldValue(dr, fieldName);
				// DBNull gives an empty array; any non-byte[] value makes the cast throw.
				return fieldValue is DBNull ? new byte[0] : (byte[])fieldValue;
			}

        #region tableOperations

		/// <summary>
		/// Проверка, есть ли ссылки на данное значение
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="fieldName"></param>
		/// <param name="fieldValue"></param>
		/// <returns></returns>
		public bool HasReferences(string tableName, string fieldName, long fieldValue) {
			// The value is formatted into the SQL text; TOP 1 stops at the first match, and the
			// result only says whether any row exists.
			using (WTDataSet wtds = OpenDataset(string.Format("SELECT TOP 1 {0}.[{1}] FROM {0} WHERE {1}={2};", tableName, fieldName, fieldValue))) {
				return !wtds.IsEmpty();
			}
		}

		/// <summary>
		/// Возвращает количество ссылок на данное значение
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="fieldName"></param>
		/// <param name="fieldValue"></param>
		/// <returns></returns>
		public int NumberOfReferences(string tableName, string fieldName, long fieldValue) {
			// Count of the field in rows where it equals the value.
			using (WTDataSet wtds = OpenDataset(string.Format("SELECT Count({1}) AS records FROM {0} WHERE {1}={2};", tableName, fieldName, fieldValue))) {
				return wtds.GetFieldValueAsInt("records");
			}
		}

		/// <summary>
		/// Получить список ссылок
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="lookupValueFieldName"></param>
		/// <param name="lookupValue"></param>
		/// <param name="returnedValueFieldName"></param>
		/// <returns></returns>
		public List<string> ListOfReferences(string tableName, string lookupValueFieldName, long lookupValue, string returnedValueFieldName) {
			// Returns the chosen column of every matching row as strings, in the order the query
			// returns them; the table comes from OpenDataTable, so the query text goes through
			// string.Format.
			using (DataTable referencingRows = OpenDataTable(string.Format("SELECT {0}.{3} FROM {0} WHERE {1}={2};", tableName, lookupValueFieldName, lookupValue, returnedValueFieldName))) {
				return referencingRows.AsEnumerable().Select(dr => Convert.ToString(WTDataProvider.GetFieldValue(dr, returnedValueFieldName))).ToList();
			}
		}

		/// <summary>
		/// Список колонок таблицы
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="columnCriteria"></param>
		/// <returns></returns>
		public List<string> GetColumns(string tableName, Func<DataColumn, bool> columnCriteria = null) {
			// The column list is cached per table when no columnCriteria is given; filtered calls
			// are read afresh each time.
			if (columnCriteria != null) return GetColumnsByType(tableName, columnCriteria);
			// Cache lookup uses the exact table name as key, so different casing of the same table
			// creates separate entries.
			if (!ColumnsOfTables.ContainsKey(tableName))
				ColumnsOfTables.Add(tableName, GetColumnsByType(tableName, columnCriteria));
			return ColumnsOfTables[tableName];
		}
		/// <summary>
		/// Per-instance column cache filled by GetColumns; entries are never removed, so later
		/// schema changes are not seen through GetColumns.
		/// </summary>
		private Dictionary<string, List<string>> ColumnsOfTables = new Dictionary<string, List<string>>();
		public List<string> GetColumnsByType(string tableName, Func<DataColumn, bool> columnCriteria = null) {
			// WHERE 0=1 returns no rows, only the column layout, so the cost does not grow with
			// the table size.
			using (DataTable dt = OpenDataTable(string.Format("SELECT TOP 1 * FROM {0} WHERE 0=1", tableName))) {
				// The "_dummy_ts" column is always dropped before the optional criteria is
				// applied.
				return dt.Columns.Cast<DataColumn>()
					.Where(dc => dc.ColumnName != "_dummy_ts" && (columnCriteria == null || columnCriteria(dc)))
						.Select(dc => dc.ColumnName)
						.ToList();
			}
		}

		public static List<string> GetSameColumns(List<string> cols1, List<string> cols2) {
			// Keeps the order of cols1 and drops duplicates; comparison is case-sensitive.
			return cols1.Intersect(cols2).ToList();
		}
		#endregion

		/// <summary>
		/// columnNames and columnValues are parallel; the row is added to dt, and the same table is
		/// returned so calls can be chained.
		/// </summary>
		public static DataTable AddRow(DataTable dt, string[] columnNames, object[] columnValues) {
			DataRow dr = dt.NewRow();
			for (int i = 0; i < columnNames.Length; i++) {
				dr[columnNames[i]] = columnValues[i];
			}
			dt.Rows.Add(dr);
			return dt;
		}
		#endregion Static Utility Methods 

    #region Interface Implementations(1) 

    #region IDisposable Members (1) 

    /// <summary>
    /// Only closes a connection that IsConnectionActive reports as open; pooled instances and the
    /// static version stay as they are.
    /// </summary>
    public void Dispose()
    {
      if (IsConnectionActive)
      {
        CloseConnection();
      }
    }

    #endregion IDisposable Members 

    #endregion Interface Implementations 

		#region Methods to override by inheritors (6) 

		/// <summary>
		/// All string-based query methods build their commands here, so a subclass must return a
		/// provider-specific command.
		/// </summary>
		public virtual System.Data.Common.DbCommand GetCommand(string sql, DbConnection conn = null, DbTransaction transaction = null) {
			throw new NotImplementedException("Inheritors must override GetCommand returning a proper instance");
		}
		public virtual System.Data.Common.DbParameter GetDbParameter(string name, System.Data.DbType dataType, int size, string srcColumn) {
			throw new NotImplementedException("Inheritors must override GetDBParameter(string name, DbType dataType, int size, string srcColumn) returning a proper instance");
		}
		public virtual System.Data.Common.DbParameter GetDbParameter(string name, object value) {
			throw new NotImplementedException("Inheritors must override GetDBParameter(string name, object value) returning a proper instance");
		}
		public virtual System.Data.Common.DbDataAdapter GetDbDataAdapter(System.Data.Common.DbCommand dbCmd) {
			throw new NotImplementedException("Inheritors must override GetDbDataAdapter returning a proper instance");
		}

		public virtual string GetConnectionString() {
			throw new NotImplementedException("Inheritors must override GetConnectionString returning a proper string");
		}

		/// <summary>
		/// Used by ReplaceConnectionStringToken to read and write the password token in provider
		/// syntax.
		/// </summary>
		public virtual System.Data.Common.DbConnectionStringBuilder GetDbConnectionStringBuilder(string connString) {
			throw new NotImplementedException("Inheritors must override DbConnectionStringBuilder returning a proper instance");
		}

		#endregion Methods to override by inheritors 

    #region Provider specific Basic query functions (11)

    /// <summary>
    /// Выполняет запрос с параметрами, описанными в queryParameters
    /// </summary>
    /// <param name="queryString"></param>
    /// <param name="queryParameters"></param>
    /// <param name="conn"></param>
    /// <param name="transaction"></param>
    /// <returns></returns>
    public WTDataSet OpenDataset(string queryString, QueryParametersDefinition[] queryParameters, DbConnection conn = null, DbTransaction transaction = null) {
			// Each definition is turned into a typed parameter through the subclass, its value is
			// set, and the command then follows the shared OpenDataset path.
			DbCommand cmd = GetCommand(queryString);
			foreach (QueryParametersDefinition qpDefinition in queryParameters) {
				System.Data.Common.DbParameter queryParam = GetDbParameter(qpDefinition.Name, qpDefinition.Type, qpDefinition.Length, qpDefinition.ColumnName);
				queryParam.Value = qpDefinition.Value;
				cmd.Parameters.Add(queryParam);
			}
			return OpenDataset(cmd, conn, transaction);
		}

		/// <summary>
		/// Because args is an object array, this always goes through the formatting overload, so
		/// braces in query act as format placeholders.
		/// </summary>
		public System.Data.DataTable OpenDataTable(string query, params object[] args) {
			log.Debug("Loading query {0}", query);
			using (WTDataSet wtds = OpenDataset(query, args)) {
				return wtds.DefaultTable;
			}
		}

    public int GetAllRecordsCount(string tableName, string fieldName = "Nr") {
      // COUNT of a field counts only its non-null values; with the default "Nr" the result is the
      // count of rows where Nr is set.
      object res = ExecuteScalar(string.Format("SELECT COUNT({0}) AS records FROM {1};", fieldName, tableName), null);
      return Convert.ToInt32(res);
    }
    #endregion

		#region Provider specific Meta Interface (15)
		/// <summary>
		/// Получает данные по схеме источника (провайдера), т.е. по запросу DataProvider Schema
		/// </summary>
		/// <param name="schemaTarget"></param>
		/// <returns></returns>
		public virtual System.Data.DataTable GetSchema(DbSchemaTarget schemaTarget = DbSchemaTarget.Tables, string tableName = null, string columnName = null, DbConnection conn = null) {
			string[] targetSchemaFilter = null;
			string targetType = null;

			// Maps the target to a schema collection name; the Columns restriction array is
			// ordered catalog, schema, table, column, and a null entry means no filter.
			switch (schemaTarget) {
				case DbSchemaTarget.DataTypes:
					targetType = "DataTypes";
					break;
				case DbSchemaTarget.Tables:
				// Links, views and tables all come from the same collection; TableMetaExists
				// filters them by TABLE_TYPE.
				case DbSchemaTarget.Links:
				case DbSchemaTarget.Views:
					targetType = "Tables";
					break;
				case DbSchemaTarget.Columns:
					targetSchemaFilter = new string[] { null, null, tableName, columnName };
					targetType = "Columns";
					break;
				case DbSchemaTarget.Indexes:
					break;
				case DbSchemaTarget.PrimaryKeys:
					break;
				case DbSchemaTarget.ForeignKeys:
					break;
			}

			// Indexes, primary keys and foreign keys leave the collection name null and end up
			// here.
			if (targetType == null) {
				throw new NotImplementedException(string.Format("{0}.{1} does not support provided set of arguments: Table='{2}', SchemaTarget={3}, Connection={4}", this.GetType().Name, Reflection.GetCallerProcName(), tableName, schemaTarget, conn));
			}
			DataTable schemaTable = null;
			try {
				// A borrowed connection is released after a successful read; with a caller's
				// connection nothing is released.
				if (conn == null) {
					conn = GetConnection();
					if (targetSchemaFilter == null) {
						schemaTable = conn.GetSchema(targetType);
					} else {
						schemaTable = conn.GetSchema(targetType, targetSchemaFilter);
					}
					ReleaseConnection(conn);
				}
				else if (targetSchemaFilter == null) {
					schemaTable = conn.GetSchema(targetType);
				}
				else {
					schemaTable = conn.GetSchema(targetType, targetSchemaFilter);
				}
				
			}
			catch (Exception ex) {
				// Logs the arguments and writes the exception to the console before rethrowing it.
				log.Error("GetSchema error happened for: Table='{0}', SchemaTarget={1}, Connection={2}", tableName, schemaTarget, conn);
				WTDebug.Exception2Console(ex);
				throw ex;
			}
			return schemaTable;
		}


		/// <summary>
		/// Returns the names found in the schema that match any requested name ignoring case, in
		/// schema order and with schema casing; requested names with no table are omitted.
		/// </summary>
		public List<string> ExcludeMissingTables(string[] tableNamesForCheck, DbConnection conn = null) {
			var tables = GetSchema(DbSchemaTarget.Tables, null, null, conn);
			return tables.AsEnumerable().Where(
				dr => tableNamesForCheck.Contains(dr["TABLE_NAME"].ToString(), 
					StringComparison.InvariantCultureIgnoreCase))
				.Select(dr => dr["TABLE_NAME"].ToString()).ToList();
		}

		public virtual bool TableMetaExists(string tableName, DbSchemaTarget schemaTarget = DbSchemaTarget.Tables, DbConnection conn = null) {
			// Stays empty for DataTypes and Columns, so no row can pass the type filter for those
			// targets.
			string[] tableTypes = new string[] { };
			switch (schemaTarget) {
				case DbSchemaTarget.Tables:
					tableTypes = new string[] { "TABLE", "BASE TABLE" };
					break;
				case DbSchemaTarget.Links:
					tableTypes = new string[] { "LINK", "PASS-THROUGH" };
					break;
				case DbSchemaTarget.Views:
					tableTypes = new string[] { "VIEW" };
					break;
				case DbSchemaTarget.Indexes:
					throw new NotImplementedException("TableMetaExists: Search of indexes is not implemented yet");
				case DbSchemaTarget.PrimaryKeys:
					throw new NotImplementedException("TableMetaExists: Search of primary keys is not implemented yet");
				case DbSchemaTarget.ForeignKeys:
					throw new NotImplementedException("TableMetaExists: Search of foreign keys is not implemented yet");
			}
			// Case-insensitive match on both the table name and the table type; for example, a
			// linked table reported as "LINK" counts for Links but not for Tables.
			return GetSchema(schemaTarget, null, null, conn).AsEnumerable().Select(dr => dr).Where(dr => tableName.Equals(dr["TABLE_NAME"].ToString(), StringComparison.InvariantCultureIgnoreCase)
				&& tableTypes.Contains(dr["TABLE_TYPE"].ToString(), StringComparison.InvariantCultureIgnoreCase)).Count() > 0;
		}

		public bool TableExists(string tableName, bool checkColumns = true) {

      // Links are checked first; a link that exists is accepted only if reading its columns works,
      // unless checkColumns is false.
      if (TableMetaExists(tableName, DbSchemaTarget.Links)) {
        try {
          // A broken link, such as one whose target is gone, throws here and makes the method
          // return false instead of checking real tables.
          if (checkColumns) GetColumns(tableName);
        }
        catch (Exception) { return false; }
        return true;
      }
			// No link with that name, so only a plain table counts.
			return TableMetaExists(tableName, DbSchemaTarget.Tables);
		}

		public bool ViewExists(string viewName) {
			return TableMetaExists(viewName, DbSchemaTarget.Views);
		}
		
		public DataRow GetFieldProperties(string tableName, string fieldName, DbConnection conn = null) {
			// Field and table names are put into the SQL text as given, so callers pass names in
			// the provider's syntax.
			DbCommand cmd = GetCommand("SELECT " + fieldName + " FROM " + tableName);
			if (conn == null) {
				conn = GetConnection();
				DataRow dr = GetFieldProperties(cmd, conn);
				ReleaseConnection(conn);
				return dr;
			}
			else return GetFieldProperties(cmd, conn);
		}
		private DataRow GetFieldProperties(DbCommand cmd, DbConnection conn) {
			cmd.Connection = conn;
			// Returns the schema row of the first column. The reader is closed before returning.
			using (DbDataReader reader = cmd.ExecuteReader(CommandBehavior.KeyInfo)) {
				return reader.GetSchemaTable().Rows[0];
			}
		}

		/// <summary>
		/// Any existing view is dropped first; a failed drop is only logged, and the CREATE below
		/// then runs anyway.
		/// </summary>
		public void CreateView(string viewName, string selectQuery) {
			if (ViewExists(viewName)) {
				try {
					ExecuteNonQuery("DROP VIEW " + viewName);
				}
				catch (Exception ex) {
					log.Error(ex.ToString());
				}
			}
			// The select text is inserted as is after "as".
			ExecuteNonQuery(string.Format("CREATE VIEW {0} as {1}", viewName, selectQuery));
		}

		/// <summary>
		/// Для получения данных FieldProperties используем свойство DataRow.Item(string) из результата запроса GetFieldProperties
		/// </summary>
		public virtual DbType GetFieldTypeByName(string typeName) {
			throw new NotImplementedException("GetFieldTypeByName(string) must be implemented by inheritors");
		}

		public virtual DbType GetFieldTypeByProviderDbType(object providerDbType) {
			throw new NotImplementedException("GetFieldTypeByProviderDbType(int) must be implemented by inheritors");
		}

		public virtual bool IsNullableField(object metaIsNullable) {
			throw new NotImplementedException("IsNullableField(object) must be implemented by inheritors");
		}

		#endregion

		#region Provider specific DBMetaConfigReader helpers methods (4)

		/// <summary>
		/// Возвращает параметр со всей его функциональностью из мета целиком в connString
		/// Метаинформация по connString берется из кэшированной схемы либо источника (если connString является COLUMNNAME)
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="fieldName"></param>
		/// <returns></returns>
		public DbParameter GetCommandParameterDefinition(string tableName, string fieldName) {
			// Square brackets are stripped from the field name before the metadata lookup, so
			// "[Name]" and "Name" find the same definition.
			QueryParametersDefinition paramDef = DBMetaCfg.GetFieldDefinition(tableName, fieldName.UnwrapSquareBrackets());
			// The parameter name is derived from the field name, and type, length and source
			// column come from the metadata definition.
			var p = GetDbParameter(WTDataBoundMetaDescriptor.FieldNameToParamName(paramDef.Name), paramDef.Type, paramDef.Length, paramDef.ColumnName);
			// Nullability is the inverse of the metadata's Required flag.
			p.IsNullable = !paramDef.Required;
			return p;
		}

		/// <summary>
		/// Добавляет параметры в команду, предоставляя всю мета в connString по fieldNames
		/// </summary>
		/// <param name="cmd"></param>
		/// <param name="fieldNames"></param>
		public void AddCommandParameters(DbCommand cmd, string tableName, string[] fieldNames) {
			// Parameters are added in the order of fieldNames; when one fails, those already added
			// stay on the command and the exception names the failing table and field.
			foreach (string fieldName in fieldNames) {
        try {
          cmd.Parameters.Add(GetCommandParameterDefinition(tableName, fieldName));
        }
        catch (Exception ex) {
          string msg = string.Format("An error has occured when adding command parameter '{0}.{1}' to {2} command ('{3}')", tableName, fieldName, cmd.GetType().Name, cmd.CommandText);
          throw new WTDataProviderException(msg, ex);
        }
			}
		}

		/// <summary>
		/// Base version leaves names unchanged; subclasses can add provider-specific quoting.
		/// </summary>
		public virtual string WrapFName(string fieldName) {
			return fieldName;
		}

		public virtual string UnwrapFName(string fieldName) {
			return fieldName;
		}
		#endregion

    /// <summary>
    /// One pooled instance per provider type, path and user. The pool is read and written under
    /// the lock; the test and version steps below run on the instance taken from it.
    /// </summary>
    protected static WTDataProvider GetInstance<T>(string serverPath, string user, Func<T> getInstance, bool openConnectionImmediately = false) where T : WTDataProvider {   // Used for singleton pool initialization
      string key = "";
      WTDataProvider pooled;
      // Lookup and insert happen under the pool lock, so the factory runs at most once per key
      // even with concurrent callers.
      lock (WTDataProviderPool) {
        // Example key: type name, path and user joined by ":::"; the same path with another user
        // or provider type gets its own instance.
        key = string.Join(":::", new[] { typeof(T).Name, serverPath, user });
        if (!WTDataProviderPool.ContainsKey(key)) {
          WTDataProviderPool[key] = getInstance();
        }
        pooled = WTDataProviderPool[key];
      }
      // The login loop runs only when an open connection is requested and the pooled instance is
      // not already open, and it leaves the connection open.
      if (openConnectionImmediately && !pooled.IsConnectionActive)  pooled.TestConnection(user, openConnectionImmediately);
      // Runs on every call for a matching path, but only the first call loads the shared version.
      if (pooled.IsLanriNor) pooled.SetWTVersion();
      return pooled;
		}
    /// <summary>
    /// Keys are compared case-sensitively, so paths or users differing only in case create separate
    /// instances.
    /// </summary>
    private static Dictionary<string, WTDataProvider> WTDataProviderPool = new Dictionary<string, WTDataProvider>();   // Different users can load different DP types instances

    /// <summary>
    /// Returns the application-wide provider held by WTApplication.
    /// </summary>
    public static WTDataProvider GetDefaultInstance() {
      return WTApplication.WTDP;
    }
    public static WTDataProvider GetInstance(string serverPath, string sysDBPath = null, string wtUser = "", string password = "", bool openConnectionImmediately = false) {
      // The static entry point always creates OleDb providers, passing the system-database path
      // and credentials through.
      return WTOleDbDataProvider.GetInstance(serverPath, sysDBPath, wtUser, password, openConnectionImmediately);
    }

    public WTDataProvider GetInstanceForLink(string linkTableName = "WTData", bool? openConnectionImmediately = null) {     
      // The link source comes from the per-instance cache, so repeated calls for the same table
      // reuse it.
      var linkSrc = getLinkSource(linkTableName);
			var src = new GenericDataSource(linkSrc);
      WTDataProvider linkedDP = null;
			// Checks run in order Access, SQL, Oracle, missing file, so a source flagged as more
			// than one kind takes the first match.
			if (src.IsAccess) {
        // Access links open immediately by default, SQL links do not; an explicit argument
        // overrides either default.
        linkedDP = WTOleDbDataProvider.GetInstanceFromLink(linkSrc, openConnectionImmediately ?? true);
      } else if (src.IsSQL) {
        linkedDP = WTMSSQLDataProvider.GetInstanceFromLink(linkSrc, openConnectionImmediately ?? false);
			} else if (src.IsOracle) {
        throw new WTDataException("Error! Oracle data source is not supported: " + src.Provider);
			} else if (src.DataSourceNotFound) {
        throw new FileNotFoundException("Error! Database file not found", linkSrc);
      } else {
        throw new WTDataException("Error! Unknown data source: " + src.Provider);
      }
      // Records the link's connection string on the returned provider, which may be a pooled
      // instance shared with other callers.
      linkedDP.ConnectionStringFromLinkSource = linkSrc;
      return linkedDP;
    }

		#endregion Methods 
	}
}
