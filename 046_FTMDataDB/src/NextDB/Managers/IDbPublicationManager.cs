using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the publications (books) of the tree file.
    /// </summary>
    public interface IDbPublicationManager : IDbDataManager<IDbPublication>
    {
        IDbPublication CreatePublication();
    }
}
