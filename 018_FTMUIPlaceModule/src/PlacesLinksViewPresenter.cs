/*
 * Keeps a place's links view in step with the current place: it loads the people and facts that
 * refer to that place in the background and hands the result to the view. Shared state is the
 * selected place, the result list and a dirty flag. Broker events for place, person, fact and
 * settings changes update that state and either reload at once, if the work item is active, or set
 * the flag so that WorkItem_Activated reloads later. The presenter also raises navigation and
 * place events and works out place coordinates from the parent place or from the place authority's
 * code lookup.
 */
using FTM.Data;
using FTM.Data.Commands.Places;
using FTM.Data.Commands.Places.CommandCreators;
using FTM.Connectivity;
using FTM.Services;
using FTM.Shared;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ProgramSettingsInfoChanged = FTM.UI.Common.ProgramSettingsInfoChanged;
using Settings = FTM.Shared.Settings;

namespace FTM.UI.PlaceModule
{
    /// <summary>
    /// Only one links load counts at a time, because the completion step compares its task with
    /// _linksLoadingTask and ignores any older one.
    /// </summary>
    public class PlacesLinksViewPresenter : Presenter<IPlacesLinksView>
    {
        /// <summary>
        /// Used only by GetDefaultLatLon to look up coordinates for a place code, and only when it
        /// reports itself initialized.
        /// </summary>
        private PlaceAuthority _pa = new PlaceAuthority();
        /// <summary>
        /// Replaced on each GetLinks call; the previous source is cancelled first, then disposed
        /// and cleared when the newest load finishes.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Holds the most recently started load so that its continuation can tell whether a newer
        /// load has replaced it.
        /// </summary>
        private Task _linksLoadingTask = null;

        private IDataService _dataManager = null;
        private IPlace _place = null;
        private IList<object> _refList = null;
        private bool _showPlaceWarnings = true;
        /// <summary>
        /// Set to true by every change handler and cleared only after a load runs to completion, so
        /// a change seen while the work item is inactive leads to a reload when it is next
        /// activated.
        /// </summary>
        private bool bDirty;
        /// <summary>
        /// Pairs of person and fact for the current place; GetLinks replaces it with an empty list
        /// at once and the background task then assigns the real result.
        /// </summary>
        public List<Tuple<IPerson, IFact>> _sortlist = null;

        [EventPublication("PersonSelected")]
        public event EventHandler<EventArgs<Tuple<IPerson, bool>>> PersonSelected;

        [EventPublication("PersonFactSelected")]
        public event EventHandler<EventArgs<IFact>> PersonFactSelected;

        [EventPublication("PlaceNameChanged")]
        public event EventHandler<EventArgs<IPlace>> PlaceNameChanged;

        [EventPublication("PlaceDeleted")]
        public event EventHandler<EventArgs<IPlace>> PlaceDeleted;

        [EventPublication("PlaceSelected")]
        public event EventHandler<EventArgs<IPlace>> PlaceSelected;

        public bool ShowPlaceWarnings
        {
            get { return _showPlaceWarnings; }
            set { _showPlaceWarnings = value; }
        }

        /// <summary>
        /// Recomputes the warning flag each time the work item is activated, because settings may
        /// have changed while it was inactive.
        /// </summary>
        void WorkItem_Activated(object sender, EventArgs e)
        {
            // Warnings are shown only when both settings are on; if either is off, the flag is
            // false.
            if (Settings.Default.DisplayUnrecognizedPlaceNameWarning && Settings.Default.UsePlaceAuthority)
            {
                this.ShowPlaceWarnings = true;
            }
            else
            {
                this.ShowPlaceWarnings = false;
            }

            // If nothing changed while inactive, the list from the last load is kept rather than
            // reloaded.
            if (bDirty)
            {
                GetLinks(this._place);
            }
        }

        [ServiceDependency]
        public IDataService DataService
        {
            get { return _dataManager; }
            set { _dataManager = value; }
        }

        public IPlace SelectedPlace
        {
            get
            {
                return this._place;
            }
        }

        public IList<object> RefList
        {
            get
            {
                return this._refList;
            }
        }

        /// <summary>
        /// Backed by the shared program setting, so the value persists in the settings and is read
        /// by the load task when it runs.
        /// </summary>
        public bool ShowIndirectLinks
        {
            get
            {
                return Settings.Default.ShowPlacesIndirect;
            }
            set
            {
                Settings.Default.ShowPlacesIndirect = value;
            }
        }

