/*
 * Tree node for one place, together with the factory that picks which place node subtype to build
 * from the place's ID and Code. Children come from the PlaceManager given at construction and are
 * built through the same factory, so each level shares that manager; with no manager the node has
 * no children. Commands are forwarded from PlacesViewModel so item bindings can reach them, and
 * selection is reported to OnPlaceSelected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using TaldaTor.Shared.Interfaces;
using UIFramework;

namespace FTM.UI.Places
{
    public class PlaceViewModel : PlaceViewModelBase
    {
        #region ctor

        public PlaceViewModel(PlaceViewModelBase parent,
                              PlacesViewModel mainViewModel,
                              IPlace place,
                              TaldaTor.Shared.PlaceManager placeManager)
            : base(parent, mainViewModel)
        {
            _place = place;
            _placeManager = placeManager;
            // The check runs after _place and _placeManager are set, since InnerHasChildren reads
            // both; with no children DummyChild is removed up front.
            if (HasChildren == false)
            {
                Children.Remove(DummyChild);
            }

            // Flat lists show names in the G format instead of the SP default.
            if (mainViewModel.IsFlatList)
            {
                _nameFormat = "G";
            }
        }

        #endregion

        #region member variables

        private IPlace _place;
        private string _nameFormat = "SP";
        private TaldaTor.Shared.PlaceManager _placeManager;

        #endregion

        #region properties

        private bool InnerHasChildren
        {
            get
            {
                // False without a manager or in a flat list; otherwise the manager decides.
                return _placeManager != null && 
                    !_mainViewModel.IsFlatList &&
                    _placeManager.HasChildren(_place);
            }
        }

        internal override bool HasChildren
        {
            get
            {
                return InnerHasChildren;
            }
        }

        public IPlace Place
        {
            get { return _place; }
        }

        public override string Name
        {
            get
            {
                return _place.Name.ToString(this.NameFormat);
            }
        }

        public string FullName
        {
            get
            {
                return _place.Name.ToString();
            }
        }

        public override string NameFormat
        {
            get
            {
                return _nameFormat;
            }
            set
            {
                _nameFormat = value;
            }
        }

        public virtual string Image
        {
            get
            {
                return "Images/place_infile.png";
            }
        }

        #endregion

        #region Methods

        internal static PlaceViewModel CreateInstance(PlaceViewModelBase parent,
                                                      PlacesViewModel mainViewModel,
                                                      IPlace place,
                                                      TaldaTor.Shared.PlaceManager placeManager)
        {
            // The order of tests matters: an invalid ID wins over any Code, and a null Code is
            // handled before the numeric comparison.
            var pid = place.ID;
            if (pid.IsValid == false)
            {
                return new GhostPlaceViewModel(parent, mainViewModel, place, placeManager);
            }

            int? code = place.Code;
            if (code == null)
            {
                return new UnresolvedPlaceViewModel(parent, mainViewModel, place, placeManager);
            }

            code = place.Code;
            // Only codes below -1 count as partial: Code -5 gives a
            // PartiallyResolvedPlaceViewModel, while -1, 0 or 7 fall through to
            // ResolvedPlaceViewModel.
            const int mask = -1;
            if (code < mask)
            {
                return new PartiallyResolvedPlaceViewModel(parent, mainViewModel, place, placeManager);
            }

            return new ResolvedPlaceViewModel(parent, mainViewModel, place, placeManager);
        }

        protected override void InnerLoadChildren()
        {
            if (_placeManager != null)
            {
                // Children are sorted by full name with culture-aware string.Compare before being
                // added, so the tree shows them in name order.
                var sortList = new List<IPlace>(_placeManager.GetChildren(_place));
                sortList.Sort((x, y) => string.Compare(x.Name.ToString(), y.Name.ToString()));
                foreach (var place in sortList)
                {
                    PlaceViewModel placeViewModel = CreateInstance(this, _mainViewModel, place, _placeManager);
                    Children.Add(placeViewModel);
                }
            }
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // Only becoming selected is reported; deselection is ignored.
            if (propertyName == "IsSelected" && IsSelected)
            {
                _mainViewModel.OnPlaceSelected(this);
            }
        }

        /// <summary>
        /// Equal when both Place.ID and Place.Code match, so nodes with the same place ID but
        /// different codes are different nodes.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is PlaceViewModel)
            {
                var placeVm = (PlaceViewModel)obj;
                return
                Place.ID == placeVm.Place.ID &&
                Place.Code == placeVm.Place.Code;
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // XOR of ID and Code, with a null Code counted as 0: ID 12 with Code 3 gives 15, and
            // ID 12 with no Code gives 12; equal nodes always share a hash.
            return (int)Place.ID ^ (Place.Code ?? 0);
        }
        #endregion

        #region Commands

        /// <summary>
        /// Each command below is the main view model's command, exposed here so bindings on a tree
        /// row can reach it.
        /// </summary>
        public ICommand ResolveAllPlaces 
        { 
            get
            {
                return _mainViewModel.ResolveAllPlaces;
            }
        }

        public ICommand ResolvePlace
        {
            get
            {
                return _mainViewModel.ResolvePlace;
            }
        }

        public ICommand DeletePlace
        {
            get
            {
                return _mainViewModel.DeletePlace;
            }
        }

        public ICommand ChangePlaceName
        {
            get
            {
                return _mainViewModel.ChangePlaceName;
            }
        }

        public ICommand IgnorePlaceWarning
        {
            get
            {
                return _mainViewModel.IgnorePlaceWarning;
            }
        }

        public ICommand ReplacePlace
        {
            get
            {
                return _mainViewModel.ReplacePlace;
            }
        }

        public ICommand MoveToDescription
        {
            get
            {
                return _mainViewModel.MoveToDescription;
            }
        }
        #endregion
    }
}
