using System;

namespace Datos.WTNT.Controls
{
    /// <summary>A criterion on an int field: Set(value) filters on Name=value.</summary>
    public class IntValueCriterion : Criterion
    {
        public IntValueCriterion(string name) : base(name) { }

        public int Value { get; set; }

        public override void Set(object valueExpression)
        {
            Value = Convert.ToInt32(valueExpression);
            FilterString = "=" + Value;
        }
    }
}
