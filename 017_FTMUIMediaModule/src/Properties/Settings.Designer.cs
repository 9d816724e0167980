namespace FTM.UI.MediaModule.Properties {


    /// <summary>
    /// The part's user settings; the program reloads, upgrades and saves them with the others.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MediaCollectionListIndexOpen {
            get {
                return ((bool)(this["MediaCollectionListIndexOpen"]));
            }
            set {
                this["MediaCollectionListIndexOpen"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int MediaCollectionIndexSplitDistance {
            get {
                return ((int)(this["MediaCollectionIndexSplitDistance"]));
            }
            set {
                this["MediaCollectionIndexSplitDistance"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int MediaCollectionVerticalPanelSize {
            get {
                return ((int)(this["MediaCollectionVerticalPanelSize"]));
            }
            set {
                this["MediaCollectionVerticalPanelSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MediaDetailsBottomPanelOpen {
            get {
                return ((bool)(this["MediaDetailsBottomPanelOpen"]));
            }
            set {
                this["MediaDetailsBottomPanelOpen"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int MediaDetailsPanelSize {
            get {
                return ((int)(this["MediaDetailsPanelSize"]));
            }
            set {
                this["MediaDetailsPanelSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int MediaDetailsVerticalPanelSize {
            get {
                return ((int)(this["MediaDetailsVerticalPanelSize"]));
            }
            set {
                this["MediaDetailsVerticalPanelSize"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool PeopleIndexColorCoding {
            get {
                return ((bool)(this["PeopleIndexColorCoding"]));
            }
            set {
                this["PeopleIndexColorCoding"] = value;
            }
        }

    }
}
