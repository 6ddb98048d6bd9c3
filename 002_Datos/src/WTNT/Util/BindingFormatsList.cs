/*
 * List of control-to-field pairings that creates WinForms data bindings against one binding
 * source. Bind picks the bound property from each control's type (Checked, CheckedValue,
 * SelectedValue, Image, Value or Text) and adds the binding. UnBind removes every binding from
 * those controls. The Changed flag is set by AnyControlChanged when it is wired to control events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Datos.WTNT.Util.Controls;
using Datos.WTNT.Controls;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public class BindingFormatsList : List<BindingFormat>
    {
        public bool Changed;

        public BindingFormatsList() : base() {}
        public BindingFormatsList(IEnumerable<BindingFormat> collection) : base(collection) { }
        public BindingFormatsList(int capacity) : base(capacity) { }

        /// <summary>
        /// Changed is only ever set to true here. Clearing it is left to the caller.
        /// </summary>
        public void AnyControlChanged(object sender, EventArgs e)
        {
            Changed = true;
        }

        public void Bind(object bindingSource)
        {
            foreach (BindingFormat cb in this)
            {
                try
                {
                    // The order matters: the specific control types are tested before TextBox and
                    // the final catch-all Text binding.
                    if (cb.Ctrl is CheckBox)
                        cb.Ctrl.DataBindings.Add("Checked", bindingSource, cb.FieldName, true);
                    else if (cb.Ctrl is IntEnumRadioButton || cb.Ctrl is ShortEnumRadioButton)
                        cb.Ctrl.DataBindings.Add("CheckedValue", bindingSource, cb.FieldName, false);
                    else if (cb.Ctrl is ComboBox || cb.Ctrl is WTComboBox || cb.Ctrl is MultiColumnComboBox)
                    {
                        cb.Ctrl.DataBindings.Add("SelectedValue", bindingSource, cb.FieldName, true);
                    }
                    else if (cb.Ctrl is PictureBox)
                    {
                        cb.Ctrl.DataBindings.Add("Image", bindingSource, cb.FieldName, false);
                    }
                    else if (cb.Ctrl is AxWTComp)
                        cb.Ctrl.DataBindings.Add("Value", bindingSource, cb.FieldName, false);
                    else if (cb.Ctrl is TextBox)
                    {
                        Binding binding = new Binding("Text", bindingSource, cb.FieldName, true,
                            DataSourceUpdateMode.OnPropertyChanged, cb.Default, cb.Format);
                        cb.Ctrl.DataBindings.Add(binding);
                        // 32767 is the TextBox default MaxLength, so the limit is applied only
                        // when the entry asks for a different one.
                        if (32767 != cb.MaxLength)
                            ((TextBox)cb.Ctrl).MaxLength = cb.MaxLength;

                    }
                    else
                    {
                        Binding binding = new Binding("Text", bindingSource, cb.FieldName, true,
                            DataSourceUpdateMode.OnPropertyChanged, cb.Default, cb.Format);
                        cb.Ctrl.DataBindings.Add(binding);
                    }
                    if(cb.Ctrl is IBoundControl)
                        ((IBoundControl)cb.Ctrl).DataMember = cb.FieldName;
                    // DataBindings[0] is the first binding on the control, which is the one added
                    // above when the control had no bindings before.
                    if (cb.Default != null)
                        cb.Ctrl.DataBindings[0].DataSourceNullValue = cb.Default;
                }
                catch (ArgumentException e)
                {
                    // An ArgumentException from adding a binding, such as an unknown field name,
                    // is logged and the loop moves on to the next control.
                    WTDebug.Exception2Console(e);
                }
            }
        }

        public void UnBind()
        {
            // This removes every binding on each control, including any not added by Bind.
            foreach (BindingFormat cb in this)
                cb.Ctrl.DataBindings.Clear();
        }
    }
}
