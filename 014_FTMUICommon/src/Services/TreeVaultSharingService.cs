using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FTM.Data;
using FTM.Shared.Constants;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using TaldaTor.Shared.Interfaces;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.CompositeUI;
using Sync.SMK;
using Sync.SMK.SydeNor.Api;
using Sync.SMK.SydeNor.Model;

namespace FTM.UI.Common.Services
{
    /// <summary>
    /// Shares the open tree's cloud copy with guests: sends their invitations through the
    /// cloud's document-sharing service and tells the main window how each one went.
    /// </summary>
    public class TreeVaultSharingService : ITreeVaultSharingService
    {
        private readonly WorkItem _workItem;

        public TreeVaultSharingService(WorkItem workItem)
        {
            _workItem = workItem;
            // The tree's command manager comes and goes with the open tree.
            _workItem.Services.Added += (sender, e) => Hook(e.Data as FTM.Shared.Commands.CommandManager, true);
            _workItem.Services.Removed += (sender, e) => Hook(e.Data as FTM.Shared.Commands.CommandManager, false);
        }

        private void Hook(FTM.Shared.Commands.CommandManager commandManager, bool add)
        {
            if (commandManager == null)
            {
                return;
            }
            if (add)
            {
                commandManager.CommandExecuted += CommandManager_Changed;
                commandManager.CommandUnexecuted += CommandManager_Changed;
            }
            else
            {
                commandManager.CommandExecuted -= CommandManager_Changed;
                commandManager.CommandUnexecuted -= CommandManager_Changed;
            }
        }

        private void CommandManager_Changed(object sender, FTM.Shared.EventArgs<FTM.Shared.Commands.FTMCommand> e)
        {
            var people = (_workItem.Services.Get<IDataService>() as DataManager)?.People;
            if (people != null)
            {
                foreach (long personId in _guests.Where(g => g.PersonId != null).Select(g => g.PersonId.Value).Distinct().ToList())
                {
                    if (people.Get((int)personId) == null)
                    {
                        PersonDeleted?.Invoke(personId);
                    }
                }
            }
            UndoRedoApply?.Invoke();
        }

        public event Action<long> EditedSelectionPersonChanged;

        public event EventHandler MatchStarted;

        public event EventHandler MatchCompleted;

        public event Action<long> PersonDeleted;

        public event Action UndoRedoApply;

        public int GuestCount => _guests.Count(g => !g.IsOwner);

        public event EventHandler<TreeSharingOperationCompletedEventArgs> SharingOperationCompleted;

        public event EventHandler GuestCollectionChanged;

        private readonly ObservableCollection<PersonViewModel> _guests = new ObservableCollection<PersonViewModel>();

        private ReadOnlyObservableCollection<PersonViewModel> _readOnlyGuests;

        public ReadOnlyObservableCollection<PersonViewModel> Guests => _readOnlyGuests ?? (_readOnlyGuests = new ReadOnlyObservableCollection<PersonViewModel>(_guests));

