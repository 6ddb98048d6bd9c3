using System.Runtime.InteropServices;

namespace quanolor
{
    internal static partial class Geometrie
    {
        /// <summary>
        /// Collects vector data as part of an entity
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct vec
        {
            /// <summary>
            /// Entity X position
            /// </summary>
            public float x;

            /// <summary>
            /// Entity Y position
            /// </summary>
            public float y;

            /// <summary>
            /// Converts vector data to its string representation
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return x + "/" + y;
            }
        }

        /// <summary>
        /// Stored dimensions of one tool part. Lengths are positive distances from the tip, and
        /// diameters are full diameters.
        /// </summary>
        public struct GEOBLOCK
        {
            public short P_MASKNR;         // TOOL SHAPE NUMBER, e.g. 1
            public short P_MASKSUBNR;      // SUB SHAPE NUMBER, e.g. 17
            public int P_MATCHM;          // MATCHSIZE NUMBER
            public float P_MATCHSIZE1;     // MATCH SIZE 1
            public float P_SPINARC;        // TOOL ROTARY DIRECTION
            public short P_SPINDIR;
            public float P_ZINFLUENCE;     // TOOL COMPENSATE
            public float P_LENGTH;         // TOOL LENGTH
            public float P_CLENGTH;        // TOOL COMPENSATE LENGTH
            public float P_USELENGTH;      // TOOL USE LENGTH
            public float P_ZNOSE;          // The length of the cutting nose
            public float P_ZCONFLICT;      // The cross section - second diameter length
            public float P_LH1;
            public float P_Z1;
            public float P_Z1MAX;          // Maximum Z length
            public float P_Z1MIN;          // Minimum Z length
            public float P_ZMAX;
            public float P_ZMIN;
            public float P_ADJZVAL;        // Manual adjustment for first level length
            public float P_DMC;            // shaft diameter, the first level diameter
            public float P_DMNOSE;         // Diameter of the cutting nose or second level.
            public float P_DMCONFLICT;     // bore diameter
            public float P_NECKDIA;        // shank diameter
            public float P_ADJDMVAL;       // Manual adjustment of first level diameter
            public bool P_DMCHANGE;
            public float P_X1;
            public float P_X1MAX;
            public float P_X1MIN;          // TOOL MIN X
            public float P_CARC;           // Rectangle tip or center drill point or cutting arc
            public float P_CFREEARC;       // Clearance arc
            public float P_CMAINARC;       // Chamfer arc
            public float P_CRADIUS;        // Chamfer radius
            public float P_CWIDTH;         // Cutter Width
            public short P_TEETH;          // Teeth count
            public bool P_INCH;           // Inch
            public string P_DIN;           // DIN vs (MTP)
            public string P_KEYWORD;       // KEYWORD
            public bool P_STANDARD;       // Standard taper or stepped taper
            public bool P_CLUTCH;         // Use clutch for not to populating matchsize

            public static GEOBLOCK CreateInstance()
            {
                return new GEOBLOCK
                {
                    P_DIN = string.Empty,
                    P_KEYWORD = string.Empty
                };
            }
        }

        public struct Entity
        {
            /// <summary>
            /// 0 is an origin point with no geometry.
            /// </summary>
            public short EntType; // 1 Line; 2 Arc
            // Rectangle
            public vec pa; // Start-point
            public vec pe; // End-point

            /// <summary>
            /// Point on the arc between its ends, used for three-point drawing.
            /// </summary>
            public vec PMID; // Radius-Start point

            // Circle
            public float r;     // Radius

            // Angle beginning - ending
            public float sa;
            /// <summary>
            /// Angles are in radians.
            /// </summary>
            public float ea;
            public vec mid;       // Center-point

            /// <summary>
            /// Zone: 1 cutter, 2 shank, 3 adapter/fitting.
            /// </summary>
            public short isCut;

            public override string ToString()
            {
                return string.Join("\t", "isCut: " + isCut, "EntType: " + EntType, "pa: " + pa.ToString(), "pe: " + pe.ToString(), "r: " + r);
            }
        }
    }
}
