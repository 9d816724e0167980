/*
 * Tree node for a place whose Code is below -1, as chosen by PlaceViewModel.CreateInstance; it
 * keeps the base icon and adds a ResetPlace command taken from the main view model for bindings.
 */
using System.Windows.Input;
using TaldaTor.Shared.Interfaces;
using UIFramework;

namespace FTM.UI.Places
{
    public class PartiallyResolvedPlaceViewModel : PlaceViewModel
    {
        public PartiallyResolvedPlaceViewModel(PlaceViewModelBase parent,
                                               PlacesViewModel mainViewModel,
                                               IPlace place,
                                               TaldaTor.Shared.PlaceManager placeManager)
            : base(parent, mainViewModel, place, placeManager)
        {
        }

        public ICommand ResetPlace
        {
            get { return _mainViewModel.ResetPlace; }
        }
    }
}
