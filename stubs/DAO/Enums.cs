// Stand-in for the DAO enums of the DAO COM interop that the code passes (RecordsetTypeEnum, RecordsetOptionEnum, UpdateTypeEnum).
namespace DAO
{
	public enum RecordsetTypeEnum { dbOpenDynaset = 2, dbOpenSnapshot = 4 }

	public enum RecordsetOptionEnum { dbSeeChanges = 512 }

	public enum UpdateTypeEnum { dbUpdateRegular = 1 }
}
