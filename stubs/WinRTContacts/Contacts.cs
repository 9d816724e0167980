// Stands in for the Windows Runtime contact store (Windows.ApplicationModel.Contacts), a host
// service of Windows that can't be had here: the store opens and holds no contact lists.
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Storage.Streams;
using Windows.UI.ViewManagement;

namespace Windows.ApplicationModel.Contacts
{
    public enum ContactStoreAccessType
    {
        AllContactsReadOnly
    }

    public enum ContactDateKind
    {
        Birthday
    }

    public static class ContactManager
    {
        public static Task<ContactStore> RequestStoreAsync(ContactStoreAccessType accessType)
        {
            return Task.FromResult(new ContactStore());
        }

        public static Task<bool> IsShowFullContactCardSupportedAsync()
        {
            return Task.FromResult(false);
        }

        public static bool IsShowContactCardSupported()
        {
            return false;
        }

        public static void ShowFullContactCard(Contact contact, FullContactCardOptions options)
        {
        }

        public static void ShowContactCard(Contact contact, Rect selection)
        {
        }
    }

    public class FullContactCardOptions
    {
        public ViewSizePreference DesiredRemainingView { get; set; }
    }

    /// <summary>
    /// The contact store: it holds no lists and finds no contact.
    /// </summary>
    public class ContactStore
    {
        public Task<IReadOnlyList<ContactList>> FindContactListsAsync()
        {
            return Task.FromResult<IReadOnlyList<ContactList>>(new ContactList[0]);
        }

        public Task<Contact> GetContactAsync(string contactId)
        {
            return Task.FromResult<Contact>(null);
        }
    }

    public class ContactList
    {
        public string DisplayName { get; set; }

        public string Id { get; set; }

        public ContactReader GetContactReader()
        {
            return new ContactReader();
        }
    }

    public class ContactReader
    {
        public Task<ContactBatch> ReadBatchAsync()
        {
            return Task.FromResult(new ContactBatch());
        }
    }

    public class ContactBatch
    {
        public IReadOnlyList<Contact> Contacts { get; } = new Contact[0];
    }

    public class Contact
    {
        public string Id { get; set; }
        public string DisplayName { get; set; }
        public string HonorificNamePrefix { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string HonorificNameSuffix { get; set; }
        public IList<ContactEmail> Emails { get; } = new List<ContactEmail>();
        public IList<ContactPhone> Phones { get; } = new List<ContactPhone>();
        public IList<ContactDate> ImportantDates { get; } = new List<ContactDate>();
        public IRandomAccessStreamReference Thumbnail { get; set; }
    }

    public class ContactEmail
    {
        public string Address { get; set; }
    }

    public class ContactPhone
    {
        public string Number { get; set; }
    }

    public class ContactDate
    {
        public ContactDateKind Kind { get; set; }
        public uint? Day { get; set; }
        public uint? Month { get; set; }
        public int? Year { get; set; }
    }
}

namespace Windows.Foundation
{
    public struct Rect
    {
        public Rect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; }
        public double Y { get; }
        public double Width { get; }
        public double Height { get; }
    }
}

namespace Windows.UI.ViewManagement
{
    public enum ViewSizePreference
    {
        Default
    }
}
