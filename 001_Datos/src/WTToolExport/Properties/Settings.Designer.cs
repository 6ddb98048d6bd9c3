namespace Datos.WTToolExport.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int dgvTools_SortedColumnIndex {
            get {
                return ((int)(this["dgvTools_SortedColumnIndex"]));
            }
            set {
                this["dgvTools_SortedColumnIndex"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int dgvToolLists_SortedColumnIndex {
            get {
                return ((int)(this["dgvToolLists_SortedColumnIndex"]));
            }
            set {
                this["dgvToolLists_SortedColumnIndex"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int dgvMachines_SortedColumnIndex {
            get {
                return ((int)(this["dgvMachines_SortedColumnIndex"]));
            }
            set {
                this["dgvMachines_SortedColumnIndex"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int dgvTools_SortOrder {
            get {
                return ((int)(this["dgvTools_SortOrder"]));
            }
            set {
                this["dgvTools_SortOrder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int dgvToolLists_SortOrder {
            get {
                return ((int)(this["dgvToolLists_SortOrder"]));
            }
            set {
                this["dgvToolLists_SortOrder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int dgvMachines_SortOrder {
            get {
                return ((int)(this["dgvMachines_SortOrder"]));
            }
            set {
                this["dgvMachines_SortOrder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ToolSelectionForm_AutoFilter {
            get {
                return ((bool)(this["ToolSelectionForm_AutoFilter"]));
            }
            set {
                this["ToolSelectionForm_AutoFilter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ToolListSelectionForm_AutoFilter {
            get {
                return ((bool)(this["ToolListSelectionForm_AutoFilter"]));
            }
            set {
                this["ToolListSelectionForm_AutoFilter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MachineSelectionForm_AutoFilter {
            get {
                return ((bool)(this["MachineSelectionForm_AutoFilter"]));
            }
            set {
                this["MachineSelectionForm_AutoFilter"] = value;
            }
        }
    }
}
