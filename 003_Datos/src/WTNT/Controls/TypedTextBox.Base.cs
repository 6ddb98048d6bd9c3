/*
 * Provides a single-border text box and a generic typed text box that turns its text into a value
 * of type T through an overridable Parse, and links that value to a data-bound row. GetValue and
 * ValueValidated both call Parse. Success or failure decides the background color, which also
 * follows ReadOnly and Enabled changes. When the box is bound, the value is read from the current
 * DataRowView behind the first binding's BindingSource and written back through that binding's
 * WriteValue. The base Parse always throws, so a subclass must override it before any value can
 * parse.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Datos.WTNT.Util;

namespace Datos.WTNT.Controls {
    public class WTTextBox: TextBox {
        private IContainer components;

        public WTTextBox() : base() {
            InitializeComponent();
            BorderStyle = BorderStyle.FixedSingle;
        }

        /// <summary>
        /// Hides the base property only to attach a DefaultValue that matches the constructor's
        /// FixedSingle, so designers treat that border as unchanged; get and set pass straight
        /// through.
        /// </summary>
        [DefaultValue(typeof(BorderStyle), "FixedSingle")]
        public new BorderStyle BorderStyle {
            get { return base.BorderStyle; }
            set { base.BorderStyle = value; }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
    }

	[ComVisible(false)]
	public class TypedTextBox<T>: WTTextBox, IBoundControl {
		private IContainer	components;

		#region Private datafields
		/// <summary>
		/// Static per closed generic type, so these are shared by all boxes of the same T. Pink
		/// marks a parse failure; the system window and control colors mark editable and read-only
		/// or disabled states.
		/// </summary>
		private static Color ErrorColor    = Color.Pink;
		private static Color EnabledColor  = SystemColors.Window;
		private static Color DisabledColor = SystemColors.Control;
		#endregion

		#region Properties
        /// <summary>
        /// Forbidden is another name for ReadOnly. When it is true, GetValue leaves the color alone
        /// and DataOperationsAllowed returns false.
        /// </summary>
        public virtual bool IsForbidden
        {
            get
            {
                return ReadOnly;
            }
            set
            {
                ReadOnly = value;
            }
        }

		public string Format { set; get; }

		#region DataMember:      -> s. IBoundControl
		private string _DataMember;

		public string DataMember {
			get { return _DataMember; }
			set { _DataMember = value; }
		}
		#endregion DataMember
		#region TextChangedProcessing
		private bool _TextChangedProcessing;
		private string StoredText;
		private int StoredCaretPosition;

		/// <summary>
		/// Setting true takes a snapshot of the text and caret; setting false restores them if a
		/// snapshot exists. The constructor's first false does nothing because StoredText is still
		/// null, and each later false restores the same snapshot, since it is never cleared.
		/// </summary>
		public bool TextChangedProcessing {
			set {
				if (value) {
					StoredText = Text;
					StoredCaretPosition = SelectionStart;
				} else if (StoredText != null) {
					Text = StoredText;
					SelectionStart = StoredCaretPosition;
				}
				_TextChangedProcessing = value;
			}
			get { return _TextChangedProcessing; }
		}
		#endregion TextChangedProcessing
		#region AutoDisplayValid
		[Description("Enable to set valid/invalid background color automatically depending on validity of current text.")]
		[DefaultValue(false)]
		public bool AutoDisplayValid
		{
			get { return _AutoDisplayValid; }
			// Subscribes or unsubscribes UpdateDisplay on Leave. Setting true twice subscribes
			// twice, and a single false then removes only one of the two.
			set {
				if (value) Leave += UpdateDisplay;
				else       Leave -= UpdateDisplay;
				_AutoDisplayValid = value;

			}
		}

		private bool _AutoDisplayValid;

		/// <summary>
		/// Runs when focus leaves the box. On a parse failure it selects all the text so the user
		/// can retype it, then shows the error color.
		/// </summary>
		protected virtual void UpdateDisplay(object sender, EventArgs e)
		{
			if (ValueValidated()) {
				DisplayAsValid();
			} else {
				SelectAll();
				DisplayAsInvalid();
			}
		}
		#endregion AutoDisplayValid
		#endregion Properties

		public bool IsBound {
			get { return WTForms.IsBound(this); }
		}

		public TypedTextBox() : base() {
			TextChangedProcessing = false;
            InitializeComponent();
			// Both handlers set BackColor from the current state, so whichever of the two events
			// fires last decides the color.
			EnabledChanged  += TypedTextBox_EnabledChanged;
			ReadOnlyChanged += TypedTextBox_ReadOnlyChanged;
		}

		#region Disposing
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components	= new System.ComponentModel.Container();
		}
		#endregion

		private void TypedTextBox_ReadOnlyChanged(object sender, EventArgs e) {
			if (ReadOnly) BackColor = DisabledColor;
			else          BackColor = EnabledColor;
		}

		private void TypedTextBox_EnabledChanged(object sender, EventArgs e) {
			if (Enabled) BackColor = EnabledColor;
			else         BackColor = DisabledColor;
		}

		private void TypedTextBox_BackColorChanged(object sender, EventArgs e) {
		}

		//-------------------
		public DataRow GetCurrentDataRow() {
			if (!IsBound) return null;

            // Assumes the first binding's source is a BindingSource whose current item is a
            // DataRowView. Any other source fails a cast, and an empty list gives a null Current,
            // so reading Row throws.
            var bLC = ((BindingsCollection)DataBindings)[0].DataSource;
			var bC  = (BindingSource)bLC;
			var cR  = (DataRowView)bC.Current;
			var r   = cR.Row;
			return r;
		}

		//## GetValue() ------------------
		public T GetBoundValue() {
			try {
				// Casts the raw column value to T, so a DBNull or null value with a value-type T
				// makes the cast throw.
				return (T) GetBoundValueAsObject();
			} catch ( Exception e ) {
				throw e;
			}
		}

        /// <summary>
        /// On any parse failure it throws TypedTextBoxException with "txt_" removed from the name;
        /// for example, txt_Price gives "Wrong parameter: Price".
        /// </summary>
        public T GetValue() {
            try {
                T val = (T)Parse();
                if (!IsForbidden) DisplayAsValid();
                return val;
            } catch {
                if (!IsForbidden) DisplayAsInvalid();
                throw new TypedTextBoxException("Wrong parameter: " + Name.Replace("txt_", ""));
            }
        }

		/// <summary>
		/// Turns a parse failure into null, so callers cannot tell a failure apart from a Parse
		/// that returned null.
		/// </summary>
		public virtual object GetValueAsObject()
		{
			try {
				T val = GetValue();
				return val;   //if we're here Parse was successfull
			} catch {
				return null;
			}
		}

		public virtual object GetBoundValueAsObject()
		{
			if (!IsBound) return null;

			var r = GetCurrentDataRow();
			var val = r[DataMember];
			return val;
		}

		/// <summary>
		/// Writes through the first binding's WriteValue, which takes the value from the control's
		/// bound property. If refreshValue is true, the value is then read back through WTForms.
		/// </summary>
		public virtual void SetBoundValue(object val, bool refreshValue)
		{
			if (IsBound) {
				((BindingsCollection)DataBindings)[0].WriteValue();  //This gets the control's value and sets it into the data source
				if (refreshValue) RefreshValue();
			}
		}

		//-------------------
		public virtual void UpdateBoundValue() {
			// Parses first, so invalid text throws before anything reaches the data source. A null
			// from GetValueAsObject stands for a parse failure here.
			if (IsBound) {
				var val = GetValueAsObject();
				if ( val == null ) throw new TypedTextBoxException("Null value returned by " + Name);
				SetBoundValue( val, false );
			}
		}

        /// <summary>
        /// True only for an editable box; when checkFocused is true, the box must also have
        /// keyboard focus.
        /// </summary>
        public bool DataOperationsAllowed(bool checkFocused) {
            return (!IsForbidden && (!checkFocused || this.Focused));
        }

		#region Display
		/// <summary>
		/// Reads the bound value back through WTForms before the base repaint.
		/// </summary>
		public override void Refresh() {
			RefreshValue();
			base.Refresh();
		}

		public virtual void RefreshValue()
		{
            WTForms.RefreshBoundValue(this);
		}

		public virtual void DisplayAsValid()
		{
            BackColor = EnabledColor;
		}

		public virtual void DisplayAsInvalid()
		{
            BackColor = ErrorColor;
		}
		#endregion Display

		#region Validation
		private void TypedTextBox_Validated(object sender, EventArgs e)
		{
			DisplayAsValid();
		}

		private void TypedTextBox_Validating(object sender, CancelEventArgs e)
		{
            if (ValueValidated())
            {
                e.Cancel = false;
                DisplayAsValid();
            }
            else
            {
                e.Cancel = true;
                SelectAll();
                DisplayAsInvalid();
            }
		}

		/// <summary>
		/// Parses only to test the text; the value is discarded and the colors are not touched.
		/// </summary>
		public virtual bool ValueValidated() {
			try {
				T val = (T)Parse();
				return true;
			} catch {
				return false;
			}
		}

		/// <summary>
		/// While this base version is in place, ValueValidated returns false and GetValue throws.
		/// </summary>
		protected virtual object Parse() {
			throw new TypedTextBoxException("The method must be overriden!");
		}
		#endregion Validation
	}
}
