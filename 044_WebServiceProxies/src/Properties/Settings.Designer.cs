namespace WebServiceProxies.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.7.0.0")]
    [global::System.Configuration.SettingsProviderAttribute(typeof(global::FTM.Shared.FtmSettingsProvider))]
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings _defaultInstance = ((Settings)(global::System.Configuration.SettingsBase.Synchronized(new Settings())));

        public Settings()
        {
            global::System.Windows.Forms.Application.ApplicationExit += new global::System.EventHandler(Application_ApplicationExit);
        }

        private void Application_ApplicationExit(object sender, global::System.EventArgs e)
        {
            global::System.Threading.Mutex saveMutex = new global::System.Threading.Mutex(false, "SettingsSave");
            saveMutex.WaitOne();
            try
            {
                Save();
            }
            catch (global::System.Exception)
            {
            }
            finally
            {
                saveMutex.ReleaseMutex();
            }
        }

        public static Settings Default
        {
            get
            {
                return _defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FSUN
        {
            get
            {
                return ((string)(this["FSUN"]));
            }
            set
            {
                this["FSUN"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FSPD
        {
            get
            {
                return ((string)(this["FSPD"]));
            }
            set
            {
                this["FSPD"] = value;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://service.services.example/ohanaservice/tokenservice.svc")]
        public string TokenServiceEndpoint
        {
            get
            {
                return ((string)(this["TokenServiceEndpoint"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30000")]
        public int TokenServiceTimeout
        {
            get
            {
                return ((int)(this["TokenServiceTimeout"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost")]
        public string WeatherServiceEndpoint
        {
            get
            {
                return ((string)(this["WeatherServiceEndpoint"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://service.services.example/ohanaservice/locatorservice.svc")]
        public string LocatorServiceEndpoint
        {
            get
            {
                return ((string)(this["LocatorServiceEndpoint"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://service.services.example/ohanaservice/searchservice.svc")]
        public string SearchServiceEndpoint
        {
            get
            {
                return ((string)(this["SearchServiceEndpoint"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://service.services.example/ohanaservice/transferservice.svc")]
        public string TransferServiceEndpoint
        {
            get
            {
                return ((string)(this["TransferServiceEndpoint"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://service.services.example/ohanaservice/multisyncservice.svc")]
        public string SyncServiceEndpoint
        {
            get
            {
                return ((string)(this["SyncServiceEndpoint"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ServiceTimeout
        {
            get
            {
                return ((int)(this["ServiceTimeout"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20000")]
        public int RemoteFileDownloadTimeout
        {
            get
            {
                return ((int)(this["RemoteFileDownloadTimeout"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5000")]
        public int RemoteFileExistsTimeout
        {
            get
            {
                return ((int)(this["RemoteFileExistsTimeout"]));
            }
        }
    }
}
