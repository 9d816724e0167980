using System.Data.SQLite;

namespace FTM.Data.NextDB.Converters
{
    /// <summary>
    /// Converts a tree file in place from its Source format version to its Target version.
    /// </summary>
    public abstract class FileConverter
    {
        /// <summary>
        /// What is done to the file before it is converted.
        /// </summary>
        public enum ActionBeforeConvert
        {
            UseDefaultOptions,
            AskBackupNotify,
            /// <summary>Only checks the file; a damaged file throws FileConverterIntegrityCheckFailedException.</summary>
            Check,
            /// <summary>A damaged file is rebuilt before the conversion.</summary>
            Fix,
            Repair,
            ExecuteFixScript,
        }

        public abstract FileDescriptor Source { get; }

        public abstract FileDescriptor Target { get; }

        /// <summary>
        /// The sync file that goes with the tree file, when there is one.
        /// </summary>
        public string SyncFilename { get; set; }

        /// <summary>
        /// False for every step of a compound conversion but the last, so work meant for the end
        /// (such as VACUUM) runs once.
        /// </summary>
        public bool IsLastConverter { get; set; } = true;

        public bool IsPartOfCompound { get; set; }

        public virtual string ConverterPassword => null;

        public abstract void Convert(string filename);

        public void Convert(string filename, ActionBeforeConvert action)
        {
            try
            {
                switch (action)
                {
                    case ActionBeforeConvert.Check:
                        if (!CheckIntegrity(filename))
                            throw new FileConverterIntegrityCheckFailedException(filename);
                        return;
                    case ActionBeforeConvert.Fix:
                    case ActionBeforeConvert.Repair:
                    case ActionBeforeConvert.ExecuteFixScript:
                        if (!CheckIntegrity(filename) && (!FixFile(filename) || !CheckIntegrity(filename)))
                            throw new FileConverterIntegrityCheckFailedException(filename);
                        break;
                }

                Convert(filename);
            }
            catch (SQLiteException e) when (e.ResultCode == SQLiteErrorCode.Full)
            {
                throw new DiscFullException(filename, e);
            }
        }

        /// <summary>
        /// True when the file is sound.
        /// </summary>
        protected internal virtual bool CheckIntegrity(string filename)
        {
            return true;
        }

        /// <summary>
        /// Rebuilds a damaged file; false when it cannot be read at all.
        /// </summary>
        protected internal virtual bool FixFile(string filename)
        {
            return true;
        }
    }
}
