/*
 * A read-only cutter entity: its geometry columns are mapped by attributes, and ap, ae and fz are
 * cutting values that are not in the database. CalcNonDBProps fills those values from the loaded
 * columns, based on MaskNr. The method must run after the database properties are loaded, because
 * it reads DMC, CWidth, ZMin and NonMetric.
 */
using System;
using System.Data.OleDb;
using System.Linq;
using Datos.ZendaVia.Controls;
using Datos.WTNT.Util;
using Datos.WTNT.Controls;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("", KeyName = "")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class Cutter : WTReadOnlyEntity
    {
        [DBFieldBool]
        public virtual bool NonMetric { get; set; }
        [DBFieldFloat]
        public float DMC { get; set; }
        [DBFieldShort]
        public short Teeth { get; set; }
        [DBFieldFloat]
        public float CWidth { get; set; }
        [DBFieldShort]
        public short MaskNr { get; set; }
        [DBFieldFloat]
        public float ZMin { get; set; }

        /// <summary>
        /// These fields are not stored and start at zero; only CalcNonDBProps sets them.
        /// </summary>
        public float ap = 0f;
        public float ae = 0f;
        public float fz = 0f;

        public Cutter()
        {
        }

        public Cutter(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr) { }

        public override string ToString()
        {
            // Metric is printed as the negation of NonMetric.
            return String.Format("{0}, Metric={1}, DMC={2}, Teeth={3}, CWidth={4}, MaskNr={5}, ZMin={6}", base.ToString(), !NonMetric, DMC, Teeth, CWidth, MaskNr, ZMin);
        }

        /// <summary>
        /// calculates the NON-DB cutter properties from initialized CWidth, DMC, Teeth properties
        /// </summary>
        public void CalcNonDBProps()
        {
            // Each mask only writes the fields it handles, and nothing is reset first, so values
            // from an earlier call stay in place for other masks.
            switch (MaskNr)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    ae = DMC;
                    break;
                case 5:
                case 6:
                    Teeth = 1;
                    // Example: DMC 10 gives ae 5, and Teeth is forced to 1.
                    ae = DMC / 2;
                    break;
                case 7:
                    Teeth = 1;
                    // With ZMin 0, fz is CWidth when metric and 0 when non-metric. Otherwise it is
                    // CWidth when metric and 1/ZMin when non-metric, e.g. ZMin 4 gives fz 0.25.
                    fz = ZMin == 0 ? (NonMetric ? 0f : CWidth) : (NonMetric ? 1 / ZMin : CWidth);
                    break;
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                    // Masks 8 to 13 and any unknown mask leave ap, ae and fz unchanged.
                    break;
                case 14:
                    // Only mask 14 sets ap, taking it from CWidth.
                    ap = CWidth;
                    break;
                default:
                     break;
             }
        }

    }
}
