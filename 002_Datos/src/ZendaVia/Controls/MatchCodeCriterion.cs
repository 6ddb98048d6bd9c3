/*
 * Builds the tool-list filter from the match codes in the shared Variables instance. Set first
 * picks a direction: with ToolDirectionC each set C code is compared against the MatchM1 column,
 * otherwise ToolMatchM1 is compared against MatchC1 to MatchC3. Unless ToolMatchNone is set, it
 * then ANDs on an optional adapter clause and a clause that lets through add-ons and measure
 * points or rows passing MatchCodesCFilter or MatchCodesMFilter. The private helpers only return
 * strings, and Set alone writes FilterString.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Datos.WTNT.Controls;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.Controls
{
  [ComVisible(false)]
	public class MatchCodeCriterion : Criterion
	{
		public MatchCodeCriterion(string name)
			:   base(name)
		{
		}

		/// <summary>
		/// Reads only Variables and ignores valueExpression; FilterString is assigned fresh before
		/// anything is appended, so repeated calls do not pile up clauses.
		/// </summary>
		public override void Set(object valueExpression)
		{
			Variables variables = Variables.GetInstance();
			// Example: with ToolDirectionC, C1 = 5 and C3 = 8, the base filter is ((MatchM1 = 5)
			// OR (MatchM1 = 8)).
			if (variables.ToolDirectionC)
			{
				if (variables.ToolMatchC1.HasValue
						|| variables.ToolMatchC2.HasValue
						|| variables.ToolMatchC3.HasValue)
				{
					List<string> matchC = new List<string>();
					if (variables.ToolMatchC1.HasValue)
						matchC.Add("(MatchM1 = " + variables.ToolMatchC1.Value.ToString() + ")");
					if (variables.ToolMatchC2.HasValue)
						matchC.Add("(MatchM1 = " + variables.ToolMatchC2.Value.ToString() + ")");
					if (variables.ToolMatchC3.HasValue)
						matchC.Add("(MatchM1 = " + variables.ToolMatchC3.Value.ToString() + ")");
					this.FilterString = "(" + string.Join(" OR ", matchC.ToArray()) + ")";
				}
				else
				{
					// (0 = 1) is always false, and everything appended below is ANDed to it, so no
					// row passes.
					this.FilterString = "(0 = 1)";
				}
			}
			else
			{
				if (variables.ToolMatchM1.HasValue)
				{
					List<string> matchM = new List<string>();
					// Example: ToolMatchM1 = 7 gives ((MatchC1 = 7) OR (MatchC2 = 7) OR (MatchC3 =
					// 7)).
					matchM.Add("(MatchC1 = " + variables.ToolMatchM1.Value.ToString() + ")");
					matchM.Add("(MatchC2 = " + variables.ToolMatchM1.Value.ToString() + ")");
					matchM.Add("(MatchC3 = " + variables.ToolMatchM1.Value.ToString() + ")");
					this.FilterString = "(" + string.Join(" OR ", matchM.ToArray()) + ")";
				}
				else
				{
					this.FilterString = "(0 = 1)";
				}
			}

			if (!variables.ToolMatchNone)
			{
				List<string> matchList = new List<string>();

				// Non-adapters pass this clause; an adapter passes only when its MatchM1 equals
				// ToolMachineMatch.
				if (variables.ToolMachineMatch.HasValue) {
          this.FilterString += " AND (Adapter = false OR (Adapter = true AND MatchM1 = " + variables.ToolMachineMatch.Value + "))";
				}

				// This term is ORed with the code filter, so add-ons and measure points pass
				// whatever their codes.
				matchList.Add("(AddOn = true) OR (MeasurePoint = true)");
				if (variables.ToolDirectionC)
				{
					matchList.Add(MatchCodesCFilter(variables.ToolMatchC1, variables.ToolMatchCMode1, variables.ToolMatchCMin1, variables.ToolMatchCMax1,
                                           variables.ToolMatchC2, variables.ToolMatchCMode2, variables.ToolMatchCMin2, variables.ToolMatchCMax2,
                                           variables.ToolMatchC3, variables.ToolMatchCMode3, variables.ToolMatchCMin3, variables.ToolMatchCMax3));
					this.FilterString  += " AND (" + string.Join(" OR ", matchList.ToArray()) + ")";
				}
				else
				{
					matchList.Add(MatchCodesMFilter(variables.ToolMatchM1, variables.ToolMatchMMode1, variables.ToolMatchSize1));
					this.FilterString += " AND (" + string.Join(" OR ", matchList.ToArray()) + ")";
				}
			}
		}
		
		
		/// <summary>
		/// Each set C code yields (MatchM1 = code) AND a size test chosen by its mode: 1 accepts
		/// any size, 2 needs MatchSize1 equal to the min, 3 needs MatchSize1 between min and max
		/// inclusive. Example: C1 = 5, mode 3, min 10, max 20 gives ((MatchM1 = 5) AND
		/// ((20&gt;=MatchSize1) AND (10&lt;=MatchSize1))).
		/// </summary>
		private string MatchCodesCFilter( int? C1, short CMode1, float CMin1, float CMax1,
                                      int? C2, short CMode2, float CMin2, float CMax2,
                                      int? C3, short CMode3, float CMin3, float CMax3)
		{
			string CMinStr1 = Invariant.ToStr(CMin1);
			string CMaxStr1 = Invariant.ToStr(CMax1);
			string CMinStr2 = Invariant.ToStr(CMin2);
			string CMaxStr2 = Invariant.ToStr(CMax2);
			string CMinStr3 = Invariant.ToStr(CMin3);
			string CMaxStr3 = Invariant.ToStr(CMax3);

			List<string> MatchList = new List<string>();
			if ((!C1.HasValue) && (!C2.HasValue) && (!C3.HasValue))
				return "(false)"; //return a tool with any C, but no M.

			if (C1.HasValue)
			{
				string s = "(MatchM1 = " + C1.Value + ") AND ";
				switch (CMode1)
				{
					case 1:
					s += "(true)"; break;//dowel via all type
					case 2:
					s += "(" + CMinStr1 + " = MatchSize1)"; break;
					case 3:
					s += "((" + CMaxStr1 + ">=MatchSize1) AND (" + CMinStr1 + "<=MatchSize1))"; break;
				}
				MatchList.Add("(" + s + ")");
			}
			if (C2.HasValue)
			{
				string s = "(MatchM1 = " + C2.Value + ") AND ";
				switch (CMode2)
				{
					case 1:
						s += "(true)"; break;//dowel via all type
					case 2:
						s += "(" + CMinStr2 + " = MatchSize1)"; break;
					case 3:
						s += "((" + CMaxStr2 + ">=MatchSize1) AND (" + CMinStr2 + "<=MatchSize1))"; break;
				}
				MatchList.Add("(" + s + ")");
			}
			if (C3.HasValue)
			{
				string s = "(MatchM1 = " + C3.Value + ") AND ";
				switch (CMode3)
				{
					case 1:
						s += "(true)"; break;//dowel via all type
					case 2:
						s += "(" + CMinStr3 + " = MatchSize1)"; break;
					case 3:
						s += "((" + CMaxStr3 + ">=MatchSize1) AND (" + CMinStr3 + "<=MatchSize1))"; break;
				}
				MatchList.Add("(" + s + ")");
			}
			
			string FilterSQLText = string.Join(" OR ", MatchList.ToArray());
			// CStr and IIF turn a null MatchM1 into the text NULL, so this prefix drops rows
			// without an M code before the OR list is checked.
			return "(CStr(IIF(MatchM1 IS NULL, 'NULL', MatchM1)) <> 'NULL') AND (" + FilterSQLText + ")";
		}
		
		
		/// <summary>
		/// Mirror test for the M direction: the M code must equal one of MatchC1 to MatchC3, and
		/// that slot's own mode, min and max must accept Size1.
		/// </summary>
		private string MatchCodesMFilter(int? M1, short MMode1, float Size1)
		{
			List<string> MatchList = new List<string>();
			
			//the min and max value are always the same for C-toollists:
			string SizeStr1 = Invariant.ToStr(Size1);
			const string UniTemplate = "((CStr(IIF(MatchC{0} IS NULL, 'NULL', MatchC{0})) <> 'NULL') AND (MatchC{0} = {1}) AND (((MatchCMode{0} = 1) AND (true)) OR ((MatchCMode{0} = 2) AND (MatchCMin{0} = {2})) OR ((MatchCMode{0} = 3) AND ( ({2}<=MatchCMax{0}) AND ({2}>=MatchCMin{0})))))";

			if (!M1.HasValue)
			{
				return "(false)"; //return a tool with any C, but no M.
			}
			// Passing "{0}" as the first argument keeps that placeholder, so the loop fills in the
			// slot numbers 1 to 3 with a second Format call; M1 = 7 thus yields tests on MatchC1 =
			// 7, MatchC2 = 7 and MatchC3 = 7.
			string u = string.Format(UniTemplate, "{0}", M1.Value, SizeStr1);
			for (int i = 1; i <= 3; i++)
			{
				MatchList.Add(string.Format(u, i));
			}
			string FilterSQLText = string.Join(" OR ", MatchList.ToArray());
			return FilterSQLText;
		}
	}
}
