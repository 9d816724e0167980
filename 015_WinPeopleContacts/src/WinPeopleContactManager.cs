/*
 * Reads all contacts from the Windows People store and opens a contact's card. GetContactsAsync
 * first checks the OS version, then calls GetContactsAsyncInternal. That method requests read-only
 * access to the store, walks every contact list and fills one PeopleContactGroup per list through
 * LoadGroupContacts. The result is a flat list in which each non-empty group is followed by its
 * contacts; empty lists are left out.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TaldaTor.Shared.Contacts;
using Windows.ApplicationModel.Contacts;
using Windows.Foundation;
using WinPeopleContacts.Model;

namespace WinPeopleContacts
{
    public class WinPeopleContactManager
    {
        /// <summary>
        /// Returns an empty array on an older OS or when a type fails to load, and null on any
        /// other exception, so callers must handle both empty and null.
        /// </summary>
        public async Task<IEnumerable<IContactItem>> GetContactsAsync()
        {
            if (!IsCompatibleWinVersion)
                return Array.Empty<IContact>();

            try
            {
                return await GetContactsAsyncInternal();
            }
            catch (TypeLoadException) { return Array.Empty<IContact>(); }
            catch { return null; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)] // this won't be inlined cause we call it with try/catch and 'catch' assembly load errors (in Windows 7 without .NET4.5 the 'ContactStore' type isn't found)
        private async Task<IList<IContactItem>> GetContactsAsyncInternal()
        {
            // A contact found in two lists is added twice, as two separate PeopleContact objects,
            // each with one membership.
            var contacts = new List<IContactItem>();
            var store = await ContactManager.RequestStoreAsync(ContactStoreAccessType.AllContactsReadOnly);
            var contactLists = await store.FindContactListsAsync();

            foreach (var item in contactLists)
            {
                PeopleContactGroup pModel = new PeopleContactGroup(item);
                await LoadGroupContacts(pModel, item);

                if (pModel.GroupContactsInternal.Count > 0)
                {
                    contacts.Add(pModel);
                    foreach (var pContact in pModel.GroupContactsInternal)
                        contacts.Add(pContact);
                }
            }

            return contacts;
        }

        private async Task LoadGroupContacts(PeopleContactGroup modelList, ContactList contactList)
        {
            var reader = contactList.GetContactReader();

            bool retry;
            // Batches are read until one comes back empty, and that final empty batch ends the
            // loop.
            do
            {
                var currentContactList = await reader.ReadBatchAsync();
                retry = currentContactList.Contacts.Count != 0;

                foreach (var contact in currentContactList.Contacts)
                {
                    var item = new PeopleContact(contact);
                    // Links both ways: the contact records its group and the group records the
                    // contact.
                    item.MembershipsInternal.Add(modelList);
                    modelList.GroupContactsInternal.Add(item);
                }
            }
            while (retry);
        }

        public static bool IsCompatibleWinVersion
        {
            // True only on NT versions above 6.1: version 6.1 gives false, while 6.2 and 10.0 give
            // true.
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT && (Environment.OSVersion.Version.Major > 6 || (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor > 1)); }
        }

        /// <summary>
        /// Being async void, it cannot be awaited by callers and reports no errors. Exceptions are
        /// swallowed by the empty catch, and a null result from GetContactAsync simply shows
        /// nothing.
        /// </summary>
        public async void OpenContactsDefaultApp(string contactId)
        {
            try
            {
                var store = await ContactManager.RequestStoreAsync(ContactStoreAccessType.AllContactsReadOnly);
                var peopleContact = await store.GetContactAsync(contactId);

                if (peopleContact != null)
                {
                    // Prefers the full contact card. When that is unsupported, it falls back to
                    // the smaller card anchored to a 300 by 300 area at (0,0); when neither is
                    // supported, nothing is shown.
                    if (await ContactManager.IsShowFullContactCardSupportedAsync()) //Check for support of the full contact card
                        ContactManager.ShowFullContactCard(peopleContact, new FullContactCardOptions { DesiredRemainingView = Windows.UI.ViewManagement.ViewSizePreference.Default });
                    else //Show Contact card pop up for Windows 8.1 and below
                    {
                        if (ContactManager.IsShowContactCardSupported()) //check if this API is available
                        {
                            Rect area = new Rect(0, 0, 300, 300);
                            ContactManager.ShowContactCard(peopleContact, area);
                        }                        
                    }
                }
            }
            catch { } //Crash Protection
        }
    }
}
