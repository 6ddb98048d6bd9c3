/*
 * Cut data lists scoped to one part, for both the CutData and CutData10 item types. Each supplies
 * the load query filtered by PartId, the column name that the base DBRemoveAll uses in its DELETE,
 * and a factory that creates items already bound to this part.
 */
using System.Data.OleDb;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
	[System.Runtime.InteropServices.ComVisible(false)]public class PartCutDataList : CutDataList
	{
		public PartCutDataList(WTDataProvider wtdp, long partId) : base(wtdp, partId)
		{
		}
	
		protected override string GetQuery()
        {
			return string.Format("SELECT CutData.* FROM CutData WHERE (PartId={0});", ParentId);
		}

		/// <summary>
		/// With this name DBRemoveAll runs "DELETE * FROM CutData WHERE PartId=?", with ParentId as
		/// the only parameter.
		/// </summary>
		protected override string GetParentKeyName()
		{
			return "PartId";
		}
	
		public override CutData GetItemInstance()
		{
			// New items get PartId preset, so a later DBAdd inserts them under this part.
			PartCutData pcd = new PartCutData(WTDP);
			pcd.PartId = ParentId;
			return pcd;
		}
	}
    #region PartCutDataList10
    [System.Runtime.InteropServices.ComVisible(false)]
    public class PartCutDataList10 : CutDataList10
    {
        public PartCutDataList10(WTDataProvider wtdp, long partId)
            : base(wtdp, partId)
        {
        }

        protected override string GetQuery()
        {
            return string.Format("SELECT CutData.* FROM CutData WHERE (PartId={0});", ParentId);
        }

        protected override string GetParentKeyName()
        {
            return "PartId";
        }

        public override CutData10 GetItemInstance()
        {
            PartCutData10 pcd = new PartCutData10(WTDP);
            pcd.PartId = ParentId;
            return pcd;
        }
    }
    #endregion
}
