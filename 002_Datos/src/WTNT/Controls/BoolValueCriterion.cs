namespace Datos.WTNT.Controls
{
    /// <summary>A criterion switched on and off by a bool (e.g. a check box); LastValue is the last value set.</summary>
    public abstract class BoolValueCriterion : Criterion
    {
        public BoolValueCriterion(string name) : base(name) { }

        protected bool LastValue { get; set; }

        protected void OnValueChanged(bool value)
        {
            OnFilterChanged();
        }
    }
}
