using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.Data.DB.SQLite;
using FTM.Data.NextDB;
using FTM.Media.Controllers;
using FTM.Media.Views;
using FTM.Shared;
using FTM.Shared.Commands;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;
using static FTM.Tests.ModalDialogs;
using Settings = FTM.Shared.Settings;

namespace FTM.Tests
{
    /// <summary>
    /// The media module's controllers (003) over a tree file made in the test.
    /// </summary>
    public class MediaTests : TreeFileTestBase
    {
        public MediaTests() : base("MediaTests") { }

        protected override DataManager Open(bool create)
        {
            var dm = base.Open(create);
            CommandManager.Current = new CommandManager();
            // Changes run in a transaction of the open file, as the program sets up.
            FtmTransactionScope.SetTransactionInitiationAction((boundary, checkKeys, table) => _db.BeginTransaction(boundary, checkKeys, table));
            return dm;
        }

        private string MediaFile(string name)
        {
            string path = Path.Combine(_dir, name);
            File.WriteAllText(path, "Census 1901, Lee household");
            return path;
        }

        private static void Run<T>(DataManager dm, IMediaContainer container, IList<IMedia> media) where T : WorkItemController
        {
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            root.Services.AddOnDemand<FTM.Data.AlbumWalk.AlbumWalkTapFilePool, FTM.Shared.AlbumWalk.Interfaces.IAlbumWalkTapFilePool>();
            var workItem = root.WorkItems.AddNew<ControlledWorkItem<T>>();
            workItem.State["SelectedMediaContainer"] = container;
            workItem.State["SelectedMedia"] = media;
            workItem.State["MediaSupressWarnings"] = true;
            workItem.Run();
            workItem.Terminate();
        }

        // A media file added to the tree and linked to a person (as the media module adds and
        // links), then unlinked through the unlink command's controller: the person keeps no media,
        // the tree keeps the file, and so does the reopened tree file.
        [Fact]
        public void MediaLinkedToAPersonIsUnlinkedAndStaysInTheTree()
        {
            var dm = Open(true);
            var person = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var media = BusinessRules.Media.Add(dm, new List<string> { MediaFile("census.txt") });
            BusinessRules.Media.Link((IMediaContainer)person, media);
            int personId = person.ID;
            Assert.Single(((IMediaContainer)dm.People.Get(personId)).Media.GetAll());

            Run<UnlinkMediaController>(dm, (IMediaContainer)person, media);

            dm = Open(false);
            Assert.Empty(((IMediaContainer)dm.People.Get(personId)).Media.GetAll());
            Assert.Equal("census.txt", Path.GetFileName(dm.Media.GetAll().Single().Filename));
        }

        // The usage view's "unlink from all" hands the links it lists to the unlink-all
        // controller, which unlinks the media from every person listed and keeps it in the tree.
        [Fact]
        public void MediaIsUnlinkedFromEveryPersonOfItsUsageList()
        {
            var dm = Open(true);
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var tom = dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
            var media = BusinessRules.Media.Add(dm, new List<string> { MediaFile("wedding.txt") });
            BusinessRules.Media.Link((IMediaContainer)ann, media);
            BusinessRules.Media.Link((IMediaContainer)tom, media);
            var links = new MediaLinkCollection();
            links.AddPerson(ann, null, media[0]);
            links.AddPerson(tom, null, media[0]);

            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            root.Services.AddOnDemand<FTM.Data.AlbumWalk.AlbumWalkTapFilePool, FTM.Shared.AlbumWalk.Interfaces.IAlbumWalkTapFilePool>();
            var workItem = root.WorkItems.AddNew<ControlledWorkItem<UnlinkAllMediaController>>();
            workItem.State["MediaLinksCollection"] = links;
            workItem.State["MediaDeleteItems"] = false;
            workItem.Run();

            dm = Open(false);
            Assert.Empty(((IMediaContainer)dm.People.Get(ann.ID)).Media.GetAll());
            Assert.Empty(((IMediaContainer)dm.People.Get(tom.ID)).Media.GetAll());
            Assert.Single(dm.Media.GetAll());
        }

