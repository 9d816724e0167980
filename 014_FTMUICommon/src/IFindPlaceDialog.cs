using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    public interface IFindPlaceDialog
    {
        void RefreshPlaceList(List<PlaceID> PlaceList);
    }
}