        /// <summary>
        /// Loads all direct and, if enabled, indirect links for a place in the background.
        /// Invoked after the place is selected in the location module.
        /// </summary>
        /// <param name="place">The place.</param>
        internal void GetLinks(IPlace place)
        {
            // The view sees an empty result while loading, because _sortlist is replaced with a
            // new list before the task starts.
            _refList = null;
            // Cancels the earlier load's token; this only stops a task that has not yet begun,
            // since the task body never checks the token.
            _cancellationTokenSource?.Cancel();
            this.View.ShowLoadingPicture(true);
            _sortlist = new List<Tuple<IPerson, IFact>>();
            _cancellationTokenSource = new CancellationTokenSource();
            var token = _cancellationTokenSource.Token;
            _linksLoadingTask = new Task(() =>
            {               
                // A null place leaves _sortlist empty, which is how a deleted place clears the
                // list.
                if (place != null)
                {
                    List<long> idList = new List<long>();
                    // The place's own ID always comes first; it is converted through int to long
                    // to fit the ID list.
                    idList.Add((int)place.ID);
                    if (ShowIndirectLinks)
                    {
                        // With indirect links on, the IDs of the places GetChildren returns are
                        // added, so facts at those places appear too; a null result adds nothing.
                        var childIds = _dataManager.Places.GetChildren(place)?.Select(p => (long)(int)p.ID);
                        if (childIds != null)
                        {
                            idList.AddRange(childIds);
                        }
                    }

                    // The fact manager is cast to FtmFactManager because the per-place query used
                    // here is available on that type.
                    var mgr = _dataManager.Facts as FtmFactManager;
                    _sortlist = mgr.GetPersonsAndFactsForPlace(idList);
                }
            }, token);

            _linksLoadingTask.ContinueWith(t =>
            {
                // A continuation from a replaced load, or from a load that was cancelled or
                // failed, returns without touching the view, so the view shows the newest load
                // only. For example, if loads A and B start in turn and A finishes last, A's
                // continuation sees B in _linksLoadingTask and returns.
                if (t.Id != _linksLoadingTask.Id || t.Status != TaskStatus.RanToCompletion)
                    return;
                _cancellationTokenSource?.Dispose();
                _cancellationTokenSource = null;
                this.View.RefreshLinksList();
                this.View.ShowLoadingPicture(false);
                // Clearing the flag here, and not when the load starts, means a load that never
                // finishes still triggers a reload on the next activation.
                bDirty = false;
            });

            // The task is built unstarted and started only after the continuation is attached.
            _linksLoadingTask.Start();

        }

