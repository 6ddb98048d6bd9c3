/*
 * A text box whose IsForbidden setter ignores the assigned value and always stores true in the
 * base property.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Controls
{
	[ComVisible(false)]
	public class ForbiddenStringTypeTextBox : StringTypeTextBox {
		public ForbiddenStringTypeTextBox() {
		}
		public override bool IsForbidden { get { return base.IsForbidden;} set {base.IsForbidden = true; } }
	}
}
