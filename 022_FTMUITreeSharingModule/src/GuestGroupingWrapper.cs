/*
 * Splits a read-only observable list of guest person view models into groups keyed by a
 * caller-supplied key function. The groups are exposed as a read-only observable collection, and
 * GroupUpdated is raised whenever a group is refreshed. The constructor builds the groups once and
 * then listens to the source list; most list changes trigger a full UpdateGroups pass, which
 * reuses group view models by key, creates new ones and drops those whose key no longer occurs.
 * Each grouped person is subscribed to PropertyChanged, so a change to one person refreshes only
 * that person's group. Subclasses may add a placeholder group through three overridable members,
 * which the base class leaves switched off.
 */
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using FTM.Shared.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace FTM.UI.TreeSharingModule
{
    internal class GuestGroupingWrapper<T>
    {
        /// <summary>
        /// Kept in step with _groups, so a key lookup and the exposed list hold the same group
        /// objects.
        /// </summary>
        private readonly Dictionary<T, GuestGroupViewModel<T>> _groupByGuestID;
        private ReadOnlyObservableCollection<PersonViewModel> _guestContactsCollection;
        /// <summary>
        /// Produces the grouping key for a person; the same function is passed on to every group
        /// view model.
        /// </summary>
        private readonly Func<PersonViewModel, T> _getKeyComparer;
        private readonly ObservableCollection<GuestGroupViewModel<T>> _groups;
        protected readonly IGuestFunctions _guestFunctions;

        public ReadOnlyObservableCollection<GuestGroupViewModel<T>> Groups { get; private set; }

        public event Action<GuestGroupViewModel<T>> GroupUpdated;

        public GuestGroupingWrapper(ReadOnlyObservableCollection<PersonViewModel> guestsContactsCollection, IGuestFunctions guestFunctions, Func<PersonViewModel, T> getKeyComparer)
        {
            _groupByGuestID = new Dictionary<T, GuestGroupViewModel<T>>();
            _guestContactsCollection = guestsContactsCollection;
            _groups = new ObservableCollection<GuestGroupViewModel<T>>();
            _guestFunctions = guestFunctions;
            if (_guestFunctions == null)
            {
                throw new ArgumentNullException(@"Guest function can't be null");
            }
            _getKeyComparer = getKeyComparer;
            Groups = new ReadOnlyObservableCollection<GuestGroupViewModel<T>>(_groups);

            // Groups are built before subscribing, so the initial contents never arrive through
            // CollectionChanged. The cast is needed because ReadOnlyObservableCollection exposes
            // its public CollectionChanged only through the interface.
            UpdateGroups(guestsContactsCollection);
            ((INotifyCollectionChanged)_guestContactsCollection).CollectionChanged += _guestsCollection_CollectionChanged;
        }

        /// <summary>
        /// Placeholder group members come from GetPlaceHolderGuests; any other group is re-filtered
        /// lazily from the source list by comparing keys with the default equality comparer.
        /// </summary>
        public IEnumerable<PersonViewModel> EnumerateGroup(GuestGroupViewModel<T> group)
        {
            if (NeedToInsertPlaceHolderGroup)
            {
                if (PlaceHolderGroupKey.Equals(group.Key))
                    return GetPlaceHolderGuests();
            }
            return _guestContactsCollection.Where(c => EqualityComparer<T>.Default.Equals(_getKeyComparer(c), group.Key));
        }

        private void _guestsCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                    if (e.OldItems != null)
                    {
                        // Unsubscribing outgoing people stops their later property changes from
                        // reaching Guest_PropertyChanged.
                        foreach (PersonViewModel removedContact in e.OldItems.OfType<PersonViewModel>())
                        {
                            removedContact.PropertyChanged -= Guest_PropertyChanged;
                        }
                    }

                    // A rebuild happens only when an incoming or outgoing person's ContactRecordId
                    // equals the Id of a contact already held by some group; otherwise the change
                    // is ignored.
                    bool needToRemoveContact = e.NewItems?.OfType<PersonViewModel>().Any(removedContact => Groups?.SelectMany(a => a.Contacts)?.Select(a => a.Id).Contains(removedContact.ContactRecordId) == true ) == true;
                    bool needToAddContact = e.OldItems?.OfType<PersonViewModel>().Any(removedContact => Groups?.SelectMany(a => a.Contacts)?.Select(a => a.Id).Contains(removedContact.ContactRecordId) == true ) == true;
                    if (needToRemoveContact || needToAddContact)
                    {
                        UpdateGroups(_guestContactsCollection);
                    }
                    break;
                // Add, Move and Reset always rebuild every group.
                default:
                    UpdateGroups(_guestContactsCollection);
                    break;
            }
        }

        private void Guest_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is PersonViewModel updatedPerson))
                return;

            // The lookup uses the person's current key, so if the key now maps to no group,
            // nothing happens until the next full rebuild.
            if (!_groupByGuestID.TryGetValue(_getKeyComparer(updatedPerson), out var group))
                return;

            var personGroup = EnumerateGroup(group);
            group.Update(personGroup, _getKeyComparer);

            GroupUpdated?.Invoke(group);
        }

        /// <summary>
        /// A null list empties both the dictionary and the exposed collection.
        /// </summary>
        private void UpdateGroups(IEnumerable<PersonViewModel> guests)
        {
            if (guests == null)
            {   
                _groupByGuestID.Clear();
                _groups.Clear();
                return;
            }
            // Collects the keys seen in this pass, so groups whose key vanished can be removed
            // afterwards.
            HashSet<T> set = new HashSet<T>();
            foreach (var group in guests.GroupBy(guest => _getKeyComparer(guest)))
            {
                set.Add(group.Key);

                if (!_groupByGuestID.TryGetValue(group.Key, out var groupViewModel))
                {
                    groupViewModel = new GuestGroupViewModel<T>(group.Key, _guestFunctions, _getKeyComparer);
                    _groupByGuestID.Add(group.Key, groupViewModel);
                    _groups.Add(groupViewModel);
                    foreach (var person in group)
                    {
                        person.PropertyChanged += Guest_PropertyChanged;
                    }
                }
                else
                {
                    foreach (var person in group)
                    {
                        // Removing before adding leaves each person subscribed exactly once,
                        // however many rebuilds run.
                        person.PropertyChanged -= Guest_PropertyChanged;
                        person.PropertyChanged += Guest_PropertyChanged;
                    }
                }

                // Every group found in this pass is refreshed and announced, whether it is new or
                // existing.
                groupViewModel.Update(group, _getKeyComparer);

                GroupUpdated?.Invoke(groupViewModel);
            }

            // The placeholder is added only when at least one real key exists, and its key then
            // joins the set to survive the sweep below. For example, keys {A,B} become
            // {A,B,placeholder}, while no keys removes it.
            if (NeedToInsertPlaceHolderGroup)
            {
                var list = set.ToList();
                if (list.Any())
                {
                    InsertOrUpdatePlaceHolderGroup();
                    set.Add(PlaceHolderGroupKey);
                }
                else
                {
                    RemovePlaceHolderGroup();
                }
            }

            // The keys are copied with ToList because the dictionary cannot be changed while it is
            // being enumerated.
            foreach (var key in _groupByGuestID.Keys.Except(set).ToList())
            {
                if (_groupByGuestID.TryGetValue(key, out var groupViewModel))
                {
                    _groups.Remove(groupViewModel);
                    _groupByGuestID.Remove(key);
                }
            }

        }

        /// <summary>
        /// Rebuilds from the wrapped source list on demand.
        /// </summary>
        public void UpdateGroups()
        {
            UpdateGroups(_guestContactsCollection);
        }

        /// <summary>
        /// The base class turns the placeholder group off; a subclass overrides this together with
        /// the key and the guests.
        /// </summary>
        protected virtual bool NeedToInsertPlaceHolderGroup { get { return false; } }

        protected virtual T PlaceHolderGroupKey { get { return default(T); }  }

        protected virtual IEnumerable<PersonViewModel> GetPlaceHolderGuests()
        {
            return null;
        }

        /// <summary>
        /// Leaves everything unchanged when there are no placeholder guests. Otherwise it reuses or
        /// creates the group, resubscribes each guest once, and updates the group with the extra
        /// true flag.
        /// </summary>
        private void InsertOrUpdatePlaceHolderGroup()
        {
            GuestGroupViewModel<T> groupViewModel;

            IEnumerable<PersonViewModel> guestContacts = GetPlaceHolderGuests();

            if (guestContacts == null || !guestContacts.Any())
                return;

            if (_groupByGuestID.ContainsKey(PlaceHolderGroupKey))
            {
                groupViewModel = _groupByGuestID[PlaceHolderGroupKey];
            }
            else
            {
                groupViewModel = new GuestGroupViewModel<T>(PlaceHolderGroupKey, _guestFunctions, _getKeyComparer);
                _groupByGuestID.Add(PlaceHolderGroupKey, groupViewModel);
                _groups.Add(groupViewModel);
            }

            foreach (var person in guestContacts)
            {
                person.PropertyChanged -= Guest_PropertyChanged;
                person.PropertyChanged += Guest_PropertyChanged;
            }

            groupViewModel?.Update(guestContacts, _getKeyComparer, true);
            GroupUpdated?.Invoke(groupViewModel);
        }

        /// <summary>
        /// Only the group's FirstPersonViewModel is unsubscribed before the group is dropped from
        /// both collections.
        /// </summary>
        private void RemovePlaceHolderGroup()
        {
            if (!_groupByGuestID.TryGetValue(PlaceHolderGroupKey, out var groupViewModel))
                return;

            if (groupViewModel.FirstPersonViewModel != null)
            {
                groupViewModel.FirstPersonViewModel.PropertyChanged -= Guest_PropertyChanged;
            }

            _groups.Remove(groupViewModel);
            _groupByGuestID.Remove(PlaceHolderGroupKey);
        }
        
    }
}
