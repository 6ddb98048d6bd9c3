/*
 * Maps match code records, each a code and a text under an owner, onto the MatchCodes table and
 * loads all of them into a list. Name is routed to Code, so the default naming inherited from
 * FKOwner fills Code. Fills from a row also copy the owner's OName, while catalog updates either
 * take every field or only Code and Text. Both the list query and GetSelectAllQuery join Owner so
 * each row carries the owner's description and OName, sorted by Code.
 */
using System;
using System.Data;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
	[DBTable("MatchCodes", KeyName="ID")]
	public class MatchCode : FKOwner, IUpdatableFromCat
	{
        #region Fields

        #region DB fields

        [DBFieldString]
        public string Code { get; set; }

        private string _Text;
        [DBFieldString(DBFieldName ="[Text]")]
        public string Text 
        { 
            get { return _Text; }
            set { _Text = value; }
        }
        #endregion

        #endregion

        #region Properties

        public override string Name 
        {
            get { return Code; }
            set { Code = value; }
        }

        public string OwnerDescription 
        { 
            get; 
            set;
        }

        #endregion

        #region Constructors
        public MatchCode() { }
        public MatchCode(WTDataProvider _wtdp, int id) : base(_wtdp, id) { }

        #region public FillDataFromWTDataSet override
        protected override void FillDataFromWTDataSet(WTDataSet wtds)
        {
            // Dispatches to the DataRow override below, which copies OName itself, so the base
            // version's own owner lookup is skipped.
            this.FillDataFromWTDataSet (wtds.GetDefaultTable().Rows[0]);
        }
        #endregion

        #region public FillDataFromWTDataSet
        public override void FillDataFromWTDataSet(DataRow dr)
        {
            base.FillDataFromWTDataSet(dr);
            this.Code = WTDataProvider.GetFieldValueAsString(dr, "Code");
            this.Text = WTDataProvider.GetFieldValueAsString(dr, "Text");
            // OName is taken from the owner record loaded through OwnerNr, not from the row.
            OName = owner.OName;
        }
        
        public void FillDataFromMatchCode(MatchCode matchCode)
        {
            // Copies keys, content and owner name from another instance; the owner is looked up
            // through that instance's provider.
            this.ID = matchCode.ID;
            this.Code = matchCode.Code;
            this.Text = matchCode.Text;
            this.OwnerNr = matchCode.OwnerNr;
            OName = matchCode.owner.OName;
        }
        #endregion
        #endregion
        #region ToString

        public override string ToString()
        {
            return String.Format("{0}, Code='{1}', Text='{2}'", base.ToString(), Code, Text);
        }

        #endregion

        #region IUpdatable implementation

        #region public GetWTDataBoundInstance
        public WTDataBound GetWTDataBoundInstance(WTDataProvider wtdp, int keyvalue)
        {
            return new MatchCode(wtdp, keyvalue);
        }

        #endregion

        public void FillDataFromCatalog(DataRow dr)
        {
            this.FillDataFromWTDataSet(dr);
        }

        public void ReplaceDataFromCatalog(DataRow dr)
        {
            // Only the content fields change; ID, Nr and OwnerNr stay as they are, unlike
            // FillDataFromCatalog, which takes them from the row.
            this.Code = WTDataProvider.GetFieldValueAsString(dr, "Code");
            this.Text = WTDataProvider.GetFieldValueAsString(dr, "Text");
        }

        #endregion

        #region GetSelectAllQuery override

        public override string GetSelectAllQuery()
        {
            return "SELECT MatchCodes.ID, MatchCodes.Nr As Nr, MatchCodes.Code, MatchCodes.Text, MatchCodes.OwnerNr, Owner.Description AS OwnerDescription, Owner.OName AS OName FROM Owner INNER JOIN MatchCodes ON Owner.Nr = MatchCodes.OwnerNr ORDER BY MatchCodes.Code;";
        }

        #endregion
	}

	public class MatchCodes : WTDataBoundList<MatchCode>
	{
		#region Constructors
		public MatchCodes(WTDataProvider wtdp)
			: base(wtdp)
		{
		}
		#endregion Constructors
		#region Methods

		#region GetQuery
		protected override string GetQuery()
		{
			// The inner join leaves out match codes whose OwnerNr has no Owner row.
			return "SELECT MatchCodes.ID, MatchCodes.Nr As Nr, MatchCodes.Code, MatchCodes.Text, MatchCodes.OwnerNr, Owner.Description AS OwnerDescription, Owner.OName AS OName FROM Owner INNER JOIN MatchCodes ON Owner.Nr = MatchCodes.OwnerNr ORDER BY MatchCodes.Code;"; 
		}
		#endregion GetQuery
		#region GetItemByID
		/// <summary>
		/// Returns the item of this collection with the given ID.
		/// </summary>
		/// <param name="id"></param>
		/// <returns>An item of this collection</returns>
		public MatchCode GetItemByID (int id)
		{
			// Linear scan returning the first item with this ID, or null if none matches.
			foreach(MatchCode aItem in this)
			{
				if (aItem.ID == id) 
				{ 
					return aItem; 
				}
			}

			return null;
		}
		#endregion GetItemByID
		#endregion Methods
	}
}
