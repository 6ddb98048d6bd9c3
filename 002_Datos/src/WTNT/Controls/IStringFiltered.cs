namespace Datos.WTNT.Controls
{
    /// <summary>A list that shows only the rows matching the filter text.</summary>
    public interface IStringFiltered
    {
        string filter { get; set; }
    }
}
