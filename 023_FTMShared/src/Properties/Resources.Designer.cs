namespace FTM.Shared.Properties {
    using System;
    
    /// <summary>
    /// Strongly typed access to this assembly's own strings (Properties\Resources.resx).
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("FTM.Shared.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        
        internal static string CommandStringGeneric {
            get { return ResourceManager.GetString("CommandStringGeneric", resourceCulture); }
        }
        
        internal static string EncryptedInstrumentationConfigurationDiagnostic {
            get { return ResourceManager.GetString("EncryptedInstrumentationConfigurationDiagnostic", resourceCulture); }
        }
        
        internal static string EncryptedInstrumentationConfigurationStatistic {
            get { return ResourceManager.GetString("EncryptedInstrumentationConfigurationStatistic", resourceCulture); }
        }
        
        internal static string EncryptedLocationsData {
            get { return ResourceManager.GetString("EncryptedLocationsData", resourceCulture); }
        }
        
        internal static string EncryptedServiceLocationsData {
            get { return ResourceManager.GetString("EncryptedServiceLocationsData", resourceCulture); }
        }
    }
}
