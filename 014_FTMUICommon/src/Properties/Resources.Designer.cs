namespace FTM.UI.Common.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FTM.UI.Common.Properties.Resources", typeof(Resources).Assembly);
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
        
        public static string RelationshipGroupTitle {
            get {
                return ResourceManager.GetString("RelationshipGroupTitle", resourceCulture);
            }
        }
        
        public static string RelationshipCalculatorNoCommonRelative {
            get {
                return ResourceManager.GetString("RelationshipCalculatorNoCommonRelative", resourceCulture);
            }
        }
        
        public static string UploadingToFenbera {
            get {
                return ResourceManager.GetString("UploadingToFenbera", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap place_unknown {
            get {
                object obj = ResourceManager.GetObject("place_unknown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap place_unknown_lrg {
            get {
                object obj = ResourceManager.GetObject("place_unknown_lrg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap FamilySearchFactNotNeeded {
            get {
                object obj = ResourceManager.GetObject("FamilySearchFactNotNeeded", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap FamilySearchFactRequest {
            get {
                object obj = ResourceManager.GetObject("FamilySearchFactRequest", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap FamilySearchFactWaiting {
            get {
                object obj = ResourceManager.GetObject("FamilySearchFactWaiting", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap FamilySearchFactShared {
            get {
                object obj = ResourceManager.GetObject("FamilySearchFactShared", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap FamilySearchFactSharedPrinted {
            get {
                object obj = ResourceManager.GetObject("FamilySearchFactSharedPrinted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap FamilySearchFactPrinted {
            get {
                object obj = ResourceManager.GetObject("FamilySearchFactPrinted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap FamilySearchFactNotPrinted {
            get {
                object obj = ResourceManager.GetObject("FamilySearchFactNotPrinted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap FamilySearchFactComplete {
            get {
                object obj = ResourceManager.GetObject("FamilySearchFactComplete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap FamilySearchFactNotReady {
            get {
                object obj = ResourceManager.GetObject("FamilySearchFactNotReady", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap Leaf_hint {
            get {
                object obj = ResourceManager.GetObject("Leaf_hint", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap Leaf_hint_offline {
            get {
                object obj = ResourceManager.GetObject("Leaf_hint_offline", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap FS_icon_1 {
            get {
                object obj = ResourceManager.GetObject("FS_icon_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap FS_offline_icon {
            get {
                object obj = ResourceManager.GetObject("FS_offline_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap RedCloseButton {
            get {
                object obj = ResourceManager.GetObject("RedCloseButton", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static byte[] NoConnection {
            get {
                object obj = ResourceManager.GetObject("NoConnection", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
