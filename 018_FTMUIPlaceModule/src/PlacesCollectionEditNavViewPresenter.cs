/*
 * Presenter that decides which child view the places edit area shows. It starts with the links
 * view, switches to the person facts view when a person is chosen in the place filter, and returns
 * to the links view when a place is selected. The selected place and person are reloaded by ID
 * from the data service before the view reads them.
 */
using System;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;

using FTM.Shared;
using FTM.UI.Common;
using ProgramSettingsInfoChanged = FTM.UI.Common.ProgramSettingsInfoChanged;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.PlaceModule
{
    public class PlacesCollectionEditNavViewPresenter : Presenter<IPlacesCollectionEditNavView>
    {
        #region Members
        private IDataService _dbManager;
        private IPlace _place;
        private IPerson _person;
        #endregion
        #region Construction and opening
        /// <summary>
        /// Constructor for base
        /// </summary>
        /// <param name="dataManager"></param>
        public PlacesCollectionEditNavViewPresenter(
            [ServiceDependency]
            IDataService dataManager)
        {
            this._dbManager = dataManager;
        }
        #endregion
        #region Properties
        public IPlace SelectedPlace
        {
            get { return _place; }
        }
        public IPerson SelectedPerson
        {
            get { return _person; }
        }
        #endregion

        /// <summary>
        /// The control's Presenter setter assigns View, which triggers this, so the links view
        /// appears as soon as the presenter is attached.
        /// </summary>
        protected override void OnViewSet()
        {
            base.OnViewSet();

            View.ShowLinksView();
        }

        [EventSubscription("PlaceFilterPersonSelected", ThreadOption.UserInterface)]
        public void OnPlaceFilterPersonSelected(object sender, FTM.Shared.EventArgs<IPerson> e)
        {
            if (e.Data != null)
            {
                // The person is fetched again by ID from the data service instead of keeping the
                // object carried by the event.
                _person = _dbManager.People.Get(e.Data.ID);
                View.ShowPersonView();
            }
        }

        [EventSubscription("PlaceSelected", ThreadOption.UserInterface)]
        public void OnPlaceSelected(object sender, FTM.Shared.EventArgs<IPlace> e)
        {
            // A null place keeps the previous selection but still switches back to the links view.
            if (e.Data != null)
            {
                _place = _dbManager.Places.Get(e.Data.ID);
            }
            View.ShowLinksView();
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, FTM.Shared.EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            View.PreferencesChanged(e.Data);
        }

        /// <summary>
        /// Creating the view through the work item's items lets the builder inject its
        /// dependencies; HideCurrentView later disposes it.
        /// </summary>
        internal PlacesLinksView CreateLinksView()
        {
            return WorkItem.Items.AddNew<PlacesLinksView>();
        }

        internal PlacesPersonFactsView CreatePersonFactsView()
        {
            return WorkItem.Items.AddNew<PlacesPersonFactsView>();
        }
    }
}
