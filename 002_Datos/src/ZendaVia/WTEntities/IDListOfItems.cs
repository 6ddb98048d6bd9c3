using System.Runtime.InteropServices;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities;

/// <summary>
/// Returns a list of items whose Nr are stored in the IDList table. 
/// </summary>
/// <typeparam name="T"></typeparam>
[ComVisible(false)]
public class IDListOfItems<T> : WTDataBoundList<T>, IWTDataBoundList
    where T : WTEntity, new()
{
    #region CONSTRUCTORS

    /// <summary>
    ///     Constructor.
    /// </summary>
    /// <param name="wtdp">a WTDataProvider instance</param>
    public IDListOfItems(WTDataProvider wtdp)
        : base(wtdp)
    {
    }

    #endregion

    /// <summary>
    ///     Overrides the default SQL query to retrieve only the items whose key is in IDList.
    /// </summary>
    /// <returns></returns>
    protected override string GetQuery()
    {
        // The item instance is used only for its table name, key name and field metadata, which
        // build a query for any T.
        var tl = (WTEntity)GetItemInstance();

        // The inner join keeps only rows whose key appears in IDList, and the rows come out in
        // IDList.ID order; if IDList is empty, the list is empty.
        return
            $"SELECT {tl.GetTableName()}.{tl.GetKeyName()}, {tl.DBMeta.GetFieldsAsString("", false, true)} FROM {tl.GetTableName()} INNER JOIN IDList ON {tl.GetTableName()}.{tl.GetKeyName()} = IDList.ID ORDER BY IDList.ID";
    }
}

/// <summary>
/// Returns a list of items whose Nr are stored in the IDList table. The items are recursively found in the hierarchy of ToolListTool.
/// </summary>
/// <typeparam name="T"></typeparam>
[ComVisible(false)]
public class IDListOfTWDInToolList<T> : IDListOfItems<T>, IWTDataBoundList
    where T : WTEntity, new()
{
    #region CONSTRUCTORS

    /// <summary>
    ///     Constructor.
    /// </summary>
    /// <param name="wtdp">a WTDataProvider instance</param>
    public IDListOfTWDInToolList(WTDataProvider wtdp)
        : base(wtdp)
    {
    }

    #endregion

    /// <summary>
    /// Returns the query that returns the selected fields.
    /// </summary>
    /// <returns>the SQL string</returns>
    protected override string GetQuery()
    {
        // Here IDList holds tool-list numbers, not item keys, so the items are reached through the
        // ToolListTool table.
        var e = (WTEntity)GetItemInstance();
        ToolListTool tlt = new();

        // The rows are ordered by tool list and then by Pos, so the tools of each list keep their
        // position order.
        string q = $"SELECT {e.GetTableName()}.{e.GetKeyName()}, {e.DBMeta.GetFieldsAsString()} FROM ({e.GetTableName()} INNER JOIN {tlt.GetTableName()} ON {e.GetTableName()}.{e.GetKeyName()} = {tlt.GetTableName()}.ToolNr) INNER JOIN IDList ON IDList.ID = {tlt.GetTableName()}.ToolListNr ORDER BY IDList.ID, {tlt.GetTableName()}.Pos;";

        // Every " Nr," is removed from the query, so a field list whose key column is named Nr
        // does not return it twice. A field whose name ends in " Nr," elsewhere in the query would
        // be removed as well.
        return q.Replace(" Nr,", "");
    }
}