        public bool ContainsGuest(string email) =>
            !string.IsNullOrEmpty(email) && _guests.Any(g => string.Equals(g.PersonEmail, email, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// The owner is the signed-in account (its e-mail) and the person the owner marked as
        /// him- or herself in the tree (the name).
        /// </summary>
        public TreeInfoViewModel TreeInfo
        {
            get
            {
                var dataManager = _workItem.Services.Get<IDataService>() as DataManager;
                if (dataManager == null || dataManager.IsDisposed)
                {
                    return null;
                }
                IPerson yourself = YourselfPersonId > 0 ? dataManager.People.Get(YourselfPersonId) : null;
                return new TreeInfoViewModel
                {
                    Name = System.IO.Path.GetFileNameWithoutExtension(dataManager.FileName),
                    Owner = yourself?.Name?.ToString(),
                    OwnerEmail = _workItem.RootWorkItem.Services.Get<ICloudSyncService>()?.UserEmail
                };
            }
        }

        public PersonViewModel GetTreeOwnerAsGuest() => _guests.FirstOrDefault(g => g.IsOwner);

        public void RemoveGuests(IEnumerable<long> contactRecordIds)
        {
            var ids = new HashSet<long>(contactRecordIds ?? Enumerable.Empty<long>());
            var removed = _guests.Where(g => ids.Contains(g.ContactRecordId)).ToList();
            foreach (var guest in removed)
            {
                _guests.Remove(guest);
            }
            if (removed.Count > 0)
            {
                GuestCollectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void UpdateGuest(PersonViewModel guest)
        {
            IPerson person = guest?.PersonId == null ? null : (_workItem.Services.Get<IDataService>() as DataManager)?.People.Get((int)guest.PersonId.Value);
            if (person == null)
            {
                return;
            }
            guest.Person = person;
            guest.FTMPersonName = person.Name;
            guest.PersonName = person.Name?.ToString();
            guest.PersonSex = person.Sex;
            guest.PersonBirthdate = person.Birth?.Date;
            guest.IsAlive = !person.IsDead;
            GuestCollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SaveGuest(PersonViewModel guest, string email, IEnumerable<string> phones, bool newContact)
        {
            if (guest == null)
            {
                return;
            }
            if (!_guests.Contains(guest))
            {
                // A guest typed in by hand: a guest of its own, from no address book.
                guest.GuestId = guest.GuestId ?? Guid.NewGuid().ToString();
                guest.ContactRecordId = _guests.Count == 0 ? 1 : _guests.Max(g => g.ContactRecordId) + 1;
                guest.ContactDetailRecordId = _guests.Count == 0 ? 1 : _guests.Max(g => g.ContactDetailRecordId) + 1;
                guest.PersonEmail = email;
                _guests.Add(guest);
            }
            else if (newContact && !string.IsNullOrEmpty(email) && !ContainsGuest(email))
            {
                _guests.Add(new PersonViewModel(guest.Person)
                {
                    GuestId = guest.GuestId,
                    ContactRecordId = _guests.Max(g => g.ContactRecordId) + 1,
                    ContactDetailRecordId = guest.ContactDetailRecordId,
                    Provider = guest.Provider,
                    ProviderId = guest.ProviderId,
                    PersonName = guest.PersonName,
                    PersonEmail = email
                });
            }
            string phone = string.Join(",", phones ?? Enumerable.Empty<string>());
            foreach (var record in _guests.Where(g => g.GuestId == guest.GuestId))
            {
                record.PersonPhone = phone;
            }
            GuestCollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A failure of the service (unreachable included) leaves the guests as they were.
        /// </summary>
        public async Task<bool> StopSharing(string[] emails)
        {
            if (emails == null || emails.Length == 0)
            {
                return true;
            }
            try
            {
                string syncId = _workItem.RootWorkItem.Services.Get<IFileSyncSmkCloudService>()?.SyncId;
                await new DocumentSharingApi(null).RemoveViewersAsync(syncId, emails, CancellationToken.None);
            }
            catch (Exception)
            {
                return false;
            }
            foreach (var guest in _guests.Where(g => emails.Contains(g.PersonEmail, StringComparer.OrdinalIgnoreCase)))
            {
                guest.InvitationSent = false;
                guest.Status = FTM.Shared.TreeVault.ViewerDocument.StatusEnum.Unknown;
            }
            GuestCollectionChanged?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// The tree's owner, listed among the guests, does not count.
        /// </summary>
        public bool HasLocalGuests => _guests.Any(g => !g.IsOwner);

        public void SetMatchedPersonId(PersonViewModel guest, int? personId)
        {
            MatchStarted?.Invoke(this, EventArgs.Empty);
            guest.PersonId = personId;
            guest.Person = personId == null ? null : (_workItem.Services.Get<IDataService>() as DataManager)?.People.Get(personId.Value);
            GuestCollectionChanged?.Invoke(this, EventArgs.Empty);
            EditedSelectionPersonChanged?.Invoke(guest.ContactDetailRecordId);
            MatchCompleted?.Invoke(this, EventArgs.Empty);
        }

        public event Action YourselfPersonIdChanged;

        public int YourselfPersonId
        {
            get => (_workItem.Services.Get<IDataService>() as DataManager)?.NextDB.DbSettingsManager.Get(KnownSettings.YourselfPerson)?.IntValue ?? 0;
            set
            {
                var settings = (_workItem.Services.Get<IDataService>() as DataManager)?.NextDB.DbSettingsManager;
                if (settings == null || value == YourselfPersonId)
                {
                    return;
                }
                settings.Set(KnownSettings.YourselfPerson, value.ToString());
                YourselfPersonIdChanged?.Invoke();
            }
        }

        /// <summary>
        /// The age from which a living person counts as an adult.
        /// </summary>
        private const int AdultAge = 18;

        public IEnumerable<int> GetAdultLivingOrHasEmailIDs() => LivingIDs(p => HasEmail(p) || IsAdult(p));

        public IEnumerable<int> GetAdultLivingOrHasEmailIDsWithEmailsOnly() => LivingIDs(HasEmail);

        private IEnumerable<int> LivingIDs(Func<IPerson, bool> wanted)
        {
            var people = (_workItem.Services.Get<IDataService>() as DataManager)?.People.GetAll() ?? new List<IPerson>();
            return people.Where(p => !p.IsDead && wanted(p)).Select(p => (int)p.ID).ToList();
        }

        private static bool HasEmail(IPerson person) =>
            person.Facts.FindAll(TaldaTor.Shared.Interfaces.FactTypeID.Email).Any(f => !string.IsNullOrWhiteSpace(f.Text));

        /// <summary>
        /// Only a person whose birth year is known can count as an adult.
        /// </summary>
        private static bool IsAdult(IPerson person)
        {
            IDate born = person.Birth?.Date;
            if (born?.Year == null)
            {
                return false;
            }
            var birth = new TaldaTor.Shared.SDNDate(TaldaTor.Shared.SDNDate.Encode(born.Year, born.Month, born.Day, born.Modifier), born.Modifier);
            return new TaldaTor.Shared.Age(birth).Years >= AdultAge;
        }

        public IEnumerable<long> SaveGuests(IEnumerable<ContactViewModel> contacts, bool isNew)
        {
            var ids = new List<long>();
            foreach (var contact in contacts.Where(c => !c.IsGroup))
            {
                string email = contact.Address ?? string.Empty;
                var guest = isNew ? null : _guests.FirstOrDefault(g => g.Provider == contact.Source && g.ProviderId == contact.ContactUID
                    && string.Equals(g.PersonEmail, email, StringComparison.OrdinalIgnoreCase));
                if (guest == null)
                {
                    guest = new PersonViewModel
                    {
                        GuestId = _guests.FirstOrDefault(g => g.Provider == contact.Source && g.ProviderId == contact.ContactUID)?.GuestId
                            ?? Guid.NewGuid().ToString(),
                        ContactRecordId = _guests.Count == 0 ? 1 : _guests.Max(g => g.ContactRecordId) + 1,
                        ContactDetailRecordId = _guests.Count == 0 ? 1 : _guests.Max(g => g.ContactDetailRecordId) + 1,
                        Provider = contact.Source,
                        ProviderId = contact.ContactUID,
                        PersonEmail = email
                    };
                    _guests.Add(guest);
                }
                guest.PersonName = contact.Name;
                ids.Add(guest.ContactDetailRecordId);
            }
            if (ids.Count > 0)
            {
                GuestCollectionChanged?.Invoke(this, EventArgs.Empty);
            }
            return ids;
        }

        /// <summary>
        /// Any failure of the service (unreachable included) is reported as a failed invitation,
        /// not thrown.
        /// </summary>
        public async Task<bool> SendInvitation(PersonalizedInvitation invitation)
        {
            var result = new TreeSharingOperationCompletedEventArgs
            {
                Operation = TreeSharingOperations.AddNewSharedUser,
                Emails = new[] { invitation.Email }
            };
            try
            {
                string syncId = _workItem.RootWorkItem.Services.Get<IFileSyncSmkCloudService>()?.SyncId;
                await new DocumentSharingApi(null).SendInvitationAsync(syncId, invitation, CancellationToken.None);
                result.Success = true;
            }
            catch (Exception)
            {
                result.Success = false;
                result.FailureCause = TreeSharingOperationFailureCauses.Unknown;
            }
            SharingOperationCompleted?.Invoke(this, result);
            return result.Success;
        }
    }
}
