namespace FTM.Media.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600")]
        public int FindMediaDialogWidth {
            get {
                return ((int)(this["FindMediaDialogWidth"]));
            }
            set {
                this["FindMediaDialogWidth"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public int FindMediaDialogHeight {
            get {
                return ((int)(this["FindMediaDialogHeight"]));
            }
            set {
                this["FindMediaDialogHeight"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int FindMediaDialogListBy {
            get {
                return ((int)(this["FindMediaDialogListBy"]));
            }
            set {
                this["FindMediaDialogListBy"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("550, 350")]
        public global::System.Drawing.Size RestoreMediaDialogMinSize {
            get {
                return ((global::System.Drawing.Size)(this["RestoreMediaDialogMinSize"]));
            }
            set {
                this["RestoreMediaDialogMinSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("665, 527")]
        public global::System.Drawing.Size RestoreMediaDialogSize {
            get {
                return ((global::System.Drawing.Size)(this["RestoreMediaDialogSize"]));
            }
            set {
                this["RestoreMediaDialogSize"] = value;
            }
        }
    }
}
