/*
 * Wraps an IComparable value so that lists of it can be sorted through the non-generic IComparable
 * and displayed through the wrapped value's ToString. IntWrapper fixes the type to int.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public class TypeWrapper<T>
        : IComparable
          where T : IComparable
    {

        public T Value { get; set; }

        public TypeWrapper(T val)
        {
            Value = val;
        }

        /// <summary>
        /// obj must be a TypeWrapper&lt;T&gt;, and any other type throws InvalidCastException.
        /// </summary>
        public int CompareTo(Object obj)
        { return Value.CompareTo(((TypeWrapper<T>)obj).Value); }

        public override string ToString()
        { return (Value.ToString()); }

        static public List<TypeWrapper<T>> WrapList(List<T> sourceList)
        {
            List<TypeWrapper<T>> tli = new List<TypeWrapper<T>>(sourceList.Count);
            // Keeps the source order, one wrapper per element.
            foreach (T val in sourceList)
                tli.Add(new TypeWrapper<T>(val));
            return tli;
        }
    }

    [ComVisible(false)]
    public class IntWrapper : TypeWrapper<int> { public IntWrapper(int val) : base(val) { } }
}
