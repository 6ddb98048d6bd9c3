/*
 * Turns a value into a short equality condition and drops that condition while All is set.
 * Changing All raises FilterChanged, so a set that filters automatically filters again.
 */
using System;

namespace Datos.WTNT.Controls
{
    /// <summary>A criterion on a short field: Set(value) filters on Name=value, except while All is set.</summary>
    public class LimitedShortCriterion : Criterion
    {
        public LimitedShortCriterion(string name) : base(name) { }

        private bool _All;

        public bool All
        {
            get { return _All; }
            set
            {
                if (value != _All)
                {
                    _All = value;
                    OnFilterChanged();
                }
            }
        }

        public override void Set(object valueExpression)
        {
            // A value outside the short range, or one that cannot be converted, throws and leaves
            // FilterString as it was; 7 gives "=7".
            FilterString = "=" + Convert.ToInt16(valueExpression);
        }

        public override string SQLFilterString
        {
            get { return All ? "" : base.SQLFilterString; }
        }
    }
}
