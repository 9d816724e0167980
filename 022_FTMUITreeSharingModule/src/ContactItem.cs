/*
 * Holds a contact's Id, invitation source and editability; equality and hashing use Id alone, so
 * two items with the same Id count as one in sets and dictionary keys.
 */
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using FTM.Shared.ViewModels;

namespace FTM.UI.TreeSharingModule
{
    public class ContactItem
    {
        public long Id { get; set; }
        public string InvitationSource { get; set; }
        public bool IsEditable { get; set; }

        public override bool Equals(object obj)
        {
            return obj is ContactItem item &&
                   Id == item.Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
