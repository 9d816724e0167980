using System;

namespace FTM.Shared
{
    public static partial class Utils
    {
        /// <summary>
        /// The user's documents folder: where a backup goes when no folder of the user's is set.
        /// </summary>
        public static string GetAllowedSpecialFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }
    }
}
