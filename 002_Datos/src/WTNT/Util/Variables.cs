/*
 * Holds tool-matching parameters and a group-dependence value as public mutable fields on one
 * shared object obtained from GetInstance. Any code holding that object reads and writes the same
 * state. IsGroupSelectable reports whether GroupDependence is unset.
 */
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
	[ComVisible(false)]
	public class Variables
	{
		private static Variables Instance;
		public string GroupDependence;
		public bool ToolMatchNone;
		public long? ToolMachineMatch;
		public bool ToolMatchFirst;
		public bool ToolDirectionC;
		public int? ToolMatchM1;
		public short ToolMatchMMode1;
		public float ToolMatchSize1;
		public int? ToolMatchC1;
		public short ToolMatchCMode1;
		public float ToolMatchCMin1;
		public float ToolMatchCMax1;
		public int? ToolMatchC2;
		public short ToolMatchCMode2;
		public float ToolMatchCMin2;
		public float ToolMatchCMax2;
		public int? ToolMatchC3;
		public short ToolMatchCMode3;
		public float ToolMatchCMin3;
		public float ToolMatchCMax3;
		public long? ToolNewPartID;
		public static Variables GetInstance() {
			// Created on the first call; later calls return the same object, so field values
			// persist between users of the class.
			if (Instance == null) { Instance = new Variables(); }
			return Instance;
		}
		public bool IsGroupSelectable() {
			// Returns true for null or "" and false for anything else, so "X" gives false. The
			// non-short-circuit | evaluates both comparisons.
			return ((this.GroupDependence == null) | (this.GroupDependence == ""));
		}
	}
}
