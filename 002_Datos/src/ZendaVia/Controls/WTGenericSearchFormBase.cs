using System;
using System.Windows.Forms;
using Datos.WTNT.Controls;

namespace Datos.ZendaVia.Controls
{
    /// <summary>
    /// A search form with a filter text box, a Search button (filters the grid), a Details button and
    /// a Print button (Print) beside the OK/Cancel of WTSearchForm (OwnerBasedSearchForm).
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class WTGenericSearchFormBase : WTSearchForm
    {
        protected Button btnDetails;
        protected Label cmtFilter;
        protected TextBox txtFilter;
        protected Button btnSearch;

        public WTGenericSearchFormBase()
        {
            btnDetails = new Button { Name = "btnDetails", Tag = "/T", Size = new System.Drawing.Size(75, 23), UseVisualStyleBackColor = true };
            cmtFilter = new Label { Name = "cmtFilter", Tag = "/T", Text = "Filter", AutoSize = true };
            txtFilter = new TextBox { Name = "txtFilter" };
            btnSearch = new Button { Name = "btnSearch", Tag = "/T", UseVisualStyleBackColor = true };
            btnSearch.Click += (s, e) => Filter();
            btnPrint.Click += (s, e) => Print();
            Controls.AddRange(new Control[] { btnDetails, cmtFilter, txtFilter, btnSearch });
        }

        public virtual void Print() { }
    }
}
