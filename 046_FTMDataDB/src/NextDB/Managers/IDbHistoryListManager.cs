using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the history list entries of the tree file.
    /// </summary>
    public interface IDbHistoryListManager : IDbDataManager<IDbHistoryList>
    {
        void CreateHistory(int objectId, string description, DateTime dt, int type);
        void ClearHistory();
    }
}
