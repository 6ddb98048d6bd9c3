namespace Datos.WTNT.Controls
{
    /// <summary>A control bound to a data field: DataMember names the field (column) it shows.</summary>
    public interface IBoundControl
    {
        string DataMember { get; set; }
    }
}
