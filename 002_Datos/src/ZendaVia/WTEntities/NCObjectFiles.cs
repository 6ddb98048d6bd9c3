/*
 * Lists the files under one NC folder, building the query from the item type's table, fields and
 * key, filtered by the folder number.
 */
using Datos.WTNT.Util;


namespace Datos.ZendaVia.WTEntities
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class NCObjectFiles : ForeignEntitiesList<NCObjectFile>
	{
		public NCObjectFiles(WTDataProvider wtdp, long NCFolderNr) : base(wtdp, (int) NCFolderNr)
		{
		}
		
		protected override string GetQuery()
		{
			var entity = GetItemInstance();
			return string.Format("SELECT {1}, {2} FROM {0} WHERE (NCFolderNr={3}) ORDER BY {4};", entity.TableName, entity.DBMeta.GetFieldsAsString(), entity.GetKeyName(), ParentId, entity.KeyName);
		}

		public override void DBRemoveAll()
		{
			base.DBRemoveAll();
			// Runs after the base removal, binding the folder number as a parameter.
			WTDP.ExecuteNonQuery("DELETE * FROM NCObjectsFiles WHERE NCFolderNr=?;", new string[]{"NCFolderNr"}, new object[]{ParentId});
		}
	}
}
