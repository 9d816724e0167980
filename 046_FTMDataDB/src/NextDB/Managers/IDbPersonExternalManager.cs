using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the links from people to outside records of the tree file.
    /// </summary>
    public interface IDbPersonExternalManager : IDbDataManager<DbPersonExternal>
    {
        int FindPersonExternal(int providerId, long internalId);
    }
}
