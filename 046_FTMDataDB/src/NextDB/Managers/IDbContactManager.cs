using System;
using System.Collections.Generic;
using FTM.Data.DB;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// The guests' invitation addresses of the tree file (its Contact table).
    /// </summary>
    public interface IDbContactManager
    {
        /// <summary>
        /// Raised after a contact is written; the event's record is null.
        /// </summary>
        event EventHandler<DataEventArgs> Saved;

        /// <summary>
        /// The contact with this address (case ignored), or null.
        /// </summary>
        IDbContact GetByInvitationSource(string invitationSource);

        IDbContact GetDataObject(int id);

        bool ContainsInvitationSource(string invitationSource);

        /// <summary>
        /// The invitation addresses of the given kind, with their status.
        /// </summary>
        IList<(string, InvitationStatus)> GetInvitationSources(InvitationSourcesType type = InvitationSourcesType.Combined);

        IList<IDbContact> GetContactsByContactDetailId(long contactDetailId);

        /// <summary>
        /// The invitation addresses of one guest (by guest id) of the given kind, and with the
        /// given status when one is given.
        /// </summary>
        ICollection<string> GetInvitationSourcesByGroupAndStatus(string guestId, InvitationStatus? status, InvitationSourcesType type);

        /// <summary>
        /// Every address of the file's guests, with its guest.
        /// </summary>
        IList<IDbContact> GetAll();

        /// <summary>
        /// Writes a guest's address under its contact detail; gives the contact's id.
        /// </summary>
        int SaveContact(long contactDetailId, string invitationSource);

        /// <summary>
        /// Removes these addresses, and the guests left without one.
        /// </summary>
        void RemoveContacts(IEnumerable<long> contactIds);
    }
}
