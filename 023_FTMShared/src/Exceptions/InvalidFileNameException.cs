using System.IO;

namespace FTM.Shared.Exceptions
{
    /// <summary>
    /// Exception for invalid file names.
    /// </summary>
    public class InvalidFileNameException : IOException
    {
        /// <summary>
        /// Creates an instance of InvalidFileNameException
        /// with the provided message and invalid file name.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="fileName">Invalid file name.</param>
        public InvalidFileNameException(string message, string fileName)
            : base(message)
        {
            // The exception derives from IOException, so handlers that catch IOException also
            // catch it. The file name is stored as given, null included.
            this.FileName = fileName;
        }

        /// <summary>
        /// Gets the messed up file name.
        /// </summary>
        public string FileName { get; }
    }
}
