/*
 * Connects to SQL Server using settings parsed from the "WTData" table link of the owning
 * WTDataProvider, and loads query results into DataTables. The connection string is built on the
 * first OpenConnection and cached. OpenConnection must run before OpenDatatable, which uses the
 * shared SqlConnection as it is. Failures in both methods are rethrown as WTDataProviderException,
 * with the original exception as the inner one.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
	/// <summary>
	/// SQL-Server Data Provider
	/// 
	/// </summary>
	[ComVisible(false)]
	public class WTMSSQLDataProvider
	{
		private WTDataProvider wtdp;

		private string ConnectionString;
		private SqlConnection SQLConnection;

		public WTMSSQLDataProvider(WTDataProvider wtdp)
		{
			this.wtdp = wtdp;
			this.SQLConnection = new SqlConnection();
		}

		/// <summary>
		/// Create SQL-Server connection string from WhereTo connection string
		/// </summary>
		/// <returns>SQL-Server connection string</returns>
		private string BuildConnectionString()
		{
			Dictionary<string, string> ConnDillist = new Dictionary<string, string>();
			SqlConnectionStringBuilder SQLConnDil = new SqlConnectionStringBuilder();
			string WTConnection = wtdp.Datasource.GetTableLink("WTData");
			string[] odbcparts = WTConnection.Split(';');
			// Parts without "=" are skipped. Keys are lowercased and split at the first "=", so
			// "PWD=a=b" gives key "pwd" and value "a=b". A repeated key makes Dictionary.Add throw
			// ArgumentException.
			foreach (string part in odbcparts)
			{
				if (part.Contains("="))
				{
					int eq = part.IndexOf('=');
					ConnDillist.Add(part.Substring(0, eq).ToLowerInvariant(), part.Substring(eq + 1));
				}
			}
			
			// The server, database, app and wsid keys must be present, or a KeyNotFoundException
			// is thrown. The uid and pwd keys are needed only when trusted_connection is not
			// "yes".
			SQLConnDil.DataSource = ConnDillist["server"];
			SQLConnDil.InitialCatalog = ConnDillist["database"];
			if (ConnDillist.ContainsKey("trusted_connection") && ConnDillist["trusted_connection"].Equals("yes", StringComparison.InvariantCultureIgnoreCase))
			{
				SQLConnDil.IntegratedSecurity = true;
			}
			else
			{
				SQLConnDil.UserID = ConnDillist["uid"];
				SQLConnDil.Password = ConnDillist["pwd"];
			}
			SQLConnDil.ApplicationName = ConnDillist["app"];
			SQLConnDil.WorkstationID = ConnDillist["wsid"];

			return SQLConnDil.ConnectionString;
		}

		/// <summary>
		/// Connects to SQL-Server
		/// </summary>
		public void OpenConnection()
		{
			try
			{
				// Once cached, the string is reused, so later changes to the table link are not
				// picked up.
				if (string.IsNullOrEmpty(this.ConnectionString))
				{
					this.ConnectionString = this.BuildConnectionString();
				}
				// Assigning ConnectionString on an open SqlConnection throws, so the string is set
				// only while the connection is closed.
				if (this.SQLConnection.State == ConnectionState.Closed)
				{
					this.SQLConnection.ConnectionString = this.ConnectionString;
					this.SQLConnection.Open();
				}
			}
			catch (Exception e)
			{
				throw new WTDataProviderException("Opening connection to SQL-Server failed.", e);
			}
		}

		/// <summary>
		/// Close connection to database
		/// </summary>
		public void CloseConnection()
		{
			this.SQLConnection.Close();
		}

		/// <summary>
		/// Executes SQL query and fills data table
		/// </summary>
		/// <param name="SQL">SQL query to select table data</param>
		/// <returns>datatable</returns>
		public DataTable OpenDatatable(string SQL)
		{
			try
			{
				using (SqlCommand cmd = new SqlCommand(SQL, this.SQLConnection))
				{
					using (SqlDataReader Reader = cmd.ExecuteReader())
					{
						// DataTable.Load reads every row before the reader is disposed.
						DataTable DT = new DataTable();
						DT.Load(Reader);
						Reader.Close();
						return DT;
					}
				}			
			}
			catch (Exception e)
			{
				throw new WTDataProviderException(
					String.Format("Opening Datatable with query '{0}' failed.", SQL), 
					e);
			}
		}
	}
}
