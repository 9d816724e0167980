/*
 * Common base for person and place tree nodes that holds the main view model and suppresses child
 * loading in flat-list mode.
 */
using UIFramework;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Places
{
    public abstract class PlaceViewModelBase : TreeViewItemViewModel
    {
        private string _nameFormat = "G";
        protected PlacesViewModel _mainViewModel;

        /// <summary>
        /// IsFlatList is read here, so mainViewModel must not be null.
        /// </summary>
        protected PlaceViewModelBase(PlaceViewModelBase parent, PlacesViewModel mainViewModel)
            : base(parent, !mainViewModel.IsFlatList)
        {
            this._mainViewModel = mainViewModel;
        }

        #region properties
        public abstract string Name
        {
            get;
        }

        internal override void LoadChildren()
        {
            // In a flat list LoadChildren does nothing, which also makes the LoadChildren call in
            // TreeViewitemFinder.GetIndex do nothing.
            if (!_mainViewModel.IsFlatList)
            {
                base.LoadChildren();
            }
        }

        public virtual string NameFormat
        {
            get
            {
                return this._nameFormat;
            }
            set
            {
                this._nameFormat = value;
            }
        }
        #endregion
    }
}
