using System.Runtime.InteropServices;

namespace FTM.ShellLib
{
    /// <summary>
    /// The shell's list of recently used documents (SHAddToRecentDocs): an opened tree is added
    /// to it by its path.
    /// </summary>
    public static class ShellAddRecent
    {
        private const uint SHARD_PATHW = 0x00000003;

        public static void AddToList(string path)
        {
            SHAddToRecentDocs(SHARD_PATHW, path);
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern void SHAddToRecentDocs(uint flags, string path);
    }
}
