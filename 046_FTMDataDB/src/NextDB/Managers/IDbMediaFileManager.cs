using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Threading.Tasks;
using FTM.Data.NextDB.Sort;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the media files of the tree file.
    /// </summary>
    public interface IDbMediaFileManager : IDbDataManager<IDbMediaFile>
    {
        IDbMediaFile CreateMediaFile();
        IDbMediaFile CreateMediaFile(IDbDataObject dataObject);
        IDbMediaFile CreateMediaFile(IDbDataObject dataObject, int order);
        IList<IDbMediaFile> MediaNotLinkedToAnySource { get; }
        IList<IDbMediaFile> MediaLinkedToAnySource { get; }
        IList<IDbMediaFile> MediaNotLinkedToAnyPerson { get; }
        IList<IDbMediaFile> MediaLinkedToAnyPerson { get; }
        int MediaCount { get; }
        event EventHandler<DataEventArgs> MediaSaved;
        IDbMediaFile CreateMediaFile(MediaData mediaData);
        /// <summary>
        /// A media file holding the data, linked to the record at that position (-1 appends) when one is given.
        /// </summary>
        IDbMediaFile CreateMediaFile(IDbDataObject dataObject, MediaData mediaData, int order);
        /// <summary>
        /// The tree file the media files belong to.
        /// </summary>
        IFtmDatabaseNext NextDB { get; }
        IList<IDbMediaFile> GetMediaFiles(IDbDataObject dataObject);
        int GetMediaFilesCount(IDbDataObject dataObject);
        /// <summary>
        /// Sorted media lists, built off the calling thread. linkedObject, when given, narrows the
        /// list to the media linked to that record; a tag narrows it to the media tagged so.
        /// </summary>
        Task<IDbUpdatableMediaSortedList> GetSortedPhotosMedia(MediaFileSortOrder sortOrder, IDbDataObject linkedObject, bool ascending);
        Task<IDbUpdatableMediaSortedList> GetSortedStoriesMedia(MediaFileSortOrder sortOrder, IDbDataObject linkedObject, bool ascending);
        Task<IDbUpdatableMediaSortedList> GetSortedForSpecificObjectBySortOrder(MediaFileSortOrder sortOrder, IDbDataObject dataObject, bool isImageOnly, bool ascending);
        Task<IDbUpdatableMediaSortedList> GetSortedUncategorizedMedia(MediaFileSortOrder sortOrder, bool ascending);
        Task<IDbUpdatableMediaSortedList> GetSortedUnlinkedPersonMedia(MediaFileSortOrder sortOrder, bool ascending);
        Task<IDbUpdatableMediaSortedList> GetSortedUnlinkedMasterSourceMedia(MediaFileSortOrder sortOrder, bool ascending);
        /// <summary>
        /// The media files with that caption, or (startsWith) whose caption starts with it.
        /// </summary>
        IList<IDbMediaFile> GetMediaByFileCaption(string caption, bool startsWith);
    }

    /// <summary>
    /// Copies between media file records and media data.
    /// </summary>
    public static class DbMediaFileManager
    {
        public static MediaData InitializeMediaDataWithDbMedia(MediaData dest, IDbMediaFile src)
        {
            dest.ID = src.ID;
            dest.PID = src.PID;
            dest.Caption = src.Caption;
            dest.Date = src.FileDate;
            dest.Description = src.Description;
            dest.Filename = src.FileName;
            dest.Thumbnail = src.Thumbnail;
            dest.IsPrivate = src.IsPrivate;
            return dest;
        }

        /// <summary>
        /// Writes the media data into the record and saves it.
        /// </summary>
        public static void InitializeDbMediaWithMediaData(IDbMediaFile dest, MediaData src)
        {
            dest.Caption = src.Caption;
            dest.FileDate = src.Date;
            dest.Description = src.Description;
            dest.FileName = src.Filename;
            dest.Thumbnail = src.Thumbnail;
            dest.IsPrivate = src.IsPrivate;
            dest.Save();
        }
    }
}
