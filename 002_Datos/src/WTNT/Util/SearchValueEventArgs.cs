/*
 * Search value event data. ValueAsInt uses Convert.ToInt32, so null gives 0 and non-numeric text
 * throws.
 */
using System;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public class SearchValueEventArgs<T> : ValueEventArgs<Object>
    {
        public SearchValueEventArgs(Object value) : base(value) {}

        public int ValueAsInt { get { return Convert.ToInt32(Value); } }
    }
}
