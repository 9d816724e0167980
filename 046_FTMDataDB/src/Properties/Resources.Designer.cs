namespace FTM.Data.DB.Properties {
    /// <summary>
    /// Progress texts of the tree-file analyser.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("FTM.Data.DB.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string AnalyzeChildrenProgress {
            get {
                return ResourceManager.GetString("AnalyzeChildrenProgress", resourceCulture);
            }
        }

        public static string AnalyzeCitationsProgress {
            get {
                return ResourceManager.GetString("AnalyzeCitationsProgress", resourceCulture);
            }
        }

        public static string AnalyzeFactProgress {
            get {
                return ResourceManager.GetString("AnalyzeFactProgress", resourceCulture);
            }
        }

        public static string AnalyzeMediaLinkProgress {
            get {
                return ResourceManager.GetString("AnalyzeMediaLinkProgress", resourceCulture);
            }
        }

        public static string AnalyzePeopleProgress {
            get {
                return ResourceManager.GetString("AnalyzePeopleProgress", resourceCulture);
            }
        }
    }
}
