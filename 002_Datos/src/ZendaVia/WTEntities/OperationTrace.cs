/*
 * Collects formatted trace lines in a list; Init empties it and Text joins them.
 */
using System.Collections.Generic;

namespace Datos.ZendaVia.WTEntities
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class OperationTrace : System.Collections.Generic.List<string>, ITraceble
	{
		//Methods
		public void Init()
		{
			this.Clear();
		}
		
		public void Add(string trace, params object[] args)
		{
			base.Add(string.Format(trace, args));
		}

		//Properties
		public string Text
		{
			get
			{
				string s = "";
				// Each line, the last included, is followed by a newline; an empty trace yields an
				// empty string.
				foreach (string trace in this)
					s = s + trace + separator;
				return s;
			}
		}

		char separator = '\n';
	}
}
