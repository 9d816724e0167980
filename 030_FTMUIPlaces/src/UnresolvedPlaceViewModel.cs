/*
 * Tree node for a place with a valid ID but no Code; with ShowWarnings on it shows its own icon
 * path, otherwise the base PlaceViewModel image.
 */
using TaldaTor.Shared.Interfaces;
using UIFramework;

namespace FTM.UI.Places
{
    public class UnresolvedPlaceViewModel : PlaceViewModel
    {
        public UnresolvedPlaceViewModel(PlaceViewModelBase parent,
                                        PlacesViewModel mainViewModel,
                                        IPlace place,
                                        TaldaTor.Shared.PlaceManager placeManager)
            : base(parent, mainViewModel, place, placeManager)
        {
        }

        public override string Image
        {
            get
            {
                if (_mainViewModel.ShowWarnings)
                {
                    return "Images/place_unresolved.png";
                }
                else
                {
                    return base.Image;
                }
            }
        }
    }
}
