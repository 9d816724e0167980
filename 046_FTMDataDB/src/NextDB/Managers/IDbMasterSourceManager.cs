using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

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
        event EventHandler<DataEventArgs> SourceSaved;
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
