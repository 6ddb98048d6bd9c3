namespace Datos.ZendaVia
{
    using System;
    using System.Windows.Forms;
    
    using Datos.WTNT.Util;
    using Datos.WTNT.Controls;
    using Datos.ZendaVia.WTEntities;

	/// <summary>
	/// Binds an IWTDataBoundList that shows Name and uses Nr as the value.
	/// </summary>
	public class ClassesGroupsListBox : WTListBox
    {
		#region CONSTRUCTORS

		public ClassesGroupsListBox()
        {
            
        }

		#endregion CONSTRUCTORS

		#region METHODS

        virtual public void ApplyData(IWTDataBoundList cglist)
        {
            // The list is detached while it reloads and its members are set, then rebound once.
            this.DataSource = null;
            cglist.Load();
            DisplayMember = "Name";
            ValueMember = "Nr";
            this.DataSource = cglist;
        }
        public override void LoadData(int itemId)
        {
            // Zero means keep the current selection. It is read before the list is cleared,
            // because clearing loses it.
            if ( itemId == 0 )
	            itemId = Convert.ToInt32(SelectedValue);
            ((IWTDataBoundList)DataSource).Clear();
            // müssen wir leider manuell machen wegen der Farbe, deshalb der Umweg über eine andere Funktion, damit sie überschrieben werden kann
            ApplyData((IWTDataBoundList)DataSource);
			// Selects the same Nr again after the reload.
			SelectedValue = itemId;
		}

        // müßte eigentlich in den Subklassen ersetzt werden, nur so kann ich mir das casten eventuell sparen
		internal virtual void SetSelectedItemByNr(int nr)
		{

		}

		#endregion METHODS
	}

	public class ClassesListBox : ClassesGroupsListBox
    {
		#region CONSTRUCTORS

		public ClassesListBox() : base()
        {

        }

		#endregion CONSTRUCTORS

		#region METHODS

		/// <summary>
		/// The scan does not stop at a match, so the last item with that Nr wins. If DataSource is
		/// not a ClassesList, "as" yields null and the foreach throws.
		/// </summary>
		internal override void SetSelectedItemByNr(int nr)
		{
			// ich weiß leider nicht, ob es einen günstigeren Weg gibt, ins gibt da nix dokumentiertes
			foreach (Class cl in (DataSource as ClassesList))
			{
				if (cl.NrAsInt == nr)
					SelectedItem = cl;
			}
		}

		#endregion METHODS
	}
    public class ClassGroups1ListBox : ClassesGroupsListBox
    {
		#region CONSTRUCTORS

		public ClassGroups1ListBox() : base()
        {

        }

		#endregion CONSTRUCTORS

		#region METHODS

		internal override void SetSelectedItemByNr(int nr)
		{
			// Same rule as the other list boxes: the last match wins, and a different DataSource
			// type throws.
			foreach (ClassGroup1 cl in (DataSource as ClassGroups1List))
			{
				if (cl.NrAsInt == nr)
					SelectedItem = cl;
			}
		}

		#endregion METHODS
	}
    public class ClassGroups2ListBox : ClassesGroupsListBox
    {
		#region CONSTRUCTORS

		public ClassGroups2ListBox() : base()
        {

        }

		#endregion CONSTRUCTORS

		#region METHODS

		internal override void SetSelectedItemByNr(int nr)
		{
			// Same rule as the other list boxes: the last match wins, and a different DataSource
			// type throws.
			foreach (ClassGroup2 cl in (DataSource as ClassGroups2List))
			{
				if (cl.NrAsInt == nr)
					SelectedItem = cl;
			}
		}

		#endregion METHODS
	}
}
