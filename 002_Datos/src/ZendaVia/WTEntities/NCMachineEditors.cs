/*
 * Maps one NCMachineEditors row to an object that holds a machine number, an object type number
 * and that pair's editor settings as a binary blob. The nested meta descriptor supplies the SQL
 * text and parameter names, and the override methods fill those parameters from the properties
 * before each command runs. Select and update both find the row by the two numbers, update changes
 * only the blob, and insert runs inside its own transaction.
 */
using System;
using System.Data.SqlClient;
using System.Data.OleDb;
using Datos.WTNT.Util;
using Datos.ZendaVia.WTEntities;

namespace Datos.ZendaVia.WTEntities
{
    [System.Runtime.InteropServices.ComVisible(false)]
[DBTable("NCMachineEditors")]
    public class NCMachineEditors : WTEntity
    {
        #region Fields/Properties

        [DBFieldInt()]
        public int NCMachineNr { get; set; }

        [DBFieldInt()]
        public int NCObjectTypeNr { get; set; }

        /// <summary>
        /// The blob defaults to null, so a row can exist before any settings are stored; it is the
        /// only column the update writes.
        /// </summary>
        [DBFieldBLOB(DefaultValue=null)]
        public byte[] EditorSettings { get; set; }

        #endregion

        #region Construction/Initizalization

        /// <summary>
        /// The two numbers together identify the row, so they must be set before select or update
        /// can find it.
        /// </summary>
        public NCMachineEditors(WTDataProvider wtdp, int ncMachineNr, int ncObjectTypeNr) : base(wtdp)
        {
            this.NCMachineNr = ncMachineNr;
            this.NCObjectTypeNr = ncObjectTypeNr;
        }

        #endregion

        /// <summary>
        /// Fills only the two key parameters that the WHERE clause of the select query uses.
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
        /// The insert runs on a clone, so the transaction is attached without changing the shared
        /// InsertCommand. On failure the transaction is rolled back and the error is rethrown as
        /// WTEntityException with the command text. The returned value is the affected row count.
        /// </summary>
        public override long DBInsert(out int affected)
        {
            AssignValuesToInsertParameters();
            OleDbTransaction tr = WTDP.WTConnection.BeginTransaction();
            OleDbCommand tmpCmd = InsertCommand.Clone();
            tmpCmd.Transaction = tr;
            try
            {
                affected = WTDP.ExecuteNonQuery(tmpCmd);
                tr.Commit();
            }
            catch (Exception ex)
            {
                tr.Rollback();
                String message = String.Format("DBInsert transaction failed for {0},\n\t{1}", this, Diag.OleDbCommand2String(tmpCmd));
                throw new WTEntityException(message, ex);
            }
            return affected;
        }

        protected override WTDataBoundMetaDescriptor GetDBMetaInstance(WTDataProvider wtdp)
        {
            return new NCMachineEditorsMetaDescriptor(wtdp);
        }

        private class NCMachineEditorsMetaDescriptor : WTDataBoundMetaDescriptor
        {
            #region Construction/Initialization
            public NCMachineEditorsMetaDescriptor(WTDataProvider wtdp) : base(wtdp)
            {
            }
            #endregion

            #region CommandMetaData

            public override string GetSelectQuery()
            {
                return String.Format("SELECT {0} FROM {1} WHERE ((NCMachineNr=@NCMachineNr) AND (NCObjectTypeNr=@NCObjectTypeNr))", this.GetFieldsAsString(),TableName);
            }
            protected override internal string[] GetSelectParamNames()
            {
                return this.GetFieldsAsArray("NCMachineNr, NCObjectTypeNr");
            }
            protected override internal string GetUpdateQuery()
            {
                return String.Format("Update {0} SET EditorSettings=@EditorSettings WHERE NCMachineNr=@NCMachineNr AND NCObjectTypeNr=@NCObjectTypeNr;", this.TableName);
            }
            /// <summary>
            /// The names follow the order of the placeholders in GetUpdateQuery, which matters
            /// because OleDb binds parameters by position, not by name.
            /// </summary>
            protected override internal string[] GetUpdateParamNames()
            {
                return this.GetFieldsAsArray("EditorSettings, NCMachineNr, NCObjectTypeNr");
            }
            #endregion
        }
    }

}
