namespace Datos.WTNT.Util
{
    /// <summary>
    /// Names of WTActivity ids, shown instead of the number when defined. No activity is named
    /// in this tree, so the ids show as numbers.
    /// </summary>
    public enum WTActivities
    {
    }
}
