/*
 * Wraps a Windows contact list as a named group. GroupContacts and GroupContactsInternal share one
 * list, so contacts the manager adds internally appear in the public read-only view.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Contacts;
using Windows.ApplicationModel.Contacts;

namespace WinPeopleContacts.Model
{
    public class PeopleContactGroup : IContactGroup
    {
        public PeopleContactGroup(ContactList pContactList)
        {
            Name = pContactList.DisplayName;
            GroupContacts = GroupContactsInternal = new List<IContactItem>();
        }

        public string Name { get; }

        public IEnumerable<IContactItem> GroupContacts { get; }

        internal IList<IContactItem> GroupContactsInternal { get; }
    }
}
