/*
 * Turns raw cursor bytes into a WPF Cursor by passing them to FileUtils.CreateNextTempFile and
 * loading the returned .cur path, reporting success through the bool result.
 */
using System;
using System.Windows.Input;

namespace FTM.Shared.Controls.WPFControls.Helpers
{
    public static class CursorUtils
    {
        public static bool TryLoadCustomCursor(byte[] customCursorBytes, out Cursor customCursor)
        {
            try
            {
                var fileCreationCounter = 0;
                var tempCurFilePath = FileUtils.CreateNextTempFile("tempCurFile", ".cur", ref fileCreationCounter, customCursorBytes, false);
                customCursor = new Cursor(tempCurFilePath);
                return true;
            }
            catch (Exception)
            {
                // Any exception, from temp file creation or Cursor construction, leaves the out
                // value null and returns false.
                customCursor = null;
                return false;
            }
        }
    }
}
