using System;

namespace FTM.Media.Views.CropMediaDialog.EventsArgs
{
    /// <summary>
    /// Represents information about media file
    /// </summary>
    public class FileSourceArgs : EventArgs
    {
        /// <summary>
        ///  Gets a value indicating wether the file exist
        /// </summary>
        public bool IsFileExist { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="isFileExist">Sets exist property</param>
        public FileSourceArgs(bool isFileExist)
        {
            // True on restore; false on delete, rename away, or a path that could not be watched.
            IsFileExist = isFileExist;
        }
    }
}
