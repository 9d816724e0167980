/*
 * Backs a WPF view that lists the people around a chosen target person and lets the user add them
 * to or remove them from a guest list, send invitations and edit them. The list comes from a
 * nested provider that wraps a family-circle query and narrows it by circle level, living-only,
 * email-only, family range, guest-list status and a name search. Each filter change is routed
 * through one shared task continuation, and afterwards Persons is replaced by a new virtualizing
 * collection over the provider. Database save events for people, facts and contacts set flags that
 * UpdateContent later turns into a full reload or a per-row refresh, posted on the dispatcher
 * while the work item is active. The SelectedPersons setter rebuilds the detail view model,
 * records newly seen living people in the database settings and requeries the commands.
 */
using System;
using System.Linq;
using System.Net.Mail;
using System.Windows;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using System.ComponentModel;
using FTM.Data;
using System.Collections.Generic;
using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Contacts;
using FTM.Data.NextDB;
using FTM.Data.Commands;
using CommandCreators = FTM.Data.Commands.CommandCreators;
using FTM.Shared;
using FTM.Shared.Tasks;
using FTM.Shared.SortedList;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Practices.SmartClient.Library.Commands;
using FTM.Shared.Controls.FindPersonDialog;
using FTM.UI.TreeSharingModule.Properties;
using System.Threading;
using Microsoft.Practices.SmartClient;
using Microsoft.Practices.SmartClient.Library.EventArgs;
using System.Windows.Media;
using TaldaTor.Shared.Interfaces;
using FTM.Shared.ViewModels;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using System.Windows.Documents;
using System.Threading.Tasks;
using FTM.UI.TreeSharingModule.Views.FindTab.TreeIndex;
using EventArgs = System.EventArgs;
using System.Windows.Threading;
using FTM.Data.NextDB.Managers.Extended;
using FTM.Data.NextDB.Managers;
using FTM.Data.NextDB.Sort;
using FTM.Shared.Controls;
using Utils = FTM.Shared.Utils;
using Settings = FTM.Shared.Settings;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Mixes plain fields with the ViewModelBase property bag; Set on the bag returns whether the
    /// value changed, which SelectedPersonIndex and FamilyCirclelevel use to skip work when a
    /// binding writes the same value again.
    /// </summary>
    internal class TreeIndexViewModel : ViewModelBase, IContactsSourceViewModel, IDisposable
    {
        /// <summary>
        /// Checked first in UpdateContent and Dispose, so a second Dispose, or a dispatcher
        /// callback that runs after Dispose, returns without touching the released database
        /// references.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Lowest circle level, and the starting FamilyCirclelevel that the constructor writes into
        /// the property bag before any load reads it.
        /// </summary>
        private const int MinFamilyCirclelevel = 1;
        private DataManager _dataManager;
        /// <summary>
        /// Person whose family circle is loaded and against whom relationships are computed; it
        /// changes only through SetTargetPerson, which ignores null.
        /// </summary>
        private IPerson _targetPerson;
        /// <summary>
        /// Provider behind the current Persons collection. LoadPersons swaps it atomically, while
        /// OnFtmDatabaseClosed and Dispose clear it; the filter methods dereference it directly, so
        /// they expect a completed LoadPersons first.
        /// </summary>
        private PersonProviderSortable _personProvider;
        private readonly IGuestFunctions _guestFunctions;
        /// <summary>
        /// IDs of living people the user has selected at least once, seeded from and written back
        /// to a database setting. The same set instance is handed to every provider, so FetchRange
        /// sees IDs added by the SelectedPersons setter without a reload.
        /// </summary>
        private readonly HashSet<int> _alreadyShownItems;
        /// <summary>
        /// Set when changes need a full reload: a person or a person fact was created or removed, a
        /// contact was saved, or too many single rows changed. Cleared only by UpdateContent after
        /// it acts.
        /// </summary>
        private bool _mustBeSorted;
        /// <summary>
        /// Set when only existing rows in the current list changed; UpdateContent then refreshes
        /// rows instead of reloading the whole list.
        /// </summary>
        private bool _mustBeUpdated;
        /// <summary>
        /// Every provider rebuild and filter change is passed to this one object's Continue and
        /// awaited before Persons is replaced.
        /// </summary>
        private readonly OneByOneTaskContinuation _sortUpdateTask;
        /// <summary>
        /// Non-null only while the slider thumb is being dragged; the FamilyCirclelevel setter
        /// skips reloading during a drag, and DragCompleted reloads once if the level ended up
        /// different.
        /// </summary>
        private int? _familyCircleDragStartedValue;
        private (IEnumerable<int> adultLivingOrHasEmailAndIsLiving, IEnumerable<int> adultLivingOrHasEmailAndIsLivingWithEmailsOnly)? _adultLivingOrHasEmailAndIsLiving;

        /// <summary>
        /// IDs of people in the current list whose person or fact rows were edited. Cleared at the
        /// end of every UpdateContent pass, whichever branch it took.
        /// </summary>
        private readonly HashSet<int> _peopleToUpdate = new();

        /// <summary>
        /// Backing field for MaxFamilyCirclelevel, kept beside the bag value so the save handlers
        /// can compare it cheaply with the provider's maximum.
        /// </summary>
        private int _maxFamilyCircleLevel;
        /// <summary>
        /// Makes Subscribe and Unsubscribe idempotent, so the Saved handlers are never attached
        /// twice when OnActivated runs repeatedly.
        /// </summary>
        private bool _isSubscribed;
        /// <summary>
        /// Decides what a save event does: while active it posts UpdateContent; while inactive it
        /// only records changes, and unsubscribes once a full reload is already certain.
        /// </summary>
        private bool _isActivated;
        /// <summary>
        /// Captured when the view model is constructed; the save handlers post UpdateContent to
        /// this dispatcher at Background priority.
        /// </summary>
        private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;
        /// <summary>
        /// Last posted UpdateContent. A new one is posted only when this one is completed, aborted
        /// or already executing, so a burst of saves while one is still queued ends in a single
        /// refresh.
        /// </summary>
        private DispatcherOperation _operation;

        /// <summary>
        /// Above this many queued row updates, UpdateContent reloads the list instead; for example
        /// 51 edited people give one reload rather than 51 row refreshes.
        /// </summary>
        private const int _maxPersonCountForUpdate = 50;

        /// <summary>
        /// Fact type read as the person's email addresses, both when adding guests and when
        /// deciding whether an invitation can be sent.
        /// </summary>
        private const int EmailFactTypeId = 50;
        private const int TelephoneFactTypeId = 52;
        /// <summary>
        /// Fact_Saved ignores facts whose linked table has any other link table ID; for the
        /// matching ones, fact.LinkId is taken as the person ID.
        /// </summary>
        private const int PersonLinkTableId = 5;

        /// <summary>
        /// Backing field for UseShowLeavingPeopleCheckBox; the constructor stores its argument here
        /// and then sets the property to false.
        /// </summary>
        private bool _useShowLeavingPeopleCheckBox;

        /// <summary>
        /// Raised by AddToGuestListCommandExecute with true when at least one selected person was
        /// added, or null when every selected person was already a guest.
        /// </summary>
        public event EventHandler<bool?> CloseRequest;

        /// <summary>
        /// Raised through RaisePanelButtonCanExecuteChanged whenever the selection, the detail info
        /// or the guest state changes, so the host can requery its own buttons.
        /// </summary>
        public event EventHandler SelectionChanged;

        private WorkItem WorkItem { get; }

        /// <summary>
        /// Resolved lazily from the IDataService; since OnFtmDatabaseClosed and Dispose clear the
        /// field, the next read resolves it again. It is null when the service is missing or is not
        /// a DataManager.
        /// </summary>
        public DataManager DataManager => _dataManager ??= WorkItem.Services.Get<IDataService>() as DataManager;

        /// <summary>
        /// The order matters: the circle level must be in the bag before UpdateAllData, because
        /// LoadPersons passes it to the family-circle query. Loading and subscribing happen only
        /// when a DataManager exists.
        /// </summary>
        public TreeIndexViewModel(WorkItem workItem, IGuestFunctions gf, bool useShowOnlyLivingPeopleCheckBox = true)
        {
            // Seeds the bag directly rather than going through the FamilyCirclelevel setter, so no
            // reload runs and nothing is written to the workspace settings.
            Initialize(new Dictionary<string, object>() { { nameof(FamilyCirclelevel), MinFamilyCirclelevel } });

            _sortUpdateTask = new OneByOneTaskContinuation(null);

            _useShowLeavingPeopleCheckBox = useShowOnlyLivingPeopleCheckBox;

            WorkItem = workItem;
            if (DataManager != null)
            {
                UpdateAllData();
                Subscribe();
            }
            _guestFunctions = gf;

            // Seeding from the saved list keeps people selected in earlier sessions from being
            // flagged as new; with no database or no setting the set starts empty.
            _alreadyShownItems = new HashSet<int>(DataManager?.NextDB?.DbSettingsManager?.ConnectWorkspaceLastLivingPersonsList ?? Enumerable.Empty<int>());

            WorkItem.Activated += WorkItem_Activated;
            WorkItem.Deactivated += WorkItem_Deactivated;

            // Registered through the event broker on the UI thread; OnFtmDatabaseClosed removes
            // this subscription itself, and Dispose checks for it before removing it.
            WorkItem.EventTopics["FtmDatabaseClosed"].AddSubscription(this, nameof(OnFtmDatabaseClosed), WorkItem, ThreadOption.UserInterface);

            // -1 means no row is selected.
            SelectedPersonIndex = -1;
            UseShowLeavingPeopleCheckBox = false;
            // Writes the bag directly rather than through the ShowOnlyLiving setter, so
            // UpdateFiltering is not called here.
            Set(true, nameof(ShowOnlyLiving));
        }

        private void WorkItem_Activated(object sender, EventArgs e)
        {
            OnActivated();
        }

        /// <summary>
        /// Only clears the flag; the Saved subscriptions stay in place until a save handler decides
        /// to unsubscribe.
        /// </summary>
        private void WorkItem_Deactivated(object sender, EventArgs e)
        {
            _isActivated = false;
        }

        /// <summary>
        /// Releases the closed database's managers. The next DataManager read resolves the service
        /// again, and the provider is rebuilt only when a later LoadPersons runs.
        /// </summary>
        public void OnFtmDatabaseClosed(object sender, EventArgs args)
        {
            WorkItem.EventTopics["FtmDatabaseClosed"].RemoveSubscription(this, nameof(OnFtmDatabaseClosed));
            _dataManager = null;
            _personProvider = null;
        }

        /// <summary>
        /// Subscribes again, since the handlers may have unsubscribed while the work item was
        /// inactive, and then applies whatever changes were recorded in the meantime.
        /// </summary>
        public void OnActivated()
        {
            _isActivated = true;

            Subscribe();

            UpdateContent();
        }

        public void UpdateAllInfo()
        {
            UpdateContent();
        }

        /// <summary>
        /// Turns the flags set by the save handlers into work. For example, if only row edits are
        /// pending but 60 people are queued, the count exceeds 50 and a full reload is forced. A
        /// reload keeps the target when the database still has that person, and otherwise picks a
        /// new target through UpdateAllData. Without a reload, every row in Persons is refreshed,
        /// not only the queued ones. The queue is emptied whichever branch ran.
        /// </summary>
        private void UpdateContent()
        {
            try
            {
                if (_disposed || DataManager == null)
                    return;

                _adultLivingOrHasEmailAndIsLiving = null;

                if (_mustBeSorted || _mustBeUpdated)
                {
                    if (!_mustBeSorted && _peopleToUpdate.Count() > _maxPersonCountForUpdate)
                    {
                        _mustBeSorted = true;
                    }

                    if (_mustBeSorted)
                    {
                        // Returns null when the target person was deleted, so a reload around that
                        // person is impossible.
                        if (DataManager.NextDB.DbPersonManager.Get(_targetPerson.IDIntegral) == null)
                        {
                            UpdateAllData();
                        }
                        else
                        {
                            LoadPersons();
                        }
                    }
                    else
                    {
                        // Refreshes each materialized row's name and age from its person record,
                        // both in the row and in the provider's cached data.
                        if (Persons?.Any() ?? false)
                        {
                            foreach (var selectedPerson in Persons)
                            {
                                UpdatePerson(selectedPerson);
                            }
                        }

                        UpdateSelectedPersons();
                    }
                    _mustBeSorted = false;
                    _mustBeUpdated = false;
                }
                
                _peopleToUpdate.Clear();
            }
            catch(Exception )
            {

            }
        }

        /// <summary>
        /// A saved contact can change guest-list membership, which drives the Selected and
        /// NotSelected filters and CanBeAdded, so the next UpdateContent does a full reload.
        /// Nothing is posted from here; the reload happens on the next activation or the next
        /// person or fact event.
        /// </summary>
        private void DbContactManager_Saved(object sender, DataEventArgs e)
        {
            _mustBeSorted = true;
        }

        private void DbContactDetailManager_Saved(object sender, DataEventArgs e)
        {
            _mustBeSorted = true;
        }

        /// <summary>
        /// Detaches from the work item and the database events, and removes the broker subscription
        /// only if it is still there, since OnFtmDatabaseClosed may already have removed it.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
                return;

            WorkItem.Activated -= WorkItem_Activated;
            WorkItem.Deactivated -= WorkItem_Deactivated;

            Unsubscribe();

            if (WorkItem.EventTopics["FtmDatabaseClosed"].ContainsSubscription(this, nameof(OnFtmDatabaseClosed)))
                WorkItem.EventTopics["FtmDatabaseClosed"].RemoveSubscription(this, nameof(OnFtmDatabaseClosed));

            _dataManager = null;
            _personProvider = null;

            _disposed = true;
        }

        public string TargetPerson
        {
            get => Get<string>(nameof(TargetPerson));
            set => Set(value, nameof(TargetPerson));
        }

        public bool IsBusy
        {
            get => Get<bool>(nameof(IsBusy));
            set => Set(value, nameof(IsBusy));
        }

        /// <summary>
        /// The setter pushes the query to the provider only when it differs from the bag value;
        /// LoadPersons relies on this by assigning null and then the provider's query.
        /// </summary>
        public string SearchQuery
        {
            get => Get<string>(nameof(SearchQuery));
            set
            {
                if(value != Get<string>(nameof(SearchQuery)))
                {
                    Set(value, nameof(SearchQuery));
                    UpdateWithSearchQuery(value);
                }
            }
        }

        /// <summary>
        /// The setter always calls UpdateEmailOnlyFiltering, which compares against the provider's
        /// own flag, so writing the current value does no work.
        /// </summary>
        public bool ShowOnlyWithEmails
        {
            get => Get<bool>(nameof(ShowOnlyWithEmails));
            set
            {
                Set(value, nameof(ShowOnlyWithEmails));
                UpdateEmailOnlyFiltering(value);
            }
        }

        /// <summary>
        /// As with the email filter, UpdateFiltering compares against the provider's state, so
        /// writing the current value does nothing.
        /// </summary>
        public bool ShowOnlyLiving
        {
            get => Get<bool>(nameof(ShowOnlyLiving));
            set
            {
                Set(value, nameof(ShowOnlyLiving));
                UpdateFiltering(value);
            }
        }

        public bool UseShowLeavingPeopleCheckBox
        {
            get => _useShowLeavingPeopleCheckBox;
            set
            {
                if (_useShowLeavingPeopleCheckBox == value)
                {
                    return;
                }

                _useShowLeavingPeopleCheckBox = value;
                RaisePropertyChanged(nameof(UseShowLeavingPeopleCheckBox));
            }
        }

        private bool _familyCircleLevelWasSetted;

        /// <summary>
        /// Guest-list filter: All keeps everyone, Selected keeps only people already in the guest
        /// list, and NotSelected keeps the others. A change is pushed to the provider before the
        /// notification is raised.
        /// </summary>
        private FamilySearchFilter _familySearchFilter = FamilySearchFilter.All;
        public FamilySearchFilter FamilySearchFilter
        {
            get => _familySearchFilter;
            set
            {
                if (_familySearchFilter != value)
                {
                    _familySearchFilter = value;
                    UpdateFamilySearch(_familySearchFilter);
                    RaisePropertyChanged(nameof(FamilySearchFilter));
                }
            }
        }

        /// <summary>
        /// Restricts the list to the target's immediate or extended family. AllLivingPeople passes
        /// no ID list, which removes the restriction.
        /// </summary>
        private FamilySearchRange _familySearchRange = FamilySearchRange.AllLivingPeople;
        public FamilySearchRange FamilySearchRange
        {
            get => _familySearchRange;
            set
            {
                if (_familySearchRange != value)
                {
                    _familySearchRange = value;
                    UpdateFamilyCircle(_familySearchRange);
                    RaisePropertyChanged(nameof(FamilySearchRange));
                }
            }
        }

        /// <summary>
        /// Persists every changed level to the workspace setting, during a drag too, but reloads
        /// only when the level changed and no drag is running. For example, dragging from 2 to 5
        /// writes 3, 4 and 5 to the setting, and DragCompleted then reloads once at 5.
        /// </summary>
        public int FamilyCirclelevel
        {
            get => Get<int>(nameof(FamilyCirclelevel));
            set
            {
                _familyCircleLevelWasSetted = true;

                var levelWasChanged = Set(value, nameof(FamilyCirclelevel));
                if (levelWasChanged && !_familyCircleDragStartedValue.HasValue)
                {
                    UpdateFamilyCircleLevel(value);
                }
                try
                {
                    if (levelWasChanged)
                    {
                        var settingsManager = DataManager?.NextDB?.DbSettingsManager;
                        if (settingsManager != null)
                            settingsManager.ConnectWorkspaceLastCircleLevel = value;
                    }
                }
                catch
                {
                }
                
            }
        }

        public void FamilyCircleSlider_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            _familyCircleDragStartedValue = FamilyCirclelevel;
        }

        /// <summary>
        /// The start value is cleared before the comparison, so the reload that follows runs with
        /// drag tracking already off.
        /// </summary>
        public void FamilyCircleSlider_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            var dragStartedValue = _familyCircleDragStartedValue;
            _familyCircleDragStartedValue = null;
            // Dragging away and back to the starting level gives no reload at all, because the
            // setter skipped every step of the drag.
            if (dragStartedValue != FamilyCirclelevel)
            {
                UpdateFamilyCircleLevel(FamilyCirclelevel);
            }
        }

        public bool IsFamilyCircleExist
        {
            get => Get<bool>(nameof(IsFamilyCircleExist));
            set => Set(value, nameof(IsFamilyCircleExist));
        }

        /// <summary>
        /// Only LoadPersons sets this, from the provider's MaxFamilyCircleLevel.
        /// </summary>
        public int MaxFamilyCirclelevel 
        {
            get => _maxFamilyCircleLevel;
            private set
            {
                _maxFamilyCircleLevel = value;
                Set(value, nameof(MaxFamilyCirclelevel));
            }
        }

        public int SelectedPersonIndex
        {
            get => Get<int>(nameof(SelectedPersonIndex));
            set
            {
                if (Set(value, nameof(SelectedPersonIndex)))
                {
                    RaisePanelButtonCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Each rebuild assigns null and then a new collection over the current provider, so the
        /// bindings see the list cleared before it is filled again.
        /// </summary>
        public VirtualizingCollection<TreeIndexPersonViewModel> Persons
        {
            get => Get<VirtualizingCollection<TreeIndexPersonViewModel>>(nameof(Persons));
            private set => Set(value, nameof(Persons));
        }


        /// <summary>
        /// More than one selected row. A single row, or none, leaves this false.
        /// </summary>
        public bool IsMultipleSelection => (SelectedPersons?.Count ?? 0) > 1;

        public bool IsPersonNotSelected => SelectedPersonInfo == null && !IsMultipleSelection;

        public string MultipleSelectionText => Resources.AddTreeDialogPersonsMultiselection + $" {SelectedPersons?.Count ?? 0}";

        /// <summary>
        /// With one row or none this is true, so the add state is decided by the command; with
        /// several rows it is true when at least one of them can still be added.
        /// </summary>
        public bool IsMultipleSelectionCanBeAdded
        {
            get
            {
                if (IsMultipleSelection)
                    return SelectedPersons?.Any(x => x.CanBeAdded) == true;
                return true;
            }
        }

        public ImageSource MutliSelectionPhoto => GlobalResources.Group_of_contacts.ToBitmapSource();

        /// <summary>
        /// After storing the list, this rebuilds the detail view model for a single selection only.
        /// Each selected living person still marked as new, with a positive ID, is recorded in the
        /// shared shown set, and the whole set is written to the database setting. The flag is then
        /// cleared so the marker disappears at once. Selecting three new people writes the setting
        /// three times, each time with a larger set.
        /// </summary>
        public IList<TreeIndexPersonViewModel> SelectedPersons
        {
            get => Get<IList<TreeIndexPersonViewModel>>(nameof(SelectedPersons));
            set
            {
                Set(value, nameof(SelectedPersons));

                var personInfo = SelectedPerson?.Person;
                // The third argument is true when the person is not yet in the guest list.
                SelectedPersonInfo =
                    personInfo is null || IsMultipleSelection ? null : new MatchPersonViewModel(personInfo, GetRelationToTargetPerson(personInfo), !IsPersonInGuestList((int)personInfo.ID));

                foreach (TreeIndexPersonViewModel selectedPerson in SelectedPersons)
                {
                    if (selectedPerson?.PersonId > 0 && selectedPerson?.IsAliveAndNew == true)
                    {
                        _alreadyShownItems.Add(selectedPerson.PersonId);
                        var settingsManager = DataManager?.NextDB?.DbSettingsManager;
                        if (settingsManager != null)
                            settingsManager.ConnectWorkspaceLastLivingPersonsList = _alreadyShownItems.ToArray();
                        selectedPerson.IsAliveAndNew = false;
                    }
                }

                // Publishes the first selected person in the root work item's state under
                // "SelectedPerson"; an empty selection leaves the previous value there.
                if (SelectedPerson?.Person != null)
                {
                    WorkItem.RootWorkItem.State["SelectedPerson"] = SelectedPerson?.Person;
                }

                RaisePropertyChanged(nameof(AddToOrRemoveFromGuestListText));

                AddToGuestListCommand?.RaiseCanExecuteChanged();
                RemoveFromGuestListCommand?.RaiseCanExecuteChanged();
                EditCommand?.RaiseCanExecuteChanged();
                SendOrResendCommand?.RaiseCanExecuteChanged();
                RaisePropertyChanged(nameof(SelectedPerson));
                RaisePropertyChanged(nameof(SendOrResendText));
                RaisePropertyChanged(nameof(IsMultipleSelection));
                RaisePropertyChanged(nameof(MultipleSelectionText));
                RaisePropertyChanged(nameof(IsPersonNotSelected));
                RaisePropertyChanged(nameof(IsMultipleSelectionCanBeAdded));
                RaisePropertyChanged(nameof(SelectedPerson));
                RaisePanelButtonCanExecuteChanged();
            }
        }

        /// <summary>
        /// The first entry of SelectedPersons, or null when nothing is selected.
        /// </summary>
        public TreeIndexPersonViewModel SelectedPerson
        {
            get => SelectedPersons?.FirstOrDefault();
        }

        /// <summary>
        /// Besides storing the value, the setter refreshes IsPersonNotSelected and notifies the
        /// host panel, since both depend on whether detail info exists.
        /// </summary>
        public MatchPersonViewModel SelectedPersonInfo
        {
            get => Get<MatchPersonViewModel>(nameof(SelectedPersonInfo));
            private set
            {
                Set(value, nameof(SelectedPersonInfo));
                RaisePropertyChanged(nameof(SelectedPersonInfo));
                RaisePropertyChanged(nameof(IsPersonNotSelected));
                RaisePanelButtonCanExecuteChanged();
            }
        }

        /// <summary>
        /// Returns the same add text whatever the selection; the setters still raise its change
        /// notification.
        /// </summary>
        public string AddToOrRemoveFromGuestListText
        {
            get => GlobalStrings.TreeSharing_AddToGuestListButton;
        }

        /// <summary>
        /// Resend is offered only for someone who is already a guest, has at least one guest entry
        /// with an email, and whose entries all have InvitationSent set. For example, two email
        /// entries with one sent and one not sent give the Send text.
        /// </summary>
        public string SendOrResendText
        {
            get
            {
                var selectedPerson = SelectedPerson;
                if (selectedPerson is null || selectedPerson.CanBeAdded || selectedPerson.Person is null)
                    return GlobalStrings.SendInvitation;

                var currentGuests = GetGuestsFromTreeByPersonID(selectedPerson.Person.ID);
                if (!currentGuests.Any())
                    return GlobalStrings.SendInvitation;

                if (!currentGuests.Any(g => !g.InvitationSent))
                    return GlobalStrings.TreeSharing_ResendInvitation;

                return GlobalStrings.SendInvitation;
            }
        }

        /// <summary>
        /// Each command is built by CreateCommand on first access under its property name, and read
        /// back from the property bag on later reads.
        /// </summary>
        public RelayCommand ChangeTargetPersonCommand => Get<RelayCommand>(nameof(ChangeTargetPersonCommand)) ??
                                                         CreateCommand(ChangeTargetPersonCommandExecute, propertyName: nameof(ChangeTargetPersonCommand));

        public RelayCommand AddToGuestListCommand => Get<RelayCommand>(nameof(AddToGuestListCommand)) ??
                                                        CreateCommand(AddToGuestListCommandExecute, AddToGuestListCommandCanExecute, nameof(AddToGuestListCommand));

        public RelayCommand RemoveFromGuestListCommand => Get<RelayCommand>(nameof(RemoveFromGuestListCommand)) ??
                                                        CreateCommand(RemoveFromGuestListCommandExecute, RemoveFromGuestListCommandCanExecute, nameof(RemoveFromGuestListCommand));

        public RelayCommand SendOrResendCommand => Get<RelayCommand>(nameof(SendOrResendCommand)) ??
                                                      CreateCommand(SendOrResendExecute, SendOrResendCanExecute, nameof(SendOrResendCommand));

        public RelayCommand EditCommand => Get<RelayCommand>(nameof(EditCommand)) ??
                                                      CreateCommand(EditCommandExecute, EditCommandCanExecute, nameof(EditCommand));

        private bool EditCommandCanExecute()
        {
            return SelectedPerson != null;
        }

        /// <summary>
        /// Runs the work item's "EditPerson" command for the first selected person, then reloads
        /// the name and age of the selected rows right after Execute returns, so an edit shows up
        /// without a full reload.
        /// </summary>
        private void EditCommandExecute()
        {
            var person = SelectedPerson;
            if (person == null)
                return;

            var command = (MyCommand)WorkItem.Commands["EditPerson"];
            command.DisplayName = "EditPerson";
            command.Execute(new EventArgs<IPerson>(person.Person));
            UpdateSelectedPersons();
        }

        /// <summary>
        /// With one selected row, this rebuilds the detail info and copies its name and age into
        /// the row and into the provider cache, then raises only the add-text notification. With
        /// several rows, or an empty list, each row is refreshed and all commands and selection
        /// properties are requeried. It expects _personProvider to be set.
        /// </summary>
        private void UpdateSelectedPersons()
        {
            if (SelectedPersons == null)
                return;

            if (SelectedPersons.Count == 1)
            {
                var selectedPerson = SelectedPersons[0];
                SelectedPersonInfo = new MatchPersonViewModel(selectedPerson.Person, GetRelationToTargetPerson(selectedPerson.Person), !IsPersonInGuestList((int)selectedPerson.Person.ID));

                selectedPerson.UpdatePerson(SelectedPersonInfo.Name, SelectedPersonInfo.AgeInt);
                _personProvider.UpdatePersonInfo(selectedPerson.Person.IDIntegral, SelectedPersonInfo.Name, SelectedPersonInfo.AgeInt);

                RaisePropertyChanged(nameof(AddToOrRemoveFromGuestListText));
                return;
            }
            foreach (var person in SelectedPersons)
            {
                var matchPerson = new MatchPersonViewModel(person.Person, GetRelationToTargetPerson(person.Person), !IsPersonInGuestList((int)person.Person.ID));
                person.UpdatePerson(matchPerson.Name, matchPerson.AgeInt);
                _personProvider.UpdatePersonInfo(person.Person.IDIntegral, matchPerson.Name, matchPerson.AgeInt);
            }

            RaisePropertyChanged(nameof(AddToOrRemoveFromGuestListText));
            AddToGuestListCommand?.RaiseCanExecuteChanged();
            RemoveFromGuestListCommand?.RaiseCanExecuteChanged();
            EditCommand?.RaiseCanExecuteChanged();
            SendOrResendCommand?.RaiseCanExecuteChanged();
            RaisePropertyChanged(nameof(SelectedPerson));
            RaisePropertyChanged(nameof(SendOrResendText));
            RaisePropertyChanged(nameof(IsMultipleSelection));
            RaisePropertyChanged(nameof(MultipleSelectionText));
            RaisePropertyChanged(nameof(IsPersonNotSelected));
            RaisePropertyChanged(nameof(IsMultipleSelectionCanBeAdded));
        }

        /// <summary>
        /// Uses the MatchPersonViewModel helpers to compute name and age, so a refreshed row
        /// matches what the detail panel shows.
        /// </summary>
        private void UpdatePerson(TreeIndexPersonViewModel person)
        {
            if (person == null)
                return;

            var name = MatchPersonViewModel.GetPersonName(person.Person);
            var age = MatchPersonViewModel.GetPersonAge(person.Person);

            person.UpdatePerson(name, age);
            _personProvider.UpdatePersonInfo(person.Person.IDIntegral, name, age);
        }

        /// <summary>
        /// Opens the find-person dialog modally, prefilled with the current target, the home
        /// person, the recently used people from the root state "PersonMru", bookmarks and the
        /// current search text. No IDs are excluded. On OK with a different ID, the whole list is
        /// rebuilt around the new person. A changed dialog size is saved either way.
        /// </summary>
        private void ChangeTargetPersonCommandExecute()
        {
            var mru = new PersonList(((IList<IPerson>)WorkItem.RootWorkItem.State["PersonMru"]).Select(p => p.ID));

            var vm = new FindPersonViewModel(DataManager.People.Get, DataManager.People as IFtmSortedPersonProvider)
            {
                SelectedPerson = _targetPerson?.ID ?? 0,
                HomePerson = DataManager.HomePerson,
                Mru = mru,
                BookmarkedPeopleProvider = new FTM.Shared.Controls.FindPersonDialog.BookmarkedPeopleProvider(DataManager.BookmarkedPeople, DataManager.People, (DataManager.People as FtmPersonManager)?.DbManager),
                FindText = SearchQuery,
                ExcludedIds = new List<int>(),
            };

            using (var dlg = new FindPersonDialog(vm))
            {
                dlg.Size = Settings.Default.FindPersonDialogSize;
                dlg.Text = GlobalStrings.SelectPersonTitle;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    if (_targetPerson?.ID != vm.SelectedPerson)
                    {
                        SetTargetPerson(DataManager.People.Get(vm.SelectedPerson));
                    }
                }

                if (dlg.Size != Settings.Default.FindPersonDialogSize)
                {
                    Settings.Default.FindPersonDialogSize = dlg.Size;
                }
            }
        }

        /// <summary>
        /// Prefers the database's "yourself" person when it is valid, and falls back to the home
        /// person. If neither resolves, SetTargetPerson gets null and the current target and list
        /// stay as they were.
        /// </summary>
        private void UpdateAllData()
        {
            IPerson target = null;

            var tsp = DataManager.YourselfPerson;
            if (tsp.IsValid)
                target = DataManager.People.Get(tsp);

            if (target == null)
                target = DataManager.People.Get(DataManager.HomePerson);

            SetTargetPerson(target);
        }

        /// <summary>
        /// Null is ignored, so a failed lookup never clears the current target. Otherwise the
        /// display name is formatted with "R" and the list is rebuilt.
        /// </summary>
        private void SetTargetPerson(IPerson person)
        {
            if (person == null)
                return;

            _targetPerson = person;
            TargetPerson = person.Name.ToString("R");
            LoadPersons();
        }

        /// <summary>
        /// A person counts as a guest when the contact details hold an FtmSelf contact keyed by the
        /// person ID as text. With no database open the result is false, so everyone appears
        /// addable.
        /// </summary>
        private bool IsPersonInGuestList(long personId)
        {
            return ContactDetailManager?.ContainsContact(ContactProvider.FtmSelf, personId.ToString()) ?? false;
        }

        /// <summary>
        /// Builds a new provider inside the shared continuation: it queries the family circle at
        /// the current level, sorted by age and without fact-only people, loads the living and
        /// email ID sets, and applies the saved living, search and range filters. The old
        /// collection is detached first so it stops fetching from the provider about to be
        /// replaced.
        /// </summary>
        private async void LoadPersons(CancellationToken ct = default)
        {
            IsBusy = true;
            try
            {
                Persons?.DetachProvider();

                var prevPerson = _personProvider;
                PersonProviderSortable newPersonProvider = null;

                await _sortUpdateTask.Continue(async () =>
                {
                    var personManager = (DataManager.People as FtmPersonManager);
                    var familyCirclePeople = await personManager.DbManager.GetFamilyCirclePeople(_targetPerson.IDIntegral, FamilyCirclelevel, FamilyCircleSortOrder.Age, excludeFactOnly: true);

                    var treeVaultSharingService = WorkItem.Services.Get<ITreeVaultSharingService>();
                    var adultLivingOrHasEmailAndIsLiving = treeVaultSharingService.GetAdultLivingOrHasEmailIDs();
                    var adultLivingOrHasEmailAndIsLivingWithEmails = treeVaultSharingService.GetAdultLivingOrHasEmailIDsWithEmailsOnly();

                    newPersonProvider = new PersonProviderSortable(familyCirclePeople, personManager, _alreadyShownItems, IsPersonInGuestList);
                    // The provider is moved to its own maximum level right after creation, so it
                    // does not stay at the FamilyCirclelevel passed to the query.
                    await newPersonProvider.SetFamilyCircleLevel(newPersonProvider.MaxFamilyCircleLevel);
                    newPersonProvider.SetLivingPeople(adultLivingOrHasEmailAndIsLiving, adultLivingOrHasEmailAndIsLivingWithEmails);
                    await newPersonProvider.SetToShowingLivingPersonsOnly(ShowOnlyLiving);
                    await newPersonProvider.SetSearchQuery(SearchQuery);
                    await UpdateFamilyCircleImpl(this.FamilySearchRange, newPersonProvider);
                });

                // The new provider is installed only if no other load replaced _personProvider
                // while this one was awaiting; the load that wins disposes the previous provider,
                // and a load that loses disposes its own.
                if (Interlocked.CompareExchange(ref _personProvider, newPersonProvider, prevPerson) == prevPerson)
                {
                    // если пришла новая версия - то обработали и подменили
                    prevPerson?.Dispose();
                    // Перепишем условие с учетом настроек поиску
                    SearchQuery = null;
                    // The null assignment above runs UpdateWithSearchQuery against the new
                    // provider; if the provider holds a query, for example "ann", that step clears
                    // it and this assignment searches for "ann" again. If the bag already held
                    // null, both assignments do nothing.
                    SearchQuery = _personProvider.SearchQuery;

                    // The provider reports at least 2 levels, which is the range given to the
                    // slider.
                    MaxFamilyCirclelevel = _personProvider.MaxFamilyCircleLevel;
                    IsFamilyCircleExist = MaxFamilyCirclelevel > 1;
                    Persons = null;
                    Persons = new VirtualizingCollection<TreeIndexPersonViewModel>(_personProvider, Dispatcher.CurrentDispatcher);
                }
                else
                    // иначе выбрасываем
                    newPersonProvider.Dispose();

            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Moves the existing provider to a new level, which reapplies its search and filters, and
        /// then reloads the living and email ID sets. The new sets do not refilter the list until a
        /// later filter change. It expects a provider from an earlier LoadPersons.
        /// </summary>
        private async void UpdateFamilyCircleLevel(int level, CancellationToken ct = default)
        {
            IsBusy = true;
            try
            {
                Persons?.DetachProvider();
                await _sortUpdateTask.Continue(async () =>
                {
                    await _personProvider.SetFamilyCircleLevel(level);
                    var people = DataManager.People; // DbManager, throw if database closed
                    var treeVaultSharingService = WorkItem.Services.Get<ITreeVaultSharingService>();
                    var adultLivingOrHasEmailAndIsLiving = treeVaultSharingService.GetAdultLivingOrHasEmailIDs();
                    var adultLivingOrHasEmailAndIsLivingWithEmails = treeVaultSharingService.GetAdultLivingOrHasEmailIDsWithEmailsOnly();
                    _personProvider.SetLivingPeople(adultLivingOrHasEmailAndIsLiving, adultLivingOrHasEmailAndIsLivingWithEmails);
                });
                Persons = null;
                Persons = new VirtualizingCollection<TreeIndexPersonViewModel>(_personProvider, Dispatcher.CurrentDispatcher);
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Recomputes the family-range ID list on the current provider and then replaces the
        /// collection.
        /// </summary>
        private async void UpdateFamilyCircle(FamilySearchRange familySearchRange)
        {
            IsBusy = true;
            try
            {
                Persons?.DetachProvider();
                await _sortUpdateTask.Continue(async () =>
                {
                    await UpdateFamilyCircleImpl(familySearchRange, _personProvider);
                });
                Persons = null;
                Persons = new VirtualizingCollection<TreeIndexPersonViewModel>(_personProvider, Dispatcher.CurrentDispatcher);
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Immediate and extended family compute a person list and then jump to the shared case,
        /// which passes their IDs as ints. AllLivingPeople reaches that case with the list still
        /// null, which clears the range restriction. For example, ImmediateFamily passes the IDs
        /// that Utils.GetImmediateFamily returns for the target. Any other value throws.
        /// </summary>
        private async Task UpdateFamilyCircleImpl(FamilySearchRange familySearchRange, PersonProviderSortable personProvider)
        {
            List<IPerson> people = null;

            switch (familySearchRange)
            {
                case FamilySearchRange.ImmediateFamily:
                    people = Utils.GetImmediateFamily(_targetPerson);
                    goto case FamilySearchRange.AllLivingPeople;
                case FamilySearchRange.ExtendedFamily:
                    people = Utils.GetExtendedFamily(_targetPerson);
                    goto case FamilySearchRange.AllLivingPeople;
                case FamilySearchRange.AllLivingPeople:
                    await personProvider.SetFamilyCircle(people?.Select(p => (int)p.ID));
                    break;
                default:
                    throw new InvalidOperationException($"Unsuported {nameof(FamilySearchRange)} range: {familySearchRange}");
            }
        }

        /// <summary>
        /// Does nothing when the provider already has the requested living-only state. Unlike the
        /// other filter methods, the detach, update and rebuild all run inside the continuation.
        /// </summary>
        private async void UpdateFiltering(bool enableFilter, CancellationToken ct = default)
        {
            IsBusy = true;
            try
            {
                if (enableFilter != _personProvider.ShowLivingPersonsOnly)
                {
                    await _sortUpdateTask.Continue(async () =>
                    {
                        Persons?.DetachProvider();
                        await _personProvider.SetToShowingLivingPersonsOnly(enableFilter);
                        Persons = null;
                        Persons = new VirtualizingCollection<TreeIndexPersonViewModel>(_personProvider, Dispatcher.CurrentDispatcher);
                    });
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Called by the SearchQuery setter; a query equal to the provider's current one causes no
        /// work.
        /// </summary>
        private async void UpdateWithSearchQuery(string searchQuery)
        {
            IsBusy = true;
            try
            {
                if (searchQuery != _personProvider.SearchQuery)
                {
                    await _sortUpdateTask.Continue(async () =>
                    {
                        await _personProvider.SetSearchQuery(searchQuery);
                        Persons = null;
                        Persons = new VirtualizingCollection<TreeIndexPersonViewModel>(_personProvider, Dispatcher.CurrentDispatcher);
                    });
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Pushes the guest-list filter to the provider only when it differs, then replaces the
        /// collection.
        /// </summary>
        private async void UpdateFamilySearch(FamilySearchFilter familySearchFilter)
        {
            IsBusy = true;
            try
            {
                if (familySearchFilter != _personProvider.FamilySearchFilter)
                {
                    await _sortUpdateTask.Continue(async () =>
                    {
                        await _personProvider.SetFamilySearchFilter(familySearchFilter);
                        Persons = null;
                        Persons = new VirtualizingCollection<TreeIndexPersonViewModel>(_personProvider, Dispatcher.CurrentDispatcher);
                    });
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Pushes the email-only flag to the provider only when it differs; the provider then
        /// reruns its whole filter pipeline.
        /// </summary>
        private async void UpdateEmailOnlyFiltering(bool showOnlyWithEmails)
        {
            IsBusy = true;
            try
            {
                if (showOnlyWithEmails != _personProvider.ShowOnlyWithEmails)
                {
                    await _sortUpdateTask.Continue(async () =>
                    {
                        await _personProvider.SetShowOnlyWithEmails(showOnlyWithEmails);
                        Persons = null;
                        Persons = new VirtualizingCollection<TreeIndexPersonViewModel>(_personProvider, Dispatcher.CurrentDispatcher);
                    });
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Resolved from the service on every access rather than through the cached DataManager
        /// field, so it is null while no database is open.
        /// </summary>
        public IDbContactManager ContactManager => (WorkItem.Services.Get<IDataService>() as DataManager)?.NextDB?.DbContactManager;

        public IDbContactDetailManager ContactDetailManager => (WorkItem.Services.Get<IDataService>() as DataManager)?.NextDB?.DbContactDetailManager;

        /// <summary>
        /// With a selection, removal is enabled only when none of the selected rows can still be
        /// added, that is, when all are guests. For example, three rows with one non-guest disable
        /// it. With no selection the fallback is false.
        /// </summary>
        private bool RemoveFromGuestListCommandCanExecute()
        {

            if(SelectedPersons?.Any() == true)
            {
                return SelectedPersons?.Any(a => a.CanBeAdded) == false;
            }
            return !(SelectedPerson?.CanBeAdded ?? true);
        }

        /// <summary>
        /// Builds (FtmSelf, person ID) pairs for the selection and lets the sharing service confirm
        /// and remove them. Only when it reports a save are the rows, commands and
        /// selection-dependent properties refreshed.
        /// </summary>
        private async void RemoveFromGuestListCommandExecute()
        {
            try
            {
                bool saved = false;
                var treeVaultSharingService = WorkItem?.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService;
                if(treeVaultSharingService != null)
                {
                    if (SelectedPersons?.Any() == true)
                    {
                        var guestIds = SelectedPersons.Select(x => (ContactProvider.FtmSelf, x.PersonId.ToString()));
                        if (guestIds != null && guestIds.Any())
                            saved = await treeVaultSharingService.RemoveGuestsWithUIByProvidersIds(guestIds);
                    }
                    else if (SelectedPerson != null)
                    {
                        var guestIds = new List<(ContactProvider ContactsProvider, string ContactsId)>() { (ContactProvider.FtmSelf, SelectedPerson.PersonId.ToString()) };
                        saved = await treeVaultSharingService.RemoveGuestsWithUIByProvidersIds(guestIds);
                    }

                    if (saved)
                    {
                        UpdateSelectedPersons();
                        AddToGuestListCommand?.RaiseCanExecuteChanged();
                        RemoveFromGuestListCommand.RaiseCanExecuteChanged();
                        RaisePanelButtonCanExecuteChanged();
                        RaisePropertyChanged(nameof(SelectedPersons));
                        RaisePropertyChanged(nameof(SelectedPerson));
                        RaisePropertyChanged(nameof(IsMultipleSelection));
                        RaisePropertyChanged(nameof(MultipleSelectionText));
                        RaisePropertyChanged(nameof(IsPersonNotSelected));
                        RaisePropertyChanged(nameof(IsMultipleSelectionCanBeAdded));
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Enabled when at least one selected row can still be added; with nothing selected it is
        /// false.
        /// </summary>
        private bool AddToGuestListCommandCanExecute()
        {
            if (SelectedPersons?.Any() == true)
            {
                return SelectedPersons?.Any(a => a.CanBeAdded) ?? false;
            }
            return SelectedPerson?.CanBeAdded ?? false;
        }

        /// <summary>
        /// Acts only when at least one selected person is not yet a guest. All the adds run inside
        /// one guest-add command object, labelled with the count for several people or the name for
        /// one, which is disposed after the loop. The close request is raised whenever the sharing
        /// service is available, with true after adding and null otherwise.
        /// </summary>
        private void AddToGuestListCommandExecute()
        {
            bool? dialogResult = null;
            var treeVaultSharingService = WorkItem?.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService;
            if (treeVaultSharingService != null)
            {
                if (SelectedPersons?.Any(a => !IsPersonInGuestList((int)a.Person.ID)) == true)
                {
                    var savedId = new List<long>();

                    using (SelectedPersons.Count > 1 ?
                        CommandCreators.GuestsCommandCreator.Create<FTM.Data.Commands.Guests.CommandAddGuest>(SelectedPersons.Count) :
                        CommandCreators.GuestsCommandCreator.Create<FTM.Data.Commands.Guests.CommandAddGuest>(SelectedPersons.First().Name))
                    {
                        foreach (var selectedPerson in SelectedPersons)
                        {
                            var ids = AddPersonToGuestList(selectedPerson, treeVaultSharingService);
                            if (ids != null && ids.Any())
                                savedId.AddRange(ids);
                        }
                    }

                    dialogResult = true;
                    AddToGuestListCommand?.RaiseCanExecuteChanged();
                    RemoveFromGuestListCommand?.RaiseCanExecuteChanged();
                    RaisePanelButtonCanExecuteChanged();
                }
                CloseRequest?.Invoke(this, dialogResult);
            }
        }

        /// <summary>
        /// Returns no IDs when the person is already a guest. Otherwise it creates one guest entry
        /// per usable email and one per phone fact, all sharing a new GuestId and the person ID as
        /// provider ID. With neither, a single entry with an empty email still records the person.
        /// The entries are then saved and the selected rows refreshed.
        /// </summary>
        private IEnumerable<long> AddPersonToGuestList(TreeIndexPersonViewModel selectedPerson, ITreeVaultSharingService treeVaultSharingService)
        {
            if (IsPersonInGuestList((int)selectedPerson.Person.ID))
                return Enumerable.Empty<long>();

            // Emails already used as invitation sources, lower-cased; matching addresses on the
            // person are skipped, so one address is never invited twice.
            var emailOfGuest = new HashSet<string>(
                ContactManager.GetInvitationSources()
                    .Select(x => x.Item1.ToLowerInvariant()));

            var groupBaseKey = selectedPerson.Person.ID;
            var guestId = Guid.NewGuid().ToString();
            var personImage = selectedPerson.Person.Photo?.Thumbnail;
            var personViewModels = new List<PersonViewModel>();

            var personEmails = selectedPerson.Person
                                ?.Facts
                                ?.FindAll((FactTypeID)EmailFactTypeId)
                                ?.Select(a => a.Text?.ToLowerInvariant())
                                ?.Where(a => Utils.IsValidMail(a) && !emailOfGuest.Contains(a))
                                ?.ToList();
            if (personEmails == null)
                personEmails = new List<string>();

            var personPhones = selectedPerson.Person
                ?.Facts
                ?.FindAll((FactTypeID)TelephoneFactTypeId)
                ?.Select(a => a.Text?.ToLowerInvariant())
                ?.ToList();
            if (personPhones == null)
                personPhones = new List<string>();

            if (personEmails.Any())
            {
                foreach (var email in personEmails)
                {
                    var newPersonViewModel = new PersonViewModel(selectedPerson.Person)
                    {
                        Provider = ContactProvider.FtmSelf,
                        ProviderId = groupBaseKey.ToString(),
                        GuestId = guestId,
                        PersonEmail = email,
                        PersonImage = personImage,
                        PersonBirthdate = selectedPerson.Person?.Birth?.Date,
                        PersonName = selectedPerson.Name
                    };

                    personViewModels.Add(newPersonViewModel);
                }
            }

            if (personPhones.Any())
            {
                foreach (var phone in personPhones)
                {
                    var newPersonViewModel = new PersonViewModel(selectedPerson.Person)
                    {
                        Provider = ContactProvider.FtmSelf,
                        ProviderId = groupBaseKey.ToString(),
                        GuestId = guestId,
                        PersonPhone = phone,
                        PersonImage = personImage,
                        PersonBirthdate = selectedPerson.Person?.Birth?.Date,
                        PersonName = selectedPerson.Name
                    };

                    personViewModels.Add(newPersonViewModel);
                }
            }

            if (!personViewModels.Any())
            {
                var newPersonViewModel = new PersonViewModel(selectedPerson.Person)
                {
                    Provider = ContactProvider.FtmSelf,
                    ProviderId = groupBaseKey.ToString(),
                    GuestId = guestId,
                    PersonEmail = string.Empty,
                    PersonImage = personImage,
                    PersonBirthdate = selectedPerson.Person?.Birth?.Date,
                    PersonName = selectedPerson.Name
                };

                personViewModels.Add(newPersonViewModel);
            }

            var savedIds = treeVaultSharingService.SaveGuests(personViewModels);
            UpdateSelectedPersons();

            return savedIds;
        }

        /// <summary>
        /// Only acts on the first selected person when they can still be added, have a positive ID
        /// and are not yet a guest, in which case they are added with their emails and phones. For
        /// an existing guest it does nothing.
        /// </summary>
        private void SendOrResendExecute()
        {
            var selectedPerson = SelectedPerson;
            var person = selectedPerson?.Person;
            if (person is null)
                return;

            if (!(WorkItem?.Services.Get<ITreeVaultSharingBaseService>() is ITreeVaultSharingService treeVaultSharingService))
                return;

            if (selectedPerson.CanBeAdded)
            {
                if ((int)person.ID <= 0)
                    return;

                if (!IsPersonInGuestList((int)person.ID))
                {
                    AddPersonToGuestList(selectedPerson, treeVaultSharingService);
                }
            }
        }

        /// <summary>
        /// For an addable person this requires at least one valid email fact not already used as an
        /// invitation source. For an existing guest it requires at least one guest entry with an
        /// email. With no selection it returns false.
        /// </summary>
        private bool SendOrResendCanExecute()
        {
            var selectedPerson = SelectedPerson;
            var person = selectedPerson?.Person;
            if (person is null)
                return false;

            if (selectedPerson.CanBeAdded)
            {
                var personEmails = person.Facts?.FindAll((FactTypeID)EmailFactTypeId);
                if (personEmails == null || !personEmails.Any())
                    return false;

                var emailOfGuest = new HashSet<string>(
                    ContactManager.GetInvitationSources()
                        .Select(x => x.Item1.ToLowerInvariant()));

                return personEmails.Any(f =>
                {
                    var email = f.Text?.ToLowerInvariant();
                    return Utils.IsValidMail(email) && !emailOfGuest.Contains(email);
                });
            }
            var currentGuests = GetGuestsFromTreeByPersonID(person.ID);

            return currentGuests.Any();
        }

        /// <summary>
        /// Maps the person ID to a guest ID through the FtmSelf contact details, then filters the
        /// sharing service's guests by that ID, keeping entries with an email. When invited has a
        /// value, only entries whose InvitationSent matches are kept. The result is a lazy query,
        /// evaluated each time it is enumerated.
        /// </summary>
        private IEnumerable<PersonViewModel> GetGuestsFromTreeByPersonID(PersonID id, bool? invited = default)
        {
            var groupBaseKey = id.ToString();
            var guestId = ContactDetailManager?.GetGuestIdByProvider(ContactProvider.FtmSelf, groupBaseKey);
            if (string.IsNullOrEmpty(guestId))
                return Enumerable.Empty<PersonViewModel>();

            var treeVaultSharingService = WorkItem?.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService;
            if (treeVaultSharingService is null)
                return Enumerable.Empty<PersonViewModel>();

            if (!invited.HasValue)
            {
                return treeVaultSharingService.Guests.Where(g =>
                    g.GuestId == guestId &&
                    !string.IsNullOrEmpty(g.PersonEmail));
            }

            return treeVaultSharingService.Guests.Where(g =>
                g.InvitationSent == invited.Value &&
                g.GuestId == guestId &&
                !string.IsNullOrEmpty(g.PersonEmail));
        }

        /// <summary>
        /// Returns null when there is no kinship manager or the kinship role is empty, an empty
        /// string for role "I", and otherwise the relationship format filled with the proper-cased
        /// kinship and the target's "FmL" name.
        /// </summary>
        private string GetRelationToTargetPerson(IPerson matchedPerson)
        {
            string relationship = null;

            var kinsip = DataManager.KinshipManager?.CalculateKinship(_targetPerson.ID, matchedPerson.ID);
            if (kinsip != null && kinsip.Role != "")
            {
                if (kinsip.Role != "I")
                {
                    relationship = string.Format(GlobalStrings.StickyNotes_CommonRelationshipFormat, kinsip.ToString().ToProper(), _targetPerson.ToString("FmL"));
                }
                else
                {
                    relationship = "";
                }
            }

            return relationship;
        }

        #region DynamicUpdate
        /// <summary>
        /// Sorts each person save into a full reload or a row update. A save with only old values
        /// or only new values is a creation or removal, so the list must be rebuilt. A save with
        /// both is an edit, queued only when the person is in the list.
        /// </summary>
        private void Person_Saved(object sender, DataEventArgs e)
        {
            var personId = e.Data?.ID;
            if (personId == null)
                return;

            // Once a full reload is pending, recording single edits would change nothing.
            if (_mustBeSorted)
                return;

            if (e.OldValuesDictionary != null && e.NewValuesDictionary == null
                || e.NewValuesDictionary != null && e.OldValuesDictionary == null)
            {
                // Person was created or removed
                _mustBeSorted = true;
            }
            else 
            {
                if (_personProvider != null)
                {
                    bool containsItem = false;
                    // When the view's maximum level is above the provider's, membership cannot be
                    // checked, so the person is treated as listed and queued.
                    if (MaxFamilyCirclelevel <= _personProvider.MaxFamilyCircleLevel)
                    {
                        containsItem = _personProvider.ContainsPerson(personId.Value);
                    }
                    else
                    {
                        // Проверка на удаление из кэш-таблицы не возможна
                        // Для продолжения работы пересоздать кэш-таблицу
                        containsItem = true;
                    }

                    if (containsItem && e.OldValuesDictionary != null && e.NewValuesDictionary != null)
                    {
                        _mustBeUpdated = true;
                        _peopleToUpdate.Add(personId.Value);
                    }
                }
                
            }

            // While active, a refresh is posted unless one is already queued and not yet running.
            if (_isActivated)
            {
                var status = _operation?.Status ?? DispatcherOperationStatus.Completed;
                if (status == DispatcherOperationStatus.Completed || status == DispatcherOperationStatus.Aborted || status == DispatcherOperationStatus.Executing)
                {
                    _operation = _dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(UpdateContent));
                }
            }
            else
            {
                // While inactive, once a reload is certain, either flagged or forced by more than
                // 50 queued people, later events cannot change the outcome, so listening stops
                // until OnActivated subscribes and refreshes.
                if (_mustBeSorted || _peopleToUpdate.Count > _maxPersonCountForUpdate)
                {
                    Unsubscribe();
                }
            }
        }
        
        /// <summary>
        /// Handles fact saves like person saves but only for facts linked to people. The person
        /// comes from the fact's link ID, and an edited fact of someone outside the list, or a save
        /// with no provider, schedules nothing.
        /// </summary>
        private void Fact_Saved(object sender, DataEventArgs e)
        {
            if (_mustBeSorted)
                return;

            var factId = e?.Data?.ID;
            if (factId == null)
                return;

            if (!(e.Data is IDbFact fact))
                return;

            if (fact.LinkedDataObject.Table.LinkTableID != PersonLinkTableId)
                return;

            // Adding or removing a person fact, such as an email, can change the living and email
            // sets, so it forces a full reload.
            if (e.OldValuesDictionary != null && e.NewValuesDictionary == null
                || e.NewValuesDictionary != null && e.OldValuesDictionary == null)
            {
                _mustBeSorted = true;
            }
            else
            {
                int personId = fact.LinkId;
                bool containsItem = false;
                
                if(_personProvider == null)
                {
                    return;
                }
                if (MaxFamilyCirclelevel <= _personProvider.MaxFamilyCircleLevel)
                {
                    containsItem = _personProvider?.ContainsPerson(personId) ?? false;
                }
                else
                {
                    // Проверка на удаление из кэш-таблицы не возможна
                    // Для продолжения работы пересоздать кэш-таблицу
                    containsItem = true;
                }

                if (!containsItem)
                {
                    return;
                }

                if (e.OldValuesDictionary != null && e.NewValuesDictionary != null)
                {
                    _mustBeUpdated = true;
                    _peopleToUpdate.Add(personId);
                }
            }

            if (_isActivated)
            {
                var status = _operation?.Status ?? DispatcherOperationStatus.Completed;
                if (status == DispatcherOperationStatus.Completed || status == DispatcherOperationStatus.Aborted || status == DispatcherOperationStatus.Executing)
                {
                    _operation = _dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(UpdateContent));
                }
            }
            else
            {
                if (_mustBeSorted || _peopleToUpdate.Count > _maxPersonCountForUpdate)
                {
                    Unsubscribe();
                }
            }
        }

        /// <summary>
        /// Feeds the virtualizing collection from a family-circle query object that keeps the
        /// ordered, filtered rows. Every filter change folds the search results, living set, email
        /// set, family range and guest-list filter into one ID list for SetFilteredIds. It then
        /// takes a fresh snapshot of the visible IDs for ContainsPerson.
        /// </summary>
        private class PersonProviderSortable : IItemsProvider<TreeIndexPersonViewModel>, IDisposable
        {
            /// <summary>
            /// Read by the guest-list predicate built in SetSearchQuery and ResetSearchQuery.
            /// </summary>
            public FamilySearchFilter _familySearchFilter = FamilySearchFilter.All;
            private readonly IDbFamilyCirclePeople _familyCirclePeople;
            /// <summary>
            /// People from the sharing service's adult-living-or-has-email list; it drives the
            /// living-only filter and marks rows as alive.
            /// </summary>
            private HashSet<int> _livingPeopleWithEmails;
            /// <summary>
            /// The email-only counterpart, intersected in when ShowOnlyWithEmails is on.
            /// </summary>
            private HashSet<int> _livingPeopleWithEmailsWithEmailsOnly;
            private readonly PersonManager _personManager;
            private readonly HashSet<int> _alreadyShownItems;
            private readonly Predicate<long> _isPersonInGuestList;
            /// <summary>
            /// Snapshot of the IDs currently in the filtered list, retaken after each filter change
            /// so ContainsPerson matches what is shown.
            /// </summary>
            private HashSet<int> _peopleIDs;
            /// <summary>
            /// IDs matched by the last non-blank name search, or null when no search is active.
            /// </summary>
            private List<long> _foundIds;
            public PersonProviderSortable(IDbFamilyCirclePeople familyCirclepeople, PersonManager personManager, HashSet<int> alreadyShownItems, Predicate<long> isPersonInGuestList)
            {
                _familyCirclePeople = familyCirclepeople;
                _personManager = personManager;
                _alreadyShownItems = alreadyShownItems;
                _isPersonInGuestList = isPersonInGuestList;

                _peopleIDs = new HashSet<int>(_familyCirclePeople.GetOrderedIDs());
            }

            public Task Init(IList<int> excludeList)
            {
                return Task.CompletedTask;
            }

            private bool _showOnlyWithEmails;

            public bool ShowOnlyWithEmails
            {
                get { return _showOnlyWithEmails; }
            }

            /// <summary>
            /// Stores the flag and reruns the whole pipeline through SetSearchQuery, which applies
            /// the flag in both its search and no-search paths.
            /// </summary>
            public async Task SetShowOnlyWithEmails(bool showOnlyWithEmails)
            {
                _showOnlyWithEmails = showOnlyWithEmails;

                await SetSearchQuery(_searchQuery);

                _peopleIDs = new HashSet<int>(_familyCirclePeople.GetOrderedIDs());
            }

            public FamilySearchFilter FamilySearchFilter
            {
                get => _familySearchFilter;
            }

            /// <summary>
            /// Stores the filter and reruns the pipeline; the predicates read _familySearchFilter
            /// when they are evaluated, so the new value takes effect at once.
            /// </summary>
            public async Task SetFamilySearchFilter(FamilySearchFilter familySearchFilter)
            {
                _familySearchFilter = familySearchFilter;

                await SetSearchQuery(_searchQuery);

                _peopleIDs = new HashSet<int>(_familyCirclePeople.GetOrderedIDs());
            }

            private string _searchQuery;
            public string SearchQuery => _searchQuery;
            /// <summary>
            /// The central filter step. A non-blank query finds names containing it, then
            /// intersects with the living set, the email set and the family range when each is
            /// active, keeps people passing the guest-list filter, and installs the result. For
            /// example, found {3,7,9}, living {3,9,12} and range {9,12} give {9}; with Selected,
            /// and 9 not a guest, the list is empty. A blank query falls back to ResetSearchQuery.
            /// </summary>
            public async Task SetSearchQuery(string searchQuery)
            {
                _searchQuery = searchQuery;
                Func<int, bool> isItemInFilter = x => _familySearchFilter switch
                {
                    FamilySearchFilter.All => true,
                    FamilySearchFilter.Selected => _isPersonInGuestList(x),
                    FamilySearchFilter.NotSelected => !_isPersonInGuestList(x),
                    _ => false,
                };
                if (!string.IsNullOrWhiteSpace(searchQuery))
                {
                    if (_foundIds != null)
                        await ResetSearchQuery();

                    _foundIds = await _familyCirclePeople.FindAllNamesContains(searchQuery);
                    var ids = _foundIds.Select(l => (int)l);
                    if (ShowLivingPersonsOnly)
                        ids = ids.Intersect(_livingPeopleWithEmails);
                    if (ShowOnlyWithEmails)
                        ids = ids.Intersect(_livingPeopleWithEmailsWithEmailsOnly);
                    if (_familyCircle != null)
                        ids = ids.Intersect(_familyCircle);

                    await _familyCirclePeople.SetFilteredIds(ids.Where(isItemInFilter).ToList());

                    _peopleIDs = new HashSet<int>(_familyCirclePeople.GetOrderedIDs());
                }
                else
                {
                    _foundIds = null;

                    await ResetSearchQuery();

                    _peopleIDs = new HashSet<int>(_familyCirclePeople.GetOrderedIDs());
                }
            }

            /// <summary>
            /// Rebuilds the list without a name search. With living-only on, it starts from the
            /// living set, narrowed by the family range and the email set. With it off, it starts
            /// from the family range, and the email set is applied only when a range exists. The
            /// guest-list filter is applied last.
            /// </summary>
            private async Task ResetSearchQuery()
            {
                Func<int, bool> isItemInFilter = x => _familySearchFilter switch
                {
                    FamilySearchFilter.All => true,
                    FamilySearchFilter.Selected => _isPersonInGuestList(x),
                    FamilySearchFilter.NotSelected => !_isPersonInGuestList(x),
                    _ => false,
                };
                if (ShowLivingPersonsOnly)
                {
                    IEnumerable<int> ids;
                    ids = _livingPeopleWithEmails;
                    if (_familyCircle != null)
                        ids = _familyCircle.Intersect(_livingPeopleWithEmails);

                    if (_showOnlyWithEmails)
                        ids = ids.Intersect(_livingPeopleWithEmailsWithEmailsOnly);

                    await _familyCirclePeople.SetFilteredIds(ids.Where(isItemInFilter).ToList());
                }
                else
                {
                    IEnumerable<int> ids = _familyCircle?.ToList();

                    if (_showOnlyWithEmails && ids != null)
                        ids = ids.Intersect(_livingPeopleWithEmailsWithEmailsOnly);

                    await _familyCirclePeople.SetFilteredIds(ids?.Where(isItemInFilter).ToList(), FilterMode.Include, true);
                }
            }

            /// <summary>
            /// Changed only by SetToShowingLivingPersonsOnly, which returns early when the value is
            /// already the same.
            /// </summary>
            public bool ShowLivingPersonsOnly { get; private set; }

            public int FetchCount()
            {
                return _familyCirclePeople.Count;
            }

            /// <summary>
            /// Builds rows for indexes from startIndex up to startIndex + count, cut off at Count;
            /// for example with 12 rows, FetchRange(10, 5) returns rows 10 and 11. Each row gets a
            /// person getter and the guest predicate.
            /// </summary>
            public IList<TreeIndexPersonViewModel> FetchRange(int startIndex, int count)
            {
                var list = new List<TreeIndexPersonViewModel>();
                for (int i = startIndex; i < startIndex + count && i < _familyCirclePeople.Count; i++)
                {
                    var (id, name, age) = _familyCirclePeople[i];
                    var person = new TreeIndexPersonViewModel(id, name, age, x => _personManager.Get(x), _isPersonInGuestList);
                    if (_livingPeopleWithEmails?.Contains(id) == true)
                    {
                        person.IsAlive = true;
                        // Only a living person can be new: one the previous session didn't show.
                        person.IsAliveAndNew = !_alreadyShownItems.Contains(id);
                    }
                    list.Add(person);
                }
                return list;
            }

            /// <summary>
            /// Returns -1 for null; otherwise the position of the person ID in the filtered list.
            /// </summary>
            public int IndexOf(TreeIndexPersonViewModel item)
            {
                if (item == null)
                    return -1;
                return _familyCirclePeople.IndexOf(item.PersonId);
            }

            /// <summary>
            /// A blank name returns -1. Otherwise the search starts at index 0, because FindNext
            /// begins one past the index given.
            /// </summary>
            public int FindFirst(string name)
            {
                if (string.IsNullOrWhiteSpace(name))
                    return -1;

                return FindNext(name, -1);
            }

            /// <summary>
            /// Case-insensitive prefix match on the row name, starting after index and not
            /// wrapping; -1 when nothing matches.
            /// </summary>
            public int FindNext(string name, int index)
            {
                for (int i = index + 1; i < _familyCirclePeople.Count; i++)
                {
                    if (_familyCirclePeople[i].Item2.StartsWith(name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return i;
                    }
                }
                return -1;
            }

            /// <summary>
            /// Walks backwards from the row before index, with the same prefix match and no
            /// wrap-around.
            /// </summary>
            public int FindPrev(string name, int index)
            {
                for (int i = index - 1; i >= 0; i--)
                    if (_familyCirclePeople[i].Item2.StartsWith(name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return i;
                    }
                return -1;
            }

            /// <summary>
            /// The provider owns the query object, so a replaced or discarded provider releases it
            /// here.
            /// </summary>
            public void Dispose()
            {
                _familyCirclePeople.Dispose();
            }

            /// <summary>
            /// Copies both sequences into new sets. This alone does not refilter the list; the next
            /// filter change uses the new sets.
            /// </summary>
            public void SetLivingPeople(IEnumerable<int> livingPeopleWithEmails, IEnumerable<int> livingPeopleWithEmailsWithEmailsOnly)
            {
                _livingPeopleWithEmails = new HashSet<int>(livingPeopleWithEmails);
                _livingPeopleWithEmailsWithEmailsOnly = new HashSet<int>(livingPeopleWithEmailsWithEmailsOnly);
            }

            /// <summary>
            /// Turning living-only on keeps living people, narrowed by the search results and the
            /// family range when present. Turning it off with no search and no range clears the
            /// filter; otherwise it installs the search results, the range, or their intersection.
            /// This path does not apply the email or guest-list filters.
            /// </summary>
            public async Task SetToShowingLivingPersonsOnly(bool bShow)
            {
                if (bShow == ShowLivingPersonsOnly)
                    return;

                ShowLivingPersonsOnly = bShow;
                if (bShow)
                {
                    IEnumerable<int> ids = _livingPeopleWithEmails;
                    if (_foundIds != null)
                    {
                        var ids2 = _foundIds.Select(l => (int)l);
                        ids = ids.Intersect(ids2);
                    }

                    if (_familyCircle != null)
                        ids = ids.Intersect(_familyCircle);

                    await _familyCirclePeople.SetFilteredIds(ids.ToList());
                }
                else
                {
                    if (_foundIds == null && _familyCircle == null)
                    {
                        await _familyCirclePeople.SetFilteredIds(new List<int>(), FilterMode.Include, true);
                    }
                    else
                    {
                        var ids1 = _foundIds?.Select(l => (int)l);
                        var ids2 = _familyCircle;

                        // Whichever of the two lists exists goes first, so Item1 is non-null on
                        // this branch and is intersected only when both exist.
                        var ids = (ids1 != null) ? (ids1, ids2) : (ids2, null);

                        if (ids.Item2 != null)
                            ids.Item1 = ids.Item1.Intersect(ids.Item2);

                        await _familyCirclePeople.SetFilteredIds(ids.Item1.ToList());
                    }
                }
                _peopleIDs = new HashSet<int>(_familyCirclePeople.GetOrderedIDs());
            }

            /// <summary>
            /// Changes the query's level, which changes the underlying rows, then reruns the whole
            /// pipeline so the filters apply to the new rows.
            /// </summary>
            public async Task SetFamilyCircleLevel(int level)
            {
                await _familyCirclePeople.SetFamilyCircleLevel(level);

                await SetSearchQuery(_searchQuery);

                _peopleIDs = new HashSet<int>(_familyCirclePeople.GetOrderedIDs());
            }

            /// <summary>
            /// Family range IDs, or null for no restriction; kept as the sequence passed in and
            /// enumerated again on each filter pass.
            /// </summary>
            private IEnumerable<int> _familyCircle;

            /// <summary>
            /// Stores the range and reruns the pipeline; with a null range the search and living
            /// filters still apply.
            /// </summary>
            public async Task SetFamilyCircle(IEnumerable<int> familyCircle)
            {
                _familyCircle = familyCircle;

                await SetSearchQuery(_searchQuery);

                _peopleIDs = new HashSet<int>(_familyCirclePeople.GetOrderedIDs());
            }

            /// <summary>
            /// Never below 2; for example, a query reporting a maximum of 1 still gives 2.
            /// </summary>
            public int MaxFamilyCircleLevel => Math.Max(_familyCirclePeople.MaxFamilyCircleLevel, 2);

            /// <summary>
            /// Writes an edited name and number into the cached row, so later fetches and name
            /// searches show the edit without a reload.
            /// </summary>
            public void UpdatePersonInfo(int id, string name, int year)
            {
                _familyCirclePeople.UpdatePersonInfo(id, name, year);
            }

            public bool ContainsPerson(int id)
            {
                return _peopleIDs.Contains(id);
            }
        }
        #endregion

        #region Subscription
        /// <summary>
        /// Does nothing when already subscribed or no database is open, so OnActivated can call it
        /// every time. It hooks saves of people, facts, contacts and contact details.
        /// </summary>
        private void Subscribe()
        {
            if (_isSubscribed || DataManager is null)
                return;

            DataManager.NextDB.DbPersonManager.Saved += Person_Saved;
            DataManager.NextDB.DbFactManager.Saved += Fact_Saved;

            DataManager.NextDB.DbContactManager.Saved += DbContactManager_Saved;
            DataManager.NextDB.DbContactDetailManager.Saved += DbContactDetailManager_Saved;

            _isSubscribed = true;
        }

        /// <summary>
        /// Detaches from the managers of the current DataManager; nothing happens when no
        /// subscription is recorded or no database is open.
        /// </summary>
        private void Unsubscribe()
        {
            if (!_isSubscribed || DataManager is null)
                return;

            DataManager.NextDB.DbPersonManager.Saved -= Person_Saved;
            DataManager.NextDB.DbFactManager.Saved -= Fact_Saved;

            DataManager.NextDB.DbContactManager.Saved -= DbContactManager_Saved;
            DataManager.NextDB.DbContactDetailManager.Saved -= DbContactDetailManager_Saved;

            _isSubscribed = false;
        }
        #endregion

        /// <summary>
        /// Host-facing signal, raised after selection, detail info or guest-list state changes.
        /// </summary>
        private void RaisePanelButtonCanExecuteChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
