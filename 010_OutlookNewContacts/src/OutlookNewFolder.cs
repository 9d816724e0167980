/*
 * Represents a contact folder as a group. It keeps the folder's display name and Graph ID and
 * collects contacts through AddContact while the service lists them, and each contact also links
 * back to the folder.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Contacts;

namespace OutlookNewContacts
{
    public class OutlookNewFolder : IContactGroup
    {
        private List<IContactItem> _groupContacts = new List<IContactItem>();


        internal OutlookNewFolder(string folderName, string folderId)
        {
            ProviderID = folderId;
            Name = folderName;
        }

        public string ProviderID { get; }
        public ContactProvider Provider => ContactProvider.apcOutlookNw;


        public IEnumerable<IContactItem> GroupContacts => _groupContacts;


        public string Name { get; private set; }

        internal void AddContact(IContactItem groupContact)
        {
            _groupContacts.Add(groupContact);
        }
    }
}
