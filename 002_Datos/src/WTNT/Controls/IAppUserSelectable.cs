namespace Datos.WTNT.Controls
{
    /// <summary>A control whose value is kept as the application user's selection (AppUserSelections).</summary>
    public interface IAppUserSelectable
    {
        void RestoreAppUserSelection();
    }
}
