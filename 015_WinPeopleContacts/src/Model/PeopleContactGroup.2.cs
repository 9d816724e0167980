/*
 * Wraps a Windows ContactList as a group, copying its display name and id once at construction;
 * members are filled in later through the internal list.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Contacts;
using Windows.ApplicationModel.Contacts;

namespace WinPeopleContacts.Model
{
  public class PeopleContactGroup : IContactGroup, IContactItem
  {
    internal List<IContactItem> GroupContactsInternal { get; } = new List<IContactItem>();

    public PeopleContactGroup(ContactList contactList)
    {
      Name = contactList.DisplayName;
      ProviderID = contactList.Id;
    }

    public string Name { get; }

    /// <summary>
    /// The same list instance, typed as a sequence so code outside this assembly sees no Add
    /// method.
    /// </summary>
    public IEnumerable<IContactItem> GroupContacts => GroupContactsInternal;

    public ContactProvider Provider => ContactProvider.WindowsPhoneInternal;
    public string ProviderID { get; }
  }
}
