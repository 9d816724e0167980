namespace FTM.Data.NextDB.Converters
{
    /// <summary>
    /// Processes a tree file in place without changing its format: with Check it only checks the
    /// file, with Repair it rebuilds a damaged file (FileConverter.Convert does both); Source and
    /// Target are the descriptors it is given.
    /// </summary>
    public class ProcessFileConverter : SQLiteSourceFileConverter
    {
        private readonly FileDescriptor _source;
        private readonly FileDescriptor _target;

        public ProcessFileConverter(FileDescriptor source, FileDescriptor target)
        {
            _source = source;
            _target = target;
        }

        public override FileDescriptor Source => _source;

        public override FileDescriptor Target => _target;

        /// <summary>
        /// No format step: the file keeps its version.
        /// </summary>
        public override void Convert(string filename)
        {
        }
    }
}
