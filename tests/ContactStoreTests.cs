using System.Linq;
using FTM.Data.NextDB.Managers;
using TaldaTor.Shared.Contacts;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The tree file's contact store (P93 guests): guests and their invitation addresses saved to
    /// the tree file and read back from the reopened file, as the Connect tabs look them up.
    /// </summary>
    public class ContactStoreTests : TreeFileTestBase
    {
        public ContactStoreTests() : base("ContactStore") { }

        [Fact]
        public void GuestsAndTheirAddressesAreReadBackFromTheReopenedTreeFile()
        {
            var dm = Open(true);
            int saved = 0;
            dm.NextDB.DbContactManager.Saved += (s, e) => saved++;
            dm.NextDB.DbContactDetailManager.Saved += (s, e) => saved++;

            int annId = dm.NextDB.DbContactDetailManager.SaveContactDetail("guest-1", "Ann", "Lee", "Jr.", ContactProvider.FtmSelf, "7", 7);
            dm.NextDB.DbContactManager.SaveContact(annId, "ann@example.com");
            dm.NextDB.DbContactManager.SaveContact(annId, "ann.lee@example.com");
            int bobId = dm.NextDB.DbContactDetailManager.SaveContactDetail("guest-2", "Bob", "Ray", null, ContactProvider.WinPeople, "abc", null);
            dm.NextDB.DbContactManager.SaveContact(bobId, "bob@example.com");
            Assert.Equal(5, saved);

            dm = Open(false);
            var contacts = dm.NextDB.DbContactManager;
            var details = dm.NextDB.DbContactDetailManager;

            var ann = contacts.GetByInvitationSource("ANN@example.com");
            Assert.Equal("ann@example.com", ann.InvitationSource);
            Assert.Equal(new[] { "Ann", "Lee", "Jr." }, new[] { ann.ContactDetail.GivenName, ann.ContactDetail.FamilyName, ann.ContactDetail.NameSuffix });
            Assert.True(contacts.ContainsInvitationSource("bob@example.com"));
            Assert.False(contacts.ContainsInvitationSource("carl@example.com"));
            Assert.Equal(new[] { "ann@example.com", "ann.lee@example.com", "bob@example.com" }, contacts.GetInvitationSources());
            Assert.Equal(new[] { "ann@example.com", "ann.lee@example.com" }, contacts.GetContactsByContactDetailId(annId).Select(c => c.InvitationSource));

            Assert.True(details.ContainsContact(ContactProvider.FtmSelf, "7"));
            Assert.Equal(7L, details.GetPersonIdByProvider(ContactProvider.FtmSelf, "7"));
            Assert.Equal("guest-1", details.GetGuestIdByProvider(ContactProvider.FtmSelf, "7"));
            Assert.Null(details.GetPersonIdByProvider(ContactProvider.WinPeople, "abc"));
            Assert.Equal("guest-2", details.GetGuestIdByProvider(ContactProvider.WinPeople, "abc"));
            Assert.False(details.ContainsContact(ContactProvider.WinPeople, "7"));
        }

        [Fact]
        public void TreeFileWithoutGuestsHasNoContacts()
        {
            var dm = Open(true);
            Assert.Null(dm.NextDB.DbContactManager.GetByInvitationSource("ann@example.com"));
            Assert.Empty(dm.NextDB.DbContactManager.GetInvitationSources());
            Assert.False(dm.NextDB.DbContactDetailManager.ContainsContact(ContactProvider.FtmSelf, "1"));
            Assert.Null(dm.NextDB.DbContactDetailManager.GetGuestIdByProvider(ContactProvider.FtmSelf, "1"));
        }
    }
}
