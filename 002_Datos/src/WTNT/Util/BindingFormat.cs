using System.Windows.Forms;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// Pairs a data field with the control that shows it, its grid column name and a display
    /// format. Unless given, DGVColumnName is copied from FieldName and Format is "G".
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class BindingFormat
    {
        public string FieldName;
        public Control Ctrl;
        public string DGVColumnName;
        public string Format;
        public object Default;
        /// <summary>
        /// Kept at 32767 by every constructor except the one taking an int length.
        /// </summary>
        public int MaxLength = 32767;

        /// <summary>
        /// Inicia una nueva instancia de la clase BindingFormat, con los parámetros pasados como argumentos.
        /// </summary>
        /// <param name="fieldName">Nombre del campo.</param>
        /// <param name="ctrl">Control enlazado.</param>
        public BindingFormat(string fieldName, Control ctrl)
        {
            FieldName = fieldName;
            Ctrl = ctrl;
            DGVColumnName = FieldName;
            Format = "G";
            Default = null;
        }

        /// <summary>
        /// Inicia una nueva instancia de la clase BindingFormat, con los parámetros pasados como argumentos.
        /// </summary>
        /// <param name="fieldName">Nombre del campo.</param>
        /// <param name="ctrl">Control enlazado.</param>
        public BindingFormat(string fieldName, Control ctrl, object defaultValue)
        {
            FieldName = fieldName;
            Ctrl = ctrl;
            DGVColumnName = FieldName;
            Format = "G";
            Default = defaultValue;
        }

        /// <summary>
        /// Inicia una nueva instancia de la clase BindingFormat, con los parámetros pasados como argumentos.
        /// </summary>
        /// <param name="fieldName">Nombre del campo.</param>
        /// <param name="ctrl">Control enlazado.</param>
        public BindingFormat(string fieldName, Control ctrl, int maxLength)
        {
            // This overload never sets Default, so it stays null. MaxLength is the only value it
            // changes.
            FieldName = fieldName;
            Ctrl = ctrl;
            DGVColumnName = FieldName;
            Format = "G";
            MaxLength = maxLength;
        }

        /// <summary>
        /// Inicia una nueva instancia de la clase BindingFormat, con los parámetros pasados como argumentos.
        /// </summary>
        /// <param name="fieldName">Nombre del campo.</param>
        /// <param name="ctrl">Control enlazado.</param>
        /// <param name="fmt">Formato utilizado para visualizar el campo.</param>
        public BindingFormat(string fieldName, Control ctrl, string fmt)
        {
            // A string passed as the third argument binds to this overload as a format, not to the
            // object defaultValue overload.
            FieldName = fieldName;
            Ctrl = ctrl;
            DGVColumnName = FieldName;
            Format = fmt;
            Default = null;
        }

        /// <summary>
        /// Inicia una nueva instancia de la clase BindingFormat, con los parámetros pasados como argumentos.
        /// </summary>
        /// <param name="fieldName">Nombre del campo.</param>
        /// <param name="ctrl">Control enlazado.</param>
        /// <param name="fmt">Formato utilizado para visualizar el campo.</param>
        public BindingFormat(string fieldName, Control ctrl, string fmt, object defaultValue)
        {
            FieldName = fieldName;
            Ctrl = ctrl;
            DGVColumnName = FieldName;
            Format = fmt;
            Default = defaultValue;
        }

        /// <summary>
        /// Inicia una nueva instancia de la clase BindingFormat, con los parámetros pasados como argumentos.
        /// </summary>
        /// <param name="fieldName">Nombre del campo.</param>
        /// <param name="ctrl">Control enlazado.</param>
        /// <param name="dgvColumnName">Nombre de la columna del DataGridView</param>
        /// <param name="fmt">Formato utilizado para visualizar el campo.</param>
        public BindingFormat(string fieldName, Control ctrl, string dgvColumnName, string fmt)
        {
            FieldName = fieldName;
            Ctrl = ctrl;
            DGVColumnName = dgvColumnName;
            Format = fmt;
            Default = null;
        }

        /// <summary>
        /// Inicia una nueva instancia de la clase BindingFormat, con los parámetros pasados como argumentos.
        /// </summary>
        /// <param name="fieldName">Nombre del campo.</param>
        /// <param name="ctrl">Control enlazado.</param>
        /// <param name="dgvColumnName">Nombre de la columna del DataGridView</param>
        /// <param name="fmt">Formato utilizado para visualizar el campo.</param>
        public BindingFormat(string fieldName, Control ctrl, string dgvColumnName, string fmt, object defaultValue)
        {
            FieldName = fieldName;
            Ctrl = ctrl;
            DGVColumnName = dgvColumnName;
            Format = fmt;
            Default = defaultValue;
        }

        /// <summary>
        /// Returns the format of the first entry whose DGVColumnName equals columnName with
        /// case-sensitive ordinal comparison. Returns "G" when nothing matches or the array is
        /// empty. A null array throws when enumerated.
        /// </summary>
        public static string GetFormatByColumnName(BindingFormat[] bindingFormats, string columnName)
        {
            foreach (BindingFormat binFmt in bindingFormats)
            {
                if (binFmt.DGVColumnName == columnName)
                    return binFmt.Format;
            }
            return "G";
        }

    }
}
