/*
 * Reads column metadata (type, length, required flag) for a table field from one of two sources,
 * so callers get a QueryParametersDefinition without caring where it came from.
 * DBMetaSchemaConfigReader asks the live provider for column schema and keeps the rows for one
 * table at a time. DBMetaXMLConfigReader searches a definitions XML file, trying several
 * definition versions in order. Both report a missing field by throwing; the schema reader can
 * also list a table's columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using NLog;
using System.Xml;
using System.Diagnostics.Contracts;

namespace Datos.WTNT.Util
{
    public abstract class DBMetaConfigReader
    {
        /// <summary>
        /// Length used for a binary XML field whose declared length is 0.
        /// </summary>
        protected const Int32 MAX_LONGVARCHAR_LENGTH = 4096;
        public abstract QueryParametersDefinition GetFieldDefinition(String tableName, String fieldName);
        public virtual bool IsOracle => false;
        /// <summary>
        /// Both helpers delegate to StringExtensions to add or remove square brackets around a
        /// field name.
        /// </summary>
        public static string WrapFName(string fieldName) => StringExtensions.WrapSquareBrackets(fieldName);
        public static string UnwrapFName(string fieldName) => StringExtensions.UnwrapSquareBrackets(fieldName);
        public virtual List<string> GetFields(string tableName)
        {
            // The base has no column source, so only overriding readers can list fields.
            throw new NotImplementedException("Error! DBMetaConfigReader.GetFields must be overriden");
        }
        /// <summary>
        /// Writes every row to the console as one "column = value" line per column, with a
        /// separator line after each row.
        /// </summary>
        public static void DisplayData(DataTable table)
        {
            Console.WriteLine("== Table: {0}=============================================", table.TableName);
            foreach (DataRow row in table.Rows)
            {
                foreach (DataColumn col in table.Columns)
                {
                    Console.WriteLine("{0} = {1}", col.ColumnName, row[col]);
                }
                Console.WriteLine("============================");
            }
        }
    }


    public class DBMetaSchemaConfigReader : DBMetaConfigReader
    {
        /// <summary>
        /// Caches the column schema rows of the table named by _CurrentTableName; replaced whenever
        /// a different table is requested.
        /// </summary>
        WTDataProvider WTDP;
        DataTable CurrentTableColumnsMeta;
        string _CurrentTableName;
        private string CurrentTableName
        {
            get => _CurrentTableName;
            // The schema is fetched only when the name is non-empty and differs from the cached
            // one. Repeated lookups on one table reuse the rows, and an empty or null name loads
            // nothing and keeps the earlier rows.
            set
            {
                if (!String.IsNullOrEmpty(value) && value != _CurrentTableName)
                {
                    CurrentTableColumnsMeta = WTDP.GetSchema(WTDataProvider.DbSchemaTarget.Columns, value, null, null);
                }
                _CurrentTableName = value;
            }
        }

        public DBMetaSchemaConfigReader(WTDataProvider wtdp)
        {
            WTDP = wtdp;
            // An empty name triggers no schema query, so construction does no database work.
            CurrentTableName = "";
        }

        /// <summary>
        /// Matches case-insensitively. When no row matches, First throws InvalidOperationException,
        /// which becomes a null return.
        /// </summary>
        private DataRow GetRowByFieldName(DataTable dtMeta, string metaColumnName, string fieldName)
        {
            try
            {
                return dtMeta.AsEnumerable().First(r => String.Equals((string)r[metaColumnName], fieldName, StringComparison.InvariantCultureIgnoreCase));
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        public override QueryParametersDefinition GetFieldDefinition(string tableName, string fieldName)
        {
            // Switching the table first makes CurrentTableColumnsMeta hold this table's columns
            // before the lookup.
            CurrentTableName = tableName;
            DataRow infoRow = GetRowByFieldName(CurrentTableColumnsMeta, "COLUMN_NAME", fieldName);
            if (infoRow == null)
                throw new WTDataException(String.Format("Field '{0}' is not found in table '{1}'", fieldName, tableName));
            try
            {
                QueryParametersDefinition res = new QueryParametersDefinition(fieldName, WTDP.GetFieldTypeByProviderDbType(infoRow["DATA_TYPE"]), 0);
                // Length is set only when the schema gives a positive maximum; NULL or 0 (e.g.
                // numeric columns) leaves the value passed at construction.
                if (!(infoRow["CHARACTER_MAXIMUM_LENGTH"] is DBNull) && Convert.ToInt32(infoRow["CHARACTER_MAXIMUM_LENGTH"]) > 0)
                    res.Length = Convert.ToInt32(infoRow["CHARACTER_MAXIMUM_LENGTH"]);
                res.Required = !WTDP.IsNullableField(infoRow["IS_NULLABLE"]);
                return res;
            }
            catch (IndexOutOfRangeException e)
            {
                // Wraps the exception with the table and field names; every other exception
                // reaches the caller unchanged.
                throw new WTDataProviderException(String.Format("Error when getting QueryParametersDefinition for '{0}.{1}'", tableName, fieldName), e);
            }
            catch (Exception)
            {
                throw;
            }

        }

        public override List<string> GetFields(string tableName)
        {
            CurrentTableName = tableName;
            // Returns column names in the order the schema rows come back.
            List<string> res = new List<string>(CurrentTableColumnsMeta.Rows.Count);
            foreach (DataRow row in CurrentTableColumnsMeta.Rows)
                res.Add((string)row["COLUMN_NAME"]);
            return res;
        }

        public override bool IsOracle
        {
            get
            {
                try
                {
                    // True only when the WTData.MainVersion field is reported as DbType.Decimal;
                    // any failure, including a missing table or field, yields false.
                    return GetFieldDefinition("WTData", "MainVersion").Type == DbType.Decimal;
                }
                catch
                {
                    return false;
                }
            }
        }
    }

    public class DBMetaXMLConfigReader : DBMetaConfigReader
    {
        /// <summary>
        /// Placeholders are filled by plain string replacement, so the names end up inside
        /// double-quoted XPath literals.
        /// </summary>
        const string TABLE_ELEMENT_XPATH = @"db-management-data/app/tables/table[@name=""%TABLE_NAME%""]/def[@version=""%VERSION%""]/field[@name=""%FIELD_NAME%""]";

        /// <summary>
        /// Search order: the first version listing the field wins, e.g. a field defined under 4.5
        /// and 3.2 is read from 4.5.
        /// </summary>
        private string[] FIELD_DEFS_VERSIONS = new string[] { "5.0", "4.5", "3.2" };
        XPathDocument document;
        XPathNavigator navigator;

        public DBMetaXMLConfigReader()
        {
            try
            {
                // DTDs are parsed, but with no XmlResolver no external resource is fetched while
                // reading.
                XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null };
                using (XmlReader reader = XmlReader.Create("DBManager\\LanriNor_dbdef.xml", settings))
                    document = new XPathDocument(reader);
                navigator = document.CreateNavigator();
            }
            catch (XmlException e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Maps by position: "VARCHAR" is index 6 and gives DbType.String, as does "TEXT" at 7. An
        /// unknown name gives IndexOf -1 and the array access throws IndexOutOfRangeException.
        /// </summary>
        public DbType GetFieldTypeByName(string typeName)
        {
            ArrayList types = new ArrayList(new string[] { "INTEGER", "TINYINT", "SMALLINT", "BIT", "REAL", "FLOAT", "VARCHAR", "TEXT", "DATETIME", "IMAGE" });
            DbType[] handledTypes = new DbType[] { DbType.Int32, DbType.SByte, DbType.Int16, DbType.Boolean, DbType.Single, DbType.Double, DbType.String, DbType.String, DbType.Date, DbType.Binary };
            return handledTypes[types.IndexOf(typeName)];
        }

        public override QueryParametersDefinition GetFieldDefinition(string tableName, string fieldName)
        {
            try
            {
                for (int i = 0; i < FIELD_DEFS_VERSIONS.Length; i++)
                {
                    string expr = TABLE_ELEMENT_XPATH
                        .Replace("%TABLE_NAME%", tableName)
                        .Replace("%VERSION%", FIELD_DEFS_VERSIONS[i])
                        .Replace("%FIELD_NAME%", fieldName);
                    XPathNodeIterator fields = navigator.Select(XPathExpression.Compile(expr));
                    // Only the first matching field element is used.
                    if (fields.Count > 0 && fields.MoveNext())
                    {
                        QueryParametersDefinition field = new QueryParametersDefinition(
                            fields.Current.GetAttribute("name", navigator.NamespaceURI),
                            this.GetFieldTypeByName(fields.Current.GetAttribute("type", navigator.NamespaceURI)),
                            0
                        );
                        // MoveToAttribute moves the navigator onto the attribute when present;
                        // when absent it returns false and stays on the field element.
                        if (fields.Current.MoveToAttribute("length", navigator.NamespaceURI))
                        {
                            field.Length = fields.Current.ValueAsInt;
                            if (field.Type == DbType.Binary)
                                field.Length = field.Length == 0 ? MAX_LONGVARCHAR_LENGTH : field.Length;
                            // Returns to the field element so the following not-null lookup
                            // searches the right node.
                            fields.Current.MoveToParent();
                        }
                        if (fields.Current.MoveToAttribute("not-null", navigator.NamespaceURI))
                        {
                            field.Required = fields.Current.ValueAsBoolean;
                        }
                        return field;
                    }
                }
                // Reached only after every version misses.
                throw new WTRecordNotFoundException("The requested field '" + tableName + "." + fieldName + "' is not found.");
            }
            catch (WTRecordNotFoundException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
