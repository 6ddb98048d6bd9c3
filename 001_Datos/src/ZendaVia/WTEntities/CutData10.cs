/*
 * Extends the CutData record, kept in the same CutData table keyed by Nr, with a TypeOfCut number
 * and a cached TypeOfCut record that is reloaded whenever that number changes. Both fill paths run
 * the base fill first and then assign TypeOfCut through its setter, so reading a row also loads
 * the matching TypeOfCut record and makes its name available to TypeOfCutName and ToString.
 */
using System.Data;
using System.Data.Common;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
	/// <summary>
	/// This may appear to be redundant, but it is essential to distinguish between the two types of CutData.
	/// </summary>
	[DBTable("CutData", KeyName="Nr")]
	public class CutData10 : CutData
	{

		#region Fields
		#region db fields

		protected int _TypeOfCut;

		#endregion

		#endregion

		#region Properties
		#region db fields
		[DBFieldInt]
		public int TypeOfCut 
		{ 
			get { return _TypeOfCut; }
			set 
			{
				_TypeOfCut = value; 
				// Reloads only when nothing is cached or the cached record's Nr differs, so
				// setting 7 and then 7 again reads the TypeOfCut record once.
				if (_TypeOfCutInstance == null || _TypeOfCut != _TypeOfCutInstance.Nr)
				{
					_TypeOfCutInstance = new TypeOfCut(WTDP, _TypeOfCut);
					_TypeOfCutInstance.FillData(false);
				}
			}
		}
		#endregion
		#endregion

		#region Properties (from other db records)

		private TypeOfCut _TypeOfCutInstance;
		protected TypeOfCut TypeOfCutInstance
		{
			get { return _TypeOfCutInstance; }
		}
		public string TypeOfCutName
		{
			get
			{
				// An empty string stands in for the name until TypeOfCut has been set at least
				// once.
				if (TypeOfCutInstance == null) 
				{ 
					return "";
				}

				return TypeOfCutInstance.Name; 
			}
		}
		#endregion

		#region Methods
		#region 'Copy' Methods

		#endregion

		#region FillDataFromWTDataSet
		public override void FillDataFromWTDataSet(DataRow dr)
		{
			base.FillDataFromWTDataSet(dr);
			this.TypeOfCut = WTDataProvider.GetFieldValueAsInt(dr, "TypeOfCut");
		}

		protected override void FillDataFromWTDataSet(WTDataSet wtds)
		{
			base.FillDataFromWTDataSet(wtds);
			this.TypeOfCut = wtds.GetFieldValueAsInt("TypeOfCut");
		}
		
		#endregion

		#region 'To' Methods
		#region toString methods
		public override string ToString()
		{
            return string.Format("{0} instance: Nr={1}, Rem={2}, Teeth={3}, Metric={4}, MaterialNr={5}, MatClassNr={6}, ToolNr={7}, PartID={8}, CoolentTypeName='{9}', TypeOfCutName='{10}'", GetType().Name, Nr, Rem, Teeth, Metric, MaterialNr, MatClassNr, ToolNr, PartId, CoolentTypeName, TypeOfCutName);
		}
		#endregion
		#endregion

		#endregion

		#region Constructors
		/// <summary>
		/// Needed for class attribute inspection.
		/// </summary>
		public CutData10()
		{
		}
		public CutData10(WTDataProvider wtdp) : base(wtdp)
		{
		}
		public CutData10(WTDataProvider wtdp, long nr) : base(wtdp, nr) 
		{
		}
		#endregion Constructors

		#region StoreActive(Data|Part)NrPT - (re)set the ('Cutter'|'Part' -specific) settings mechanism
		/// <summary>
		/// Records this entry's number in the tool slot ActiveCutDataNrT of the shared
		/// TempSettings, the same slot the tool subclasses write.
		/// </summary>
		public override void StoreActiveCutDataNrPT()
		{
			TempSettings TS = TempSettings.GetInstance();
			TS.ActiveCutDataNrT = NrAsInt;
		}
		#endregion
	}
}
