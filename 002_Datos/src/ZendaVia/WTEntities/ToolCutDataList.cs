/*
 * Cut data lists scoped to one tool, for both the CutData and CutData10 item types. The load query
 * filters on ToolNr, the same name tells the base DBRemoveAll which column to match in its DELETE,
 * and new items come out with ToolNr preset to the parent.
 */
using System.Data.OleDb;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
	[System.Runtime.InteropServices.ComVisible(false)]public class ToolCutDataList : CutDataList
	{
		public ToolCutDataList(WTDataProvider wtdp, long toolNr) : base(wtdp, toolNr)
		{
		}

		protected override string GetQuery()
        {
            return "SELECT CutData.* FROM CutData WHERE (ToolNr=" + ParentId + ");";      
		}

		/// <summary>
		/// With this name DBRemoveAll runs "DELETE * FROM CutData WHERE ToolNr=?", with ParentId as
		/// the only parameter.
		/// </summary>
		protected override string GetParentKeyName()
		{
			return "ToolNr";
		}

		public override CutData GetItemInstance()
		{
            // Presetting ToolNr binds the item to this tool before DBAdd inserts it.
            ToolCutData tcd = new ToolCutData(WTDP);
            tcd.ToolNr = ParentId;
			return tcd;
		}
	}

    #region ToolCutDataList10
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ToolCutDataList10 : CutDataList10
    {
        public ToolCutDataList10(WTDataProvider wtdp, long toolNr)
            : base(wtdp, toolNr)
        {
        }

        protected override string GetQuery()
        {
            return "SELECT CutData.* FROM CutData WHERE (ToolNr=" + ParentId + ");";
        }

        protected override string GetParentKeyName()
        {
            return "ToolNr";
        }

        public override CutData10 GetItemInstance()
        {
            ToolCutData10 tcd = new ToolCutData10(WTDP);
            tcd.ToolNr = ParentId;
            return tcd;
        }
    }
    #endregion
}
