/*
 * Parses a connection string into its kind, its provider, its server or file, its database, and
 * whether Windows integrated security is asked for. A driver key means ODBC, a provider key means
 * OLE DB, and anything else is MSJet. The parsed parts can be rebuilt into a SQLOLEDB connection
 * string. Two instances are equal when they name the same non-empty data source and the same
 * database. WTADOExtensions uses it to describe where a linked table's data lives and to compare
 * two connection strings.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public class GenericDataSource : IEquatable<GenericDataSource>
    {
        /// <summary>
        /// The constructor sets this only when an ODBC string has Trusted_Connection=Yes or an OLE
        /// DB string has Integrated Security=SSPI, compared ignoring case.
        /// </summary>
        public bool IsIntegratedSecurity = false;
        public ConnectionTypes ConnectionType { get; private set; }

        /// <summary>
        /// MSJet, or a false flag, gives an empty string. The OLE DB fragment ends with a semicolon
        /// and the ODBC one does not.
        /// </summary>
        public static string GetIntegratedSecurityString(ConnectionTypes ct, bool isIntegratedSecurity)
        {
            if (ct == ConnectionTypes.ODBC && isIntegratedSecurity)
                return "Trusted_Connection=Yes";
            if (ct == ConnectionTypes.OleDb && isIntegratedSecurity)
                return "Integrated Security=SSPI;";

            return "";
        }


        public string ConnectionString = "";
        public string Provider = "";
        public string Datasource = "";
        public string Database = "";

        

        /// <summary>
        /// Kind detection searches the upper-cased string for a substring, so a string holding both
        /// DRIVER= and PROVIDER= is read as ODBC.
        /// </summary>
        public GenericDataSource(string connectionString)
        {
            this.ConnectionString = connectionString;
            this.Provider = "";
            System.Data.Common.DbConnectionStringBuilder cb = null;
            
            // This default stands when neither key is found. Then cb stays null, the whole string
            // becomes Datasource, and Database stays empty.
            ConnectionType = ConnectionTypes.MSJet;

            if (connectionString.ToUpperInvariant().Contains("DRIVER="))
            {
                cb = new System.Data.Odbc.OdbcConnectionStringBuilder(connectionString);
                ConnectionType = ConnectionTypes.ODBC;
                this.Provider = (cb as System.Data.Odbc.OdbcConnectionStringBuilder).Driver;
            }
            else if (connectionString.ToUpperInvariant().Contains("PROVIDER="))
            {
                cb = new System.Data.OleDb.OleDbConnectionStringBuilder(connectionString);
                ConnectionType = ConnectionTypes.OleDb;
                this.Provider = (cb as System.Data.OleDb.OleDbConnectionStringBuilder).Provider;
            }

            

            if (cb == null)
                this.Datasource = connectionString;
            else
            {
                // Data Source wins over Server, and Database wins over Initial Catalog; with no
                // server key Datasource stays empty. Example: Provider=SQLOLEDB;Data
                // Source=srv1;Initial Catalog=db1;Integrated Security=SSPI gives kind OleDb,
                // provider SQLOLEDB, Datasource srv1, Database db1 and integrated security on.
                if (cb.ContainsKey("Data Source"))
                    this.Datasource = (string)cb["Data Source"];
                else if (cb.ContainsKey("Server"))
                    this.Datasource = (string)cb["Server"];

                if (cb.ContainsKey("Database"))
                    this.Database = (string)cb["Database"];
                else if (cb.ContainsKey("Initial Catalog"))
                    this.Database = (string)cb["Initial Catalog"];
                else this.Database = "";
            }

            // ConnectionType is tested first, so cb is read only when it was created.
            if (ConnectionType == ConnectionTypes.ODBC && cb.ContainsKey("Trusted_Connection") && 
                ((string)cb["Trusted_Connection"]).Equals("Yes", StringComparison.InvariantCultureIgnoreCase))
                IsIntegratedSecurity = true;
            else if (ConnectionType == ConnectionTypes.OleDb && cb.ContainsKey("Integrated Security") &&
                ((string)cb["Integrated Security"]).Equals("SSPI", StringComparison.InvariantCultureIgnoreCase))
                IsIntegratedSecurity = true;

        }

        /// <summary>
        /// Always builds a SQLOLEDB string, whatever kind was parsed. The example above gives
        /// Provider=SQLOLEDB;Data Source='srv1';Initial Catalog=db1;Integrated Security=SSPI;.
        /// </summary>
        public string OleDbConnectionString
        {
            get
            {
                return String.Format("Provider=SQLOLEDB;Data Source='{0}';Initial Catalog={1};{2}",
                        this.Datasource,
                        this.Database, 
                        GetIntegratedSecurityString(ConnectionTypes.OleDb, this.IsIntegratedSecurity));
            }
        }

        public ADODB.ConnectionClass GetConnection()
        {
            return null;
        }

        //Implement IEquatable
        public bool Equals(GenericDataSource other)
        {
            // Both data sources must be non-empty and the databases must match ignoring case; only
            // then are the data sources compared, also ignoring case. MSJet instances for data.mdb
            // and DATA.MDB both have an empty Database, so they are equal.
            if (this.Datasource.Length > 0 &&
                other.Datasource.Length > 0 &&
                this.Database.Equals(other.Database,StringComparison.InvariantCultureIgnoreCase)//in case there is shared database within the datasources, then return results of comparing datasources as is
                )
                return this.Datasource.Equals(other.Datasource, StringComparison.InvariantCultureIgnoreCase);
            else return false;
        }


        public override string ToString()
        {
            return string.Format("GenericDataSource: {0} {1}", this.Datasource, this.Database);
        }
    }
}
