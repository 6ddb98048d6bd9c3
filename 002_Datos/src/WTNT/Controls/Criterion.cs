using System;

namespace Datos.WTNT.Controls
{
    /// <summary>
    /// One search criterion on a field (Name) of a list: Set turns a value (e.g. a control's text or selection) into
    /// FilterString; SQLFilterString is the condition the criteria set puts into its filter ("" = no condition).
    /// </summary>
    public abstract class Criterion
    {
        public Criterion(string name)
        {
            Name = name;
            FilterString = "";
        }

        /// <summary>The field the criterion filters on.</summary>
        public string Name { get; private set; }

        /// <summary>The condition part of the criterion, e.g. "=5"; empty when the criterion does not filter.</summary>
        public string FilterString { get; set; }

        public bool IsEmpty { get { return FilterString.Length == 0; } }

        public bool HasValue { get { return !IsEmpty; } }

        /// <summary>Raised when the filter of the criterion has changed (the set filters again when it filters automatically).</summary>
        public event EventHandler FilterChanged;

        public abstract void Set(object valueExpression);

        /// <summary>The criterion stops filtering.</summary>
        public virtual void Reset()
        {
            FilterString = "";
        }

        /// <summary>The field followed by the condition, e.g. "MachineNr=5"; empty when the criterion does not filter.</summary>
        public virtual string SQLFilterString
        {
            get { return IsEmpty ? "" : Name + FilterString; }
        }

        public void OnFilterChanged()
        {
            if (FilterChanged != null) FilterChanged(this, EventArgs.Empty);
        }
    }
}
