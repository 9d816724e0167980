namespace FTM.Data.DF.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или заново постройте свой VS-проект.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FTM.Data.DF.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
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
        
        internal static string CreateSyncLogTablesNoIndex {
            get {
                return ResourceManager.GetString("CreateSyncLogTablesNoIndex", resourceCulture);
            }
        }
        
        internal static string CreateTables {
            get {
                return ResourceManager.GetString("CreateTables", resourceCulture);
            }
        }
        
        internal static string FindSource {
            get {
                return ResourceManager.GetString("FindSource", resourceCulture);
            }
        }
        
        internal static string FixRelationships {
            get {
                return ResourceManager.GetString("FixRelationships", resourceCulture);
            }
        }
        
        internal static string SQLite {
            get {
                return ResourceManager.GetString("SQLite", resourceCulture);
            }
        }
        
        internal static string SQLite_CreateDeleteTable {
            get {
                return ResourceManager.GetString("SQLite_CreateDeleteTable", resourceCulture);
            }
        }
        
        internal static string SQLite_CreateDeleteTable_CustomTime {
            get {
                return ResourceManager.GetString("SQLite_CreateDeleteTable_CustomTime", resourceCulture);
            }
        }
        
        internal static string SQLite_Index {
            get {
                return ResourceManager.GetString("SQLite_Index", resourceCulture);
            }
        }
        
        internal static string SQLite_Seed {
            get {
                return ResourceManager.GetString("SQLite_Seed", resourceCulture);
            }
        }
    }
}
