/*
 * Applies translated captions, tooltips and help-context markers from a WTLanguage to a WinForms
 * control tree. Every Translate overload funnels into the five-argument one and fills in defaults:
 * the lookup object is the container control's Name, the entry name is the control's Name,
 * children are left out and the /T tag switch is on. That method translates the control itself,
 * then walks DataGridView columns, ToolStrip items or nested controls. Each element goes to
 * DoTranslate, which looks up Application+Object+Name in WTLang and writes the result back.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using NLog;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public class FormTranslator : IFormTranslator, ITranslator
    {
        private static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Root of the parameterless Translate, and the source of the default Object part of every
        /// lookup key.
        /// </summary>
        public ContainerControl _containerControl { get; set; }
        /// <summary>
        /// When null, tooltips are left alone; when set, it also switches on ToolTipText for
        /// columns and items.
        /// </summary>
        public ToolTip _tooltip;
        public WTLanguage WTLang;

        public FormTranslator(WTLanguage _WTLang, ContainerControl containerControl)
            : this(_WTLang, containerControl, null)
        {
        }

        public FormTranslator(WTLanguage _WTLang, ContainerControl containerControl, ToolTip myToolTip)
        {
            this.WTLang = _WTLang;
            this._containerControl = containerControl;
            this._tooltip = myToolTip;
        }

        /// <summary>
        /// Translates the whole container and its descendants, but only elements whose Tag contains
        /// /T.
        /// </summary>
        public void Translate()
        {
            Translate(this._containerControl, true, true);
        }

        public void Translate(Control ctrl)
        {
            Translate(ctrl, ctrl.Name);
        }

        public void Translate(Control ctrl, bool translateChildren)
        {
            Translate(ctrl, ctrl.Name, translateChildren);
        }

        public void Translate(Control ctrl, bool translateChildren, bool useTSwitch)
        {
            Translate(ctrl, ctrl.Name, translateChildren, useTSwitch);
        }

        public void Translate(Control ctrl, String name)
        {
            Translate(ctrl, this._containerControl.Name, name);
        }

        public void Translate(Control ctrl, String name, bool translateChildren)
        {
            Translate(ctrl, this._containerControl.Name, name, translateChildren);
        }

        public void Translate(Control ctrl, String name, bool translateChildren, bool useTSwitch)
        {
            Translate(ctrl, this._containerControl.Name, name, translateChildren, useTSwitch);
        }

        public void Translate(Control ctrl, String obj, String name)
        {
            Translate(ctrl, obj, name, false);
        }

        public void Translate(Control ctrl, String obj, String name, bool translateChildren)
        {
            Translate(ctrl, obj, name, translateChildren, true);
        }

        public void Translate(Control ctrl, String obj, String name, bool translateChildren, bool useTSwitch)
        {
            // With the switch on, only elements whose Tag text contains /T in any letter case are
            // translated: Tag "/t/H3" qualifies, a null Tag does not. With the switch off,
            // everything is translated. Children are still visited when the parent itself is
            // skipped.
            if ((useTSwitch && ctrl.Tag != null && ctrl.Tag.ToString().ToUpper().Contains("/T")) || !(useTSwitch))
            {
                DoTranslate(ctrl, obj, name);
            }
            if (translateChildren)
            {
                //Datagridview - add any task regarding columns here
                if (ctrl is DataGridView)
                {
                    // Grids and strips only have their columns or items handled; their child
                    // controls are not recursed into.
                    foreach (DataGridViewColumn column in ((DataGridView)ctrl).Columns)
                    {
                        if ((useTSwitch && column.Tag != null && column.Tag.ToString().ToUpper().Contains("/T")) || !(useTSwitch))
                        {
                            DoTranslate(column, obj, column.Name);
                        }
                    }
                }
                    //ToolStrip and StatusStrips
                else if (ctrl is ToolStrip)
                {
                    foreach (ToolStripItem ctrltsi in ((ToolStrip)ctrl).Items)
                    {
                        if ((useTSwitch && ctrltsi.Tag != null && ctrltsi.Tag.ToString().ToUpper().Contains("/T")) || !(useTSwitch))
                        {
                            DoTranslate(ctrltsi, obj, ctrltsi.Name);
                        }
                    }
                }
                else if (ctrl is StatusStrip)
                {
                    foreach (ToolStripItem ctrltsi in ((StatusStrip)ctrl).Items)
                    {
                        if ((useTSwitch && ctrltsi.Tag != null && ctrltsi.Tag.ToString().ToUpper().Contains("/T")) || !(useTSwitch))
                        {
                            DoTranslate(ctrltsi, obj, ctrltsi.Name);
                        }
                    }
                }
                    //Handles buttons, text boxes, and other items
                else
                {
                    // The same obj is passed down, so every nested control is looked up under the
                    // top-level object name, not under its own parent's name.
                    foreach (Control c in ctrl.Controls)
                    {
                        this.Translate(c, obj, c.Name, translateChildren, useTSwitch);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the caption, tooltip and help context of one column, tool strip item or control
        /// from its WTLang entry. An element with no entry keeps its current text.
        /// </summary>
        private void DoTranslate(object ctrl, string obj, string name)
        {
            string originalText = null;
            try
            {
                if (ctrl is DataGridViewColumn)
                {
                    originalText = ((DataGridViewColumn)ctrl).HeaderText;
                }
                if (ctrl is ToolStripItem)
                {
                    originalText = ((ToolStripItem)ctrl).Text;
                }
                if (ctrl is Control)
                {
                    originalText = ((Control)ctrl).Text;
                }
            }
            catch { }



            try
            {
                // This GetEntry overload throws WTRecordNotFoundException when the key is missing;
                // that exception is caught below, so the element is left untouched.
                WTLanguageEntry wTLanguageEntry = this.WTLang.GetEntry(this.WTLang.AppName, obj, name);
                String txt = wTLanguageEntry.Caption;
                String tt = wTLanguageEntry.ToolTip;

                // Appended to the existing Tag: Tag "/T" with help context 12 becomes "/T/H12",
                // and a null Tag becomes just "/H12". Each repeated translation appends another
                // marker.
                String hci = "/H" + wTLanguageEntry.HelpContextId.ToString();

                if (ctrl is DataGridViewColumn)
                {
                    ((DataGridViewColumn)ctrl).HeaderText = txt;
                    ((DataGridViewColumn)ctrl).Tag += hci;
                    // Columns and items carry their own ToolTipText, so the ToolTip component only
                    // acts as the switch here.
                    if (this._tooltip != null)
                    {
                        ((DataGridViewColumn)ctrl).ToolTipText = tt;
                    }
                }
                else if (ctrl is ToolStripItem)
                {
                    ((ToolStripItem)ctrl).Text = txt;
                    ((ToolStripItem)ctrl).Tag += hci;
                    if (this._tooltip != null)
                    {
                        ((ToolStripItem)ctrl).ToolTipText = tt;
                    }
                }
                else if (ctrl is Control)
                {
                    ((Control)ctrl).Text = txt;
                    ((Control)ctrl).Tag += hci;
                    if (this._tooltip != null)
                    {
                        this._tooltip.SetToolTip((Control)ctrl, tt);
                    }
                }
            }
            catch (WTRecordNotFoundException)
            {
            }
            catch (System.Exception exc)
            {
                // Other failures are only reported to the console and do not stop the walk over
                // the remaining elements.
                WTDebug.Exception2Console(exc);
            }
        }
    }
}
