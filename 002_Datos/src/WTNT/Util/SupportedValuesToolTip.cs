using System.ComponentModel;
using System.Windows.Forms;

namespace Datos.WTNT.Util
{
    /// <summary>Tool tip of the search fields that tells which values a field takes (ToolTipTitle "Supported values:").</summary>
    public class SupportedValuesToolTip : ToolTip
    {
        public SupportedValuesToolTip(IContainer container) : base(container) { }
    }
}
