/*
 * Place provider that adds a reference count per place, an id lookup by name and all ids.
 */
using System.Collections.Generic;

namespace FTM.Data.DF.DataObjectProvider
{
    public interface IPlaceProvider : IDataObjectProvider
    {
        long GetCountOfReferencesToPlace(long placeID);
        long GetIdByPlaceName(string placeName);
        IList<long> GetAllIDs();
    }
}
