/*
 * Plain mutable holder for one e-mail address string.
 */
namespace OutlookNewContacts
{
    using TaldaTor.Shared.Contacts;

    internal class OutlookNewEmail : IEmailAddress
    {
        public string Address { get; set; }
    }
}
