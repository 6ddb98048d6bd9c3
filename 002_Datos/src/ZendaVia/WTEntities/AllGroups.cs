namespace Datos.ZendaVia.WTEntities
{
    using System.Runtime.InteropServices;
    using Datos.WTNT.Util;

    [ComVisible(false)]
    public class AllGroups : WTDataBoundList<ListableGroup>
    {
        #region Construction & Destruction
        /// <summary>
        /// Initializes a new instance of the <see cref="AllGroups"/> class.
        /// </summary>
        /// <param name="wtdp">The data provider that this <see cref="WTDataList{T}"/> should be a part of.</param>
        public AllGroups(WTDataProvider wtdp) : base(wtdp) {    }

        #endregion

        #region Protected Methods
        protected override string GetQuery()
        {
            // The inner join drops any group whose OwnerNr has no matching Owner row, so such
            // groups never appear in this list. Rows are sorted by Name1, then by Name2.
            return
                "SELECT Groups.ID, Groups.Nr As Nr, Groups.Name1, Groups.Name2, Owner.Description AS OwnerDescription, Groups.Rem1, Groups.Rem2, Groups.Active, Groups.UpperGroup, Groups.OwnerNr, Owner.OName AS OName " +
                "FROM Owner INNER JOIN Groups ON Owner.Nr = Groups.OwnerNr " +
                "ORDER BY Name1, Name2;";
        }

        /// <summary>
        /// Linear scan over the loaded rows by ID. Returns null when no group matches, so callers
        /// must check the result.
        /// </summary>
        public ListableGroup GetItemByID(int id)
        {
            foreach (ListableGroup g in this)
            {
                if (g.ID == id)
                    return g;
            }

            return null;
        }
        #endregion
    }
}
