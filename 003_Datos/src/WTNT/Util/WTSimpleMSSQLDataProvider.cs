/*
 * Opens one SqlConnection using settings parsed from the "WTData" table link of another provider's
 * datasource, and loads query results into DataTables. The connection string is built on the first
 * OpenConnection call and cached. OpenConnection must therefore run before OpenDatatable, and
 * CloseConnection ends the session.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace Datos.WTNT.Util
{
    public class WTSimpleMSSQLDataProvider
    {
        private WTDataProvider wtdp;

        string ConnectionString;

        private SqlConnection SQLConnection;

        public WTSimpleMSSQLDataProvider(WTDataProvider wtdp)
        {
            this.wtdp = wtdp;
            SQLConnection = new SqlConnection();
        }

        /// <summary>
        /// The link is split on ';', and each part is split at its first '='. Keys are lowercased
        /// and values kept as they are, so "Trusted_Connection=Yes" becomes trusted_connection →
        /// "Yes". A missing server, database, app, wsid, or uid/pwd for non-trusted links throws
        /// KeyNotFoundException. A repeated key makes Dictionary.Add throw.
        /// </summary>
        private string BuildConnectionString()
        {
            var sqlconnstringparts = new Dictionary<string, string>();

            var sqlconnectionstringbuilder = new SqlConnectionStringBuilder();

            var tablelink = wtdp.Datasource.GetTableLink("WTData");

            foreach (string SQLPart in tablelink.Split(';'))
            {
                if (SQLPart.Contains("="))
                {
                    int equalindex = SQLPart.IndexOf('=');

                    sqlconnstringparts.Add(SQLPart.Substring(0, equalindex).ToLowerInvariant(), SQLPart.Substring(equalindex + 1));
                }
            }

            sqlconnectionstringbuilder.DataSource = sqlconnstringparts["server"];
            sqlconnectionstringbuilder.InitialCatalog = sqlconnstringparts["database"];

            // "yes" is compared ignoring case. Any other value, or no entry at all, falls back to
            // user id and password.
            if (sqlconnstringparts.ContainsKey("trusted_connection") && sqlconnstringparts["trusted_connection"].Equals("yes", StringComparison.InvariantCultureIgnoreCase))
            {
                sqlconnectionstringbuilder.IntegratedSecurity = true;
            }
            else
            {
                sqlconnectionstringbuilder.UserID = sqlconnstringparts["uid"];
                sqlconnectionstringbuilder.Password = sqlconnstringparts["pwd"];
            }

            sqlconnectionstringbuilder.ApplicationName = sqlconnstringparts["app"];
            sqlconnectionstringbuilder.WorkstationID = sqlconnstringparts["wsid"];

            return sqlconnectionstringbuilder.ConnectionString;
        }

        public void OpenConnection()
        {
            try
            {
                // The string is cached only after a successful build, so a failed parse is retried
                // on the next call.
                if (string.IsNullOrEmpty(ConnectionString))
                {
                    ConnectionString = BuildConnectionString();
                }

                // The connection string can only be assigned while the connection is closed, so an
                // already open connection is left alone.
                if (SQLConnection.State == ConnectionState.Closed)
                {
                    SQLConnection.ConnectionString = ConnectionString;
                    SQLConnection.Open();
                }
            }
            catch (Exception e)
            {
                // Every failure, whether from parsing or from opening, surfaces as
                // WTDataProviderException with the original as inner exception.
                throw new WTDataProviderException("Opening connection to SQL-Server failed.", e);
            }
        }

        public void CloseConnection()
        {
            SQLConnection.Close();
        }

        /// <summary>
        /// The connection must already be open. Any failure is rethrown with the query text in the
        /// message.
        /// </summary>
        public DataTable OpenDatatable(string SQL)
        {
            try
            {
                using(var cmd = new SqlCommand(SQL, SQLConnection))
                {
                    using (SqlDataReader sqlDataReader = cmd.ExecuteReader())
                    {
                        DataTable dataTable = new DataTable();
                        dataTable.Load(sqlDataReader);
                        sqlDataReader.Close();
                        return dataTable;
                    }
                }                 
            }
            catch (Exception e)
            {
                throw new WTDataProviderException($"Opening Datatable with query '{SQL}' failed.", e);
            }
        }
    }
}
