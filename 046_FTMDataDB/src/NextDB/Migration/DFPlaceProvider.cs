using FTM.Data.NextDB.Managers;
using TaldaTor.Shared.Migration;

namespace FTM.Data.NextDB.Migration
{
    /// <summary>
    /// The places of the tree file as the place manager counts them.
    /// </summary>
    public class DFPlaceProvider : IDFProvider
    {
        private readonly IDbPlaceManager _places;

        public DFPlaceProvider(IDbPlaceManager places)
        {
            _places = places;
        }

        public long GetCount()
        {
            return _places.ObjectsCount;
        }
    }
}
