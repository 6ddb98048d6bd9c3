using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Summary description for NoteBase.
    /// </summary>
    public abstract class NoteBase : WTEntity
    {
		/// <summary>
		/// Overridden so Nr carries the long field mapping in every note table.
		/// </summary>
		[DBFieldLong]
		public override long Nr { get; set; }

        [DBFieldString(DefaultValue = null)]
        public string NoteText { get; set; }

        #region Constructors
        /// <summary>
        /// Each derived note class chains to this constructor and assigns WTDP and Nr in its own
        /// body.
        /// </summary>
        protected NoteBase() {}

        public NoteBase(WTDataProvider wtdp, long nr)
        {
            WTDP = wtdp;
			Nr = nr;
        }
        #endregion
    }

    /// <summary>
    /// Summary description for NoteNCFolders.
	/// The NCArchive folder Note Data
    /// </summary>
    [DBTable("NoteNCFolders", KeyName = "Nr")]
	public class NoteNCFolders : NoteBase
	{
		/// <summary>
		/// The note classes differ only in their DBTable attribute, which selects the table. Nr is
		/// the key in each table.
		/// </summary>
		public NoteNCFolders(WTDataProvider wtdp, long nr)
		{
			WTDP = wtdp;
			Nr = nr;
		}
	}

	/// <summary>
	/// Summary description for NoteParts.
	/// The Part Note Data
	/// </summary>
    [DBTable("NoteParts", KeyName = "Nr")]
    public class NoteParts : NoteBase
    {
        public NoteParts(WTDataProvider wtdp, long nr)
        {
            WTDP = wtdp;
			Nr = nr;
        }
    }

	/// <summary>
	/// Summary description for NoteTools.
	/// The Tool Note Data
	/// </summary>
    [DBTable("NoteTools", KeyName = "Nr")]
    public class NoteTools : NoteBase
    {
        public NoteTools(WTDataProvider wtdp, long nr)
        {
            WTDP = wtdp;
			Nr = nr;
        }
    }

	/// <summary>
	/// Summary description for NoteToolLists.
	/// The Tool List Note Data
	/// </summary>
    [DBTable("NoteToolLists", KeyName = "Nr")]
    public class NoteToolLists : NoteBase
    {
        public NoteToolLists(WTDataProvider wtdp, long nr)
        {
            WTDP = wtdp;
			Nr = nr;
        }
    }
}
