using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the web links of the tree file.
    /// </summary>
    public interface IDbWebLinkManager : IDbDataManager<IDbWebLink>
    {
        event EventHandler<DataEventArgs> WebLinkSaved;
    }
}
