/*
 * MatchCode is an owned code/text pair stored in the MatchCodes table. It inherits the
 * OwnerNr/Nr/ID key scheme from FKOwner. Name is mapped onto Code, so the base class's default
 * naming writes Code. It can be filled from a data row, from another MatchCode or from catalog
 * rows. For catalog use, a catalog row either loads everything or replaces only Code and Text.
 */
using System;
using System.Data; 
using System.Runtime.InteropServices;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{

	[DBTable("MatchCodes", KeyName = "ID")]
	[ComVisible(false)]
	public class MatchCode : FKOwner, IUpdatableFromCat
	{

		[DBFieldString]
		public String Code { get; set; }

		/// <summary>
		/// Redirects the base Name to Code, so FKOwner's default name on insert fills an empty
		/// Code.
		/// </summary>
		public override string Name
		{
			get { return Code; }
			set { Code = value; }
		}

		private string _Text;
        
		/// <summary>
		/// The column name is given in brackets so it is quoted in the generated SQL.
		/// </summary>
		[DBFieldString(DBFieldName = "[Text]")]
		public string Text
		{
			get { return _Text; }
			set { _Text = value; }
		}

		public string OwnerDescription { get; set; }

		public MatchCode()
		{
		}

		public MatchCode(WTDataProvider _wtdp, int id)
			: base (_wtdp, id)
		{
		}

		/// <summary>
		/// Reads only the first row, and skips the base version's separate owner lookup, because
		/// the row overload already sets OName.
		/// </summary>
		protected override void FillDataFromWTDataSet(WTDataSet wtds)
		{
            FillDataFromWTDataSet(wtds.GetDefaultTable().Rows[0]);
		}

        public override void FillDataFromWTDataSet(DataRow dr)
        {
            // The base call sets OwnerNr first, so the owner read below loads the matching owner
            // record.
            base.FillDataFromWTDataSet(dr);

            Code = WTDataProvider.GetFieldValueAsString(dr, "Code");
            Text = WTDataProvider.GetFieldValueAsString(dr, "Text");
			OName = owner.OName;
        }

		/// <summary>
		/// Copies the key and owner number from the other instance. OName comes from that
		/// instance's loaded owner.
		/// </summary>
		public void FillDataFromMatchCode(MatchCode matchCode)
		{
			ID = matchCode.ID;
			Code = matchCode.Code;
			Text = matchCode.Text;
			OwnerNr = matchCode.OwnerNr;
			OName = matchCode.owner.OName;
		}

		public override String ToString()
		{
			return "{0}, Code='{1}', Text='{2}'".FormatWith(base.ToString(), this.Code, this.Text);
		}

		#region Implementation of IUpdatableFromCat

		public WTDataBound GetWTDataBoundInstance(WTDataProvider wtdp, int keyvalue)
		{
			return new MatchCode(wtdp, keyvalue);
		}

		public void FillDataFromCatalog(DataRow dr)
		{
			FillDataFromWTDataSet(dr);
		}

		/// <summary>
		/// Updates only the descriptive fields and leaves keys and owner unchanged.
		/// </summary>
		public void ReplaceDataFromCatalog(DataRow dr)
		{
			Code = WTDataProvider.GetFieldValueAsString(dr, "Code");
			Text = WTDataProvider.GetFieldValueAsString(dr, "Text");
		}
		public override string GetSelectAllQuery()
		{
            // Joins Owner so each row also carries the owner's description and OName; rows are
            // sorted by Code.
            return @"SELECT MatchCodes.ID, MatchCodes.Nr As Nr, MatchCodes.Code, MatchCodes.Text, MatchCodes.OwnerNr, Owner.Description AS OwnerDescription, Owner.OName AS OName 
		            FROM Owner INNER JOIN MatchCodes ON Owner.Nr = MatchCodes.OwnerNr ORDER BY MatchCodes.Code;";
		}
		#endregion
	}
}
