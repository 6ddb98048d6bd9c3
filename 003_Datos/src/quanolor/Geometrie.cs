/*
 * Builds the two-dimensional half profile of a tool assembly as a chain of line and arc entities
 * in the shared static Contour array. In that profile x runs along the axis, negative toward the
 * back, and y is the radius. FillPartPoints appends the entities for one GEOBLOCK part, chosen by
 * P_MASKNR, each starting where the previous one ended, and PosUpdate commits each entity by
 * advancing pos. SumZinfluence carries the axial offset from part to part, so a contour needs a
 * first call with newPart set, then one call per part in order, then CloseKontur, which drops to
 * the axis and runs CleanKontur.
 */
using System;
using System.Linq;

namespace quanolor
{
    internal static partial class Geometrie
    {
        /// <summary>
        /// Smallest DEV_WICH angle, in degrees, at which masks 5 and 6 draw the taper up to
        /// DMCLEN/2 and the length steps behind it. At 0.5 or below, that whole section is skipped.
        /// </summary>
        private const double MINARC = 0.5;
        /// <summary>
        /// Tags written to Entity.isCut: 1 marks cutting geometry, 2 shank geometry and 3 adapter
        /// geometry. GetSKBundPoint relies on the ADAPTER tag to find the run of entities it may
        /// adjust, and several closing lines copy the previous entity's tag instead of choosing
        /// one.
        /// </summary>
        private const int CUTTER = 1;
        private const int SHANK = 2;
        private const int ADAPTER = 3;

        /// <summary>
        /// Capacity counter kept by PosUpdate. Each time it grows, Contour is resized to
        /// MAXENTITIES + 1 slots, so the slot at index pos can always be written.
        /// </summary>
        private static int MAXENTITIES = 0;
        /// <summary>
        /// Bounding box of the cleaned contour, reset and refilled by CleanKontur from the start
        /// and end points of each entity. Arc bulges between those points do not widen it.
        /// </summary>
        public static vec MAXpkt = new vec();
        public static vec MINpkt = new vec();
        /// <summary>
        /// Entities live at indices 1 to pos - 1. After a reset, the first entity at index 1 reads
        /// Contour[pos - 1], which is index 0, as its predecessor. Slots are reused from one
        /// contour to the next, so any field a drawing step does not assign keeps its earlier
        /// value.
        /// </summary>
        public static Entity[] Contour = null;
        /// <summary>
        /// Write cursor holding the index of the next free slot, so the last committed entity is
        /// always Contour[pos - 1]. Each drawing step fills Contour[pos] field by field and then
        /// calls PosUpdate to commit it.
        /// </summary>
        private static int pos = 0;
        /// <summary>
        /// Running axial offset of the current part's front face. After each part of mask 1 to 9 or
        /// 12, that part's zinfl (its negative length) is added. For example, a part 50 long moves
        /// the next part's start to x = -50.
        /// </summary>
        private static float SumZinfluence = 0;
        /// <summary>
        /// Corner radius remembered from the first mask-13 part with a positive P_CRADIUS after a
        /// reset. Parts of mask 1, 3 and 5 that have no radius of their own fall back to it.
        /// </summary>
        private static float InsertCRAD = 0;
        /// <summary>
        /// Set by each mask-5 or mask-6 part: true when P_CLENGTH is non-zero and P_ZINFLUENCE is
        /// zero. IndexableDrillLength holds the P_CLENGTH of the last part that set the flag, and
        /// it limits how far back that part's point cone may reach.
        /// </summary>
        private static bool IndexableDrillTip = false;
        private static double IndexableDrillLength = 0;

        /// <summary>
        /// Appends the entities for one part to Contour and returns pos, the index of the next free
        /// slot. TLPart is taken by ref, and mask 7 writes a reduced P_NECKDIA back into it. With
        /// newPart set, the cursor, the remembered insert radius and the axial offset are reset
        /// first; without it, drawing continues after the last entity. A P_MASKNR with no case, or
        /// mask 13, appends nothing and leaves SumZinfluence where it was.
        /// </summary>
        internal static int FillPartPoints(ref GEOBLOCK TLPart, bool newPart = false)
        {
            // Scratch values shared by all mask cases. Each case assigns the ones it uses and the
            // rest stay 0. This matters where a case reads one it never sets, as mask 7 does with
            // DMZK, SHANKDIA and DMCLEN.
            double GW = 0, SW = 0, LAMBDA = 0, RPYTAG = 0, BETA = 0, DMLONG = 0, CONFLEN = 0, CUTLEN = 0;
            float RMULT = 0, DMDIFF = 0, CRAD = 0, zinfl = 0, MULT2 = 0;
            double RCONST = 0, Xval = 0, DMCLEN = 0, NECKDIA = 0, DMZK = 0, SHANKDIA = 0;
            float MULT = 0;
            double BASE = 0, zval = 0, ZTOTAL = 0, DMSHC = 0, DIAGNULL = 0;
            float USELEN = 0;
            double ZWINKEL = 0, DEV_WICH = 0;
            float RMILL1 = 0;
            double XwithSH = 0, XRAD = 0;
            float zcos = 0, ANGLIM = 0, ZADJ = 0;

            // Resets the per-contour state. PosUpdate then takes pos from 0 to 1, so the first
            // entity lands in index 1; on the very first call it also creates the array.
            if (newPart)
            {
                pos = 0;
                InsertCRAD = 0;
                PosUpdate();
                SumZinfluence = 0;
            }

            // Diameter reduction used by masks 1 to 4 when a minimum X is set. For example, P_X1
            // 20 with P_X1MIN 18 gives 2, which is subtracted from Xval and from P_DMNOSE.
            double xvalmin = 0;
            if (TLPart.P_X1MIN > 0)
                xvalmin = TLPart.P_X1 - TLPart.P_X1MIN;
            else
                xvalmin = 0;

            // Axial reduction used when P_Z1MIN is set. It is added to the negative zinfl, so it
            // shortens the part: P_ZINFLUENCE 50 with zvalmin 3 gives zinfl -47.
            float zvalmin = 0;
            if (TLPart.P_Z1MIN > 0)
                zvalmin = TLPart.P_Z1 - TLPart.P_Z1MIN;
            else
                zvalmin = 0;

            // A positive P_ADJDMVAL replaces P_DMC as the working diameter in most masks. Mask 9
            // ignores it, and mask 8 uses it only for the MoveKontur shift.
            double linecol = TLPart.P_ADJDMVAL;

            double STUBRAD = 0;
            double ALPHA = 0;
            double DEEPLEN = 0;

            float TEMP = 0;
            float STEP = 0;
            float ZSHIFT = 0;
            float BEVRAD = 0;
            float HALFDM = 0;
            float HALFNECK = 0;

            // Each case draws one family of part shapes from the current end point. The drawing
            // cases set zinfl so that this part's back face lies at zinfl + SumZinfluence, and
            // that value is added to SumZinfluence after the switch.
            switch (TLPart.P_MASKNR)
            {
                // Draws nothing and only records the first positive corner radius for later parts.
                // Mask 13 is outside the range summed after the switch, so it does not move
                // SumZinfluence.
                case 13:
                    {
                        if (InsertCRAD == 0 && TLPart.P_CRADIUS > 0)
                            InsertCRAD = TLPart.P_CRADIUS;
                        break;
                    }

                case 1:
                case 2:
                case 3:
                case 4:
                    {
                        // Negative length of this part: P_ADJZVAL when it is positive, otherwise
                        // P_ZINFLUENCE, negated and shortened by zvalmin.
                        zinfl = (TLPart.P_ADJZVAL > 0 ? TLPart.P_ADJZVAL * -1f : TLPart.P_ZINFLUENCE * -1f) + zvalmin;

                        CRAD = 0.0f;
                        ZWINKEL = TLPart.P_CMAINARC;
                        CRAD = TLPart.P_CRADIUS;
                        // A zero radius on mask 1 or 3 takes the radius remembered from an earlier
                        // mask-13 part; masks 2 and 4 keep 0.
                        if (CRAD == 0)
                        {
                            if (TLPart.P_MASKNR == 1 || TLPart.P_MASKNR == 3)
                            {
                                CRAD = InsertCRAD;
                            }
                        }

                        // Working diameter: the adjusted diameter when it is set, otherwise P_DMC,
                        // minus the xvalmin reduction.
                        Xval = (linecol > 0 ? linecol : TLPart.P_DMC) - xvalmin;
                        // With P_DMCHANGE, every entity drawn so far is lifted radially by half
                        // this part's diameter before this part is added.
                        if (TLPart.P_DMCHANGE) MoveKontur((float)(Xval / 2.0));

                        DMCLEN = TLPart.P_DMNOSE - xvalmin;

                        // Cutting length and use length, each capped at the part length -zinfl, so
                        // nothing is drawn behind the part's back face. For example, P_CLENGTH 80
                        // on a part 50 long gives zval 50.
                        zval = Math.Min(-zinfl, TLPart.P_CLENGTH);
                        BASE = Math.Min(-zinfl, TLPart.P_USELENGTH);

                        ZWINKEL = TLPart.P_CMAINARC;
                        DEV_WICH = TLPart.P_CARC;
                        zcos = TLPart.P_CFREEARC;
                        // Clearance angles above 180 become negative angles: 200 becomes -20.
                        if (zcos > 180) zcos = (zcos - 180) * -1;
                        // Without a conflict diameter, the step diameter used near the back of the
                        // part defaults to the working diameter.
                        DMZK = (TLPart.P_DMCONFLICT == 0) ? Xval : TLPart.P_DMCONFLICT;
                        DIAGNULL = Math.Min(-zinfl, TLPart.P_ZCONFLICT);
                        // Negative inputs are clamped to 0, so the mask-2 arc profile below is
                        // drawn only when the width, nose length and radius are all positive.
                        XwithSH = Math.Max(TLPart.P_CRADIUS, 0);
                        XRAD = Math.Max(TLPart.P_ZNOSE, 0);
                        DMSHC = Math.Max(TLPart.P_CWIDTH, 0);
                        NECKDIA = Math.Max(TLPart.P_NECKDIA, 0);
                        // A zero main angle is read as 90 and a zero P_CARC as 180 before the
                        // branch tests below.
                        if (ZWINKEL == 0) ZWINKEL = 90;
                        if (DEV_WICH == 0) DEV_WICH = 180;
                        // A main angle that is not a multiple of 90, with no clearance angle and a
                        // non-zero nose diameter, is turned into a sloped flank. ZWINKEL 60 gives
                        // zcos 30 and ZWINKEL 0, which normally sends the part down the
                        // corner-radius branch below.
                        if (TLPart.P_CFREEARC == 0 && TLPart.P_CMAINARC % 90 != 0 && DMCLEN != 0)
                        {
                            zcos = (float)(90 - ZWINKEL);
                            ZWINKEL = 0;
                        }

                        // On the first part of a contour, a point entity (EntType 0) is placed at
                        // the origin. Only its pa is set here, and MoveKontur later leaves the
                        // start of the line that follows it unshifted.
                        if (pos == 1)
                        {
                            Contour[pos].EntType = 0;
                            Contour[pos].pa.x = 0.0f;
                            Contour[pos].pa.y = 0.0f;
                            Contour[pos].isCut = CUTTER;
                            PosUpdate();
                        }

                        // If the previous part ended above the axis and behind x = 0, and this
                        // part has a real main angle and P_CARC, a vertical line first drops back
                        // to the axis. That line keeps the previous entity's tag.
                        if (Contour[pos - 1].pe.y > 0.0f && Contour[pos - 1].pe.x < 0.0f && TLPart.P_CMAINARC != 180 && TLPart.P_CMAINARC != 0 && TLPart.P_CARC != 0)
                        {
                            Contour[pos].EntType = 1;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].pe.x = Contour[pos - 1].pe.x;
                            Contour[pos].pe.y = 0.0f;
                            Contour[pos].isCut = Contour[pos - 1].isCut;
                            PosUpdate();
                        }

                        // Arc profile for mask 2. It draws a line up to LAMBDA, a fillet of radius
                        // XwithSH, a large arc of radius XRAD centred below the axis at -RPYTAG,
                        // and a second fillet ending at the cutting length zval.
                        if (DMSHC > 0.0f && XRAD > 0.0f && XwithSH > 0.0f && TLPart.P_MASKNR == 2)
                        {
                            // Arcsin needs each ratio to lie within -1 to 1; otherwise its square
                            // root is NaN, and so are the points built from it. For example, XRAD
                            // 10, XwithSH 2 and DMSHC 4 give 2/8, so GW is about 0.253 rad.
                            GW = Arcsin((float)((DMSHC - XwithSH) / (XRAD - XwithSH)));
                            SW = Arcsin((float)((zval - DMSHC - XwithSH) / (XRAD - XwithSH)));
                            // Continuing the example with Xval 12: RPYTAG = 10 - 6 = 4, and LAMBDA
                            // = -4 + sqrt(64 - 4), about 3.75, the height at which the first
                            // fillet starts. BETA is the same construction for the far end at
                            // zval.
                            RPYTAG = XRAD - Xval / 2.0;

                            LAMBDA = -RPYTAG + Math.Sqrt((XRAD - XwithSH) * (XRAD - XwithSH) - (DMSHC - XwithSH) * (DMSHC - XwithSH));
                            BETA = -RPYTAG + Math.Sqrt((XRAD - XwithSH) * (XRAD - XwithSH) - (zval - DMSHC - XwithSH) * (zval - DMSHC - XwithSH));

                            Contour[pos].EntType = 1;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].pe.x = Contour[pos].pa.x;
                            Contour[pos].pe.y = (float)(LAMBDA);
                            Contour[pos].isCut = CUTTER;
                            PosUpdate();

                            // The centre sits XwithSH behind the start point at the same height.
                            // The arc runs from angle 0 to π/2 - GW, and its end is placed on the
                            // circle GW away from vertical, where the large arc takes over.
                            Contour[pos].EntType = 2;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].mid.x = (float)(Contour[pos].pa.x - XwithSH);
                            Contour[pos].mid.y = Contour[pos].pa.y;
                            Contour[pos].r = (float)XwithSH;
                            Contour[pos].sa = 0.0f;
                            Contour[pos].ea = (float)(Math.PI / 2.0 - GW);
                            Contour[pos].pe.x = (float)(Contour[pos].mid.x + Math.Sin(GW) * Contour[pos].r);
                            Contour[pos].pe.y = (float)(Contour[pos].mid.y + Math.Cos(GW) * Contour[pos].r);
                            Contour[pos].isCut = CUTTER;
                            PosUpdate();

                            // The centre lies at x = -DMSHC + SumZinfluence and y = -RPYTAG, below
                            // the axis, so XRAD is the radius of the outer bulge between the two
                            // fillets.
                            Contour[pos].EntType = 2;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].mid.x = (float)(-DMSHC + SumZinfluence);
                            Contour[pos].mid.y = (float)(-RPYTAG);
                            Contour[pos].r = (float)XRAD;
                            Contour[pos].sa = (float)(Math.PI / 2.0 - GW);
                            Contour[pos].ea = (float)(Math.PI / 2.0 + SW);
                            Contour[pos].pe.x = (float)(-(zval - XwithSH + Math.Sin(GW) * XwithSH) + SumZinfluence);
                            Contour[pos].pe.y = (float)(BETA + Math.Cos(SW) * XwithSH);
                            Contour[pos].isCut = CUTTER;
                            PosUpdate();

                            // The last fillet runs from π/2 + SW to π and ends at the cutting
                            // length -zval + SumZinfluence, at the height BETA of its centre.
                            Contour[pos].EntType = 2;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].mid.y = (float)BETA;
                            Contour[pos].mid.x = (float)(-(zval - XwithSH) + SumZinfluence);
                            Contour[pos].r = (float)(XwithSH);
                            Contour[pos].sa = (float)(Math.PI / 2.0 + SW);
                            Contour[pos].ea = (float)Math.PI;
                            Contour[pos].pe.x = (float)(-zval + SumZinfluence);
                            Contour[pos].pe.y = Contour[pos].mid.y;
                            Contour[pos].isCut = CUTTER;
                            PosUpdate();

