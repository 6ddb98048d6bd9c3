/*
 * Fixes the generic enum radio button to Int32 values and adds nothing else.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Datos.WTNT.Util.Controls
{
    public class IntEnumRadioButton : EnumRadioButton<System.Int32>
    {
        public IntEnumRadioButton() : base() { }
    }
}
