/*
 * Maps rows of the Materials table, keyed by Nr, to entity objects. MaterialBase holds the core
 * columns: description, quality, StNr and a class number. Material adds one string column per
 * material standard plus a user column. Each mapped property carries a DBField attribute for its
 * column type. No queries run here; the constructors only pass the WTDataProvider and an optional
 * active Nr on to the WTEntity base.
 */
using System;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
	/// <summary>
	/// Master class for Materials.
	/// </summary>
	[DBTable("Materials", KeyName = "Nr")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class MaterialBase : WTEntity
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

		string _StNr;
		[DBFieldString]
		public string StNr
		{
			get { return _StNr; }
			set { _StNr = value; }
		}

		long _MatClassNr;
		[DBFieldLong]
		public long MatClassNr
		{
			get { return _MatClassNr; }
			set { _MatClassNr = value; }
		}

		/// <summary>
		/// Convert <see cref="MatClassNr"/> to a int value and vice-versa.
		/// </summary>
		public int MatClassNrAsInt
		{
			// Convert.ToInt32 throws an OverflowException when MatClassNr is outside the int
			// range. The setter widens the int to long, so it cannot fail.
			get { return Convert.ToInt32(MatClassNr); }
			set { MatClassNr = value; }
		}

		#endregion

		public MaterialBase() : base() {}
		public MaterialBase(WTDataProvider _wtdp) : base(_wtdp) {}
		public MaterialBase(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr) {}

		/// <summary>
		/// Returns an initiated instance of this class.
		/// </summary>
		/// <param name="wtdp"></param>
		/// <returns></returns>
		public static MaterialBase GetInstance(WTDataProvider wtdp)
		{
			// Uses the provider-only constructor, so no active Nr is set on the new instance.
			return new MaterialBase(wtdp);
		}

		/// <summary>
		/// Returns a string representation of this object
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0} instance: " +
				"Nr={1}, " +
				"MatClassNr={2}, " +
				"Quality='{3}', " +
				"StNr={4}, " +
				"Decsription='{5}'",
				this.GetType().Name,
				this.Nr,
				this.MatClassNr,
				this.Quality,
				this.StNr,
				this.Description
				);
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public class Material : MaterialBase
	{

		#region DBFields' Accessors

		string _DIN = null;
		[DBFieldString]
		public string DIN
		{
			get { return _DIN; }
			set { _DIN = value; }
		}

		string _AFNOR;
		[DBFieldString]
		public string AFNOR
		{
			get { return _AFNOR; }
			set { _AFNOR = value; }
		}

		string _BS;
		[DBFieldString]
		public string BS
		{
			get { return _BS; }
			set { _BS = value; }
		}

		string _UNI;
		[DBFieldString]
		public string UNI
		{
			get { return _UNI; }
			set { _UNI = value; }
		}
		
		string _JIS;
		[DBFieldString]
		public string JIS
		{
			get { return _JIS; }
			set { _JIS = value; }
		}

		string _SS;
		[DBFieldString]
		public string SS
		{
			get { return _SS; }
			set {_SS = value; }
		}

		string _GOST;
		[DBFieldString]
		public string GOST
		{
			get { return _GOST; }
			set { _GOST = value; }
		}

		string _UNS;
		[DBFieldString]
		public string UNS
		{
			get { return _UNS; }
			set { _UNS = value; }
		}

		string _USA;
		[DBFieldString]
		public string USA
		{
			get { return _USA; }
			set { _USA = value; }
		}

		string _User;
		/// <summary>
		/// The column name is given in square brackets so the generated SQL quotes it, since USER
		/// is a reserved word in common SQL dialects.
		/// </summary>
		[DBFieldString(DBFieldName = "[User]")]
		public string User
		{
			get { return _User; }
			set { _User = value; }
		}

		#endregion

		/// <summary>
		/// Default contructor of <see cref="Material"/>.
		/// </summary>
		public Material() : base() { }
		public Material(WTDataProvider _wtdp) : base(_wtdp) { }
		public Material(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr) { }

		/// <summary>
		/// Returns an initiated instance of this class.
		/// </summary>
		/// <param name="wtdp"></param>
		/// <returns></returns>
		public static new Material GetInstance(WTDataProvider wtdp)
		{
			// Declared with new rather than override, so a call written as
			// MaterialBase.GetInstance still builds a MaterialBase. Only calls naming Material get
			// this subclass.
			return new Material(wtdp);
		}

		/// <summary>
		/// Returns a string representation of this object
		/// </summary>
		public override string ToString()
		{
			// Only AFNOR is appended to the base text; DIN, BS, UNI, JIS, SS, GOST, UNS, USA and
			// User do not appear in the result.
			return base.ToString() + string.Format(", AFNOR='{0}'", AFNOR);
		}

	}
}
