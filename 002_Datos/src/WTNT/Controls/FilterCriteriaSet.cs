using System;
using System.Collections.Generic;
using System.Linq;

namespace Datos.WTNT.Controls
{
    /// <summary>
    /// The criteria a list is filtered with. DataViewFilter joins the conditions of all criteria with AND (usable as
    /// DataView.RowFilter and as an SQL WHERE condition); FilteringRequested asks the list to filter again.
    /// </summary>
    public class FilterCriteriaSet
    {
        private readonly List<Criterion> criteria = new List<Criterion>();

        public event EventHandler FilteringRequested;

        public virtual void OnFilteringRequested(EventArgs e)
        {
            if (FilteringRequested != null) FilteringRequested(this, e ?? EventArgs.Empty);
        }

        /// <summary>Adds the criterion; with autoFiltering each change of its filter requests filtering at once.</summary>
        /// <returns>the criterion added</returns>
        public Criterion AddCriterion(Criterion criterion, bool autoFiltering)
        {
            criteria.Add(criterion);
            if (autoFiltering) criterion.FilterChanged += (sender, e) => OnFilteringRequested(e);
            return criterion;
        }

        public bool Contains(string name)
        {
            return criteria.Any(c => c.Name == name);
        }

        public Criterion this[string name]
        {
            get { return criteria.First(c => c.Name == name); }
        }

        public string DataViewFilter
        {
            get { return string.Join(" AND ", criteria.Select(c => c.SQLFilterString).Where(f => f.Length > 0)); }
        }
    }
}
