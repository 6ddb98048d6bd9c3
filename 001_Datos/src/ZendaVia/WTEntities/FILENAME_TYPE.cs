namespace Datos.ZendaVia.WTEntities
{
    /// <summary>How the file name of an NC object file is made (NCObjectTypes.FileNameType).</summary>
    public enum FILENAME_TYPE
    {
        None,
        NCFName,
        Autonum,
        NPMachine
    }
}
