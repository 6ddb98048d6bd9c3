/*
 * Cutter read from Tools, with ZMin taken from Parts. A nested meta descriptor supplies a select
 * query that loads one row for a tool number, and NonMetric is exposed inverted.
 */
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Schneider-Eigenschaften aus Tools und Parts für das Werkzeug Nr 
    /// </summary>
    [DBTable("Tools", KeyName = "Nr")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ToolCutter : Cutter
    {
        /// <summary>
        /// Inverts the base flag in both directions: a base value of true reads as false here, and
        /// setting true stores false in the base.
        /// </summary>
        [DBFieldBool]
        public override bool NonMetric
        {
            get
            {
                return !base.NonMetric;
            }
            set
            {
                base.NonMetric = !value;
            }
        }

        public ToolCutter()
            : base()
        {
        }

        public ToolCutter(WTDataProvider _wtdp, long _activeNr)
            : base(_wtdp, _activeNr)
        {
        }

        /// <summary>
        /// Returns ToolCutterMetaDescriptor, whose query and parameter names override the base
        /// descriptor's.
        /// </summary>
        protected override WTDataBoundMetaDescriptor GetDBMetaInstance(WTDataProvider wtdp)
        {
            return new ToolCutterMetaDescriptor(wtdp);
        }

        public class ToolCutterMetaDescriptor : WTDataBoundMetaDescriptor
        {
            public ToolCutterMetaDescriptor(WTDataProvider wtdp)
                : base(wtdp)
            {
            }

            public override string GetSelectQuery()
            {
                // Only ToolParts rows whose part is name-giving count, and TOP 1 with Pos
                // descending picks the row with the highest Pos.
                return
                    "SELECT TOP 1 Tools.NonMetric, Tools.CWidth, Tools.MaskNr, Tools.DMC, Tools.Teeth, Parts.ZMin, Tools.Nr AS Nr "+
                    "FROM Tools RIGHT JOIN (Parts INNER JOIN ToolParts ON Parts.ID = ToolParts.PartID) ON Tools.Nr = ToolParts.ToolNr "+
                    "WHERE Tools.Nr=@Nr AND Parts.NameGiving ORDER BY ToolParts.Pos DESC;";
            }

            protected internal override string[] GetSelectParamNames()
            {
                // Single parameter name, matching @Nr in the select query.
                return new string[] { "Nr" };
            }
        }
    }
}
