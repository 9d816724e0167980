namespace FTM.UI.Common.Properties {
    
    
    /// <summary>
    /// The date entry and display choices of the Dates tab of Preferences.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.Configuration.SettingsProviderAttribute(typeof(FTM.Shared.FtmSettingsProvider))]
    public sealed partial class DateSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static DateSettings defaultInstance = ((DateSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new DateSettings())));
        
        public static DateSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AlreadyAskedAboutAncientFormat {
            get {
                return ((bool)(this["AlreadyAskedAboutAncientFormat"]));
            }
            set {
                this["AlreadyAskedAboutAncientFormat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DateAncientFormat {
            get {
                return ((int)(this["DateAncientFormat"]));
            }
            set {
                this["DateAncientFormat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DateDisplayDayFormat {
            get {
                return ((int)(this["DateDisplayDayFormat"]));
            }
            set {
                this["DateDisplayDayFormat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DateDisplayFullFormat {
            get {
                return ((int)(this["DateDisplayFullFormat"]));
            }
            set {
                this["DateDisplayFullFormat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DateDisplayMonthFormat {
            get {
                return ((int)(this["DateDisplayMonthFormat"]));
            }
            set {
                this["DateDisplayMonthFormat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DateDisplaySeperator {
            get {
                return ((int)(this["DateDisplaySeperator"]));
            }
            set {
                this["DateDisplaySeperator"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DateDoubleDateYear {
            get {
                return ((int)(this["DateDoubleDateYear"]));
            }
            set {
                this["DateDoubleDateYear"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DateInputFormat {
            get {
                return ((int)(this["DateInputFormat"]));
            }
            set {
                this["DateInputFormat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DateInputFormatDefaultSet {
            get {
                return ((bool)(this["DateInputFormatDefaultSet"]));
            }
            set {
                this["DateInputFormatDefaultSet"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DateLabelAbt {
            get {
                return ((string)(this["DateLabelAbt"]));
            }
            set {
                this["DateLabelAbt"] = value;
            }
        }
    }
}
