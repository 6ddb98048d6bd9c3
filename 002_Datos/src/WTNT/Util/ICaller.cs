namespace Datos.WTNT.Util
{
    /// <summary>
    /// Callback told the result when a form or task ends.
    /// </summary>
    public interface ICaller
    {
        object Parent { get; set; }
        void Update(object result);
    }
}
