using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
	/// <summary>
	/// Represents the MatClasses table - Class of a Material.
	/// </summary>
	[DBTable("MatClasses", KeyName = "Nr")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class MatClass : WTEntity
	{

		#region DBFields' Accessors

		string _Description;
		[DBFieldString]
		public string Description
		{
			get { return _Description; }
			set { _Description = value; }	
		}

		string _Quality;
		[DBFieldString]
		public string Quality
		{
			get { return _Quality; }
			set { _Quality = value; }
		}

		string _DMC;
		[DBFieldString]
		public string DMC
		{
			get { return _DMC; }
			set { _DMC = value; }
		}

		#endregion

		/// <summary>
		/// Default contructor of <see cref="MatClass"/>.
		/// </summary>
		public MatClass() : base() { }
		public MatClass(WTDataProvider _wtdp) : base(_wtdp) { }
		public MatClass(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr) { }

		/// <summary>
		/// Returns an initiated instance of this class.
		/// </summary>
		/// <param name="wtdp"></param>
		/// <returns></returns>
		public static MatClass GetInstance(WTDataProvider wtdp)
		{
			return new MatClass(wtdp);
		}

		/// <summary>
		/// Returns the smallest Nr in MatClasses. Without GROUP BY the query yields one row even on
		/// an empty table, and MinNr is NULL in that case.
		/// </summary>
		public static int GetMinNr(WTDataProvider wtdp)
		{
			using (var ds = wtdp.OpenDataset(
				"SELECT MIN(Nr) AS MinNr FROM MatClasses; "))
			{
				return ds.GetFieldValueAsInt("MinNr");
			}
		}

		/// <summary>
		/// Returns a string representation of this object
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0} instance: " +
				"Nr={1}, " +
				"DMC='{2}', " +
				"Description='{3}', " +
				"Quality='{4}'",
				this.GetType().Name,
				this.Nr,
				this.DMC,
				this.Description,
				this.Quality
				);
		}
	}
}
