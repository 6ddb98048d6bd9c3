using Microsoft.VisualBasic.ApplicationServices;

namespace JalroBex.My
{
	/// <summary>
	/// The part of Visual Basic's My.Application that the program reads: the folder of its exe, where WT-MakeList.res
	/// and WT-MakeList.cfg stand.
	/// </summary>
	internal static class MyProject
	{
		internal static class Application
		{
			internal static readonly AssemblyInfo Info = new AssemblyInfo ( typeof ( MyProject ).Assembly );
		}
	}
}
