namespace TaldaTor.Shared.Contacts
{
    /// <summary>
    /// One entry of an address book: a contact or a group of contacts, known to its provider by
    /// an id.
    /// </summary>
    public interface IContactItem
    {
        string ProviderID { get; }

        ContactProvider Provider { get; }
    }
}
