// Stand-in for Microsoft.VisualBasic.Compatibility.VB6.Support (Microsoft.VisualBasic.Compatibility.dll, which Mono
// does not have): only the member the code calls.
using System;

namespace Microsoft.VisualBasic.Compatibility.VB6
{
	public static class Support
	{
		/// <summary>Returns a copy of the array (same element type and bounds).</summary>
		public static Array CopyArray(Array SourceArray)
		{
			return (Array)SourceArray.Clone();
		}
	}
}
