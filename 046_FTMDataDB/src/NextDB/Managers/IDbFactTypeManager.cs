using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the fact types of the tree file.
    /// </summary>
    public interface IDbFactTypeManager : IDbDataManager<IDbFactType>
    {
        IDbFactType CreateFactType();
    }
}
