namespace Datos.ZendaVia.WTEntities
{
    /// <summary>Line-end format of the files of an NC object type (NCObjectTypes.FileFormat).</summary>
    public enum FILE_FORMAT
    {
        Windows
    }
}
