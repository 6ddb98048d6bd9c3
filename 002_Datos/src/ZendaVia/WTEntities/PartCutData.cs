/*
 * Part-side cut data entities, one deriving from CutData and one from CutData10. Apart from
 * constructors that defer to the base classes, each only records its own number as the active part
 * cut-data number in the TempSettings singleton.
 */
using Microsoft.VisualBasic;
using Datos.WTNT.Util;
namespace Datos.ZendaVia.WTEntities
{
	[System.Runtime.InteropServices.ComVisible(false)]public class PartCutData : CutData
	{

		public PartCutData(Datos.WTNT.Util.WTDataProvider wtdp) : base(wtdp)
		{
		}

		public PartCutData(Datos.WTNT.Util.WTDataProvider wtdp, long nr) : base(wtdp, nr)
		{
		}

        /// <summary>
        /// Writes to the part slot ActiveCutDataNrP; the tool classes write ActiveCutDataNrT
        /// instead.
        /// </summary>
        public override void StoreActiveCutDataNrPT()
        {
            TempSettings ts = TempSettings.GetInstance();
            ts.ActiveCutDataNrP = NrAsInt;
        }
	}
    #region PartCutData10
    [System.Runtime.InteropServices.ComVisible(false)]
    public class PartCutData10 : CutData10
    {

        public PartCutData10(Datos.WTNT.Util.WTDataProvider wtdp)
            : base(wtdp)
        {
        }

        public PartCutData10(Datos.WTNT.Util.WTDataProvider wtdp, long nr)
            : base(wtdp, nr)
        {
        }

        public override void StoreActiveCutDataNrPT()
        {
            TempSettings ts = TempSettings.GetInstance();
            ts.ActiveCutDataNrP = NrAsInt;
        }
    }
    #endregion
}
