/*
 * Maps entity types to their descriptors: Register adds or replaces an entry, and GetDescriptor
 * returns null for an unregistered type instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace Datos.WTNT.Util
{
	public class WTDataBoundMetaCache : Dictionary<Type, WTDataBoundMetaDescriptor>
	{
		public WTDataBoundMetaCache() : base()
		{
		}

		public void Register(Type type, WTDataBoundMetaDescriptor descriptor) 
		{
			this[type]=descriptor;
		}
		
		public WTDataBoundMetaDescriptor GetDescriptor(Type type) 
		{
			try {
				return this[type];
			}
			catch (KeyNotFoundException) {
				return null;
			}
		}
		
		public override string ToString() 
		{
			string str="";
			foreach (Type type in this.Keys) {
				str+=type.Name+", ";
			}
			// Registered types A and B print as "WTDataBoundMetaCache: [A, B]".
			return string.Format("{0}: [{1}]", GetType().Name, str.TrimEnd(new char[] {' ', ','}));
		}	
	}
}
