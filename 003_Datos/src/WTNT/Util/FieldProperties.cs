using System.Data;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// Schema row for one column, as returned by the data provider.
    /// </summary>
    public class FieldProperties
    {
        private DataRow _fieldSchema;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="wtdp">WTDataProvider object</param>
        /// <param name="tableName">DB table name</param>
        /// <param name="fieldName">Field name in the specified DB table</param>
        public FieldProperties(WTDataProvider wtdp, string tableName, string fieldName)
        {
            //Get field schema
            _fieldSchema = wtdp.GetFieldProperties(tableName, fieldName, null);
        }

        public string ColumnName
        {
            get { return (string)_fieldSchema["ColumnName"]; }
        }

        public int ColumnSize
        {
            // Throws if the schema's ColumnSize is not an int.
            get { return (int)_fieldSchema["ColumnSize"]; }
        }
    }
}