        // Privatizing a mixed selection makes every item private, in the reopened file too.
        [Fact]
        public void PrivatizingAMixedSelectionMakesAllItemsPrivate()
        {
            var dm = Open(true);
            var media = BusinessRules.Media.Add(dm, new List<string> { MediaFile("a.txt"), MediaFile("b.txt") });
            media[0].IsPrivate = true;

            Run<PrivatizeMediaController>(dm, null, media);

            dm = Open(false);
            Assert.All(dm.Media.GetAll(), m => Assert.True(m.IsPrivate));
        }

        // Deleting media through the delete command's controller takes it out of the tree file.
        [Fact]
        public void DeletedMediaIsGoneFromTheReopenedTree()
        {
            var dm = Open(true);
            var media = BusinessRules.Media.Add(dm, new List<string> { MediaFile("photo.txt") });

            Run<DeleteMediaController>(dm, null, media);

            dm = Open(false);
            Assert.Empty(dm.Media.GetAll());
            Assert.True(File.Exists(Path.Combine(_dir, "photo.txt")));
        }

        // Runs a child work item of the active one as the media module's command handlers do: the
        // given state goes in, Run, Terminate.
        private static ControlledWorkItem<T> RunCommand<T>(DataManager dm, IDictionary<string, object> state) where T : WorkItemController
        {
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            var workItem = root.WorkItems.AddNew<ControlledWorkItem<T>>();
            foreach (var entry in state)
                workItem.State[entry.Key] = entry.Value;
            workItem.Run();
            workItem.Terminate();
            return workItem;
        }

        private static void WithCopySetting(CopyMediaFilesWarning copy, bool copyDefault, Action action)
        {
            var savedCopy = Settings.Default.CopyMediaFiles;
            var savedDefault = Settings.Default.CopyMediaFilesDefault;
            Settings.Default.CopyMediaFiles = copy;
            Settings.Default.CopyMediaFilesDefault = copyDefault;
            try { action(); }
            finally
            {
                Settings.Default.CopyMediaFiles = savedCopy;
                Settings.Default.CopyMediaFilesDefault = savedDefault;
            }
        }

        // The copy-files command (which the find-missing and restore steps run): with copying on,
        // each file is copied into the tree's media folder and the state hands back the copies.
        [Fact]
        public void FilesAreCopiedIntoTheMediaFolder()
        {
            var dm = Open(true);
            string file = MediaFile("deed.txt");
            ControlledWorkItem<CopyMediaController> workItem = null;
            WithCopySetting(CopyMediaFilesWarning.CopyFiles, true, () =>
                workItem = RunCommand<CopyMediaController>(dm, new Dictionary<string, object> { ["SelectedMediaFiles"] = new List<string> { file } }));

            string copy = Path.Combine(dm.MediaDirectory, "deed.txt");
            Assert.Equal(new[] { copy }, (IList<string>)workItem.State["SelectedMediaFiles"]);
            Assert.True(File.Exists(copy));
            Assert.True(File.Exists(file));
        }

        // A file of that name in the media folder that a media item uses is never overwritten: the
        // copy gets a numbered name.
        [Fact]
        public void CopyBesideAFileTheTreeUsesGetsANumberedName()
        {
            var dm = Open(true);
            Directory.CreateDirectory(dm.MediaDirectory);
            string used = Path.Combine(dm.MediaDirectory, "deed.txt");
            File.WriteAllText(used, "older deed");
            BusinessRules.Media.Add(dm, new List<string> { used });
            string file = MediaFile("deed.txt");
            ControlledWorkItem<CopyMediaController> workItem = null;
            WithCopySetting(CopyMediaFilesWarning.CopyFiles, true, () =>
                workItem = RunCommand<CopyMediaController>(dm, new Dictionary<string, object> { ["SelectedMediaFiles"] = new List<string> { file } }));

            Assert.Equal(new[] { Path.Combine(dm.MediaDirectory, "deed_1.txt") }, (IList<string>)workItem.State["SelectedMediaFiles"]);
            Assert.Equal("older deed", File.ReadAllText(used));
        }

        // With copying set off (and no earlier choice to copy), the file is handed back where it is
        // and nothing is copied into the media folder.
        [Fact]
        public void FileIsNotCopiedWhenTheSettingSaysDoNotCopy()
        {
            var dm = Open(true);
            string file = MediaFile("deed.txt");
            ControlledWorkItem<CopyMediaController> workItem = null;
            WithCopySetting(CopyMediaFilesWarning.DontCopy, false, () =>
                workItem = RunCommand<CopyMediaController>(dm, new Dictionary<string, object> { ["SelectedMediaFiles"] = new List<string> { file } }));

            Assert.Equal(new[] { file }, (IList<string>)workItem.State["SelectedMediaFiles"]);
            Assert.False(File.Exists(Path.Combine(dm.MediaDirectory, "deed.txt")));
        }

