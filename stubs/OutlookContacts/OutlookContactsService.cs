// Stands in for the classic Outlook contacts library's service (the Outlook address book over
// MAPI, not on this system): the shell registers it on demand and calls none of its members.
namespace OutlookContacts
{
    public interface IOutlookContactsService
    {
    }

    public class OutlookContactsService : IOutlookContactsService
    {
    }
}
