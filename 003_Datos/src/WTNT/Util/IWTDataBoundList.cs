namespace Datos.WTNT.Util
{
    /// <summary>
    /// A list of WTDataBound entities that can be emptied and that adds/removes entities in the database.
    /// </summary>
    public interface IWTDataBoundList
    {
        void Load();
        void Clear();
        void DBAdd(WTDataBound foreignObject);
        void DBRemove(WTDataBound foreignObject);
    }
}
