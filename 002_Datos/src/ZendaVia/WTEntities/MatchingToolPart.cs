/*
 * Extends Part with database-mapped matching data. It holds settings shared by both sides, one
 * clamping-side slot, and three modular-head slots. Each slot pairs a nullable part number with a
 * short mode, and the modular-head slots also carry a float min/max pair. Each property carries a
 * DBField attribute naming its column type, and some also give a default.
 */
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class MatchingToolPart : Part
    {
        public MatchingToolPart()
            : base()
        { }

        /// <summary>
        /// Passes the provider and number straight to Part's matching constructor and adds no setup
        /// of its own.
        /// </summary>
        public MatchingToolPart(WTDataProvider wtdp, long nr)
            : base(wtdp, nr)
        { }

        #region both Matching Sides
        [DBFieldBool]
        public bool UNorm { get; set; } // false: UST-Norm, true: US-Norm

        [DBFieldString(DefaultValue = null)]
        public string KeyWord { get; set; }
        
        [DBFieldBool]
        public bool Adapter { get; set; } // false: normal, true: mit Adapter
        #endregion

        #region First (Clamping) Matching Side
        /// <summary>
        /// Nullable with a null default, so a missing clamping-side match is stored as no value
        /// rather than as zero.
        /// </summary>
        [DBFieldInt(DefaultValue = null)]
        public int? MatchM1 { get; set; } // Nr of (first) MatchingPart
        
        /// <summary>
        /// Mode of Matching: 0: RingGage, 1: PlugGage, 3: ADJ
        /// </summary>
        [DBFieldShort(DefaultValue = (short)1)]
        public short MatchMMode1 { get; set; }
        
        [DBFieldFloat]
        public float MatchSize1 { get; set; }
        #endregion

        #region Second (ModularHead) Matching Side
        [DBFieldBool]
        public bool AddOn { get; set; } // false: 1.Seite, true: 2.Seite

        /// <summary>
        /// Starts the first of three slots with the same layout of number, mode, min and max, which
        /// C2 and C3 below repeat; every mode defaults to 1.
        /// </summary>
        [DBFieldInt(DefaultValue = null)]
        public int? MatchC1 { get; set; }

        [DBFieldShort(DefaultValue = (short)1)]
        public short MatchCMode1 { get; set; } // GE: 0, GT: 1

        [DBFieldFloat]
        public float MatchCMin1 { get; set; }

        [DBFieldFloat]
        public float MatchCMax1 { get; set; }

        [DBFieldInt(DefaultValue = null)]
        public int? MatchC2 { get; set; }

        [DBFieldShort(DefaultValue = (short)1)]
        public short MatchCMode2 { get; set; } // GE: 0, GT: 1

        [DBFieldFloat]
        public float MatchCMin2 { get; set; }

        [DBFieldFloat]
        public float MatchCMax2 { get; set; }

        [DBFieldInt(DefaultValue = null)]
        public int? MatchC3 { get; set; }

        [DBFieldShort(DefaultValue = (short)1)]
        public short MatchCMode3 { get; set; } // GE: 0, GT: 1

        [DBFieldFloat]
        public float MatchCMin3 { get; set; }

        [DBFieldFloat]
        public float MatchCMax3 { get; set; }
        #endregion
    }
}
