using System;

namespace FTM.Data.NextDB.Converters
{
    /// <summary>
    /// The tree file failed its integrity check and could not be repaired.
    /// </summary>
    public class FileConverterIntegrityCheckFailedException : Exception
    {
        public FileConverterIntegrityCheckFailedException(string filename)
            : base(string.Format("The integrity check of '{0}' failed.", filename))
        {
        }
    }
}
