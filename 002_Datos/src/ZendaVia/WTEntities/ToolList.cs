/*
 * Maps a row of the ToolLists table to an entity, adding order, file, remark and signature/date
 * columns to ToolListBase through DB field attributes. Each backed setter raises OnPropertyChanged
 * only when the new value differs. MSign and MDate are plain auto-properties and notify nothing.
 * DBUpdate stamps MDate and MSign with the current time and application user, then hands on to
 * ToolListBase, which trims Ident before the save continues upward. PrepareThisForCopy and
 * PrepareAsNew reset both the creation and modification stamps, and two read-only properties
 * resolve display names for the linked material class and material.
 */
using Datos.WTNT.Util;
using System;
using System.Data.OleDb;
using System.Runtime.InteropServices;

namespace Datos.ZendaVia.WTEntities
{
    // table name is in DBTable attribute because of static constructor
    [DBTable("ToolLists", KeyName = "Nr")]
    [ComVisible(false)]
    public class ToolList : ToolListBase
    {
        #region Base Members ------------------------------------------------
        private string _Order;
        /// <summary>
        /// The column name is bracketed because ORDER is a reserved SQL word.
        /// </summary>
        [DBFieldString(DBFieldName = "[Order]")]
        public string Order
        {
            get { return _Order; }
            set
            {
                if (value != _Order)
                {
                    _Order = value;
                    OnPropertyChanged("Order");
                }
            }
        }

        private string _Who;
        [DBFieldString]
        public string Who
        {
            get { return _Who; }
            set
            {
                if (value != _Who)
                {
                    _Who = value;
                    OnPropertyChanged("Who");
                }
            }
        }

        private string _NCP;
        [DBFieldString]
        public string NCP
        {
            get { return _NCP; }
            set
            {
                if (value != _NCP)
                {
                    _NCP = value;
                    OnPropertyChanged("NCP");
                }
            }
        }

        private string _Rem;
        [DBFieldString]
        public string Rem
        {
            get { return _Rem; }
            set
            {
                if (value != _Rem)
                {
                    _Rem = value;
                    OnPropertyChanged("Rem");
                }
            }
        }

        private string _FileName;
        [DBFieldString]
        public string FileName
        {
            get { return _FileName; }
            set
            {
                if (value != _FileName)
                {
                    _FileName = value;
                    OnPropertyChanged("FileName");
                }
            }
        }

        private string _InfoLink;
        [DBFieldString]
        public string InfoLink
        {
            get { return _InfoLink; }
            set
            {
                if (value != _InfoLink)
                {
                    _InfoLink = value;
                    OnPropertyChanged("InfoLink");
                }
            }
        }

        private string _RevisionTag;
        [DBFieldString(DefaultValue=" ")]
        public string RevisionTag
        {
            get { return _RevisionTag; }
            set
            {
                if (value != _RevisionTag)
                {
                    _RevisionTag = value;
                    OnPropertyChanged("RevisionTag");
                }
            }
        }

        private string _TDate;
        [DBFieldString]
        public string TDate
        {
            get { return _TDate; }
            set
            {
                if (value != _TDate)
                {
                    _TDate = value;
                    OnPropertyChanged("TDate");
                }
            }
        }

        private string _GSign;
        [DBFieldString]
        public string GSign
        {
            get { return _GSign; }
            set
            {
                if (value != _GSign)
                {
                    _GSign = value;
                    OnPropertyChanged("GSign");
                }
            }
        }

        /// <summary>
        /// MSign and MDate have no backing field, so setting them, as UpdateModificationTimestamp
        /// does, raises no OnPropertyChanged.
        /// </summary>
        [DBFieldString]
        public string MSign { get; set; }

        private DateTime? _GDate;
        [DBFieldDateTime(DefaultValue=null)]
        public DateTime? GDate
        {
            get { return _GDate; }
            set
            {
                if (value != _GDate)
                {
                    _GDate = value;
                    OnPropertyChanged("GDate");
                }
            }
        }

        [DBFieldDateTime(DefaultValue=null)]
        public DateTime? MDate { get; set; }

        private bool _IsJobToolList;
        [DBFieldBool]
        public bool IsJobToolList
        {
            get { return _IsJobToolList; }
            set
            {
                if (value != _IsJobToolList)
                {
                    _IsJobToolList = value;
                    OnPropertyChanged("IsJobToolList");
                }
            }
        }

        #endregion Base Members


        #region Construction ------------------------------------------------
        public ToolList(WTDataProvider wtdp, Int64 activeNr) :
            base(wtdp, activeNr)
        {
            this.EntityName = "ToolList";
        }
        #endregion Construction

        /// <summary>
        /// Stamps the local DateTime.Now and the name of ZendaViaApplication.appUser. DBUpdate,
        /// PrepareThisForCopy and PrepareAsNew all call it.
        /// </summary>
        public void UpdateModificationTimestamp()
        {
            MDate = DateTime.Now;
            MSign = ZendaViaApplication.appUser.Name;
        }

        public override int DBUpdate()
        {
            // The stamp is set first, so the new MDate and MSign are already on the entity when
            // the base save runs.
            UpdateModificationTimestamp();
            return base.DBUpdate();
        }
        /// <summary>
        /// Each argument falls back on its own. UpdateCreationTimestamp("X") keeps GSign "X" and
        /// sets GDate to now, while calling it with no arguments uses now and the current user
        /// name. Both properties raise OnPropertyChanged when they change.
        /// </summary>
        public void UpdateCreationTimestamp(string gSign = null, DateTime? gDate = null)
        {
            GDate = gDate ?? DateTime.Now;
            GSign = gSign ?? ZendaViaApplication.appUser.Name;
        }

        public override void PrepareThisForCopy()
        {
            // The base runs first and both stamps are then overwritten. The copy therefore names
            // the current user and time as creator and modifier, whatever the base left in them.
            base.PrepareThisForCopy();
            UpdateModificationTimestamp();
            UpdateCreationTimestamp();
        }

        public void PrepareAsNew()
        {
            // ClearContent runs first, so the stamps and the FileName "Preset" assigned afterwards
            // are the values the new list keeps.
            ClearContent();
            UpdateModificationTimestamp();
            UpdateCreationTimestamp();
            FileName = "Preset";
        }


        private MatClass _matClass;
        /// <summary>
        /// The cache field is passed by ref together with MatClassNr, so GetForeignRelation decides
        /// when the related MatClass is loaded or reused.
        /// </summary>
        private MatClass matClass { get { return GetForeignRelation<MatClass>(WTDP, MatClassNr, ref _matClass); } }
        public string MatClassName
        {
            get
            {
                // Joins Description and Quality with " / ", so "A" and "B" give "A / B". Any
                // exception while resolving or reading matClass returns an empty string.
                try { return matClass.Description + " / " + matClass.Quality; }
                catch { return ""; }
            }
        }

        public string MaterialName
        {
            get
            {
                try
                {
                    // The selected column is whichever name the MaterialField1 user setting holds,
                    // aliased MF1 so the read below does not depend on it. MaterialNr is formatted
                    // into the text, so a null MaterialNr leaves the WHERE clause without a value.
                    // That failure, like any other, is caught and returns "". Every read runs a
                    // fresh query.
                    var wtds = WTDP.OpenDataset(String.Format("SELECT {0} AS MF1 FROM Materials WHERE Nr = {1}", AppUserSettings.GetInstance().MaterialField1, MaterialNr));
                    return WTDataProvider.GetFieldValueAsString(wtds.DataSet, "MF1");
                }
                catch { return ""; }
            }
        }
    }
}
