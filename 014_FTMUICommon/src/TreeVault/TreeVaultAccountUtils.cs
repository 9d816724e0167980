using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Sync.SMK;

namespace FTM.UI.Common.TreeVault
{
    public static class TreeVaultAccountUtils
    {
        /// <summary>
        /// Whether the tree (its file and its media folder) fits in what the account may still
        /// hold. ok is false when the account's storage could not be read.
        /// </summary>
        public static async Task<(bool ok, bool fitsServer)> WillTreeFit(ICloudSyncService cloudSyncService, string fileName,
            string mediaDirectory, CancellationToken token)
        {
            var profile = cloudSyncService?.GetUserProfileService();
            if (profile == null)
            {
                return (false, false);
            }

            var size = await profile.GetUserSizeAsync();
            token.ThrowIfCancellationRequested();
            if (size == null)
            {
                return (false, false);
            }

            long treeSize = File.Exists(fileName) ? new FileInfo(fileName).Length : 0;
            if (!string.IsNullOrEmpty(mediaDirectory) && Directory.Exists(mediaDirectory))
            {
                treeSize += new DirectoryInfo(mediaDirectory).EnumerateFiles("*", SearchOption.AllDirectories).Sum(f => f.Length);
            }

            return (true, treeSize <= size.GetFreeSize());
        }
    }
}
