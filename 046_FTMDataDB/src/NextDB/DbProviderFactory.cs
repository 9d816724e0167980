using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;

using FTM.Data.DB;
using FTM.Data.NextDB.Converters;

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
        /// The format version of the files this factory makes; null when it does not say.
        /// </summary>
        public virtual FileDescriptor FileDescriptor => null;

        /// <summary>
        /// A converter that takes a file from the source format version to the target one, run by
        /// the converter program beside the application; null when the program is missing or
        /// knows no way between the two versions.
        /// </summary>
        public static FileConverter GetConverter(FileDescriptor source, FileDescriptor target)
        {
            var converter = new ProgramFileConverter(source, target);
            if (!File.Exists(ProgramFileConverter.ProgramPath))
                return null;
            // Validate only: the program answers NoConverter (-2) when it has no route.
            return converter.Run("/v 1") == -2 ? null : converter;
        }

        /// <summary>
        /// Converts the file in place by running the converter program (convert.exe) with the two
        /// versions.
        /// </summary>
        private sealed class ProgramFileConverter : FileConverter
        {
            private readonly FileDescriptor _source;
            private readonly FileDescriptor _target;

            public ProgramFileConverter(FileDescriptor source, FileDescriptor target)
            {
                _source = source;
                _target = target;
            }

            public static string ProgramPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "convert.exe");

            public override FileDescriptor Source => _source;

            public override FileDescriptor Target => _target;

            public override void Convert(string filename)
            {
                int result = Run(string.Format("\"{0}\"", filename) + (string.IsNullOrEmpty(SyncFilename) ? "" : string.Format(" \"{0}\" \"{1}\"", filename, SyncFilename)));
                if (result != 0)
                    throw new InvalidOperationException(string.Format("Converting '{0}' from version {1} to {2} failed ({3}).", filename, _source, _target, result));
            }

            public int Run(string arguments)
            {
                var startInfo = new ProcessStartInfo(ProgramPath, string.Format("/iv {0} /ov {1} {2}", _source, _target, arguments))
                {
                    UseShellExecute = false,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    CreateNoWindow = true
                };
                using (var process = Process.Start(startInfo))
                {
                    process.WaitForExit();
                    return process.ExitCode;
                }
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
