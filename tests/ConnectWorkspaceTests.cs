using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using FTM.Data;
using FTM.Data.StickyNotes;
using FTM.Connectivity;
using FTM.UI.Common.Services;
using FTM.UI.TreeSharingModule;
using FTM.UI.TreeSharingModule.AntennaTreeIssue;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Graph;
using Microsoft.Kiota.Abstractions.Authentication;
using OutlookNewContacts;
using Sync.SMK;
using Sync.SMK.SydeNor.Model;
using TaldaTor.Shared;
using TaldaTor.Shared.Contacts;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The Connect workspace: its address book (010) and its sticky notes.
    /// </summary>
    public class ConnectWorkspaceTests : TreeFileTestBase
    {
        public ConnectWorkspaceTests() : base("ConnectWorkspace") { }

        private static StickyNote Note(string noteId, int personId, string text, string author, int day) =>
            new StickyNote { NoteID = noteId, PersonID = personId, Text = text, AuthorEmail = author, Date = new DateTime(2024, 3, day) };

        // Sticky notes: notes guests wrote online reach the tree through the cloud copy's
        // sticky-note service, are kept in the tree file and listed by person and by author from
        // the reopened file; the person's listeners hear of them.
        [Fact]
        public void StickyNotesFromTheCloudCopyAreKeptOnThePersonInTheTreeFile()
        {
            var dm = Open(true);
            int ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female }).ID;
            var manager = (FtmStickyNoteManager)dm.StickyNoteManager;
            Assert.False(manager.HasItems);
            var heard = new List<StickyNotesUpdatedEventArgs>();
            var counted = new List<int>();
            manager.StickyNotesUpdated += (s, e) => heard.Add(e);
            manager.PersonStickyNoteCountChanged += (s, e) => counted.Add(e.PersonID);
            var service = new NoteService();
            manager.SetStickyNoteSyncServiceProvider(service);

            service.Send(Note("n1", ann, "Born in Leeds?", "guest@example.org", 1), Note("n2", ann, "Her sister was Jane", "aunt@example.org", 2),
                Note("n3", 0, "Who is the man in the photo?", "guest@example.org", 3));

            Assert.Equal(new[] { ann, 0 }, counted);
            Assert.Equal(new[] { "Born in Leeds?", "Her sister was Jane" }, heard[0].Added.Select(n => n.Text));

            dm = Open(false);
            var notes = dm.StickyNoteManager;
            Assert.Equal(new[] { "Her sister was Jane", "Born in Leeds?" }, notes.GetNotesByPersonId(ann).Select(n => n.Text));
            Assert.Equal(new[] { ann }, notes.GetStickyNotePersonIDs(includePerson: true, includeUnassigned: false));
            Assert.Equal(new[] { 0 }, notes.GetStickyNotePersonIDs(includePerson: false, includeUnassigned: true));
            Assert.Equal(new[] { "n3", "n1" }, notes.GetNotesByCreatorEmail("guest@example.org").Select(n => n.NoteID));
            Assert.Equal(3, notes.GetStickyNoteCount());
        }

        // A note sent again (done now) is changed, not added twice; a note removed online leaves
        // the tree and its person's listeners get its id; once the service is let go, nothing more
        // comes in.
        [Fact]
        public void StickyNoteSentAgainIsChangedAndOneRemovedOnlineLeavesTheTree()
        {
            var dm = Open(true);
            int ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female }).ID;
            var manager = (FtmStickyNoteManager)dm.StickyNoteManager;
            var service = new NoteService();
            manager.SetStickyNoteSyncServiceProvider(service);
            service.Send(Note("n1", ann, "Born in Leeds?", "guest@example.org", 1), Note("n2", ann, "Her sister was Jane", "aunt@example.org", 2));
            int first = manager.GetNotes().Single(n => n.NoteID == "n1").ID;
            var done = Note("n1", ann, "Born in Leeds.", "guest@example.org", 1);
            done.Status = StickyNoteProcessingStatus.COMPLETED;
            service.Send(done);
            Assert.Equal(true, manager.GetIsProcessedByStickyNoteId(first));
            Assert.Equal(2, manager.CountStickyNotesByPersonId(ann));

            var heard = new List<StickyNotesUpdatedEventArgs>();
            manager.StickyNotesUpdated += (s, e) => heard.Add(e);
            service.Remove("n1");

            Assert.Equal(new[] { first }, heard.Single().DeletedIds);
            Assert.Null(manager.GetIsProcessedByStickyNoteId(first));
            Assert.Equal(new[] { "Her sister was Jane" }, manager.GetNotesByPersonId(ann).Select(n => n.Text));

            manager.SetStickyNoteSyncServiceProvider(null);
            service.Send(Note("n4", ann, "Late note", "guest@example.org", 4));
            Assert.Equal(1, manager.CountStickyNotesByPersonId(ann));
        }

        /// <summary>
        /// The cloud copy's sticky-note service, sending what the test gives it.
        /// </summary>
        class NoteService : IStickyNoteSyncServiceProvider
        {
            public event EventHandler<StickyNotesChagedArgs> StickyNotesChaged;
            public event EventHandler<StickyNotesCountChagedArgs> StickyNotesCountChaged { add { } remove { } }

            public void Send(params IStickyNote[] notes) => StickyNotesChaged?.Invoke(this, new StickyNotesChagedArgs { Notes = notes.ToList() });

            public void Remove(string noteId) => StickyNotesChaged?.Invoke(this, new StickyNotesChagedArgs { DeletedNoteIds = { noteId } });
        }

        // Invite a guest: the sharing service the workspace finds on the work item sends the
        // invitation to the cloud's sharing service, which can't be reached (the stand-in); the
        // invitation counts as not sent and the main window is told it failed for no known cause,
        // which it reports as TreeVault_InvitationEmailDoesnotExist (FTMForm, followed in the notes).
        [Fact]
        public async Task InvitingAGuestEndsAtTheUnreachableSharingService()
        {
            var root = new WorkItem();
            var sharing = new TreeVaultSharingService(root);
            root.Services.Add<ITreeVaultSharingBaseService>(sharing);
            root.Services.Add<ITreeVaultSharingService>(sharing);
            var told = new List<TreeSharingOperationCompletedEventArgs>();
            ((ITreeVaultSharingService)root.Services.Get<ITreeVaultSharingBaseService>()).SharingOperationCompleted += (s, e) => told.Add(e);

            bool sent = await ((ITreeVaultSharingService)root.Services.Get<ITreeVaultSharingBaseService>())
                .SendInvitation(new PersonalizedInvitation("jane@example.org", "Jane", "Our tree", "PGI+SGk8L2I+", "Ann"));

            Assert.False(sent);
            var e1 = told.Single();
            Assert.Equal(TreeSharingOperations.AddNewSharedUser, e1.Operation);
            Assert.False(e1.Success);
            Assert.Equal(TreeSharingOperationFailureCauses.Unknown, e1.FailureCause);
            Assert.Equal(new[] { "jane@example.org" }, e1.Emails);
        }

        // The banner that holds back the invitation screens: signing in comes first, then the
        // network, then the tree's cloud copy; with all of them, an empty guest list is only "no
        // data" (no critical issue), and the screen hears when the issue comes and goes.
        [Fact]
        public void InvitationBannerNamesWhatKeepsTheTreeFromBeingShared()
        {
            var root = new WorkItem();
            var network = new Network { ConnectionState = ConnectionState.Offline };
            root.Services.Add<IConnectionManager>(network);
            var banner = new ComposeAntennaTreeIssueViewModel(root, true, true);
            var heard = new List<bool>();
            banner.HasAntennaTreeIssueChanged += heard.Add;

            banner.SetActiveView();
            Assert.Equal(AntennaTreeIssues.Offline, banner.ActiveIssue);
            network.ConnectionState = ConnectionState.Online;
            banner.SetActiveView();
            Assert.Equal(AntennaTreeIssues.NotLoggedIn, banner.ActiveIssue);
            root.Services.Add<ICloudSyncService>(new CloudAccount { Profile = new CloudProfile { IsExpired = false } });
            banner.SetActiveView();
            Assert.Equal(AntennaTreeIssues.NoAntennaTree, banner.ActiveIssue);
            root.Services.Add<IFileSyncSmkCloudService>(new CloudCopy());
            banner.SetRecipientListIsEmpty(true);
            Assert.Equal(AntennaTreeIssues.NoData, banner.ActiveIssue);
            Assert.False(banner.HasCriticalIssue);
            banner.SetRecipientListIsEmpty(false);

            Assert.Equal(AntennaTreeIssues.None, banner.ActiveIssue);
            Assert.Equal(new[] { true, false }, heard);
        }

        class Network : IConnectionManager
        {
            public ConnectionState ConnectionState { get; set; }
            public event ConnectionStateChangedEventHandler ConnectionStateChangedEvent { add { } remove { } }
        }

        class CloudCopy : IFileSyncSmkCloudService
        {
            public void SuspendSync() { }
            public void ResumeSync() { }
            public Task CancelSyncing() => Task.CompletedTask;
            public string SyncId => "tree1";
            public Uri LastFileLocationURI => null;
            public Uri LocalFileLocationURI => null;
            public bool IsSyncing => false;
            public bool IsTreeRelinked { get => false; set { } }
            public event Action SyncStarted { add { } remove { } }
            public event Action<Guid> SyncFinished { add { } remove { } }
            public event Action<string> FileNameChanged { add { } remove { } }
            public event Action<Exception> SyncFailed { add { } remove { } }
            public event EventHandler<bool> IsSyncSuspendChanged { add { } remove { } }
            public Task SyncNow(bool immediately = false) => Task.CompletedTask;
            public bool AutoSyncEnabled { get; set; }
            public void EnableAutoSync() { }
            public void UpdateAutoSyncEnabled() { }
            public bool IsSyncMustBeContinued => false;
            public IDocumentCloudService GetDocument() => null;
            public void ProcessDocumentNotFoundOnTreeVault() { }
            public global::Sync.SMK.Services.IStickyNoteSyncService StickyNoteSyncService => null;
            public void Dispose() { }
            public (int, int) LastProgressValue => (0, 0);
            public event Action<(int progress, int total)> SyncProgress { add { } remove { } }
            public Task StopSyncAsync() => Task.CompletedTask;
            public event Action FileSyncStateChanged { add { } remove { } }
            public event EventHandler<bool> HasConnectionErrorChanged { add { } remove { } }
            public bool HasConnectionError => false;
            public void StopErrorTimer() { }
            public bool IsInitialServiceDataSyncing => false;
            public bool IsServiceDataSyncing => false;
            public bool IsMediaSyncing => false;
            public bool AreExternalEnitiesSyncing => false;
            public event Action<bool> AutoSyncEnabledChanged { add { } remove { } }
            public event Action DocumentNotFound { add { } remove { } }
            public event Action<bool> KeepCloudDialogShowing { add { } remove { } }
            public event Action<bool?> SyncMediaSizeLimitChanged { add { } remove { } }
        }

        // Address book: the Outlook contacts come from the Graph client's answer (a local
        // handler stands in for the server): the default folder's contacts with their e-mails and
        // phones, then a folder of its own with its contacts; an empty folder is left out.
        [Fact]
        public async Task AddressBookListsTheGraphContactsByFolder()
        {
            var server = new GraphServer();
            server.Answers["/v1.0/me/contacts"] =
                "{\"value\":[{\"id\":\"c1\",\"displayName\":\"Ann Lee\",\"givenName\":\"Ann\",\"surname\":\"Lee\",\"parentFolderId\":\"f0\"," +
                "\"emailAddresses\":[{\"address\":\"ann@example.org\"}],\"homePhones\":[\"111\"],\"mobilePhone\":\"222\",\"businessPhones\":[]}]}";
            server.Answers["/v1.0/me/contactFolders"] = "{\"value\":[{\"id\":\"f1\",\"displayName\":\"Family\"},{\"id\":\"f2\",\"displayName\":\"Empty\"}]}";
            server.Answers["/v1.0/me/contactFolders/f1/contacts"] = "{\"value\":[{\"id\":\"c2\",\"displayName\":\"Bob Lee\",\"givenName\":\"Bob\",\"surname\":\"Lee\"}]}";
            server.Answers["/v1.0/me/contactFolders/f2/contacts"] = "{\"value\":[]}";
            var client = new GraphServiceClient(new HttpClient(server), new AnonymousAuthenticationProvider());

            var list = typeof(OutlookNewContactsService).GetMethod("ListContactsAsync", BindingFlags.NonPublic | BindingFlags.Static);
            var items = await (Task<List<IContactItem>>)list.Invoke(null, new object[] { client, null, 30 });

            Assert.Equal(new[] { "c1", "f0", "c2", "f1" }, items.Select(i => i.ProviderID));
            var ann = (IContact)items[0];
            Assert.Equal("Ann", ann.Name.GivenName);
            Assert.Equal(new[] { "ann@example.org" }, ann.EmailAddresses.Select(e => e.Address));
            Assert.Equal(new[] { "111", "222" }, ann.Phones);
            Assert.Null(ann.Photo);
            var family = (IContactGroup)items[3];
            Assert.Equal("Family", family.Name);
            Assert.Equal(new[] { "c2" }, family.GroupContacts.Select(c => c.ProviderID));
        }

        // Address book: contact folders on a second result page (the folder list's next
        // link) are listed too, with their contacts.
        [Fact]
        public async Task AddressBookListsTheFoldersOfEveryPage()
        {
            var server = new GraphServer();
            server.Answers["/v1.0/me/contacts"] = "{\"value\":[]}";
            server.Answers["/v1.0/me/contactFolders"] = "{\"value\":[{\"id\":\"f1\",\"displayName\":\"Family\"}]," +
                "\"@odata.nextLink\":\"https://graph.microsoft.com/v1.0/me/contactFolders/page2\"}";
            server.Answers["/v1.0/me/contactFolders/page2"] = "{\"value\":[{\"id\":\"f2\",\"displayName\":\"Work\"}]}";
            server.Answers["/v1.0/me/contactFolders/f1/contacts"] = "{\"value\":[{\"id\":\"c1\",\"displayName\":\"Ann Lee\"}]}";
            server.Answers["/v1.0/me/contactFolders/f2/contacts"] = "{\"value\":[{\"id\":\"c2\",\"displayName\":\"Bob Lee\"}]}";
            var client = new GraphServiceClient(new HttpClient(server), new AnonymousAuthenticationProvider());

            var list = typeof(OutlookNewContactsService).GetMethod("ListContactsAsync", BindingFlags.NonPublic | BindingFlags.Static);
            var items = await (Task<List<IContactItem>>)list.Invoke(null, new object[] { client, null, 30 });

            Assert.Equal(new[] { "c1", "f1", "c2", "f2" }, items.Select(i => i.ProviderID));
        }

        /// <summary>
        /// Answers Graph requests by path; a path it doesn't know (a contact's photo) is not found.
        /// </summary>
        class GraphServer : HttpMessageHandler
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

        // The catalog lists the Connect module; loaded, it puts its button on the toolbar and
        // its item in the View menu, enabled while a tree is open. The button runs the workspace's
        // view command: its handler activates the module's work item (the button shows it checked),
        // which builds the workspace's own work item, whose controller (its workspace view holds an
        // ElementHost) Mono can't load. Closing the tree turns the button off.
        [Fact]
        public void ConnectButtonRunsTheWorkspaceFromTheCatalog()
        {
            var dm = Open(true);
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            root.Services.AddNew<Microsoft.Practices.SmartClient.Library.WorkItemActivationService, IWorkItemActivationService>();
            root.Services.AddNew<ConnectionManager, IConnectionManager>();
            root.Workspaces.Add(new DeckWorkspace(), "MainWorkspace");
            var toolbar = new ToolStrip();
            var viewMenu = new ToolStripMenuItem();
            root.UIExtensionSites.RegisterSite("MainToolbar", toolbar);
            root.UIExtensionSites.RegisterSite("ViewMenu", viewMenu.DropDownItems);
            string catalog = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProfileCatalog.xml"));
            string file = XDocument.Parse(catalog).Descendants("ModuleInfo").Select(e => (string)e.Attribute("AssemblyFile"))
                .Single(f => f == "FTM.UI.TreeSharingModule.dll");
            new ModuleLoaderService().Load(root, new ModuleInfo(file));

            var button = Assert.IsType<ToolStripButton>(Assert.Single(toolbar.Items.Cast<ToolStripItem>()));
            Assert.True(button.Enabled);
            Assert.True(Assert.Single(viewMenu.DropDownItems.Cast<ToolStripItem>()).Enabled);
            Exception stop = Record.Exception(() => button.PerformClick());

            Assert.True(button.Checked);
            Assert.IsType<TypeLoadException>(stop.GetBaseException());
            Assert.Contains("TreeSharingController", stop.GetBaseException().Message);

            root.EventTopics["FtmDatabaseClosed"].Fire(this, EventArgs.Empty, root, PublicationScope.Global);
            Assert.False(button.Enabled);
        }
    }
}
