using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using Datos.WTNT.Util;

namespace Datos.WTNT.Controls
{
#if LEFT_OUT_COPY
    [System.Runtime.InteropServices.ComVisible(false)]
    public class TypedTextBox<T> : WTTextBox, IBoundControl
    {
        /// <summary>
        /// Shared by every TypedTextBox&lt;T&gt; of the same T.
        /// </summary>
        static private Color ErrorColor = Color.Pink;
        static private Color EnabledColor = SystemColors.Window;
        static private Color DisabledColor = SystemColors.Control;

        private System.ComponentModel.IContainer components;

        private string _DataMember;
        /// <summary>
        /// Backed by ReadOnly, so setting it also fires ReadOnlyChanged and swaps the background
        /// colour.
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
        public string Format { get; set; }

        public string DataMember
        {
            get
            {
                return _DataMember;
            }
            set
            {
                _DataMember = value;
            }
        }

        private String StoredText;
        private int StoredCaretPosition;

        private bool _TextChangedProcessing;        
        public bool TextChangedProcessing { 
            get{
                return _TextChangedProcessing;
            } 
            set{
                // true takes a snapshot of the text and caret; false puts that snapshot back. Both
                // happen before the flag changes, so a reader of TextChangedProcessing sees the
                // old state while this runs.
                if (value)
	            {
                    StoredText = this.Text;
                    StoredCaretPosition = this.SelectionStart;
	            }
                else
                {
                    // Guards against a false assignment arriving before any true one, which would
                    // otherwise write a null text.
                    if (StoredText != null)
                    {
                        this.Text = StoredText;
                        this.SelectionStart = StoredCaretPosition;
                    }
                }
                _TextChangedProcessing = value; 
            }
        }
        private bool _AutoDisplayValid;
        [System.ComponentModel.DefaultValue(false),
        System.ComponentModel.Description("Enable to set valid/invalid background color automatically depending on validity of current text.")]
        public bool AutoDisplayValid
        {
            get
            {
                return _AutoDisplayValid;
            }
            set
            {
                // Each true assignment adds one more Leave subscription and each false removes
                // one, so the setter is not idempotent.
                if (value)
                {
                    this.Leave += UpdateDisplay;    //on focus lost
                }
                else
                {
                    this.Leave -= UpdateDisplay;    //on focus lost
                }
                _AutoDisplayValid = value;
            }
        }
        protected virtual void UpdateDisplay(Object sender, System.EventArgs e)
        {
            if (ValueValidated())
            {
                DisplayAsValid();
            }
            else
            {
                // Selecting all the text lets the user overwrite the bad entry in one go.
                this.SelectAll();
                DisplayAsInvalid();
            }
        }
        
        /// <summary>
        /// Determines whether DataBinding has been set.
        /// </summary>
        /// <value>true if this TypedTextBox has been data-bound</value>
        public bool IsBound
        {
            get
            {
                return WTForms.IsBound(this);
            }
        }

        /// <summary>
        /// Setting the flag to false here restores nothing, because no text has been stored yet.
        /// </summary>
        public TypedTextBox()
        {
            TextChangedProcessing = false;

            InitializeComponent();

            // These keep the background in step with Enabled and ReadOnly. Whichever of the two
            // changes last decides the colour.
            EnabledChanged += TypedTextBox_EnabledChanged;
            ReadOnlyChanged += TypedTextBox_ReadOnlyChanged;
        }

        void TypedTextBox_ReadOnlyChanged(object sender, EventArgs e)
        {
            if (this.ReadOnly)
            {
                BackColor = DisabledColor;
            }
            else
            {
                BackColor = EnabledColor;
            }
        }

        void TypedTextBox_EnabledChanged(object sender, EventArgs e)
        {
            if (this.Enabled)
            {
                BackColor = EnabledColor;
            }
            else
            {
                BackColor = DisabledColor;
            }
        }
        void TypedTextBox_BackColorChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Obtains the DataRow bound to this TypedTextBox.
        /// </summary>
        /// <returns>the current DataRow which contains the DataMember bound to this TypedTextBox</returns>
        public DataRow GetCurrentDataRow()
        {
            if (!IsBound)
                return null;
            // Expects the first binding to come from a BindingSource whose Current is a
            // DataRowView. Any other source fails the cast, and a null Current fails when reading
            // Row.
            return ((DataRowView)((BindingSource)DataBindings[0].DataSource).Current).Row;
        }

