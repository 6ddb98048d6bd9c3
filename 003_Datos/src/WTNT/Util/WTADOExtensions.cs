/*
 * Works on Jet (Access) databases through ADOX catalogs bound to ADO connections: creating and
 * removing linked tables, ordering tables by key relations, raising autonumber seeds above
 * existing data, copying rows and running SQL. GenericDataSource parses a connection string into
 * type, provider, data source, database and credentials; link and seed code uses it to reach the
 * database behind a link. ADOConnectionAction opens a closed connection and closes it on Dispose;
 * LinkedTablesAction creates links on construction and deletes them on Dispose. Each ADOX
 * operation binds a new Catalog with let_ActiveConnection.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Reflection;

using System.Threading;


using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using ADODB;
using ADOX;
using Property = ADOX.Property;
using System.IO;
using Datos.WTNT.Util.Controls;

namespace Datos.WTNT.Util
{
    public static class WTADOExtensions
    {
        private static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Milliseconds spent so far retrying a delete that failed with "Record is deleted"; it is
        /// static, so one budget is shared by all callers, and it is set back to 0 once a retried
        /// delete succeeds.
        /// </summary>
        private static int TotalDeleteWaitTime = 0;
        

        /// <summary>
        /// Jet OLE DB table property names: Create Link marks a table as a link, Link Datasource
        /// holds the path of a linked Jet file, Link Provider String holds the connection string of
        /// any other linked source, and Remote Table Name is the table's name in that source.
        /// </summary>
        public const string JetOleDb_CreateLink_PropKey = "Jet OLEDB:Create Link";
        public const string JetOleDb_LinkDataSource_PropKey = "Jet OLEDB:Link Datasource";
        public const string JetOleDb_LinkProviderString_PropKey = "Jet OLEDB:Link Provider String";
        public const string JetOleDb_RemoteTableName_PropKey = "Jet OLEDB:Remote Table Name";
        /// <summary>
        /// Schema prefix put before the remote table name when linking to a non-Jet source.
        /// </summary>
        public const string SQL_TableNamePrefix = "dbo.";

        /// <summary>
        /// Does not open connW itself; LinkedTablesAction.Dispose opens it first through
        /// ADOConnectionAction.
        /// </summary>
        public static void RemoveLinkedTable(WTADOConnectionWrapper connW, string linkName)
        {
            var targetADOXCatalog = new CatalogClass();
            targetADOXCatalog.let_ActiveConnection(connW.Connection);
            RemoveLinkedTable(targetADOXCatalog, linkName);
        }

        /// <summary>
        /// One catalog serves all names; a delete that fails for good stops the loop and leaves the
        /// later links in place.
        /// </summary>
        public static void RemoveLinkedTables(WTADOConnectionWrapper connW, string[] linkNames)
        {
            var targetADOXCatalog = new CatalogClass();
            targetADOXCatalog.let_ActiveConnection(connW.Connection);
            foreach (string linkName in linkNames)
            {
                RemoveLinkedTable(targetADOXCatalog, linkName);
            }
        }

        /// <summary>
        /// The link names come from StringExtensions.PrefixNames applied to the prefix and the
        /// original table names.
        /// </summary>
        public static void RemoveLinkedTables(WTADOConnectionWrapper connW, string linkPrefix, string[] origTableNames)
        {
            RemoveLinkedTables(connW, StringExtensions.PrefixNames(linkPrefix, origTableNames));
        }

        /// <summary>
        /// A delete that fails with "Record is deleted" is retried every 500 ms while
        /// TotalDeleteWaitTime is below 5000, so at most 10 retries: after the tenth the budget is
        /// 5000 and the next such failure is rethrown. Any other error is rethrown at once.
        /// </summary>
        private static void RemoveLinkedTable(CatalogClass targetADOXCatalog, string linkName)
        {
            try
            {
                targetADOXCatalog.Tables.Delete(linkName);
            }
            catch (Exception exception)
            {
                if (exception.Message.StartsWith("Record is deleted", StringComparison.InvariantCultureIgnoreCase)
                    && TotalDeleteWaitTime < 5000)
                {
                    TotalDeleteWaitTime += 500;
                    System.Threading.Thread.Sleep(500);
                    RemoveLinkedTable(targetADOXCatalog, linkName);
                    // Reached only after the retried delete succeeded, so the next call starts
                    // with a full budget.
                    TotalDeleteWaitTime = 0;
                }
                else
                {
                    throw exception;
                }

            }

        }

        /// <summary>
        /// With deleteOldIfExists, a table of the same name, matched ignoring case, is deleted
        /// first, so relinking replaces the old link.
        /// </summary>
        private static void AddLinkedTable(CatalogClass targetADOXCatalog, string linkName, string dataDBDatasourceString, string origTableName, bool deleteOldIfExists)
        {
            if (deleteOldIfExists && TableMetaExists(targetADOXCatalog, linkName))
            {
                RemoveLinkedTable(targetADOXCatalog, linkName);
            }
            var tbl = new TableClass();

            tbl.Name = linkName;
            // ParentCatalog is set before any Jet OLEDB property is touched: ADOX exposes
            // provider-specific properties on a new table only once it is tied to a catalog.
            tbl.ParentCatalog = targetADOXCatalog;
            tbl.Properties[JetOleDb_CreateLink_PropKey].Value = true;
            
            // A Jet source is linked by file path under its own table name; any other source gets
            // the connection string as provider string and the dbo. schema, e.g. origTableName
            // Orders links to dbo.Orders.
            if (WTADOConnectionWrapper.IsJetDataSource(dataDBDatasourceString))
            {
                tbl.Properties[JetOleDb_LinkDataSource_PropKey].Value = dataDBDatasourceString;
                tbl.Properties[JetOleDb_RemoteTableName_PropKey].Value = origTableName;
            }
            else
            {
                tbl.Properties[JetOleDb_LinkProviderString_PropKey].Value = dataDBDatasourceString;
                tbl.Properties[JetOleDb_RemoteTableName_PropKey].Value = SQL_TableNamePrefix + origTableName;
            }

            // Append is the step that writes the link into the target database.
            targetADOXCatalog.Tables.Append(tbl);
        }

        /// <summary>
        /// Each link is named linkPrefix + origTableName, e.g. prefix lnk_ and table Orders give
        /// lnk_Orders; an old link of that name is replaced.
        /// </summary>
        private static void AddLinkedTables(CatalogClass catDB, string linkPrefix, string dataDBDatasourceString, string[] origTableNames)
        {
            foreach (string origTableName in origTableNames)
            {
                AddLinkedTable(catDB, linkPrefix + origTableName, dataDBDatasourceString, origTableName, true);
            }
        }

        /// <summary>
        /// Binds to the Access file by path, building its Jet connection string instead of using an
        /// existing wrapper.
        /// </summary>
        public static void AddLinkedTables(string targetAccessDB, string linkPrefix, string dataDBDatasourceString, string[] origTableNames)
        {
            var catDB = new CatalogClass();
            catDB.let_ActiveConnection(MSJetADOConnectionWrapper.GetConnectionString(targetAccessDB));

            AddLinkedTables(catDB, linkPrefix, dataDBDatasourceString, origTableNames);
        }

        /// <summary>
        /// Opens the wrapper's connection before binding the catalog and leaves it open.
        /// </summary>
        public static void AddLinkedTables(WTADOConnectionWrapper connW, string linkPrefix, string dataDBDatasourceString, string[] origTableNames)
        {
            var catDB = new CatalogClass();
            connW.Open();
            catDB.let_ActiveConnection(connW.Connection);
            AddLinkedTables(catDB, linkPrefix, dataDBDatasourceString, origTableNames);
        }

        /// <summary>
        /// linkNames[i] is paired with origTableNames[i], so origTableNames needs at least as many
        /// entries as linkNames; extra original names are ignored.
        /// </summary>
        public static void AddLinkedTables(WTADOConnectionWrapper connW, string[] linkNames, string dataDBDatasourceString, string[] origTableNames)
        {
            var catDB = new CatalogClass();
            connW.Open();
            catDB.let_ActiveConnection(connW.Connection);

            for (int i = 0; i < linkNames.Length; i++)
            {
                AddLinkedTable(catDB, linkNames[i], dataDBDatasourceString, origTableNames[i], true);
            }
        }

        /// <summary>
        /// One-table form of the path-based AddLinkedTables; the link is named linkPrefix +
        /// origTableName.
        /// </summary>
        public static void AddLinkedTable(string targetAccessDB, string linkPrefix, string dataDBDatasourceString, string origTableName)
        {
            AddLinkedTables(targetAccessDB, linkPrefix, dataDBDatasourceString, new string[] { origTableName });
        }

        /// <summary>
        /// Looks for an exact, case-sensitive name among the tables of the Access file and returns
        /// where it links to: the Link Datasource path when that is non-empty, otherwise the Link
        /// Provider String; null when no table has that name.
        /// </summary>
        public static string GetTableLink(this string targetAccessDB, string tableName)
        {
            var catDB = new CatalogClass();

            catDB.let_ActiveConnection(MSJetADOConnectionWrapper.GetConnectionString(targetAccessDB));

            foreach (Table tbl in catDB.Tables)
            {
                if (tbl.Name == tableName)
                {
                    string res = tbl.Properties[JetOleDb_LinkDataSource_PropKey].Value.ToString();
                    if (res == "")
                    {
                        res = tbl.Properties[JetOleDb_LinkProviderString_PropKey].Value.ToString();
                    }
                    return res;
                }
            }

            return null;
        }

        /// <summary>
        /// Creates a new database file at mdbPath from the Jet connection string built for that
        /// path.
        /// </summary>
        public static void CreateMdb(string mdbPath)
        {
            var catDB = new CatalogClass();
            catDB.Create(MSJetADOConnectionWrapper.GetConnectionString(mdbPath));
            catDB = null;
        }

        //from http://msdn.microsoft.com/en-us/library/ms974313.aspx
        public static List<string> GetTablesSortedByRelations(WTADOConnectionWrapper wtadp)
        {
            // Null means no filtering, so every table of type TABLE is returned.
            return GetTablesSortedByRelations(wtadp, null);
        }

        /// <summary>
        /// Orders table names so each table comes after the tables its keys refer to, an order in
        /// which rows can be inserted without breaking foreign keys. Example: Orders refers to
        /// Customers, so whichever is visited first, Customers is added before Orders. Relations
        /// are built afresh on each call, so all processed flags start cleared.
        /// </summary>
        public static List<string> GetTablesSortedByRelations(WTADOConnectionWrapper wtadp, List<string> requestedTableNames)
        {
            List<string> result = new List<string>();
            Dictionary<string, RelatedTables> dependencies 
                = GetRelationships(wtadp.Connection, new List<string>(new string[] { "TABLE" }));

            // Every table starts a depth-first walk; tables placed by an earlier walk are skipped
            // through their processed flag.
            foreach (string s in dependencies.Keys)
            {
                try
                {
                    ProcessTableRelations(dependencies, result, s);
                }
                catch (Exception e)
                {
                    // A related table that has no entry of its own, such as one whose type is not
                    // TABLE, makes the dictionary lookup throw, and that ends here wrapped with
                    // the table name and its RelatedTables text.
                    throw new WTDataException(string.Format("An error has occured when processing relations for table {0}, {1}",
                        s, dependencies[s]), e);
                }
            }

            if (requestedTableNames != null)
            {
                // Walks backwards so RemoveAt does not shift entries still to be checked; kept
                // names stay in dependency order, and the name match is case-sensitive.
                for (int i = result.Count - 1; i >= 0; i--)
                {
                    if (!requestedTableNames.Contains(result[i]))
                    {
                        result.RemoveAt(i);
                    }
                }
            }


            return result;
        }

        /// <summary>
        /// Post-order step: every table tbl refers to is placed first, then tbl itself; a key that
        /// points back at tbl is skipped.
        /// </summary>
        private static void ProcessTableRelations(Dictionary<string, RelatedTables> from, List<string> to, string tbl)
        {
            if (!from[tbl].processed)
            {
                // Set before the related tables are visited, so tables that refer to each other
                // are not revisited. The flag lives in the dictionary, so one dictionary sorts once.
                from[tbl].processed = true;
                foreach (string relatedTable in from[tbl].TableNames)
                {
                    if (relatedTable != tbl)
                    {
                        ProcessTableRelations(from, to, relatedTable);
                    }
                }
                to.Add(tbl);
            }
        }

        /// <summary>
        /// Finds relationships of the tables in the requestedTableTypes
        /// </summary>
        /// <returns>Table names mapped to the tables they are related to</returns>
        public static Dictionary<string, RelatedTables> GetRelationships(ADODB.ConnectionClass connection, List<string> requestedTableTypes)
        {
            // Gives one entry per table whose ADOX Type is in requestedTableTypes, listing the
            // RelatedTable of each of its keys. Keys without a related table add nothing, and a
            // table with two keys to the same table lists it twice.
            Dictionary<string, RelatedTables> result = new Dictionary<string, RelatedTables>();

            Catalog cat = new CatalogClass();
            cat.let_ActiveConnection(connection);

            Tables tables = cat.Tables;

            foreach (Table tbl in tables)
            {
                if (requestedTableTypes.Contains(tbl.Type))
                {
                    Keys keys = tbl.Keys;
                    result.Add(tbl.Name, new RelatedTables());
                    // A COMException while reading keys keeps the table in the result with the
                    // relations collected up to that point.
                    try
                    {
                        if (keys.Count > 0)
                        {
                            foreach (Key key in keys)
                            {
                                if (key.RelatedTable != null && key.RelatedTable.Length > 0)
                                {
                                    result[tbl.Name].AddRelation(key.RelatedTable);
                                }
                            }
                        }
                    }
                    catch (System.Runtime.InteropServices.COMException)//happens with some types of tables, unable to reproduce at will however
                    {
                        Console.WriteLine("\t\t\t The COM shit happens!!!");
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Matches by name ignoring case, on a new catalog bound to the wrapper's connection.
        /// </summary>
        internal static bool TableMetaExists(WTADOConnectionWrapper wtadp, string tableName)
        {
            Catalog c = new CatalogClass();
            c.let_ActiveConnection(wtadp.Connection);

            return TableMetaExists(c, tableName);
        }

        private static bool TableMetaExists(Catalog cat, string tableName)
        {
            Tables tables = cat.Tables;

            foreach (ADOX.Table table in tables)
            {
                if (table.Name.Equals(tableName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Finds tableName by exact, case-sensitive name and describes the source behind it. A link
        /// with a non-empty Link Datasource gives a GenericDataSource for that bare path, which
        /// parses as MSJet; otherwise the Link Provider String is parsed. A table that is neither
        /// LINK nor PASS-THROUGH, or a missing name, gives ArgumentException; COM errors while
        /// reading properties become WTCOMInteropException.
        /// </summary>
        public static GenericDataSource GetLinkDataSource(MSJetADOConnectionWrapper connWrapper, string tableName)
        {
            var cat = new CatalogClass();
            cat.let_ActiveConnection(connWrapper.Connection);
            Tables tables = cat.Tables;
            foreach (Table tbl in tables)
            {
                if (tbl.Name == tableName)
                {
                    try
                    {
                        if (tbl.Type == "LINK" || tbl.Type == "PASS-THROUGH")
                        {
                            if (ADOXPropertiesContains(tbl.Properties, JetOleDb_LinkDataSource_PropKey)
                                && ((string) tbl.Properties[JetOleDb_LinkDataSource_PropKey].Value).Length > 0)
                            {
                                    return
                                        new GenericDataSource(
                                            (string) tbl.Properties[JetOleDb_LinkDataSource_PropKey].Value);
                            }
                            return
                                new GenericDataSource((string) tbl.Properties[JetOleDb_LinkProviderString_PropKey].Value);
                        }

                        // Thrown inside the try but not caught there, since only COMException is
                        // caught.
                        throw new ArgumentException(string.Format("The requested name {0} is not a link for {1}", tableName, connWrapper.Datasource));
                    }
                    catch (System.Runtime.InteropServices.COMException e)
                    {
                        throw new WTCOMInteropException(
                            string.Format("An error when retrieving property {0} is occured", JetOleDb_LinkDataSource_PropKey), e);
                    }
                }
            }
            throw new ArgumentException(string.Format("The requested link name is not found: {0} for {1}", tableName, connWrapper.Datasource));
        }

        /// <summary>
        /// True when both strings name the same server or file and the same database, ignoring case
        /// and provider; see GenericDataSource.Equals.
        /// </summary>
        public static bool IsSameDataSourceLocation(string connString1, string connString2)
        {
            return new GenericDataSource(connString1).Equals(new GenericDataSource(connString2));
        }

        /// <summary>
        /// Linear, case-sensitive search of an ADOX property collection by name.
        /// </summary>
        private static bool ADOXPropertiesContains(ADOX.Properties properties, string propName)
        {
            foreach (Property property in properties)
            {
                if (property.Name == propName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Raises each Autoincrement column's seed to MAX(column) + 1 when the seed is lower.
        /// Example: MAX(ID) = 41 gives 42, so seed 40 becomes 42 and seed 42 is left alone; an
        /// empty table gives DBNull and thus 1. A table that cannot be found is logged and skipped
        /// unless throwOnMissingTable is set.
        /// </summary>
        public static void FixSequence(WTADOConnectionWrapper connw, string tableName, bool throwOnMissingTable)
        {
            bool autonumberExists = false;
            bool isAutonumberField = false;
            WTADOConnectionWrapper connwCurrent = connw;
            //first, determine whto is the target
            Catalog cat = new CatalogClass();
            cat.let_ActiveConnection(connw.Connection);

            Table tbl = null;

            try
            {
                tbl = cat.Tables[tableName];
            }
            catch (Exception)
            {
                log.Error("Error! Table {0} missed", tableName);
                if (throwOnMissingTable)
                {
                    throw;
                }
            }


            if (tbl != null)
            {
                // For a link the seed lives in the source database, so connwCurrent becomes a
                // wrapper for it; this path casts connw to MSJetADOConnectionWrapper. A linked Jet
                // file keeps connw's system database; any other source gets an MSSQL wrapper built
                // from its OLE DB string.
                if (tbl.Type == "LINK" || tbl.Type == "PASS-THROUGH")
                {
                    var ds = GetLinkDataSource((MSJetADOConnectionWrapper)connw, tableName);

                    if (ds.ConnectionType == ConnectionTypes.MSJet)
                    {
                        connwCurrent = new MSJetADOConnectionWrapper(ds.Datasource, ((MSJetADOConnectionWrapper)connw).SystemDB);
                    }
                    else
                    {
                        connwCurrent = new MSSQLADOConnectionWrapper(ds.OleDbConnectionString);
                    }
                }

                // Opens connwCurrent for the loop if it was closed and closes it again afterwards.
                using (ADOConnectionAction.GetInstance(connwCurrent))
                {
                    foreach (ADOX.Column column in tbl.Columns)
                    {
                        try
                        {
                            // A column whose Autoincrement property cannot be read as bool is
                            // treated as a plain column and the error is logged.
                            isAutonumberField = (bool)column.Properties["Autoincrement"].Value;
                        }
                        catch (Exception ex)
                        {
                            isAutonumberField = false;
                            log.Error(string.Format("Error happened (could not check Autoincrement property for table {0})", tableName), ex);
                        }
                        if (isAutonumberField)
                        {
                            autonumberExists = true;
                            int currSeed = 0;
                            try
                            {
                                // An unreadable seed counts as 0, so the update runs whenever MAX
                                // + 1 is above 0, including an empty table with newSeed 1.
                                currSeed = (int)column.Properties["Seed"].Value;
                            }
                            catch (Exception ex)
                            {
                                currSeed = 0;
                                log.Error(string.Format("Error happened (could not check Seed property for table {0})", tableName), ex);
                            }

                            log.Info("Autonumber field found: '{0}', current seed={1}", column.Name, currSeed);

                            try
                            {
                                // The query runs through connw under the local name tableName,
                                // which also reaches the rows of a linked table.
                                var rs = (Recordset)connw.GetDataSet(string.Format("SELECT MAX({0}) + 1 FROM {1};", column.Name, tableName));
                                var rows = (object[,])rs.GetRows(-1);

                                // The cast expects the provider to return MAX + 1 as an int.
                                int newSeed = (rows[0, 0] is DBNull) 
                                    ? 1 
                                    : (int)rows[0, 0];

                                rs.Close(); 

                                if (currSeed >= newSeed)
                                {
                                    log.Info("No seed update is required");
                                }
                                else
                                {
                                    log.Info("Updating sequence seed to {0}", newSeed);

                                    if (connwCurrent is MSJetADOConnectionWrapper)
                                    {
                                        // For a linked Jet table the seed is set in the source
                                        // file's catalog, on the column of the same name in the
                                        // table named by the link's Remote Table Name.
                                        if (connwCurrent != connw)
                                        {
                                            Catalog srcCat = new CatalogClass();
                                            srcCat.let_ActiveConnection(connwCurrent.Connection);
                                            srcCat.Tables[(string)tbl.Properties[JetOleDb_RemoteTableName_PropKey].Value]
                                                .Columns[column.Name].Properties["Seed"].Value = newSeed;
                                        }
                                        else
                                        {
                                            // Local Jet table: setting the ADOX Seed property on
                                            // the column is enough.
                                            column.Properties["Seed"].Value = newSeed;
                                        }
                                    }
                                    else
                                    {
                                        // Non-Jet sources change the seed through the wrapper's
                                        // own SetSequenceSeed, passing the local table name.
                                        connwCurrent.SetSequenceSeed(tableName, column.Name, newSeed);
                                    }

                                    log.Info("Sequence successfully updated");
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure in reading or writing the seed is logged and rethrown,
                                // ending the loop over the remaining columns.
                                log.Error("Error happened", ex);
                                throw ex;
                            }
                        }
                    }
                }
                if (!autonumberExists)
                {
                    log.Debug("No autonumber fields is found");
                }
            }
        }

        /// <summary>
        /// Tables are processed one at a time, each in its own ADOConnectionAction scope, so a
        /// closed connw is opened and closed again for every table.
        /// </summary>
        public static void FixSequence(WTADOConnectionWrapper connw, string[] tableNames, bool throwOnMissingTable)
        {
            foreach (string tableName in tableNames)
            {
                log.Info("Fixing sequence for {0}", tableName);
                using (ADOConnectionAction.GetInstance(connw))
                {
                    FixSequence(connw, tableName, throwOnMissingTable);
                }
            }
        }

        /// <summary>
        /// In the default statement and in customSQL, {0} is tableFrom, {1} tableTo and {2} the
        /// field list, * when empty. With primaryField, rows whose key already exists in tableTo
        /// are skipped. Example: A, B and primaryField ID give INSERT INTO B SELECT * FROM A WHERE
        /// ID NOT IN (SELECT ID FROM B);
        /// </summary>
        public static void TransferTableData(WTADOConnectionWrapper connw, string tableFrom, string tableTo, 
            string customSQL = "", string fields = "", string primaryField = "")
        {
            if (fields.Length == 0)
            {
                fields = "*";
            }
            var sql = customSQL.Length == 0 
                ? @"INSERT INTO {1} SELECT {2} FROM {0}"
                : customSQL;

            if (primaryField.Length > 0)
            {
                sql += string.Format(" WHERE {0} NOT IN (SELECT {0} FROM {1})", primaryField, tableTo);
            }
            
            // The WHERE clause is appended before this second Format, so its table name is already
            // filled in; the semicolon ends the statement.
            connw.ExecuteNonQuery(string.Format(sql + ";", tableFrom, tableTo, fields));

        }

        /// <summary>
        /// Runs sql with adAsyncFetchNonBlocking and returns the ADODB Recordset as object;
        /// FixSequence casts it back and closes it.
        /// </summary>
        internal static object GetDataSet(WTADOConnectionWrapper connw, string sql)
        {
            object ret;
            var rs = connw.Connection.Execute(sql, out ret, (int)ExecuteOptionEnum.adAsyncFetchNonBlocking);
            return rs;
        }

        /// <summary>
        /// Runs sql with adExecuteNoRecords and returns the affected record count. A first failure
        /// closes and reopens the connection and runs the statement once more; if that fails too,
        /// the exception reaches the caller.
        /// </summary>
        internal static int ExecuteNonQuery(WTADOConnectionWrapper connw, string sql)
        {
            log.Debug("Executing command '{0}'\n", sql);
            object ret;
            try
            {
                connw.Connection.Execute(sql, out ret, (int)ExecuteOptionEnum.adExecuteNoRecords);
            }
            catch (Exception ex)
            {
                log.Debug("An error while executing non-query has occured: {0}", ex.Message);
                log.Debug("Looks like Access' IDENTITY_INSERT bug, re-opening the connection and performing one more attempt");
                connw.Close();
                connw.Open(); connw.Connection.Execute(sql, out ret, (int)ExecuteOptionEnum.adExecuteNoRecords);
            }
            log.Debug("Query affected {0} records", ret, 0);
            return Convert.ToInt32(ret);
        }

    }

    /// <summary>
    /// Scope for work on a wrapper connection, meant for a using block: GetInstance opens the
    /// connection only if it was closed, and Dispose closes it only then, so a connection the
    /// caller opened stays open.
    /// </summary>
    public class ADOConnectionAction : IDisposable
    {
        private static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Set by GetInstance when it had to open the connection itself.
        /// </summary>
        private bool CloseAfterCompletion;
        /// <summary>
        /// Takes effect only together with CloseAfterCompletion: Dispose then waits 6000 ms after
        /// closing.
        /// </summary>
        private bool SleepAfterCompletion;

        private WTADOConnectionWrapper ConnW { get; set; }

        private ADOConnectionAction(WTADOConnectionWrapper connw, bool sleepAfterCompletion = false, bool closeAfterCompletion = false)
        {
            ConnW = connw;
            SleepAfterCompletion = sleepAfterCompletion;
        }

        /// <summary>
        /// An exception from Open propagates to the caller, and no instance is returned.
        /// </summary>
        public static ADOConnectionAction GetInstance(WTADOConnectionWrapper connw, bool sleepAfterCompletion = false, bool restoreClosedAfterCompletion = false)
        {
            var res = new ADOConnectionAction(connw, sleepAfterCompletion, restoreClosedAfterCompletion);

            try
            {
                if (!res.ConnW.IsOpened)
                {
                    log.Debug("ADOConnection is closed, opening it and marking for close after usage");
                    res.CloseAfterCompletion = true;
                    res.ConnW.Open();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        public void Dispose()
        {
            if (CloseAfterCompletion)
            {
                log.Debug("Closing ADOConnection");
                ConnW.Close();
                if (SleepAfterCompletion)
                {
                    log.Debug("Thread sleep 6000ms while synchronizing changes among connections");
                    Thread.Sleep(6000);
                }
                    
            }
        }
    }

    /// <summary>
    /// Links exist for the life of a using block: GetInstance creates them and Dispose deletes
    /// them. linkNames[i] links to linkedTableNames[i] in the source given by
    /// linkedDBDatasourceString.
    /// </summary>
    public class LinkedTablesAction : IDisposable
    {

        private WTADOConnectionWrapper ConnW { get; set; }
        private string[] LinkNames { get; set; }
        private string LinkedDBDatasourceString { get; set; }
        private string[] LinkedTableNames { get; set; }

        private LinkedTablesAction(WTADOConnectionWrapper connW, string[] linkNames, string linkedDBDatasourceString, string[] linkedTableNames)
        {
            ConnW = connW;
            LinkNames = linkNames;
            LinkedDBDatasourceString = linkedDBDatasourceString;
            LinkedTableNames = linkedTableNames;
        }

        /// <summary>
        /// Opens the connection for the linking if needed, then waits SleepTime ms, none for 0,
        /// after the connection scope has ended.
        /// </summary>
        private void LinkTables(int SleepTime)
        {
            using (ADOConnectionAction.GetInstance(ConnW, false))
            {
                WTADOExtensions.AddLinkedTables(ConnW, LinkNames, LinkedDBDatasourceString, LinkedTableNames);
            }
            if (SleepTime != 0)
            {
                Thread.Sleep(SleepTime);
            }
        }

        private void LinkTables()
        {
            // Default wait of 6000 ms before GetInstance returns.
            LinkTables(6000);
        }

        /// <summary>
        /// Returns only after the links exist and the wait has passed.
        /// </summary>
        public static LinkedTablesAction GetInstance(WTADOConnectionWrapper connW, string[] linkNames, string linkedDBDatasourceString, string[] linkedTableNames)
        {
            LinkedTablesAction result = new LinkedTablesAction(connW, linkNames, linkedDBDatasourceString, linkedTableNames);
            result.LinkTables();
            return result;
        }



        /// <summary>
        /// Deletes the links named in GetInstance, opening the connection for that if it is closed.
        /// </summary>
        public void Dispose()
        {
            using (ADOConnectionAction.GetInstance(ConnW, false))
            {
                WTADOExtensions.RemoveLinkedTables(ConnW, LinkNames);
            }
        }
    }

    /// <summary>
    /// Parses a connection string into its parts and rebuilds OLE DB, SQL client, ODBC and Oracle
    /// connection strings from them.
    /// </summary>
    public class GenericDataSource : System.IEquatable<GenericDataSource>
    {
        public bool IsIntegratedSecurity = false;

        public ConnectionTypes ConnectionType { get; private set; }
        
        /// <summary>
        /// ODBC gets Trusted_Connection=Yes with no trailing semicolon; OleDb, SQLClient and Oracle
        /// get Integrated Security=SSPI with one; any other type, or isIntegratedSecurity false,
        /// gets an empty string.
        /// </summary>
        public static string GetIntegratedSecurityString(ConnectionTypes ct, bool isIntegratedSecurity)
        {
            if (ct == ConnectionTypes.ODBC)
            {
                if (isIntegratedSecurity)
                {
                    return @"Trusted_Connection=Yes";
                }
            }
            if (isIntegratedSecurity)
            {
                if (ct == ConnectionTypes.OleDb || ct == ConnectionTypes.SQLClient || ct == ConnectionTypes.Oracle)
                {
                    return @"Integrated Security=SSPI;";
                }
            }
            return "";
        }

        /// <summary>
        /// Gives the User Id and Password pair only when integrated security is off and userId is
        /// non-empty, and only for ODBC, OleDb, SQLClient and Oracle; otherwise an empty string.
        /// </summary>
        public static string GetAuthString(ConnectionTypes ct, string userId = "", string password = "", bool isIntegratedSecurity = false)
        {
            bool CreateNonIntegratedString = !isIntegratedSecurity && !string.IsNullOrEmpty(userId);

            if (CreateNonIntegratedString)
            {
                if (ct == ConnectionTypes.ODBC || ct == ConnectionTypes.OleDb || ct == ConnectionTypes.SQLClient || ct == ConnectionTypes.Oracle)
                {
                    return string.Format("User Id={0};Password={1};", userId, password);
                }
            }
            return "";
        }

        public string ConnectionString = "";
        public string Provider = "";
        public string Datasource = "";
        public string Database = "";
        public string SystemDb = "";
        public string UserId = "";
        public string Password = "";

        /// <summary>
        /// The first match sets the type: DRIVER= means ODBC, PROVIDER= means OleDb, Data Source=
        /// together with Initial Catalog= means SQLClient, and anything else is MSJet with the
        /// whole string as data source. Example: Provider=SQLOLEDB;Data Source=srv;Initial
        /// Catalog=db is OleDb with Provider SQLOLEDB, since PROVIDER= is tested before the SQL
        /// client case.
        /// </summary>
        public GenericDataSource(string connectionString)
        {
            ConnectionString = connectionString;
            Provider = "";
            DbConnectionStringBuilder ConnStringParser = null;

            ConnectionType = ConnectionTypes.MSJet;

            if (connectionString.ToUpperInvariant().Contains("DRIVER="))
            {
                ConnStringParser = new OdbcConnectionStringBuilder(connectionString);
                ConnectionType = ConnectionTypes.ODBC;
                Provider = (ConnStringParser as OdbcConnectionStringBuilder).Driver;
            }
            else if (connectionString.ToUpperInvariant().Contains("PROVIDER="))
            {
                ConnStringParser = new OleDbConnectionStringBuilder(connectionString);
                ConnectionType = ConnectionTypes.OleDb;
                Provider = (ConnStringParser as OleDbConnectionStringBuilder).Provider;
            }
            else if (connectionString.IndexOf("Data Source=", StringComparison.InvariantCultureIgnoreCase) > -1 &&
                connectionString.IndexOf("Initial Catalog=", StringComparison.InvariantCultureIgnoreCase) > -1)
            {
                ConnStringParser = new SqlConnectionStringBuilder(connectionString);
                ConnectionType = ConnectionTypes.SQLClient;
                Provider = "SQL Server";
            }

            if (ConnStringParser == null)
            {
                Datasource = connectionString;
            }
            else
            {

                // Data Source takes precedence over Server, and only the Data Source value is
                // passed through StringExtensions.UnwrapQuotes.
                if (ConnStringParser.ContainsKey("Data Source"))
                {
                    Datasource = StringExtensions.UnwrapQuotes((string)ConnStringParser["Data Source"]);
                }
                else if (ConnStringParser.ContainsKey("Server"))
                {
                    Datasource = (string)ConnStringParser["Server"];
                }

                // Database takes precedence over Initial Catalog; with neither, Database stays
                // empty.
                if (ConnStringParser.ContainsKey("Database"))
                {
                    Database = (string)ConnStringParser["Database"];
                }
                else if (ConnStringParser.ContainsKey("Initial Catalog"))
                {
                    Database = (string)ConnStringParser["Initial Catalog"];
                }
                else
                {
                    Database = "";
                }
            }

            // Integrated security is recognised per type: ODBC Trusted_Connection=Yes and OleDb
            // Integrated Security=SSPI, both ignoring case, and for SQLClient the builder's
            // Integrated Security value read as bool; for MSJet it stays false.
            if ((ConnectionType == ConnectionTypes.ODBC)
                &&
                (ConnStringParser.ContainsKey("Trusted_Connection")
                 && ((string)ConnStringParser["Trusted_Connection"]).Equals("Yes", StringComparison.InvariantCultureIgnoreCase)))
            {
                IsIntegratedSecurity = true;
            }
            else if ((ConnectionType == ConnectionTypes.OleDb)
                     &&
                     (ConnStringParser.ContainsKey("Integrated Security")
                      && ((string) ConnStringParser["Integrated Security"]).Equals("SSPI", StringComparison.InvariantCultureIgnoreCase)))
            {
                IsIntegratedSecurity = true;
            }
            else if ((ConnectionType == ConnectionTypes.SQLClient)
                     &&
                     (ConnStringParser.ContainsKey("Integrated Security")))
            {
                IsIntegratedSecurity = (bool)ConnStringParser["Integrated Security"];
            }

            if (ConnStringParser != null)
            {
                // Credentials are read only without integrated security; otherwise UserId and
                // Password stay empty.
                if (!IsIntegratedSecurity)
                {
                    if (ConnStringParser.ContainsKey("User Id"))
                    {
                        UserId = ConnStringParser["User Id"] as string;
                    }
                    if (ConnStringParser.ContainsKey("Password"))
                    {
                        Password = ConnStringParser["Password"] as string;
                    }
                }

                // The Jet system database is read for any parsed type, so a Jet OLE DB string
                // carries it into SystemDb.
                if (ConnStringParser.ContainsKey("Jet OLEDB:System Database"))
                {
                    SystemDb = ConnStringParser["Jet OLEDB:System Database"] as string;
                }
            }
        }

        /// <summary>
        /// True only for a bare string, typed MSJet, that is not an existing file; a parsed
        /// connection string never counts as not found.
        /// </summary>
        public bool DataSourceNotFound
        {
            get
            {
                return ConnectionType == ConnectionTypes.MSJet && !IsAccess;
            }
        }

        /// <summary>
        /// Treats Datasource as a file path and checks the file system on every call.
        /// </summary>
        public bool IsAccess
        {
            get
            {
                return File.Exists(Datasource);
            }
        }

        /// <summary>
        /// Case-sensitive substring tests on Provider; for ODBC strings Provider holds the Driver
        /// value, and for SQLClient strings it is set to SQL Server.
        /// </summary>
        public bool IsSQL
        {
            get
            {
                return Provider.Contains("SQL Server")
                       || Provider.Contains("SQLNCLI")
                       || Provider.Contains("SQL Native Client")
                       || Provider.Contains("SQL Server Native Client");
            }
        }

        public bool IsOracle
        {
            get
            {
                // Oracle is matched as a substring, msdaora only as the exact value.
                return Provider.Contains("Oracle") || Provider == "msdaora";
            }
        }

        /// <summary>
        /// Always names the SQLOLEDB provider and quotes the data source; FixSequence builds its
        /// MSSQL wrapper for a linked non-Jet source from this string.
        /// </summary>
        public string OleDbConnectionString
        {
            get
            {
                return string.Format(@"Provider=SQLOLEDB;Data Source='{0}';Initial Catalog={1};{2}", Datasource, Database, GetIntegratedSecurityString(ConnectionTypes.OleDb, IsIntegratedSecurity));
            }
        }

        public string SQLConnectionString
        {
            get
            {
                return string.Format(@"Server={0};Database={1};{2}", Datasource, Database, GetIntegratedSecurityString(ConnectionTypes.SQLClient, IsIntegratedSecurity));
            }
        }

        /// <summary>
        /// An existing Access file gives its bare path; SQL sources get an ODBC-prefixed string for
        /// the SQL Server driver; anything else throws NotImplementedException.
        /// </summary>
        public string OdbcConnectionString {
            get
            {
                if (IsAccess)
                {
                    return Datasource;
                }
                else if (IsSQL)
                {
                    return string.Format(@"ODBC;DRIVER=SQL Server;SERVER={0};DATABASE={1};APP=LanriNor;{2}", Datasource, Database, GetIntegratedSecurityString(ConnectionTypes.ODBC, IsIntegratedSecurity));
                }
                else
                {
                    throw new NotImplementedException("ODBC connection string is supported for Access and MS SQL only");
                }
            }
        }

        public string OracleConnectionString
        {
            get
            {
                return string.Format(@"Data Source={0};{1}", Datasource, GetIntegratedSecurityString(ConnectionTypes.Oracle, IsIntegratedSecurity));
            }
        }

        public ADODB.ConnectionClass GetConnection()
        {
            return null;
        }

        #region IEquatable<GenericDataSource> Members

        /// <summary>
        /// Equal when both data sources are non-empty and data source and database match ignoring
        /// case; type, provider and credentials are not compared. Two bare Jet paths compare by
        /// path alone, since both have an empty Database.
        /// </summary>
        public bool Equals(GenericDataSource other)
        {
            return Datasource.Length > 0 && other.Datasource.Length > 0 &&
                Database.Equals(other.Database, StringComparison.InvariantCultureIgnoreCase) &&
                Datasource.Equals(other.Datasource, StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion

        public override string ToString()
        {
            return string.Format(@"GenericDataSource: {0} {1}", Datasource, Database);
        }
    }

    /// <summary>
    /// Relations of one table as collected by GetRelationships; processed is the visit flag of the
    /// depth-first sort in ProcessTableRelations.
    /// </summary>
    public class RelatedTables
    {
        internal bool processed;

        public List<string> TableNames { get; private set; }

        public RelatedTables()
        {
            TableNames = new List<string>();
            processed = false;
        }
        
        public bool HasRelatedTables
        {
            get { return TableNames.Count > 0; }
        }

        public void AddRelation(string relatedTableName)
        {
            TableNames.Add(relatedTableName);
        }
        
        /// <summary>
        /// Example: TableNames A and B, not yet visited, give related tables = { A B }, not
        /// processed.
        /// </summary>
        public override string ToString() {
            string result = "related tables = { ";
            foreach (string s in TableNames)
            {
                result = result + s + " ";
            }
            return result 
                    + "}, " 
                    + (processed ? "" : "not ") 
                    + "processed";
        }
    }

    /// <summary>
    /// Per-database naming data: the base has an empty catalog and an empty version table name, and
    /// each subclass sets both for its database.
    /// </summary>
    public class DataDbSpecificInfo
    {
        private string _Catalog;
        
        public DataDbSpecificInfo()
        {
            Catalog = "";
        }

        public virtual string Catalog
        {
            get { return _Catalog; }
            set { _Catalog = value; }
        }

        public virtual string WTVersionTableName
        {
            get { return ""; }
        }
    }

    /// <summary>
    /// Catalog WNCData, with WinNC as the version table name.
    /// </summary>
    public class WNCDataDbSpecificInfo : DataDbSpecificInfo
    {
        public WNCDataDbSpecificInfo()
        {
            Catalog = "WNCData";
        }

        public override string WTVersionTableName
        {
            get
            {
                return "WinNC";
            }
        }

    }

    /// <summary>
    /// Catalog and version table name are both WTData.
    /// </summary>
    public class WTDataDbSpecificInfo : DataDbSpecificInfo
    {
        public WTDataDbSpecificInfo()
        {
            Catalog = "WTData";
        }

        public override string WTVersionTableName
        {
            get
            {
                return "WTData";
            }
        }
    }
}
