using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using FTM.Shared.ViewModels;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common.FamilyNode
{
    /// <summary>
    /// View model for the FamilyNodeToolTip.xmal control.  This is called from the 
    /// FamilyNodeToolTipConverter when it builds a FamilyNodeToolTip control for a node.
    /// </summary>
    public class FamilyNodeToolTipViewModel : BaseVM, IColorGroupInfo
    {
        /// <summary>
        /// TaldaTor data for the parent group of the node.
        /// </summary>
        /// <remarks>
        /// This field can be null; situation can occur if the associated
        /// node does not have a parent group.  Since this class is a view model, we want
        /// view code (XAML) to not deal with such a case.
        /// </remarks>
        private IColorGroupInfo _colorGroupInfo;

        /// <summary>
        /// Observable collection to which PersonGroupInfo items
        /// from the _colorGroupInfo are added.  Bound to the view.
        /// </summary>
        private ObservableCollection<IPersonGroupInfo> _personGroups;

        private Func<long, string> _personNameFunc;

        /// <summary>
        /// Builds PersonGroups at once, so the view has a collection to bind to even when
        /// colorGroupInfo is null.
        /// </summary>
        public FamilyNodeToolTipViewModel(IColorGroupInfo colorGroupInfo, Func<long, string> personNameFunc)
        {
            _colorGroupInfo = colorGroupInfo;
            _personNameFunc = personNameFunc;
            PopulatePersonGroups();
        }

        public ObservableCollection<IPersonGroupInfo> PersonGroups
        {
            get { return _personGroups; }

            set
            {
                _personGroups = value;
                RaisePropertyChanged("PersonGroups");
            }
        }

        /// <summary>
        /// Setting the same instance again is ignored, which keeps PersonGroups from being rebuilt
        /// without need.
        /// </summary>
        public IColorGroupInfo ColorGroupInfo
        {
            set
            {
                if (value == _colorGroupInfo)
                {
                    return;
                }

                _colorGroupInfo = value;
                PopulatePersonGroups();
            }
        }

        /// <summary>
        /// Color, the explicit PersonGroups and PersonID read straight from _colorGroupInfo, so
        /// they throw when it is null.
        /// </summary>
        public Color Color
        {
            get { return _colorGroupInfo.Color; }
        }

        List<IPersonGroupInfo> IColorGroupInfo.PersonGroups
        {
            get { return _colorGroupInfo.PersonGroups; }
        }

        public long PersonID
        {
            get { return _colorGroupInfo.PersonID; }
        }

        private void PopulatePersonGroups()
        {
            // A new collection is filled and then assigned through the property, so the view is
            // notified once instead of once per item.
            var tmpGroups = new ObservableCollection<IPersonGroupInfo>();

            if (_colorGroupInfo != null)
            {
                foreach (var personGroup in _colorGroupInfo.PersonGroups)
                {
                    // This writes the resolved name onto the shared group objects themselves, not
                    // onto copies.
                    personGroup.PersonName = _personNameFunc(personGroup.RootPersonID);
                    tmpGroups.Add(personGroup);
                }
            }

            PersonGroups = tmpGroups;
        }
    }
}
