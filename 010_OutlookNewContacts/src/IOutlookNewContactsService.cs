/*
 * Declares the contact operations a caller can use: fetch contacts asynchronously, open one by id,
 * check which client runs, and sign out.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

using TaldaTor.Shared.Contacts;

namespace OutlookNewContacts
{
    public interface IOutlookNewContactsService
    {
        Task<IEnumerable<IContactItem>> GetContactsAsync(CancellationToken ct = default);
        void OpenContactsDefaultApp(string contactId);
        bool IsNewOutlookUsed();
        Task Logout(CancellationToken ct = default);
    }
}
