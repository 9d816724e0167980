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
    /// Manages the master sources of the tree file.
    /// </summary>
    public interface IDbMasterSourceManager : IDbDataManager<IDbMasterSource>
    {
        IDbMasterSource CreateMasterSource();
        IDbMasterSource CreateMasterSource(string title);
        IList<long> GetAssociatedSourceObjectIDsWhichContainsMedia(long mediaFileID);
        IList<long> GetObjectIDsWhichContainsMedia(long mediaFileID);
        int MasterSourceCount { get; }
        int GetCountWithSourceTypeFilter();
        event EventHandler<DataEventArgs> SourceSaved;
        /// <summary>
        /// The master sources sorted by title, built off the calling thread; formatInfo is the
        /// source format the list shows titles in.
        /// </summary>
        Task<IDbUpdatableMasterSourceSortedList> GetSortedByTitle(object formatInfo, bool ascending);
        /// <summary>
        /// Writes the master source data into the record and saves it.
        /// </summary>
        void InitializeDbMasterSourceWithMasterSourceData(IDbMasterSource dest, MasterSourceData src);
    }

    /// <summary>
    /// Copies between master source records and master source data.
    /// </summary>
    public static class DbMasterSourceManager
    {
        public static MasterSourceData InitializeMasterSourceDataWithDbMasterSource(MasterSourceData dest, IDbMasterSource src)
        {
            dest.ID = src.ID;
            dest.PID = src.PID;
            dest.RepositoryID = src.RepositoryID > 0 ? (RepositoryID?)(RepositoryID)src.RepositoryID : null;
            dest.Title = src.Title;
            dest.Author = src.Author;
            dest.PublisherName = src.PublisherName;
            dest.PublisherLocation = src.PublisherLocation;
            dest.PublishDate = src.PublishDate;
            dest.CallNumber = src.CallNumber;
            dest.Comment = src.Comments;
            return dest;
        }
    }
}
