/*
 * Maps rows of the NCTextFile table, keyed on Nr, to entities that each hold a number and one line
 * of text. The constructor that takes a WTDataProvider passes it on to the base class.
 */
using System.Data.Common;
using System.Windows.Forms;

using Datos.WTNT.Util;
using System.Xml.XPath;


namespace Datos.ZendaVia.WTEntities {
    [DBTable("NCTextFile", KeyName = "Nr")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class NCTextFile : WTDataBoundWithNumNoAutoKey {
		[DBFieldInt]
		public int Nr { get; set; }

		[DBFieldString]
		public string TextLine { get; set; }

		public NCTextFile() : base() { }

		public NCTextFile(WTDataProvider _wtdp) : base(_wtdp) { }
	}
}
