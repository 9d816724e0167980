using System;
using System.Configuration;

using FTM.Data.DB;

namespace FTM.Data.NextDB
{
    /// <summary>
    /// Creates the storage and data providers for one kind of tree file. The factories come from
    /// the "dbProviderFactories" section of the application configuration (a
    /// DbConfigurationSection): "factories" lists them by name and type, "defaultFactory" names
    /// the one new files are made with.
    /// </summary>
    public abstract class DbProviderFactory
    {
        public const string SectionName = "dbProviderFactories";

        private static readonly object s_lock = new object();
        private static DbProviderFactory s_default;

        public abstract bool CanOpen(string filename);

        public abstract IFtmDatabaseNext CreateDataProvider(IFtmFileDatabase storage, bool withEvents = true);

        public abstract IFtmFileDatabase CreateStorageProvider(string filename);

        public abstract IFtmFileDatabase CreateReadonlyFastStorageProvider(string filename, bool singleThreadMode = true);

        public abstract IDataExportProvider CreateDataExportProvider(string filename);

        public abstract FileDescriptor GetFileDescriptor(string filename);

        /// <summary>
        /// The format version of the files this factory makes and opens without conversion; null
        /// when it has none of its own.
        /// </summary>
        public virtual FileDescriptor FileDescriptor
        {
            get { return null; }
        }

        /// <summary>
        /// The converter of a file from the source format to the target, handed on to the
        /// conversion program (convert.exe), which knows the routes between versions; null when
        /// it knows none, or cannot be run.
        /// </summary>
        public static Converters.FileConverter GetConverter(FileDescriptor source, FileDescriptor target)
        {
            if (source == null || target == null)
                return null;
            var converter = new Converters.ConvertProgramConverter(source, target);
            try
            {
                return converter.HasRoute() ? converter : null;
            }
            catch (System.ComponentModel.Win32Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The analyzer comes from the storage provider, so a factory gives none of its own unless
        /// it overrides this.
        /// </summary>
        public virtual IDbAnalyzer CreateAnalyzer(bool extended)
        {
            return null;
        }

        /// <summary>
        /// Opens the file without the exclusive-access check and reads its project id.
        /// </summary>
        public virtual Guid GetProjectID(string filename)
        {
            IFtmFileDatabase storage = CreateStorageProvider(filename);
            try
            {
                storage.Open(true);
                return storage.GetProjectId();
            }
            finally
            {
                storage.Close();
            }
        }

        /// <summary>
        /// The factory named by "defaultFactory".
        /// </summary>
        public static DbProviderFactory Default
        {
            get
            {
                lock (s_lock)
                {
                    if (s_default == null)
                        s_default = Create(Section.Factories[Section.DefaultFactory]);
                    return s_default;
                }
            }
        }

        /// <summary>
        /// The first configured factory that can open the file, or null when none can.
        /// </summary>
        public static DbProviderFactory GetFactoryForFile(string filename)
        {
            foreach (ProviderSettings settings in Section.Factories)
            {
                DbProviderFactory factory = Create(settings);
                if (factory.CanOpen(filename))
                    return factory;
            }
            return null;
        }

        private static DbConfigurationSection Section
        {
            get
            {
                var section = ConfigurationManager.GetSection(SectionName) as DbConfigurationSection;
                if (section == null)
                    throw new ConfigurationErrorsException("Configuration section '" + SectionName + "' is missing.");
                return section;
            }
        }

        private static DbProviderFactory Create(ProviderSettings settings)
        {
            if (settings == null)
                throw new ConfigurationErrorsException("The default database provider factory is not configured.");
            return (DbProviderFactory)Activator.CreateInstance(Type.GetType(settings.Type, true));
        }
    }
}