        /// <summary>
        /// Obtains the DataMember bound to this TypedTextBox from its DataSource.
        /// <para/>The value is NOT the one that might have been modified by the user and not yet validated. 
        /// </summary>
        /// <returns>the bound value</returns>
        public T GetBoundValue()
        {
            T value;
            try
            {
                value = (T)GetBoundValueAsObject();
            }
            catch (Exception e)
            {
                throw e;
            }
            return value;
        }
        /// <summary>
        /// Throws a TypedTextBoxException if something is wrong.
        /// A pink background color when error.
        /// </summary>
        /// <returns>the parsed value</returns>
        public T GetValue()
        {
            T value;
            try
            {
                value = (T)Parse();
                // A read-only box keeps its disabled background and never turns pink or back.
                if (!IsForbidden)
                {
                    DisplayAsValid();
                }
            }
            catch
            {
                if (!IsForbidden)
                {
                    DisplayAsInvalid();
                }
                // The "txt_" prefix is removed from the control name for the message, so
                // "txt_Price" gives "Wrong parameter: Price".
                throw new TypedTextBoxException("Wrong parameter: " + this.Name.Replace("txt_", ""));
            }
            return value;
        }
        /// <summary>
        /// Returns null if something goes wrong. No error dialog.
        /// </summary>
        /// <returns>the parsed value, or null</returns>
        public virtual object GetValueAsObject()
        {
            T value;
            object objValue;
            try
            {
                value = GetValue();
                objValue = value;
            }
            catch
            {
                objValue = null;
            }
            return objValue;
        }

        /// <summary>
        /// Gets the value from the DataSource.
        /// <para/>The value is NOT the one that might have been modified by the user and not yet validated.
        /// </summary>
        /// <returns>the value of the DataMember in its DataSource</returns>
        public virtual object GetBoundValueAsObject()
        {
            if (!IsBound)
                return null;
            return GetCurrentDataRow()[DataMember];
        }
        /// <summary>
        /// Writes the current value of this TypedTextBox into the DataSource through its binding.
        /// <para/>To refresh this TypedTextBox from the DataSource afterwards, turn refreshValue on.
        /// </summary>
        /// <param name="val">the value</param>
        /// <param name="refreshValue">true to also refresh the current value of this TypedTextBox, false otherwise</param>
        public virtual void SetBoundValue(Object val, bool refreshValue)
        {
            // The val argument is not used. WriteValue pushes whatever the first binding currently
            // holds from the control into the data source.
            if (IsBound)
            {
                DataBindings[0].WriteValue();
                if (refreshValue)
                    RefreshValue();
            }
        }

        /// <summary>
        /// Validates and recomputes the value. The current value of this TypedTextBox will be written into the DataSource.
        /// <para/>A correct value must be set before calling this method or an exception will be generated.
        /// </summary>
        public virtual void UpdateBoundValue()
        {
            if (IsBound)
            {
                // GetValueAsObject also colours the box, so a bad value turns it pink before the
                // exception below.
                Object value = GetValueAsObject();

                if (value == null)
                    throw new TypedTextBoxException("Null value returned by " + this.Name);
                SetBoundValue(value, false);
            }
        }

        /// <summary>
        /// A read-only box never allows data operations. With checkFocused it also requires that
        /// this box has the focus.
        /// </summary>
        public bool DataOperationsAllowed(bool checkFocused)
        {
            if (!IsForbidden)
                if (checkFocused)
                    return Focused;
                else
                    return true;
            else
                return false;
        }
        /// <summary>
        /// Forces and refreshes control bindings. The values of the data sources will be written on the controls displays.
        /// <para/>Not to be confused with control.Refresh() that is another thing.
        /// </summary>
        public override void Refresh()
        {
            // The bound value is reloaded before the repaint, so the repaint shows the data
            // source's value.
            RefreshValue();
            base.Refresh();
        }

        /// <summary>
        /// Updates the value shown by this TypedTextBox from the DataSource.
        /// </summary>
        public virtual void RefreshValue()
        {
            WTForms.RefreshBoundValue(this);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public virtual void DisplayAsValid()
        {
            BackColor = EnabledColor;
        }
        public virtual void DisplayAsInvalid()
        {
            BackColor = ErrorColor;
        }

        private void TypedTextBox_Validated(object sender, EventArgs e)
        {
            DisplayAsValid();
        }
        private void TypedTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (ValueValidated())
            {
                // Cancelling the Validating event keeps the focus in the box until the text
                // parses.
                e.Cancel = false;
                DisplayAsValid();
            }
            else
            {
                e.Cancel = true;
                this.SelectAll();
                DisplayAsInvalid();
            }
        }

        /// <summary>
        /// Determines whether the current content of this TypedTextBox is valid.
        /// </summary>
        /// <returns>true if the current text is valid, false otherwise</returns>
        public virtual bool ValueValidated()
        {
            try
            {
                // The result is only used to test the cast, so an object Parse cannot turn into T
                // counts as invalid.
                T value = (T)Parse();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Each concrete box must override this. With the base version every text is invalid and
        /// GetValue always throws.
        /// </summary>
        protected virtual object Parse()
        {
            throw new TypedTextBoxException("The method must be overriden!");
        }
    }
#endif
    [System.Runtime.InteropServices.ComVisible(false)]
    public class TypedTextBoxException : Exception
    {
        public TypedTextBoxException() : base("TypedTextBox failed") {}
        public TypedTextBoxException(String message) : base(message) {}  
        public TypedTextBoxException(String message, Exception innerException): base(message, innerException) {}
    }
}
