/*
 * Hosts an ActiveX component from AxWTCOMPLib in a WinForms UserControl, docked to fill it, and
 * passes its value, changed mark and enabled state through to it. Settings reach the component as
 * WTComp_Action objects: each is created, typed WTComp_Set, given key/value pairs with set, then
 * executed by run.
 */
using AxWTCOMPLib;
using WTCOMPLib;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Datos.WTNT.Util.Controls
{
    public class AxWTComp : UserControl
    {
        private IContainer components; //обязательная переменная конструктора

        /// <summary>
        /// When sited in design mode the constructor returns before InitializeComponent, so
        /// axWTCompObject is never created.
        /// </summary>
        public AxWTComp() {
            if (this.Site != null && this.Site.DesignMode) return; //требуется при вызове из VB6

            InitializeComponent();

            // Pushes the inherited Control.Enabled state through the Enabled setter below, so the
            // component's interaction flags match it from the start.
            Enabled = base.Enabled;
        }

        protected AxWTCOMPLib.AxWTComp axWTCompObject;
                
        protected bool _Enabled = true;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Setting a value also clears the component's changed mark through isDirty, so a freshly
        /// loaded value does not count as an edit.
        /// </summary>
        public virtual object Value { 
            get { 
                return axWTCompObject.value;
            }

            set { 
                axWTCompObject.value = value;
                isDirty = false;
            }
        }

        public void SetBackgroundColor() {
        	WTCOMPLib.WTComp_Action myAction = new WTCOMPLib.WTComp_ActionClass();
            myAction.type(WTCOMPLib.tagWTCompActionType.WTComp_Set);

            const int disabledBackgroundColor = 0xD4D0C8;
            const int enabledBackgroundColor = 0xC8D0D4;

            myAction.set("ActiveXDisplay_BackgroundColor", disabledBackgroundColor);
        	myAction.set("ActiveXDisplay_BackgroundColor", enabledBackgroundColor);
            axWTCompObject.run(myAction);
        }

        public void showMainWindow() {
            axWTCompObject.showMainWindow();
        }

        public bool isDirty {
            get {
                return axWTCompObject.isDirty();
            }

            set {
                axWTCompObject.markAsChanged(value);
            }
        }

        /// <summary>
        /// Hides Control.Enabled rather than overriding it: it stores the flag and sends
        /// Interaction_Flags to the component, 0 when enabled and WTComp_Int_Highlight when
        /// disabled, without touching the base property.
        /// </summary>
        public bool Enabled {
            get {
                return _Enabled;
            }

            set {

                _Enabled = value;

                WTCOMPLib.WTComp_Action myAction = new WTCOMPLib.WTComp_ActionClass();
                myAction.type(WTCOMPLib.tagWTCompActionType.WTComp_Set);
                if (_Enabled) {
                    myAction.set("Interaction_Flags", 0);
                }
                else {
                    myAction.set("Interaction_Flags", WTCOMPLib.tagWTCompConfig_DisplayFlags.WTComp_Int_Highlight);
                }

                axWTCompObject.run(myAction);

            }
        } //bool Enabled

        #region Код, автоматически созданный конструктором компонентов
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AxWTComp));
            this.axWTCompObject = new AxWTCOMPLib.AxWTComp();
            ((System.ComponentModel.ISupportInitialize)(this.axWTCompObject)).BeginInit();
            this.SuspendLayout();
            // 
            // axWTCompObject
            // 
            this.axWTCompObject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axWTCompObject.Location = new System.Drawing.Point(0, 0);
            this.axWTCompObject.Name = "axWTCompObject";
            this.axWTCompObject.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWTCompObject.OcxState")));
            this.axWTCompObject.Size = new System.Drawing.Size(148, 148);
            this.axWTCompObject.TabIndex = 0;
            // 
            // AxWTComp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.axWTCompObject);
            this.Name = "AxWTComp";
            this.Size = new System.Drawing.Size(148, 148);
            ((System.ComponentModel.ISupportInitialize)(this.axWTCompObject)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    } 
}
