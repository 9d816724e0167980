using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace Shared.Media
{
    /// <summary>
    /// The darkroom backup of a media item's photo: the original kept before the first edit, in
    /// FileUtils' darkroom backup folder.
    /// </summary>
    public class MediaBackuper
    {
        private readonly IMedia _media;

        public MediaBackuper(IMedia media)
        {
            _media = media;
        }

        /// <summary>
        /// The backup's path, or null when the photo has none.
        /// </summary>
        public string GetBackupPath()
        {
            return FileUtils.GetDarkroomBackupPhotoPath(_media.Filename);
        }

        public bool IsBackupExists()
        {
            return FileUtils.DarkroomBackupPhotoExists(_media.Filename);
        }

        /// <summary>
        /// Copies the photo as it is now over any earlier backup. With ignoreErrors false a failed
        /// copy throws.
        /// </summary>
        public void CreateBackup(bool ignoreErrors)
        {
            try
            {
                FileUtils.BackupDarkroomPhoto(_media.Filename);
            }
            catch
            {
                if (!ignoreErrors)
                    throw;
            }
        }

        /// <summary>
        /// With ignoreErrors false a failed delete throws.
        /// </summary>
        public void DeleteBackup(bool ignoreErrors)
        {
            FileUtils.DeleteDarkroomPhotoBackup(_media.Filename, ignoreErrors);
        }
    }

    public static class MediaBackuperExtensions
    {
        extension(IMedia media)
        {
            /// <summary>
            /// The darkroom backup of this media item's photo.
            /// </summary>
            public MediaBackuper Backuper => new MediaBackuper(media);
        }
    }
}
