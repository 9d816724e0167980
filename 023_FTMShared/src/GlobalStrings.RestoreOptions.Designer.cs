namespace FTM.Shared {
    // Texts of RestoreOptionsDialog.
    public partial class GlobalStrings {

        public static string RestoreOptions {
            get {
                return ResourceManager.GetString("RestoreOptions", resourceCulture);
            }
        }

        public static string RestoreHistoricalFacts {
            get {
                return ResourceManager.GetString("RestoreHistoricalFacts", resourceCulture);
            }
        }

        public static string RestoreWebFavorites {
            get {
                return ResourceManager.GetString("RestoreWebFavorites", resourceCulture);
            }
        }

        public static string AppendToCurrentWebFavorites {
            get {
                return ResourceManager.GetString("AppendToCurrentWebFavorites", resourceCulture);
            }
        }

        public static string RestoreTreeSyncLink {
            get {
                return ResourceManager.GetString("RestoreTreeSyncLink", resourceCulture);
            }
        }
    }
}
