/*
 * Tree node for a place whose ID is not valid, as chosen by PlaceViewModel.CreateInstance; it
 * differs from its base only in the icon path it reports.
 */
using TaldaTor.Shared.Interfaces;
using UIFramework;

namespace FTM.UI.Places
{
    public class GhostPlaceViewModel : PlaceViewModel
    {
        public GhostPlaceViewModel(PlaceViewModelBase parent,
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
                // Unlike the resolved and unresolved nodes, this never falls back to the base
                // image; ShowWarnings only picks between its own two paths.
                if (_mainViewModel.ShowWarnings)
                {
                    return "Images/place_resolved_notinfile.png";
                }
                else
                {
                    return "Images/place_notinfile.png";
                }
            }
        }
    }
}