                            // Append shank for solid end-mill
                            if (NECKDIA > 0)
                            {
                                // Vertical CUTTER line at the cutting length down or up to the
                                // neck radius.
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.x = Contour[pos].pa.x;
                                Contour[pos].pe.y = (float)(NECKDIA / 2.0);
                                Contour[pos].isCut = CUTTER;
                                PosUpdate();
                            }

                            // Bundlength
                            if (DIAGNULL > 0)
                            {
                                // The target -BASE may not go behind the part's back face zinfl +
                                // SumZinfluence; the same clamp recurs in the steps that follow.
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.x = (float)(BASE * -1 + SumZinfluence);
                                Contour[pos].pe.y = Contour[pos].pa.y;
                                if (Contour[pos].pe.x < zinfl + SumZinfluence)
                                    Contour[pos].pe.x = zinfl + SumZinfluence;
                                Contour[pos].isCut = SHANK;
                                PosUpdate();
                            }

                            // Cylindric flute end-point
                            if (TLPart.P_DMCONFLICT > Contour[pos - 1].pe.y)
                            {
                                // Steps to DMZK/2 at -DIAGNULL when P_DMCONFLICT exceeds the
                                // current end height, clamped to the back face like the run above.
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.x = (float)(DIAGNULL * -1 + SumZinfluence);
                                if (Contour[pos].pe.x < zinfl + SumZinfluence)
                                    Contour[pos].pe.x = zinfl + SumZinfluence;
                                Contour[pos].pe.y = (float)(DMZK / 2.0);
                                Contour[pos].isCut = SHANK;
                                PosUpdate();
                            }

