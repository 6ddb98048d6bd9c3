using System;
using System.Data;
using System.IO;
using System.Linq;

namespace Datos.WTNT.Util
{
    /// <summary>
    /// Reports the size, the limit and the migration targets for the database behind the
    /// WTDataProvider link source.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DataSourceDBInfo
    {
        public enum DBType { Access = 1, SQLServer = 2 }

        WTDataProvider wtdp;

        public DataSourceDBInfo(WTDataProvider wtdp)
        {
            this.wtdp = wtdp;
        }


        /// <summary>
        /// File size in GiB, so 1,073,741,824 bytes gives 1.0. Returns -1 when the file does not
        /// exist.
        /// </summary>
        private float AccessDBSize()
        {
            string ls = wtdp.getLinkSource();

            FileInfo fi;
            if (!File.Exists(ls))
                return -1;
            
            fi = new FileInfo(ls);
            return ((float)fi.Length / 1024 / 1024 / 1024);
        }


        private float SQLServerDBSize()
        {
            WTMSSQLDataProvider mssqldp = new WTMSSQLDataProvider(wtdp);
            mssqldp.OpenConnection();

            // WAVE-5583 : Detección del tamaño de un fichero de SQL Server
            // Incompatible con bases de datos anteriores a SQL Server 2005.
            DataTable t;
            try
            {
                // sys.database_files gives sizes in 8 KB pages, and type 1 is the log, so only
                // data files are summed. On failure, the older sysfiles view is used with .ldf
                // files excluded.
                t = mssqldp.OpenDatatable("SELECT Sum([size]) AS TotalDBFilesize FROM sys.database_files WHERE type != 1");
            }
            catch (Exception)
            {
                t = mssqldp.OpenDatatable("SELECT Sum([size]) AS TotalDBFilesize FROM sysfiles WHERE filename NOT LIKE '%.ldf'");
            }

            mssqldp.CloseConnection();

            // Pages times 8 give KB, and two divisions by 1024 give GB, so 131072 pages give 1.0.
            // A null sum makes Field<int> throw.
            int ts_KB = t.Rows[0].Field<int>("TotalDBFilesize");
            return ((float)ts_KB * 8 / 1024 / 1024);

        }

        /// <summary>
        /// Returns true only when a positive size was found.
        /// </summary>
        public bool SizeInfo(ref float CurrentDBSizeInGB, ref float DBLimitInGB, ref string[] MigrationTargets)
        {
            string ls = wtdp.getLinkSource();

            DBType t = Type();

            switch (t)
            {
                case DBType.Access:
                    // -1 when the file is missing, so the method returns false.
                    CurrentDBSizeInGB = AccessDBSize();
                    // El límite oficial está en 2 GB, sin embargo es práctica y experimentalmente sabido que se 
                    // puede operar bien hasta los 1,8 GB, a partir de ese tamaño empiezan las cosas a cercarse 
                    // al límite de error de acceso y acabar corrompiendose la BBDD de forma silenciosa--y se 
                    // empieza a no poder abrir.
                    // F-WAVE-8146 +9.4.2, actualizamos límite a 1,8 GB.
                    DBLimitInGB = 1.8f;             
                    MigrationTargets = new String[] { "SQL Server" };
                    break;
                case DBType.SQLServer:
                    CurrentDBSizeInGB = SQLServerDBSize();
                    DetectSQLServerLimitsAndMigrationTargets(ref DBLimitInGB, ref MigrationTargets);
                    break;
            }

            // Si el tamaño es mayor que 0, la función habrá sido suficientemente capaz de determinar dicho tamaño
            return CurrentDBSizeInGB > 0;
        }

        private void DetectSQLServerLimitsAndMigrationTargets(ref float DBLimitInGB, ref string[] MigrationTargets)
        {
            WTMSSQLDataProvider mssqldp = new WTMSSQLDataProvider(wtdp);
            mssqldp.OpenConnection();
            DataTable t = mssqldp.OpenDatatable("SELECT SERVERPROPERTY ('edition') AS edition, SERVERPROPERTY ('productversion') AS version");

            string sEdition = t.Rows[0].Field<string>("edition");
            string sVersion = t.Rows[0].Field<string>("version");
            mssqldp.CloseConnection();

            // Case-insensitive substring match on the edition. Express versions starting with
            // "10.50" get the larger limit, and every other Express version gets the smaller one.
            if (sEdition.ToLowerInvariant().Contains("express"))
            {
                // Es Express, especificamos el límite de almacenamiento en función de la versión en concreto
                if (sVersion.ToLowerInvariant().StartsWith("10.50"))
                {
                    DBLimitInGB = 9.75f;
                    MigrationTargets = new String[] { "SQL Server Standard Edition" };
                }
                else
                {
                    DBLimitInGB = 3.75f;
                    MigrationTargets = new String[] { "SQL Server 2008 R2 Express", "SQL Server Standard Edition" };
                }
            }
            else
            {
                // Any edition that is not Express gets this fixed limit and no migration targets.
                DBLimitInGB = 536854528f;
                MigrationTargets = new String[] { };        // Sin objetivos de migración
            }
        }

        public DBType Type()
        {
            string ls = wtdp.getLinkSource();

            // A link source starting with "driver" in any case, as an ODBC connection string does,
            // counts as SQL Server. Anything else, such as a file path, counts as Access.
            if (ls.ToLowerInvariant().StartsWith("driver"))
                return DBType.SQLServer;
            else
                return DBType.Access;
        }

        public string TypeAsString()
        {
            DBType t = Type();

            switch (t)
            {
                case DBType.Access:
                    return "Access";
                case DBType.SQLServer:
                    return "SQL Server";
            }

            return "(no reconocido)";
        }


    }
}
