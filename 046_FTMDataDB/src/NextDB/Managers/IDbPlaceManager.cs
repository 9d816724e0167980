using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the places of the tree file.
    /// </summary>
    public interface IDbPlaceManager : IDbDataManager<IDbPlace>
    {
        IDbPlace CreatePlace(PlaceName name);
        int PlaceCount { get; }
    }
}
