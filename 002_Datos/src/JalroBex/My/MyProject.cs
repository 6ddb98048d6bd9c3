using System;

namespace JalroBex.My
{
	/// <summary>
	/// The part of Visual Basic's My.Application that the program reads: Info.DirectoryPath, the folder of its exe
	/// (without a closing separator), where WT-MakeList.res and WT-MakeList.cfg stand.
	/// </summary>
	internal static class MyProject
	{
		internal static class Application
		{
			internal static class Info
			{
				internal static string DirectoryPath => AppDomain.CurrentDomain.BaseDirectory.TrimEnd ( '/', '\\' );
			}
		}
	}
}
