// Stand-in for the WTCOMPLib COM collection WTComp_Collection: the named values an action hands back
// (e.g. "assembling_results" with "partsCount").
using System.Collections.Generic;

namespace WTCOMPLib
{
    public class WTComp_Collection
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(System.StringComparer.OrdinalIgnoreCase);

        /// <summary>An unknown name throws, as the component does.</summary>
        public object this[string name]
        {
            get { return values[name]; }
            set { values[name] = value; }
        }

        public int Count { get { return values.Count; } }
    }
}
