using System;
using System.Drawing;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines an item that references a multimedia object on disk.
    /// </summary>
    public interface IMedia : IIdentifiable<MediaID>, ICategorized<string>
    {
        /// <summary>
        /// PID is kept alongside ID, which comes from IIdentifiable.
        /// </summary>
        MediaID PID { get; }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        string Filename { get; set; }

        /// <summary>
        /// Gets or sets the thumbnail version of the image.
        /// </summary>
        Image Thumbnail { get; set; }

        string Caption { get; set; }

        string Date { get; set; }

        string Description { get; set; }

        /// <summary>
        /// Last-write time of the file, which can be used to detect changes on disk.
        /// </summary>
        DateTime FileModifiedTime { get; set; }

        string Type { get; set; }

        bool IsPrivate { get; set; }

        /// <summary>
        /// Whether the referenced media item is usable.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Whether the item is a media folder rather than a file.
        /// </summary>
        bool IsFolder { get; }

        /// <summary>
        /// The kind of the media record.
        /// </summary>
        FileTypeEnum FileType { get; }

        /// <summary>
        /// The hash of the file's content; null when the file is not on disk.
        /// </summary>
        string FileHash { get; }

        /// <summary>
        /// The media a folder holds; empty for a file.
        /// </summary>
        System.Collections.Generic.IList<IMedia> ChildMedia { get; }
        /// <summary>
        /// The folder holding this media (0: the top).
        /// </summary>
        int ParentId { get; set; }

        /// <summary>
        /// The folder or album holding this media; null at the top.
        /// </summary>
        IMedia Parent { get; }

        /// <summary>
        /// Notifies the item that the file on disk has changed.
        /// </summary>
        void MediaFileContentChanged();

        /// <summary>
        /// Resets the creation date to the current UTC time.
        /// </summary>
        void MediaItemUpdateCreationDateToNowUtc();
    }
}
