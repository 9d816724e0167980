namespace FTM.UI.PlanModule.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.: the texts of the
    ///   cloud backup's states (the Plan workspace's widget, the main window's closing progress).
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class NewTreeVaultResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal NewTreeVaultResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FTM.UI.PlanModule.Properties.NewTreeVaultResources", typeof(NewTreeVaultResources).Assembly);
                    resourceMan = temp;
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

        public static string ClientOutOfDate {
            get {
                return ResourceManager.GetString("ClientOutOfDate", resourceCulture);
            }
        }

        public static string ClientOutOfDateShortHint {
            get {
                return ResourceManager.GetString("ClientOutOfDateShortHint", resourceCulture);
            }
        }

        public static string ConnectingToTreeVault {
            get {
                return ResourceManager.GetString("ConnectingToTreeVault", resourceCulture);
            }
        }

        public static string Copying {
            get {
                return ResourceManager.GetString("Copying", resourceCulture);
            }
        }

        public static string CopyingChanges {
            get {
                return ResourceManager.GetString("CopyingChanges", resourceCulture);
            }
        }

        public static string CopyingChangesHint {
            get {
                return ResourceManager.GetString("CopyingChangesHint", resourceCulture);
            }
        }

        public static string CopyingHint {
            get {
                return ResourceManager.GetString("CopyingHint", resourceCulture);
            }
        }

        public static string Failure {
            get {
                return ResourceManager.GetString("Failure", resourceCulture);
            }
        }

        public static string FailureHint {
            get {
                return ResourceManager.GetString("FailureHint", resourceCulture);
            }
        }

        public static string InitialUploadWaiting {
            get {
                return ResourceManager.GetString("InitialUploadWaiting", resourceCulture);
            }
        }

        public static string InitialUploadWaitingHint {
            get {
                return ResourceManager.GetString("InitialUploadWaitingHint", resourceCulture);
            }
        }

        public static string NoConnection {
            get {
                return ResourceManager.GetString("NoConnection", resourceCulture);
            }
        }

        public static string NoConnectionHint {
            get {
                return ResourceManager.GetString("NoConnectionHint", resourceCulture);
            }
        }

        public static string NoSubscription {
            get {
                return ResourceManager.GetString("NoSubscription", resourceCulture);
            }
        }

        public static string NoSubscriptionHint {
            get {
                return ResourceManager.GetString("NoSubscriptionHint", resourceCulture);
            }
        }

        public static string NotCopied {
            get {
                return ResourceManager.GetString("NotCopied", resourceCulture);
            }
        }

        public static string NotCopiedHint {
            get {
                return ResourceManager.GetString("NotCopiedHint", resourceCulture);
            }
        }

        public static string NotLoggedIn {
            get {
                return ResourceManager.GetString("NotLoggedIn", resourceCulture);
            }
        }

        public static string NotLoggedInHint {
            get {
                return ResourceManager.GetString("NotLoggedInHint", resourceCulture);
            }
        }

        public static string OriginalTreeNotFound {
            get {
                return ResourceManager.GetString("OriginalTreeNotFound", resourceCulture);
            }
        }

        public static string OriginalTreeNotFoundHint {
            get {
                return ResourceManager.GetString("OriginalTreeNotFoundHint", resourceCulture);
            }
        }

        public static string ServerMaintenance {
            get {
                return ResourceManager.GetString("ServerMaintenance", resourceCulture);
            }
        }

        public static string ServerMaintenanceHint {
            get {
                return ResourceManager.GetString("ServerMaintenanceHint", resourceCulture);
            }
        }

        public static string SubscriptionExpired {
            get {
                return ResourceManager.GetString("SubscriptionExpired", resourceCulture);
            }
        }

        public static string SubscriptionExpiredHint {
            get {
                return ResourceManager.GetString("SubscriptionExpiredHint", resourceCulture);
            }
        }

        public static string UnlinkMessage {
            get {
                return ResourceManager.GetString("UnlinkMessage", resourceCulture);
            }
        }

        public static string UnlinkTitle {
            get {
                return ResourceManager.GetString("UnlinkTitle", resourceCulture);
            }
        }

        public static string UnlinkWindowTitle {
            get {
                return ResourceManager.GetString("UnlinkWindowTitle", resourceCulture);
            }
        }

        public static string Updated {
            get {
                return ResourceManager.GetString("Updated", resourceCulture);
            }
        }

        public static string UpdatedHint {
            get {
                return ResourceManager.GetString("UpdatedHint", resourceCulture);
            }
        }

        public static string UploadFailed {
            get {
                return ResourceManager.GetString("UploadFailed", resourceCulture);
            }
        }

        public static string UploadFailedHint {
            get {
                return ResourceManager.GetString("UploadFailedHint", resourceCulture);
            }
        }

        public static string UploadingMedia {
            get {
                return ResourceManager.GetString("UploadingMedia", resourceCulture);
            }
        }

        public static string UploadingMediaHint {
            get {
                return ResourceManager.GetString("UploadingMediaHint", resourceCulture);
            }
        }

        public static string WaitingUpload {
            get {
                return ResourceManager.GetString("WaitingUpload", resourceCulture);
            }
        }

        public static string WaitingUploadHint {
            get {
                return ResourceManager.GetString("WaitingUploadHint", resourceCulture);
            }
        }

        public static string WaitingUploadSomeMedia {
            get {
                return ResourceManager.GetString("WaitingUploadSomeMedia", resourceCulture);
            }
        }

        public static string WaitingUploadSomeMediaHint {
            get {
                return ResourceManager.GetString("WaitingUploadSomeMediaHint", resourceCulture);
            }
        }
    }
}
