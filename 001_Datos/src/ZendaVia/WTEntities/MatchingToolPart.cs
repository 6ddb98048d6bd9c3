/*
 * Extends Part with matching settings for one M slot and three C slots, each made of a nullable
 * int, a short mode defaulting to 1, and float values (a size for M, min/max bounds for each C).
 * Storage comes entirely from Part; this class only adds columns through the DBField attributes.
 */
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    public class MatchingToolPart : Part
    {
        public MatchingToolPart()
        { }

        /// <summary>
        /// Passes nr on to Part, which converts it to the int ID; unlike Part's members, the
        /// auto-properties below raise no OnPropertyChanged when set.
        /// </summary>
        public MatchingToolPart(WTDataProvider wtdp, long nr)
            : base(wtdp, nr)
        { }

        [DBFieldBool]
        public bool UNorm { get; set; }

        [DBFieldString(DefaultValue = null)]
        public string KeyWord { get; set; }

        [DBFieldBool]
        public bool Adapter { get; set; }

        [DBFieldInt(DefaultValue = null)]
        public int? MatchM1 { get; set; }

        [DBFieldShort(DefaultValue = (short)1)]
        public short MatchMMode1 { get; set; }

        [DBFieldFloat]
        public float MatchSize1 { get; set; }

        [DBFieldBool]
        public bool AddOn { get; set; }

        [DBFieldInt(DefaultValue = null)]
        public int? MatchC1 { get; set; }

        [DBFieldShort(DefaultValue = (short)1)]
        public short MatchCMode1 { get; set; }

        [DBFieldFloat]
        public float MatchCMin1 { get; set; }

        [DBFieldFloat]
        public float MatchCMax1 { get; set; }

        [DBFieldInt(DefaultValue = null)]
        public int? MatchC2 { get; set; }

        [DBFieldShort(DefaultValue = (short)1)]
        public short MatchCMode2 { get; set; }

        [DBFieldFloat]
        public float MatchCMin2 { get; set; }

        [DBFieldFloat]
        public float MatchCMax2 { get; set; }

        [DBFieldInt(DefaultValue = null)]
        public int? MatchC3 { get; set; }

        [DBFieldShort(DefaultValue = (short)1)]
        public short MatchCMode3 { get; set; }

        [DBFieldFloat]
        public float MatchCMin3 { get; set; }

        [DBFieldFloat]
        public float MatchCMax3 { get; set; }
    }
}
