/*
 * Holds one shared DAO database engine instance, created when the type is first initialized.
 */
namespace JalroBex
{
	static class UpgradeSupport
	{
		internal static DAO.DBEngine DAODBEngine_definst = new DAO.DBEngineClass();
	}
}
