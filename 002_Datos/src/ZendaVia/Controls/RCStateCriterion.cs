/*
 * Filters on a numeric state ID: Set stores the ID and builds a template with {0} for the column,
 * and SQLFilterString fills in the criterion's Name, or yields an empty string while AllStates is
 * on.
 */
using System;
using System.Runtime.InteropServices;
using Datos.WTNT.Controls;

namespace Datos.ZendaVia.Controls
{
  [ComVisible(false)]
	public class RCStateCriterion : IntValueCriterion
	{
		public RCStateCriterion(string name)
			:   base (name)
		{
		}

		public int RCStateID
		{
			get { return base.Value; }
			set { base.Value = value; }
		}

    private bool _AllStates;
    public bool AllStates
    {
      get { return _AllStates; }
      set
      {
        if (value != this._AllStates)
        {
          this._AllStates = value;
          OnFilterChanged();
        }
      }
    }

		public override void Set(object valueExpression)
		{
			RCStateID = Convert.ToInt32(valueExpression);
			if (RCStateID == 0)
			{
				Reset();
				return;
			}
			
			// Example: ID 1 with Name RCState gives (RCState=1 OR RCState IS NULL); ID 3 gives
			// (RCState=3).
			this.FilterString = string.Format("({0}={1}{2})",
											// disable the use of '{' and '}' for param-keys
											"{0}", RCStateID, (RCStateID == 1) ? " OR {0} IS NULL" : "");
		}

    public override string SQLFilterString
    {
      get
      {
        return AllStates ? "" : string.Format(this.FilterString, this.Name);
      }
    }
	}
}
