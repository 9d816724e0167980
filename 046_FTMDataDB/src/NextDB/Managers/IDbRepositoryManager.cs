using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the repositories of the tree file.
    /// </summary>
    public interface IDbRepositoryManager : IDbDataManager<IDbRepository>
    {
        IDbRepository CreateRepository();
        int RepositoryCount { get; }
    }
}