        // Link: media already in the tree, linked to a person through the link command's
        // controller; the selection afterwards holds the items linked.
        [Fact]
        public void MediaInTheTreeIsLinkedToThePerson()
        {
            var dm = Open(true);
            var person = dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
            var media = BusinessRules.Media.Add(dm, new List<string> { MediaFile("medal.txt") });

            var workItem = RunCommand<LinkMediaController>(dm, new Dictionary<string, object>
            {
                ["SelectedMediaContainer"] = person,
                ["SelectedMedia"] = media,
            });

            Assert.Equal(media[0].ID, ((IList<IMedia>)workItem.State["SelectedMedia"]).Single().ID);
            dm = Open(false);
            Assert.Equal(media[0].ID, ((IMediaContainer)dm.People.Get(person.ID)).Media.GetAll().Single().ID);
        }

        // Usage: the usage view lists every person the media is linked to.
        [Fact]
        public void UsageViewListsEveryPersonTheMediaIsLinkedTo()
        {
            var dm = Open(true);
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var tom = dm.People.Create(new PersonData { Name = new PersonName("Tom /Ray/"), Sex = Sex.Male });
            var media = BusinessRules.Media.Add(dm, new List<string> { MediaFile("family.txt") });
            BusinessRules.Media.Link((IMediaContainer)ann, media);
            BusinessRules.Media.Link((IMediaContainer)tom, media);
            List<string> listed = null;
            Modal(() => RunCommand<MediaUsageViewController>(dm, new Dictionary<string, object> { ["SelectedMedia"] = media }), view =>
            {
                Assert.IsType<MediaUsageView>(view);
                var list = (ListView)view.Controls.Find("listViewLinks", true).Single();
                listed = list.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text))).ToList();
            });

            Assert.NotNull(listed);
            Assert.Equal(2, listed.Count);
            Assert.Contains(listed, t => t.Contains("Ann"));
            Assert.Contains(listed, t => t.Contains("Tom"));
        }

        // The details panel's edit view (017), with the presenter its work item gives it, shows the
        // selected media item; ticking "mark private" there keeps the item private in the tree file.
        [Fact]
        public void DetailsPanelMarksTheSelectedMediaPrivate()
        {
            int id = EditInTheDetailsPanel(view =>
            {
                var check = (CheckBox)view.Controls.Find("chkMarkPrivate", true).Single();
                Assert.False(check.Checked);

                check.Checked = true;
            });

            Assert.True(Open(false).Media.Get(id).IsPrivate);
        }

        // In the same edit view a description whose case alone is changed ("lee household" to
        // "Lee household") is kept in the tree file, as any other edit is.
        [Fact]
        public void DetailsPanelKeepsADescriptionWhoseCaseAloneChanged()
        {
            int id = EditInTheDetailsPanel(view =>
            {
                var box = (TextBox)view.Controls.Find("textBoxDescription", true).Single();
                foreach (var text in new[] { "lee household", "Lee household" })
                {
                    box.Text = text;
                    typeof(Control).GetMethod("OnLeave", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(box, new object[] { EventArgs.Empty });
                }
            });

            Assert.Equal("Lee household", Open(false).Media.Get(id).Description);
        }

        // The rename dialog that the copy steps open for a file already there: a file whose name
        // has no extension gets a numbered name to offer, as one with an extension does.
        [Fact]
        public void RenameDialogOffersANumberedNameForAFileWithNoExtension()
        {
            string file = MediaFile("deed");
            using (var dialog = new RenameFileDialog(file))
                Assert.Equal("deed(1)", dialog.Controls.Find("textBoxFileName", true).Single().Text);
        }

        // A WIA scan whose acquisition fails (the WIA stand-in finds no scanner) still ends: the
        // scanner raises its completion, which ends the scan controller's wait loop, with the
        // failure kept for the controller's message.
        [Fact]
        public void FailedWiaScanStillRaisesItsCompletion()
        {
            using (var scanner = new FTM.Media.Views.ScanMedia.ImageScanner())
            {
                bool complete = false;
                scanner.ScanningComplete += (sender, args) => complete = true;
                try
                {
                    typeof(FTM.Media.Views.ScanMedia.ImageScanner).GetMethod("ScanUsingWia", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(scanner, null);
                }
                // The stand-in's dialog is no COM object, so Mono refuses its release in the scan's
                // finally block, after the scan has ended; WIA's dialog is one.
                catch (System.Reflection.TargetInvocationException e) when (e.InnerException is ArgumentException)
                {
                }

                Assert.True(complete);
                Assert.True(scanner.HasErrors);
                Assert.Equal(FTM.Media.Views.ScanMedia.DeviceException.ErrorType.CannotConnect, scanner.Exception.Error);
                Assert.False(scanner.HasImages);
            }
        }

        // Find for a file gone missing, picked by hand, with the copy setting "ask each time" and
        // its prompt cancelled: the media item keeps its link and the file counts as not found.
        [Fact]
        public void MissingFilePickedByHandKeepsItsLinkWhenTheCopyPromptIsCancelled()
        {
            var dm = Open(true);
            string gone = MediaFile("census.txt");
            var media = BusinessRules.Media.Add(dm, new List<string> { gone }).Single();
            File.Delete(gone);
            string picked = MediaFile("census1901.txt");
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);

            bool found = true;
            WithCopySetting(CopyMediaFilesWarning.AskEachTime, false, () => OnUiThread(() => Dialogs(() => found = FTM.Media.FindMediaHelper.FindMedia(root, media),
                notFound => { ((RadioButton)notFound.Controls.Find("radioBtnManualSearch", true).Single()).Checked = true; notFound.AcceptButton.PerformClick(); },
                open => PublishChoiceTests.SaveAs(open, picked),
                copyPrompt => copyPrompt.CancelButton.PerformClick())));

            Assert.False(found);
            Assert.Equal(gone, media.Filename);
        }

        // The web player shown a story file other than the last one shown: the file is unpacked
        // into the player's resources folder, where its page reads the story.
        [Fact]
        public void WebPlayerUnpacksAStoryFileOtherThanTheLastOne()
        {
            var dm = Open(true);
            string story = Path.Combine(_dir, "story");
            Directory.CreateDirectory(story);
            File.WriteAllText(Path.Combine(story, "Data.json"), "{\"title\":\"Lee farm\"}");
            string tap = Path.Combine(_dir, "farm.tap");
            new ICSharpCode.SharpZipLib.Zip.FastZip().CreateZip(tap, story, false, null);
            var media = BusinessRules.Media.Add(dm, new List<string> { tap }).Single();

#pragma warning disable 612
            var player = new AlphaMediaPlayerWeb();
            // The player's own page package is not in this build, so its folder is set as the
            // constructor sets it once the package is unpacked.
            typeof(AlphaMediaPlayerWeb).GetProperty("PlayerDirectory", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, FileUtils.TempDirectory);
#pragma warning restore 612
            player.DisplayMedia(media);

            Assert.Equal("{\"title\":\"Lee farm\"}", File.ReadAllText(Path.Combine(player.PlayerResourcesPath, "Data.json")));
        }

        // Runs open, which shows modal dialogs one after another, each handled by the next step
        // once it is up.
        private static void Dialogs(Action open, params Action<Form>[] steps)
        {
            int next = 0;
            Form last = null;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                if (form == null || form == last || next == steps.Length)
                    return;
                last = form;
                steps[next++](form);
            };
            timer.Start();
            open();
            timer.Dispose();
            Assert.Equal(steps.Length, next);
        }

        // A new media item selected in the details panel's edit view, edited there; gives its id.
        private int EditInTheDetailsPanel(Action<Control> edit)
        {
            var dm = Open(true);
            var media = BusinessRules.Media.Add(dm, new List<string> { MediaFile("census.txt") });
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            root.Activate();
            using (var view = root.SmartParts.AddNew<FTM.UI.MediaModule.MediaDetailsEditMediaView>())
            {
                view.CreateControl();
                root.EventTopics["MediaSelected"].Fire(this, new MediaEventArgs(media), root, Microsoft.Practices.CompositeUI.EventBroker.PublicationScope.Global);
                edit(view);
            }
            return media.Single().ID;
        }
    }
}
