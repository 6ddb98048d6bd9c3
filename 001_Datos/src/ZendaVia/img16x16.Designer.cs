namespace Datos.ZendaVia
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class img16x16
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal img16x16() {
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Datos.ZendaVia.img16x16", typeof(img16x16).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        internal static System.Drawing.Bitmap btnAssign {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "btnAssign": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btnClearPos {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "btnClearPos": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btnDel {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "btnDel": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btnDown {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "btnDown": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btnEdit {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "btnEdit": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btnExport {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "btnExport": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btnHelp {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "btnHelp": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btnImport {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "btnImport": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btnMatchNone {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "btnMatchNone": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btnNew {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "btnNew": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btnNext {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "btnNext": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btnPrev {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "btnPrev": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btnPrint {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "btnPrint": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btnSave {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "btnSave": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btnSWin {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "btnSWin": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btnUp {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "btnUp": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btnWizard {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "btnWizard": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btnZoom {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "btnZoom": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ExecCmd {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "ExecCmd": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Filter {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "Filter": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap linkedTables {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "linkedTables": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap open_16x16 {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "open_16x16": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap picMatchNoneFalse {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "picMatchNoneFalse": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap PresettingExport {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "PresettingExport": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ShowAdditionalDown {
            get {
                object obj = new System.Drawing.Bitmap(16, 16) /* "ShowAdditionalDown": img16x16.resx is missing, blank placeholder */;
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
