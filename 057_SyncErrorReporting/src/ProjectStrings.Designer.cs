namespace SyncErrorReporting {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ProjectStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ProjectStrings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SyncErrorReporting.ProjectStrings", typeof(ProjectStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Successfully Packaged Error Report.
        /// </summary>
        internal static string SuccessfullyPackagedErrorReport {
            get {
                return ResourceManager.GetString("SuccessfullyPackagedErrorReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Success.
        /// </summary>
        internal static string Success {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable To Package Error Report.
        /// </summary>
        internal static string UnableToPackageErrorReport {
            get {
                return ResourceManager.GetString("UnableToPackageErrorReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning.
        /// </summary>
        internal static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sync Error Reporting.
        /// </summary>
        internal static string SyncErrorReporting {
            get {
                return ResourceManager.GetString("SyncErrorReporting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ftm Id.
        /// </summary>
        internal static string FtmId {
            get {
                return ResourceManager.GetString("FtmId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sync Id.
        /// </summary>
        internal static string SyncId {
            get {
                return ResourceManager.GetString("SyncId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tree Id.
        /// </summary>
        internal static string TreeId {
            get {
                return ResourceManager.GetString("TreeId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ftm Tree Path.
        /// </summary>
        internal static string FtmTreePath {
            get {
                return ResourceManager.GetString("FtmTreePath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browse.
        /// </summary>
        internal static string Browse {
            get {
                return ResourceManager.GetString("Browse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Package Files.
        /// </summary>
        internal static string PackageFiles {
            get {
                return ResourceManager.GetString("PackageFiles", resourceCulture);
            }
        }
    }
}