                            // Closing shape to socket
                            Contour[pos].EntType = 1;
                            // Runs to the part's back face at the current radius, tagged SHANK. It
                            // may have zero length, in which case CleanKontur removes it later.
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].pe.x = zinfl + SumZinfluence;
                            Contour[pos].pe.y = Contour[pos].pa.y;
                            Contour[pos].isCut = SHANK;
                            PosUpdate();
                        }
                        else
                        if (TLPart.P_MASKSUBNR == 17 && TLPart.P_CFREEARC == 0) // Stub Countersink
                        {
                            // STUBRAD starts at half P_DMC and is cut to half of each positive
                            // limit in turn. For example, DMC 10, DIAGNULL 8, BASE 0 and
                            // P_ZINFLUENCE 20 give 5, then 4, then unchanged twice, so the result
                            // is 4.
                            STUBRAD = TLPart.P_DMC / 2f;
                            STUBRAD = (DIAGNULL > 0 && STUBRAD > (DIAGNULL / 2.0)) ? DIAGNULL / 2.0 : STUBRAD;     // Maximum of cutter length
                            STUBRAD = (BASE > 0 && STUBRAD > (BASE / 2.0)) ? BASE / 2.0 : STUBRAD;                 // Maximum of stub length
                            STUBRAD = (TLPart.P_ZINFLUENCE > 0 && STUBRAD > TLPart.P_ZINFLUENCE / 2f) ? TLPart.P_ZINFLUENCE / 2f : STUBRAD;

                            // ALPHA is chosen so the arc ends exactly at the neck radius n =
                            // NECKDIA/2, because r·cos(π/2 - asin(n/r)) = n; this needs n no
                            // larger than STUBRAD. With STUBRAD 4 and NECKDIA 4, n/r is 0.5, ALPHA
                            // is 60°, and the arc ends at y = 2, x = pa.x - 4 - 3.46.
                            if (STUBRAD > 0 && TLPart.P_DMC >= TLPart.P_NECKDIA)
                            {
                                if (TLPart.P_DMC == TLPart.P_NECKDIA)
                                    ALPHA = 0;
                                else
                                    ALPHA = Math.PI / 2.0 - Arcsin((float)(TLPart.P_NECKDIA / 2f / STUBRAD));

                                Contour[pos].EntType = 2;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.x = (float)(Contour[pos].pa.x - STUBRAD - Math.Abs(STUBRAD) * Math.Sin(ALPHA));
                                Contour[pos].pe.y = (float)(Math.Abs(STUBRAD) * Math.Cos(ALPHA));
                                Contour[pos].r = (float)(STUBRAD);
                                Contour[pos].sa = 0.0f;
                                Contour[pos].ea = (float)(Math.PI / 2.0 + ALPHA);
                                // With sa = 0, the centre is r behind pa on the axis (mid.y = sin
                                // 0 · r = 0). PMID lies on the arc at half of the end angle π/2 +
                                // ALPHA, measured from the centre.
                                Contour[pos].mid.x = (float)((STUBRAD > 0) ? Contour[pos].pa.x - Math.Cos(Contour[pos].sa) * Contour[pos].r : Contour[pos].pa.x);
                                Contour[pos].mid.y = (float)((STUBRAD > 0) ? Math.Sin(Contour[pos].sa) * Contour[pos].r : Contour[pos].pe.y);
                                Contour[pos].PMID.x = (float)(Contour[pos].mid.x + Math.Abs(STUBRAD) * Math.Cos((ALPHA + Math.PI / 2.0) / 2.0));
                                Contour[pos].PMID.y = (float)(Contour[pos].mid.y + Math.Abs(STUBRAD) * Math.Sin((ALPHA + Math.PI / 2.0) / 2.0));
                                Contour[pos].isCut = CUTTER;
                                PosUpdate();
                            }
                            else
                            {
                                // If there is no usable stub radius, or the neck is wider than
                                // P_DMC, two lines are drawn instead: a vertical line to the neck
                                // radius and a run one P_DMC back at that height, both clamped to
                                // the back face.
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.x = Contour[pos].pa.x;
                                Contour[pos].pe.y = TLPart.P_NECKDIA / 2f;
                                if (Contour[pos].pe.x < zinfl + SumZinfluence)
                                    Contour[pos].pe.x = zinfl + SumZinfluence;
                                Contour[pos].isCut = CUTTER;
                                PosUpdate();

                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.x = Contour[pos].pa.x - TLPart.P_DMC;
                                Contour[pos].pe.y = TLPart.P_NECKDIA / 2f;
                                if (Contour[pos].pe.x < zinfl + SumZinfluence)
                                    Contour[pos].pe.x = zinfl + SumZinfluence;
                                Contour[pos].isCut = CUTTER;
                                PosUpdate();
                            }

                            // Bundlength
                            if (DIAGNULL > 0)
                            {
                                // Runs back to -BASE, or to -DIAGNULL when BASE is 0, at the
                                // current height.
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.x = (float)(((BASE > 0) ? BASE : DIAGNULL) * -1 + SumZinfluence);
                                Contour[pos].pe.y = Contour[pos].pa.y;
                                if (Contour[pos].pe.x < zinfl + SumZinfluence)
                                    Contour[pos].pe.x = zinfl + SumZinfluence;
                                Contour[pos].isCut = SHANK;
                                PosUpdate();
                            }

                            // DMZK here is a diameter compared with the current end height; when
                            // it is larger, the profile steps to DMZK/2 at -DIAGNULL.
                            if (DMZK > Contour[pos - 1].pe.y)
                            {
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.x = (float)(DIAGNULL * -1 + SumZinfluence);
                                if (Contour[pos].pe.x < zinfl + SumZinfluence) Contour[pos].pe.x = zinfl + SumZinfluence;
                                Contour[pos].pe.y = (float)(DMZK / 2.0);
                                Contour[pos].isCut = SHANK;
                                PosUpdate();
                            }

                            // Closing run to the back face, tagged SHANK.
                            Contour[pos].EntType = 1;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].pe.x = zinfl + SumZinfluence;
                            Contour[pos].pe.y = Contour[pos].pa.y;
                            Contour[pos].isCut = SHANK;
                            PosUpdate();
                        }
                        else
                        {
                            // Flat-tip profile, used when there is a corner radius or a clearance
                            // angle and the main angle is 0, 90 or 180. It draws the tip face, an
                            // optional corner arc, then the flank or flute back to the cutting
                            // length.
                            if ((CRAD != 0 || zcos != 0) && (ZWINKEL == 0 || ZWINKEL == 90 || ZWINKEL == 180))
                            {
                                float FLATY;
                                // zcos is clamped to at most 90, and to at least -90 (or 0 when
                                // there is no nose diameter). FLATY is the radius at which the tip
                                // face meets the corner arc. Xval 10, CRAD 1 and zcos 0 give tan
                                // 45° = 1 and FLATY 4; zcos 30 gives tan 60° and FLATY about 4.42.
                                // A negative CRAD keeps the full Xval/2.
                                ANGLIM = ccLimit(zcos, 90f, DMCLEN > 0 ? -90 : 0);
                                RCONST = Math.Tan(Deg2Rad(90f - (90f - ANGLIM) / 2f));
                                RCONST = CRAD / RCONST;
                                FLATY = (float)(CRAD > 0 ? Xval / 2.0 - Math.Abs(CRAD) / Math.Tan(Deg2Rad(90f - (90f - ANGLIM) / 2f)) : Xval / 2.0);
                                // Tiny or negative heights become 0, so the face line ends on the
                                // axis.
                                if (FLATY < 1e-06) FLATY = 0f;

                                // Runs before the tip face line, so that any non-cutting face is
                                // attached to the previous end and the tip face then continues
                                // from where that face returns.
                                DrawMillingNonCuttingShapes(TLPart, FLATY);

                                // Vertical CUTTER line forming the tip face up to FLATY.
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.x = Contour[pos].pa.x;
                                Contour[pos].pe.y = FLATY;
                                Contour[pos].isCut = CUTTER;
                                PosUpdate();

                                // Corner radius
                                if (CRAD != 0)
                                {
                                    // The arc ends at pa + (-(|CRAD| - |CRAD|·sin zcos),
                                    // |CRAD|·cos zcos). With zcos 0, that is a quarter circle to
                                    // pa + (-CRAD, CRAD). For a positive CRAD the centre is CRAD
                                    // behind pa at the same height; for a negative one it is taken
                                    // at (pa.x, pe.y) and PMID uses a fixed 135° instead of half
                                    // the sweep.
                                    Contour[pos].EntType = 2;
                                    Contour[pos].pa = Contour[pos - 1].pe;
                                    if (CRAD < 0)
                                    {
                                        Contour[pos].PMID.x = (float)(Contour[pos].pa.x - Math.Abs(CRAD) * Math.Sin(Deg2Rad(135f)));
                                        Contour[pos].PMID.y = (float)(Contour[pos].pa.y + Math.Abs(CRAD) + Math.Abs(CRAD) * Math.Cos(Deg2Rad(135f)));
                                    }
                                    else
                                    {
                                        Contour[pos].PMID.x = (float)(Contour[pos].pa.x - (Math.Abs(CRAD) - Math.Abs(CRAD) * Math.Sin(Deg2Rad(Math.Abs(90f - zcos) / 2f))));
                                        Contour[pos].PMID.y = (float)(Contour[pos].pa.y + Math.Abs(CRAD) * Math.Cos(Deg2Rad(Math.Abs(90f - zcos) / 2f)));
                                    }
                                    // The end point follows the clearance angle: at zcos 30 and
                                    // CRAD 2, the arc ends 2 - 2·0.5 = 1 back and 2·0.866 = 1.73
                                    // up.
                                    Contour[pos].pe.x = (float)(Contour[pos].pa.x - (Math.Abs(CRAD) - Math.Abs(CRAD) * Math.Sin(Deg2Rad(zcos))));
                                    Contour[pos].pe.y = (float)(Contour[pos].pa.y + Math.Abs(CRAD) * Math.Cos(Deg2Rad(zcos)));
                                    Contour[pos].r = CRAD;
                                    Contour[pos].sa = 0.0f;
                                    Contour[pos].ea = Deg2Rad(90f - zcos);
                                    Contour[pos].mid.x = (float)(CRAD > 0 ? Contour[pos].pa.x - Math.Cos(Contour[pos].sa) * Contour[pos].r : Contour[pos].pa.x);
                                    Contour[pos].mid.y = (float)(CRAD > 0 ? Contour[pos].pa.y - Math.Sin(Contour[pos].sa) * Contour[pos].r : Contour[pos].pe.y);
                                    Contour[pos].isCut = CUTTER;
                                    PosUpdate();
                                }

                                // With a nose diameter, the flank rises at zcos until y =
                                // DMCLEN/2. If that would pass the cutting length zval, the CUTTER
                                // part stops at -zval + SumZinfluence and the rest of the slope
                                // continues as a second, SHANK-tagged line.
                                if (DMCLEN > 0)
                                {
                                    if (zcos > 0 || zcos < 0)
                                    {
                                        Contour[pos].EntType = 1;
                                        Contour[pos].pa = Contour[pos - 1].pe;
                                        Contour[pos].pe.y = (float)(DMCLEN / 2.0);
                                        // The axial travel is Δy / tan(zcos): rising from y 4 to 8
                                        // at zcos 45° moves 4 back.
                                        Contour[pos].pe.x = (float)(Contour[pos].pa.x - (Contour[pos].pe.y - Contour[pos].pa.y) / Math.Tan(Deg2Rad(zcos)));
                                        if (Contour[pos].pe.x < zval * -1 + SumZinfluence)
                                        {
                                            Contour[pos].pe.x = (float)(zval * -1 + SumZinfluence);
                                            Contour[pos].pe.y = (float)(Contour[pos].pa.y + (zval + Contour[pos].pa.x) * Math.Tan(Deg2Rad(zcos)));
                                            Contour[pos].isCut = CUTTER;
                                            PosUpdate();

                                            Contour[pos].EntType = 1;
                                            Contour[pos].pa = Contour[pos - 1].pe;
                                            Contour[pos].pe.y = (float)(DMCLEN / 2.0);
                                            Contour[pos].pe.x = (float)(Contour[pos].pa.x - (Contour[pos].pe.y - Contour[pos].pa.y) / Math.Tan(Deg2Rad(zcos)));
                                            Contour[pos].isCut = SHANK;
                                            PosUpdate();
                                        }
                                        else
                                        {
                                            // The flank fits within the cutting length, so the
                                            // entity already built above is committed as CUTTER.
                                            Contour[pos].isCut = CUTTER;
                                            PosUpdate();
                                        }
                                    }

                                    // For a negative corner radius whose outer edge stays below
                                    // the nose radius, a vertical line completes the rise to
                                    // DMCLEN/2.
                                    if (CRAD < 0 && Xval / 2.0 + -CRAD < DMCLEN / 2.0)
                                    {
                                        Contour[pos].EntType = 1;
                                        Contour[pos].pa = Contour[pos - 1].pe;
                                        Contour[pos].pe.x = Contour[pos].pa.x;
                                        Contour[pos].pe.y = (float)(DMCLEN / 2.0);
                                        Contour[pos].isCut = CUTTER;
                                        PosUpdate();
                                    }

                                    // If the profile still ends ahead of the cutting length, a
                                    // cylindrical line at the height already reached completes the
                                    // flute to -zval.
                                    if (Contour[pos - 1].pe.x > zval * -1 + SumZinfluence)
                                    {
                                        Contour[pos].EntType = 1;
                                        Contour[pos].pa = Contour[pos - 1].pe;
                                        Contour[pos].pe.x = (float)(zval * -1 + SumZinfluence);
                                        Contour[pos].pe.y = Contour[pos].pa.y;
                                        Contour[pos].isCut = CUTTER;
                                        PosUpdate();
                                    }
                                }
                                else if (zcos > 0 || zcos < 0)
                                {
                                    // Without a nose diameter but with a clearance angle, the
                                    // flank runs to the cutting length and rises tan(zcos) per
                                    // unit of length: 20 long at 5° rises about 1.75.
                                    Contour[pos].EntType = 1;
                                    Contour[pos].pa = Contour[pos - 1].pe;
                                    Contour[pos].pe.x = (float)(zval * -1 + SumZinfluence);
                                    Contour[pos].pe.y = (float)(Contour[pos].pa.y + Math.Abs(Contour[pos].pe.x - Contour[pos].pa.x) * Math.Tan(Deg2Rad(zcos)));
                                    Contour[pos].isCut = CUTTER;
                                    PosUpdate();
                                }
                                else
                                {
                                    // Neither nose diameter nor clearance angle: a straight
                                    // cylindrical flute runs to the cutting length.
                                    Contour[pos].EntType = 1;
                                    Contour[pos].pa = Contour[pos - 1].pe;
                                    Contour[pos].pe.x = (float)(zval * -1 + SumZinfluence);
                                    Contour[pos].pe.y = Contour[pos].pa.y;
                                    Contour[pos].isCut = CUTTER;
                                    PosUpdate();
                                }
                            }
                            else
                            {
                                // Step or chamfer profile. DMCLEN defaults to Xval. DMDIFF is the
                                // diameter step when DMCLEN is larger, and otherwise Xval itself;
                                // Xval 10 with DMCLEN 16 gives 6.
                                DMCLEN = DMCLEN == 0 ? Xval : DMCLEN;
                                DMDIFF = (float)(DMCLEN > Xval ? DMCLEN - Xval : Xval);
                                float HALFX = (float)(Xval / 2.0);

                                // Non-cutting faces are capped at the working radius here, and the
                                // tip face then rises to that same radius.
                                DrawMillingNonCuttingShapes(TLPart, HALFX);

                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.x = Contour[pos].pa.x;
                                Contour[pos].pe.y = HALFX;
                                Contour[pos].isCut = CUTTER;
                                PosUpdate();

                                Contour[pos].EntType = 1; // Also Cylindric cutter
                                Contour[pos].pa = Contour[pos - 1].pe;
                                // A main angle above 89.9, or 0, gives a vertical step. Otherwise
                                // the chamfer reaches max(DMCLEN, Xval)/2 at x =
                                // -(DMDIFF/2)/tan(90 - ZWINKEL) + SumZinfluence, measured from the
                                // part's front and never behind the cutting length. With DMDIFF 6
                                // and ZWINKEL 45, that point is 3 back.
                                if (ZWINKEL > 89.9 || ZWINKEL == 0)
                                {
                                    Contour[pos].pe.x = Contour[pos].pa.x;
                                }
                                else
                                {
                                    Contour[pos].pe.x = (float)(DMDIFF / 2f / Math.Tan(Deg2Rad((float)(90 - ZWINKEL))) * -1 + SumZinfluence);
                                    Contour[pos].pe.x = (float)Math.Max(-zval + SumZinfluence, Contour[pos].pe.x);
                                }
                                Contour[pos].pe.y = (float)(Math.Max(DMCLEN, Xval) / 2.0);
                                Contour[pos].isCut = CUTTER;
                                PosUpdate();

                                // NECKDIA is reused as the diameter at the end of the flute:
                                // P_NECKDIA, otherwise P_DMCONFLICT, otherwise DMZK.
                                NECKDIA = TLPart.P_NECKDIA > 0 ? TLPart.P_NECKDIA : (TLPart.P_DMCONFLICT > 0 ? TLPart.P_DMCONFLICT : DMZK);
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].EntType = 1;
                                Contour[pos].isCut = CUTTER;
                                if (zcos > 180) zcos = 180;
                                // When zcos is 90 or more and NECKDIA is positive, the end x is
                                // moved from -zval by (NECKDIA - DMCLEN)/2 · tan(zcos - 90). The
                                // line keeps its height if that point lies behind the previous
                                // end; otherwise it ends at -zval with y derived from DMCLEN/2
                                // along the same angle. Every other case runs straight to (-zval,
                                // DMCLEN/2).
                                if (zcos >= 90 && NECKDIA > 0)
                                {
                                    if (-zval - (NECKDIA - DMCLEN) / 2.0 * Math.Tan(Deg2Rad(zcos - 90f)) < Contour[pos - 1].pe.x - SumZinfluence)
                                    {
                                        Contour[pos].pe.x = (float)(-zval - (NECKDIA - DMCLEN) / 2.0 * Math.Tan(Deg2Rad(zcos - 90f)) + SumZinfluence);
                                        Contour[pos].pe.y = Contour[pos].pa.y;
                                    }
                                    else
                                    {
                                        Contour[pos].pe.x = (float)(-zval + SumZinfluence);
                                        Contour[pos].pe.y = (float)(DMCLEN / 2.0 - (zval + Contour[pos].pa.x - SumZinfluence) / Math.Tan(Deg2Rad(zcos - 90f)));
                                    }
                                }
                                else
                                {
                                    Contour[pos].pe.x = (float)(zval * -1 + SumZinfluence);
                                    Contour[pos].pe.y = (float)(DMCLEN / 2.0);
                                }
                                PosUpdate();
                            }

                            // Closing shape to socket
                            if (TLPart.P_NECKDIA > 0)
                            {
                                // Neck step at the cutting length, or earlier if the profile
                                // already ended further back. It is SHANK when it starts behind
                                // the cutting length, CUTTER when it runs down and back from
                                // inside it, and SHANK otherwise.
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.x = (float)Math.Min((double)Contour[pos].pa.x, zval * -1 + SumZinfluence);
                                Contour[pos].pe.y = TLPart.P_NECKDIA / 2f;
                                if (Contour[pos].pa.x < zval * -1 + SumZinfluence)
                                    Contour[pos].isCut = SHANK;
                                else
                                {
                                    if (Contour[pos].pa.x >= Contour[pos].pe.x && Contour[pos].pa.y > Contour[pos].pe.y)
                                        Contour[pos].isCut = CUTTER;
                                    else
                                        Contour[pos].isCut = SHANK;
                                }
                                PosUpdate();
                            }
                            if (DIAGNULL > 0 && BASE > 0)
                            {
                                // With both DIAGNULL and BASE positive, the profile runs to -BASE
                                // at the current height, clamped to the back face.
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.x = (float)(BASE * -1 + SumZinfluence);
                                Contour[pos].pe.y = Contour[pos].pa.y;
                                if (Contour[pos].pe.x < zinfl + SumZinfluence)
                                    Contour[pos].pe.x = zinfl + SumZinfluence;
                                Contour[pos].isCut = SHANK;
                                PosUpdate();
                            }

                            // The step to DMZK/2 at -DIAGNULL is added only when -DIAGNULL does
                            // not lie ahead of the current end.
                            if (DMZK > Contour[pos - 1].pe.y || DIAGNULL * -1 + SumZinfluence > zinfl)
                            {
                                if (DIAGNULL > 0 && DIAGNULL * -1 <= Contour[pos - 1].pe.x - SumZinfluence)
                                {
                                    Contour[pos].EntType = 1;
                                    Contour[pos].pa = Contour[pos - 1].pe;
                                    Contour[pos].pe.x = (float)(DIAGNULL * -1 + SumZinfluence);
                                    if (Contour[pos].pe.x < zinfl + SumZinfluence)
                                        Contour[pos].pe.x = zinfl + SumZinfluence;
                                    Contour[pos].pe.y = (float)(DMZK / 2.0);
                                    Contour[pos].isCut = SHANK;
                                    PosUpdate();
                                }
                            }
                            // Closing run to the back face. Since pe.y equals pa.y, the test
                            // reduces to a zero-length line, which keeps the previous tag and is
                            // later dropped by CleanKontur; any real run is SHANK.
                            Contour[pos].EntType = 1;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].pe.x = zinfl + SumZinfluence;
                            Contour[pos].pe.y = Contour[pos].pa.y;
                            if (Contour[pos].pa.x == Contour[pos].pe.x && Contour[pos].pa.y >= Contour[pos].pe.y)
                            {
                                Contour[pos].isCut = Contour[pos - 1].isCut;
                            }
                            else
                            {
                                Contour[pos].isCut = SHANK;
                            }
                            PosUpdate();
                        }

                        // Matchsize for shank bore
                        if (GetSKBundPoint(TLPart.P_MATCHM, SumZinfluence > 0 ? SumZinfluence : TLPart.P_ZINFLUENCE))
                        {
                            // GetSKBundPoint appends ADAPTER entities for P_MATCHM at the given
                            // axial position and returns true for most listed groups. On true, a
                            // closing line runs to -(SumZinfluence or P_ZINFLUENCE), where
                            // SumZinfluence is used only when it is positive.
                            Contour[pos].EntType = 1;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].pe.x = -(SumZinfluence > 0 ? SumZinfluence : TLPart.P_ZINFLUENCE);
                            Contour[pos].pe.y = Contour[pos].pa.y;
                            Contour[pos].isCut = ADAPTER;
                            PosUpdate();
                        }

                        break;
                    }

                case 5:
                case 6:
                    {
                        // Same negative part length as masks 1 to 4; mask 5 also falls back to the
                        // remembered insert radius.
                        zinfl = ((TLPart.P_ADJZVAL > 0) ? TLPart.P_ADJZVAL : TLPart.P_ZINFLUENCE) * -1f + zvalmin;
                        CRAD = TLPart.P_CRADIUS;
                        if (CRAD == 0 && TLPart.P_MASKNR == 5)
                            CRAD = InsertCRAD;

                        // Masks 5 and 6 do not apply the xvalmin diameter reduction.
                        Xval = linecol > 0 ? linecol : TLPart.P_DMC;
                        if (TLPart.P_DMCHANGE) MoveKontur((float)(Xval / 2.0));

                        DMCLEN = TLPart.P_DMNOSE;
                        MULT = TLPart.P_CWIDTH;
                        // DMSHC compares P_CLENGTH - SumZinfluence with -zinfl - SumZinfluence.
                        // The offset cancels, so DMSHC is the smaller of P_CLENGTH and the part
                        // length, with equal values taking P_CLENGTH.
                        BASE = Math.Min(-zinfl, TLPart.P_ZNOSE);
                        DMSHC = (TLPart.P_CLENGTH - SumZinfluence > -zinfl - SumZinfluence) ? -zinfl : TLPart.P_CLENGTH;
                        USELEN = Math.Min(-zinfl, TLPart.P_USELENGTH);
                        // Positive part length (the opposite sign of zinfl), used as the depth of
                        // the final relief and closing runs.
                        ZTOTAL = ((TLPart.P_ADJZVAL > 0) ? TLPart.P_ADJZVAL : TLPart.P_ZINFLUENCE) - zvalmin;
                        // A cutting length with no Z influence marks the part. The flute length
                        // DMSHC then becomes P_CLENGTH without the cap, and it is stored as the
                        // limit for the point cone below.
                        IndexableDrillTip = ((TLPart.P_CLENGTH != 0) && (TLPart.P_ZINFLUENCE == 0));

                        // The available length of the flute begins at the end of this length...
                        if (IndexableDrillTip)
                        {
                            IndexableDrillLength = DMSHC = TLPart.P_CLENGTH;
                        }

                        // DMLONG is the use length, or the cutting length when no use length is
                        // given. CUTLEN is the cutting length. CONFLEN and RMULT come from the
                        // conflict values when P_ZCONFLICT is set, and otherwise from P_ZINFLUENCE
                        // and P_NECKDIA.
                        DMLONG = 0;
                        CUTLEN = TLPart.P_CLENGTH;
                        DMLONG = TLPart.P_USELENGTH == 0 ? TLPart.P_CLENGTH : TLPart.P_USELENGTH;

                        if (TLPart.P_ZCONFLICT > 0)
                        {
                            CONFLEN = TLPart.P_ZCONFLICT;
                            RMULT = TLPart.P_DMCONFLICT;
                        }
                        else
                        {
                            CONFLEN = TLPart.P_ZINFLUENCE;
                            RMULT = TLPart.P_NECKDIA;
                        }

                        // RMILL1 and ZWINKEL default to 180, which the angle tests below treat as
                        // flat. DEV_WICH keeps 0, which skips the flute taper.
                        RMILL1 = TLPart.P_CMAINARC;
                        DEV_WICH = TLPart.P_CFREEARC;
                        ZWINKEL = TLPart.P_CARC;
                        DIAGNULL = TLPart.P_ZCONFLICT;
                        SHANKDIA = TLPart.P_NECKDIA;
                        DMZK = TLPart.P_DMCONFLICT;
                        MULT = TLPart.P_CWIDTH;

                        if (RMILL1 == 0) RMILL1 = 180;
                        if (ZWINKEL == 0) ZWINKEL = 180;

                        // The nose diameter is never smaller than the working diameter.
                        if (DMCLEN < Xval) DMCLEN = Xval;

                        // The first part of a contour gets a point entity at the origin, with both
                        // its ends set.
                        if (pos == 1)
                        {
                            Contour[pos].EntType = 0;
                            Contour[pos].pa.x = 0;
                            Contour[pos].pa.y = 0;
                            Contour[pos].pe.x = 0;
                            Contour[pos].pe.y = 0;
                            Contour[pos].isCut = CUTTER;
                            PosUpdate();
                        }

                        // A positive P_CWIDTH draws a centre section of that width ahead of the
                        // cutting profile.
                        if (MULT > 0)
                        {
                            if (ZWINKEL == 180 || ZWINKEL == 0)
                            {
                                // A negative BASE, possible when P_ZNOSE is negative, becomes the
                                // depth of a non-cutting face. Otherwise a vertical SHANK line
                                // rises to half the width, or to -MULT when SHANKDIA is negative.
                                if (BASE < 0)
                                {
                                    DrawDrillingNonCuttingShapes(MULT, (float)BASE, (float)Xval / 2f);
                                }
                                else
                                {
                                    double SES;
                                    if (SHANKDIA < 0)
                                        SES = MULT > 0 ? -MULT : MULT;
                                    else
                                        SES = MULT / 2f;

                                    Contour[pos].EntType = 1;
                                    Contour[pos].pa = Contour[pos - 1].pe;
                                    Contour[pos].pe.x = Contour[pos].pa.x;
                                    Contour[pos].pe.y = (float)SES;
                                    Contour[pos].isCut = SHANK;
                                    PosUpdate();
                                }

                                // For mask 5 with a radius, a vertical CUTTER line rises to Xval/2
                                // - CRAD, then a quarter arc of radius CRAD, centred CRAD behind
                                // its start, ends CRAD back and CRAD up. PMID is its 45° point.
                                if (TLPart.P_MASKNR == 5 && CRAD > 0)
                                {
                                    // Outer radius (detail 1)
                                    Contour[pos].EntType = 1;
                                    Contour[pos].pa = Contour[pos - 1].pe;
                                    Contour[pos].pe.x = Contour[pos - 1].pe.x;
                                    Contour[pos].pe.y = (float)(Xval / 2.0 - CRAD);
                                    Contour[pos].isCut = CUTTER;
                                    PosUpdate();
                                    Contour[pos].EntType = 2;
                                    Contour[pos].pa = Contour[pos - 1].pe;
                                    Contour[pos].PMID.x = (float)(Contour[pos].pa.x - (CRAD - CRAD * Math.Sin(Deg2Rad(45))));
                                    Contour[pos].PMID.y = (float)(Contour[pos].pa.y + CRAD * Math.Cos(Deg2Rad(45)));
                                    Contour[pos].pe.x = Contour[pos].pa.x - CRAD;
                                    Contour[pos].pe.y = Contour[pos].pa.y + CRAD;
                                    Contour[pos].r = CRAD;
                                    Contour[pos].sa = 0;
                                    Contour[pos].ea = Deg2Rad(90);
                                    Contour[pos].mid.x = (float)(Contour[pos].pa.x - Math.Cos(Contour[pos].sa) * Contour[pos].r);
                                    Contour[pos].mid.y = (float)(Contour[pos].pa.y - Math.Sin(Contour[pos].sa) * Contour[pos].r);
                                    Contour[pos].isCut = CUTTER;
                                    PosUpdate();
                                }
                                else
                                {
                                    // With ZWINKEL 180, the tangent of the float 90° in radians is
                                    // huge in magnitude. The computed x therefore comes out near
                                    // 0, and the snap below makes it exactly 0, giving a vertical
                                    // line to Xval/2.
                                    Contour[pos].EntType = 1;
                                    Contour[pos].pa = Contour[pos - 1].pe;

                                    RCONST = Math.Tan(Deg2Rad((float)(ZWINKEL / 2.0)));

                                    Contour[pos].pe.x = (float)(((Xval - Contour[pos].pa.x) / 2.0) / Math.Tan(Deg2Rad((float)(ZWINKEL / 2.0))) * -1);
                                    if (Math.Abs(Contour[pos].pe.x) < 0.0001) Contour[pos].pe.x = 0.0f;
                                    Contour[pos].pe.y = (float)(Xval / 2.0);
                                    Contour[pos].isCut = CUTTER;
                                    PosUpdate();
                                }
                            }
                            else
                            {
                                // Which one is deeper
                                DEEPLEN = DMSHC;
                                // A positive BASE replaces DMSHC as the length of the stub behind
                                // the point.
                                if (BASE > 0) DEEPLEN = BASE;

                                // Axial length of the cone from width MULT to Xval at half-angle
                                // ZWINKEL/2: Xval 10, MULT 4 and ZWINKEL 118 give 3/tan 59°, about
                                // 1.80. If that exceeds DEEPLEN, a vertical SHANK line to Xval/2 -
                                // DEEPLEN·tan 59° cuts the cone short (3.34 for DEEPLEN 1).
                                // Otherwise a vertical line to MULT/2 and a CUTTER cone to Xval/2
                                // are drawn.
                                if ((((Xval - MULT) / 2.0) / Math.Tan(Deg2Rad((float)(ZWINKEL / 2.0)))) - 0.0001 > DEEPLEN)
                                {
                                    Contour[pos].EntType = 1;
                                    Contour[pos].pa = Contour[pos - 1].pe;
                                    Contour[pos].pe.x = Contour[pos].pa.x;
                                    Contour[pos].pe.y = (float)(Xval / 2.0 - DEEPLEN * Math.Tan(Deg2Rad((float)(ZWINKEL / 2.0))));
                                    Contour[pos].isCut = SHANK;
                                    PosUpdate();
                                }
                                else
                                {
                                    Contour[pos].EntType = 1;
                                    Contour[pos].pa = Contour[pos - 1].pe;
                                    Contour[pos].pe.x = Contour[pos].pa.x;
                                    Contour[pos].pe.y = MULT / 2f;
                                    Contour[pos].isCut = SHANK;
                                    PosUpdate();

                                    Contour[pos].EntType = 1;
                                    Contour[pos].pa = Contour[pos - 1].pe;
                                    Contour[pos].pe.x = (float)(Contour[pos].pa.x + (Xval - MULT) / 2.0 / Math.Tan(Deg2Rad((float)(ZWINKEL / 2.0))) * -1);
                                    if (Math.Abs(Contour[pos].pe.x) < 0.0001) Contour[pos].pe.x = 0.0f;
                                    Contour[pos].pe.y = (float)(Xval / 2.0);
                                    Contour[pos].isCut = CUTTER;
                                    PosUpdate();
                                }

                                // Stub
                                Contour[pos].EntType = 1;
                                // Joins to the stub end at -DEEPLEN + SumZinfluence on the full
                                // radius.
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.x = (float)(DEEPLEN * -1 + SumZinfluence);
                                Contour[pos].pe.y = (float)(Xval / 2.0);
                                Contour[pos].isCut = CUTTER;
                                PosUpdate();
                            }
                        }
                        else
                        {
                            // Flat mask-5 tip when P_CWIDTH is not positive.
                            if (TLPart.P_MASKNR == 5 && (ZWINKEL == 180 || ZWINKEL == 0))
                            {
                                // std taper
                                if (MULT != 0)
                                {
                                    // MULT is 0 or negative in this branch. A negative width gives
                                    // FLAT = Xval/2 + MULT (Xval 10 and MULT -2 give 3). FLAT is
                                    // capped at Xval/2 - CRAD and raised to 0 when a shank
                                    // diameter is set.
                                    double FLAT = MULT < 0 ? Xval / 2.0 + MULT : -MULT / 2f;
                                    if (FLAT > Xval / 2.0 - CRAD)
                                    {
                                        FLAT = Xval / 2.0 - CRAD;
                                    }

                                    // Flat on taper-cone
                                    if (SHANKDIA > 0 && FLAT < 0)
                                    {
                                        FLAT = 0;
                                    }

                                    Contour[pos].EntType = 1;
                                    Contour[pos].pa = Contour[pos - 1].pe;
                                    Contour[pos].pe.x = Contour[pos - 1].pe.x;
                                    Contour[pos].pe.y = (float)FLAT;
                                    Contour[pos].isCut = SHANK;
                                    PosUpdate();
                                }

                                // Outer radius (detail 1)
                                Contour[pos].EntType = 1;
                                // Vertical CUTTER line up to where the outer radius begins; with
                                // no radius it reaches the full Xval/2.
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.x = Contour[pos - 1].pe.x;
                                Contour[pos].pe.y = (float)(Xval / 2.0 - CRAD);
                                Contour[pos].isCut = CUTTER;
                                PosUpdate();

                                // Quarter arc of radius CRAD, built the same way as the mask-5 arc
                                // in the positive-width branch above.
                                if (CRAD > 0)
                                {
                                    Contour[pos].EntType = 2;
                                    Contour[pos].pa = Contour[pos - 1].pe;
                                    Contour[pos].PMID.x = (float)(Contour[pos].pa.x - (CRAD - CRAD * Math.Sin(Deg2Rad(45))));
                                    Contour[pos].PMID.y = (float)(Contour[pos].pa.y + CRAD * Math.Cos(Deg2Rad(45)));
                                    Contour[pos].pe.x = Contour[pos].pa.x - CRAD;
                                    Contour[pos].pe.y = Contour[pos].pa.y + CRAD;
                                    Contour[pos].r = CRAD;
                                    Contour[pos].sa = 0;
                                    Contour[pos].ea = Deg2Rad(90);
                                    Contour[pos].mid.x = (float)(Contour[pos].pa.x - Math.Cos(Contour[pos].sa) * Contour[pos].r);
                                    Contour[pos].mid.y = (float)(Contour[pos].pa.y - Math.Sin(Contour[pos].sa) * Contour[pos].r);
                                    Contour[pos].isCut = CUTTER;
                                    PosUpdate();
                                }
                            }
                            else
                            {
                                // Like the mask-1-to-4 check, the profile drops to the axis before
                                // a pointed tip when the previous part ended above it and behind x
                                // = 0.
                                if (Contour[pos - 1].pe.y > 0.0f && Contour[pos - 1].pe.x < 0.0f && ZWINKEL != 180 && ZWINKEL != 0)
                                {
                                    Contour[pos].EntType = 1;
                                    Contour[pos].pa = Contour[pos - 1].pe;
                                    Contour[pos].pe.x = Contour[pos - 1].pa.x;
                                    Contour[pos].pe.y = 0.0f;
                                    Contour[pos].isCut = CUTTER;
                                    PosUpdate();
                                }
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;

                                RCONST = Math.Tan(Deg2Rad((float)(ZWINKEL / 2.0)));

                                // The point cone ends at the full radius at x =
                                // -(Xval/2)/tan(ZWINKEL/2) + SumZinfluence; Xval 10 and ZWINKEL
                                // 118 give about -3.00. For an indexable tip, the end may not lie
                                // behind -IndexableDrillLength.
                                Contour[pos].pe.x = (float)((Xval / 2.0) / Math.Tan(Deg2Rad((float)(ZWINKEL / 2.0))) * -1 + SumZinfluence);
                                if (IndexableDrillTip)
                                {
                                    Contour[pos].pe.x = Math.Max(Contour[pos].pe.x, -((float)IndexableDrillLength));
                                }

                                Contour[pos].pe.y = (float)(Xval / 2.0);
                                Contour[pos].isCut = CUTTER;
                                PosUpdate();
                            }
                        }

                        // Cl_1 Flute length (pilot-section behind flute)
                        if (BASE > 0 && MULT == 0)
                        {
                            // A positive BASE with no centre width draws the flute: a run back to
                            // -BASE, then, when DEV_WICH exceeds MINARC, a taper to DMCLEN/2
                            // followed by the length steps.
                            if (TLPart.P_STANDARD)
                            {
                                if (BASE * -1 + Contour[pos].pa.x < Contour[pos - 1].pe.x)
                                {
                                    Contour[pos].EntType = 1;
                                    Contour[pos].pa = Contour[pos - 1].pe;
                                    Contour[pos].pe.x = (float)(BASE * -1 + Contour[pos].pa.x);
                                    Contour[pos].pe.y = Contour[pos].pa.y;
                                    Contour[pos].isCut = CUTTER;
                                    PosUpdate();
                                }
                            }
                            else if (BASE * -1 + SumZinfluence < Contour[pos - 1].pe.x)
                            {
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.x = (float)(BASE * -1 + SumZinfluence);
                                Contour[pos].pe.y = Contour[pos].pa.y;
                                Contour[pos].isCut = CUTTER;
                                PosUpdate();
                            }

                            // Taper at half-angle DEV_WICH/2: from y 5 to DMCLEN/2 = 6 at DEV_WICH
                            // 90, the line moves 1 back.
                            if (DEV_WICH > MINARC)
                            {
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.x = (float)((DMCLEN / 2.0 - Contour[pos].pa.y) / Math.Tan(Deg2Rad((float)(DEV_WICH / 2.0))) * -1 + Contour[pos].pa.x);
                                Contour[pos].pe.y = (float)(DMCLEN / 2.0);
                                Contour[pos].isCut = CUTTER;
                                PosUpdate();

                                // Use length within the cutting length. The profile runs to
                                // -DMLONG, rises to the shank at half-angle RMILL1/2 (or
                                // vertically when DMLONG equals CUTLEN), then runs to -CUTLEN and,
                                // with a conflict length, on to -P_ZCONFLICT as SHANK.
                                if (DMLONG <= CUTLEN && CONFLEN > 0 && RMULT > 0)
                                {
                                    Contour[pos].EntType = 1;
                                    Contour[pos].pa = Contour[pos - 1].pe;
                                    Contour[pos].pe.x = (float)(DMLONG * -1 + SumZinfluence);
                                    Contour[pos].pe.y = Contour[pos].pa.y;
                                    Contour[pos].isCut = CUTTER;
                                    PosUpdate();

                                    if (DMLONG != CUTLEN)
                                    {
                                        Contour[pos].EntType = 1;
                                        Contour[pos].pa = Contour[pos - 1].pe;
                                        Contour[pos].pe.x = (float)((SHANKDIA / 2.0 - Contour[pos].pa.y) / Math.Tan(Deg2Rad(RMILL1 / 2f)) * -1 + Contour[pos].pa.x);
                                        Contour[pos].pe.y = (float)(SHANKDIA / 2.0);
                                        Contour[pos].isCut = CUTTER;
                                        PosUpdate();
                                    }
                                    else
                                    {
                                        Contour[pos].EntType = 1;
                                        Contour[pos].pa = Contour[pos - 1].pe;
                                        Contour[pos].pe.x = Contour[pos].pa.x;
                                        Contour[pos].pe.y = (float)(SHANKDIA / 2.0);
                                        Contour[pos].isCut = CUTTER;
                                        PosUpdate();
                                    }

                                    // Runs to the cutting length at shank height, still tagged
                                    // CUTTER.
                                    Contour[pos].EntType = 1;
                                    Contour[pos].pa = Contour[pos - 1].pe;
                                    Contour[pos].pe.x = (float)(CUTLEN * -1 + SumZinfluence);
                                    Contour[pos].pe.y = Contour[pos].pa.y;
                                    Contour[pos].isCut = CUTTER;
                                    PosUpdate();

                                    if (TLPart.P_ZCONFLICT > 0)
                                    {
                                        Contour[pos].EntType = 1;
                                        Contour[pos].pa = Contour[pos - 1].pe;
                                        Contour[pos].pe.x = TLPart.P_ZCONFLICT * -1f + SumZinfluence;
                                        Contour[pos].pe.y = Contour[pos].pa.y;
                                        Contour[pos].isCut = SHANK;
                                        PosUpdate();
                                    }
                                }
                                else if (DMLONG > CUTLEN && CONFLEN > 0 && RMULT > 0 && SHANKDIA > DMCLEN)
                                {
                                    // Use length beyond the cutting length with a shank wider than
                                    // DMCLEN. The cutting part ends at -CUTLEN, and the rise and
                                    // the run to -DMLONG are SHANK; that last x is not offset by
                                    // SumZinfluence.
                                    Contour[pos].EntType = 1;
                                    Contour[pos].pa = Contour[pos - 1].pe;
                                    Contour[pos].pe.x = (float)(CUTLEN * -1 + SumZinfluence);
                                    Contour[pos].pe.y = Contour[pos].pa.y;
                                    Contour[pos].isCut = CUTTER;
                                    PosUpdate();

                                    Contour[pos].EntType = 1;
                                    Contour[pos].pa = Contour[pos - 1].pe;
                                    Contour[pos].pe.x = (float)((SHANKDIA / 2.0 - Contour[pos].pa.y) / Math.Tan(Deg2Rad(RMILL1 / 2f)) * -1 + Contour[pos].pa.x);
                                    Contour[pos].pe.y = (float)(SHANKDIA / 2.0);
                                    Contour[pos].isCut = SHANK;
                                    PosUpdate();

                                    Contour[pos].EntType = 1;
                                    Contour[pos].pa = Contour[pos - 1].pe;
                                    Contour[pos].pe.x = (float)(DMLONG * -1);
                                    Contour[pos].pe.y = Contour[pos].pa.y;
                                    Contour[pos].isCut = SHANK;
                                    PosUpdate();
                                }
                                else
                                {
                                    // Otherwise the flute simply continues at the reached height
                                    // to -DMSHC.
                                    Contour[pos].EntType = 1;
                                    Contour[pos].pa = Contour[pos - 1].pe;
                                    Contour[pos].pe.x = (float)(DMSHC * -1 + SumZinfluence);
                                    Contour[pos].pe.y = Contour[pos].pa.y;
                                    Contour[pos].isCut = CUTTER;
                                    PosUpdate();
                                }
                            }
                        }
                        else if (DMSHC * -1 + SumZinfluence < Contour[pos - 1].pe.x)
                        {
                            // Without the flute section, the profile still runs back to -DMSHC
                            // when that point lies behind the current end.
                            Contour[pos].EntType = 1;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].pe.x = (float)(DMSHC * -1 + SumZinfluence);
                            Contour[pos].pe.y = Contour[pos].pa.y;
                            Contour[pos].isCut = CUTTER;
                            PosUpdate();
                        }

                        // A non-zero SHANKDIA of either sign steps vertically to SHANKDIA/2.
                        if (Math.Abs(SHANKDIA) > 0)
                        {
                            Contour[pos].EntType = 1;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].pe.x = Contour[pos].pa.x;
                            Contour[pos].pe.y = (float)(SHANKDIA / 2.0);
                            // A rise is tagged SHANK; a drop or zero-length step keeps the
                            // previous tag.
                            if (Contour[pos].pa.x == Contour[pos].pe.x && Contour[pos].pa.y < Contour[pos].pe.y)
                            {
                                Contour[pos].isCut = SHANK;
                            }
                            else
                            {
                                Contour[pos].isCut = Contour[pos - 1].isCut;
                            }

                            PosUpdate();
                        }
                        // The use length extends the shank at its height when it reaches past the
                        // current end.
                        if (USELEN > 0 && USELEN * -1 + SumZinfluence < Contour[pos - 1].pe.x)
                        {
                            Contour[pos].EntType = 1;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].pe.x = USELEN * -1 + SumZinfluence;
                            Contour[pos].pe.y = Contour[pos].pa.y;
                            Contour[pos].isCut = SHANK;
                            PosUpdate();
                        }
                        // The step to DMZK/2 at -DIAGNULL is skipped only when USELEN ≥ DIAGNULL,
                        // DIAGNULL ≥ ZTOTAL and DMZK differs from SHANKDIA all hold. A falling or
                        // zero-length vertical keeps the previous tag, and anything else is tagged
                        // 2 (SHANK).
                        if (DMZK > 0 && DIAGNULL > 0 && DIAGNULL * -1 + SumZinfluence > zinfl)
                        {
                            if (!(USELEN >= DIAGNULL) || !(DIAGNULL >= ZTOTAL) || DMZK == SHANKDIA)
                            {
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.x = (float)(DIAGNULL * -1 + SumZinfluence);
                                Contour[pos].pe.y = (float)(DMZK / 2.0);
                                Contour[pos].isCut = Contour[pos].pa.x == Contour[pos].pe.x && Contour[pos].pa.y >= Contour[pos].pe.y
                                       ? Contour[pos - 1].isCut
                                       : (short)2;
                                PosUpdate();
                            }
                        }

                        // Matchsize for bore
                        MULT2 = MatchSize.GetMatchSizeDM(TLPart.P_MATCHM);
                        // MULT2 takes the first non-zero of GetMatchSizeDM, P_MATCHSIZE1, DMZK,
                        // SHANKDIA and DMCLEN.
                        if (MULT2 == 0) MULT2 = TLPart.P_MATCHSIZE1;
                        if (MULT2 == 0) MULT2 = (float)DMZK;
                        if (MULT2 == 0) MULT2 = (float)SHANKDIA;
                        if (MULT2 == 0) MULT2 = (float)DMCLEN;
                        // DMZK then falls back through SHANKDIA, DMCLEN and Xval, so it is 0 only
                        // when all of these are 0.
                        if (DMZK == 0) DMZK = SHANKDIA;
                        if (DMZK == 0) DMZK = DMCLEN;
                        if (DMZK == 0) DMZK = Xval;

                        // Relief and neck section. It is drawn when ZTOTAL exceeds P_CLENGTH plus
                        // the radial gap between the current end and DMCLEN/2, and the part's back
                        // face lies behind the current end. Its lengths use the smaller of
                        // P_ZINFLUENCE and ZTOTAL.
                        if (ZTOTAL > TLPart.P_CLENGTH + Math.Abs(Contour[pos - 1].pe.y - DMCLEN / 2.0) && ZTOTAL * -1 + SumZinfluence < Contour[pos - 1].pe.x)
                        {
                            // K_Z_1 Relief-length within threads
                            if (Math.Min((double)TLPart.P_ZINFLUENCE, ZTOTAL) * -1 + SumZinfluence <= Contour[pos - 1].pe.x)
                            {
                                // An extra run at the current height, shortened by half the
                                // difference of MULT2 and DMZK, is added first, but only when
                                // SHANKDIA equals DMZK.
                                if ((Math.Min((double)TLPart.P_ZINFLUENCE, ZTOTAL) - (Math.Abs(MULT2 - DMZK) / 2.0)) * -1 + SumZinfluence <= Contour[pos - 1].pe.x && SHANKDIA == DMZK)
                                {
                                    Contour[pos].EntType = 1;
                                    Contour[pos].pa = Contour[pos - 1].pe;
                                    Contour[pos].pe.x = (float)((Math.Min((double)TLPart.P_ZINFLUENCE, ZTOTAL) - (Math.Abs(MULT2 - DMZK) / 2.0)) * -1 + SumZinfluence);
                                    Contour[pos].pe.y = Contour[pos].pa.y;
                                    Contour[pos].isCut = SHANK;
                                    PosUpdate();
                                }

                                // Steps to DMZK/2 at the relief length.
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.x = (float)(Math.Min((double)TLPart.P_ZINFLUENCE, ZTOTAL) * -1 + SumZinfluence);
                                Contour[pos].pe.y = (float)(DMZK / 2.0);
                                Contour[pos].isCut = SHANK;
                                PosUpdate();
                            }

                            // S_1 Neck if different to bore-diameter and not indexable zone, 2 parts
                            if (ZTOTAL > TLPart.P_ZINFLUENCE)
                            {
                                // When ZTOTAL is longer than P_ZINFLUENCE, the profile steps to
                                // MULT2/2 at -P_ZINFLUENCE and runs to -ZTOTAL at that radius.
                                if (TLPart.P_ZINFLUENCE * -1f + SumZinfluence <= Contour[pos - 1].pe.x)
                                {
                                    Contour[pos].EntType = 1;
                                    Contour[pos].pa = Contour[pos - 1].pe;
                                    Contour[pos].pe.x = TLPart.P_ZINFLUENCE * -1f + SumZinfluence;
                                    Contour[pos].pe.y = MULT2 / 2f;
                                    Contour[pos].isCut = SHANK;
                                    PosUpdate();
                                }
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.x = (float)(ZTOTAL * -1 + SumZinfluence);
                                Contour[pos].pe.y = MULT2 / 2f;
                                Contour[pos].isCut = SHANK;
                                PosUpdate();
                            }
                        }
                        else if (!IndexableDrillTip)
                        {
                            // Without the relief section, a non-indexable part closes with a run
                            // to -ZTOTAL. The tag follows the same rule as the conflict step
                            // above.
                            Contour[pos].EntType = 1;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].pe.x = (float)(ZTOTAL * -1 + SumZinfluence);
                            Contour[pos].pe.y = Contour[pos].pa.y;
                            Contour[pos].isCut = Contour[pos].pa.x == Contour[pos].pe.x && Contour[pos].pa.y >= Contour[pos].pe.y
                            ? Contour[pos - 1].isCut
                            : (short)2;
                            PosUpdate();
                        }

                        // Matchsize for shank bore
                        if (GetSKBundPoint(TLPart.P_MATCHM, SumZinfluence > 0 ? SumZinfluence : TLPart.P_ZINFLUENCE))
                        {
                            // The closing x here is -(SumZinfluence or P_ZINFLUENCE) +
                            // SumZinfluence, tagged ADAPTER.
                            Contour[pos].EntType = 1;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].pe.x = (float)(-(SumZinfluence > 0 ? SumZinfluence : TLPart.P_ZINFLUENCE) + SumZinfluence);
                            Contour[pos].pe.y = Contour[pos].pa.y;
                            Contour[pos].isCut = ADAPTER;
                            PosUpdate();
                        }
                    }

                    break;

                case 7:
                    {
                        // Negative part length, shortened by zvalmin as in the other masks.
                        zinfl = ((TLPart.P_ADJZVAL > 0) ? TLPart.P_ADJZVAL : TLPart.P_ZINFLUENCE) * -1f + zvalmin;
                        Xval = linecol > 0 ? linecol : TLPart.P_DMC;
                        if (TLPart.P_DMCHANGE) MoveKontur((float)(Xval / 2.0));
                        // Point angle, read as 180 when P_CARC is 0.
                        TEMP = TLPart.P_CARC == 0 ? 180f : TLPart.P_CARC;

                        // The neck is limited to 0.6 · P_DMC and set to that value when 0; DMC 10
                        // with NECKDIA 8 gives 6. Because TLPart is passed by ref, the caller sees
                        // the change.
                        if (TLPart.P_NECKDIA > (0.6 * TLPart.P_DMC) || TLPart.P_NECKDIA == 0)
                            TLPart.P_NECKDIA = (float)(0.6 * TLPart.P_DMC);

                        // Start-Point
                        Contour[pos].EntType = 0;
                        // The start point lies ahead of x = 0 by DMNOSE/2 · tan((180 - TEMP)/2):
                        // DMNOSE 4 at TEMP 120 gives 2·tan 30°, about 1.15, and TEMP 180 gives 0.
                        // The next line starts from this entity's pa, because its pe is not set.
                        Contour[pos].pa.x = (float)(TLPart.P_DMNOSE / 2f * Math.Tan(Deg2Rad((180f - TEMP) / 2f)));
                        Contour[pos].pa.y = 0.0f;
                        Contour[pos].isCut = SHANK;
                        PosUpdate();
                        Contour[pos].EntType = 1;
                        Contour[pos].pa = Contour[pos - 1].pa;
                        Contour[pos].pe.x = 0;
                        Contour[pos].pe.y = TLPart.P_DMNOSE / 2f;
                        Contour[pos].isCut = SHANK;
                        PosUpdate();
                        Contour[pos].EntType = 1;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        // These x positions are measured from 0 without SumZinfluence and are
                        // capped at the part length -zinfl.
                        Contour[pos].pe.x = (float)(Math.Min(-zinfl, TLPart.P_ZNOSE) * -1f);
                        Contour[pos].pe.y = (float)(Xval / 2.0);
                        Contour[pos].isCut = CUTTER;
                        PosUpdate();
                        Contour[pos].EntType = 1;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        Contour[pos].pe.x = (float)(Math.Min(-zinfl, TLPart.P_CLENGTH) * -1f);
                        Contour[pos].pe.y = (float)(Xval / 2.0);
                        Contour[pos].isCut = CUTTER;
                        PosUpdate();

                        // With a neck, the profile drops to the neck radius, optionally runs back
                        // to -P_ZCONFLICT or -P_USELENGTH, then climbs a 45° step toward the match
                        // diameter.
                        if (TLPart.P_NECKDIA > 0)
                        {
                            Contour[pos].EntType = 1;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].pe.x = Contour[pos].pa.x;
                            Contour[pos].pe.y = TLPart.P_NECKDIA / 2f;
                            Contour[pos].isCut = CUTTER;
                            PosUpdate();

                            if (TLPart.P_ZCONFLICT > 0 || TLPart.P_USELENGTH > 0)
                            {
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.x = (float)(Math.Min(-zinfl, TLPart.P_ZCONFLICT > 0 ? TLPart.P_ZCONFLICT : TLPart.P_USELENGTH) * -1f);
                                Contour[pos].pe.y = Contour[pos].pa.y;
                                Contour[pos].isCut = SHANK;
                                PosUpdate();
                            }

                            Contour[pos].EntType = 1;
                            Contour[pos].pa = Contour[pos - 1].pe;

                            // STEP is half the difference between the match diameter and the neck,
                            // and both moves are cut to the length left before -zinfl. Match 16
                            // and neck 6 give STEP 5; from x -30 with zinfl -40, the remaining 10
                            // allows the full 5, ending at x -35, y 8.
                            STEP = (float)(Math.Abs(((MatchSize.GetMatchSizeDM(TLPart.P_MATCHM) == 0) ? TLPart.P_MATCHSIZE1 : MatchSize.GetMatchSizeDM(TLPart.P_MATCHM)) - TLPart.P_NECKDIA) / 2f);
                            Contour[pos].pe.x = (float)(Contour[pos - 1].pe.x - Math.Min(-zinfl + Contour[pos - 1].pe.x, STEP));
                            Contour[pos].pe.y = (float)(Contour[pos - 1].pe.y + Math.Min(-zinfl + Contour[pos - 1].pe.x, STEP));
                            Contour[pos].isCut = SHANK;
                            PosUpdate();
                        }
                        else
                        {
                            // Without a neck, a vertical line goes straight to the match radius,
                            // taken from GetMatchSizeDM or, when that is 0, from P_MATCHSIZE1.
                            Contour[pos].EntType = 1;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].pe.x = Contour[pos - 1].pe.x;
                            Contour[pos].pe.y = MatchSize.GetMatchSizeDM(TLPart.P_MATCHM) == 0 ? TLPart.P_MATCHSIZE1 / 2.0f : MatchSize.GetMatchSizeDM(TLPart.P_MATCHM) / 2.0f;
                            Contour[pos].isCut = SHANK;
                            PosUpdate();
                        }

                        // Matchsize for bore
                        MULT2 = MatchSize.GetMatchSizeDM(TLPart.P_MATCHM);
                        // DMZK, SHANKDIA and DMCLEN are not assigned in this case and are 0, so
                        // only GetMatchSizeDM or P_MATCHSIZE1 can give a non-zero MULT2.
                        if (MULT2 == 0) MULT2 = TLPart.P_MATCHSIZE1;
                        if (MULT2 == 0) MULT2 = (float)DMZK;
                        if (MULT2 == 0) MULT2 = (float)SHANKDIA;
                        if (MULT2 == 0) MULT2 = (float)DMCLEN;

                        // Cl_1 Flute length (pilot-section behind flute)
                        Contour[pos].EntType = 1;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        // Runs to the part's back face zinfl at half MULT2.
                        Contour[pos].pe.x = zinfl;
                        Contour[pos].pe.y = MULT2 / 2;
                        Contour[pos].isCut = SHANK;
                        PosUpdate();

                        // Matchsize for shank bore
                        if (GetSKBundPoint(TLPart.P_MATCHM, SumZinfluence > 0 ? SumZinfluence : TLPart.P_ZINFLUENCE))
                        {
                            // Closing ADAPTER line to -(SumZinfluence or P_ZINFLUENCE) after a
                            // drawn groove or collar.
                            Contour[pos].EntType = 1;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].pe.x = -(SumZinfluence > 0 ? SumZinfluence : TLPart.P_ZINFLUENCE);
                            Contour[pos].pe.y = Contour[pos].pa.y;
                            Contour[pos].isCut = ADAPTER;
                            PosUpdate();
                        }
                    }

                    break;

                case 9:
                    {
                        // P_DMC is required. Without it a message box is shown and nothing is
                        // drawn, so zinfl stays 0 and SumZinfluence does not move.
                        Xval = TLPart.P_DMC;
                        if (Xval == 0)
                        {
                            System.Windows.Forms.MessageBox.Show("No diameter A1 (DMC) defined for tool holder", "Shape", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        }
                        else
                        {
                            if (TLPart.P_DMCHANGE) MoveKontur((float)(Xval / 2.0));

                            // SHANKDIA falls back to P_DMC, DMCLEN to SHANKDIA, and ZADJ to
                            // P_ZINFLUENCE.
                            SHANKDIA = TLPart.P_NECKDIA == 0 ? Xval : TLPart.P_NECKDIA;
                            DMCLEN = TLPart.P_DMCONFLICT == 0 ? SHANKDIA : TLPart.P_DMCONFLICT;
                            ZADJ = TLPart.P_ADJZVAL == 0 ? TLPart.P_ZINFLUENCE : TLPart.P_ADJZVAL;
                            zval = TLPart.P_ZCONFLICT;
                            // A conflict length longer than ZADJ is dropped (zval 0), which skips
                            // the final step.
                            zval = zval > ZADJ ? 0 : zval;
                            ZWINKEL = TLPart.P_CARC;
                            DEV_WICH = TLPart.P_CFREEARC;
                            zinfl = ((TLPart.P_ADJZVAL > 0) ? TLPart.P_ADJZVAL : TLPart.P_ZINFLUENCE) * -1f + zvalmin;

                            // Start-Point
                            Contour[pos].EntType = 1;
                            // Vertical line at the part's front face from the previous end height
                            // to Xval/2.
                            Contour[pos].pa.x = SumZinfluence;
                            Contour[pos].pa.y = Contour[pos - 1].pe.y;
                            Contour[pos].pe.y = (float)(Xval / 2.0);
                            Contour[pos].pe.x = Contour[pos].pa.x;
                            // A drop keeps a SHANK or CUTTER tag from the entity before; a rise,
                            // or any other case, is ADAPTER.
                            if (Contour[pos - 1].isCut == SHANK && Contour[pos].pa.y > Contour[pos].pe.y)
                            {
                                Contour[pos].isCut = SHANK;
                            }
                            else if (Contour[pos - 1].isCut == CUTTER && Contour[pos].pa.y > Contour[pos].pe.y)
                            {
                                Contour[pos].isCut = CUTTER;
                            }
                            else
                            {
                                Contour[pos].isCut = ADAPTER;
                            }
                            PosUpdate();

                            // P_ZMIN above 0.02 draws a front section: a run at Xval/2 to -P_ZMIN,
                            // then a step to SHANKDIA/2.
                            if (TLPart.P_ZMIN > 0.02)
                            {
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.y = (float)(Xval / 2.0);
                                Contour[pos].pe.x = TLPart.P_ZMIN * -1 + SumZinfluence;
                                Contour[pos].isCut = ADAPTER;
                                PosUpdate();

                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.y = (float)(SHANKDIA / 2.0);
                                Contour[pos].pe.x = TLPart.P_ZMIN * -1 + SumZinfluence;
                                Contour[pos].isCut = ADAPTER;
                                PosUpdate();
                            }

                            if (ZWINKEL > 0)
                            {
                                // HALFDM and HALFNECK are the outer and shank radii used for the
                                // bevel.
                                HALFDM = (float)(Xval / 2.0);
                                HALFNECK = (float)(SHANKDIA / 2.0);

                                if (TLPart.P_CARC > 0)
                                {
                                    // BEVRAD is the radius reached after P_ZMAX along the
                                    // clearance angle, limited to HALFNECK: ZMAX 10 at 5° adds
                                    // about 0.87, so HALFDM 20 gives 20.87. ZSHIFT is the further
                                    // length to HALFNECK at angle P_CARC: with HALFNECK 25 and
                                    // 45°, it is 4.13.
                                    BEVRAD = (float)(Math.Tan(Deg2Rad(TLPart.P_CFREEARC)) * TLPart.P_ZMAX);
                                    if (Math.Abs(BEVRAD + HALFDM) >= HALFNECK)
                                    {
                                        BEVRAD = HALFNECK;
                                    }
                                    else
                                    {
                                        BEVRAD += HALFDM;
                                    }

                                    // ZSHIFT is cut so that ZSHIFT + P_ZMAX stays within
                                    // P_USELENGTH, or within P_ZCONFLICT when there is no use
                                    // length. With ZMAX 10 and USELENGTH 12, 4.13 becomes 2.
                                    ZSHIFT = (float)(Math.Tan(Deg2Rad(TLPart.P_CARC)) * (HALFNECK - BEVRAD));
                                    if (TLPart.P_USELENGTH > 0)
                                    {
                                        if (Math.Abs(ZSHIFT + TLPart.P_ZMAX) > TLPart.P_USELENGTH)
                                            ZSHIFT = TLPart.P_USELENGTH - TLPart.P_ZMAX;
                                    }
                                    else
                                    {
                                        if (Math.Abs(ZSHIFT + TLPart.P_ZMAX) > TLPart.P_ZCONFLICT)
                                            ZSHIFT = TLPart.P_ZCONFLICT - TLPart.P_ZMAX;
                                    }
                                }

                                // With no clearance angle, the profile runs flat to -P_ZMAX;
                                // otherwise it runs there while moving to the BEVRAD height.
                                if (DEV_WICH == 0)
                                {
                                    Contour[pos].EntType = 1;
                                    Contour[pos].pa = Contour[pos - 1].pe;
                                    Contour[pos].pe.y = Contour[pos].pa.y;
                                    Contour[pos].pe.x = -(TLPart.P_ZMAX) + SumZinfluence;
                                    Contour[pos].isCut = ADAPTER;
                                    PosUpdate();
                                }
                                else
                                {
                                    Contour[pos].EntType = 1;
                                    Contour[pos].pa = Contour[pos - 1].pe;
                                    Contour[pos].pe.x = -TLPart.P_ZMAX + SumZinfluence;
                                    Contour[pos].pe.y = BEVRAD;
                                    Contour[pos].isCut = ADAPTER;
                                    PosUpdate();
                                }

                                // Ends at SHANKDIA/2, ZSHIFT behind -P_ZMAX.
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.y = (float)(SHANKDIA / 2.0);
                                Contour[pos].pe.x = -TLPart.P_ZMAX + SumZinfluence - ZSHIFT;
                                Contour[pos].isCut = ADAPTER;
                                PosUpdate();
                            }
                            else
                            {
                                // With no P_CARC, a single line runs to SHANKDIA/2 at -P_ZMAX, or
                                // at the larger of P_ZMAX and P_ZMIN when P_ZMIN is set.
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.y = (float)(SHANKDIA / 2.0);
                                if (TLPart.P_ZMIN > 0.02)
                                    Contour[pos].pe.x = -Math.Max(TLPart.P_ZMAX, TLPart.P_ZMIN) + SumZinfluence;
                                else
                                    Contour[pos].pe.x = -TLPart.P_ZMAX + SumZinfluence;

                                Contour[pos].isCut = ADAPTER;
                                PosUpdate();
                            }

                            // The use length, or P_ZCONFLICT when both angles are set, extends the
                            // section at its current height.
                            if (TLPart.P_USELENGTH > 0)
                            {
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.y = Contour[pos].pa.y;
                                Contour[pos].pe.x = -TLPart.P_USELENGTH + SumZinfluence;
                                Contour[pos].isCut = ADAPTER;
                                PosUpdate();
                            }
                            else if (ZWINKEL > 0 && DEV_WICH > 0)
                            {
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.y = Contour[pos].pa.y;
                                Contour[pos].pe.x = -TLPart.P_ZCONFLICT + SumZinfluence;
                                Contour[pos].isCut = ADAPTER;
                                PosUpdate();
                            }

                            // A kept conflict length steps to DMCLEN/2 at -zval.
                            if (zval > 0)
                            {
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.y = (float)(DMCLEN / 2.0);
                                Contour[pos].pe.x = (float)(-zval + SumZinfluence);
                                Contour[pos].isCut = ADAPTER;
                                PosUpdate();
                            }

                            // Matchsize for shank bore
                            GetSKBundPoint(TLPart.P_MATCHM, ZADJ - SumZinfluence, TLPart.P_CRADIUS);
                            // GetSKBundPoint is given ZADJ - SumZinfluence, so its -zinfluence
                            // equals -ZADJ + SumZinfluence, the same back face this closing line
                            // runs to. Its result is not used, and P_CRADIUS limits the fillet
                            // radius it may draw.
                            Contour[pos].EntType = 1;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].pe.x = -ZADJ + SumZinfluence;
                            Contour[pos].pe.y = Contour[pos].pa.y;
                            Contour[pos].isCut = ADAPTER;
                            PosUpdate();
                        }
                    }

                    break;

                case 8:
                    {
                        // Only a part with P_CLUTCH unset and a positive diameter draws anything;
                        // otherwise zinfl stays 0 and SumZinfluence does not move.
                        Xval = linecol > 0 ? linecol : TLPart.P_DMC;

                        // Length-values
                        if (!TLPart.P_CLUTCH && Xval > 0)
                        {
                            DIAGNULL = TLPart.P_ZCONFLICT;
                            zval = TLPart.P_USELENGTH;

                            // Zero-Point-Shift correction by user input
                            zinfl = ((TLPart.P_ADJZVAL > 0) ? TLPart.P_ADJZVAL : TLPart.P_ZINFLUENCE) * -1f + zvalmin;

                            SHANKDIA = TLPart.P_NECKDIA;
                            DMCLEN = TLPart.P_DMCONFLICT;
                            DMCLEN = DMCLEN == 0 ? SHANKDIA : DMCLEN;
                            // ZADJ is the part length plus zvalmin; DIAGNULL falls back to it when
                            // P_ZCONFLICT is 0.
                            ZADJ = ((TLPart.P_ADJZVAL > 0) ? TLPart.P_ADJZVAL : TLPart.P_ZINFLUENCE) + zvalmin;
                            DIAGNULL = DIAGNULL == 0 ? ZADJ : DIAGNULL;

                            if (TLPart.P_DMCHANGE) MoveKontur((float)(Xval / 2.0));

                            // MoveKontur above used the adjusted diameter. From here on, Xval is
                            // P_DMC, and SHANKDIA falls back to it.
                            Xval = TLPart.P_DMC;
                            SHANKDIA = SHANKDIA == 0 ? Xval : SHANKDIA;

                            // Start-Point
                            Contour[pos].EntType = 1;
                            // Front-face vertical line with the same tag rule as in mask 9.
                            Contour[pos].pa.x = SumZinfluence;
                            Contour[pos].pa.y = Contour[pos - 1].pe.y;
                            Contour[pos].pe.y = (float)(Xval / 2.0);
                            Contour[pos].pe.x = Contour[pos].pa.x;
                            if (Contour[pos - 1].isCut == SHANK && Contour[pos].pa.y > Contour[pos].pe.y)
                            {
                                Contour[pos].isCut = SHANK;
                            }
                            else if (Contour[pos - 1].isCut == CUTTER && Contour[pos].pa.y > Contour[pos].pe.y)
                            {
                                Contour[pos].isCut = CUTTER;
                            }
                            else
                            {
                                Contour[pos].isCut = ADAPTER;
                            }
                            PosUpdate();

                            // A use length shorter than both DIAGNULL and ZADJ ends the first
                            // section at -zval; otherwise it ends at -DIAGNULL. Both lines run at
                            // SHANKDIA/2.
                            if (SHANKDIA > 0 && zval > 0 && zval < DIAGNULL && zval < ZADJ)
                            {
                                // Bundlength
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.y = (float)(SHANKDIA / 2.0);
                                Contour[pos].pe.x = (float)(SumZinfluence + zval * -1);
                                Contour[pos].isCut = ADAPTER;
                                PosUpdate();
                            }
                            else if (SHANKDIA > 0 && DIAGNULL > 0)
                            {
                                // Bundlength
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.y = (float)(SHANKDIA / 2.0);
                                Contour[pos].pe.x = (float)(SumZinfluence + DIAGNULL * -1);
                                Contour[pos].isCut = ADAPTER;
                                PosUpdate();
                            }

                            // DIAGNULL equals P_ZCONFLICT when that value was non-zero, or when
                            // both it and ZADJ are 0. In that case the profile steps to DMCLEN/2
                            // at -DIAGNULL.
                            if (DMCLEN > 0 && DIAGNULL > 0 && DIAGNULL == TLPart.P_ZCONFLICT)
                            {
                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.y = (float)(DMCLEN / 2.0);
                                Contour[pos].pe.x = (float)(SumZinfluence + DIAGNULL * -1);
                                Contour[pos].isCut = ADAPTER;
                                PosUpdate();
                            }

                            // The profile then runs to -ZADJ at DMCLEN/2, provided that point is
                            // not ahead of the current end.
                            if (ZADJ > 0 && DIAGNULL == TLPart.P_ZCONFLICT &&
                                          (SumZinfluence + ZADJ * -1) <= Contour[pos - 1].pe.x)
                            {
                                DMCLEN = DMCLEN == 0 ? SHANKDIA : DMCLEN;

                                Contour[pos].EntType = 1;
                                Contour[pos].pa = Contour[pos - 1].pe;
                                Contour[pos].pe.y = (float)(DMCLEN / 2.0);
                                Contour[pos].pe.x = SumZinfluence + ZADJ * -1;
                                Contour[pos].isCut = ADAPTER;
                                PosUpdate();
                            }

                            // Get the (bore) hole match-size.
                            GetSKBundPoint(TLPart.P_MATCHM, SumZinfluence > 0 ? SumZinfluence : TLPart.P_ZINFLUENCE);
                        }
                    }

                    break;

                case 12:
                    {
                        Xval = linecol > 0 ? linecol : TLPart.P_DMC;
                        if (TLPart.P_DMCHANGE) MoveKontur((float)(Xval / 2.0));
                        // Unlike the other masks, zinfl here does not include zvalmin.
                        zinfl = ((TLPart.P_ADJZVAL > 0) ? TLPart.P_ADJZVAL : TLPart.P_ZINFLUENCE) * -1f;

                        // Start-Point
                        Contour[pos].EntType = 1;
                        // Vertical ADAPTER line at the front face, rising to Xval/2.
                        Contour[pos].pa.x = SumZinfluence;
                        Contour[pos].pa.y = Contour[pos - 1].pe.y;
                        Contour[pos].pe.y = (float)(Xval / 2.0);
                        Contour[pos].pe.x = Contour[pos].pa.x;
                        Contour[pos].isCut = ADAPTER;
                        PosUpdate();

                        // With both conflict values, a run to -P_ZCONFLICT and a step to
                        // P_DMCONFLICT/2 follow.
                        if (TLPart.P_DMCONFLICT > 0 && TLPart.P_ZCONFLICT > 0)
                        {
                            Contour[pos].EntType = 1;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].pe.y = Contour[pos - 1].pe.y;
                            Contour[pos].pe.x = SumZinfluence + TLPart.P_ZCONFLICT * -1;
                            Contour[pos].isCut = ADAPTER;
                            PosUpdate();

                            Contour[pos].EntType = 1;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].pe.y = TLPart.P_DMCONFLICT / 2f;
                            Contour[pos].pe.x = Contour[pos - 1].pe.x;
                            Contour[pos].isCut = ADAPTER;
                            PosUpdate();
                        }

                        // A non-zero length closes the part with a run to its back face at the
                        // current height.
                        if (Math.Abs(zinfl) > 0)
                        {
                            Contour[pos].EntType = 1;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].pe.y = Contour[pos - 1].pe.y;
                            Contour[pos].pe.x = SumZinfluence + zinfl;
                            Contour[pos].isCut = ADAPTER;
                            PosUpdate();
                        }
                        break;
                    }
            }

            // Only masks 1 to 9 and 12 move the offset. It accumulates negative lengths, so each
            // part starts where the previous part's back face lies.
            if ((TLPart.P_MASKNR > 0 && TLPart.P_MASKNR < 10) || TLPart.P_MASKNR == 12)
                SumZinfluence += zinfl;

            // pos is the next free slot; this part's entities are those committed since the call
            // began.
            return pos;
        }

        #region Non Cutting Shapes

        /// <summary>
        /// Draws an optional non-cutting face at the tip: a recess of depth NonCutDepth, a vertical
        /// SHANK line out to halfDiam, and a line back by the same depth. halfDiam is half of
        /// P_CWIDTH, or half of P_DMC + 2·P_CWIDTH when P_CWIDTH is negative (DMC 10 with CWIDTH -2
        /// gives 3). Nothing is drawn unless halfDiam lies above the current end, and it is capped
        /// at MaxY, where the cutting face begins.
        /// </summary>
        private static void DrawMillingNonCuttingShapes(GEOBLOCK TLPart, float MaxY)
        {
            float halfDiam = ((TLPart.P_CWIDTH < 0) ? TLPart.P_DMC + TLPart.P_CWIDTH * 2 : TLPart.P_CWIDTH) / 2.0f;

            if (halfDiam <= 0.0f) return;
            if (halfDiam <= Contour[pos - 1].pe.y) return;

            float NonCutDepth = 0;
            // pos 2 or less means that at most the start point exists before this face.
            bool firstMove = (pos <= 2);

            if (halfDiam > MaxY)
                halfDiam = MaxY;

            // Mask 2 draws the face flush; the other masks set it P_ZNOSE behind. From (0, 0) with
            // depth 2 and halfDiam 3, the lines run to (-2, 0), (-2, 3), then (0, 3).
            if (TLPart.P_MASKNR == 2) // Counterbore
                NonCutDepth = 0;
            else
                NonCutDepth = TLPart.P_ZNOSE;

            if (!firstMove) // Create first move to (NonCutDepth)
            {
                // A negative depth moves the previous end forward in place instead of adding a
                // line, so the face sits |depth| ahead of it.
                if (NonCutDepth < 0)
                    Contour[pos - 1].pe.x = Contour[pos - 1].pe.x - NonCutDepth;
                else
                {
                    Contour[pos].EntType = 1;
                    Contour[pos].pa = Contour[pos - 1].pe;
                    Contour[pos].pe.x = Contour[pos - 1].pe.x - NonCutDepth;
                    Contour[pos].pe.y = Contour[pos - 1].pe.y;
                    Contour[pos].isCut = SHANK;

                    PosUpdate();
                }
            }

            Contour[pos].EntType = 1;
            if (!firstMove)
            {
                Contour[pos].pa = Contour[pos - 1].pe;
                Contour[pos].pe.x = Contour[pos - 1].pe.x;
                Contour[pos].pe.y = halfDiam;
            }
            else
            {
                // On the first move, the vertical line starts directly at the depth offset from
                // the previous end, without a connecting line.
                Contour[pos].pa.x = Contour[pos - 1].pe.x - NonCutDepth;
                Contour[pos].pa.y = Contour[pos - 1].pe.y;
                Contour[pos].pe.x = Contour[pos - 1].pe.x - NonCutDepth;
                Contour[pos].pe.y = halfDiam;
            }
            Contour[pos].isCut = SHANK;

            PosUpdate();

            //Finishing jump into normal shape
            Contour[pos].EntType = 1;
            // The return line restores the x before the recess, so the cutting profile continues
            // at the original tip position.
            Contour[pos].pa = Contour[pos - 1].pe;
            Contour[pos].pe.x = Contour[pos - 1].pe.x + NonCutDepth;
            Contour[pos].pe.y = Contour[pos - 1].pe.y;
            // The return line is tagged 2 (SHANK) for a negative depth and 1 (CUTTER) otherwise.
            Contour[pos].isCut = (short)((NonCutDepth < 0) ? 2 : 1);
            PosUpdate();
        }

        /// <summary>
        /// Follows the same steps as DrawMillingNonCuttingShapes, with the width, depth and cap
        /// passed in; halfDiam is NonCutDiam/2. FillPartPoints passes BASE only when it is
        /// negative, so after the first move the previous end is moved forward by |depth| and the
        /// return line is tagged SHANK.
        /// </summary>
        private static void DrawDrillingNonCuttingShapes(float NonCutDiam, float NonCutDepth, float MaxY)
        {
            float halfDiam = NonCutDiam / 2.0f;
            if (halfDiam <= 0.0f) return;
            if (halfDiam <= Contour[pos - 1].pe.y) return;

            bool firstMove = (pos <= 2);
            if (halfDiam > MaxY)
                halfDiam = MaxY;

            if (!firstMove) // Create first move to (NonCutDepth)
            {
                if (NonCutDepth < 0)
                    Contour[pos - 1].pe.x = Contour[pos - 1].pe.x - NonCutDepth;
                else
                {
                    Contour[pos].EntType = 1;
                    Contour[pos].pa = Contour[pos - 1].pe;
                    Contour[pos].pe.x = Contour[pos - 1].pe.x - NonCutDepth;
                    Contour[pos].pe.y = Contour[pos - 1].pe.y;
                    Contour[pos].isCut = SHANK;

                    PosUpdate();
                }
            }

            Contour[pos].EntType = 1;
            if (!firstMove)
            {
                Contour[pos].pa = Contour[pos - 1].pe;
                Contour[pos].pe.x = Contour[pos - 1].pe.x;
                Contour[pos].pe.y = halfDiam;
            }
            else
            {
                Contour[pos].pa.x = Contour[pos - 1].pe.x - NonCutDepth;
                Contour[pos].pa.y = Contour[pos - 1].pe.y;
                Contour[pos].pe.x = Contour[pos - 1].pe.x - NonCutDepth;
                Contour[pos].pe.y = halfDiam;
            }

            Contour[pos].isCut = SHANK;

            PosUpdate();

            //Finishing jump into normal shape
            Contour[pos].EntType = 1;
            Contour[pos].pa = Contour[pos - 1].pe;
            Contour[pos].pe.x = Contour[pos - 1].pe.x + NonCutDepth;
            Contour[pos].pe.y = Contour[pos - 1].pe.y;
            Contour[pos].isCut = (short)((NonCutDepth < 0) ? 2 : 1);
            PosUpdate();
        }

        #endregion

        #region Matchsize geometry

        /// <summary>
        /// Appends ADAPTER geometry for match code Match, ending at the back face -zinfluence. It
        /// draws a run at the current height, an optional fillet, a rise to half GetMatchSizeDM
        /// and, for three of the groups, a groove. It returns false for the first group and for
        /// codes with no case, and true for the others.
        /// </summary>
        private static bool GetSKBundPoint(int Match, float zinfluence, double bundRad = 0)
        {
            bool retval = false;
            int pos2 = 0;
            // MATCHNEXT is half the difference between GetMatchSizeDM and GetMSGrooveDM; it serves
            // as the groove's radial depth and as its half-width at the top. RADGRV is the
            // half-width at the bottom, and BORG and BORB2 are the groove centre offsets from the
            // back face.
            float MATCHNEXT = (MatchSize.GetMatchSizeDM(Match) - MatchSize.GetMSGrooveDM(Match)) / 2.0f;
            float RADGRV = MatchSize.GetMSGrooveBWidth(Match) / 2.0f;
            float BORG = MatchSize.GetMSGrooveMid(Match);
            float BORB2 = MatchSize.GetMSGrooveMid(Match);
            // The fillet may not exceed the radial gap to the match radius: match 32 with current
            // y 12 leaves 4, so a requested 5 becomes 4. A requested value of 0 or less is kept,
            // and a negative gap counts as 0.
            float NECK_HALB = MatchSize.GetMatchSizeDM(Match) / 2.0f - Contour[pos - 1].pe.y;

            // Max radius through height
            bundRad = Math.Min((double)(NECK_HALB < 0 ? 0 : NECK_HALB), bundRad);

            int BORB = 0;
            float BORB3 = 0;
            switch (Match)
            {
                case 65540:
                case 65541:
                case 65542:
                case 66032:
                case 66247:
                    {
                        Contour[pos].EntType = 1;
                        Contour[pos].isCut = ADAPTER;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        // The run ends bundRad ahead of -zinfluence + GetMatchSizeBundlength,
                        // which leaves room for the fillet.
                        Contour[pos].pe.x = (float)(-zinfluence + MatchSize.GetMatchSizeBundlength(Match) + bundRad);
                        Contour[pos].pe.y = Contour[pos].pa.y;
                        pos2 = pos;

                        // Walks back over the unbroken run of ADAPTER entities ending at the new
                        // one. Any entity that runs toward +x has its start pulled to its end x,
                        // and the previous entity's end is moved with it, so the chain stays
                        // joined.
                        for (; pos2 > 0 && Contour[pos2].isCut == ADAPTER; pos2 -= 1)
                        {
                            if (Contour[pos2].pa.x < Contour[pos2].pe.x)
                            {
                                Contour[pos2].pa.x = Contour[pos2].pe.x;
                                Contour[pos2 - 1].pe.x = Contour[pos2].pa.x;
                            }
                        }
                        PosUpdate();

                        if (bundRad > 0)
                        {
                            // Fillet of radius bundRad, centred bundRad above pa. From the centre,
                            // pa lies at 270° and pe at 180°, and ea/2 = 135° places PMID at 225°,
                            // halfway between them.
                            Contour[pos].EntType = 2;
                            Contour[pos].isCut = ADAPTER;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].mid.x = Contour[pos].pa.x;
                            Contour[pos].mid.y = (float)(Contour[pos].pa.y + bundRad);
                            Contour[pos].r = (float)bundRad;
                            Contour[pos].sa = Deg2Rad(180);
                            Contour[pos].ea = Deg2Rad(270);
                            Contour[pos].PMID.x = (float)(Contour[pos].pa.x - bundRad * Math.Sin(Contour[pos].ea / 2.0f));
                            Contour[pos].PMID.y = (float)(Contour[pos].pa.y + bundRad + bundRad * Math.Cos(Contour[pos].ea / 2.0f));
                            Contour[pos].pe.x = (float)(Contour[pos].pa.x - bundRad);
                            Contour[pos].pe.y = (float)(Contour[pos].pa.y + bundRad);
                            PosUpdate();
                        }

                        // Rises at GetMatchSizeBundlength to the match radius, then runs to the
                        // back face. This group leaves retval false, so callers that test it add
                        // no closing line.
                        Contour[pos].EntType = 1;
                        Contour[pos].isCut = ADAPTER;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        Contour[pos].pe.x = (float)(-zinfluence + MatchSize.GetMatchSizeBundlength(Match));
                        Contour[pos].pe.y = MatchSize.GetMatchSizeDM(Match) / 2.0f;
                        PosUpdate();
                        Contour[pos].EntType = 1;
                        Contour[pos].isCut = ADAPTER;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        Contour[pos].pe.x = -zinfluence;
                        Contour[pos].pe.y = MatchSize.GetMatchSizeDM(Match) / 2.0f;
                        PosUpdate();
                        break;
                    }

                case 65537:
                case 65538:
                case 65539:
                case 66033:
                case 66034:
                case 66035:
                case 66036:
                case 66037:
                case 66038:
                case 66039:
                case 66040:
                case 66041:
                case 66269:
                case 66272:
                case 66315:
                case 66414:
                case 66415:
                case 66417:
                case 66418:
                case 66419:
                case 66420:
                case 66421:
                case 66424:
                case 66539:
                case 66542:
                    {
                        // For some codes, the groove half-width comes from GetMatchSizeBundlength
                        // minus GetMSBundGap instead: 20 and 4 give 16 · 0.4 / 4 = 1.6.
                        switch (Match)
                        {
                            case 66038:
                            case 66039:
                            case 66040:
                            case 66041:
                            case 66271:
                            case 66315:
                            case 66415:
                            case 66416:
                            case 66419:
                            case 66421:
                            case 66423:
                            case 66424:
                                RADGRV = (float)((MatchSize.GetMatchSizeBundlength(Match) - MatchSize.GetMSBundGap(Match)) * 0.4 / 4.0);
                                break;
                        }

                        // The groove centre sits two thirds of GetMatchSizeBundlength ahead of the
                        // back face.
                        BORG = MatchSize.GetMatchSizeBundlength(Match) * 2f / 3f;

                        Contour[pos].EntType = 1;
                        Contour[pos].isCut = ADAPTER;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        Contour[pos].pe.x = (float)(-zinfluence + MatchSize.GetMatchSizeBundlength(Match) + bundRad);
                        Contour[pos].pe.y = Contour[pos].pa.y;
                        pos2 = pos;

                        for (; pos2 > 0 && Contour[pos2].isCut == ADAPTER; pos2 -= 1)
                        {
                            if (Contour[pos2].pa.x < Contour[pos2].pe.x)
                            {
                                Contour[pos2].pa.x = Contour[pos2].pe.x;
                                Contour[pos2 - 1].pe.x = Contour[pos2].pa.x;
                            }
                        }

                        PosUpdate();

                        if (bundRad > 0)
                        {
                            Contour[pos].EntType = 2;
                            Contour[pos].isCut = ADAPTER;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].mid.x = Contour[pos].pa.x;
                            Contour[pos].mid.y = (float)(Contour[pos].pa.y + bundRad);
                            Contour[pos].r = (float)bundRad;
                            Contour[pos].sa = Deg2Rad(180);
                            Contour[pos].ea = Deg2Rad(270);
                            Contour[pos].PMID.x = (float)(Contour[pos].pa.x - bundRad * Math.Sin(Contour[pos].ea / 2.0f));
                            Contour[pos].PMID.y = (float)(Contour[pos].pa.y + bundRad + bundRad * Math.Cos(Contour[pos].ea / 2.0f));
                            Contour[pos].pe.x = (float)(Contour[pos].pa.x - bundRad);
                            Contour[pos].pe.y = (float)(Contour[pos].pa.y + bundRad);
                            PosUpdate();
                        }

                        Contour[pos].EntType = 1;
                        Contour[pos].isCut = ADAPTER;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        Contour[pos].pe.x = (float)(-zinfluence + MatchSize.GetMatchSizeBundlength(Match));
                        Contour[pos].pe.y = MatchSize.GetMatchSizeDM(Match) / 2.0f;
                        PosUpdate();
                        Contour[pos].EntType = 1;
                        Contour[pos].isCut = ADAPTER;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        // The groove is drawn from the larger x: back to BORG + MATCHNEXT at full
                        // radius, down MATCHNEXT to BORG + RADGRV, across to BORG - RADGRV, and up
                        // to BORG - MATCHNEXT. It is 2·MATCHNEXT wide at the top and 2·RADGRV at
                        // the bottom.
                        Contour[pos].pe.x = -zinfluence + BORG + MATCHNEXT;
                        Contour[pos].pe.y = MatchSize.GetMatchSizeDM(Match) / 2.0f;
                        PosUpdate();
                        Contour[pos].EntType = 1;
                        Contour[pos].isCut = ADAPTER;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        Contour[pos].pe.x = -zinfluence + BORG + RADGRV;
                        Contour[pos].pe.y = MatchSize.GetMatchSizeDM(Match) / 2.0f - MATCHNEXT;
                        PosUpdate();
                        Contour[pos].EntType = 1;
                        Contour[pos].isCut = ADAPTER;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        Contour[pos].pe.x = -zinfluence + BORG - RADGRV;
                        Contour[pos].pe.y = MatchSize.GetMatchSizeDM(Match) / 2.0f - MATCHNEXT;
                        PosUpdate();
                        Contour[pos].EntType = 1;
                        Contour[pos].isCut = ADAPTER;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        Contour[pos].pe.x = -zinfluence + BORG - MATCHNEXT;
                        Contour[pos].pe.y = MatchSize.GetMatchSizeDM(Match) / 2.0f;
                        PosUpdate();

                        retval = true;
                        break;
                    }

                case 65258:
                case 65552:
                case 65553:
                case 65554:
                case 65555:
                case 65556:
                case 65700:
                case 65723:
                case 65725:
                case 65736:
                case 65738:
                case 65739:
                case 65741:
                case 65742:
                case 66268:
                case 68542:
                case 68543:
                case 68544:
                case 68545:
                case 68550:
                case 71547:
                case 71548:
                case 71549:
                case 71550:
                    {
                        // The half-width is a quarter of GetMSGrooveWidth, and the centre is
                        // BORB2, the GetMSGrooveMid value.
                        RADGRV = MatchSize.GetMSGrooveWidth(Match) / 4.0f;
                        Contour[pos].EntType = 1;
                        Contour[pos].isCut = ADAPTER;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        Contour[pos].pe.x = (float)(-zinfluence + MatchSize.GetMatchSizeBundlength(Match) + bundRad);
                        Contour[pos].pe.y = Contour[pos].pa.y;
                        pos2 = pos;

                        for (; pos2 > 0 && Contour[pos2].isCut == ADAPTER; pos2 -= 1)
                        {
                            if (Contour[pos2].pa.x < Contour[pos2].pe.x)
                            {
                                Contour[pos2].pa.x = Contour[pos2].pe.x;
                                Contour[pos2 - 1].pe.x = Contour[pos2].pa.x;
                            }
                        }

                        PosUpdate();

                        if (bundRad > 0)
                        {
                            Contour[pos].EntType = 2;
                            Contour[pos].isCut = ADAPTER;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].mid.x = Contour[pos].pa.x;
                            Contour[pos].mid.y = (float)(Contour[pos].pa.y + bundRad);
                            Contour[pos].r = (float)bundRad;
                            Contour[pos].sa = Deg2Rad(180);
                            Contour[pos].ea = Deg2Rad(270);
                            Contour[pos].PMID.x = (float)(Contour[pos].pa.x - bundRad * Math.Sin(Contour[pos].ea / 2.0f));
                            Contour[pos].PMID.y = (float)(Contour[pos].pa.y + bundRad + bundRad * Math.Cos(Contour[pos].ea / 2.0f));
                            Contour[pos].pe.x = (float)(Contour[pos].pa.x - bundRad);
                            Contour[pos].pe.y = (float)(Contour[pos].pa.y + bundRad);
                            PosUpdate();
                        }

                        Contour[pos].EntType = 1;
                        Contour[pos].isCut = ADAPTER;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        Contour[pos].pe.x = (float)(-zinfluence + MatchSize.GetMatchSizeBundlength(Match));
                        Contour[pos].pe.y = MatchSize.GetMatchSizeDM(Match) / 2.0f;
                        PosUpdate();
                        Contour[pos].EntType = 1;
                        Contour[pos].isCut = ADAPTER;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        Contour[pos].pe.x = -zinfluence + BORB2 + MATCHNEXT;
                        Contour[pos].pe.y = MatchSize.GetMatchSizeDM(Match) / 2.0f;
                        PosUpdate();
                        Contour[pos].EntType = 1;
                        Contour[pos].isCut = ADAPTER;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        Contour[pos].pe.x = -zinfluence + BORB2 + RADGRV;
                        Contour[pos].pe.y = MatchSize.GetMatchSizeDM(Match) / 2.0f - MATCHNEXT;
                        PosUpdate();
                        Contour[pos].EntType = 1;
                        Contour[pos].isCut = ADAPTER;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        Contour[pos].pe.x = -zinfluence + BORB2 - RADGRV;
                        Contour[pos].pe.y = MatchSize.GetMatchSizeDM(Match) / 2.0f - MATCHNEXT;
                        PosUpdate();
                        Contour[pos].EntType = 1;
                        Contour[pos].isCut = ADAPTER;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        Contour[pos].pe.x = -zinfluence + BORB2 - MATCHNEXT;
                        Contour[pos].pe.y = MatchSize.GetMatchSizeDM(Match) / 2.0f;
                        PosUpdate();

                        retval = true;
                        break;
                    }

                case 65836:
                case 65837:
                case 65838:
                case 65839:
                case 65840:
                case 65841:
                    {
                        // BORG still holds the same GetMSGrooveMid value as BORB2, so this group
                        // draws the same groove as the group above.
                        RADGRV = MatchSize.GetMSGrooveWidth(Match) / 4.0f;
                        Contour[pos].EntType = 1;
                        Contour[pos].isCut = ADAPTER;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        Contour[pos].pe.x = (float)(-zinfluence + MatchSize.GetMatchSizeBundlength(Match) + bundRad);
                        Contour[pos].pe.y = Contour[pos].pa.y;
                        pos2 = pos;

                        for (; pos2 > 0 && Contour[pos2].isCut == ADAPTER; pos2 -= 1)
                        {
                            if (Contour[pos2].pa.x < Contour[pos2].pe.x)
                            {
                                Contour[pos2].pa.x = Contour[pos2].pe.x;
                                Contour[pos2 - 1].pe.x = Contour[pos2].pa.x;
                            }
                        }
                        PosUpdate();

                        if (bundRad > 0)
                        {
                            Contour[pos].EntType = 2;
                            Contour[pos].isCut = ADAPTER;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].mid.x = Contour[pos].pa.x;
                            Contour[pos].mid.y = (float)(Contour[pos].pa.y + bundRad);
                            Contour[pos].r = (float)bundRad;
                            Contour[pos].sa = Deg2Rad(180);
                            Contour[pos].ea = Deg2Rad(270);
                            Contour[pos].PMID.x = (float)(Contour[pos].pa.x - bundRad * Math.Sin(Contour[pos].ea / 2.0f));
                            Contour[pos].PMID.y = (float)(Contour[pos].pa.y + bundRad + bundRad * Math.Cos(Contour[pos].ea / 2.0f));
                            Contour[pos].pe.x = (float)(Contour[pos].pa.x - bundRad);
                            Contour[pos].pe.y = (float)(Contour[pos].pa.y + bundRad);
                            PosUpdate();
                        }

                        Contour[pos].EntType = 1;
                        Contour[pos].isCut = ADAPTER;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        Contour[pos].pe.x = (float)(-zinfluence + MatchSize.GetMatchSizeBundlength(Match));
                        Contour[pos].pe.y = MatchSize.GetMatchSizeDM(Match) / 2.0f;
                        PosUpdate();
                        Contour[pos].EntType = 1;
                        Contour[pos].isCut = ADAPTER;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        Contour[pos].pe.x = -zinfluence + BORG + MATCHNEXT;
                        Contour[pos].pe.y = MatchSize.GetMatchSizeDM(Match) / 2.0f;
                        PosUpdate();
                        Contour[pos].EntType = 1;
                        Contour[pos].isCut = ADAPTER;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        Contour[pos].pe.x = -zinfluence + BORG + RADGRV;
                        Contour[pos].pe.y = MatchSize.GetMatchSizeDM(Match) / 2.0f - MATCHNEXT;
                        PosUpdate();
                        Contour[pos].EntType = 1;
                        Contour[pos].isCut = ADAPTER;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        Contour[pos].pe.x = -zinfluence + BORG - RADGRV;
                        Contour[pos].pe.y = MatchSize.GetMatchSizeDM(Match) / 2.0f - MATCHNEXT;
                        PosUpdate();
                        Contour[pos].EntType = 1;
                        Contour[pos].isCut = ADAPTER;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        Contour[pos].pe.x = -zinfluence + BORG - MATCHNEXT;
                        Contour[pos].pe.y = MatchSize.GetMatchSizeDM(Match) / 2.0f;
                        PosUpdate();

                        retval = true;
                        break;
                    }

                case 65695:
                case 66259:
                case 66260:
                case 66261:
                case 66262:
                    {
                        // Negative fillet radii are clamped to 0 in this group only.
                        if (bundRad < 0)
                            bundRad = 0;

                        // BORB selects the earlier entity the run starts from: 1 for the last one,
                        // or 2 when the last one is vertical, so that vertical is bypassed.
                        BORB = 1;
                        if (Contour[pos - 1].pa.x == Contour[pos - 1].pe.x)
                            BORB = 2;

                        // If that entity's start minus zinfluence equals its end x, its end
                        // becomes the base x. Otherwise the base is -zinfluence, and a rising last
                        // entity brings BORB back to 1.
                        if (Contour[pos - BORB].pa.x - zinfluence == Contour[pos - BORB].pe.x)
                        {
                            BORB3 = Contour[pos - BORB].pe.x;
                        }
                        else
                        {
                            BORB3 = -zinfluence;
                            if (Contour[pos - 1].pa.y < Contour[pos - 1].pe.y)
                                BORB = 1;
                        }

                        Contour[pos].EntType = 1;
                        Contour[pos].isCut = ADAPTER;
                        // With BORB 2, the new run starts at the end of the entity before the
                        // vertical, and the loop below adjusts the ends of Contour[pos2 - BORB] to
                        // match.
                        Contour[pos].pa = Contour[pos - BORB].pe;
                        Contour[pos].pe.x = (float)(BORB3 + MatchSize.GetMatchSizeBundlength(Match) + bundRad);
                        Contour[pos].pe.y = Contour[pos].pa.y;
                        pos2 = pos;

                        for (; pos2 > 0 && Contour[pos2].isCut == ADAPTER; pos2 -= 1)
                        {
                            if (Contour[pos2].pa.x < Contour[pos2].pe.x)
                            {
                                Contour[pos2].pa.x = Contour[pos2].pe.x;
                                Contour[pos2 - BORB].pe.x = Contour[pos2].pa.x;
                            }
                        }

                        PosUpdate();

                        if (bundRad > 0)
                        {
                            Contour[pos].EntType = 2;
                            Contour[pos].isCut = ADAPTER;
                            Contour[pos].pa = Contour[pos - 1].pe;
                            Contour[pos].mid.x = Contour[pos].pa.x;
                            Contour[pos].mid.y = (float)(Contour[pos].pa.y + bundRad);
                            Contour[pos].r = (float)bundRad;
                            Contour[pos].sa = Deg2Rad(180);
                            Contour[pos].ea = Deg2Rad(270);
                            Contour[pos].pe.x = (float)(Contour[pos].pa.x - bundRad);
                            Contour[pos].pe.y = (float)(Contour[pos].pa.y + bundRad);
                            PosUpdate();
                        }

                        // Rises to half GetMatchSizeDM, then runs one GetMatchSizeBundlength back;
                        // this group draws no groove.
                        Contour[pos].EntType = 1;
                        Contour[pos].isCut = ADAPTER;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        Contour[pos].pe.x = Contour[pos - 1].pe.x;
                        Contour[pos].pe.y = MatchSize.GetMatchSizeDM(Match) / 2.0f;
                        PosUpdate();
                        Contour[pos].EntType = 1;
                        Contour[pos].isCut = ADAPTER;
                        Contour[pos].pa = Contour[pos - 1].pe;
                        Contour[pos].pe.x = Contour[pos - 1].pe.x - MatchSize.GetMatchSizeBundlength(Match);
                        Contour[pos].pe.y = MatchSize.GetMatchSizeDM(Match) / 2.0f;
                        PosUpdate();

                        retval = true;
                        break;
                    }
            }

            return retval;
        }

        #endregion
        #region Math and Contour Creation Procedures

        /// <summary>
        /// Converts degrees to radians as a float. Deg2Rad(90) is therefore slightly off π/2, and
        /// its tangent is very large but finite.
        /// </summary>
        private static float Deg2Rad(float Deg)
        {
            return (float)((Deg * Math.PI) / 180);
        }

        /// <summary>
        /// Computes the arcsine as atan(x / sqrt(1 - x²)): 0.5 gives about 0.524 rad. At ±1 the
        /// division yields ±infinity and atan gives ±π/2; beyond ±1 the square root is NaN, and so
        /// is the result.
        /// </summary>
        private static float Arcsin(float rad)
        {
            return (float)(Math.Atan(rad / Math.Sqrt(-rad * rad + 1)));
        }

        /// <summary>
        /// Commits Contour[pos] by advancing pos. When pos reaches MAXENTITIES, capacity grows by
        /// 100 and the array is resized to MAXENTITIES + 1, keeping earlier entries. The first call
        /// on a null array creates 101 slots, and pos 100 grows it to 201.
        /// </summary>
        private static void PosUpdate()
        {
            pos = pos + 1;

            if (pos >= MAXENTITIES)
            {
                MAXENTITIES = MAXENTITIES + 100;
                Array.Resize(ref Contour, MAXENTITIES + 1);
            }
        }

        /// <summary>
        /// Lifts every entity from index 1 to pos by XVal in y, including the centre and PMID of
        /// arcs. Point entities (EntType 0) are left alone, and the start of the entity after one
        /// is not moved, so a line from the start point still begins there.
        /// </summary>
        private static void MoveKontur(float XVal)
        {
            int prevEntType = 1;
            for (int i = 1, loopTo = pos; i <= loopTo; i++)
            {
                if (Contour[i].EntType > 0)
                {
                    if (prevEntType != 0)
                        Contour[i].pa.y = Contour[i].pa.y + XVal;
                    Contour[i].pe.y = Contour[i].pe.y + XVal;
                    if (Contour[i].EntType == 2)
                    {
                        Contour[i].PMID.y = Contour[i].PMID.y + XVal;
                        Contour[i].mid.y = Contour[i].mid.y + XVal;
                    }
                }
                // The type is remembered before moving on, so the next entity can tell whether its
                // start joins a point entity.
                prevEntType = Contour[i].EntType;
            }
        }

        /// <summary>
        /// Two points match when both coordinates differ by less than 0.001.
        /// </summary>
        internal static bool VecEqual(vec p1, vec p2)
        {
            bool retVal = false;

            if (Math.Abs(p2.x - p1.x) < 0.001 && Math.Abs(p1.y - p2.y) < 0.001)
            {
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Removes zero-length entities and recomputes MINpkt and MAXpkt from the start and end
        /// points of what remains. The box starts at ±9999999, so the first point examined sets it.
        /// </summary>
        internal static void CleanKontur()
        {
            MINpkt.x = 9999999f;
            MINpkt.y = 9999999f;
            MAXpkt.x = -9999999f;
            MAXpkt.y = -9999999f;
            for (int i = 1; i <= pos; i++)
            {
                // The loop stops before index pos, the uncommitted slot.
                if (pos <= i)
                    return;

                // A zero-length line is removed by shifting every later entry down one slot. A
                // zero-length arc is replaced only when PMID also coincides with pa, and then only
                // by copying the single next entry over it. Both cases reduce pos and examine the
                // same index again.
                if (VecEqual(Contour[i].pa, Contour[i].pe) && Contour[i].EntType > 0)
                {
                    if (Contour[i].EntType == 2)
                    {
                        if (VecEqual(Contour[i].PMID, Contour[i].pa))
                        {
                            Contour[i] = Contour[i + 1];
                            pos -= 1;
                            i -= 1;
                        }
                    }
                    else
                    {
                        for (int j = i, loopTo1 = pos; j <= loopTo1; j++)
                            Contour[j] = Contour[j + 1];
                        pos -= 1;
                        i -= 1;
                    }
                }

                // The box takes both ends of each examined entity.
                if (MINpkt.x > Contour[i].pa.x)
                    MINpkt.x = Contour[i].pa.x;
                if (MINpkt.x > Contour[i].pe.x)
                    MINpkt.x = Contour[i].pe.x;
                if (MAXpkt.x < Contour[i].pa.x)
                    MAXpkt.x = Contour[i].pa.x;
                if (MAXpkt.x < Contour[i].pe.x)
                    MAXpkt.x = Contour[i].pe.x;
                if (MINpkt.y > Contour[i].pa.y)
                    MINpkt.y = Contour[i].pa.y;
                if (MINpkt.y > Contour[i].pe.y)
                    MINpkt.y = Contour[i].pe.y;
                if (MAXpkt.y < Contour[i].pa.y)
                    MAXpkt.y = Contour[i].pa.y;
                if (MAXpkt.y < Contour[i].pe.y)
                    MAXpkt.y = Contour[i].pe.y;
            }
        }

        /// <summary>
        /// Finishes a contour with a vertical ADAPTER line from the last end down to the axis,
        /// commits it, cleans the chain and returns the new pos. It appends after the last entity,
        /// so it belongs after the last FillPartPoints call of a contour.
        /// </summary>
        internal static int CloseKontur()
        {
            Contour[pos].EntType = 1;
            Contour[pos].pa = Contour[pos - 1].pe;
            Contour[pos].pe.x = Contour[pos].pa.x;
            Contour[pos].pe.y = 0.0f;
            Contour[pos].isCut = ADAPTER;
            PosUpdate();

            CleanKontur();

            return pos;
        }

        /// <summary>
        /// Clamps var to the range ll to ul. The lower bound is checked last, so if ll exceeds ul
        /// the result is ll. ccLimit(120, 90, -90) gives 90, and ccLimit(-30, 90, 0) gives 0.
        /// </summary>
        internal static float ccLimit(float var, float ul, float ll)
        {
            float retVal = 0.0f;

            retVal = var;
            if (var > ul)
                retVal = ul;
            if (var < ll)
                retVal = ll;
            return retVal;
        }
        #endregion

    }
}
