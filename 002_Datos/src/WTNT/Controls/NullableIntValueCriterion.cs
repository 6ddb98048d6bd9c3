using System;

namespace Datos.WTNT.Controls
{
    /// <summary>A criterion on an int field that may have no value: null stops filtering, a value filters on Name=value.</summary>
    public class NullableIntValueCriterion : Criterion
    {
        public NullableIntValueCriterion(string name) : base(name) { }

        public void Set(int? value)
        {
            FilterString = value.HasValue ? "=" + value.Value : "";
        }

        public override void Set(object valueExpression)
        {
            Set(valueExpression == null || valueExpression == DBNull.Value ? (int?)null : Convert.ToInt32(valueExpression));
        }
    }
}
