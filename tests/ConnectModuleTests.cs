using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using FTM.Data;
using FTM.Data.StickyNotes;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using FTM.UI.TreeSharingModule.Controls.StatsPopup;
using Microsoft.Graph;
using Microsoft.Kiota.Abstractions.Authentication;
using Microsoft.Practices.CompositeUI;
using OutlookNewContacts;
using TaldaTor.Shared;
using TaldaTor.Shared.Contacts;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The Connect workspace's address book, guest list and stats popups (022, 014), as the
    /// workspace's view models reach them through the work item's services. The workspace's
    /// WPF views can't load under Mono; the notes follow them through the code.
    /// </summary>
    public class ConnectModuleTests : TreeFileTestBase
    {
        public ConnectModuleTests() : base("ConnectModule") { }

        private WorkItem Root(DataManager dm = null)
        {
            var root = new WorkItem();
            var sharing = new TreeVaultSharingService(root);
            root.Services.Add<ITreeVaultSharingBaseService>(sharing);
            if (dm != null)
            {
                root.Services.Add<IDataService>(dm);
            }
            return root;
        }

        private static ITreeVaultSharingService Sharing(WorkItem root) =>
            (ITreeVaultSharingService)root.Services.Get<ITreeVaultSharingBaseService>();

        // Address book: the address book's Contacter reads the new Outlook's contacts through
        // the work item's Graph service (a local handler answers for the server); the list shows
        // the folders (the default one, then one of its own), then one row per e-mail (a contact without one gets a row too). The rows
        // added as guests become the tree's guests (one guest for a contact's two e-mails) and
        // are checked; the stats popups count them.
        [Fact]
        public async Task AddressBookContactsBecomeTheTreesGuests()
        {
            var server = new GraphServer();
            server.Answers["/v1.0/me/contacts"] =
                "{\"value\":[{\"id\":\"c1\",\"displayName\":\"Ann Lee\",\"givenName\":\"Ann\",\"surname\":\"Lee\"," +
                "\"emailAddresses\":[{\"address\":\"ann@example.org\"},{\"address\":\"ann@work.example.org\"}]}]}";
            server.Answers["/v1.0/me/contactFolders"] = "{\"value\":[{\"id\":\"f1\",\"displayName\":\"Family\"}]}";
            server.Answers["/v1.0/me/contactFolders/f1/contacts"] = "{\"value\":[{\"id\":\"c2\",\"displayName\":\"Bob Lee\",\"givenName\":\"Bob\",\"surname\":\"Lee\"}]}";
            var root = Root();
            root.Services.Add<IOutlookNewContactsService>(new GraphContacts(server));
            var contacter = new Contacter(root);
            var changed = new List<string>();
            contacter.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            await contacter.GetOutlookNewContacts();

            Assert.Contains(nameof(Contacter.HasOutlookNewContacts), changed);
            var book = new ImportedContactCollection(root, contacter, ContactGrouping.Source);
            book.AddOutlookNewContacts();
            Assert.Equal(new[] { "Contacts", "Family" }, book.Items.Where(r => r.IsGroup).Select(r => r.GroupName));
            var rows = book.Items.Where(r => !r.IsGroup).ToList();
            Assert.Equal(new[] { "ann@example.org", "ann@work.example.org", null }, rows.Select(r => r.Address));
            Assert.Equal(new[] { "Ann Lee", "Ann Lee", "Bob Lee" }, rows.Select(r => r.Name));

            int heard = 0;
            Sharing(root).GuestCollectionChanged += (s, e) => heard++;
            var ids = Sharing(root).SaveGuests(rows.Take(2), true);
            book.UpdateContactsCheckMark();

            Assert.Equal(1, heard);
            Assert.Equal(2, ids.Count());
            Assert.Single(ids.Distinct());
            var guests = Sharing(root).Guests.ToList();
            Assert.Equal(new[] { "ann@example.org", "ann@work.example.org" }, guests.Select(g => g.PersonEmail));
            Assert.Single(guests.Select(g => g.GuestId).Distinct());
            Assert.Equal(new[] { true, true, false }, rows.Select(r => r.IsChecked));
            Assert.True(Sharing(root).HasLocalGuests);

            var match = new MatchStatsViewModel(root);
            Assert.Equal((0, 1), (match.Matched, match.NotMatched));
            var invitations = new SendInvitationStatsViewModel(root);
            Assert.Equal((1, 0, 0), (invitations.NotSent, invitations.Sent, invitations.Accepted));

            book.ReleaseOutlookNewContacts();
            Assert.Empty(book.Items);
        }

        // Add guests from the address book (the button panel's "Use address list"): the
        // dialog reads the default book (the new Outlook's, through the Graph client over a local
        // handler), the search narrows the list, and the contacts moved to the chosen list
        // become the tree's guests when the dialog adds them.
        [Fact]
        public async Task AddressBookDialogAddsTheChosenContactsAsGuests()
        {
            var server = new GraphServer();
            server.Answers["/v1.0/me/contacts"] =
                "{\"value\":[{\"id\":\"c1\",\"displayName\":\"Ann Lee\",\"givenName\":\"Ann\",\"surname\":\"Lee\"," +
                "\"emailAddresses\":[{\"address\":\"ann@example.org\"},{\"address\":\"ann@work.example.org\"}]}]}";
            server.Answers["/v1.0/me/contactFolders"] = "{\"value\":[]}";
            var root = Root(Open(true));
            root.Services.Add<IOutlookNewContactsService>(new GraphContacts(server));
            var books = FTM.Shared.Settings.Default.SelectedContactCollections;
            FTM.Shared.Settings.Default.SelectedContactCollections = FTM.Shared.ContactCollections.OutlookNewContacts;
            try
            {
                var dialog = new FTM.UI.TreeSharingModule.AddFromAddressBookDialogViewModel2(root);
                var picker = dialog.FromListToListViewModel;
                for (int i = 0; i < 100 && !(picker.From ?? Enumerable.Empty<ContactViewModel>()).Any(r => !r.IsGroup); i++)
                {
                    await Task.Delay(50);
                }
                Assert.Equal(new[] { "ann@example.org", "ann@work.example.org" }, picker.From.Where(r => !r.IsGroup).Select(r => r.Address));

                picker.SearchText = "work";
                picker.IncludeCommand.Execute(picker.FilteredFrom.Where(r => !r.IsGroup).ToList());
                bool? closed = null;
                dialog.CloseRequest += (s, e) => closed = e;
                dialog.AddGuestsCommand.Execute(null);

                Assert.True(closed);
                Assert.Equal(new[] { "ann@work.example.org" }, Sharing(root).Guests.Select(g => g.PersonEmail));
            }
            finally
            {
                FTM.Shared.Settings.Default.SelectedContactCollections = books;
            }
        }

        // A failed sign-in or read (the service answers null) leaves the address book without
        // the new Outlook's contacts.
        [Fact]
        public async Task AddressBookWithoutAnAnswerHasNoOutlookContacts()
        {
            var root = Root();
            root.Services.Add<IOutlookNewContactsService>(new GraphContacts(null));
            var contacter = new Contacter(root);

            await contacter.GetOutlookNewContacts();

            Assert.False(contacter.HasOutlookNewContacts);
            Assert.Empty(contacter.OutlookNewContacts);
        }

        // Sticky notes: the Sticky Notes tab's stats popup counts the tree file's notes by
        // state, and the Prospects tab's counts the guest who wrote one apart from the one who
        // only viewed the tree and the one who did neither.
        [Fact]
        public void StatsPopupsCountTheTreeFilesStickyNotesAndTheirAuthors()
        {
            var dm = Open(true);
            int ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female }).ID;
            var service = new NoteService();
            ((FtmStickyNoteManager)dm.StickyNoteManager).SetStickyNoteSyncServiceProvider(service);
            service.Send(
                new StickyNote { NoteID = "n1", PersonID = ann, Text = "Born in Leeds?", AuthorEmail = "jane@example.org", Date = new DateTime(2024, 3, 1) },
                new StickyNote { NoteID = "n2", PersonID = ann, Text = "Her sister", AuthorEmail = "jane@example.org", Date = new DateTime(2024, 3, 2), Status = StickyNoteProcessingStatus.COMPLETED },
                new StickyNote { NoteID = "n3", PersonID = 0, Text = "Old photo", AuthorEmail = "tom@example.org", Date = new DateTime(2024, 3, 3), IsDeleted = true });
            var root = Root(dm);

            var hints = new GetHintsStatsViewModel(root);
            Assert.Equal((2, 1, 1, 1), (hints.Available, hints.Completed, hints.Uncompleted, hints.Deleted));

            var sharing = Sharing(root);
            sharing.SaveGuests(new[] { "jane@example.org", "tom@example.org", "sam@example.org" }.Select(Row), true);
            sharing.Guests.Single(g => g.PersonEmail == "tom@example.org").DocViewedDate = new DateTime(2024, 3, 4);
            var guests = new GuestStatsViewModel(root);
            Assert.Equal((3, 1, 1), (guests.Guests, guests.TreeViewed, guests.StickyNoteAdded));
        }

        // Matching a guest to a person of the tree (the Guests tab's suggestion): an e-mail
        // fact that is one of the guest's e-mails ranks first; otherwise the names must be the
        // guest's, and a known sex or birth date must not disagree; only the candidates given are
        // looked at, each one reported to the progress.
        [Fact]
        public void GuestIsMatchedToThePersonWithItsEmailOrItsNameAndBirth()
        {
            var dm = Open(true);
            IPerson Add(string name, Sex sex, int? born = null, string email = null)
            {
                var person = dm.People.Create(new PersonData { Name = new PersonName(name), Sex = sex });
                if (born != null)
                    ((IFactContainer)person).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null, Date.CreateInstance(SDNDate.Encode(born.Value, 5, 2)), null));
                if (email != null)
                    ((IFactContainer)person).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Email), new Text(email), null, null));
                return person;
            }
            IPerson older = Add("Ann /Lee/", Sex.Female, 1950), younger = Add("Ann /Lee/", Sex.Female, 1980),
                mailed = Add("Annie /Smith/", Sex.Female, email: "ann@example.org"), brother = Add("Ann /Lee/", Sex.Male);
            var all = new List<PersonID> { older.ID, younger.ID, mailed.ID, brother.ID };
            var matcher = new ExactContactMatcher();
            var progress = new Progress();

            matcher.FindMatches(dm, all, new Guest("Ann", "Lee", Sex.Female, 1980, "ann@example.org"), progress, CancellationToken.None);
            Assert.Equal(new[] { mailed.ID, younger.ID }, matcher.Matches.Keys);
            Assert.Equal((4, 4), (progress.Maximum, progress.Position));

            matcher.FindMatches(dm, all, new Guest("ann", "LEE", Sex.Unknown, null), null, CancellationToken.None);
            Assert.Equal(new[] { older.ID, younger.ID, brother.ID }, matcher.Matches.Keys);

            matcher.FindMatches(dm, new List<PersonID> { older.ID }, new Guest("Ann", "Lee", Sex.Male, 1950), null, CancellationToken.None);
            Assert.Empty(matcher.Matches);
        }

        // "Choose yourself" (the Connect menu) and matching a guest: the person chosen as
        // yourself is kept in the tree file and read back from the reopened file, its listeners
        // hear of a change once; a guest matched with a person counts as matched in the Guests
        // tab's stats, and unmatched again when the match is taken back.
        [Fact]
        public void YourselfIsKeptInTheTreeFileAndAMatchedGuestCountsAsMatched()
        {
            var dm = Open(true);
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var sharing = Sharing(Root(dm));
            Assert.Equal(0, sharing.YourselfPersonId);
            int heard = 0;
            sharing.YourselfPersonIdChanged += () => heard++;

            sharing.YourselfPersonId = (int)ann.ID;
            sharing.YourselfPersonId = (int)ann.ID;

            Assert.Equal(1, heard);
            dm = Open(false);
            var root = Root(dm);
            sharing = Sharing(root);
            Assert.Equal((int)ann.ID, sharing.YourselfPersonId);

            sharing.SaveGuests(new[] { Row("ann@example.org") }, true);
            var guest = sharing.Guests.Single();
            sharing.SetMatchedPersonId(guest, (int)ann.ID);
            Assert.Equal("Ann", guest.Person.Name.GivenName);
            Assert.Equal((1, 0), (new MatchStatsViewModel(root).Matched, new MatchStatsViewModel(root).NotMatched));
            sharing.SetMatchedPersonId(guest, null);
            Assert.Equal((0, 1), (new MatchStatsViewModel(root).Matched, new MatchStatsViewModel(root).NotMatched));
        }

        // Prospects: the people who may be invited are the living adults and the living
        // people with an e-mail (a child without one, the dead and a person of unknown age are
        // not); the Prospects tab's stats leave out those a guest is matched with.
        [Fact]
        public void ProspectsAreTheLivingAdultsAndThoseWithAnEmail()
        {
            var dm = Open(true);
            IPerson Add(string name, int? born = null, int? died = null, string email = null)
            {
                var person = dm.People.Create(new PersonData { Name = new PersonName(name), Sex = Sex.Unknown });
                var facts = ((IFactContainer)person).Facts;
                if (born != null)
                    facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null, Date.CreateInstance(SDNDate.Encode(born.Value, 1, 1)), null));
                if (died != null)
                    facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Death), null, Date.CreateInstance(SDNDate.Encode(died.Value, 1, 1)), null));
                if (email != null)
                    facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Email), new Text(email), null, null));
                return person;
            }
            int thisYear = DateTime.Today.Year;
            IPerson adult = Add("Ann /Lee/", 1950), child = Add("Tim /Lee/", thisYear - 5), mailedChild = Add("Sue /Lee/", thisYear - 12, email: "sue@example.org"),
                dead = Add("Tom /Lee/", 1900, 1970), unknownAge = Add("Bob /Lee/");
            var root = Root(dm);
            var sharing = Sharing(root);

            Assert.Equal(new[] { (int)adult.ID, (int)mailedChild.ID }, sharing.GetAdultLivingOrHasEmailIDs().OrderBy(i => i));
            Assert.Equal(new[] { (int)mailedChild.ID }, sharing.GetAdultLivingOrHasEmailIDsWithEmailsOnly());
            Assert.Equal(2, new GuestStatsViewModel(root).Prospects);

            sharing.SaveGuests(new[] { Row("sue@example.org") }, true);
            sharing.SetMatchedPersonId(sharing.Guests.Single(), (int)mailedChild.ID);
            Assert.Equal(1, new GuestStatsViewModel(root).Prospects);
        }

        // Add guest (type it in): the edit-guest dialog's view model saves a guest typed in
        // by hand (a name and an address with '@'; the phones split at commas), and an edit of
        // the address adds a record of the same guest; a guest already invited keeps the address.
        [Fact]
        public void GuestTypedInAndEditedThroughTheEditGuestDialogIsAmongTheGuests()
        {
            var root = Root(Open(true));
            var sharing = Sharing(root);
            var dialog = new FTM.UI.TreeSharingModule.EditGuestDialogViewModel(root) { Name = "Ann Lee", Email = "ann.example.org" };
            Assert.False(dialog.CanSave);
            bool? closed = null;
            dialog.CloseRequest += (s, e) => closed = e;

            dialog.Email = "ann@example.org";
            dialog.Phones = "555-1, 555-2,,555-1";
            dialog.OkCommand.Execute(null);

            Assert.True(closed);
            var ann = sharing.Guests.Single();
            Assert.Equal(("Ann Lee", "ann@example.org", "555-1,555-2"), (ann.PersonName, ann.PersonEmail, ann.PersonPhone));
            Assert.True(sharing.ContainsGuest("ANN@example.org"));
            Assert.Equal(1, sharing.GuestCount);

            var edit = new FTM.UI.TreeSharingModule.EditGuestDialogViewModel(root, ann, false) { Email = "ann.lee@example.org" };
            edit.Save();
            Assert.Equal(new[] { "ann@example.org", "ann.lee@example.org" }, sharing.Guests.Select(g => g.PersonEmail));
            Assert.Single(sharing.Guests.Select(g => g.GuestId).Distinct());

            var invited = new FTM.UI.TreeSharingModule.EditGuestDialogViewModel(root, ann, true) { Email = "other@example.org", Name = "Ann B. Lee" };
            Assert.False(invited.IsEmailEditable);
            invited.Save();
            Assert.Equal(("Ann B. Lee", "ann@example.org"), (ann.PersonName, ann.PersonEmail));
            Assert.Equal(2, sharing.Guests.Count);
        }

        // Guests: the tree's guests are kept in the tree file (its contact store): reopened,
        // the file gives back each guest with its addresses, phone numbers and matched person;
        // a deleted guest stays deleted.
        [Fact]
        public void GuestsAreKeptInTheTreeFile()
        {
            var dm = Open(true);
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var root = Root(dm);
            var sharing = Sharing(root);
            sharing.SaveGuests(new[] { Row("sue@example.org"), Row("tom@example.org") }, true);
            new FTM.UI.TreeSharingModule.EditGuestDialogViewModel(root) { Name = "Ann Lee", Email = "ann@example.org", Phones = "555-1,555-2" }.Save();
            var annGuest = sharing.Guests.Single(g => g.PersonEmail == "ann@example.org");
            new FTM.UI.TreeSharingModule.EditGuestDialogViewModel(root, annGuest, false) { Email = "ann.lee@example.org" }.Save();
            sharing.SetMatchedPersonId(annGuest, (int)ann.ID);
            sharing.RemoveGuests(new[] { sharing.Guests.Single(g => g.PersonEmail == "tom@example.org").ContactRecordId });

            dm = Open(false);
            sharing = Sharing(Root(dm));
            var guests = sharing.Guests.ToList();
            Assert.Equal(new[] { "sue@example.org", "ann@example.org", "ann.lee@example.org" }, guests.Select(g => g.PersonEmail));
            var annRecords = guests.Skip(1).ToList();
            Assert.Single(annRecords.Select(g => (g.GuestId, g.ContactDetailRecordId)).Distinct());
            Assert.All(annRecords, g => Assert.Equal(("Ann Lee", "555-1,555-2", (long?)(int)ann.ID), (g.PersonName, g.PersonPhone, g.PersonId)));
            Assert.Equal("Ann", annRecords[0].Person.Name.GivenName);
            Assert.Equal(new[] { "555-1", "555-2" },
                dm.NextDB.DbContactManager.GetInvitationSourcesByGroupAndStatus(annRecords[0].GuestId, null, FTM.Data.DB.InvitationSourcesType.TEXT));
            Assert.Equal(new[] { "ann@example.org", "ann.lee@example.org" },
                dm.NextDB.DbContactManager.GetInvitationSourcesByGroupAndStatus(annRecords[0].GuestId, FTM.Data.DB.InvitationStatus.NOTSENT, FTM.Data.DB.InvitationSourcesType.Email));
            Assert.Equal(2, sharing.GuestCount);
        }

        // Add guest on the Prospects tab (input by hand): the e-mail record and the phone
        // record the tab makes (one provider id) are one guest with its phone.
        [Fact]
        public void GuestEnteredByHandWithAPhoneIsOneGuest()
        {
            var sharing = Sharing(Root(Open(true)));
            string id = Guid.NewGuid().ToString();
            sharing.SaveGuests(new[]
            {
                new PersonViewModel { PersonName = "Sue Ray", PersonEmail = "sue@example.org", Provider = ContactProvider.CustomApp, ProviderId = id },
                new PersonViewModel { PersonName = "Sue Ray", PersonPhone = "555-9", Provider = ContactProvider.CustomApp, ProviderId = id }
            });

            var sue = sharing.Guests.Single();
            Assert.Equal(("sue@example.org", "555-9"), (sue.PersonEmail, sue.PersonPhone));
            Assert.Equal(1, sharing.GuestCount);
        }

        // Stop access and delete guest: stopping an invited guest's access ends at the
        // sharing service, which can't be reached: the guest stays invited; deleting the guest's
        // record takes it out of the list.
        [Fact]
        public async Task StoppingAccessEndsAtTheUnreachableServiceAndDeletingTakesTheGuestOut()
        {
            var sharing = Sharing(Root(Open(true)));
            sharing.SaveGuests(new[] { Row("sue@example.org"), Row("tom@example.org") }, true);
            var sue = sharing.Guests.First();
            sue.InvitationSent = true;
            sue.Status = FTM.Shared.TreeVault.ViewerDocument.StatusEnum.Invited;
            int changes = 0;
            sharing.GuestCollectionChanged += (s, e) => changes++;

            Assert.False(await sharing.StopSharing(new[] { "sue@example.org" }));
            Assert.True(sue.InvitationSent);
            Assert.Equal(FTM.Shared.TreeVault.ViewerDocument.StatusEnum.Invited, sue.Status);
            Assert.Equal(0, changes);

            sharing.RemoveGuests(new[] { sue.ContactRecordId });
            Assert.Equal(new[] { "tom@example.org" }, sharing.Guests.Select(g => g.PersonEmail));
            Assert.Equal(1, changes);
        }

        private class Guest : IContactWithGender
        {
            public Guest(string given, string family, Sex sex, int? born, string email = null)
            {
                Name = new GuestName { GivenName = given, FamilyName = family };
                Gender = sex;
                PersonBirthday = born == null ? null : Date.CreateInstance(SDNDate.Encode(born.Value, null, null));
                EmailAddresses = email == null ? Enumerable.Empty<IEmailAddress>() : new[] { new Email { Address = email } };
            }
            public Sex Gender { get; }
            public IDate PersonBirthday { get; }
            public IName Name { get; }
            public IEnumerable<IEmailAddress> EmailAddresses { get; }
            public DateTime? Birthday => null;
            public object Photo => null;
            public IEnumerable<IContactGroup> Memberships => Enumerable.Empty<IContactGroup>();
            public IEnumerable<string> Phones => Enumerable.Empty<string>();
            public string Note => null;
            public string ProviderID => "g1";
            public ContactProvider Provider => ContactProvider.Vault;
            public void Dispose() { }
        }

        private class GuestName : IName
        {
            public string DisplayName => GivenName + " " + FamilyName;
            public string Prefix => null;
            public string GivenName { get; set; }
            public string FamilyName { get; set; }
            public string MiddleName => null;
            public string Suffix => null;
        }

        private class Email : IEmailAddress
        {
            public string Address { get; set; }
        }

        private class Progress : IMatchProgress
        {
            public int Maximum, Position;
            public bool IsCancelled => false;
            public void TopSetRange(int minimum, int maximum) { }
            public void TopSetText(string text) { }
            public void TopSetPosition(int val) { }
            public void TopIncrementPosition() { }
            public void BottomSetRange(int minimum, int maximum) { Maximum = maximum; }
            public void BottomSetText(string text) { }
            public void BottomSetPosition(int val) { Position = val; }
            public void BottomIncrementPosition() { Position++; }
        }

        private static ContactViewModel Row(string email) =>
            new ContactViewModel(new Contact(email), email, ContactGrouping.None);

        private class Contact : IContact
        {
            public Contact(string id) { ProviderID = id; }
            public string ProviderID { get; }
            public ContactProvider Provider => ContactProvider.CustomApp;
            public IName Name => null;
            public DateTime? Birthday => null;
            public object Photo => null;
            public IEnumerable<IContactGroup> Memberships => Enumerable.Empty<IContactGroup>();
            public IEnumerable<IEmailAddress> EmailAddresses => Enumerable.Empty<IEmailAddress>();
            public IEnumerable<string> Phones => Enumerable.Empty<string>();
            public string Note => null;
            public void Dispose() { }
        }

        /// <summary>
        /// The cloud copy's sticky-note service, sending what the test gives it.
        /// </summary>
        private class NoteService : IStickyNoteSyncServiceProvider
        {
            public event EventHandler<StickyNotesChagedArgs> StickyNotesChaged;
            public event EventHandler<StickyNotesCountChagedArgs> StickyNotesCountChaged { add { } remove { } }

            public void Send(params IStickyNote[] notes) => StickyNotesChaged?.Invoke(this, new StickyNotesChagedArgs { Notes = notes.ToList() });
        }

        /// <summary>
        /// The new Outlook's contacts service with its sign-in done: lists the contacts through
        /// 010's Graph listing on a client whose server is the handler given (none: the read fails
        /// and the service answers null, as it does on any failure).
        /// </summary>
        private class GraphContacts : IOutlookNewContactsService
        {
            private readonly GraphServer _server;

            public GraphContacts(GraphServer server) { _server = server; }

            public async Task<IEnumerable<IContactItem>> GetContactsAsync(CancellationToken ct = default)
            {
                if (_server == null)
                {
                    return null;
                }
                var client = new GraphServiceClient(new HttpClient(_server), new AnonymousAuthenticationProvider());
                var list = typeof(OutlookNewContactsService).GetMethod("ListContactsAsync", BindingFlags.NonPublic | BindingFlags.Static);
                return await (Task<List<IContactItem>>)list.Invoke(null, new object[] { client, null, 30 });
            }

            public void OpenContactsDefaultApp(string contactId) { }

            public bool IsNewOutlookUsed() => true;

            public Task Logout(CancellationToken ct = default) => Task.CompletedTask;
        }

        /// <summary>
        /// Answers Graph requests by path; a path it doesn't know (a contact's photo) is not found.
        /// </summary>
        private class GraphServer : HttpMessageHandler
        {
            public readonly Dictionary<string, string> Answers = new Dictionary<string, string>();

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                var response = Answers.TryGetValue(request.RequestUri.AbsolutePath, out string json)
                    ? new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(json, Encoding.UTF8, "application/json") }
                    : new HttpResponseMessage(HttpStatusCode.NotFound) { Content = new StringContent("{\"error\":{\"code\":\"ErrorItemNotFound\"}}", Encoding.UTF8, "application/json") };
                return Task.FromResult(response);
            }
        }
    }
}
