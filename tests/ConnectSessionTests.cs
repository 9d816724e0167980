using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FTM.Data;
using FTM.Data.NextDB.Managers;
using FTM.Data.StickyNotes;
using FTM.UI.Common.Services;
using FTM.UI.TreeSharingModule;
using FTM.UI.TreeSharingModule.Dialogs.RestoreStickyNoteDialog;
using FTM.UI.TreeSharingModule.Views.FindTab.TreeIndex;
using FTM.UI.TreeSharingModule.Views.InvitationTab;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The Connect workspace's Prospects and Invitations tabs (022) on a tree file the test makes,
    /// through the tabs' own view models.
    /// </summary>
    public class ConnectSessionTests : TreeFileTestBase
    {
        public ConnectSessionTests() : base("ConnectSession") { }

        private WorkItem Root(DataManager dm)
        {
            var root = new WorkItem();
            // Under both names, as the tree vault controller adds it.
            var sharing = new TreeVaultSharingService(root);
            root.Services.Add<ITreeVaultSharingBaseService>(sharing);
            root.Services.Add<ITreeVaultSharingService>(sharing);
            root.Services.Add<IDataService>(dm);
            return root;
        }

        private static ITreeVaultSharingService Sharing(WorkItem root) =>
            (ITreeVaultSharingService)root.Services.Get<ITreeVaultSharingBaseService>();

        private static IPerson Add(DataManager dm, string name, int born, int? died = null, string email = null)
        {
            var person = dm.People.Create(new PersonData { Name = new PersonName(name), Sex = Sex.Unknown });
            var facts = ((IFactContainer)person).Facts;
            facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null, Date.CreateInstance(SDNDate.Encode(born, 1, 1)), null));
            if (died != null)
                facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Death), null, Date.CreateInstance(SDNDate.Encode(died.Value, 1, 1)), null));
            if (email != null)
                facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Email), new Text(email), null, null));
            return person;
        }

        /// <summary>
        /// Waits until the condition holds (the view models load their lists off the calling thread).
        /// </summary>
        private static async Task WaitUntil(Func<bool> done)
        {
            var until = DateTime.Now.AddSeconds(20);
            while (!done() && DateTime.Now < until)
            {
                await Task.Delay(20);
            }
            Assert.True(done());
        }

        // Prospects tab (from the tree): the tab's tree index lists the living adults (and
        // people with an e-mail) of the family circle of "yourself" (at first the widest: two
        // relationship steps here; an unrelated person is not in it, nor a child or the dead);
        // the person chosen becomes a guest with the e-mail of the tree.
        [Fact]
        public async Task ProspectsComeFromTheFamilyCircleOfYourselfAndBecomeGuests()
        {
            var dm = Open(true);
            int thisYear = DateTime.Today.Year;
            IPerson ann = Add(dm, "Ann /Lee/", 1950), bob = Add(dm, "Bob /Lee/", 1948), sue = Add(dm, "Sue /Lee/", 1975, email: "sue@example.org"),
                max = Add(dm, "Max /Roe/", 1970), tim = Add(dm, "Tim /Roe/", thisYear - 8), old = Add(dm, "Old /Lee/", 1900, 1980);
            Add(dm, "Zed /Far/", 1960);
            dm.Relationships.Create(new RelationshipData { Primary = bob, Secondary = ann }).AddChild(sue);
            dm.Relationships.Create(new RelationshipData { Primary = max, Secondary = sue }).AddChild(tim);
            dm.Relationships.Create(new RelationshipData { Primary = old, Secondary = null }).AddChild(bob);
            var root = Root(dm);
            Sharing(root).YourselfPersonId = (int)ann.ID;

            var index = new TreeIndexViewModel(root, null, true);
            List<string> Listed() => index.Persons?.Select(p => p.Name).OrderBy(n => n).ToList();

            await WaitUntil(() => Listed()?.Count == 4);
            Assert.Equal(new[] { "Ann Lee", "Bob Lee", "Max Roe", "Sue Lee" }, Listed());
            Assert.Equal(3, index.MaxFamilyCirclelevel);

            index.SelectedPersons = index.Persons.Where(p => p.PersonId == (int)sue.ID).ToList();
            index.AddToGuestListCommand.Execute(null);

            var guest = Sharing(root).Guests.Single();
            Assert.Equal(("Sue Lee", "sue@example.org", (long?)(int)sue.ID), (guest.PersonName, guest.PersonEmail, guest.PersonId));
        }

        // Invitations tab: the draft the compose page gives for a guest (its JSON, as the
        // tab's view model saves it) is kept in the tree file and comes back equal after
        // reopening; a guest without a draft has none.
        [Fact]
        public void InvitationDraftIsKeptInTheTreeFile()
        {
            var sharing = Sharing(Root(Open(true)));
            var draft = InvitationTabView.ParseComposeData("{\"email\":\"sue@example.org\",\"title\":\"Join my tree\",\"image\":null}");
            sharing.SaveInvitationData(7, draft.ToJson());

            var reopened = Sharing(Root(Open(false)));
            var back = InvitationTabView.ParseComposeData(reopened.LoadInvitationData(7));

            Assert.Equal(draft, back);
            Assert.Equal("sue@example.org", back.Email);
            Assert.Null(reopened.LoadInvitationData(8));
        }

        // Sticky notes (the module's "restore deleted sticky notes" command): the restore
        // dialog lists the tree file's deleted notes; the one chosen is restored in the tree file
        // (with its author's name), the other stays deleted.
        [Fact]
        public void DeletedStickyNoteChosenInTheRestoreDialogIsRestored()
        {
            var dm = Open(true);
            var service = new NoteService();
            ((FtmStickyNoteManager)dm.StickyNoteManager).SetStickyNoteSyncServiceProvider(service);
            service.Send(
                new StickyNote { NoteID = "n1", Text = "Born in Leeds?", Author = "Jane Roe", AuthorEmail = "jane@example.org", Date = new DateTime(2024, 3, 1), IsDeleted = true },
                new StickyNote { NoteID = "n2", Text = "Old photo", AuthorEmail = "tom@example.org", Date = new DateTime(2024, 3, 2), IsDeleted = true });
            var dialog = new RestoreStickyNoteDialogViewModel(Root(dm), IntPtr.Zero);
            Assert.Equal(2, dialog.StickyNotesItems.Count);
            Assert.False(dialog.RestoreCommand.CanExecute(null));
            bool? closed = null;
            dialog.CloseRequest += (s, e) => closed = e;

            dialog.StickyNotesItems.Single(i => i.StickyNote.NoteID == "n1").IsSelected = true;
            dialog.RestoreCommand.Execute(null);

            Assert.True(closed);
            var reopened = Open(false).StickyNoteManager;
            var restored = reopened.GetNotes().Single();
            Assert.Equal(("n1", "Jane Roe"), (restored.NoteID, restored.Author));
            Assert.Equal("n2", reopened.GetDeletedStickyNotes().Single().NoteID);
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
    }
}
