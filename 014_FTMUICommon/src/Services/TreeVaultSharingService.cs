using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FTM.Data;
using FTM.Shared.Constants;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Contacts;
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

        public int GuestCount => Loaded.Where(g => !g.IsOwner).Select(g => g.ContactDetailRecordId).Distinct().Count();

        public int InvitationAcceptedGuestCount => Loaded.Where(g => !g.IsOwner && g.Status == FTM.Shared.TreeVault.ViewerDocument.StatusEnum.Joined)
            .Select(g => g.ContactDetailRecordId).Distinct().Count();

        public bool IsConnectWSVisible => true;

        public event EventHandler<TreeInfoViewModel> TreeInfoViewModelUpdated;

        public event EventHandler<TreeSharingOperationCompletedEventArgs> SharingOperationCompleted;

        public event EventHandler GuestCollectionChanged;

        private readonly ObservableCollection<PersonViewModel> _guests = new ObservableCollection<PersonViewModel>();

        private ReadOnlyObservableCollection<PersonViewModel> _readOnlyGuests;

        public ReadOnlyObservableCollection<PersonViewModel> Guests
        {
            get
            {
                // Reading them brings in the open tree's guests first.
                var guests = Loaded;
                return _readOnlyGuests ?? (_readOnlyGuests = new ReadOnlyObservableCollection<PersonViewModel>(guests));
            }
        }

        public bool ContainsGuest(string email) =>
            !string.IsNullOrEmpty(email) && Loaded.Any(g => string.Equals(g.PersonEmail, email, StringComparison.OrdinalIgnoreCase));

        private DataManager Data => _workItem.Services.Get<IDataService>() as DataManager;

        private object _loadedFrom;

        /// <summary>
        /// The guests are the open tree file's (its contact store): read again when another tree is
        /// open. Without a tree they are kept for the session only.
        /// </summary>
        private ObservableCollection<PersonViewModel> Loaded
        {
            get
            {
                var data = Data;
                if (!ReferenceEquals(data, _loadedFrom))
                {
                    _loadedFrom = data;
                    _guests.Clear();
                    if (data != null && !data.IsDisposed)
                    {
                        Load(data);
                    }
                }
                return _guests;
            }
        }

        /// <summary>
        /// One guest record per e-mail address (an empty one for a guest without); the guest's
        /// other addresses are phone numbers.
        /// </summary>
        private static bool IsRecordAddress(string source) => string.IsNullOrEmpty(source) || source.Contains("@");

        private void Load(DataManager data)
        {
            foreach (var contacts in data.NextDB.DbContactManager.GetAll().Where(c => c.ContactDetail != null).GroupBy(c => c.ContactDetail.ID))
            {
                var detail = contacts.First().ContactDetail;
                string phones = string.Join(",", contacts.Where(c => !IsRecordAddress(c.InvitationSource)).Select(c => c.InvitationSource));
                IPerson person = detail.PersonID == null ? null : data.People.Get((int)detail.PersonID.Value);
                foreach (var contact in contacts.Where(c => IsRecordAddress(c.InvitationSource)))
                {
                    _guests.Add(new PersonViewModel(person)
                    {
                        GuestId = detail.GuestID,
                        ContactRecordId = contact.ID,
                        ContactDetailRecordId = detail.ID,
                        Provider = detail.Provider,
                        ProviderId = detail.ProviderID,
                        PersonName = string.Join(" ", new[] { detail.GivenName, detail.FamilyName, detail.NameSuffix }.Where(n => !string.IsNullOrEmpty(n))),
                        PersonEmail = contact.InvitationSource,
                        PersonPhone = phones,
                        InvitationSent = contact.Status != FTM.Data.DB.InvitationStatus.NOTSENT
                    });
                }
            }
        }

        /// <summary>
        /// The last word of a name is the family name.
        /// </summary>
        private static (string given, string family) SplitName(string name)
        {
            string trimmed = (name ?? string.Empty).Trim();
            int space = trimmed.LastIndexOf(' ');
            return space < 0 ? (trimmed, null) : (trimmed.Substring(0, space).Trim(), trimmed.Substring(space + 1));
        }

        private long NewDetail(string guestId, string name, ContactProvider provider, string providerId, long? personId)
        {
            var store = Data?.NextDB;
            if (store == null)
            {
                return _guests.Count == 0 ? 1 : _guests.Max(g => g.ContactDetailRecordId) + 1;
            }
            var (given, family) = SplitName(name);
            return store.DbContactDetailManager.SaveContactDetail(guestId, given, family, null, provider, providerId, personId);
        }

        private long NewContact(long contactDetailId, string source)
        {
            var store = Data?.NextDB;
            if (store == null)
            {
                return _guests.Count == 0 ? 1 : _guests.Max(g => g.ContactRecordId) + 1;
            }
            return store.DbContactManager.SaveContact(contactDetailId, source ?? string.Empty);
        }

        private void UpdateDetail(PersonViewModel guest)
        {
            var (given, family) = SplitName(guest.PersonName);
            Data?.NextDB.DbContactDetailManager.UpdateContactDetail(guest.ContactDetailRecordId, given, family, null, guest.PersonId);
        }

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
                    OwnerEmail = _workItem.RootWorkItem.Services.Get<ICloudSyncService>()?.UserEmail,
                    Created = System.IO.File.GetCreationTimeUtc(dataManager.FileName),
                    Modified = System.IO.File.GetLastWriteTimeUtc(dataManager.FileName)
                };
            }
        }

        public PersonViewModel GetTreeOwnerAsGuest() => Loaded.FirstOrDefault(g => g.IsOwner);

        public void RemoveGuests(IEnumerable<long> contactRecordIds)
        {
            var ids = new HashSet<long>(contactRecordIds ?? Enumerable.Empty<long>());
            var removed = Loaded.Where(g => ids.Contains(g.ContactRecordId)).ToList();
            Data?.NextDB.DbContactManager.RemoveContacts(ids);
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
            if (!Loaded.Contains(guest))
            {
                // A guest typed in by hand: a guest of its own, from no address book.
                guest.GuestId = guest.GuestId ?? Guid.NewGuid().ToString();
                guest.ContactDetailRecordId = NewDetail(guest.GuestId, guest.PersonName, guest.Provider, guest.ProviderId, guest.PersonId);
                guest.ContactRecordId = NewContact(guest.ContactDetailRecordId, email);
                guest.PersonEmail = email;
                _guests.Add(guest);
            }
            else
            {
                UpdateDetail(guest);
            }
            if (newContact && !string.IsNullOrEmpty(email) && !ContainsGuest(email))
            {
                _guests.Add(new PersonViewModel(guest.Person)
                {
                    GuestId = guest.GuestId,
                    ContactRecordId = NewContact(guest.ContactDetailRecordId, email),
                    ContactDetailRecordId = guest.ContactDetailRecordId,
                    Provider = guest.Provider,
                    ProviderId = guest.ProviderId,
                    PersonName = guest.PersonName,
                    PersonEmail = email
                });
            }
            var store = Data?.NextDB.DbContactManager;
            if (store != null)
            {
                var stored = store.GetContactsByContactDetailId(guest.ContactDetailRecordId).Select(c => c.InvitationSource).ToList();
                foreach (string number in (phones ?? Enumerable.Empty<string>()).Where(n => !IsRecordAddress(n) && !stored.Contains(n)))
                {
                    store.SaveContact(guest.ContactDetailRecordId, number);
                }
            }
            string phone = string.Join(",", phones ?? Enumerable.Empty<string>());
            foreach (var record in _guests.Where(g => g.GuestId == guest.GuestId))
            {
                record.PersonPhone = phone;
            }
            GuestCollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The new Outlook's and Windows People's contacts open in their own programs; the other
        /// address books have no program here.
        /// </summary>
        public void OpenAddressBook(ContactProvider provider, string providerId)
        {
            switch (provider)
            {
                case ContactProvider.apcOutlookNw:
                    (_workItem.Services.Get<OutlookNewContacts.IOutlookNewContactsService>() ?? new OutlookNewContacts.OutlookNewContactsService()).OpenContactsDefaultApp(providerId);
                    break;
                case ContactProvider.WinPeople:
                    new WinPeopleContacts.WinPeopleContactManager().OpenContactsDefaultApp(providerId);
                    break;
            }
        }

        public IEnumerable<long> SaveGuests(IEnumerable<PersonViewModel> guests)
        {
            var ids = new List<long>();
            PersonViewModel first = null;
            foreach (var record in guests ?? Enumerable.Empty<PersonViewModel>())
            {
                var phones = (record.PersonPhone ?? string.Empty).Split(',').Select(p => p.Trim()).Where(p => p.Length > 0).ToList();
                if (first == null || record.ProviderId != first.ProviderId)
                {
                    first = record;
                    SaveGuest(record, record.PersonEmail, phones, true);
                    ids.Add(record.ContactDetailRecordId);
                }
                else
                {
                    SaveGuest(first, record.PersonEmail, phones.Concat((first.PersonPhone ?? string.Empty).Split(',').Select(p => p.Trim()).Where(p => p.Length > 0)).Distinct(), true);
                }
            }
            return ids;
        }

        /// <summary>
        /// The guest's address was changed from previousEmail to its PersonEmail: its record takes
        /// the new address (a new record, the old one removed).
        /// </summary>
        public void SaveGuests(PersonViewModel guest, string previousEmail, bool newContact)
        {
            if (guest == null || !Loaded.Contains(guest))
            {
                SaveGuest(guest, guest?.PersonEmail, null, newContact);
                return;
            }
            long previousRecord = guest.ContactRecordId;
            guest.ContactRecordId = NewContact(guest.ContactDetailRecordId, guest.PersonEmail);
            if (!string.IsNullOrEmpty(previousEmail) && previousRecord != guest.ContactRecordId)
            {
                Data?.NextDB.DbContactManager.RemoveContacts(new[] { previousRecord });
            }
            GuestCollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public async Task<bool> RemoveGuestsWithUIByProvidersIds(IEnumerable<(ContactProvider, string)> providersAndIds)
        {
            var wanted = new HashSet<(ContactProvider, string)>(providersAndIds ?? Enumerable.Empty<(ContactProvider, string)>());
            var records = Loaded.Where(g => wanted.Contains((g.Provider, g.ProviderId))).ToList();
            if (records.Count == 0)
            {
                return false;
            }
            var messageBox = _workItem.Services.Get<IFTMMessageBoxService>();
            string names = string.Join(", ", records.Select(g => string.IsNullOrEmpty(g.PersonName) ? g.PersonEmail : g.PersonName).Distinct());
            var status = records.Any(g => g.InvitationSent) ? FTM.Shared.TreeVault.ViewerDocument.StatusEnum.Invited : FTM.Shared.TreeVault.ViewerDocument.StatusEnum.Unknown;
            if (messageBox == null || !messageBox.ShowDeleteForPersonSharingTreeDialog(names, status, FTM.Shared.FTMApplicationContext.Instance?.MainForm?.Handle ?? IntPtr.Zero))
            {
                return false;
            }
            await StopSharing(records.Where(g => g.InvitationSent && !string.IsNullOrEmpty(g.PersonEmail)).Select(g => g.PersonEmail).ToArray());
            var ids = records.Select(g => g.ContactRecordId).ToList();
            var store = Data?.NextDB.DbContactManager;
            if (store != null)
            {
                // The guests' phone numbers go with them.
                ids.AddRange(records.Select(g => g.ContactDetailRecordId).Distinct()
                    .SelectMany(id => store.GetContactsByContactDetailId(id)).Select(c => (long)c.ID).Except(ids).ToList());
            }
            RemoveGuests(ids);
            return true;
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
        public bool HasLocalGuests => Loaded.Any(g => !g.IsOwner);

        /// <summary>
        /// The tree vault's records of uploads can't be read here, so the tree file open now is
        /// taken as the one its guests are invited to; false while no tree is open.
        /// </summary>
        public bool IsOriginalUploadedTVFileOpenNow => Data != null;

        private readonly Dictionary<long, string> _invitationData = new Dictionary<long, string>();

        /// <summary>
        /// A guest's invitation draft (the composer's data), kept in the tree file's settings.
        /// </summary>
        public string LoadInvitationData(long guestKey)
        {
            var settings = Data?.NextDB.DbSettingsManager;
            if (settings == null)
            {
                return _invitationData.TryGetValue(guestKey, out var data) ? data : null;
            }
            return settings.Get(InvitationDataSetting + guestKey)?.Value;
        }

        public void SaveInvitationData(long guestKey, string data)
        {
            var settings = Data?.NextDB.DbSettingsManager;
            if (settings == null)
            {
                _invitationData[guestKey] = data;
                return;
            }
            settings.Set(InvitationDataSetting + guestKey, data ?? string.Empty);
        }

        private const string InvitationDataSetting = "ConnectInvitationData.";

        public void SetMatchedPersonId(PersonViewModel guest, int? personId)
        {
            MatchStarted?.Invoke(this, EventArgs.Empty);
            guest.PersonId = personId;
            guest.Person = personId == null ? null : (_workItem.Services.Get<IDataService>() as DataManager)?.People.Get(personId.Value);
            UpdateDetail(guest);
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
                TreeInfoViewModelUpdated?.Invoke(this, TreeInfo);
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
                var guest = isNew ? null : Loaded.FirstOrDefault(g => g.Provider == contact.Source && g.ProviderId == contact.ContactUID
                    && string.Equals(g.PersonEmail, email, StringComparison.OrdinalIgnoreCase));
                if (guest == null)
                {
                    // A contact's e-mails are records of one guest.
                    var sameContact = Loaded.FirstOrDefault(g => g.Provider == contact.Source && g.ProviderId == contact.ContactUID);
                    string guestId = sameContact?.GuestId ?? Guid.NewGuid().ToString();
                    guest = new PersonViewModel
                    {
                        GuestId = guestId,
                        ContactDetailRecordId = sameContact?.ContactDetailRecordId ?? NewDetail(guestId, contact.Name, contact.Source, contact.ContactUID, null),
                        Provider = contact.Source,
                        ProviderId = contact.ContactUID,
                        PersonEmail = email
                    };
                    guest.ContactRecordId = NewContact(guest.ContactDetailRecordId, email);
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
