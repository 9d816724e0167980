/*
 * Plain email holder; PeopleContact sets only Address, leaving AddressType null.
 */
using TaldaTor.Shared.Contacts;

namespace WinPeopleContacts.Model
{
    public class PeopleEmail : IEmailAddress
    {
        public string Address { get; set; }

        public EmailAddressType? AddressType { get; set; }
    }
}
