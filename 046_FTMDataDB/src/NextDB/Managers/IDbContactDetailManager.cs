using System;
using FTM.Data.DB;
using TaldaTor.Shared.Contacts;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// The guests of the tree file (its ContactDetail table): name, guest id, the matched person,
    /// and the address book (provider) and id the guest came from.
    /// </summary>
    public interface IDbContactDetailManager
    {
        /// <summary>
        /// Raised after a contact detail is written; the event's record is null.
        /// </summary>
        event EventHandler<DataEventArgs> Saved;

        long? GetPersonIdByProvider(ContactProvider provider, string providerId);

        string GetGuestIdByProvider(ContactProvider provider, string providerId);

        bool ContainsContact(ContactProvider provider, string providerId);

        /// <summary>
        /// Writes a guest; gives the contact detail's id.
        /// </summary>
        int SaveContactDetail(string guestId, string givenName, string familyName, string nameSuffix,
            ContactProvider provider, string providerId, long? personId);

        /// <summary>
        /// Changes a guest's name and matched person.
        /// </summary>
        void UpdateContactDetail(long contactDetailId, string givenName, string familyName, string nameSuffix, long? personId);
    }
}
