namespace Datos.WTNT.Controls
{
    /// <summary>An int criterion that does not filter while All is set (e.g. an "All" check box beside a combo box).</summary>
    public class LimitedIntCriterion : IntValueCriterion
    {
        public LimitedIntCriterion(string name) : base(name) { }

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

        public override string SQLFilterString
        {
            get { return All ? "" : base.SQLFilterString; }
        }
    }
}
