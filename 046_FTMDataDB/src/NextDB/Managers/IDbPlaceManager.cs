using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Threading.Tasks;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.NextDB.Sort;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the places of the tree file.
    /// </summary>
    public interface IDbPlaceManager : IDbDataManager<IDbPlace>
    {
        IDbPlace CreatePlace(PlaceName name);
        int PlaceCount { get; }
        event EventHandler<DataEventArgs> PlaceSaved;
        IPlaceProvider PlaceProvider { get; }
        /// <summary>
        /// The places sorted by name, built off the calling thread.
        /// </summary>
        Task<IUpdatableSortedList<IDbPlace>> GetSortedByName(bool ascending);
        /// <summary>
        /// Up to count places from position start in id order.
        /// </summary>
        IList<IDbPlace> GetRangOfPlaces(int start, int count);
        /// <summary>
        /// Every place, read on the storage's long-operation queue rather than the main one.
        /// </summary>
        IEnumerable<IDbPlace> EnumerateAllObjectsUsingNonMainDbAccessor();
    }
}
