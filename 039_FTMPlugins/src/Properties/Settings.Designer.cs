namespace FTM.Plugins.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    [global::System.Configuration.SettingsGroupNameAttribute("Plugins.Settings")]
    [global::System.Configuration.SettingsProviderAttribute(typeof(FTM.Shared.FtmSettingsProvider))]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// The master plug-in list, an XML document with a &lt;plugins&gt; root.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<plugins></plugins>")]
        public string Plugins {
            get {
                return ((string)(this["Plugins"]));
            }
            set {
                this["Plugins"] = value;
            }
        }
    }
}
