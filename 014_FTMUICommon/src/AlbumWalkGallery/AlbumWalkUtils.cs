using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FTM.Shared;
using FTM.Shared.AlbumWalk.Interfaces;
using FTM.Shared.Controls;

namespace FTM.UI.Common.AlbumWalkGallery
{
    /// <summary>
    /// Where stories of the album-walk gallery are downloaded, and the download of one story as a
    /// .tap file with its media.
    /// </summary>
    public static class AlbumWalkUtils
    {
        /// <summary>
        /// One folder per story, named "name_serverId", holding its .tap file and media.
        /// </summary>
        public static string AWTapDownloadPath => Path.Combine(FileUtils.FtmApplicationData, "AlbumWalkDownloads");

        /// <summary>
        /// Downloads the story's .tap file and the media it names into its folder; returns the .tap
        /// file, or null when the download failed.
        /// </summary>
        public static async Task<string> CreateTapFileFromAWTapData(IAWTapDataJSON tapData,
            Func<IList<(string mediaId, string destFileName, bool isTap)>, IProgressCallback, int, CancellationToken, Task<(bool isDownloaded, bool isFailed)>> downloadMedia,
            IProgressCallback progress, int current, CancellationToken token)
        {
            var tap = tapData.TapFile;
            var name = new string((tap.Name ?? string.Empty).Where(c => Array.IndexOf(Path.GetInvalidFileNameChars(), c) < 0 && c != '_').ToArray());
            var folder = Path.Combine(AWTapDownloadPath, name + "_" + tap.ServerId);
            Directory.CreateDirectory(folder);

            var tapFile = Path.Combine(folder, tap.ServerId + ImageUtils.AlphaExtensionTap);
            var mediaIds = new List<(string mediaId, string destFileName, bool isTap)> { (tap.ServerId, tapFile, true) };
            foreach (var mediaId in tap.MediaIdList ?? new List<string>())
            {
                mediaIds.Add((mediaId, Path.Combine(folder, mediaId), false));
            }

            var result = await downloadMedia(mediaIds, progress, current, token);
            if (!result.isDownloaded || result.isFailed || !File.Exists(tapFile))
            {
                return null;
            }
            return tapFile;
        }
    }
}
