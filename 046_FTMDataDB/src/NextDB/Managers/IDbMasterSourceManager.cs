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
    }
}
