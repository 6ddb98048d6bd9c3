/*
 * A data-table grid that filters with a StringFilterCriteriaSet and exposes its text through the
 * filter property; the casts throw if CriteriaSet becomes another type.
 */
using System.Windows.Forms;
using Datos.WTNT.Util;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Controls
{
	[ComVisible(false)]
	public class WTDTStringFilteredDataGridView : WTDTDataGridView , IStringFiltered
	{
		public WTDTStringFilteredDataGridView() {
			InitializeInstance();
		}
		
		private void InitializeInstance() {
			base.InitializeInstance(new StringFilterCriteriaSet ());
		}
		
		public virtual string filter {
			get { return  ((StringFilterCriteriaSet)CriteriaSet).Filter; }
			set { ((StringFilterCriteriaSet)CriteriaSet).Filter = value; }
		}
	}
}
