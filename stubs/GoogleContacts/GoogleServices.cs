// Stands in for the Google contacts library's service (the user's Google address book, a web
// service that can't be had): the shell registers it on demand and calls none of its members.
namespace GoogleContacts
{
    public interface IGoogleServices
    {
    }

    public class GoogleServices : IGoogleServices
    {
    }
}
