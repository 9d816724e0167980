using System;
using System.Collections.Generic;
using System.Linq;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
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
        }

        public event EventHandler<TreeSharingOperationCompletedEventArgs> SharingOperationCompleted;

        public event EventHandler GuestCollectionChanged;

        private readonly List<PersonViewModel> _guests = new List<PersonViewModel>();

        public IEnumerable<PersonViewModel> Guests => _guests;

        /// <summary>
        /// The tree's owner, listed among the guests, does not count.
        /// </summary>
        public bool HasLocalGuests => _guests.Any(g => !g.IsOwner);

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
