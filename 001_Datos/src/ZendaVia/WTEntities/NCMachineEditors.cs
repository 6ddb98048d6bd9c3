/*
 * Stores editor settings as a binary blob for each pair of machine number and object type. The
 * pair identifies a row, not Nr. The nested meta descriptor builds select and update queries that
 * filter on both numbers, and the select parameter override binds only those two. Insert runs
 * without a transaction and reads no generated key.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("NCMachineEditors")]
    public class NCMachineEditors : WTEntity
    {
        [DBFieldInt()]
        public int NCMachineNr { get; set; }
        [DBFieldInt]
        public int NCObjectTypeNr { get; set; }
        [DBFieldBLOB(DefaultValue = null)]
        public Byte[] EditorSettings { get; set; }


        /// <summary>
        /// The two numbers set here are the lookup key, so they must be set before any select or
        /// update.
        /// </summary>
        public NCMachineEditors(WTDataProvider wtdp, int ncMachineNr, int ncObjectTypeNr)
            : base(wtdp)
        {
            NCMachineNr = ncMachineNr;
            NCObjectTypeNr = ncObjectTypeNr;
        }

        /// <summary>
        /// Only the two key numbers are bound, matching the WHERE clause of GetSelectQuery.
        /// </summary>
        protected override void AssignValuesToSelectParameters()
        {
            AssignValueToCommandParameter(SelectCommand, "NCMachineNr");
            AssignValueToCommandParameter(SelectCommand, "NCObjectTypeNr");
        }

        protected override void AssignValuesToInsertParameters()
        {
            AssignValuesToCommandParameters(InsertCommand);
        }

        protected override void AssignValuesToUpdateParameters()
        {
            AssignValuesToCommandParameters(UpdateCommand);
        }

        /// <summary>
        /// Unlike the base insert, no identity is read back and Nr is left unchanged; the return
        /// value is the affected row count.
        /// </summary>
        public override long DBInsert(out int affected)
        {
            AssignValuesToInsertParameters();

            DbConnection conn = WTDP.GetConnection(true);
            try
            {
                affected = WTDP.ExecuteNonQuery(InsertCommand, conn);
            }
            catch (Exception e)
            {
                // The message includes the entity and the command text, and the original exception
                // is kept as the inner exception.
                string msg = string.Format("DBInsert transaction failed for {0},\n\t{1}",
                                            this, Diag.OleDbCommand2String(InsertCommand));
                throw new WTEntityException(msg, e);
            }
            WTDP.ReleaseConnection(conn);

            return affected;
        }

        protected override WTDataBoundMetaDescriptor GetDBMetaInstance(WTDataProvider wtdp)
            =>  new NCMachineEditorsMetaDescriptor(wtdp);

        class NCMachineEditorsMetaDescriptor : WTDataBoundMetaDescriptor
        {
            public NCMachineEditorsMetaDescriptor(WTDataProvider wtdp) : base(wtdp) { }

            public override string GetSelectQuery() => string.Format(
                   "SELECT {0} FROM {1} WHERE ((NCMachineNr=@NCMachineNr) AND (NCObjectTypeNr=@NCObjectTypeNr))",
                    GetFieldsAsString(""), TableName);

            protected internal override string[] GetSelectParamNames()
            => GetFieldsAsArray("NCMachineNr, NCObjectTypeNr");

            /// <summary>
            /// Only EditorSettings is written; the two numbers serve solely to find the row.
            /// </summary>
            protected internal override string GetUpdateQuery() => string.Format(
                "Update {0} SET EditorSettings=@EditorSettings WHERE NCMachineNr=@NCMachineNr AND NCObjectTypeNr=@NCObjectTypeNr;",
                 TableName);

            protected internal override string[] GetUpdateParamNames() =>
                GetFieldsAsArray("EditorSettings, NCMachineNr, NCObjectTypeNr");
        }
    }
}
