/*
 * Represents a row of the Parts table keyed by ID, with Nr standing for the same key, and stock
 * fields used to compute shortages and reorder amounts. Updates write only UDisp and UStock,
 * through the nested meta descriptor. After a write that affects rows, the part's ID is reported
 * to the shared change observer.
 */
using System;
using System.Reflection;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data.OleDb;
using System.Windows.Forms;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("Parts", KeyName = "ID"), System.Runtime.InteropServices.ComVisible(false)]
    public class ActionPart : WTEntity
    {
        public bool Loaded = false;

        public ActionPart() { }

        /// <summary>
        /// Copies the key into ID and clears UID and UNr. Convert.ToInt32 throws an
        /// OverflowException for a key outside the int range.
        /// </summary>
        public ActionPart(WTDataProvider wtdp, long activeNr) : base(wtdp, activeNr)
        {
            ID = Convert.ToInt32(activeNr);
            UID= null;
            UNr = null;
        }

        public override bool Exists()
        {
            // The assignment inside each return makes Loaded mirror the result of the latest
            // Exists call.
            if (base.Exists())
                return (Loaded = true);
            return (Loaded = false);
        }

        [DBFieldLong(Copyable = false)]
        public override long Nr { get => base.Nr; set => base.Nr = value; } // Nr = ID
        [DBFieldInt(Copyable = false)]
        public int ID { get; set; }
        [DBFieldString]
        public string MID { get; set; }
        [DBFieldString(DefaultValue = null)]
        public string UID { get; set; }
        [DBFieldInt(DefaultValue = null)]
        public int? UNr { get; set; }
        [DBFieldShort(DefaultValue = null)]
        public short OwnerNr { get; set; }
        [DBFieldString(DefaultValue = null)]
        public string Adapt { get; set; }
        [DBFieldString(DefaultValue = null)]
        public string Sort { get; set; }
        [DBFieldString(DefaultValue = null)]
        public string Descript { get; set; }
        [DBFieldString(DefaultValue = null)]
        public string Design { get; set; }
        [DBFieldString(DefaultValue = null)]
        public string U1 { get; set; }
        [DBFieldString(DefaultValue = null)]
        public string U2 { get; set; }
        [DBFieldString(DefaultValue = null)]
        public string U3 { get; set; }
        [DBFieldString(DefaultValue = null)]
        public string U4 { get; set; }
        [DBFieldString(DefaultValue = null)]
        public string UPlace { get; set; }
        [DBFieldShort()]
        public short UQuant { get; set; }
        [DBFieldDouble()]
        public double UPrice { get; set; }
        [DBFieldShort()]
        public short UDisp { get; set; }
        [DBFieldShort()]
        public short UMin { get; set; }
        [DBFieldShort()]
        public short UStock { get; set; }
        [DBFieldInt(DefaultValue = null)]
        public int? UClass { get; set; }
        [DBFieldDouble()]
        public double OPrice { get; set; }
        [DBFieldString(DefaultValue = null)]
        public string KeyWord { get; set; }

        public short Missing { get {
                // Example: UMin 10 and UStock 4 give 6. Stock at or above the minimum gives 0,
                // never a negative value.
                int z = UMin - UStock;
                if (z < 0) return 0;
                return (short)z;
            }
        }

        /// <summary>
        /// Shortage minus the amount already ordered, raised to at least UQuant. Example: Missing
        /// 6, Ordered 2, UQuant 5 gives 5. Ordered 0 gives 6. Ordered 6 or more gives 0.
        /// </summary>
        public short OrderSuggest(short Ordered)
        {
            int z = 0;
            if (Missing > 0) z = Missing - Ordered;
            if (z <= 0) return 0;
            if (z < UQuant) return UQuant; 
            return (short)z;
        }

        protected override WTDataBoundMetaDescriptor GetDBMetaInstance(WTDataProvider wtdp)
        {
            return new ActionPartMetaDescriptor(wtdp);
        }

        /// <summary>
        /// Binds only UDisp, UStock and the key. These must match the columns named in
        /// GetUpdateFieldsList, so change both together.
        /// </summary>
        protected override void AssignValuesToUpdateParameters()
        {
            AssignValueToCommandParameter(UpdateCommand, "UDisp");
            AssignValueToCommandParameter(UpdateCommand, "UStock");
            AssignValueToCommandParameter(UpdateCommand, this.GetKeyName());
        }

        public override int DBUpdate()
        {
            int result = base.DBUpdate();
            // The observer is notified only when the update affected at least one row.
            if (result > 0)
            {
                WTEntityChangeObserver obs = WTEntityChangeObserver.GetInstance();
                obs.NotifyPartLogisticsDataChange(this, ID);
            }
            return result;
        }

        public class ActionPartMetaDescriptor : WTDataBoundMetaDescriptor
        {
            public ActionPartMetaDescriptor(WTDataProvider wtdp) : base(wtdp){}

            /// <summary>
            /// Limits the generated update statement to these two columns.
            /// </summary>
            protected internal override string GetUpdateFieldsList()
            {
                return "UDisp, UStock";
            }
        }
    }
}
