namespace Datos.WTNT.Util
{
    /// <summary>Marks a list whose content depends on a value of its parent (e.g. the parent's ID).</summary>
    public interface IValueDependent
    {
    }
}
