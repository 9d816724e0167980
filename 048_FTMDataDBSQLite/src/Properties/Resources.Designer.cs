namespace FTM.Data.DB.SQLite.Properties {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("FTM.Data.DB.SQLite.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string DBErrorInvalidFileFormat {
            get {
                return ResourceManager.GetString("DBErrorInvalidFileFormat", resourceCulture);
            }
        }

        public static string DBErrorUnknown {
            get {
                return ResourceManager.GetString("DBErrorUnknown", resourceCulture);
            }
        }
        
        public static string FixCitationReferences {
            get {
                return ResourceManager.GetString("FixCitationReferences", resourceCulture);
            }
        }

        public static string FixConstraints {
            get {
                return ResourceManager.GetString("FixConstraints", resourceCulture);
            }
        }

        public static string FixEmptySyncNotes {
            get {
                return ResourceManager.GetString("FixEmptySyncNotes", resourceCulture);
            }
        }

        public static string FixFullNameAndFullNameReversed {
            get {
                return ResourceManager.GetString("FixFullNameAndFullNameReversed", resourceCulture);
            }
        }

        public static string FixMultipleMarriageFacts {
            get {
                return ResourceManager.GetString("FixMultipleMarriageFacts", resourceCulture);
            }
        }

        public static string FixNegativeIDs {
            get {
                return ResourceManager.GetString("FixNegativeIDs", resourceCulture);
            }
        }

        public static string FixNegativeOrZeroValuesInPeopleDateSort {
            get {
                return ResourceManager.GetString("FixNegativeOrZeroValuesInPeopleDateSort", resourceCulture);
            }
        }

        public static string FixNotes {
            get {
                return ResourceManager.GetString("FixNotes", resourceCulture);
            }
        }

        public static string FixPeopleWrongPreferredRelID {
            get {
                return ResourceManager.GetString("FixPeopleWrongPreferredRelID", resourceCulture);
            }
        }

        public static string FixRelationships {
            get {
                return ResourceManager.GetString("FixRelationships", resourceCulture);
            }
        }
        
        public static string SQLite {
            get {
                return ResourceManager.GetString("SQLite", resourceCulture);
            }
        }
        
        public static string SQLite_Index {
            get {
                return ResourceManager.GetString("SQLite_Index", resourceCulture);
            }
        }
        
        public static string SQLite_Seed {
            get {
                return ResourceManager.GetString("SQLite_Seed", resourceCulture);
            }
        }
        
        public static string SQLite_Trigger {
            get {
                return ResourceManager.GetString("SQLite_Trigger", resourceCulture);
            }
        }
    }
}
