/*
 * Tool-side cut data entities for CutData and CutData10. Besides constructors that pass straight
 * to the base, each only stores its own number as the active tool cut-data number in the
 * TempSettings singleton, mirroring the part classes.
 */
using Microsoft.VisualBasic;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
	[System.Runtime.InteropServices.ComVisible(false)]public class ToolCutData : CutData
	{
		public ToolCutData(Datos.WTNT.Util.WTDataProvider wtdp) : base(wtdp)
		{
		}
		
		public ToolCutData(Datos.WTNT.Util.WTDataProvider wtdp, long nr) : base(wtdp, nr)
        {
		}

        /// <summary>
        /// Fills the tool slot ActiveCutDataNrT and leaves the part slot ActiveCutDataNrP as it is.
        /// </summary>
        public override void StoreActiveCutDataNrPT()
        {
            TempSettings ts = TempSettings.GetInstance();
            ts.ActiveCutDataNrT = NrAsInt;
        }
	}

    #region ToolCutData10
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ToolCutData10 : CutData10
    {
        public ToolCutData10(Datos.WTNT.Util.WTDataProvider wtdp)
            : base(wtdp)
        {
        }

        public ToolCutData10(Datos.WTNT.Util.WTDataProvider wtdp, long nr)
            : base(wtdp, nr)
        {
        }

        public override void StoreActiveCutDataNrPT()
        {
            TempSettings ts = TempSettings.GetInstance();
            ts.ActiveCutDataNrT = NrAsInt;
        }
    } 
    #endregion
}
