/*
 * Drives the sticky-notes tab of the tree-sharing view. A person, guest or all-notes selector
 * decides which notes are shown, and those notes can be searched, marked viewed, liked, completed,
 * soft-deleted, or turned into facts, notes, citations and wizard merges. Selector changes flow
 * through RefreshListItems and OnSelectedListItemChanged into SetStickyNotesList, and
 * RefreshStickyNotesItems then builds the bound StickyNoteListItem objects and restores the
 * selection. A refresh requested while the WorkItem is inactive only sets _isDirty, which
 * WorkItem_Activated replays. Text picked from a note fills MergeFactItems, which MergeExecute
 * copies into a scratch Record before it shows the merge wizard.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using FTM.Connectivity;
using FTM.Data;
using FTM.Data.Commands;
using CommandCreators = FTM.Data.Commands.CommandCreators;
using FTM.Research;
using FTM.Shared;
using FTM.Shared.Commands;
using FTM.UI.Common.Services;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using FTM.UI.PersonNameEditing;
using FTM.UI.TreeSharingModule.Controls.SpouseSelectionControls;
using FTM.UI.TreeSharingModule.Views.Shared.AntennaTreeIssue;
using FTM.UI.TreeSharingModule.Views.StickyNotesTab;
using FTM.UI.TreeSharingModule.Views.StickyNotesTab.AddFactDialog;
using FTM.UI.TreeSharingModule.Views.StickyNotesTab.StickyNotesList;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.LocationConfiguration;
using Sync.JALTALOR;
using IFileSyncJaltalorCloudService = global::Sync.SMK.IFileSyncSmkCloudService;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// View model for the sticky-notes tab. It also acts as the button panel's subscriber, so the
    /// panel asks it through the CanExecute methods near the end of the class and listens to its
    /// CanExecuteChanged event.
    /// </summary>
    internal class StickyNotesTabViewModel : ViewModelBaseAntennaIssues, IDisposable, ITreeSharingTabViewModel,
        ITreeSharingButtonPanelSubscriber
    {
        /// <summary>
        /// Used as a one-shot delay. It is started when a note becomes selected while the tab is
        /// active, and its Tick handler stops it on every path. A note is therefore only marked
        /// viewed after it has stayed selected for MARK_VIEWED_INTERVAL_MILISEC, which is 500 ms.
        /// </summary>
        private DispatcherTimer _markAsViewedTimer = new DispatcherTimer();
        /// <summary>
        /// Key comparer for the SortedDictionary built in RefreshListItems. It orders selector
        /// entries case-insensitively and moves the unassigned-person entry to the end.
        /// </summary>
        private PersonsKeyStringComparer _personsKeyStringComparer = new PersonsKeyStringComparer();

        /// <summary>
        /// Person whose facts and relatives fill PersonDataItems. SetPerson replaces it, and
        /// ReloadPerson and EditPerson rebuild the panel from it.
        /// </summary>
        private IPerson _person;
        private ObservableCollectionEx<PersonDataItem> _personDataItems;
        private IList<UIElement> _mruPersonsMenuItems;
        private ObservableCollectionEx<StickyNoteMergeFactVM> _mergeFactItems;
        private TaldaTor.Shared.Data.Record _record;
        /// <summary>
        /// Raw notes for the current selector entry, before the deleted, done and search filters
        /// are applied. Only SetStickyNotesList assigns it.
        /// </summary>
        private IEnumerable<IStickyNote> _stickyNotesList;
        private StickyNoteListItem _selectedNoteItem;
        /// <summary>
        /// Filtered, newest-first view models bound to the note list. They are rebuilt by
        /// RefreshStickyNotesItems and read by DeleteExecute to choose the next selection.
        /// </summary>
        private IReadOnlyList<StickyNoteListItem> _stickyNotesItems;
        private string _stickyNoteSearchText;
        private RelayCommand<StickyNoteListFilter> _stickyNotesFilterCommand;
        private RelayCommand<string> _insertNameFactCommand;
        private RelayCommand<string> _insertBirthCommand;
        private RelayCommand<string> _insertDeathFactCommand;
        private RelayCommand<string> _insertMarriageFactCommand;
        private RelayCommand<string> _insertOtherFactCommand;
        private RelayCommand _insertNoteCommand;
        private RelayCommand<bool> _toogleCellSizeCommand;
        private RelayCommand _deleteRHCommand;
        private RelayCommand _addNoteFromMenuCommand;
        private RelayCommand<object> _addFactFromMenuCommand;
        private RelayCommand _addFactMoreFromMenuCommand;
        private RelayCommand<StickyNoteListItem> _completeCommand;
        /// <summary>
        /// Concrete data manager. Its StickyNoteManager, NextDB, People, FactTypes, Places,
        /// Citations and MasterSources are used throughout the class.
        /// </summary>
        private readonly DataManager _dataManager;
        private readonly ITreeVaultSharingService _treeVaultSharingService;
        private StickyNoteManager _stickyNoteManager;
        private ITreeSharingButtonPanel _treeSharingButtonPanel;
        private readonly IConnectionManager _connectionManager;

        public Microsoft.Practices.CompositeUI.WorkItem WorkItem { get; }

        /// <summary>
        /// The base class receives a new antenna-tree issue view model. The constructor reads it
        /// back through AntennaTreeIssue.
        /// </summary>
        public StickyNotesTabViewModel(Microsoft.Practices.CompositeUI.WorkItem workItem) :
            base(workItem, new InvitationAntennaTreeNoIssueViewModel(workItem, false, true))
        {
            this.WorkItem = workItem;

            var invitationAntennaTreeNoIssueViewModel =
                this.AntennaTreeIssue as InvitationAntennaTreeNoIssueViewModel;
            // The lambda is evaluated each time it is asked, so the issue can be ignored whenever
            // HasStickyNotes is true at that moment.
            invitationAntennaTreeNoIssueViewModel.IssueCanBeIgnored = () => this.HasStickyNotes;

            if (WorkItem != null) WorkItem.Activated += WorkItem_Activated;

            // Hard cast. The registered data service must be the concrete DataManager, because
            // members such as NextDB and StickyNoteManager come only from that type.
            _dataManager = (DataManager) WorkItem.RootWorkItem.Services.Get<IDataService>();

            // The service is fetched by its base interface and then narrowed with as. If the
            // registered object does not implement ITreeVaultSharingService, the field stays null
            // and the handlers below are not attached.
            _treeVaultSharingService =
                (ITreeVaultSharingBaseService) workItem?.Services
                        .Get<ITreeVaultSharingBaseService>() as
                    ITreeVaultSharingService;


            if (_treeVaultSharingService != null)
            {
                _treeVaultSharingService.PersonDeleted += OnPersonDeleted;
                _treeVaultSharingService.UndoRedoApply += OnUndoRedoApply;
                _treeVaultSharingService.GuestCollectionChanged += _treeVaultSharingService_GuestCollectionChanged;
            }

            _treeSharingButtonPanel = workItem?.Services.Get<ITreeSharingButtonPanel>();
            // Registers this object with the button panel. Dispose unsubscribes it again.
            _treeSharingButtonPanel?.Subscribe(this);

            // Can be null when there is no data manager. The code that uses it in the list refresh
            // paths sits inside catch blocks, so those paths then end with an empty list.
            _stickyNoteManager = _dataManager?.StickyNoteManager;

            if (_stickyNoteManager != null)
            {
                _stickyNoteManager.PersonStickyNoteCountChanged += OnPersonStickyNoteCountChanged;
                _stickyNoteManager.StickyNotesUpdated += OnStickyNotesUpdated;
            }

            // Used without a null check, so construction expects an IConnectionManager to be
            // registered in the WorkItem services.
            _connectionManager = _workItem.Services.Get<IConnectionManager>();
            _connectionManager.ConnectionStateChangedEvent += _connectionManager_ConnectionStateChangedEvent;

            // Assigning ListItemType runs ChangeListItem, which builds the single all-notes entry
            // and selects it. That selection then loads every note through
            // OnSelectedListItemChanged. If the WorkItem is not active yet, the list build is only
            // flagged through _isDirty.
            this.ListItemType = GuestPersonListItemType.All;

            // The merge button's availability depends on the collected facts, so every change to
            // the collection re-queries it.
            MergeFactItems.CollectionChanged += MergeFactItems_CollectionChanged;

            // The initial person is taken from the root state entry SelectedPerson. SetPerson
            // dereferences it, so that entry must hold a person when the tab is constructed.
            IPerson person = (IPerson) WorkItem.RootWorkItem.State["SelectedPerson"];
            SetPerson(person);
            // The setter stores the value and raises a change for StickyNotesItems, so the item
            // templates pick up the cell size.
            this.UseSmallCellSize = false;
            this.StickyNoteSortType = StickyNoteSortType.Newest;
            // Event-broker subscriptions name their handler methods by string. The handlers must
            // therefore stay public and keep these exact names and signatures. The Background
            // thread option means they are not invoked on the UI dispatcher.
            this.WorkItem.EventTopics["MergeItemRemoved"].AddSubscription(this, "OnMergeItemRemoved",
                this.WorkItem, Microsoft.Practices.CompositeUI.EventBroker.ThreadOption.Background);
            // Only the interval is set here. The timer stays stopped until StartMarkAsViewedTimer
            // runs with an unviewed note selected.
            _markAsViewedTimer.Interval = TimeSpan.FromMilliseconds(MARK_VIEWED_INTERVAL_MILISEC);
            _markAsViewedTimer.Tick += _markAsViewedTimer_Tick;

            this.WorkItem.EventTopics["DeletedRelativeHintsRestored"]
                .AddSubscription(this, "OnDeletedRelativeHintsRestored",
                    this.WorkItem, Microsoft.Practices.CompositeUI.EventBroker.ThreadOption.Background);

            // The topic name and the handler name differ. Relationship updates are routed to
            // OnRelationshipSelected, which re-filters the current notes.
            this.WorkItem.EventTopics["Relationship_Updated"]
                .AddSubscription(this, "OnRelationshipSelected",
                    workItem, Microsoft.Practices.CompositeUI.EventBroker.ThreadOption.Background);

            this.WorkItem.EventTopics["GlobalRefresh"].AddSubscription(this, "OnGlobalRefresh",
                workItem, Microsoft.Practices.CompositeUI.EventBroker.ThreadOption.Background);
        }

        /// <summary>
        /// TipsCanExecute depends on the connection state, so the panel is told to re-query its
        /// buttons.
        /// </summary>
        private void _connectionManager_ConnectionStateChangedEvent(object sender, ConnectionStateChangedEventArgs e)
        {
            this.RaisePanelButtonCanExecuteChanged();
        }

        /// <summary>
        /// A change in the guest set can change owner names and relations shown on items, so the
        /// current notes are rebuilt. The rebuild is deferred if the tab is inactive.
        /// </summary>
        private void _treeVaultSharingService_GuestCollectionChanged(object sender, EventArgs e)
        {
            this.RefreshStickyNotesItems();
        }

        /// <summary>
        /// Lets the merge button re-evaluate MergeCanExecute after an item is removed elsewhere.
        /// </summary>
        public void OnMergeItemRemoved(object sender, System.EventArgs e)
        {
            _mergeCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Rebuilds the selector list, keeping the previous selection by key, and then reloads the
        /// notes for the selection. The explicit reload covers the case where the selector
        /// assignment was not treated as a change and so did not reload by itself.
        /// </summary>
        public void OnGlobalRefresh(object sender, System.EventArgs e)
        {
            RefreshListItems(this.ListItemType);
            this.OnSelectedListItemChanged();
        }

        public void OnDeletedRelativeHintsRestored(object sender, System.EventArgs e)
        {
            RefreshListItems(this.ListItemType);
            this.OnSelectedListItemChanged();
        }

        /// <summary>
        /// The notes are re-filtered from the cached list rather than re-fetched from the manager.
        /// </summary>
        public void OnRelationshipSelected(object sender, FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.IRelationship> e)
        {
            RefreshStickyNotesItems();
        }

        /// <summary>
        /// The note count for a person changed, which can add or remove selector entries, so the
        /// selector is rebuilt before the notes are reloaded.
        /// </summary>
        private void OnPersonStickyNoteCountChanged(object sender,
            TaldaTor.Shared.PersonStickyNoteCountChangedEventArgs e)
        {
            RefreshListItems(this.ListItemType);
            this.OnSelectedListItemChanged();
        }

        private void MergeFactItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            _mergeCommand.RaiseCanExecuteChanged();
        }

        public ObservableCollectionEx<PersonDataItem> PersonDataItems =>
            _personDataItems ?? (_personDataItems = new ObservableCollectionEx<PersonDataItem>());

        /// <summary>
        /// A null id leaves the current person in place. So does an id that the data manager cannot
        /// resolve, or a missing data manager.
        /// </summary>
        private void SetPersonById(long? personId)
        {
            if (personId == null)
                return;

            IPerson person = _dataManager?.People?.Get((int) personId);

            if (person != null) SetPerson(person);
        }

        /// <summary>
        /// Rebuilds the side panel for the given person. It collects relative names, pairs each
        /// fact with a display row, adds four relative rows, sorts them, refreshes the MRU menu and
        /// broadcasts PersonSelected with force set.
        /// </summary>
        private void SetPerson(IPerson person)
        {
            _person = person;

            // Cleared with a reset notification so bound views drop the old rows before AddRange
            // adds the new ones.
            PersonDataItems.ClearItems(raiseNotifyCollectionChangedResetEvent: true);

            var parentGuardianMales = new List<string>();
            var parentGuardianFemales = new List<string>();
            var spouses = new List<string>();

            var children = new List<string>();
            // Both partners of every parent relationship are classified by sex, and partners of
            // any other sex are skipped. A name that is missing or equals the unknown-name
            // placeholder becomes an empty string, so the joined row can contain empty slots. For
            // example, one named parent plus one unknown parent gives a row such as "Anna Berg,".
            foreach (IRelationship relation in _person.GetParents())
            {
                string primaryName = relation.Primary?.Name == null ||
                                     relation.Primary.Name.ToString() == Shared.GlobalStrings.PersonNameUnknown
                    ? string.Empty
                    : relation.Primary.Name.ToString();
                string secondaryName = relation.Secondary?.Name == null ||
                                       relation.Secondary.Name.ToString() == Shared.GlobalStrings.PersonNameUnknown
                    ? string.Empty
                    : relation.Secondary.Name.ToString();

                if (relation.Primary?.Sex == Sex.Male)
                    parentGuardianMales.Add(primaryName);
                else if (relation.Primary?.Sex == Sex.Female)
                    parentGuardianFemales.Add(primaryName);
                if (relation.Secondary?.Sex == Sex.Male)
                    parentGuardianMales.Add(secondaryName);
                else if (relation.Secondary?.Sex == Sex.Female)
                    parentGuardianFemales.Add(secondaryName);
            }

            // For each partner relationship, the name on the side opposite _person is added. A
            // relationship that names _person on neither side adds nothing.
            foreach (IRelationship relation in _person.GetRelationships(false))
            {
                var primaryName = relation.Primary?.Name == null ||
                                  relation.Primary?.Name.ToString() == GlobalStrings.PersonNameUnknown
                    ? string.Empty
                    : relation.Primary?.Name.ToString();
                var secondaryName = relation.Secondary?.Name == null ||
                                    relation.Secondary?.Name.ToString() == GlobalStrings.PersonNameUnknown
                    ? string.Empty
                    : relation.Secondary?.Name.ToString();
                if (relation.Primary?.ID == _person.ID)
                    spouses.Add(secondaryName);
                else if (relation.Secondary?.ID == _person.ID)
                    spouses.Add(primaryName);
            }

            // Each child contributes one entry. Unknown or missing names are kept as empty
            // strings, so the number of comma-separated slots still matches the number of
            // children.
            foreach (IChild relation in _person.GetChildren())
            {
                var childrenName = relation.Person?.Name == null ||
                                   relation.Person?.Name.ToString() == GlobalStrings.PersonNameUnknown
                    ? string.Empty
                    : relation.Person?.Name.ToString();
                children.Add(childrenName);
            }

            // Each fact is paired with its row. The four relative rows carry a null fact, so they
            // sort under the value FactTypeIDToInt gives for default(FactTypeID). OrderBy is
            // stable, so those four keep their listed order among themselves.
            var personData = _person.Facts.GetAll().Select(f => (f, new PersonDataItem(f.Type.Label, f.ToString())))
                .Concat(new (IFact, PersonDataItem)[]
                {
                    (null,
                        new PersonDataItem("F".ToKinship().ToProper(), string.Join(",", parentGuardianMales))),
                    (null,
                        new PersonDataItem("M".ToKinship().ToProper(), string.Join(",", parentGuardianFemales))),
                    (null,
                        new PersonDataItem(Shared.GlobalStrings.Spouse_S, string.Join(",", spouses))),
                    (null, new PersonDataItem(Shared.GlobalStrings.Children, string.Join(",", children)))
                })
                .OrderBy(a => MergeViewFactTypeComparer.FactTypeIDToInt(a.Item1?.Type.ID ?? default(FactTypeID)))
                .ToList();

            // Only the display rows are kept. The fact half of each pair existed just to drive the
            // sort.
            PersonDataItems.AddRange(personData.Select(a => a.Item2));

            // The MRU menu is rebuilt on every person change, so the root state PersonMru list is
            // re-read each time.
            this.UpdateMruMenu();

            this.RaisePersonSelected(person, true);
        }


        /// <summary>
        /// Published with global scope so other parts of the application follow the selection. The
        /// flag travels as the second tuple item.
        /// </summary>
        private void RaisePersonSelected(IPerson person, bool force = false)
        {
            WorkItem.EventTopics["PersonSelected"]
                .Fire(this, new Shared.EventArgs<Tuple<IPerson, bool>>(new Tuple<IPerson, bool>(person, force)), WorkItem,
                    Microsoft.Practices.CompositeUI.EventBroker.PublicationScope.Global);
        }

        /// <summary>
        /// Runs the shared EditPerson command for the current person, then rebuilds the panel from
        /// the same person object so its facts and relatives are re-read.
        /// </summary>
        private void EditPerson()
        {
            Microsoft.Practices.SmartClient.Library.Commands.MyCommand editPersonCommand =
                (Microsoft.Practices.SmartClient.Library.Commands.MyCommand) WorkItem.Commands["EditPerson"];
            editPersonCommand.DisplayName = "EditPerson";

            editPersonCommand.Execute(new FTM.Shared.EventArgs<IPerson>(_person));

            SetPerson(_person);
        }

        private RelayCommand _editPersonCommand;

        public ICommand EditPersonCommand => _editPersonCommand ??
                                             (_editPersonCommand =
                                                 new RelayCommand(EditPerson));

        /// <summary>
        /// Opens the find-person dialog through a controlled child WorkItem seeded with the current
        /// person. If the controller ends with a null Person, the current person is kept.
        /// </summary>
        private void SelectOtherPerson()
        {
            // Capture the active WorkItem so it can be restored after the dialog.
            var workItem = (WorkItem.Services.Get<Microsoft.Practices.CompositeUI.IWorkItemActivationService>() as
                Microsoft.Practices.SmartClient.Library.WorkItemActivationService).ActiveWorkItem;

            var cwi =
                WorkItem.WorkItems
                    .AddNew<Microsoft.Practices.SmartClient.Library.ControlledWorkItem<UI.Common.FindPersonDialogController>
                    >();
            cwi.Controller.Person = _person;

            cwi.Run();

            // Reset the Active WorkItem.
            workItem.Activate();

            // Update with our new person
            if (cwi.Controller.Person != null)
                SetPerson(cwi.Controller.Person);
        }

        private RelayCommand _selectOtherPersonCommand;

        public ICommand SelectOtherPersonCommand => _selectOtherPersonCommand ??
                                                    (_selectOtherPersonCommand =
                                                        new RelayCommand(SelectOtherPerson));

        /// <summary>
        /// Rebuilds the recent-persons menu inside the base class's Execute wrapper. Each entry's
        /// header is the person's text, followed by the "ls" form in parentheses when that is not
        /// empty; for example "Anna Berg" and "1901" give "Anna Berg (1901)". Each entry carries
        /// its person as the command parameter for SetPerson.
        /// </summary>
        private void UpdateMruMenu()
        {
            Execute(() =>
            {
                var recentPersons =
                    WorkItem.RootWorkItem.State["PersonMru"] as
                        List<IPerson>;

                // The old list is cleared before a new list object is assigned. Because the new
                // list is a different reference, the setter's Equals check passes and the binding
                // is notified.
                MruPersonsMenuItems?.Clear();
                List<UIElement> menuItems = new List<UIElement>();
                foreach (IPerson mru in recentPersons)
                {
                    string display = mru.ToString();
                    string birthDate = mru.ToString("ls");
                    if (!string.IsNullOrEmpty(birthDate)) display += " (" + birthDate + ")";

                    System.Windows.Controls.MenuItem menuItem = new System.Windows.Controls.MenuItem()
                    {
                        Header = display,
                        Command = new RelayCommand<IPerson>(SetPerson),
                        CommandParameter = mru
                    };

                    menuItems.Add(menuItem);
                }

                MruPersonsMenuItems = menuItems;
            });
        }


        /// <summary>
        /// The equality check compares references, so a change is only raised when a different list
        /// object is assigned.
        /// </summary>
        public IList<UIElement> MruPersonsMenuItems
        {
            get => _mruPersonsMenuItems;
            set
            {
                if (Equals(value, _mruPersonsMenuItems)) return;

                _mruPersonsMenuItems = value;
                RaisePropertyChanged(nameof(MruPersonsMenuItems));
            }
        }

        #region Facts

        /// <summary>
        /// The first read stores a new blank record through the private setter. MergeExecute
        /// replaces it with another blank record after a successful merge, so each merge starts
        /// from an empty scratch record.
        /// </summary>
        public TaldaTor.Shared.Data.Record Record
        {
            get => Get<Record>() ?? (Record = CreateBlankRecord());
            private set => Set(value);
        }

        /// <summary>
        /// Facts picked from note text and waiting to be merged. Edit and delete callbacks on each
        /// item come from CreateMergeFact.
        /// </summary>
        public ObservableCollectionEx<StickyNoteMergeFactVM> MergeFactItems =>
            _mergeFactItems ?? (_mergeFactItems = new ObservableCollectionEx<StickyNoteMergeFactVM>());

        /// <summary>
        /// Name corrections returned by the name dialog in InsertFactExecute. The collection is
        /// replaced wholesale each time the dialog is confirmed.
        /// </summary>
        public Dictionary<TaldaTor.Shared.Interfaces.FactTypeID, string> NameFixes { get; private set; } =
            new Dictionary<TaldaTor.Shared.Interfaces.FactTypeID, string>();

        /// <summary>
        /// Created on first read. Several handlers re-query the merge button through this field.
        /// </summary>
        public ICommand MergeCommand =>
            _mergeCommand ?? (_mergeCommand = new RelayCommand(MergeExecute, MergeCanExecute));

        /// <summary>
        /// Merging is possible with at least one collected fact, or when the scratch record's focus
        /// person holds notes. For example, zero facts plus one inserted note enables the button.
        /// </summary>
        private bool MergeCanExecute() => MergeFactItems.Count > 0 || (Record?.FocusPerson as INoteContainer)?.Notes?.HasItems == true;

        /// <summary>
        /// Merges the collected facts into the tree through the wizard. Autosave, database update
        /// operations and cloud sync stay suspended for the whole attempt, so nothing is saved or
        /// synced half-way through.
        /// </summary>
        private void MergeExecute()
        {
            bool isMergedSuccess = false;

            // The merge command is created first, so it brackets every change the wizard makes. It
            // is disposed on success and cancelled on failure.
            FTM.Data.Commands.Merge.IMergeCommandPostUpdate mergeCmd = CommandCreators
                .MergeCommandCreator.Create<FTM.Data.Commands.Merge.CommandWebMerge>();

            this._dataManager?.SuspendAutoSaveAllChanges();

            this._dataManager?.NextDB.SuspendUpdateOperations();

            var syncService = WorkItem.Services.Get<IFileSyncJaltalorCloudService>();
            syncService?.SuspendSync();

            try
            {
                // Each collected fact is copied into a new Fact on the scratch record's focus
                // person. AddFactToRecord decides whether it joins a union clan, fills an empty
                // fact, or is attached as a new one.
                foreach (StickyNoteMergeFactVM mergeFact in MergeFactItems)
                {
                    TaldaTor.Shared.Data.Fact fact =
                        new TaldaTor.Shared.Data.Fact(Record.FocusPerson, new FactData(mergeFact.Fact));
                    AddFactToRecord(fact);
                }

                // Preferred fact types not already collected are added as empty facts of that
                // type. With the default list and only a birth collected, empty death and marriage
                // facts are added, so the wizard also shows those types.
                var selectedFacts = this.GetSelectedFacts();
                if (selectedFacts != null && selectedFacts.Count > 0)
                {
                    foreach (var fact in selectedFacts)
                    {
                        if (!MergeFactItems.Any(a => (int) a.Fact.Type.ID == fact.ID))
                        {
                            IFactType ft = this.GetFactType((FactTypeID) fact.ID);
                            if (ft != null)
                            {
                                AddFactToRecord(new Fact(null, new FactData(new FactTypeData(ft))));
                            }
                        }
                    }
                }

                // The wizard's result decides whether the merge counts as successful.
                isMergedSuccess = this.MergeFactsAndNotes(mergeCmd);

                if (isMergedSuccess)
                {
                    // A fresh blank record replaces the merged one, and the command is disposed to
                    // commit it.
                    Record = CreateBlankRecord();

                    mergeCmd.Dispose();
                }
            }
            finally
            {
                // Resumption runs in the finally block, so an exception during the merge does not
                // leave autosave, sync or update operations suspended. Cancelling a failed command
                // happens before database updates resume.
                this._dataManager?.ResumeAutoSaveAllChanges();

                syncService?.ResumeSync();

                if (!isMergedSuccess)
                    mergeCmd.CancelCommand();

                this._dataManager?.NextDB.ResumeUpdateOperations();
            }

            // Post-merge work runs only after a successful merge and after everything above has
            // resumed.
            if (isMergedSuccess)
            {
                FTM.Shared.Utils.InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information,
                    6, "WebSearch.Merge", (Dictionary<string, object>) null);

                // Need to refresh Person Object in case some facts were updated
                ReloadPerson();

                // Clearing the collection triggers the merge button to be re-queried through the
                // CollectionChanged handler.
                MergeFactItems.ClearItems(true);

                // Merging from a note that is still NEW counts as viewing it.
                if (SelectedNoteItem?.StickyNote?.Status == StickyNoteProcessingStatus.NEW)
                {
                    MarkAsViewedExecute(SelectedNoteItem);
                }
            }
        }

        /// <summary>
        /// Returns the user's preferred fact types from settings. When that setting is null or
        /// empty, it returns a new list of birth, death and marriage ordered 1 to 3; that fallback
        /// list is not written back to settings.
        /// </summary>
        public OrderedFactTypesList GetSelectedFacts()
        {
            var factTypes = _dataManager.Settings.PeCoFactTypes;
            if (factTypes == null || factTypes.Count == 0)
            {
                factTypes = new OrderedFactTypesList();
                factTypes.Add(new OrderedFactTypeItem(FactTypeID.BIRTH, 1));
                factTypes.Add(new OrderedFactTypeItem(FactTypeID.DEATH, 2));
                factTypes.Add(new OrderedFactTypeItem(FactTypeID.MARRIAGE, 3));
            }

            return factTypes;
        }

        /// <summary>
        /// Rebuilds the side panel from the current person object so facts changed by the merge are
        /// shown.
        /// </summary>
        private void ReloadPerson()
        {
            SetPerson(_person);
        }


        /// <summary>
        /// Shows the merge wizard for the collected facts and notes.
        /// </summary>
        internal bool MergeFactsAndNotes(FTM.Data.Commands.Merge.IMergeCommandPostUpdate cmd)
        {
            // Returns true only when the wizard closes with OK. The caller then disposes the merge
            // command, and on false it cancels it.
            bool isMergedSuccess = false;

            // The wizard is added to the WorkItem's items so it can take part in the WorkItem's
            // services. Both it and its presenter are removed again after the dialog closes.
            var wizard = WorkItem.Items.AddNew<WebMergeWizard>();

            // MergeFacts is set true only when a focus person exists and GetFactsCount finds
            // content. With a focus person but zero counted facts, the wizard's own default value
            // is left in place.
            if (Record?.FocusPerson != null)
            {
                if (this.GetFactsCount() > 0)
                    wizard.MergeFacts = true;
            }
            else
            {
                wizard.MergeFacts = false;
            }

            wizard.SetStickyNoteMerge();
            wizard.MergeRecordProviderID = 0;
            wizard.MergeRecord = Record;
            wizard.MergeMedia = GetMedia().Count > 0;
            // Notes are merged when the focus person is a note container holding at least one
            // note, for example one added through InsertNoteAction.
            wizard.MergeNotes = Record?.FocusPerson is INoteContainer noteContainer ? 0 < noteContainer.Notes.Count : false;

            System.Windows.Forms.DialogResult dlgResult;
            // The dialog is shown modally inside a PublishBehavior scope, which is disposed as
            // soon as the dialog returns.
            using (var behavior = new Microsoft.Practices.SmartClient.Library.PublishBehavior(this, WorkItem))
                dlgResult = wizard.ShowDialog();

            // On OK, the selected person is looked up again from the data manager, or the current
            // person when the state entry is empty. If the command has not been labelled yet, it
            // receives that person's id and display text.
            if (dlgResult == System.Windows.Forms.DialogResult.OK)
            {
                IPerson person = WorkItem.RootWorkItem.State["SelectedPerson"] as IPerson;

                if (person != null)
                    person = _dataManager.People.Get(person.ID);
                else
                    person = _dataManager.People.Get(_dataManager.CurrentPerson);

                isMergedSuccess = true;

                if (!cmd.IsUpdated && person != null)
                {
                    cmd.UpdateCommand((int?) person.ID, person.ToString());
                }
            }

            // Cleanup runs whatever the dialog result, so wizards do not accumulate in the
            // WorkItem.
            WorkItem.Items.Remove(wizard.Presenter);
            wizard.Dispose();
            WorkItem.Items.Remove(wizard);

            return isMergedSuccess;
        }

        /// <summary>
        /// Counts the focus person's facts that have text, excluding the NotFamily type and the
        /// unknown-name placeholder. Only when that count is zero are non-empty clan facts counted
        /// instead. For example, an empty name fact plus a dated marriage in a clan gives 0 and
        /// then 1.
        /// </summary>
        private int GetFactsCount()
        {
            int factCount = Record.FocusPerson.Facts.GetAll()
                .Count(f => f.Type.ID != FactTypeID.NotFamily && !string.IsNullOrEmpty(f.ToString()) &&
                            f.ToString() != Shared.GlobalStrings.PersonNameUnknown);
            if (factCount == 0)
                factCount += Record.Clans.SelectMany(c => c.Facts.GetAll())
                    .Count(f => !string.IsNullOrEmpty(f.ToString()));

            return factCount;
        }

        /// <summary>
        /// Returns a copy of the record's media as a list, or an empty list when the record has no
        /// media collection.
        /// </summary>
        private List<IMedia> GetMedia()
        {
            if (Record.Media == null)
                return new List<IMedia>();
            return new List<IMedia>(Record.Media.GetAll());
        }

        /// <summary>
        /// Each merge item calls back here when it is edited or deleted, so edits and removals act
        /// on MergeFactItems.
        /// </summary>
        private StickyNoteMergeFactVM CreateMergeFact(FactData factData)
        {
            return new StickyNoteMergeFactVM(factData, EditAction, DeleteAction);
        }

        private void DeleteAction(StickyNoteMergeFactVM mergeFact)
        {
            MergeFactItems.Remove(mergeFact);
        }

        private void EditAction(StickyNoteMergeFactVM mergeFact)
        {
            // The dialog writes into the item's fact in place, and Update then refreshes the
            // item's displayed text.
            ShowInsertFactsForm(mergeFact);
            mergeFact.Update();
        }

        /// <summary>
        /// Creates a blank record.
        /// </summary>
        /// <returns>
        /// A blank <see cref="Record"/>.
        /// </returns>
        internal TaldaTor.Shared.Data.Record CreateBlankRecord()
        {
            // The new person gets an empty PersonData. Its ID is used both for the clan member and
            // for constructing the record.
            TaldaTor.Shared.Data.Person person = new TaldaTor.Shared.Data.Person(new PersonData());
            TaldaTor.Shared.Data.Clan clan = new TaldaTor.Shared.Data.Clan();
            TaldaTor.Shared.Data.ClanMember member = new TaldaTor.Shared.Data.ClanMember("I", person.ID);
            clan.AddMember(member);

            // The record is built from the new person's ID, and the person is attached to its
            // People collection. AddFactToRecord and GetFactsCount use the record's FocusPerson.
            TaldaTor.Shared.Data.Record record = new TaldaTor.Shared.Data.Record(person.ID);
            record.People.Attach(person);

            return record;
        }

        /// <summary>
        /// Filled by na_ParseFailure while ParseName runs. It is consumed once by LoadName and
        /// cleared right after, so a later dialog does not show a stale error.
        /// </summary>
        NameParseError _parseErrors;

        private void na_ParseFailure(object sender, NameParseEventArgs e)
        {
            _parseErrors = e.Error;
        }


        /// <summary>
        /// Name facts are edited with the person-name dialog. Every other fact type goes through
        /// EditFactDialog, which edits date, place and text.
        /// </summary>
        private void ShowInsertFactsForm(StickyNoteMergeFactVM mergeFact)
        {
            if (mergeFact.Fact.Type.ID == FactTypeID.NAME)
            {
                // A new NameAuthority is created per edit, and its failure event stores the error
                // in _parseErrors for LoadName to show.
                NameAuthority na = new NameAuthority();
                na.ParseFailure += new EventHandler<NameParseEventArgs>(na_ParseFailure);
                // The fact's own name text is parsed when the fact is an IPersonName. Otherwise
                // the item's Text is parsed.
                IPersonName name = na.ParseName((mergeFact.Fact as IPersonName)?.ToString() ?? mergeFact.Text);
                PersonNameInputDialog pneDlg = new PersonNameInputDialog();
                // The view model's close callback maps OK to true, Cancel to false, and any other
                // result to null for the WPF DialogResult.
                var pneCtrl = new PersonNameInputViewModel("",
                    result =>
                    {
                        pneDlg.DialogResult = result == System.Windows.Forms.DialogResult.OK
                            ? true
                            : result == System.Windows.Forms.DialogResult.Cancel ? false : (bool?) null;
                    });
                pneDlg.DataContext = pneCtrl;
                pneCtrl.LoadName(name, _parseErrors);
                // clear parseError
                _parseErrors = null;

                pneDlg.ShowDialog();

                // Any result other than Cancel applies the edited name and stores its fixes.
                if (pneCtrl.Result != System.Windows.Forms.DialogResult.Cancel)
                {
                    EditNameFact(mergeFact.Fact.ID, pneCtrl.PersonName);
                    if (pneCtrl.Fixes != null)
                    {
                        //save for later use when making live edits
                        HandleNameFixes(pneCtrl.Fixes);
                    }
                }

                return;
            }

            // The dialog title's "<FactType>" placeholder is replaced with the item's name.
            _rfInsertFactsForm = GetInsertFactsDialog(mergeFact.Name);
            _rfInsertFactsForm.FactTypeID = mergeFact.Fact.Type.ID;
            _rfInsertFactsForm.Fact = mergeFact.Fact;
            if (_rfInsertFactsForm.ShowDialog() == System.Windows.Forms.DialogResult.OK &&
                _rfInsertFactsForm.Fact != null)
            {
                // Place, date and text are copied back only when the dialog returns OK with a
                // fact. The fact's type is left unchanged.
                EditFact(mergeFact.Fact, new FactData(_rfInsertFactsForm.Fact));
                if (_rfInsertFactsForm.NameFixes != null)
                {
                    //save for later use when making live edits
                    HandleNameFixes(_rfInsertFactsForm.NameFixes);
                }
            }
        }

        private FTM.Research.EditFactDialog _rfInsertFactsForm;

        public FTM.Research.EditFactDialog GetInsertFactsDialog(string factType)
        {
            FTM.Research.EditFactDialog dlg = new FTM.Research.EditFactDialog();
            dlg.Text = dlg.Text.Replace("<FactType>", factType);
            return dlg;
        }

        /// <summary>
        /// Applies name corrections to the first NAME item in MergeFactItems. If there is no such
        /// item, the fixes are ignored. Each dictionary entry builds FactData of its own type with
        /// the fix text and passes it to SetFactData on that same item, in dictionary enumeration
        /// order.
        /// </summary>
        internal void HandleNameFixes(Dictionary<FactTypeID, string> nameFixes)
        {
            var f = MergeFactItems.FirstOrDefault(a => a.Fact.Type.ID == FactTypeID.NAME);
            if (f == null) return;
            foreach (FactTypeID factTypeId in nameFixes.Keys)
            {
                FactData newFact = new FactData(new FactTypeData(factTypeId),
                    new TaldaTor.Shared.Text(nameFixes[factTypeId]), null, null);
                f.SetFactData(newFact);
            }
        }

        /// <summary>
        /// Sets the matching item's text to the full name when any of family name, given name or
        /// suffix is present. With all three empty the text becomes empty. A null name or an
        /// unknown fact ID changes nothing.
        /// </summary>
        internal void EditNameFact(FactID factID, IPersonName personName)
        {
            if (personName == null)
                return;
            var f = MergeFactItems.FirstOrDefault(a => a.Fact.ID == factID);
            if (f == null) return;
            f.Text =
                !string.IsNullOrEmpty(personName.FamilyName + personName.GivenName + personName.NameSuffix)
                    ? personName.Text
                    : string.Empty;
        }

        /// <summary>
        /// Copies place, date and text from newFact onto oldFact, with a null text becoming an
        /// empty string. A null argument on either side makes it return without changes.
        /// </summary>
        internal void EditFact(IFact oldFact, FactData newFact)
        {
            if (oldFact == null || newFact == null)
                return;
            oldFact.Place = newFact.Place;
            oldFact.Date = newFact.Date;
            oldFact.Text = newFact.Text == null ? string.Empty : newFact.Text.Text;
        }


        /// <summary>
        /// Places a fact on the scratch record. Union facts go onto a family clan, and other facts
        /// go onto the focus person. Without a focus person nothing happens.
        /// </summary>
        internal void AddFactToRecord(IFact fact)
        {
            if (Record?.FocusPerson == null)
                return;

            if ((fact.Type.Info & FactTypeInfo.Union) == FactTypeInfo.Union)
            {
                //add all facts to the same family clan
                //first, check if it has already been added to another fact
                Clan c = null;
                // The first clan that has a member with role "E" is reused, so every union fact
                // merged in one attempt ends up on the same clan.
                foreach (TaldaTor.Shared.Data.Clan clan in Record.Clans)
                {
                    if (clan.Members.Any(member => member.Role == "E"))
                        c = clan;
                    if (c != null)
                        break;
                }

                if (c != null)
                {
                    //now, if this fact exists, make sure the facts match
                    IFact mergeFact = c.Facts.Find(f => f.Type.ID == fact.Type.ID);
                    // A fact of the same type on that clan is updated in place rather than
                    // duplicated.
                    if (mergeFact != null)
                    {
                        //fact already exists, update it
                        EditFact(mergeFact, new FactData(fact));
                    }
                    else
                    {
                        //new fact, simply add
                        c.Facts.Attach(fact);
                    }
                }
                else
                {
                    // With no such clan, a placeholder person with a default ID is created and a
                    // new clan is made with it as the "E" member, then the fact is attached there.
                    IPerson clanPerson = Record.People.Create(new PersonData {ID = default(PersonID)});
                    Clan clan = Record.AddClan();
                    ClanMember member = new ClanMember("E", clanPerson.ID);
                    clan.AddMember(member);

                    clan.Facts.Attach(fact);
                }
            }
            else
            {
                // Only a same-type fact whose text is empty is reused. A same-type fact that
                // already has content does not match, so a second fact of that type is attached.
                IFact f = Record.FocusPerson.Facts.Find(x =>
                    x.Type.ID == fact.Type.ID && string.IsNullOrEmpty(x.ToString()));
                if (f != null)
                {
                    // The reused fact's citations are swapped for those of the incoming fact
                    // before its date, place and text are copied.
                    ICitationContainer cc = f as ICitationContainer;
                    foreach (ICitation citation in cc.Citations.GetAll())
                    {
                        cc.Citations.Detach(citation);
                    }

                    foreach (var source in ((ICitationContainer) fact).Citations.GetAll())
                    {
                        cc.Citations.Attach(source);
                    }

                    EditFact(f, new FactData(fact));
                }
                else
                {
                    Record.FocusPerson.Facts.Attach(fact);
                }
            }
        }

        private RelayCommand _mergeCommand;

        #endregion

        #region StickyNotes

        /// <summary>
        /// Bound to the filter control and routed to SetStickyNotesFilter.
        /// </summary>
        public ICommand StickyNotesFilterCommand => _stickyNotesFilterCommand ??
                                                    (_stickyNotesFilterCommand =
                                                        new RelayCommand<StickyNoteListFilter>(
                                                            SetStickyNotesFilter));

        /// <summary>
        /// All five insert-fact commands share InsertFactCanExecute, so they are enabled only while
        /// the selected note has non-blank selected text.
        /// </summary>
        public ICommand InsertNameFactCommand => _insertNameFactCommand ??
                                                 (_insertNameFactCommand =
                                                     new RelayCommand<string>(InsertNameFactExecute, InsertFactCanExecute));

        public ICommand InsertBirthFactCommand => _insertBirthCommand ??
                                                  (_insertBirthCommand =
                                                      new RelayCommand<string>(InsertBirthFactExecute, InsertFactCanExecute));

        public ICommand InsertDeathFactCommand => _insertDeathFactCommand ??
                                                  (_insertDeathFactCommand =
                                                      new RelayCommand<string>(InsertDeathFactExecute, InsertFactCanExecute));

        public ICommand InsertMarriageFactCommand => _insertMarriageFactCommand ??
                                                     (_insertMarriageFactCommand =
                                                         new RelayCommand<string>(InsertMarriageFactExecute, InsertFactCanExecute));

        public ICommand InsertOtherFactCommand => _insertOtherFactCommand ??
                                                  (_insertOtherFactCommand =
                                                      new RelayCommand<string>(InsertOtherFactExecute, InsertFactCanExecute));

        public ICommand InsertNoteCommand => _insertNoteCommand ??
                                             (_insertNoteCommand =
                                                 new RelayCommand(InsertNoteExecute, InsertNoteCanExecute));

        public ICommand LearnMoreCommand => Get<ICommand>() ?? CreateCommand(() => OpenLearnMore());

        /// <summary>
        /// Opens the learn-more address of the current location set in the browser.
        /// </summary>
        private void OpenLearnMore()
        {
            FTM.Shared.Utils.OpenUrlInBrowser(((ILocationSet) LocationProvider.Current).LearnMoreConnectWSURL.AbsoluteUri);
        }

        public ICommand ToogleCellSizeCommand => _toogleCellSizeCommand ??
                                                 (_toogleCellSizeCommand =
                                                     new RelayCommand<bool>(ToogleCellSizeExecute));


        /// <summary>
        /// Supplied by the view. It receives the selected note text when a note is inserted.
        /// </summary>
        public Action<string> InsertNoteAction { get; set; }

        /// <summary>
        /// HasStickyNotes depends on this list, so both properties are raised on each change.
        /// </summary>
        public IReadOnlyList<StickyNoteListItem> StickyNotesItems
        {
            get => _stickyNotesItems;
            set
            {
                if (Equals(value, _stickyNotesItems))
                    return;

                _stickyNotesItems = value;
                RaisePropertyChanged(() => StickyNotesItems);
                RaisePropertyChanged(() => HasStickyNotes);
            }
        }

        /// <summary>
        /// Because || binds tighter than ?:, the result is true when the list has items, a search
        /// text is set, or done notes are hidden. This keeps the list UI visible when a filter
        /// empties it; for example, a search that matches nothing still returns true. Otherwise the
        /// manager's total note count decides.
        /// </summary>
        public bool HasStickyNotes =>
            (StickyNotesItems?.Count ?? 0) > 0
            || !string.IsNullOrEmpty(StickyNoteSearchText)
            || HideDoneStickyNotes
                ? true
                : (_stickyNoteManager?.GetStickyNoteCount() ?? 0) > 0;

        /// <summary>
        /// Changing the selection also switches the side panel to the note's person when it has
        /// one, re-queries the context commands, and restarts the viewed timer. Panel buttons are
        /// re-queried unless a list rebuild has suspended that.
        /// </summary>
        public StickyNoteListItem SelectedNoteItem
        {
            get => _selectedNoteItem;
            set
            {
                if (Equals(value, _selectedNoteItem))
                    return;

                _selectedNoteItem = value;
                SetPersonById(_selectedNoteItem?.StickyNote?.PersonID);
                RaisePropertyChanged(() => SelectedNoteItem);

                // Relay commands context menu.
                RefreshContextMenuCommands();

                // Reset the MarkAsViewTimer to mark the note as viewed to read after it's selected for a predetermined period.
                StopMarkAsViewedTimer();
                StartMarkAsViewedTimer();

                // _panelButtonStateSuspended is true only while RefreshStickyNotesItems rebuilds
                // the list, which avoids a panel re-query for the intermediate selection.
                if (!_panelButtonStateSuspended)
                    RaisePanelButtonCanExecuteChanged();
            }
        }

        /// <summary>
        /// Set by the view. DeleteExecute reads it to select the item that moves into the deleted
        /// note's position.
        /// </summary>
        public int SelectedNoteIndex { get; set; }

        /// <summary>
        /// Any change to the search text re-filters the cached notes at once.
        /// </summary>
        public string StickyNoteSearchText
        {
            get => _stickyNoteSearchText;
            set
            {
                if (value == _stickyNoteSearchText)
                    return;

                _stickyNoteSearchText = value;
                RefreshStickyNotesItems();
                RaisePropertyChanged(() => StickyNoteSearchText);
            }
        }

        public StickyNoteSortType StickyNoteSortType
        {
            get => Get<StickyNoteSortType>();
            set => SortStickyNotes(value);
        }

        private void SortStickyNotes(StickyNoteSortType relativeHintSortType)
        {
        }

        public bool UseSmallCellSize
        {
            get => Get<bool>();
            set
            {
                Set(value);
                RaisePropertyChanged(() => StickyNotesItems);
            }
        }

        /// <summary>
        /// Changing this re-filters the notes, so completed ones disappear or return.
        /// </summary>
        public bool HideDoneStickyNotes
        {
            get => Get<bool>();
            set
            {
                Set(value);
                RefreshStickyNotesItems();
            }
        }

        public int AllCount { get; private set; }
        public int NewCount { get; private set; }
        public int ViewedCount { get; private set; }
        public int LikedCount { get; private set; }
        public int MergedCount { get; private set; }

        public string SelectedNoteText { get; internal set; }

        private StickyNoteListFilter _currentFilter;

        public int SelectedStickyNotesFilter
        {
            get => (int) _currentFilter;
            set
            {
                if (value == (int) _currentFilter)
                    return;

                SetStickyNotesFilter((StickyNoteListFilter) value);
                RaisePropertyChanged(() => SelectedStickyNotesFilter);
            }
        }

        /// <summary>
        /// The null-conditional calls are needed because each command is created lazily when the
        /// view first reads it.
        /// </summary>
        public void RefreshContextMenuCommands()
        {
            _insertNameFactCommand?.RaiseCanExecuteChanged();
            _insertBirthCommand?.RaiseCanExecuteChanged();
            _insertDeathFactCommand?.RaiseCanExecuteChanged();
            _insertMarriageFactCommand?.RaiseCanExecuteChanged();
            _insertOtherFactCommand?.RaiseCanExecuteChanged();
            _insertNoteCommand?.RaiseCanExecuteChanged();
            _completeCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Skips the rebuild when the new sequence equals the current one element by element under
        /// StickyNoteListComparer. If either side is null, the list is rebuilt.
        /// </summary>
        public void SetStickyNotesList(IEnumerable<TaldaTor.Shared.IStickyNote> stickyNotesList)
        {
            var comparer = new StickyNoteListComparer();
            if (_stickyNotesList != null &&
                stickyNotesList != null &&
                _stickyNotesList.SequenceEqual(stickyNotesList, comparer))
            {
                return;
            }

            _stickyNotesList = stickyNotesList;

            RefreshStickyNotesItems();
        }

        private void SetStickyNotesFilter(StickyNoteListFilter filter)
        {
        }

        /// <summary>
        /// Rebuilds the bound list from the cached notes. It drops deleted notes, optionally drops
        /// completed ones, applies the search, orders newest first, and then restores the
        /// selection.
        /// </summary>
        private void RefreshStickyNotesItems()
        {
            // While the WorkItem is not active, the rebuild is skipped and _isDirty is set, so
            // WorkItem_Activated performs it later.
            if (WorkItem.Status != Microsoft.Practices.CompositeUI.WorkItemStatus.Active)
            {
                // Work item not visible.  Set a flag so that we know we need to update
                // when this thing is Activated.
                _isDirty = true;
                return;
            }

            IEnumerable<IStickyNote> stickyNotes = null;

            // The previous selection is kept so the same note can be reselected by ID after the
            // rebuild.
            StickyNoteListItem oldSelectedSN = SelectedNoteItem;

            try
            {
                this._panelButtonStateSuspended = true;

                // The second filter reduces to: keep the note when done notes are not hidden, or
                // when its status is not COMPLETED.
                stickyNotes = _stickyNotesList?
                    .Where(a => !a.IsDeleted)
                    .Where(x => !HideDoneStickyNotes ||
                                HideDoneStickyNotes &&
                                !(x.Status == StickyNoteProcessingStatus.COMPLETED));


                // A note matches when its text, owner name or person name contains the search
                // text, compared after lower-casing both sides with the current culture. For
                // example, "ber" matches owner "Anna Berg". Items are created before the filter is
                // applied.
                if (!string.IsNullOrEmpty(_stickyNoteSearchText))
                {
                    StickyNotesItems = stickyNotes?
                        .OrderByDescending(x => x.Date)
                        .Select(CreateStickyNoteListItem)
                        .Where(a =>
                            (a.NoteText?.ToLower().Contains(_stickyNoteSearchText?.ToLower() ?? string.Empty) ?? false) ||
                            (a.OwnerName?.ToLower().Contains(_stickyNoteSearchText?.ToLower() ?? string.Empty) ?? false) ||
                            (a.PersonName?.ToLower().Contains(_stickyNoteSearchText?.ToLower() ?? string.Empty) ?? false))
                        .ToArray();
                }
                else
                {
                    StickyNotesItems = stickyNotes?
                        .OrderByDescending(x => x.Date)
                        .Select(CreateStickyNoteListItem).ToArray();
                }

                SortStickyNotes(this.StickyNoteSortType);
            }
            finally
            {
                // Cleared in finally, so an exception during the rebuild does not leave panel
                // updates suspended.
                this._panelButtonStateSuspended = false;
            }

            // Runs after the suspension is cleared, so the selection change re-queries the panel.
            // If the old note is no longer present, the first item is selected, or null when the
            // list is empty.
            SelectedNoteItem = StickyNotesItems?.FirstOrDefault(x => x.StickyNote?.ID == oldSelectedSN?.StickyNote?.ID) ?? StickyNotesItems?.FirstOrDefault();

            // The context menu is rebuilt on every refresh because its fact entries come from the
            // current preferred fact types.
            UpdateContextMenu();
        }


        /// <summary>
        /// Passes this view model's handlers as callbacks, so actions on a list item run the
        /// methods below.
        /// </summary>
        private StickyNoteListItem CreateStickyNoteListItem(IStickyNote stickyNote)
        {
            return new StickyNoteListItem(
                stickyNote,
                _dataManager,
                GetPersonRelation,
                GoToContact,
                MarkAsViewedExecute,
                LikeExecute,
                DeleteExecute,
                DoneExecute,
                GetSelectFactsDialog,
                AddFactFromRH,
                AddNoteFromRH,
                IsTreeOwner);
        }

        /// <summary>
        /// Case-insensitive comparison with the tree owner's email. It returns false when either
        /// email is empty or when the tree info is missing.
        /// </summary>
        private bool IsTreeOwner(string ownerEmail)
        {
            if (!string.IsNullOrEmpty(ownerEmail) && !string.IsNullOrEmpty(_treeVaultSharingService?.TreeInfo?.OwnerEmail))
            {
                return _treeVaultSharingService.TreeInfo.OwnerEmail.Equals(ownerEmail, StringComparison.InvariantCultureIgnoreCase);
            }

            return false;
        }

        /// <summary>
        /// Sets the in-memory status to VIEWED and the database row to Updated, then saves. Only a
        /// successful save schedules the cloud update and refreshes the item's UI. Exceptions are
        /// swallowed.
        /// </summary>
        private void MarkAsViewedExecute(StickyNoteListItem stickyNoteListItem)
        {
            try
            {
                var dbObj = _dataManager.NextDB.DbStickyNoteManager.GetDataObject(stickyNoteListItem.StickyNote.ID) as
                                FTM.Data.DB.IDbStickyNote;

                if (dbObj != null)
                {
                    stickyNoteListItem.StickyNote.Status = StickyNoteProcessingStatus.VIEWED;
                    dbObj.ProcessingStatus = FTM.Data.DB.ProcessingStatus.Updated;


                    if (dbObj.Save())
                    {
                        var sns = this.WorkItem.Services.Get<IFileSyncJaltalorCloudService>()?.StickyNoteSyncService;
                        sns?.ScheduleUpdateStickyNote(dbObj, true);

                        stickyNoteListItem.UpdateUIState();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Toggles the like flag and also marks the note viewed. Any failure, whether a false save
        /// or an exception, restores the four values captured beforehand. For example, liked false
        /// with status NEW becomes true and VIEWED, then returns to false and NEW if the save
        /// fails.
        /// </summary>
        private void LikeExecute(StickyNoteListItem stickyNoteListItem)
        {
            bool isSuccess = false;
            var oldLiked = stickyNoteListItem.IsLiked;
            var oldStatus = stickyNoteListItem.StickyNote.Status;

            var dbObj = _dataManager.NextDB.DbStickyNoteManager.GetDataObject(stickyNoteListItem.StickyNote.ID) as
                            FTM.Data.DB.IDbStickyNote;

            if (dbObj != null)
            {
                var oldDBStatus = dbObj.ProcessingStatus;

                try
                {
                    stickyNoteListItem.IsLiked = !oldLiked;
                    stickyNoteListItem.StickyNote.Status = StickyNoteProcessingStatus.VIEWED;
                    dbObj.IsLiked = !oldLiked;
                    dbObj.ProcessingStatus = FTM.Data.DB.ProcessingStatus.Updated;

                    isSuccess = dbObj.Save();

                    if (isSuccess)
                    {
                        var sns = this.WorkItem.Services.Get<IFileSyncJaltalorCloudService>()?.StickyNoteSyncService;
                        sns?.ScheduleUpdateStickyNote(dbObj, true);

                        //update context menu

                        stickyNoteListItem.UpdateUIState();
                    }
                }
                catch
                {
                    // ignored
                }

                if (!isSuccess)
                {
                    stickyNoteListItem.IsLiked = oldLiked;
                    stickyNoteListItem.StickyNote.Status = oldStatus;
                    dbObj.IsLiked = oldLiked;
                    dbObj.ProcessingStatus = oldDBStatus;
                }
            }
        }

        /// <summary>
        /// Soft-deletes a note by setting IsDeleted on both the note and its database row. A
        /// delete-hint command is created before the change, disposed on success and cancelled
        /// otherwise.
        /// </summary>
        private void DeleteExecute(IStickyNote stickyNote)
        {
            bool isSuccess = false;
            // Captured before anything changes, because the deletion and the event below can
            // change the list.
            int index = SelectedNoteIndex;

            var dbObj = _dataManager.NextDB.DbStickyNoteManager.GetDataObject(stickyNote.ID) as FTM.Data.DB.IDbStickyNote;
            if (dbObj != null)
            {
                var oldDBStatus = dbObj.ProcessingStatus;

                FTM.Data.Commands.RelativeHints.IRelativeHintsCommand cmd = FTM.Data
                    .Commands.CommandCreators.RelativeHintsCommandCreator
                    .Create<FTM.Data.Commands.RelativeHints.CommandDeleteRelativeHint>();

                try
                {
                    stickyNote.IsDeleted = dbObj.IsDeleted = true;
                    dbObj.ProcessingStatus = FTM.Data.DB.ProcessingStatus.Updated;

                    isSuccess = dbObj.Save();

                    if (isSuccess)
                    {
                        var sns = this.WorkItem.Services.Get<IFileSyncJaltalorCloudService>()?.StickyNoteSyncService;
                        sns?.ScheduleUpdateStickyNote(dbObj, true);
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (isSuccess)
                        cmd.Dispose();
                    else
                        cmd.Cancel();
                }

                // On failure, both flags and the row status are restored and no event is fired.
                if (!isSuccess)
                {
                    stickyNote.IsDeleted = dbObj.IsDeleted = false;
                    dbObj.ProcessingStatus = oldDBStatus;

                    return;
                }

                // Published on the root WorkItem with global scope so other views can react to the
                // deletion.
                WorkItem.RootWorkItem.EventTopics["StickyNoteUpdated"].Fire(this,
                    new FTM.Shared.EventArgs<FTM.Data.DB.IDbStickyNote>(dbObj), WorkItem.RootWorkItem,
                    Microsoft.Practices.CompositeUI.EventBroker.PublicationScope.Global);

                // Keeps the selection near the deleted note. With index 1 and three items left,
                // item 1 is selected; with index 2 and two left, the last item; with a negative
                // index, the first.
                if (StickyNotesItems.Any())
                {
                    // Select what is at the position of the deleted item or the last item.
                    if (index >= 0)
                        SelectedNoteItem = index < StickyNotesItems.Count ? StickyNotesItems[index] : StickyNotesItems.Last();
                    else
                        SelectedNoteItem = StickyNotesItems.First();
                }

                // Reloads the notes for the current selector. The refresh filters out IsDeleted
                // notes, so the deleted note disappears.
                OnSelectedListItemChanged();

                // When the list ends up empty, the selector itself is rebuilt, because the
                // selected person or guest may no longer have any notes.
                if (_stickyNotesItems.Count > 0)
                    return;

                RefreshListItems(ListItemType);
            }
        }

        /// <summary>
        /// A null argument falls back to the selected note. The command is enabled only for a note
        /// that is not completed, and it is disabled when there is no note at all.
        /// </summary>
        private bool DoneCanExecute(StickyNoteListItem stickyNoteListItem)
        {
            stickyNoteListItem = stickyNoteListItem ?? SelectedNoteItem;

            return stickyNoteListItem?.IsCompleted == false;
        }

        /// <summary>
        /// Marks a note done. The mark-done command is cancelled on failure and disposed in every
        /// case. On success the cloud update is scheduled and the list is rebuilt, so a hidden-done
        /// filter removes the note. On failure, the prior completion state and statuses are
        /// restored.
        /// </summary>
        private void DoneExecute(StickyNoteListItem stickyNoteListItem)
        {
            stickyNoteListItem = stickyNoteListItem ?? SelectedNoteItem;

            bool isSuccess = false;

            var oldStatus = stickyNoteListItem.StickyNote.Status;

            var dbObj = _dataManager.NextDB.DbStickyNoteManager.GetDataObject(stickyNoteListItem.StickyNote.ID) as
                            FTM.Data.DB.IDbStickyNote;
            if (dbObj != null)
            {
                var oldDBStatus = dbObj.ProcessingStatus;

                try
                {
                    FTM.Data.Commands.RelativeHints.IRelativeHintsCommand cmd = FTM.Data
                        .Commands.CommandCreators.RelativeHintsCommandCreator
                        .Create<FTM.Data.Commands.RelativeHints.CommandMarkHintDone>();

                    try
                    {
                        stickyNoteListItem.IsCompleted = true;
                        stickyNoteListItem.StickyNote.Status = StickyNoteProcessingStatus.COMPLETED;
                        dbObj.ProcessingStatus = FTM.Data.DB.ProcessingStatus.Completed;
                        isSuccess = dbObj.Save();
                    }
                    finally
                    {
                        if (!isSuccess)
                            cmd.Cancel();
                        cmd.Dispose();
                    }

                    if (isSuccess)
                    {
                        var sns = this.WorkItem.Services.Get<IFileSyncJaltalorCloudService>()?.StickyNoteSyncService;
                        sns?.ScheduleUpdateStickyNote(dbObj, true);

                        // Update context menu
                        stickyNoteListItem.UpdateUIState();

                        RefreshStickyNotesItems();
                    }
                }
                catch
                {
                }

                if (!isSuccess)
                {
                    stickyNoteListItem.IsCompleted = false;
                    stickyNoteListItem.StickyNote.Status = oldStatus;
                    dbObj.ProcessingStatus = oldDBStatus;
                }
            }
        }

        /// <summary>
        /// Opens a mailto link for the address through the browser helper. An empty address does
        /// nothing.
        /// </summary>
        private void GoToContact(string email)
        {
            if (!string.IsNullOrEmpty(email))
            {
                string prefix = "mailto:";
                Shared.Utils.OpenUrlInBrowser(prefix + email);
            }
        }


        /// <summary>
        /// Computes the kinship from the note's person to the author, and formats it with the "SRN"
        /// form in proper case followed by the person's "G" name. A null kinship or any exception
        /// yields an empty string.
        /// </summary>
        public async Task<string> GetPersonRelation(IPerson authorPerson, IPerson snPerson)
        {
            try
            {
                var kinship =
                    await _dataManager.Kinship.CalculateKinshipAsync(snPerson.ID, authorPerson.ID);

                if (kinship != null)
                {
                    return string.Format(Shared.GlobalStrings.FamilyMemberRelationship,
                        (kinship as IFormattableEx)?.ToString("SRN").ToProper() ?? kinship.ToString().ToProper(), " ",
                        snPerson.Name.ToString("G"));
                }
            }
            catch
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Switches to the People view before announcing the person. The announcement is not
        /// forced, unlike the one sent from SetPerson.
        /// </summary>
        public void GoToPerson(PersonID personID)
        {
            IPerson person = WorkItem.RootWorkItem.Services.Get<IDataService>()?.People.Get(personID);
            if (person == null) return;
            WorkItem.RootWorkItem.Commands["People_View"].Execute();
            RaisePersonSelected(person);
        }


        private bool InsertNoteCanExecute()
        {
            return !string.IsNullOrWhiteSpace(SelectedNoteText);
        }

        /// <summary>
        /// Merge availability depends on notes on the scratch record, so it is re-queried after the
        /// insert.
        /// </summary>
        private void InsertNoteExecute()
        {
            // Select new note tab.
            SelectedTabIndex = 1;
            InsertNoteAction?.Invoke(SelectedNoteText);

            _mergeCommand.RaiseCanExecuteChanged();
        }

        private void ToogleCellSizeExecute(bool useSmallCellSize)
        {
            UseSmallCellSize = useSmallCellSize;
        }

        /// <summary>
        /// The parameter names which part of the fact the selection fills: date, place or
        /// description.
        /// </summary>
        private void InsertNameFactExecute(string parameter)
        {
            InsertFactExecute(FactTypeID.NAME, parameter);
        }

        private void InsertBirthFactExecute(string parameter)
        {
            InsertFactExecute(FactTypeID.BIRTH, parameter);
        }

        private void InsertDeathFactExecute(string parameter)
        {
            InsertFactExecute(FactTypeID.DEATH, parameter);
        }

        private void InsertMarriageFactExecute(string parameter)
        {
            InsertFactExecute(FactTypeID.MARRIAGE, parameter);
        }

        /// <summary>
        /// A null fact type makes InsertFactExecute ask the user to choose a type.
        /// </summary>
        private void InsertOtherFactExecute(string parameter)
        {
            InsertFactExecute(null, parameter);
        }

        private bool InsertFactCanExecute(string parameter)
        {
            return !string.IsNullOrWhiteSpace(SelectedNoteItem?.SelectedText);
        }

        /// <summary>
        /// Turns the selected note text into part of a merge fact. Tabs are removed and the pieces
        /// are joined with spaces, so "12\t\tMay 1900" becomes "12 May 1900".
        /// </summary>
        private void InsertFactExecute(FactTypeID? factTypeId, string parameter)
        {
            string selection = string.Join(" ",
                SelectedNoteItem.SelectedText.Split('\t').Where(a => a.Length > 0));

            // Name path. The name dialog is shown only when parsing reports an error. A cancelled
            // dialog leaves no name, so nothing is added.
            if (factTypeId == FactTypeID.NAME)
            {
                PersonNameInputDialog pneDlg = new PersonNameInputDialog();
                var pneCtrl = new PersonNameInputViewModel(GlobalStrings.NameHasErrors,
                    result =>
                    {
                        pneDlg.DialogResult = result == System.Windows.Forms.DialogResult.OK
                            ? true
                            : result == System.Windows.Forms.DialogResult.Cancel ? false : (bool?) null;
                    });
                pneDlg.DataContext = pneCtrl;

                pneCtrl.ParseName(selection);

                TaldaTor.Shared.Interfaces.IPersonName name = null;
                if (pneCtrl.ParseError != null)
                {
                    pneDlg.ShowDialog();
                    if (pneCtrl.Result != System.Windows.Forms.DialogResult.Cancel)
                    {
                        name = pneCtrl.PersonName;
                        NameFixes = pneCtrl.Fixes;
                    }
                }
                else
                    name = pneCtrl.PersonName;

                if (name == null) return;

                TaldaTor.Shared.Interfaces.FactData fact =
                    new TaldaTor.Shared.Interfaces.FactData(
                        new TaldaTor.Shared.Interfaces.FactTypeData(TaldaTor.Shared.Interfaces.FactTypeID.NAME),
                        new TaldaTor.Shared.Text(pneCtrl.PersonName.Text), null, null);
                // Keeps one merge item per fact type by adding one only when none of that type
                // exists. The item is then found by type and overwritten with the full name text.
                if (MergeFactItems.All(a => a.Fact.Type.ID != factTypeId.Value))
                    MergeFactItems.Add(CreateMergeFact(new FactData(new FactTypeData(factTypeId.Value))));
                MergeFactItems.FirstOrDefault(a => (int?)a.Fact.Type?.ID == (int)factTypeId.Value)?.SetFactData(fact);
                return;
            }

            // For the other types, a null part parameter means there is nothing to fill.
            if (parameter == null)
                return;

            // The chooser receives an empty exclusion list, to which it adds NAME, so a name
            // cannot be picked here.
            if (!factTypeId.HasValue)
            {
                factTypeId = GetSelectFactsDialog(null, new List<TaldaTor.Shared.Interfaces.FactTypeID>());
                if (!factTypeId.HasValue)
                    return;
            }

            if (MergeFactItems.All(a => a.Fact.Type.ID != factTypeId.Value))
                MergeFactItems.Add(CreateMergeFact(new FactData(new FactTypeData(factTypeId.Value))));

            var f = MergeFactItems.First(a => a.Fact.Type.ID == factTypeId.Value);

            // The text goes through DateWithIconControl. When the control's Text is empty after
            // the assignment, nothing is stored. Each branch also sets the matching flag on the
            // fact type info so that part is shown.
            if (parameter == Shared.GlobalStrings.Date)
            {
                FTM.Shared.Controls.DateWithIconControl dwi = new FTM.Shared.Controls.DateWithIconControl();
                dwi.Text = selection;
                if (string.IsNullOrEmpty(dwi.Text))
                    return;

                f.Fact.Date = dwi.Date;
                f.Fact.Type.Info |= FactTypeInfo.Date;
            }
            else if (parameter == Shared.GlobalStrings.Place)
            {
                IPlace pl = new TaldaTor.Shared.Place {Name = selection.DecodePlaceName()};

                f.Fact.Place = pl;
                f.Fact.Type.Info |= FactTypeInfo.HasPlace;
            }
            else if (parameter == Shared.GlobalStrings.FactTypeDesc)
            {
                f.Fact.Text = selection;
                f.Fact.Type.Info |= FactTypeInfo.HasText;
            }

            // Refreshes the item's display text. A part parameter that matches none of the three
            // labels changes nothing else.
            f.Update();
        }


        /// <summary>
        /// Shows the add-fact chooser and returns the chosen fact type ID, or null when nothing is
        /// added. A null exclusion list is replaced, and an empty one gets NAME added, which also
        /// changes the caller's list.
        /// </summary>
        public TaldaTor.Shared.Interfaces.FactTypeID? GetSelectFactsDialog(TaldaTor.Shared.Interfaces.IFact fact,
            List<TaldaTor.Shared.Interfaces.FactTypeID>
            dontShowFactTypes)
        {
            if (dontShowFactTypes == null)
            {
                dontShowFactTypes = new List<TaldaTor.Shared.Interfaces.FactTypeID>();
            }

            if (!dontShowFactTypes.Any())
            {
                dontShowFactTypes.Add(TaldaTor.Shared.Interfaces.FactTypeID.NAME);
            }

            using (FTM.Research.AddFactDialog dlg = new FTM.Research.AddFactDialog(_dataManager, FactTypeInfo.Person,
                       dontShowFactTypes, true))
            {
                // Reset before showing, because the dialog sets this flag only when the user
                // confirms a fact.
                dlg._addFact = false;
                dlg.ShowDialog();
                if (dlg._addFact)
                {
                    var factData = new FactData(new FactTypeData(GetFactType(dlg._fact.ID)));

                    var currentFactInfo = FactTypeInfo.None;
                    if (fact?.Date != null && !string.IsNullOrEmpty(fact.Date.ToString()))
                    {
                        factData.Date = fact.Date;
                        if ((dlg._fact.Info & FactTypeInfo.Date) != FactTypeInfo.Date)
                        {
                            currentFactInfo |= FactTypeInfo.Date;
                        }
                    }

                    if (fact?.Place != null)
                    {
                        factData.Place = fact.Place;
                        if ((dlg._fact.Info & FactTypeInfo.HasPlace) != FactTypeInfo.HasPlace)
                        {
                            currentFactInfo |= FactTypeInfo.HasPlace;
                        }
                    }

                    if (!string.IsNullOrEmpty(fact?.Text))
                    {
                        (_dataManager.FactTypes.Get(dlg._fact.ID)).Info = dlg._fact.Info | FactTypeInfo.HasText;
                        if ((dlg._fact.Info & FactTypeInfo.HasText) != FactTypeInfo.HasText)
                        {
                            currentFactInfo |= FactTypeInfo.HasText;
                        }

                        factData = new FactData(new FactTypeData(GetFactType(dlg._fact.ID)));
                        factData.Text = new TaldaTor.Shared.Text(fact.Text);
                    }

                    return dlg._fact.ID;
                }

                return null;
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the lookup fails.
        /// </summary>
        internal TaldaTor.Shared.Interfaces.IFactType GetFactType(TaldaTor.Shared.Interfaces.FactTypeID id)
        {
            TaldaTor.Shared.Interfaces.IFactType ft = null;
            try
            {
                ft = _dataManager.FactTypes.Get(id);
            }
            catch (Exception)
            {
            }

            return ft;
        }

        /// <summary>
        /// Creates a real fact in the tree from a note. The hint dialog is seeded with the note's
        /// person. On OK, the fact is built from the chosen date, place and text inside a
        /// create-fact command and attached to the person or to a spouse relationship. A citation
        /// to the note's author can be attached. Exceptions are swallowed and the dialog view model
        /// is always disposed.
        /// </summary>
        public void AddFactFromRH(int factType, StickyNoteListItem stickyNoteListItem, bool useSelectionIfEnable)
        {
            var ft = GetFactType((FactTypeID)factType);

            if (ft != null)
            {
                AddFactFromHintDialogViewModel viewModel = null;

                try
                {
                    var person = _dataManager.People.Get((int)stickyNoteListItem.StickyNote.PersonID);

                    viewModel = new AddFactFromHintDialogViewModel(this.WorkItem, ft, stickyNoteListItem, useSelectionIfEnable)
                    {
                        OwnerHandle = FTMApplicationContext.Instance.MainForm.Handle
                    };
                    viewModel.SelectIndividualViewModel.Person = person;

                    var dialog = new AddFactFromHintDialog()
                    {
                        DataContext = viewModel
                    };

                    if (dialog.ShowDialog() == true)
                    {
                        var person1 = viewModel.SelectIndividualViewModel.Person;

                        if (person1 != null)
                        {
                            SpouseSelectionControlViewModel.SpouseItem spouse = null;
                            IFactContainer factContainer = null;
                            // A union fact needs a chosen spouse. Without one the method returns,
                            // and finally still disposes the view model.
                            if (viewModel.IsUnionFact)
                            {
                                spouse = viewModel.SpouseData.SelectedSpouse;

                                if (spouse == null)
                                {
                                    return;
                                }
                            }
                            else
                            {
                                factContainer = person1;
                            }


                            IDate date = null;
                            if (viewModel.HasDate)
                            {
                                date = viewModel.Date;
                            }

                            IPlaceName placeName = null;
                            if (viewModel.HasPlace)
                            {
                                placeName = viewModel.PlaceName;
                            }

                            string factText = null;
                            if (viewModel.HasText)
                            {
                                factText = viewModel.FactText;
                            }

                            using (var factCommand = CommandCreators.FactCommandCreator.Create<FTM.Data.Commands.Fact.CommandCreateFact>())
                            {
                                // Type IDs below 1000 build the type data from the ID alone. Any
                                // other ID builds it from the looked-up fact type.
                                var fd = new FactData(factType < 1000
                                    ? new FactTypeData((FactTypeID) factType)
                                    : new FactTypeData(ft));
                                if (date != null)
                                {
                                    fd.Date = date;
                                }

                                if (placeName != null)
                                {
                                    // An existing place with that name is reused, and a place is
                                    // created only when none matches.
                                    IPlace place = _dataManager.Places.Find(placeName);
                                    place ??= _dataManager.Places.Create(placeName);

                                    fd.Place = place;
                                }

                                // The text is always set, and is empty when the dialog had no
                                // text.
                                fd.Text = new TaldaTor.Shared.Text(factText ?? string.Empty);

                                // The command is told the fact data and the container, so it
                                // records what was created and where.
                                factCommand.Update(fd);

                                if (spouse != null)
                                {
                                    var relationship = GetOrCreateRelation(person1, spouse);
                                    factContainer = relationship;

                                    factCommand.Update(relationship);
                                }
                                else
                                {
                                    factCommand.Update(person1);
                                }

                                string citationText = string.Empty;
                                ICitation citation = null;
                                // The author's name comes from the contact details. When both
                                // parts are empty, it is parsed from OwnerName, and the relation
                                // is replaced by the tree-owner label if the author owns the tree.
                                // If the name is still empty, the unknown-name placeholder is used
                                // as the family name.
                                if (viewModel.IsNeedAddCitation)
                                {
                                    if (stickyNoteListItem?.StickyNote != null)
                                    {
                                        citationText = viewModel.HintCitationText;

                                        string personGivenName = stickyNoteListItem.Contact?.ContactDetail?.GivenName ?? string.Empty;
                                        string personFamilyName = stickyNoteListItem.Contact?.ContactDetail?.FamilyName ?? string.Empty;
                                        string personRelation = stickyNoteListItem.OwnerRelation;
                                        if (!string.IsNullOrEmpty(personRelation))
                                        {
                                            personRelation = personRelation.Replace(GlobalStrings.UndefinedRelationTo, GlobalStrings.UndefinedRelationToSmall);
                                        }
                                        string email = stickyNoteListItem.StickyNote.AuthorEmail;

                                        if (string.IsNullOrEmpty(personGivenName) && string.IsNullOrEmpty(personFamilyName) && !string.IsNullOrEmpty(stickyNoteListItem.OwnerName))
                                        {
                                            ParseOwnerName(stickyNoteListItem.OwnerName, out personGivenName, out personFamilyName);

                                            if (IsTreeOwner(email))
                                            {
                                                personRelation = GlobalStrings.ConnectTreeOwner;
                                            }
                                        }

                                        if (string.IsNullOrEmpty(personGivenName) && string.IsNullOrEmpty(personFamilyName))
                                        {
                                            personFamilyName = TaldaTor.Shared.Properties.Resources.PersonNameUnknown;
                                        }

                                        string date1 = stickyNoteListItem.StickyNote.Date.ToShortDateString();

                                        string noteId = stickyNoteListItem.StickyNote.NoteID;
                                        string authorId = stickyNoteListItem.StickyNote.AuthorID;

                                        // This detail text is used as the citation location. It
                                        // must match exactly for GetCitation to reuse an existing
                                        // citation.
                                        string citationDetailText = string.Format(GlobalStrings.RH_CitationDetailTemplate, personGivenName, personFamilyName, personRelation, date1);

                                        // A new source is created when none matches, and then a
                                        // new citation is created too. Reuse of a citation is
                                        // searched only under a source that already exists.
                                        var masterSource = GetSource(authorId, personFamilyName, personGivenName, email);

                                        if (masterSource == null)
                                        {
                                            masterSource = CreateSource(authorId, personFamilyName, personGivenName, email);
                                        }
                                        else
                                        {
                                            citation = GetCitation(noteId, authorId, masterSource.ID, citationText, citationDetailText);
                                        }

                                        if (citation == null)
                                        {
                                            citation = CreateCitation(noteId, authorId, masterSource, citationText, citationDetailText);
                                        }
                                    }
                                }

                                // The fact is created on the person, or on the relationship chosen
                                // above for union facts.
                                var fact = factContainer.Facts.Create(fd);

                                if (fact != null && citation != null)
                                {
                                    if (fact is ICitationContainer citationContainer)
                                    {
                                        citationContainer.Citations.Attach(citation);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    viewModel?.Dispose();
                }
            }
        }

        /// <summary>
        /// Adds a note's text to a person's general note. The dialog is seeded with the formatted
        /// note and the note's person. On OK, the text is appended to an existing general note or a
        /// new one is created.
        /// </summary>
        public void AddNoteFromRH(StickyNoteListItem stickyNoteListItem, bool useSelectionIfEnable)
        {
            if (stickyNoteListItem == null)
                return;

            AddNoteDialogViewModel viewModel = null;
            var person = _dataManager.People.Get((int)stickyNoteListItem.StickyNote.PersonID);
            string text = this.MakeRTFNoteFrom(stickyNoteListItem, useSelectionIfEnable);

            try
            {
                viewModel = new AddNoteDialogViewModel(WorkItem)
                {
                    OwnerHandle = FTMApplicationContext.Instance.MainForm.Handle,
                    Note = text,
                };
                viewModel.SelectIndividualViewModel.Person = person;

                var dialog = new AddNoteFromHintDialog()
                {
                    DataContext = viewModel
                };

                if (dialog.ShowDialog() == true)
                {
                    //Build the Notes
                    IPerson selectedPerson = viewModel.SelectIndividualViewModel.Person;
                    string noteText = viewModel.Note;
                    bool isPrivate = viewModel.IsPrivate;

                    INoteContainer originalNoteContainer = selectedPerson as INoteContainer;
                    if (originalNoteContainer != null && !string.IsNullOrEmpty(noteText))
                    {
                        // check there is general note already
                        INote originalNote = originalNoteContainer.Notes.Find(NoteType.General);
                        string textForSave = noteText;
                        bool isExist = false;
                        // An existing general note with text is extended by appending the new RTF
                        // rather than replaced.
                        if (!string.IsNullOrEmpty(originalNote?.Text))
                        {
                            textForSave = ConcatePersonNotes(originalNote?.Text, noteText);
                            isExist = true;
                        }

                        INoteItemOwner noteItemOwner = new PersonGeneralNoteItem(selectedPerson);

                        // The using declaration disposes the command at the end of the enclosing
                        // block, after the note has been edited or created.
                        using var cmd = isExist
                            ? CommandCreators.NoteCommandCreator.Create<FTM.Data.Commands.Notes.CommandEditNote>(
                                noteItemOwner, _dataManager)
                            : CommandCreators.NoteCommandCreator.Create<FTM.Data.Commands.Notes.CommandCreateNote>(
                                noteItemOwner, _dataManager);
                        if (isExist)
                        {
                            originalNote.Text = textForSave;

                            // Privacy can be raised but not lowered here. A public note takes the
                            // dialog's choice, while a private note stays private even when the
                            // dialog chose public.
                            if (!originalNote.IsPrivate || isPrivate)
                                originalNote.IsPrivate = isPrivate;
                        }
                        else
                        {
                            TaldaTor.Shared.Interfaces.NoteData noteData =
                                new TaldaTor.Shared.Interfaces.NoteData(TaldaTor.Shared.Interfaces.NoteType.General,
                                    textForSave, isPrivate);
                            originalNoteContainer.Notes.Create(noteData);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                viewModel?.Dispose();
            }
        }

        /// <summary>
        /// Builds RTF with a gray italic Arial 9 header naming the author, relation and date,
        /// followed by the note text. The selection replaces the note text when requested and not
        /// blank. If RTF building throws, the plain note text is returned.
        /// </summary>
        private string MakeRTFNoteFrom(StickyNoteListItem stickyNoteListItem, bool useSelectionIfEnable = false)
        {
            if (stickyNoteListItem == null)
            {
                return string.Empty;
            }

            string personGivenName = stickyNoteListItem.Contact?.ContactDetail?.GivenName ?? string.Empty;
            string personFamilyName = stickyNoteListItem.Contact?.ContactDetail?.FamilyName ?? string.Empty;
            string personRelation = stickyNoteListItem.OwnerRelation ?? string.Empty;
            if(!string.IsNullOrEmpty(personRelation))
            {
                personRelation = personRelation.Replace(GlobalStrings.UndefinedRelationTo, GlobalStrings.UndefinedRelationToSmall);
            }
            string email = stickyNoteListItem.StickyNote?.AuthorEmail;

            if (string.IsNullOrEmpty(personGivenName) && string.IsNullOrEmpty(personFamilyName) && !string.IsNullOrEmpty(stickyNoteListItem.OwnerName))
            {
                ParseOwnerName(stickyNoteListItem.OwnerName, out personGivenName, out personFamilyName);

                if (IsTreeOwner(email))
                {
                    personRelation = GlobalStrings.ConnectTreeOwner;
                }
            }

            if (string.IsNullOrEmpty(personGivenName) && string.IsNullOrEmpty(personFamilyName))
            {
                personFamilyName = TaldaTor.Shared.Properties.Resources.PersonNameUnknown;
            }

            string date = stickyNoteListItem.StickyNote?.Date.ToShortDateString() ?? string.Empty;

            string beginningRtf = string.Format(GlobalStrings.RH_CitationDetailTemplate, personGivenName, personFamilyName, personRelation, date);

            string noteText = stickyNoteListItem.NoteText;

            if (useSelectionIfEnable && !string.IsNullOrWhiteSpace(stickyNoteListItem.SelectedText))
            {
                noteText = stickyNoteListItem.SelectedText;
            }

            var font = new System.Drawing.Font(@"Arial", 9, System.Drawing.FontStyle.Italic);
            try
            {
                return Utils.RtfAppend(RtfUtils.TextToRtf(beginningRtf, font, System.Drawing.Color.Gray), noteText, addNewLine: true);
            }
            catch (Exception)
            {
            }

            return noteText ?? string.Empty;
        }

        /// <summary>
        /// Shared by all instances. ParseOwnerName attaches its failure handler only for the
        /// duration of one parse and removes it in finally, so handlers do not pile up.
        /// </summary>
        private static readonly NameAuthority _auth = new NameAuthority();
        private void ParseOwnerName(string ownerName, out string personGivenName, out string personFamilyName)
        {
            try
            {
                _auth.ParseFailure += _auth_ParseFailure;

                var personName = _auth.ParseName(ownerName);
                personGivenName = personName.GivenName;
                personFamilyName = personName.FamilyName;
            }
            finally
            {
                _auth.ParseFailure -= _auth_ParseFailure;
            }
        }

        private void _auth_ParseFailure(object sender, NameParseEventArgs e)
        {
        }

        private string ConcatePersonNotes(string editedOriginalNote, string textToAdd)
        {
            return Utils.RtfAppend(editedOriginalNote, textToAdd, true);
        }

        /// <summary>
        /// Returns an existing partner relationship with the spouse, matched in either direction,
        /// when the spouse is an existing person with a positive ID. Otherwise it creates the
        /// spouse person when needed and adds a relationship with role "E", inside a create-spouse
        /// command.
        /// </summary>
        private IRelationship GetOrCreateRelation(IPerson focusedPerson, SpouseSelectionControlViewModel.SpouseItem spouse)
        {
            IRelationship relation = null;
            IPerson existingSpouse = null;

            // A spouse without a person gives a null ID, and the lifted comparison with 0 is then
            // false, so a new person is created.
            if (spouse.Person?.ID > 0)
            {
                existingSpouse = spouse.Person;
                foreach (var relationship in focusedPerson.GetRelationships(false))
                {
                    if ((relationship.Primary?.ID == focusedPerson.ID && relationship.Secondary?.ID == spouse.Person.ID) ||
                        (relationship.Secondary?.ID == focusedPerson.ID && relationship.Primary?.ID == spouse.Person.ID))
                    {
                        return relationship;
                    }
                }
            }

            using var personCommand =
                CommandCreators.PersonCommandCreator.Create<FTM.Data.Commands.Person.CommandCreateSpouse>(spouse.PersonName.ToString(),
                    focusedPerson.Name.ToString(), (int)focusedPerson.ID);
            if (existingSpouse == null)
            {
                existingSpouse = CreateSpousePerson(spouse.PersonName, spouse.PersonSex);
            }

            relation = focusedPerson.AddRelationship("E", existingSpouse);

            return relation;
        }

        /// <summary>
        /// The person is created from the name and sex inside a create-person command, and the
        /// command is updated with the new ID so it refers to that person.
        /// </summary>
        private IPerson CreateSpousePerson(TaldaTor.Shared.Interfaces.IPersonName personName, TaldaTor.Shared.Interfaces.Sex sex)
        {
            IPerson person = null;
            PersonData personData = new PersonData();
            personData.Name = personName;
            personData.Sex = sex;

            using var cmd = CommandCreators.PersonCommandCreator.Create<FTM.Data.Commands.Person.CommandCreatePerson>(personName.ToString());
            person = WorkItem.Services.Get<IDataService>().People.Create(personData);
            cmd.UpdateCommand((int)person.ID);


            return person;
        }

        /// <summary>
        /// Creates a citation under the master source inside a create-citation command. The text
        /// and location are set, and both matching Info flags are raised so they are treated as
        /// present.
        /// </summary>
        private ICitation CreateCitation(string noteId, string authorId, IMasterSource masterSource, string citationText, string citationDetailText)
        {
            ICitation citation = null;

            using (var citationCmd =
                   CommandCreators.SourceCommandCreator.Create<FTM.Data.Commands.Sources
                       .CommandCreateCitation>())
            {
                citationCmd.UpdateCommand((int)masterSource.ID, masterSource.ToString());

                CitationData newCitationData = new CitationData
                {
                    MasterSourceID = masterSource.ID,
                    Footnote = null,
                    CitationText = citationText,
                    Location = citationDetailText
                };
                newCitationData.Info = CitationInfo.None;

                newCitationData.Info |= CitationInfo.CitationText;
                newCitationData.Info |= CitationInfo.Location;

                citation = _dataManager.Citations.Create(newCitationData);
            }

            return citation;
        }

        /// <summary>
        /// Returns the first citation whose text and location are exactly equal, compared
        /// case-sensitively, and whose master source has the given ID.
        /// </summary>
        private ICitation GetCitation(string noteId, string authorId, SourceID sourceId, string citationText, string citationDetailText)
        {
            var citation = _dataManager.Citations.Find(x =>
            {
                if (x.CitationText.Equals(citationText) && x.Location.Equals(citationDetailText))
                {
                    if (x.Master?.ID == sourceId)
                    {
                        return true;
                    }
                }

                return false;
            });

            return citation;
        }

        /// <summary>
        /// Creates a master source titled with the family name inside a create-source command and
        /// an edit session. The template ID and the five-slot data array must match what GetSource
        /// looks for. On an exception, the edit is cancelled and null is returned.
        /// </summary>
        private IMasterSource CreateSource(string authorId, string personFamilyName, string personGivenName, string personEmail)
        {
            using (var masterSourceCmd =
                   CommandCreators.SourceCommandCreator.Create<FTM.Data.Commands.Sources.CommandCreateSource>())
            {
                var masterData = new MasterSourceData { Title = personFamilyName };
                var masterSource = _dataManager.MasterSources.Create(masterData);

                (masterSource as System.ComponentModel.IEditableObject).BeginEdit();

                try
                {
                    masterSource.Repository = null;
                    masterSource.CallNumber = string.Empty;
                    masterSource.Comment = string.Empty;

                    (masterSource as ITemplatized).TemplateId = 184;
                    (masterSource as ITemplatized).Data = new object[]
                    {
                        string.Empty,
                        personGivenName,
                        personEmail,
                        string.Empty,
                        GlobalStrings.RH_MasterSourceTemplateName
                    };

                    (masterSource as System.ComponentModel.IEditableObject).EndEdit();

                    return masterSource;
                }
                catch (Exception)
                {
                    (masterSource as System.ComponentModel.IEditableObject).CancelEdit();
                }
            }

            return null;
        }

        private IMasterSource GetSource(string authorId, string personFamilyName, string personGivenName, string personEmail)
        {
            // Candidates are sources whose title equals the family name and whose template ID is
            // the one CreateSource assigns.
            var masterSources = _dataManager.MasterSources.FindAll(x =>
            {
                if (x.Title == personFamilyName
                    && (x as ITemplatized)?.TemplateId == 184)
                {
                    return true;
                }

                return false;
            });

            if (masterSources == null || !masterSources.Any())
            {
                return null;
            }

            // Mirrors the data array that CreateSource stores, slot for slot.
            object[] data = new object[]
            {
                        string.Empty,
                        personGivenName,
                        personEmail,
                        string.Empty,
                        GlobalStrings.RH_MasterSourceTemplateName
            };

            foreach (var masterSource in masterSources)
            {
                bool isDataSame = true;

                if (masterSource as ITemplatized is ITemplatized templatizedMasterSource)
                {
                    if (((object[])templatizedMasterSource.Data)?.Length == data.Length)
                    {
                        for (int i = 0; i < data.Length; i++)
                        {
                            isDataSame = false;
                            if (!Equals(data[i], ((object[])templatizedMasterSource.Data)[i]))
                            {
                                isDataSame = true;
                                break;
                            }
                        }
                    }
                }

                if (!isDataSame)
                {
                    return masterSource;
                }
            }

            return null;
        }

        #endregion

        #region Tags

        public ObservableCollection<SNMenuItem> ListBoxContextMenuItemsSource
        {
            get => Get<ObservableCollection<SNMenuItem>>();
            set => Set(value);
        }

        /// <summary>
        /// Rebuilds the note list's context menu with three entries: an add-fact submenu, add note,
        /// and mark as done.
        /// </summary>
        private void UpdateContextMenu()
        {
            var addFactTSMI = GetAddFactSMCollection();

            var menu = new ObservableCollection<SNMenuItem>()
            {
                new SNMenuItem()
                {
                    ContextMenuCommandHeader = GlobalStrings.GuestAddFactTooltip,
                    ContextMenuCommand = null,
                    ContextMenuSubItems = addFactTSMI
                },
                new SNMenuItem()
                {
                    ContextMenuCommandHeader = GlobalStrings.GuestAddNoteMenuItem,
                    ContextMenuCommand = AddNoteFromMenuCommand,
                },
                new SNMenuItem()
                {
                    ContextMenuCommandHeader = GlobalStrings.TreeSharing_MarkAsDone,
                    ContextMenuCommand = CompleteCommand,
                }
            };
            ListBoxContextMenuItemsSource = menu;
        }

        /// <summary>
        /// Adds one entry per preferred fact type that resolves and is not PARTNERS, with the type
        /// ID as its parameter. A final entry opens the full fact chooser.
        /// </summary>
        private ObservableCollection<SNMenuItem> GetAddFactSMCollection()
        {
            ObservableCollection<SNMenuItem> subItems = new ObservableCollection<SNMenuItem>();
            OrderedFactTypeItem ft;
            var factTypes = GetSelectedFacts();
            for (int i = 0; i < factTypes.Count; i++)
            {
                ft = factTypes[i];
                IFactType factType = _dataManager.FactTypes.Get((FactTypeID) ft.ID);
                if (factType != null && factType.ID != FactTypeID.PARTNERS)
                {
                    SNMenuItem tsmi = new SNMenuItem()
                    {
                        ContextMenuCommandHeader = string.Format(GlobalStrings.MenuDialogNextTemplate, factType.Label),
                        ContextMenuCommandParameter = ft.ID,
                        ContextMenuCommand = AddFactFromMenuCommand,
                    };
                    subItems.Add(tsmi);
                }
            }

            subItems.Add(new SNMenuItem()
            {
                ContextMenuCommandHeader = GlobalStrings.MoreFactsMenuItem,
                ContextMenuCommand = AddFactMoreFromMenuCommand,
            });

            return subItems;
        }

        #region Commands

        public ICommand DeleteRHCommand =>
            _deleteRHCommand ?? (_deleteRHCommand = new RelayCommand(DeleteRHExecute, DeleteRHCanExecute));

        public ICommand AddNoteFromMenuCommand =>
            _addNoteFromMenuCommand ?? (_addNoteFromMenuCommand = new RelayCommand(AddNoteFromMenu));

        public ICommand AddFactFromMenuCommand =>
            _addFactFromMenuCommand ?? (_addFactFromMenuCommand = new RelayCommand<object>(AddFactFromMenu));

        public ICommand AddFactMoreFromMenuCommand => _addFactMoreFromMenuCommand ??
                                                      (_addFactMoreFromMenuCommand = new RelayCommand(AddFactMoreFromMenu));

        public ICommand CompleteCommand => _completeCommand ?? (_completeCommand =
            new RelayCommand<StickyNoteListItem>(DoneExecute, DoneCanExecute));

        /// <summary>
        /// The chosen type goes to AddFactFromRH with the note's selection preferred over its full
        /// text.
        /// </summary>
        private void AddFactMoreFromMenu()
        {
            var addFact =
                GetSelectFactsDialog(null, new List<TaldaTor.Shared.Interfaces.FactTypeID>());

            if (addFact.HasValue)
            {
                AddFactFromRH((int)addFact.Value, SelectedNoteItem, useSelectionIfEnable:true);
            }
        }

        /// <summary>
        /// Only an int parameter is acted on, which is the type GetAddFactSMCollection stores in
        /// the menu entries.
        /// </summary>
        private void AddFactFromMenu(object obj)
        {
            if (obj is int factTypeId)
            {
                AddFactFromRH(factTypeId, SelectedNoteItem, useSelectionIfEnable:true);
            }
        }

        //sn from sticky notes
        private void AddNoteFromMenu()
        {
            AddNoteFromRH(SelectedNoteItem, useSelectionIfEnable:true);
        }

        #endregion

        #endregion

        #region Overrides

        /// <summary>
        /// InsertNoteExecute sets this to 1 to show the note tab.
        /// </summary>
        public int SelectedTabIndex
        {
            get => Get<int>();
            set => Set(value);
        }

        #endregion

        #region IDisposable Support

        /// <summary>
        /// True only while RefreshStickyNotesItems rebuilds the list. It stops the SelectedNoteItem
        /// setter from re-querying the panel for the intermediate selection.
        /// </summary>
        private bool _panelButtonStateSuspended;

        /// <summary>
        /// Detaches the handlers attached in the constructor from the sticky-note manager, sharing
        /// service, connection manager, WorkItem and broker topics, and unsubscribes from the
        /// button panel.
        /// </summary>
        public void Dispose()
        {
            if (_stickyNoteManager != null)
            {
                _stickyNoteManager.StickyNotesUpdated -= OnStickyNotesUpdated;
                _stickyNoteManager.PersonStickyNoteCountChanged -= OnPersonStickyNoteCountChanged;
                _stickyNoteManager = null;
            }

            if (_treeVaultSharingService != null)
            {
                _treeVaultSharingService.PersonDeleted -= OnPersonDeleted;
                _treeVaultSharingService.UndoRedoApply -= OnUndoRedoApply;
            }

            if (_connectionManager != null)
            {
                _connectionManager.ConnectionStateChangedEvent -= _connectionManager_ConnectionStateChangedEvent;
            }

            if (WorkItem != null)
            {
                WorkItem.Activated -= WorkItem_Activated;

                WorkItem.EventTopics["GlobalRefresh"].RemoveSubscription(this, "OnGlobalRefresh");
                WorkItem.EventTopics["DeletedRelativeHintsRestored"].RemoveSubscription(this,
                    "OnDeletedRelativeHintsRestored");
                WorkItem.EventTopics["MergeItemRemoved"].RemoveSubscription(this, "OnMergeItemRemoved");
                WorkItem.EventTopics["Relationship_Updated"].RemoveSubscription(this, "OnRelationshipSelected");
            }

            _treeSharingButtonPanel?.Unsubscribe(this);
        }

        #endregion

        private void OnPersonDeleted(long obj)
        {
        }

        private void OnUndoRedoApply()
        {
        }

        /// <summary>
        /// The manager's notes changed, so the selector is rebuilt before the notes are reloaded.
        /// </summary>
        private void OnStickyNotesUpdated(object sender, TaldaTor.Shared.StickyNotesUpdatedEventArgs e)
        {
            RefreshListItems(ListItemType);
            this.OnSelectedListItemChanged();
        }


        #region Person selector

        /// <summary>
        /// The setter runs ChangeListItem, which rebuilds the selector and then reloads notes
        /// through the selection.
        /// </summary>
        public GuestPersonListItemType ListItemType
        {
            get => Get<GuestPersonListItemType>();
            set => ChangeListItem(value);
        }

        public ObservableCollection<IGuestPersonItem> ListItems
        {
            get => Get<ObservableCollection<IGuestPersonItem>>();
            private set => Set(value);
        }

        /// <summary>
        /// Notes are reloaded only when the stored selection actually changes to a non-null item.
        /// </summary>
        public IGuestPersonItem SelectedListItem
        {
            get => Get<IGuestPersonItem>();
            set
            {
                if (Set(value) && value != null)
                    this.OnSelectedListItemChanged();
            }
        }

        /// <summary>
        /// Last selection made in the person list. It is restored when the user switches back to
        /// that list kind.
        /// </summary>
        private IGuestPersonItem SelectedPersonListItem { get; set; }

        /// <summary>
        /// Last selection made in the guest list. It is restored when the user switches back to
        /// that list kind.
        /// </summary>
        private IGuestPersonItem SelectedGuestListItem { get; set; }

        /// <summary>
        /// Stores the new kind directly instead of through the setter, which would call back into
        /// this method, and then reloads the list.
        /// </summary>
        private void ChangeListItem(GuestPersonListItemType listItemType,
            Func<IEnumerable<IGuestPersonItem>, IGuestPersonItem> guestPersonItemSelector = null)
        {
            var oldListItemType = ListItemType;
            Set(listItemType, nameof(ListItemType));
            ReloadListItems(oldListItemType, ListItemType, guestPersonItemSelector);
        }

        /// <summary>
        /// Remembers the selection of the kind being left. The all-notes kind keeps no memory.
        /// </summary>
        private void ReloadListItems(GuestPersonListItemType oldListItemType, GuestPersonListItemType newListItemType,
            Func<IEnumerable<IGuestPersonItem>, IGuestPersonItem> guestPersonItemSelector)
        {
            switch (oldListItemType)
            {
                case GuestPersonListItemType.Person:
                    this.SelectedPersonListItem = this.SelectedListItem;
                    break;
                case GuestPersonListItemType.Guest:
                    this.SelectedGuestListItem = this.SelectedListItem;
                    break;
            }

            RefreshListItems(newListItemType, guestPersonItemSelector);
        }

        /// <summary>
        /// Builds the selector entries for the given kind into a dictionary sorted by key, replaces
        /// ListItems, and selects an entry. An exception part-way through is swallowed, leaving the
        /// entries gathered so far.
        /// </summary>
        private void RefreshListItems(GuestPersonListItemType newListItemType,
            Func<IEnumerable<IGuestPersonItem>, IGuestPersonItem> guestPersonItemSelector = null)
        {
            IGuestPersonItem newSelectedListItem = null;

            var listItems = new SortedDictionary<string, IGuestPersonItem>(_personsKeyStringComparer);

            try
            {
                switch (newListItemType)
                {
                    case GuestPersonListItemType.All:
                        listItems.Add(GuestPersonListAllStickyNotesItem.Instance.Key,
                            GuestPersonListAllStickyNotesItem.Instance);
                        break;
                    case GuestPersonListItemType.Person:
                        // Person IDs come from the manager, including unassigned notes. IDs that
                        // no longer resolve produce items with a null person, and those items
                        // share a key.
                        foreach (int personId in _stickyNoteManager.GetStickyNotePersonIDs(includePerson: true,
                                     includeUnassigned: true))
                        {
                            var person = _dataManager.People.Get(personId);

                            GuestPersonListPersonItem personItem =
                                new GuestPersonListPersonItem(person);
                            // Freezing the WPF picture makes it read-only and usable from other
                            // threads. The broker handlers run with the Background thread option.
                            personItem?.Picture?.Freeze();

                            // On a key collision, an unresolved ID is added to the existing item.
                            // For example, missing IDs 7 and 9 become one entry that loads notes
                            // for both.
                            if (listItems.TryGetValue(personItem.Key, out var existingPersonItem))
                            {
                                if (person == null)
                                {
                                    (existingPersonItem as GuestPersonListPersonItem)?.AddId(personId);
                                }
                            }
                            else
                            {
                                if (person == null)
                                    personItem.AddId(personId);

                                listItems.Add(personItem.Key, personItem);
                            }

                            // The entry is preselected when its key matches the remembered or
                            // current selection. A later match replaces an earlier one.
                            if (SelectedPersonListItem?.Key == personItem.Key ||
                                SelectedListItem?.Key == personItem.Key)
                            {
                                newSelectedListItem = personItem;
                            }
                        }

                        break;
                    case GuestPersonListItemType.Guest:
                        // Only guests who wrote notes are listed, with empty creator emails
                        // ignored.
                        var guestCreatorEmails = new HashSet<string>(_stickyNoteManager.GetAllCreatorEmails()
                            .Where(creatorEmail => !string.IsNullOrEmpty(creatorEmail)));

                        if (guestCreatorEmails.Any())
                        {
                            var guests = _treeVaultSharingService.Guests;
                            foreach (var guest in guests)
                            {
                                if (!string.IsNullOrEmpty(guest.PersonEmail) &&
                                    guestCreatorEmails.Contains(guest.PersonEmail))
                                {
                                    // Removing the email keeps a second guest with the same email
                                    // from being added. It also leaves the owner check below with
                                    // only the emails no guest matched.
                                    guestCreatorEmails.Remove(guest.PersonEmail);
                                    var guestItem = new GuestPersonListGuestItem(guest);
                                    listItems.Add(guestItem.Key, guestItem);

                                    if (SelectedGuestListItem?.Key == guestItem.Key ||
                                        SelectedListItem?.Key == guestItem.Key)
                                    {
                                        newSelectedListItem = guestItem;
                                    }
                                }
                            }

                            var ownerEmail = _treeVaultSharingService.TreeInfo?.OwnerEmail;
                            // The tree owner is added as its own entry when the owner wrote notes
                            // and is not already listed as a guest.
                            if (!string.IsNullOrEmpty(ownerEmail) && guestCreatorEmails.Contains(ownerEmail))
                            {
                                var ownerItem = new GuestPersonListGuestItem(new PersonViewModel(person: null)
                                {
                                    PersonEmail = ownerEmail,
                                    PersonName = string.Format(GlobalStrings.ConnectTreeOwnerTemplate,
                                        _treeVaultSharingService.TreeInfo.Owner)
                                });
                                listItems.Add(ownerItem.Key, ownerItem);
                                if (SelectedGuestListItem?.Key == ownerItem.Key)
                                {
                                    newSelectedListItem = ownerItem;
                                }
                            }
                        }

                        break;
                }
            }
            catch (Exception)
            {
            }


            // A new collection is assigned, so the binding sees a property change rather than item
            // edits.
            this.ListItems = new ObservableCollection<IGuestPersonItem>(listItems.Values);

            // A caller-supplied selector takes priority. When it finds nothing, or when there is
            // no selector, the remembered match or the first entry is used.
            if (guestPersonItemSelector != null)
            {
                this.SelectedListItem = guestPersonItemSelector(this.ListItems) ?? this.ListItems?.FirstOrDefault();
            }
            else
            {
                this.SelectedListItem = newSelectedListItem ?? this.ListItems?.FirstOrDefault();
            }
        }


        /// <summary>
        /// Loads notes for the selected entry. A person with a valid ID loads by that ID, a person
        /// entry without a person loads by its collected IDs, a guest loads by creator email, and
        /// the all-notes entry loads everything. Failures or no match give an empty list.
        /// </summary>
        private void OnSelectedListItemChanged()
        {
            IEnumerable<IStickyNote> stickyNotes = null;
            try
            {
                switch (this.ListItemType)
                {
                    case GuestPersonListItemType.Person:
                        var selectedPersonItem = this.SelectedListItem as GuestPersonListPersonItem;
                        if (selectedPersonItem?.Person != null && selectedPersonItem.Person.ID.IsValid)
                        {
                            stickyNotes = this._stickyNoteManager.GetNotesByPersonId((int)selectedPersonItem.Person.ID);
                        }
                        else
                        {
                            var selectedPersonItem1 = this.SelectedListItem as GuestPersonListPersonItem;
                            if (selectedPersonItem1 != null && selectedPersonItem1.Person == null)
                            {
                                stickyNotes = _stickyNoteManager.GetNotesByPersonIds(selectedPersonItem1.GetIds());
                            }
                        }

                        break;
                    case GuestPersonListItemType.Guest:
                        var selectedGuestItem = this.SelectedListItem as GuestPersonListGuestItem;
                        if (selectedGuestItem != null)
                        {
                            if (!string.IsNullOrEmpty(selectedGuestItem.Guest?.PersonEmail))
                            {
                                stickyNotes =
                                    _stickyNoteManager.GetNotesByCreatorEmail(selectedGuestItem.Guest.PersonEmail);
                            }
                        }

                        break;
                    case GuestPersonListItemType.All:
                        stickyNotes = _stickyNoteManager.GetNotes();
                        break;
                }
            }
            catch (Exception)
            {
            }

            this.SetStickyNotesList(stickyNotes ?? Enumerable.Empty<IStickyNote>());
        }

        /// <summary>
        /// Typing selects the first selector entry whose name contains the text, ignoring case.
        /// Blank text keeps the current selection. The text is stored only when it differs from the
        /// current value.
        /// </summary>
        public string PersonSearchText
        {
            get => Get<string>();
            set
            {
                if (UpdateSelectionForGuest(value))
                {
                    Set(value);
                }
            }
        }

        private bool UpdateSelectionForGuest(string value)
        {
            if (this.PersonSearchText != value)
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    var newListItem =
                        ListItems.FirstOrDefault(
                            li => li.Name.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0);
                    if (newListItem != null)
                    {
                        this.SelectedListItem = newListItem;
                    }
                }

                return true;
            }

            return false;
        }

        #endregion

        #region Activation

        /// <summary>
        /// Set when a note refresh is requested while the WorkItem is inactive. WorkItem_Activated
        /// replays that refresh and clears the flag.
        /// </summary>
        private bool _isDirty;

        private const double MARK_VIEWED_INTERVAL_MILISEC = 500;

        private bool _isActive;

        /// <summary>
        /// Becoming active starts the viewed timer for the current selection, and becoming inactive
        /// stops it, so notes are not marked viewed while the tab is hidden.
        /// </summary>
        public bool IsActive
        {
            get => _isActive;
            set
            {
                if (_isActive == value)
                    return;

                _isActive = value;

                if (_isActive)
                {
                    this.StartMarkAsViewedTimer();
                }
                else
                {
                    this.StopMarkAsViewedTimer();
                }
            }
        }

        /// <summary>
        /// When root state holds a guest chosen for composing, the tab switches to the guest list
        /// and selects that guest by GuestId. The state entry is not cleared here.
        /// </summary>
        public void OnActivated()
        {
            object selectedGuest = WorkItem.RootWorkItem.State["SelectedGuestToCompose"];
            if (selectedGuest is PersonViewModel guest)
            {
                this.ListItemType = GuestPersonListItemType.Guest;
                this.SelectedListItem = ListItems.FirstOrDefault(item =>
                    (item as GuestPersonListGuestItem)?.Guest?.GuestId == guest.GuestId);
            }

            AntennaTreeIssue.SetActiveView();

            this.RaisePanelButtonCanExecuteChanged();
        }

        /// <summary>
        /// Replays a deferred refresh first, then honours the root state entry
        /// StickyNotesViewSelectedPersonID. A missing entry or an ID of zero or less is skipped.
        /// </summary>
        private void WorkItem_Activated(object sender, EventArgs e)
        {
            if (_isDirty)
            {
                RefreshStickyNotesItems();
                _isDirty = false;
            }

            int selectedPersonId = (WorkItem.RootWorkItem.State["StickyNotesViewSelectedPersonID"] as int?) ?? 0;
            if (selectedPersonId > 0)
            {
                var person = this._dataManager?.People.Get(selectedPersonId);
                if (person != null)
                {
                    var personItem = new GuestPersonListPersonItem(person);
                    // When the person list is already showing and contains the person, the entry
                    // is selected directly. Otherwise the person list is rebuilt with a selector
                    // that picks the entry by key.
                    if (this.ListItemType == GuestPersonListItemType.Person)
                    {
                        var newListItem = ListItems.FirstOrDefault(li => personItem.Key == li.Key);
                        if (newListItem != null)
                        {
                            this.SelectedListItem = newListItem;
                        }
                        else
                        {
                            this.ChangeListItem(GuestPersonListItemType.Person,
                                items => items.FirstOrDefault(li => personItem.Key == li.Key));
                        }
                    }
                    else
                    {
                        this.ChangeListItem(GuestPersonListItemType.Person,
                            items => items.FirstOrDefault(li => personItem.Key == li.Key));
                    }

                    // The side panel is rebuilt only when a different person object is requested.
                    if (!ReferenceEquals(this._person, person))
                    {
                        this.SetPerson(person);
                    }
                }
            }
            

            this.RaisePanelButtonCanExecuteChanged();
        }

        #endregion

        #region Mark StickyNote as Viewed

        /// <summary>
        /// Starts the timer only while the tab is active and the selected note is unviewed. It
        /// stops the timer first, so the 500 ms delay restarts from the new selection.
        /// </summary>
        private void StartMarkAsViewedTimer()
        {
            if (!IsActive || _selectedNoteItem == null) return;

            if (!_selectedNoteItem.IsViewed)
            {
                if (_markAsViewedTimer == null) return;

                // Make sure that the timer is reset if we're already running
                StopMarkAsViewedTimer();
                _markAsViewedTimer.Start();
            }
        }

        private void StopMarkAsViewedTimer()
        {
            _markAsViewedTimer?.Stop();
        }

        /// <summary>
        /// Every path stops the timer, so each start leads to at most one mark-as-viewed call for
        /// the note selected at that moment.
        /// </summary>
        private void _markAsViewedTimer_Tick(object sender, EventArgs e)
        {
            if (_selectedNoteItem == null || !IsActive || _selectedNoteItem.IsViewed)
            {
                _markAsViewedTimer?.Stop();
                return;
            }

            _selectedNoteItem.MarkAsViewedCommand.Execute(null);

            if (this.StickyNoteSortType == StickyNoteSortType.Read ||
                this.StickyNoteSortType == StickyNoteSortType.Unread)
            {
                SortStickyNotes(this.StickyNoteSortType);
            }

            _markAsViewedTimer?.Stop();
        }

        #endregion

        #region ITreeSharingTabViewModel

        /// <summary>
        /// Raised to make the button panel re-query the CanExecute methods below.
        /// </summary>
        public event System.Action CanExecuteChanged;

        private void RaisePanelButtonCanExecuteChanged()
        {
            this.CanExecuteChanged?.Invoke();
        }

        /// <summary>
        /// This tab offers no add, edit, delete, stop-access, change-relation or invitation actions
        /// from the shared panel: those CanExecute methods return false.
        /// </summary>
        public void AddExecute()
        {
        }

        public bool AddCanExecute()
        {
            return false;
        }

        public void EditExecute()
        {
        }

        public bool EditCanExecute()
        {
            return false;
        }

        public void DeleteExecute()
        {
        }

        public bool DeleteCanExecute()
        {
            return false;
        }

        public void StopAccessExecute()
        {
        }

        public bool StopAccessCanExecute()
        {
            return false;
        }

        public bool ChangeRelationCanExecute()
        {
            return false;
        }

        public void ChangeRelationExecute()
        {
        }

        public bool SendInvitationCanExecute()
        {
            return false;
        }

        public bool ResendInvitationCanExecute()
        {
            return false;
        }

        public void SendInvitationExecute()
        {
        }

        /// <summary>
        /// The fact and note buttons act on the selected note item. With no selection, nothing
        /// happens.
        /// </summary>
        public void AddFactExecute(int factTypeId)
        {
            this._selectedNoteItem?.AddFact(factTypeId);
        }

        public void AddMoreFactExecute()
        {
            this._selectedNoteItem?.AddMoreFact();
        }

        public void AddNoteExecute()
        {
            this._selectedNoteItem?.AddNote();
        }

        public void DeleteRHExecute()
        {
            if (this._selectedNoteItem?.DeleteCommand != null)
            {
                this._selectedNoteItem?.DeleteCommand?.Execute(null);
            }
        }

        /// <summary>
        /// Fact, note and delete buttons are disabled while an antenna-tree issue is present, and
        /// otherwise need a selected note.
        /// </summary>
        public bool AddFactCanExecute()
        {
            if (this.AntennaTreeIssue.HasAntennaTreeIssue)
            {
                return false;
            }

            return this._selectedNoteItem != null;
        }

        public bool AddNoteCanExecute()
        {
            if (this.AntennaTreeIssue.HasAntennaTreeIssue)
            {
                return false;
            }

            return this._selectedNoteItem != null;
        }

        public bool DeleteRHCanExecute()
        {
            if (this.AntennaTreeIssue.HasAntennaTreeIssue)
            {
                return false;
            }

            return this._selectedNoteItem != null;
        }

        /// <summary>
        /// Tips are offered only while the connection manager reports Online.
        /// </summary>
        public bool TipsCanExecute()
        {
            return this._connectionManager?.ConnectionState == ConnectionState.Online;
        }

        public bool StatsCanExecute()
        {
            return !this.AntennaTreeIssue.HasAntennaTreeIssue;
        }

        /// <summary>
        /// A change in the issue state changes several CanExecute results, so the panel re-queries
        /// them.
        /// </summary>
        protected override void AntennaTreeIssue_HasAntennaTreeIssueChanged(bool hasIssue)
        {
            this.RaisePanelButtonCanExecuteChanged();
        }

        #endregion

        /// <summary>
        /// Describes a person's general note to the note commands in AddNoteFromRH. Only the owner
        /// kind and the person are set, and the other members stay null.
        /// </summary>
        private class PersonGeneralNoteItem : INoteItemOwner
        {
            public NoteOwner NoteOwner { get; }

            public IPlace Place { get; }

            public IMedia Media { get; }

            public ICitation Source { get; }

            public IPerson Person { get; }

            public IFact Fact { get; }

            public IRelationship Relationship { get; }

            public PersonGeneralNoteItem(IPerson person)
            {
                NoteOwner = NoteOwner.Person;
                Person = person;
            }
        }

        /// <summary>
        /// Case-insensitive invariant-culture ordering that puts the unassigned-person key after
        /// any other key. For example, comparing "Zed" with the unassigned name returns -1, so
        /// "Zed" comes first. Equals and GetHashCode use the same case-insensitive comparison.
        /// </summary>
        private class PersonsKeyStringComparer : StringComparer
        {
            CompareInfo _compareInfo = CultureInfo.InvariantCulture.CompareInfo;
            bool _ignoreCase = true;
            CompareOptions _options = CompareOptions.IgnoreCase;

            public override int Compare(string x, string y)
            {
                if (ReferenceEquals(x, y)) return 0;
                if (x == null) return -1;
                if (y == null) return 1;


                // The unassigned check compares exactly and case-sensitively with the placeholder
                // text, not with the case-insensitive options.
                if (x.Equals(GlobalStrings.UnassignedPersonName))
                    return 1;

                if (y.Equals(GlobalStrings.UnassignedPersonName))
                    return -1;

                return _compareInfo.Compare(x, y, _options);
            }

            public override bool Equals(string x, string y)
            {
                if (ReferenceEquals(x, y)) return true;
                if (x == null || y == null) return false;

                return _compareInfo.Compare(x, y, _options) == 0;
            }

            public override int GetHashCode(string obj)
            {
                if (obj == null)
                {
                    // Null is rejected here, as hashed keys may not be null.
                    throw new ArgumentNullException(nameof(obj));
                }

                return _compareInfo.GetHashCode(obj, _options);
            }
        }
    }
}
