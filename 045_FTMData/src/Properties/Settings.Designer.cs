namespace FTM.Data.Properties {
    
    
    [global::System.Configuration.SettingsProviderAttribute(typeof(ProjectSettingsProvider))]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        public Settings() {
            this._Init();
        }
        
        private void _Init() {
            this.PropertyChanged += new global::System.ComponentModel.PropertyChangedEventHandler(this.PropertyChangedEventHandler);
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool FilePrivitized {
            get {
                return ((bool)(this["FilePrivitized"]));
            }
            set {
                this["FilePrivitized"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Nullable<global::System.Guid> ProjectID {
            get {
                return ((global::System.Nullable<global::System.Guid>)(this["ProjectID"]));
            }
            set {
                this["ProjectID"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("n/a")]
        public string FileBackupDate {
            get {
                return ((string)(this["FileBackupDate"]));
            }
            set {
                this["FileBackupDate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public global::FTM.Shared.SubmitterInfo SubmitterInfo {
            get {
                return ((global::FTM.Shared.SubmitterInfo)(this["SubmitterInfo"]));
            }
            set {
                this["SubmitterInfo"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PeopleCollectionFactsToShow {
            get {
                return ((string)(this["PeopleCollectionFactsToShow"]));
            }
            set {
                this["PeopleCollectionFactsToShow"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PlaceCollectionFactsToShow {
            get {
                return ((string)(this["PlaceCollectionFactsToShow"]));
            }
            set {
                this["PlaceCollectionFactsToShow"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PeCoFactTypes {
            get {
                return ((string)(this["PeCoFactTypes"]));
            }
            set {
                this["PeCoFactTypes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SortOptions {
            get {
                return ((string)(this["SortOptions"]));
            }
            set {
                this["SortOptions"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TreeVaultAccount {
            get {
                return ((string)(this["TreeVaultAccount"]));
            }
            set {
                this["TreeVaultAccount"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastTreeVaultLogin {
            get {
                return ((string)(this["LastTreeVaultLogin"]));
            }
            set {
                this["LastTreeVaultLogin"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastFileLocationURI {
            get {
                return ((string)(this["LastFileLocationURI"]));
            }
            set {
                this["LastFileLocationURI"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastMachine {
            get {
                return ((string)(this["LastMachine"]));
            }
            set {
                this["LastMachine"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Nullable<bool> TreeVaultAutoBackup {
            get {
                return ((global::System.Nullable<bool>)(this["TreeVaultAutoBackup"]));
            }
            set {
                this["TreeVaultAutoBackup"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Nullable<bool> TreeVaultIncludeMedia {
            get {
                return ((global::System.Nullable<bool>)(this["TreeVaultIncludeMedia"]));
            }
            set {
                this["TreeVaultIncludeMedia"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool TreeVaultMediaStartSyncing {
            get {
                return ((bool)(this["TreeVaultMediaStartSyncing"]));
            }
            set {
                this["TreeVaultMediaStartSyncing"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool TreeVaultDisplayIsOfflineNotification {
            get {
                return ((bool)(this["TreeVaultDisplayIsOfflineNotification"]));
            }
            set {
                this["TreeVaultDisplayIsOfflineNotification"] = value;
            }
        }
        
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }

        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }

        private void PropertyChangedEventHandler(object sender, global::System.ComponentModel.PropertyChangedEventArgs e) {
            try {
                // saves the settings immediately whenever a user setting value changes.
                (sender as global::System.Configuration.ApplicationSettingsBase).Save();
            } 
            catch (global::System.Exception) 
            {
            }
        }
    }
}
