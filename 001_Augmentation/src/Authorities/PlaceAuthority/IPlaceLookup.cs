using System;

namespace Augmentation.Authorities.PlaceAuthority
{
    //Interface that can be used to lookup PlaceRecords
    public interface IPlaceLookup: IDisposable
    {
        /// <summary>
        /// Looks up places by a text key; the result is the first node found.
        /// </summary>
        PlaceNode FindPlaces(string key);
        PlaceNode FindPlaceByPlaceId(int placeId);
    }
}
