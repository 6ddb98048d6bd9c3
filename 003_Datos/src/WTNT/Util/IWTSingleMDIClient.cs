namespace Datos.WTNT.Util
{
    /// <summary>Marks a form that is the only sub form of the main form while it is open (IWTMainForm).</summary>
    public interface IWTSingleMDIClient
    {
    }
}
