/*
 * Maps a row of the ToolLists table, keyed by Nr, adding header fields such as order, author, file
 * name and sign-off data to ToolListBase. Change-notifying setters raise OnPropertyChanged only
 * when a value actually differs. Creation data lives in GSign and GDate, and modification data in
 * MSign and MDate. DBUpdate, copying and PrepareAsNew refresh these stamps with the current time
 * and the application user before the row is written or reused. MatClassName and MaterialName look
 * up display text from related tables and return an empty string when the lookup fails.
 */
using System;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Windows.Forms;

using Datos.WTNT.Util;

using Datos.ZendaVia.WTEntities;
using System.ComponentModel;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("ToolLists", KeyName = "Nr")]
    public class ToolList: ToolListBase
    {
        private string _Order;
        private string _Who;
        private string _NCP;
        private string _Rem;
        private string _FileName;
        private string _InfoLink;
        private string _RevisionTag;
        private string _TDate;
        private string _GSign;
        private DateTime? _GDate;
        private bool _IsJobToolList;

        /// <summary>
        /// The column name is bracketed as a quoted SQL identifier, since ORDER is an SQL keyword.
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

        [DBFieldString()]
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

        [DBFieldString()]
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

        [DBFieldString()]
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

        [DBFieldString()]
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

        [DBFieldString()]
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

        /// <summary>
        /// New rows default to a single space rather than null.
        /// </summary>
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

        [DBFieldString()]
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

        [DBFieldString()]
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
        /// MSign and MDate are auto-properties without change notification, and
        /// UpdateModificationTimestamp writes both.
        /// </summary>
        [DBFieldString()]
        public string MSign { get; set; }

        [DBFieldDateTime(DefaultValue = null)]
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

        [DBFieldDateTime(DefaultValue = null)]
        public DateTime? MDate { get; set; }

        [DBFieldBool]
        public bool IsJobToolList
        {
            get { return _IsJobToolList; }
            set
            {
                if(value != _IsJobToolList)
                {
                    _IsJobToolList = value;
                    OnPropertyChanged("IsJobToolList");
                }
            }
        }

        public ToolList(WTDataProvider wtdp, long activeNr) : base(wtdp, activeNr)
        {
            EntityName = "ToolList";
        }

        public void UpdateModificationTimestamp()
        {
            // The signature is taken from the Name of ZendaViaApplication.appUser.
            MDate = DateTime.Now;
            MSign = ZendaViaApplication.appUser.Name;
        }

        public override int DBUpdate()
        {
            // Every update stamps the modification time and user before calling the base, so the
            // stamp goes into the same write.
            UpdateModificationTimestamp();
            return base.DBUpdate();
        }

        public void UpdateCreationTimestamp(string gSign = null, DateTime? gDate = null)
        {
            // Each argument left null is replaced on its own: passing only gSign keeps that name
            // but stamps the current time.
            GDate = gDate ?? System.DateTime.Now;
            GSign = gSign ?? ZendaViaApplication.appUser.Name;
        }

        public override void PrepareThisForCopy()
        {
            // The stamps are applied after the base preparation, so a copy carries the current
            // user and time for both creation and modification.
            base.PrepareThisForCopy();
            UpdateModificationTimestamp();
            UpdateCreationTimestamp();
        }

        public void PrepareAsNew()
        {
            // ClearContent runs first, so the stamps and the Preset file name set afterwards are
            // the values left in place.
            ClearContent();

            UpdateModificationTimestamp();
            UpdateCreationTimestamp();

            FileName = "Preset";
        }

        MatClass _matClass;
        MatClass matClass
        {
            // Cached in _matClass by GetForeignRelation and looked up by the inherited MatClassNr.
            get { return (MatClass)GetForeignRelation<MatClass>(WTDP, this.MatClassNr, ref _matClass); }
        }

        public string MatClassName 
        { 
            get 
            {
                // Any exception while reading the material class yields an empty string instead of
                // propagating.
                try
                {
                    return matClass.Description + " / " + matClass.Quality;
                }
                catch
                {
                    return "";
                }
                
            } 
        }

        public string MaterialName
        {
            get
            {
                try
                {
                    // The selected column comes from the user setting MaterialField1 and is
                    // aliased MF1, so the value can be read by a fixed name; any failure in the
                    // query or the read returns an empty string.
                    return (string)WTDP.OpenDataset(string.Format("SELECT {0} AS MF1 FROM Materials WHERE Nr = {1}", AppUserSettings.GetInstance().MaterialField1, MaterialNr)).GetFieldValueAsString("MF1");
                }
                catch
                {
                    return "";
                }

            }
        }
    }
}
