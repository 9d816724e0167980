/*
 * Drives a dialog that shows tree people in a virtualized, sortable, searchable list and lets the
 * user move them into an included list, one at a time or with their extended family. Every change
 * of filter, sort order or included set goes through LoadPersons. It gathers living-person ids and
 * email facts once on a worker thread, works out which ids to hide, and has the nested
 * PersonProvider rebuild or refresh its sorted list before binding a new VirtualizingCollection.
 * Guest-list people are hidden by id, or when every email fact they have is already a guest email.
 * Loading starts when the dialog is shown, and the sorted list is disposed when it closes.
 */
using FTM.Data;
using FTM.Data.NextDB.Managers;
using FTM.Data.Sort;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Shared.SortedList;
using FTM.Shared.ViewModels;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.UI.Common.TreeVaultInviteGuest.Behavior;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace FTM.UI.TreeSharingModule
{
    public class TreeIndexDialogViewModel : ViewModelBase, IDialogViewModel, IAsyncSortingCommand
    {
        private readonly IDataService _dataService;
        private readonly WorkItem _workItem;
        /// <summary>
        /// Inverse of _emailFactsOfPersons, keyed by lower-cased email, so one guest email can find
        /// every person who carries it; filled once by InitPersonManager.
        /// </summary>
        private readonly Dictionary<string, HashSet<long>> _emailsToPersons = new Dictionary<string, HashSet<long>>();
        private PersonProvider _personProvider;
        /// <summary>
        /// Set by the caller before the dialog is shown; LoadPersons reads both guest collections
        /// to decide which people to leave out of the list.
        /// </summary>
        public IEnumerable<string> PresentInGuestListEmails { get; set; } = Enumerable.Empty<string>();
        public HashSet<long> PresentInGuestListPersonIds { get; set; } = new HashSet<long>();
        /// <summary>
        /// Initializes a new instance of the TreeIndexDialogViewModel class.
        /// </summary>
        public TreeIndexDialogViewModel(WorkItem workItem)
        {
            _workItem = workItem;
            _dataService = workItem.Services.Get<IDataService>();
            // Sort keys in priority order, first entry highest; ExecuteSortAsync moves the clicked
            // column to the front, and the list object is shared with the provider as
            // SortingParams.
            _sortingParams = new List<(string, bool)>()
            {
                (GlobalStrings.New, false),
                (GlobalStrings.InviteLivingRelatives_Age, false),
                (GlobalStrings.InviteLivingRelatives_Name, true),
            };
            // Ids remembered from an earlier session; people not in this set are flagged as new. A
            // null anywhere in the chain gives an empty set.
            IList<int> livingPersonsInList = (_dataService as DataManager)?.NextDB?.DbSettingsManager?.ConnectWorkspaceLastLivingPersonsList;
            _alreadyShownItems = new HashSet<int>(livingPersonsInList ?? Enumerable.Empty<int>());
            IncludedPersons = new ObservableCollection<TreePersonViewModel>();

            // Writes the backing value directly, so the property setter and its LoadPersons call
            // are skipped; the first load happens in OnDialogShown.
            Set(true, nameof(ShowLivingPersonsOnly));
        }

        #region Profile Properties

        public bool IsBusy
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        private HashSet<int> _alreadyShownItems;
        /// <summary>
        /// Person id to valid email addresses, built once in InitPersonManager and kept for the
        /// dialog's lifetime.
        /// </summary>
        private IDictionary<long, IList<string>> _emailFactsOfPersons;
        /// <summary>
        /// Ids hidden from the main list as of the last LoadPersons: included people plus
        /// guest-list exclusions. IncludeFamilyExecute relies on it being set by a prior load.
        /// </summary>
        private IList<int> _excludeList;
        private IList<(string, bool)> _sortingParams;
        
        public string SearchQuery
        {
            get { return Get<string>(); }
            set
            {
                if (value != Get<string>())
                {
                    Set(value);
                    // A new query jumps the selection to the first match in the current sorted
                    // order, or clears it when nothing matches.
                    var personIndex = _personProvider.FindFirst(value);
                    if (Persons != null)
                    {
                        if (personIndex > -1 && personIndex < Persons.Count)
                            SelectedPerson = Persons[personIndex];
                        else
                            SelectedPerson = null;
                    }
                    SearchNextCommand.RaiseCanExecuteChanged();
                    SearchPreviousCommand.RaiseCanExecuteChanged();
                }
            }
        }
        public bool ShowLivingPersonsOnly
        {
            get { return Get<bool>(); }
            set
            {
                if (value != Get<bool>())
                {
                    Set(value);
                    // The returned task is discarded, so the toggle returns at once while the list
                    // reloads and IsBusy shows progress.
                    _ = LoadPersons(default);
                }
            }
        }

        public VirtualizingCollection<TreePersonViewModel> Persons
        {
            get => Get<VirtualizingCollection<TreePersonViewModel>>();
            private set => Set(value);
        }

        public ObservableCollection<TreePersonViewModel> IncludedPersons
        {
            get => Get<ObservableCollection<TreePersonViewModel>>();
            private set => Set(value);
        }

        public TreePersonViewModel SelectedPerson
        {
            get => Get<TreePersonViewModel>();
            set
            {
                // The equality guard also stops the loop with SelectedPersonIndex, whose setter
                // assigns back to this property.
                if (SelectedPerson == value)
                    return;
                Set(value);

                // Clearing the selection leaves SelectedPersonIndex at its old value.
                if(value != null && Persons != null)
                {
                    SelectedPersonIndex = Persons.IndexOf(value);
                }
                IncludeCommand.RaiseCanExecuteChanged();
                IncludeFamilyCommand.RaiseCanExecuteChanged();
                SearchNextCommand.RaiseCanExecuteChanged();
                SearchPreviousCommand.RaiseCanExecuteChanged();
            }
        }

        public int SelectedPersonIndex
        {
            get => Get<int>();
            set
            {
                if (SelectedPersonIndex == value)
                    return;

                Set(value);
                if (Persons != null)
                {
                    if (value > -1 && value < Persons.Count)
                        SelectedPerson = Persons[value];
                    else
                        SelectedPerson = null;
                }
            }
        }

        public TreePersonViewModel SelectedIncludedPerson
        {
            get => Get<TreePersonViewModel>();
            set
            {
                Set(value);
                ExcludeCommand.RaiseCanExecuteChanged();
            }
        }

        public IEnumerable<int> LivingPersons { get; private set; }

        #endregion
        #region Sorting

        /// <summary>
        /// Clicking a column flips its direction and makes it the top sort key, keeping the other
        /// keys in their current order. Example: with [New↓, Age↓, Name↑], clicking Name gives
        /// [Name↓, New↓, Age↓].
        /// </summary>
        public async Task<(bool isAscending, bool result)> ExecuteSortAsync(string columnName, CancellationToken ct)
        {
            var sortItem = _sortingParams.First(a => a.Item1 == columnName);
            _sortingParams.Remove(sortItem);
            // sortItem is a copy of the value tuple, so the flipped value only reaches the list
            // through the Insert below.
            sortItem.Item2 = !sortItem.Item2;
            _sortingParams.Insert(0, sortItem);
            await LoadPersons(ct);
            return (sortItem.Item2, true);
        }
        #endregion
        #region Commands

        public RelayCommand SearchNextCommand{
            get
            {
                // Falls back to CreateCommand when no command is stored for this property yet.
                return Get<RelayCommand>() ?? CreateCommand(SearchNextExecute, CanSearchNextExecute);
            }
        }
        
        /// <summary>
        /// Enabled only when there is a query, a selection inside the list and another match after
        /// the selected index.
        /// </summary>
        private bool CanSearchNextExecute()
        {
            if (string.IsNullOrWhiteSpace(SearchQuery))
                return false;
            if (Persons != null)
            {
                if (SelectedPersonIndex > -1)
                {
                    if (SelectedPersonIndex < (Persons?.Count ?? 0))
                        return _personProvider.FindNext(SearchQuery, SelectedPersonIndex + 1) > -1;
                }
            }
            return false;
        }

        private void SearchNextExecute()
        {
            if (Persons != null)
            {
                // Searches forward from the row after the selection; a miss clears the selection.
                var personIndex = _personProvider.FindNext(SearchQuery, SelectedPersonIndex + 1);
                if (personIndex > -1 && personIndex < Persons.Count)
                    SelectedPerson = Persons[personIndex];
                else
                    SelectedPerson = null;
            }
        }

        public RelayCommand SearchPreviousCommand{
            get
            {
                return Get<RelayCommand>() ?? CreateCommand(SearchPreviousExecute, CanSearchPreviousExecute);
            }
        }
        
        /// <summary>
        /// Mirrors CanSearchNextExecute, searching backwards from the row before the selection.
        /// </summary>
        private bool CanSearchPreviousExecute()
        {
            if (string.IsNullOrWhiteSpace(SearchQuery))
                return false;
            if (Persons != null)
            {
                if(SelectedPersonIndex > -1)
                {
                    if(SelectedPersonIndex < Persons.Count)
                        return _personProvider.FindPrev(SearchQuery, SelectedPersonIndex - 1) > -1;
                }
            }
            return false;
        }

        private void SearchPreviousExecute()
        {
            if (Persons != null)
            {
                var personIndex = _personProvider.FindPrev(SearchQuery, SelectedPersonIndex - 1);
                if (personIndex > -1 && personIndex < Persons.Count)
                    SelectedPerson = Persons[personIndex];
                else
                    SelectedPerson = null;
            }
        }

        public RelayCommand IncludeCommand{
            get
            {
                return Get<RelayCommand>() ?? CreateCommand(IncludeExecute, CanIncludeExecute);
            }
        }
        
        private bool CanIncludeExecute()
        {
            return SelectedPerson != null;
        }

        /// <summary>
        /// Adds the selected person at most once, judged by Person.ID, then reloads so that person
        /// is dropped from the main list through the exclude list.
        /// </summary>
        private async void IncludeExecute()
        {
            if (!IncludedPersons.Any(p => p.Person.ID == SelectedPerson.Person.ID))
            {
                IncludedPersons.Add(SelectedPerson);
            }
            await LoadPersons();
        }

        public RelayCommand IncludeFamilyCommand{
            get
            {
                return Get<RelayCommand>() ?? CreateCommand(IncludeFamilyExecute, CanIncludeFamilyExecute);
            }
        }
        
        private bool CanIncludeFamilyExecute()
        {
            return SelectedPerson != null;
        }
        
        /// <summary>
        /// Adds the selected person's extended family, skipping guest-list ids, people already
        /// included, non-living people while the living filter is on, and ids the last load hid.
        /// LivingPersons and _excludeList must already be set by a LoadPersons call.
        /// </summary>
        private async void IncludeFamilyExecute()
        {
            foreach (var famMember in Utils.GetExtendedFamily(SelectedPerson.Person).Where(x=>!PresentInGuestListPersonIds.Contains(x.ID)))
            {
                if (!IncludedPersons.Any(p => p.Person.ID == famMember.ID))
                {
                    if (ShowLivingPersonsOnly && !LivingPersons.Contains(famMember.ID))
                        continue;
                    if (_excludeList.Contains(famMember.ID))
                        continue;

                    // A fresh view model, because family members need not be in the loaded page of
                    // the virtualized list.
                    var ftmPerson = new TreePersonViewModel(famMember)
                    {
                        IsAlive = LivingPersons.Contains(famMember.ID)
                    };
                    IncludedPersons.Add(ftmPerson);
                }
            }
            await LoadPersons();
        }
        
        public RelayCommand ExcludeCommand{
            get
            {
                return Get<RelayCommand>() ?? CreateCommand(ExcludeExecute, CanExcludeExecute);
            }
        }
        
        private bool CanExcludeExecute()
        {
            return SelectedIncludedPerson != null;
        }
        
        /// <summary>
        /// Removing the person and reloading takes the id off the exclude list, so the person shows
        /// in the main list again.
        /// </summary>
        private async void ExcludeExecute()
        {
            IncludedPersons.Remove(SelectedIncludedPerson);
            await LoadPersons();
        }
        
        public ICommand HelpCommand{
            get
            {
                return Get<ICommand>() ?? CreateCommand(HelpExecute);
            }
        }
                private void HelpExecute()
        {
            // Any failure to open help is ignored, so the dialog stays open.
            try
            {
                FTM.Shared.HelpUtility.ShowHelp(Shared.Utils.GetHelpFilePath(), System.Windows.Forms.HelpNavigator.Topic, "c_Plan/Inviting_people_to_view_your_tree.htm");
            }
            catch (Exception) { }
        }
        public ICommand CancelCommand{
            get
            {
                return Get<ICommand>() ?? CreateCommand(CancelExecute);
            }
        }
        private void CancelExecute()
        {
            CloseRequest?.Invoke(this, false);
        }

        public RelayCommand OkCommand{
            get
            {
                return Get<RelayCommand>() ?? CreateCommand(OkExecute, OkCanExecute);
            }
        }
        
        private bool OkCanExecute()
        {
            return true;
        }

        private void OkExecute()
        {
            CloseRequest?.Invoke(this, true);
        }

        #endregion

        /// <summary>
        /// The single reload path. It makes sure the lookup data exists, pushes filter, query and
        /// sort settings into the provider, computes the ids to hide and rebuilds Persons, then
        /// tries to keep the selection. Cancellation is checked after each awaited step, and IsBusy
        /// is reset in finally even on failure.
        /// </summary>
        private async Task LoadPersons(CancellationToken ct = default)
        {
            IsBusy = true;
            try
            {
                await Task.Run(InitPersonManager, ct);
                ct.ThrowIfCancellationRequested();
                // The provider is created once and reused, so its sorted list can be refreshed
                // instead of rebuilt when the sort order has not changed.
                _personProvider = _personProvider ?? new PersonProvider(_dataService, LivingPersons, _alreadyShownItems);
                _personProvider.LivingPersonsOnly = ShowLivingPersonsOnly;
                _personProvider.SearchQuery = SearchQuery;
                _personProvider.SortingParams = _sortingParams;
                var livingPersonsToExclude = new HashSet<long>();

                // A person found through a guest email is hidden only when every one of their
                // email facts is in the guest email list. Example: person 7 with a@x and b@x stays
                // listed if only a@x is a guest, and is hidden once both are.
                foreach (var presentInGuestListEmail in PresentInGuestListEmails)
                {
                    // The lookup key is lower-cased to match how _emailsToPersons was built.
                    if (_emailsToPersons.TryGetValue(presentInGuestListEmail.ToLower(), out var personIds))
                    {
                        foreach (var personId in personIds)
                        {
                            if (!livingPersonsToExclude.Contains(personId))
                            {
                                
                                if (_emailFactsOfPersons.TryGetValue(personId, out var emailFacts))
                                {
                                    var allEmailsArePresent = true;
                                    foreach (var emailFact in emailFacts)
                                    {
                                        if (!PresentInGuestListEmails.Contains(emailFact))
                                        {
                                            allEmailsArePresent = false;
                                            break;
                                        }
                                    }
                                    if(allEmailsArePresent)
                                        livingPersonsToExclude.Add(personId);
                                }
                            }
                        }
                    }
                }
                
                // Guest ids with no email facts are hidden outright; ids that have email facts are
                // hidden only by the email rule above.
                foreach (var presentInGuestListPersonId in PresentInGuestListPersonIds)
                {
                    if (!livingPersonsToExclude.Contains(presentInGuestListPersonId))
                    {
                        if (!_emailFactsOfPersons.ContainsKey(presentInGuestListPersonId))
                        {
                            livingPersonsToExclude.Add(presentInGuestListPersonId);
                        }
                    }
                }
                
                // Included people are hidden from the main list together with guest exclusions.
                // Ids are widened to long for the union with the long set, then narrowed back to
                // int for the provider.
                _excludeList = IncludedPersons.Select(p => (long)(int)p.Person.ID).Union(livingPersonsToExclude).Select(p => (int) p).ToList();
                var currentSelected = SelectedPerson;
                // The old index is taken before the list is replaced, as a fallback position if
                // the selected person drops out of the new list.
                var lastSelectedIndex = currentSelected != null && Persons != null
                    ? Persons.IndexOf(currentSelected)
                    : -1;

                await _personProvider.Init(_excludeList);
                ct.ThrowIfCancellationRequested();
                // Setting null first forces a change notification even when a binding compares the
                // old and new collections.
                Persons = null;
                Persons = new VirtualizingCollection<TreePersonViewModel>(_personProvider);

                // Keeps the same person selected when still present; otherwise selects the same
                // row position, or the last row when the list got shorter. Example: selection at
                // row 5 is included, so row 5 of the new list (the next person) is selected.
                if (currentSelected != null && Persons.Count > 0)
                {
                    var newIndex = Persons.IndexOf(currentSelected);
                    if (newIndex >= 0)
                        SelectedPerson = Persons[newIndex];
                    else if (lastSelectedIndex >= 0)
                        SelectedPerson = lastSelectedIndex < Persons.Count ? Persons[lastSelectedIndex] : Persons.Last();
                }

                // The query setter ignores equal values, so it is cleared and set again to rerun
                // FindFirst on the new list. With an active query this selects the first match and
                // replaces the selection restored above; with a null query both lines do nothing.
                SearchQuery = null;
                SearchQuery = _personProvider.SearchQuery;
                SearchNextCommand.RaiseCanExecuteChanged();
                SearchPreviousCommand.RaiseCanExecuteChanged();
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Take handle of owner window
        /// </summary>
        public IntPtr OwnerHandle { get; set; }

        /// <summary>
        /// Take handle of this window
        /// </summary>
        public IntPtr Handle { get; set; }

        public event EventHandler<bool?> CloseRequest;
        public event EventHandler<Action> InvokeInUIThreadRequest;

        /// <summary>
        /// Loading waits until the dialog is shown, since the constructor only sets up state.
        /// </summary>
        async void IDialogViewModel.OnDialogShown()
        {
            await LoadPersons();
        }
        void IDialogViewModel.OnDialogClosed()
        {
            // Releases the provider's sorted list; the view model is not reused after closing.
            _personProvider?.Dispose();
        }
        /// <summary>
        /// Runs on a thread-pool thread through Task.Run. Each block runs only while its field is
        /// still null, so later loads reuse the same data.
        /// </summary>
        private void InitPersonManager()
        {
            if (LivingPersons == null)
            {
                var treeVaultService = _workItem.Services.Get<ITreeVaultSharingService>();
                LivingPersons = new HashSet<int>(treeVaultService.GetAdultLivingOrHasEmailIDs());
            }
            if (_emailFactsOfPersons == null)
            {
                if (_dataService is DataManager data && 
                    data.People is FtmPersonManager personManager)
                {
                    // Only non-empty emails that pass Utils.IsValidMail are kept. If the data
                    // service is not a DataManager with an FtmPersonManager, both email maps stay
                    // empty.
                    _emailFactsOfPersons = personManager.GetPersonsEmailFacts(x => !string.IsNullOrEmpty(x) && Utils.IsValidMail(x));
                    
                    _emailsToPersons.Clear();
                    
                    foreach (var personIdToEmailsMap in _emailFactsOfPersons)
                    {
                        var personId = personIdToEmailsMap.Key;
                        
                        foreach (var email in personIdToEmailsMap.Value)
                        {
                            var emailLower = email.ToLower();
                            
                            if (!_emailsToPersons.TryGetValue(emailLower, out var personSet))
                            {
                                personSet = new HashSet<long>();
                                _emailsToPersons.Add(emailLower, personSet);
                            }

                            if (!personSet.Contains(personId))
                            {
                                personSet.Add(personId);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Feeds the VirtualizingCollection, which calls FetchCount and FetchRange to page rows in
        /// on demand. It owns an IFtmPersonSortedList that Init rebuilds or refreshes and Dispose
        /// releases. Every lookup returns -1 once that list is missing or disposed.
        /// </summary>
        private class PersonProvider : IItemsProvider<TreePersonViewModel>, IDisposable
        {
            private IFtmPersonSortedList _sortedPersonList;
            /// <summary>
            /// The same set the view model holds as LivingPersons, read but never changed here.
            /// </summary>
            private readonly IEnumerable<int> _livingPersonsHash;
            private readonly HashSet<int> _alreadyShownItems;
            private IList<(string, bool)> _currentSortingParams;

            private FtmPersonManager PersonManager { get; }
            public PersonProvider(IDataService dataService, IEnumerable<int> livingPersonsWithValidEmails, HashSet<int> alreadyShownItems)
            {
                if (dataService is DataManager data)
                    PersonManager = data.People as FtmPersonManager;
                _livingPersonsHash = livingPersonsWithValidEmails;
                _alreadyShownItems = alreadyShownItems;
            }

            /// <summary>
            /// Init must run before the collection is built, because FetchCount and FetchRange read
            /// the list it creates. With no FtmPersonManager it returns without building one, and
            /// the provider then reports zero rows.
            /// </summary>
            public async Task Init(IList<int> excludeList)
            {
                if (PersonManager == null)
                    return;
                // A working copy, so that removing excluded ids below leaves the shared living set
                // unchanged.
                var livingPersonsHash = new HashSet<int>(_livingPersonsHash);
                // With the same sort keys the existing list is only updated; a missing or disposed
                // list is rebuilt, as is the list after any change of keys.
                if (AreSortingParamsEqual(SortingParams, _currentSortingParams))
                {
                    if (_sortedPersonList?.IsDisposed == false)
                    {
                        await _sortedPersonList.Update();
                    }
                    else
                    {
                        _sortedPersonList?.Dispose();
                        var sortBuf = GetSortDescriptors(SortingParams).ToArray();
                        _sortedPersonList = await PersonManager.GetSortedBySortOrder(sortBuf);
                        // A snapshot copy is kept, since SortingParams is the same list object
                        // that ExecuteSortAsync reorders; storing the reference would make later
                        // comparisons always equal.
                        _currentSortingParams = SortingParams.ToList();
                    }
                }
                else
                {
                    _sortedPersonList?.Dispose();
                    var sortBuf = GetSortDescriptors(SortingParams).ToArray();
                    _sortedPersonList = await PersonManager.GetSortedBySortOrder(sortBuf);
                    _currentSortingParams = SortingParams.ToList();
                }
                // Living-only mode is a whitelist of living ids minus excluded ids; otherwise the
                // excluded ids are used as a blacklist.
                if (LivingPersonsOnly)
                {
                    if (excludeList?.Any() == true)
                    {
                        foreach (var personId in excludeList)
                        {
                            if (livingPersonsHash.Contains(personId))
                            {
                                livingPersonsHash.Remove(personId);
                            }
                        }
                    }
                    await _sortedPersonList.SetFilteredIds(livingPersonsHash.ToList());
                }
                else
                {
                    if (excludeList?.Any() == true)
                    {
                        await _sortedPersonList.SetFilteredIds(excludeList, FilterMode.Exclude);
                    }
                    else
                    {
                        // Passing null with Exclude mode is the call used here when no ids are to
                        // be hidden, so every person is listed.
                        await _sortedPersonList.SetFilteredIds(null, FilterMode.Exclude);
                    }
                }
            }
            /// <summary>
            /// Turns column headers into sort descriptors in priority order; unknown names add
            /// nothing.
            /// </summary>
            private IEnumerable<(FtmPersonSortOrder, bool, object)> GetSortDescriptors(IEnumerable<(string, bool)> sortParams)
            {
                var res = new List<(FtmPersonSortOrder, bool, object)>();
                foreach (var (columnName, isAsc) in sortParams)
                {
                    if (columnName == GlobalStrings.InviteLivingRelatives_Age)
                    {
                        // Age first groups people by whether they are living, with a fixed
                        // direction, then sorts by birth date in the chosen direction.
                        res.Add((FtmPersonSortOrder.IfPassesFilter, false, (Predicate<int>)(id => _livingPersonsHash.Contains(id))));
                        res.Add((FtmPersonSortOrder.BirthDate, isAsc, null));
                    }
                    else if (columnName == GlobalStrings.InviteLivingRelatives_Name)
                    {
                        res.Add((FtmPersonSortOrder.Name, isAsc, PersonFormatInfo.Default));
                    }
                    else if (columnName == GlobalStrings.New)
                    {
                        // The New key uses a predicate that is true only for living people who
                        // were not in the earlier session's list.
                        res.Add((FtmPersonSortOrder.IfPassesFilter, isAsc, (Predicate<int>)(id => !_alreadyShownItems.Contains(id) && _livingPersonsHash.Contains(id))));
                    }
                }

                return res;
            }
            public string SearchQuery { get; set; }
            public bool LivingPersonsOnly { get; set; }
            public IList<(string, bool)> SortingParams { get; set; }

            public int FetchCount()
            {
                return _sortedPersonList?.Count ?? 0;
            }

            /// <summary>
            /// Builds view models for up to count rows from startIndex, stopping at the end of the
            /// list and skipping null entries, so fewer items than asked for can come back.
            /// </summary>
            public IList<TreePersonViewModel> FetchRange(int startIndex, int count)
            {
                var list = new List<TreePersonViewModel>();

                if (_sortedPersonList is null)
                {
                    return list;
                }

                for (int i = 0; i < count; i++)
                {
                    var index = startIndex + i;

                    if (index >= FetchCount())
                        break;

                    var person = _sortedPersonList[index];
                    if (person != null)
                    {
                        var ftmPerson = new TreePersonViewModel(person);
                        // Only living people get IsAlive; among them, those not seen in the
                        // earlier session are also flagged as new.
                        if (_livingPersonsHash.Contains(person.ID))
                        {
                            ftmPerson.IsAlive = true;
                            ftmPerson.IsAliveAndNew = !_alreadyShownItems.Contains(person.ID);
                        }
                        list.Add(ftmPerson);
                    }
                }

                return list;
            }

            public int IndexOf(TreePersonViewModel item)
            {
                // The pattern is true when the list is null (through ?.) or already disposed, so
                // both cases return -1.
                if (item == null || _sortedPersonList?.IsDisposed is null or true)
                    return -1;
                return _sortedPersonList?.IndexOf(item.Person.ID) ?? -1;
            }

            public int FindFirst(string name)
            {
                if (string.IsNullOrWhiteSpace(name) || _sortedPersonList?.IsDisposed is null or true)
                    return -1;
                return _sortedPersonList?.FindFirstIndexAmongName(name) ?? -1;
            }

            /// <summary>
            /// The search start index is passed through as given; the view model passes the
            /// selection plus or minus one.
            /// </summary>
            public int FindNext(string name, int index)
            {
                if (_sortedPersonList?.IsDisposed is null or true)
                    return -1;
                return _sortedPersonList?.FindNextIndexAmongName(name, index) ?? -1;
            }

            public int FindPrev(string name, int index)
            {
                if (_sortedPersonList?.IsDisposed is null or true)
                    return -1;
                return _sortedPersonList?.FindPrevIndexAmongName(name, index) ?? -1;
            }

            public void Dispose()
            {
                _sortedPersonList?.Dispose();
            }

            /// <summary>
            /// Equal means the same count and the same column and direction at every position; two
            /// nulls count as equal. This decides whether Init can update instead of re-sorting.
            /// </summary>
            private static bool AreSortingParamsEqual(IList<(string, bool)> sorting1, IList<(string, bool)> sorting2)
            {
                if (sorting1?.Count != sorting2?.Count)
                    return false;
                return !sorting1.Where((sortItem, i) => sortItem.Item1 != sorting2[i].Item1 ||
                                                       sortItem.Item2 != sorting2[i].Item2).Any();
            }
        }
    }
}
