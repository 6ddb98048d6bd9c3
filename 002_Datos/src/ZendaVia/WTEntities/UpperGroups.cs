namespace Datos.ZendaVia.WTEntities
{
    using System.Runtime.InteropServices;
    using Datos.WTNT.Util;

    [ComVisible(false)]
    public class UpperGroups : WTDataBoundList<Group>
    {
        #region Construction & Destruction
        /// <summary>
        /// Initializes a new instance of the <see cref="UpperGroups"/> class.
        /// </summary>
        /// <param name="wtdp">The data provider that this <see cref="WTDataList{T}"/> should be a part of.</param>
        public UpperGroups(WTDataProvider wtdp) : base(wtdp) { }
        #endregion
        #region Protected Methods

        protected override string GetQuery()
        {
            // There is no Owner join here, so an empty OName column is selected to give the rows
            // the same OName field that the AllGroups query supplies. Only rows with a null
            // GroupID are returned, ordered by Pos.
            return "SELECT Groups.*, '' AS OName " + 
                "FROM Groups " +
                "WHERE GroupID IS NULL ORDER BY Pos;";
        }
        #endregion
    }
}