        /// <summary>
        /// Handles naviagation to a people module selection.
        /// </summary>
        /// <param name="person">The slected person</param>
        /// <param name="fact">The selected fact.</param>
        /// <remarks>If the fact is null, this will just select a person</remarks>
        internal void GotoPerson(IPerson person, IFact fact)
        {
            // With a person and no fact it opens the people view; with both it opens the person
            // view and then selects the fact; a null person does nothing.
            if (person != null && fact == null)
            {
                this.WorkItem.RootWorkItem.Commands["People_View"].Execute();
                PersonSelected.Raise(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create<IPerson, bool>(person, false)));
            }
            else if (person != null && fact != null)
            {
                this.WorkItem.RootWorkItem.Commands["People_ViewPerson"].Execute();
                PersonSelected.Raise(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create<IPerson, bool>(person, false)));
                PersonFactSelected.Raise(this, new EventArgs<IFact>(fact));
            }
        }

        internal void EditPerson(IPerson person)
        {
            // The selection event is raised before the EditPerson command runs.
            PersonSelected.Raise(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create<IPerson, bool>(person, false)));
            this.WorkItem.Commands["EditPerson"].Execute();
        }

        [EventSubscription("PlaceSelected", ThreadOption.UserInterface)]
        public void HandlePlaceSelected(object sender, EventArgs<IPlace> e)
        {
            bDirty = true;
            _place = e.Data; //set here because it is used in command links below
            // Selecting a place while inactive only records it and sets the dirty flag; the load
            // happens on activation.
            if (this.WorkItem.Status == WorkItemStatus.Active)
            {
                GetLinks(_place);
            }

        }

        [EventSubscription("PlaceDeleted", ThreadOption.UserInterface)]
        public void HandlePlaceDeleted(object sender, EventArgs<IPlace> e)
        {
            // A null place in the event counts as a match, so the current place is cleared
            // whatever it was; the deletion of some other place is ignored.
            if (e.Data == null || (_place != null && e.Data.ID == _place.ID))
            {
                bDirty = true;
                _place = null;
                if (this.WorkItem.Status == WorkItemStatus.Active)
                {
                    GetLinks(null);
                }
            }
        }

        [EventSubscription("PlaceNameChanged", ThreadOption.UserInterface)]
        public void OnPlaceNameChanged(object sender, EventArgs<IPlace> e)
        {
            // Changes this presenter raises itself are skipped; for others the place is fetched
            // again by ID so the reload uses the stored name.
            if (sender != this)
            {
                bDirty = true;
                if (_place != null) _place = DataService.Places.Get(_place.ID);
                if (this.WorkItem.Status == WorkItemStatus.Active)
                {
                    GetLinks(_place);
                }
            }
        }

        /// <summary>
        /// Settings have changed, update display if necessary
        /// </summary>
        /// <param name="sender">Object that raises the event.</param>
        /// <param name="e">Additional event information.</param>
        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            // Each flag is tested on its own bit, so one event can carry several changes; if
            // either warning-related bit is set, the first branch runs even when the UserControl
            // bit is also set.
            if ((e.Data & ProgramSettingsInfoChanged.SettingsChanged.DisplayUnrecognizedPlaceNameWarningSetting) == ProgramSettingsInfoChanged.SettingsChanged.DisplayUnrecognizedPlaceNameWarningSetting ||
                (e.Data & ProgramSettingsInfoChanged.SettingsChanged.UsePlaceAuthoritySetting) == ProgramSettingsInfoChanged.SettingsChanged.UsePlaceAuthoritySetting)
            {
                if (Settings.Default.DisplayUnrecognizedPlaceNameWarning && Settings.Default.UsePlaceAuthority)
                {
                    this.ShowPlaceWarnings = true;
                }
                else
                {
                    this.ShowPlaceWarnings = false;
                }

                // With no place selected, or when inactive, it only sets the dirty flag instead of
                // loading.
                if (this.WorkItem.Status == WorkItemStatus.Active && _place != null)
                {
                    GetLinks(this._place);
                }
                else
                {
                    bDirty = true;
                }
            }
            else if ((e.Data & ProgramSettingsInfoChanged.SettingsChanged.UserControl) == ProgramSettingsInfoChanged.SettingsChanged.UserControl)
            {
                if (this.WorkItem.Status == WorkItemStatus.Active && _place != null)
                {
                    GetLinks(this._place);
                }
                else
                {
                    bDirty = true;
                }
            }
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged2(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            // A second subscription to the same event that passes every settings change to the
            // view, separate from the reload logic above.
            this.View.PreferencesChanged(e.Data);
        }

        [EventSubscription("PersonFactAdded", ThreadOption.UserInterface)]
        public void OnPersonFactAdded(object sender, EventArgs<IFact> e)
        {
            // A new fact does not reload now; the next activation reloads.
            bDirty = true;
        }

        /// <summary>
        /// Facts changed, need to refresh the links list... Only if the changed fact is in the list.
        /// </summary>
        /// <param name="sender">Object that raises the event.</param>
        /// <param name="e">Additional event information.</param>
        [EventSubscription("FactChanged", ThreadOption.UserInterface)]
        public void OnPersonFactChanged(object sender, EventArgs<IFact> e)
        {
            // The flag is set whether or not the fact is in the list, so the next activation
            // reloads in either case.
            bDirty = true;
            bool bInList = false;
            if (_sortlist!= null)
            {
                if (_sortlist.Count > 0)
                {
                    // Only the first entry whose fact ID matches is removed; the loop stops right
                    // after Remove, so the list is not enumerated again after the change.
                    foreach (var tup in _sortlist)
                    {
                        if (e.Data != null && tup.Item2 != null && e.Data.ID == tup.Item2.ID)
                        {
                            bInList = true;
                            _sortlist.Remove(tup);
                            break;
                        }
                    }
                }
            }
            // An immediate reload happens only when the changed fact was found in the list, the
            // work item is active and a place is selected.
            if (this.WorkItem.Status == WorkItemStatus.Active && bInList && _place != null)
            {
                GetLinks(_place);
            }
        }

        /// <summary>
        /// A person has been removed, refresh the links list.
        /// </summary>
        /// <param name="sender">Object that raises the event.</param>
        /// <param name="e">Additional event information.</param>
        [EventSubscription("PersonDeleted", ThreadOption.UserInterface)]
        public void OnPersonDeleted(object sender, EventArgs<PersonData> e)
        {
            // Any person deletion reloads, since it is not checked which entries belong to that
            // person.
            bDirty = true;
            if (this.WorkItem.Status == WorkItemStatus.Active && _place != null)
            {
                GetLinks(_place);
            }
        }

        [EventSubscription("ManyPersonsDeleted", ThreadOption.UserInterface)]
        public void OnManyPersonsDeleted(object sender, EventArgs<IList<PersonData>> e)
        {
            bDirty = true;                   
            if (this.WorkItem.Status == WorkItemStatus.Active && _place != null)
            {
                GetLinks(_place);
            }
        }

        /// <summary>
        /// A fact has been removed, check to see if it is linked. Remove it from the links list if it is.
        /// </summary>
        /// <param name="sender">Object that raises the event.</param>
        /// <param name="e">Additional event information.</param>
        [EventSubscription("PersonFactDeleted", ThreadOption.UserInterface)]
        public void OnPersonFactDeleted(object sender, EventArgs<Tuple<FactData, IFactContainer, bool>> e)
        {
            // Same as the fact-changed handler, but the deleted fact's ID comes from the first
            // item of the event tuple.
            bDirty = true;         
            bool bInList = false;
            if (this._sortlist != null)
            {
                if (_sortlist.Count > 0)
                {
                    foreach (var tup in _sortlist)
                    {
                        if (e.Data.Item1 != null && tup.Item2 != null && e.Data.Item1.ID == tup.Item2.ID)
                        {
                            bInList = true;
                            _sortlist.Remove(tup);
                            break;
                        }
                    }
                }
            }
            if (this.WorkItem.Status == WorkItemStatus.Active && bInList && _place != null)
            {
                GetLinks(_place);
            }
        }

        [EventSubscription("MapStyleChanged", ThreadOption.UserInterface)]
        public void HandleMapStyleChanged(object sender, EventArgs<string> data)
        {
            // Point picking from the map is turned off only for the style string "b" and on for
            // any other value, including null.
            if (data.Data == "b")
            {
                this.View.EnableGetPointFromMap(false);
            }
            else
            {
                this.View.EnableGetPointFromMap(true);
            }
        }


        /// <summary>
        /// Event handler for when a place name has either been selected from an authority list (or entered directly by the user),
        /// or a link in the link list has been selected. Sets the place name in the location module, and the link name in the
        /// link module, and updates the mapping if necessary.
        /// </summary>
        /// <param name="name">IPlace name selected.</param>
        internal void ChangedPlaceName(IPlace name)
        {
            PlaceNameChanged.Raise(this, new EventArgs<IPlace>(name));
        }

        /// <summary>
        /// An authority list name was selected. This changes the name for the current place, and either edits that name,
        /// or sends the name over to the location module to be edited.
        /// </summary>
        /// <param name="name">IPlace name selected.</param>
        internal void ResolvePlaceName(IPlaceName name)
        {
            // Requires a selected place, because its ID is read here and it is edited below.
            using (var command = PlacesCommandCreator.Create<CommandEditPlace>(name, (int)_place.ID))
            {
                IPlace ob = _place.EditName(name, _dataManager);
                // EditName returns a place; the same ID means the name was changed in place, and a
                // different ID means the edit led to another place.
                if (ob.ID == _place.ID)
                {
                    PlaceNameChanged.Raise(this, new EventArgs<IPlace>(_place));
                }
                else
                {

                    // Deleted is raised before Selected, so a subscriber that clears its place on
                    // deletion ends up holding the new place.
                    PlaceDeleted.Raise(this, new EventArgs<IPlace>(_place));
                    PlaceSelected.Raise(this, new EventArgs<IPlace>(ob));
                }
            }
        }

        internal void DeletePlace()
        {
            this.WorkItem.Commands["DeletePlace"].Execute();
            // The reload uses whatever _place holds after the command has run, which may be null
            // if a deletion handler cleared it.
            GetLinks(_place);
        }

        internal void SearchForPlace()
        {
            this.WorkItem.Commands["ResolvePlaceName"].Execute();
        }

        internal void ResolvePlaceNames()
        {
            this.WorkItem.RootWorkItem.Commands["LaunchPlaceAuthority"].Execute();
        }

        [EventSubscription("FocusPlacesCollectionEditView", ThreadOption.UserInterface)]
        public void OnFocusPlacesCollectionEditView(object sender, EventArgs eventArgs)
        {
            this.View.ReceiveFocus();
        }

        public bool CanUseGPSFromParent
        {
            get
            {
                // Requires a selected place; it is true only for a valid ID whose parent has both
                // latitude and longitude.
                if (_place.ID.IsValid)
                {
                    var parent = _dataManager.Places.GetParent(_place);
                    if (parent != null)
                    {
                        return (parent.Latitude != null) && (parent.Longitude != null);
                    }
                }
                return false;
            }
        }

        public void SetGPSFromParent()
        {
            var parent = _dataManager.Places.GetParent(_place);
            if (parent != null)
            {
                if (parent.Latitude != null)
                {
                    if (parent.Longitude != null)
                    {
                        // The parent's coordinates are converted from radians to degrees before
                        // the view gets them, and nothing is set unless both are present.
                        View.SetLatLongFromMapClick(ConvertRadiansToDegrees(parent.Latitude.Value), ConvertRadiansToDegrees(parent.Longitude.Value));
                    }
                }
            }
        }

        public void ResetGPSToDefault()
        {
            float? defaultLat = null;
            float? defaultLon = null;
            GetDefaultLatLon(out defaultLat, out defaultLon);
            // When there is no default, both values passed to the view are null.
            View.SetLatLongFromMapClick(ConvertRadiansToDegrees(defaultLat), ConvertRadiansToDegrees(defaultLon));
        }

        public bool IsDefaultGPS
        {
            get
            {
                float? defaultLat = null;
                float? defaultLon = null;
                GetDefaultLatLon(out defaultLat, out defaultLon);

                // Both sides are compared in the stored unit without conversion; a place with no
                // positive code and no coordinates counts as default, because null equals null for
                // nullable floats.
                return (defaultLat == _place.Latitude) && (defaultLon == _place.Longitude);
            }
        }

        private void GetDefaultLatLon(out float? defaultLat, out float? defaultLon)
        {
            defaultLat = null;
            defaultLon = null;

            // The default stays null unless the place has a code greater than zero, the authority
            // is initialized and the lookup succeeds; a code of zero or less gives no default.
            if (_place.Code.HasValue)
            {
                if (_place.Code > 0)
                {
                    if (_pa.Initialized)
                    {
                        float? latitude;
                        float? longitude;
                        if (_pa.GetCoordinates(_place.Code.Value, out latitude, out longitude))
                        {
                            defaultLat = latitude;
                            defaultLon = longitude;
                        }
                    }
                }
            }
        }

        internal void MoveToDescription()
        {
            this.WorkItem.Commands["MoveToDescription"].Execute();
        }

        internal void IgnorePlaceWarning()
        {
            this.WorkItem.Commands["IgnorePlaceWarning"].Execute();
        }

        internal Endpoint getURL(FTM.Services.Location location)
        {
            // Passing true makes the service container require the locator service to be present.
            ILocatorService locator = this.WorkItem.Services.Get<ILocatorService>(true);
            return locator.GetEndpoint(location, null);
        }

        internal bool IsReadOnly()
        {
            return _dataManager.IsReadOnly;
        }

        internal bool IsOnline
        {
            get
            {
                // The connection manager is fetched on each read, so the value reflects the
                // connection state at that moment.
                return (this.WorkItem.Services.Get<IConnectionManager>().ConnectionState == ConnectionState.Online);
            }
        }

        internal void ChangePlaceName()
        {
            this.WorkItem.Commands["ChangePlaceName"].Execute();
        }

        internal void MergePlace()
        {
            this.WorkItem.Commands["MergePlaces"].Execute();
        }

        public override void OnBuiltUp(string id)
        {
            // Hooked up after the presenter is built so activations trigger the dirty check.
            this.WorkItem.Activated += new EventHandler(WorkItem_Activated);
        }

        public override void OnTearingDown()
        {
            // Removal works with a new delegate because delegates with the same target and method
            // compare equal.
            this.WorkItem.Activated -= new EventHandler(WorkItem_Activated);
        }

        [EventPublication("MapEnableGetPointFromClick", PublicationScope.Global)]
        public event EventHandler<EventArgs<bool>> MapEnableGetPointFromClick;
        internal void EnableGetPointFromMapMode(bool enable)
        {
            // With no subscribers the event is null, and nothing is raised.
            if (MapEnableGetPointFromClick != null)
            {
                MapEnableGetPointFromClick(this, new EventArgs<bool>(enable));
            }
        }

        [EventSubscription("LatLongFromMapClick", ThreadOption.UserInterface)]
        public void LatLongFromMapClickHandler(object sender, EventArgs<Tuple<float, float>> e)
        {
            // Map click coordinates are passed straight to the view with no conversion.
            View.SetLatLongFromMapClick(e.Data.Item1, e.Data.Item2);
        }

        private static float? ConvertRadiansToDegrees(float? radians)
        {
            if (radians == null)
                return null;

            // Multiplies by 180 divided by pi; for example 1.5708 radians gives about 90 degrees.
            double degrees = 57.29577951308232 * (double)radians;
            return (float)degrees;
        }
    }
}
