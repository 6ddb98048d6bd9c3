using System;


namespace Datos.WTNT.Util.Controls
{
    /// <summary>
    /// Typed radio button control for short (i.e., Int16)
    /// typed enum types.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ShortEnumRadioButton : EnumRadioButton<short>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ShortEnumRadioButton()
            : base()
        { }
    }
}
