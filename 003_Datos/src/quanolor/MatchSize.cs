/*
 * Maps an integer code to fixed numeric values by table lookup, with one static method per value
 * kind and no state of its own. Each method switches on the exact code and picks a literal for it.
 * Every method except GetMSConeArc then hands that literal to ModCatPart.toInch, together with
 * false and ModCatPart.toolInchFlag, and returns whatever that call yields. Codes a method does
 * not list fall to its default branch, which supplies 0 in place of a table literal. The methods
 * are independent and may be called in any order, but each call reads ModCatPart.toolInchFlag at
 * that moment, so results can change if that member changes between calls.
 */
namespace quanolor
{
	/// <summary>
	/// Each method is keyed by codes from the same family, but the key sets differ. GetMSBundGap,
	/// GetMSConeLength and GetMSConeDM1 share one set. GetMatchSizeBundlength has the widest set
	/// and GetMSConeGapLen the smallest. A code missing from a method is not an error: it silently
	/// yields the default result. Adding a new code therefore means adding a case to every method
	/// that should know it. C# rejects a repeated case label, so within one method a code can map
	/// to only one value.
	/// </summary>
	internal static class MatchSize
	{
		/// <summary>
		/// Covers nearly the widest key set in the class: every code GetMatchSizeBundlength lists
		/// except 66422. That includes families that only these two methods know: 65562 to 65579,
		/// 65584 to 65593, 65693, 65733, 65833, 66050, 66051, 68537, 68538, 65803 to 65808, 66443
		/// and 66431. For example, 65538 selects 63.55f, which becomes the first argument to
		/// ModCatPart.toInch. 66422, listed in several other methods, is absent here and takes the
		/// default.
		/// </summary>
		internal static float GetMatchSizeDM(int Matchcode)
		{
			// Every case and the default overwrite result before the single return, so this
			// starting 0f is never what the method returns, and changing it has no effect while a
			// default branch exists.
			float result = 0f;
			// The switch matches the exact int value, so there are no ranges or nearest matches.
			// 65540 and 65541 are numeric neighbours yet select 50f and 63f. A negative code or 0
			// simply reaches the default. The order of the case labels has no influence on which
			// one is chosen.
			switch (Matchcode)
			{
			// 65537, 66034 and 66414 all select 50f here and agree with one another in most other
			// methods too. They part only in GetMSGrooveDM (44.3f against 44.7f) and GetMSGapRad2
			// (15f against 8.05f). Treating these codes as interchangeable would therefore change
			// those two results and no others.
			case 65537:
				result = ModCatPart.toInch(50f, false, ModCatPart.toolInchFlag);
				break;
			case 65538:
				result = ModCatPart.toInch(63.55f, false, ModCatPart.toolInchFlag);
				break;
			case 66033:
				result = ModCatPart.toInch(82.55f, false, ModCatPart.toolInchFlag);
				break;
			case 65539:
				result = ModCatPart.toInch(97.5f, false, ModCatPart.toolInchFlag);
				break;
			// 66269 and 66272 both give 155f here. GetMSConeLength and GetMSConeDM1, however, list
			// both with 0f. GetMSGrooveDM gives 149f for 66269 but 0f for 66272, so the two codes
			// match in this method without matching everywhere.
			case 66269:
				result = ModCatPart.toInch(155f, false, ModCatPart.toolInchFlag);
				break;
			case 66034:
				result = ModCatPart.toInch(50f, false, ModCatPart.toolInchFlag);
				break;
			case 66035:
				result = ModCatPart.toInch(63.55f, false, ModCatPart.toolInchFlag);
				break;
			case 66036:
				result = ModCatPart.toInch(82.55f, false, ModCatPart.toolInchFlag);
				break;
			// 66037 and 66420 both select 98.45f, while 65539 in the same block selects 97.5f.
			// Across the whole class, 66037 and 66420 differ only in GetMSConeDM1, where they give
			// 69.85f and 65.85f.
			case 66037:
				result = ModCatPart.toInch(98.45f, false, ModCatPart.toolInchFlag);
				break;
			case 66272:
				result = ModCatPart.toInch(155f, false, ModCatPart.toolInchFlag);
				break;
			case 66414:
				result = ModCatPart.toInch(50f, false, ModCatPart.toolInchFlag);
				break;
			case 66417:
				result = ModCatPart.toInch(63.55f, false, ModCatPart.toolInchFlag);
				break;
			case 66418:
				result = ModCatPart.toInch(82.55f, false, ModCatPart.toolInchFlag);
				break;
			case 66420:
				result = ModCatPart.toInch(98.45f, false, ModCatPart.toolInchFlag);
				break;
			case 66247:
				result = ModCatPart.toInch(156f, false, ModCatPart.toolInchFlag);
				break;
			// 65540, 65541, 66032 and 65542 give 50f, 63f, 80f and 97.5f. These codes are close in
			// size to the 65537 block above, but GetMSConeLength, GetMSConeDM1, GetMSGrooveDM and
			// GetMSBundGap give them different values from that block.
			case 65540:
				result = ModCatPart.toInch(50f, false, ModCatPart.toolInchFlag);
				break;
			case 65541:
				result = ModCatPart.toInch(63f, false, ModCatPart.toolInchFlag);
				break;
			case 66032:
				result = ModCatPart.toInch(80f, false, ModCatPart.toolInchFlag);
				break;
			case 65542:
				result = ModCatPart.toInch(97.5f, false, ModCatPart.toolInchFlag);
				break;
			case 66315:
				result = ModCatPart.toInch(53f, false, ModCatPart.toolInchFlag);
				break;
			case 66038:
				result = ModCatPart.toInch(46f, false, ModCatPart.toolInchFlag);
				break;
			case 66415:
				result = ModCatPart.toInch(46f, false, ModCatPart.toolInchFlag);
				break;
			case 66416:
				result = ModCatPart.toInch(53f, false, ModCatPart.toolInchFlag);
				break;
			case 66039:
				result = ModCatPart.toInch(63f, false, ModCatPart.toolInchFlag);
				break;
			case 66424:
				result = ModCatPart.toInch(63f, false, ModCatPart.toolInchFlag);
				break;
			case 66040:
				result = ModCatPart.toInch(85f, false, ModCatPart.toolInchFlag);
				break;
			case 66419:
				result = ModCatPart.toInch(85f, false, ModCatPart.toolInchFlag);
				break;
			case 66041:
				result = ModCatPart.toInch(100f, false, ModCatPart.toolInchFlag);
				break;
			case 66421:
				result = ModCatPart.toInch(100f, false, ModCatPart.toolInchFlag);
				break;
			// 65552 to 65556 step through 32f, 40f, 50f, 63f and 80f. The 65736 to 65742 run and
			// the 65803 to 65808 and 65836 to 65840 runs reuse these literals, so one size appears
			// under several codes that other methods still tell apart.
			case 65552:
				result = ModCatPart.toInch(32f, false, ModCatPart.toolInchFlag);
				break;
			case 65553:
				result = ModCatPart.toInch(40f, false, ModCatPart.toolInchFlag);
				break;
			case 65554:
				result = ModCatPart.toInch(50f, false, ModCatPart.toolInchFlag);
				break;
			case 65555:
				result = ModCatPart.toInch(63f, false, ModCatPart.toolInchFlag);
				break;
			case 65556:
				result = ModCatPart.toInch(80f, false, ModCatPart.toolInchFlag);
				break;
			case 65723:
				result = ModCatPart.toInch(63f, false, ModCatPart.toolInchFlag);
				break;
			case 65725:
				result = ModCatPart.toInch(25f, false, ModCatPart.toolInchFlag);
				break;
			case 65736:
				result = ModCatPart.toInch(32f, false, ModCatPart.toolInchFlag);
				break;
			case 65738:
				result = ModCatPart.toInch(40f, false, ModCatPart.toolInchFlag);
				break;
			case 65739:
				result = ModCatPart.toInch(50f, false, ModCatPart.toolInchFlag);
				break;
			case 65741:
				result = ModCatPart.toInch(80f, false, ModCatPart.toolInchFlag);
				break;
			case 65742:
				result = ModCatPart.toInch(100f, false, ModCatPart.toolInchFlag);
				break;
			// 65584 to 65588 and 65589 to 65593 repeat the same five literals, 12.2f up to 44.7f.
			// These codes appear only here and in GetMatchSizeBundlength, where they also share
			// values pairwise. Every other method returns the default for them.
			case 65584:
				result = ModCatPart.toInch(12.2f, false, ModCatPart.toolInchFlag);
				break;
			case 65585:
				result = ModCatPart.toInch(18f, false, ModCatPart.toolInchFlag);
				break;
			case 65586:
				result = ModCatPart.toInch(24.1f, false, ModCatPart.toolInchFlag);
				break;
			case 65587:
				result = ModCatPart.toInch(31.6f, false, ModCatPart.toolInchFlag);
				break;
			case 65588:
				result = ModCatPart.toInch(44.7f, false, ModCatPart.toolInchFlag);
				break;
			case 65589:
				result = ModCatPart.toInch(12.2f, false, ModCatPart.toolInchFlag);
				break;
			case 65590:
				result = ModCatPart.toInch(18f, false, ModCatPart.toolInchFlag);
				break;
			case 65591:
				result = ModCatPart.toInch(24.1f, false, ModCatPart.toolInchFlag);
				break;
			case 65592:
				result = ModCatPart.toInch(31.6f, false, ModCatPart.toolInchFlag);
				break;
			case 65593:
				result = ModCatPart.toInch(44.7f, false, ModCatPart.toolInchFlag);
				break;
			case 65733:
				result = ModCatPart.toInch(63.8f, false, ModCatPart.toolInchFlag);
				break;
			case 65833:
				result = ModCatPart.toInch(40f, false, ModCatPart.toolInchFlag);
				break;
			// The 65562 to 65568 run and the 65571 to 65577 run carry the same seven literals in
			// the same order: 8, 10, 13, 16, 22, 27 and 32. GetMatchSizeBundlength repeats that
			// pairing. Keeping the two runs equal requires editing both.
			case 65562:
				result = ModCatPart.toInch(8f, false, ModCatPart.toolInchFlag);
				break;
			case 65563:
				result = ModCatPart.toInch(10f, false, ModCatPart.toolInchFlag);
				break;
			case 65564:
				result = ModCatPart.toInch(13f, false, ModCatPart.toolInchFlag);
				break;
			case 65565:
				result = ModCatPart.toInch(16f, false, ModCatPart.toolInchFlag);
				break;
			case 65566:
				result = ModCatPart.toInch(22f, false, ModCatPart.toolInchFlag);
				break;
			case 65567:
				result = ModCatPart.toInch(27f, false, ModCatPart.toolInchFlag);
				break;
			case 65568:
				result = ModCatPart.toInch(32f, false, ModCatPart.toolInchFlag);
				break;
			case 65571:
				result = ModCatPart.toInch(8f, false, ModCatPart.toolInchFlag);
				break;
			case 65572:
				result = ModCatPart.toInch(10f, false, ModCatPart.toolInchFlag);
				break;
			case 65573:
				result = ModCatPart.toInch(13f, false, ModCatPart.toolInchFlag);
				break;
			case 65574:
				result = ModCatPart.toInch(16f, false, ModCatPart.toolInchFlag);
				break;
			case 65575:
				result = ModCatPart.toInch(22f, false, ModCatPart.toolInchFlag);
				break;
			case 65576:
				result = ModCatPart.toInch(27f, false, ModCatPart.toolInchFlag);
				break;
			case 65577:
				result = ModCatPart.toInch(32f, false, ModCatPart.toolInchFlag);
				break;
			// The 65569 and 65578 pair (40f) and the 65570 and 65579 pair (50f) continue the two
			// runs above, again with equal literals per pair. In GetMatchSizeBundlength they give
			// 27f and 30f.
			case 65569:
				result = ModCatPart.toInch(40f, false, ModCatPart.toolInchFlag);
				break;
			case 65578:
				result = ModCatPart.toInch(40f, false, ModCatPart.toolInchFlag);
				break;
			case 65570:
				result = ModCatPart.toInch(50f, false, ModCatPart.toolInchFlag);
				break;
			case 65579:
				result = ModCatPart.toInch(50f, false, ModCatPart.toolInchFlag);
				break;
			case 66050:
				result = ModCatPart.toInch(60f, false, ModCatPart.toolInchFlag);
				break;
			case 66051:
				result = ModCatPart.toInch(60f, false, ModCatPart.toolInchFlag);
				break;
			case 65693:
				result = ModCatPart.toInch(25f, false, ModCatPart.toolInchFlag);
				break;
			case 65695:
				result = ModCatPart.toInch(32f, false, ModCatPart.toolInchFlag);
				break;
			case 65700:
				result = ModCatPart.toInch(125f, false, ModCatPart.toolInchFlag);
				break;
			case 66258:
				result = ModCatPart.toInch(160f, false, ModCatPart.toolInchFlag);
				break;
			case 71550:
				result = ModCatPart.toInch(160f, false, ModCatPart.toolInchFlag);
				break;
			// 68537 and 68538 share 9.2f. The run from 68542 to 71549 then climbs 25f, 32f, 40f,
			// 50f, 63f, 80f, 100f, 100f and 125f, with 66268 and 71548 sharing 100f.
			case 68537:
				result = ModCatPart.toInch(9.2f, false, ModCatPart.toolInchFlag);
				break;
			case 68538:
				result = ModCatPart.toInch(9.2f, false, ModCatPart.toolInchFlag);
				break;
			case 68542:
				result = ModCatPart.toInch(25f, false, ModCatPart.toolInchFlag);
				break;
			case 68543:
				result = ModCatPart.toInch(32f, false, ModCatPart.toolInchFlag);
				break;
			case 68544:
				result = ModCatPart.toInch(40f, false, ModCatPart.toolInchFlag);
				break;
			case 68545:
				result = ModCatPart.toInch(50f, false, ModCatPart.toolInchFlag);
				break;
			case 68550:
				result = ModCatPart.toInch(63f, false, ModCatPart.toolInchFlag);
				break;
			case 71547:
				result = ModCatPart.toInch(80f, false, ModCatPart.toolInchFlag);
				break;
			case 66268:
				result = ModCatPart.toInch(100f, false, ModCatPart.toolInchFlag);
				break;
			case 71548:
				result = ModCatPart.toInch(100f, false, ModCatPart.toolInchFlag);
				break;
			case 71549:
				result = ModCatPart.toInch(125f, false, ModCatPart.toolInchFlag);
				break;
			case 65803:
				result = ModCatPart.toInch(32f, false, ModCatPart.toolInchFlag);
				break;
			case 65804:
				result = ModCatPart.toInch(40f, false, ModCatPart.toolInchFlag);
				break;
			case 65805:
				result = ModCatPart.toInch(50f, false, ModCatPart.toolInchFlag);
				break;
			case 65806:
				result = ModCatPart.toInch(63f, false, ModCatPart.toolInchFlag);
				break;
			case 65807:
				result = ModCatPart.toInch(80f, false, ModCatPart.toolInchFlag);
				break;
			case 65808:
				result = ModCatPart.toInch(100f, false, ModCatPart.toolInchFlag);
				break;
			case 65836:
				result = ModCatPart.toInch(32f, false, ModCatPart.toolInchFlag);
				break;
			case 65837:
				result = ModCatPart.toInch(40f, false, ModCatPart.toolInchFlag);
				break;
			case 65838:
				result = ModCatPart.toInch(50f, false, ModCatPart.toolInchFlag);
				break;
			case 65839:
				result = ModCatPart.toInch(63f, false, ModCatPart.toolInchFlag);
				break;
			case 65840:
				result = ModCatPart.toInch(80f, false, ModCatPart.toolInchFlag);
				break;
			// 65841 passes 0f explicitly, which yields the same result as an unlisted code. A
			// caller cannot tell this entry from a missing one by the return value. In every
			// method of the class, 65841 ends at a 0 literal, either listed or by default.
			case 65841:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66259:
				result = ModCatPart.toInch(40f, false, ModCatPart.toolInchFlag);
				break;
			case 66261:
				result = ModCatPart.toInch(50f, false, ModCatPart.toolInchFlag);
				break;
			case 66260:
				result = ModCatPart.toInch(63f, false, ModCatPart.toolInchFlag);
				break;
			case 66262:
				result = ModCatPart.toInch(80f, false, ModCatPart.toolInchFlag);
				break;
			case 71641:
				result = ModCatPart.toInch(100f, false, ModCatPart.toolInchFlag);
				break;
			case 66443:
				result = ModCatPart.toInch(125f, false, ModCatPart.toolInchFlag);
				break;
			case 66431:
				result = ModCatPart.toInch(63f, false, ModCatPart.toolInchFlag);
				break;
			// Unlisted codes still go through ModCatPart.toInch with 0f, so the default result
			// takes the same call path as a listed value rather than being a bare 0f. What comes
			// back for 0f is decided by ModCatPart.
			default:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			}
			// The value handed back is exactly what toInch returned for the selected literal.
			// Nothing here rounds it or checks its range, so any result toInch produces passes
			// straight to the caller.
			return result;
		}

