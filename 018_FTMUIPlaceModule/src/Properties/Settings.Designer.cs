namespace FTM.UI.PlaceModule.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    [global::System.Configuration.SettingsGroupNameAttribute("Place.Settings")]
    [global::System.Configuration.SettingsProviderAttribute(typeof(FTM.Shared.FtmSettingsProvider))]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool PlaceCollectionListIndexOpen {
            get {
                return ((bool)(this["PlaceCollectionListIndexOpen"]));
            }
            set {
                this["PlaceCollectionListIndexOpen"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int PlaceCollectionVerticalPanelSize {
            get {
                return ((int)(this["PlaceCollectionVerticalPanelSize"]));
            }
            set {
                this["PlaceCollectionVerticalPanelSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PlacesLinksViewExpandOnLoad {
            get {
                return ((bool)(this["PlacesLinksViewExpandOnLoad"]));
            }
            set {
                this["PlacesLinksViewExpandOnLoad"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public int PlaceCollectionIndexSplitDistance {
            get {
                return ((int)(this["PlaceCollectionIndexSplitDistance"]));
            }
            set {
                this["PlaceCollectionIndexSplitDistance"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public string PlacesPersonFactsViewExpandOnLoad {
            get {
                return ((string)(this["PlacesPersonFactsViewExpandOnLoad"]));
            }
            set {
                this["PlacesPersonFactsViewExpandOnLoad"] = value;
            }
        }
        public Settings() {
            System.Windows.Forms.Application.ApplicationExit += Application_ApplicationExit;
        }
        
        private void Application_ApplicationExit(object sender, System.EventArgs e) {
            System.Threading.Mutex mutex = new System.Threading.Mutex(false, "SettingsSave");
            mutex.WaitOne();
            try {
                this.Save();
            }
            catch (System.Exception) {
            }
            finally {
                mutex.ReleaseMutex();
            }
        }
    }
}
