using System;
using System.Windows.Input;

using FTM.Shared;

namespace FTM.UI.Common
{
    /// <summary>
    /// Builds a cursor from raw bytes by writing them to a ".cur" temp file first.
    /// </summary>
    public static class CursorUtils
    {
        #region TaldaTor customized methods

        /// <summary>
        /// This function will return a Cursor for the passed bytes
        /// It does the following tasks
        ///     1. Creates temp file and writes the passed bytes in the file
        ///     2. If sucessfully written, creates a Cursor with files
        /// </summary>
        /// <param name="customCursorBytes">custom cursor bytes</param>
        /// <param name="customCursor"></param>
        /// <returns>true when the cursor was created</returns>
        public static bool TryLoadCustomCursor(byte[] customCursorBytes, ref Cursor customCursor)
        {
            // Any failure returns false. When that happens, customCursor is not assigned and keeps
            // the caller's value.
            try
            {
                // Write customCursorBytes to a tempFile
                int offset = 0;
                string tempFile = FileUtils.CreateNextTempFile("tempCurFile", ".cur", ref offset, customCursorBytes, false);

                // Create the cursor
                customCursor = new Cursor(tempFile);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
    }
}
