using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the citations (source records) of the tree file.
    /// </summary>
    public interface IDbCitationManager : IDbDataManager<IDbSource>
    {
        IDbSource CreateSource();
        IList<IDbSource> GetAssociatedSources(IDbMasterSource masterSource);
        int SourceCount { get; }
    }
}
