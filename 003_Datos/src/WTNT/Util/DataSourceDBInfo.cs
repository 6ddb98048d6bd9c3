/*
 * Reports the size of the database behind a WTDataProvider, along with a size limit and the
 * products it could move to. SizeInfo calls Type(), which picks the branch from the provider's
 * concrete class. For SQL Server it queries the data files and the server edition. For Access it
 * reads the file length. GetLinkDataSourceType looks only at the Datasource string.
 */
using System;
using Datos.WTNT.Util;
using System.Data;
using System.IO;

namespace Datos.WTNT.Util
{
    public class DataSourceDBInfo
    {
        public enum DBType
        {
            Access = 1,
            SQLServer = 2
        }

        WTDataProvider wtdp = null;

        public DataSourceDBInfo(WTDataProvider wtdp)
        {
            this.wtdp = wtdp;
        }

        private float AccessDBSize()
        {
            FileInfo f = new FileInfo(wtdp.ServerPath);
            // Dividing bytes by 1024^3 gives gigabytes; a 943,718,400-byte file gives about 0.88.
            return (float)f.Length / (1024 * 1024 * 1024);
        }

        private float SQLServerDBSize()
        {
            DataTable t;
            // If the sys.database_files query fails, the older sysfiles view is read instead. Both
            // queries leave log files out, one by type and one by the .ldf name.
            try
            {
                //http://msdn.microsoft.com/en-us/library/ms174396.aspx
                t = wtdp.OpenDataTable("SELECT Sum([size]) AS TotalDBFilesize FROM sys.database_files WHERE type != 1");
            }
            catch (Exception)
            {
                //SELECT * FROM sysfiles - returns the same output, but obsolete
                t = wtdp.OpenDataTable("SELECT Sum([size]) AS TotalDBFilesize FROM sysfiles WHERE filename NOT LIKE '%.ldf'");
            }
            // size counts 8 KB pages, so multiplying by 8 gives KB and dividing by 1024*1024 gives
            // GB; 131,072 pages give 1 GB.
            return t.Rows[0].Field<int>("TotalDBFilesize") * 8f / (1024 * 1024);
        }

        /// <summary>
        /// Type() throws for any provider other than the two handled, before any ref value is
        /// written. The method returns true only when the measured size is above zero, so a
        /// zero-length Access file returns false while the limit and targets are still filled in.
        /// </summary>
        public bool SizeInfo(ref float CurrentDBSizeInGB, ref float DBLimitInGB, ref string[] MigrationTargets)
        {
            switch (Type())
            {
                case DBType.SQLServer:
                    CurrentDBSizeInGB = SQLServerDBSize();
                    DetectSQLServerLimitsAndMigrationTargets(ref DBLimitInGB, ref MigrationTargets);
                    break;
                case DBType.Access:
                    CurrentDBSizeInGB = AccessDBSize();
                    DBLimitInGB = 1.8F;
                    MigrationTargets = new string[] { "SQL Server" };
                    break;
            }

            return CurrentDBSizeInGB > 0;            
        }

        private void DetectSQLServerLimitsAndMigrationTargets(ref float DBLimitInGB, ref string[] MigrationTargets)
        {
            DataTable t = wtdp.OpenDataTable("SELECT SERVERPROPERTY ('edition') AS edition, SERVERPROPERTY ('productversion') AS version");
            string edition = t.Rows[0].Field<string>("edition");
            string version = t.Rows[0].Field<string>("version");
            // Only an edition whose name contains "express", in any case, gets a small limit.
            // Within that branch, a version starting with 10.50 gets the larger of the two limits.
            if (edition.ToLowerInvariant().Contains("express"))
            {
                /* Express, WorkGroup, Web, etc - We take whatever is smaller
                   http://blogs.msdn.com/b/sqlservernews/archive/2010/06/15/sql-server-2008-r2-limitations-on-compute-capacity.aspx
                   http://blogs.dirteam.com/blogs/fernando_guedes/archive/2011/11/30/sql-server-2012-editions.aspx */
                if (version.ToLowerInvariant().StartsWith("10.50"))
                {
                    DBLimitInGB = 9.75F;
                    MigrationTargets = new string[] { "SQL Server Standard Edition" };
                }
                else
                {
                    DBLimitInGB = 3.75F;
                    MigrationTargets = new string[] { "SQL Server 2008 R2 Express", "SQL Server Standard Edition" };
                }
            }
            else
            {
                DBLimitInGB = 536854528F;
                MigrationTargets = new string[] { };
            }
        }

        public DBType Type()
        {
            if (wtdp is WTMSSQLDataProvider) return DBType.SQLServer;
            if (wtdp is WTOleDbDataProvider) return DBType.Access;
            throw new NotImplementedException("Other DB types are not supported");            
        }

        public static DBType GetLinkDataSourceType(WTDataProvider wtdp)
        {
            string datasource = wtdp.Datasource;
            // A data source starting with "driver", in any case, counts as SQL Server; any other
            // string, including an empty one, is taken as Access.
            if (datasource.ToLowerInvariant().StartsWith("driver"))
            {
                return DBType.SQLServer;
            }
            else
            {
                return DBType.Access;
            }
        }
        public string TypeAsString()
        {
            return Type() == DBType.Access ? "Access" : "SQL Server";
        }
    }
}
