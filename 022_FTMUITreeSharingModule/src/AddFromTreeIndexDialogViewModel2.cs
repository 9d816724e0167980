/*
 * View model for a dialog that lists people in a family circle around a target person and adds the
 * chosen ones as guests of the tree vault sharing service. The constructor picks a target person.
 * Assigning the TargetPerson text then starts LoadPersons. LoadPersons builds a
 * PersonProviderSortable from a family circle query and cached living and email sets, swaps it in
 * and rebuilds the virtualized From list through InvalidateSource. Slider changes go through
 * UpdateFamilyCircleLevel, which reuses the current provider. Both methods run their work through
 * the shared _sortUpdateTask continuation. AddGuestsCommand turns the To list into guest entries
 * and saves them, and closing the dialog stores the chosen level in the database settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.NextDB.Managers;
using FTM.Data.NextDB.Managers.Extended;
using FTM.Shared;
using FTM.Shared.Tasks;
using FTM.Shared.ViewModels;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared;
using TaldaTor.Shared.Contacts;
using TaldaTor.Shared.Interfaces;
using FTM.Data.NextDB;
using FTM.UI;
using FTM.Data.NextDB.Sort;
using FTM.UI.TreeSharingModule.Views.FindTab.TreeIndex;

namespace FTM.UI.TreeSharingModule
{
    internal class AddFromTreeIndexDialogViewModel2 : ViewModelBase, IDialogViewModel
    {
        private readonly WorkItem _workItem;
        private readonly DataManager _dataManager;
        private IDbSettingsManager _dbSettingsManager;
        private IPerson _targetPerson;
        private PersonProviderSortable _personProvider;
        /// <summary>
        /// Shared by LoadPersons and UpdateFamilyCircleLevel, so that a provider rebuild and a
        /// level change both go through the same continuation object.
        /// </summary>
        private readonly OneByOneTaskContinuation _sortUpdateTask;
        private int _maxFamilyCircleLevel;
        /// <summary>
        /// Holds the level seen when a slider drag began and is null otherwise. While it is set,
        /// the FamilyCirclelevel setter skips reloading, so a drag causes one reload on
        /// DragCompleted instead of one per tick.
        /// </summary>
        private int? _familyCircleDragStartedValue;
        /// <summary>
        /// The living and email ID lists, fetched from the person manager on first need and reused
        /// by every later load and level change.
        /// </summary>
        private (IEnumerable<int> LivingPeopleWithEmails, IEnumerable<int> LivingPersons)? _adultLivingOrHasEmailAndIsLiving;
        /// <summary>
        /// Captured in the constructor and later used to create the new virtualizing collection on
        /// that thread, because InvalidateSource can resume on another thread.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        private const int _maxPersonCountForUpdate = 50;

        public FromListToListViewModel<TreeIndexPersonViewModel> FromListToListViewModel { get; }

        /// <summary>
        /// Display name of the target. Setting it starts a reload without awaiting it, but only
        /// once _targetPerson is set. SetTargetPerson assigns _targetPerson before this property,
        /// so every target change reloads the list.
        /// </summary>
        public string TargetPerson
        {
            get => Get<string>();
            set
            {
                Set(value);
                if (_targetPerson != null)
                {
                    LoadPersons().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Mirrored into FromListToListViewModel so the list control shows the same busy state.
        /// </summary>
        public bool IsBusy
        {
            get => Get<bool>();
            set
            {
                Set(value);
                FromListToListViewModel.IsBusy = value;
            }
        }

        /// <summary>
        /// Reloads only when Set reports a change and no slider drag is in progress. During a drag,
        /// DragCompleted does the reload instead.
        /// </summary>
        public int FamilyCirclelevel
        {
            get => Get<int>();
            set
            {
                if (Set(value))
                {
                    if (_familyCircleDragStartedValue == null)
                    {
                        UpdateFamilyCircleLevel(value);
                    }
                }
            }
        }

        public int MinFamilyCirclelevel => 1;

        /// <summary>
        /// Set after each load from the provider's own maximum, which is never below 2.
        /// </summary>
        public int MaxFamilyCirclelevel
        {
            get => _maxFamilyCircleLevel;
            set
            {
                _maxFamilyCircleLevel = value;
                RaisePropertyChanged(nameof(MaxFamilyCirclelevel));
            }
        }

        public event EventHandler<bool?> CloseRequest;

        public RelayCommand ChangeTargetPersonCommand =>
            Get<RelayCommand>() ?? CreateCommand(ChangeTargetPersonCommandExecute);

        /// <summary>
        /// Opens the find-person dialog seeded with the current target, the MRU list, the home
        /// person, bookmarks and the current search text. A different pick on OK becomes the new
        /// target and triggers a reload.
        /// </summary>
        private void ChangeTargetPersonCommandExecute()
        {
            // Expects the root work item state entry "PersonMru" to hold an IList<IPerson>. Only
            // the IDs are passed on.
            var mru = new PersonList(((IList<IPerson>)_workItem.RootWorkItem.State["PersonMru"]).Select(p => p.ID), null);
            var findPersonViewModel = new FindPersonViewModel(
                _dataManager.People.Get,
                _dataManager.People as IFtmSortedPersonProvider)
            {
                SelectedPerson = _targetPerson?.ID ?? (PersonID)0,
                HomePerson = _dataManager.HomePerson,
                Mru = mru,
                BookmarkedPeopleProvider =
                            new FTM.Shared.Controls.FindPersonDialog.BookmarkedPeopleProvider(_dataManager.BookmarkedPeople, _dataManager.People, (_dataManager.People as FtmPersonManager)?.DbManager),

                FindText = FromListToListViewModel.SearchText,
                ExcludedIds = new List<int>(),
            };

            using var dialog = new FindPersonDialog(findPersonViewModel);
            dialog.Size = FTM.Shared.Settings.Default.FindPersonDialogSize;
            dialog.Text = GlobalStrings.SelectPersonTitle;

            // Any result other than OK leaves the target unchanged.
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (_targetPerson?.ID != findPersonViewModel.SelectedPerson)
                {
                    SetTargetPerson(_dataManager.People.Get(findPersonViewModel.SelectedPerson));
                }
            }

            // The dialog size is stored whatever the dialog result was.
            if (dialog.Size != FTM.Shared.Settings.Default.FindPersonDialogSize)
            {
                FTM.Shared.Settings.Default.FindPersonDialogSize = dialog.Size;
            }
        }

        public RelayCommand AddGuestsCommand =>
            Get<RelayCommand>() ?? CreateCommand(AddGuestsCommandExecute, AddGuestsCommandCanExecute);

        /// <summary>
        /// Always enabled. An empty To list is handled in AddGuestsCommandExecute by closing with a
        /// null result.
        /// </summary>
        private bool AddGuestsCommandCanExecute()
        {
            return true;
        }

        /// <summary>
        /// Without a sharing service nothing happens and the dialog stays open. With an empty To
        /// list the dialog closes with a null result. Otherwise the selected people are saved as
        /// guests.
        /// </summary>
        private void AddGuestsCommandExecute()
        {
            bool? dialogResult = null;

            var treeVaultSharingService =
                _workItem?.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService;

            if (treeVaultSharingService != null)
            {
                if (FromListToListViewModel.To.Any())
                {
                    AddPeopleToGuestList(FromListToListViewModel.To, treeVaultSharingService);
                    dialogResult = true;
                }
                CloseRequest?.Invoke(this, dialogResult);
            }
        }

        /// <summary>
        /// The order of steps matters. The dispatcher and settings manager are read first, because
        /// the initial level comes from the settings. FromListToListViewModel and _sortUpdateTask
        /// must exist before UpdateAllData, because that call sets IsBusy and starts a load.
        /// </summary>
        public AddFromTreeIndexDialogViewModel2(WorkItem workItem)
        {
            _workItem = workItem;
            _dispatcher = Dispatcher.CurrentDispatcher;
            _dataManager = workItem.Services.Get<IDataService>() as DataManager;
            _dbSettingsManager = _dataManager.NextDB.DbSettingsManager;
            // The stored level is raised to at least MinFamilyCirclelevel, so a stored 0 becomes
            // 1.
            Initialize(new Dictionary<string, object>
            {
                {nameof(FamilyCirclelevel), Math.Max(_dbSettingsManager.ConnectWorkspaceLastCircleLevel, MinFamilyCirclelevel)},
            });
            FromListToListViewModel = new FromListToListViewModel<TreeIndexPersonViewModel>
            {
                SearchProcessFunc = (x, y) => x == null ||
                                              (y.Name.IndexOf(x, StringComparison.OrdinalIgnoreCase) >= 0),
            };
            _sortUpdateTask = new OneByOneTaskContinuation(null);
            // The handler runs on the UI thread and only removes this subscription.
            _workItem.EventTopics["FtmDatabaseClosed"].AddSubscription(
                this, nameof(OnFtmDatabaseClosed), _workItem, ThreadOption.UserInterface);
            UpdateAllData();
        }

        /// <summary>
        /// Uses the yourself person when its ID is valid and the lookup finds someone, and the home
        /// person otherwise. If both are null, SetTargetPerson ignores the call and no load starts.
        /// </summary>
        private void UpdateAllData()
        {
            IPerson targetPerson = null;
            var yourselfPersonId = _dataManager.YourselfPerson;
            if (yourselfPersonId.IsValid)
            {
                targetPerson = _dataManager.People.Get(yourselfPersonId);
            }

            targetPerson ??= _dataManager.People.Get(_dataManager.HomePerson);
            SetTargetPerson(targetPerson);
        }

        /// <summary>
        /// A null person leaves the previous target in place. The name is shown in the "R" format.
        /// </summary>
        private void SetTargetPerson(IPerson person)
        {
            if (person == null)
            {
                return;
            }

            _targetPerson = person;
            TargetPerson = _targetPerson.Name.ToString("R");
        }

        /// <summary>
        /// Builds a fresh provider inside the shared continuation and then swaps it in. Once the
        /// swap or discard is done, the slider maximum is updated and the current level is clamped
        /// into range. All exceptions end here silently, and IsBusy is always reset.
        /// </summary>
        private async Task LoadPersons()
        {
            IsBusy = true;
            try
            {
                var prevPerson = _personProvider;
                PersonProviderSortable newPersonProvider = null;
                var personManager = _dataManager.People as FtmPersonManager;
                await _sortUpdateTask.Continue(async () =>
                {
                    // Queries people within the current FamilyCirclelevel of the target, in
                    // default sort order.
                    var familyCirclePeople = await personManager.DbManager.GetFamilyCirclePeople(_targetPerson.IDIntegral, FamilyCirclelevel, FamilyCircleSortOrder.Default,
                        true);

                    _adultLivingOrHasEmailAndIsLiving ??= personManager.GetAdultLivingOrHasEmailAndIsLiving();
                    var (livingPeopleWithEmails, livingPeople) = _adultLivingOrHasEmailAndIsLiving.Value;

                    var livingPersons = new HashSet<int>(livingPeople);
                    var livingPeopleWithEmail = new HashSet<int>(livingPeopleWithEmails);

                    // The provider takes ownership of familyCirclePeople and disposes it in its
                    // own Dispose.
                    newPersonProvider = new PersonProviderSortable(familyCirclePeople, personManager);
                    newPersonProvider.SetLivingPeople(livingPeopleWithEmail, livingPersons);
                });
                // The swap succeeds only if no other load replaced the provider since prevPerson
                // was read. The winner disposes the old provider and rebuilds the list. The loser
                // disposes its own new provider and leaves the other one in place.
                if (Interlocked.CompareExchange(ref _personProvider, newPersonProvider, prevPerson) == prevPerson)
                {
                    prevPerson?.Dispose();
                    await InvalidateSource();
                }
                else
                {
                    newPersonProvider.Dispose();
                }

                // After a lost swap this reads the maximum from the provider that won.
                MaxFamilyCirclelevel = _personProvider.MaxFamilyCircleLevel;

                // Clamping goes through the FamilyCirclelevel setter, which starts a level update
                // when not dragging. For example, a stored level 5 with a maximum of 3 becomes 3
                // and the list is refreshed at level 3.
                if (FamilyCirclelevel > MaxFamilyCirclelevel)
                {
                    FamilyCirclelevel = MaxFamilyCirclelevel;
                }

                if (FamilyCirclelevel < MinFamilyCirclelevel)
                {
                    FamilyCirclelevel = MinFamilyCirclelevel;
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
        /// async void, so callers cannot await it, and every exception is caught here. It changes
        /// the level on the existing provider instead of building a new one. If no provider exists
        /// yet, the call throws inside the try and the method returns with IsBusy reset.
        /// </summary>
        private async void UpdateFamilyCircleLevel(int level)
        {
            IsBusy = true;
            try
            {
                await _sortUpdateTask.Continue(async () =>
                {
                    await InvalidateSource(async () =>
                    {
                        await _personProvider.SetFamilyCircleLevel(level);

                        var personManager = _dataManager.People as FtmPersonManager;
                        _adultLivingOrHasEmailAndIsLiving ??= personManager.GetAdultLivingOrHasEmailAndIsLiving();
                        var (livingPeopleWithEmails, livingPeople) = _adultLivingOrHasEmailAndIsLiving.Value;
                        // Re-applies the cached living sets before InvalidateSource calls
                        // SetFilter, which reads the email set.
                        _personProvider.SetLivingPeople(livingPeopleWithEmails, livingPeople);
                    });
                });
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Detaches the current collection first so it stops reading from the provider while the
        /// provider changes. It then runs the optional change, reapplies the guest filter and
        /// finally replaces From with a new collection created on the captured dispatcher thread.
        /// </summary>
        private async Task InvalidateSource(Func<Task> invalidateProcess = null)
        {
            if (FromListToListViewModel.From is VirtualizingCollection<TreeIndexPersonViewModel>)
            {
                (FromListToListViewModel.From as VirtualizingCollection<TreeIndexPersonViewModel>).DetachProvider();
            }

            if (invalidateProcess != null)
            {
                await invalidateProcess();
            }

            await SetFilter();
            _dispatcher.Invoke(() =>
            {
                FromListToListViewModel.From = new VirtualizingCollection<TreeIndexPersonViewModel>(_personProvider, Dispatcher.CurrentDispatcher);
            });

            return;
        }

        /// <summary>
        /// Excludes people already present as tree-based guests, meaning guests with provider None
        /// and a person ID. For example, living people with emails {3,7,9} and guest 7 give the
        /// filter [3,9].
        /// </summary>
        private async Task SetFilter()
        {
            var guestsToFiterOut = new List<int>();
            var treeVaultSharingService =
                _workItem?.Services.Get<ITreeVaultSharingBaseService>() as ITreeVaultSharingService;

            // With no service or no guests the exclusion list stays empty, so every living person
            // with an email is shown.
            if (treeVaultSharingService != null && treeVaultSharingService.GuestCount > 0)
            {
                foreach (var activeClTreeBasedGuestPerson in treeVaultSharingService.Guests
                    .Where(x => x.Provider == ContactProvider.None && x.PersonId != null)
                    .Select(x => (int)x.PersonId))
                {
                    guestsToFiterOut.Add(activeClTreeBasedGuestPerson);
                }
            }

            await _personProvider.SetFilter(guestsToFiterOut);
        }

        /// <summary>
        /// Creates one guest entry per new address of each selected person. All entries for one
        /// person share a single fresh GuestId.
        /// </summary>
        private void AddPeopleToGuestList(IEnumerable<TreeIndexPersonViewModel> selectedPeople,
        ITreeVaultSharingService treeVaultSharingService)
        {
            // Lowercased addresses that already have sent invitations, so those addresses are not
            // invited again.
            var emailOfGuest =
                new HashSet<string>(_dataManager?.NextDB?.DbContactManager?.GetInvitationSources(InvitationSourcesType.Sent)
                    .Select(x => x.Item1.ToLowerInvariant()));
            var list = new List<PersonViewModel>();
            foreach (var selectedPerson in selectedPeople)
            {
                var selectedIPerson = selectedPerson.Person;
                if (selectedIPerson != null)
                {
                    var guestId = Guid.NewGuid().ToString();
                    // Keeps lowercased type-50 fact texts that pass IsValidMail, are not already
                    // invited and are not already in the list from an earlier person.
                    var listFacts = selectedIPerson?.Facts?.FindAll((FactTypeID)50)
                        ?.Select(a => a.Text?.ToLowerInvariant()).Where(a =>
                            Shared.Utils.IsValidMail(a) && !emailOfGuest.Contains(a) &&
                            !list.Where(pvm => pvm.PersonEmail == a).Any()).ToList() ?? new List<string>();
                    // If every address was filtered out or none exists, the person is still added
                    // once with an empty email. For example, a person whose only address was
                    // already invited gets one entry with an empty email.
                    if (listFacts.Any())
                    {
                        foreach (var listItem in listFacts)
                        {
                            var personViewModel = new PersonViewModel(selectedIPerson)
                            {
                                Provider = ContactProvider.None,
                                ProviderId = selectedIPerson.ID.ToString(),
                                GuestId = guestId,
                                PersonEmail = listItem,
                                PersonImage = null,
                                PersonBirthdate = selectedIPerson?.Birth?.Date,
                                PersonName = selectedPerson.Name,
                            };
                            list.Add(personViewModel);
                        }
                    }
                    else
                    {
                        var personViewModel = new PersonViewModel(selectedIPerson)
                        {
                            Provider = ContactProvider.None,
                            ProviderId = selectedIPerson.ID.ToString(),
                            GuestId = guestId,
                            PersonEmail = string.Empty,
                            PersonImage = null,
                            PersonBirthdate = selectedIPerson?.Birth?.Date,
                            PersonName = selectedPerson.Name,
                        };
                        list.Add(personViewModel);
                    }
                }
            }

            // All entries are saved in one call, then the dialog is asked to close with a true
            // result.
            treeVaultSharingService.SaveGuests(list);
            CloseRequest?.Invoke(this, true);
        }

        public void FamilyCircleSlider_DragStarted(object sender, DragStartedEventArgs e)
        {
            _familyCircleDragStartedValue = FamilyCirclelevel;
        }

        public void FamilyCircleSlider_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            _familyCircleDragStartedValue = null;
            UpdateFamilyCircleLevel(FamilyCirclelevel);
        }

        /// <summary>
        /// Only unsubscribes. The dialog's data is left as it is.
        /// </summary>
        public void OnFtmDatabaseClosed(object sender, EventArgs args)
        {
            _workItem.EventTopics["FtmDatabaseClosed"].RemoveSubscription(this, nameof(OnFtmDatabaseClosed));
        }

        public void Dispose()
        {
        }

        /// <inheritdoc />
        public IntPtr OwnerHandle { get; set; }

        /// <inheritdoc />
        public IntPtr Handle { get; set; }

        public event EventHandler<Action> InvokeInUIThreadRequest;

        /// <summary>
        /// Stores the level so the next dialog opens at it.
        /// </summary>
        public void OnDialogClosed()
        {
            _dbSettingsManager.ConnectWorkspaceLastCircleLevel = FamilyCirclelevel;
        }

        public void OnDialogShown()
        {
        }

        /// <summary>
        /// Items provider for the virtualizing list, indexed over the family circle query result.
        /// It owns that result and disposes it. The living sets mark rows as alive and decide which
        /// IDs pass the filter.
        /// </summary>
        private class PersonProviderSortable : IItemsProvider<TreeIndexPersonViewModel>, IDisposable
        {
            private readonly IDbFamilyCirclePeople _familyCirclePeople;
            private HashSet<int> _livingPeopleWithEmails;
            private HashSet<int> _livingPersons;
            private readonly PersonManager _personManager;

            public PersonProviderSortable(IDbFamilyCirclePeople familyCirclepeople, PersonManager personManager)
            {
                _familyCirclePeople = familyCirclepeople;
                _personManager = personManager;
            }

            /// <summary>
            /// Does nothing. Exclusions are applied through SetFilter instead.
            /// </summary>
            public Task Init(IList<int> excludeList)
            {
                return Task.CompletedTask;
            }

            public int FetchCount() => _familyCirclePeople.Count;

            /// <summary>
            /// Stops at the end of the data. For example, with 10 people, startIndex 8 and count 5
            /// return indices 8 and 9. IsAlive is false for everyone until SetLivingPeople has run.
            /// </summary>
            public IList<TreeIndexPersonViewModel> FetchRange(int startIndex, int count)
            {
                var list = new List<TreeIndexPersonViewModel>();
                for (int i = startIndex; i < startIndex + count && i < _familyCirclePeople.Count; i++)
                {
                    var (id, name, age) = _familyCirclePeople[i];
                    list.Add(new TreeIndexPersonViewModel(id, name, age, x => _personManager.Get(x), null)
                    {
                        IsAlive = _livingPersons?.Contains(id) == true
                    });
                }
                return list;
            }

            /// <summary>
            /// Looks up the row by person ID. A null item gives -1.
            /// </summary>
            public int IndexOf(TreeIndexPersonViewModel item) => item == null ? -1 : _familyCirclePeople.IndexOf(item.PersonId);

            /// <summary>
            /// A blank name gives -1. Otherwise the scan starts from index 0.
            /// </summary>
            public int FindFirst(string name)
            {
                if (String.IsNullOrWhiteSpace(name))
                {
                    return -1;
                }
                return FindNext(name, -1);
            }

            /// <summary>
            /// Returns the first index after index whose name starts with the text, ignoring case,
            /// or -1 if none does.
            /// </summary>
            public int FindNext(string name, int index)
            {
                int i;
                for (i = index + 1; i < _familyCirclePeople.Count; i++)
                {
                    if (_familyCirclePeople[i].Item2.StartsWith(name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        break;
                    }
                }
                return i < _familyCirclePeople.Count ? i : -1;
            }

            /// <summary>
            /// Scans backwards. When nothing matches, the loop ends with i at -1, which is the
            /// result.
            /// </summary>
            public int FindPrev(string name, int index)
            {
                int i;
                for (i = index - 1; i >= 0; i--)
                {
                    if (_familyCirclePeople[i].Item2.StartsWith(name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        break;
                    }
                }
                return i;
            }

            public void Dispose()
            {
                _familyCirclePeople.Dispose();
            }

            /// <summary>
            /// Copies both sequences into new sets, so later changes to the passed collections do
            /// not affect the provider.
            /// </summary>
            public void SetLivingPeople(IEnumerable<int> livingPeopleWithEmails, IEnumerable<int> livingPersons)
            {
                _livingPeopleWithEmails = new HashSet<int>(livingPeopleWithEmails);
                _livingPersons = new HashSet<int>(livingPersons);
            }

            /// <summary>
            /// Needs SetLivingPeople to have run first. It shows only living people with emails,
            /// minus the excluded IDs.
            /// </summary>
            public async Task SetFilter(IList<int> excludeIDs)
            {
                await _familyCirclePeople.SetFilteredIds(_livingPeopleWithEmails.Except(excludeIDs).ToList());
            }

            public async Task SetFamilyCircleLevel(int level)
            {
                await _familyCirclePeople.SetFamilyCircleLevel(level);
            }

            /// <summary>
            /// Never below 2, so the slider always has a range from MinFamilyCirclelevel 1 up to at
            /// least 2.
            /// </summary>
            public int MaxFamilyCircleLevel => Math.Max(_familyCirclePeople.MaxFamilyCircleLevel, 2);
        }
    }
}
