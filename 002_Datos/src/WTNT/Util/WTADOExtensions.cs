/*
 * Works on Access/Jet database metadata through ADOX catalogs bound to ADO connections. It creates
 * .mdb files, adds, finds and removes linked tables, and reads key relationships to order tables
 * so referenced tables come before the tables that refer to them. It also moves autonumber seeds
 * past stored data and runs SQL on a wrapper's connection. Most methods build a new Catalog for
 * each call and point it either at a wrapper's connection or at a Jet connection string built from
 * a file path. Adding a link removes any old link of that name first. Removing a link retries with
 * short sleeps while Jet reports the record as deleted, counting the wait in one static field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ADODB;
using ADOX;
using System.IO;



namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    static public class WTADOExtensions
    {
        

        /// <summary>
        /// Jet OLE DB provider property names that AddLinkedTable sets on a new ADOX table to make
        /// it a link, and that the lookup methods read back.
        /// </summary>
        public const string JetOleDb_CreateLink_PropKey = "Jet OLEDB:Create Link";
        public const string JetOleDb_LinkDataSource_PropKey = "Jet OLEDB:Link Datasource";
        public const string JetOleDb_LinkProviderString_PropKey = "Jet OLEDB:Link Provider String";
        public const string JetOleDb_RemoteTableName_PropKey = "Jet OLEDB:Remote Table Name";
        /// <summary>
        /// Put before the remote table name when the link points at a non-Jet source, so Orders is
        /// linked as dbo.Orders.
        /// </summary>
        public const string SQL_TableNamePrefix = "dbo.";

        /// <summary>
        /// Logger named after this class; FixSequence and ExecuteNonQuery write to it.
        /// </summary>
        private static readonly Logger log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        #region Removing linked tables

        /// <summary>
        /// Binds a new catalog to the wrapper's current connection without opening it, unlike the
        /// AddLinkedTables overloads that take a wrapper.
        /// </summary>
        public static void RemoveLinkedTable(WTADOConnectionWrapper connW, string linkName)
        {
            Catalog catDB = new Catalog();
            catDB.ActiveConnection = connW.Connection;
            RemoveLinkedTable(catDB, linkName);
        }

        /// <summary>
        /// One catalog serves every name. The first failing delete ends the loop, and the deletions
        /// before it stay done.
        /// </summary>
        public static void RemoveLinkedTables(WTADOConnectionWrapper connW, string[] linkNames)
        {
            Catalog catDB = new Catalog();
            catDB.ActiveConnection = connW.Connection;

            foreach (string linkName in linkNames)
                RemoveLinkedTable(catDB, linkName);

        }

        public static void RemoveLinkedTables(WTADOConnectionWrapper connW, string linkPrefix, string[] origTableNames)
        {
            RemoveLinkedTables(connW, StringExtensions.PrefixNames(linkPrefix, origTableNames));

            
        }
        /// <summary>
        /// Shared by every call, this counts the total sleep spent retrying deletes and is set back
        /// to 0 after a retry succeeds.
        /// </summary>
        static int TotalDeleteWaitTime = 0;
        /// <summary>
        /// A delete that fails with a message starting "Record is deleted" is retried after 500 ms
        /// while the total is under 5000. Checks at 0, 500 and so on up to 4500 allow ten retries
        /// and 5000 ms of sleep before the error is rethrown. Any other error is rethrown at once.
        /// </summary>
        private static void RemoveLinkedTable(Catalog targetADOXCatalog, string linkName)
        {
            try
            {
                targetADOXCatalog.Tables.Delete(linkName);
            }
            catch (Exception e)
            {
                if (e.Message.StartsWith("Record is deleted",StringComparison.InvariantCultureIgnoreCase) &&
                    TotalDeleteWaitTime < 5000)
                {
                    TotalDeleteWaitTime += 500;
                    System.Threading.Thread.Sleep(500);
                    RemoveLinkedTable(targetADOXCatalog, linkName);
                    TotalDeleteWaitTime = 0;
                }
                else
                    throw e;
            }
        }

        #endregion

        #region Adding linked tables

        /// <summary>
        /// With deleteOldIfExists, a table of the same name, matched ignoring case, is deleted
        /// first so the new link takes its place. A Jet source is linked through Link Datasource
        /// with the table name unchanged; any other source goes through Link Provider String with
        /// dbo. before the name.
        /// </summary>
        private static void AddLinkedTable(Catalog targetADOXCatalog, 
            string linkName, 
            string dataDBDatasourceString, 
            string origTableName,
            bool deleteOldIfExists)
        {
            if (deleteOldIfExists && TableMetaExists(targetADOXCatalog, linkName))
                RemoveLinkedTable(targetADOXCatalog, linkName);

            
            Table tableLink = new TableClass();
            tableLink.Name = linkName;
            tableLink.ParentCatalog = targetADOXCatalog;
            tableLink.Properties[JetOleDb_CreateLink_PropKey].Value = true;

            if (WTADOConnectionWrapper.IsJetDataSource(dataDBDatasourceString))
            {
                tableLink.Properties[JetOleDb_LinkDataSource_PropKey].Value = dataDBDatasourceString;
                tableLink.Properties[JetOleDb_RemoteTableName_PropKey].Value = origTableName;
            }
            else
            {
                tableLink.Properties[JetOleDb_LinkProviderString_PropKey].Value = dataDBDatasourceString;
                tableLink.Properties[JetOleDb_RemoteTableName_PropKey].Value = SQL_TableNamePrefix + origTableName;
            }


            targetADOXCatalog.Tables.Append(tableLink);
        }

        /// <summary>
        /// Each link is named prefix plus original name, so prefix lnk_ and table Orders give
        /// lnk_Orders. Any old link of that name is replaced.
        /// </summary>
        private static void AddLinkedTables(Catalog catDB,
            string linkPrefix,
            string dataDBDatasourceString,
            string[] origTableNames)
        {
            foreach (string tableName in origTableNames)
                AddLinkedTable(catDB, linkPrefix + tableName, dataDBDatasourceString, tableName, true);
        }


        /// <summary>
        /// The catalog connects to the Jet file path directly, not through a wrapper.
        /// </summary>
        public static void AddLinkedTables(string targetAccessDB,
            string linkPrefix,
            string dataDBDatasourceString,
            string[] origTableNames)
        {
            Catalog catDB = new Catalog();
            catDB.ActiveConnection = MSJetADOConnectionWrapper.GetConnectionString(targetAccessDB);

            AddLinkedTables(catDB, linkPrefix, dataDBDatasourceString, origTableNames);
        }

        /// <summary>
        /// The wrapper is opened here before its connection is handed to the catalog.
        /// </summary>
        public static void AddLinkedTables(WTADOConnectionWrapper connW,
            string linkPrefix,
            string dataDBDatasourceString,
            string[] origTableNames)
        {
            Catalog catDB = new Catalog();
            connW.Open();
            catDB.ActiveConnection = connW.Connection;         
            AddLinkedTables(catDB, linkPrefix, dataDBDatasourceString, origTableNames);

            
        }

        /// <summary>
        /// Names are paired by index, so origTableNames needs at least as many entries as
        /// linkNames; extra original names are ignored.
        /// </summary>
        public static void AddLinkedTables(WTADOConnectionWrapper connW, string[] linkNames, string dataDBDatasourceString, string[] origTableNames)
        {
            Catalog catDB = new Catalog();
            connW.Open();
            catDB.ActiveConnection = connW.Connection;

            for (int i = 0; i < linkNames.Length; i++)
            {
                AddLinkedTable(catDB, linkNames[i], dataDBDatasourceString, origTableNames[i], true);
            }
        }

        public static void AddLinkedTable(string targetAccessDB, string linkPrefix, string dataDBDatasourceString, string origTableName)
        {
            AddLinkedTables(targetAccessDB, linkPrefix, dataDBDatasourceString, new string[] { origTableName });
        }

        /// <summary>
        /// Matches the name exactly, case included. It returns the Jet link source or, when that is
        /// empty, the provider string, and returns null if no table has the name.
        /// </summary>
        public static string GetTableLink(string targetAccessDB, string tableName)
        {
            Catalog catDB = new Catalog();
            catDB.ActiveConnection = MSJetADOConnectionWrapper.GetConnectionString(targetAccessDB);

            foreach (Table tbl in catDB.Tables)
            {
                if (tbl.Name == tableName)
                {
                    string connectionString = tbl.Properties[JetOleDb_LinkDataSource_PropKey].Value.ToString();
                    if ((string)connectionString == "") //try provider string
                        connectionString = tbl.Properties[JetOleDb_LinkProviderString_PropKey].Value.ToString();


                    return connectionString;
                }
            }

            return null;
        }

        /// <summary>
        /// Catalog.Create makes a new database at mdbPath from the Jet connection string built for
        /// that path.
        /// </summary>
        public static void CreateMdb(string mdbPath)
        {
            Catalog catDB = new Catalog();

            catDB.Create(MSJetADOConnectionWrapper.GetConnectionString(mdbPath));

            catDB = null;
        }



        #endregion

        public static List<string> GetTablesSortedByRelations(WTADOConnectionWrapper wtadp)
        {
            return GetTablesSortedByRelations(wtadp, null);
        }

        /// <summary>
        /// A depth-first walk puts each table after the tables its keys refer to, adding a table
        /// only once all its related tables are placed. Example: Orders has a key to Customers, so
        /// the walk from Orders places Customers first and gives Customers, Orders. The processed
        /// flags live in a dictionary built anew for this call.
        /// </summary>
        public static List<string> GetTablesSortedByRelations(WTADOConnectionWrapper wtadp, List<string> requestedTableNames)
        {
            List<string> result = new List<string>();

            Dictionary<string, RelatedTables> dict = GetRelationships(wtadp.Connection, new List<string>(new string[] {"TABLE"}));

            foreach(string tblName in dict.Keys)
            {
                try
                {
                    ProcessTableRelations(dict, result, tblName);
                }
                catch (Exception ex)
                {
                    // Wraps any failure with the table name and its relations. One case is a
                    // related table that is not of type TABLE and so has no entry in the
                    // dictionary.
                    throw new WTDataException(
                        string.Format("An error has occured when processing relations for table {0}, {1}",tblName, dict[tblName]),
                        ex);
                }
            }

            //remove excessive tables
            for (int i = result.Count - 1; i >= 0; i--)
            {
                // A null list keeps every table. Otherwise the loop removes unrequested tables
                // walking backwards, so indexes stay valid, and the rest keep their sorted order.
                if (requestedTableNames != null && ! requestedTableNames.Contains(result[i]))
                    result.RemoveAt(i);
            }

            return result;
        }

        /// <summary>
        /// The flag is set before the walk goes deeper, so a cycle of references ends instead of
        /// looping; tables in a cycle then appear in the order visited. A table's reference to
        /// itself is skipped.
        /// </summary>
        private static void ProcessTableRelations(Dictionary<string, RelatedTables> from, List<string> to, string tbl)
        {
            if (!from[tbl].processed)
            {
                from[tbl].processed = true;
                foreach (string tableName in from[tbl].TableNames)
                    if (tableName != tbl)
                        ProcessTableRelations(from, to, tableName);
                to.Add(tbl);
            }
        }

        /// <summary>
        /// Makes one entry for each catalog table whose ADOX type is in requestedTableTypes,
        /// listing the related table of each key that has one. A COM error while reading keys is
        /// written to the console, and the table keeps the relations read up to then.
        /// </summary>
        public static Dictionary<string, RelatedTables> GetRelationships(ConnectionClass connection, List<string> requestedTableTypes)
        {
            Dictionary<string, RelatedTables> relationsDict = new Dictionary<string, RelatedTables>();

            Catalog catDB = new Catalog();
            catDB.ActiveConnection = connection;
            Tables tbls = catDB.Tables;

            foreach (Table t in tbls)
                if (requestedTableTypes.Contains(t.Type))
                {
                    Keys keys = t.Keys;
                    relationsDict.Add(t.Name, new RelatedTables());

                    try
                    {
                        if (keys.Count > 0)
                        {

                            foreach (ADOX.Key k in keys)
                                if (k.RelatedTable != null && k.RelatedTable.Length > 0)
                                    relationsDict[t.Name].AddRelation(k.RelatedTable);
                        }
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {
                        Console.WriteLine("\t\t\t The COM shit happens!!!");
                    }
                }

            return relationsDict;
        }

        /// <summary>
        /// Keeps, in input order, only the names found in the catalog, ignoring case.
        /// </summary>
        public static List<string> RemoveLackingTables(WTADOConnectionWrapper wtadp, string[] tableNames)
        {
            List<string> result = new List<string>();

            Catalog catDB = new Catalog();
            catDB.ActiveConnection = wtadp.Connection;

            foreach (string tableName in tableNames)
                if (TableMetaExists(catDB, tableName))
                    result.Add(tableName);

            return result;
        }

        public static bool TableMetaExists(WTADOConnectionWrapper wtadp, string tableName)
        {
            Catalog catDB = new Catalog();
            catDB.ActiveConnection = wtadp.Connection;

            return TableMetaExists(catDB, tableName);
        }

        /// <summary>
        /// Scans the catalog's tables one by one and matches the name ignoring case.
        /// </summary>
        private static bool TableMetaExists(Catalog cat, string tableName)
        {
            Tables catalogTables = cat.Tables;
            foreach (Table tbl in catalogTables)
                if (tbl.Name.Equals(tableName, StringComparison.InvariantCultureIgnoreCase))
                    return true;

            return false;
        }

        /// <summary>
        /// Finds the table by exact name. A LINK or PASS-THROUGH table gives a GenericDataSource
        /// built from Link Datasource when that property exists and is non-empty, and from the
        /// provider string otherwise. Other table types and unknown names raise ArgumentException,
        /// and COM errors while reading properties become WTCOMInteropException.
        /// </summary>
        public static GenericDataSource GetLinkDataSource(MSJetADOConnectionWrapper connWrapper, string tableName)
        {
            Catalog catDB = new Catalog();
            catDB.ActiveConnection = connWrapper.Connection;
            Tables catalogTables = catDB.Tables;

            foreach (Table tbl in catalogTables)
                if (tbl.Name == tableName)
                {
                    try
                    {
                        if (tbl.Type == "LINK" || tbl.Type == "PASS-THROUGH")
                        {
                            if (ADOXPropertiesContains(tbl.Properties, JetOleDb_LinkDataSource_PropKey) &&
                                ((string)(tbl.Properties[JetOleDb_LinkDataSource_PropKey].Value)).Length > 0)
                                return new GenericDataSource((string)tbl.Properties[JetOleDb_LinkDataSource_PropKey].Value);
                            else
                                return new GenericDataSource((string)tbl.Properties[JetOleDb_LinkProviderString_PropKey].Value);
                        }
                        else
                            throw new ArgumentException(String.Format("The requested name {0} is not a link for {1}", tableName, connWrapper.Datasource));

                    }
                    catch (System.Runtime.InteropServices.COMException e)
                    {
                        throw new WTCOMInteropException(String.Format("An error when retrieving property {0} is occured", JetOleDb_LinkDataSource_PropKey),e);
                    }
                }

            throw new ArgumentException(String.Format("The requested link name is not found: {0} for {1}", tableName, connWrapper.Datasource));
        }

        /// <summary>
        /// True only when both strings parse to the same non-empty data source and the same
        /// database, ignoring case, as GenericDataSource.Equals decides.
        /// </summary>
        public static bool IsSameDataSourceLocation(string connString1, string connString2)
        {
            GenericDataSource gds1 = new GenericDataSource(connString1);
            GenericDataSource gds2 = new GenericDataSource(connString2);

            return gds1.Equals(gds2);
        }

        /// <summary>
        /// Scans by exact name, so GetLinkDataSource can check that the property exists before
        /// indexing it.
        /// </summary>
        private static bool ADOXPropertiesContains(ADOX.Properties properties, string propName)
        {
            foreach (ADOX.Property prop in properties)
                if (prop.Name == propName)
                    return true;

            return false;
        }



        /// <summary>
        /// Moves each autonumber column's seed past the highest stored value. A missing table is
        /// logged, then rethrown or skipped as throwOnMissingTable says. For a linked table the
        /// seed is set in the source database: through a new MSJet wrapper with the same system
        /// database for a Jet link, otherwise through an MSSQL wrapper built from the rebuilt OLE
        /// DB string.
        /// </summary>
        public static void FixSequence(WTADOConnectionWrapper connw, string tableName, bool throwOnMissingTable)
        {
            bool tableGetsUpdated = false;
            bool columnIsAutonumber = false;
            WTADOConnectionWrapper updatedConnw = connw;

            Catalog catDB = new Catalog();
            catDB.ActiveConnection = connw.Connection;
            Table table = null;
            try
            {
                table = catDB.Tables[tableName];
            }
            catch (Exception)
            {
                log.Error("Error! Table {0} missed", tableName);

                if (throwOnMissingTable)
                    throw;
            }

            if (table != null)
            {
                if (table.Type == "LINK" || table.Type == "PASS-THROUGH")
                {
                    GenericDataSource gds = GetLinkDataSource((MSJetADOConnectionWrapper)connw, tableName);

                    if (gds.ConnectionType == ConnectionTypes.MSJet)
                        updatedConnw = new MSJetADOConnectionWrapper(gds.Datasource, ((MSJetADOConnectionWrapper)connw).SystemDB);
                    else
                        updatedConnw = new MSSQLADOConnectionWrapper(gds.OleDbConnectionString);
                }

                // Opens updatedConnw only if it is closed, and closes it at the end of the block
                // only in that case.
                using (ADOConnectionAction con = ADOConnectionAction.GetInstance(updatedConnw))
                {

                    foreach (ADOX.Column c in table.Columns)
                    {
                        try
                        {
                            // A column whose Autoincrement property cannot be read is treated as
                            // not autonumber.
                            columnIsAutonumber = (bool)c.Properties["Autoincrement"].Value;
                        }
                        catch (Exception e)
                        {
                            columnIsAutonumber = false;
                            log.Error(String.Format("Error happened (could not check Autoincrement property for table {0})", tableName), e);

                        }

                        if (columnIsAutonumber)
                        {
                            tableGetsUpdated = true;
                            int seed;
                            try
                            {
                                seed = (int)c.Properties["Seed"].Value;
                            }
                            catch (Exception e)
                            {
                                // An unreadable seed counts as 0, so any positive next value leads
                                // to an update.
                                seed = 0;
                                log.Error(String.Format("Error happened (could not check Seed property for table {0})", tableName), e);
                            }

                            log.Info("Autonumber field found: '{0}', current seed={1}", c.Name, seed);

                            try
                            {
                                // The next value is read through connw, the connection holding the
                                // table or its link, while the seed is written through
                                // updatedConnw.
                                Recordset rs = (Recordset)connw.GetDataSet(
                                String.Format("SELECT MAX({0}) + 1 FROM {1};",
                                c.Name,
                                tableName));

                                object[,] fields = (object[,])rs.GetRows(-1, 0, 0);
                                int max = 0;
                                // An empty table returns DBNull, which makes the next value 1.
                                // Example: seed 5 and MAX 10 give 11, so the seed becomes 11; seed
                                // 20 is left as it is.
                                if (!(fields[0, 0] is System.DBNull))
                                    max = (int)fields[0, 0];
                                else
                                    max = 1;

                                rs.Close();

                                if (seed < max)
                                {
                                    log.Info("Updating sequence seed to {0}", max);
                                    updatedConnw.SetSequenceSeed(tableName, c.Name, max);
                                    log.Info("Sequence successfully updated");
                                }
                                else
                                    log.Info("No seed update is required");

                            }
                            catch (Exception e1)
                            {
                                log.Error("Error happened", e1);
                                throw e1;
                            }
                        }

                    }

                }

                if (!tableGetsUpdated)
                    log.Debug("No autonumber fields is found");
            }
        }


        /// <summary>
        /// Each table runs inside its own ADOConnectionAction, so a closed connection is opened for
        /// that table and closed again after it.
        /// </summary>
        public static void FixSequence(WTADOConnectionWrapper connw, string[] tableNames, bool throwOnMissingTable)
        {
            foreach (string tableName in tableNames)
            {
                log.Info("Fixing sequence for {0}", tableName);
                using (ADOConnectionAction con = ADOConnectionAction.GetInstance(connw))
                {
                    FixSequence(connw, tableName, throwOnMissingTable);
                }
            }
        }

        public static void TransferTableData(WTADOConnectionWrapper connw, string tableFrom, string tableTo)
        {
            TransferTableData(connw, tableFrom, tableTo, "", "", "");
        }

        /// <summary>
        /// The template uses {0} for tableFrom, {1} for tableTo and {2} for fields, and customSQL
        /// must use the same placeholders. Empty fields means *. Example: A to B with primary field
        /// ID gives INSERT INTO B SELECT * FROM A WHERE ID NOT IN (SELECT ID FROM B); so rows whose
        /// key already exists in B are skipped.
        /// </summary>
        public static void TransferTableData(WTADOConnectionWrapper connw, 
            string tableFrom, 
            string tableTo,
            string customSQL,
            string fields,
            string primaryField)
        {
            if (fields.Length == 0)
                fields = "*";

            string sql = (customSQL.Length > 0) ? customSQL : "INSERT INTO {1} SELECT {2} FROM {0}";
            if (primaryField.Length > 0)
                sql += String.Format(" WHERE {0} NOT IN (SELECT {0} FROM {1})",primaryField,tableTo);

            connw.ExecuteNonQuery(String.Format(sql + ";",
                tableFrom,
                tableTo,
                fields)
            );
        }


        /// <summary>
        /// Returns the ADO Recordset typed as object, run with the asynchronous non-blocking fetch
        /// option; the caller casts it and must close it.
        /// </summary>
        public static object GetDataSet(WTADOConnectionWrapper connw, string sql)
        {
            object amount;

            Recordset rs = connw.Connection.Execute(sql, out amount, (int)ExecuteOptionEnum.adAsyncFetchNonBlocking);

            return rs;
        }

        /// <summary>
        /// Runs the statement without returning records and returns ADO's affected-record count. On
        /// any error the connection is closed and reopened and the statement tried once more; a
        /// second failure goes to the caller.
        /// </summary>
        public static int ExecuteNonQuery(WTADOConnectionWrapper connw, string sql)
        {
            log.Debug("Executing command '{0}'\n", sql);

            object amount;

            try
            {
                connw.Connection.Execute(sql, out amount, (int)ExecuteOptionEnum.adExecuteNoRecords);
            }
            catch (Exception e)
            {
                // Workaround for Access IDENTITY_INSERT
                log.Debug("An error while executing non-query has occured: {0}", e.Message);
                log.Debug("Looks like Access' IDENTITY_INSERT bug, re-opening the connection and performing one more attempt");

                connw.Close();
                connw.Open();
                connw.Connection.Execute(sql, out amount, (int)ExecuteOptionEnum.adExecuteNoRecords);
            }

            log.Debug("Query affected {0} records", amount, 0);

            return Convert.ToInt32(amount);
        }
    }
}
