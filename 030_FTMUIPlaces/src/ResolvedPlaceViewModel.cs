/*
 * Tree node for a place with a valid ID and a Code of -1 or above; it shows its own icon path when
 * warnings are on and the base path otherwise.
 */
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;

namespace FTM.UI.Places
{
    public class ResolvedPlaceViewModel : PlaceViewModel
    {
        public ResolvedPlaceViewModel(PlaceViewModelBase parent,
                                      PlacesViewModel mainViewModel,
                                      IPlace place,
                                      PlaceManager placeManager)
            : base(parent, mainViewModel, place, placeManager)
        {
            
        }

        public override string Image
        {
            get
            {
                if (_mainViewModel.ShowWarnings)
                {
                    return "Images/place_resolved.png";
                }
                else
                {
                    return base.Image;
                }
            }
        }
    }
}
