/*
 * Formats a DbCommand for logs as its CommandText followed by its parameter values, showing null
 * and DBNull as null and quoting strings.
 */
using System;
using System.Runtime;
using System.Data.Common;
using System.Data.OleDb;

namespace Datos.WTNT.Util
{
	public class Diag
	{
		public static string QueryParametersValuesAsString(DbCommand cmd) 
		{
			string all="";
			foreach (DbParameter p in cmd.Parameters) {
				all+=DbParameterAsString(p) + ", "; 
			}
			// Cuts the trailing ", "; values 5 and "a" give "5, 'a'", and no parameters give an
			// empty string.
			return (all.Length==0 ? "" : all.Substring(0, all.Length-2));
		}

		private static string DbParameterAsString(DbParameter p)
		{
			if (p.Value == null || p.Value == DBNull.Value) {
				return "null";
			}
			else if (p.Value is string) {
				return string.Format("'{0}'", p.Value);
			}
			else {
				return p.Value.ToString();
			}
		}

		public static string OleDbCommand2String(DbCommand cmd)
		{
			return string.Format("Query \"{0}\"\n\tparametrized with\n\t\"{1}\"", 
				cmd.CommandText, QueryParametersValuesAsString(cmd));
		}
	}
}
