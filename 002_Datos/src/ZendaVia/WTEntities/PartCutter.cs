/*
 * Cutter entity mapped to the Parts table and keyed by ID, whose cutter measurements can be copied
 * from a Part.
 */
using Datos.WTNT.Util;
using System;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// WOPT (entspricht aktiver Part-Zeile aus ToolParts)
    /// </summary>
    [DBTable("Parts", KeyName = "ID")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class PartCutter : Cutter
    {
        /// <summary>
        /// Tega-Nr des aktiven Teils (mapped auf Nr aus Parts!)
        /// </summary>
        [DBFieldLong(Copyable = false)]
        public override long Nr
        {
            get
            {
                return base.Nr;
            }

            set
            {
                base.Nr = value;
            }
        }

        /// <summary>
        /// ID der aktiven ToolParts-Zeile
        /// </summary>
        [DBFieldInt(Copyable = false)]
        public int ID { get; set; }


        public PartCutter()
            : base()
        {
        }

        /// <summary>
        /// Passes 0 as the base number and stores the given value as ID; Convert.ToInt32 throws
        /// OverflowException for values outside the int range.
        /// </summary>
        public PartCutter(WTDataProvider _wtdp, long _activeID)
            : base(_wtdp, 0)
        {
            this.ID = Convert.ToInt32(_activeID);
        }

        public void FillFromPart(Part part)
        {
            // Copies only when part.Cutter is true; otherwise every field keeps its current value.
            if (part.Cutter)
            {
                this.NonMetric = part.NonMetric;
                this.CWidth = part.CWidth;
                this.DMC = part.DMC;
                this.Teeth = part.Teeth;
                this.MaskNr = part.MaskNr;
                this.ZMin = part.ZMin;
            }
        }

        public override string ToString()
        {
            // Appends the ID to the base text, so base text X with ID 5 gives "X, ID=5".
            return String.Format("{0}, ID={1}", base.ToString(), ID);
        }
    }
}
