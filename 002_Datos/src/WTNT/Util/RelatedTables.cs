/*
 * Collects the names of the tables that one table's keys refer to. It also carries a processed
 * flag, which the table-ordering walk sets so each table is visited once.
 */
using System.Collections.Generic;

namespace Datos.WTNT.Util
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class RelatedTables
    {
        public List<string> TableNames {get; private set;} 
        /// <summary>
        /// Internal, so only code in this assembly sets it; ToString reports it as processed or not
        /// processed.
        /// </summary>
        internal bool processed;

        public RelatedTables()
        {
            this.TableNames = new List<string>();
            this.processed = false;
        }

        public bool HasRelatedTables
        {
            get
            {
                return this.TableNames.Count > 0;
            }
        }

        /// <summary>
        /// Names are not checked for duplicates, so two keys to the same table add it twice.
        /// </summary>
        public void AddRelation(string relatedTableName)
        {
            this.TableNames.Add(relatedTableName);
        }

        public override string ToString()
        {
            string result = "related tables = { ";
            foreach (string s in TableNames)
                result += s + " ";

            return result + "}, " + ((processed) ? "" : "not ") + "processed";
        }
    }
}