		/// <summary>
		/// Looks up a second per-code value over the widest key set in the class: every code
		/// GetMatchSizeDM lists, plus 66422. Example: 65554 selects 26f, while 65552 and 65553 both
		/// select 20f, so several codes with different GetMatchSizeDM results share one result
		/// here.
		/// </summary>
		internal static float GetMatchSizeBundlength(int Matchcode)
		{
			float result = 0f;
			// Matching is exact on the int, as in GetMatchSizeDM. The list order of 65695 before
			// 65693 here, reversed from GetMatchSizeDM, therefore does not matter.
			switch (Matchcode)
			{
			// The whole 65537 block through 66422 takes 19.1f, and 66247 alone takes 19.2f. For
			// these codes the result barely varies even though their GetMatchSizeDM values range
			// from 50f to 156f.
			case 65537:
				result = ModCatPart.toInch(19.1f, false, ModCatPart.toolInchFlag);
				break;
			case 65538:
				result = ModCatPart.toInch(19.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66033:
				result = ModCatPart.toInch(19.1f, false, ModCatPart.toolInchFlag);
				break;
			case 65539:
				result = ModCatPart.toInch(19.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66269:
				result = ModCatPart.toInch(19.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66034:
				result = ModCatPart.toInch(19.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66035:
				result = ModCatPart.toInch(19.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66036:
				result = ModCatPart.toInch(19.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66037:
				result = ModCatPart.toInch(19.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66272:
				result = ModCatPart.toInch(19.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66414:
				result = ModCatPart.toInch(19.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66417:
				result = ModCatPart.toInch(19.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66418:
				result = ModCatPart.toInch(19.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66420:
				result = ModCatPart.toInch(19.1f, false, ModCatPart.toolInchFlag);
				break;
			// 66422 is listed here with 19.1f like its neighbours, though GetMatchSizeDM sends the
			// same code to its default. A caller querying both methods for 66422 gets a value from
			// one method and the default from the other.
			case 66422:
				result = ModCatPart.toInch(19.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66247:
				result = ModCatPart.toInch(19.2f, false, ModCatPart.toolInchFlag);
				break;
			// 65540, 65541, 66032 and 65542 take 9.6f, 11.6f, 15.2f and 15.2f. 66032 and 65542
			// thus share a result here even though GetMatchSizeDM gives them 80f and 97.5f.
			case 65540:
				result = ModCatPart.toInch(9.6f, false, ModCatPart.toolInchFlag);
				break;
			case 65541:
				result = ModCatPart.toInch(11.6f, false, ModCatPart.toolInchFlag);
				break;
			case 66032:
				result = ModCatPart.toInch(15.2f, false, ModCatPart.toolInchFlag);
				break;
			case 65542:
				result = ModCatPart.toInch(15.2f, false, ModCatPart.toolInchFlag);
				break;
			case 66315:
				result = ModCatPart.toInch(22f, false, ModCatPart.toolInchFlag);
				break;
			case 66038:
				result = ModCatPart.toInch(22f, false, ModCatPart.toolInchFlag);
				break;
			case 66415:
				result = ModCatPart.toInch(22f, false, ModCatPart.toolInchFlag);
				break;
			case 66416:
				result = ModCatPart.toInch(22f, false, ModCatPart.toolInchFlag);
				break;
			case 66039:
				result = ModCatPart.toInch(27f, false, ModCatPart.toolInchFlag);
				break;
			case 66424:
				result = ModCatPart.toInch(27f, false, ModCatPart.toolInchFlag);
				break;
			case 66040:
				result = ModCatPart.toInch(33f, false, ModCatPart.toolInchFlag);
				break;
			case 66419:
				result = ModCatPart.toInch(33f, false, ModCatPart.toolInchFlag);
				break;
			case 66041:
				result = ModCatPart.toInch(38f, false, ModCatPart.toolInchFlag);
				break;
			case 66421:
				result = ModCatPart.toInch(38f, false, ModCatPart.toolInchFlag);
				break;
			case 65552:
				result = ModCatPart.toInch(20f, false, ModCatPart.toolInchFlag);
				break;
			case 65553:
				result = ModCatPart.toInch(20f, false, ModCatPart.toolInchFlag);
				break;
			case 65554:
				result = ModCatPart.toInch(26f, false, ModCatPart.toolInchFlag);
				break;
			case 65555:
				result = ModCatPart.toInch(26f, false, ModCatPart.toolInchFlag);
				break;
			case 65556:
				result = ModCatPart.toInch(26f, false, ModCatPart.toolInchFlag);
				break;
			case 65723:
				result = ModCatPart.toInch(26f, false, ModCatPart.toolInchFlag);
				break;
			case 65725:
				result = ModCatPart.toInch(10f, false, ModCatPart.toolInchFlag);
				break;
			case 65736:
				result = ModCatPart.toInch(20f, false, ModCatPart.toolInchFlag);
				break;
			case 65738:
				result = ModCatPart.toInch(20f, false, ModCatPart.toolInchFlag);
				break;
			case 65739:
				result = ModCatPart.toInch(26f, false, ModCatPart.toolInchFlag);
				break;
			case 65741:
				result = ModCatPart.toInch(26f, false, ModCatPart.toolInchFlag);
				break;
			case 65742:
				result = ModCatPart.toInch(29f, false, ModCatPart.toolInchFlag);
				break;
			case 65584:
				result = ModCatPart.toInch(3.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65585:
				result = ModCatPart.toInch(5f, false, ModCatPart.toolInchFlag);
				break;
			case 65586:
				result = ModCatPart.toInch(5f, false, ModCatPart.toolInchFlag);
				break;
			case 65587:
				result = ModCatPart.toInch(6.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65588:
				result = ModCatPart.toInch(6.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65589:
				result = ModCatPart.toInch(3.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65590:
				result = ModCatPart.toInch(5f, false, ModCatPart.toolInchFlag);
				break;
			case 65591:
				result = ModCatPart.toInch(5f, false, ModCatPart.toolInchFlag);
				break;
			case 65592:
				result = ModCatPart.toInch(6.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65593:
				result = ModCatPart.toInch(6.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65733:
				result = ModCatPart.toInch(8f, false, ModCatPart.toolInchFlag);
				break;
			case 65833:
				result = ModCatPart.toInch(27f, false, ModCatPart.toolInchFlag);
				break;
			// 65562, 65563, 65571 and 65572 list 0f explicitly, matching the default. Their runs
			// then continue at 12f, 17f, 19f, 21f and 24f, identically in both runs.
			case 65562:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65563:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65564:
				result = ModCatPart.toInch(12f, false, ModCatPart.toolInchFlag);
				break;
			case 65565:
				result = ModCatPart.toInch(17f, false, ModCatPart.toolInchFlag);
				break;
			case 65566:
				result = ModCatPart.toInch(19f, false, ModCatPart.toolInchFlag);
				break;
			case 65567:
				result = ModCatPart.toInch(21f, false, ModCatPart.toolInchFlag);
				break;
			case 65568:
				result = ModCatPart.toInch(24f, false, ModCatPart.toolInchFlag);
				break;
			case 65571:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65572:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65573:
				result = ModCatPart.toInch(12f, false, ModCatPart.toolInchFlag);
				break;
			case 65574:
				result = ModCatPart.toInch(17f, false, ModCatPart.toolInchFlag);
				break;
			case 65575:
				result = ModCatPart.toInch(19f, false, ModCatPart.toolInchFlag);
				break;
			case 65576:
				result = ModCatPart.toInch(21f, false, ModCatPart.toolInchFlag);
				break;
			case 65577:
				result = ModCatPart.toInch(24f, false, ModCatPart.toolInchFlag);
				break;
			case 65569:
				result = ModCatPart.toInch(27f, false, ModCatPart.toolInchFlag);
				break;
			case 65578:
				result = ModCatPart.toInch(27f, false, ModCatPart.toolInchFlag);
				break;
			case 65570:
				result = ModCatPart.toInch(30f, false, ModCatPart.toolInchFlag);
				break;
			case 65579:
				result = ModCatPart.toInch(30f, false, ModCatPart.toolInchFlag);
				break;
			case 66050:
				result = ModCatPart.toInch(40f, false, ModCatPart.toolInchFlag);
				break;
			case 66051:
				result = ModCatPart.toInch(40f, false, ModCatPart.toolInchFlag);
				break;
			case 65695:
				result = ModCatPart.toInch(15f, false, ModCatPart.toolInchFlag);
				break;
			case 65693:
				result = ModCatPart.toInch(25f, false, ModCatPart.toolInchFlag);
				break;
			case 65700:
				result = ModCatPart.toInch(29f, false, ModCatPart.toolInchFlag);
				break;
			case 66258:
				result = ModCatPart.toInch(36f, false, ModCatPart.toolInchFlag);
				break;
			case 71550:
				result = ModCatPart.toInch(36f, false, ModCatPart.toolInchFlag);
				break;
			case 68537:
				result = ModCatPart.toInch(3f, false, ModCatPart.toolInchFlag);
				break;
			case 68538:
				result = ModCatPart.toInch(3f, false, ModCatPart.toolInchFlag);
				break;
			case 68542:
				result = ModCatPart.toInch(10f, false, ModCatPart.toolInchFlag);
				break;
			case 68543:
				result = ModCatPart.toInch(20f, false, ModCatPart.toolInchFlag);
				break;
			case 68544:
				result = ModCatPart.toInch(20f, false, ModCatPart.toolInchFlag);
				break;
			case 68545:
				result = ModCatPart.toInch(26f, false, ModCatPart.toolInchFlag);
				break;
			case 68550:
				result = ModCatPart.toInch(26f, false, ModCatPart.toolInchFlag);
				break;
			case 71547:
				result = ModCatPart.toInch(26f, false, ModCatPart.toolInchFlag);
				break;
			case 66268:
				result = ModCatPart.toInch(29f, false, ModCatPart.toolInchFlag);
				break;
			case 71548:
				result = ModCatPart.toInch(29f, false, ModCatPart.toolInchFlag);
				break;
			case 71549:
				result = ModCatPart.toInch(29f, false, ModCatPart.toolInchFlag);
				break;
			// For 65803 to 65808, the literal equals the one GetMatchSizeDM uses for the same
			// code, from 32f up to 100f. Both methods therefore return the same value for these
			// six codes whatever toInch does.
			case 65803:
				result = ModCatPart.toInch(32f, false, ModCatPart.toolInchFlag);
				break;
			case 65804:
				result = ModCatPart.toInch(40f, false, ModCatPart.toolInchFlag);
				break;
			case 65805:
				result = ModCatPart.toInch(50f, false, ModCatPart.toolInchFlag);
				break;
			case 65806:
				result = ModCatPart.toInch(63f, false, ModCatPart.toolInchFlag);
				break;
			case 65807:
				result = ModCatPart.toInch(80f, false, ModCatPart.toolInchFlag);
				break;
			case 65808:
				result = ModCatPart.toInch(100f, false, ModCatPart.toolInchFlag);
				break;
			case 65836:
				result = ModCatPart.toInch(10f, false, ModCatPart.toolInchFlag);
				break;
			case 65837:
				result = ModCatPart.toInch(12f, false, ModCatPart.toolInchFlag);
				break;
			case 65838:
				result = ModCatPart.toInch(16f, false, ModCatPart.toolInchFlag);
				break;
			case 65839:
				result = ModCatPart.toInch(18f, false, ModCatPart.toolInchFlag);
				break;
			case 65840:
				result = ModCatPart.toInch(20f, false, ModCatPart.toolInchFlag);
				break;
			case 65841:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66259:
				result = ModCatPart.toInch(20f, false, ModCatPart.toolInchFlag);
				break;
			case 66261:
				result = ModCatPart.toInch(20f, false, ModCatPart.toolInchFlag);
				break;
			case 66260:
				result = ModCatPart.toInch(22f, false, ModCatPart.toolInchFlag);
				break;
			case 66262:
				result = ModCatPart.toInch(30f, false, ModCatPart.toolInchFlag);
				break;
			case 71641:
				result = ModCatPart.toInch(36f, false, ModCatPart.toolInchFlag);
				break;
			// 66443 and 66431 also reuse their GetMatchSizeDM literals, 125f and 63f. These are
			// the largest values here outside the 65803 run.
			case 66443:
				result = ModCatPart.toInch(125f, false, ModCatPart.toolInchFlag);
				break;
			case 66431:
				result = ModCatPart.toInch(63f, false, ModCatPart.toolInchFlag);
				break;
			// Codes outside this table end here with a 0f literal. That includes 66271 and 66423,
			// which GetMSConeArc and the two gap-radius methods do list.
			default:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			}
			return result;
		}

		/// <summary>
		/// Only the codes listed before 65552, plus 65695, 66259, 66261, 66260, 66262 and 71641,
		/// select a nonzero literal here. Every other listed code carries an explicit 0f. Codes
		/// that only GetMatchSizeDM and GetMatchSizeBundlength know, such as 65562 or 65803, are
		/// not listed and reach the default. The key set is the same one GetMSConeLength and
		/// GetMSConeDM1 use.
		/// </summary>
		internal static float GetMSBundGap(int Matchcode)
		{
			// As in every method here, the initial 0f is always replaced, because the default
			// branch assigns too.
			float result = 0f;
			switch (Matchcode)
			{
			case 65537:
				result = ModCatPart.toInch(3.2f, false, ModCatPart.toolInchFlag);
				break;
			case 65538:
				result = ModCatPart.toInch(3.2f, false, ModCatPart.toolInchFlag);
				break;
			case 66033:
				result = ModCatPart.toInch(3.2f, false, ModCatPart.toolInchFlag);
				break;
			case 65539:
				result = ModCatPart.toInch(3.2f, false, ModCatPart.toolInchFlag);
				break;
			// 66032 appears early here, before 65540. In GetMatchSizeDM it follows 65541. Since
			// matching is by value, this placement changes nothing, but comparing methods line by
			// line needs lookup by code, not by position.
			case 66032:
				result = ModCatPart.toInch(3.2f, false, ModCatPart.toolInchFlag);
				break;
			case 66269:
				result = ModCatPart.toInch(3.2f, false, ModCatPart.toolInchFlag);
				break;
			// 65540 and 65541 are the only codes with 1.6f. 65542 and 66032, which sit with them
			// in GetMatchSizeDM, take 3.2f. Example: GetMSBundGap(65541) passes 1.6f to toInch,
			// and GetMSBundGap(65542) passes 3.2f.
			case 65540:
				result = ModCatPart.toInch(1.6f, false, ModCatPart.toolInchFlag);
				break;
			case 66034:
				result = ModCatPart.toInch(3.2f, false, ModCatPart.toolInchFlag);
				break;
			case 66035:
				result = ModCatPart.toInch(3.2f, false, ModCatPart.toolInchFlag);
				break;
			case 66036:
				result = ModCatPart.toInch(3.2f, false, ModCatPart.toolInchFlag);
				break;
			case 66037:
				result = ModCatPart.toInch(3.2f, false, ModCatPart.toolInchFlag);
				break;
			case 66272:
				result = ModCatPart.toInch(3.2f, false, ModCatPart.toolInchFlag);
				break;
			case 66414:
				result = ModCatPart.toInch(3.2f, false, ModCatPart.toolInchFlag);
				break;
			case 66417:
				result = ModCatPart.toInch(3.2f, false, ModCatPart.toolInchFlag);
				break;
			case 66418:
				result = ModCatPart.toInch(3.2f, false, ModCatPart.toolInchFlag);
				break;
			case 66420:
				result = ModCatPart.toInch(3.2f, false, ModCatPart.toolInchFlag);
				break;
			case 66247:
				result = ModCatPart.toInch(3.2f, false, ModCatPart.toolInchFlag);
				break;
			case 65541:
				result = ModCatPart.toInch(1.6f, false, ModCatPart.toolInchFlag);
				break;
			case 65542:
				result = ModCatPart.toInch(3.2f, false, ModCatPart.toolInchFlag);
				break;
			// 66038 through 66424 use 2f, and 66040 through 66421 use 3f. That step follows the
			// GetMatchSizeDM literals for these codes: 46f to 63f here, then 85f and 100f.
			case 66038:
				result = ModCatPart.toInch(2f, false, ModCatPart.toolInchFlag);
				break;
			case 66315:
				result = ModCatPart.toInch(2f, false, ModCatPart.toolInchFlag);
				break;
			case 66415:
				result = ModCatPart.toInch(2f, false, ModCatPart.toolInchFlag);
				break;
			case 66416:
				result = ModCatPart.toInch(2f, false, ModCatPart.toolInchFlag);
				break;
			case 66039:
				result = ModCatPart.toInch(2f, false, ModCatPart.toolInchFlag);
				break;
			case 66424:
				result = ModCatPart.toInch(2f, false, ModCatPart.toolInchFlag);
				break;
			case 66040:
				result = ModCatPart.toInch(3f, false, ModCatPart.toolInchFlag);
				break;
			case 66419:
				result = ModCatPart.toInch(3f, false, ModCatPart.toolInchFlag);
				break;
			case 66041:
				result = ModCatPart.toInch(3f, false, ModCatPart.toolInchFlag);
				break;
			case 66421:
				result = ModCatPart.toInch(3f, false, ModCatPart.toolInchFlag);
				break;
			// From here down, almost every listed code gives 0f, the same as the default. The
			// exceptions are 65695 (1f), 66259 and 66261 (1.5f), and 66260, 66262 and 71641 (2f).
			case 65552:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65553:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65554:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65555:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65556:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65723:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65725:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65736:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65738:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65739:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65741:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65742:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			// 65695 is the only code between 65552 and 71549 with a nonzero value here. It is also
			// the only one GetMSConeArc gives 1f in that range.
			case 65695:
				result = ModCatPart.toInch(1f, false, ModCatPart.toolInchFlag);
				break;
			case 65700:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66258:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 71550:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 68542:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 68543:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 68544:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 68545:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 68550:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 71547:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66268:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 71548:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 71549:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65836:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65837:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65838:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65839:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65840:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65841:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66259:
				result = ModCatPart.toInch(1.5f, false, ModCatPart.toolInchFlag);
				break;
			case 66261:
				result = ModCatPart.toInch(1.5f, false, ModCatPart.toolInchFlag);
				break;
			case 66260:
				result = ModCatPart.toInch(2f, false, ModCatPart.toolInchFlag);
				break;
			case 66262:
				result = ModCatPart.toInch(2f, false, ModCatPart.toolInchFlag);
				break;
			case 71641:
				result = ModCatPart.toInch(2f, false, ModCatPart.toolInchFlag);
				break;
			default:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			}
			return result;
		}

		/// <summary>
		/// Per-code lookup whose key set leaves out the codes that only GetMatchSizeDM and
		/// GetMatchSizeBundlength list, and also leaves out 66422. 66269, 66272 and 65841 are
		/// listed with 0f. Example: 65541 selects 93.4f, while 65538, whose GetMatchSizeDM value is
		/// almost the same, selects 68.4f.
		/// </summary>
		internal static float GetMSConeLength(int Matchcode)
		{
			float result = 0f;
			// There is no range check before the switch, so an out-of-family code is handled only
			// by the default branch at the end.
			switch (Matchcode)
			{
			case 65537:
				result = ModCatPart.toInch(47.8f, false, ModCatPart.toolInchFlag);
				break;
			case 65538:
				result = ModCatPart.toInch(68.4f, false, ModCatPart.toolInchFlag);
				break;
			case 66033:
				result = ModCatPart.toInch(82.7f, false, ModCatPart.toolInchFlag);
				break;
			case 65539:
				result = ModCatPart.toInch(101.75f, false, ModCatPart.toolInchFlag);
				break;
			case 66269:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66034:
				result = ModCatPart.toInch(47.8f, false, ModCatPart.toolInchFlag);
				break;
			case 66035:
				result = ModCatPart.toInch(68.4f, false, ModCatPart.toolInchFlag);
				break;
			case 66036:
				result = ModCatPart.toInch(82.7f, false, ModCatPart.toolInchFlag);
				break;
			case 66037:
				result = ModCatPart.toInch(101.75f, false, ModCatPart.toolInchFlag);
				break;
			case 66272:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66414:
				result = ModCatPart.toInch(47.8f, false, ModCatPart.toolInchFlag);
				break;
			case 66417:
				result = ModCatPart.toInch(68.4f, false, ModCatPart.toolInchFlag);
				break;
			case 66418:
				result = ModCatPart.toInch(82.7f, false, ModCatPart.toolInchFlag);
				break;
			case 66420:
				result = ModCatPart.toInch(101.75f, false, ModCatPart.toolInchFlag);
				break;
			// 66247 has the largest literal in this table, 206.8f. Its GetMatchSizeDM value is
			// 156f, one above the 155f of 66269 and 66272, yet those two get 0f here.
			case 66247:
				result = ModCatPart.toInch(206.8f, false, ModCatPart.toolInchFlag);
				break;
			// 65540 to 65542 and 66032 run longer than block codes with equal or similar
			// GetMatchSizeDM values. For example, 65540 gives 68.4f against 47.8f for 65537,
			// although both have 50f in GetMatchSizeDM.
			case 65540:
				result = ModCatPart.toInch(68.4f, false, ModCatPart.toolInchFlag);
				break;
			case 65541:
				result = ModCatPart.toInch(93.4f, false, ModCatPart.toolInchFlag);
				break;
			case 66032:
				result = ModCatPart.toInch(106.8f, false, ModCatPart.toolInchFlag);
				break;
			case 65542:
				result = ModCatPart.toInch(126.8f, false, ModCatPart.toolInchFlag);
				break;
			case 66315:
				result = ModCatPart.toInch(56.5f, false, ModCatPart.toolInchFlag);
				break;
			case 66038:
				result = ModCatPart.toInch(48.4f, false, ModCatPart.toolInchFlag);
				break;
			case 66415:
				result = ModCatPart.toInch(48.4f, false, ModCatPart.toolInchFlag);
				break;
			case 66416:
				result = ModCatPart.toInch(56.5f, false, ModCatPart.toolInchFlag);
				break;
			case 66039:
				result = ModCatPart.toInch(65.4f, false, ModCatPart.toolInchFlag);
				break;
			case 66424:
				result = ModCatPart.toInch(65.4f, false, ModCatPart.toolInchFlag);
				break;
			case 66040:
				result = ModCatPart.toInch(82.8f, false, ModCatPart.toolInchFlag);
				break;
			case 66419:
				result = ModCatPart.toInch(82.8f, false, ModCatPart.toolInchFlag);
				break;
			case 66041:
				result = ModCatPart.toInch(101.8f, false, ModCatPart.toolInchFlag);
				break;
			case 66421:
				result = ModCatPart.toInch(101.8f, false, ModCatPart.toolInchFlag);
				break;
			// From 65552 on, the literals step 16, 20, 25, 32 and 40. The 65736 to 65742 and 68542
			// to 71549 runs reuse these steps, with 65723 repeating the 32f of 65555.
			case 65552:
				result = ModCatPart.toInch(16f, false, ModCatPart.toolInchFlag);
				break;
			case 65553:
				result = ModCatPart.toInch(20f, false, ModCatPart.toolInchFlag);
				break;
			case 65554:
				result = ModCatPart.toInch(25f, false, ModCatPart.toolInchFlag);
				break;
			case 65555:
				result = ModCatPart.toInch(32f, false, ModCatPart.toolInchFlag);
				break;
			case 65556:
				result = ModCatPart.toInch(40f, false, ModCatPart.toolInchFlag);
				break;
			case 65723:
				result = ModCatPart.toInch(32f, false, ModCatPart.toolInchFlag);
				break;
			case 65725:
				result = ModCatPart.toInch(13f, false, ModCatPart.toolInchFlag);
				break;
			case 65736:
				result = ModCatPart.toInch(16f, false, ModCatPart.toolInchFlag);
				break;
			case 65738:
				result = ModCatPart.toInch(20f, false, ModCatPart.toolInchFlag);
				break;
			case 65739:
				result = ModCatPart.toInch(25f, false, ModCatPart.toolInchFlag);
				break;
			case 65741:
				result = ModCatPart.toInch(40f, false, ModCatPart.toolInchFlag);
				break;
			case 65742:
				result = ModCatPart.toInch(50f, false, ModCatPart.toolInchFlag);
				break;
			case 65695:
				result = ModCatPart.toInch(19f, false, ModCatPart.toolInchFlag);
				break;
			case 65700:
				result = ModCatPart.toInch(63f, false, ModCatPart.toolInchFlag);
				break;
			case 66258:
				result = ModCatPart.toInch(80f, false, ModCatPart.toolInchFlag);
				break;
			case 71550:
				result = ModCatPart.toInch(80f, false, ModCatPart.toolInchFlag);
				break;
			case 68542:
				result = ModCatPart.toInch(13f, false, ModCatPart.toolInchFlag);
				break;
			case 68543:
				result = ModCatPart.toInch(16f, false, ModCatPart.toolInchFlag);
				break;
			case 68544:
				result = ModCatPart.toInch(20f, false, ModCatPart.toolInchFlag);
				break;
			case 68545:
				result = ModCatPart.toInch(25f, false, ModCatPart.toolInchFlag);
				break;
			case 68550:
				result = ModCatPart.toInch(32f, false, ModCatPart.toolInchFlag);
				break;
			case 71547:
				result = ModCatPart.toInch(40f, false, ModCatPart.toolInchFlag);
				break;
			case 66268:
				result = ModCatPart.toInch(50f, false, ModCatPart.toolInchFlag);
				break;
			case 71548:
				result = ModCatPart.toInch(50f, false, ModCatPart.toolInchFlag);
				break;
			case 71549:
				result = ModCatPart.toInch(63f, false, ModCatPart.toolInchFlag);
				break;
			// The 65836 to 65840 run gives 20f to 45f. Its last step, 45f, does not come from the
			// 16, 20, 25, 32, 40, 50, 63 series used above.
			case 65836:
				result = ModCatPart.toInch(20f, false, ModCatPart.toolInchFlag);
				break;
			case 65837:
				result = ModCatPart.toInch(25f, false, ModCatPart.toolInchFlag);
				break;
			case 65838:
				result = ModCatPart.toInch(32f, false, ModCatPart.toolInchFlag);
				break;
			case 65839:
				result = ModCatPart.toInch(40f, false, ModCatPart.toolInchFlag);
				break;
			case 65840:
				result = ModCatPart.toInch(45f, false, ModCatPart.toolInchFlag);
				break;
			case 65841:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			// 66259, 66261, 66260 and 66262 give 24f, 30f, 38f and 48f. Their case order differs
			// from their numeric order, which matters only for reading, not for matching.
			case 66259:
				result = ModCatPart.toInch(24f, false, ModCatPart.toolInchFlag);
				break;
			case 66261:
				result = ModCatPart.toInch(30f, false, ModCatPart.toolInchFlag);
				break;
			case 66260:
				result = ModCatPart.toInch(38f, false, ModCatPart.toolInchFlag);
				break;
			case 66262:
				result = ModCatPart.toInch(48f, false, ModCatPart.toolInchFlag);
				break;
			case 71641:
				result = ModCatPart.toInch(58f, false, ModCatPart.toolInchFlag);
				break;
			// The default covers the families GetMatchSizeDM adds, such as 65562 or 68537. It also
			// covers 66422, 66271 and 66423, which GetMSConeArc lists.
			default:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			}
			return result;
		}

		/// <summary>
		/// Per-code lookup over exactly the same codes as GetMSConeLength, with 66269, 66272 and
		/// 65841 again giving 0f. Many codes share one literal across blocks: 31.75f appears for
		/// 65537, 66034, 66414, 65540, 66038 and 66415, whose GetMatchSizeDM values are 50f or 46f.
		/// </summary>
		internal static float GetMSConeDM1(int Matchcode)
		{
			float result = 0f;
			switch (Matchcode)
			{
			case 65537:
				result = ModCatPart.toInch(31.75f, false, ModCatPart.toolInchFlag);
				break;
			case 65538:
				result = ModCatPart.toInch(44.45f, false, ModCatPart.toolInchFlag);
				break;
			case 66033:
				result = ModCatPart.toInch(57.15f, false, ModCatPart.toolInchFlag);
				break;
			case 65539:
				result = ModCatPart.toInch(69.85f, false, ModCatPart.toolInchFlag);
				break;
			case 66269:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66034:
				result = ModCatPart.toInch(31.75f, false, ModCatPart.toolInchFlag);
				break;
			case 66035:
				result = ModCatPart.toInch(44.45f, false, ModCatPart.toolInchFlag);
				break;
			case 66036:
				result = ModCatPart.toInch(57.15f, false, ModCatPart.toolInchFlag);
				break;
			case 66037:
				result = ModCatPart.toInch(69.85f, false, ModCatPart.toolInchFlag);
				break;
			case 66272:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66414:
				result = ModCatPart.toInch(31.75f, false, ModCatPart.toolInchFlag);
				break;
			case 66417:
				result = ModCatPart.toInch(44.45f, false, ModCatPart.toolInchFlag);
				break;
			case 66418:
				result = ModCatPart.toInch(57.15f, false, ModCatPart.toolInchFlag);
				break;
			// 66420 gives 65.85f here, while 66037 gives 69.85f. Of all the methods in the class,
			// this is the only one in which these two codes return different values.
			case 66420:
				result = ModCatPart.toInch(65.85f, false, ModCatPart.toolInchFlag);
				break;
			case 66247:
				result = ModCatPart.toInch(107.95f, false, ModCatPart.toolInchFlag);
				break;
			case 65540:
				result = ModCatPart.toInch(31.75f, false, ModCatPart.toolInchFlag);
				break;
			case 65541:
				result = ModCatPart.toInch(44.45f, false, ModCatPart.toolInchFlag);
				break;
			case 66032:
				result = ModCatPart.toInch(57.15f, false, ModCatPart.toolInchFlag);
				break;
			case 65542:
				result = ModCatPart.toInch(69.85f, false, ModCatPart.toolInchFlag);
				break;
			case 66315:
				result = ModCatPart.toInch(38.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66038:
				result = ModCatPart.toInch(31.75f, false, ModCatPart.toolInchFlag);
				break;
			case 66415:
				result = ModCatPart.toInch(31.75f, false, ModCatPart.toolInchFlag);
				break;
			case 66416:
				result = ModCatPart.toInch(38.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66039:
				result = ModCatPart.toInch(44.45f, false, ModCatPart.toolInchFlag);
				break;
			case 66424:
				result = ModCatPart.toInch(44.45f, false, ModCatPart.toolInchFlag);
				break;
			case 66040:
				result = ModCatPart.toInch(57.15f, false, ModCatPart.toolInchFlag);
				break;
			case 66419:
				result = ModCatPart.toInch(57.15f, false, ModCatPart.toolInchFlag);
				break;
			case 66041:
				result = ModCatPart.toInch(69.85f, false, ModCatPart.toolInchFlag);
				break;
			case 66421:
				result = ModCatPart.toInch(69.85f, false, ModCatPart.toolInchFlag);
				break;
			// From 65552 on, the literals come from the series 19, 24, 30, 38, 48, 60, 75, 95 and
			// 120. 68542 to 71549 climb from 19f to 95f. 65736 to 65742 take 24f to 75f, skipping
			// 48f. 66258 and 71550 take 120f.
			case 65552:
				result = ModCatPart.toInch(24f, false, ModCatPart.toolInchFlag);
				break;
			case 65553:
				result = ModCatPart.toInch(30f, false, ModCatPart.toolInchFlag);
				break;
			case 65554:
				result = ModCatPart.toInch(38f, false, ModCatPart.toolInchFlag);
				break;
			case 65555:
				result = ModCatPart.toInch(48f, false, ModCatPart.toolInchFlag);
				break;
			case 65556:
				result = ModCatPart.toInch(60f, false, ModCatPart.toolInchFlag);
				break;
			case 65723:
				result = ModCatPart.toInch(48f, false, ModCatPart.toolInchFlag);
				break;
			case 65725:
				result = ModCatPart.toInch(19f, false, ModCatPart.toolInchFlag);
				break;
			case 65736:
				result = ModCatPart.toInch(24f, false, ModCatPart.toolInchFlag);
				break;
			case 65738:
				result = ModCatPart.toInch(30f, false, ModCatPart.toolInchFlag);
				break;
			case 65739:
				result = ModCatPart.toInch(38f, false, ModCatPart.toolInchFlag);
				break;
			case 65741:
				result = ModCatPart.toInch(60f, false, ModCatPart.toolInchFlag);
				break;
			case 65742:
				result = ModCatPart.toInch(75f, false, ModCatPart.toolInchFlag);
				break;
			case 65695:
				result = ModCatPart.toInch(22f, false, ModCatPart.toolInchFlag);
				break;
			case 65700:
				result = ModCatPart.toInch(95f, false, ModCatPart.toolInchFlag);
				break;
			case 66258:
				result = ModCatPart.toInch(120f, false, ModCatPart.toolInchFlag);
				break;
			case 71550:
				result = ModCatPart.toInch(120f, false, ModCatPart.toolInchFlag);
				break;
			case 68542:
				result = ModCatPart.toInch(19f, false, ModCatPart.toolInchFlag);
				break;
			case 68543:
				result = ModCatPart.toInch(24f, false, ModCatPart.toolInchFlag);
				break;
			case 68544:
				result = ModCatPart.toInch(30f, false, ModCatPart.toolInchFlag);
				break;
			case 68545:
				result = ModCatPart.toInch(38f, false, ModCatPart.toolInchFlag);
				break;
			case 68550:
				result = ModCatPart.toInch(48f, false, ModCatPart.toolInchFlag);
				break;
			case 71547:
				result = ModCatPart.toInch(60f, false, ModCatPart.toolInchFlag);
				break;
			case 66268:
				result = ModCatPart.toInch(75f, false, ModCatPart.toolInchFlag);
				break;
			case 71548:
				result = ModCatPart.toInch(75f, false, ModCatPart.toolInchFlag);
				break;
			case 71549:
				result = ModCatPart.toInch(95f, false, ModCatPart.toolInchFlag);
				break;
			// 65836 to 65840 use 24f, 30f, 40f, 50f and 64f, and 66259 to 71641 use 28f, 35f, 44f,
			// 55f and 70f. Neither run follows the series above past its first steps.
			case 65836:
				result = ModCatPart.toInch(24f, false, ModCatPart.toolInchFlag);
				break;
			case 65837:
				result = ModCatPart.toInch(30f, false, ModCatPart.toolInchFlag);
				break;
			case 65838:
				result = ModCatPart.toInch(40f, false, ModCatPart.toolInchFlag);
				break;
			case 65839:
				result = ModCatPart.toInch(50f, false, ModCatPart.toolInchFlag);
				break;
			case 65840:
				result = ModCatPart.toInch(64f, false, ModCatPart.toolInchFlag);
				break;
			case 65841:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66259:
				result = ModCatPart.toInch(28f, false, ModCatPart.toolInchFlag);
				break;
			case 66261:
				result = ModCatPart.toInch(35f, false, ModCatPart.toolInchFlag);
				break;
			case 66260:
				result = ModCatPart.toInch(44f, false, ModCatPart.toolInchFlag);
				break;
			case 66262:
				result = ModCatPart.toInch(55f, false, ModCatPart.toolInchFlag);
				break;
			case 71641:
				result = ModCatPart.toInch(70f, false, ModCatPart.toolInchFlag);
				break;
			// As in the other converted lookups, an unknown code yields the toInch result for 0f.
			default:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			}
			return result;
		}

		/// <summary>
		/// The selected literal is returned as it stands and is never passed to ModCatPart.toInch,
		/// so ModCatPart.toolInchFlag has no effect on this result. Its key set adds 66422, 66271
		/// and 66423 to the codes GetMSConeLength lists. Only seven literals occur: 8.3, 8, 2.85,
		/// 1, 5.75, 1.5 and 0.
		/// </summary>
		internal static float GetMSConeArc(int Matchcode)
		{
			// No conversion call is involved, so the 0f here and in the default is the value
			// actually returned. For this method, an unlisted code returns exactly 0f.
			float result = 0f;
			switch (Matchcode)
			{
			case 65537:
				result = 8.3f;
				break;
			case 65538:
				result = 8.3f;
				break;
			case 66033:
				result = 8.3f;
				break;
			case 65539:
				result = 8.3f;
				break;
			case 66269:
				result = 8.3f;
				break;
			case 66034:
				result = 8.3f;
				break;
			case 66035:
				result = 8.3f;
				break;
			case 66036:
				result = 8.3f;
				break;
			case 66037:
				result = 8.3f;
				break;
			case 66272:
				result = 8.3f;
				break;
			case 66414:
				result = 8.3f;
				break;
			case 66417:
				result = 8.3f;
				break;
			case 66418:
				result = 8.3f;
				break;
			case 66420:
				result = 8.3f;
				break;
			case 66422:
				result = 8.3f;
				break;
			// 65540 to 65542, 66032 and 66247 take 8f, while the codes around them take 8.3f.
			// These five are the same codes that GetMSGrooveMid and GetMSGrooveBWidth leave out.
			case 65540:
				result = 8f;
				break;
			case 66247:
				result = 8f;
				break;
			case 65541:
				result = 8f;
				break;
			case 66032:
				result = 8f;
				break;
			case 65542:
				result = 8f;
				break;
			case 66315:
				result = 8.3f;
				break;
			case 66038:
				result = 8.3f;
				break;
			// 66271 and 66423 are listed only here and in the two gap-radius methods. Here they
			// take 8.3f, and there they are 0f.
			case 66271:
				result = 8.3f;
				break;
			case 66415:
				result = 8.3f;
				break;
			case 66416:
				result = 8.3f;
				break;
			case 66039:
				result = 8.3f;
				break;
			case 66424:
				result = 8.3f;
				break;
			case 66040:
				result = 8.3f;
				break;
			case 66419:
				result = 8.3f;
				break;
			case 66041:
				result = 8.3f;
				break;
			case 66421:
				result = 8.3f;
				break;
			case 66423:
				result = 8.3f;
				break;
			// Every listed code from 65552 through 71549 takes 2.85f, except 65695, which takes
			// 1f. Example: GetMSConeArc(68545) returns 2.85f directly, whatever
			// ModCatPart.toolInchFlag holds.
			case 65552:
				result = 2.85f;
				break;
			case 65553:
				result = 2.85f;
				break;
			case 65554:
				result = 2.85f;
				break;
			case 65555:
				result = 2.85f;
				break;
			case 65556:
				result = 2.85f;
				break;
			case 65723:
				result = 2.85f;
				break;
			case 65725:
				result = 2.85f;
				break;
			case 65736:
				result = 2.85f;
				break;
			case 65738:
				result = 2.85f;
				break;
			case 65739:
				result = 2.85f;
				break;
			case 65741:
				result = 2.85f;
				break;
			case 65742:
				result = 2.85f;
				break;
			case 65695:
				result = 1f;
				break;
			case 65700:
				result = 2.85f;
				break;
			case 66258:
				result = 2.85f;
				break;
			case 71550:
				result = 2.85f;
				break;
			case 68542:
				result = 2.85f;
				break;
			case 68543:
				result = 2.85f;
				break;
			case 68544:
				result = 2.85f;
				break;
			case 68545:
				result = 2.85f;
				break;
			case 68550:
				result = 2.85f;
				break;
			case 71547:
				result = 2.85f;
				break;
			case 66268:
				result = 2.85f;
				break;
			case 71548:
				result = 2.85f;
				break;
			case 71549:
				result = 2.85f;
				break;
			// 65836 to 65840 take 5.75f, 66259 to 66262 take 1f, and 71641 takes 1.5f. 65841
			// returns 0f, like the default.
			case 65836:
				result = 5.75f;
				break;
			case 65837:
				result = 5.75f;
				break;
			case 65838:
				result = 5.75f;
				break;
			case 65839:
				result = 5.75f;
				break;
			case 65840:
				result = 5.75f;
				break;
			case 65841:
				result = 0f;
				break;
			case 66259:
				result = 1f;
				break;
			case 66261:
				result = 1f;
				break;
			case 66260:
				result = 1f;
				break;
			case 66262:
				result = 1f;
				break;
			case 71641:
				result = 1.5f;
				break;
			default:
				result = 0f;
				break;
			}
			// The returned number is one of the literals above unchanged, unlike every other
			// method in the class, whose results pass through toInch.
			return result;
		}

		/// <summary>
		/// Uses the GetMSConeLength codes plus 66422, but without 65695, 66259, 66261, 66260, 66262
		/// and 71641, which therefore reach the default. 66272, 66422 and 65841 are listed with 0f.
		/// Values across blocks differ more here than in GetMatchSizeDM.
		/// </summary>
		internal static float GetMSGrooveDM(int Matchcode)
		{
			float result = 0f;
			switch (Matchcode)
			{
			// 65537 (44.3f) and 65538 (56.25f) differ from 66034 and 66414 (44.7f) and from 66035
			// and 66417 (57.4f). 66033 (76.5f) differs from 66036 and 66418 (70.1f). All of this
			// holds even though these codes share their GetMatchSizeDM values.
			case 65537:
				result = ModCatPart.toInch(44.3f, false, ModCatPart.toolInchFlag);
				break;
			case 65538:
				result = ModCatPart.toInch(56.25f, false, ModCatPart.toolInchFlag);
				break;
			case 66033:
				result = ModCatPart.toInch(76.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65539:
				result = ModCatPart.toInch(91.25f, false, ModCatPart.toolInchFlag);
				break;
			// 66269 gives 149f, while 66272 and 66422 are listed with 0f. This is the only method
			// where 66269 and 66272 split this way.
			case 66269:
				result = ModCatPart.toInch(149f, false, ModCatPart.toolInchFlag);
				break;
			case 66034:
				result = ModCatPart.toInch(44.7f, false, ModCatPart.toolInchFlag);
				break;
			case 66035:
				result = ModCatPart.toInch(57.4f, false, ModCatPart.toolInchFlag);
				break;
			case 66036:
				result = ModCatPart.toInch(70.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66037:
				result = ModCatPart.toInch(91.25f, false, ModCatPart.toolInchFlag);
				break;
			case 66272:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66414:
				result = ModCatPart.toInch(44.7f, false, ModCatPart.toolInchFlag);
				break;
			case 66417:
				result = ModCatPart.toInch(57.4f, false, ModCatPart.toolInchFlag);
				break;
			case 66418:
				result = ModCatPart.toInch(70.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66420:
				result = ModCatPart.toInch(91.25f, false, ModCatPart.toolInchFlag);
				break;
			case 66422:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			// 66247 gives 60.2f, below the 91.25f of 66037 and 66420, although its GetMatchSizeDM
			// literal, 156f, is larger than theirs.
			case 66247:
				result = ModCatPart.toInch(60.2f, false, ModCatPart.toolInchFlag);
				break;
			// 65540, 65541, 66032 and 65542 give 17.4f, 25.3f, 32.4f and 39.6f. These are much
			// smaller than the 44.3f to 91.25f of the block above, despite similar GetMatchSizeDM
			// values.
			case 65540:
				result = ModCatPart.toInch(17.4f, false, ModCatPart.toolInchFlag);
				break;
			case 65541:
				result = ModCatPart.toInch(25.3f, false, ModCatPart.toolInchFlag);
				break;
			case 66032:
				result = ModCatPart.toInch(32.4f, false, ModCatPart.toolInchFlag);
				break;
			case 65542:
				result = ModCatPart.toInch(39.6f, false, ModCatPart.toolInchFlag);
				break;
			case 66315:
				result = ModCatPart.toInch(46f, false, ModCatPart.toolInchFlag);
				break;
			case 66038:
				result = ModCatPart.toInch(38f, false, ModCatPart.toolInchFlag);
				break;
			case 66415:
				result = ModCatPart.toInch(38f, false, ModCatPart.toolInchFlag);
				break;
			case 66416:
				result = ModCatPart.toInch(46f, false, ModCatPart.toolInchFlag);
				break;
			case 66039:
				result = ModCatPart.toInch(53f, false, ModCatPart.toolInchFlag);
				break;
			case 66424:
				result = ModCatPart.toInch(53f, false, ModCatPart.toolInchFlag);
				break;
			case 66040:
				result = ModCatPart.toInch(73f, false, ModCatPart.toolInchFlag);
				break;
			case 66419:
				result = ModCatPart.toInch(73f, false, ModCatPart.toolInchFlag);
				break;
			case 66041:
				result = ModCatPart.toInch(85f, false, ModCatPart.toolInchFlag);
				break;
			case 66421:
				result = ModCatPart.toInch(85f, false, ModCatPart.toolInchFlag);
				break;
			// 65552 to 65742, 65700 and 68542 to 71549 share the series 22, 26.5, 34.8, 43, 55,
			// 70, 92 and 117. 66258 and 71550 give 150f.
			case 65552:
				result = ModCatPart.toInch(26.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65553:
				result = ModCatPart.toInch(34.8f, false, ModCatPart.toolInchFlag);
				break;
			case 65554:
				result = ModCatPart.toInch(43f, false, ModCatPart.toolInchFlag);
				break;
			case 65555:
				result = ModCatPart.toInch(55f, false, ModCatPart.toolInchFlag);
				break;
			case 65556:
				result = ModCatPart.toInch(70f, false, ModCatPart.toolInchFlag);
				break;
			case 65723:
				result = ModCatPart.toInch(55f, false, ModCatPart.toolInchFlag);
				break;
			case 65725:
				result = ModCatPart.toInch(22f, false, ModCatPart.toolInchFlag);
				break;
			case 65736:
				result = ModCatPart.toInch(26.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65738:
				result = ModCatPart.toInch(34.8f, false, ModCatPart.toolInchFlag);
				break;
			case 65739:
				result = ModCatPart.toInch(43f, false, ModCatPart.toolInchFlag);
				break;
			case 65741:
				result = ModCatPart.toInch(70f, false, ModCatPart.toolInchFlag);
				break;
			case 65742:
				result = ModCatPart.toInch(92f, false, ModCatPart.toolInchFlag);
				break;
			// The 65836 family, 26.96f to 72.7f, does not reuse that series, so a lookup by size
			// across families does not match these codes.
			case 65836:
				result = ModCatPart.toInch(26.96f, false, ModCatPart.toolInchFlag);
				break;
			case 65837:
				result = ModCatPart.toInch(36.9f, false, ModCatPart.toolInchFlag);
				break;
			case 65838:
				result = ModCatPart.toInch(42.7f, false, ModCatPart.toolInchFlag);
				break;
			case 65839:
				result = ModCatPart.toInch(55.7f, false, ModCatPart.toolInchFlag);
				break;
			case 65840:
				result = ModCatPart.toInch(72.7f, false, ModCatPart.toolInchFlag);
				break;
			case 65841:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65700:
				result = ModCatPart.toInch(117f, false, ModCatPart.toolInchFlag);
				break;
			case 66258:
				result = ModCatPart.toInch(150f, false, ModCatPart.toolInchFlag);
				break;
			case 71550:
				result = ModCatPart.toInch(150f, false, ModCatPart.toolInchFlag);
				break;
			case 68542:
				result = ModCatPart.toInch(22f, false, ModCatPart.toolInchFlag);
				break;
			case 68543:
				result = ModCatPart.toInch(26.5f, false, ModCatPart.toolInchFlag);
				break;
			case 68544:
				result = ModCatPart.toInch(34.8f, false, ModCatPart.toolInchFlag);
				break;
			case 68545:
				result = ModCatPart.toInch(43f, false, ModCatPart.toolInchFlag);
				break;
			case 68550:
				result = ModCatPart.toInch(55f, false, ModCatPart.toolInchFlag);
				break;
			case 71547:
				result = ModCatPart.toInch(70f, false, ModCatPart.toolInchFlag);
				break;
			case 66268:
				result = ModCatPart.toInch(92f, false, ModCatPart.toolInchFlag);
				break;
			case 71548:
				result = ModCatPart.toInch(92f, false, ModCatPart.toolInchFlag);
				break;
			case 71549:
				result = ModCatPart.toInch(117f, false, ModCatPart.toolInchFlag);
				break;
			default:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			}
			return result;
		}

		/// <summary>
		/// Lists the first block (including 66422, 66271, 66423, 66247, 66032, 65540 to 65542 and
		/// 66315), plus 65700, 65723, 65725, 65736 to 65742, 65836 to 65841 and 66258. 65552 to
		/// 65556, 65695, 71550 and the 68542 and 66259 families are not listed and reach the
		/// default. Its case order is roughly ascending by code, unlike the other methods.
		/// </summary>
		internal static float GetMSGapRad1(int Matchcode)
		{
			float result = 0f;
			switch (Matchcode)
			{
			// The first block takes 8.05f, 9.65f or 12.85f. 65537, 65538, 66034, 66035, 66414 and
			// 66417 take 8.05f; 66033, 66036 and 66418 take 9.65f; 65539, 66037 and 66420 take
			// 12.85f. So this value changes with each GetMatchSizeDM size except between the two
			// smallest.
			case 65537:
				result = ModCatPart.toInch(8.05f, false, ModCatPart.toolInchFlag);
				break;
			case 65538:
				result = ModCatPart.toInch(8.05f, false, ModCatPart.toolInchFlag);
				break;
			case 65539:
				result = ModCatPart.toInch(12.85f, false, ModCatPart.toolInchFlag);
				break;
			case 65540:
				result = ModCatPart.toInch(8.05f, false, ModCatPart.toolInchFlag);
				break;
			case 65541:
				result = ModCatPart.toInch(8.05f, false, ModCatPart.toolInchFlag);
				break;
			case 65542:
				result = ModCatPart.toInch(12.85f, false, ModCatPart.toolInchFlag);
				break;
			// For 65700 and 66258, this method gives 12.5f and 15f. GetMSGapRad2 gives the same
			// codes 39f and 50f.
			case 65700:
				result = ModCatPart.toInch(12.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65723:
				result = ModCatPart.toInch(6.25f, false, ModCatPart.toolInchFlag);
				break;
			case 65725:
				result = ModCatPart.toInch(2.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65736:
				result = ModCatPart.toInch(3.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65738:
				result = ModCatPart.toInch(4f, false, ModCatPart.toolInchFlag);
				break;
			case 65739:
				result = ModCatPart.toInch(5.25f, false, ModCatPart.toolInchFlag);
				break;
			case 65741:
				result = ModCatPart.toInch(8f, false, ModCatPart.toolInchFlag);
				break;
			case 65742:
				result = ModCatPart.toInch(10f, false, ModCatPart.toolInchFlag);
				break;
			// 65836 to 65840 have values here, 3.75f to 9f, but 0f in GetMSGapRad2. Reading one
			// gap-radius method cannot stand in for the other.
			case 65836:
				result = ModCatPart.toInch(3.75f, false, ModCatPart.toolInchFlag);
				break;
			case 65837:
				result = ModCatPart.toInch(4.75f, false, ModCatPart.toolInchFlag);
				break;
			case 65838:
				result = ModCatPart.toInch(6.25f, false, ModCatPart.toolInchFlag);
				break;
			case 65839:
				result = ModCatPart.toInch(7.25f, false, ModCatPart.toolInchFlag);
				break;
			case 65840:
				result = ModCatPart.toInch(9f, false, ModCatPart.toolInchFlag);
				break;
			case 65841:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66033:
				result = ModCatPart.toInch(9.65f, false, ModCatPart.toolInchFlag);
				break;
			// 66269, 66272, 66422, 66271 and 66423 list 0f explicitly, which gives the same result
			// as the default.
			case 66269:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66034:
				result = ModCatPart.toInch(8.05f, false, ModCatPart.toolInchFlag);
				break;
			case 66035:
				result = ModCatPart.toInch(8.05f, false, ModCatPart.toolInchFlag);
				break;
			case 66036:
				result = ModCatPart.toInch(9.65f, false, ModCatPart.toolInchFlag);
				break;
			case 66037:
				result = ModCatPart.toInch(12.85f, false, ModCatPart.toolInchFlag);
				break;
			case 66272:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66414:
				result = ModCatPart.toInch(8.05f, false, ModCatPart.toolInchFlag);
				break;
			case 66417:
				result = ModCatPart.toInch(8.05f, false, ModCatPart.toolInchFlag);
				break;
			case 66418:
				result = ModCatPart.toInch(9.65f, false, ModCatPart.toolInchFlag);
				break;
			case 66420:
				result = ModCatPart.toInch(12.85f, false, ModCatPart.toolInchFlag);
				break;
			case 66422:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66032:
				result = ModCatPart.toInch(9.65f, false, ModCatPart.toolInchFlag);
				break;
			case 66247:
				result = ModCatPart.toInch(12.85f, false, ModCatPart.toolInchFlag);
				break;
			case 66038:
				result = ModCatPart.toInch(8.05f, false, ModCatPart.toolInchFlag);
				break;
			// 66315 and 66416 take 7f, below the 8.05f of 66038 and 66415, even though their
			// GetMatchSizeDM literals (53f) exceed those codes' 46f.
			case 66315:
				result = ModCatPart.toInch(7f, false, ModCatPart.toolInchFlag);
				break;
			case 66039:
				result = ModCatPart.toInch(8.05f, false, ModCatPart.toolInchFlag);
				break;
			case 66040:
				result = ModCatPart.toInch(9.65f, false, ModCatPart.toolInchFlag);
				break;
			case 66041:
				result = ModCatPart.toInch(12.85f, false, ModCatPart.toolInchFlag);
				break;
			case 66271:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66415:
				result = ModCatPart.toInch(8.05f, false, ModCatPart.toolInchFlag);
				break;
			case 66416:
				result = ModCatPart.toInch(7f, false, ModCatPart.toolInchFlag);
				break;
			case 66424:
				result = ModCatPart.toInch(8.05f, false, ModCatPart.toolInchFlag);
				break;
			case 66419:
				result = ModCatPart.toInch(9.65f, false, ModCatPart.toolInchFlag);
				break;
			case 66421:
				result = ModCatPart.toInch(12.85f, false, ModCatPart.toolInchFlag);
				break;
			case 66423:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66258:
				result = ModCatPart.toInch(15f, false, ModCatPart.toolInchFlag);
				break;
			default:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			}
			return result;
		}

		/// <summary>
		/// Lists exactly the same codes as GetMSGapRad1. It returns the same literal for 65540 to
		/// 65542, 66032, 66034, 66036 to 66041, 66315, 66414 to 66424 and the explicit zeros. The
		/// two methods differ for 65537, 65538, 65539, 66033, 66035, 66247, 65700, 65723, 65725,
		/// the 65736 run and 66258. The 65836 run is 0f here.
		/// </summary>
		internal static float GetMSGapRad2(int Matchcode)
		{
			float result = 0f;
			switch (Matchcode)
			{
			// Example: 65537 passes 15f here but 8.05f in GetMSGapRad1. Code that needs both
			// values must call both methods rather than reuse one result.
			case 65537:
				result = ModCatPart.toInch(15f, false, ModCatPart.toolInchFlag);
				break;
			case 65538:
				result = ModCatPart.toInch(18.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65539:
				result = ModCatPart.toInch(30f, false, ModCatPart.toolInchFlag);
				break;
			case 65540:
				result = ModCatPart.toInch(8.05f, false, ModCatPart.toolInchFlag);
				break;
			case 65541:
				result = ModCatPart.toInch(8.05f, false, ModCatPart.toolInchFlag);
				break;
			case 65542:
				result = ModCatPart.toInch(12.85f, false, ModCatPart.toolInchFlag);
				break;
			case 65700:
				result = ModCatPart.toInch(39f, false, ModCatPart.toolInchFlag);
				break;
			case 65723:
				result = ModCatPart.toInch(20f, false, ModCatPart.toolInchFlag);
				break;
			case 65725:
				result = ModCatPart.toInch(7.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65736:
				result = ModCatPart.toInch(9.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65738:
				result = ModCatPart.toInch(12f, false, ModCatPart.toolInchFlag);
				break;
			case 65739:
				result = ModCatPart.toInch(15.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65741:
				result = ModCatPart.toInch(25f, false, ModCatPart.toolInchFlag);
				break;
			case 65742:
				result = ModCatPart.toInch(31.5f, false, ModCatPart.toolInchFlag);
				break;
			// 65836 to 65841 are all 0f here, the same result the default would give.
			case 65836:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65837:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65838:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65839:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65840:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65841:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66033:
				result = ModCatPart.toInch(24f, false, ModCatPart.toolInchFlag);
				break;
			case 66269:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66034:
				result = ModCatPart.toInch(8.05f, false, ModCatPart.toolInchFlag);
				break;
			// 66035 gives 20f, while 66417 gives 8.05f, although the two codes match in
			// GetMSGapRad1, GetMatchSizeDM and GetMSGrooveDM.
			case 66035:
				result = ModCatPart.toInch(20f, false, ModCatPart.toolInchFlag);
				break;
			case 66036:
				result = ModCatPart.toInch(9.65f, false, ModCatPart.toolInchFlag);
				break;
			case 66037:
				result = ModCatPart.toInch(12.85f, false, ModCatPart.toolInchFlag);
				break;
			case 66272:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66414:
				result = ModCatPart.toInch(8.05f, false, ModCatPart.toolInchFlag);
				break;
			case 66417:
				result = ModCatPart.toInch(8.05f, false, ModCatPart.toolInchFlag);
				break;
			case 66418:
				result = ModCatPart.toInch(9.65f, false, ModCatPart.toolInchFlag);
				break;
			case 66420:
				result = ModCatPart.toInch(12.85f, false, ModCatPart.toolInchFlag);
				break;
			case 66422:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66032:
				result = ModCatPart.toInch(9.65f, false, ModCatPart.toolInchFlag);
				break;
			// 66247 is 0f here, though GetMSGapRad1 gives it 12.85f.
			case 66247:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66038:
				result = ModCatPart.toInch(8.05f, false, ModCatPart.toolInchFlag);
				break;
			case 66315:
				result = ModCatPart.toInch(7f, false, ModCatPart.toolInchFlag);
				break;
			case 66039:
				result = ModCatPart.toInch(8.05f, false, ModCatPart.toolInchFlag);
				break;
			case 66040:
				result = ModCatPart.toInch(9.65f, false, ModCatPart.toolInchFlag);
				break;
			case 66041:
				result = ModCatPart.toInch(12.85f, false, ModCatPart.toolInchFlag);
				break;
			case 66271:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66415:
				result = ModCatPart.toInch(8.05f, false, ModCatPart.toolInchFlag);
				break;
			case 66416:
				result = ModCatPart.toInch(7f, false, ModCatPart.toolInchFlag);
				break;
			case 66424:
				result = ModCatPart.toInch(8.05f, false, ModCatPart.toolInchFlag);
				break;
			case 66419:
				result = ModCatPart.toInch(9.65f, false, ModCatPart.toolInchFlag);
				break;
			case 66421:
				result = ModCatPart.toInch(12.85f, false, ModCatPart.toolInchFlag);
				break;
			case 66423:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66258:
				result = ModCatPart.toInch(50f, false, ModCatPart.toolInchFlag);
				break;
			default:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			}
			return result;
		}

		/// <summary>
		/// Lists the first block without 65540 to 65542, 66032 and 66247, which reach the default,
		/// and includes 66422. From 65552 on, it lists the same codes as GetMSConeLength. Every
		/// listed code in the first block returns the same literal, 11.1f.
		/// </summary>
		internal static float GetMSGrooveMid(int Matchcode)
		{
			float result = 0f;
			switch (Matchcode)
			{
			case 65537:
				result = ModCatPart.toInch(11.1f, false, ModCatPart.toolInchFlag);
				break;
			case 65538:
				result = ModCatPart.toInch(11.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66033:
				result = ModCatPart.toInch(11.1f, false, ModCatPart.toolInchFlag);
				break;
			case 65539:
				result = ModCatPart.toInch(11.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66269:
				result = ModCatPart.toInch(11.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66034:
				result = ModCatPart.toInch(11.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66035:
				result = ModCatPart.toInch(11.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66036:
				result = ModCatPart.toInch(11.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66037:
				result = ModCatPart.toInch(11.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66272:
				result = ModCatPart.toInch(11.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66414:
				result = ModCatPart.toInch(11.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66417:
				result = ModCatPart.toInch(11.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66418:
				result = ModCatPart.toInch(11.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66420:
				result = ModCatPart.toInch(11.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66422:
				result = ModCatPart.toInch(11.1f, false, ModCatPart.toolInchFlag);
				break;
			// Stacked labels such as 66038 and 66415 share one body, so editing that body changes
			// both codes. To give one of them its own value, split it into a separate case first.
			case 66038:
			case 66415:
				result = ModCatPart.toInch(11.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66315:
			case 66416:
				result = ModCatPart.toInch(11.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66039:
			case 66424:
				result = ModCatPart.toInch(11.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66040:
			case 66419:
				result = ModCatPart.toInch(11.1f, false, ModCatPart.toolInchFlag);
				break;
			case 66041:
			case 66421:
				result = ModCatPart.toInch(11.1f, false, ModCatPart.toolInchFlag);
				break;
			// From 65552 on, the literals vary. 16f is used for 65552, 65553, 65736, 65738, 68543,
			// 68544 and 71641. Most of the next sizes use 18f, 65725 and 68542 use 4.5f, and the
			// largest codes use 20f or 21f.
			case 65552:
				result = ModCatPart.toInch(16f, false, ModCatPart.toolInchFlag);
				break;
			case 65553:
				result = ModCatPart.toInch(16f, false, ModCatPart.toolInchFlag);
				break;
			case 65554:
				result = ModCatPart.toInch(18f, false, ModCatPart.toolInchFlag);
				break;
			case 65555:
				result = ModCatPart.toInch(18f, false, ModCatPart.toolInchFlag);
				break;
			case 65556:
				result = ModCatPart.toInch(18f, false, ModCatPart.toolInchFlag);
				break;
			case 65723:
				result = ModCatPart.toInch(18f, false, ModCatPart.toolInchFlag);
				break;
			case 65725:
				result = ModCatPart.toInch(4.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65736:
				result = ModCatPart.toInch(16f, false, ModCatPart.toolInchFlag);
				break;
			case 65738:
				result = ModCatPart.toInch(16f, false, ModCatPart.toolInchFlag);
				break;
			case 65739:
				result = ModCatPart.toInch(18f, false, ModCatPart.toolInchFlag);
				break;
			case 65741:
				result = ModCatPart.toInch(18f, false, ModCatPart.toolInchFlag);
				break;
			case 65742:
				result = ModCatPart.toInch(20f, false, ModCatPart.toolInchFlag);
				break;
			case 65695:
				result = ModCatPart.toInch(6f, false, ModCatPart.toolInchFlag);
				break;
			case 65700:
				result = ModCatPart.toInch(20f, false, ModCatPart.toolInchFlag);
				break;
			case 66258:
				result = ModCatPart.toInch(21f, false, ModCatPart.toolInchFlag);
				break;
			case 71550:
				result = ModCatPart.toInch(21f, false, ModCatPart.toolInchFlag);
				break;
			case 68542:
				result = ModCatPart.toInch(4.5f, false, ModCatPart.toolInchFlag);
				break;
			case 68543:
				result = ModCatPart.toInch(16f, false, ModCatPart.toolInchFlag);
				break;
			case 68544:
				result = ModCatPart.toInch(16f, false, ModCatPart.toolInchFlag);
				break;
			case 68545:
				result = ModCatPart.toInch(18f, false, ModCatPart.toolInchFlag);
				break;
			case 68550:
				result = ModCatPart.toInch(18f, false, ModCatPart.toolInchFlag);
				break;
			case 71547:
				result = ModCatPart.toInch(18f, false, ModCatPart.toolInchFlag);
				break;
			case 66268:
				result = ModCatPart.toInch(20f, false, ModCatPart.toolInchFlag);
				break;
			case 71548:
				result = ModCatPart.toInch(20f, false, ModCatPart.toolInchFlag);
				break;
			case 71549:
				result = ModCatPart.toInch(20f, false, ModCatPart.toolInchFlag);
				break;
			// 65836 to 65840 take fractional values, 4.85f to 11.2f. The 66259 family that follows
			// uses 8f, 10f, 12f and 12f.
			case 65836:
				result = ModCatPart.toInch(4.85f, false, ModCatPart.toolInchFlag);
				break;
			case 65837:
				result = ModCatPart.toInch(5.85f, false, ModCatPart.toolInchFlag);
				break;
			case 65838:
				result = ModCatPart.toInch(8.9f, false, ModCatPart.toolInchFlag);
				break;
			case 65839:
				result = ModCatPart.toInch(9.9f, false, ModCatPart.toolInchFlag);
				break;
			case 65840:
				result = ModCatPart.toInch(11.2f, false, ModCatPart.toolInchFlag);
				break;
			case 65841:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66259:
				result = ModCatPart.toInch(8f, false, ModCatPart.toolInchFlag);
				break;
			case 66261:
				result = ModCatPart.toInch(10f, false, ModCatPart.toolInchFlag);
				break;
			case 66260:
				result = ModCatPart.toInch(12f, false, ModCatPart.toolInchFlag);
				break;
			case 66262:
				result = ModCatPart.toInch(12f, false, ModCatPart.toolInchFlag);
				break;
			case 71641:
				result = ModCatPart.toInch(16f, false, ModCatPart.toolInchFlag);
				break;
			// Unlisted codes, including 65540 and 66032, pass 0f to toInch here.
			default:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			}
			return result;
		}

		/// <summary>
		/// Lists no code from the first block, so every one of those codes reaches the default.
		/// Otherwise it uses the same codes as GetMSConeLength from 65552 on. GetMSGrooveBWidth
		/// lists exactly the first-block codes that GetMSGrooveMid lists, so the two width methods
		/// never both list a code. 65540 to 65542, 66032 and 66247 appear in neither.
		/// </summary>
		internal static float GetMSGrooveWidth(int Matchcode)
		{
			float result = 0f;
			switch (Matchcode)
			{
			// The literals 3.2f, 4f, 6.8f, 7f and 8f recur across 65552 to 65556, 65736 to 65742
			// and 68543 to 71549. 65725, 65695, 68542 and 66259 take 2.5f.
			case 65552:
				result = ModCatPart.toInch(3.2f, false, ModCatPart.toolInchFlag);
				break;
			case 65553:
				result = ModCatPart.toInch(4f, false, ModCatPart.toolInchFlag);
				break;
			case 65554:
				result = ModCatPart.toInch(6.8f, false, ModCatPart.toolInchFlag);
				break;
			case 65555:
				result = ModCatPart.toInch(6.8f, false, ModCatPart.toolInchFlag);
				break;
			case 65556:
				result = ModCatPart.toInch(7f, false, ModCatPart.toolInchFlag);
				break;
			case 65723:
				result = ModCatPart.toInch(6.8f, false, ModCatPart.toolInchFlag);
				break;
			case 65725:
				result = ModCatPart.toInch(2.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65736:
				result = ModCatPart.toInch(3.2f, false, ModCatPart.toolInchFlag);
				break;
			case 65738:
				result = ModCatPart.toInch(4f, false, ModCatPart.toolInchFlag);
				break;
			case 65739:
				result = ModCatPart.toInch(6.8f, false, ModCatPart.toolInchFlag);
				break;
			case 65741:
				result = ModCatPart.toInch(7f, false, ModCatPart.toolInchFlag);
				break;
			case 65742:
				result = ModCatPart.toInch(8f, false, ModCatPart.toolInchFlag);
				break;
			case 65695:
				result = ModCatPart.toInch(2.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65700:
				result = ModCatPart.toInch(8f, false, ModCatPart.toolInchFlag);
				break;
			case 66258:
				result = ModCatPart.toInch(9f, false, ModCatPart.toolInchFlag);
				break;
			case 71550:
				result = ModCatPart.toInch(9f, false, ModCatPart.toolInchFlag);
				break;
			case 68542:
				result = ModCatPart.toInch(2.5f, false, ModCatPart.toolInchFlag);
				break;
			case 68543:
				result = ModCatPart.toInch(3.2f, false, ModCatPart.toolInchFlag);
				break;
			case 68544:
				result = ModCatPart.toInch(4f, false, ModCatPart.toolInchFlag);
				break;
			case 68545:
				result = ModCatPart.toInch(6.8f, false, ModCatPart.toolInchFlag);
				break;
			case 68550:
				result = ModCatPart.toInch(6.8f, false, ModCatPart.toolInchFlag);
				break;
			case 71547:
				result = ModCatPart.toInch(7f, false, ModCatPart.toolInchFlag);
				break;
			case 66268:
				result = ModCatPart.toInch(8f, false, ModCatPart.toolInchFlag);
				break;
			case 71548:
				result = ModCatPart.toInch(8f, false, ModCatPart.toolInchFlag);
				break;
			case 71549:
				result = ModCatPart.toInch(8f, false, ModCatPart.toolInchFlag);
				break;
			// 65836 and 65837 share 4.5f, and 65838 to 65840 share 7.5f, so this run has only two
			// distinct nonzero values.
			case 65836:
				result = ModCatPart.toInch(4.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65837:
				result = ModCatPart.toInch(4.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65838:
				result = ModCatPart.toInch(7.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65839:
				result = ModCatPart.toInch(7.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65840:
				result = ModCatPart.toInch(7.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65841:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 66259:
				result = ModCatPart.toInch(2.5f, false, ModCatPart.toolInchFlag);
				break;
			case 66261:
				result = ModCatPart.toInch(3f, false, ModCatPart.toolInchFlag);
				break;
			case 66260:
				result = ModCatPart.toInch(3f, false, ModCatPart.toolInchFlag);
				break;
			case 66262:
				result = ModCatPart.toInch(3.5f, false, ModCatPart.toolInchFlag);
				break;
			// 71641 uses 4.42f, the only literal in this method with two decimals.
			case 71641:
				result = ModCatPart.toInch(4.42f, false, ModCatPart.toolInchFlag);
				break;
			default:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			}
			return result;
		}

		/// <summary>
		/// Every listed code, single or stacked, returns the toInch result for 3.75f. Any other
		/// code gets the result for the default's 0f. Which codes are listed is the only thing that
		/// varies here.
		/// </summary>
		internal static float GetMSGrooveBWidth(int Matchcode)
		{
			float result = 0f;
			switch (Matchcode)
			{
			case 65537:
				result = ModCatPart.toInch(3.75f, false, ModCatPart.toolInchFlag);
				break;
			case 65538:
				result = ModCatPart.toInch(3.75f, false, ModCatPart.toolInchFlag);
				break;
			case 66033:
				result = ModCatPart.toInch(3.75f, false, ModCatPart.toolInchFlag);
				break;
			case 65539:
				result = ModCatPart.toInch(3.75f, false, ModCatPart.toolInchFlag);
				break;
			case 66269:
				result = ModCatPart.toInch(3.75f, false, ModCatPart.toolInchFlag);
				break;
			case 66034:
				result = ModCatPart.toInch(3.75f, false, ModCatPart.toolInchFlag);
				break;
			case 66035:
				result = ModCatPart.toInch(3.75f, false, ModCatPart.toolInchFlag);
				break;
			case 66036:
				result = ModCatPart.toInch(3.75f, false, ModCatPart.toolInchFlag);
				break;
			case 66037:
				result = ModCatPart.toInch(3.75f, false, ModCatPart.toolInchFlag);
				break;
			case 66272:
				result = ModCatPart.toInch(3.75f, false, ModCatPart.toolInchFlag);
				break;
			case 66414:
				result = ModCatPart.toInch(3.75f, false, ModCatPart.toolInchFlag);
				break;
			case 66417:
				result = ModCatPart.toInch(3.75f, false, ModCatPart.toolInchFlag);
				break;
			case 66418:
				result = ModCatPart.toInch(3.75f, false, ModCatPart.toolInchFlag);
				break;
			case 66420:
				result = ModCatPart.toInch(3.75f, false, ModCatPart.toolInchFlag);
				break;
			case 66422:
				result = ModCatPart.toInch(3.75f, false, ModCatPart.toolInchFlag);
				break;
			// Stacked pairs share one body. Because every body uses 3.75f, merging or splitting
			// them changes nothing unless a value is edited.
			case 66038:
			case 66415:
				result = ModCatPart.toInch(3.75f, false, ModCatPart.toolInchFlag);
				break;
			case 66315:
			case 66416:
				result = ModCatPart.toInch(3.75f, false, ModCatPart.toolInchFlag);
				break;
			case 66039:
			case 66424:
				result = ModCatPart.toInch(3.75f, false, ModCatPart.toolInchFlag);
				break;
			case 66040:
			case 66419:
				result = ModCatPart.toInch(3.75f, false, ModCatPart.toolInchFlag);
				break;
			case 66041:
			case 66421:
				result = ModCatPart.toInch(3.75f, false, ModCatPart.toolInchFlag);
				break;
			// The default covers 65540 to 65542, 66032, 66247 and every code from 65552 on, which
			// includes all the codes GetMSGrooveWidth lists.
			default:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			}
			return result;
		}

		/// <summary>
		/// Has the smallest key set: 65700, 65723, 65725, 65736 to 65742, 65836 to 65841 and 66258.
		/// 65737 and 65740 are listed at 0f, though no other method in the class mentions them. All
		/// first-block codes, the 68542 family and 71550 reach the default.
		/// </summary>
		internal static float GetMSConeGapLen(int Matchcode)
		{
			float result = 0f;
			switch (Matchcode)
			{
			// 65736 to 65742 step through 5f, 6f, 7.5f, 12f and 15f, with 65737 and 65740 in
			// between at 0f. 65836 to 65840 step from 10.8f to 25f.
			case 65736:
				result = ModCatPart.toInch(5f, false, ModCatPart.toolInchFlag);
				break;
			case 65738:
				result = ModCatPart.toInch(6f, false, ModCatPart.toolInchFlag);
				break;
			case 65739:
				result = ModCatPart.toInch(7.5f, false, ModCatPart.toolInchFlag);
				break;
			case 65741:
				result = ModCatPart.toInch(12f, false, ModCatPart.toolInchFlag);
				break;
			case 65742:
				result = ModCatPart.toInch(15f, false, ModCatPart.toolInchFlag);
				break;
			case 66258:
				result = ModCatPart.toInch(24f, false, ModCatPart.toolInchFlag);
				break;
			case 65836:
				result = ModCatPart.toInch(10.8f, false, ModCatPart.toolInchFlag);
				break;
			case 65837:
				result = ModCatPart.toInch(13.6f, false, ModCatPart.toolInchFlag);
				break;
			case 65838:
				result = ModCatPart.toInch(17.2f, false, ModCatPart.toolInchFlag);
				break;
			case 65839:
				result = ModCatPart.toInch(22.4f, false, ModCatPart.toolInchFlag);
				break;
			case 65840:
				result = ModCatPart.toInch(25f, false, ModCatPart.toolInchFlag);
				break;
			case 65841:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65725:
				result = ModCatPart.toInch(3.8f, false, ModCatPart.toolInchFlag);
				break;
			case 65723:
				result = ModCatPart.toInch(10f, false, ModCatPart.toolInchFlag);
				break;
			case 65700:
				result = ModCatPart.toInch(19f, false, ModCatPart.toolInchFlag);
				break;
			// 65737 and 65740 produce the same result as an unlisted code, because both pass 0f to
			// toInch.
			case 65737:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			case 65740:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			default:
				result = ModCatPart.toInch(0f, false, ModCatPart.toolInchFlag);
				break;
			}
			// As in the other methods, the caller receives the toInch result for the chosen
			// literal, or for 0f if the code is not listed.
			return result;
		}
	}
}
