using System.Collections.Generic;

namespace TaldaTor.Shared.Contacts
{
    /// <summary>
    /// A named group of an address book (a folder or list) and the contacts in it.
    /// </summary>
    public interface IContactGroup : IContactItem
    {
        string Name { get; }

        IEnumerable<IContactItem> GroupContacts { get; }
    }
}
