namespace FTM.UI.Common.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.Configuration.SettingsProviderAttribute(typeof(FTM.Shared.FtmSettingsProvider))]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int TaskSortColumn {
            get {
                return ((int)(this["TaskSortColumn"]));
            }
            set {
                this["TaskSortColumn"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TaskTabViewColumnWidths {
            get {
                return ((string)(this["TaskTabViewColumnWidths"]));
            }
            set {
                this["TaskTabViewColumnWidths"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int LinksSortColumn {
            get {
                return ((int)(this["LinksSortColumn"]));
            }
            set {
                this["LinksSortColumn"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int FindPlaceDialogWidth {
            get {
                return ((int)(this["FindPlaceDialogWidth"]));
            }
            set {
                this["FindPlaceDialogWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int FindPlaceDialogHeight {
            get {
                return ((int)(this["FindPlaceDialogHeight"]));
            }
            set {
                this["FindPlaceDialogHeight"] = value;
            }
        }
    }
}
