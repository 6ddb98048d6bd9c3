/*
 * Wraps an ADO COM connection for subclasses that supply the concrete Open and connection string,
 * while provider, datasource and credentials live in the inherited ConnectionData. Opening first
 * parses the connection string through Init to record Provider and Datasource, then opens the COM
 * connection and keeps the user id and password only once it reports open. Query helpers hand this
 * wrapper to WTADOExtensions, and GetWTVersion reads a version table whose name comes from
 * DbSpecificInfo, which must be set beforehand. Dispose releases the COM object and nulls
 * Connection, after which only IsOpened still tolerates the missing connection.
 */
using System;
using System.IO;
using System.Reflection;
using ADODB;
using Datos.WTNT.Util;

namespace Datos.WTNT.Util
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class WTADOConnectionWrapper: ConnectionData, IDisposable
    {
        private static readonly Logger log = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

        protected const string MSSQLOleDbProvider = "SQLOLEDB";
        protected const string MSJetOleDbProvider = "Microsoft.Jet.OLEDB.4.0";
        protected const string MSSQLODBCDriver = "SQL Server";

        protected DataDbSpecificInfo DbSpecificInfo;

        public ConnectionClass Connection {
            get;
            private set;
            }

        public bool IsOpened
            {
            // ADO state 0 means closed, so any other state counts as opened; a disposed (null)
            // connection counts as not opened.
            get { return ( Connection == null ? false : Connection.State != 0 ); }
            }

        public string ActiveConnectionString {
            get { return Connection.ConnectionString; }
            }

        public abstract void Open();

        public virtual string Provider {
            get;
            protected set;
            }

        public virtual string DBM_Datasource {
            get { return Datasource; }
            }

        public WTADOConnectionWrapper() {
            Connection = new ConnectionClass( );
            }

        public WTADOConnectionWrapper( string datasource ) : this() {
            Datasource = datasource;
            }

        public WTADOConnectionWrapper( ConnectionData sourceConnectionData ) : base( sourceConnectionData ) {
            Connection = new ConnectionClass();
            }

        public virtual string GetConnectionString( bool DBM_compatibility_on ) {
            return "";
            }

        public virtual string GetConnectionString( ) {
            return GetConnectionString( false );
            }

        public virtual string GetLinkProviderString {
            get { return Datasource; }
            }

        public bool IsJetConnection {
            // Depends on Provider having been set, normally by Init during Open; the comparison
            // ignores case.
            get { return Provider.Equals(MSJetOleDbProvider, StringComparison.InvariantCultureIgnoreCase); }
            }

        public static bool IsJetDataSource( string datasource ) {
            // A datasource counts as Jet only when a file exists at that path, so a server name
            // yields false.
            return File.Exists(datasource);
            }

        public virtual void Open( string userId, string password, bool useIntegratedSecurity ) {
            // Builds the connection string through the subclass's parameterless
            // GetConnectionString, which asks for the non-DBM form.
            Open( GetConnectionString(), userId, password );
            }

        public virtual void Open( string connectionString, string userId, string password )
            {
            // On an already open connection the call does nothing, so neither Init nor the stored
            // credentials change.
            if ( Connection.State != (int)ObjectStateEnum.adStateOpen ) {
                // Init runs before the open attempt, so Provider and Datasource reflect the new
                // string even if opening then fails.
                Init( connectionString );

                log.Debug( "Opening connection with connection string: '{0}', UserId='{1}'", connectionString, userId );
                try {
                    Connection.Open( connectionString, userId, password, 0 );
                    } catch ( Exception ex ) {
                    log.Error( "Opening ADO connection failed", ex );
                    // Every failure from the COM open is logged and rethrown as WTADOException
                    // with the original as inner exception.
                    throw new WTADOException( "Error during opening of ADO connection has occured", ex );
                    }
                // Credentials are stored only after ADO confirms the open state.
                if (Connection.State == (int)ObjectStateEnum.adStateOpen) {
                    log.Debug( "Connection opened succesfully, storing UserId & Password" );
                    UserId = userId;
                    Password = password;
                    }

                }
            }

        /// <summary>
        ///  parses connection string and stores selected sub elements of the string into local properties
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        protected virtual GenericDataSource Init( string connectionString )
            {
            // parse connstr
            GenericDataSource dsrc = new GenericDataSource( connectionString );
            // pickup some parts of connstr
            Provider = dsrc.Provider;
            Datasource = dsrc.Datasource;
            // return parsed connstr
            return dsrc;
            }

        public void Close()
            {
            // Skipping the call on a closed connection means Close can be called repeatedly.
            if ( this.Connection.State != (int)ObjectStateEnum.adStateClosed )
                this.Connection.Close();
            }


        protected virtual string WTVersionTableName {
            // Throws unless a subclass overrides it.
            get { throw new NotImplementedException( "WTVersionTableName must be defined!" ); }
            }

        /// <summary>
        /// all table contains information about WT version Version and MainVersion
        /// </summary>
        /// <returns></returns>
        public virtual Version GetWTVersion( ) {
            try {
                // DbSpecificInfo must be assigned by then; only the current (first) row is read,
                // so MainVersion 5 and Version 3 give Version 5.3.
                Recordset rs = ( Recordset ) GetDataSet( string.Format(  "SELECT MainVersion, Version FROM {0};", DbSpecificInfo.WTVersionTableName) );
                Fields flds = rs.Fields;
                return new Version( Convert.ToInt32( flds["MainVersion"].Value ), Convert.ToInt32( flds["Version"].Value ) );
                }
            catch (Exception ex) {
                // Any failure, such as a missing table or an empty recordset, surfaces as
                // WTADOException.
                throw new WTADOException( "An error has occured while retrieving WT version info", ex );
                }
            }

        public int ExecuteNonQuery( string sql ) {
            // Both query helpers pass this wrapper so the extensions work on its Connection.
            return WTADOExtensions.ExecuteNonQuery( this, sql );
            }

        public object GetDataSet( string sql ) {
            return WTADOExtensions.GetDataSet( this, sql );
            }

        /// <summary>
        /// The base does nothing; subclasses override it for databases that need a seed reset.
        /// </summary>
        public virtual void SetSequenceSeed(string tableName, string colName, int newSeedValue) {
            // do nothing;
            }

        public virtual void Dispose( ) {
            // The COM reference is released before Connection is nulled so the wrapper holds no
            // stale pointer.
            System.Runtime.InteropServices.Marshal.ReleaseComObject( Connection );
            Connection = null;
            }
        }
}
