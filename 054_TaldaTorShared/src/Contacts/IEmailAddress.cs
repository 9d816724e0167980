namespace TaldaTor.Shared.Contacts
{
    /// <summary>
    /// An e-mail address of a contact.
    /// </summary>
    public interface IEmailAddress
    {
        string Address { get; }
    }
}
